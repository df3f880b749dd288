/*
 * Shows friends in a wrap-content list. SetFriendInfos stores the array, sets a negative scroll
 * bound and rebinds the clip callback. InitItem hands each row the friend at the absolute value of
 * its position-derived index, and RefreshAllChildren activates every pooled row before redrawing
 * it.
 */
using UnityEngine;

public class FriendItemManager : UIWrapContent
{
    public FriendInfo[] infos;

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

    public void SetFriendInfos(FriendInfo[] _infos)
    {
        infos = _infos;
        // Row indices run from 0 down to minIndex. For example, 6 friends give -5, so InitItem
        // reads infos[0] to infos[5].
        minIndex = -(infos.Length - 1);
        gameObject.SetActive(infos.Length == 0 ? false : true);
        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        }
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    public void InitItem(GameObject go, int index, int realIndex)
    {

        UIFriendItem itemNew = go.GetComponentInChildren<UIFriendItem>();
        FriendInfo finfo = infos[Mathf.Abs(realIndex)];
        itemNew.UpdateItem(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
    }

    public void RefreshAllChildren(bool delInEnd = false)
    {

        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform child = mChildren[i];
            // Each row is set active before its update, so every pooled row is shown whatever its
            // earlier state.
            child.gameObject.SetActive(true);
            UpdateItem(child, i);
        }
    }
}
