/*
 * Holds a player's account state parsed from a server Hashtable: currencies, level, PK stats,
 * owned batteries, weapon skins and an item inventory. The constructor reads the hash, then uses
 * the optional params (task callback, fragments per ticket, GameDatabase, game version) to resolve
 * a weapon view for each armory battery and to select the current battery. SetBattery, the
 * weapon-view methods, item sorting and the torpedo lookups all read from the GameDatabase GD, so
 * GD must be set before they run. Inventory changes go through GetItem and UseItem, which rebuild
 * the itemList array, and gaining fragments can convert them into a ticket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UserData
{
    public string userId;
    public string userNickname;
    public int coin;
    public int diamond;
    public int coupons;
    public int vipLevel;
    public int totalCharge;
    public int userAvatorId;
    public string userAvatorAddress;
    public int maxGunValue;
    public int nowGunValue;
    public bool rage;
    public bool onDiamond;
    public bool lockFish;
    public WeaponInfo nowWeapon;
    public int[] taskSign;
    public IdWithCount[] itemList;
    public int LotteryFishHitCount;
    public int LotteryFishHitLimit = 5;
    public int LotteryFishHitPrize;
    public bool finishFirstCharge;
    public bool passedTutorial;
    string[] filteItemList;
    public BatteryInfo batteryInfo;
    public int batteryIndex;
    public int[] batteryArmory;
    public int level;
    public long exp;
    private long levelMaxExp;
    public int vipDayPrize;
    public int vipUpPrize;

    public int pkHpMax;
    public int pkHpNow;
    public float pkEnergy;
    public int pkScore;

    public int charm;
    public string puid;
    public string gameid;

    /// <summary>
    /// Number of TICKET_PK_FRAG items that combineTicket turns into one TICKET_PK_ENTRY; list[1] in
    /// the constructor can override the default 5.
    /// </summary>
    private int preTicketCostFrag = 5;
    private string ticketName = "TICKET_PK_ENTRY";
    public int voucher;//返利红包
    private string fragName = "TICKET_PK_FRAG";
    private string sec_pwd_state;//保险柜状态 0或1 0已有密码1无密码
    /// <summary>
    /// The constructor sets this true only when the sec_pwd_state JSON has code 0 and data other
    /// than 1.
    /// </summary>
    public bool secondPwdState;
    public int maxFriends;
    public string[] weaponSkinList;
    public int dust; //灰尘
    public string equipTorpedo;//鱼雷装备
    public float passivity_total;//被动技能吸收合计
    public string passivity_add;//类型(被动技能) 2008,2009 
    public string[] passivityList;
    /// <summary>
    /// Keyed by battery index. Having a key is what IsHaveBattery treats as owning that battery,
    /// and the value is the weapon view shown for it.
    /// </summary>
    public Dictionary<int, WeaponViewInfo> activeWeaponViewList;
    GameDatabase GD;

    public int nowGameVersion;

    public UserData()
    {
        
    }
    public UserData(Hashtable hash,params object[] list)
    {
        userId = Zalretec.Base.GetHashValue(hash, "user_id", (string)null);
        puid = Zalretec.Base.GetHashValue(hash, "puid", (string)null);
        gameid = Zalretec.Base.GetHashValue(hash, "gameid", (string)null);
        userNickname = Zalretec.Base.GetHashValue(hash, "name", (string)null);
        coin = Zalretec.Base.GetHashValue(hash, "bullet", 0);
        diamond = Zalretec.Base.GetHashValue(hash, "diamond", 0);
        maxGunValue = Zalretec.Base.GetHashValue(hash, "maxGunValue", 1);
        LotteryFishHitCount = Zalretec.Base.GetHashValue(hash, "coin_fish_hit", 0);
        LotteryFishHitLimit= Zalretec.Base.GetHashValue(hash, "coin_fish_hit_limit", 5);
        LotteryFishHitPrize = Zalretec.Base.GetHashValue(hash, "coin_fish_prize", 0);
        vipLevel = Zalretec.Base.GetHashValue(hash, "vip", 0);
        totalCharge = Zalretec.Base.GetHashValue(hash, "sum_recharge", 0);        
        userAvatorId = Zalretec.Base.GetHashValue(hash, "avatar_index", 0);
        userAvatorAddress = Zalretec.Base.GetHashValue(hash, "userAvatorAddress", (string)null);
        batteryIndex = Zalretec.Base.GetHashValue(hash, "battery_index", 0);
        level = Zalretec.Base.GetHashValue(hash, "level", 1);
        // Stored as a long so experience values beyond int range fit.
        exp = System.Convert.ToInt64(Zalretec.Base.GetHashValue(hash, "exp", "0"));
        vipDayPrize = Zalretec.Base.GetHashValue(hash, "vip_day_prize", 0);
        vipUpPrize = Zalretec.Base.GetHashValue(hash, "vip_up_prize", 0);
        pkHpMax = Zalretec.Base.GetHashValue(hash, "pk_hp", 0);
        pkEnergy = Zalretec.Base.GetHashValue(hash, "pk_energy", 0f);
        // PK hit points start full at pk_hp.
        pkHpNow = pkHpMax;
        pkScore = Zalretec.Base.GetHashValue(hash, "pk_score", 0);
        voucher = Zalretec.Base.GetHashValue(hash, "voucher", 0);
        passivity_add = Zalretec.Base.GetHashValue(hash, "passivity_add", string.Empty);
        passivity_total = float.Parse(Zalretec.Base.GetHashValue(hash, "passivity_total", "0"));
        // An empty passivity_add still yields one empty element, so passivityList is never empty
        // after construction.
        passivityList = passivity_add.Split(',');
        
        coupons = Zalretec.Base.GetHashValue(hash, "coupons", 0);
        
        dust = Zalretec.Base.GetHashValue(hash, "dust", 0);
        equipTorpedo = Zalretec.Base.GetHashValue(hash, "equip_torpedo", (string)null);
        
        charm = Zalretec.Base.GetHashValue(hash, "charm", 0);

        secondPwdState = false;
        sec_pwd_state = Zalretec.Base.GetHashValue(hash, "sec_pwd_state", (string)null);
        if (sec_pwd_state != null)
        {
            Debug.Log("sec_pwd_state :: " + sec_pwd_state);
            // For example {"code":0,"data":0} sets secondPwdState true, and {"code":0,"data":1}
            // leaves it false.
            Hashtable hashResult = (Hashtable)MiniJSON.jsonDecode(sec_pwd_state);
            int result_code = System.Convert.ToInt32(hashResult["code"]);
            if (result_code == 0)
            {
                int pwd_state = System.Convert.ToInt32(hashResult["data"]);
                if (pwd_state != 1)
                {
                    secondPwdState = true;
                }
            }
        }

        maxFriends = Zalretec.Base.GetHashValue(hash, "friend_number", 10);
        
        string battery_armory = Zalretec.Base.GetHashValue(hash, "armory", "0");
        // Same comma rule as elsewhere: "0,2,5" gives [0,2,5], and the default "0" gives [0].
        if (battery_armory.IndexOf(",") > 0)
        {
            string[] arr = battery_armory.Split(',');
            batteryArmory = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++)
                batteryArmory[i] = int.Parse(arr[i]);
        }
        else
        {
            batteryArmory = new int[1];
            batteryArmory[0] = int.Parse(battery_armory);
        }
        // Each character is one digit flag, and a non-digit throws in int.Parse; the first flag
        // drives finishFirstCharge below.
        string taskStr = Zalretec.Base.GetHashValue(hash, "new_task", "000000000000000000000000000000");
        char[] taskChars = taskStr.ToCharArray();
        taskSign = new int[taskChars.Length];
        for (int i = 0; i < taskChars.Length; i++)
        {
            taskSign[i] = int.Parse(taskChars[i].ToString());
        }        

        // Per-session values reset here; itemList stays empty until SetItemList or GetItem fills
        // it.
        rage = false;
        nowGunValue = 1;
        itemList = new IdWithCount[0] ;
        finishFirstCharge = taskSign[0] == 1 ? true : false;

        if (list.Length > 0 && list[0] != null)
        {
            // The callback runs during construction, before GD, nowGameVersion and the battery
            // data are set.
            System.Action<int[]> OnFinished = (System.Action<int[]>)list[0];
            OnFinished(taskSign);
        }
        if (list.Length > 1 && list[1] != null)
            preTicketCostFrag = (int)list[1];
		if (list.Length > 2 && list[2] != null) {
			GD = (GameDatabase)list [2];
		} else {
			// Without a GameDatabase argument, one is loaded from Resources; the as-cast yields
			// null if that asset is not a GameDatabase.
			GD = Resources.Load ("Database/GameDatabase") as GameDatabase;
		}
        if (list.Length > 3 && list[3] != null)
            nowGameVersion = System.Convert.ToInt16(list[3]);
        else
            nowGameVersion = 120;

        string skinListStr = Zalretec.Base.GetHashValue(hash, "skin_list", "WS0,WS1");
        weaponSkinList = Zalretec.Base.GetListFromString(skinListStr, ',');
        activeWeaponViewList = new Dictionary<int, WeaponViewInfo>();
        // Skins pair with armory batteries by position, so weaponSkinList needs at least as many
        // entries as batteryArmory.
        for (int i = 0; i < batteryArmory.Length; i++)
        {
            WeaponViewInfo wv = GD.GetWeaponViewInfo(weaponSkinList[i]);
            // The battery's default view replaces the skin only when the skin belongs to another
            // battery and its version is above nowGameVersion, for example "121" against 120.
            if(wv.relatedToBatteryIndex != batteryArmory[i] && int.Parse(wv.version) > nowGameVersion)
            {
                wv = GD.GetWeaponViewInfo(batteryArmory[i]);
            }
            // Dictionary.Add throws if batteryArmory lists the same index twice.
            activeWeaponViewList.Add(batteryArmory[i], wv);
        }
		
		// An index beyond GD's battery list falls back to 0; if battery 0 is not in the armory
		// either, SetBattery does nothing and batteryInfo stays unset.
		if (batteryIndex >= GD.batteryInfoes.Count) {
			batteryIndex = 0;
		}
		SetBattery (batteryIndex);
    }

    public void SetGD(GameDatabase gd)
    {
        this.GD = gd;
    }

    /// <summary>
    /// Ignores indices not in activeWeaponViewList. Otherwise it loads the battery, attaches the
    /// owned weapon view and then derives nowWeapon from that battery and nowGunValue, so the view
    /// is set before the weapon lookup.
    /// </summary>
    public void SetBattery(int index)
    {
        if (IsHaveBattery(index))
        {
            batteryIndex = index;
            batteryInfo = GD.GetBatteryInfo(batteryIndex);
            WeaponViewInfo wv = activeWeaponViewList[batteryIndex];
            batteryInfo.SetWeaponView(wv);
            nowWeapon = GD.GetWeaponInfo(batteryInfo, nowGunValue);
        }
    }
    public bool IsHaveBattery(int batteryIndex)
    {
        return activeWeaponViewList.ContainsKey(batteryIndex);
    }

    /// <summary>
    /// A newly added battery gets its default view; a battery already owned keeps its current view.
    /// </summary>
    public void AddBatteryToArmory(int batteryIndex)
    {
        if (!IsHaveBattery(batteryIndex))
        {
            activeWeaponViewList.Add(batteryIndex, GD.GetWeaponViewInfo(batteryIndex));
        }
    }

    /// <summary>
    /// A view newer than nowGameVersion is swapped for its battery's default view. The view is then
    /// stored under its battery index, which also adds that battery to the armory if it was
    /// missing.
    /// </summary>
    public void SetWeapnView(string viewId)
    {
        WeaponViewInfo newWV = GD.GetWeaponViewInfo(viewId);
        if (int.Parse(newWV.version) > nowGameVersion)
        {
            newWV = GD.GetWeaponViewInfo(newWV.relatedToBatteryIndex);
        }

        if (activeWeaponViewList.ContainsKey(newWV.relatedToBatteryIndex))
        {
            activeWeaponViewList[newWV.relatedToBatteryIndex] = newWV;
        }
        else
        {
            activeWeaponViewList.Add(newWV.relatedToBatteryIndex, newWV);
        }
    }

    /// <summary>
    /// Returns the GD battery with the owned view attached, or with the battery's default view when
    /// the battery is not owned.
    /// </summary>
    public BatteryInfo GetBatteryWeaponViewInfo(int batteryIndex)
    {
        
        BatteryInfo bi = GD.GetBatteryInfo(batteryIndex);
        WeaponViewInfo wv = GD.GetWeaponViewInfo(batteryIndex);
        if(IsHaveBattery(batteryIndex))
            wv = activeWeaponViewList[batteryIndex];
        bi.SetWeaponView(wv);
        return bi;
    }

    public void UpdateUserLotteryData(int hit, int prize,int limit = 0)
    {
        // A limit of 0 keeps the current limit.
        LotteryFishHitLimit = limit == 0 ? LotteryFishHitLimit : limit;
        LotteryFishHitCount = hit;
        LotteryFishHitPrize = prize;
    }

    public void SetFilterItem(string itemId)
    {
        List<string> list = new List<string>();
        if(filteItemList == null)
		{
			filteItemList = new string[0];
		}
		if (filteItemList.Length > 0)
        {
            foreach (string id in filteItemList)
            {
                list.Add(id);
            }
        }
        list.Add(itemId);
        filteItemList = list.ToArray();
    }

    /// <summary>
    /// Concatenates the three server lists in order without merging repeated ids, then sorts the
    /// result.
    /// </summary>
    public void SetItemList(ServerUserItemList serverList, ServerUserItemList serverList_119, ServerUserItemList serverList_120)
    {
        List<IdWithCount> list = new List<IdWithCount>();
        if (serverList.item_user.Length > 0)
        {
            foreach (ServerUserItem itm in serverList.item_user)
            {
                list.Add(new IdWithCount(itm.propId, itm.count));
            }
        }
        if (serverList_119.item_user.Length > 0)
        {
            foreach (ServerUserItem itm in serverList_119.item_user)
            {
                list.Add(new IdWithCount(itm.propId, itm.count));
            }
        }
        if (serverList_120.item_user.Length > 0)
        {
            foreach (ServerUserItem itm in serverList_120.item_user)
            {
                list.Add(new IdWithCount(itm.propId, itm.count));
            }
        }
        itemList = list.ToArray();
        sortItemList();
    }

    /// <summary>
    /// An id already held gains count in place; a new id is appended and the list is re-sorted.
    /// Fragments then trigger a ticket conversion.
    /// </summary>
    public void GetItem(string id,int count = 1)
    {
        int index;
        if (hasItem(id, out index))
            itemList[index].count += count;
        else
        {
            List<IdWithCount> list = getItemListArray();
            list.Add(new IdWithCount(id,count));
            itemList = list.ToArray();
            sortItemList();
        }
        // Example: with 4 fragments, gaining 1 makes 5, so 5 are used up and one ticket is added.
        if(id == fragName)
        {
            combineTicket();
        }
    }

    public void GetItem(IdWithCount idw)
    {
        GetItem(idw.id,idw.count);
    }

    /// <summary>
    /// Returns false when the item is missing or its count is below count. An entry that reaches
    /// zero is removed from itemList.
    /// </summary>
    public bool UseItem(string id, int count = 1)
    {
        bool rst = false;
        int index;
        if (hasItem(id, out index))
        {
            if (itemList[index].count >= count)
            {
                itemList[index].count -= count;
                if (itemList[index].count == 0)
                {
                    List<IdWithCount> list = getItemListArray();
                    list.RemoveAt(index);
                    itemList = list.ToArray();
                }
                rst = true;
            }
            else rst = false;
        }
        return rst;
    }

    void combineTicket()
    {
        // At most one ticket per call: gaining 11 fragments at once with a cost of 5 leaves 6
        // fragments and one ticket.
        if(GetItemCount(fragName) >= preTicketCostFrag)
        {
            UseItem(fragName, preTicketCostFrag);
            GetItem(ticketName, 1);
        }
    }

    /// <summary>
    /// Rebuilds itemList ordered by the GD item index. Items GD does not know (null id) or with
    /// isShowInBag false are left out of the rebuilt list.
    /// </summary>
    void sortItemList()
    {
        if (itemList.Length > 0)
        {
            List<ItemInfo> infoList = getItemInfoListArray();
            infoList.Sort(sortItemListByIndex);
            List<IdWithCount> list = new List<IdWithCount>();
            foreach (ItemInfo itm in infoList)
            {
                // The counts come from the old itemList, which is replaced only after this loop.
                list.Add(new IdWithCount(itm.id,GetItemCount(itm.id)));
            }
            itemList = list.ToArray();
        }
    }

    int sortItemListByIndex(ItemInfo A,ItemInfo B)
    {
        return A.index.CompareTo(B.index);
    }

    /// <summary>
    /// Searches the id list built from itemList, so index is valid for itemList.
    /// </summary>
    bool hasItem(string id,out int index)
    {
        index = Zalretec.Base.GetArrayIndex(getItemStringList(), id);
        return index >= 0;
    }

    List<IdWithCount> getItemListArray()
    {
        List<IdWithCount> list = new List<IdWithCount>();
        if (itemList.Length > 0)
        {
            foreach (IdWithCount itm in itemList)
            {
                list.Add(itm);
            }
        }
        return list;
    }

    List<ItemInfo> getItemInfoListArray()
    {
        List<ItemInfo> list = new List<ItemInfo>();
        if (itemList.Length > 0)
        {
            foreach (IdWithCount itm in itemList)
            {
                ItemInfo info = GD.GetItemInfo(itm.id) ;
                if (info.id != null && info.isShowInBag)
                    list.Add(info);
            }
        }
        return list;
    }

    public int GetItemCount(string id)
    {
        int index;
        if (hasItem(id, out index))
        {
            return itemList[index].count;
        }
        return 0;
    }

    public int GetOneTorpedoCount(TorpedoType type)
    {
        // Maps the torpedo type to its item id through GD, then counts that item.
        string torpedoId = GD.GetTorpedoItemId(type);
        return GetItemCount(torpedoId);
    }

    /// <summary>
    /// 获取鱼雷当前数量
    /// </summary>
    /// <returns></returns>
    public TorpedoWithCount[] GetAllTorpedoCount()
    {
        List<TorpedoWithCount> list = new List<TorpedoWithCount>();
        foreach (System.Enum e in System.Enum.GetValues(typeof(TorpedoType)))
        {
            TorpedoType type = (TorpedoType)e;
            list.Add(new TorpedoWithCount(type, GetOneTorpedoCount(type)));
        }
        return list.ToArray();
    }

    public bool HasTorpedo()
    {
        bool rst = false;
        foreach (System.Enum e in System.Enum.GetValues(typeof(TorpedoType)))
        {
            TorpedoType type = (TorpedoType)e;
            if(GetOneTorpedoCount(type) > 0)
            {
                rst = true;
                break;
            }
        }
        return rst;
    }

    /// <summary>
    /// 获取当前技能数量
    /// </summary>
    /// <param name="torpedoList">鱼雷列表</param>
    /// <returns></returns>
    public SkillWithCount[] GetAllSkillCount(out TorpedoWithCount[] torpedoList)
    {
        torpedoList = GetAllTorpedoCount();
        // Fixed order Lock, Auto, Rage, each counted from its own item id.
        SkillWithCount[] allSkill = new SkillWithCount[3];
        allSkill[0] = new SkillWithCount(SkillType.Lock, GetItemCount("TOOLSLOCK"));
        allSkill[1] = new SkillWithCount(SkillType.Auto, GetItemCount("TOOLSAUTO"));
        allSkill[2] = new SkillWithCount(SkillType.Rage, GetItemCount("TOOLSRAGE"));
        return allSkill;
    }

    /// <summary>
    /// A newLevel of -1 keeps the current level, while exp is always replaced.
    /// </summary>
    public void levelUp(int newLevel,long newExp)
    {
        if(newLevel != -1)
            level = newLevel;
		exp = newExp;
    }

    string[] getItemStringList()
    {
        if (itemList.Length > 0)
        {
            List<string> list = new List<string>();
            foreach (IdWithCount itm in itemList)
            {
                list.Add((itm.id));
            }
            return list.ToArray();
        }
        return new string[0];
    }
}
