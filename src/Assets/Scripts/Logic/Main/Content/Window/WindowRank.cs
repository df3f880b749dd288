/*
 * Shows daily ranking boards in four panels, each with its own manager, scroll view, fixed item
 * slots and row for the user's own rank. UpdateItems picks one panel set by board type, stores it
 * in the private items, selfItem, manager and scroll fields, and fills it. getRewardInfo reads
 * from whichever manager was picked last, so it works only after that choice. The tab handlers
 * only request a board from GameCenter; the panels change when UpdateItems is called with the
 * result.
 */
using UnityEngine;

public class WindowRank : MonoBehaviour
{
    public RankingItemManager newManager;
    public RankingItemManager useManager;
    public RankingItemManager giveManager;
    public RankingItemManager coinManager;

    public UIRankingItem selfNewItem;
    public UIRankingItem selfUseItem;
    public UIRankingItem selfGiveItem;
    public UIRankingItem selfCoinItem;

    public UIScrollView newUserScrollView;
    public UIScrollView itemUseScrollView;
    public UIScrollView itemGiveScrollView;
    public UIScrollView coinScrollView;

    public UIToggle toggleNew;
    public UIToggle toggleUse;
    public UIToggle toggleGive;
    public UIToggle toggleCoin;
    

    public UIRankingItem[] newItems;
    public UIRankingItem[] useItems;
    public UIRankingItem[] giveItems;
    public UIRankingItem[] coinItems;
    

    public TopBoardInfo[] nowInfos;

    /// <summary>
    /// The panel set chosen by the latest UpdateItems call. These fields stay null until the first
    /// call and keep the previous choice for a type the switch does not list.
    /// </summary>
    private UIRankingItem[] items;
    private UIRankingItem selfItem;
    private RankingItemManager manager;
    private UIScrollView scroll;

    /// <summary>
    /// viewType starts as AllTorpedo, the type the use tab requests, so clicking that tab before
    /// any other sends nothing.
    /// </summary>
    public WindowType windowType = WindowType.TopBoardDayBox;
    public TopBoardDayType viewType = TopBoardDayType.AllTorpedo;
	// Use this for initialization

    void Awake()
    {
        // Manager types are set in Awake so that Start, which runs after Awake, can load the
        // reward table for each type.
        newManager.type = global::TopBoardDayType.NewUser;
        useManager.type = global::TopBoardDayType.AllTorpedo;
        giveManager.type = global::TopBoardDayType.ItemGive;
        coinManager.type = global::TopBoardDayType.MostCoin;
    }
	void Start () 
    {
        newManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(newManager.type);
        useManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(useManager.type);
        giveManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(giveManager.type);
        coinManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(coinManager.type);
	}
	
    public void UpdateItems(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self)
    {
        this.nowInfos = infos;
        switch (type)
        {
            case TopBoardDayType.NewUser:
                items = newItems;
                selfItem = selfNewItem;
                manager = newManager;
                scroll = newUserScrollView;
                break;
            case TopBoardDayType.ItemUseSale:
                items = useItems;
                selfItem = selfUseItem;
                manager = useManager;
                scroll = itemUseScrollView;
                break;
            case TopBoardDayType.ItemGive:
                items = giveItems;
                selfItem = selfGiveItem;
                manager = giveManager;
                scroll = itemGiveScrollView;
                break;
            case TopBoardDayType.MostCoin:
                items = coinItems;
                selfItem = selfCoinItem;
                manager = coinManager;
                scroll = coinScrollView;
                break;
            // AllTorpedo and ItemUseSale both draw into the same use panel.
            case TopBoardDayType.AllTorpedo:
                items = useItems;
                selfItem = selfUseItem;
                manager = useManager;
                scroll = itemUseScrollView;
                break;
        }
        // The user's own row is filled before the empty check, so it updates even when the board
        // has no entries; self must not be null.
        selfItem.UpdateItem(self, getRewardInfo(self.index));

        if (infos.Length == 0)
        {
            scroll.gameObject.SetActive(false);
            return;
        }
        scroll.gameObject.SetActive(true);

        // More than three entries scroll through the manager. With three or fewer, slots are laid
        // out at y = -i * itemSize, and the scroll view stays enabled only for exactly three.
        if (infos.Length > 3)
        {
            manager.enabled = true;
            scroll.enabled = true;
            manager.SetTopBoardInfo(infos);
            manager.RefreshAllChildren();
        }
        else
        {
            scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scroll.transform.localPosition = Vector3.zero;
            manager.enabled = false;
            scroll.enabled = (infos.Length == 3 ? true : false);


            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
                items[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    var info = infos[i];
                    items[i].UpdateItem(info, getRewardInfo(info.index));
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// Looks up the reward for a rank index in the reward table of the manager chosen by the last
    /// UpdateItems call.
    /// </summary>
    private IdWithCount getRewardInfo(int index)
    {
        return manager.rewardInfo.getRewardInfo(index);
    }



    /// <summary>
    /// Each tab handler acts only when its toggle turns on and its type differs from viewType, then
    /// records the new type and requests that board.
    /// </summary>
    public void ClickNewUserBox()
    {
        if (toggleNew.value && viewType != TopBoardDayType.NewUser)
        {
            viewType = TopBoardDayType.NewUser;
            GameCenter.onUserGetTopDayList(viewType);
        }
    }

    public void ClickItemUseBox()
    {
        if (toggleUse.value && viewType != TopBoardDayType.AllTorpedo)
        {
            viewType = TopBoardDayType.AllTorpedo;
            GameCenter.onUserGetTopDayList(viewType);
        }
    }

    public void ClickItemGiveBox()
    {
        if (toggleGive.value && viewType != TopBoardDayType.ItemGive)
        {
            viewType = TopBoardDayType.ItemGive;
            GameCenter.onUserGetTopDayList(viewType);
        }
    }

    public void ClickCoinBox()
    {
        if (toggleCoin.value && viewType != TopBoardDayType.MostCoin)
        {
            viewType = TopBoardDayType.MostCoin;
            GameCenter.onUserGetTopDayList(viewType);
        }
    }
}
