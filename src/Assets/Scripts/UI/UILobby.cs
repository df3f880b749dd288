/*
 * Drives the lobby screen. Awake registers this instance with GameCenter and shows a waiting
 * overlay. Start fills the user panel, instantiates the configured lobby interface under
 * sceneParent and sets up the auth-reset buttons for the current branch. It then starts a
 * two-second poll of the notification badges and hides the overlay after one second. Most button
 * handlers forward to GameCenter, but some keep local state: turnTable is created on the first
 * dial open and reused, and nowQRscanData holds the last scan until the alert's confirm callback
 * sends it on.
 */
using System;
using UnityEngine;

public class UILobby : MonoBehaviour {

    // =======  user info  =========

    public UILabel userNameLabel;
    public UISprite userIcon;
    public UIProgressBar userExpProgress;
    public UILabel userLvLabel;
    public UISprite vipTag;

    public UILabel coinLabel;
    public UILabel diamondLabel;


    // =======  scene  =========

    public Transform sceneParent;

    /*--------------GuideHolder--------------*/

    public GameObject newGuideHolder;
    public UILabel newGuideLabel;
    public GameObject GiftBox;
    public void TestNewGuide() {

        GameCenter.GotoTutorialScene();
    }
    public void GetGift() {
        //打開獎勵宮格
        newGuideHolder.SetActive(false);
        GiftBox.SetActive(true);
    }
    public void StartNewGuide() {


        newGuideHolder.SetActive(true);
        // Assigning onClick replaces any earlier handler, so repeated calls don't stack clicks; a
        // click on the guide backdrop then reveals PointHolder and hides the guide.
        UIEventListener.Get(newGuideHolder).onClick = BgrOnClick;

        // sceneControl is either the component Start took from an instantiated interface or, for
        // DefaultScrollScene_old, the reference set in the inspector.
        sceneControl.ShowClassicScene();
    }
    public void BgrOnClick(GameObject go) {

        PointHolder.SetActive(true);
        newGuideHolder.SetActive(false);
    }
    public void ShowGift() {//播出效果

        // The gift list and the tutorial-gift callback are both handed to getItemControl through
        // ShowEventsGetItems.
        ShowEventsGetItems(GameCenter.NewbeeGiftList, GameCenter.UserOnGetTutorialGift);
        GiftBox.SetActive(false);
    }
    public void SkipGuide() {

        GameCenter.UserOnFinishTutorialScene();
        newGuideHolder.SetActive(false);
    }


    // =============   branch  =============

    public GameObject notifyNewMail;
    public GameObject notifyNewEvent;
    public GameObject notifyHasTorpedo;
    public GameObject notifyBatteryUpgrade;
    public GameObject notifyFirstVoucher;

    public GameObject exchangeHolder;
    public UIInput exchangeInput;
    public UIButton exchangeButton;

    public GameObject cancelSollarenAuth;
    public GameObject cancelOriginalAuth;
    public GameObject cancelForkAuth;
    public UIButton buttonCancelAuthQQ;
    public UIButton buttonCancelAuthWX;
    public UIButton buttonCancelAuthYHQQ;
    public UIButton buttonCancelAuthWB;

    public Transform turnTableParent;
    private WindowTurntable turnTable;
    public UIButton buttonDailyDial;
    public UIGetItemControl getItemControl;
    public LobbyBranchControl lobbyBranchControl;

    // ============  physical setting  ============

    public UISceneControl sceneControl;
    public GameObject buttonOldFishPool;
    public GameObject PointHolder;

    // =============      qrcode     ==============

    public QRCodeScan codeScan;
    public GameObject waiting;
    private string nowQRscanData;
    private Action scanCodeAction;

    // ==============      unity's      ==============

    void Awake () {

        // Done in Awake, so GameCenter.UILOBBY is already set before any Start runs.
        GameCenter.UILOBBY = this;
        // The overlay stays up until closeWating fires one second after Start.
        waiting.SetActive(true);

    }

