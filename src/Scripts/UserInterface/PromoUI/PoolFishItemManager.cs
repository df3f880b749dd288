/*
 * Feeds a wrapping scroll list in which each row shows up to one row's worth of PoolFish from
 * infos. SetPoolFishInfos stores the data and sets how far the rows may scroll. UpdateItem works
 * out each row's number from its position, and InitItem copies that row's slice of infos, together
 * with the current selection, into the row.
 */
using System;
using UnityEngine;

public class PoolFishItemManager : UIWrapContent {

	//每一行是一个 UIFishPoolItemRow, 行序号从 0 往下为负
	public PoolFish[] infos;
	public int selectRowIndex = 1;
	public int selectColumnIndex = -1;

	protected override void Start()
	{
		onInitializeItem = InitItem;
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}

		mFirstTime = false;
	}

	void Update()
	{

	}

	public void SetPoolFishInfos(PoolFish[] _infos)
	{
		infos = _infos;
		int columnCount = GetComponentInChildren<UIFishPoolItemRow>(true).items.Length;
		// Rows are numbered 0, -1, -2 going down. With 7 fish and 3 columns, (7 - 1) / 3 = 2, so
		// minIndex is -2 and there are three rows.
		minIndex = -((infos.Length - 1) / columnCount);
		gameObject.SetActive(infos.Length == 0 ? false : true);
	}

	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row number comes from the item's position divided by itemSize, not from the
			// child index passed in.
			int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIFishPoolItemRow row = go.GetComponentInChildren<UIFishPoolItemRow>();
		// Row -2 with 3 columns starts at fish 6; with 7 fish it gets Clamp(7 - 6, 0, 3) = 1 fish.
		// A row past the end gets an empty array, and Min keeps the copy's start index inside
		// infos.
		int start = Mathf.Abs(realIndex) * row.items.Length;
		PoolFish[] fishs = new PoolFish[Mathf.Clamp(infos.Length - start, 0, row.items.Length)];
		Array.Copy(infos, Mathf.Min(start, infos.Length), fishs, 0, fishs.Length);
		row.UpdateItem(go, index, realIndex, fishs, selectRowIndex, selectColumnIndex);
	}

	public void RefreshAllChildren(bool delInEnd = false)
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform child = mChildren[i];
			UpdateItem(child, i);
		}
	}
}
