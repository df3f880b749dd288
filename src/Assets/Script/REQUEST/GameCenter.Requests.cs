/*
 * Turns user actions from the UI into outgoing requests. Most methods pack their arguments into an
 * object array in a fixed order and pass it with a NetMessageType to POST.MsgOut. A few first
 * check local state (bank cooldown, owned batteries, Lobby state, room gun thresholds) and then
 * send, hand off to another handler, or show an alert. Friend removal takes two steps.
 * onUserRemoveFriend stores the id in the shared removeFriendId field, and the confirm callback
 * reads it later. A second removal started before confirming therefore replaces the first id.
 * Promo events are handled by type, and internal actions open lobby windows or scenes only in the
 * Lobby state.
 */
using UnityEngine;
using Zalretec;

public partial class GameCenter
{
    public static void onUserRemoveFriend(string friendId)
    {
        // Kept in a static field because the confirm callback takes no arguments;
        // onUserRemoveFriendConfirm reads it when the user accepts the alert.
        removeFriendId = friendId;
        // Nothing is sent here; the request goes out only if the confirm callback runs.
        ALERT.CreatAlertBox(DD.GetText("S_RemoveFrindComfirm"), onUserRemoveFriendConfirm, DD.GetText("T_NormalAlert"), "确定", "取消", null);
    }
    private static void onUserRemoveFriendConfirm()
    {
        // Sends whichever id was stored last, so the value at confirm time is the one used.
        POST.MsgOut(NetMessageType.UserRemoveFriend, new object[] { removeFriendId });
    }

    public static void onUserDealRequest(string requsetId, bool isConfirm)
    { 
        // The decision is sent as an integer after the request id: 1 to accept, 0 to reject.
        POST.MsgOut(NetMessageType.UserRequestDeal, new object[] { requsetId, isConfirm ? 1 : 0 });
    }

    public static void onUserUseWorldSpeaker(string content)
    {
        POST.MsgOut(NetMessageType.WorldSpeaker, new object[] { content });
    }

    public static void onUserOpenPackage(string code)
    {
        POST.MsgOut(NetMessageType.OpenPackage, new object[] { code });
    }

    public static void onUserJoinBank()
    {
        // Checked locally first. When the cooldown has ended, GotoBank runs. Otherwise
        // UserOnErrorRespones is called with BankJoin and BANK_ON_COOLDOWN, and no message is
        // sent.
        if (IsBankFinishCoolDown())
        {
            GotoBank();
        }
        else
        {
            UserOnErrorRespones(NetMessageType.BankJoin, ErrorDefine.BANK_ON_COOLDOWN, true);
        }
    }

    public static void onUserLeaveBank()
    {
        POST.MsgOut(NetMessageType.BankLeave, new object[] { });
    }

    public static void onUserBuyBattery(int batteryIndex)
    {
        // A purchase is requested only for a battery the user does not own yet; an owned index is
        // ignored without feedback.
        if (!NowUser.IsHaveBattery(batteryIndex))
        {
            POST.MsgOut(NetMessageType.BatteryBuy, new object[] { batteryIndex });
        }
    }

    public static void onUserChangeBattery(int batteryIndex)
    {
        // The mirror check: a switch is requested only for a battery the user owns.
        if (NowUser.IsHaveBattery(batteryIndex))
        {
            POST.MsgOut(NetMessageType.BatteryExchange, new object[] { batteryIndex });
        }
    }

    /// <summary>
    /// Toggles between batteries 0 and 1. On battery 1 it asks to switch to 0; otherwise it
    /// switches to 1, buying it first if it is not owned. Example: on battery 0 without battery 1,
    /// this sends BatteryBuy with 1 and no exchange in the same call.
    /// </summary>
    public static void onUserChangeBattery()
    {
        if (NowUser.batteryIndex == 1)
        {
            onUserChangeBattery(0);
        }
        else if (!NowUser.IsHaveBattery(1))
        {
            POST.MsgOut(NetMessageType.BatteryBuy, new object[] { 1 });
        }
        else
        {
            onUserChangeBattery(1);
        }
    }


