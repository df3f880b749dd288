/*
 * Serializable value types that carry configuration and game data between settings, the server and
 * the UI. Most are plain records with a constructor that fills them. A few hold logic:
 * BackgroundAssignSetting picks a background id for the current branch and build target, and
 * BatteryInfo maps a gun value to a weapon id. FirstChargeLocalInfoes updates or adds dates by id,
 * FishDeadInfo rolls a coin ratio, and FishPoolCatalystInfo turns a price array into reward
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct BackgroundAssignSetting
{
    /// <summary>
    /// Returned when no list entry matches.
    /// </summary>
    public string defaultSetting;
    public BranchWithDesc[] branchList;
    public PuppetWithDesc[] puppetList;
    public ForkWithDesc[] forkList;
    public FiliationWithDesc[] filiationList;

    /// <summary>
    /// Lookup runs in two stages: a branch-list match overrides the default, then EvroTix checks
    /// the fork list on Android or the puppet list on iOS, and Sollaren checks the filiation list,
    /// each able to override again. Example: EvroTix on iOS with a matching puppet returns that
    /// puppet's desc even if the branch matched too. Each list that gets searched must be non-null.
    /// </summary>
    public string getBackgroundId(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target) {
        string rtn = defaultSetting;
        foreach (BranchWithDesc info in branchList) {
            if (info.identifier == branch) {
                rtn = info.desc;
                break;
            }
        }
        // Other branches and other build targets keep the branch-level result.
        switch (branch) {
            case BranchIdentifier.EvroTix:
                switch (target)
                {
                    case BuildTargetPlat.Android:
                        foreach (ForkWithDesc info in forkList)
                        {
                            if (info.identifier == fork)
                            {
                                rtn = info.desc;
                                break;
                            }
                        }
                        break;
                    case BuildTargetPlat.IOS:
                        foreach (PuppetWithDesc info in puppetList)
                        {
                            if (info.identifier == puppet)
                            {
                                rtn = info.desc;
                                break;
                            }
                        }
                        break;
                }
                break;
            case BranchIdentifier.Sollaren:
                foreach (FiliationWithDesc info in filiationList) {
                    if (info.identifier == filiation) {
                        rtn = info.desc;
                        break;
                    }
                }
                break;
        }
        return rtn;
    }
}

[System.Serializable]
public struct IdWithCount
{
    public string id;
    public int count;

    public IdWithCount(string _id, int _count) {
        id = _id;
        count = _count;
    }

    /// <summary>
    /// Example: id "a" with count 3 gives [id:a, count:3].
    /// </summary>
    public string GetDesc() {
        return "[id:" + id + ", count:" + count + "]";
    }
}

[System.Serializable]
public struct TorpedoWithCount
{
    public TorpedoType type;
    public int count;

    public TorpedoWithCount(TorpedoType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}

[System.Serializable]
public struct IdWithDesc
{
    public string id;
    public string desc;

    public IdWithDesc(string _id, string _desc) {
        id = _id;
        desc = _desc;
    }
}

[System.Serializable]
public struct IdWithDetail
{
    public string id;
    public string desc;
    public int count;

    public IdWithDetail(string _id, string _desc, int _count)
    {
        id = _id;
        desc = _desc;
        count = _count;
    }
}

[System.Serializable]
public struct SkillWithCount
{
    public SkillType type;
    public int count;

    public SkillWithCount(SkillType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}

[System.Serializable]
public struct ErrorWithDesc
{
    public ErrorDefine error;
    public string desc;

    public ErrorWithDesc(ErrorDefine _error, string _desc)
    {
        error = _error;
        desc = _desc;
    }
}

[System.Serializable]
public struct MessageTypeWithDesc
{
    public NetMessageType message;
    public string desc;

    public MessageTypeWithDesc(NetMessageType _message, string _desc)
    {
        message = _message;
        desc = _desc;
    }
}

[System.Serializable]
public struct SceneDetailTypeWithCount
{
    public SceneDetailType type;
    public int count;

    public SceneDetailTypeWithCount(SceneDetailType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}

[System.Serializable]
public struct GetTitleMessage
{
    public string username;
    public string itemname;
    public GetTitleMessage(string _username, string _itemname)
    {
        username = _username;
        itemname = _itemname;
    }
}

[System.Serializable]
public struct BatteryInfo
{
    public string id;
    public int index;
    public string name;
    public string desc;
    public int buyValue;
    /// <summary>
    /// RobotDateControl.CheckCoinIsEnough multiplies this into the cost of each shot.
    /// </summary>
    public int gunRatio;
    public WeaponViewInfo viewInfo;
    public BatteyWeaponSetting[] weaponSetting;

    /// <summary>
    /// With a single setting, its weapon id is returned without checking the range. Otherwise the
    /// first setting whose inclusive min–max range holds gunValue wins, and the first setting is
    /// the fallback. Example: ranges 1–100 and 101–500 map 250 to the second. weaponSetting must
    /// not be empty.
    /// </summary>
    public string GetWeaponInfoId(int gunValue)
    {
        string rtn = weaponSetting[0].weaponId;
        if (weaponSetting.Length > 1)
        {
            foreach (BatteyWeaponSetting info in weaponSetting)
            {
                if (gunValue >= info.minGunValue && gunValue <= info.maxGunValue)
                {
                    rtn = info.weaponId;
                    break;
                }
            }
        }
        return rtn;
    }

    /// <summary>
    /// Copies the view's weapon settings so that GetWeaponInfoId follows the new view.
    /// </summary>
    public void SetWeaponView(WeaponViewInfo info)
    {
        viewInfo = info;
        weaponSetting = info.weaponSetting;
    }
}

[System.Serializable]
public struct DailyDialItemInfo {
    public string id;
    public string itemId;
    public int count;

    public DailyDialItemInfo(string _id, string _item, int _count) {
        id = _id;
        itemId = _item;
        count = _count;
    }
}

[System.Serializable]
public struct FirstChargeLocalInfo {
    public string id;
    public string lastDate;

    public FirstChargeLocalInfo(string _id, string _date)
    {
        id = _id;
        lastDate = _date;
    }
}

[System.Serializable]
public struct FirstChargeLocalInfoes
{
    public FirstChargeLocalInfo[] list;

    /// <summary>
    /// Replaces the date of a matching id or appends a new entry, rebuilding the array in both
    /// cases. If several entries share the id, only the last one is changed.
    /// </summary>
    public void ChangeLastDate(string id, string lastDate)
    {
        if (list == null || list.Length == 0)
        {
            list = new FirstChargeLocalInfo[] { new FirstChargeLocalInfo(id, lastDate) };
        }
        else {
            List<FirstChargeLocalInfo> items = new List<FirstChargeLocalInfo>();
            int targetIndex = -1;
            for (int j = 0; j < list.Length; j++) {
                if (list[j].id == id)
                {
                    targetIndex = j;
                }
                items.Add(list[j]);
            }
            if (targetIndex >= 0)
            {
                // Entries are structs, so a copy is changed and written back; assigning
                // items[targetIndex].lastDate directly would not compile.
                FirstChargeLocalInfo temp = items[targetIndex];
                temp.lastDate = lastDate;
                items[targetIndex] = temp;
            }
            else {
                items.Add(new FirstChargeLocalInfo(id, lastDate));
            }
            list = items.ToArray();
        }
    }
}

[System.Serializable]
public struct FishDeadInfo
{
    public string fishId;
    public float deadRate;
    public int diamondCount;
    public int coinRatio;
    public int randomRatio;

    /// <summary>
    /// When randomRatio is set and differs from coinRatio, a float between them is drawn and
    /// truncated: coinRatio 10 with randomRatio 20 gives 10 to 19, and 20 only when the draw hits
    /// the maximum exactly. Otherwise coinRatio is returned.
    /// </summary>
    public int GetCoinRatio()
    {
        if (randomRatio != coinRatio && randomRatio != 0)
        {
            return (int)UnityEngine.Random.Range(coinRatio, randomRatio);
        }
        else {
            return coinRatio;
        }
    }
}

/// <summary>
/// A class rather than a struct, so init changes the shared instance; call init after the fields
/// are filled and before reading prizeList.
/// </summary>
[System.Serializable]
public class FishPoolCatalystInfo{
    public string item_id;
    public int[] prize_list;
    public int count;
    public string effect;
    public IdWithCount[] prizeList;
    public FishPoolCatalystInfo() { }
    /// <summary>
    /// Builds prizeList from the item itself with count 1, then walks the pay types above 0. The
    /// guard reads prize_list[payType - 1], while each case reads a fixed slot: 0 for coin, 1 for
    /// diamond, 2 for coupons and 3 for dust. prize_list must be non-null.
    /// </summary>
    public void init() {
        List<IdWithCount> lst = new List<IdWithCount>();
        lst.Add(new IdWithCount(item_id, 1));
        foreach (int payType in Enum.GetValues(typeof(FishPoolCatalystPayType))) {
            if (payType > 0)
            {
                if (prize_list.Length > payType - 1 && prize_list[payType - 1] > 0)
                {
                    switch (payType)
                    {
                        //none
                        case (int)FishPoolCatalystPayType.Item:
                            // The item pay type adds nothing beyond the item entry already in the
                            // list.
                            break;
                        //coin
                        case (int)FishPoolCatalystPayType.Coin:
                            lst.Add(new IdWithCount("COIN", prize_list[0]));
                            break;
                        //diamond
                        case (int)FishPoolCatalystPayType.Diamond:
                            lst.Add(new IdWithCount("DIAMOND", prize_list[1]));
                            break;
                        //coupons
                        case (int)FishPoolCatalystPayType.Coupons:
                            lst.Add(new IdWithCount("COUPONS", prize_list[2]));
                            break;
                        //dust
                        case (int)FishPoolCatalystPayType.Dust:
                            lst.Add(new IdWithCount("DUST", prize_list[3]));
                            break;
                    }
                }
            }
        }
        prizeList = lst.ToArray();
    }
}

[System.Serializable]
public class ForkInfo {
    public string id;
    public ForkIdentifier type;
    public UnionGoodsPayType payType;
    public string messageEvroTixOrderType;
    public LoginPlatType loginType;
    public bool isUsingGuestLogin;
    public LoginInterfaceType loginInterface;
    public string channelId;
    public ForkOnLobbyEscape lobbyEscapeAction;
    public bool isShowingResetAuth;
    public string resetAuthText;
    public bool resetAuthGoLogin;
    public bool resetAuthCallFunc;
    public bool provideUserInfo;

    public ForkInfo() { }
}

[System.Serializable]
public struct FriendInfo {
    public string id;
    public string puid;
    public string userName;
    public int vipLevel;
    public int avatarId;
    public int coin;
    public int charm;

    /// <summary>
    /// Copies a server friend record field by field, dropping the friend prefix from the names.
    /// </summary>
    public FriendInfo(ServerFriendInfo sfi) {
        id = sfi.id;
        puid = sfi.friendPuid;
        userName = sfi.friendUserName;
        vipLevel = sfi.friendVip;
        avatarId = sfi.friendAvatar;
        coin = sfi.friendCoin;
        charm = sfi.friendCharm;
    }
}

/// <summary>
/// 赠送记录
/// </summary>
[System.Serializable]
public struct GiveRecorderInfo {
    public string itemId;
    public int itemCount;
    public string userName;
    public string puid;
    public bool isGiveOut;
    public DateTime sendDate;
    public string dateString;
    /// <summary>
    /// count defaults to 1. The date text is kept as given, and when it does not parse, sendDate
    /// holds DateTime's default value.
    /// </summary>
    public GiveRecorderInfo(string item, string user, string uid, bool give, string time, int count = 1) {
        itemId = item;
        itemCount = count;
        userName = user;
        puid = uid;
        isGiveOut = give;
        dateString = time;
        DateTime.TryParse(time, out sendDate);
    }
}

[System.Serializable]
public class LevelUpgradeInfo{
    public int index;
    public long exp;
    public IdWithCount[] prize;

    public LevelUpgradeInfo() { }
}

[System.Serializable]
public struct LevelMaxDefineInfo
{
    public int maxLevel;
    public long bounsMaxExp;
    public bool isOpenBones;
    public IdWithCount[] prize;
    public LevelMaxDefineInfo(int level, long exp, bool flag, IdWithCount[] p)
    {
        maxLevel = level;
        bounsMaxExp = exp;
        isOpenBones = flag;
        prize = p;
    }
}
