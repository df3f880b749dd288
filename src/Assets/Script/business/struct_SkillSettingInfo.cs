/*
 * Per-skill settings whose setters derive the server and switch flags from the numbers they
 * receive.
 */
using System;

[Serializable]
public class SkillSettingInfo
{
    public string id;

    public SkillType type;

    public int duration;

    public int cost;

    /// <summary>
    /// 是否需要进行网络请求
    /// </summary>
    public bool needSendToServer;

    public bool useAsSwitch;

    /// <summary>
    /// 是否每次都要更新至服务器
    /// </summary>
    public bool serverRenew;

    public void SetValue(int d, int c, bool server, bool asSwitch, bool renew)
    {
        duration = d;
        cost = c;
        needSendToServer = server;
        useAsSwitch = asSwitch;
        serverRenew = renew;
    }

    public void SetCost(int _cost)
    {
        cost = _cost;
        // A negative cost means the skill is not sent to the server, except Rage, which always is;
        // a cost of 0 still sends.
        needSendToServer = cost < 0 ? false : true;
        if (type == SkillType.Rage)
        {
            needSendToServer = true;
        }
    }

    public void SetDuration(int _duration)
    {
        duration = _duration;
        // A negative duration marks the skill as a toggle switch rather than a timed one.
        useAsSwitch = _duration < 0 ? true : false;
    }
}
