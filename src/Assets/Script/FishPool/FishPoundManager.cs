/*
 * Keeps the client-side state of the fish pond: pond fish by fryId, the user's fish food stock,
 * per-food diamond prices, fry item counts and the capacity upgrade list. init stores the server
 * data and derives the rest. After that, callers change one input (fish list, food stock, capacity
 * or fry items), and the matching check method recomputes the derived fields. The feed-cost
 * methods turn food needs into food to spend plus one DIAMOND entry for any shortfall, priced per
 * missing unit. isUserEnoughFeed tests such a list against stock and the user's diamonds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[System.Serializable]
public class FishPoundManager
{
    /// <summary>
    /// Keyed by fryId, so a fish whose id is already present is merged instead of duplicated.
    /// </summary>
    private Dictionary<string, PoundFish> allPoolFish;
    private UserData mainUser;
    private string[] fryItemIdList;
    public FishPoolCapacityCost[] poolCapacityCostList;

    /// <summary>
    /// The diamond price of one unit of each food id. A food with no entry adds no diamonds to a
    /// cost.
    /// </summary>
    private Dictionary<string, int> fishFoodCostDiamond;

    //Event
    private Action<PoolFishUpdateStaus, string> onActionNotify;

    //Can Use
    public IdWithCount[] fryItemCountList;
    public IdWithCount[] fishFoodCountList;
    public int poolHolding;
    public int poolCapacity = 10;
    public FishPoolCapacityCost nextPoolCapacity;
    public int maxPoolCapacity;
    public bool isMaxCapacity;

    public IdWithCount[] fullFeedCost;
    public IdWithCount[] fullFeedFoodCost;

    /// <summary>
    /// fishFoodList ids must be unique, because Dictionary.Add throws on repeats. checkAllStatus
    /// and checkCapacityCost run last because they read every field set above.
    /// </summary>
    public void init(UserData user, PoundFish[] fishList, IdWithCount[] fishFoodList, IdWithCount[] foodCountList, string[] fryItemList, int capacity, FishPoolCapacityCost[] costList)
    {
        allPoolFish = new Dictionary<string, PoundFish>();

        mainUser = user;

        if (fishList.Length > 0)
        {
            addPoolFish(fishList);
        }

        fryItemIdList = fryItemList;

        fishFoodCostDiamond = new Dictionary<string, int>();
        foreach (IdWithCount idWithCount in fishFoodList)
        {
            fishFoodCostDiamond.Add(idWithCount.id, idWithCount.count);
        }

        fishFoodCountList = foodCountList;

        poolCapacity = capacity;

        poolCapacityCostList = costList;

        checkAllStatus();

        checkCapacityCost();
    }

    //Return Methods

    public PoundFish getPoolFish(string fryId)
    {
        if (allPoolFish.ContainsKey(fryId))
        {
            return allPoolFish[fryId];
        }
        return null;
    }

    /// <summary>
    /// Returns a new array, so callers can't change the dictionary through it. The order follows
    /// the dictionary's enumeration.
    /// </summary>
    public PoundFish[] getAllPoolFish()
    {
        List<PoundFish> back = new List<PoundFish>();
        Dictionary<string, PoundFish>.ValueCollection allFish =  allPoolFish.Values;

        foreach(PoundFish fish in allFish)
        {
            back.Add(fish);
        }

        return back.ToArray();
    }

    /// <summary>
    /// Sums needFishFood per foodType over the fish that need food, ignoring stock. For example,
    /// two fish of type A needing 3 and 4 give A:7. An empty or fully fed pond gives an empty
    /// array.
    /// </summary>
    public IdWithCount[] getFeedAllCostFishFood()
    {
        Dictionary<string, int> needFood = new Dictionary<string, int>();
        if (allPoolFish.Count > 0)
        {
            foreach (KeyValuePair<string, PoundFish> kv in allPoolFish)
            {
                if (kv.Value.needFishFood > 0)
                {
                    if (needFood.ContainsKey(kv.Value.foodType))
                    {
                        needFood[kv.Value.foodType] += kv.Value.needFishFood;
                    }
                    else
                    {
                        needFood.Add(kv.Value.foodType, kv.Value.needFishFood);
                    }
                }
            }
        }

        List<IdWithCount> costFood = new List<IdWithCount>();
        if (needFood.Count > 0)
        {
            foreach (KeyValuePair<string, int> kv in needFood)
            {
                costFood.Add(new IdWithCount(kv.Key, kv.Value));
            }
        }

        return costFood.ToArray();
    }

    //public Method
    public void updatePoolFishWithStatus(PoundFishWithStatus[] list)
    {
        // Each entry is added, merged or removed. The derived totals are recomputed once, after
        // the whole batch.
        foreach (PoundFishWithStatus fish in list)
        {
            updateOnePoolFishWithStatus(fish);
        }
        checkAllStatus();
    }

    public void updateUserFryItem(string itemId)
    {
        // One item of the given id is taken from the user, and then the fry counts are re-read.
        mainUser.UseItem(itemId, 1);
        checkFryCount();
    }

    public void setPoolCapacity(int capacity)
    {
        poolCapacity = capacity;
        checkCapacityCost();
    }

    /// <summary>
    /// Subtracts each cost from the matching stock entry and drops entries that reach zero or
    /// below. Stock A:5 with cost A:3 leaves A:2, while cost A:5 removes A. Cost ids not in stock
    /// are ignored, and an empty stock or cost leaves the list unchanged.
    /// </summary>
    public void costFishFood(IdWithCount[] cost)
    {
        if (cost.Length > 0 && fishFoodCountList.Length > 0)
        {
            List<IdWithCount> nowHas = Zalretec.Base.GetListFromArray<IdWithCount>(fishFoodCountList);
            List<IdWithCount> updateFood = new List<IdWithCount>();
            foreach (IdWithCount info in nowHas)
            {
                int updateCount = info.count;
                foreach (IdWithCount costInfo in cost)
                {
                    if (costInfo.id == info.id)
                    {
                        updateCount -= costInfo.count;
                        break;
                    }
                }
                if (updateCount > 0)
                {
                    updateFood.Add(new IdWithCount(info.id, updateCount));
                }
            }
            fishFoodCountList = updateFood.ToArray();
        }
    }

    /// <summary>
    /// If stock covers the need, the result is a single food entry. Otherwise all stock is spent
    /// and the rest is priced in diamonds: need 5, stock 2 and price 3 give [food:2, DIAMOND:9].
    /// With stock 0, the food entry has count 0.
    /// </summary>
    public IdWithCount[] getFishFeedCost(PoundFish fish)
    {
        List<IdWithCount> back = new List<IdWithCount>();

        int fishFoodCount = getFishFoodCount(fish.foodType);
        if (fishFoodCount >= fish.needFishFood)
        {
            back.Add(new IdWithCount(fish.foodType, fish.needFishFood));
        }
        else
        {
            int costDiamond = 0;
            int lackFood = fish.needFishFood - fishFoodCount;
            int diamondForOneFood = fishFoodCostDiamond.ContainsKey(fish.foodType) ? fishFoodCostDiamond[fish.foodType] : 0; 
            costDiamond = lackFood * diamondForOneFood;

            back.Add(new IdWithCount(fish.foodType, fishFoodCount));
            back.Add(new IdWithCount("DIAMOND", costDiamond));
        }
        return back.ToArray();
    }


    /// <summary>
    /// Every entry must be covered: DIAMOND against the user's diamonds, and any other id against
    /// food stock. An empty list returns true.
    /// </summary>
    public bool isUserEnoughFeed(IdWithCount[] need)
    {
        bool back = true;
        foreach (IdWithCount isEnough in need)
        {
            switch (isEnough.id)
            {
                case "DIAMOND":
                    back = back && mainUser.diamond >= isEnough.count;
                    break;
                default:
                    back = back && getFishFoodCount(isEnough.id) >= isEnough.count;
                    break;
            }
        }
        return back;
    }


    public void checkAllStatus()
    {
        checkFishFood();
        checkFryCount();
    }

    /// <summary>
    /// Walks the cost list to find the largest capacity and the smallest one above the current
    /// capacity, starting from a sentinel of 1000. With capacity 10 and listed capacities 15, 20
    /// and 30, next is 15 and max is 30. If nothing is above the current capacity, nextPoolCapacity
    /// keeps its default values with capacity 1000. In that case isMaxCapacity is true, because max
    /// stays equal to the current capacity.
    /// </summary>
    private void checkCapacityCost()
    {
        nextPoolCapacity = default(FishPoolCapacityCost);
        nextPoolCapacity.capacity = 1000;
        maxPoolCapacity = poolCapacity;
        foreach (FishPoolCapacityCost cost in poolCapacityCostList)
        {
            if(cost.capacity > maxPoolCapacity)
            {
                maxPoolCapacity = cost.capacity;
            }
            if(cost.capacity > poolCapacity && cost.capacity < nextPoolCapacity.capacity)
            {
                nextPoolCapacity = cost;
            }
        }
        isMaxCapacity = poolCapacity == maxPoolCapacity;
    }

    /// <summary>
    /// Returns the count of the last matching entry, or 0 when the food isn't in stock.
    /// </summary>
    private int getFishFoodCount(string foodId)
    {
        int back = 0;
        if (fishFoodCountList.Length > 0)
        {
            foreach (IdWithCount count in fishFoodCountList)
            {
                if (count.id == foodId)
                {
                    back = count.count;
                }
            }
        }
        return back;
    }

    /// <summary>
    /// poolHolding counts every fish, fed or not. For each food type, the full need is paid in food
    /// when stock covers it. Otherwise any stock is spent and the shortfall is priced in diamonds,
    /// summed across types into one DIAMOND entry. For example, A needing 7 with 4 in stock at
    /// price 2 adds A:4 and 6 diamonds. fullFeedFoodCost keeps the raw needs.
    /// </summary>
    private void checkFishFood()
    {
        poolHolding = 0;
        
        Dictionary<string, int> needFood = new Dictionary<string, int>();
        Dictionary<string, PoundFish>.ValueCollection allFish = allPoolFish.Values;
        foreach (PoundFish fish in allFish)
        {
            if (fish.needFishFood > 0)
            {
                if (needFood.ContainsKey(fish.foodType))
                {
                    needFood[fish.foodType] += fish.needFishFood;
                }
                else
                {
                    needFood.Add(fish.foodType, fish.needFishFood);
                }
            }
            poolHolding ++;
        }
        
        int diamondCostTotel = 0;


        List<IdWithCount> canFeedAll = new List<IdWithCount>();
        if (needFood.Count > 0)
        {
            foreach (KeyValuePair<string, int> kv in needFood)
            {
                int hasCount = getFishFoodCount(kv.Key);
                if (hasCount >= kv.Value)
                {
                    canFeedAll.Add(new IdWithCount(kv.Key, kv.Value));
                }
                else
                {
                    int lackFood = kv.Value - hasCount;
                    if(hasCount != 0)
                    {
                        canFeedAll.Add(new IdWithCount(kv.Key, hasCount));
                    }
                    if (fishFoodCostDiamond.ContainsKey(kv.Key))
                    {
                        diamondCostTotel += (lackFood) * fishFoodCostDiamond[kv.Key];
                    }
                }
            }
        }

        if(diamondCostTotel > 0)
        {
            canFeedAll.Add(new IdWithCount("DIAMOND", diamondCostTotel));
        }
        fullFeedCost = canFeedAll.ToArray();
        fullFeedFoodCost = getFeedAllCostFishFood();
    }

    private void checkFryCount()
    {
        //FRY_E, FRY_F, FRY_G
        List<IdWithCount> nowFryItemCount = new List<IdWithCount>();
        // Builds one entry per configured fry id, including ids the user has none of.
        foreach (string fry in fryItemIdList)
        {
            nowFryItemCount.Add(new IdWithCount(fry, mainUser.GetItemCount(fry)));
        }
        fryItemCountList = nowFryItemCount.ToArray();
    }

    //for adout fishpool List
    private void addPoolFish(PoundFish[] list)
    {
        foreach (PoundFish new_fish in list)
        {
            addOnePoolFish(new_fish);
        }
    }

    /// <summary>
    /// An existing entry is updated in place with the new data, so the stored object stays the same
    /// instance.
    /// </summary>
    private void addOnePoolFish(PoundFish fish)
    {
        if (allPoolFish.ContainsKey(fish.fryId))
        {
            allPoolFish[fish.fryId].updateWithInfo(fish);
        }
        else
        {
            allPoolFish.Add(fish.fryId, fish);
        }
    }

    private void removeOnePoolFish(PoundFish fish)
    {
        if (allPoolFish.ContainsKey(fish.fryId))
        {
            allPoolFish.Remove(fish.fryId);
        }
    }

    private void updateOnePoolFishWithStatus(PoundFishWithStatus fishWithStatus)
    {
        // Remove drops the fish. Every other operType, Add included, adds or merges it.
        PoolFishUpdateStaus status = (PoolFishUpdateStaus)fishWithStatus.operType;
        if (status == PoolFishUpdateStaus.Remove)
        {
            removeOnePoolFish(fishWithStatus.userFryNewDto);
        }
        else
        {
            addOnePoolFish(fishWithStatus.userFryNewDto);
        }

        if(onActionNotify != null)
        {
            onActionNotify(status, fishWithStatus.userFryNewDto.fryId);
        }
    }
}
