/*
 * Drives the fish pond screen: player actions go to the server through the post office, and
 * replies are applied to a FishPoundManager, the scene fish and the UI. Start registers seven
 * message types and requests the initial state. The init reply fills the manager, spawns one scene
 * object per pond fish into the node set for its size, and marks the screen ready. Action methods
 * check local data and show a confirmation box, sending the request only from its confirm
 * callback. onMessage routes each reply to a handler that updates counts and refreshes the window;
 * update_user_fry also adds, removes or refreshes scene fish by fryId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishPoundInterface : PostOfficeClient
{
    public UIFishPound UIFISHPOUND;
    private PostOffice POST;
    public FishPoundManager fishPoundManger;
    public bool isInit;

    /// <summary>
    /// Scene controllers keyed by fryId. addFishToNode and the update handler keep this in step
    /// with the manager, and the update handler uses it to find the object to destroy or refresh.
    /// </summary>
    private Dictionary<string, FishControlWithNode> allFish;

    public FishPoolNodeSet nodeSetForSmallFish;
    public FishPoolNodeSet nodeSetForMiddleFish;
    public FishPoolNodeSet nodeSetForBigFish;

    LayerMask fishmask;
    public IdWithCount[] fishFoodDiamondList;

    //Select Fish infomation
    public PoundFish nowSelectFish;
    /// <summary>
    /// Filled on each fish click so the UI can show the selected fish's feed cost and whether the
    /// user can pay it.
    /// </summary>
    public IdWithCount[] nowSelectFishFeedCost;
    public bool isNowSelectFishEnoughFeed;

    //Test
    public string testFryId;
    public bool testBirth;

    public string testFishFryId;
    public bool testFeedFish;
    public bool testFeedAllFish;
    public bool testSaleFish;
    public bool testUpgradePound;

    public bool testGotoOldPool;

	// Use this for initialization
	void Start () {
        // Registration has to happen before FishPoundInit is sent, so that the fry_new_init reply
        // is routed to onMessage.
        POST = GameCenter.POST;

        POST.RegistPostOfficeClient("fry_new_init", this);
        POST.RegistPostOfficeClient("fry_new_use", this);
        POST.RegistPostOfficeClient("fry_new_feed_one", this);
        POST.RegistPostOfficeClient("fry_new_feed_all", this);
        POST.RegistPostOfficeClient("update_user_fry", this);
        POST.RegistPostOfficeClient("fry_new_sale", this);
        POST.RegistPostOfficeClient("fishpond_new_upgrade", this);

        fishPoundManger = new FishPoundManager();

        // A bit mask with only the Fish layer set, so raycasts in OnPress ignore every other
        // layer.
        fishmask = 1 << LayerMask.NameToLayer("Fish");

        allFish = new Dictionary<string, FishControlWithNode>();

        POST.MsgOut(NetMessageType.FishPoundInit);
	}
	
	// Update is called once per frame
	void Update () {
        // Each test flag fires its action once and is then cleared. The feed and sale tests look
        // up testFishFryId in the manager, which returns null for an unknown id.
        if (testBirth)
        {
            testBirth = false;

            onActionBirthFish(testFryId);
        }

        //test
        if (testFeedFish)
        {
            PoundFish poundFish = fishPoundManger.getPoolFish(testFishFryId);
            onActionFeedOne(poundFish);
            testFeedFish = false;
        }
        if (testFeedAllFish)
        {
            onActionFeedAll();
            testFeedAllFish = false;
        }


        if (testSaleFish)
        {
            testSaleFish = false;
            PoundFish poundFish = fishPoundManger.getPoolFish(testFishFryId);
            onActionSaleOne(poundFish);
        }


        if(testGotoOldPool)
        {
            testGotoOldPool = false;
            GameCenter.GotoOldFishPool();
        }


        if(testUpgradePound)
        {
            testUpgradePound = false;
            onActionUpgradePound();
        }
	}

    /// <summary>
    /// Nothing is sent until the player confirms. The fry item's display name fills in the prompt
    /// text.
    /// </summary>
    public void onActionBirthFish(string fryItemId)
    {
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoundNew", new string[] { GameCenter.GD.GetItemInfo(fryItemId).name }), delegate () {
            POST.MsgOut(NetMessageType.FishPoundNew, fryItemId);
        }, "确认信息", "确定", "取消", null);
    }

    public void onActionFeedOne(PoundFish fish)
    {
        // A full fish is refused outright, before any cost is worked out.
        if (fish.curHunger == fish.fullHunger)
        {
            GameCenter.ALERT.CreatWarningBox("本宝宝已经撑死啦，不要再给我吃东西啦！", null, "确认信息", "确定");
            return;
        }
        // eatCost is either a single food entry, or the food the user has plus a DIAMOND entry for
        // the shortfall. Only the diamond part, if present, is added to the prompt as a second
        // line.
        IdWithCount[] eatCost = fishPoundManger.getFishFeedCost(fish);
        string cost = string.Empty;
        
        if (fishPoundManger.isUserEnoughFeed(eatCost))
        {
            foreach (IdWithCount idCount in eatCost)
            {
                if (idCount.id == "DIAMOND")
                {
                    cost = GameCenter.DD.GetText("R_FishPoundFeedDiamond", new string[] { idCount.count.ToString() });
                    break;
                }
            }
            GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoundFeed", new string[] { fish.needFishFood.ToString() }) + "\n" + cost, delegate ()
            {
                POST.MsgOut(NetMessageType.FishPoundFeedOne, fish.fryId);
            }, "确认信息", "确定", "取消", null);
        }
        else
        {
            // This warning appears whenever the cost can't be covered, whether the shortfall is in
            // food or in diamonds.
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetErrorText(ErrorDefine.LESS_DIAMOND), null, "确认信息", "确定");
        }

    }

    public void onActionFeedAll()
    {
        // The current selection is cleared before any of the checks run.
        UIFISHPOUND.LookFish(null);

        if(fishPoundManger.getAllPoolFish().Length <= 0)
        {
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_FishPoundNoFish"), null, "确认信息", "确定");
            return;
        }

        // An empty raw food total means no fish in the pond needs food.
        if(fishPoundManger.fullFeedFoodCost.Length <= 0)
        {
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_FishPoundFullHungry"), null, "确认信息", "确定");
            return;
        }
        
        if (fishPoundManger.isUserEnoughFeed(fishPoundManger.fullFeedCost))
        {
            string costDiamondString = string.Empty;
            foreach (IdWithCount idCount in fishPoundManger.fullFeedCost)
            {
                if (idCount.id == "DIAMOND")
                {
                    costDiamondString = GameCenter.DD.GetText("R_FishPoundFeedDiamond", new string[] { idCount.count.ToString() });
                    break;
                }
            }
            // The prompt quotes the count of the first entry in fullFeedFoodCost. The diamond line
            // is added when fullFeedCost has a DIAMOND entry.
            GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoundFeed", new string[] { fishPoundManger.fullFeedFoodCost[0].count.ToString() }) + "\n" + costDiamondString, delegate ()
            {
                POST.MsgOut(NetMessageType.FishPoundFeedAll);
            }, "确认信息", "确定", "取消", null);
        }
        else
        {
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetErrorText(ErrorDefine.LESS_DIAMOND), null, "确认信息", "确定");
        }
    }

    public void onActionSaleOne(PoundFish fish)
    {
        // The selection is cleared only on confirm, just before the sale request goes out.
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoundSale", new string[] {fish.saleValue.ToString()}), delegate () {
            UIFISHPOUND.LookFish(null);
            POST.MsgOut(NetMessageType.FishPoundSale, fish.fryId);
        }, "确认信息", "确定", "取消", null);
        
    }

    public void onActionUpgradePound()
    {
        // The manager updates isMaxCapacity and nextPoolCapacity whenever capacity changes. The
        // prompt shows the cost and size of the smallest listed capacity above the current one.
        if(fishPoundManger.isMaxCapacity)
        {
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_FishPoolMaxCapacity"), null, GameCenter.DD.GetText("T_Warning"), "确定");
            return;
        }
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_FishPoolCapacityUpgrade", new string[] { fishPoundManger.nextPoolCapacity.cost.ToString(), fishPoundManger.nextPoolCapacity.capacity.ToString()}), delegate ()
        {
            POST.MsgOut(NetMessageType.FishPoundUpgrade);
        }, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null);
    }


    //Event

    public void OnPress(bool pressed)
    {
        // pressed is not checked, so a hit is resolved on both press and release. The ray from the
        // touch position is cast up to 2000 units against the Fish layer only. The first hit's
        // PoundFishWithNode supplies the selected fish and its feed cost; a miss clears the
        // selection.
        Vector3 pos = UICamera.currentTouch.pos;


        Ray ray = Camera.main.ScreenPointToRay(pos);
        Debug.DrawRay(ray.origin, ray.direction * 2000, Color.yellow);
        RaycastHit[] hitList = Physics.RaycastAll(ray, 2000, fishmask);
        if (hitList.Length > 0)
        {
            PoundFish fish = hitList[0].collider.gameObject.GetComponent<PoundFishWithNode>().nowPoundFish;
            nowSelectFish = fish;
            nowSelectFishFeedCost = fishPoundManger.getFishFeedCost(fish);
            isNowSelectFishEnoughFeed = fishPoundManger.isUserEnoughFeed(nowSelectFishFeedCost);

            UIFISHPOUND.LookFish(fish);
        }
        else
        {
            UIFISHPOUND.LookFish(null);
        }
    }

    //private

    // Update Fish
    private FishPoolNodeSet getTargetNodeSet(FishInfo info)
    {
        // Any size value other than Small and Middle goes to the big fish set.
        switch (info.size)
        {
            case FishSizeType.Small:
                return nodeSetForSmallFish;
            case FishSizeType.Middle:
                return nodeSetForMiddleFish;
            case FishSizeType.Large:
                return nodeSetForBigFish;
            default:
                return nodeSetForBigFish;
        }
    }

    private void addFishToNode(PoundFish fish)
    {
        // The fryId must not already be in allFish, because Dictionary.Add throws on a duplicate
        // key.
        FishInfo info = GameCenter.GD.GetFishInfo(fish.fishType);
        PoolFishShowInfo showInfo = GameCenter.GD.GetPoolFishShowInfo(fish.fishType);
        FishPoolNodeSet targetNodeSet = getTargetNodeSet(info);

        FishControlWithNode ctrltargetFish = targetNodeSet.addFish(fish, showInfo);
        allFish.Add(fish.fryId, ctrltargetFish);
    }

    private void fishInPoolInited()
    {
        // Runs once after the manager is filled, and spawns a scene object for every fish the
        // manager holds.
        PoundFish[] fishList = fishPoundManger.getAllPoolFish();
        foreach (PoundFish fish in fishList)
        {
            addFishToNode(fish);
        }
    }

    //Post Net
    public override void onMessage(string typeId, Hashtable msg)
    {
        // Only the seven types registered in Start arrive here. Any other id is ignored.
        switch (typeId)
        {
            case "fry_new_init":
                onMsgFishPoundInit(msg);
                break;
            case "fry_new_use":
                onMsgFishPoundNew(msg);
                break;
            case "fry_new_feed_one":
                onMsgFishPoundFeedOne(msg);
                break;
            case "fry_new_feed_all":
                onMsgFishPoundFeedAll(msg);
                break;
            case "update_user_fry":
                onMsgUpdateFishPound(msg);
                break;
            case "fry_new_sale":
                onMsgFishPoundSaleOne(msg);
                break;
            case "fishpond_new_upgrade":
                onMsgFishPoundUpgrade(msg);
                break;
        }
    }


    //Post Net Msg Contrller

    void onMsgFishPoundInit(Hashtable msg)
    {
        string fishListString = PostOfficeWorker.getHashtableValue(msg, "fry_list", "[]");

        // Unity's JsonUtility can't parse a bare array, so each array payload is wrapped as the
        // list field of an object. A missing key falls back to [] and gives an empty array.
        fishListString = "{\"list\":" + fishListString + "}";

        

        PoundFish[] fryList = JsonUtility.FromJson<PoundFishList>(fishListString).list;

        string fishFoodDiamondString = PostOfficeWorker.getHashtableValue(msg, "fishFeed_diamond", "[]");
        fishFoodDiamondString = "{\"list\":" + fishFoodDiamondString + "}";

        IdWithCount[] foodDiamondList = JsonUtility.FromJson<IdWithCountList>(fishFoodDiamondString).list;

        string foodCountListString = PostOfficeWorker.getHashtableValue(msg, "fish_food_list", "[]");
        foodCountListString = "{\"list\":" + foodCountListString + "}";

        IdWithCount[] foodCountList = JsonUtility.FromJson<IdWithCountList>(foodCountListString).list;

        fishFoodDiamondList = foodDiamondList;

        //Pool Capacity List
        int capacity = int.Parse(PostOfficeWorker.getHashtableValue(msg, "fry_pool_count", "10"));

        string capacityStr = PostOfficeWorker.getHashtableValue(msg, "fishpond_price_list", "[]");
        capacityStr = "{\"list\":" + capacityStr + "}";
        FishPoolCapacityCost[] poolCapacityList = JsonUtility.FromJson<FishPoolCapacityCostList>(capacityStr).list;

        // The manager must be filled before fishInPoolInited reads its fish. isInit and InitEnd
        // come last, so the UI only sees finished data.
        fishPoundManger.init(GameCenter.NowUser, fryList, foodDiamondList, foodCountList, fishFryItemList, capacity, poolCapacityList);

        fishInPoolInited();

        isInit = true;
        UIFISHPOUND.InitEnd();
    }

    /// <summary>
    /// These fry item ids are passed to the manager, which reports the user's count of each. As a
    /// field initializer, the array is set before Start runs.
    /// </summary>
    string[] fishFryItemList = new string[] { "FRY_E", "FRY_F", "FRY_G" };
    void onMsgFishPoundNew(Hashtable msg)
    {
        // A missing status defaults to 1, which matches neither branch, so nothing happens. 0
        // means success and -99 carries an error description.
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            string fryItemId = PostOfficeWorker.getHashtableValue(msg, "fry_id", null);
            if(fryItemId != null)
            {
                // On success one fry item is used up locally and the fry counts are re-read. The
                // new fish itself is not added here.
                fishPoundManger.updateUserFryItem(fryItemId);
            }
        }
        else if (status == -99)
        {
            string errorDesc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
            GameCenter.UserOnErrorRespones(NetMessageType.FishPoundNew, errorDesc);
        }
    }


    void onMsgFishPoundFeedOne(Hashtable msg)
    {
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            // The server's cost is subtracted from the local food stock, and the full-feed totals
            // are recomputed. An empty cost list changes nothing.
            string costString = PostOfficeWorker.getHashtableValue(msg, "cost", "[]");
            costString = "{\"list\":" + costString + "}";
            IdWithCount[] costList = JsonUtility.FromJson<IdWithCountList>(costString).list;
            if(costList.Length > 0)
            {
                fishPoundManger.costFishFood(costList);
                fishPoundManger.checkAllStatus();            
            }
        }
        else if (status == -99)
        {
            string errorDesc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
            GameCenter.UserOnErrorRespones(NetMessageType.FishPoundFeedOne, errorDesc);
        }
        // The window and the selected fish are refreshed whatever the status.
        GameCenter.WINDOW.OnRefreshSpecial(WindowType.FishPoundWindow);
        UIFISHPOUND.UpdateSelectFish();
    }

    /// <summary>
    /// Works the same as the single-fish feed reply, except the selected fish is not refreshed.
    /// </summary>
    void onMsgFishPoundFeedAll(Hashtable msg)
    {
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            string costString = PostOfficeWorker.getHashtableValue(msg, "cost", "[]");
            costString = "{\"list\":" + costString + "}";
            IdWithCount[] costList = JsonUtility.FromJson<IdWithCountList>(costString).list;
            if (costList.Length > 0)
            {
                fishPoundManger.costFishFood(costList);
                fishPoundManger.checkAllStatus();
            }
        }
        else if (status == -99)
        {
            string errorDesc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
            GameCenter.UserOnErrorRespones(NetMessageType.FishPoundFeedAll, errorDesc);
        }
        GameCenter.WINDOW.OnRefreshSpecial(WindowType.FishPoundWindow);
    }

    //update
    void onMsgUpdateFishPound(Hashtable msg)
    {
        
        // The manager is updated first so its totals include the changes. The scene objects then
        // follow each entry's operType.
        string fishListString = PostOfficeWorker.getHashtableValue(msg, "list", "[]");

        fishListString = "{\"list\":" + fishListString + "}";
        PoundFishWithStatus[] fishWithStatusList = JsonUtility.FromJson<PoundFishWithStatusList>(fishListString).list;

        fishPoundManger.updatePoolFishWithStatus(fishWithStatusList);

        List<PoundFish> needFeedFishList = new List<PoundFish>();
        foreach (PoundFishWithStatus fish  in fishWithStatusList)
        {
            if(fish.operType == 0)
            {
                needFeedFishList.Add(fish.userFryNewDto);
            }

            switch ((PoolFishUpdateStaus)fish.operType)
            {
                // Add spawns a new scene fish. Remove destroys the object and drops it from
                // allFish, skipping ids that aren't tracked. Any other operType refreshes the
                // existing object's data.
                case PoolFishUpdateStaus.Add:
                    addFishToNode(fish.userFryNewDto);
                    break;
                case PoolFishUpdateStaus.Remove:
                    if (allFish.ContainsKey(fish.userFryNewDto.fryId))
                    {
                        FishControlWithNode ifish = allFish[fish.userFryNewDto.fryId];
                        // DestroyImmediate removes the object within this call instead of at the
                        // end of the frame.
                        DestroyImmediate(ifish.gameObject);
                        allFish.Remove(fish.userFryNewDto.fryId);
                    }
                    break;
                default:
                    if (allFish.ContainsKey(fish.userFryNewDto.fryId))
                    {
                        FishControlWithNode ifish = allFish[fish.userFryNewDto.fryId];
                        ifish.gameObject.GetComponent<PoundFishWithNode>().updateInfo(fish.userFryNewDto);
                    }
                    break;
            }

        }

        GameCenter.WINDOW.OnRefreshSpecial(WindowType.FishPoundWindow);
    }

    void onMsgFishPoundSaleOne(Hashtable msg)
    {
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            // The coin count defaults to 0 when the key is missing.
            int money = int.Parse(PostOfficeWorker.getHashtableValue(msg, "coin", "0"));
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("R_SaleFinish", new string[] { money.ToString() }), null, "确认信息", "确定");
        }
        else if (status == -99)
        {
            string errorDesc = PostOfficeWorker.getHashtableValue(msg, "desc", null);
            GameCenter.UserOnErrorRespones(NetMessageType.FishPoundSale, errorDesc);
        }
    }

    void onMsgFishPoundUpgrade(Hashtable msg)
    {
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            // If the reply lacks a new count, the current capacity is kept. setPoolCapacity still
            // recomputes the next upgrade step either way.
            int newPoolCapacity = int.Parse(PostOfficeWorker.getHashtableValue(msg, "fry_pool_count", fishPoundManger.poolCapacity.ToString()));
            fishPoundManger.setPoolCapacity(newPoolCapacity);
            UIFISHPOUND.SetUserInfo();
        }
        else if (status == -99)
        {
            string errorDesc = PostOfficeWorker.getHashtableValue(msg, "desc", null);
            GameCenter.UserOnErrorRespones(NetMessageType.FishPoundUpgrade, errorDesc);
        }
    }
}