    void Start () {
        AsyncImageDownload.CreateSingleton();
        SoundManager.getInstance().PlayLobbyBGM();
        SetUserInfo(GameCenter.NowUser);

        if (!GameCenter.NowBranchSetting.lobbySetting.isShowingFirstCharge)
        {
            GameCenter.WINDOW.HideFirstCharge();
        }

        // Every interface except DefaultScrollScene_old must carry a UISceneControl, which
        // replaces the serialized sceneControl. The old interface is only parented, and
        // sceneControl keeps its inspector value.
        if (GameCenter.GD.nowLobbyInterface.name != "DefaultScrollScene_old") {
            sceneControl = ((GameObject)Instantiate(GameCenter.GD.nowLobbyInterface)).GetComponent<UISceneControl>();
            // Local rotation, position and scale are reset after reparenting, so the prefab sits
            // at sceneParent's origin at unit scale.
            sceneControl.transform.parent = sceneParent;
            sceneControl.transform.localEulerAngles = Vector3.zero;
            sceneControl.transform.localPosition = Vector3.zero;
            sceneControl.transform.localScale = Vector3.one;

        } else {
            GameObject lobbyScene = (GameObject)Instantiate(GameCenter.GD.nowLobbyInterface);
            lobbyScene.transform.parent = sceneParent;
            lobbyScene.transform.localEulerAngles = Vector3.zero;
            lobbyScene.transform.localPosition = Vector3.zero;
            lobbyScene.transform.localScale = Vector3.one;
        }

        // Both buttons start hidden; only the Default branch turns them back on.
        buttonCancelAuthQQ.gameObject.SetActive(false);
        buttonCancelAuthWX.gameObject.SetActive(false);
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.Default) {

            cancelSollarenAuth.SetActive(true);

            buttonCancelAuthWX.gameObject.SetActive(GameCenter.NowFiliationInfo.isNeedCancleWeChatAuth);
            buttonCancelAuthQQ.gameObject.SetActive(GameCenter.NowFiliationInfo.isNeedCancelQQAuth);
            // The buttons can be visible but disabled when no QQ or WeChat auth is stored.
            buttonCancelAuthQQ.isEnabled = GameCenter.IsStoredQQAuth;
            buttonCancelAuthWX.isEnabled = GameCenter.IsStoredWechatAuth;
            // With both buttons visible, WX goes to x=300 and QQ to x=-300; with only one visible,
            // it is centred at x=0. Both take WX's current y.
            buttonCancelAuthWX.transform.localPosition = new Vector3((buttonCancelAuthWX.gameObject.activeSelf && buttonCancelAuthQQ.gameObject.activeSelf) ? 300 : 0, buttonCancelAuthWX.gameObject.transform.localPosition.y, 0);
            buttonCancelAuthQQ.transform.localPosition = new Vector3((buttonCancelAuthWX.gameObject.activeSelf && buttonCancelAuthQQ.gameObject.activeSelf) ? -300 : 0, buttonCancelAuthWX.gameObject.transform.localPosition.y, 0);

        } else if (GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix) {

            // In EvroTix, a fork shows the reset button with the label from NowForkInfo, while the
            // original version shows its own panel. Other branch types show none of these.
            if (!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)) {
                // is fork
                cancelForkAuth.SetActive(GameCenter.NowForkInfo.isShowingResetAuth);
                cancelForkAuth.GetComponentInChildren<UILabel>().text = GameCenter.NowForkInfo.resetAuthText;

            } else {
                // is original
                cancelOriginalAuth.SetActive(true);
                buttonCancelAuthQQ.isEnabled = GameCenter.IsStoredQQAuth;
                buttonCancelAuthWX.isEnabled = GameCenter.IsStoredWechatAuth;
            }
        }

        // Used as the confirm callback of the alert raised in QRcodeFinishResult.
        scanCodeAction = onEvroTixUserScanForLoginPc;
        // Unity invokes by method name, starting at once and repeating every 2 seconds, so
        // renaming checkNotifySign or closeWating breaks these calls without a compile error.
        InvokeRepeating("checkNotifySign", 0, 2);

        Invoke("closeWating", 1.0f);

    }

    private void closeWating () {
        waiting.SetActive(false);
    }

    void Update () {
       
    }

    private void checkNotifySign () {

        notifyNewMail.SetActive(GameCenter.NowUserNotifySign.notifyNewMail);
        notifyHasTorpedo.SetActive(GameCenter.NowUserNotifySign.notifyHasTorpedo);
        notifyBatteryUpgrade.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
        notifyNewEvent.SetActive(GameCenter.NowUserNotifySign.notifyEventIsReady);
        notifyFirstVoucher.SetActive(GameCenter.NowUserNotifySign.notifyHasVoucher);
    }




    // =============     init info    =============

    public void SetUserInfo (UserData user) {
        userNameLabel.text = user.userNickname;
        userLvLabel.text = user.level.ToString();
        float exp = user.exp;
        // Float division keeps the ratio fractional: 150 exp of 600 gives a bar value of 0.25.
        float maxExp = GameCenter.GetLevelMaxExp(user.level);
        userExpProgress.value = exp/maxExp;
        // A VIP level of 3 selects sprite "VIP3".
        vipTag.spriteName = "VIP" + user.vipLevel.ToString ();
        // Avatar ids are zero-based and sprite suffixes one-based: id 0 gives "head-01", while id
        // 9 gives "head-010".
        userIcon.spriteName = "head-0" + (user.userAvatorId + 1);
        coinLabel.text = user.coin.ToString ();
        diamondLabel.text = user.diamond.ToString ();
    }

    // ==================  turntable  ==========================

    public void CreatDailyDialRoll () {
        // Called only by OpenDailDialRoll when turnTable is still null, so one turntable is
        // created and reused.
        GameObject wc = (GameObject)Instantiate(GameCenter.GetDailyDialInterface());
        wc.transform.parent = turnTableParent;
        wc.transform.localPosition = Vector3.zero;
        wc.transform.localScale = Vector3.one;
        turnTable = wc.GetComponent<WindowTurntable>();
    }

    // =================== scene info ========================

    public void CheckLayout () {
    }

    public void GotoScenePro () {
        gotoScene(SceneDetailType.PVEPro);
    }

    public void GotoSceneMaster1 () {
        gotoScene(SceneDetailType.PVEMasterI);
    }

    public void GotoSceneMaster2 () {
        gotoScene(SceneDetailType.PVEMasterII);
    }

    private void gotoScene(SceneDetailType type) {
        GameCenter.GotoGameScene(type);
    }

    // =================  exchange  ======================

    public void ShowExchangeView () {
        exchangeHolder.SetActive(true);

        // The input is cleared and the button disabled; CorrectInput re-enables the button once
        // the input has text.
        exchangeInput.value = string.Empty;
        exchangeButton.isEnabled = false;
    }

    public void CloseExchangeView () {
        exchangeHolder.SetActive(false);
    }

    public void OnUserOpenPackage () {
        CloseExchangeView();
        // The input's value is still readable after its holder is deactivated.
        GameCenter.onUserOpenPackage(exchangeInput.value);
    }

    public void CorrectInput () {
        // Any non-empty text enables the button, whitespace included.
        exchangeButton.isEnabled = exchangeInput.value.Length > 0;
    }

    // =================== bank =====================

    public void OnUserJoinBank () {
        GameCenter.onUserJoinBank();
    }

    public void LoginOut () {
        GameCenter.UserOnAndroidEscapeKey();
    }

    // =================  auth cancel  ===================

    public void CancelQQAuth () {
        // The button is disabled first, so it can't be pressed again while the cancel runs.
        buttonCancelAuthQQ.isEnabled = false;
        GameCenter.CancelQQAuth();
    }

    public void CancelQQYHAuth () {
        buttonCancelAuthYHQQ.isEnabled = false;
        // The YHQQ button goes through the same QQ cancel as the QQ button.
        GameCenter.CancelQQAuth();
    }

    public void CancelWBAuth () {
        buttonCancelAuthWB.isEnabled = false;
        GameCenter.CancelWeiboAuth();
    }

    public void CancelWeChatAuth () {
        buttonCancelAuthWX.isEnabled = false;
        GameCenter.CancelWeChatAuth();
    }

    public void CancelForkAuth () {
        GameCenter.ResetForkAuth();
    }

    // =================  daily dial  ===================

    public void UserOnOpenDailyDial () {

        // Status 0 opens the wheel, -1 reveals the dial button and -2 does nothing; any other
        // value matches no case and is ignored.
        switch (GameCenter.DailyDialStatus.status) {
            case 0:

                OpenDailDialRoll();
                break;

            case -1:

                buttonDailyDial.gameObject.SetActive(true);
                break;

            case -2:

                break;
        }
    }

    public void UserOnDailyDialResult(string id) {
        
        // Ends the loading started in onDialRoll. turnTable must already exist from
        // OpenDailDialRoll.
        GameCenter.WINDOW.LoadingEnd();
        turnTable.SetTurnTableResult(id);
    }


    public void OpenDailDialRoll() {
        if (turnTable == null) CreatDailyDialRoll();
        // The turntable is re-initialised with the current status on every open, not only when it
        // is created.
        turnTable.InitTurnTable(GameCenter.DailyDialStatus, onDialRoll);

        turnTable.OpenTurnTable();
    }

    public void CloseDailyDialRoll() {
        GameCenter.WINDOW.LoadingEnd();
        turnTable.CloseTurnTable();
    }

    private void onDialRoll() {
        // The loading indicator started here is ended by UserOnDailyDialResult or
        // CloseDailyDialRoll.
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserRollDailyDial();
    }

    public void OpenQRCode () {
        // Loading is ended by CloseQRCode, which QRcodeFinishResult also calls after a scan.
        GameCenter.WINDOW.LoadingStart();
        codeScan.OpenQRCode();
    }

    public void CloseQRCode () {
        codeScan.CloseQRCode();
        GameCenter.WINDOW.LoadingEnd();
    }

    public void QRcodeFinishResult (string data) {
        // Stored because scanCodeAction takes no arguments; onEvroTixUserScanForLoginPc reads the
        // field when the alert is confirmed.
        nowQRscanData = data;
        CloseQRCode();
        GameCenter.ALERT.CreatAlertBox(
            GameCenter.DD.GetText("S_ScanCodeOkToGo"),
            scanCodeAction,
            GameCenter.DD.GetText("T_NormalAlert"),
            "确定",
            "取消");
    }

    private void onEvroTixUserScanForLoginPc () {
        GameCenter.onEvroTixUserScanForLoginPc (nowQRscanData);
    }

    public void ShowEventsGetItems(IdWithCount[] iwcs, System.Action action = null) {
        getItemControl.ShowEffect(iwcs, action);
    }

    /// <summary>
    /// The as-cast yields null unless WINDOW is a LobbyWindowControl, so this only works with the
    /// lobby window control in place.
    /// </summary>
    public void CloseEvents () {
        (GameCenter.WINDOW as LobbyWindowControl).closeEvent();
    }

    //  =======  setting  =========


    public void SetEventBoxActive (bool active) {
        lobbyBranchControl.SetEventBoxActive(active);
    }

    public void GoToFishPool()
    {
        GameCenter.GotoFishPool();
    }

    public void GoToOldFishPool() {
        GameCenter.GotoOldFishPool();
    }

    public void OnAlertStart () {
        GameCenter.WINDOW.OnAlertStart();
    }

    public void OnAlertEnd () {
        GameCenter.WINDOW.OnAlertEnd();
    }
}
