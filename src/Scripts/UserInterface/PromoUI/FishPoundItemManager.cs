/*
 * Fills a wrap-content list of pond fish. Unlike the event, record and friend lists it sets a
 * positive maxIndex, so rows occupy indices 0 to Length - 1. SetPoundFishInfos also rebinds the
 * panel's clip callback, and RefreshAllChildren can spring the scroll view toward the last fish.
 */
using UnityEngine;

public class FishPoundItemManager : UIWrapContent {


    public PoundFish[] infos;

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

    public void SetPoundFishInfos(PoundFish[] _infos)
    {
        infos = _infos;
        // For example, 7 fish give maxIndex 6. An empty array gives -1, but the object is then
        // hidden.
        maxIndex = _infos.Length - 1;
        gameObject.SetActive(_infos.Length == 0 ? false : true);

        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        }
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            // Rounds the row's offset along the scroll axis to a slot number. For example, x 240
            // with itemSize 80 gives 3, which InitItem uses as the array index.
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
    public void InitItem(GameObject go, int index, int realIndex)
    {

        UIFishPoundItem itemNew = go.GetComponentInChildren<UIFishPoundItem>();

        itemNew.UpdatePoundFish(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
    }

    public void RefreshAllChildren(bool delInEnd = false)
    {
        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform child = mChildren[i];
            UpdateItem(child, i);
        }

        if (delInEnd)
        {
            SpringPanel sp = mScroll.GetComponent<SpringPanel>();
            if (sp == null)
            {
                sp = mScroll.gameObject.AddComponent<SpringPanel>();
            }
            // Springs along x only. maxIndex 4 (5 fish) targets 0, while 8 fish (maxIndex 7)
            // target -(3 * itemSize) - 928.
            sp.target = new Vector3(maxIndex == 4 ? 0 : -(Mathf.Abs(maxIndex) - 4) * itemSize - 928,  0, 0);
            sp.enabled = true;
        }
    }
}
