/*
 * Holds a saved user name and password plus a keep flag. The one-argument updateInfo changes only
 * the flag and leaves the stored credentials as they were.
 */
using UnityEngine;

public class StorageUserInfo
{
    public string userName;
    public string userPass;
    public bool isStoreUserInfo;

    public StorageUserInfo()
    {
        
    }

    public void updateInfo(string name, string pass, bool storeInfo)
    {
        userName = name;
        userPass = pass;
        isStoreUserInfo = storeInfo;
    }

    public void updateInfo(bool storeInfo)
    {
        isStoreUserInfo = storeInfo;
    }
    public bool isHaveStoreUserInfo()
    {
        return isStoreUserInfo;
    }
}
