/*
 * Maps a ranking position to its reward.
 */
using UnityEngine;

[System.Serializable]
public struct TopRewardInfo
{
    public string id;

    public TopRewardDetailInfo[] rewardList;

    /// <summary>
    /// Ranges are inclusive and the first matching entry wins; with no match, the result has a null
    /// id and count 1.
    /// </summary>
    public IdWithCount getRewardInfo(int index)
    {
        IdWithCount result = new IdWithCount(null, 1);
        foreach (TopRewardDetailInfo info in rewardList)
        {
            if (index >= info.startIndex && index <= info.endIndex)
            {
                result = info.reward;
                break;
            }
        }
        return result;
    }
}
