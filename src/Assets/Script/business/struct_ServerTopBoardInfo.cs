/*
 * One top_day ranking row, used for each list entry and for self.
 */
using UnityEngine;

[System.Serializable]
public struct ServerTopBoardInfo
{
    public int sort;
    public string nickName;
    public int vip;
    public int value;
    public int avatar_index;
}
