/*
 * Runs a list of mails through UIWrapContent recycling. SetMailInfo stores the mails and sets the
 * index range, and Start hooks InitItem as the item callback. Each recycled child then reads the
 * mail for its own position, together with selectIndex.
 */
using System;
using UnityEngine;

public class MailItemManager : UIWrapContent
{
	public MailInfo[] mainInfos;
	public Int32 selectIndex = 1;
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


	// Update is called once per frame
	void Update()
	{
	}

	public void SetMailInfo(MailInfo[] _infos)
	{
		mainInfos = _infos;
		// Mail slots run toward negative indexes. Four mails give a minIndex of -3, and a child at
		// y = -200 with an itemSize of 100 gets realIndex -2, which Abs turns into mainInfos[2].
		minIndex = -(mainInfos.Length - 1);
		gameObject.SetActive(mainInfos.Length == 0 ? false : true);
	}


	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIMailItem item = go.GetComponentInChildren<UIMailItem>();
		item.UpdateItem(go, index, realIndex, mainInfos[Mathf.Abs(realIndex)], selectIndex);
	}

	/// <summary>
	/// Refresh all visible children.
	/// </summary>
	public void RefreshAllChildren(bool delInEnd = false)
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			UpdateItem(t, i);
		}
	}
}
