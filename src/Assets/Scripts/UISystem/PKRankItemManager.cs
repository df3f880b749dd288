using UnityEngine;

public class PKRankItemManager : UIWrapContent
{
	public TopBoardInfo[] infos;
	public TopRewardInfo rewardInfo;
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

	public void SetTopBoardInfo(TopBoardInfo[] _infos)
	{
		infos = _infos;
		minIndex = -(infos.Length - 1);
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
		UIPKTopBoardItem item = go.GetComponentInChildren<UIPKTopBoardItem>();
		TopBoardInfo tbi = infos[Mathf.Abs(realIndex)];
		item.UpdateItem(go, index, realIndex, tbi, rewardInfo.getRewardInfo(tbi.index));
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
