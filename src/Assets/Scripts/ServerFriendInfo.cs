/*
 * Serializable value record of one friend entry, holding its ids, name and numeric stats.
 */
using UnityEngine;

[System.Serializable]
public struct ServerFriendInfo
{
    public string id;
    public string friendPuid;
    public string friendUserName;
    public int friendVip;
    public int friendAvatar;
    public int friendCoin;
    public int friendCharm;
}
