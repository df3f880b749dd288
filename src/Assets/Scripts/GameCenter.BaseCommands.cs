/*
 * Static helpers on the shared GameCenter partial class handle offline recovery, notification
 * badges, object-pool access, broadcast routing, messages from the Android host, skill timing,
 * bullet ids, login notices, per-message send throttling and PlayerPrefs storage. They all read
 * and write static state on the class, such as NowUser, NowUserNotifySign, the mail dictionary and
 * the sound and auto-login flags, so that state has to be set up before they run. GetPrefsSettings
 * loads the stored preferences at start-up and has to run before UserAutoLogin, because
 * UserAutoLogin relies on the IsUserAutoLogin and UserAutoLoginType values it loads.
 * InitMessageProtectSystem creates both dictionaries that isOutMessageProtectTime indexes, so it
 * must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using System.Text;
using Zalretec;

public partial class GameCenter:MonoBehaviour
{
	/************************************************
	 ********* 基础命令组
	 ************************************************/
	//不明原因的离线
	public static void NetworkOnOffline(){
		//当前有UI显示的话，一律关闭
		WINDOW.LoadingEnd();
		if(POST.IsSocketClosedOnTimeOut()){
			// On a timeout close the user only gets a warning and a route back to login, and no
			// server is blacklisted.
			ALERT.CreatWarningBox(DD.GetText("S_SystemOnOfflineByTimeOut"),()=>GotoLoginScene(true),DD.GetText("T_NormalAlert"),"确定");
		}else{
			// The current store server host becomes the only blacklist entry and replaces any
			// earlier array before the user is sent back to login.
			GameServerBlackList = new string[]{SystemConnectionStatus.storeServer.serverHost};
			ALERT.CreatWarningBox(DD.GetText("S_SystemOnOffline"),()=>GotoLoginScene(true),DD.GetText("T_NormalAlert"),"确定");
		}

	}


	//检查当前用户信箱用
	public static void CheckUserNotifySign(){
		// The sign object is created lazily so that the flag writes below never hit a null
		// reference.
		if(NowUserNotifySign==null){
			NowUserNotifySign = new UserNotifySign();
		}
		//检查是否有无副官指令
		if(NowUser.taskSign[1]!=1){
			// When the second task sign equals 1 the torpedo badge is forced off; otherwise it
			// mirrors whether the user holds a torpedo.
			NowUserNotifySign.notifyHasTorpedo=NowUser.HasTorpedo();
		}else{
			NowUserNotifySign.notifyHasTorpedo=false;
		}
		//检查是否有通票
		if(GetUserSignRecorder(UserSignRecorderType.IsFinishFirstVoucherIntro)==false&&NowUser.voucher>0){
			NowUserNotifySign.notifyHasVoucher=true;
		}else{
			NowUserNotifySign.notifyHasVoucher=false;
		}
		//是否有新邮件
		NowUserNotifySign.notifyNewMail=IsUserHasUnreadMail();
		//检查是否有新的渔场鱼种
		CheckUserNotifySignHasNewTypeFry();
		//检查是否可以显示炮台升级
		CheckUserNotifySignBatteryUpgrade();
		//检查是否可以显示购买三连炮
		CheckUserNotifySignBuyTripleGun();
		//检查是否可以显示事件列表
		if(NowBranchSetting.lobbySetting.isShowingPromoEvents){
				// The notice flag uses isUserHasUnReadEvent(true), and the hot flag combines
				// unread non-notice events with any ready event; the overall ready flag is the OR
				// of the two, so it is set if either tab has something.
				NowUserNotifySign.notifyEventNoticeHasUnRead=isUserHasUnReadEvent(true);
				NowUserNotifySign.notifyEventHotHasUnRead=isUserHasUnReadEvent(false)||IsUserHasReadyEvent();
				NowUserNotifySign.notifyEventIsReady=NowUserNotifySign.notifyEventNoticeHasUnRead||NowUserNotifySign.notifyEventHotHasUnRead;
		}else{
			// When promo events are hidden, all three event flags are cleared so that no stale
			// badge remains.
			NowUserNotifySign.notifyEventNoticeHasUnRead=false;
			NowUserNotifySign.notifyEventHotHasUnRead=false;
			NowUserNotifySign.notifyEventIsReady=false;
		}
	}
	/// <summary>
	/// The affordability check sets the value first; PK scenes and gun value bound to user level
	/// then override it to false, so those rules win. NowUserNotifySign must already exist.
	/// </summary>
	public static void CheckUserNotifySignBatteryUpgrade(){
		NowUserNotifySign.notifyBatteryUpgrade=IsUserEnoughForBatteryUpgrade();
		if(NowSceneInfo.isPKScene||NowBranchSetting.systemSetting.gunValueBindToUserLevel){
			NowUserNotifySign.notifyBatteryUpgrade=false;
		}
	}
	public static void CheckUserNotifySignBuyTripleGun(){
		// Owning battery 1 suppresses the offer, and otherwise affordability decides; the PK scene
		// check runs last, so it overrides both branches.
		if(NowUser.IsHaveBattery(1)){
			NowUserNotifySign.notifyBuyTripleGun=false;
		}else{
			NowUserNotifySign.notifyBuyTripleGun=IsUserEnoughForBuyTripleGun();
		}
		if(NowSceneInfo.isPKScene){
			NowUserNotifySign.notifyBuyTripleGun=false;
		}
	}
	public static void CheckUserNotifySignHasNewTypeFry(){
		// The badge is true when the user holds at least one of the three listed items.
		NowUserNotifySign.notifyHasNewTypeFry=NowUser.GetItemCount("FRY_E")>0||
			NowUser.GetItemCount("FRY_F")>0||
			NowUser.GetItemCount("FRY_G")>0;
	}


	//子弹移除队列
	public static void RemoveBulletFromBulletList(){
		NowUserBulletFireCount--;
		// The counter is clamped at zero, so an extra removal (0 becomes -1, then 0) never leaves
		// the fire count negative.
		if(NowUserBulletFireCount<0){
			NowUserBulletFireCount=0;
		}
	}


	/************************************************
	 ********* 对象池绑定函数
	 ************************************************/
	public static void PutIntoPool(SystemPoolType type,Transform trans){
		//如果全局对象池中有对应对象池，那么将这个transform回收进对象池
		string poolName = getPoolName (type);
		// A null pool name means the type has no pool; the transform is then not despawned.
		if (poolName != null) {
			PathologicalGames.PoolManager.Pools [poolName].Despawn (trans);
		}
	}
	public static Transform GetFromtoPool(SystemPoolType type,Transform trans){
		//如果全局对象池中有对应对象池，那么从对象池中取出这个transform
		string poolName = getPoolName (type);
		// This returns null when the type has no pool, so callers must handle a null result.
		if (poolName != null) {
			return PathologicalGames.PoolManager.Pools [poolName].Spawn (trans);
		}
		return null;
	}
	public static Transform GetFromtoPool(SystemPoolType type,string fishId){
		//如果全局对象池中有对应对象池，那么从对象池中取出对应的鱼
		GameObject targetFish = GD.GetFishPrefab (fishId);
		// A missing prefab returns null before any pool lookup.
		if (targetFish == null) {
			return null;
		}
		string poolName = getPoolName (type);
		if (poolName != null) {
			return PathologicalGames.PoolManager.Pools [poolName].Spawn (targetFish.transform);
		}
		return null;
	}


	/************************************************
	 ********* 系统广播数据捕捉与转发
	 ************************************************/
	public static void SystemOnBroadcast(string userName,string content){
		//目前只有在大厅和游戏场景里才开放广播显示
		if (IsState(SystemStatus.Game) || IsState(SystemStatus.Lobby)) {
			// The shown text is the localized S_System label, a colon and then the content.
			WINDOW.OnBroadcast(DD.GetText("S_System")+ " : " + content);
		}
	}
	public static void SystemOnWorldSpeaker(string userName,string content){
		//目前只有在大厅和游戏场景里才开放系统广播喇叭显示
		if (IsState (SystemStatus.Game)||(IsWorldSpeakInLobby&&IsState(SystemStatus.Lobby))) {
			WINDOW.OnWorldSpeaker (content);
		}
	}
	public static void SystemOnScreenBarrage(string userName,int type,string itemId,int itemCount,string desc=null){
		//显示屏幕弹幕
		//目前只有在大厅和游戏场景里才开放屏幕弹幕显示
		if (IsState(SystemStatus.Lobby)||IsState(SystemStatus.Game)) {
			// The item id and count are wrapped in one IdWithCount before they are passed to the
			// window.
			IdWithCount item = new IdWithCount (itemId, itemCount);
			WINDOW.OnScreenBarrage (userName, type, item, desc);
		}
	}

	/************************************************
	 ********* 刷新窗口数据
	 ************************************************/
	public static void RefreshWindow(WindowType type){
		WINDOW.OnRefresh (type);
	}

	/************************************************
	 ********* 邮件查询函数
	 ************************************************/
	public static void QueryAllMail(){
		// The mail dictionary is replaced before the request, so mails added afterwards through
		// StoreUserMail rebuild the list from empty; IsOnQueryAllMail marks that a full query is
		// in progress.
		NowUserMailList = new Dictionary<string, MailInfo> ();
		IsOnQueryAllMail = true;
		POST.MsgOut (NetMessageType.MailList,1,4);
	}
	public static bool StoreUserMail(MailInfo info){
		// The mail id is the key, so a duplicate id returns false and the first stored MailInfo is
		// kept. QueryAllMail must have created the dictionary first.
		if (NowUserMailList.ContainsKey (info.id)) {
			return false;
		} else {
			NowUserMailList.Add (info.id, info);
			return true;
		}
	}



	/************************************************
	 ********* 安卓返回键的行为
	 ************************************************/
	public static void UserOnAndroidEscapeKey(){
		//根据当前场景，确认是否退出
		switch (NowSceneType) {
		case SystemSceneType.Game:
			// In the game scene the Back key opens a confirm box chosen by mode: PK ends the PK
			// route, PvP goes through the PvP quit confirmation, and any other mode returns to the
			// lobby.
			if (IsPKGameScene ()) {
				ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"),EndPKRoute,DD.GetText("T_NormalAlert"),"确定","取消");
			} else if (IsPvpGameScene ()) {
				ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"),UserOnQuitPvpSceneComfirm,DD.GetText("T_NormalAlert"),"确定","取消");
			} else {
				ALERT.CreatAlertBox(DD.GetText("S_GoToLobbyComfirm"),GotoLobbyScene,DD.GetText("T_NormalAlert"),"确定","取消");
			}

			break;
		case SystemSceneType.Lobby:
			// Auto-login is cleared before the dialog appears, so it stays off whichever button
			// the user then picks.
			CancelUserAutoLoginInfo ();
			//android上的退出，转入登陆界面
			bool isQuit = false;
			// The EvroTix branch or a command-line test login offers a real application quit; in
			// every other case the dialog returns to login.
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				isQuit = true;
			}
			if (DEBUG.IsTestCommandLineLogin) {
				isQuit = true;
			}
			if (isQuit) {
				ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"),()=>Application.Quit(),DD.GetText("T_NormalAlert"),"确定","取消");
			}else{
				ALERT.CreatAlertBox(DD.GetText("S_GoToLoginComfirm"),()=>GotoLoginScene(true),DD.GetText("T_NormalAlert"),"确定","取消");
			}
			break;
		case SystemSceneType.Login:
			// The connection status is reset before the quit dialog appears, even if the user then
			// cancels.
			SystemConnectionStatus.initNew();
			//直接退出
			ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"),QuitGame,DD.GetText("T_NormalAlert"),"确定","取消");
			break;
		}
	}

	/************************************************
	 ********* Android底层数据转换函数
	 ************************************************/
	public static void OnBaseMessage(string json){
		Debug.Log ("[GAMECENTER] Get Message ::  Info : " + json);
		// A parse failure is logged and swallowed, so malformed JSON changes no state.
		try {
			AndroidTransMessage msg=JsonUtility.FromJson<AndroidTransMessage>(json);
			OnBaseMessage(msg);
		} catch (System.Exception e) {
			Debug.Log ("[GAMECENTER] Get Message :: Error : " + e);
		}
	}
	public static void OnBaseMessage(AndroidTransMessage msg){
		//Message Type
		//消息类型大体上分成fix和mobile两种，分别使用不同的消息号区分
		//0.fix Unity发送请求退出游戏命令
		//1.fix Android发送游戏版本号
		//2.fix Android发送微信中台Mid号码
		//3.fix Android发送微信中台Sid号码
		//4.fix Android发送微信中台是否成功授权信息
		//5.fix Android发送QQ中台是否成功授权信息
		//6.fix Android发送图片二维码图像数据
		//7.fix Android发送IOS ID认证的相关信息
		//8.fix Android发送机型渠道信息
		//10.fix Android发送个推CID
		//100.mobile Android发送设备IMEI
		//101.mobile Android请求重置授权
		//102.mobile Android请求退到登陆界面
		switch (msg.type) {
		case 0:
			Application.Quit ();
			break;
		case 1:
			NowGameVersion=msg.message;
			break;
		case 2://收到Mid
			// The incoming Mid is saved on first receipt; when IsStoredMid was true at load, the
			// stored value replaces the incoming one, so the first saved Mid keeps being used.
			string storeMid = msg.message;
			if (IsStoredMid) {
				PrefsSettingKey midKey = PrefsSettingKey.StoreMid;
				storeMid = PlayerPrefs.GetString (midKey.ToString ());
			} else {
				SavePrefsSettings (PrefsSettingKey.StoreMid,storeMid);
			}
			NowBranchSetting.SetServerSetting ("Mid", storeMid);
			break;
		case 3://收到Sid
			// The Sid follows the same rule as the Mid, with IsStoredSid and the StoreSid key.
			string storeSid = msg.message;
			if (IsStoredSid) {
				PrefsSettingKey sidKey = PrefsSettingKey.StoreSid;
				storeSid = PlayerPrefs.GetString (sidKey.ToString ());
			} else {
				SavePrefsSettings (PrefsSettingKey.StoreSid,storeSid);
			}
			NowBranchSetting.SetServerSetting ("Sid", storeSid);
			break;
		case 4://收到微信授权状况
			// Only a message of exactly "0" means authorized; any other text, including null,
			// clears the flag.
			IsStoredWechatAuth = msg.message == "0";
			break;
		case 5://收到QQ授权状况
			IsStoredQQAuth = msg.message == "0";
			break;
		case 6:
			break;
		case 7:
			break;
		case 8:
			break;
		case 10:
			// The CID is both saved to PlayerPrefs and copied to SystemConnectionStatus for the
			// current session.
			SavePrefsSettings (PrefsSettingKey.GeTuiCID, msg.message);
			SystemConnectionStatus.storeGeTuiCID = msg.message;
			break;
		case 100://收到设备IMEI，无效的IMEI不储存
			string imei = msg.message;
			// A value is kept only if it is non-null, contains no asterisk and differs from both
			// fixed rejected strings; otherwise AndroidIMEI is reset to null, so no earlier value
			// remains.
			if (imei != null && imei != "cd9e459ea708a948d5c2f5a6ca8838cf" && !imei.Contains ("*") && imei != "00000000000000000000000000000000") {
				AndroidIMEI = imei;
			} else {
				AndroidIMEI = null;
			}
			break;
		case 101:
			ResetForkAuth ();
			break;
		case 102:
			//退到登陆界面
			GotoLoginScene (true);
			break;
		// Unknown message types are ignored.
		default:
			//其他情况
			break;
		}
	}

	/********************************************************
	 ******  技能符处理
	 *******************************************************/
	public static void SetSkillInfoFromServer(ServerSkillInfoList list){
		foreach (ServerSkillInfo skill in list.infos) {
			SkillType type=SkillType.Auto;
			// Each server entry is mapped by itemId to a skill type; an unmatched id keeps the
			// initial Auto type and so updates the Auto skill.
			switch (skill.itemId) {
			case "TOOLSLOCK":
				type = SkillType.Lock;
				break;
			case "TOOLSAUTO":
				type = SkillType.Auto;
				break;
			case "TOOLSRAGE":
				type = SkillType.Rage;
				break;
			case "TOOLSDIAMOND":
				type = SkillType.Diamond;
				break;
			}
			SkillSettingInfo infoForChanged = GetSkillInfo (type);
			if (infoForChanged != null) {
				// The server sends int flags, and only 1 becomes true for server, asSwitch and
				// renew.
				infoForChanged.SetValue (skill.ts, skill.diamond, skill.server==1, skill.asSwitch==1,skill.renew==1);
			}
		}
		//更新炮台持续时间
		if (NowFireStatus != null) {
			// The live fire status copies all four durations so that a running game uses the new
			// values; each GetSkillInfo result is read here without a null check.
			NowFireStatus.rageDuration = GetSkillInfo(SkillType.Rage).duration;
			NowFireStatus.autoDuration = GetSkillInfo(SkillType.Auto).duration;
			NowFireStatus.lockDuration = GetSkillInfo(SkillType.Lock).duration;
			NowFireStatus.diamondDuration = GetSkillInfo(SkillType.Diamond).duration;
		}
	}



	/********************************************************
	 ******  子弹处理相关
	 *******************************************************/
	public static string GetBulletId(){
		// The current counter is returned and then advanced, wrapping to 0 at
		// GS.BulletIdMaxNumber; with a maximum of 3, for example, ids run 0, 1, 2, 0.
		int id = nowBulletId;
		nowBulletId++;
		if (nowBulletId >= GS.BulletIdMaxNumber) {
			nowBulletId = 0;
		}
		return id.ToString();
	}
	public static string[] GetTripleBulletId(string bulletId){
		// A null id yields an array of three nulls; otherwise the result is the base id plus two
		// suffixed copies, so "7" gives "7", "7" plus the first suffix and "7" plus the second
		// suffix.
		if (bulletId == null) {
			return new string[3];
		} else {
			string[] list = new string[]{ bulletId, bulletId + GS.TripleBulletIdSuffix [0], bulletId + GS.TripleBulletIdSuffix [1] };
			return list;
		}
	}

	/********************************************************
	 ******  授权处理
	 *******************************************************/
	public static void GetLocalAuthStatus(){
		Debug.Log ("[GAMECENTER] Get Local Auth Status.");
		// The Sollaren branch reads QQ and Weibo auth from LocalUserAuth, which GetPrefsSettings
		// initialises from the stored auth JSON.
		if (IsNowBranch (BranchIdentifier.Sollaren)) {
			IsStoredQQAuth = LocalUserAuth.IsHaveAuth ((int)LoginPlatType.SollaRenQQ);
			IsStoredWeiboAuth = LocalUserAuth.IsHaveAuth ((int)LoginPlatType.SollaRenWeibo);
		} else {
			//其他的渠道目前暂无开放DIY储存授权功能
		}
	}





	/***********************************************
	 ******      IP过滤功能控制
	 ***********************************************/
	public static void SetAttributeForFiltedIP(){
	}

	/***********************************************
	 ******      每日转盘界面管理
	 ***********************************************/
	public static GameObject GetDailyDialInterface(){
		return GD.GetDailyDialInterface (NowDailyDialInterface);
	}

	/***********************************************
	 ******      用户公告相关
	 ***********************************************/
	public static void SystemNoticeBeforeLogin(int version,int showCount,string content,System.Action callback=null){
		// The incoming version is compared with the stored one. An equal version shows again
		// unless showCount is 1; a newer one is saved and shown; an older one is skipped. For
		// example, stored 3 and incoming 4 saves 4 and shows the notice; a later call with 4 and
		// showCount 1 only runs the callback.
		if (version == NowLoginNoticeVersion) {
			if (showCount != 1) {
				ALERT.CreatUrgentNotice (content, callback, DD.GetText ("T_LoginNotice"), "确定", "取消", null);
			} else {
				//当次数为1时，不断弹窗
				if (callback != null) {
					// When no box is shown, the callback runs directly so the login flow
					// continues.
					callback.Invoke();
				}
			}
		} else if (version > NowLoginNoticeVersion) {
			NowLoginNoticeVersion = version;
			SavePrefsSettings (PrefsSettingKey.LoginNoticeVersion, version);
			ALERT.CreatUrgentNotice (content, callback, DD.GetText ("T_LoginNotice"), "确定", "取消", null);
		} else {
			//当客户端版本比服务器还高的话，不再弹出公告
			if (callback != null) {
				callback.Invoke();
			}
		}
	}

	/***********************************************
	 ****      用户实名认证
	 ***********************************************/

	public static void SubmitIdVerifyInfo(string name,string id){
		// The name and id pair is stored in a static field before the HTTP call starts.
		nowUserIdSubmitInfo = new IdWithDesc(name,id);
		GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixIDVerifySubmit,5000);
	}


	/***********************************************
	 ****      用户好友数量
	 ***********************************************/
	public static int GetUserFriendsCount(){
		return UserFriendsListStorage.Length;
	}



	/***********************************************
	 ****      消息防重发系统
	 ***********************************************/
	public static void InitMessageProtectSystem(){
		// Durations are loaded from GS.MessageProtectTimeList by message id, and a duplicate id
		// there makes Add throw. The send times start empty, so the first check of each key
		// passes.
		MessageProtectDurationList = new Dictionary<string, int> ();
		foreach (IdWithCount item in GS.MessageProtectTimeList) {
			MessageProtectDurationList.Add (item.id, item.count);
		}
		MessageProtectTimeList = new Dictionary<string, System.DateTime> ();
	}
	private static bool isOutMessageProtectTime(string messageKey){
		bool returnStatus = false;
		System.DateTime nowTime = System.DateTime.Now;
		// A key seen before passes only after more milliseconds than its configured duration; a
		// key checked a second time must appear in the duration list, or the lookup throws.
		if (MessageProtectTimeList.ContainsKey (messageKey)) {
			if ((nowTime-MessageProtectTimeList[messageKey]).TotalMilliseconds>MessageProtectDurationList[messageKey]) {
				returnStatus = true;
			} else {
				returnStatus = false;
			}
		} else {
			returnStatus = true;
		}
		// Only an allowed send records the time, so a blocked attempt does not extend the wait;
		// with 1000 ms, a send at t=0 is blocked at 600 and allowed at 1001.
		if (returnStatus) {
			MessageProtectTimeList [messageKey] = nowTime;
		} else {
			Debug.Log ("Not Send Message: " + messageKey);
		}
		return returnStatus;
	}




	/***********************************************
	 ****      储存用户设置信息
	 ***********************************************/
	public static void SetSoundMusic(bool isOn){
		// Each sound setter updates the in-memory flag and saves it at once as 1 or 0.
		soundMusicOn = isOn;
		SavePrefsSettings (PrefsSettingKey.SoundMusicOn, isOn);
	}
	public static void SetSoundEffect(bool isOn){
		soundEffectOn = isOn;
		SavePrefsSettings (PrefsSettingKey.SoundEffectOn, isOn);
	}
	public static void SetSoundBullet(bool isOn){
		soundBulletOn = isOn;
		SavePrefsSettings (PrefsSettingKey.SoundBulletOn, isOn);
	}
	public static void GetPrefsSettings(){
		// For each sound flag a stored value wins; when the key is absent, the current in-memory
		// default is written so that the key exists next time.
		string key = PrefsSettingKey.SoundMusicOn.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			soundMusicOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundMusicOn, soundMusicOn);
		}

		key = PrefsSettingKey.SoundEffectOn.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			soundEffectOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundEffectOn, soundEffectOn);
		}

		key = PrefsSettingKey.SoundBulletOn.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			soundBulletOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundBulletOn, soundBulletOn);
		}

		key = PrefsSettingKey.IsUserAutoLogin.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			IsUserAutoLogin = PlayerPrefs.GetInt (key) == 1;
		} else {
			// Missing auto-login keys default to off and to the EvroTix type without writing
			// anything to storage.
			IsUserAutoLogin = false;
		}

		key = PrefsSettingKey.UserAutoLoginType.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			UserAutoLoginType=(LoginPlatType)PlayerPrefs.GetInt(key);
		} else {
			UserAutoLoginType = LoginPlatType.EvroTix;
		}

		key = PrefsSettingKey.ServerAddress.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			// Stored server addresses are applied only on the EvroTix branch; other branches
			// delete the key.
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				string json = PlayerPrefs.GetString (key);
				// The stored JSON holds nowLoginServerAddress plus the backup and game address
				// arrays; an empty array leaves the branch's existing addresses untouched.
				Hashtable json_decode = (Hashtable)MiniJSON.jsonDecode (json);
				string loginServerAddress = (string)json_decode ["nowLoginServerAddress"];

				NowBranchSetting.SetServerProvideLoginServerAddress (loginServerAddress);

				ArrayList loginServerAddressBackup = (ArrayList)json_decode ["nowLoginServerBackupAddress"];
				List<string> loginServerAddressBackupTMP = new List<string> ();
				if (loginServerAddressBackup.Count > 0) {
					foreach (string item in loginServerAddressBackup) {
						loginServerAddressBackupTMP.Add (item);
					}
				}
				string[] loginServerAddressBackupList=loginServerAddressBackupTMP.ToArray ();
				if (loginServerAddressBackupList.Length > 0) {
					NowBranchSetting.SetServerProvideLoginServerBackupAddress (loginServerAddressBackupList);
				}

				ArrayList gameServerAddress = (ArrayList)json_decode ["nowGameServerAddress"];
				List<string> gameServerAddressTMP = new List<string> ();
				if (gameServerAddress.Count > 0) {
					foreach (string item in gameServerAddress) {
						gameServerAddressTMP.Add (item);
					}
				}
				string[] gameServerAddressList=gameServerAddressTMP.ToArray ();
				if (gameServerAddressList.Length > 0) {
					NowBranchSetting.SetGameServerAddress (gameServerAddressList);
				}


				// The retry count is one more than the number of stored game servers, so 3
				// addresses give 4 and an empty list gives 1.
				GS.SocketMaxRetryCount = gameServerAddressList.Length+1;
			} else {
				DeletPrefsSettings (PrefsSettingKey.ServerAddress);
			}
		}
		key=PrefsSettingKey.UserSignRecorder.ToString();
		if(PlayerPrefs.HasKey(key)){
			// The sign recorder is loaded, or created empty and saved at once so that later reads
			// find the key.
			AllUserSignRecorder=JsonUtility.FromJson<UserSignRecorderList>(PlayerPrefs.GetString(key));
		}else{
			AllUserSignRecorder = new UserSignRecorderList ();
			SavePrefsSettings (PrefsSettingKey.UserSignRecorder, JsonUtility.ToJson (AllUserSignRecorder));
		}

		// EvroTix always loads the cached data below; Sollaren loads it only when
		// DEBUG.DonotUpdateUserDatabase is off.
		if (IsNowBranch (BranchIdentifier.EvroTix) //此渠道无条件读取库
			|| (IsNowBranch (BranchIdentifier.Sollaren) && !DEBUG.DonotUpdateUserDatabase)) { //同时，如果存在计算机自动更新数据，则不读取库
			Debug.Log ("[GAMECENTER] Setting Database With PlayerPrefs");
			key = PrefsSettingKey.PreDiamondCostCoin.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				PreDiamondCostCoin = PlayerPrefs.GetInt (key);
				NowBranchSetting.SetPreDiamondCostCoin (PreDiamondCostCoin);
			}
			key = PrefsSettingKey.PvpInfoJSON.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetPvpInfo (json);
			}
			key = PrefsSettingKey.LotteryInfoJSON.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetLotteryInfo (json);
			}
			key = PrefsSettingKey.BatteryUpgradeInfoJSON.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetBatteryUpgradeInfo (json);
			}
			key = PrefsSettingKey.UserLevelInfoJSON.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetUserLevelInfo (json);
			}
			key = PrefsSettingKey.UserLevelExp.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetUserLevelExp (json);
			}
			key = PrefsSettingKey.VipInfoJSON.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.SetVipInfo (json);
			}

			// The read-events map is rebuilt per user id; a repeated userId in the stored list
			// makes Add throw.
			EventsReadedList = new Dictionary<string, List<string>> ();
			key = PrefsSettingKey.LocalEventsReaded.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				LocalEventStatusList list = JsonUtility.FromJson<LocalEventStatusList> (json);
				foreach (LocalEventStatus item in list.list) {
					List<string> eventList = new List<string> ();
					foreach (string eventId in item.eventsList) {
						eventList.Add (eventId);
					}
					EventsReadedList.Add (item.userId, eventList);
				}
			}

			key = PrefsSettingKey.NewBossComingList.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				try{
					// A parse failure deletes the key so that later starts do not retry the bad
					// data, and NewBossFishList keeps its earlier value.
					NewBossFishList = Zalretec.Base.GetListFromString (json, ',', '|');
				}catch(System.Exception){
					PlayerPrefs.DeleteKey (key);
				}
			}
			key = PrefsSettingKey.AllowSystemBroadcastInLobby.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				int value = PlayerPrefs.GetInt (key);
				// Only the value 1 turns the lobby speaker on; this code never turns it off.
				if (value == 1) {
					IsWorldSpeakInLobby = true;
				}
			}
			key = PrefsSettingKey.NewbeeGiftList.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				NewbeeGiftList = JsonUtility.FromJson<LocalItemList> (json).list;
			}
			key = PrefsSettingKey.ItemInfoList.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				// After the item info loads, CheckItemInfoList receives iosNowVersion parsed as an
				// int, and int.Parse throws on non-numeric text.
				GD.itemInfoes = Zalretec.Base.GetListFromArray<ItemInfo>(JsonUtility.FromJson<ItemInfoList> (json).list);
				//测试查看物品列表是否有新项出现
				GD.CheckItemInfoList (int.Parse(NowBranchSetting.iosNowVersion));
			}
			key = PrefsSettingKey.WeaponViewInfoList.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.weaponViewInfoes = JsonUtility.FromJson<WeaponViewInfoList> (json).list;
			}
			key = PrefsSettingKey.PKSkillInfoList.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString (key);
				GD.pkSkillInfoes = JsonUtility.FromJson<PKSkillInfoList> (json).list;
			}			
		}

		if (IsNowBranch (BranchIdentifier.Sollaren)) {
			key = PrefsSettingKey.StoreUserAuth.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				Debug.Log ("[GAMECENTER] Has Local Auth Info.");
				string json = PlayerPrefs.GetString (key);
				// Auth JSON is restored only on Sollaren, and it feeds GetLocalAuthStatus.
				LocalUserAuth.Init (json);
			}
		}
		if (IsNowBranch (BranchIdentifier.EvroTix)) {
			key = PrefsSettingKey.LoginNoticeVersion.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				// The stored notice version becomes the baseline that SystemNoticeBeforeLogin
				// compares against.
				NowLoginNoticeVersion = PlayerPrefs.GetInt (key);
				Debug.Log ("[GAMECENTER] Has Login Notice. Version : " + NowLoginNoticeVersion);
			}
			key = PrefsSettingKey.MainDomain.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				MainDomainName = PlayerPrefs.GetString (key);
				Debug.Log ("[GAMECENTER] Get Local Main Domain. Domain Name : " + MainDomainName);
			}
			key = PrefsSettingKey.WechatPublicService.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				NowBranchSetting.lobbySetting.bagBoxBottomText = PlayerPrefs.GetString (key);
				Debug.Log ("[GAMECENTER] Get Local Wechat Public Service Text. Bag Bottom Text : " + NowBranchSetting.lobbySetting.bagBoxBottomText);
			}
		}

		string userNameKey = PrefsSettingKey.StoreUserName.ToString ();
		string userPassKey = PrefsSettingKey.StoreUserPass.ToString ();
		string isSaveKey = PrefsSettingKey.IsStoreUserInfo.ToString ();
		// The stored name and password are decrypted with GS.LocalStorageMD5Key; a missing key
		// gives null, and a missing save flag gives false.
		string localUserName = PlayerPrefs.HasKey (userNameKey)?EncryptTool.DesDecrypt (PlayerPrefs.GetString (userNameKey), GS.LocalStorageMD5Key):null;
		string localUserPass = PlayerPrefs.HasKey (userPassKey)?EncryptTool.DesDecrypt (PlayerPrefs.GetString (userPassKey), GS.LocalStorageMD5Key):null;
		bool localIsSave = PlayerPrefs.HasKey (isSaveKey)?PlayerPrefs.GetInt (isSaveKey) == 1:false;

		// These flags record only whether a Mid or Sid existed at load time; OnBaseMessage uses
		// them to prefer the stored values.
		IsStoredMid = PlayerPrefs.HasKey(PrefsSettingKey.StoreMid.ToString());
		IsStoredSid = PlayerPrefs.HasKey(PrefsSettingKey.StoreSid.ToString());

		// An existing LocalUserInfo is reused and updated in place rather than replaced.
		if (LocalUserInfo==null) {
			LocalUserInfo = new StorageUserInfo ();
		}
		LocalUserInfo.updateInfo (localUserName, localUserPass, localIsSave);
		// A new LogControl is created on every call.
		LOG = new LogControl (DEBUG.IsWriteLogFile);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey,bool settingValue){
		// Bools are stored as 1 or 0, and readers treat only 1 as true.
		PlayerPrefs.SetInt (settingKey.ToString(), settingValue ? 1 : 0);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey,int settingValue){
		PlayerPrefs.SetInt (settingKey.ToString(), settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey,float settingValue){
		PlayerPrefs.SetFloat (settingKey.ToString(), settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey,string settingValue){
		PlayerPrefs.SetString (settingKey.ToString(), settingValue);
	}
	public static void DeletPrefsSettings(PrefsSettingKey settingKey){
		// The key is deleted only if it exists.
		if (PlayerPrefs.HasKey (settingKey.ToString())) {
			PlayerPrefs.DeleteKey (settingKey.ToString ());
		}
	}

	/***********************************************
	****      用户自有登陆相关
	***********************************************/
	public static bool UserAutoLogin(){
		// The method returns true only when it started a login; on other branches, or with an
		// unknown type, it starts nothing and returns false.
		if (IsUserAutoLogin == false) {
			return false;
		}
		bool returnStatus = false;
		switch (UserAutoLoginType) {
		case LoginPlatType.WeChat:
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				StartWechatLogin ();
				returnStatus = true;
			}
			break;
		case LoginPlatType.QQ:
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				StartQQLogin ();
				returnStatus = true;
			}
			break;
		case LoginPlatType.Visitor:
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				LoginUser ();
				returnStatus = true;
			}
			break;
		case LoginPlatType.EvroTix:
			//自有账户用户的话使用储存的信息登陆
			if (IsNowBranch (BranchIdentifier.EvroTix)) {
				string userNameKey = PrefsSettingKey.StoreUserName.ToString ();
				string userPassKey = PrefsSettingKey.StoreUserPass.ToString ();
				string localUserName = PlayerPrefs.HasKey (userNameKey)?EncryptTool.DesDecrypt (PlayerPrefs.GetString (userNameKey), GS.LocalStorageMD5Key):null;
				string localUserPass = PlayerPrefs.HasKey (userPassKey)?EncryptTool.DesDecrypt (PlayerPrefs.GetString (userPassKey), GS.LocalStorageMD5Key):null;
				// Login proceeds if either the name or the password exists, so one of them may be
				// passed as null.
				if (localUserName != null || localUserPass != null) {
					LoginUser (localUserName, localUserPass, LoginPlatType.EvroTix, true);
					returnStatus = true;
				}
			}
			break;
		default:
			break;
		}
		return returnStatus;
	}
	public static void SaveUserAutoLoginInfo(){
		//储存玩家登陆方式， 如果是自有账户则有账号密码
		SavePrefsSettings(PrefsSettingKey.IsUserAutoLogin,true);
		// The current UserAutoLoginType is saved, so it must be set before this call.
		SavePrefsSettings(PrefsSettingKey.UserAutoLoginType,(int)UserAutoLoginType);
		IsUserAutoLogin=true;
	}
	public static void CancelUserAutoLoginInfo(){
		// Cancelling clears only the on/off flag; the stored type and credentials remain.
		SavePrefsSettings(PrefsSettingKey.IsUserAutoLogin,false);
		IsUserAutoLogin=false;
	}
}
