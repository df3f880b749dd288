/*
 * Keeps local login auth records keyed by authType and round-trips them as JSON through Unity's
 * JsonUtility. JsonUtility cannot serialize a Dictionary, so Init and GetString go through the
 * LocalAuthInfoList wrapper array. Adding a record whose type already exists replaces the old one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StorageUserAuth
{
    public Dictionary<int, LocalAuthInfo> localAuthInfoList;

    public StorageUserAuth()
    {
        localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
    }

    /// <summary>
    /// Init merges into the current dictionary rather than clearing it, and a null json leaves it
    /// unchanged. A later array entry with the same authType overwrites an earlier one.
    /// </summary>
    public void Init(string json = null)
    {
        if (json != null)
        {
            LocalAuthInfoList list = JsonUtility.FromJson<LocalAuthInfoList>(json);
            if (list.list.Length > 0)
            {
                foreach (LocalAuthInfo info in list.list)
                {
                    AddAuthInfo(info);
                    Debug.Log("[LOCALAUTH] Add Local Auth Info : " + (LoginPlatType)info.authType);
                }
            }
        }
    }

    public bool IsHaveAuth(int type)
    {
        return localAuthInfoList != null && localAuthInfoList.ContainsKey(type);
    }

    public void AddAuthInfo(LocalAuthInfo info)
    {
        // The dictionary can be null, for example after deserialization, so it is recreated on
        // demand.
        if (localAuthInfoList == null)
            localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
        if (IsHaveAuth(info.authType))
            localAuthInfoList[info.authType] = info;
        else
            localAuthInfoList.Add(info.authType, info);
    }

    /// <summary>
    /// A missing type yields a default-constructed LocalAuthInfo rather than null, so use
    /// IsHaveAuth to test for presence.
    /// </summary>
    public LocalAuthInfo GetAuthInfo(int type)
    {
        if (IsHaveAuth(type))
            return localAuthInfoList[type];
        return new LocalAuthInfo();
    }

    public void RemoveAuthInfo(int type)
    {
        if (IsHaveAuth(type))
            localAuthInfoList.Remove(type);
    }

    public void RemoveAll()
    {
        localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
    }

    public string GetString()
    {
        // An empty or null map serializes to an empty list that Init reads back as no records.
        if (localAuthInfoList == null || localAuthInfoList.Count == 0)
            return "{\"list\":[]}";
        List<LocalAuthInfo> infoList = new List<LocalAuthInfo>();
        foreach(KeyValuePair<int,LocalAuthInfo> kv in localAuthInfoList)
        {
            infoList.Add(kv.Value);
        }
        LocalAuthInfoList list = new LocalAuthInfoList(){list = infoList.ToArray()};
        return JsonUtility.ToJson(list);
    }
}
