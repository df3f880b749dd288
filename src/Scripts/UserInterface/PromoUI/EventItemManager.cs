/*
 * Feeds an NGUI wrap-content list of promo events. SetEventInfo stores the array and the scroll
 * bound. Each recycled row is then filled by InitItem from the event at the absolute value of its
 * position-derived index, with selectIndex passed along to every row.
 */
using UnityEngine;

public class EventItemManager : UIWrapContent {

    public PromoEventStatus[] events;

    public int selectIndex = 1;


    protected override void  Start(){
        onInitializeItem = InitItem;
        SortBasedOnScrollMovement();
        WrapContent();

        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        }
        
        mFirstTime = false;
        
    }

    void Update() {

    }

    public void SetEventInfo(PromoEventStatus[] _events) {
        events = _events;
        // Rows sit at zero or negative indices. For example, 5 events give minIndex -4 and
        // realIndex values 0 to -4. An empty array yields 1 here, but the list is hidden on the
        // next line.
        minIndex = -(events.Length - 1);
        gameObject.SetActive(events.Length == 0 ? false : true);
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

        UIEventButton itemNew = go.GetComponentInChildren<UIEventButton>();

        itemNew.UpdateItem(go, index, realIndex, events[Mathf.Abs(realIndex)],selectIndex);
    }

    public void RefreshAllChildren() {
        for (int i = 0, imax = mChildren.Count; i < imax; ++i) {
            Transform child = mChildren[i];
            UpdateItem(child, i);
        }
    }
}
