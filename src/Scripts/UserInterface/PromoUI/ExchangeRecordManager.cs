/*
 * Shows exchange records in a wrap-content list. SetExchangeRecorder sets the data and a negative
 * scroll bound, and rows are filled from infos by absolute real index. RefreshAllChildren redraws
 * every pooled row and can also spring the scroll view toward the end of the list.
 */
using UnityEngine;

public class ExchangeRecordManager : UIWrapContent
{
    /// <summary>
    /// 数据
    /// </summary>
    private ItemExchangeRecorder[] infos;

    protected override void Start()
    {
        // This is assigned before WrapContent so that the first layout pass, which goes through
        // UpdateItem, already fills the rows.
        onInitializeItem = initItem;
        SortBasedOnScrollMovement();
        WrapContent();

        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        }
       
        mFirstTime = false;
    }

    public void SetExchangeRecorder(ItemExchangeRecorder[] _infos) {
        infos = _infos;
        minIndex = -(_infos.Length - 1);
        
        gameObject.SetActive(_infos.Length==0?false:true);
    }


    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
    public void initItem(GameObject go, int index, int realIndex)
    {

        UIExchangeRecorderItem item = go.GetComponentInChildren<UIExchangeRecorderItem>();

        item.UpdateItem(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
    }

    public void RefreshAllChildren(bool delInEnd = false) {
		for (int i = 0, imax = mChildren.Count; i < imax; ++i) {
			Transform child = mChildren[i];
			UpdateItem(child, i);
		}
	    if(delInEnd) {
	        SpringPanel sp = mScroll.GetComponent<SpringPanel>();
	        if(sp == null) {
	            sp = mScroll.gameObject.AddComponent<SpringPanel>();
	        }
            // 5 records (minIndex -4) give a target y of 48. Longer lists grow by one itemSize per
            // extra record; for example, 10 records give minIndex -9 and y = 160 + 5 * itemSize.
            sp.target = new Vector3(0, minIndex == -4 ? 48 : 160 + (Mathf.Abs(minIndex) - 4) * itemSize, 0);
            sp.enabled = true;
	    }
    }
}
