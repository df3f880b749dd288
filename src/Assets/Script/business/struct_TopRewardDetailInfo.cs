/*
 * A reward paired with a startIndex and endIndex range.
 */
using UnityEngine;

[System.Serializable]
public struct TopRewardDetailInfo
{
    public int startIndex;
    public int endIndex;
    public IdWithCount reward;
}
