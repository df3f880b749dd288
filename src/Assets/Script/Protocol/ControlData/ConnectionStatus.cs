/*
 * Holds the client's connection, login and payment state as public fields that other code reads
 * and writes. Request triggers copy their inputs into the store fields or storeUserInfo, set
 * HTTPRequestType to name the request, and raise isHaveTryHTTPRequest to mark it pending; the
 * action methods named like them write the same inputs but leave those two request fields
 * untouched. triggerHttpRequestDone lowers the pending flag, and triggerConfirmLogin and
 * triggerTokenTimeout set or clear the token and login flags from the result. Within this class
 * only initNew creates storeUserInfo, so it must run before any method that writes storeUserInfo's
 * fields, or that write throws NullReferenceException.
 */
using UnityEngine;
using System;

/// <summary>
/// 战鲨控制码
/// 是控制本地连接的数据码
/// </summary>
[Serializable]
public class ConnectionStatus
{
    /// <summary>
    /// Field defaults for the store and device values; the parameterless constructor keeps them,
    /// while the udid constructor sets storeDeviceType to 0 and may replace storeGameId depending
    /// on the branch.
    /// </summary>
    public int storeGoodsIndex = 2;
    public string storeGoodsId = "renminbi1a_02";
    public string storeIosEnvironment = "Sandbox";
    /// <summary>
    /// Same text as the loginIP default of the second triggerConfirmLogin overload; both
    /// triggerConfirmLogin overloads replace it with the address from the login result.
    /// </summary>
    public string storeLoginIP = "0,0,0,0";
    public int storeDeviceType = 11;
    public string storeGameId = "508";

    /// <summary>
    /// Only triggerBeforeLogin writes storeUserName and storeUserPass; the other login triggers
    /// write storeUserInfo instead.
    /// </summary>
    public string storeUserName;
    public string storeUserPass;
    /// <summary>
    /// Old and new password pair for the modify-password requests; the bind-phone calls also set
    /// storeNewUserPass, and triggerFinishModifyLoginPassword copies it into
    /// storeUserInfo.userPass.
    /// </summary>
    public string storeOldUserPass;
    public string storeNewUserPass;
    /// <summary>
    /// Set by triggerConfirmLogin and cleared to null by triggerTokenTimeout.
    /// </summary>
    public string storeToken;
    public string storeNickName;

    public int storePayMoney;
    public int storePayBuyType;
    public string storePayOrder;
    public AndroidTransWeChatHeePayOrderInfo storeHeepayOrderInfo;
    public string storeUnionGoodsId;

    /// <summary>
    /// Written by both the trigger and the action form of the iOS pay-money call.
    /// </summary>
    public string storeTransctionId;
    public string storeTransctionData;

    /// <summary>
    /// Error code and optional text recorded by triggerTokenTimeout.
    /// </summary>
    public ErrorDefine storeError;
    public string storeErrorText;

    public ConnectionUserInfo storeUserInfo;
    public string storeScanClientId;

    public string storeUDID;
    public int storePsId;
    /// <summary>
    /// Holds either a UnionGoodsPayType or a SollaRenPayType cast to int, depending on which
    /// get-order call ran last, so the value only has meaning together with that call.
    /// </summary>
    public int storePayType;

    public ServerInfo storeServer;

    public string storeSollaRenAuthToken;

    /// <summary>
    /// triggerOffline fills these fields; triggerFinishOfflineConnect lowers isOnOffline but leaves
    /// the scene fields as they are.
    /// </summary>
    public bool isOnOffline;
    public SystemSceneType offlineState;
    public SceneDetailType offlineScene = SceneDetailType.PVENewbie;
    public bool isOfflinePvpScene;

    /// <summary>
    /// isHaveToken and isHaveUserInfo are raised together by triggerConfirmLogin and cleared when a
    /// login starts; isHaveTryHTTPRequest marks a request waiting to be sent; isHaveTryUserInfo
    /// marks a login begun by triggerBeforeLogin.
    /// </summary>
    public bool isHaveToken;
    public bool isHaveUserInfo;
    public bool isHaveTryHTTPRequest;
    public bool isHaveTryUserInfo;

