/*
 * Holds the client-side state of the fish pool: fish by fry id, catalysts, fry item counts,
 * capacity and derived totals. init fills it from the server's first reply. Later replies go
 * through responseAction and updatePoolFishWithStatus, which add, update or remove fish and then
 * recompute honor, holding count, equipped fish and fry counts. Changes are reported through the
 * callbacks given to setDelegate: one after init, one per changed fish and one when an action
 * yields items. checkCapacityCost recomputes capacity data whenever the capacity is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class FishPoolManager
{

    Dictionary<string, PoolFish> allPoolFish;

    UserData mainUser;

    string[] fryItemIdList;

    public FishPoolCapacityCost[] poolCapacityCostList;

    /// <summary>
    /// Each callback is null-checked before use, so the manager works without setDelegate, just
    /// without notifications.
    /// </summary>
    Action onFishInPoolInitFish;
    Action<PoolFishUpdateStaus, string> onActionNotify;
    Action<IdWithCount> onEarnMoneyResult;

    public int poolCapacity = 2;
    public FishPoolCatalystInfo[] catalystInfoList;
    public IdWithCount[] fryItemCountList;

    // 影響家庭榮譽度
    public int honorCount;
    // 現在魚缸中魚的總數
    public int poolHolding;

    /// <summary>
    /// The equipped fish found by the last checkHonorCount, or null if none.
    /// </summary>
    public PoolFish nowEquipedFish;

    /// <summary>
    /// The cost entry with the smallest capacity above poolCapacity.
    /// </summary>
    public FishPoolCapacityCost nextPoolCapacity;
    public int maxPoolCapacity;
    public bool isMaxCapacity;

    //////////////////// Public Methods ////////////////////
    public void init(UserData user, FishPoolCatalystInfo[] catList, PoolFish[] fishList, string[] fryItemList, int capacity, FishPoolCapacityCost[] costList)
    {
        // Replaces any earlier fish, so calling init again starts from an empty pool.
        allPoolFish = new Dictionary<string, PoolFish>();
        mainUser = user;

        List<FishPoolCatalystInfo> cats = new List<FishPoolCatalystInfo>();
        foreach (FishPoolCatalystInfo info in catList)
        {
            // Each catalyst gets its init call before being stored.
            info.init();
            cats.Add(info);
        }
        catalystInfoList = cats.ToArray();

        if (fishList.Length > 0)
        {
            addPoolFish(fishList);
        }

        // fryItemIdList must be set before checkAllStatus, which counts these items.
        fryItemIdList = fryItemList;
        poolCapacity = capacity;
        poolCapacityCostList = costList;

        // Totals are computed before the init callback, so its receiver sees complete state.
        checkAllStatus();
        checkCapacityCost();

        // after init things ..
        if (onFishInPoolInitFish != null)
            onFishInPoolInitFish();
    }


    public void setDelegate(Action _onFishInPoolInit, Action<PoolFishUpdateStaus, string> _onActionNotify, Action<IdWithCount> _onEarnMoneyResult)
    {
        onFishInPoolInitFish = _onFishInPoolInit;
        onActionNotify = _onActionNotify;
        onEarnMoneyResult = _onEarnMoneyResult;
    }

    public PoolFish getPoolFish(string fryId)
    {
        if (allPoolFish.ContainsKey(fryId))
        {
            return allPoolFish[fryId];
        }
        // Unknown ids give null rather than throwing.
        return null;
    }

    public PoolFish[] getAllPoolFish()
    {
        List<PoolFish> allFish = new List<PoolFish>();
        Dictionary<string, PoolFish>.ValueCollection vCollection = allPoolFish.Values;
        foreach (PoolFish fish in vCollection)
        {
            allFish.Add(fish);
        }
        return allFish.ToArray();
    }

    public void updatePoolFishWithStatus(PoolFishWithStatus[] list)
    {
        foreach (PoolFishWithStatus fishWithStatus in list)
        {
            updateOnePoolFishWithStatus(fishWithStatus);
        }

        // Runs after every entry has been applied and reported, so callbacks fired per fish still
        // see poolHolding and honorCount from before this batch.
        checkAllStatus();
    }

    public void responseAction(int actionTypeSign, string value, PoolFishWithStatus[] updateList, string itemStr = "")
    {
        if (updateList.Length > 0)
        {
            updatePoolFishWithStatus(updateList);
        }

        // The int from the server is cast directly to the enum.
        PoolFishActionType actionType = (PoolFishActionType)actionTypeSign;

        if (actionType == PoolFishActionType.Birth)
        {
            // For Birth, value is the fry item id sent by the interface; one is taken from the
            // user and fry counts are refreshed.
            mainUser.UseItem(value, 1);
            checkFryCount();
        }

        if (actionType == PoolFishActionType.EarnMoney)
        {
            // itemStr must be the JSON of a single IdWithCount.
            IdWithCount newGet = JsonUtility.FromJson<IdWithCount>(itemStr);

            mainUser.GetItem(newGet);
            if (onEarnMoneyResult != null)
            {
                onEarnMoneyResult(newGet);
            }

        }

        if (actionType == PoolFishActionType.Sale)
        {
            // Dust is summed only over entries removed in this reply; for example, selling two
            // fish worth 5 and 8 dust gives one DUST result of 13.
            int waste = 0;
            foreach (PoolFishWithStatus updateInfo in updateList)
            {
                PoolFishUpdateStaus status = (PoolFishUpdateStaus)updateInfo.status;
                if (status == PoolFishUpdateStaus.Remove)
                {
                    waste += updateInfo.userFryDto.dust;
                }
            }
            IdWithCount newGet = new IdWithCount("DUST", waste);
            mainUser.dust += waste;
            if (onEarnMoneyResult != null)
            {
                onEarnMoneyResult(newGet);
            }
        }

        if (actionType == PoolFishActionType.Feed)
        {
            string[] valueArray = value.Split(',');
            if (valueArray.Length > 1)
            {
                // Only pay code "0", meaning the catalyst paid for itself, lowers the local
                // catalyst count; other codes leave catalyst counts unchanged here.
                if (valueArray[1] == "0")
                {
                    costCatalyst(valueArray[0]);
                }
            }
        }

    }

    public void setPoolCapacity(int capacity)
    {
        poolCapacity = capacity;
        checkCapacityCost();
    }

    //////////////////// Private Methods ////////////////////

    public void checkAllStatus()
    {
        checkHonorCount();
        checkFryCount();
    }

    void costCatalyst(string itemId)
    {
        foreach (FishPoolCatalystInfo info in catalystInfoList)
        {
            if (info.item_id == itemId)
            {
                // Lowers the first matching catalyst by one, never below zero; unknown ids change
                // nothing.
                info.count--;
                info.count = Mathf.Max(info.count, 0);
                break;
            }
        }
    }

    void checkCapacityCost()
    {
        nextPoolCapacity = new FishPoolCapacityCost();
        // 1000 acts as a ceiling, so any real step below it wins. If no entry lies above
        // poolCapacity, nextPoolCapacity stays this placeholder with capacity 1000.
        nextPoolCapacity.capacity = 1000;
        maxPoolCapacity = poolCapacity;
        foreach (FishPoolCapacityCost info in poolCapacityCostList)
        {
            if (info.capacity > maxPoolCapacity)
            {
                maxPoolCapacity = info.capacity;
            }
            if (info.capacity > poolCapacity && info.capacity < nextPoolCapacity.capacity)
            {
                nextPoolCapacity = info;
            }
        }
        // Example: capacity 2 with cost entries at 4, 6 and 8 gives next 4, max 8 and
        // isMaxCapacity false; at capacity 8 the placeholder stays and isMaxCapacity is true.
        isMaxCapacity = (poolCapacity == maxPoolCapacity) ? true : false;
    }

    void checkHonorCount()
    {
        nowEquipedFish = null;
        int count = 0;
        poolHolding = 0;
        Dictionary<string, PoolFish>.ValueCollection vCollection = allPoolFish.Values;
        foreach (PoolFish fish in vCollection)
        {
            count += fish.honor;

            // If several fish are equipped, the last one in dictionary order is kept.
            if (fish.isEquiped)
            {
                nowEquipedFish = fish;
            }

            poolHolding++;
        }
        honorCount = count;
    }

    void checkFryCount()
    {
        List<IdWithCount> cList = new List<IdWithCount>();
        foreach (string itemId in fryItemIdList)
        {
            cList.Add(new IdWithCount(itemId, mainUser.GetItemCount(itemId)));
        }
        fryItemCountList = cList.ToArray();
    }

    void addPoolFish(PoolFish[] list)
    {
        foreach (PoolFish fish in list)
        {
            addOnePoolFish(fish);
        }
    }

    void addOnePoolFish(PoolFish fish)
    {
        // A known fryId is updated in place, so the existing PoolFish object stays in the map;
        // only a new fish gets checkStatus.
        if (allPoolFish.ContainsKey(fish.fryId))
        {
            allPoolFish[fish.fryId].updateWithInfo(fish);
        }
        else
        {
            allPoolFish.Add(fish.fryId, fish);
            allPoolFish[fish.fryId].checkStatus();
        }
    }

    void removeOnePoolFish(PoolFish fish)
    {
        if (allPoolFish.ContainsKey(fish.fryId))
        {
            allPoolFish.Remove(fish.fryId);
        }
    }

    void updateOnePoolFishWithStatus(PoolFishWithStatus fishWithStatus)
    {
        PoolFishUpdateStaus status = (PoolFishUpdateStaus)fishWithStatus.status;
        // Any status other than Remove is treated as an add or update.
        if (status == PoolFishUpdateStaus.Remove)
        {
            removeOnePoolFish(fishWithStatus.userFryDto);
        }
        else
        {
            addOnePoolFish(fishWithStatus.userFryDto);
        }
        // only if needed
        if (onActionNotify != null)
        {
            // Notified after the map changes, so the receiver can read the new fish or find it
            // gone.
            onActionNotify(status, fishWithStatus.userFryDto.fryId);
        }
    }
}