    public static void onUserBulletHit(string fishId, string bulletId, bool isSelfMainUser)
    {
        // Only the main user's own hits are reported. Hits by other players are ignored unless the
        // bullet belongs to a robot, which goes to onRobotBulletHit with the arguments in
        // bulletId, fishId order.
        if (isSelfMainUser)
        {
            // A bullet is removed from the list even when fishId is null; only the hit message is
            // skipped when there is no fish.
            RemoveBulletFromBulletList();
            if (fishId != null)
            {
                POST.MsgOut(NetMessageType.BulletHit, new object[] { fishId, bulletId });
            }
        }
        else if (isBulletFromRobot(bulletId))
        {
            onRobotBulletHit(bulletId, fishId);
        }
    }

    public static void onUserMarketExchange(MartItemInfo item, string name, string phone, string qq, string idCard)
    {
        // Arguments go out as name, phone, qq, idCard, then the item's index; only index is read
        // from the item.
        POST.MsgOut(NetMessageType.MarketExchange, new object[] { name, phone, qq, idCard, item.index });
    }

    public static void onUserDealPromoEvent(string eventId)
    {
        // An unknown event id gives null, and nothing happens.
        PromoEventStatus ps = getPromoEvent(eventId);
        if (ps != null)
        {
            switch (ps.eventType)
            {
                // Public notices need no action and send nothing.
                case PromoEventType.PublicNotice:
                    break;
                case PromoEventType.VisiteWebsite:
                    // The website is opened before the action is reported.
                    Application.OpenURL(ps.webUrl);
                    POST.MsgOut(NetMessageType.PromoEventAction, new object[] { eventId });
                    break;
                case PromoEventType.InternalAction:
                    // Runs the lobby action, reports it, then closes the events view.
                    // onUserInternalAction does nothing outside the Lobby state, but the report
                    // and the close still happen.
                    onUserInternalAction(ps.actionType);
                    POST.MsgOut(NetMessageType.PromoEventAction, new object[] { eventId });
                    UILOBBY.CloseEvents();
                    break;
                case PromoEventType.DrawReward:
                    // Draw events send PromoEventDraw instead of PromoEventAction and open nothing
                    // locally.
                    POST.MsgOut(NetMessageType.PromoEventDraw, new object[] { eventId });
                    break;
                default:
                    break;

            }
        }
    }