    /// <summary>
    /// Only meaningful while isHaveTryHTTPRequest is true; lowering that flag does not reset this
    /// value, so it keeps the last request type.
    /// </summary>
    public ConnectionHTTPType HTTPRequestType = ConnectionHTTPType.SendPhoneCode;

    public bool isToRegister;
    public bool isToChangeNickName;
    public bool isSecondTokenError;
    public bool isEvroTixNeedSMSLogin;

    /// <summary>
    /// triggerConfirmLogin derives the visitor and WeChat flags from storePlatType; only the
    /// LoginServerStatus overload sets isPKLogin.
    /// </summary>
    public bool isVisitorLogin;
    public bool isWechatLogin;
    public bool isQQLogin;
    public bool isPKLogin;

    /// <summary>
    /// Stays at this default until a login, auth or triggerBeforeLogin call changes it;
    /// triggerEvroTixSwitchLogin and the SollaRen re-auth calls reuse whatever value it holds.
    /// </summary>
    public LoginPlatType storePlatType = LoginPlatType.EvroTix;

    /// <summary>
    /// Loaded from PlayerPrefs by the udid constructor when the key exists, otherwise null.
    /// </summary>
    public string storeGeTuiCID;

    /// <summary>
    /// triggerSetTimeOut arms the timeout, triggerTimeOut marks it as fired, and
    /// triggerClearTimeOut disarms it; timeOutETA is local wall-clock time from DateTime.Now.
    /// </summary>
    public DateTime timeOutETA;
    public bool isOnTimeOutIssue;
    public bool isTriggerdTimeout;
    public SystemTimeOutIssue timeOutIssue;

    /// <summary>
    /// Created only by the udid constructor; triggerStartWithCommandLineArgs calls AddArgs on it,
    /// so that constructor must have been used before then.
    /// </summary>
    public ConnectionCommandLineArgs commandLineArgs;

    public string storeJson;

    /// <summary>
    /// Leaves commandLineArgs, storeUserInfo and storeUDID null and keeps all field defaults.
    /// </summary>
    public ConnectionStatus()
    {

    }

