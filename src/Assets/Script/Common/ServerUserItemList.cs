/*
 * The item list sits under item_user, the field that user_item_list's JSON is wrapped in.
 */
using UnityEngine;

[System.Serializable]
public struct ServerUserItemList
{
    public ServerUserItem[] item_user;
}
