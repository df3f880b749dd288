/*
 * A charm gift's id, text, worth and limit, read from friend_list's gift_list.
 */
using UnityEngine;

[System.Serializable]
public struct CharmGiftInfo
{
    public string id;
    public string desc;
    public int worth;
    public int limitNum;
}
