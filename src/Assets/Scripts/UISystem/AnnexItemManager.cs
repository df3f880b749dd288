/*
 * Scrolls a row of attachment entries through UIWrapContent recycling. SetAnnexItem stores the
 * array and sets the index range, and Start registers InitItem as the item callback and wraps the
 * children. Each recycled child then works out its entry from its own position, so infos must be
 * set before the children are wrapped.
 */
using UnityEngine;

public class AnnexItemManager : UIWrapContent
{
	public IdWithCount[] infos;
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

	//附件横向排列, 序号从 0 往右
	public void SetAnnexItem(IdWithCount[] items)
	{
		infos = items;
		// A maxIndex of Length - 1 bounds wrapping to the right, so three attachments allow slots
		// 0, 1 and 2; an empty array hides the whole row.
		maxIndex = infos.Length - 1;
		gameObject.SetActive(infos.Length == 0 ? false : true);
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
		UIAnnexItem item = go.GetComponentInChildren<UIAnnexItem>();
		item.UpdateItem(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
	}

	/// <summary>
	/// Refresh all visible children.
	/// </summary>
	public void RefreshAllChildren()
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			UpdateItem(t, i);
		}
	}
}