    public static void onUserInternalAction(InternalActionType type)
    {
        // WINDOW is cast to LobbyWindowControl only inside this check; every action is ignored
        // outside the Lobby state.
        if (IsState(SystemStatus.Lobby))
        {
            LobbyWindowControl lwc = (LobbyWindowControl)WINDOW;
            switch (type)
            {
                case InternalActionType.NoAction:
                    break;
                case InternalActionType.OpenMarketCoin:
                    lwc.OpenShopCoin();
                    break;
                case InternalActionType.OpenMarketDiamond:
                    lwc.OpenShopDiamond();
                    break;
                case InternalActionType.OpenUserBag:
                    lwc.openWindowBag();
                    break;
                case InternalActionType.OpenPVENewbee:
                    // Newbie entry is allowed only while maxGunValue is below the PVEMiddle
                    // minimum. Example: with a minimum of 100, a maxGunValue of 50 enters and 100
                    // gets the warning.
                    if (NowUser.maxGunValue < GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
                    }
                    else
                    {
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVENewbeeFail"), null, DD.GetText("T_NormalAlert"), "确定");
                    }
                    break;
                case InternalActionType.OpenPVEMiddle:
                    // The middle and pro rooms each require maxGunValue to reach that room's own
                    // minGunValue.
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
                    }
                    else
                    {
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEMiddleFail"), null, DD.GetText("T_NormalAlert"), "确定");
                    }
                    break;
                case InternalActionType.OpenPVEPro:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
                    }
                    else
                    {
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEProFail"), null, DD.GetText("T_NormalAlert"), "确定");
                    }
                    break;
                case InternalActionType.OpenPVPFast:
                    // Both PVP modes use the PVEMiddle minimum as their threshold and show the
                    // same warning text.
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                    {
                        lwc.openPVPFast();
                    }
                    else
                    {
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null, DD.GetText("T_NormalAlert"), "确定"); 
                    }
                    break;
                case InternalActionType.OpenPVPMaster:
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                    {
                        lwc.openPVPGrand();
                    }
                    else
                    {
                        ALERT.CreatWarningBox(DD.GetText("S_ActionPVEPVP"), null, DD.GetText("T_NormalAlert"), "确定");
                    }
                    break;
                case InternalActionType.OpenBatteryUpgrade:
                    lwc.openWindowUpgrade();
                    break;
                case InternalActionType.OpenSetting:
                    lwc.openWindowSetting();
                    break;
                case InternalActionType.OpenMail:
                    lwc.openWindowMail();
                    break;
                case InternalActionType.OpenTopboard:
                    lwc.openWindowRank();
                    break;
                case InternalActionType.OpenPVETop:
                    // Picks the highest PVE room the gun qualifies for: pro, then middle, then
                    // newbie, with no warning. Example: with minimums 100 (middle) and 1000 (pro),
                    // a maxGunValue of 500 goes to PVEMiddle.
                    if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEPro);
                    }
                    else if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVEMiddle);
                    }
                    else
                    {
                        gotoScene(SystemSceneType.Game, SceneDetailType.PVENewbie);
                    } 
                    break;
                case InternalActionType.OpenPromoEvents:
                    // If promo events are not loaded yet, this sets IsToShowPromoEventsAfterInit
                    // instead of opening the window.
                    if (IsGotPromoEvents)
                    {
                        lwc.openWindowEvent(false);
                    }
                    else
                    {
                        IsToShowPromoEventsAfterInit = true;
                    }
                    break;
                case InternalActionType.OpenPromoEventsNotice:
                    lwc.openWindowEvent(true);
                    break;
                default:
                    break;
            }
        }
    }

    public static void onUserViewPromoEvent(string eventId)
    {
        readOneEvent(eventId);
    }

    public static void onUserGetHelpCoin()
    {
        // The flag is cleared before the request is sent, without waiting for a reply; the stored
        // NowUserHelpCoinToken is sent with it.
        GameCenter.IsUserCanGetHelpCoin = false;
        POST.MsgOut(NetMessageType.GetHelpCoin, new object[] { GameCenter.NowUserHelpCoinToken });
    }

    public static void onUserGetVipDayPrize()
    {
        POST.MsgOut(NetMessageType.GetVipDayPrize, new object[] { });
    }

    public static void onUserGetVipUpPrize()
    {
        POST.MsgOut(NetMessageType.GetVipUpPrize, new object[] { });
    }

    public static void onUserEquipTorepdo(string torpedoName, bool isEquip = true)
    {
        // isEquip defaults to true; false sends 0 to unequip.
        POST.MsgOut(NetMessageType.EquipTorpedo, new object[] { torpedoName, isEquip ? 1 : 0 });
    }

    public static void onUserSendCharmGift(string puid, string giftId, int count, string pwd)
    {
        // Arguments go out as puid, gift id, count, then password; count is not checked here.
        POST.MsgOut(NetMessageType.CharmGift, new object[] { puid, giftId, count, pwd });
    }

    public static void onUserLobbyQuickModifySecondPass(string pwd)
    {
        POST.MsgOut(NetMessageType.LobbyQuickModifyPass, new object[] { pwd });
    }

    public static void onUserBindWechat()
    {
        POST.MsgOut(NetMessageType.BindWechatState, new object[] { });
    }

    public static void onUserOpenWechat()
    {
        // Sets IsOnBackStageAction and arms a timeout of 120 tagged WeChatIssue; no message is
        // sent.
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WeChatIssue);
    }

}
