/*
 * Views the friend panel can switch between, including an item box.
 */
using UnityEngine;

public enum FriendViewType
{
    Friend,
    Message,
    Request,
    AddFriend,
    ItemBox,

}
