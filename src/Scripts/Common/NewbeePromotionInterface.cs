/*
 * Links the newbie promotion UI to the server through the PostOffice. Start registers four message
 * types, creates the manager and asks for initialization. The init reply fills the manager and
 * sets the entry button, and each single-event update replaces one event and refreshes the UI.
 * After init, Update copies the login and mission events from the manager into public fields each
 * frame. onEventOper uses an event's buttonType to send an operation at once or first ask through
 * an alert; the reply closes the loading view and reports the status.
 */
using UnityEngine;
using System.Collections;

public class NewbeePromotionInterface : PostOfficeClient {

    public NewbeePromotionManager newbeePromotionManager;

    PostOffice POST;

    UINewbeePromotion UINEWBEE;

    //--- collect info ---//
    public int nowProgress;
    public NewbeePromotionInfo[] loginEvents;
    public NewbeePromotionInfo[] missionEvents;
    //--- set info ---//
    public string testEventId;
    public bool testEventDone;

    //--- mind info ---//
    public int freeMarkupCount = -1;

    void Start() {
        UINEWBEE = GetComponent<UINewbeePromotion>();
        POST = GameCenter.POST;
        // These names must match the cases in onMessage.
        POST.RegistPostOfficeClient("seven_init", this);
        POST.RegistPostOfficeClient("seven_update_all", this);
        POST.RegistPostOfficeClient("seven_update", this);
        POST.RegistPostOfficeClient("seven_oper", this);

        newbeePromotionManager = new NewbeePromotionManager();
        // The manager exists before the request, so replies always have somewhere to go.
        POST.MsgOut(NetMessageType.NewbeePromotionInit);
    }

    void Update() {
        if (testEventDone) {
            testEventDone = false;
            onEventOper(testEventId);
        }
        // isInit turns true only after an init reply with at least one event.
        if (newbeePromotionManager.isInit) {
            loginEvents = newbeePromotionManager.GetAllLoginEvent();
            missionEvents = newbeePromotionManager.GetAllMissionEvent();
        }
    }


    public void onEventOper(string eventId) {
        NewbeePromotionInfo info;
        if (newbeePromotionManager.IsHaveEvent(eventId, out info)) {
            // buttonType 2 sends at once, 3 takes the makeup path, and any other value does
            // nothing.
            if (info.buttonType == 2) {
                onStartEventOper(eventId);
                return;
            } else if (info.buttonType == 3) {
                // A positive count confirms and then sends. Zero shows the cost from the first
                // makeupCost entry and sends on confirm. A negative count opens the coin shop on
                // confirm and sends nothing.
                if (freeMarkupCount > 0) {
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_NewbeePromotionMarkupWithVIPFree", freeMarkupCount.ToString()), () => {
                        onStartEventOper(eventId);
                    }, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null);
                    return;
                } else if (freeMarkupCount == 0) {
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_NewbeePromotionMarkupWithoutVIPFree", info.makeupCost[0].count.ToString()), () => {
                        onStartEventOper(eventId);
                    }, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null);
                } else {
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_NewbeePromotionNeedVIP"), GameCenter.WINDOW.OpenShopCoin, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null);
                }
            }
        }
    }

    void onStartEventOper(string eventId) {
        // This loading view is closed in onMsgNewbeePromotionOper.
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.NewbeePromotionOpera, eventId);
    }


    public override void onMessage(string typeId, Hashtable msg) {
        switch (typeId) {
            case "seven_init":
                onMsgNewbeePromotionInit(msg);
                break;
            case "seven_update_all":
                onMsgNewbeePromotionUpdateAll(msg);
                break;
            case "seven_update":
                onMsgNewbeePromotionUpdate(msg);
                break;
            case "seven_oper":
                onMsgNewbeePromotionOper(msg);
                break;
        }
    }

    void onMsgNewbeePromotionInit(Hashtable msg) {
        // Missing fields fall back to 0, 0 and -1; a value that is not a number makes int.Parse
        // throw.
        int switching = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_switch", "0"));
        nowProgress = int.Parse(PostOfficeWorker.getHashtableValue(msg, "login_progress", "0"));
        freeMarkupCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_makeup_count", "-1"));
        string events = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
        // JsonUtility cannot parse a top-level array, so the array is wrapped as the list field of
        // NewbeePromotionInfoList.
        events = "{\"list\":" + events + "}";
        NewbeePromotionInfo[] tmp = JsonUtility.FromJson<NewbeePromotionInfoList>(events).list;
        newbeePromotionManager.Init(tmp);
        // 1 shows the button and hides the WX tip, 2 shows both, and any other value leaves the UI
        // as it is.
        if (switching == 1) {
            UINEWBEE.buttonNewbeePromotion.SetActive(true);
            UINEWBEE.onlyWXTip.SetActive(false);
        } else if (switching == 2) {
            UINEWBEE.buttonNewbeePromotion.SetActive(true);
            UINEWBEE.onlyWXTip.SetActive(true);
        }
    }

    void onMsgNewbeePromotionUpdateAll(Hashtable msg) {
        
    }

    void onMsgNewbeePromotionUpdate(Hashtable msg) {
        string events = PostOfficeWorker.getHashtableValue(msg, "data", "{}");
        NewbeePromotionInfo tmp = JsonUtility.FromJson<NewbeePromotionInfo>(events);
        // The manager ignores this before Init has succeeded.
        newbeePromotionManager.UpdateEvents(new NewbeePromotionInfo[1] { tmp });
        UINEWBEE.UpdateNewbeePromotion();
    }

    void onMsgNewbeePromotionOper(Hashtable msg) {
        GameCenter.WINDOW.LoadingEnd();
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        string desc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
        // The current count is kept when the reply has no new value.
        freeMarkupCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_makeup_count", freeMarkupCount.ToString()));
        // Status -1 in the Lobby or Game state shows desc with a link to the coin shop. Any other
        // status, or -1 in other states, goes to UserOnErrorRespones with desc.
        if (status == -1 && (GameCenter.IsState(SystemStatus.Lobby)||GameCenter.IsState(SystemStatus.Game))) {
            GameCenter.ALERT.CreatAlertBox(desc, GameCenter.WINDOW.OpenShopCoin, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消", null);
        } else {
            GameCenter.UserOnErrorRespones(NetMessageType.NewbeePromotionOpera,desc);
        }
        
    }




}
