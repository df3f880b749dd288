/*
 * Drives the login sequence through per-state enter, update and exit handlers, each named for a
 * SystemLoginStatus value and moving on through GC.setState. Idle prepares the login screen, which
 * may first go through an SMS screen, a pre-login notice request or a command-line login.
 * GetGameServer runs an HTTP request raced against a 5.5-second timeout coroutine and decodes the
 * reply according to HTTPRequestType. ConnectToServer opens the socket and skips hosts on
 * GameCenter.GameServerBlackList; LoginUser then sends the token login and, once the user and
 * items are ready, leaves for the Transfer state. GC.loginRetryCount is shared by the HTTP and
 * socket retry rules, and hosts that time out are added to the blacklist, which is emptied after a
 * successful login or when socket retries run out.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 遊戲控制 On 執行流程
/// </summary>
public class GameControlOnLogin : MonoBehaviour {
    
    /// <summary>
    /// Every handler reads or writes through this reference, so it must be assigned before any
    /// state handler runs.
    /// </summary>
    public GameControl GC;
    /// <summary>
    /// Set by ShowLoginAlt; once true, later entries into Idle go straight to onShowLoginUI and
    /// skip the command-line and branch checks.
    /// </summary>
    private bool readyForShowLogin = false;
    /// <summary>
    /// Becomes true once a notice reply has been received, or after a notice timeout or a failed
    /// return login, so onShowLoginUI does not request the notice again.
    /// </summary>
    public bool gotLoginNotice = false;
    /// <summary>
    /// True when login may continue without the notice screen: set when the reply flag is not 1,
    /// when reading the notice reply throws, on notice timeout and after a failed return login;
    /// cleared when the notice must be shown.
    /// </summary>
    public bool gotLoginNoticeAndPassNotice = false;
    /// <summary>
    /// Kept so onLoginServerTimeOut can stop the request if no reply arrives in time.
    /// </summary>
    private IEnumerator httpCoroutine;
    /// <summary>
    /// Kept so the response handler can stop the timeout once a reply has been processed, so a late
    /// timeout cannot trigger a retry.
    /// </summary>
    private IEnumerator timeoutCoroutine;
    /// <summary>
    /// Accumulates Time.deltaTime during ConnectToServer and LoginUser; each of those enter
    /// handlers resets it to 0.
    /// </summary>
    private float connectionTime = 0f;
    /// <summary>
    /// Seconds allowed for the socket to connect, and then for the token login to complete, before
    /// the host is blacklisted.
    /// </summary>
    private float connectionTimeOut = 5.5f;
    /// <summary>
    /// Taken from bit 0 of the notice reply's newFlag; when true, ShowLoginAlt turns auto login off
    /// and shows the login form instead.
    /// </summary>
    public bool forbidAutoLogin = false;
    /// <summary>
    /// Eight entries filled by ToBinarySystem, one per low bit of newFlag.
    /// </summary>
    private bool[] newFlaglist;
    /// <summary>
    /// Public copy refreshed every frame from GameCenter.GameServerBlackList; the handlers below
    /// read and write the GameCenter list, not this field.
    /// </summary>
    public string[] gameServerBlackList;
    /// <summary>
    /// Set on ConnectToServer enter when the chosen host is blacklisted and no connection was
    /// started; the next update consumes it and counts a socket retry.
    /// </summary>
    private bool isBlackServer = false;
    /// <summary>
    /// Prevents the SMS login screen from opening again while it is already shown; its close
    /// callback clears it.
    /// </summary>
    public bool isShowingSMSLogin = false;
    /// <summary>
    /// Runs every frame, so the copy above lags the shared list by at most one frame.
    /// </summary>
    void Update () {
        gameServerBlackList = GameCenter.GameServerBlackList;
    }

    /// <summary>
    /// Performs the same reset as onStateLoginIdleEnter but none of its branching; progress is then
    /// left to GameCenterLoginWorker, driven by onStateLoginIdleUpdateNew.
    /// </summary>
    public void onStateLoginIdleEnterNew() {
        GameCenter.RUNDEBUG = null;
        GameCenterLoginWorker.OnInit();

        // IsInvoking and CancelInvoke only affect pending Invoke calls made by name on this
        // component, so this stops a scheduled checkPostOfficeAlive from firing while back at
        // login.
        if (IsInvoking("checkPostOfficeAlive")) {
            Debug.Log("[GAMECONTROL] Cancel Check PostOffice Alive");
            CancelInvoke("checkPostOfficeAlive");
        }

        // Clears any leftover tip, such as the auto-login message ShowLoginAlt sets.
        GameCenter.UILOGIN.SetLoginTip(null);

        // Stops the session timers; the prize-pool and keep-alive timers are started again in
        // onStateLoginLoginUserExit after the next successful login.
        GameCenter.TIMER.StopCheckOrderList();
        GameCenter.TIMER.StopCheckUserItem();
        GameCenter.TIMER.StopGetPrizePool();
        GameCenter.TIMER.StopSocketKeepAlive();
        GameCenter.TIMER.StopCheckRobotNeed();
    }

    public void onStateLoginIdleUpdateNew() {
        GameCenterLoginWorker.OnUpdate();
    }

    /// <summary>
    /// Entry point of Idle: resets session state, then decides whether to show an SMS screen, log
    /// in from command-line arguments, or show the login UI.
    /// </summary>
    public void onStateLoginIdleEnter() {
        GameCenter.RUNDEBUG = null;
        GameCenterLoginWorker.OnInit();

        if(IsInvoking("checkPostOfficeAlive")) {
            Debug.Log("Cancel checkPostOfficeAlive");
            CancelInvoke("checkPostOfficeAlive");
        }

        GameCenter.UILOGIN.SetLoginTip(null);

        GameCenter.TIMER.StopCheckOrderList();
        GameCenter.TIMER.StopCheckUserItem();
        GameCenter.TIMER.StopGetPrizePool();
        GameCenter.TIMER.StopSocketKeepAlive();
        GameCenter.TIMER.StopCheckRobotNeed();

        // Both PK flows skip the normal login screen here; the SMS screen is the only thing they
        // may show.
        if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin) {

            // IsUserPKLoginShowSmsUI keeps the SMS screen from opening twice when Idle is entered
            // again; the callback clears it and re-enters Idle so these checks run again.
            if (GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin && !GameCenter.IsUserPKLoginShowSmsUI) {
                GameCenter.IsUserPKLoginShowSmsUI = true;

                GameCenter.UILOGIN.ShowSMSLogin(() => {
                    GameCenter.IsUserPKLoginShowSmsUI = false;
                    GC.setState(SystemLoginStatus.Idle);
                });
            }

            // The PK flows mark promo events as already shown, while the normal path below clears
            // the mark.
            GameCenter.IsShowedPromoEventsAfterStart = true;


        } else {
            GameCenter.IsShowedPromoEventsAfterStart = false;

            // This check comes before readyForShowLogin, so a pending SMS login takes priority
            // over showing the login form.
            if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) &&
                GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin &&
                !(isShowingSMSLogin)) {

                // Ends the loading display so the SMS screen is visible.
                GameCenter.WINDOW.LoadingEnd();

                isShowingSMSLogin = true;

                // The callback clears the guard and the need-SMS flag and returns to Idle.
                GameCenter.UILOGIN.ShowSMSLogin(() => {
                    isShowingSMSLogin = false;
                    GC.setState(SystemLoginStatus.Idle);
                    GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin = false;
                });

            } else if(readyForShowLogin) {


                onShowLoginUI();
            } else {
                                        
                // Debug path that feeds the debug command-line arguments through the same PC login
                // calls as the EvroTix path below.
                if (GameCenter.DEBUG.IsTestCommandLineLogin) {
                    try {
                        // Any exception from these two calls is logged as a Base64 decode failure,
                        // moves to PCLoginFail and shows an alert whose confirm button quits the
                        // application.
                        GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.DEBUG.commandLineArgs);
                        GameCenter.SystemConnectionStatus.triggerEvroTixLoginPC();
                    } catch (Exception ex) {
                        Debug.Log("[GAMECONTROL] Base64 Decode Fail! :: " + ex.ToString());

                        GC.setState(SystemLoginStatus.PCLoginFail);
                        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginDecodeFail"), () => {
                            Application.Quit();
                        }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
                    }

                } else if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
                                        
                    // More than one argument is required; with null, zero or one argument the
                    // state becomes PCLoginFail and an alert with a quit button is shown.
                    if (GameCenter.CommandLineArgsList != null && GameCenter.CommandLineArgsList.Length > 1) {
                        try {
                            GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs(GameCenter.CommandLineArgsList);
                            GameCenter.SystemConnectionStatus.triggerEvroTixLoginPC();
                        } catch (Exception ex) {
                            Debug.Log("[GAMECONTROL] Base64 Decode Fail! :: " + ex.ToString());
                            GC.setState(SystemLoginStatus.PCLoginFail);
                            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginDecodeFail"), () => {
                                Application.Quit();
                            }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
                        }
                    } else {
                        GC.setState(SystemLoginStatus.PCLoginFail);
                        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCNoUserInfo"), () => {
                            Application.Quit();
                        }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
                    }
                } else {
                    // Other branches show the login UI without any command-line step.
                    onShowLoginUI();
                }

                // Logs the Mid and Sid server settings of the current branch for every non-PK Idle
                // entry that did not take the SMS or ready path.
                Debug.Log("[GAMECONTROL] Self MID : " + GameCenter.NowBranchSetting.GetServerSetting("Mid") + " SID : " + GameCenter.NowBranchSetting.GetServerSetting("Sid"));

            }
        }
    }

    /// <summary>
    /// Only the EvroTix branch with IsActiveLoginNotice on uses the notice; everything else goes
    /// straight to ShowLoginAlt. Before the notice is fetched it triggers the request, whose reply
    /// is handled in onStateLoginGetGameServerUpdate. If the notice was fetched but must be shown,
    /// nothing happens here because SystemNoticeBeforeLogin already received ShowLoginAlt as its
    /// callback.
    /// </summary>
    private void onShowLoginUI() {
        bool showLLoginNotice = false;
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
            showLLoginNotice = true;
        }

        if (!GameCenter.IsActiveLoginNotice) {
            showLLoginNotice = false;
        }

        if (showLLoginNotice) {
            if (!gotLoginNotice) {
                GameCenter.SystemConnectionStatus.triggerEvroTixLoginNotice();
            } else if (gotLoginNoticeAndPassNotice) {
                ShowLoginAlt();
            }
        } else {
            ShowLoginAlt();
        }
    }

    /// <summary>
    /// Sets readyForShowLogin before any early return so later Idle entries skip the startup checks
    /// even when no form is shown. With an SMS login pending on EvroTix it shows nothing and leaves
    /// the SMS screen to Idle. Auto login runs unless forbidAutoLogin is set, in which case auto
    /// login is switched off and the form appears.
    /// </summary>
    private void ShowLoginAlt() {
        readyForShowLogin = true;
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
            if (GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin) {
                return;
            }
            if (GameCenter.IsUserAutoLogin) {
                if (forbidAutoLogin) {
                    GameCenter.IsUserAutoLogin = false;
                    ShowLoginUI();
                } else {
                    GameCenter.UILOGIN.SetLoginTip("自动登录中，请稍候...");
                    GameCenter.UserAutoLogin();
                }
            } else {
                ShowLoginUI();
            }
        } else {
            ShowLoginUI();
        }
    }

    /// <summary>
    /// Single place where the login form is opened.
    /// </summary>
    private void ShowLoginUI() {
        GameCenter.UILOGIN.ShowLogin();
    }

    /// <summary>
    /// Starting a request resets GC.loginRetryCount to 1, so every new login attempt gets the full
    /// retry budget.
    /// </summary>
    public void onStateLoginIdleUpdate() {
        // 處理來自 Common.SystemConnectionStatus.storeRequestType 的 request
        if (GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest) {
            GC.setState(SystemLoginStatus.GetGameServer);
            GC.loginRetryCount = 1;
        }
    }

    /// <summary>
    /// Unlike Idle, this does not reset GC.loginRetryCount, so the retry count carries over after a
    /// PC login failure.
    /// </summary>
    public void onStateLoginPcLoginFailUpdate() {

        if (GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest) {
            GC.setState(SystemLoginStatus.GetGameServer);
        }
    }

    public void onStateLoginLowVersionEnter() {
        Debug.Log("Low Version");
    }

    /// <summary>
    /// Clears the SMS flag first so LoginUser does not fall back to Idle because of an old SMS
    /// request. Both coroutines start together, and whichever finishes first stops the other.
    /// </summary>
    public void onStateLoginGetGameServerEnter() {
        GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin = false;

        httpCoroutine = GC.GCHTTP.EvroTixHTTPRequest();
        timeoutCoroutine = onLoginServerTimeOut();
        StartCoroutine(httpCoroutine);
        StartCoroutine(timeoutCoroutine);
    }

    /// <summary>
    /// Polls each frame until GC.loginServerHasResponsed is true, then decodes
    /// GC.loginServerResponse by HTTPRequestType; a null response counts as a failed attempt. Every
    /// path clears the flag, resets GetGameServer and stops the timeout, so one reply is handled
    /// only once.
    /// </summary>
    public void onStateLoginGetGameServerUpdate() {
        
        if (GC.loginServerHasResponsed) {
            if (GC.loginServerResponse != null) {
                try {
                    if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.Login 
                        || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {
                        // Status 0 continues to the socket connection; any other value goes to the
                        // failure mapping.
                        LoginServerStatus loginServerStatus = JsonUtility.FromJson<LoginServerStatus>(GC.loginServerResponse);

                        if (loginServerStatus.status == 0) {
                            //Server Ready
                            onLoginSeverLoginSuccess(loginServerStatus);

                        } else {
                            //Server Fail
                            onLoginServerLoginFail(loginServerStatus);

                        }
                    } else if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetAuth) {

                        // A reply whose values have the wrong type throws on the cast and lands in
                        // the catch below as a failed attempt.
                        Hashtable AuthReponseLug = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
                        string url = (string)AuthReponseLug["url"];
                        string token = (string)AuthReponseLug["token"];
                        int status = Convert.ToInt32(AuthReponseLug["status"]);

                        // On success the url opens externally and a query with the returned token
                        // starts, with its reply also read in this method.
                        if (status == 0) {
                            GC.setState(SystemLoginStatus.GetGameServer);
                            Application.OpenURL(url);
                            GameCenter.SystemConnectionStatus.triggerSollaRenQueryAuth(token);
                        } else {
                            GC.setState(SystemLoginStatus.Idle);
                            GameCenter.UserOnErrorRespones(NetMessageType.Login, ErrorDefine.LOGIN_AUTH_FAIL, true);
                        }

                    } else if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenQueryAuth) {

                        // Checked before decoding so a cancelled login ignores the reply; it does
                        // the same cleanup as the end of this method and returns to Idle.
                        if (GameCenter.UserCancelSollaRenLogin) {
                            GameCenter.UserCancelSollaRenLogin = false;
                            GC.setState(SystemLoginStatus.Idle);
                            GC.loginServerHasResponsed = false;
                            GC.resetState(SystemLoginStatus.GetGameServer);
                            StopCoroutine(timeoutCoroutine);
                            return;
                        }

                        Hashtable QueryReponseLug = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
                        int status = Convert.ToInt32(QueryReponseLug["status"]);

                        // Status 0 logs in with the returned account, -3 polls again after a
                        // second, and anything else reports an auth error and returns to Idle.
                        if (status == 0) {

                            Hashtable accountstruct = (Hashtable)QueryReponseLug["obj"];

                            string AccessToken = (string)accountstruct["accessToken"];
                            int expiresIn = Convert.ToInt32(accountstruct["expiresIn"]);
                            string wechatNickName = (string)accountstruct["nickName"];
                            string uniqueId = (string)accountstruct["platUniqueId"];
                            // Expiry is local time plus expiresIn seconds; for example expiresIn
                            // 7200 at 10:00 gives 12:00, stored with DateTime.ToString in the
                            // current culture format.
                            DateTime DateNow = DateTime.Now.AddSeconds(expiresIn);

                            LocalAuthInfo authInfo = new LocalAuthInfo((int)GameCenter.SystemConnectionStatus.storePlatType, uniqueId, AccessToken, DateNow.ToString(), wechatNickName);
                            GameCenter.GotSollaRenAuthLogin(authInfo);


                            GC.setState(SystemLoginStatus.GetGameServer);
                            GameCenter.SystemConnectionStatus.triggerSollaRenAuthLogin(authInfo);

                        } else if (status == -3) {
                            GC.setState(SystemLoginStatus.GetAuth);
                            StartCoroutine("onRetryQueryAuth");
                        } else {
                            ErrorDefine errordefine = ErrorDefine.SYSTEM;

                            // -5 maps to LOGIN_AUTH_FAIL and every other status reaching here maps
                            // to LOGIN_AUTH_TIMEOUT, so the SYSTEM value set above is always
                            // replaced.
                            switch (status) {
                            case -5:
                                errordefine = ErrorDefine.LOGIN_AUTH_FAIL;
                                break;
                            default:
                                errordefine = ErrorDefine.LOGIN_AUTH_TIMEOUT;
                                break;
                            }

                            GC.setState(SystemLoginStatus.Idle);
                            GameCenter.UserOnErrorRespones(NetMessageType.Login, errordefine, true);
                        }

                    } else if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixLoginNotice) {

                        // Set before the content is read, so a reply that throws below still
                        // counts as received; the catch then lets login continue.
                        gotLoginNotice = true;
                        Hashtable loginNoticeResponeLug = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
                        int flag = Convert.ToInt32(loginNoticeResponeLug["flag"]);
                        if (flag == 1) {
                            // 顯示公告頁面
                            gotLoginNoticeAndPassNotice = false;
                            string noticeText = (string)loginNoticeResponeLug["content"];
                            int showCount = Convert.ToInt32(loginNoticeResponeLug["showCount"]);
                            int version = Convert.ToInt32(loginNoticeResponeLug["version"]);
                            // newFlag is optional. Bit 0 decides forbidAutoLogin: for example,
                            // newFlag 5 (binary 101) gives true and newFlag 4 (binary 100) gives
                            // false.
                            if (loginNoticeResponeLug.ContainsKey("newFlag")) {
                                int newFlagNum = Convert.ToInt32(loginNoticeResponeLug["newFlag"]);
                                ToBinarySystem(newFlagNum);
                                forbidAutoLogin = newFlaglist[0];
                                //newFlagList[0]: 新帳號不能自動登入
                                Debug.Log ("forbidAutoLogin:" + forbidAutoLogin);
                            } else {
                                forbidAutoLogin = false;
                            }
                            // The notice receives ShowLoginAlt as its callback, so closing the
                            // notice continues to the login form or auto login.
                            GameCenter.SystemNoticeBeforeLogin(version, showCount, noticeText, ShowLoginAlt);
                        } else {
                            // 不顯示公告頁面
                            // 繼續登入流程
                            gotLoginNoticeAndPassNotice = true;
                        }
                        // Notice replies return to Idle instead of continuing to a game server.
                        GC.setState(SystemLoginStatus.Idle);
                        GC.loginServerHasResponsed = false;
                        GC.resetState(SystemLoginStatus.GetGameServer);
                        StopCoroutine(timeoutCoroutine);

                    } else {

                        // Any other request type is read as an error reply, reported to the user,
                        // and left in PCLoginFail.
                        var loginServerResponse = JsonUtility.FromJson<HttpServerResponse>(GC.loginServerResponse);
                        var httpResponse = new HttpResponse(loginServerResponse);

                        Debug.Log(httpResponse.type + " : " + httpResponse.responseText);

                        GameCenter.UserOnErrorRespones(httpResponse.type, httpResponse.responseText);
                        GC.setState(SystemLoginStatus.PCLoginFail);

                    }

                } catch (Exception ex) {
                    // Catches parse and cast errors from every branch above. A failed notice reply
                    // lets login go on without the notice, and any other failure counts against
                    // the retry limit.
                    Debug.Log("[GAMECONTROL] Server Response Server Down!  " + ex.ToString());

                    if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixLoginNotice) {
                        GC.setState(SystemLoginStatus.Idle);
                        gotLoginNoticeAndPassNotice = true;
                        GC.loginServerHasResponsed = false;
                        GC.resetState(SystemLoginStatus.GetGameServer);
                        StopCoroutine(timeoutCoroutine);
                    } else {
                        onLoginServerResponsFail();
                    }
                }
            } else {

                Debug.Log("[GAMECONTROL] Server Response Nothing!");
                // Net no work
                onLoginServerResponsFail();
            }

            // Shared cleanup after any handled reply; branches that already did it simply repeat
            // the same steps.
            GC.loginServerHasResponsed = false;
            GC.resetState(SystemLoginStatus.GetGameServer);
            StopCoroutine(timeoutCoroutine);
        }
    }

    /// <summary>
    /// Started by name from the -3 branch; the one-second wait spaces out repeated auth queries.
    /// </summary>
    IEnumerator onRetryQueryAuth() {
        yield return new WaitForSeconds(1f);
        GameCenter.SystemConnectionStatus.triggerSollaRenQueryAuth(GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
        GC.setState(SystemLoginStatus.GetGameServer);
    }

    /// <summary>
    /// Waits 5.5 seconds of scaled time, then stops the HTTP coroutine. A notice timeout lets login
    /// continue without a notice. Other requests retry until GC.loginRetryCount reaches
    /// LoginMaxRetryCount: with a maximum of 3 and a start of 1, the timeouts at counts 1 and 2
    /// retry and the one at 3 gives up.
    /// </summary>
    IEnumerator onLoginServerTimeOut() {
        float waitingTime = 5.5f;
        yield return new WaitForSeconds(waitingTime);
        Debug.Log ("[GAMECONTROL] Login Server Timeout On Count : " + GC.loginRetryCount);
        StopCoroutine(httpCoroutine);
        if(GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixLoginNotice) {
            GC.setState(SystemLoginStatus.Idle);
            GC.loginServerHasResponsed = false;
            GC.resetState(SystemLoginStatus.GetGameServer);
            gotLoginNotice = true;
            gotLoginNoticeAndPassNotice = true;
        } else {
            if(GC.loginRetryCount >= GameCenter.GS.LoginMaxRetryCount) {
                // Gives up: marks the request done, reports LOGIN_SERVER_ERROR and disables auto
                // login.
                GameCenter.SystemConnectionStatus.triggerHttpRequestDone();
                GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_ERROR));
                GameCenter.IsUserAutoLogin = false;
                GC.setState(SystemLoginStatus.Idle);
                GC.resetState(SystemLoginStatus.GetGameServer);
                // A LoginPC request ends in PCLoginFail; anything else stays in Idle.
                if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {
                    GC.setState(SystemLoginStatus.PCLoginFail);
                } else {
                    GC.setState(SystemLoginStatus.Idle);
                }
            } else {
                // Retry path: clears the response flag, increments the count and requests another
                // HTTP attempt through GetGameServer.
                GC.loginServerHasResponsed = false;
                GC.resetState(SystemLoginStatus.GetGameServer);
                GC.loginRetryCount++;
                GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest = true;
                GC.setState(SystemLoginStatus.GetGameServer);
            }
        }

    }



    /// <summary>
    /// Unpacks the low eight bits of newFlag into newFlaglist, with index i true when bit i is set;
    /// higher bits are ignored. Because &lt;&lt; binds tighter than &amp;, each step tests newFlag
    /// &amp; (1 &lt;&lt; i); for example 6 gives false, true, true, then five false entries.
    /// </summary>
    void ToBinarySystem(int newFlag){
        newFlaglist = new bool[8] {false, false, false, false, false, false, false, false};
        for(int i = 0; i < 8; i++){
            int result = newFlag & 1<<i;
            newFlaglist[i] = result == 0 ? false : true;
        }
    }

    /// <summary>
    /// Uses the same limit as the timeout: once GC.loginRetryCount reaches LoginMaxRetryCount it
    /// reports LOGIN_SERVER_DOWN and stops; otherwise it increments the count and requests
    /// GetGameServer again.
    /// </summary>
    private void onLoginServerResponsFail() {
        Debug.Log("[GAMECONTROL] Login Server Fail On Count : " + GC.loginRetryCount);
        if (GC.loginRetryCount >= GameCenter.GS.LoginMaxRetryCount) {
            GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_DOWN));
            GameCenter.IsUserAutoLogin = false;
            if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC) {
                GC.setState(SystemLoginStatus.PCLoginFail);
            } else {
                GC.setState(SystemLoginStatus.Idle);
            }
        } else {
            GC.loginRetryCount++;
            GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest = true;
            GC.setState(SystemLoginStatus.GetGameServer);
        }
    }

    /// <summary>
    /// Resetting the count to 1 gives socket attempts their own count, which
    /// onStateLoginConnentToServerEnter uses to pick fallback addresses.
    /// </summary>
    private void onLoginSeverLoginSuccess(LoginServerStatus status) {
        Debug.Log("[GAMECONTROL] Client IP : " + status.loginip);

        GameCenter.SystemConnectionStatus.triggerConfirmLogin(status);
        GC.setState(SystemLoginStatus.ConnectToServer);
        GC.loginRetryCount = 1;
    }

    /// <summary>
    /// Terminal failure for PC login: the alert's only action quits the application.
    /// </summary>
    private void onEvroTixPCLoginFail(String desc) {
        GC.setState(SystemLoginStatus.PCLoginFail);
        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PCLoginFail") + " " + desc, () => {
            Application.Quit();
        }, GameCenter.DD.GetText("T_NormalAlert"), "确定");
    }

    /// <summary>
    /// Maps a nonzero login status to a user-facing error and returns to Idle. Debug command-line
    /// and EvroTix logins instead end with the quit alert, and Sollaren status -101 requests new
    /// authorization.
    /// </summary>
    private void onLoginServerLoginFail(LoginServerStatus status) {
        
        // A failed return login marks the notice as handled so the next Idle entry does not fetch
        // it again.
        if (GameCenter.IsUserPKReturnLogin) {
            GameCenter.IsUserPKReturnLogin = false;
            gotLoginNotice = true;
            gotLoginNoticeAndPassNotice = true;
        }

        if (GameCenter.DEBUG.IsTestCommandLineLogin ||
            GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
            onEvroTixPCLoginFail(status.desc);
            return;
        }

        //Server Fail
        Debug.Log("[GAMECONTROL] Server Response For HTTP Login :: " + status.status);


        NetMessageType responeType = NetMessageType.LoginServer;
        bool showDesc = false;
        bool showLoginAlert = true;


        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren) && status.status == -101) {
            
            GameCenter.SystemConnectionStatus.triggerSollaRenReGetAuth();
            GC.setState(SystemLoginStatus.Idle);
            return;
        }

        ErrorDefine errorDefine;

        // -7 and -20 show the server's own description; -11 and -12 are reported as registration
        // errors. -30 shows no alert, disables and clears saved auto login and sets the SMS flag;
        // any other code maps to SYSTEM.
        switch (status.status) {
            case -3:
                    errorDefine = ErrorDefine.LOGIN_NAME_PASS_MISSMATCH;
                    break;
            case -5:
                errorDefine = ErrorDefine.LOGIN_WRONG_FIRST_WARNING;
                break;
            case -6:
                    errorDefine = ErrorDefine.LOGIN_WRONG_SECOND_WARNING;
                    break;
            case -7:
                    errorDefine = ErrorDefine.LOGIN_EVROTIX_ERROR;
                    showDesc = true;
                    break;
            case -11:
                    errorDefine = ErrorDefine.REGISTER_SAME_NAME; 
					responeType = NetMessageType.LoginServerRegister;
                    break;
            case -12:
                    errorDefine = ErrorDefine.REGISTER_PASSWORD_LENGTH; 
					responeType = NetMessageType.LoginServerRegister;
                    break;
            case -20:
                    errorDefine = ErrorDefine.LOGIN_EVROTIX_ERROR;
                    showDesc = true;
                    break;
            case -30:
                    errorDefine = ErrorDefine.NEED_SMS_LOGIN;
                    showLoginAlert = false;
                    GameCenter.IsUserAutoLogin = false;
                    GameCenter.CancelUserAutoLoginInfo();
                    GameCenter.IsNeedToSaveAutoLoginInfo = false;
                    GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin = true;
                    
                    break;
            default:
                    errorDefine = ErrorDefine.SYSTEM;
                    break;
        }

        // When the server sends no description, a localized generic message is shown instead.
        if (showDesc) {
            if (string.IsNullOrEmpty(status.desc)) {
                status.desc = GameCenter.DD.GetText("S_EvroTixLoginServerError");
            }

            GameCenter.UserOnErrorRespones(responeType, status.desc);

        } else {
            GameCenter.UserOnErrorRespones(responeType, errorDefine, showLoginAlert);
        }

        // The failure notice is sent before returning to Idle, and auto login is turned off so it
        // does not loop on a failing account.
        GameCenter.SystemConnectionStatus.triggerLoginTryLoginFail();
        GC.setState(SystemLoginStatus.Idle);
        GameCenter.IsUserAutoLogin = false;

    }



    /// <summary>
    /// On EvroTix, attempts after the first use fallback addresses at index GC.loginRetryCount - 2:
    /// count 2 uses index 0 and count 3 uses index 1. A blacklisted host is not started; the update
    /// handler counts it as a retry.
    /// </summary>
    public void onStateLoginConnentToServerEnter() {

        // 若為該分支且不是第一次嘗試
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GC.loginRetryCount > 1) {

            GameCenter.SystemConnectionStatus.storeServer.serverHost = GameCenter.NowBranchSetting.GetGameServerAddress(GC.loginRetryCount - 2);
        }

        if (Zalretec.Base.GetArrayIndex(GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) >= 0) {
            isBlackServer = true;
        } else {
            isBlackServer = false;
            GameCenter.POST.StartNet(GameCenter.SystemConnectionStatus.storeServer);
        }

        // Reset here so both the real connection and the blacklist skip start from zero.
        connectionTime = 0;
    }

    /// <summary>
    /// Per frame: a timeout blacklists the host and asks for a new game server; a skipped
    /// blacklisted host counts a retry and gives up once the count exceeds SocketMaxRetryCount
    /// (with a maximum of 3, count 3 becomes 4 and fails); a connected socket runs the exit
    /// handler.
    /// </summary>
    public void onStateLoginConnentToServerUpdate() {
        connectionTime += Time.deltaTime;
        if (connectionTime >= connectionTimeOut) {
            Debug.Log("[GAMECONTROL] Game Server Socket Fail On Count : " + GC.loginRetryCount + " On Address : " + GameCenter.SystemConnectionStatus.storeServer.serverHost);

            // 被 timeout, 把這次嘗試得到的 ip port 放進 blackserver list
            addToGameServerBlackList();

            GC.setState(SystemLoginStatus.GetGameServer);
            GC.resetState(SystemLoginStatus.ConnectToServer);
        } else if (isBlackServer) {
            isBlackServer = false;
            Debug.Log("[GAMECONTROL] Game Server Socket Passed by BlackServer  On Address : " + GameCenter.SystemConnectionStatus.storeServer.serverHost);

            GC.loginRetryCount++;
            Debug.Log("[GAMECONTROL] Socket Retry : " + GC.loginRetryCount + " ::: " + GameCenter.GS.SocketMaxRetryCount);
            if (GC.loginRetryCount > GameCenter.GS.SocketMaxRetryCount) {
                GC.setState(SystemLoginStatus.Idle);
                GameCenter.UserOnErrorRespones(NetMessageType.TokenLogin, GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT));

                // Clearing the blacklist after giving up lets the next login attempt try every
                // host again.
                GameCenter.GameServerBlackList = new string[0];
                GameCenter.IsUserAutoLogin = false;
            }
            // Resetting ConnectToServer runs its enter handler again with the new count.
            GC.resetState(SystemLoginStatus.ConnectToServer);

        } else if (GameCenter.POST.GetNetStatus()) {
                // Exit moves on to LoginUser.
                GC.executeStateExit(SystemLoginStatus.ConnectToServer);
        }
    }

    /// <summary>
    /// Same retry-and-give-up rule as the blacklisted-host branch of
    /// onStateLoginConnentToServerUpdate.
    /// </summary>
    void redoConnectToSocket() {
        GC.loginRetryCount++;
        Debug.Log("[GAMECONTROL] Socket Retry : " + GC.loginRetryCount + " ::: " + GameCenter.GS.SocketMaxRetryCount);
        if (GC.loginRetryCount > GameCenter.GS.SocketMaxRetryCount) {
            GC.setState(SystemLoginStatus.Idle);
            GameCenter.UserOnErrorRespones(NetMessageType.TokenLogin, GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT));

            GameCenter.GameServerBlackList = new string[0];
            GameCenter.IsUserAutoLogin = false;
        }
        GC.resetState(SystemLoginStatus.ConnectToServer);
    }

    /// <summary>
    /// Reached after the socket connects; token login happens in LoginUser.
    /// </summary>
    public void onStateLoginConnentToServerExit() {
        GC.setState(SystemLoginStatus.LoginUser);
    }

    /// <summary>
    /// Sends the stored token and device type, then restarts the timer for the token-login timeout.
    /// </summary>
    public void onStateLoginLoginUserEnter() {
        Debug.Log("[GAMECONTROL] Socket Connected! Try Token Login.");
        GameCenter.POST.MsgOut(NetMessageType.TokenLogin, GameCenter.SystemConnectionStatus.storeToken, GameCenter.SystemConnectionStatus.storeDeviceType);

        connectionTime = 0;
    }

    /// <summary>
    /// Per frame: a timeout blacklists the host and returns to Idle; a logged-in user with items
    /// ready finishes login; a pending EvroTix SMS login returns to Idle; without a token the PC
    /// login fails and the application quits.
    /// </summary>
    public void onStateLoginLoginUserUpdate() {
        connectionTime += Time.deltaTime;
        if (connectionTime >= connectionTimeOut) {

            addToGameServerBlackList();

            GC.setState(SystemLoginStatus.Idle);
            GC.resetState(SystemLoginStatus.LoginUser);

        } else if (GameCenter.userLogined && GameCenter.userItemInited) {
            // A pending nickname change is sent only after login and then cleared through the
            // trigger call.
            if (GameCenter.SystemConnectionStatus.isToChangeNickName) {
                GameCenter.POST.MsgOut(NetMessageType.UserInfoUpdate, GameCenter.SystemConnectionStatus.storeNickName, GameCenter.NowUser.userAvatorId);
                GameCenter.SystemConnectionStatus.triggerRigisterWithNickName(null, true);
            }

            // Credentials are saved only after a manual login that asked to save them, not during
            // auto login.
            if (!GameCenter.IsUserAutoLoginProgress && GameCenter.IsNeedToSaveAutoLoginInfo) {
                GameCenter.SaveUserAutoLoginInfo();
            }

            // A successful login clears the blacklist so later reconnects try every host again.
            GameCenter.GameServerBlackList = new string[0];

            GC.executeStateExit(SystemLoginStatus.LoginUser);
            GC.resetState(SystemLoginStatus.LoginUser);
        } else if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin) {
            GC.setState(SystemLoginStatus.Idle);
            GC.resetState(SystemLoginStatus.LoginUser);
        } else {
            if (!GameCenter.SystemConnectionStatus.isHaveToken) {
                onEvroTixPCLoginFail(string.Empty);
                return;
            }

        }
    }

    /// <summary>
    /// Adds the current host only if it is not already listed, so repeated timeouts on one host add
    /// one entry. Both branches rebuild the array because arrays cannot grow in place.
    /// </summary>
    private void addToGameServerBlackList() {
        if (Zalretec.Base.GetArrayIndex(GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) < 0) {
            if (GameCenter.GameServerBlackList.Length > 0) {
                List<string> blackList = new List<string>();
                foreach (string item in GameCenter.GameServerBlackList) {
                    blackList.Add(item);
                }
                blackList.Add(GameCenter.SystemConnectionStatus.storeServer.serverHost);

                GameCenter.GameServerBlackList = blackList.ToArray();
            } else {
                GameCenter.GameServerBlackList = new string[]{ GameCenter.SystemConnectionStatus.storeServer.serverHost };
            }
        }
    }

    /// <summary>
    /// Chooses the scene after login: PK signup, lobby after a PK return, the scene saved before
    /// going offline, or the lobby. Then it starts the transfer and the timers that Idle stops.
    /// </summary>
    public void onStateLoginLoginUserExit() {

        if (GameCenter.IsUserPKLogin) {
            GameCenter.NowSceneType = SystemSceneType.SignupPK;
            GameCenter.IsUserPKLogin = false;
            GameCenter.IsUserPKLoginShowSmsUI = false;
        } else if (GameCenter.IsUserPKReturnLogin) {
            GameCenter.IsUserPKReturnLogin = false;
            GameCenter.IsUserPKLoginShowSmsUI = false;
            GameCenter.NowSceneType = SystemSceneType.Lobby;
        } else if (GameCenter.SystemConnectionStatus.isOnOffline) {
            GameCenter.SystemConnectionStatus.isOnOffline = false;
            // Reconnecting from a PvP game goes to the lobby instead of back into the match.
            if (GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.Game && GameCenter.SystemConnectionStatus.isOfflinePvpScene) {
                GameCenter.NowSceneType = SystemSceneType.Lobby;
            } else {
                GameCenter.NowSceneType = GameCenter.SystemConnectionStatus.offlineState;
                GameCenter.NowDetailSceneType = GameCenter.SystemConnectionStatus.offlineScene;
            }
            GameCenter.SystemConnectionStatus.triggerFinishOfflineConnect();
        } else {
            GameCenter.NowSceneType = SystemSceneType.Lobby;
        }

        if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix) && GameCenter.IsNowFork (ForkIdentifier.OriginalVersion)) {
            GameCenter.GetLocalAuthStatus ();
        }
        if(GameCenter.IsNowBranch (BranchIdentifier.Sollaren)){
            GameCenter.GetLocalAuthStatus ();
        }
        // The Transfer status is set before its Init sub-state.
        GC.setState(SystemStatus.Transfer);

        GC.setState(SystemTransferStatus.Init);

        // These two timers and RUNDEBUG are undone by the Idle enter handlers, so each login
        // session sets them up again.
        GameCenter.TIMER.StartGetPrizePool();

        GameCenter.RUNDEBUG = new RuntimeDebugInfo();

        GameCenter.TIMER.StartSocketKeepAlive();
    }

    /// <summary>
    /// Starts a ping to the current game-server host and a two-second watchdog started by name.
    /// </summary>
    void pingHost() {
        GC.SocketPing = new Ping(GameCenter.NowGameServerSocketHost);
        GC.SocketPingStatus = GameControlPingStatus.Start;
        StartCoroutine("pingFail");
    }

    /// <summary>
    /// If the ping has not finished after two seconds, it counts a fault and marks the ping Done so
    /// the status does not stay in Start.
    /// </summary>
    IEnumerator pingFail() {
        yield return new WaitForSeconds(2f);
        if (!GC.SocketPing.isDone) {
            GC.SocketPingFaultCount++;
            GC.SocketPingStatus = GameControlPingStatus.Done;
        }
    }
}
