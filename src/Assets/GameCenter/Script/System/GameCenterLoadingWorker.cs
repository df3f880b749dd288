/*
 * Runs the startup loading sequence as a small state machine: OnInit builds one FlowState per
 * GameCenterLoadingStatus from delegates, and each OnUpdate runs the current state's
 * OnExecuteState when one exists. The EvroTix branch goes Entrance, CheckVersion, CheckSetting,
 * FinishLoading, waiting on HTTP calls whose completion arrives through onCheckVersionDone and
 * onCheckSettingDone. Other branches jump from Entrance straight to FinishLoading, which hands
 * control to GameCenter's login transfer. OnUpdate reads stateList, so OnInit must be called
 * before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Responseble for Loading settings
/// </summary>
public class GameCenterLoadingWorker
{
    /// <summary>
    /// When true, OnInit keeps the existing stateList and only restarts at Entrance; OnInit reads
    /// this flag but does not set it.
    /// </summary>
    public static bool isInit = false;

    /// <summary>
    /// Public, but writing it directly skips the Reset that setState performs on the new state.
    /// </summary>
    public static GameCenterLoadingStatus workerState;

    /// <summary>
    /// Polled by the jump conditions and cleared in each state's step before its request starts, so
    /// a result from an earlier pass cannot let the state jump before the new reply arrives.
    /// </summary>
    private static bool isCheckVersionDone = false;
    private static bool isCheckSettingDone = false;

    /// <summary>
    /// Null until OnInit builds it; OnUpdate and setState index into it.
    /// </summary>
    private static Dictionary<GameCenterLoadingStatus, FlowState> stateList;

    public static void OnUpdate()
    {
        // A status with no entry is ignored, so the worker simply idles in it.
        if (stateList.ContainsKey(workerState))
        {
            stateList[workerState].OnExecuteState();
        }
    }

    public static void OnInit()
    {
        if (isInit)
        {
            Debug.Log("[GAMECENTER] [LADINGWORKER] Pass Loading Worker Init!");
            setState(GameCenterLoadingStatus.Entrance);
        }
        else
        {
            Debug.Log("[GAMECENTER] [LADINGWORKER] Start Loading Worker Init!");
            stateList = new Dictionary<GameCenterLoadingStatus, FlowState>();

            stateList.Add(GameCenterLoadingStatus.Entrance, new FlowState(
            delegate ()//override doStep()
            {
                Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ Entrance!");

                GameCenter.NowBranchSetting.ClearServerProvideLoginServerAddress();

                // Only EvroTix fetches version and settings online.
                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                {
                    setState(GameCenterLoadingStatus.CheckVersion);
                }
                else
                {
                    setState(GameCenterLoadingStatus.FinishLoading);
                }
            },
            delegate ()//override meetJumpCondition()
            {
                return true;
            },
            null,
            null)
            );

            stateList.Add(GameCenterLoadingStatus.CheckVersion, new FlowState(
            delegate()//override doStep()
            {
                Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ CheckVersion!");
                isCheckVersionDone = false;
                // The jump condition passes once onCheckVersionDone sets the flag, and the
                // after-jump delegate then moves on to CheckSetting.
                GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.GetOnlineVersion, 5000);
            },
            delegate()//override meetJumpCondition()
            {
                return isCheckVersionDone;
            },
            null,
            delegate()//override toDoAfterJumpNextStep()
            {
                setState(GameCenterLoadingStatus.CheckSetting);
            })
            );

            stateList.Add(GameCenterLoadingStatus.CheckSetting, new FlowState(
            delegate()//override doStep()
            {
                Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ CheckSetting!");
                isCheckSettingDone = false;
                GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.GetOnlineSetting, 5000);
            },
            delegate()//override meetJumpCondition()
            {
                return isCheckSettingDone;
            },
            null,
            delegate()//override toDoAfterJumpNextStep()
            {
                setState(GameCenterLoadingStatus.FinishLoading);
            })
            );

            stateList.Add(GameCenterLoadingStatus.FinishLoading, new FlowState(
            delegate()//override doStep()
            {
                Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ FinishLoading!");
                // A new ConnectionStatus keyed by the device UDID is created each time this state
                // runs.
                GameCenter.SystemConnectionStatus = new ConnectionStatus(GameCenter.GetUDID());
                Debug.Log("[GAMECENTER] [LOADINGWORKER] UDID:" + GameCenter.SystemConnectionStatus.storeUDID);
                GameCenter.SystemConnectionStatus.initNew();

                if (GameCenter.isHasCommandLineArgs && GameCenter.IsNowBranch(BranchIdentifier.Torteza))
                {
                    GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.CommandLineArgsList);
                }

                // Sollaren builds other than the AndroidOriginal filiation pick mid and sid from
                // channel.txt in the data folder, falling back to the filiation's defaultMid and
                // "0".
                if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren) && GameCenter.NowFiliationInfo.type != FiliationIdentifier.AndroidOriginal)
                {
                    string ChannelTxtPath = Path.Combine(Application.dataPath, "channel.txt");
                    string ChannelData = String.Empty;
                    string mid = GameCenter.NowFiliationInfo.defaultMid;
                    string sid = "0";

                    if (Zalretec.FileReader.ReadTxt(ChannelTxtPath, out ChannelData))
                    {
                        // The indices expect a line of the form key=mid|sid, e.g. "channel=12|34"
                        // gives mid "12" and sid "34".
                        var ChannelArray = Zalretec.Base.GetListFromString(ChannelData, '=');
                        var valueArray = Zalretec.Base.GetListFromString(ChannelArray[1], '|');
                        mid = valueArray[0];
                        sid = valueArray[1];
                    }
                    else
                    {
                        Debug.Log("NO Local Channel File!");
                    }

                    GameCenter.NowBranchSetting.SetServerSetting("Mid", mid);
                    GameCenter.NowBranchSetting.SetServerSetting("Sid", sid);

                    // E.g. mid "12", sid "34" gives the server address followed by
                    // log_tj_join?mid=12&sid=34&mac= and the UDID.
                    var uri = GameCenter.NowBranchSetting.GetServerAddress() + "log_tj_join" + "?mid=" + mid + "&sid=" + sid + "&mac=" + GameCenter.GetUDID();


                    Debug.Log("[GAMECONTROL] HTTP Send(only) To: " + uri);
                    // The WWW object is not kept, so the request is sent without reading its
                    // reply.
                    new WWW(uri);
                }

                //if not block access other server;
                GameCenter.GameServerBlackList = new string[] { };
                // FinishLoading never calls setState; control leaves this worker through these
                // GameCenter state changes.
                GameCenter.NowSceneType = SystemSceneType.Login;
                GameCenter.SetState(SystemStatus.Transfer);
                GameCenter.SetState(SystemTransferStatus.Init);
            },
            delegate()//override meetJumpCondition()
            {
                return true;
            },
            null,
            null)
            );
        }
    }

    /// <summary>
    /// Only sets the flag; the CheckVersion jump condition sees it on a later OnUpdate.
    /// </summary>
    public static void onCheckVersionDone()
    {
        isCheckVersionDone = true;
    }

    /// <summary>
    /// Only sets the flag; the CheckSetting jump condition sees it on a later OnUpdate.
    /// </summary>
    public static void onCheckSettingDone()
    {
        isCheckSettingDone = true;
    }

    static void setState(GameCenterLoadingStatus state)
    {
        workerState = state;
        // Reset lets the new state's step run again, which is what makes the flag clearing in each
        // step happen on re-entry.
        stateList[state].Reset();
    }

    /// <summary>
    /// Turns off registration, the listed lobby features, broadcasts and world speaker, and turns
    /// on guest login, the Apple store display and guest charging.
    /// </summary>
    static void setIosVerifySetting()
    {
        Debug.Log("[GAMECENTER] [LOADINGWORKER] Set GameCenter Setting to Verify Version!");
        GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = false;
        GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone = false;
        GameCenter.IsShowAppleStore = true;
        GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast = false;
        GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindWeChat = false;

        GameCenter.NowLoginInterfaceSetting.isActiveGuestLogin = true;
        GameCenter.IsGuestCanCharge = true;

    }
}
