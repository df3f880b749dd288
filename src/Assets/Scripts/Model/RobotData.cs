/*
 * Wraps a robot's UserData, keyed by its userId. init must run before isBulletEnough, which reads
 * user.
 */
using UnityEngine;

public class RobotData
{
    public string id;
    public UserData user;
    private OnRobotActionWithIdDelegate _onDeactive;
    public RobotData()
    {
    }

    public void init(UserData _user, OnRobotActionWithIdDelegate ondeactive)
    {
        id = _user.userId;
        user = _user;
        _onDeactive = ondeactive;
    }

    public bool isBulletEnough(int sceneRatio)
    {
        int bulletValue = user.nowGunValue;
        int gunRatio = user.batteryInfo.gunRatio;
        int t = user.rage ? 2 : 1;
        // Example: gun value 10, gunRatio 2, rage on (t = 2) and sceneRatio 3 give 120, so coin
        // must exceed 120.
        return user.coin > bulletValue * gunRatio * t * sceneRatio;
    }

    public void onFire()
    {
    }

    private void onDeactive()
    {
        _onDeactive(id);
    }
}
