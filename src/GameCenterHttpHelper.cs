using System;
public class GameCenterHttpHelper
{
	public GameCenterHttpHelper ()
	{}

	public static System.Collections.Generic.Dictionary<string,string> GetHttpForm (ConnectionHTTPType type)
	{
		System.Collections.Generic.Dictionary<string,string> retValue = new System.Collections.Generic.Dictionary<string,string> ();
		switch (type) {
		case ConnectionHTTPType.EvroTixTencentPayMoney:
			System.Collections.Hashtable storeJsonHashTable = (System.Collections.Hashtable)MiniJSON.jsonDecode (GameCenter.SystemConnectionStatus.storeJson);
			
			string pftype = (string)storeJsonHashTable ["pftype"];
			string openid = (string)storeJsonHashTable ["openid"];
			string openkey = (string)storeJsonHashTable ["openkey"];
			string appid = (string)storeJsonHashTable ["appid"];
			string pf = (string)storeJsonHashTable ["pf"];
			string pfkey = (string)storeJsonHashTable ["pfkey"];
			string zoneid = (string)storeJsonHashTable ["zoneid"];
			string amt = (string)storeJsonHashTable ["amt"];
			string billno = (string)storeJsonHashTable ["billno"];
			
			retValue.Add ("pftype", pftype);
			retValue.Add ("openid", openid);
			retValue.Add ("openkey", openkey);
			retValue.Add ("appid", appid);
			retValue.Add ("pf", pf);
			retValue.Add ("pfkey", pfkey);
			retValue.Add ("zoneid", zoneid);
			retValue.Add ("amt", amt);
			retValue.Add ("billno", billno);
			break;
		case ConnectionHTTPType.EvroTixModifyLoginPassword:

			string _3NewPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			string _3OldPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
			string _3CheckSum = Zalretec.EncryptTool.Md5Sum (new object[] {
							"3",
							GameCenter.SystemConnectionStatus.storeUserInfo.userName,
							_3NewPass,
							GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});

			retValue.Add ("type", "3");
			retValue.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			retValue.Add ("param", _3NewPass);
			retValue.Add ("pwd", _3OldPass);
			retValue.Add ("m", _3CheckSum);
			break;
		case ConnectionHTTPType.EvroTixModifySceondPassword:

			string _4NewPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			string _4OldPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
			string _4CheckSum = Zalretec.EncryptTool.Md5Sum (new object[] {
							"2",
							GameCenter.SystemConnectionStatus.storeUserInfo.userName,
							_4NewPass,
							GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});

			retValue.Add ("type", "2");
			retValue.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			retValue.Add ("param", _4NewPass);
			retValue.Add ("pwd", _4OldPass);
			retValue.Add ("m", _4CheckSum);

			break;
		case ConnectionHTTPType.EvroTixIosPayMoney:

			string checkSum_Pre = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPass);
			string checkSum = Zalretec.EncryptTool.Md5Sum (new object[] {	GameCenter.SystemConnectionStatus.storeUserInfo.userName,
																	checkSum_Pre,
																	GameCenter.SystemConnectionStatus.storeTransctionId,
																	GameCenter.SystemConnectionStatus.storeTransctionData,
																	GameCenter.SystemConnectionStatus.storePayOrder,
																	GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey")});

			string signSum = Zalretec.EncryptTool.Md5Sum (new object[] {
								GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
								GameCenter.NowBranchSetting.GetServerSetting ("Mid"),
								GameCenter.SystemConnectionStatus.storePsId,
								GameCenter.SystemConnectionStatus.storeGameId,
								GameCenter.NowBranchSetting.nowVersionString});

			string iosEnvironment = GameCenter.onIosTransctionGetEnvironment (GameCenter.SystemConnectionStatus.storeTransctionData);

			retValue.Add ("amount", GameCenter.SystemConnectionStatus.storePayMoney.ToString ());
			retValue.Add ("mode", "0");
			retValue.Add ("iosordernum", GameCenter.SystemConnectionStatus.storeTransctionId);
			retValue.Add ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			retValue.Add ("pwd", checkSum_Pre);
			retValue.Add ("receiptdata", GameCenter.SystemConnectionStatus.storeTransctionData);
			retValue.Add ("key", checkSum);
			retValue.Add ("environment", iosEnvironment);
			retValue.Add ("orderid", GameCenter.SystemConnectionStatus.storePayOrder);
			retValue.Add ("majianame", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			retValue.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString ());
			retValue.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			retValue.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
			retValue.Add ("sign", signSum);
			break;
		case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
				string getBindPhone = Zalretec.EncryptTool.Md5Sum (new object[] {
								GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
								GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});

			retValue.Add ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			retValue.Add ("m", getBindPhone);
			break;
		case ConnectionHTTPType.EvroTixBindPhone:
			string bindPhoneReset = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);
			string bindPhoneCheckSum = Zalretec.EncryptTool.Md5Sum (new object[] {
								GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
								bindPhoneReset,
								GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});

			retValue.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
			retValue.Add ("userID", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			retValue.Add ("pwd", bindPhoneReset);
			retValue.Add ("phonenum", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
			retValue.Add ("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
			retValue.Add ("m", bindPhoneCheckSum);
			break;
		case ConnectionHTTPType.EvroTixLoginFromMobile:
			System.Text.StringBuilder retString = new System.Text.StringBuilder ();
			retString.Append (GameCenter.SystemConnectionStatus.storeScanClientId).Append ("|").Append (GameCenter.NowUser.gameid).Append ("|").Append ((int)(DateTime.Now.Subtract (new DateTime (1970, 1, 1, 0, 0, 0, 0))).TotalSeconds);
			string resultDirectString = Zalretec.EncryptTool.DES3Encrypt (retString.ToString (), GameCenter.NowBranchSetting.GetServerSetting ("ScanDirectKey"));
			
			UnityEngine.Debug.Log ("[GAMECENTER] [HTTPHELPER] Login From Mobile : " + retString.ToString ());
			retValue.Add ("key", resultDirectString);
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			string checkSum_goodsID = Zalretec.EncryptTool.Md5Sum (new object[] {
							GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
							GameCenter.NowBranchSetting.GetServerSetting ("Mid"),
							GameCenter.SystemConnectionStatus.storePsId,
							GameCenter.SystemConnectionStatus.storeGameId});

			retValue.Add ("act", "configs");
			retValue.Add ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			retValue.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString ());
			retValue.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			retValue.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
			retValue.Add ("sign", checkSum_goodsID);
			UnityEngine.Debug.Log ("[GAMECENTER] [HTTPHELPER]  type : " + type + " @ mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid") + " psId = " + GameCenter.SystemConnectionStatus.storePsId + " gameid = " + GameCenter.SystemConnectionStatus.storeGameId + " sign = " + checkSum_goodsID);
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:

			string unionGetToken = "1";
			#if UNITY_IOS && !UNITY_EDITOR
			unionGetToken = "1";
			#else
			unionGetToken = "1";
			#endif

			string checkSum_OrderToken = Zalretec.EncryptTool.Md5Sum (new object[] {
							GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
							GameCenter.NowBranchSetting.GetServerSetting ("Mid"),
							GameCenter.SystemConnectionStatus.storePsId,
							GameCenter.NowBranchSetting.nowVersionString,
							GameCenter.SystemConnectionStatus.storeUnionGoodsId,
							GameCenter.SystemConnectionStatus.storePayType,
							"2",
							GameCenter.SystemConnectionStatus.storeGameId,
							GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
							unionGetToken
				});

			retValue.Add ("act", "order");
			retValue.Add ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
			retValue.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString ());
			retValue.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
			retValue.Add ("goodsid", GameCenter.SystemConnectionStatus.storeUnionGoodsId);
			retValue.Add ("payType", GameCenter.SystemConnectionStatus.storePayType.ToString ());
			retValue.Add ("versdk", "2");
			retValue.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
			retValue.Add ("usrid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			retValue.Add ("deviceType", unionGetToken);
			retValue.Add ("sign", checkSum_OrderToken);
			UnityEngine.Debug.Log ("[GAMECENTER] [HTTPHELPER] type : " + type + " @ mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid") + " psId = " + GameCenter.SystemConnectionStatus.storePsId + " gameid = " + GameCenter.SystemConnectionStatus.storeGameId + " version = " + GameCenter.NowBranchSetting.nowVersionString + " goodsid = " + GameCenter.SystemConnectionStatus.storeUnionGoodsId + " payType = " + GameCenter.SystemConnectionStatus.storePayType + " versdk = 2 userid = " + GameCenter.SystemConnectionStatus.storeUserInfo.userPuid + " deviceType = " + unionGetToken + " sign = " + checkSum_OrderToken);
			break;
		case ConnectionHTTPType.SollaRenIosPayMoney:
			break;
		}
		return retValue;
	}
	
