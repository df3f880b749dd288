/*
 * Handles purchase results from several payment paths and keeps a per-user list of unconfirmed
 * orders, stored in PlayerPrefs, so that server checks can be re-sent on a tapering schedule. It
 * also loads, sorts and tracks read state for promo events, and relays PK match events from the
 * server to the battery UI and animations. The order helpers share the static NowOrderCheckList,
 * and each public entry point reloads it with renewOrderCheckList before any lookup and saves it
 * after changing it. Promo code shares NowPromoEvents and EventsReadedList. PK handlers map user
 * ids to slots in ShipUserList, BatteryAll and BatteryIndexList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Zalretec;
using System;

public partial class GameCenter : MonoBehaviour {
    /// <summary>
    /// Clears the back-stage flag, then clears the pending timeout only if it has not already
    /// fired. Processing goes on in both cases. The order is first recorded in the check list with
    /// payType 3, and the amount is stored in hundredths (a storePayMoney of 6 is stored as 600).
    /// Only then does the HTTP call start, so an order whose call fails is still there for
    /// onRetryCheckOrder.
    /// </summary>
    public static void onEvroTixUserChargeMoneyIosDone(string transctionId, string transctionData)
    {
        IsOnBackStageAction = false;
        // A result that arrives after the timeout is logged but not dropped: it is still recorded
        // and sent below.
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
        }
        else {
            SystemConnectionStatus.triggerClearTimeOut();
        }

        onCheckOrderFail(SystemConnectionStatus.storePayOrder,transctionId,SystemConnectionStatus.storePayMoney * 100,3);
        SystemConnectionStatus.actionEvroTixIosPayMoney(transctionId, transctionData);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixIosPayMoney, 5000);
    }
	/// <summary>
	/// Returns the value that follows the "environment" key in the base64-decoded receipt text,
	/// without a JSON parser. Every substring between successive pairs of double quotes is
	/// collected in order of appearance. Example: {"environment":"Sandbox","x":"1"} gives
	/// [environment, Sandbox, x, 1], so envIndex becomes 1 and "Sandbox" is returned. The value
	/// must itself be quoted, or the next quoted token is taken. An empty string is returned when
	/// the key is absent or is the last token.
	/// </summary>
	public static string onIosTransctionGetEnvironment(string transctionData){
		string result = string.Empty;
		string originalJSON = Zalretec.EncryptTool.Base64Decrypt(transctionData);	
		Debug.Log("[GAMECENTER] Transction Recipe Data JSON : "+originalJSON);
		bool keyMark = false;
		int index = 0;
		int keyStart = 0;
		int keyEnd = 0;
		List<string> list = new List<string>();
		// keyMark alternates on each quote: an odd quote opens a token and the next one closes it.
		foreach(char c in originalJSON){
			if(c == '\"'){
				if(keyMark == true){
					keyEnd = index;
					keyMark = false;
					// Skips both quotes: with quotes at 1 and 13, this takes the 11 characters at
					// 2 to 12.
					list.Add(originalJSON.Substring(keyStart+1,keyEnd-keyStart-1));
				}else{
					keyMark = true;
					keyStart = index;
				}
			}
			index++;
		}
		index = 0;
		// -1 matches no index, so nothing is returned until the key has been seen.
		int envIndex = -1;
		if(list.Count>0){
			foreach(string s in list){
				// This is checked before the key test, so the token right after "environment" is
				// the one taken.
				if(index == envIndex){
					Debug.Log("[GAMECENTER] Transction Recipe Data environment : "+s);
					result = s;
					break;
				}
				if(s == "environment"){
					envIndex = index + 1;
				}
				index++;
			}
		}
		return result;
	}

    /// <summary>
    /// 支付失败、additionalFlag取值范围[-2,-1,-6]
    /// </summary>
    public static void onEvroTixUserChargeMoneyIosFail(int status, string error)
    {
        // Unlike the success path, this returns early once the timeout has fired, so a late
        // failure shows nothing. Status -2 shows the localized cancel text. Every other status,
        // including -1 and -6, shows the error string passed in.
        IsOnBackStageAction = false;
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
            return;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        switch (status)
        {
            case -1:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
            case -6:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
            case -2:
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                break;
            default:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
        }
    }

    /// <summary>
    /// The order id is a fresh GUID made on the client. It goes to the server with the amount, the
    /// buy type and the channel argument "2". The order is then tracked with payType 2 and the
    /// amount in hundredths (30 is stored as 3000).
    /// </summary>
    public static void onUserChargeMoneyAli(int buyRmb, int buyType)
    {
            string orderId = System.Guid.NewGuid().ToString();
            POST.MsgOut(NetMessageType.EvroTixOrder, new object[] { buyRmb, buyType, orderId, "2" });
            onCheckOrderFail(orderId,null, buyRmb * 100,2);
            AndroidTransWeChatAuthLocalPayInfo payInfo = new AndroidTransWeChatAuthLocalPayInfo(orderId, buyRmb, buyType);
            string json = JsonUtility.ToJson(payInfo);
    }

    /// <summary>
    /// Any exception during parsing or handling, including malformed JSON, is reported to the user
    /// as a generic pay failure.
    /// </summary>
    public static void UserOnPayMoneyResult(string json)
    {
        try
        {
            AndroidTransActionResult result = JsonUtility.FromJson<AndroidTransActionResult>(json);
            UserOnPayMoneyResult(result);
        }
        catch (System.Exception ex)
        {
            Debug.Log("[GAMECENTER] Get Message :: Pay Money Result :: JSON Error :" + ex.ToString());
            UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
        }
    }

    /// <summary>
    /// Remembers whether the timeout had already fired before clearing it, because that decides
    /// between the two switches below. When it had fired, only codes 0, -3 and -5 act, and they
    /// only send a server check with no user message. Otherwise, codes 0, -3 and -5 send the check
    /// and then a message, and the other listed codes show only a message. Codes not listed do
    /// nothing in either branch.
    /// </summary>
    public static void UserOnPayMoneyResult(AndroidTransActionResult result)
    {
        IsOnBackStageAction = false;
        
        bool isFromTimeout = false;
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
            isFromTimeout = true;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        Debug.Log("[GAMECENTER] Get PAY MONEY Result :: " + result.result + " With Message :: " + result.errorText);

        if (isFromTimeout)
        {
            switch (result.result)
            {
                case 0:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess :: Timeout");
                    // Passing null sends null as iosOrder; the single-space default applies only
                    // when the argument is omitted.
                    onSendCheckRequest(result.payOrder, null);
                    break;
                case -3:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Inprogress :: Timeout");
                    onSendCheckRequest(result.payOrder, null);
                    break;
                case -5:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Web Fishished :: Timeout");
                    onSendCheckRequest(result.payOrder, null);
                    break;
            }
        }
        else {
            switch (result.result)
            {
                case 0:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess");
                    onSendCheckRequest(result.payOrder, null);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                    break;
                case -1:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Fail");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
                    break;
                case -2:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Cancel");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                    break;
                case -3:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Inprogress");
                    onSendCheckRequest(result.payOrder, null);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_INPROGRESS));
                    break;
                case -4:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Can Not Start");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANNOTSTART));
                    break;
                case -5:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Web Fishished");
                    onSendCheckRequest(result.payOrder, null);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_WEB_FINISH));
                    break;
                case -6:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money UnKnow Result");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_UNKNOW_RESULT));
                    break;
                case -10:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Return Error Text");
                    UserOnErrorRespones(NetMessageType.Buy, result.errorText);
                    break;
            }
        }
    }

    /// <summary>
    /// No server check request is sent here, even on success. Unlike the Android handler, a fired
    /// timeout changes nothing but the log. Codes other than 0, -1, -2 and -10 produce no message.
    /// </summary>
    public static void UserOnPayMoneyResult(WebTransActionResult result)
    {
        IsOnBackStageAction = false;
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
        }
        SystemConnectionStatus.triggerClearTimeOut();
        Debug.Log("[GAMECENTER] Get IOS Web PAY MONEY Result :: " + result.result + " With Message :: " + result.error);
        switch (result.result)
        {
            case 0:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                break;
            case -1:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Fail");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
                break;
            case -2:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Cancel");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                break;
            case -10:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Return Error Text");
                UserOnErrorRespones(NetMessageType.Buy, result.error);
                break;
        }
    }

    /// <summary>
    /// Same parse wrapper as the Android version: any exception becomes a generic pay failure.
    /// </summary>
    public static void UserOnWebPayMoneyResult(string json)
    {

        try
        {
            WebTransActionResult result = JsonUtility.FromJson<WebTransActionResult>(json);
            UserOnPayMoneyResult(result);
        }
        catch (System.Exception ex)
        {
            Debug.Log("[GAMECENTER] Get Message :: Web Charge :: JSON Error :" + ex.ToString());
            UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
        }
    }

	/// <summary>
	/// Hands the raw JSON to the connection status object and starts its HTTP call. The back-stage
	/// flag and the timeout are left untouched here.
	/// </summary>
	public static void UserOnTencentPayMoneyResult(string json){
        SystemConnectionStatus.actionEvroTixTencentPayMoney(json);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixTencentPayMoney, 5000);
	}
	/// <summary>
	/// Only logs; no state changes.
	/// </summary>
	public static void UserOnTencentPayMoneyRecharge(){
        Debug.Log("[GAMECENTER] EvroTix Charge Called From Server to Recharge!");
	}

    /// <summary>
    /// Marks a back-stage action and arms a timeout with argument 120 for this pay kind. The result
    /// handlers above clear both.
    /// </summary>
    public static void onSollaRenChargeMoneyWIFI(string json)
    {
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyWechat);
    }
    public static void onSollaRenUserChargeMoneyAli(string json)
    {
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyAli);
    }
    /// <summary>
    /// Unlike the two handlers above, this arms the timeout but leaves IsOnBackStageAction as it
    /// is.
    /// </summary>
    public static void onSollaRenUserChargeMoneyIos(string order)
    {
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyIos );
    }
    /// <summary>
    /// Same sequence as the iOS completion handler above, with two differences. The order is
    /// tracked with payType 500, and the receipt goes out as a POST message carrying the stored
    /// order, the transaction id and the data, instead of as an HTTP call.
    /// </summary>
    public static void onSollaRenUserChargeMoneyIosDone(string transctionId, string transctionData)
    {
        IsOnBackStageAction = false;
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money (WIFI IOS) Result Droped For Timeout!");
        }
        else {
            SystemConnectionStatus.triggerClearTimeOut();
        }
        onCheckOrderFail(SystemConnectionStatus.storePayOrder, transctionId, SystemConnectionStatus.storePayMoney * 100, 500);
        SystemConnectionStatus.actionEvroTixIosPayMoney(transctionId, transctionData);

        POST.MsgOut(NetMessageType.SollaRenIosPayMoney, new object[]
        {
            SystemConnectionStatus.storePayOrder,
            transctionId,
            transctionData
        });
    }

    /// <summary>
    /// Reloads the stored list and keeps only the current user's entries. NowOrderCheckList is
    /// never left null: a missing key or no matching entries gives an empty array. The save helper
    /// writes only this filtered array, so other users' entries are not written back.
    /// </summary>
    private static void renewOrderCheckList()
    {
        string key = PrefsSettingKey.OrderCheckList.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            string listJson = PlayerPrefs.GetString(key);
            // The list is wrapped in OrderCheckStatusList because JsonUtility cannot read a
            // top-level array.
            OrderCheckStatus[] list = JsonUtility.FromJson<OrderCheckStatusList>(listJson).list;
            string userId = SystemConnectionStatus.storeUserInfo.userName;
            List<OrderCheckStatus> nowList = new List<OrderCheckStatus>();
            if (list != null && list.Length > 0)
            {
                foreach (var status in list)
                {
                    if (status.userId == userId)
                    {
                        nowList.Add(status);
                    }
                }
            }
            if (nowList.Count > 0)
            {
                NowOrderCheckList = nowList.ToArray();
            }
            else
            {
                NowOrderCheckList = new OrderCheckStatus[0];
            }
        }
        else {
            NowOrderCheckList = new OrderCheckStatus[0];
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching order, or null. The returned
    /// object is the one stored in the array, so changing its fields changes the list.
    /// </summary>
    private static OrderCheckStatus isOrderInCheckList(string order)
    {
        if (NowOrderCheckList.Length > 0)
        {
            foreach (var status in NowOrderCheckList)
            {
                if (status.order == order)
                {
                    return status;
                }
            }
            return null;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Rebuilds the array without every entry whose order matches, so duplicates are removed too.
    /// </summary>
    private static void removeOrderFromCheckList(string order)
    {
        List<OrderCheckStatus> nowList = new List<OrderCheckStatus>();
        foreach (var status in NowOrderCheckList)
        {
            if (status.order != order)
            {
                nowList.Add(status);
            }
        }
        if (nowList.Count > 0)
        {
            NowOrderCheckList = nowList.ToArray();
        }
        else {
            NowOrderCheckList = new OrderCheckStatus[0];
        }
    }

    private static void saveLocalOrderCheckList()
    {
        OrderCheckStatusList saveData = new OrderCheckStatusList();
        saveData.list = NowOrderCheckList;
        string dataJson = JsonUtility.ToJson(saveData);
        SavePrefsSettings(PrefsSettingKey.OrderCheckList, dataJson);
    }

    /// <summary>
    /// Appends without any duplicate check; callers look the order up first.
    /// </summary>
    private static void addOrderToCheckList(OrderCheckStatus status)
    {
        List<OrderCheckStatus> list = new List<OrderCheckStatus>();
        if (NowOrderCheckList.Length > 0)
        {
            foreach (var oldStatus in NowOrderCheckList)
            {
                list.Add(oldStatus);
            }
        }
        list.Add(status);
        NowOrderCheckList = list.ToArray();
    }

    /// <summary>
    /// Called when Order Issue Success
    /// </summary>
    /// <param name="order"></param>
    public static void onCheckOrderSuccess(string order)
    {
        // Reloads the list, then removes and persists the order if it is tracked, and reports the
        // payment using the removed entry's amount and type. An untracked order is ignored and
        // nothing is reported.
        renewOrderCheckList();
        OrderCheckStatus status = isOrderInCheckList(order);
        if (status != null)
        {
            removeOrderFromCheckList(status.order);
            saveLocalOrderCheckList();
            ReportUserActionPay(status);
        }
    }

    /// <summary>
    /// Called When Order Issue Fail
    /// </summary>
    public static void onCheckOrderFail(string order, string iosOrder, int amount = 0, int payType = 0)
    {
        // Starts tracking a new order at retryCount 0, or raises the count of one already tracked.
        // An entry whose count has reached 200 is removed instead, so a count of 199 becomes 200
        // and the next failure drops it. amount and payType are only used when an entry is
        // created, so later calls passing 0, 0 do not overwrite them.
        if (order == null || string.IsNullOrEmpty(order)) return;
        renewOrderCheckList();
        OrderCheckStatus status = isOrderInCheckList(order);
        if (status != null)
        {
            if (status.retryCount >= 200)
            {
                removeOrderFromCheckList(status.order);
            }
            else {
                // status is the list's own object (see isOrderInCheckList), so this increment is
                // what gets saved below.
                status.retryCount++;
            }
        }
        else {
            status = new OrderCheckStatus();
            status.order = order;
            status.iosOrder = iosOrder;
            status.retryCount = 0;
            status.userId = SystemConnectionStatus.storeUserInfo.userName;
            status.amount = amount;
            status.payType = payType;
            addOrderToCheckList(status);
        }
        saveLocalOrderCheckList();
    }

    /// <summary>
    /// For each tracked order, either sends a check request or counts a skipped round through
    /// onCheckOrderFail. In this loop retryCount only rises on skipped rounds; a round that sends
    /// leaves the count as it is. The foreach walks the array captured at the start, while
    /// onCheckOrderFail reloads and replaces NowOrderCheckList on each call.
    /// </summary>
    public static void onRetryCheckOrder()
    {
        renewOrderCheckList();
        if (NowOrderCheckList.Length > 0)
        {
            foreach (var status in NowOrderCheckList)
            {
                if (isNeedRetryCheckOrder(status.retryCount))
                {
                    onSendCheckRequest(status.order, status.iosOrder);
                }
                else {
                    onCheckOrderFail(status.order,status.iosOrder,0,0);
                }
            }
        }
    }

    /// <summary>
    /// Each branch check that passes sends its own message. The Sollaren message carries only the
    /// order id.
    /// </summary>
    public static void onSendCheckRequest(string order, string iosOrder = " ")
    {
        if (IsNowBranch(BranchIdentifier.EvroTix))
        {
            POST.MsgOut(NetMessageType.EvroTixBuy, new object[] { order, iosOrder });
        }
        if (IsNowBranch(BranchIdentifier.Sollaren))
        {
            POST.MsgOut(NetMessageType.SollaRenBuy, new object[] { order });
        }
    }

    /// <summary>
    /// Retry schedule by count: every round below 10, even counts from 10 to 19, multiples of 10
    /// from 20 to 99, and multiples of 20 from 100. So 16 and 30 retry, 15 and 35 do not, and 120
    /// retries while 130 does not. Negative counts fall in the first band.
    /// </summary>
    public static bool isNeedRetryCheckOrder(int count)
    {
        bool next = false;
        if (count < 10)
        {
            next = true;
        }
        else if (count < 20)
        {
            if (count % 2 == 0)
            {
                next = true;
            }
        }
        else if (count < 100)
        {
            if (count % 10 == 0)
            {
                next = true;
            }
        }
        else {
            if (count % 20 == 0)
            {
                next = true;
            }
        }
        return next;
    }

	#region Promo Events
	public static void QueryPromoEvent()
	{
		POST.MsgOut(NetMessageType.PromoEventsInit);
	}
    public static void QueryPromoEventUpdate()
    {
        POST.MsgOut(NetMessageType.PromoEventUpdate);
    }
	/// <summary>
	/// Marks events as not loaded and drops the dictionary, so the next InitPromoEvents rebuilds
	/// it.
	/// </summary>
	public static void ResetPromoEvents()
	{
		IsGotPromoEvents = false;
        NowPromoEvents = null;
	}
    /// <summary>
    /// Decodes a JSON array of event objects. Each event gets a descending sortIndex: 10 for the
    /// first, 9 for the second, and -1 for the twelfth. Dictionary.Add throws on a duplicate
    /// eventId. The flag that opens the events window is cleared before the window opens, so an
    /// init triggers it at most once, and only in the lobby.
    /// </summary>
    public static void InitPromoEvents(string json)
    {
        IsGotPromoEvents = true;
        NowPromoEvents = new Dictionary<string, PromoEventStatus>();
        ArrayList list = (ArrayList)MiniJSON.jsonDecode(json);
        int sortIndex = 10;//Base
        // Each element is cast to Hashtable; a non-object element throws InvalidCastException.
        foreach(Hashtable data in list)
        {
            PromoEventStatus status = new PromoEventStatus(data, sortIndex);
            sortIndex--;
            status.isReaded = isUserReadEvent(status.eventId);
            NowPromoEvents.Add(status.eventId, status);
        }
        sortPromoEvents();
        if (IsToShowPromoEventsAfterInit)
        {
            IsToShowPromoEventsAfterInit = false;
            if (NowSceneType == SystemSceneType.Lobby)
            {
				var w = (LobbyWindowControl)WINDOW;
                w.openWindowEvent();
            }
        }
    }
    public static PromoEventStatus GetPromoEvent(string eventId)
    {
        return getPromoEvent(eventId);
    }
    /// <summary>
    /// Unknown ids are only logged by getPromoEvent. A known event is updated, the list is
    /// resorted, and the events window is refreshed with whether the event is a public notice.
    /// </summary>
    public static void UpdatePromoEvent(PromoEventStatusBrief brief)
    {
        PromoEventStatus oldStatus = getPromoEvent(brief.eventId);
        if (oldStatus != null)
        {
            oldStatus.UpdateStatus(brief);
            sortPromoEvents();
            WINDOW.OnRefreshSpecial(WindowType.EventsWindow, new object[] { oldStatus.eventType == PromoEventType.PublicNotice });
        }
    }

    /// <summary>
    /// Returns null and logs for an unknown id instead of throwing.
    /// </summary>
    private static PromoEventStatus getPromoEvent(string eventId)
    {
        PromoEventStatus status = null;
        if (NowPromoEvents.ContainsKey(eventId))
        {
            status = NowPromoEvents[eventId];
        }
        else
        {
            Debug.Log("[GAMECENTER] Unknow Event id : " + eventId);
        }
        return status;
    }

    /// <summary>
    /// Builds a new dictionary from the pairs in descending sortWeight order. LINQ orderby is
    /// stable, so ties keep their existing relative order.
    /// </summary>
    private static void sortPromoEvents()
    {
        var items = from pair in NowPromoEvents
                    orderby pair.Value.sortWeight descending
                    select pair;
        NowPromoEvents = items.ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    /// <summary>
    /// True only when the branch shows promo events, events are loaded, and at least one event is
    /// ready.
    /// </summary>
    private static bool IsUserHasReadyEvent()
    {
        bool isReady = false;
        if (NowBranchSetting.lobbySetting.isShowingPromoEvents && IsGotPromoEvents)
        {
            var list = NowPromoEvents.Values;
            foreach (PromoEventStatus status in list)
            {
                if (status.isReady)
                {
                    isReady = true;
                    break;
                }
            }
        }
        return isReady;
    }

    /// <summary>
    /// Marks the event read in memory and adds its id to the current user's read list. A negative
    /// GetArrayIndex is taken as absent, which stops the id being added twice. Then every user's
    /// list is persisted and the events window refreshed.
    /// </summary>
    private static void readOneEvent(string eventId)
    {
        PromoEventStatus status = getPromoEvent(eventId);
        if (status != null)
        {
            status.isReaded = true;
            string userId = SystemConnectionStatus.storeUserInfo.userName;
            if (EventsReadedList.ContainsKey(userId))
            {
                if (EventsReadedList[userId].ToArray().GetArrayIndex(eventId) < 0)
                {
                    EventsReadedList[userId].Add(eventId);
                }
            }
            else {
                List<string> list = new List<string>();
                list.Add(eventId);
                EventsReadedList.Add(userId, list);
            }
            saveLocalEventsReadStatus();
            WINDOW.OnRefreshSpecial(WindowType.EventsWindow, new object[] { status.eventType == PromoEventType.PublicNotice });
        }
    }

    /// <summary>
    /// Writes nothing when no user has read anything. Otherwise every user's list is wrapped and
    /// saved together under one key.
    /// </summary>
    private static void saveLocalEventsReadStatus()
    {
        if (EventsReadedList.Count > 0)
        {
            List<LocalEventStatus> userList = new List<LocalEventStatus>();
            foreach (var pair in EventsReadedList)
            {
                LocalEventStatus ues = new LocalEventStatus();
                ues.userId = pair.Key;
                ues.eventsList = pair.Value.ToArray();
                userList.Add(ues);
            }
            LocalEventStatusList list = new LocalEventStatusList();
            list.list = userList.ToArray();
            SavePrefsSettings(PrefsSettingKey.LocalEventsReaded, JsonUtility.ToJson(list));
        }
    }

    /// <summary>
    /// Reads from EventsReadedList, not from the event's isReaded flag, which is why
    /// InitPromoEvents uses it to restore read state.
    /// </summary>
    private static bool isUserReadEvent(string eventId)
    {
        bool alreadyRead = false;
        string userId = SystemConnectionStatus.storeUserInfo.userName;
        if (EventsReadedList.ContainsKey(userId) && EventsReadedList[userId].ToArray().GetArrayIndex(eventId) >= 0)
        {
            alreadyRead = true;
        }
        return alreadyRead;
    }

    /// <summary>
    /// true selects public notices and false selects every other type. Returns true when any unread
    /// event of that category exists, and false when there is no user name or events are hidden or
    /// not loaded.
    /// </summary>
    private static bool isUserHasUnReadEvent(bool isEventNotice)
    {
        bool unread = false;
        string userId = SystemConnectionStatus.storeUserInfo.userName;
        if(userId == null) return unread;
        if (NowBranchSetting.lobbySetting.isShowingPromoEvents && IsGotPromoEvents)
        {
            var list = NowPromoEvents.Values;
            foreach (PromoEventStatus status in list)
            {
                if (!status.isReaded)
                {
                    if ((isEventNotice && status.eventType == PromoEventType.PublicNotice) ||
                         (!isEventNotice && status.eventType != PromoEventType.PublicNotice))
                    {
                        unread = true;
                        break;
                    }
                }
            }
        }
        return unread;
    }

    #endregion

    /// <summary>
    /// Resolves the PK scene from the sign-up entry's type, then sets the PK login flags and
    /// switches the connection login before going to the login scene.
    /// </summary>
    public static void StartPKRoute(int pkIndex)
    {
        NowPKSceneInfo = GD.GetSceneInfo(GD.GetPvpSignUpInfo(pkIndex).type);
        IsUserPKLogin = true;
        IsUserPKLoginShowSmsUI = false;
        IsUserPKReturnLogin = false;
        SystemConnectionStatus.actionEvroTixSwitchLogin();
        GotoLoginScene(false);
    }

    /// <summary>
    /// Does nothing unless logged in to the PK server.
    /// </summary>
    public static void RestartPK()
    {
        if (IsLoginPKServer)
        {
            gotoScene(SystemSceneType.SignupPK, SceneDetailType.PVENewbie);
        }
    }

    /// <summary>
    /// Clears the PK login flags and sets the return flag, then goes back through the login scene.
    /// </summary>
    public static void EndPKRoute()
    {
        IsUserPKLogin = false;
        IsUserPKLoginShowSmsUI = false;
        IsUserPKReturnLogin = true;
        SystemConnectionStatus.actionEvroTixSwitchLogin();
        GotoLoginScene(false);
    }


    public static void GotoPKGameScene()
    {
        NowUserNotifySign.notifyBatteryUpgrade = false;
        gotoScene(SystemSceneType.Game, NowPKSceneInfo.type); 
        // -1 marks an end time not yet known; OnPKSceneEnd sets -2 while waiting for the ticket
        // query.
        PKEndTime = -1;
    }


    /// <summary>
    /// Turns raw energy into a fractional level position, where mid is the index of the next
    /// threshold. A negative lookup result is complemented with ~ to get that index. With
    /// thresholds [100,300,600] and mid 1 for energy 200, the result is 1 + 100/200 = 1.5. Energy
    /// 50 with mid 0 gives 0.5. A mid equal to Length returns Length, the full level count.
    /// </summary>
    public static float GetPKUserEnergy(float nowEnergy)
    {
        int mid = PKSceneEnergyLevel.GetRangeIndexOfTarget(nowEnergy);
        if (mid < 0)
        {
            mid = ~mid;
        }
        if(mid == PKSceneEnergyLevel.Length)
        {
            return mid;
        }
        var levelOffset = mid == 0 ? PKSceneEnergyLevel[0] : PKSceneEnergyLevel[mid] - PKSceneEnergyLevel[mid - 1];
        var energyOffset = mid == 0 ? nowEnergy : nowEnergy - PKSceneEnergyLevel[mid - 1];

        return mid + energyOffset / levelOffset;
    }
    public static void CheckPKTicketInfo()
    {
        POST.MsgOut(NetMessageType.PKMatchCheckTickets);
    }
    /// <summary>
    /// Applies an HP update only in game, in a PK scene, for a known user and a ready scene. The
    /// float casts make the ratio fractional: 30 of 120 gives 0.25 rather than integer 0.
    /// </summary>
    public static void OnUserPKHpUpdate(string userId,int hp)
    {
        if(IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame) && NowSceneInfo.isPKScene)
        {
            var index = getUserIndexFromUserId(userId);
            if (index >= 0 && gameSceneReady)
            {
                ShipUserList[index].pkHpNow = hp;
                BatteryAll[index].OnHpChange((float)hp / (float)ShipUserList[index].pkHpMax);
            }
        }
    }
    /// <summary>
    /// Stores the raw energy but sends the battery the level position from GetPKUserEnergy.
    /// </summary>
    public static void OnUserPKEnergyUpdate(string userId, float energy)
    {
        if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame) && NowSceneInfo.isPKScene)
        {
            var index = getUserIndexFromUserId(userId);
            if (index >= 0 && gameSceneReady)
            {
                ShipUserList[index].pkEnergy = energy;
                BatteryAll[index].OnEnergyChange(GetPKUserEnergy(energy));
            }
        }
    }
    /// <summary>
    /// Resets the end flag and the restart ticket info at once, but sets IsPKStart only when the
    /// timer job with argument 3 runs.
    /// </summary>
    public static void OnPKSceneStart(int prepareTime)
    {
        IsPKEnd = false;
        UIGAME.OnPKSceneStart();
        RestartPKTicketInfo = null;
        TIMER.StartCoroutineJob(3, () =>
        {
            IsPKStart = true;
        });
    }
    public static void OnPKSceneReady()
    {
        POST.MsgOut(NetMessageType.PKUserJoinReady);
    }
    /// <summary>
    /// Asks the server for ticket info and marks the end, with PKEndTime at -2 until that reply
    /// arrives.
    /// </summary>
    public static void OnPKSceneEnd()
    {
        POST.MsgOut(NetMessageType.PKMatchCheckTickets);//Api
        IsPKEnd = true;
        PKEndTime = -2;//Wait Api Query
    }
    /// <summary>
    /// Speeds up every fish whatever the new state value is.
    /// </summary>
    public static void OnPKSceneStateChange(int state)
    {
        FM.SpeedUpAllFish();
    }
    /// <summary>
    /// Sends the scene type and the stored cancel state, then leaves the PK route.
    /// </summary>
    public static void OnPKSignupCancel()
    {
        POST.MsgOut(NetMessageType.PKSignupCancel, new object[] { (int)NowPKSceneInfo.type , PKSignupCacelState});
        EndPKRoute();
    }
    /// <summary>
    /// Shows the death on the user's battery and removes the user from the fish manager. Only for
    /// the main user, it also marks the local fire status dead, queries tickets, and cancels an
    /// active diamond skill.
    /// </summary>
    public static void OnUserPKDead(string userId,bool showWait = true)
    {
        var index = getUserIndexFromUserId(userId);
        if (index >= 0 && gameSceneReady)
        {
            BatteryAll[index].OnUserDead(showWait);
            FM.OnUserLeft(userId);
			if (IsUserMainUser (userId)) {
				// Only Main User will Call This!
				NowFireStatus.isPKUserDead = true;
				POST.MsgOut (NetMessageType.PKMatchCheckTickets);
                if (NowUser.onDiamond)
                {
                    onUserCancelSkill(SkillType.Diamond);
                }
            }
        }
        
    }
    public static void OnUserPKLeft(string userId)
    {

    }
    /// <summary>
    /// Needs both a live fish and a known user. BatteryIndexList maps the user's slot to a UI
    /// battery slot. The soul animation shows only when the switch for this hp type is on, while
    /// the battery effect and text always show.
    /// </summary>
    public static void OnUserPKHpEffect(string userId,string fishId,int hp,PKFishDeadHpType hpType)
    {
        var fish = FM.GetFish(fishId);
        var userIndex = getUserIndexFromUserId(userId);
        if(fish != null && userIndex >= 0)
        {
            var bIndex = BatteryIndexList[userIndex];
            var isPlus = hpType == PKFishDeadHpType.Heal;
            if (PKHpOnFishDeadSwitch[(int)hpType])//Show Effect On Fish Dead Toggle:
            {
                ANI.ShowPKSoul(bIndex, fish.transform.position, hp, isPlus);
            }
            UIGAME.batterys[bIndex].OnUserHpEffect(isPlus);
            UIGAME.batterys[bIndex].OnHpChangeEffectText(hp, isPlus);
        }
    }

    /// <summary>
    /// If several entries share the type, the last one wins; 0 is returned when none match.
    /// </summary>
    public static int GetRoomPlayerCount(SceneDetailType type)
    {
        int count = 0;
        if (RoomCountListNew.Length > 0)
        {
            foreach (var item in RoomCountListNew)
            {
                if (item.type == type)
                {
                    count = item.count;
                }
            }
        }
        return count;

    }

    public static string GetUDID(){
		string udid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		return udid;
    }
    /// <summary>
    /// Sorts the mail first, then keeps mails of the requested type in the dictionary's order.
    /// </summary>
    public static MailInfo[] GetUserMailList(MailType type = MailType.SystemMail)
    {
        List<MailInfo> list = new List<MailInfo>();
        sortUserMail();
        if (NowUserMailList.Count > 0)
        {
            foreach (KeyValuePair<string, MailInfo> pair in NowUserMailList)
            {
                var mail = pair.Value;
                if (mail.mailType == type)
                {
                    list.Add(mail);
                }
            }
        }
        return list.ToArray();
    }
	/// <summary>
	/// With isValueable, keeps only items whose configured saleValue is above 0; otherwise returns
	/// every item.
	/// </summary>
	public static IdWithCount[] GetNowUserItemList(bool isValueable = false){
		List<IdWithCount> list = new List<IdWithCount>();
		if (NowUser.itemList.Length > 0) {
			foreach (var item in NowUser.itemList) {
				if (isValueable) {
					if (GD.GetItemInfo(item.id).saleValue > 0) {
						list.Add (item);
					}
				} else {
					list.Add (item);
				}
			}
		}
		return list.ToArray ();
	}
    public static MailInfo[] GetUserMessagelList()
    {
        return GetUserMailList(MailType.FriendMail);
    }
    /// <summary>
    /// Get PvPGrand Sign info List from server
    /// </summary>
    public static void GetPvpGrandInfo()
    {
        POST.MsgOut(NetMessageType.PvpGrandQuery);
    }

    public static SkillSettingInfo GetSkillInfo(string skillId)
    {
        SkillSettingInfo info = null;
        return info;
    }

    /// <summary>
    /// Returns null for a skill type with no settings.
    /// </summary>
    public static SkillSettingInfo GetSkillInfo(SkillType type)
    {
        SkillSettingInfo info = null;
        if (SkillSettings.ContainsKey(type))
        {
            info = SkillSettings[type];
        }
        return info;
    }

    /// <summary>
    /// Shows the skill drop only for a known skill, a live fish and a known user, and tells the
    /// animation whether the user is the main user.
    /// </summary>
    public static void UserOnGetPKSkillOnFishDead(string userId,string fishId,string skillId)
    {
        var fish = FM.GetFish(fishId);
        PKSkillInfo skillInfo;
        if(GD.GetPKSkillInfo(skillId,out skillInfo))
        {
            var index = getUserIndexFromUserId(userId);
            if (fish != null && index >= 0)
            {
                var targetIndex = BatteryIndexList[index];
                ANI.ShowPKSkillItem(targetIndex, fish.dropItem.transform.position, skillInfo, IsUserMainUser(userId));
            }
        }
    }

    /// <summary>
    /// Sends a cast only when the current user's PK status allows skills, the skill is known, and
    /// its selectType is 0. The empty target string means no chosen target.
    /// </summary>
    public static void onUserCastSkill(string skillId)
    {
        PKSkillInfo info;
        if (ShipPKStatusList[ShipNowUserIndex].canUseSkill && GD.GetPKSkillInfo(skillId,out info) && info.selectType == 0 )
        {
            POST.MsgOut(NetMessageType.PKSkillUse, new object[] { skillId, string.Empty });
        }
    }

    /// <summary>
    /// Returns when the caster is unknown, and skips unknown victims. Victims are converted to UI
    /// battery slots. The sound always plays, but the screen effect plays only when its type is
    /// above 0.
    /// </summary>
    public static void UserOnPKCastSkill(string userId,string skillId,string[] victims,float cd)
    {
        PKSkillInfo skillInfo;
        if (GD.GetPKSkillInfo(skillId, out skillInfo))
        {
            List<int> victimsIndex = new List<int>();
            var userIndex = getUserIndexFromUserId(userId);
            if (userIndex < 0) return;
            var index = BatteryIndexList[userIndex];
            BatteryAll[userIndex].UserOnPKCastSkill(skillInfo);
            foreach (var victim in victims)
            {
                var vIndex = getUserIndexFromUserId(victim);
                if (vIndex < 0) continue;
                var tIndex = BatteryIndexList[vIndex];
                victimsIndex.Add(tIndex);
            }

            SoundManager.getInstance().PlayPKSkillSoundEffect(skillInfo.screenEffectType);

            if (skillInfo.screenEffectType > 0)
            {
                ANI.ShowUIPKSkillEffect(index, victimsIndex.ToArray(), skillInfo);
            }
        }
    }

    /// <summary>
    /// Both the target and the caster must be known; the caster's ShipUserList entry is passed so
    /// the battery can show who caused the change.
    /// </summary>
    public static void UsersOnPKHpIssue(string userId,string skillId,string casterUserId,int hp)
    {
        PKSkillInfo skillInfo;
        if (GD.GetPKSkillInfo(skillId, out skillInfo))
        {
            var index = getUserIndexFromUserId(userId);
            var casterIndex = getUserIndexFromUserId(casterUserId);
            if (index < 0 || casterIndex < 0) return;
            BatteryAll[index].onPKSkillHpChange(ShipUserList[casterIndex], skillInfo.name, hp);
        }
    }
    /// <summary>
    /// Applies the buffer to the target's PK status for the given duration, and ignores unknown
    /// users.
    /// </summary>
    public static void UserOnPKActiveBuffer(string userId,string skillId,string casterUserId,float duration)
    {
        PKSkillInfo skillInfo;
        if (GD.GetPKSkillInfo(skillId, out skillInfo))
        {
            var index = getUserIndexFromUserId(userId);
            if (index < 0) return;
            ShipPKStatusList[index].activeBuffer(skillInfo, duration);
        }
    }
}
