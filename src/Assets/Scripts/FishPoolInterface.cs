/*
 * Connects the fish pool screen to the server and the local FishPoolManager. Start creates the
 * manager, asks the server for pool data and registers three callbacks. Server replies arrive
 * through the onMsg methods and update the manager, which calls back here to create, destroy or
 * refresh the swimming fish kept in allFish by fry id. Player actions go out through
 * onFishPoolAction, which shows a loading indicator that delegateOnPoolFishAction hides when
 * results arrive. Inspector flags in Update let each action be fired once by hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishPoolInterface : MonoBehaviour
{

    //////////////////// Data  ////////////////////
    string[] fryItemList = new string[4] { "FRY_A", "FRY_B", "FRY_C", "FRY_D" };
    public bool isInit = false;

    public FishPoolManager fishPoolManager;

    
    PostOffice post;

    /// <summary>
    /// Maps pay item ids to the numeric code sent in a Feed request.
    /// </summary>
    Dictionary<string, FishPoolCatalystPayType> catalystPayInfo;
    /// <summary>
    /// Visual fish keyed by fryId, kept in step with the manager's fish through
    /// delegateOnPoolFishAction.
    /// </summary>
    Dictionary<string, FishControlWithNode> allFish;

    //////////////////// Object ////////////////////
    public FishPoolNodeSet nodeSetForSmallFish;
    public FishPoolNodeSet nodeSetForMiddleFish;
    public FishPoolNodeSet nodeSetForBigFish;

    public Sprite[] fishSignList;

    public UIAquarium UIAQUARIUM;

    //////////////////// Test ////////////////////

    public PoolFishActionType testAction;
    public string testTargetFish;
    public string testValue;
    public bool testTriggerAction = false;
    public bool testTriggerGetFish = false;
    public PoolFish testWatchFish;

    public bool testTriggerGetAllFishId;
    public string[] allFishIdList;

    public bool testTriggerCapacityUpgrade;

    LayerMask fishmask;
    void Start()
    {
        // The manager is created empty here and filled only when onMsgFishPoolInit arrives in
        // answer to the FishPoolInit request.
        fishPoolManager = new FishPoolManager();
        isInit = false;


        post = GameCenter.POST;
        post.MsgOut(NetMessageType.FishPoolInit);

        allFish = new Dictionary<string, FishControlWithNode>();

        catalystPayInfo = new Dictionary<string, FishPoolCatalystPayType>();
        catalystPayInfo.Add("COIN", FishPoolCatalystPayType.Coin);
        catalystPayInfo.Add("DIAMOND", FishPoolCatalystPayType.Diamond);
        catalystPayInfo.Add("COUPONS", FishPoolCatalystPayType.Coupons);
        catalystPayInfo.Add("DUST", FishPoolCatalystPayType.Dust);

        // Must be set before the init reply arrives, since init calls the first delegate to place
        // every fish.
        fishPoolManager.setDelegate(delegateOnFishInPoolInit, delegateOnPoolFishAction, delegateOnEarnMoney);
        // Bit mask for the Fish layer alone, used by the raycast in OnPress.
        fishmask = 1 << LayerMask.NameToLayer("Fish");
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag is cleared as soon as it is read, so ticking it in the inspector fires the
        // action once.
        if (testTriggerAction)
        {
            testTriggerAction = false;
            onFishPoolAction(testAction, testTargetFish, testValue);
            testWatchFish = fishPoolManager.getPoolFish(testTargetFish);
        }

        if (testTriggerGetFish)
        {
            testTriggerGetFish = false;
            testWatchFish = fishPoolManager.getPoolFish(testTargetFish);
        }

        if (testTriggerGetAllFishId)
        {
            testTriggerGetAllFishId = false;
            PoolFish[] allFish = fishPoolManager.getAllPoolFish();
            List<string> ids = new List<string>();
            if (allFish.Length > 0)
            {
                foreach (PoolFish fish in allFish)
                {
                    ids.Add(fish.fryId);
                }
            }
            allFishIdList = ids.ToArray();
        }

        if (testTriggerCapacityUpgrade)
        {
            testTriggerCapacityUpgrade = false;
            onFishPoolCapactiyUpgrade();
        }
    }

    public void OnPress(bool pressed)
    {
        // pressed is not read, so the same lookup runs on press and on release.
        Vector3 touchPos = (Vector3)UICamera.currentTouch.pos;
        // Get the event point in world coordinates.
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        Debug.DrawRay(ray.origin, ray.direction * 2000f, Color.yellow);
        RaycastHit[] hitArr = Physics.RaycastAll(ray, 2000f, fishmask);
        if (hitArr.Length > 0)
        {
            // Objects on the Fish layer must carry a PoolFishWithNode; its nowPoolFish is what the
            // aquarium window shows.
            PoolFish pFish = hitArr[0].collider.gameObject.GetComponent<PoolFishWithNode>().nowPoolFish;
            AquariumWindowControl userAqua = (AquariumWindowControl)GameCenter.WINDOW;
            userAqua.LookFish(pFish);
        }
    }


    FishPoolNodeSet getTargetNodeSet(FishInfo info)
    {
        switch (info.size)
        {
            case FishSizeType.Small: return nodeSetForSmallFish;
            case FishSizeType.Middle: return nodeSetForMiddleFish;
            case FishSizeType.Large: return nodeSetForBigFish;
            // Sizes without their own case use the big-fish node set.
            default: return nodeSetForBigFish;
        }
    }

    void addFishToNode(PoolFish fish)
    {
        FishInfo info = GameCenter.GD.GetFishInfo(fish.fishType);
        PoolFishShowInfo showInfo = GameCenter.GD.GetPoolFishShowInfo(fish.fishType);

        FishPoolNodeSet nodeSet = getTargetNodeSet(info);

        FishControlWithNode fcwn = nodeSet.addFish(fish, showInfo, fishSignList);

        // Dictionary.Add throws on a repeated fryId, so each fish can be placed only once.
        allFish.Add(fish.fryId, fcwn);
    }

    void delegateOnFishInPoolInit()
    {
        PoolFish[] allFish = fishPoolManager.getAllPoolFish();
        foreach (PoolFish fish in allFish)
        {
            addFishToNode(fish);
        }
    }

    void delegateOnPoolFishAction(PoolFishUpdateStaus status, string fishId)
    {
        Debug.Log("[FISHPOOL INTERFACE] Fish : " + fishId + "  changed @ " + status);
        // Runs once per updated fish in a reply, so the loading started by onFishPoolAction ends
        // with the first of them.
        GameCenter.WINDOW.LoadingEnd();

        switch (status)
        {
            case PoolFishUpdateStaus.Add:
                // The manager has already stored the new fish, so getPoolFish finds it here.
                addFishToNode(fishPoolManager.getPoolFish(fishId));
                IdWithCount newGetItem = new IdWithCount();
                FishInfo fish = GameCenter.GD.GetFishInfo(fishPoolManager.getPoolFish(fishId).fishType);
                newGetItem.id = fish.icon;
                newGetItem.count = 1;
                UIAQUARIUM.getItemControl.ShowItemWithSpriteName(new IdWithCount[]{ newGetItem }, null);
                break;
            case PoolFishUpdateStaus.Remove:
                if (allFish.ContainsKey(fishId))
                {
                    FishControlWithNode fcwn = allFish[fishId];
                    // DestroyImmediate removes the object this frame; the map entry is dropped
                    // right after.
                    DestroyImmediate(fcwn.gameObject);
                    allFish.Remove(fishId);
                }
                break;
            default:
                // Any other status refreshes the existing fish's display in place.
                if (allFish.ContainsKey(fishId))
                {
                    FishControlWithNode fcwn = allFish[fishId];
                    fcwn.gameObject.GetComponent<PoolFishWithNode>().updateInfo(fishPoolManager.getPoolFish(fishId), fishSignList);
                }
                break;
        }
        // User info and the fish pool window are refreshed after every status, whatever its type.
        UIAQUARIUM.SetUserInfo();
        GameCenter.WINDOW.OnRefresh(WindowType.FishPoolWindow);
    }

    void delegateOnEarnMoney(IdWithCount item)
    {
        Debug.Log("[FISHPOOL INTERFACE] Get Item : " + item.id + " count : " + item.count);

        // setFishPoolFishActive runs now and again as the effect's completion callback.
        UIAQUARIUM.getItemControl.ShowEffect(new IdWithCount[] { item }, UIAQUARIUM.setFishPoolFishActive);
        UIAQUARIUM.setFishPoolFishActive();
    }

    public void onFishPoolCapactiyUpgrade()
    {
        // isMaxCapacity and nextPoolCapacity are recomputed by the manager each time the capacity
        // changes.
        if (fishPoolManager.isMaxCapacity)
        {
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_FishPoolMaxCapacity"), null, GameCenter.DD.GetText("T_Warning"), "确定");
        }
        else
        {
            GameCenter.ALERT.CreatAlertBox(
                GameCenter.DD.GetText("R_FishPoolCapacityUpgrade", fishPoolManager.nextPoolCapacity.cost.ToString(), fishPoolManager.nextPoolCapacity.capacity.ToString()),
                () =>
                {
                    // Only sends the request; the new capacity is applied later in
                    // onMsgFishPoolUpgrade.
                    post.MsgOut(NetMessageType.FishPoolUpgrade);
                },
                GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null
            );
        }
    }

    public void onFishPoolActionBirth(string fryId)
    {
        // poolHolding counts every fish in the pool; with capacity 2 and 2 fish, the player is
        // offered an upgrade instead.
        if (fishPoolManager.poolCapacity > fishPoolManager.poolHolding)
        {
            // Birth sends the literal "null" as fish id and the fry item id as value; the manager
            // uses that value to take one fry item from the user.
            onFishPoolAction(PoolFishActionType.Birth, "null", fryId);
        }
        else
        {
            onFishPoolCapactiyUpgrade();
        }
    }

    public void onFishPoolActionFeed(string fishId, string catalystId, string payItem)
    {
        // The value has the form catalystId,payCode. The code is "0" when paying with the catalyst
        // itself, the FishPoolCatalystPayType number for COIN, DIAMOND, COUPONS or DUST, and "-1"
        // otherwise. For example, catalystId and payItem both "X" give "X,0".
        string value = catalystId + ",";
        if (payItem == catalystId)
        {
            value += "0";
        }
        else if (catalystPayInfo.ContainsKey(payItem))
        {
            value += (int)catalystPayInfo[payItem];
        }
        else
        {
            value += "-1";
        }
        onFishPoolAction(PoolFishActionType.Feed, fishId, value);
    }

    public void onFishPoolActionGrownUp(string fishId)
    {
        onFishPoolAction(PoolFishActionType.GrownUp, fishId);
    }

    public void onFishPoolActionEarnMoney(string fishId)
    {
        onFishPoolAction(PoolFishActionType.EarnMoney, fishId);
    }

    public void onFishPoolActionEquip(string fishId)
    {
        onFishPoolAction(PoolFishActionType.Equip, fishId);
    }

    public void onFishPoolActionSale(string fishId)
    {
        onFishPoolAction(PoolFishActionType.Sale, fishId);
    }

    public void onFishPoolActionChangeName(string fishId, string newName)
    {
        onFishPoolAction(PoolFishActionType.ChangeName, fishId, newName);
    }

    public void onFishPoolActionChangeMark(string fishId)
    {
        PoolFish fish = fishPoolManager.getPoolFish(fishId);
        if (fish != null)
        {
            // Sends the opposite of the current mark; nothing is sent for an unknown id.
            string newMarkValue = (fish.isMarked) ? "0" : "1";
            onFishPoolAction(PoolFishActionType.ChangeMark, fishId, newMarkValue);
        }
    }

    public void onFishPoolAction(PoolFishActionType actionType, string fishId, string value = null)
    {
        // Null becomes an empty string so the message always carries a value.
        if (value == null)
            value = string.Empty;
        post.MsgOut(NetMessageType.FishPoolAction, fishId, value, (int)actionType);
        GameCenter.WINDOW.LoadingStart();
    }

    public void onMsgFishPoolInit(PoolFish[] fishList, FishPoolCatalystInfo[] catalystList, int capcity, FishPoolCapacityCost[] costList)
    {
        // Passes fryItemList so the manager can count each fry item; capcity becomes the pool
        // capacity.
        fishPoolManager.init(GameCenter.NowUser, catalystList, fishList, fryItemList, capcity, costList);
        isInit = true;
    }

    public void onMsgFishPoolAction(int actionTypeSign, string value, PoolFishWithStatus[] updateList, string itemStr = "")
    {
        fishPoolManager.responseAction(actionTypeSign, value, updateList, itemStr);
    }

    public void onMsgFishPoolUpdate(PoolFishWithStatus[] fishList)
    {
        fishPoolManager.updatePoolFishWithStatus(fishList);
    }

    public void onMsgFishPoolUpgrade(int capacity)
    {
        fishPoolManager.setPoolCapacity(capacity);
    }

    void OnEnable()
    {
        // Publishes this component through GameCenter so other code can reach it; OnDisable clears
        // it.
        GameCenter.InterfaceForFishPool = this;
    }

    void OnDisable()
    {
        GameCenter.InterfaceForFishPool = null;
    }
}
