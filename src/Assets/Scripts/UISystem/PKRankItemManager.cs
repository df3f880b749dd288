/*
 * Fills each recycled PK ranking row from the inherited infos. It takes the entry at the absolute
 * value of the row's position index, and the reward that rewardInfo gives for that entry's index.
 */
using UnityEngine;

/// <summary>
/// PK 排行榜 : 与 RankingItemManager 相同, 只是每一项是 UIPKTopBoardItem
/// </summary>
public class PKRankItemManager : RankingItemManager
{
	protected override void UpdateItem(Transform item, int index)
	{
		int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ?
			Mathf.RoundToInt(item.localPosition.y / itemSize) :
			Mathf.RoundToInt(item.localPosition.x / itemSize);
		TopBoardInfo tbi = infos[Mathf.Abs(realIndex)];
		item.GetComponentInChildren<UIPKTopBoardItem>().UpdateItem(item.gameObject, index, realIndex, tbi, rewardInfo.getRewardInfo(tbi.index));
	}
}
