/*
 * SetNameList must run before SetScoreList, whose loop runs over nameList. The scores, rewardList
 * and the child items each need at least that many entries, and row i takes reward i.
 */
using UnityEngine;

// 大奖赛当日排行(UIPVPGrand): 子物体里的 UIGrandRankItem 依名次显示前几名的玩家名、积分和该名次的奖励
public class PVPRankItemManager : MonoBehaviour
{
	private string[] nameList;

	public void SetNameList(string[] names)
	{
		nameList = names;
	}

	//名次 i 的奖励与冠军奖励同表: rewardList[i]
	public void SetScoreList(int[] scores)
	{
		IdWithCount[] rewardList = GameCenter.GD.GetPvpSignUpInfo(5).rewardList;
		UIGrandRankItem[] items = GetComponentsInChildren<UIGrandRankItem>(true);
		for (int i = 0; i < nameList.Length; i++)
		{
			items[i].UpdateItem(items[i].gameObject, i, i, rewardList[i], nameList[i], scores[i]);
		}
	}
}
