/*
 * Runs the loading phase of start-up as a chain of state handlers that GameControl (GC) calls,
 * each moving the flow on through GC.setState or GC.executeStateExit. After Idle and the network
 * check, the EvroTix branch goes on to fetch a version XML and then a settings XML, while every
 * other branch leaves loading right after the network check. Each XML fetch runs as a coroutine
 * beside a five-second timeout coroutine; both write the same two fields, which the matching
 * Update handler polls, consumes and parses into GameCenter settings, saving many of them to
 * prefs. Leaving loading builds the connection status, may report the channel, and hands over to
 * the Transfer state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Xml;
using Zalretec;

public class GameControlOnLoading : MonoBehaviour {
    public GameControl GC;                                                              //GameControl对象引用
    /// <summary>
    /// Holds the raw text of the latest XML download, version first and then settings; null means
    /// the timeout fired before a response arrived.
    /// </summary>
    private string versionXmlResponse;                                                  //版本XML的返回值
    /// <summary>
    /// Raised by a download coroutine or the timeout and cleared by the Update handler that
    /// consumes it, so a response is parsed once rather than on every frame.
    /// </summary>
    private bool versionXmlHasResponsed = false;                                        //版本XML是否已经返回

    /// <summary>
    /// Idle→Enter→Exit
    /// </summary>
    public void onStateLoadingIdleEnter() {
        // Idle has no work of its own, so entering it exits at once.
        GC.executeStateExit(SystemLoadingStatus.Idle);
    }
    /// <summary>
    /// Idle→Exit→CheckNetConnection
    /// </summary>
    public void onStateLoadingIdleExit() {
        GC.setState(SystemLoadingStatus.CheckNetConnection);
    }
    /// <summary>
    /// CheckNetConnection→Enter→对应的网络检测→CheckNetConnectionCallback→Exit→CheckVersion/LeaveStateLoading/NetConnenctionFail
    /// </summary>
    public void onStateLoadingCheckNetConnectionEnter() {
        onCheckForInternetConnection();
    }
    /// <summary>
    /// CheckNetConnection→Exit
    /// </summary>
    public void onStateLoadingCheckNetConnectionExit() {
        // Drops any login address the server supplied earlier, so only the version XML parsed
        // later in this run can set one; branches that skip that step end up with none set from
        // the server.
        GameCenter.NowBranchSetting.ClearServerProvideLoginServerAddress();

        // Only the EvroTix branch runs the version and settings checks; all others go straight to
        // onLeaveStateLoading.
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
            GC.setState(SystemLoadingStatus.CheckVersion);
        } else {
            onLeaveStateLoading();
        }
    }
    /// <summary>
    /// 离开界面加载状态，不再处于LoadingView的环境了
    /// </summary>
    public void onLeaveStateLoading() {
        //初始化连接状态数据对象
        GameCenter.SystemConnectionStatus = new ConnectionStatus(GameCenter.GetUDID());
        
        Debug.Log("[GAMECONTROL] UDID:" + GameCenter.SystemConnectionStatus.storeUDID);
        GameCenter.SystemConnectionStatus.initNew();

        // Command-line arguments are passed on only for the Torteza branch and only when some were
        // given.
        if (GameCenter.isHasCommandLineArgs && GameCenter.IsNowBranch(BranchIdentifier.Torteza)) {
            GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.CommandLineArgsList);
        }

        // Channel reporting runs for the Sollaren branch unless its filiation type is
        // AndroidOriginal.
        if ((GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
            && GameCenter.NowFiliationInfo.type != FiliationIdentifier.AndroidOriginal) {
            
            //渠道计数统计
            string channelFileName = Path.Combine(Application.dataPath, "channel.txt");
            string channelFileContent = string.Empty;

            // Fallbacks used when channel.txt cannot be read: the filiation's defaultMid and a sid
            // of "0".
            string mid = GameCenter.NowFiliationInfo.defaultMid;
            string sid = "0";

            // The file text is split on '=' and its second piece on '|', giving mid and sid; e.g.
            // a second piece of 12|3 yields mid 12 and sid 3.
            if (FileReader.ReadTxt(channelFileName, out channelFileContent)) {
                string[] fileByLine = Base.GetListFromString(channelFileContent, '=');
                string[] midAndSid = Base.GetListFromString(fileByLine[1], '|');

                mid = midAndSid[0];
                sid = midAndSid[1];
            } else {
                Debug.Log("NO Local Channel File!");
            }

            // Both values are stored as server settings whether they came from the file or from
            // the fallbacks.
            GameCenter.NowBranchSetting.SetServerSetting("Mid", mid);
            GameCenter.NowBranchSetting.SetServerSetting("Sid", sid);

            //发送查询请求
            string _url = GameCenter.NowBranchSetting.GetServerAddress()
                + "log_tj_join?mid=" + mid
                + "&sid=" + sid
                + "&mac=" + GameCenter.GetUDID();
            
            // The report is a GET to log_tj_join on the branch server address; e.g. mid 12 and sid
            // 3 give log_tj_join?mid=12&sid=3&mac= followed by the UDID.
            Debug.Log("[GAMECONTROL] HTTP Send(only) To: " + _url);

            WWW www = new WWW(_url);
        }

        // The scene type is set to Login and the server blacklist is reset to empty before the
        // Transfer hand-off, so no server excluded earlier stays excluded.
        GameCenter.NowSceneType = SystemSceneType.Login;
        GameCenter.GameServerBlackList = new string[0];

        //进入Transfer，并由Transfer发起下一阶段场景所需的异步加载任务
        GC.setState(SystemStatus.Transfer);
        
        //让Transfer发起读取Login界面背景图的异步任务
        GC.setState(SystemTransferStatus.Init);
    }

    /// <summary>
    /// 查看网络状态
    /// </summary>
    public void onCheckForInternetConnection() {
        // Passes true straight to the callback, so this path proceeds to exiting
        // CheckNetConnection; NetConnenctionFail is entered only when the callback receives false.
        onCheckForInternetConnectionCallback(true);
    }
    /// <summary>
    /// 网络状态的回调
    /// </summary>
    /// <param name="isOnline">网络是否通畅</param>
    public void onCheckForInternetConnectionCallback(bool isOnline) {
        if (isOnline) {
            GC.executeStateExit(SystemLoadingStatus.CheckNetConnection);
        } else {
            GC.setState(SystemLoadingStatus.NetConnenctionFail);
        }
    }
    /// <summary>
    /// 网络连接失败的响应
    /// </summary>
    public void onStateLoadingNetConnenctionFailEnter() {
        // Shows a warning whose retry button runs onBackToGameCheckNet; all texts are looked up in
        // GameCenter.DD by key.
        GameCenter.ALERT.CreatWarningBox(
            GameCenter.DD.GetText("S_NetworkConnectionFail")
            , onBackToGameCheckNet
            , GameCenter.DD.GetText("T_NormalAlert")
            , GameCenter.DD.GetText("B_Retry"));
    }
    /// <summary>
    /// 回到游戏，然后再次检测网络是否通畅
    /// </summary>
    public void onBackToGameCheckNet() {
        // The fail state is exited before checking again, so the new check's outcome decides the
        // next transition.
        GC.executeStateExit(SystemLoadingStatus.NetConnenctionFail);
        onCheckForInternetConnection();
    }

    /// <summary>
    /// 请求超时处理
    /// </summary>
    /// <param name="state">发起请求时的状态</param>
    private IEnumerator onCheckXMLTimeOut(SystemLoadingStatus state) {
        // Five seconds after a request starts, this raises the same flag the download would, but
        // with a null response, so the Update handler logs a failure and still exits the state
        // instead of waiting on a download that has not finished.
        yield return new WaitForSeconds(5.0f);

        // Acts only while the status still equals the state the request was made in; if the status
        // has moved on, a late timer does nothing.
        if (GameCenter.IsState(state)) {
            Debug.Log("XML TIME OUT : @ " + state.ToString());

            versionXmlHasResponsed = true;
            versionXmlResponse = null;
        }
    }
    /// <summary>
    /// 版本检查
    /// </summary>
    public void onStateLoadingCheckVersionEnter() {
        // The download and the timeout run side by side; whichever raises versionXmlHasResponsed
        // first is what onStateLoadingCheckVersionUpdate consumes.
        base.StartCoroutine(checkEvroTixVersionXML());

        StartCoroutine(onCheckXMLTimeOut(SystemLoadingStatus.CheckVersion));
    }
    /// <summary>
    /// 版本检查结果处理
    /// </summary>
    public void onStateLoadingCheckVersionUpdate() {
        // Polled on each update: nothing happens until a download or the timeout raised the flag,
        // and clearing it here keeps the same response from being handled twice.
        if (versionXmlHasResponsed == false) return;
        versionXmlHasResponsed = false;

        // The state exit is triggered before parsing, so it happens on timeout, on a null response
        // and on a parse error alike; parsed values only fill settings and never choose the next
        // state.
        GC.executeStateExit(SystemLoadingStatus.CheckVersion);

        if (versionXmlResponse == null) {
            Debug.Log("[GAMECONTROL] Get Version Fail: EMPTY XML File !");
            return;
        }
        // The last argument of each read is the fallback handed to GC.getXmlDocAttribute; anything
        // thrown, such as malformed XML or int.Parse on non-numeric text, lands in the catch, and
        // assignments made before that point stay in effect while the rest are skipped.
        try {
            XmlDocument versionXmlDoc = new XmlDocument();
            versionXmlDoc.LoadXml(versionXmlResponse);
            
            // The domain name, the service text and the lobby broadcast flag are saved to prefs as
            // well as set; most other values in this block are kept only in memory.
            GameCenter.MainDomainName = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.Domain, "demohost");
            GameCenter.SavePrefsSettings(PrefsSettingKey.MainDomain, GameCenter.MainDomainName);

            GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.WechatPublicService, "关注微信公众账号 examplegame 可绑定微信");
            GameCenter.SavePrefsSettings(PrefsSettingKey.WechatPublicService, GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText);

            GameCenter.IsActiveLoginNotice = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.ActiveLoginNotice, true);

            GameCenter.NowDailyDialInterface = int.Parse(getXmlDocAttribute(versionXmlDoc, XMLSettingKey.DailyDialInterface, "0"));

            GameCenter.NowBranchSetting.systemSetting.maxFrozeGunValue = int.Parse(getXmlDocAttribute(versionXmlDoc, XMLSettingKey.FrozenGunValue, "0"));

            GameCenter.IsWorldSpeakInLobby = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.AllowSystemBroadcastInLobby, false);
            GameCenter.SavePrefsSettings(PrefsSettingKey.AllowSystemBroadcastInLobby, GameCenter.IsWorldSpeakInLobby);

            GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.OpenMasterI, true);
            GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.OpenMasterII, false);

            GameCenter.NowBranchSetting.lobbySetting.isShowingBank = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.ShowBank, true);

            // The fallback is the current cooldown as text, so a missing value parses back to what
            // it already was; the robot count below uses the same pattern.
            GameCenter.GS.BankCoolDownDuration = int.Parse(getXmlDocAttribute(versionXmlDoc, XMLSettingKey.BankCoolDownDuration, GameCenter.GS.BankCoolDownDuration.ToString()));

            GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.EventBox, false);

            GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.ItemExchange, false);

            GameCenter.NowLoginInterfaceSetting.isActiveWeixinLogin = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.WeixinLogin, true);
            GameCenter.NowLoginInterfaceSetting.isActiveQQLogin = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.QQLogin, true);
            GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.FastRegister, true);
            GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.NormalRegister, true);

            // Server addresses come from the XML only for EvroTix running against the public
            // server type.
            if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer) {
                //设置游戏的登陆服务器地址
                string publicLoginServerAddress = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.PublicLoginServerAddress, "NULL");
                // "NULL" is the fallback passed for a missing address; in that case no
                // server-provided login address is set.
                if (!publicLoginServerAddress.Equals("NULL")) {
                    GameCenter.NowBranchSetting.SetServerProvideLoginServerAddress(publicLoginServerAddress);
                }

                // The backup and game server lists are applied only when non-empty, so an empty
                // list leaves the branch's current lists in place.
                string[] publicLoginServerBackupAddressList = getXmlDocAttributeList(versionXmlDoc, XMLSettingKey.PublicLoginServerBackupAddress);
                if (publicLoginServerBackupAddressList.Length > 0) {
                    GameCenter.NowBranchSetting.SetServerProvideLoginServerBackupAddress(publicLoginServerBackupAddressList);
                }

                //设置游戏的Socket服务器地址列表
                string[] publicSocketServerAddressList = getXmlDocAttributeList(versionXmlDoc, XMLSettingKey.PublicGameServerAddress);
                if (publicSocketServerAddressList.Length > 0) {
                    GameCenter.NowBranchSetting.SetGameServerAddress(publicSocketServerAddressList);

                    // Retries allow one more attempt than there are addresses, e.g. three game
                    // servers give a SocketMaxRetryCount of 4.
                    GameCenter.GS.SocketMaxRetryCount = publicSocketServerAddressList.Length + 1;
                }

                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Version File :: Get Game Server :: [Game Server List Count : " + publicSocketServerAddressList.Length + "]"
                    + (publicSocketServerAddressList.Length > 0 ? "[Game Server List 0 : " + publicSocketServerAddressList[0] + "]" : string.Empty));

                //更新版本配置完成之后让本地弄个记录
                GameCenter.SavePrefsSettings(PrefsSettingKey.ServerAddress, GameCenter.NowBranchSetting.GetServerAddressList());
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Version File :: Save Game Info To Local :: " + GameCenter.NowBranchSetting.GetServerAddressList());
            }

            if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.LocalTestServer) {
                // Local test setups get one fixed server name and a retry count of 2, matching the
                // count-plus-one rule above for a single address.
                GameCenter.NowBranchSetting.SetGameServerAddress(new[] { "local136" });
                GameCenter.GS.SocketMaxRetryCount = 2;
            }            

            //更新机器人配置
            GameCenter.NowBranchSetting.systemSetting.maxRobotCount = int.Parse(getXmlDocAttribute(versionXmlDoc, XMLSettingKey.MaxRobotCount, GameCenter.NowBranchSetting.systemSetting.maxRobotCount.ToString()));

            // The robot switch text becomes a dictionary of key to int flag; each key is parsed as
            // a SceneDetailType number and a value of 1 means on, any other value off, e.g. key 3
            // with value 1 switches scene type 3 on.
            string robotSwicthSettingResault = getXmlDocAttribute(versionXmlDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
            Dictionary<string, int> robotSwicthSetting = Base.GetListFromString(robotSwicthSettingResault, ',', '|');
            if (robotSwicthSetting.Count > 0) {
				foreach (var item in robotSwicthSetting) {
                    GameCenter.RobotSwithList.Add((SceneDetailType)int.Parse(item.Key), item.Value == 1);
				}
            }

            if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Version File :: PVE Master Status :: [openMasterI : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI + "] [openMasterII : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII + "]");

            //返厂修改设置
            GameCenter.NowLoginInterfaceSetting.isActiveWeixinLogin = false;
            GameCenter.NowLoginInterfaceSetting.isActiveQQLogin = false;
            GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = false;
            GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = false;

            //返厂大厅按钮
            GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
            GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        } catch (Exception e) {
            Debug.Log("[GAMECONTROL] Get Version Fail : " + e.ToString());
        }
    }
    /// <summary>
    /// 版本检查的退出
    /// </summary>
    public void onStateLoadingCheckVersionExit() {
        //检查系统XML设置
        GC.setState(SystemLoadingStatus.CheckSettings);
    }

    /// <summary>
    /// Switches to a reduced feature set: both registration modes, several lobby features and both
    /// broadcast options off; IsShowAppleStore, guest login and guest charging on.
    /// </summary>
    public void setIosVerifySetting() {
        Debug.Log("[GAMECONTROL] Set GameCenter Setting to Verify Version!");

        //返厂测试
        GameCenter.NowLoginInterfaceSetting.isActiveFastRegister = false; //版本检查
        GameCenter.NowLoginInterfaceSetting.isActiveNormalRegister = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone = false;

        GameCenter.IsShowAppleStore = true;

        GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast = false;
        GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker = false;

        //大厅按钮
        GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = false;

        GameCenter.NowLoginInterfaceSetting.isActiveGuestLogin = true;
        GameCenter.IsGuestCanCharge = true;
    }

    /// <summary>
    /// 版本检查流程
    /// </summary>
    private IEnumerator checkEvroTixVersionXML() {
        // The query makes each request URL differ so a cache keyed on the URL does not return an
        // earlier copy: day, minute and a random 0–9999 are joined with no separator, e.g. day 7,
        // minute 5 and random 42 give ?t=7542.
        StringBuilder address = new StringBuilder();
        
        DateTime now = DateTime.Now;
        address.Append(
            GameCenter.NowBranchSetting.GetServerSetting("VersionXmlUrl")
            ).Append("?t=").Append(now.Day.ToString()).Append(now.Minute.ToString()).Append(UnityEngine.Random.Range(0, 10000));

        //后台配置XML文件地址
        Debug.Log("[GAMECONTROL] Get XML Version @ " + address.ToString());
        
        WWW www = new WWW(address.ToString());
        // Yields until the download has finished before the text is read.
        yield return www;

        // If the status has left CheckVersion, for example after the timeout was consumed, the
        // late response is dropped so it cannot be taken for the settings response that shares
        // these fields.
        if (!GameCenter.IsState(SystemLoadingStatus.CheckVersion)) yield break;

        versionXmlHasResponsed = true;
        versionXmlResponse = www.text;

        // Logs only the first 8 characters, or the whole text when shorter; the full text is
        // logged only with info logging on.
        Debug.Log("[GAMECONTROL] XML Version File:   Brief :: " + (versionXmlResponse.Length > 8 ? versionXmlResponse.Substring(0, 8) : versionXmlResponse));
        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] XML Version File:   " + versionXmlResponse);
    }

    /// <summary>
    /// 系统设置状态流转至Enter
    /// </summary>
    public void onStateLoadingCheckSettingsEnter() {
        //取得渔场参数设置
        base.StartCoroutine(checkEvroTixSettingsXML());
        // Same pairing as the version step: the settings download and a five-second timeout race
        // to raise the shared flag.
        StartCoroutine(onCheckXMLTimeOut(SystemLoadingStatus.CheckSettings));
    }
    /// <summary>
    /// 系统设置状态流转至Update
    /// </summary>
    public void onStateLoadingCheckSettingsUpdate() {
        if (versionXmlHasResponsed == false) return;
        versionXmlHasResponsed = false;

        // As in the version step, the flag is consumed and CheckSettings is exited before parsing,
        // so the flow leaves loading even when the settings cannot be read.
        GC.executeStateExit(SystemLoadingStatus.CheckSettings);

        if (versionXmlResponse == null) {
            Debug.Log("[GAMECONTROL] Get Settings Fail: EMPTY XML File !");
            return;
        }
        try {
            XmlDocument settingsDoc = new XmlDocument();
            settingsDoc.LoadXml(versionXmlResponse);

            string newBossList = getXmlDocAttribute(settingsDoc, XMLSettingKey.NewBossComingList, null);
            if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get bosscominglist JSON:: " + newBossList);
            // The boss list text is split with ',' and '|' into NewBossFishList, and the unsplit
            // text is what goes to prefs.
            GameCenter.NewBossFishList = Base.GetListFromString(newBossList, ',', '|');
            GameCenter.SavePrefsSettings(PrefsSettingKey.NewBossComingList, newBossList);

            string newbeeGift = getXmlDocAttribute(settingsDoc, XMLSettingKey.NewbeeGift, null);
            if (newbeeGift != null) {
                string[] newbeeGiftArray;

                // A comma after the first character marks several gifts; otherwise the whole
                // string is treated as one gift.
                if (newbeeGift.IndexOf(",") > 0) {
                    newbeeGiftArray = newbeeGift.Split(',');
                } else {
                    newbeeGiftArray = new string[] { newbeeGift };
                }

                List<IdWithCount> newbeeGiftList = new List<IdWithCount>();

                // Each gift is id|count, e.g. 101|2,205|1 gives ids 101 and 205 with counts 2 and
                // 1; an entry with no '|' after its first character is skipped, and a non-numeric
                // count throws into the catch.
                foreach (string gift in newbeeGiftArray) {
                    if (gift.IndexOf("|") > 0) {
                        string[] sigleGift = gift.Split('|');
                        newbeeGiftList.Add(new IdWithCount(sigleGift[0], int.Parse(sigleGift[1])));
                    }
                }

                GameCenter.NewbeeGiftList = newbeeGiftList.ToArray();
                
                // The array is wrapped in LocalItemList before saving because JsonUtility
                // serializes objects, not bare arrays.
                LocalItemList saveBoj = new LocalItemList();
                saveBoj.list = GameCenter.NewbeeGiftList;
                GameCenter.SavePrefsSettings(PrefsSettingKey.NewbeeGiftList, JsonUtility.ToJson(saveBoj));
            }

            // The Sollaren branch reads robot switches from the settings XML in the same format as
            // the version step.
            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                //更新机器人配置
                string robotSwicthSettingResault = getXmlDocAttribute(settingsDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
                Dictionary<string, int> robotSwicthSetting = Base.GetListFromString(robotSwicthSettingResault, ',', '|');
                if (robotSwicthSetting.Count > 0) {
                    foreach (var item in robotSwicthSetting) {
                        GameCenter.RobotSwithList.Add((SceneDetailType)int.Parse(item.Key), item.Value == 1);
                    }
                }
            }

            // Everything below is skipped when the debug flag DonotUpdateUserDatabase is set,
            // leaving the GameCenter.GD tables and their prefs untouched.
            if (!GameCenter.DEBUG.DonotUpdateUserDatabase) {
                //PVP信息JSON
                string settingPvpInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.SettingPvpInfoes, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get PVP Info JSON:: " + settingPvpInfoes);
                // Each JSON block is handed to GameCenter.GD and saved to prefs only when present.
                if (settingPvpInfoes != null) {
                    GameCenter.GD.SetPvpInfo(settingPvpInfoes);
                    GameCenter.SavePrefsSettings(PrefsSettingKey.PvpInfoJSON, settingPvpInfoes);
                }
                //抽奖信息JSON
                string settingLotteryInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.SettingLotteryInfoes, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get Lottery Info JSON:: " + settingLotteryInfoes);
                if (settingLotteryInfoes != null) {
                    GameCenter.GD.SetLotteryInfo(settingLotteryInfoes);
                    GameCenter.SavePrefsSettings(PrefsSettingKey.LotteryInfoJSON, settingLotteryInfoes);
                }
                //电池升级信息
                string settingBatteryUpgradeInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.SettingBatteryUpgradeInfoes, null);
                settingBatteryUpgradeInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.SettingBatteryUpgradeInfoesPC, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get Battery Upgrade Info JSON:: " + settingBatteryUpgradeInfoes);
                if (settingBatteryUpgradeInfoes != null) {
                    GameCenter.GD.SetBatteryUpgradeInfo(settingBatteryUpgradeInfoes);
                    GameCenter.SavePrefsSettings(PrefsSettingKey.BatteryUpgradeInfoJSON, settingBatteryUpgradeInfoes);
                }
                //用户等级信息
                if (!GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                    string userLevelInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.UserLevelInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get User Level Info JSON:: " + userLevelInfoes);
                    if (userLevelInfoes != null) {
                        GameCenter.GD.SetUserLevelInfo(userLevelInfoes);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.UserLevelInfoJSON, userLevelInfoes);
                    }
                }
                //VIP信息
                string vipInfoes = getXmlDocAttribute(settingsDoc, XMLSettingKey.VipInfoes, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get VIP Info JSON:: " + vipInfoes);
                if (vipInfoes != null) {
                    GameCenter.GD.SetVipInfo(vipInfoes);
                    GameCenter.SavePrefsSettings(PrefsSettingKey.VipInfoJSON, vipInfoes);
                }

                //钻石兑换金币
                int preDiamondCostCoin = int.Parse(getXmlDocAttribute(settingsDoc, XMLSettingKey.SettingPreDiamondCostCoin, GameCenter.PreDiamondCostCoin.ToString()));
                // The fallback is the current value, so prefs are written only when the XML holds
                // a different number; the branch setting is then updated from
                // GameCenter.PreDiamondCostCoin in every case.
                if (preDiamondCostCoin != GameCenter.PreDiamondCostCoin) {
                    GameCenter.SavePrefsSettings(PrefsSettingKey.PreDiamondCostCoin, preDiamondCostCoin);

                    GameCenter.PreDiamondCostCoin = preDiamondCostCoin;
                    if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Set Prefs Setting For PrefsSettingKey.PreDiamondCostCoin :: " + preDiamondCostCoin);
                }

                GameCenter.NowBranchSetting.SetPreDiamondCostCoin(GameCenter.PreDiamondCostCoin);

                //提取背包物品描述
                string itemInfoListString = getXmlDocAttribute(settingsDoc, XMLSettingKey.ItemInfoList, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get Item Info JSON:: " + itemInfoListString);

                if (itemInfoListString != null) {
                    // The JSON is read through its ItemInfoList wrapper and turned into a list,
                    // then checked against iosNowVersion, which must parse as an int or the
                    // remaining settings are skipped through the catch.
                    GameCenter.GD.itemInfoes = Base.GetListFromArray(JsonUtility.FromJson<ItemInfoList>(itemInfoListString).list);
                    GameCenter.GD.CheckItemInfoList(int.Parse(GameCenter.NowBranchSetting.iosNowVersion));

                    GameCenter.SavePrefsSettings(PrefsSettingKey.ItemInfoList, itemInfoListString);
                }

                //武器视图数据
                string weaponViewInfoListString = getXmlDocAttribute(settingsDoc, XMLSettingKey.WeaponViewInfoList, null);

                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get Weapon View Info JSON:: " + weaponViewInfoListString);

                if (weaponViewInfoListString != null) {
                    // The weapon view list, and the PK skill list below, are read the same way
                    // through a wrapper's list field and saved to prefs as raw JSON.
                    GameCenter.GD.weaponViewInfoes = JsonUtility.FromJson<WeaponViewInfoList>(weaponViewInfoListString).list;

                    GameCenter.SavePrefsSettings(PrefsSettingKey.WeaponViewInfoList, weaponViewInfoListString);
                }

                //提取PK Skill描述
                string pkSkillInfoListString = getXmlDocAttribute(settingsDoc, XMLSettingKey.PKSkillInfoList, null);
                if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] Get PK Skill Info JSON:: " + pkSkillInfoListString);

                if (pkSkillInfoListString != null) {
                    GameCenter.GD.pkSkillInfoes = JsonUtility.FromJson<PKSkillInfoList>(pkSkillInfoListString).list;

                    GameCenter.SavePrefsSettings(PrefsSettingKey.PKSkillInfoList, pkSkillInfoListString);
                }
            }
        } catch (Exception e) {
            Debug.Log("[GAMECONTROL] Get Settings Fail : " + e.ToString());
        }
    }
    /// <summary>
    /// 系统设置状态流转至Exit
    /// </summary>
    public void onStateLoadingCheckSettingsExit() {
        // Leaving CheckSettings always leaves loading; it is the last loading step on the EvroTix
        // path.
        onLeaveStateLoading();
    }

    private IEnumerator checkEvroTixSettingsXML() {
        StringBuilder address = new StringBuilder();

        DateTime now = DateTime.Now;
        address.Append(
            GameCenter.NowBranchSetting.GetServerSetting("SettingsXmlUrl")
            ).Append("?t=").Append(now.Day.ToString()).Append(now.Minute.ToString()).Append(UnityEngine.Random.Range(0, 10000));

        //后台配置XML文件地址
        Debug.Log("[GAMECONTROL] Get XML Settings @ " + address.ToString());

        WWW www = new WWW(address.ToString());
        yield return www;

        versionXmlHasResponsed = true;
        versionXmlResponse = www.text;

        // Logs the first 10 characters, or the whole text when shorter.
        Debug.Log("[GAMECONTROL] XML Settings File:   Brief :: " + (versionXmlResponse.Length > 10 ? versionXmlResponse.Substring(0, 10) : versionXmlResponse));
        if (GameCenter.DEBUG.ISShowInfoLog) Debug.Log("[GAMECONTROL] XML Settings File:   " + versionXmlResponse);
    }

    // ◎XML文件解析
    /// <summary>
    /// 解析XML文件中指定元素的指定属性，获取布尔值
    /// </summary>
    public bool getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, bool defaultResult) {
        // All four readers pass straight through to GameControl's matching method, so the fallback
        // and parsing rules are applied there.
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
    }
    /// <summary>
    /// 解析XML文件中指定元素的指定属性，获取字符串
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, string defaultResult = null) {
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
    }
    /// <summary>
    /// 解析XML文件中指定元素的指定属性，获取字符串
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null) {
        return GC.getXmlDocAttribute(xmlDoc, key, defaultResult);
    }
    /// <summary>
    /// 解析XML文件一个元素节点下的所有属性值
    /// </summary>
    public string[] getXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key) {
        return GC.getXmlDocAttributeList(xmlDoc, key);
    }
}
