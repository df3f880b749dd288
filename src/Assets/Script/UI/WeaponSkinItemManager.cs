/*
 * Feeds weapon skin cells from infos through an NGUI wrap list. The data must be set with
 * SetRequestInfos before cells are drawn, because each cell maps its scroll position to an entry
 * in infos.
 */
using UnityEngine;

public class WeaponSkinItemManager : UIWrapContent
{
    
    public WeaponViewShopItem[] infos;
	// Use this for initialization
	protected override void Start () {
        // Installs InitItem before the first wrap so that the initial layout already draws data.
        onInitializeItem = InitItem;
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        mFirstTime = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetRequestInfos(WeaponViewShopItem[] _infos)
    {
        infos = _infos;
        // Indexes run from 0 down to -(n-1); with 4 infos minIndex is -3.
        minIndex = -(infos.Length - 1);
        // An empty list hides the whole scroller.
        gameObject.SetActive(infos.Length == 0 ? false : true);
    }
    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {            
            // The cell's position along the scroll axis, divided by itemSize, gives its data
            // index: x -300 with itemSize 100 gives -3.
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    public void InitItem(GameObject go,int index,int realIndex)
    {
        UIWeaponSkinItem ui = go.GetComponentInChildren<UIWeaponSkinItem>();
        // The absolute value turns the negative wrap index back into an array position, so -2
        // reads infos[2].
        WeaponViewShopItem info = infos[Mathf.Abs(realIndex)];
        ui.UpdateItem(go, index, realIndex, info);
    }

    /// <summary>
    /// Redraws every child cell in place, passing each child's position in mChildren as its index.
    /// </summary>
    public void RefreshAllChildren(bool delInEnd = false)
    {
        for (int i = 0, imax = mChildren.Count; i < imax; i++)
        {
            Transform t = mChildren[i];
            UpdateItem(t, i);
        }
    }
}
