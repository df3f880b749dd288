/*
 * Drives a fish pool screen: a fish list, a detail panel for one selected fish, a 3D model of that
 * fish, and action buttons that forward to the shared fish pool interface. UpdateAllPoolFish reads
 * every fish, lays the list out in one of two ways, then picks a fish to select. OnSelectPoolFish
 * stores the choice in nowFish, fills labels, buttons and catalyst slots, and rebuilds the model
 * through CreatFish. Update refreshes the countdown from nowFish each frame. Every action handler
 * reads nowFish.fryId, so they expect a fish to be selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowFishPool : MonoBehaviour
{
    public UILabel honorLabel;

    public UILabel fishNameLabel;

    public UILabel timeLabel;

    public GameObject fishMark;

    public UILabel skillLabel;

    public Transform fishNode;

    public UIButton buttonEquip;
    public UIButton buttonGrowUp;
    public UIButton buttonEarn;
    public UIButton buttonSale;
    public UIButton buttonMark;
    public UISprite fishStateSp;

    public UIInput nameInputLabel;


    public GameObject changeNameHolder;

    public UIButton buttonOpenChangeName;

    public UIButton buttonChangeName;


    public UIGrid buttonGrid;

    public UIGrid itemGrid;

    public UIScrollView scrollView;

    public PoolFishItemManager manager;

    public GameObject noItemHolder;

    public GameObject poolFishItemPrefab;

    public List<UIPoolFishItem> poolFishItems = new List<UIPoolFishItem>();


    public UICatalystItem[] catalystItems;

    public UIPoolFishItem[] fishItems;

    public FishPoolInterface InterfaceForFishPool;

    public PoolFish[] nowAllFish;

    public PoolFish nowFish;

    /// <summary>
    /// The instantiated model of the selected fish. CreatFish replaces it, and SetFishGoActive and
    /// the feed alerts show or hide it.
    /// </summary>
    private GameObject nowFishGo;

    private void Start()
    {

    }

    private void Update()
    {
        if (nowFish != null)
        {
            if (nowFish.getEtaTime() > 0)
            {
                // Formats the remaining seconds as hh:mm:ss, so 3725 becomes 01:02:05. Once the
                // timer reaches zero, the label falls through to the first true state flag in the
                // order earn, grow, equip.
                timeLabel.text = (nowFish.getEtaTime() / 3600).ToString("d2") + ":" + (nowFish.getEtaTime() % 3600 / 60).ToString("d2") + ":" + (nowFish.getEtaTime() % 60).ToString("d2");
            }
            else if (nowFish.isCanEarnMoney)
            {
                timeLabel.text = "可收获";
            }
            else if (nowFish.isCanGrownUp)
            {
                timeLabel.text = "可成长";
            }
            else if (nowFish.isCanEquip)
            {
                timeLabel.text = "可装备";
            }
            else
            {
                timeLabel.text = string.Empty;
            }
        }

    }

    public void CorrectInput()
    {
        if (changeNameHolder.activeSelf)
        {
            // The rename button is enabled only while the rename panel is open and the input is
            // not empty.
            buttonChangeName.isEnabled = nameInputLabel.value.Length > 0 ? true : false;
        }
    }

    public void OpenChangeName()
    {
        changeNameHolder.SetActive(true);
    }

    public void CloseChangeName()
    {
        changeNameHolder.SetActive(false);
    }

    public void UpdateAllPoolFish(PoolFish[] allFish, PoolFish selectFish)
    {

        // More than 12 fish are handed to the item manager and refreshed inside the scroll view.
        // With 12 or fewer, the fixed fishItems slots are used after the panel offset is reset to
        // zero.
        if (allFish.Length > 12)
        {
            noItemHolder.SetActive(false);

            manager.SetPoolFishInfos(allFish);
            manager.enabled = true;
            scrollView.enabled = true;

            manager.RefreshAllChildren(false);
        }
        else
        {
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scrollView.transform.localPosition = Vector3.zero;
            manager.enabled = false;

            if (allFish.Length > 0)
            {
                noItemHolder.SetActive(false);

                // With 1 to 12 fish, scrolling is enabled only above 9. Slots past the fish count
                // are cleared with SetNullItem before being hidden.
                scrollView.enabled = allFish.Length > 9;

                for (int i = 0; i < fishItems.Length; i++)
                {
                    if (i < allFish.Length)
                    {
                        fishItems[i].gameObject.SetActive(true);

                        PoolFish info = allFish[i];

                        fishItems[i].UpdatePoolFishItem(info);

                    }
                    else
                    {
                        fishItems[i].SetNullItem();
                        fishItems[i].gameObject.SetActive(false);
                    }
                }

                itemGrid.enabled = true;
            }
            else
            {
                scrollView.enabled = false;
                noItemHolder.SetActive(true);

                for (int i = 0; i < fishItems.Length; i++)
                {
                    fishItems[i].SetNullItem();
                    fishItems[i].gameObject.SetActive(false);
                }

            }
        }




        // Selection priority: an explicit selectFish first, then the previous nowFish if the
        // manager still finds its fryId. Otherwise the first fish is selected and the manager's
        // row and column are reset to 0. An empty pool selects null.
        if (allFish.Length > 0)
        {
            if (selectFish != null)
            {
                OnSelectPoolFish(selectFish);
            }
            else if (nowFish != null)
            {
                if (InterfaceForFishPool.fishPoolManager.getPoolFish(nowFish.fryId) != null)
                {
                    OnSelectPoolFish(nowFish);
                }
                else
                {
                    manager.selectRowIndex = 0;
                    manager.selectColumnIndex = 0;

                    OnSelectPoolFish(allFish[0]);
                }
            }
            else
            {
                manager.selectRowIndex = 0;
                manager.selectColumnIndex = 0;

                OnSelectPoolFish(allFish[0]);
            }
        }
        else
        {
            OnSelectPoolFish(null);
        }
    }

    /// <summary>
    /// Fetches every fish from the manager, caches it in nowAllFish, and delegates to the overload
    /// above.
    /// </summary>
    public void UpdateAllPoolFish(PoolFish selectFish = null)
    {
        PoolFish[] poolFishes = InterfaceForFishPool.fishPoolManager.getAllPoolFish();

        nowAllFish = poolFishes;

        UpdateAllPoolFish(poolFishes, selectFish);
    }

    public void clickItem(GameObject go)
    {
        UIPoolFishItem item = go.GetComponent<UIPoolFishItem>();
        // GetNowIndex returns row in element 0 and column in element 1, which are copied into the
        // manager's selection before the detail panel is refreshed.
        int[] nowIndex = item.GetNowIndex();
        manager.selectRowIndex = nowIndex[0];
        manager.selectColumnIndex = nowIndex[1];

        OnSelectPoolFish(item.nowFish);
    }

    public void OnSelectPoolFish(PoolFish poolFish)
    {
        nowFish = poolFish;

        if (poolFish != null)
        {
            honorLabel.text = poolFish.honor.ToString();
            fishNameLabel.text = poolFish.name;
            skillLabel.text = poolFish.pkskill;

            fishMark.SetActive(poolFish.isMarked);

            buttonEquip.gameObject.SetActive(true);
            buttonGrowUp.gameObject.SetActive(true);
            buttonEarn.gameObject.SetActive(true);
            buttonSale.gameObject.SetActive(true);

            buttonEquip.isEnabled = poolFish.isCanEquip;
            buttonGrowUp.isEnabled = poolFish.isCanGrownUp;
            buttonEarn.isEnabled = poolFish.isCanEarnMoney;

            buttonMark.gameObject.SetActive(true);

            // The state sprite is shown only when the fish can earn money or grow up, and earning
            // takes precedence: a fish that can do both shows "dropFishEarn".
            if (poolFish.isCanEarnMoney || poolFish.isCanGrownUp)
            {
                fishStateSp.gameObject.SetActive(true);
                fishStateSp.spriteName = poolFish.isCanEarnMoney ? "dropFishEarn" : poolFish.isCanGrownUp ? "dropFishGrown" : string.Empty;
            }
            else
            {
                fishStateSp.gameObject.SetActive(false);
            }

            // Catalyst slot i shows catalystInfoList[i], so that list needs at least as many
            // entries as catalystItems. For an Old-stage fish, every slot is hidden and its button
            // is disabled.
            for (int i = 0; i < catalystItems.Length; i++)
            {
                catalystItems[i].UpdateCatalysInfo(GameCenter.InterfaceForFishPool.fishPoolManager.catalystInfoList[i]);
                catalystItems[i].gameObject.SetActive(poolFish.fishStage != PoolFishStage.Old);
                catalystItems[i].buttonCatalyst.isEnabled = poolFish.fishStage != PoolFishStage.Old;
            }


            // Runs only after nowFish is non-null, which CheckItemSelect depends on when it
            // compares fryIds.
            CheckItemSelect();
        }
        else
        {
            timeLabel.text = string.Empty;
            honorLabel.text = string.Empty;
            fishNameLabel.text = string.Empty;
            skillLabel.text = string.Empty;

            fishMark.SetActive(false);

            buttonEquip.gameObject.SetActive(false);
            buttonGrowUp.gameObject.SetActive(false);
            buttonEarn.gameObject.SetActive(false);
            buttonSale.gameObject.SetActive(false);

            buttonMark.gameObject.SetActive(false);

            fishStateSp.gameObject.SetActive(false);

            for (int i = 0; i < catalystItems.Length; i++)
            {
                catalystItems[i].gameObject.SetActive(false);
            }

            // With no fish selected, the manager selection is set to row 1, column -1.
            manager.selectRowIndex = 1;
            manager.selectColumnIndex = -1;
            buttonGrid.enabled = true;
        }


        // A null fish passes a null id, so CreatFish only removes the old model.
        CreatFish(poolFish != null ? poolFish.fishType : null);
    }

    public void CreatFish(string id)
    {
        if (nowFishGo != null)
        {
            GameObject.Destroy(nowFishGo);
        }

        if (!string.IsNullOrEmpty(id))
        {
            // The model prefab and its panel scale both come from fishType. Layer 5 is set on the
            // root and on every child transform, because setting a parent's layer in Unity does
            // not change its children.
            nowFishGo = GameObject.Instantiate(GameCenter.GD.GetFishPrefab(id));
            nowFishGo.transform.parent = fishNode;
            nowFishGo.layer = 5;
            Transform[] ts = nowFishGo.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                t.gameObject.layer = 5;
            }
            nowFishGo.transform.localScale = Vector3.one * GameCenter.GD.GetPoolFishShowInfo(id).sizeOnPanel;
            // Placed at the node origin, pushed to z -300 in local space.
            nowFishGo.transform.localPosition = new Vector3(0, 0, -300);
        }
    }

    public void CheckItemSelect()
    {
        foreach (UIPoolFishItem item in poolFishItems)
        {
            // Highlights only the list item whose fish has the same fryId as nowFish. Items with
            // no fish are never highlighted.
            item.selectEffect.SetActive(item.nowFish != null ? nowFish.fryId == item.nowFish.fryId ? true : false : false);
        }
    }

    public void onFishPoolActionFeed(FishPoolCatalystInfo catalystInfo)
    {

        // With the catalyst in stock, the prompt offers to use one of that item. Both item id
        // arguments sent are the catalyst's own id.
        if (catalystInfo.count > 0)
        {
            GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoolUseCatalyst", new string[] { "1", GameCenter.GD.GetItemInfo(catalystInfo.item_id).name, catalystInfo.effect })
            , () =>
        {
             GameCenter.InterfaceForFishPool.onFishPoolActionFeed(nowFish.fryId, catalystInfo.item_id,catalystInfo.item_id);
        }
        , () =>
        {
            nowFishGo.SetActive(true);
        });
        }
        else
        {

            int diamondCount = 0;

            // Otherwise the price is read from prizeList. If several DIAMOND entries exist, the
            // last one wins, and the count stays 0 when there is none.
            foreach (IdWithCount counts in catalystInfo.prizeList)
            {
                if (counts.id == "DIAMOND")
                {
                    diamondCount = counts.count;
                }
            }
            // The fish model is hidden before this prompt opens, and the prompt's second callback
            // makes it active again.
            nowFishGo.SetActive(false);
            GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoolUseCatalyst", new string[] { diamondCount.ToString(), GameCenter.GD.GetItemInfo("DIAMOND").name, catalystInfo.effect })
                , () =>
                {
                    GameCenter.InterfaceForFishPool.onFishPoolActionFeed(nowFish.fryId, catalystInfo.item_id, "DIAMOND");
                }
                , () =>
                {
                    nowFishGo.SetActive(true);
                });
        }


    }

    public void onFishPoolActionGrownUp()
    {
        GameCenter.InterfaceForFishPool.onFishPoolActionGrownUp(nowFish.fryId);
    }

    public void onFishPoolActionEarnMoney()
    {
        GameCenter.InterfaceForFishPool.onFishPoolActionEarnMoney(nowFish.fryId);
    }

    public void onFishPoolActionEquip()
    {
        GameCenter.InterfaceForFishPool.onFishPoolActionEquip(nowFish.fryId);
    }

    public void onFishPoolActionSale()
    {
        // Sale goes through a confirmation alert, and the sale request is sent only from its first
        // callback.
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_SaleComfirm")
        , () =>
        {
            GameCenter.InterfaceForFishPool.onFishPoolActionSale(nowFish.fryId);
        }, "确认信息", "确定", "取消", null);
    }

    public void onFishPoolActionChangeName()
    {
        GameCenter.InterfaceForFishPool.onFishPoolActionChangeName(nowFish.fryId, nameInputLabel.value);
    }

    public void onFishPoolActionChangeMark()
    {
        GameCenter.InterfaceForFishPool.onFishPoolActionChangeMark(nowFish.fryId);
    }

    public void SetFishGoActive(bool active)
    {
        if (nowFishGo != null)
        {
            nowFishGo.SetActive(active);
        }

    }
}
