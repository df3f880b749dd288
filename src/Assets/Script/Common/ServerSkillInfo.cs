/*
 * One skill's server data, read from the infos array of skill_info.
 */
using UnityEngine;

[System.Serializable]
public struct ServerSkillInfo
{
    public string itemId;
    public int ts;
    public int diamond;
    public int server;
    public int asSwitch;
    public int renew;
}