    /// <summary>
    /// Stores the device id, creates an empty command-line holder, sets storeDeviceType to 0 and
    /// picks the game id by branch; storeUserInfo is still null afterwards, so initNew must run
    /// before any login or request trigger.
    /// </summary>
    public ConnectionStatus(string udid)
    {
        storeUDID = udid;

        commandLineArgs = new ConnectionCommandLineArgs();

        storeDeviceType = 0;
        if (GameCenter.DEBUG.IsTestCommandLineLogin)
        {
            storeDeviceType = 0;
        }

        // If neither branch matches, storeGameId keeps its field default; on the Sollaren branch
        // it comes from GameCenter.NowFiliationInfo.
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            storeGameId = "508";
        }

        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            storeGameId = GameCenter.NowFiliationInfo.gameId;
        }

        // The enum member's name is used as the PlayerPrefs key.
        string geTuiKey = PrefsSettingKey.GeTuiCID.ToString();
        if (PlayerPrefs.HasKey(geTuiKey))
        {
            storeGeTuiCID = PlayerPrefs.GetString(geTuiKey);
        }
    }

    /// <summary>
    /// Lowers the login progress flags and replaces storeUserInfo with an empty record, discarding
    /// any stored name, password or phone data; the token, server and platform fields keep their
    /// values.
    /// </summary>
    public void initNew()
    {
        isHaveToken = false;
        isHaveUserInfo = false;
        isHaveTryHTTPRequest = false;

        isToRegister = false;
        isToChangeNickName = false;
        storeUserInfo = new ConnectionUserInfo();
    }

    //针对一个HTTP请求，设置连接超时
    public void triggerSetTimeOut(int seconds, SystemTimeOutIssue issue)
    {
        // Called with 10, this sets the ETA ten seconds after DateTime.Now. Arming again
        // overwrites the previous issue and clears an earlier expiry.
        timeOutETA = DateTime.Now.AddSeconds(seconds);
        isOnTimeOutIssue = true;
        isTriggerdTimeout = false;
        timeOutIssue = issue;
    }

    public void triggerClearTimeOut()
    {
        isOnTimeOutIssue = false;
        isTriggerdTimeout = false;
    }

    /// <summary>
    /// Disarms the timeout and marks it as fired; timeOutIssue is kept, so the expired request can
    /// still be identified.
    /// </summary>
    public void triggerTimeOut()
    {
        isOnTimeOutIssue = false;
        isTriggerdTimeout = true;
    }

    /// <summary>
    /// Lowers only the pending flag; HTTPRequestType keeps its last value.
    /// </summary>
    public void triggerHttpRequestDone()
    {
        isHaveTryHTTPRequest = false;
    }

    /// <summary>
    /// 触发短信验证码
    /// </summary>
    public void actionEvroTixSendPhoneCode(string phoneNumber, ConnectionHTTPType requestType = ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode, string idCard = null, string email = null, string userName = null)
    {
        // Only these four request types store anything, and any other type is ignored without
        // effect; unlike triggerEvroTixSendPhoneCode, no request is marked pending.
        if (requestType == ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode ||
           requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode ||
           requestType == ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode ||
           requestType == ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode)
        {
            storeUserInfo.userPhoneNumber = phoneNumber;
            storeUserInfo.userIdCard = idCard;
            storeUserInfo.userEmail = email;
            // Only normal registration also records the user name, both as entered and as used.
            if (requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode)
            {
                storeUserInfo.userName = userName;
                storeUserInfo.userInputName = userName;
            }
        }
    }

    /// <summary>
    /// 触发绑定手机
    /// </summary>
    public void actionEvroTixBindPhone(string phoneNumber, string phoneCode, string newPass)
    {
        storeNewUserPass = newPass;

        storeUserInfo.userPhoneCode = phoneCode;
        storeUserInfo.userPhoneNumber = phoneNumber;
    }

    public void actionEvroTixModifyPassword(string oldPass, string newPass)
    {
        storeOldUserPass = oldPass;
        storeNewUserPass = newPass;
    }

    /// <summary>
    /// 触发登陆
    /// </summary>
    public void actionEvroTixLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.EvroTix, string nickName = null)
    {
        if (type == LoginPlatType.SMS)
        {
            storeUserInfo.userPhoneCode = userPass;
            storeUserInfo.userPhoneNumber = userName;
        }
        else
        {
            storeUserInfo.userName = userName;
            storeUserInfo.userInputName = userName;
            storeUserInfo.userPass = WWW.EscapeURL(userPass);
        }
        storeUserInfo.userNickName = nickName;
        storePlatType = type;
        // Both flags are cleared as soon as new credentials are stored, before any login result
        // arrives.
        isHaveUserInfo = false;
        isHaveToken = false;
    }

    public void actionEvroTixSwitchLogin()
    {
        // Only the SMS platform raises the SMS-login flag; on other platforms the call changes
        // nothing.
        if (storePlatType == LoginPlatType.SMS)
        {
            isEvroTixNeedSMSLogin = true;
        }
    }

    public void actionEvroTixIosPayMoney(string transctionId, string transctionData)
    {
        storeTransctionId = transctionId;
        storeTransctionData = transctionData;
    }

    public void actionEvroTixLoginFromMobile(string clientId)
    {
        storeScanClientId = clientId;
    }

    public void actionEvroTixTencentPayMoney(string json)
    {
        storeJson = json;
    }

    /// <summary>
    /// 触发发短信
    /// </summary>
    public bool triggerEvroTixSendPhoneCode(string phoneNumber, ConnectionHTTPType requestType = ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode, string idCard = null, string email = null, string userName = null)
    {
        // Returns true and marks the request pending only for the four phone-code types; any other
        // type returns false and also lowers a request that was already pending.
        if (requestType == ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode ||
            requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode ||
            requestType == ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode ||
            requestType == ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode)
        {
            storeUserInfo.userPhoneNumber = phoneNumber;
            storeUserInfo.userIdCard = idCard;
            storeUserInfo.userEmail = email;
            isHaveTryHTTPRequest = true;
            HTTPRequestType = requestType;
            if (requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode)
            {
                storeUserInfo.userName = userName;
                storeUserInfo.userInputName = userName;
            }
            return true;
        }
        else
        {
            isHaveTryHTTPRequest = false;
            return false;
        }
    }

    public void triggerEvroTixGetBindPhoneStatus()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixGetBindPhoneStatus;
    }

    public void triggerEvroTixBindPhone(string phoneNumber, string phoneCode, string newPass)
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixBindPhone;

        storeNewUserPass = newPass;

        storeUserInfo.userPhoneCode = phoneCode;
        storeUserInfo.userPhoneNumber = phoneNumber;
    }

    /// <summary>
    /// Gated on the EvroTix branch: on other branches it returns false and stores nothing, which
    /// holds for each method here that checks IsNowBranch.
    /// </summary>
    public bool triggerEvroTixIosPayMoney(string transctionId, string transctionData)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            isHaveTryHTTPRequest = true;
            storeTransctionId = transctionId;
            storeTransctionData = transctionData;
            HTTPRequestType = ConnectionHTTPType.EvroTixIosPayMoney;
            return true;
        }
        return false;
    }

    public bool triggerEvroTixFastRegister(string phoneNumber, string phoneCode, string userPass)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            storeUserInfo.userPhoneNumber = phoneNumber;
            storeUserInfo.userPhoneCode = phoneCode;
            storeUserInfo.userPass = userPass;
            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.EvroTixFastRegister;
            return true;
        }
        return false;
    }

    public bool triggerEvroTixNormalRegister(string userName, string userIdCard, string userEmail,
                                                string phoneNumber, string phoneCode, string userPass)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            storeUserInfo.userPhoneNumber = phoneNumber;
            storeUserInfo.userPhoneCode = phoneCode;
            storeUserInfo.userPass = userPass;

            storeUserInfo.userName = userName;
            storeUserInfo.userInputName = userName;
            storeUserInfo.userIdCard = userIdCard;
            storeUserInfo.userEmail = userEmail;

            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.EvroTixNormalRegister;
            return true;
        }
        return false;
    }

    public bool triggerEvroTixLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.EvroTix, string nickName = null)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            if (type == LoginPlatType.SMS)
            {
                storeUserInfo.userPhoneCode = userPass;
                storeUserInfo.userPhoneNumber = userName;
            }
            else
            {
                storeUserInfo.userName = userName;
                storeUserInfo.userInputName = userName;
                storeUserInfo.userPass = WWW.EscapeURL(userPass);
            }
            storeUserInfo.userNickName = nickName;
            isHaveTryHTTPRequest = true;
            storePlatType = type;
            isHaveUserInfo = false;
            isHaveToken = false;
            HTTPRequestType = ConnectionHTTPType.Login;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Has no branch check and stores no credentials; it only queues the LoginPC request with
    /// whatever storeUserInfo already holds.
    /// </summary>
    public void triggerEvroTixLoginPC()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.LoginPC;
    }

    /// <summary>
    /// For SMS logins this lowers any pending request and raises isEvroTixNeedSMSLogin instead of
    /// queuing a login; other platforms queue a login request.
    /// </summary>
    public void triggerEvroTixSwitchLogin()
    {
        if (storePlatType == LoginPlatType.SMS)
        {
            isHaveTryHTTPRequest = false;
            isEvroTixNeedSMSLogin = true;
        }
        else
        {
            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.Login;
            HTTPRequestType = ConnectionHTTPType.LoginPC;
            if (GameCenter.DEBUG.IsTestCommandLineLogin)
            {
                HTTPRequestType = ConnectionHTTPType.LoginPC;
            }
        }
    }

    /// <summary>
    /// Same flow as triggerEvroTixLogin for the SelteLor branch, but with no SMS case and the
    /// password stored without URL escaping.
    /// </summary>
    public bool triggerSelteLorLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.SelteLorVisitor, string nickName = null)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.SelteLor))
        {
            storeUserInfo.userPass = userPass;
            storeUserInfo.userName = userName;
            storeUserInfo.userInputName = userName;
            storeUserInfo.userNickName = nickName;
            isHaveTryHTTPRequest = true;
            storePlatType = type;
            isHaveUserInfo = false;
            isHaveToken = false;
            HTTPRequestType = ConnectionHTTPType.Login;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as triggerSelteLorLogin, but gated on the Torteza branch and defaulting to the
    /// TortezaVisitor platform.
    /// </summary>
    public bool triggerTortezaLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.TortezaVisitor, string nickName = null)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.Torteza))
        {
            storeUserInfo.userPass = userPass;
            storeUserInfo.userName = userName;
            storeUserInfo.userInputName = userName;
            storeUserInfo.userNickName = nickName;
            isHaveTryHTTPRequest = true;
            storePlatType = type;
            isHaveUserInfo = false;
            isHaveToken = false;
            HTTPRequestType = ConnectionHTTPType.Login;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the token and user-info flags; isOperated false raises isEvroTixNeedSMSLogin and true
    /// lowers it.
    /// </summary>
    public bool triggerEvroTixNeedSMSLogin(bool isOperated = false)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            isHaveToken = false;
            isHaveUserInfo = false;
            isEvroTixNeedSMSLogin = isOperated ? false : true;
            return true;
        }
        return false;
    }

    public bool triggerEvroTixModifyLoginPassword(string oldPass, string newPass)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            storeOldUserPass = oldPass;
            storeNewUserPass = newPass;
            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.EvroTixModifyLoginPassword;
            return true;
        }
        return false;
    }

    public bool triggerEvroTixModifySecondPassword(string oldPass, string newPass)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            storeOldUserPass = oldPass;
            storeNewUserPass = newPass;
            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.EvroTixModifySceondPassword;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies storeNewUserPass into storeUserInfo.userPass with no branch check and no change to
    /// the request flags.
    /// </summary>
    public void triggerFinishModifyLoginPassword()
    {
        storeUserInfo.userPass = storeNewUserPass;
    }

    /// <summary>
    /// The new nickname is written into storeUserInfo at once, before any reply to the queued
    /// request.
    /// </summary>
    public bool triggerEvroTixChangeNickName(string newNickName)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            isHaveTryHTTPRequest = true;
            HTTPRequestType = ConnectionHTTPType.EvroTixChangeNickName;
            storeUserInfo.userNickName = newNickName;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 触发手机用户注册
    /// </summary>
    public void triggerRegisterUser(string phoneNumber, string userPass, string phoneCode)
    {
        storeUserInfo.userPhoneNumber = phoneNumber;
        storeUserInfo.userPass = userPass;
        storeUserInfo.userPhoneCode = phoneCode;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.RegisterFast;
    }

    /// <summary>
    /// 触发普通用户注册
    /// </summary>
    public void triggerRegisterUser(string userName, string phoneNumber, string userIdCard, string userEmail, string userPass, string phoneCode)
    {
        storeUserInfo.userName = userName;
        storeUserInfo.userInputName = userName;
        storeUserInfo.userPhoneNumber = phoneNumber;
        storeUserInfo.userIdCard = userIdCard;
        storeUserInfo.userEmail = userEmail;
        storeUserInfo.userPass = userPass;
        storeUserInfo.userPhoneCode = phoneCode;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.RegisterNormal;
    }

    /// <summary>
    /// isConfirm true only lowers isToChangeNickName and keeps storeNickName; false raises the flag
    /// and stores the name, which may be null.
    /// </summary>
    public void triggerRigisterWithNickName(string nickName = null, bool isConfirm = false)
    {
        if (isConfirm)
        {
            isToChangeNickName = false;
        }
        else
        {
            isToChangeNickName = true;
            storeNickName = nickName;
        }
    }

    public void triggerOffline(SystemSceneType state, SceneDetailType scene = SceneDetailType.PVENewbie, bool isPvp = false)
    {
        isOnOffline = true;
        // Bank is never stored as the offline state; it maps to Lobby, so triggerOffline(Bank)
        // leaves offlineState at Lobby, offlineScene at PVENewbie and isOfflinePvpScene false.
        if (state == SystemSceneType.Bank)
        {
            state = SystemSceneType.Lobby;
        }
        offlineState = state;
        isOfflinePvpScene = isPvp;
        offlineScene = scene;
    }

    /// <summary>
    /// 触发用户登陆
    /// </summary>
    public void triggerBeforeLogin(string username, string password, LoginPlatType platType, bool isRegister)
    {
        // Writes storeUserName and storeUserPass rather than storeUserInfo and queues no HTTP
        // request; it raises isHaveTryUserInfo, which triggerConfirmLogin or
        // triggerLoginTryLoginFail lowers again.
        storeUserName = username;
        storeUserPass = password;
        isHaveUserInfo = false;
        isHaveToken = false;
        isHaveTryUserInfo = true;
        storePlatType = platType;
        isToRegister = isRegister;
    }

    /// <summary>
    /// 取消登陆
    /// </summary>
    public void triggerLoginTryLoginFail()
    {
        isHaveTryUserInfo = false;
        isHaveUserInfo = false;
        isHaveToken = false;
    }

    /// <summary>
    /// 确定登陆
    /// 服务器结果
    /// </summary>
    public void triggerConfirmLogin(LoginServerStatus status)
    {
        // status is dereferenced at once, so it must be non-null; status.info is wrapped in a new
        // ServerInfo.
        storeToken = status.token;
        storeServer = new ServerInfo(status.info);
        isHaveToken = true;
        isHaveUserInfo = true;
        isHaveTryUserInfo = false;
        isToRegister = false;
        // A login name of "-1" keeps the user name already stored.
        if (status.loginname != "-1")
        {
            storeUserInfo.userName = status.loginname;
        }
        storeUserInfo.userPuid = status.puid;
        storeLoginIP = status.loginip;
        // Here the server's ipcheck value of "1" decides the IP attribute; the other overload asks
        // GameCenter.IsIPInFilterPool about the address instead.
        if (status.ipcheck == "1")
        {
            GameCenter.SetAttributeForFiltedIP();
        }
        // Any loginType other than the text "1", including null, sets isPKLogin to false.
        isPKLogin = status.loginType == "1";
        storeUserInfo.userCreatTime = status.reg_time;

        // The visitor and WeChat flags come from storePlatType, so it must already hold this
        // login's platform, as set by triggerBeforeLogin or a login trigger.
        if (storePlatType == LoginPlatType.Visitor ||
            storePlatType == LoginPlatType.SelteLorVisitor ||
            storePlatType == LoginPlatType.TortezaVisitor)
        {
            isVisitorLogin = true;
        }
        else
        {
            isVisitorLogin = false;
        }

        if (storePlatType == LoginPlatType.WeChat)
        {
            isWechatLogin = true;
        }
        else
        {
            isWechatLogin = false;
        }
    }

    /// <summary>
    /// Overload for callers that already have a token and server; it leaves userPuid, userCreatTime
    /// and isPKLogin unchanged.
    /// </summary>
    public void triggerConfirmLogin(string token, ServerInfo server, string loginname, string loginIP = "0,0,0,0")
    {
        storeToken = token;
        storeServer = server;
        isHaveToken = true;
        isHaveUserInfo = true;
        isHaveTryUserInfo = false;
        isToRegister = false;
        if (loginname != "-1")
        {
            storeUserInfo.userName = loginname;
        }
        storeLoginIP = loginIP;
        if (GameCenter.IsIPInFilterPool(storeLoginIP))
        {
            GameCenter.SetAttributeForFiltedIP();
        }

        if (storePlatType == LoginPlatType.Visitor ||
            storePlatType == LoginPlatType.SelteLorVisitor ||
            storePlatType == LoginPlatType.TortezaVisitor)
        {
            isVisitorLogin = true;
        }
        else
        {
            isVisitorLogin = false;
        }

        if (storePlatType == LoginPlatType.WeChat)
        {
            isWechatLogin = true;
        }
        else
        {
            isWechatLogin = false;
        }
    }
    /// <summary>
    /// 确定token超时
    /// 服务器指示
    /// </summary>
    /// <param name="error">错误号</param>
    /// <param name="errorText">错误描述</param>
    public void triggerTokenTimeout(ErrorDefine error = ErrorDefine.TOKEN_TIME_OUT, string errorText = null)
    {
        storeError = error;
        storeErrorText = errorText;

        // Only the token is cleared; isHaveUserInfo and storeServer keep their values, and any
        // pending request is dropped.
        storeToken = null;

        isHaveToken = false;
        isHaveTryHTTPRequest = false;
    }

    /// <summary>
    /// 完成离线模式
    /// 包括shuoming和pause
    /// </summary>
    public void triggerFinishOfflineConnect()
    {
        if (isOnOffline)
        {
            isOnOffline = false;
        }
    }

    /// <summary>
    /// 个人中心-扫一扫登录
    /// </summary>
    public void triggerEvroTixLoginFromMobile(string clientId)
    {
        storeScanClientId = clientId;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixLoginFromMobile;
    }

    /// <summary>
    /// 腾讯支付
    /// </summary>
    public void triggerEvroTixTencentPayMoney(string json)
    {
        storeJson = json;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixTencentPayMoney;
    }

    /// <summary>
    /// 联盟商品-所有信息
    /// （公告，支付方式，商品）
    /// </summary>
    public void triggerEvroTixUnionGoodsGetStatus()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetStatus;
    }

    /// <summary>
    /// 联盟商品-商品数据
    /// </summary>
    public void triggerEvroTixUnionGoodsGetGoods()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetGoods;
    }

    /// <summary>
    /// goods must be non-null; its goodsId and iosItemId are both stored, the latter replacing
    /// storeGoodsId, and payType is stored as its integer value.
    /// </summary>
    public void triggerEvroTixUnionGoodsGetOrder(UnionGoodsInfo goods, UnionGoodsPayType payType)
    {
        storeUnionGoodsId = goods.goodsId;
        storeGoodsId = goods.iosItemId;
        storePayType = (int)(payType);
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixUnionGoodsGetOrder;
    }

    public void triggerEvroTixLoginNotice()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.EvroTixLoginNotice;
    }



    /// <summary>
    /// 从启动程序的参数中分析参数
    /// </summary>
    public void triggerStartWithCommandLineArgs(string[] args)
    {
        // args must be non-null, and a UserName item also needs storeUserInfo to exist.
        // GetCommandLineArgKey returns each item's key and sets value; keys not listed below are
        // ignored.
        foreach(string item in args)
        {
            string value = item;
            CommandLineArgsKey key = GameCenter.GS.GetCommandLineArgKey(item, out value);

            switch (key)
            {
                // Unnamed items are appended to otherArgs in the order they appear.
                case CommandLineArgsKey.UnNamed:
                    commandLineArgs.AddArgs(value);
                    break;
                case CommandLineArgsKey.UserName:
                    commandLineArgs.userName = value;
                    storeUserInfo.userName = value;
                    storeUserInfo.userInputName = value;
                    break;
                case CommandLineArgsKey.UserSign:
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
                    {
                        // On the EvroTix branch the sign is passed through
                        // Zalretec.EncryptTool.Base64Decrypt; other branches store it as given.
                        commandLineArgs.userSign = Zalretec.EncryptTool.Base64Decrypt(value);
                    }
                    else
                    {
                        commandLineArgs.userSign = value;
                    }
                    break;
                case CommandLineArgsKey.MacUUID:
                    storeUDID = value;
                    break;
                case CommandLineArgsKey.LoginType:
                    // Numeric codes select the platform, so "2" gives SMS; a code not listed
                    // leaves logintype at its previous value.
                    switch (value)
                    {
                        case "0":
                            commandLineArgs.logintype = LoginPlatType.EvroTix;
                            break;
                        case "1":
                            commandLineArgs.logintype = LoginPlatType.WechatCode;
                            break;
                        case "2":
                            commandLineArgs.logintype = LoginPlatType.SMS;
                            break;
                        case "3":
                            commandLineArgs.logintype = LoginPlatType.WeChat;
                            break;
                        case "4":
                            commandLineArgs.logintype = LoginPlatType.QQ;
                            break;
                        case "201":
                            commandLineArgs.logintype = LoginPlatType.AppScan;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }



    #region * SDK *
    /// <summary>
    /// 启动账号授权
    /// </summary>
    public void actionSollaRenGetAuth(LoginPlatType type)
    {
        storePlatType = type;
        GameCenter.UserCancelSollaRenLogin = false;
    }

    public void actionSollaRenReGetAuth()
    {
        // Calls GameCenter.LocalUserAuth.RemoveAuthInfo with the current platform's integer value,
        // then restarts authorization for that same platform.
        GameCenter.LocalUserAuth.RemoveAuthInfo((int)storePlatType);
        actionSollaRenGetAuth(storePlatType);
    }

    /// <summary>
    /// 查询认证账号结果
    /// </summary>
    public void actionSollaRenQueryAuth(string token)
    {
        storeSollaRenAuthToken = token;
    }

    public void actionSollaRenGetPayOrder(UnionGoodsInfo goods, SollaRenPayType payType)
    {
        storeUnionGoodsId = goods.goodsId;
        storeGoodsId = goods.iosItemId;
        storePayType = (int)(payType);
    }



    /// <summary>
    /// 用户账号授权登录
    /// </summary>
    public void actionSollaRenAuthLogin(LoginPlatType type, string openId, string token, string nickName)
    {
        // The open id is stored as the user name and the access token as the password, so the SDK
        // credentials go in the usual login fields.
        storeUserInfo.userName = openId;
        storeUserInfo.userInputName = openId;
        storeUserInfo.userPass = token;
        storeUserInfo.userNickName = nickName;
        storePlatType = type;
        isHaveUserInfo = false;
        isHaveToken = false;
    }

    public void actionSollaRenAuthLogin(LocalAuthInfo info)
    {
        // info.authType is cast to LoginPlatType with no range check.
        actionSollaRenAuthLogin((LoginPlatType)info.authType, info.userOpenId, info.accessTonken, info.userNickName);
    }



    /// <summary>
    /// 启动账号授权
    /// </summary>
    public void triggerSollaRenGetAuth(LoginPlatType type)
    {
        // Also lowers GameCenter.UserCancelSollaRenLogin, as actionSollaRenGetAuth does.
        storePlatType = type;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.SollaRenGetAuth;
        GameCenter.UserCancelSollaRenLogin = false;
    }

    public void triggerSollaRenReGetAuth()
    {
        GameCenter.LocalUserAuth.RemoveAuthInfo((int)storePlatType);
        triggerSollaRenGetAuth(storePlatType);
    }

    /// <summary>
    /// 查询认证账号结果
    /// </summary>
    public void triggerSollaRenQueryAuth(string token)
    {
        storeSollaRenAuthToken = token;
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.SollaRenQueryAuth;
    }

    /// <summary>
    /// 获取可以购买的商品列表
    /// </summary>
    public void triggerSollaRenGetGoodsList()
    {
        isHaveTryHTTPRequest = true;
        HTTPRequestType = ConnectionHTTPType.SollaRenGetGoodsList;
    }

    /// <summary>
    /// Stores the same values as actionSollaRenGetPayOrder and also queues the SollaRenGetPayOrder
    /// request.
    /// </summary>
    public void triggerSollaRenGetPayOrder(UnionGoodsInfo goods, SollaRenPayType payType)
    {
        isHaveTryHTTPRequest = true;
        storeUnionGoodsId = goods.goodsId;
        storeGoodsId = goods.iosItemId;
        storePayType = (int)(payType);
        HTTPRequestType = ConnectionHTTPType.SollaRenGetPayOrder;
    }



    /// <summary>
    /// 用户账号授权登录
    /// </summary>
    public void triggerSollaRenAuthLogin(LoginPlatType type, string openId, string token, string nickName)
    {
        // Queues a generic Login request without any branch check.
        storeUserInfo.userName = openId;
        storeUserInfo.userInputName = openId;
        storeUserInfo.userPass = token;
        storeUserInfo.userNickName = nickName;
        isHaveTryHTTPRequest = true;
        storePlatType = type;
        isHaveUserInfo = false;
        isHaveToken = false;
        HTTPRequestType = ConnectionHTTPType.Login;
    }

    public void triggerSollaRenAuthLogin(LocalAuthInfo info)
    {
        triggerSollaRenAuthLogin((LoginPlatType)info.authType, info.userOpenId, info.accessTonken, info.userNickName);
    }



    #endregion
}
