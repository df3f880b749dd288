/*
 * Request kinds; a friend request is the only kind.
 */
using UnityEngine;

public enum RequestType
{
    FriendRequest,
}
