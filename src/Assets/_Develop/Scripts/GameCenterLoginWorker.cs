/*
 * Drives a login sequence as a state machine of FlowState objects keyed by GameCenterLoginStatus,
 * and OnUpdate runs the current one each time it is called. OnInit must run first: it builds the
 * login and game server lists, their retry limits, the per-branch state table and every state.
 * After that, setState moves between states and resets the state it moves to. The path runs from a
 * version check and PC argument handling, through an optional login notice and login preparation,
 * to an HTTP login that rotates servers, a socket connect with per-host timeouts, and a token
 * login that hands off to the Transfer system status. The public On... callbacks set static flags
 * that the states' wait conditions read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zalretec;

public class GameCenterLoginWorker
{
    /*
     * Var 
     */
    public static bool isInit = false;
    /// <summary>
    /// Key into stateList for the state OnUpdate runs; setState writes it here together with a
    /// reset of that state.
    /// </summary>
    public static GameCenterLoginStatus workerState = GameCenterLoginStatus.Entrance;
    /// <summary>
    /// OnInit overwrites these two limits: loginMaxRetryCount becomes twice the login server count,
    /// and socketMaxRetryCount becomes two more than the game server count.
    /// </summary>
    private static int loginMaxRetryCount = 1;
    private static int socketMaxRetryCount = 2;
    /// <summary>
    /// Seconds each socket connect attempt may take before ConnectUser counts it as a failure,
    /// measured by adding up Time.deltaTime.
    /// </summary>
    private static float socketTimeoutLength = 5.5f;
    /// <summary>
    /// Number of blacklisted game hosts at which a failed token login stops retrying and goes to
    /// the login interface; OnInit sets it to the game server count, or 1 when there are none.
    /// </summary>
    private static int socketBlackServeraMaxCount = 1;
    /// <summary>
    /// Seconds GetUserInfo waits for the token login before it calls OnUserInfoFail.
    /// </summary>
    private static float userInfoTimeoutLength = 5.5f;
    /// <summary>
    /// Set when CheckVersion completes, so later passes through Entrance skip to LoginNotice or
    /// LoginPrepare.
    /// </summary>
    private static bool isCheckVersionPassed = false;
    /// <summary>
    /// Taken from bit 0 of the notice's newFlag; while true, LoginPrepare skips the stored
    /// auto-login.
    /// </summary>
    private static bool isLoginNoticeForbidAutoLogin = false;
    private static bool isLoginNoticeGot = false;
    /// <summary>
    /// Counts retryable HTTP login failures in the current LoginUser run and also serves as the
    /// index into loginServerList through getLoginServer.
    /// </summary>
    private static int loginServerFaileCount = 0;
    public static bool isLoginSuccessed = false;
    public static bool isSentLoginRequest = false;
    /// <summary>
    /// Primary login server followed by any backup addresses, filled only by OnInit.
    /// </summary>
    private static string[] loginServerList;
    private static bool isLoginFailMaxCount = false;
    private static bool isLoginNeedSmsLogin = false;
    private static bool isLoginFatalFail = false;
    private static int socketServerFailCount = 0;
    private static bool isSentSocketPostMessage = false;
    private static bool isSocketFailMaxCount = false;
    /// <summary>
    /// Reset at each new connect attempt, so every host gets the full socketTimeoutLength.
    /// </summary>
    private static float socketTimeoutCounter = 0;
    /// <summary>
    /// Extra game hosts that OnSocketFail switches to from the second failure on.
    /// </summary>
    private static string[] socketServerList;
    private static float userInfoTimeoutCounter = 0;
    private static bool isUserInfoFail = false;
    private static bool isUserInfoFatelError = false;
    private static bool isSentQueryAuth = false;
    private static bool isAuthAuthorized = false;
    private static bool isAuthFatalError = false;
    /// <summary>
    /// Raised by OnIdVerifyCheckOk and polled by IdVerify; a failed check leaves it false and only
    /// shows the verify UI.
    /// </summary>
    private static bool isIdVerifyPassed = false;

    /*
     * State List 
     */
    private static Dictionary<GameCenterLoginStatus, FlowState> stateList;
    /// <summary>
    /// Each key is the branch name joined to the state name, e.g. EvroTix plus CheckVersion; having
    /// the key at all marks that branch as running that state.
    /// </summary>
    private static Dictionary<string, bool> branchStateList;

    /// <summary>
    /// Runs the current state's FlowState; a workerState with no entry is skipped.
    /// </summary>
    public static void OnUpdate()
    {
        if (stateList.ContainsKey(workerState))
        {
            stateList[workerState].OnExecuteState();
        }
    }

    /// <summary>
    /// Call before OnUpdate and before any state-changing callback, because they all read
    /// stateList, which is built here.
    /// </summary>
    public static void OnInit()
    {
        // A repeat call keeps everything from the first run, including the server lists, the retry
        // limits and isCheckVersionPassed, and only restarts the flow at Entrance.
        if (isInit)
        {
            Debug.Log("[GAMECENTER] [LOGINWORKER] Pass Login Worker Init!");
            setState(GameCenterLoginStatus.Entrance);
            return;
        }
        Debug.Log("[GAMECENTER] [LOGINWORKER] Start Login Worker Init!");
        
        // Cleared before the states are built, so the first Entrance goes to CheckVersion.
        isCheckVersionPassed = false;
        isLoginNoticeForbidAutoLogin = false;
        //Set Login Server and Game Server
        List<string> tmpList = new List<string>();
        // The branch's primary login server is index 0, so the first LoginUser attempt uses it.
        tmpList.Add(GameCenter.NowBranchSetting.GetServerAddress());
        // Backup login servers are added only for a public server type with a non-empty backup
        // list.
        if (GameCenter.NowBranchSetting.nowLoginServerBackupAddress != null &&
            GameCenter.NowBranchSetting.nowLoginServerBackupAddress.Length > 0 &&
            GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer)
        {
            foreach (string s in GameCenter.NowBranchSetting.nowLoginServerBackupAddress)
            {
                tmpList.Add(s);
            }
        }
        loginServerList = tmpList.ToArray();
        // Each login server gets two tries in turn; e.g. a primary plus two backups gives 6
        // attempts, with indexes cycling 0,1,2,0,1,2 through getLoginServer.
        loginMaxRetryCount = loginServerList.Length * 2;
        if (GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer)
        {
            // Non-public server types get no extra game hosts, so socket retries stay on the
            // stored host.
            socketServerList = (GameCenter.NowBranchSetting.nowGameServerAddress != null) ? GameCenter.NowBranchSetting.nowGameServerAddress : new string[0];
        }
        else
        {
            socketServerList = new string[0];
        }
        // The stored host gets two tries, then each listed host gets one. With two listed hosts
        // the limit is 4: failure 1 retries the stored host, failures 2 and 3 switch to list[0]
        // and list[1], and failure 4 ends the attempt.
        socketMaxRetryCount = 2 + socketServerList.Length;
        // At least 1, so when no extra game hosts exist a single blacklisted host is enough to
        // stop retrying.
        socketBlackServeraMaxCount = (socketServerList.Length == 0) ? 1 : socketServerList.Length;

        // Login Notice Call Back
        GameCenterHttpWorker.onLoginNotice = r =>
        {
            bool showNotice = false;
            string nContent = string.Empty;
            Hashtable response = (Hashtable)MiniJSON.jsonDecode(r);
            // Only flag 1 carries a notice; any other flag goes on to LoginPrepare with no popup.
            int nFlag = System.Convert.ToInt32(response["flag"]);
            if (nFlag == 1)
            {
                nContent = (string)response["content"];
                int nShowCount = System.Convert.ToInt32(response["showCount"]);
                int nVersion = System.Convert.ToInt32(response["version"]);
                // newFlag is optional; without it the forbid flag stays false from the reset in
                // the LoginNotice state.
                if (response.ContainsKey("newFlag"))
                {
                    int newFlag = System.Convert.ToInt32(response["newFlag"]);
                    // Bit 0 of newFlag forbids auto-login; e.g. newFlag 5 sets bits 0 and 2, so
                    // auto-login is blocked.
                    bool[] forbidFlag = toBinarySystem(newFlag);
                    isLoginNoticeForbidAutoLogin = forbidFlag[0];
                }
                // The same version as the stored one is shown again unless showCount is 1; a newer
                // version is saved to prefs and shown; an older one shows nothing. E.g. with 3
                // stored, reply version 3 with showCount 1 stays hidden, and version 4 stores 4
                // and is shown.
                if (nVersion == GameCenter.NowLoginNoticeVersion)
                {
                    if (nShowCount != 1) showNotice = true;
                }
                else if (nVersion > GameCenter.NowLoginNoticeVersion)
                {
                    GameCenter.NowLoginNoticeVersion = nVersion;
                    GameCenter.SavePrefsSettings(PrefsSettingKey.LoginNoticeVersion, nVersion);
                    showNotice = true;
                }
            }
            if (showNotice)
            {
                GameCenter.ALERT.CreatUrgentNotice(
                    nContent,
                    null,
                    GameCenter.DD.GetText("T_LoginNotice"),
                    "确定",
                    "取消",
                    null
                    );
            }
            // The state is switched before isLoginNoticeGot is raised, so LoginPrepare is already
            // current when the flag goes up; OnLoginNoticeError takes the same two steps when the
            // call fails.
            setState(GameCenterLoginStatus.LoginPrepare);
            isLoginNoticeGot = true;
        };

        // Set BranchState
        addBranchWithState(BranchIdentifier.EvroTix, GameCenterLoginStatus.CheckVersion);
        addBranchWithState(BranchIdentifier.EvroTix, GameCenterLoginStatus.LoginNotice);
        addBranchWithState(BranchIdentifier.EvroTix, GameCenterLoginStatus.PcPrepare);
        // Sollaren gets a PcPrepare entry only when it is the running branch.
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            addBranchWithState(BranchIdentifier.Sollaren, GameCenterLoginStatus.PcPrepare);
        }

        //Init Flow State
        stateList = new Dictionary<GameCenterLoginStatus, FlowState>();
        // Entrance only routes: CheckVersion on the first pass, otherwise LoginPrepare for PK
        // logins and LoginNotice for everything else.
        stateList.Add(GameCenterLoginStatus.Entrance, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Entrance!");
                if (isCheckVersionPassed)
                {
                    if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin)
                    {
                        setState(GameCenterLoginStatus.LoginPrepare);
                    }
                    else
                    {
                        setState(GameCenterLoginStatus.LoginNotice);
                    }
                }
                else
                {
                    setState(GameCenterLoginStatus.CheckVersion);
                }
            },
            delegate()
            {
                return true;
            },
            null,
            null
            ));

        // Idle has no actions, so the worker stays here until an outside call such as StartLogin,
        // StartQueryAuth or OnSetLoginInterface moves it.
        stateList.Add(GameCenterLoginStatus.Idle, new FlowState(null, null, null, null));

        // CheckVersion sends unregistered branches to LoginNotice, handles a debug command-line
        // run, and sends EvroTix to PcPrepare; its last delegate records the pass for later
        // Entrance visits.
        stateList.Add(GameCenterLoginStatus.CheckVersion, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Check Version!");
                if (!isBranchWithState(GameCenter.NowBranchSetting.type, GameCenterLoginStatus.CheckVersion))
                {
                    setState(GameCenterLoginStatus.LoginNotice);
                    return;
                }

                // A debug command-line login feeds GameCenter.DEBUG.commandLineArgs through the
                // same trigger PcPrepare uses; on an exception it only logs and returns without
                // changing state.
                if (GameCenter.DEBUG.IsTestCommandLineLogin)
                {
                    try
                    {
                        GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.DEBUG.commandLineArgs);
                        setState(GameCenterLoginStatus.LoginNotice);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("[GAMECONTROL] Base64 Decode Fail! :: " + e.ToString());
                    }
                    return;
                }

                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                {
                    setState(GameCenterLoginStatus.PcPrepare);
                }
            },
            delegate()
            {
                return true;
            },
            null,
            delegate()
            {
                isCheckVersionPassed = true;
            }
            ));

        // PcPrepare needs more than one command-line argument; with too few, or with an exception
        // from the trigger, it parks in Idle and shows a warning whose button quits the
        // application.
        stateList.Add(GameCenterLoginStatus.PcPrepare, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ PC Prepare!");
                if (!isBranchWithState(GameCenter.NowBranchSetting.type, GameCenterLoginStatus.PcPrepare))
                {
                    setState(GameCenterLoginStatus.LoginNotice);
                    return;
                }

                if (GameCenter.CommandLineArgsList != null &&
                    GameCenter.CommandLineArgsList.Length > 1)
                {
                    try
                    {
                        GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.CommandLineArgsList);
                        setState(GameCenterLoginStatus.LoginNotice);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("[GAMECONTROL] Base64 Decode Fail! :: " + e.ToString());
                        // Idle is set before the warning, so OnUpdate stops repeating PcPrepare
                        // while the box is open.
                        setState(GameCenterLoginStatus.Idle);
                        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginDecodeFail"), () => { Application.Quit(); }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
                    }
                } 
                else
                {
                    setState(GameCenterLoginStatus.Idle);
                    GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCNoUserInfo"), () => { Application.Quit(); }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
                }
            },
            delegate()
            {
                return true;
            },
            null,
            null
            ));

        // PK logins bypass the notice. Otherwise the notice is requested only when the branch is
        // registered for LoginNotice and IsActiveLoginNotice is true, and the wait ends when the
        // HTTP callback or OnLoginNoticeError sets isLoginNoticeGot.
        stateList.Add(GameCenterLoginStatus.LoginNotice, new FlowState(
            delegate()
            {
                if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin)
                {
                    setState(GameCenterLoginStatus.LoginPrepare);
                    return;
                }
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Notice!");
                // Cleared on each entry, so a forbid flag from an earlier notice cannot block
                // auto-login this time.
                isLoginNoticeForbidAutoLogin = false;
                isLoginNoticeGot = false;
                if (!isBranchWithState(GameCenter.NowBranchSetting.type, GameCenterLoginStatus.LoginNotice) ||
                    !GameCenter.IsActiveLoginNotice)
                {
                    Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker Passed Login Notice!");
                    setState(GameCenterLoginStatus.LoginPrepare);
                    return;
                }
                GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixLoginNotice);
            },
            delegate()
            {
                return isLoginNoticeGot;
            },
            null,
            null
            ));

        // LoginPrepare picks the login route in order: PK logins, debug command line, EvroTix PC
        // login, Sollaren auto-guest, stored auto-login, and last the manual login interface. Its
        // wait condition returns false, so it leaves only through setState here or a call from
        // outside.
        stateList.Add(GameCenterLoginStatus.LoginPrepare, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Prepare!");
                if (!GameCenter.IsPassedLoginScene)
                {
                    GameCenter.UILOGIN.SetLoginTip(string.Empty);
                }
                if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin)
                {
                    // Sollaren PK logins restart the platform login with the stored plat type and
                    // do not change state here.
                    if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
                    {
                        GameCenter.StartSollaRenLogin(GameCenter.SystemConnectionStatus.storePlatType);
                    }
                    else
                    {
                        // Other branches go to SMS login when the connection status asks for it,
                        // and to the HTTP login otherwise.
                        if (GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin)
                        {
                            setState(GameCenterLoginStatus.SmsLoginInterface);
                        }
                        else
                        {
                            setState(GameCenterLoginStatus.LoginUser);
                        }
                    }
                    return;
                }
                if (GameCenter.DEBUG.IsTestCommandLineLogin)
                {
                    setState(GameCenterLoginStatus.LoginUser);
                    if (!GameCenter.IsPassedLoginScene)
                    {
                        GameCenter.UILOGIN.SetLoginTip(GameCenter.DD.GetText("S_Login_PC"));
                    }
                    return;
                }
                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                {
                    setState(GameCenterLoginStatus.LoginUser);
                    if (!GameCenter.IsPassedLoginScene)
                    {
                        GameCenter.UILOGIN.SetLoginTip(GameCenter.DD.GetText("S_Login_PC"));
                    }
                    return;
                }
                if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren) &&
                    GameCenter.NowFiliationInfo.isAutoGuestLogin)
                {
                    if (!GameCenter.IsPassedLoginScene)
                    {
                        GameCenter.UILOGIN.SetLoginTip(GameCenter.DD.GetText("S_Login_Auto"));
                    }
                    GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenVisitor);
                    return;
                }
                // UserAutoLogin is called only when auto-login is enabled and the notice does not
                // forbid it; if either check fails, or UserAutoLogin returns false, the manual
                // login interface follows.
                if (GameCenter.IsUserAutoLogin && 
                    !isLoginNoticeForbidAutoLogin && 
                    GameCenter.UserAutoLogin())
                {
                    if (!GameCenter.IsPassedLoginScene)
                    {
                        GameCenter.UILOGIN.SetLoginTip(GameCenter.DD.GetText("S_Login_Auto"));
                    }
                    return;
                }
                setState(GameCenterLoginStatus.LoginInterface);
            },
            delegate()
            {
                return false;
            },
            null,
            null
            ));

        // LoginInterface ends loading, clears the tip and shows the login UI unless the login
        // scene is already passed. It also clears the game server blacklist so the next attempt
        // starts fresh, then parks in Idle to wait for input.
        stateList.Add(GameCenterLoginStatus.LoginInterface, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Interface!");
                if (!GameCenter.IsPassedLoginScene)
                {
                    GameCenter.WINDOW.LoadingEnd();
                }
                if (!GameCenter.IsPassedLoginScene)
                {
                    GameCenter.UILOGIN.SetLoginTip(string.Empty);
                }
                if (!GameCenter.IsPassedLoginScene)
                {
                    GameCenter.UILOGIN.ShowLogin();
                }
                GameCenter.GameServerBlackList = new string[0];
                setState(GameCenterLoginStatus.Idle);
            },
            delegate()
            {
                return true; // Wait Button @ LoginUI_MOON
            },
            null,
            null
            ));

        stateList.Add(GameCenterLoginStatus.SmsLoginInterface, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ SMS Login Interface!");
                // Unlike in LoginInterface, loading is ended here even after the login scene has
                // been passed; the only delegate is this entry action, so the SMS UI callback or
                // an outside call must change state.
                GameCenter.WINDOW.LoadingEnd();
                if (!GameCenter.IsPassedLoginScene)
                {
                    GameCenter.UILOGIN.ShowSMSLogin(delegate()
                    {
                        setState(GameCenterLoginStatus.LoginInterface);
                    });
                }
            },
            null,
            null,
            null
            ));

        // LoginUser clears every login flag and the failure count on entry, sends one HTTP login
        // per attempt, and waits for success, an SMS demand, a fatal failure or exhausted retries.
        stateList.Add(GameCenterLoginStatus.LoginUser, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Http Server!");
                isLoginSuccessed = false;
                isLoginFailMaxCount = false;
                isSentLoginRequest = false;
                isLoginNeedSmsLogin = false;
                isLoginFatalFail = false;
                loginServerFaileCount = 0;
            },
            delegate()
            {
                return isLoginSuccessed || isLoginFailMaxCount || isLoginNeedSmsLogin || isLoginFatalFail;
            },
            delegate()
            {
                // OnLoginFail clears isSentLoginRequest after a retryable failure, so the next
                // update sends again with the higher loginServerFaileCount, and GetLoginServer
                // moves to the next server.
                if (!isSentLoginRequest)
                {
                    isSentLoginRequest = true;
                    Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker # Login Try # " + loginServerFaileCount + " @ " + GetLoginServer());
                    // A debug command-line run and the EvroTix branch use the PC login call; other
                    // branches use the standard login call.
                    if (GameCenter.DEBUG.IsTestCommandLineLogin)
                    {
                        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.LoginPC);
                        return;
                    }
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                    {
                        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.LoginPC);
                        return;
                    }
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.Login);
                }
            },
            delegate()
            {
                // Success is checked first, so a success that arrives together with a failure flag
                // still goes on to the socket connect.
                if (isLoginSuccessed)
                {
                    setState(GameCenterLoginStatus.ConnectUser);
                }
                else if (isLoginFailMaxCount)
                {
                    GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_DOWN));
                    setState(GameCenterLoginStatus.LoginInterface);
                }
                else if (isLoginFatalFail)
                {
                    setState(GameCenterLoginStatus.LoginInterface);
                }
                else if (isLoginNeedSmsLogin)
                {
                    // The SMS flag is cleared before leaving because ConnectUser and GetUserInfo
                    // also end their waits on it.
                    isLoginNeedSmsLogin = false;
                    setState(GameCenterLoginStatus.SmsLoginInterface);
                }
            }
            ));

        // ConnectUser resets the socket counters and waits until the POST layer reports a
        // connection, retries run out, or SMS login is needed.
        stateList.Add(GameCenterLoginStatus.ConnectUser, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Socket Server!");
                socketServerFailCount = 0;
                socketTimeoutCounter = 0;
                isSocketFailMaxCount = false;
                isSentSocketPostMessage = false;
            },
            delegate()
            {
                return GameCenter.POST.GetNetStatus() || isSocketFailMaxCount || isLoginNeedSmsLogin;
            },
            delegate()
            {
                // One connect per attempt: a blacklisted host fails at once without StartNet; any
                // other host gets StartNet and the timeout counter restarts.
                if (!isSentSocketPostMessage)
                {
                    Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker # Socket Connect Try # " + socketServerFailCount + " @ " + GameCenter.SystemConnectionStatus.storeServer.serverHost);
                    isSentSocketPostMessage = true;
                    socketTimeoutCounter = 0;
                    if (isSocketServerBlackServer())
                    {
                        Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker # Socket Pass Black Server @ " + GameCenter.SystemConnectionStatus.storeServer.serverHost);
                        OnSocketFail();
                    }
                    else
                    {
                        GameCenter.POST.StartNet(GameCenter.SystemConnectionStatus.storeServer);                        
                    }
                }
                // Counts up on every update while a connect is pending; reaching
                // socketTimeoutLength calls OnSocketFail, which clears isSentSocketPostMessage so
                // the next update tries again.
                socketTimeoutCounter += Time.deltaTime;
                if (socketTimeoutCounter >= socketTimeoutLength)
                {
                    OnSocketFail();
                }
            },
            delegate()
            {
                // An SMS demand comes first; a connected socket with no failure flag goes on to
                // the token login.
                if (isLoginNeedSmsLogin)
                {
                    isLoginNeedSmsLogin = false;
                    setState(GameCenterLoginStatus.SmsLoginInterface);
                }
                else if (isSocketFailMaxCount)
                {
                    GameCenter.UserOnErrorRespones(NetMessageType.TokenLogin, GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT));
                    setState(GameCenterLoginStatus.LoginInterface);
                }
                else
                {
                    setState(GameCenterLoginStatus.GetUserInfo);
                }
            }
            ));

        // GetUserInfo sends TokenLogin with the stored token and device type, then waits until the
        // user is both logged in and item-initialised, a failure flag is set, or SMS login is
        // needed.
        stateList.Add(GameCenterLoginStatus.GetUserInfo, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Socket Get User Info!");
                userInfoTimeoutCounter = 0;
                isUserInfoFail = false;
                isUserInfoFatelError = false;
                Debug.Log("[GAMECONTROL] Socket Connected! Try Token Login.");
                GameCenter.POST.MsgOut(NetMessageType.TokenLogin, GameCenter.SystemConnectionStatus.storeToken, GameCenter.SystemConnectionStatus.storeDeviceType);
            },
            delegate()
            {
                return ((GameCenter.userLogined && GameCenter.userItemInited) || isUserInfoFail || isUserInfoFatelError || isLoginNeedSmsLogin);
            },
            delegate()
            {
                // The timeout goes through OnUserInfoFail, the same path as a reported failure, so
                // it blacklists the current host when a token exists.
                userInfoTimeoutCounter += Time.deltaTime;
                if (userInfoTimeoutCounter >= userInfoTimeoutLength)
                {
                    Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker Token Login Timeout!");
                    OnUserInfoFail();
                }
            },
            delegate()
            {
                if (isLoginNeedSmsLogin)
                {
                    isLoginNeedSmsLogin = false;
                    setState(GameCenterLoginStatus.SmsLoginInterface);
                    return;
                }
                else if (isUserInfoFatelError)
                {
                    // Token timeouts are reported by error code with the extra flag; any other
                    // fatal error reports the stored error text.
                    if (GameCenter.SystemConnectionStatus.storeError == ErrorDefine.TOKEN_TIME_OUT)
                    {
                        GameCenter.UserOnErrorRespones(NetMessageType.LoginServer, ErrorDefine.TOKEN_TIME_OUT, true);
                    }
                    else
                    {
                        GameCenter.UserOnErrorRespones(NetMessageType.LoginServer, GameCenter.SystemConnectionStatus.storeErrorText);
                    }
                    setState(GameCenterLoginStatus.LoginInterface);
                }
                else if (isUserInfoFail)
                {
                    // A fresh HTTP login is retried while fewer hosts are blacklisted than
                    // socketBlackServeraMaxCount; e.g. with 3 game hosts, the third blacklisted
                    // host sends the user to the login interface.
                    if (GameCenter.GameServerBlackList.Length >= socketBlackServeraMaxCount)
                    {
                        setState(GameCenterLoginStatus.LoginInterface);
                    }
                    else
                    {
                        setState(GameCenterLoginStatus.LoginUser);
                    }
                }
                else
                {
                    // On success, auto-login info is saved when needed, the blacklist is cleared,
                    // the next scene is chosen and auth status is refreshed. Then the worker
                    // either goes to IdVerify or switches the system into Transfer and starts the
                    // prize pool and keep-alive timers.
                    if (!GameCenter.IsUserAutoLoginProgress &&
                        GameCenter.IsNeedToSaveAutoLoginInfo)
                    {
                        GameCenter.SaveUserAutoLoginInfo();
                    }
                    GameCenter.GameServerBlackList = new string[0];
                    // The PK and PK-return flags are cleared here so a later login does not repeat
                    // the PK route.
                    if (GameCenter.IsUserPKLogin)
                    {
                        GameCenter.NowSceneType = SystemSceneType.SignupPK;
                        GameCenter.IsUserPKLogin = false;
                    }
                    else if (GameCenter.IsUserPKReturnLogin)
                    {
                        GameCenter.IsUserPKReturnLogin = false;
                        GameCenter.NowSceneType = SystemSceneType.Lobby;
                    }
                    else if (GameCenter.SystemConnectionStatus.isOnOffline)
                    {
                        // Returning from an offline drop restores the saved scene, except a PvP
                        // game or a small game, which both go back to the lobby.
                        GameCenter.SystemConnectionStatus.isOnOffline = false;
                        if (GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.Game &&
                            GameCenter.SystemConnectionStatus.isOfflinePvpScene) {
                            GameCenter.NowSceneType = SystemSceneType.Lobby;
                        }
                        else if (GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.SmallGame)
                        {
                            GameCenter.NowSceneType = SystemSceneType.Lobby;
                        }
                        else
                        {
                            GameCenter.NowSceneType = GameCenter.SystemConnectionStatus.offlineState;
                            GameCenter.NowDetailSceneType = GameCenter.SystemConnectionStatus.offlineScene;
                        }
                        GameCenter.SystemConnectionStatus.triggerFinishOfflineConnect();
                    }
                    else
                    {
                        GameCenter.NowSceneType = SystemSceneType.Lobby;
                    }
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) &&
                        GameCenter.IsNowFork(ForkIdentifier.OriginalVersion))
                    {
                        GameCenter.GetLocalAuthStatus();
                    }
                    if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
                    {
                        GameCenter.GetLocalAuthStatus();
                        if (!GameCenter.IsUpdateSettingXML)
                        {
                            GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.GetOnlineSetting);
                            GameCenter.IsUpdateSettingXML = true;
                        }
                    }
                    // ID verification runs when the branch requires it and the user has no
                    // recorded pass; IdVerify then runs the same Transfer steps after recording
                    // the pass.
                    if (GameCenter.NowBranchSetting.systemSetting.needIdVerify &&
                        !GameCenter.GetUserSignRecorder(UserSignRecorderType.IsUserPassedIDVerify))
                    {
                        setState(GameCenterLoginStatus.IdVerify);
                        return;
                    }
                    GameCenter.SetState(SystemStatus.Transfer);
                    GameCenter.SetState(SystemTransferStatus.Init);
                    GameCenter.RUNDEBUG = new RuntimeDebugInfo();
                    GameCenter.TIMER.StartGetPrizePool();
                    GameCenter.TIMER.StartSocketKeepAlive();
                }
            }
            ));

        // QueryAuth polls the Sollaren authorisation with one HTTP call at a time and ends on
        // authorisation, a fatal auth error, or the user cancelling the Sollaren login.
        stateList.Add(GameCenterLoginStatus.QueryAuth, new FlowState(
            delegate()
            {
                isSentQueryAuth = false;
                isAuthAuthorized = false;
                isAuthFatalError = false;
            },
            delegate()
            {
                return (GameCenter.UserCancelSollaRenLogin ||
                        isAuthAuthorized ||
                        isAuthFatalError);
            },
            delegate()
            {
                // OnAuthAuthorizedFail with retry clears isSentQueryAuth after a delay, which
                // makes this send the query again.
                if (!isSentQueryAuth)
                {
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.SollaRenQueryAuth);
                    isSentQueryAuth = true;
                }
            },
            delegate()
            {
                // Authorisation leads into the HTTP login; a cancel or a fatal error goes back to
                // the login interface.
                if (isAuthAuthorized)
                {
                    setState(GameCenterLoginStatus.LoginUser);
                }
                else if (GameCenter.UserCancelSollaRenLogin ||
                         isAuthFatalError)
                {
                    setState(GameCenterLoginStatus.LoginInterface);
                }
            }
        ));

        // IdVerify sends the check once on entry and waits for OnIdVerifyCheckOk; a failed check
        // only reopens the verify UI, so the worker stays here.
        stateList.Add(GameCenterLoginStatus.IdVerify, new FlowState(
            delegate()
            {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Login Worker @ Check ID Verify Info!");
                GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixIDVerify);
                isIdVerifyPassed = false;
            },
            delegate()
            {
                return isIdVerifyPassed;
            },
            null,
            delegate()
            {
                GameCenter.SetUserSignRecorder(UserSignRecorderType.IsUserPassedIDVerify, true);
                GameCenter.SetState(SystemStatus.Transfer);
                GameCenter.SetState(SystemTransferStatus.Init);
                GameCenter.RUNDEBUG = new RuntimeDebugInfo();
                GameCenter.TIMER.StartGetPrizePool();
                GameCenter.TIMER.StartSocketKeepAlive();
            }
        ));

        // Init Report
        System.Text.StringBuilder report = new System.Text.StringBuilder();
        // Logs the server lists and the retry limits computed above.
        report.Append("Login Worker Init Report : ").Append("\n");
        report.Append("Get Login Server Count : ").Append(loginServerList.Length).Append("\n");
        foreach (string server in loginServerList)
        {
            report.Append("Login Server @ ").Append(server).Append("\n");
        }
        report.Append("Login Server Fail Max Count : ").Append(loginMaxRetryCount).Append("\n");
        report.Append("Get Game Server Count : ").Append(socketServerList.Length).Append("\n");
        foreach (string server in socketServerList)
        {
            report.Append("Game Server @ ").Append(server).Append("\n");
        }
        report.Append("Game Server Fail Max Count : ").Append(socketMaxRetryCount).Append("\n");
        Debug.Log(report.ToString());

        // Finish init
        isInit = true;
    }

    /// <summary>
    /// Used when the notice request fails, so the flow goes on to LoginPrepare with no notice.
    /// </summary>
    public static void OnLoginNoticeError()
    {
        isLoginNoticeGot = true;
        setState(GameCenterLoginStatus.LoginPrepare);
    }

    /// <summary>
    /// Restarts LoginUser; its entry action clears all login flags and the failure count.
    /// </summary>
    public static void StartLogin()
    {
        setState(GameCenterLoginStatus.LoginUser);
    }

    public static string GetLoginServer()
    {
        return getLoginServer(loginServerFaileCount);
    }

    /// <summary>
    /// Wraps the index once: with 3 servers, index 4 gives 4 - 3 = 1. In a logged attempt the index
    /// reaches at most loginMaxRetryCount - 1, which is twice the list length minus one.
    /// </summary>
    private static string getLoginServer(int index)
    {
        return loginServerList[index >= loginServerList.Length ? index - loginServerList.Length : index];
    }

    //登入成功
    public static void OnLoginSuccess()
    {
        // Only raises the flag; LoginUser's completion step then moves on to ConnectUser.
        isLoginSuccessed = true;
    }

    //觸發連線層 -> 登入前最後的選擇 (例如斷線連回)
    public static void OnSetLoginInterface()
    {
        // Jumps straight to the login interface from any state.
        setState(GameCenterLoginStatus.LoginInterface);
    }

    //登入連線失敗
    public static void OnLoginFail(bool isNeedSmsLogin = false, bool isFatalFail = false)
    {
        Debug.Log("[GAMECENTER] [LOGINWORKER] Login Fail isNeedSmsLogin : " + isNeedSmsLogin + "  isFatalFail : " + isFatalFail);
        // An SMS demand wins over a fatal failure, and only a failure that is neither counts
        // against loginMaxRetryCount.
        if (isNeedSmsLogin)
        {
            isLoginNeedSmsLogin = true;
        }
        else if (isFatalFail)
        {
            isLoginFatalFail = true;
        }
        else
        {
            loginServerFaileCount++;
            // At the limit the request flag stays set, so no further login is sent and LoginUser
            // ends on isLoginFailMaxCount.
            if (loginServerFaileCount >= loginMaxRetryCount)
            {
                isLoginFailMaxCount = true;
            }
            else
            {
                isSentLoginRequest = false;
            }            
        }        
    }

    /// <summary>
    /// A PC login failure ends the flow: the worker parks in Idle and the warning's button quits
    /// the application.
    /// </summary>
    public static void OnLoginFailPC(string desc)
    {
        setState(GameCenterLoginStatus.Idle);
        GameCenter.ALERT.CreatWarningBox(
            GameCenter.DD.GetText("S_PCLoginFail") + " " + desc,
            delegate() {
                Debug.Log("[GAMECENTER] [LOGINWORKER] Warning Before Application Quit!");
                Application.Quit();
            },
            GameCenter.DD.GetText("T_NormalAlert"),
            "确定"
            );
    }

    //登入socket失敗
    public static void OnSocketFail(bool isNeedSmsLogin = false)
    {
        // An SMS demand does not add to the failure count.
        if (isNeedSmsLogin)
        {
            isLoginNeedSmsLogin = true;
        }
        else
        {
            socketServerFailCount++;
            if (socketServerFailCount >= socketMaxRetryCount)
            {
                isSocketFailMaxCount = true;
            }
            else
            {
                isSentSocketPostMessage = false;
                // Failure 1 keeps the current host for a second try, and failure k from 2 on uses
                // socketServerList[k - 2]. The write changes storeServer.serverHost, so later
                // logs, blacklist checks and StartNet all see the new host.
                GameCenter.SystemConnectionStatus.storeServer.serverHost = (socketServerFailCount > 1) ? socketServerList[socketServerFailCount - 2] : GameCenter.SystemConnectionStatus.storeServer.serverHost;
            }            
        }        
    }

    public static void OnIdVerifyCheckOk()
    {
        isIdVerifyPassed = true;
    }

    /// <summary>
    /// Shows the verify UI without changing state, so IdVerify keeps waiting on isIdVerifyPassed.
    /// </summary>
    public static void OnIdVerifyCheckFail()
    {
        GameCenter.UILOGIN.showIdVerify();
    }

    public static void StartQueryAuth()
    {
        setState(GameCenterLoginStatus.QueryAuth);
    }

    public static void OnAuthAuthorized()
    {
        isAuthAuthorized = true;
    }

    /// <summary>
    /// With retry, isSentQueryAuth is cleared after a delay of 1 through TIMER.StartCoroutineJob,
    /// so QueryAuth sends again; with neither retry nor a fatal error, nothing changes and
    /// QueryAuth keeps waiting.
    /// </summary>
    public static void OnAuthAuthorizedFail(bool isNeedRetry = true, bool isFatalError = false)
    {
        if (isNeedRetry)
        {
            GameCenter.TIMER.StartCoroutineJob(1, delegate() { isSentQueryAuth = false; });
            return;
        }
        if (isFatalError)
        {
            isAuthFatalError = true;
        }
    }

    /// <summary>
    /// A host counts as blacklisted when GetArrayIndex returns a non-negative index for it.
    /// </summary>
    private static bool isSocketServerBlackServer()
    {
        return Base.GetArrayIndex(GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) >= 0;
    }

    //Token Login失敗
    public static void OnUserInfoFail()
    {
        // Without a token the failure is fatal and no host is blacklisted; with one, the current
        // host is blacklisted and GetUserInfo may retry through LoginUser.
        if (!GameCenter.SystemConnectionStatus.isHaveToken)
        {
            isUserInfoFatelError = true;
            return;
        }
        addToBlackServer();
        isUserInfoFail = true;        
    }

    private static void addToBlackServer()
    {
        // Adds the current host only when it is not already present, so each host counts once
        // toward socketBlackServeraMaxCount.
        if (Base.GetArrayIndex(GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) < 0)
        {
            GameCenter.GameServerBlackList = Base.AddItemToArray(GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost);
        }
    }

    /// <summary>
    /// Every state change resets the target FlowState, even when re-entering the current state; the
    /// indexer throws for a state OnInit did not add.
    /// </summary>
    private static void setState(GameCenterLoginStatus state)
    {
        workerState = state;
        stateList[state].Reset();
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated branch and state pair, so each pair can be registered
    /// only once.
    /// </summary>
    private static void addBranchWithState(BranchIdentifier id, GameCenterLoginStatus state)
    {
        if (branchStateList == null) branchStateList = new Dictionary<string,bool>();
        branchStateList.Add(id.ToString() + state.ToString(), true);
    }

    /// <summary>
    /// Returns false before any branch is registered.
    /// </summary>
    private static bool isBranchWithState(BranchIdentifier id, GameCenterLoginStatus state)
    {
        if (branchStateList == null) return false;
        return branchStateList.ContainsKey(id.ToString() + state.ToString());
    }

    /// <summary>
    /// Unpacks the low 8 bits of newFlag, least significant first, and ignores higher bits; e.g. 6
    /// gives false, true, true, then five false.
    /// </summary>
    private static bool[] toBinarySystem(int newFlag)
    {
        bool[] result = new bool[8];
        for (int i = 0; i < 8; i++)
        {
            int n = newFlag & (1 << i);
            result[i] = (n != 0) ? true : false;
        }
        return result;
    }
}
