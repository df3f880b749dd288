/*
 * Client copy of one leaderboard row, mapping the server's sort, vip and avatar_index fields to
 * index, vipLevel and avatarIndex.
 */
using UnityEngine;

[System.Serializable]
public struct TopBoardInfo
{
    public int index;

    public string nickName;

    public int vipLevel;

    public int value;

    public int avatarIndex;

    public TopBoardInfo(ServerTopBoardInfo info)
    {
        index = info.sort;
        nickName = info.nickName;
        vipLevel = info.vip;
        value = info.value;
        avatarIndex = info.avatar_index;
    }
}
