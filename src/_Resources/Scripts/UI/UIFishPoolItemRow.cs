/*
 * One row of fish pool entries. UpdateItem stores the row's list index, then each slot gets one
 * fish along with that row index and the selected row and column. Slots beyond the fish count are
 * hidden.
 */
using UnityEngine;

public class UIFishPoolItemRow : MonoBehaviour {

	public int nowIndex;
	public UIPoolFishItem[] items;
	public PoolFish[] nowFishs;

	// Use this for initialization
	void Start () {
	
	}

	public void UpdateItem(GameObject go, int index, int realIndex, PoolFish[] fishs, int selectIndex,int selectColumnIndex)
	{
		nowIndex = realIndex;
		nowFishs = fishs;
		UpdatePoolFishItemRow (fishs, selectIndex, selectColumnIndex);
	}

	public void UpdatePoolFishItemRow(PoolFish[] fishs, int selectIndex, int selectColumnIndex)
	{
		for(int i = 0; i<items.Length;i++)
		{
			if (i< fishs.Length)
			{
				items[i].gameObject.SetActive(true);
				items[i].UpdatePoolFishItem(fishs[i], nowIndex, selectIndex, selectColumnIndex);
			}
			else
			{
				items[i].gameObject.SetActive(false);
			}
		}
	}

	public int GetRealIndex()
	{
		return nowIndex;
	}
}
