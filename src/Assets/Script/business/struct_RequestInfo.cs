/*
 * Converts a server friend request into client form; every request built this way is typed
 * FriendRequest and carries the sender's puid, name, VIP level and avatar.
 */
using UnityEngine;

[System.Serializable]
public struct RequestInfo
{
    public string id;
    public RequestType type;

    public string puid;
    public string userName;
    public int vipLevel;
    public int avatarId;

    public RequestInfo(ServerRequestInfo sri)
    {
        id = sri.id;
        type = RequestType.FriendRequest;
        puid = sri.fromPuid;
        userName = sri.fromUserName;
        vipLevel = sri.fromVip;
        avatarId = sri.fromAvatar;
    }
}
