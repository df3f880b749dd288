/*
 * One friend request in the friend_req_list reply, turned into a RequestInfo.
 */
using UnityEngine;

[System.Serializable]
public struct ServerRequestInfo
{
    public string id;
    public string fromPuid;
    public string fromUserName;
    public int fromVip;
    public int fromAvatar;
}
