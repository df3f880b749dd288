/*
 * Caches Unity objects per network message type, keyed by string. storeData overwrites an existing
 * key, and getData returns null for a missing key or a value that is not a UnityEngine.Object.
 * isAtLeastGetOnce starts false.
 */
using System.Collections;
public class StorageMessageData
{
    public NetMessageType type;
    public bool isAtLeastGetOnce;
    public Hashtable storage;

    public StorageMessageData(NetMessageType messageType)
    {
        type = messageType;
        isAtLeastGetOnce = false;
        storage = new Hashtable();
    }

    public void storeData(string key,UnityEngine.Object obj)
    {
        if (storage.ContainsKey(key))
            storage[key] = obj;
        else
            storage.Add(key, obj);
    }

    public UnityEngine.Object getData(string key)
    {
        if (storage.ContainsKey(key))
            return storage[key] as UnityEngine.Object;
        return null;
    }
}