	public static string GetHttpUri (ConnectionHTTPType type, out bool isPost)
	{
		isPost = false;
		System.Text.StringBuilder returnString = new System.Text.StringBuilder ();
		string sign;
		switch (type) {
		case ConnectionHTTPType.EvroTixTencentPayMoney:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("TencentRechargeUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixModifyLoginPassword:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixModifySceondPassword:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixIosPayMoney:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeUrlNew"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("GetPhoneNumberUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixBindPhone:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("BindPhoneUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixLoginFromMobile:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("ScanDirectUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
			isPost = true;
			break;
		case ConnectionHTTPType.Login:
			string loginMid = GameCenter.NowBranchSetting.GetServerSetting ("Mid");
			string loginSid = GameCenter.NowBranchSetting.GetServerSetting ("Sid");
			loginMid = (loginMid == null) ? "0" : loginMid;
			loginSid = (loginSid == null) ? "0" : loginSid;
			string loginPk = (GameCenter.IsUserPKLogin) ? "1" : "0";
			
			returnString.Append (GameCenter.GetLoginServer ());
			returnString.Append ("login?");
			if (GameCenter.SystemConnectionStatus.storePlatType == LoginPlatType.SMS) {
				returnString.Append ("user_name=")
								.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName)
								.Append ("&")
								.Append ("password=")
								.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode)
								.Append ("&")
								.Append ("mac=")
								.Append (GameCenter.SystemConnectionStatus.storeUDID)
								.Append ("&")
								.Append ("plat_type=")
								.Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType))
								.Append ("&")
								.Append ("nickname=")
								.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber)
								.Append ("&")
								.Append ("mid=")
								.Append (loginMid)
								.Append ("&")
								.Append ("sid=")
								.Append (loginSid)
								.Append ("&")
								.Append ("deviceType=")
								.Append (GameCenter.SystemConnectionStatus.storeDeviceType)
								.Append ("&")
								.Append ("version=")
								.Append (GameCenter.NowBranchSetting.iosNowVersion)
								.Append ("&")
								.Append ("loginType=")
								.Append (loginPk)
								.Append ("&")
								.Append ("cid=")
								.Append (GameCenter.SystemConnectionStatus.storeGeTuiCID);
			} else {
				returnString.Append ("user_name=")
								.Append (Uri.EscapeDataString (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName ?? string.Empty))
								.Append ("&")
								.Append ("password=")
								.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPass)
								.Append ("&")
								.Append ("mac=")
								.Append (GameCenter.SystemConnectionStatus.storeUDID)
								.Append ("&")
								.Append ("plat_type=")
								.Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType))
								.Append ("&")
								.Append ("nickname=")
								.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userNickName)
								.Append ("&")
								.Append ("mid=")
								.Append (loginMid)
								.Append ("&")
								.Append ("sid=")
								.Append (loginSid)
								.Append ("&")
								.Append ("deviceType=")
								.Append (GameCenter.SystemConnectionStatus.storeDeviceType)
								.Append ("&")
								.Append ("version=")
								.Append (GameCenter.NowBranchSetting.iosNowVersion)
								.Append ("&")
								.Append ("loginType=")
								.Append (loginPk)
								.Append ("&")
								.Append ("cid=")
								.Append (GameCenter.SystemConnectionStatus.storeGeTuiCID);
			}
			break;
		case ConnectionHTTPType.LoginPC:
			string pcloginPk = (GameCenter.IsUserPKLogin) ? "1" : "0";
			
			returnString.Append (GameCenter.GetLoginServer ());
			returnString.Append ("login_pc?");
			returnString.Append ("user_name=")
						.Append (Uri.EscapeDataString (GameCenter.SystemConnectionStatus.commandLineArgs.userName ?? string.Empty))
						.Append ("&")
						.Append ("password=")
						.Append (Uri.EscapeDataString (GameCenter.SystemConnectionStatus.commandLineArgs.userSign ?? string.Empty))
						.Append ("&")
						.Append ("mac=")
						.Append (GameCenter.SystemConnectionStatus.storeUDID)
						.Append ("&")
						.Append ("plat_type=")
						.Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.commandLineArgs.logintype))
						.Append ("&")
						.Append ("nickname=")
						.Append (string.Empty)
						.Append ("&")
						.Append ("mid=")
						.Append ("Z001")
						.Append ("&")
						.Append ("sid=")
						.Append ("0")
						.Append ("&")
						.Append ("deviceType=")
						.Append (GameCenter.SystemConnectionStatus.storeDeviceType)
						.Append ("&")
						.Append ("version=")
						.Append (GameCenter.NowBranchSetting.iosNowVersion)
						.Append ("&")
						.Append ("loginType=")
						.Append (pcloginPk);
			break;
		case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
			sign = Zalretec.EncryptTool.Md5Sum (new object[] {
													GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber,
													GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});
			
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
					.Append ("?type=1")
					.Append ("&&")
					.Append ("uid=")
					.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName)
					.Append ("&&")
					.Append ("phone=")
					.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber)
					.Append ("&&")
					.Append ("md5=")
					.Append (sign);
			break;
		case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
			sign = Zalretec.EncryptTool.Md5Sum (new object[] {
							GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber,
							GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey")});
			
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
							.Append ("?")
							.Append ("type=3")
							.Append ("&")
							.Append ("uid=")
							.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid)
							.Append ("&&")
							.Append ("phone=")
							.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber)
							.Append ("&&")
							.Append ("md5=")
							.Append (sign);
			break;
		case ConnectionHTTPType.EvroTixLoginNotice:
			returnString.Append (GameCenter.NowBranchSetting.GetServerAddress ())
						.Append ("getLoginNotice");
			break;
		case ConnectionHTTPType.SollaRenGetAuth:
			returnString.Append (GameCenter.NowBranchSetting.GetServerAddress ())
					.Append ("get_yh_auth?")
					.Append ("type=")
					.Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType));
			break;
		case ConnectionHTTPType.SollaRenQueryAuth:
			returnString.Append (GameCenter.NowBranchSetting.GetServerAddress ())
					.Append ("while_openId?")
					.Append ("token=")
					.Append (GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
			break;
		case ConnectionHTTPType.SollaRenGetGoodsList:
			returnString.Append (GameCenter.NowBranchSetting.GetServerAddress ())
					.Append ("get_goods_list?")
					.Append ("gameId=")
					.Append (GameCenter.SystemConnectionStatus.storeGameId)
					.Append ("&")
					.Append ("mid=")
					.Append ("0")
					.Append ("&")
					.Append ("version=")
					.Append (GameCenter.NowBranchSetting.nowVersionString);
			break;
		case ConnectionHTTPType.SollaRenGetPayOrder:
			sign = Zalretec.EncryptTool.Md5Sum (new object[] {
							GameCenter.SystemConnectionStatus.storeGameId,
							"0",
							GameCenter.NowBranchSetting.nowVersionString,
							GameCenter.SystemConnectionStatus.storeUnionGoodsId,
							GameCenter.SystemConnectionStatus.storePayType.ToString (),
							GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
							GameCenter.NowBranchSetting.GetServerSetting ("SollaRenMarketKey")});
			
			returnString.Append (GameCenter.NowBranchSetting.GetServerAddress ())
					.Append ("get_pay_order?")
					.Append ("gameId=")
					.Append (GameCenter.SystemConnectionStatus.storeGameId)
					.Append ("&")
					.Append ("mid=")
					.Append ("0")
					.Append ("&")
					.Append ("version=")
					.Append (GameCenter.NowBranchSetting.nowVersionString)
					.Append ("&")
					.Append ("goodsId=")
					.Append (GameCenter.SystemConnectionStatus.storeUnionGoodsId)
					.Append ("&")
					.Append ("paytype=")
					.Append (GameCenter.SystemConnectionStatus.storePayType.ToString ())
					.Append ("&")
					.Append ("userId=")
					.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid)
					.Append ("&")
					.Append ("sign=")
					.Append (sign);
			break;
		case ConnectionHTTPType.SollaRenIosPayMoney:
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeUrlNew"));
			isPost = true;
			break;
		case ConnectionHTTPType.GetOnlineSetting:
			DateTime now = DateTime.Now;
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("SettingsXmlUrl"))
					.Append ("?t=")
					.Append (now.Day.ToString () + now.Minute.ToString () + UnityEngine.Random.Range (0, 10000));
			break;
		case ConnectionHTTPType.GetOnlineVersion:
			DateTime now1 = DateTime.Now;
			returnString.Append (GameCenter.NowBranchSetting.GetServerSetting ("VersionXmlUrl"))
					.Append ("?t=")
					.Append (now1.Day.ToString () + now1.Minute.ToString () + UnityEngine.Random.Range (0, 10000));
			break;
		case ConnectionHTTPType.EvroTixIDVerify:
			returnString.Append ("https://web.gameportal.example/Web/3D_VerifiApi/BaiduVer.ashx")
					.Append ("?userid=")
					.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
			break;
		case ConnectionHTTPType.EvroTixIDVerifySubmit:
			returnString.Append ("https://web.gameportal.example/Web/3D_VerifiApi/BaiduVer.ashx")
					.Append ("?userid=")
					.Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid)
					.Append ("&name=")
					.Append (GameCenter.nowUserIdSubmitInfo.id)
					.Append ("&certid=")
					.Append (GameCenter.nowUserIdSubmitInfo.desc)
					;
			break;

		}
		string logUri = (type == ConnectionHTTPType.Login || type == ConnectionHTTPType.LoginPC) ? "(credentials hidden)" : returnString.ToString ();
		UnityEngine.Debug.Log ("[GAMECENTER] [HTTPHELPER] type : " + type + " @ " + logUri);
		return returnString.ToString ();
	}
	
}
