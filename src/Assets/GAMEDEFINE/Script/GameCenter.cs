/*
 * Part of GameCenter that starts user login, registration, password change and charge flows,
 * picking each path from NowBranchSetting.type and the fork settings. Most entry points stage
 * request data on SystemConnectionStatus and then either start a worker
 * (GameCenterLoginWorker.StartLogin or GameCenterHttpWorker.StartHttpCall) or send a message
 * through POST.MsgOut. Third-party auth happens in two phases. A Start or on...GetAuth method sets
 * IsOnBackStageAction and arms a timeout, and the matching UserOn...AuthResult callback clears the
 * flag, drops the result if the timeout already fired, and otherwise logs in with the returned
 * openid and token. Static flags such as IsUserAutoLogin, IsNeedToSaveAutoLoginInfo and
 * UserAutoLoginType carry auto-login state between these calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zalretec;

public partial class GameCenter : MonoBehaviour
{
	#region USER LOGIN		
	/// <summary>
	/// Password login for the current branch. A null name or password reports a SYSTEM error on the
	/// LoginServer message instead of logging in; empty strings are not rejected here. Branches
	/// outside the three switch cases do nothing after the credential handling.
	/// </summary>
	public static void LoginUser (string name, string password, LoginPlatType loginType = LoginPlatType.EvroTix, bool saveLoginInfo = false)
	{
		if (name != null && password != null) {
			// Visitor logins leave the stored prefs and LocalUserInfo untouched. Other logins
			// always store the remember choice, and write the DES-encrypted name and password only
			// when saveLoginInfo is true.
			if(loginType != LoginPlatType.Visitor){
				SavePrefsSettings (PrefsSettingKey.IsStoreUserInfo, saveLoginInfo);
				if (saveLoginInfo) {
					SavePrefsSettings (PrefsSettingKey.StoreUserName, EncryptTool.DesEncrypt (name, GS.LocalStorageMD5Key));
					SavePrefsSettings (PrefsSettingKey.StoreUserPass, EncryptTool.DesEncrypt (password, GS.LocalStorageMD5Key));
				}
				LocalUserInfo.updateInfo (name, password, saveLoginInfo);
			}
			
			switch (NowBranchSetting.type) {
			case BranchIdentifier.EvroTix:
				// During an auto-login only the progress flag is set, so the save flag and login
				// type from the earlier login are kept. Otherwise the info is marked for saving
				// for an EvroTix login with saveLoginInfo, or for any Visitor login. For example,
				// EvroTix with saveLoginInfo false gives isNeedSave false.
				if(IsUserAutoLogin){
					IsUserAutoLoginProgress = true;
				}else{
					bool isNeedSave = false;
					if(loginType == LoginPlatType.EvroTix && saveLoginInfo){
						isNeedSave = true;
					}
					if(loginType == LoginPlatType.Visitor){
						isNeedSave = true;
					}
					IsNeedToSaveAutoLoginInfo = isNeedSave;
					IsUserAutoLoginProgress = false;
					UserAutoLoginType = loginType;
				}
				
				// The request is staged first and the login worker is started afterwards. The
				// SelteLor and Torteza cases call trigger methods instead and do not start the
				// worker here.
				SystemConnectionStatus.actionEvroTixLogin (name, password, loginType);
				GameCenterLoginWorker.StartLogin ();	
				break;
			case BranchIdentifier.SelteLor:
				SystemConnectionStatus.triggerSelteLorLogin (name, password, loginType);
				break;
			case BranchIdentifier.Torteza:
				SystemConnectionStatus.triggerTortezaLogin (name, password, loginType);
				break;			
			}
		} else {
			UserOnErrorRespones (NetMessageType.LoginServer, ErrorDefine.SYSTEM, true);
		}
	}

	/// <summary>
	/// Parameterless login. On Torteza it needs more than one command-line argument and logs in as
	/// TortezaVisitor with the name and sign held in commandLineArgs; otherwise it reports
	/// NO_COMMAND_LINE_ARGS. Every other branch logs in with the device UDID as name and a fixed
	/// password, using the branch's visitor login type.
	/// </summary>
	public static void LoginUser ()
	{
		if(IsNowBranch(BranchIdentifier.Torteza)){
			if(CommandLineArgsList != null && CommandLineArgsList.Length > 1){
				SystemConnectionStatus.triggerTortezaLogin(SystemConnectionStatus.commandLineArgs.userName, SystemConnectionStatus.commandLineArgs.userSign, LoginPlatType.TortezaVisitor);
			}else{
				UserOnErrorRespones(NetMessageType.TokenLogin, ErrorDefine.NO_COMMAND_LINE_ARGS, true);
			}
		}else{
			string name = GetUDID();
			LoginUser( name, "LocalLogin", NowBranchSetting.GetLoginPlatType(BranchLoginType.Visitor));		
		}
	}
	
	/// <summary>
	/// SMS login passes the phone number and code as name and password. It bypasses LoginUser, so
	/// no prefs are saved and the auto-login flags stay as they are.
	/// </summary>
	public static void LoginUserWithSMS(string phoneNumber, string phoneCode){
		SystemConnectionStatus.actionEvroTixLogin (phoneNumber, phoneCode, LoginPlatType.SMS);
		GameCenterLoginWorker.StartLogin ();	
	}
	
	/// <summary>
	/// WeChat login after auth. Outside auto-login, the info is marked for saving only in the
	/// OriginalVersion fork, and Sollaren gets its own WeChat login type. The request sends
	/// UserAutoLoginType, so during auto-login the type stored by the earlier login is reused.
	/// </summary>
	public static void LoginUserWithWX(string openId, string token, string nickName){
		if(IsUserAutoLogin){
			IsUserAutoLoginProgress = true;
		}else{
			IsNeedToSaveAutoLoginInfo = IsNowFork(ForkIdentifier.OriginalVersion);
			IsUserAutoLoginProgress = false;
			
			switch(NowBranchSetting.type){
				case BranchIdentifier.EvroTix:
				UserAutoLoginType = LoginPlatType.WeChat;
				break;
				case BranchIdentifier.Sollaren:
				UserAutoLoginType = LoginPlatType.SollaRenWeChat;
				break;
				default:
				UserAutoLoginType = LoginPlatType.WeChat;
				break;
			}
		}	
			
		SystemConnectionStatus.actionEvroTixLogin (openId, token, UserAutoLoginType, nickName);
		GameCenterLoginWorker.StartLogin ();	
	}
	
	/// <summary>
	/// Outside auto-login, QQ login always marks the info for saving. Unlike the WeChat path, it
	/// always sends LoginPlatType.QQ whatever UserAutoLoginType holds.
	/// </summary>
	public static void LoginUserWithQQ(string openId, string token, string nickName){
		if(IsUserAutoLogin){
			IsUserAutoLoginProgress = true;
		}else{
			IsNeedToSaveAutoLoginInfo = true;
			IsUserAutoLoginProgress = false;
			UserAutoLoginType = LoginPlatType.QQ;
		}

		SystemConnectionStatus.actionEvroTixLogin (openId, token, LoginPlatType.QQ, nickName);
		GameCenterLoginWorker.StartLogin ();
	}
	
	/// <summary>
	/// Fork login takes its type from NowForkInfo.loginType and leaves the auto-login flags alone.
	/// </summary>
	public static void LoginUserWithFork(string openId, string token, string nickName){
		SystemConnectionStatus.actionEvroTixLogin (openId, token, NowForkInfo.loginType, nickName);
		GameCenterLoginWorker.StartLogin ();
	}
	
	
	/// <summary>
	/// Marks that the app is waiting on an outside auth step and arms a timeout of 120 tagged
	/// ForkAuth. UserOnForkAuthResult later checks and clears that timeout.
	/// </summary>
	public static void onEvroTixUserGetForkAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.ForkAuth);
	}
	
	/// <summary>
	/// Same as the fork version but tagged WechatAuth, which UserOnWechatAuthResult checks and
	/// clears.
	/// </summary>
	public static void onEvroTixUserGetWeChatAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WechatAuth);
	}
	
	/// <summary>
	/// Same pattern tagged QQAuth, checked and cleared by UserOnQQAuthResult.
	/// </summary>
	public static void onEvroTixUserGetQQAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.QQAuth);
	}
	
	/// <summary>
	/// Every branch except Sollaren uses the EvroTix WeChat auth. Both methods end in the same flag
	/// and the same WechatAuth timeout.
	/// </summary>
	public static void StartWechatLogin(){
		switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
			onEvroTixUserGetWeChatAuth();			
			break;
			case BranchIdentifier.Sollaren:
			onSollarenUserGetWeChatAuth();
			break;
			default:
			onEvroTixUserGetWeChatAuth();
			break;
		}
	}
	
	/// <summary>
	/// Both cases call the same method, so QQ auth starts the same way on every branch.
	/// </summary>
	public static void StartQQLogin(){
		switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
				onEvroTixUserGetQQAuth();
				break;
			default:
				onEvroTixUserGetQQAuth();
				break;
		}
	}
	
	/// <summary>
	/// On EvroTix, a fork set to guest login skips auth and logs in as Visitor, with the stored
	/// UDID as name and the fork type name as password, so nothing is saved to prefs. Other forks
	/// on EvroTix, and every other branch, wait for fork auth instead.
	/// </summary>
	public static void StartForkLogin(){
		switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
				
				if(NowForkInfo.isUsingGuestLogin){
					LoginUser(SystemConnectionStatus.storeUDID, NowForkInfo.type.ToString(), LoginPlatType.Visitor);
				}else{					
					onEvroTixUserGetForkAuth();
				}
				break;
			default:
				onEvroTixUserGetForkAuth();
				break;
		}
	}	
	
	/// <summary>
	/// Identical in effect to onEvroTixUserGetWeChatAuth: sets the background flag and arms the
	/// WechatAuth timeout.
	/// </summary>
	public static void onSollarenUserGetWeChatAuth(){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WechatAuth);
	}
	
	/// <summary>
	/// Sollaren login by type. Visitor logs in at once with the stored UDID and a fixed password.
	/// QQ and Weibo go through the cached auth in startSollaRenLogin. WeChat only starts the login
	/// worker, with no staging call here. Any other type does nothing.
	/// </summary>
	public static void StartSollaRenLogin(LoginPlatType loginType = LoginPlatType.SollaRenVisitor){
		switch(loginType){
			case LoginPlatType.SollaRenVisitor:
				
				SystemConnectionStatus.actionSollaRenAuthLogin(LoginPlatType.SollaRenVisitor, SystemConnectionStatus.storeUDID, "SollaRenLocal", string.Empty);
				GameCenterLoginWorker.StartLogin ();
				break;
			case LoginPlatType.SollaRenQQ:
				startSollaRenLogin(loginType);
				break;
			case LoginPlatType.SollaRenWeibo:
				startSollaRenLogin(loginType);
				break;
			case LoginPlatType.SollaRenWeChat:
				GameCenterLoginWorker.StartLogin ();
				break;
		}
	}
	
	/// <summary>
	/// Reuses the saved auth for this type when one exists and has not expired; the enum value cast
	/// to int is its key in LocalUserAuth. An expired auth triggers a new auth HTTP call and is
	/// removed, and the shortened list is written back to prefs so it is not read again after a
	/// restart. With no saved auth, only the HTTP call is made.
	/// </summary>
	private static void startSollaRenLogin(LoginPlatType loginType){
		if (LocalUserAuth.IsHaveAuth((int) loginType)) {
			LocalAuthInfo info = LocalUserAuth.GetAuthInfo((int) loginType);
			if (!info.IsOverExpire ()) {
				SystemConnectionStatus.actionSollaRenAuthLogin (info);
				GameCenterLoginWorker.StartLogin ();	
			}else{
				SystemConnectionStatus.actionSollaRenGetAuth(loginType);
				GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.SollaRenGetAuth);
				LocalUserAuth.RemoveAuthInfo((int) loginType);
				SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
			}
		}else{
			SystemConnectionStatus.actionSollaRenGetAuth(loginType);
			GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.SollaRenGetAuth);
		}
	}
	
	/// <summary>
	/// Ends the loading display and sets UserCancelSollaRenLogin for later checks.
	/// </summary>
	public static void CancelSollaRenLogin(){
		GameCenter.WINDOW.LoadingEnd ();
		UserCancelSollaRenLogin = true;
	}
	
	/// <summary>
	/// Stores the auth that Sollaren returned and persists the whole auth list, which
	/// startSollaRenLogin reads back by type.
	/// </summary>
	public static void GotSollaRenAuthLogin(LocalAuthInfo info){
		LocalUserAuth.AddAuthInfo (info);
		SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
	}
	
	/// <summary>
	/// Goes back to the login scene only when NowForkInfo.resetAuthGoLogin is set; otherwise it
	/// only logs.
	/// </summary>
	public static void ResetForkAuth(){
		Debug.Log ("[GAMECENTER] Reset Fork Auth Info!");
		
		if (NowForkInfo.resetAuthGoLogin) {
			GotoLoginScene (true);
		}
	}
	
	/// <summary>
	/// Only logs; no state changes.
	/// </summary>
	public static void NotifyForkLoginReady(){
		Debug.Log ("[GAMECENTER] Notify Fork Login Ready!");
	}
	
	/// <summary>
	/// Parses a JSON auth result and passes it on. The try also wraps the handler call, so a parse
	/// failure and any exception thrown while handling the parsed result are both reported as
	/// WECHAT_AUTH_FAIL.
	/// </summary>
	public static void UserOnWechatAuthResult(string json){
		try {
            AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnWechatAuthResult(info);
		} catch (Exception e) {
			Debug.Log ("[GAMECENTER] Get Message :: WeChat Auth :: JSON Error :"+e.ToString());
            UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
		}
	}
	
	/// <summary>
	/// A result arriving after the timeout fired is dropped; otherwise the timeout is cleared
	/// before the code is handled. Code 0 needs a non-empty openid and access_token and logs in
	/// with the URL-escaped nick name. Codes -1, -2 and -4 report fail, cancel and cannot-start.
	/// </summary>
	public static void UserOnWechatAuthResult(AndroidTransWeChatAuthResultInfo result){
		// Cleared even when the result is then dropped for timeout.
		IsOnBackStageAction = false;
		if(SystemConnectionStatus.isTriggerdTimeout){
			Debug.Log("[GAMECENTER] Wechat Auth Droped For Timeout!");
			return;
		}
		
		SystemConnectionStatus.triggerClearTimeOut();

		switch (result.result) {
		case 0:
			// A code of 0 with a missing openid or token reports an error but, unlike the failure
			// codes, does not return to the login interface.
			if (result.access_token != null && result.access_token != "" && result.openid != null && result.openid != "") {
				LoginUserWithWX(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));
			}else{
				Debug.Log ("[GAMECENTER] Get Message :: WeChat Auth :: Info Error : Missing Item");	
				UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
			}
			break;
		case -1:
			Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Fail");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
			break;
		case -2:
			Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Cacel");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CACEL));
			break;
		case -4:
			Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Can Not Start");
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CANNOTSTART));
			break;
		}

		// Every nonzero code returns to the login interface, including codes not listed above,
		// which report no error.
		if(result.result != 0){
			GameCenterLoginWorker.OnSetLoginInterface();
		}
	}
	
	/// <summary>
	/// QQ results use the same result type as WeChat and map a parse or handling exception to
	/// QQ_AUTH_FAIL.
	/// </summary>
	public static void UserOnQQAuthResult(string json){
		try {
            AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnQQAuthResult(info);
		} catch (Exception e) {
			Debug.Log ("[GAMECENTER] Get Message :: QQ Auth :: JSON Error :"+e.ToString());
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
		}
	}
	
	/// <summary>
	/// Same flow as the WeChat handler, with QQ error texts and LoginUserWithQQ on success.
	/// </summary>
	public static void UserOnQQAuthResult(AndroidTransWeChatAuthResultInfo result){
		IsOnBackStageAction = false;
		if(SystemConnectionStatus.isTriggerdTimeout){
			Debug.Log("[GAMECENTER] QQ Auth Droped For Timeout!");
			return;
		}
		
		SystemConnectionStatus.triggerClearTimeOut();
		
		switch (result.result) {
			case 0:
				if (result.access_token != null && result.access_token != "" && result.openid != null && result.openid != "") {
					LoginUserWithQQ(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));
				}else{
					Debug.Log ("[GAMECENTER] Get Message :: QQ Auth :: Info Error : Missing Item");	
					UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
				}
				break;
			case -1:
				Debug.Log("[GAMECENTER] Get Message :: QQ Auth Fail");
				UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
				break;
			case -2:
				Debug.Log("[GAMECENTER] Get Message :: QQ Auth Cacel");
				UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CACEL));
				break;
			case -4:
				Debug.Log("[GAMECENTER] Get Message :: QQ Auth Can Not Start");
				UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CANNOTSTART));
				break;
		}
		
		if(result.result != 0){
			GameCenterLoginWorker.OnSetLoginInterface();
		}
	}
		
	/// <summary>
	/// Fork results are parsed the same way, and any exception is reported as FORK_AUTH_FAIL.
	/// </summary>
	public static void UserOnForkAuthResult(string json){
		try {
            AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo>(json);
			UserOnForkAuthResult(info);
		} catch (Exception e) {
			Debug.Log ("[GAMECENTER] Get Message :: Fork Auth :: JSON Error :"+e.ToString());
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
		}
	}
	
	/// <summary>
	/// Follows the WeChat pattern but handles only 0, -1 and -2, and no code returns to the login
	/// interface here.
	/// </summary>
	public static void UserOnForkAuthResult(AndroidTransWeChatAuthResultInfo result){
		IsOnBackStageAction = false;
		if(SystemConnectionStatus.isTriggerdTimeout){
			Debug.Log("[GAMECENTER] FORK Auth Droped For Timeout!");
			return;
		}		
		
		SystemConnectionStatus.triggerClearTimeOut();
		
		switch (result.result) {
		case 0:			
			if (result.access_token != null && result.access_token != "" && result.openid != null && result.openid != "") {
				LoginUserWithFork(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));	
			}else{
				Debug.Log ("[GAMECENTER] Get Message :: Fork Auth :: Info Error : Missing Item");	
				UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
			}
			break;
		case -1:
			Debug.Log("[GAMECENTER] Get Message :: Fork Auth Fail");
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
			break;
		case -2:
			Debug.Log("[GAMECENTER] Get Message :: Fork Auth Cacel");
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_CANCEL));
			break;
		}
	}
	
	/// <summary>
	/// On Sollaren, drops the saved QQ auth and persists the list before refreshing the auth
	/// status. On other branches only the refresh runs.
	/// </summary>
	public static void CancelQQAuth(){
		Debug.Log("[GAMECENTER] Cancel QQ Auth Status.");	
		if(IsNowBranch(BranchIdentifier.Sollaren)){
			LocalUserAuth.RemoveAuthInfo((int) LoginPlatType.SollaRenQQ);
			SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
		}
		GetLocalAuthStatus();
	}
	
	/// <summary>
	/// No saved auth is removed for WeChat; only the status is refreshed.
	/// </summary>
	public static void CancelWeChatAuth(){
		Debug.Log("[GAMECENTER] Cancel WeChat Auth Status.");		
		GetLocalAuthStatus();
	}

	/// <summary>
	/// Same as CancelQQAuth, but for the saved Weibo auth.
	/// </summary>
	public static void CancelWeiboAuth(){
		Debug.Log("[GAMECENTER] Cancel Weibo Auth Status.");
		if (IsNowBranch(BranchIdentifier.Sollaren)) {
			LocalUserAuth.RemoveAuthInfo ((int)LoginPlatType.SollaRenWeibo);
			SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
		}
		GetLocalAuthStatus();
	}
	
	/// <summary>
	/// Only logs; the passed value is not read.
	/// </summary>
	public static void NotifyForkUserInfo(string userInfo){
		Debug.Log ("[GAMECENTER] Notify Fork User Info!");
	}
	
	/// <summary>
	/// Only logs; the passed value is not read.
	/// </summary>
	public static void NotifyUserId(string puid){
		Debug.Log ("[GAMECENTER] Notify Now Login User ID!");
	}
	#endregion
	
	#region USER REGISTER
	/// <summary>
	/// Asks the trigger to send a phone code for fast registration. A false return is reported as
	/// WRONG_COPY on the fast-register code HTTP type.
	/// </summary>
	public static void onEvroTixUserSendPhoneCodeForFastRegister(string phoneNumber){
		if(!SystemConnectionStatus.triggerEvroTixSendPhoneCode (phoneNumber, ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
	}

	/// <summary>
	/// Same as the fast version, but also passes the ID card, email and user name, and reports on
	/// the normal-register code type.
	/// </summary>
	public static void onEvroTixUserSendPhoneCodeForNormalRegister(string phoneNumber, string idCard, string email, string userName){
		if(!SystemConnectionStatus.triggerEvroTixSendPhoneCode (phoneNumber, ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode, idCard, email, userName)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}
	}
	
	/// <summary>
	/// For SMS login the code request is staged and sent directly, with no return value to check.
	/// </summary>
	public static void onEvroTixUserSendPhoneCodeForComfirmLogin(string phoneNumber){
		SystemConnectionStatus.actionEvroTixSendPhoneCode (phoneNumber, ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode);
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode);
	}
	
	/// <summary>
	/// A false return from the fast-register trigger is reported as WRONG_COPY and no other step
	/// follows.
	/// </summary>
	public static void onEvroTixUserFastRegister(string phoneNumber, string phoneCode, string userPass){
		if(!SystemConnectionStatus.triggerEvroTixFastRegister (phoneNumber, phoneCode, userPass)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixFastRegister, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}	
	}

	/// <summary>
	/// Same pattern as fast registration, with the extra identity fields passed to the trigger.
	/// </summary>
	public static void onEvroTixUserNormalRegister(string userName, string idCard, string email, string phoneNumber, string phoneCode, string userPass){
		if(!SystemConnectionStatus.triggerEvroTixNormalRegister (userName, idCard, email, phoneNumber, phoneCode, userPass)){
			UserOnErrorRespones(ConnectionHTTPType.EvroTixNormalRegister, DD.GetErrorText(ErrorDefine.WRONG_COPY));
		}	
	}
	
	public static void onEvrotixUserGetPhoneBindStatus(){
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixGetBindPhoneStatus);
	}
	
	/// <summary>
	/// Stages the phone number for a bind code, then starts the matching HTTP call.
	/// </summary>
	public static void onEvroTixUserSendPhoneCodeForBindPhone(string phoneNumber){
		SystemConnectionStatus.actionEvroTixSendPhoneCode (phoneNumber, ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode);
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode);
	}
	
	/// <summary>
	/// The third value staged for binding is a fixed literal, not user input.
	/// </summary>
	public static void onEvroTixUserBindPhone(string phoneNumber, string phoneCode){
		SystemConnectionStatus.actionEvroTixBindPhone (phoneNumber, phoneCode, "123456");
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixBindPhone);
	}
			
	/// <summary>
	/// Clears the remember-user preference and LocalUserInfo, stages the nick name, and then runs
	/// the pre-login step as an EvroTix login with its last flag set to true. The nick name is
	/// staged before triggerBeforeLogin runs.
	/// </summary>
	public static void RegisterUser (string name, string password, string nickName = null)
	{
		SavePrefsSettings (PrefsSettingKey.IsStoreUserInfo, false);
		LocalUserInfo.updateInfo (false);
		SystemConnectionStatus.triggerRigisterWithNickName (nickName);
		SystemConnectionStatus.triggerBeforeLogin (name, password, LoginPlatType.EvroTix, true);
	}
	
	/// <summary>
	/// Visitor and WeChat accounts are refused with their own error before any request is made.
	/// Only the EvroTix branch sends the change; other branches do nothing.
	/// </summary>
	public static void onUserModifyLoginPassword(string oldPass, string newPass){
		if(SystemConnectionStatus.isVisitorLogin){
			UserOnErrorRespones (ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
			return;
		}
		if(SystemConnectionStatus.isWechatLogin){
			UserOnErrorRespones (ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
			return;
		}
		
		switch (NowBranchSetting.type) {
		case BranchIdentifier.EvroTix:
			SystemConnectionStatus.actionEvroTixModifyPassword(oldPass, newPass);
			GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixModifyLoginPassword);	
			break;
		}
	}
	
	/// <summary>
	/// Uses the same staging call as the login password with a different HTTP type, and has no
	/// visitor or WeChat check.
	/// </summary>
	public static void onUserModifySecondPassword(string oldPass, string newPass){
		switch (NowBranchSetting.type) {
			case BranchIdentifier.EvroTix:
				SystemConnectionStatus.actionEvroTixModifyPassword(oldPass, newPass);
				GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixModifySceondPassword);			
			break;
		}
	}
	#endregion
	
	#region USER CHARGE 
	/// <summary>
	/// Runs when the PC diamond alert is confirmed. It sends an order with the amount saved in
	/// NowPCBuyDiamondRMB and a new GUID string as the order id, then starts the loading display.
	/// </summary>
	private static void onEvroTixUserChargeDiamondPCComfirm(){
        POST.MsgOut(NetMessageType.EvroTixOrder, NowPCBuyDiamondRMB, 2, Guid.NewGuid().ToString(), "6");
		GameCenter.WINDOW.LoadingStart ();
	}

	/// <summary>
	/// When isOutMessageProtectTime refuses the EVROTIXCHECKMONEY key, nothing is sent. Otherwise
	/// it sets the check flag, sends BankJoin and starts the money-check timer.
	/// </summary>
	public static void onEvroTixUserCheckMoney(){
        if (isOutMessageProtectTime("EVROTIXCHECKMONEY"))
        {
            IsOnEvroTixCheckMoney = true;
            POST.MsgOut(NetMessageType.BankJoin);
            TIMER.StartCheckMoney();
        }
	}
	
	/// <summary>
	/// Builds the PC pay URL from the stored user name, swaps every "fenvivan" token for
	/// MainDomainName, and opens it through Application.OpenURL.
	/// </summary>
	public static void onEvroTixUserPCCharge(){
		string payUrl = "http://pay.fenvivan.example/pay/Alipay.aspx?game=3DFish&username="+SystemConnectionStatus.storeUserInfo.userName;	
		payUrl = payUrl.Replace("fenvivan",MainDomainName);
		
		Application.OpenURL(payUrl);
	}
	
	/// <summary>
	/// The charge URL is the OnlineChargeUrl server setting with the user's gameid appended as a
	/// query value, after the same domain token replacement.
	/// </summary>
	public static string onEvroTixUserGetIosChargeUrl(){
		string chargeUrl = NowBranchSetting.GetServerSetting ("OnlineChargeUrl") + "?gameid=" + NowUser.gameid;
		chargeUrl = chargeUrl.Replace ("fenvivan", MainDomainName);
		Debug.Log ("[GAMECENTER] IOS Charge Url : " + chargeUrl);
		return chargeUrl;
	}
	
	/// <summary>
	/// Stages the client id from the scan, then starts the login-from-mobile HTTP call.
	/// </summary>
	public static void onEvroTixUserScanForLoginPc(string clientId){
		SystemConnectionStatus.actionEvroTixLoginFromMobile (clientId);
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixLoginFromMobile);
	}
		
	/// <summary>
	/// EvroTix returns at once, and Torteza sends a Buy message with the goods price. Sollaren
	/// stages a pay order with the filiation pay type, sends the get-order message with the staged
	/// game id, goods id and pay type, and sets IsPostWaitingForGetOrderResult.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsCoin(UnionGoodsInfo goods, ChargePlatType platType){		
		switch (NowBranchSetting.type) {
		case BranchIdentifier.EvroTix:
			return;
		case BranchIdentifier.Torteza:
			POST.MsgOut (NetMessageType.Buy, goods.rmbValue, 1);	
			break;
		case BranchIdentifier.Sollaren:
			SystemConnectionStatus.actionSollaRenGetPayOrder(goods, NowFiliationInfo.payType);
			POST.MsgOut (NetMessageType.SollaRenGetOrder, SystemConnectionStatus.storeGameId, "0", NowBranchSetting.nowVersionString, SystemConnectionStatus.storeUnionGoodsId, SystemConnectionStatus.storePayType.ToString());
			IsPostWaitingForGetOrderResult = true;
			break;
		}
	}
	
	/// <summary>
	/// payment stays "1" for every platform except WeChat, which sets "2". For example, paytype 2
	/// and rmbValue 30 give the base URL followed by
	/// ?devicetype=...&amp;gameid=&lt;puid&gt;&amp;paytype=2&amp;paymoney=30&amp;mjid=&lt;iosURLScheme&gt;.
	/// The domain token is replaced after the whole string is built.
	/// </summary>
	public static string onEvroTixGetIosWebChargeUrl(UnionGoodsInfo goods, ChargePlatType platType){
		string payment = "1";
		
		switch(platType){
			case ChargePlatType.Ali:
				payment = "1";
				break;
			case ChargePlatType.WeChat:
				payment = "2";
				break;
		}	
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(NowBranchSetting.GetServerSetting ("OnlineChargeUrl"))
	   .Append ("?")
		.Append ("devicetype=").Append (SystemConnectionStatus.storeDeviceType).Append ("&")
		.Append ("gameid=").Append (NowUser.puid).Append ("&")
		.Append ("paytype=").Append (payment).Append ("&")
		.Append ("paymoney=").Append (goods.rmbValue.ToString ()).Append ("&");
		sb.Append ("mjid=").Append (NowBranchSetting.iosURLScheme);
		string chargeUrl = sb.ToString().Replace("fenvivan", MainDomainName);
		Debug.Log ("[GAMECENTER] Now Web Charge Url : " + chargeUrl);
		return chargeUrl;
	}

	public static void onEvroTixUserChargeFirstChargePackage(ChargePlatType platType){
	}

	/// <summary>
	/// Same URL shape as onEvroTixGetIosWebChargeUrl, but paymoney is fixed at 10 and an extra
	/// from=8 pair is added for the first-charge package.
	/// </summary>
	public static string onEvroTixGetFirstChargePackageWebChargeUrl(ChargePlatType platType){
		string payment = "1";//支付类型:1 = 支付宝、2 = 微信、3 = 苹果
		
		switch(platType){
			case ChargePlatType.Ali:
				payment = "1";
				break;
			case ChargePlatType.WeChat:
				payment = "2";
				break;
		}
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(NowBranchSetting.GetServerSetting ("OnlineChargeUrl"))
			.Append ("?")
			.Append ("devicetype=").Append (SystemConnectionStatus.storeDeviceType).Append ("&")
			.Append ("gameid=").Append (NowUser.puid).Append ("&")
			.Append ("paytype=").Append (payment).Append ("&")
			.Append ("paymoney=").Append ("10").Append ("&")
			.Append ("from=").Append ("8").Append ("&");
		sb.Append ("mjid=").Append (NowBranchSetting.iosURLScheme);
		string chargeUrl = sb.ToString().Replace("fenvivan", MainDomainName);
		Debug.Log ("[GAMECENTER] Now Web Charge Url (First Charge Package): " + chargeUrl);
		return chargeUrl;
	}

	/// <summary>
	/// Saves the price for the confirm callback, ends loading, and shows a confirm alert. Only
	/// confirming runs onEvroTixUserChargeDiamondPCComfirm, which sends the order.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsDiamond(UnionGoodsInfo goods){
		NowPCBuyDiamondRMB = goods.rmbValue;
		GameCenter.WINDOW.LoadingEnd ();
		ALERT.CreatAlertBox (DD.GetText ("S_PCBuyDiamondComfirm", new string[0]), 
		                     onEvroTixUserChargeDiamondPCComfirm, 
		                     DD.GetText("T_NormalAlert"),                                    
		                     "确定",
		                     "取消");			
	}
	
	/// <summary>
	/// When isOutMessageProtectTime allows the UNIONGOODSGETGOODS key, it arms a timeout of 30 and
	/// fetches goods, by HTTP on EvroTix or by message on Sollaren. When the key is refused, it
	/// replays instead: EvroTix reapplies NowStoreStatus and Sollaren refreshes the shop directly.
	/// The timeout is armed before the switch, so other branches arm it but fetch nothing.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsRequestMarket(){
		Debug.Log ("[GAMECENTER] Request Market");				
		if(isOutMessageProtectTime("UNIONGOODSGETGOODS")){
			SystemConnectionStatus.triggerSetTimeOut(30, SystemTimeOutIssue.UnionGoodsGetGoods);
			switch (NowBranchSetting.type) {
			case BranchIdentifier.EvroTix:
				GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixUnionGoodsGetGoods, 10000);
				break;
			case BranchIdentifier.Sollaren:
				POST.MsgOut (NetMessageType.SollaRenGoodsList, SystemConnectionStatus.storeGameId, "0", NowBranchSetting.nowVersionString);
				break;		
			}		
		}else{
			switch (NowBranchSetting.type) {
			case BranchIdentifier.EvroTix:
				onEvroTixUserChargeUnionGoodsStatus(NowStoreStatus);
				break;
			case BranchIdentifier.Sollaren:
				onEvroTixUserChargeUnionGoodsGotGoods();
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears the timeout and removes the UNIONGOODSGETGOODS entry from MessageProtectTimeList, the
	/// key the market request checks.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsCancelRequestMarket(){
		SystemConnectionStatus.triggerClearTimeOut();
		if (MessageProtectTimeList.ContainsKey ("UNIONGOODSGETGOODS")) {
			MessageProtectTimeList.Remove("UNIONGOODSGETGOODS");
		}
	}
	
	/// <summary>
	/// Keeps the status for later replays. A status of 0 sets IsShowAppleStore, and 1 and 2 turn
	/// IsUseHeepayForWeChat off and on. Other values change no flag, but every value ends in a shop
	/// refresh.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsStatus(int status){
		NowStoreStatus = status;
		switch (status) {
		
		case 0:
			IsShowAppleStore = true;
			break;
		case 1:
			IsUseHeepayForWeChat = false;
			break;
		case 2:
			IsUseHeepayForWeChat = true;
			break;
		}	
		onEvroTixUserChargeUnionGoodsGotGoods();
	}
	
	/// <summary>
	/// Clears the market timeout and refreshes the shop window.
	/// </summary>
	public static void onEvroTixUserChargeUnionGoodsGotGoods(){
		SystemConnectionStatus.triggerClearTimeOut();
		WINDOW.OnRefreshSpecial(WindowType.ShopWindow);
	}
	
	/// <summary>
	/// Only sets the background flag and arms the PayMoneyWechat timeout.
	/// </summary>
	public static void onEvroTixUserChargeMoney(string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyWechat);
	}
	
	/// <summary>
	/// Sends the order with the staged pay amount and buy type under code "5". It then calls
	/// onCheckOrderFail with the same order, the amount times 100 and that code as an int; for
	/// example, storePayMoney 6 gives 600.
	/// </summary>
	public static void onEvroTixUserChargeMoneyWeChatHeePay(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut (120, SystemTimeOutIssue.PayMoneyWechatHeePay);
		POST.MsgOut (NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, "5");
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, 5);
	}
	
	/// <summary>
	/// Same as the HeePay path but with the PayMoneyAli timeout and code 2.
	/// </summary>
	public static void onEvroTixUserChargeMoneyAli(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyAli);
		POST.MsgOut (NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, "2");
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, 2);
	}
	
	/// <summary>
	/// The fork's order type string is sent as it is and also parsed to int for onCheckOrderFail. A
	/// non-numeric value throws FormatException after the order message has already been sent.
	/// </summary>
	public static void onEvroTixUserChargeMoneyFork(string order, string json){
		IsOnBackStageAction = true;
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyFork);
		POST.MsgOut (NetMessageType.EvroTixOrder,  SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType,order, NowForkInfo.messageEvroTixOrderType);
		onCheckOrderFail (order, null, SystemConnectionStatus.storePayMoney * 100, int.Parse(NowForkInfo.messageEvroTixOrderType));
	}
	
	/// <summary>
	/// Unlike the other pay paths, it neither sets IsOnBackStageAction nor calls onCheckOrderFail;
	/// it only arms the timeout and sends the order under code "3".
	/// </summary>
	public static void onEvroTixUserChargeMoneyIos(string order){
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyIos);
		POST.MsgOut (NetMessageType.EvroTixOrder,  SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType,order, "3");		
	}
	#endregion
}
