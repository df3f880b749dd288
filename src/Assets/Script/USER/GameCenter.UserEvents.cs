/*
 * Applies incoming user events to client state. Each method updates NowUser or the seat's
 * ShipUserList entry, then pushes the change to whichever view is live: UILOBBY, UIGAME, WINDOW,
 * or the seat's BatteryAll entry. Many handlers branch on IsState. In a game they map userId to a
 * seat index with getUserIndexFromUserId and update ShipUserList and BatteryAll at that index. In
 * the lobby they update NowUser and refresh UILOBBY; in other states they only store the value on
 * NowUser. Skill handlers keep NowUser, NowFireStatus and the SKILL display in step and may use up
 * a tool item. Mail, give-record, top-board and request handlers update cached lists and
 * timestamps before refreshing the matching window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zalretec;

public partial class GameCenter : MonoBehaviour
{

    //newbee
    public static void UserOnBeforTutorial()
    {
        // Zeroes coin and diamond only for the kinds listed in NewbeeGiftList; other ids are left
        // alone. UserOnGetTutorialGift later sets them to the gift counts.
        foreach (IdWithCount item in NewbeeGiftList)
        {
            switch (item.id)
            {
                case "COIN":
                    NowUser.coin = 0;
                    break;
                case "DIAMOND":
                    NowUser.diamond = 0;
                    break;
            }
        }
        UILOBBY.SetUserInfo(NowUser);
    }

    public static void UserOnOpenFirstChargeAfterLogin()
    {
        // Shows the first-pay view and records the time through SaveLastShowFirstChargeTime.
        // UserOnOpenFirstCharge shows the same view without recording the time.
        WINDOW.ShowFirstPayView();
        SaveLastShowFirstChargeTime();
    }

    public static void UserOnFinishTutorialScene()
    {
        // Marks completion locally, reports the TutorialComplete sign as an int, then goes to the
        // lobby with PVENewbie as the detail.
        IsNowUserFinishTutorial = true;
        POST.MsgOut(NetMessageType.TaskSign, new object[] { (int)UserTaskSignType.TutorialComplete });
        gotoScene(SystemSceneType.Lobby, SceneDetailType.PVENewbie);
    }

    public static void UserOnGetTutorialGift()
    {
        // Sets coin and diamond to the gift counts rather than adding them, which mirrors the
        // zeroing done before the tutorial.
        foreach (IdWithCount item in NewbeeGiftList)
        {
            switch (item.id)
            {
                case "COIN":
                    NowUser.coin = (int)item.count;
                    break;
                case "DIAMOND":
                    NowUser.diamond = (int)item.count;
                    break;
                default:
                    break;
            }
        }
        UILOBBY.SetUserInfo(NowUser);

        // Set only after the lobby UI has been refreshed with the new values.
        IsNowUserGetTutorialGift = true;
    }
    //newbee

    public static void UserOnOpenFirstCharge()
    {
        WINDOW.ShowFirstPayView();
    }

    public static void UserOnOpenDailyDial()
    {
        Debug.Log("[GAMECENTER] : Open Daily Dial Panel ");
        UILOBBY.UserOnOpenDailyDial();
    }

    public static void UserOnDailyDialResult(string id)
    {
        Debug.Log("[GAMECENTER] : Roll Daily Dial Result " + id);
        // Asks for a fresh ItemList at the same time as the lobby shows the result.
        POST.MsgOut(NetMessageType.ItemList, new object[] { });
        UILOBBY.UserOnDailyDialResult(id);
    }
    //Messages
    public static void UserOnUpdateUserInfo(string newName, int avatarIndex)
    {
        NowUser.userNickname = newName;
        NowUser.userAvatorId = avatarIndex;
        // The lobby UI is null-checked here, while WINDOW is always updated.
        if (UILOBBY != null)
        {
            UILOBBY.SetUserInfo(NowUser);
        }
        WINDOW.UpdateUserInfo();
    }
    public static void UserOnCoinChange(string userId, int coin)
    {
        // In a game, the coin goes to the seat's ShipUserList entry and battery for any player at
        // the table, but only once gameSceneReady is set. An unknown userId gives -1 and the event
        // is dropped. In the lobby and in other states, only the main user's value is kept.
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int index = getUserIndexFromUserId(userId);
            if (index >= 0 && gameSceneReady)
            {
                ShipUserList[index].coin = coin;
                BatteryAll[index].OnCoinChange(coin);
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.coin = coin;
                UILOBBY.SetUserInfo(NowUser);
            }
        }
        else {
            // Outside both states the value is stored on NowUser with no UI refresh.
            if (IsUserMainUser(userId))
            {
                NowUser.coin = coin;
            }
        }
    }

    public static void UserOnDiamondChange(string userId, int diamond)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int index = getUserIndexFromUserId(userId);
            if (index >= 0 && gameSceneReady)
            {
                ShipUserList[index].diamond = diamond;
                BatteryAll[index].OnDiamondChange(diamond);
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.diamond = diamond;
                UILOBBY.SetUserInfo(NowUser);
            }
        }
        else
        {
            if (IsUserMainUser(userId))
            {
                NowUser.diamond = diamond;
            }
        }

        // These checks run after every diamond change, whichever branch ran above.
        CheckUserNotifySignBatteryUpgrade();
        CheckUserNotifySignBuyTripleGun();
    }

    public static void UserOnCouponsChange(string userId, int coupons)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
        {
            int index = getUserIndexFromUserId(userId);
            if (index >= 0 && gameSceneReady)
            {
                // In a game, coupons update only ShipUserList; no battery display changes.
                ShipUserList[index].coupons = coupons;
            }
        }
        else if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.coupons = coupons;
                UILOBBY.SetUserInfo(NowUser);
            }
        }
        else
        {
            if (IsUserMainUser(userId))
            {
                NowUser.coupons = coupons;
            }
        }
    }

    public static void UserOnVoucherChange(string userId, int voucher)
    {
        // Vouchers have no in-game branch. The main user's value is always stored, and the lobby
        // UI is refreshed only in the lobby.
        if (IsState(SystemStatus.Lobby) && IsState(SystemLobbyStatus.InLobby))
        {
            if (IsUserMainUser(userId))
            {
                NowUser.voucher = voucher;
                UILOBBY.SetUserInfo(NowUser);
            }
        }
        else
        {
            if (IsUserMainUser(userId))
            {
                NowUser.voucher = voucher;
            }
        }
    }


    public static void UserOnVipChange(int charge, int vipLevel, int vipDayPrize, int vipUpPrize, int maxFriends)
    {
        NowUser.vipLevel = vipLevel;
        NowUser.totalCharge = charge;
        NowUser.vipDayPrize = vipDayPrize;
        NowUser.vipUpPrize = vipUpPrize;
        NowUser.maxFriends = maxFriends;
        // Any VIP update also marks the FirstCharge task sign and finishFirstCharge, whatever
        // values are passed.
        NowUser.taskSign[(int)UserTaskSignType.FirstCharge] = 1;
        NowUser.finishFirstCharge = true;
        if (IsState(SystemStatus.Game))
        {
            // In a game, only the main user's seat battery shows the new level. The shop window is
            // refreshed in every state.
            int index = getUserIndexFromUserId(NowUser.userId);
            BatteryAll[index].OnVipChange(vipLevel);
        }
        else if (IsState(SystemStatus.Lobby))
        {
            UILOBBY.SetUserInfo(NowUser);
        }
        WINDOW.OnRefresh(WindowType.ShopWindow);
    }

    public static void UserOnSetGunValue(int gunValue)
    {
        // Applied only if the value is positive, no higher than the user's maxGunValue, and inside
        // the current room's min to max range. Example: with a room range of 10 to 100 and
        // maxGunValue 50, 60 is ignored and 40 goes to the main user's battery.
        // NowUser.nowGunValue is not changed here; callers set it.
        if (gunValue <= NowUser.maxGunValue && gunValue > 0 && gunValue <= NowSceneInfo.maxGunValue && gunValue >= NowSceneInfo.minGunValue)
        {
            BatteryAll[ShipNowUserIndex].OnSetGunValue(gunValue);
        }
    }

    public static void UserOnBatteryUpgrade(int gunValue)
    {
        // Captured before maxGunValue changes. It tells whether the user was firing at the old
        // maximum, which decides below whether the new maximum is equipped when gun value is bound
        // to user level.
        bool needEquatGunValue = (NowUser.nowGunValue == NowUser.maxGunValue);
        NowUser.maxGunValue = gunValue;
        // The upgrade window is refreshed only when gun value is not bound to user level.
        if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel)
        {
            WINDOW.OnRefresh(WindowType.UpgradeWindow);
        }

        if (IsState(SystemStatus.Lobby))
        {
            // The lobby layout is rechecked only when the new value equals the PVEMiddle or PVEPro
            // minimum.
            if (gunValue == GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue || 
                gunValue == GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
            {
                UILOBBY.CheckLayout();
            }
        }
        else if (IsState(SystemStatus.Game))
        {
            // If the new maximum exceeds the room's cap outside PK scenes: when bound to level,
            // the gun is pinned to the room maximum; otherwise onUserGoNextRoomComfirm is called.
            // PK scenes change nothing.
            if (gunValue > NowSceneInfo.maxGunValue)
            {
                if (!NowSceneInfo.isPKScene)
                {
                    if (NowBranchSetting.systemSetting.gunValueBindToUserLevel)
                    {
                        UserOnSetGunValue(NowSceneInfo.maxGunValue);
                        NowUser.nowGunValue = NowSceneInfo.maxGunValue;
                    }
                    else
                    {
                        onUserGoNextRoomComfirm();
                    }
                }
            }
            else
            {
                // Within the cap, the new value is equipped when gun value is not bound to level,
                // or when it is bound and the user was at the old maximum. Example: bound, old max
                // 50, firing at 50, upgrade to 60 equips 60; firing at 30 keeps 30.
                if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel || (NowBranchSetting.systemSetting.gunValueBindToUserLevel && needEquatGunValue))
                {
                    UserOnSetGunValue(gunValue);
                    NowUser.nowGunValue = gunValue;
                }
            }
        }
    }

    public static void UserOnLockFish(string userId, string fishId)
    {
        // The index only gates the call; lock events for users not at the table are ignored.
        int selfIndex = getUserIndexFromUserId(userId);
        if (selfIndex >= 0)
        {
            FM.LockFish(userId, fishId);
        }
    }

    public static void UserOnFire(string userId, Vector3 pos, int gunValue, string bulletId)
    {
        int selfIndex = getUserIndexFromUserId(userId);
        // Fire events are dropped until FishManagerRegisted is set. The lock fish returned for the
        // shooter is passed to the battery with the position, gun value and bullet id.
        if (selfIndex >= 0 && FishManagerRegisted)
        {
            FishControl fish2Lock = FM.GetUserLockFish(userId, false);

            // The seat's gun value is updated from each fire event, including other players'.
            ShipUserList[selfIndex].nowGunValue = gunValue;
            BatteryAll[selfIndex].OnFire(pos, gunValue, bulletId, fish2Lock);
        }
    }

    public static void UserOnFireTorpedo(string userId, Vector3 pos, TorpedoType type, string torpedoSign)
    {
        int selfIndex = getUserIndexFromUserId(userId);
        if (selfIndex >= 0)
        {
            BatteryAll[selfIndex].OnFireTorpedo(pos, type, torpedoSign);
        }
    }

    public static bool UserOnUseSkillLock(bool skillLock)
    {
        // Stores the lock state on both NowUser and NowFireStatus. Turning lock on picks the next
        // target and starts lock firing unless the skill works as a switch. It also uses one
        // TOOLSLOCK item when needSendToServer is set, refreshing SKILL only if the item was used.
        // Turning lock off calls onUserLockFish with null.
        NowUser.lockFish = skillLock;
        NowFireStatus.isLockFish = skillLock;
        SkillSettingInfo lockSkillInfo = GetSkillInfo(SkillType.Lock);
        if (skillLock)
        {
            FM.GetNextLockFish();
            if (!lockSkillInfo.useAsSwitch)
            {
                FC.StartLockFire();
            }
            if (lockSkillInfo.needSendToServer)
            {
                if (NowUser.UseItem("TOOLSLOCK"))
                {
                    SKILL.OnSkillUpdate();
                }
            }
        }
        else
        {
            onUserLockFish(null);
        }
        // Display rule shared by all skills: on and switch-style gives InUse, on otherwise gives
        // Cooldown, off gives Enabled. The method always returns true.
        SKILL.SetLock(skillLock ? lockSkillInfo.useAsSwitch ? SkillStatus.InUse : SkillStatus.Cooldown : SkillStatus.Enabled);
        return true;
    }

    public static void UserOnUseSkillAuto(bool skillAuto)
    {
        NowFireStatus.isAutoFire = skillAuto;
        // Turning auto off only clears NowFireStatus.isAutoFire and resets the display.
        SKILL.SetAuto(skillAuto ? GetSkillInfo(SkillType.Auto).useAsSwitch ? SkillStatus.InUse : SkillStatus.Cooldown : SkillStatus.Enabled);
        if (skillAuto)
        {
            SkillSettingInfo autoSkillInfo = GetSkillInfo(SkillType.Auto);
            if (autoSkillInfo.needSendToServer)
            {
                if (NowUser.UseItem("TOOLSAUTO"))
                {
                    SKILL.OnSkillUpdate();
                }
            }
            if (!autoSkillInfo.useAsSwitch)
            {
                FC.StartAutoFire();
            }
        }
    }

    public static void UserOnUseSkill(SkillType type, bool isStart)
    {
        // Lock and auto act only on the local user. Rage and diamond go through the per-seat
        // handlers with the main user's id, the same path other players' events take.
        switch (type)
        {
            case SkillType.Lock:
                UserOnUseSkillLock(isStart);
                break;
            case SkillType.Auto:
                UserOnUseSkillAuto(isStart);
                break;
            case SkillType.Rage:
                UserOnRage(NowUser.userId, isStart);
                break;
            case SkillType.Diamond:
                UserOnDiamond(NowUser.userId, isStart);
                break;
            default:
                break;
        }
    }

    public static void UserOnRage(string userId, bool onRage)
    {
        int selfIndex = getUserIndexFromUserId(userId);
        // Skipped when the seat already has this rage state, so repeated events do nothing. The
        // battery and ShipUserList change for any player; the fire status, SKILL display and
        // TOOLSRAGE use apply only to the local seat.
        if (selfIndex >= 0 && onRage != ShipUserList[selfIndex].rage)
        {
            BatteryAll[selfIndex].OnRageState(onRage);
            ShipUserList[selfIndex].rage = onRage;

            if (selfIndex == ShipNowUserIndex)
            {
                NowFireStatus.isRageFire = onRage;
                SKILL.SetRage(onRage ? GetSkillInfo(SkillType.Rage).useAsSwitch ? SkillStatus.InUse : SkillStatus.Cooldown : SkillStatus.Enabled);
                if (onRage)
                {
                    SkillSettingInfo rageSkillInfo = GetSkillInfo(SkillType.Rage);
                    if (rageSkillInfo.needSendToServer)
                    {
                        if (NowUser.UseItem("TOOLSRAGE"))
                        {
                            SKILL.OnSkillUpdate();
                        }
                    }
                    if (!rageSkillInfo.useAsSwitch)
                    {
                        FC.StartRageFire();
                    }
                }
            }
        }
    }

    public static void UserOnDiamond(string userId, bool onDiamond)
    {
        int selfIndex = getUserIndexFromUserId(userId);
        if (selfIndex >= 0)
        {
            // The battery and seat state change only on a real transition, but the local fire
            // status below is updated every time.
            if (onDiamond != ShipUserList[selfIndex].onDiamond)
            {
                BatteryAll[selfIndex].OnDiamondState(onDiamond);
                ShipUserList[selfIndex].onDiamond = onDiamond;
            }

            if (selfIndex == ShipNowUserIndex)
            {
                NowFireStatus.isDiamondFire = onDiamond;
                // Fire rate is the weapon's base rate plus DiamondPlusRate while diamond is on.
                // Example: base 5 and plus 2 gives 7, and turning diamond off gives 5 again. No
                // item is used for this skill.
                NowFireStatus.fireRate = NowUser.nowWeapon.fireRate + (NowFireStatus.isDiamondFire ? DiamondPlusRate : 0);
                SKILL.SetDiamond(onDiamond ? GetSkillInfo(SkillType.Diamond).useAsSwitch ? SkillStatus.InUse : SkillStatus.Cooldown : SkillStatus.Enabled);
                if (onDiamond)
                {
                    SkillSettingInfo diamondSkillInfo = GetSkillInfo(SkillType.Diamond);
                    if (!diamondSkillInfo.useAsSwitch)
                    {
                        FC.StartDiamondFire();
                    }
                }
            }
        }
    }

    public static void CoinDropShow(string userId, string fishId, int coin, int hp)
    {
        // Coins are shown only for fish with multiple colliders that allow an alternate id and
        // have a non-null coinDropShowId, centred on the main box collider. An unknown user is
        // logged and nothing is shown.
        FishControl fish = FM.GetFish(fishId);
        int index = getUserIndexFromUserId(userId);
        if (index == -1)
        {
            Debug.Log("getUserIndexFromUserId _ error:" + userId);
            return;
        }
        // BatteryIndexList maps the seat index to the index passed to ANI.
        int showIndex = BatteryIndexList[index];
        if (fish != null && fish.IsMultipleColliders)
        {
            if (fish.IsAlterIdForCoinDropShow && fish.coinDropShowId != null)
            {
                ANI.ShowCoin(showIndex, fish.MainBoxCollider.bounds.center, coin, fish.coinDropShowId);
            }
            else
            {
                Debug.Log("fish.coinDropShowId _ error");
            }
        }
    }

    public static void UserOnFishDead(string userId, string fishId, int coin, int diamond, IdWithCount[] items)
    {
        // If the killer is not at the table, the fish is still killed locally unless it is already
        // dead, and no reward is shown.
        int selfIndex = getUserIndexFromUserId(userId);
        if (selfIndex < 0)
        {
            Debug.Log("getUserIndexFromUserId _ error:" + userId);
            FishControl deadFish = FM.GetFish(fishId);
            if (deadFish != null && !deadFish.isDeadFish)
            {
                deadFish.OnDead();
            }
            return;
        }
        int showIndex = BatteryIndexList[selfIndex];
        // Only the main user's items are added to NowUser. While the PK promo sign is unset and PK
        // is open, each PK ticket shows the first-ticket prompt and sets the sign, but only when
        // UIGAME exists. Skills refresh once after the loop.
        if (IsUserMainUser(userId))
        {
            if (items.Length > 0)
            {
                foreach (var item in items)
                {
                    NowUser.GetItem(item.id, item.count);
                    if (!AllUserSignRecorder.getSign(NowUser.gameid, UserSignRecorderType.IsFinishPKPromoWithTicket) && IsPVPGameOpening(PVPGameType.PK))
                    {
                        if (item.id == "TICKET_PK_ENTRY" || item.id == "TICKET_PK_FRAG")
                        {
                            if (UIGAME != null)
                            {
                                UIGAME.ShowFirstGetTicket(item.id);
                                SetUserSignRecorder(UserSignRecorderType.IsFinishPKPromoWithTicket, true);
                            }
                        }
                    }
                }
                SKILL.OnSkillUpdate();
            }
        }

        FishControl fish = FM.GetFish(fishId);
        if (fish != null && fish.fishInfo.size == FishSizeType.Large)
        {
            string torpedoId = null;
            // For large fish, the first dropped item that matches one of these torpedo ids is
            // shown with the bingo; with no match or no items, null is passed.
            string[] torpedoIds = new string[] { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3", "TORPEDO_4", "TORPEDO_5", "TORPEDO_6" };
            if (items.Length > 0)
            {
                foreach (var item in items)
                {
                    if (Base.GetArrayIndex(torpedoIds, item.id) >= 0)
                    {
                        torpedoId = item.id;
                        break;
                    }
                }

                BatteryAll[selfIndex].ShowBingo(coin, torpedoId);
            }
            else
            {
                BatteryAll[selfIndex].ShowBingo(coin, null);
            }

        }
        // Runs for every known user after any bingo, with the display index and whether the main
        // user made the kill.
        FM.KillFish(ANI, showIndex, fishId, coin, diamond, items, IsUserMainUser(userId));
    }

    public static void UserOnTorpedoFishHit(string[] fishIdList)
    {

    }

    /// <summary>
    /// extCoin defaults to 0. With an unknown user, each listed fish still dies locally unless it
    /// is already dead.
    /// </summary>
    public static void UserOnTorpedoFishDead(string userId, string[] fishIdList, int coin, int extCoin = 0)
    {
        int selfIndex = getUserIndexFromUserId(userId);
        if (selfIndex < 0)
        {
            Debug.Log("getUserIndexFromUserId _ error:" + userId);
            foreach (string deadFishId in fishIdList)
            {
                FishControl deadFish = FM.GetFish(deadFishId);
                if (deadFish != null && !deadFish.isDeadFish)
                {
                    deadFish.OnDead();
                }
            }
            return;
        }
        int showIndex = BatteryIndexList[selfIndex];
        // An empty list skips the kill call, but the award is still shown.
        if (fishIdList.Length > 0)
        {
            FM.KillTorpedoFishes(ANI, showIndex, fishIdList);
        }

        // The local player's award goes through ANI.ShowAward; other seats show it on their
        // battery.
        if (selfIndex == ShipNowUserIndex)
        {
            ANI.ShowAward(coin, extCoin);
        }
        else
        {
            BatteryAll[selfIndex].ShowTorpedoBingo(coin, extCoin);
        }
    }

    public static void UserOnUpdateLotteryButton()
    {
        UIGAME.UpdateLotteryButton(IsUserEnoughForLottery(), NowUser.LotteryFishHitCount, NowUser.LotteryFishHitLimit);
    }

    public static void UserOnOpenedLottery(int coin, int diamond, string item)
    {
        string itemid = item;
        int itemcount = 1;
        // The literal "NULL" means no item; the prize is then diamonds if any, else coins.
        // Example: "NULL", diamond 0, coin 300 gives COIN x300. A real item id is always shown
        // with count 1.
        if (item != "NULL")
        {
            itemid = item;
            itemcount = 1;
        }
        else if (diamond > 0)
        {
            itemid = "DIAMOND";
            itemcount = diamond;
        }
        else
        {
            itemid = "COIN";
            itemcount = coin;
        }
        IdWithCount result = new IdWithCount(itemid, itemcount);
        Debug.Log(result.id + " " + result.count);
        UIGAME.LotteryResult(result);
    }

    public static void UserOnChat(string userId, string Content)
    {
        int index = getUserIndexFromUserId(userId);
        if (index >= 0)
        {
            BatteryAll[index].OnChat(Content);
        }
    }

    public static void UserOnOnlinePrizeStart(OnlinePrizeStatus prizeStatus, int coin = 0, int time = 0)
    {
        // The ETA is time milliseconds from now. Before the game scene is ready, the status and
        // coin are stored in NowOnlinePrizeState and NowOnlinePrizeCoin. Once it is ready, the UI
        // is set directly and the state is not stored.
        NowOnlinePrizeETA = System.DateTime.Now.AddMilliseconds(time);
        if (gameSceneReady)
        {
            NowOnlinePrizeCoin = coin;
            UIGAME.SetOnlinePrize(prizeStatus, NowOnlinePrizeETA, coin);
        }
        else
        {
            NowOnlinePrizeState = prizeStatus;
            NowOnlinePrizeCoin = coin;
        }
    }

    public static void UserOnOnlinePrizeReady(string prizeId)
    {
        NowOnlinePrizeId = prizeId;
        // Shown as ready, with the ETA set to now and the coin saved by the last start event.
        UIGAME.SetOnlinePrize(OnlinePrizeStatus.Ready, System.DateTime.Now, NowOnlinePrizeCoin);
    }

    public static void UserOnOnlinePrizeGet()
    {

    }

    public static void UserOnBriberyPrizeStatus(OnlinePrizeStatus prizeStatus, int nowBullet, int maxBullet, int time)
    {
        // Progress, target, ETA and state are always stored; the UI update and the progress timer
        // start only when the game scene is ready.
        NowBriberyPrizeETA = System.DateTime.Now.AddMilliseconds(time);
        NowBriberyNowProgress = nowBullet;
        NowBriberyTarget = maxBullet;

        Debug.Log("Now Bribery Status : " + prizeStatus + "  NowBriberyPrizeETA :: " + NowBriberyPrizeETA.ToString());

        NowBriberyPrizeState = prizeStatus;
        if (gameSceneReady)
        {
            UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
            TIMER.StartCheckBriberyPrizeProgress();
        }
    }

    public static void UserOnBriberyPrizeUpdate()
    {
        UIGAME.SetBriberyPrizeProgress(NowBriberyNowProgress, NowBriberyTarget);
    }

    public static void UserOnBriberyPrizeGet()
    {
        // Stops the progress check first, then forces progress to the target and the state to
        // Finish before showing them.
        TIMER.StopCheckBriberyPrizeProgress();
        NowBriberyNowProgress = NowBriberyTarget;
        NowBriberyPrizeState = OnlinePrizeStatus.Finish;
        UIGAME.SetBriberyPrize(NowBriberyPrizeState, NowBriberyNowProgress, NowBriberyTarget, NowBriberyPrizeETA);
    }

    public static void UserOnQuitPvpSceneComfirm()
    {
        gotoScene(SystemSceneType.Lobby, SceneDetailType.PVENewbie);
    }

    public static void UserOnSignedUpPvpReady()
    {
        // The pvp sign is set before the scene change, and the scene detail comes from
        // NowPvpInfo.type.
        SystemPvpSign = GoToPvpStatus.OnGotoPVP;
        gotoScene(SystemSceneType.Game, NowPvpInfo.type);
    }

    public static void UserOnFinishPvpScene()
    {
        ALERT.CreatWarningBox("本场PVP已经结束，赛果将通过邮件发送给您！", UserOnQuitPvpSceneComfirm, "PVP结束", "确定");
    }

    public static void UserOnSetSkillStatus(bool needReset = true)
    {
        // Resets auto, lock and rage to Enabled. Torpedo is only Visiable during a formation,
        // which also switches the next shot back to a normal bullet.
        SKILL.SetAuto(SkillStatus.Enabled, needReset);
        SKILL.SetLock(SkillStatus.Enabled, needReset);
        SKILL.SetRage(SkillStatus.Enabled, needReset);
        SKILL.SetTorpedo(SceneOnFormaiton ? SkillStatus.Visiable : SkillStatus.Enabled);
        if (SceneOnFormaiton)
        {
            NowFireStatus.nextShoot = FireAmmoType.Bullet;
        }
    }

    public static void UserOnReadMail(string mailId)
    {
        // Unknown mail ids are ignored. Reading marks the mail and refreshes the system mailbox or
        // the friend message view by type, with false as the extra argument; collecting and
        // deleting pass true.
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo mail = NowUserMailList[mailId];
            mail.isRead = true;

            if (mail.mailType == MailType.SystemMail)
            {
                WINDOW.OnRefreshSpecial(WindowType.MailBox, new object[] { false });
            }
            else if (mail.mailType == MailType.FriendMail)
            {
                WINDOW.OnRefreshSpecial(WindowType.FriendWindow, new object[] { FriendViewType.Message, false });
            }
        }
    }

    public static void UserOnGetMailItem(string mailId)
    {
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo mail = NowUserMailList[mailId];
            mail.isGet = true;
            if (mail.hasItem)
            {
                foreach (IdWithCount item in mail.items)
                {
                    // Coin and diamond attachments are skipped here; only other items are added to
                    // NowUser.
                    if (item.id != "COIN" && item.id != "DIAMOND")
                    {
                        NowUser.GetItem(item);
                    }
                }
            }
            // Collected mail is removed from the list, so it cannot be collected again locally.
            NowUserMailList.Remove(mailId);
            WINDOW.OnRefreshSpecial(WindowType.MailBox, new object[] { true });
        }
    }

    public static void UserOnDeleteMail(string mailId)
    {
        if (NowUserMailList.ContainsKey(mailId))
        {
            MailInfo mail = NowUserMailList[mailId];
            // mailType 0 counts as system mail; any other type refreshes the friend message view.
            bool isSystem = mail.mailType == 0 ? true : false;
            NowUserMailList.Remove(mailId);
            if (isSystem)
            {
                WINDOW.OnRefreshSpecial(WindowType.MailBox, new object[] { true });
            }
            else
            {
                WINDOW.OnRefreshSpecial(WindowType.FriendWindow, new object[] { FriendViewType.Message, true });
            }
        }
    }

    public static void UserOnSendMail()
    {
        // Refreshes both the friend message view and the bag without changing local state.
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, new object[] { FriendViewType.Message, false });
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    public static void UserOnSaleItem(string itemId, int itemCount = 1)
    {
        // Removes the sold items and reports saleValue times count. Example: saleValue 20 and
        // count 3 shows 60.
        NowUser.UseItem(itemId, itemCount);
        ItemInfo itemInfo = GD.GetItemInfo(itemId);
        ALERT.CreatWarningBox(DD.GetText("R_SaleFinish", (itemInfo.saleValue * itemCount).ToString()), null, DD.GetText("T_NormalAlert"), "确定");
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    public static void UserOnGiveItem(string itemId, int itemCount = 1)
    {
        NowUser.UseItem(itemId, itemCount);
        ALERT.CreatWarningBox(DD.GetText("S_GiftFinish"), null, DD.GetText("T_NormalAlert"), "确定");
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, new object[] { FriendViewType.ItemBox });
        WINDOW.OnRefresh(WindowType.BagWindow);
    }

    public static void UserOnGetGiveRecorder(GiveRecorderInfo[] list, bool renewTime = true)
    {
        // With renewTime false, the list is only displayed; the cache, its time and the
        // at-least-once flag stay as they were. Top boards and requests below follow the same
        // pattern.
        if (renewTime)
        {
            WhenUserGotGiveList = System.DateTime.Now;
            UserGotGiveListAtLeastOnce = true;

            UserGiveListStorage = list;
        }
        WINDOW.OnRefreshSpecial(WindowType.RecordBox, new object[] { list });
    }

    public static void UserOnGetTopDayList(TopBoardDayType type, TopBoardInfo[] list, TopBoardInfo self, bool renewTime = true)
    {
        if (renewTime)
        {
            // Each top-board type has its own cache from getTopBoardByType, which is updated in
            // place.
            TopBoardLocalStorage tbls = getTopBoardByType(type);
            tbls.isAtLeastGotOnce = true;
            tbls.whenUserGotData = System.DateTime.Now;
            tbls.allData = list;
            tbls.selfData = self;
        }
        WINDOW.OnRefreshSpecial(WindowType.TopBoardDayBox, new object[] { type, list, self });
    }

    public static void UserOnGetRequestList(RequestInfo[] list, bool renewTime = true)
    {
        if (renewTime)
        {
            WhenUserGotRequestList = System.DateTime.Now;
            UserGotRequestListOnce = true;

            UserRequestListStorage = list;
        }
        WINDOW.OnRefreshSpecial(WindowType.FriendWindow, new object[] { FriendViewType.Request, list });
    }
}
