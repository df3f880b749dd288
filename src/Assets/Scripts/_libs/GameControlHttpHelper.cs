/**
 * 辰龙HTTP网络请求帮助类
 * 
 * 由GameControl主控
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Zalretec;

/// <summary>
/// Builds and sends one HTTP request for the type held in
/// GameCenter.SystemConnectionStatus.HTTPRequestType, stores the reply text on GC, and later turns
/// that text into game actions in EvroTixHttpResponseLobbyGame. Both methods switch on that same
/// field, so it must still hold the same type when the reply is parsed.
/// </summary>
public class GameControlHttpHelper : MonoBehaviour
{
	
	
	//警告：该类不是实例类！！仅在GameControl中使用！不要侵入式修改！
	//警告！此类中檫写的代码均不会被直接使用，而是由GameControl使用UNITY的StartCoroutine()函数其中某一个方法然后等待HTTP请求结束！
	
	public GameControl GC;
	
	/**
	 * 辰龙快速注册系统
	 * 
	 * 协程方法
	 */
	public IEnumerator EvroTixHTTPRequest()
	{
		// The switch fills either address alone (a GET whose query string is written by hand) or
		// address plus form (a POST). isPost decides which WWW constructor is used at the end. A
		// request type with no case leaves address empty and isPost false.
		StringBuilder address = new StringBuilder();
		WWWForm form = new WWWForm ();
		
		// Captured as text before sending so that the replies of the register, code-sending,
		// password-change and scan-login requests can be wrapped with it. For example,
		// EvroTixModifyLoginPassword gives "EvroTixModifyLoginPassword".
		string requestType = GameCenter.SystemConnectionStatus.HTTPRequestType.ToString ();
		
		// Only cases that set this to true send form as a POST body. The others issue a GET whose
		// parameters are already in address, and form is then not sent.
		bool isPost = false;
		
		// md5 holds the per-request signature. userPassBase64 holds the transformed password: a
		// Base64 string in the register requests, but an MD5 digest in the iOS payment case.
		string md5 = null;
		string userPassBase64 = null;
		
		switch (GameCenter.SystemConnectionStatus.HTTPRequestType)
		{
			case ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode:
			{
				// Signs phone, an empty password, Mid, Sid, device id and MobileRegisterKey, in
				// that order. The empty string passed to Md5Sum matches the empty pwd field posted
				// below, so the signed values line up with the fields sent.
				isPost = true;
				
				//快速注册中发送 验证码
				//输入手机号  确保混淆系统登陆
				//生成自定义唯一名
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, string.Empty, GameCenter.NowBranchSetting.GetServerSetting("Mid"),  GameCenter.NowBranchSetting.GetServerSetting("Sid"), GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterKey"));
				
				//辰龙请求  url模板
				/*
				type=7&
				phone=&
				pwd=&
				mid=&
				sid=&
				mac=&
				md5=
				*/
				form.AddField("type", "7");
				// The posted phone, mid, sid and mac must be the same values that were hashed into
				// md5 above; changing one without the other breaks the signature.
				form.AddField("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
				form.AddField("pwd", string.Empty);
				form.AddField("mid", GameCenter.NowBranchSetting.GetServerSetting("Mid"));
				form.AddField("sid", GameCenter.NowBranchSetting.GetServerSetting("Sid"));
				form.AddField("mac", GameCenter.SystemConnectionStatus.storeUDID);
				form.AddField("md5", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterUrl"));
				break;
			}
			case ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode:
			{
				// The normal-register code request signs only phone, ID card, email and
				// MobileRegisterKey.
				isPost = true;
				
				//正常注册中发送 验证码
				//输入正常注册信息
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard, GameCenter.SystemConnectionStatus.storeUserInfo.userEmail, GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterKey"));
			
				//辰龙请求  url模板
				/*
				type=1&
				uid=&
				phone=&
				idcard=&
				email=&
				md5=
				*/
				form.AddField("type", "1");
				// uid is taken from userName and is posted without being part of the signature;
				// the fast-register requests send no user name at all.
				form.AddField("uid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
				form.AddField("idcard", GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard);
				form.AddField("email", GameCenter.SystemConnectionStatus.storeUserInfo.userEmail);
				form.AddField("md5", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterUrl"));
				break;
			}
			case ConnectionHTTPType.EvroTixFastRegister:
			{
				// The password is Base64 encoded (second argument 0) before it is signed and
				// posted as pwd, so the signature covers the encoded form rather than the raw
				// text. The SMS code the user typed is posted as code but left out of the
				// signature.
				isPost = true;
			
				//快速注册
				userPassBase64 = Zalretec.EncryptTool.Base64Encrypt (GameCenter.SystemConnectionStatus.storeUserInfo.userPass, 0);
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, userPassBase64, GameCenter.NowBranchSetting.GetServerSetting("Mid"), GameCenter.NowBranchSetting.GetServerSetting("Sid"),  GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterKey"));
			
				//辰龙请求  url模板	
				/*
				type=6&
				phone=&
				code=&
				pwd=&
				mid&
				sid&
				mac&
				md5=
				*/
				form.AddField("type", "6");
				form.AddField("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
				form.AddField("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
				form.AddField("pwd", userPassBase64);
				form.AddField("mid", GameCenter.NowBranchSetting.GetServerSetting("Mid"));
				form.AddField("sid", GameCenter.NowBranchSetting.GetServerSetting("Sid"));
				form.AddField("mac", GameCenter.SystemConnectionStatus.storeUDID);
				form.AddField("md5", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterUrl"));
				break;
			}
			case ConnectionHTTPType.EvroTixNormalRegister:
			{
				// Uses the same password encoding as fast register. The signature covers phone, ID
				// card, email, Mid, Sid, device id and MobileRegisterKey; uid, pwd and code are
				// posted unsigned.
				isPost = true;
			
				//正常注册
				userPassBase64 = Zalretec.EncryptTool.Base64Encrypt (GameCenter.SystemConnectionStatus.storeUserInfo.userPass, 0);
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard, GameCenter.SystemConnectionStatus.storeUserInfo.userEmail, GameCenter.NowBranchSetting.GetServerSetting("Mid"), GameCenter.NowBranchSetting.GetServerSetting("Sid"),  GameCenter.SystemConnectionStatus.storeUDID, GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterKey"));
			
				//辰龙请求  url模板	
				/*
				type=2&
				uid=&
				phone=&
				idcard=&
				email=&
				pwd=&
				code=&
				mid&
				sid&
				mac&
				md5=
				*/
				form.AddField("type", "2");
				form.AddField("uid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("phone", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
				form.AddField("idcard", GameCenter.SystemConnectionStatus.storeUserInfo.userIdCard);
				form.AddField("email", GameCenter.SystemConnectionStatus.storeUserInfo.userEmail);
				form.AddField("pwd", userPassBase64);
				form.AddField("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
				form.AddField("mid", GameCenter.NowBranchSetting.GetServerSetting("Mid"));
				form.AddField("sid", GameCenter.NowBranchSetting.GetServerSetting("Sid"));
				form.AddField("mac", GameCenter.SystemConnectionStatus.storeUDID);
				form.AddField("md5", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileRegisterUrl"));
				break;
			}
			case ConnectionHTTPType.Login:
			{
				//辰龙登录URL  url模板
				/*
				user_name=+
				password=+
				mac=+
				plat_type=+
				nickname=+
				mid=+
				
				sid=+
				deviceType=+
				version=+
				loginType=
				*/
				
				string tsid = GameCenter.NowBranchSetting.GetServerSetting("Mid");
				// A missing Mid or Sid setting is sent as "0" rather than an empty value; for
				// example, no Sid configured gives "sid=0".
				string tnewsid = GameCenter.NowBranchSetting.GetServerSetting("Sid");
				tsid = tsid == null ? "0" : tsid;
				tnewsid = tnewsid == null ? "0" : tnewsid;
				// "1" when the user is in PK login mode, otherwise "0"; LoginPC computes the same
				// flag.
				string loginType = GameCenter.IsUserPKLogin ? "1" : "0";
				
				
				// Login is a GET built on the server address returned for the current
				// GC.loginRetryCount, with every parameter appended to the query string.
				address.Append (GameCenter.NowBranchSetting.GetServerAddress (GC.loginRetryCount));
				address.Append ("login?");
				// For SMS login the phone code takes the password slot and the phone number takes
				// the nickname slot. Unlike the other branch, these values are appended without
				// URL escaping.
				if (GameCenter.SystemConnectionStatus.storePlatType == LoginPlatType.SMS)
				{
					address.Append ("user_name=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName).Append ("&")
						.Append ("password=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode).Append ("&")
							.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
								.Append ("plat_type=").Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
									.Append ("nickname=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&")
										.Append ("mid=").Append (tsid).Append ("&")
											.Append ("sid=").Append (tnewsid).Append ("&")
												.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
													.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
														.Append ("loginType=").Append (loginType);
				}
				else
				{
					address.Append ("user_name=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName)).Append ("&")
						.Append ("password=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userPass)).Append ("&")
							.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
								.Append ("plat_type=").Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
									.Append ("nickname=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userNickName).Append ("&")
										.Append ("mid=").Append (tsid).Append ("&")
											.Append ("sid=").Append (tnewsid).Append ("&")
												.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
													.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
														.Append ("loginType=").Append (loginType);
				}

				break;
			}

			// PC login reads its credentials from the parsed command line (userName, userSign,
			// logintype) instead of storeUserInfo. It sends a fixed mid "Z001", sid "0" and an
			// empty nickname in place of the branch settings.
			case ConnectionHTTPType.LoginPC:
			{
				//辰龙登录URL  url模板
				/*
				user_name=+
				password=+
				mac=+
				plat_type=+
				nickname=+
				mid=+
				
				sid=+
				deviceType=+
				version=+
				loginType=
				*/
				
				string loginType = GameCenter.IsUserPKLogin ? "1" : "0";
				
				
				address.Append (GameCenter.NowBranchSetting.GetServerAddress (GC.loginRetryCount));
				address.Append ("login_pc?");
				address.Append ("user_name=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.commandLineArgs.userName)).Append ("&")
					.Append ("password=").Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.commandLineArgs.userSign)).Append ("&")
						.Append ("mac=").Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
							.Append ("plat_type=").Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.commandLineArgs.logintype)).Append ("&")
								.Append ("nickname=").Append (string.Empty).Append ("&")
									.Append ("mid=").Append ("Z001").Append ("&")
										.Append ("sid=").Append ("0").Append ("&")
											.Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
												.Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
													.Append ("loginType=").Append (loginType);
				break;
			}
			// Sent as a GET to MobileLoginUrl, since isPost stays false. The signature covers only
			// the phone number and MobileLoginKey, and type=1 selects login mode according to the
			// inline note.
			case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
			{
				//辰龙手机登录 发送验证码
				/*
				type=
				uid=
				phone=
				md5=
				*/
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileLoginUrl"))
					.Append ("?type=1")//1表示 登录模式
							.Append ("&&").Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName)
							.Append ("&&").Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber)
							.Append ("&&").Append ("md5=").Append (md5);
				break;
			}
			case ConnectionHTTPType.EvroTixTencentPayMoney:
			{
				// The purchase parameters come from storeJson, a JSON object that MiniJSON decodes
				// into a Hashtable. Each value is cast with (string), so each one has to decode as
				// a string.
				isPost = true;
				
				//腾讯购买请求发送Url  自身微端自动付钱  自身拉起带参数的QQsafe或WeChat付钱接口
				Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode(GameCenter.SystemConnectionStatus.storeJson);
				
				string pftype = (string)jsonData["pftype"];
				string openId = (string)jsonData["openid"];
				string openKey = (string)jsonData["openkey"];
				string appId = (string)jsonData["appid"];
				string pf = (string)jsonData["pf"];
				string pfkey = (string)jsonData["pfkey"];
				string zoneId = (string)jsonData["zoneid"];
				string amt = (string)jsonData["amt"];
				string billNo = (string)jsonData["billno"];
				
				form.AddField("pftype", pftype);
				form.AddField("openid", openId);
				form.AddField("openkey", openKey);
				form.AddField("appid", appId);
				form.AddField("pf", pf);
				form.AddField("pfkey", pfkey);
				form.AddField("zoneid", zoneId);
				form.AddField("amt", amt);
				form.AddField("billno", billNo);
				
				// billno is kept as storePayOrder so the reply handler can report the result
				// against this order through AndroidTransActionResult.payOrder.
				GameCenter.SystemConnectionStatus.storePayOrder = billNo;
				
				// TencentRechargeUrl is the setting that the EvroTixUnionGoodsGetOrder handler
				// overwrites with the returned URL for the Midas pay type.
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("TencentRechargeUrl"));
				break;
			}
			case ConnectionHTTPType.EvroTixModifyLoginPassword:
			{
				// Both old and new passwords are posted as MD5 digests. The signature m hashes
				// "3", the user name, the new digest and MobileLoginKey, and its first value must
				// equal the posted type.
				isPost = true;
				
				//辰龙修改密码URL  url模板
				/*
				type=
				account=
				param=
				pwd=
				m=
				*/
				string newPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);//加密MD5
				string oldPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
				md5 = Zalretec.EncryptTool.Md5Sum ("3", GameCenter.SystemConnectionStatus.storeUserInfo.userName, newPass, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				form.AddField("type", "3");
				form.AddField("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("param", newPass);
				form.AddField("pwd", oldPass);
				form.AddField("m", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("ModifyUserInfoUrl"));				
				
				break;
			}
			case ConnectionHTTPType.EvroTixModifySceondPassword:
			{
				// Same layout as the login password change, but with type "2" in both the
				// signature and the form; that value is the only thing that tells the two requests
				// apart.
				isPost = true;
				
				//辰龙修改二级密码URL  url模板
				/*
				type=
				account=
				param=
				pwd=
				m=
				*/
				string newPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeNewUserPass);//加密MD5
				string oldPass = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeOldUserPass);
				md5 = Zalretec.EncryptTool.Md5Sum ("2", GameCenter.SystemConnectionStatus.storeUserInfo.userName, newPass, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				form.AddField("type", "2");
				form.AddField("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("param", newPass);
				form.AddField("pwd", oldPass);
				form.AddField("m", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("ModifyUserInfoUrl"));
				
				break;
			}
			case ConnectionHTTPType.EvroTixIosPayMoney:
			{
				// userPassBase64 is reused here for the MD5 digest of the stored password. Two
				// signatures are made. key covers user name, that digest, transaction id, receipt
				// data, order id and MobileIosRechargeKey. sign covers the recharge key, Mid,
				// psId, game id and version, the same recipe as the union goods status request.
				isPost = true;
				
				//辰龙IOS购买结果验证
				userPassBase64 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPass);
				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userName, userPassBase64, GameCenter.SystemConnectionStatus.storeTransctionId, GameCenter.SystemConnectionStatus.storeTransctionData, GameCenter.SystemConnectionStatus.storePayOrder, GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeKey"));
				
				string newSign = Zalretec.EncryptTool.Md5Sum (GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeKey"),
						GameCenter.NowBranchSetting.GetServerSetting("Mid"),
						GameCenter.SystemConnectionStatus.storePsId,
						GameCenter.SystemConnectionStatus.storeGameId,
						GameCenter.NowBranchSetting.nowVersionString);
				
				// environment is derived from the receipt data by GameCenter, while the mode field
				// below is posted as 0 in every case.
				string transctionEnv = GameCenter.onIosTransctionGetEnvironment (GameCenter.SystemConnectionStatus.storeTransctionData);
				
				//辰龙请求  url模板
				/*
				amount=&
				mode=&
				iosordernum=&
				userid=&
				pwd=&
				receiptdata	=&
				key=&
				environment=&
				orderid
				*/
				form.AddField("amount", GameCenter.SystemConnectionStatus.storePayMoney);
				form.AddField("mode", 0);//int 0正式 1沙盒
				form.AddField("iosordernum", GameCenter.SystemConnectionStatus.storeTransctionId);
				form.AddField("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("pwd", userPassBase64);
				form.AddField("receiptdata", GameCenter.SystemConnectionStatus.storeTransctionData);
				form.AddField("key", md5);
				form.AddField("environment", transctionEnv);
				// storePayOrder must already hold the order id here; the IosIAP branch of the
				// order handler sets it before the store purchase starts.
				form.AddField("orderid", GameCenter.SystemConnectionStatus.storePayOrder);
				
				// This second group of fields repeats the values hashed into newSign, with
				// majianame carrying the Mid setting.
				form.AddField ("majianame", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
				form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
				form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
				form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
				form.AddField ("sign", newSign);
				

				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeUrlNew"));
				
				break;
			}
			case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
			{
				// Posts the numeric user id (userPuid) with m, the MD5 of that id and
				// MobileLoginKey. The handler reads the reply as raw JSON.
				isPost = true;
				

				md5 = Zalretec.EncryptTool.Md5Sum (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				//辰龙请求  url模板
				/*
				userid=
				m=
				*/
				form.AddField("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
				form.AddField("m", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("GetPhoneNumberUrl"));

				break;
			}
			case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
			{
				
				//辰龙绑定手机发手机验证码
				/*
				type=3
				uid=UID//
				phone=手机号
				md5=生成MD5
				*/
				md5 = Zalretec.EncryptTool.Md5Sum(GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				// A GET to MobileLoginUrl with type=3, userPuid as uid, and the phone. The
				// signature again covers only the phone and MobileLoginKey.
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("MobileLoginUrl"))
						.Append ("?")
							.Append ("type=3")
									.Append ("&")
									.Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid)
									.Append ("&&")
									.Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber)
									.Append ("&&")
									.Append ("md5=").Append (md5);
				break;
			}
			case ConnectionHTTPType.EvroTixBindPhone:
			{
				// The password typed for confirmation (storeNewUserPass) is posted as its MD5
				// digest. m signs userPuid, that digest and MobileLoginKey, while account, phone
				// and code are posted outside the signature.
				isPost = true;
				
				//辰龙绑定手机
				/*
				account=UID//
				userID=UID//
				pwd=登录密码
				phonenum=手机号
				code=手机验证码
				m=生成MD5
				*/
				string pwd = Zalretec.EncryptTool.Md5Sum(GameCenter.SystemConnectionStatus.storeNewUserPass);
				md5 = Zalretec.EncryptTool.Md5Sum(GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, pwd, GameCenter.NowBranchSetting.GetServerSetting("MobileLoginKey"));
				form.AddField("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
				form.AddField("userID", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
				form.AddField("pwd", pwd);
				form.AddField("phonenum", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
				form.AddField("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
				form.AddField("m", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("BindPhoneUrl"));
								
				break;
			}
			case ConnectionHTTPType.EvroTixLoginFromMobile:
			{			
				isPost = true;
				//辰龙安卓客户端扫描PC二维码登录
				StringBuilder clcs = new StringBuilder();
				// Builds the plain text "scan client id|game id|seconds", for example
				// "abc|1001|<seconds>". Seconds is the whole-second span from the DateTime built
				// on this line to DateTime.Now. The text is encrypted with DES3Encrypt under
				// ScanDirectKey and posted as key, the only field.
				clcs.Append (GameCenter.SystemConnectionStatus.storeScanClientId).Append ("|").Append (GameCenter.NowUser.gameid).Append ("|").Append ((int)(System.DateTime.Now - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
				Debug.Log (clcs.ToString ());
				string scanSendKey = Zalretec.EncryptTool.DES3Encrypt(clcs.ToString(), GameCenter.NowBranchSetting.GetServerSetting("ScanDirectKey"));
				form.AddField ("key", scanSendKey);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("ScanDirectUrl"));
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetStatus:
			{
				isPost = true;
				
				// Hashes MobileIosRechargeKey, Mid, psId, game id and version, with the key first.
				// The act field tells apart the three union goods requests that share
				// UnionChargeUrl.
				md5 = Zalretec.EncryptTool.Md5Sum (
					GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeKey"),
					GameCenter.NowBranchSetting.GetServerSetting("Mid"),
					GameCenter.SystemConnectionStatus.storePsId,
					GameCenter.SystemConnectionStatus.storeGameId,
					GameCenter.NowBranchSetting.nowVersionString);
				
				form.AddField ("act", "status");
				form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
				form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
				form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
				form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
				form.AddField ("sign", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("UnionChargeUrl"));
				
				Debug.Log ("[GAMECONTROL]  Send Union Goods Get Status : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid")
					+ " psId = " + GameCenter.SystemConnectionStatus.storePsId
					+ " gameid = " + GameCenter.SystemConnectionStatus.storeGameId
					+ " version = " + GameCenter.NowBranchSetting.nowVersionString
					+ " sign=" + md5);
				
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			{
				isPost = true;
				
				// For act=configs the signature covers only the key, Mid, psId and game id, while
				// version is still posted.
				md5 = Zalretec.EncryptTool.Md5Sum (
					GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeKey"),
					GameCenter.NowBranchSetting.GetServerSetting("Mid"),
					GameCenter.SystemConnectionStatus.storePsId,
					GameCenter.SystemConnectionStatus.storeGameId);
				
				form.AddField ("act", "configs");
				form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
				form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
				form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
				form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
				form.AddField ("sign", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("UnionChargeUrl"));
				
				Debug.Log ("[GAMECONTROL]  Send Union Goods Get Goods : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid")
					+ " psId = " + GameCenter.SystemConnectionStatus.storePsId
					+ " gameid = " + GameCenter.SystemConnectionStatus.storeGameId
					+ " sign = " + md5);
				
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			{
				isPost = true;
				
				// device is fixed at "1", and both it and the literal "2" posted as versdk are
				// part of the signature. The hash order (key, Mid, psId, version, goods id, pay
				// type, "2", game id, user id, device) differs from the field order below, so
				// edits to one list have to be matched in the other.
				string device = "1";
				
				md5 = Zalretec.EncryptTool.Md5Sum (
					GameCenter.NowBranchSetting.GetServerSetting("MobileIosRechargeKey"),
					GameCenter.NowBranchSetting.GetServerSetting("Mid"),
					GameCenter.SystemConnectionStatus.storePsId,
					GameCenter.NowBranchSetting.nowVersionString,
					GameCenter.SystemConnectionStatus.storeUnionGoodsId,
					GameCenter.SystemConnectionStatus.storePayType,
					"2",
					GameCenter.SystemConnectionStatus.storeGameId,
					GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
					device);
				
				form.AddField ("act", "order");
				form.AddField ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
				form.AddField ("psId", GameCenter.SystemConnectionStatus.storePsId);
				form.AddField ("version", GameCenter.NowBranchSetting.nowVersionString);
				form.AddField ("goodsid", GameCenter.SystemConnectionStatus.storeUnionGoodsId);
				form.AddField ("payType", GameCenter.SystemConnectionStatus.storePayType.ToString());
				form.AddField ("versdk", "2");
				form.AddField ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
				form.AddField ("usrid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
				form.AddField ("deviceType", device);
				form.AddField ("sign", md5);
				
				address.Append (GameCenter.NowBranchSetting.GetServerSetting("UnionChargeUrl"));
				
				Debug.Log ("[GAMECONTROL]  Send Union Goods Get Order : mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid")
					+ " psId = " + GameCenter.SystemConnectionStatus.storePsId
					+ " gameid = " + GameCenter.SystemConnectionStatus.storeGameId
					+ " version = " + GameCenter.NowBranchSetting.nowVersionString
					+ " goodsid = " + GameCenter.SystemConnectionStatus.storeUnionGoodsId
					+ " payType = " + GameCenter.SystemConnectionStatus.storePayType
					+ " versdk = 2 userid = " + GameCenter.SystemConnectionStatus.storeUserInfo.userPuid
					+ " deviceType = " + device
					+ " sign = " + md5);
				
				break;
			}
			case ConnectionHTTPType.EvroTixLoginNotice:
			{
				// Login notice, auth and goods-list requests are GETs on the default server
				// address (GetServerAddress with no retry count), and none of them are signed.
				address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
				address.Append ("getLoginNotice");
				
				break;
			}
			case ConnectionHTTPType.SollaRenGetAuth:
			{
				address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
				address.Append ("get_yh_auth?");
				address.Append ("type=").Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType));
				break;
			}
			case ConnectionHTTPType.SollaRenQueryAuth:
			{
				address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
				address.Append ("while_openId?");
				// token is the stored storeSollaRenAuthToken value, appended as it is.
				address.Append ("token=").Append (GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
				break;
			}
			case ConnectionHTTPType.SollaRenGetGoodsList:
			{
				address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
				address.Append ("get_goods_list?");
				// mid is fixed at "0" here and in the pay order request below.
				address.Append ("gameId=").Append (GameCenter.SystemConnectionStatus.storeGameId).Append ("&")
					.Append ("mid=").Append ("0").Append ("&")
						.Append ("version=").Append (GameCenter.NowBranchSetting.nowVersionString);
				break;
			}
			case ConnectionHTTPType.SollaRenGetPayOrder:
			{
				// The signature covers game id, "0", version, goods id, pay type, user id and
				// finally SollaRenMarketKey. The key is hashed but never sent, and the "0" matches
				// the mid=0 in the query.
				md5 = Zalretec.EncryptTool.Md5Sum(
					GameCenter.SystemConnectionStatus.storeGameId,
					"0",
					GameCenter.NowBranchSetting.nowVersionString,
					GameCenter.SystemConnectionStatus.storeUnionGoodsId,
					GameCenter.SystemConnectionStatus.storePayType.ToString(),
					GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
					GameCenter.NowBranchSetting.GetServerSetting("SollaRenMarketKey"));
				
				address.Append (GameCenter.NowBranchSetting.GetServerAddress ());
				address.Append ("get_pay_order?");
				address.Append ("gameId=").Append (GameCenter.SystemConnectionStatus.storeGameId).Append ("&")
					.Append ("mid=").Append ("0").Append ("&")
						.Append ("version=").Append (GameCenter.NowBranchSetting.nowVersionString).Append ("&")
							.Append ("goodsId=").Append (GameCenter.SystemConnectionStatus.storeUnionGoodsId).Append ("&")
								.Append ("paytype=").Append (GameCenter.SystemConnectionStatus.storePayType.ToString()).Append ("&")
									.Append ("userId=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid).Append ("&")
										.Append ("sign=").Append (md5);
				break;
			}
		}


		//登录请求的参数中含有密码，不写入日志
		string logAddress = address.ToString ();
		// For example, a login address is logged only up to and including "login" or "login_pc",
		// with the query cut off. Every other request type is logged in full, query string
		// included.
		if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.Login || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.LoginPC)
		{
			int queryIndex = logAddress.IndexOf ('?');
			if (queryIndex >= 0)
			{
				logAddress = logAddress.Substring (0, queryIndex);
			}
		}
		
		Debug.Log ("[GAMECONTROL] HTTP Send To: " + logAddress);
		GameCenter.LOG.WriteLog ("[GAMECONTROL] HTTP Send To: " + logAddress, LogType.HttpRequest);
		
		using (WWW www = isPost ? new WWW (address.ToString (), form) : new WWW (address.ToString ()))
		{
			
			// Yielding the WWW resumes this coroutine once the request has finished.
			yield return www;
			// Set as soon as any reply arrives and before the text is stored; no error check is
			// made here.
			GC.loginServerHasResponsed = true;
			
			// The parser reads the replies of these request types as their own JSON, so the body
			// is stored as it is.
			if (GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixIosPayMoney
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixGetBindPhoneStatus
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixBindPhone
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixTencentPayMoney 
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetOrder 
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetGoods 
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixUnionGoodsGetStatus 
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetAuth || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenQueryAuth
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetGoodsList || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.SollaRenGetPayOrder
			    || GameCenter.SystemConnectionStatus.HTTPRequestType == ConnectionHTTPType.EvroTixLoginNotice)
			{
				GC.loginServerResponse = www.text;
			}
			else if (GameCenter.SystemConnectionStatus.HTTPRequestType != ConnectionHTTPType.Login && GameCenter.SystemConnectionStatus.HTTPRequestType != ConnectionHTTPType.LoginPC)
			{
				// Other non-login types get a small envelope with the fields type and respones.
				// For example, the body ok for the second password change becomes
				// {"type":"EvroTixModifySceondPassword","respones":"ok"}, which the parser loads
				// into HttpServerResponse.
				GC.loginServerResponse = "{\"type\":\"" + requestType + "\",\"respones\":\"" + www.text + "\"}";
			}
			else
			{
				// Login and LoginPC replies are stored unchanged, the same as the listed types.
				GC.loginServerResponse = www.text;
			}
			
		}
		
		Debug.Log ("[GAMECONTROL] Login Server Response::" + GC.loginServerResponse);
		
		GameCenter.LOG.WriteLog ("[GAMECONTROL] Login Server Response::" + GC.loginServerResponse, LogType.HttpRequest);
		// Raised last, once GC.loginServerResponse holds its final text, so listeners can parse it
		// straight away.
		GameCenter.SystemConnectionStatus.triggerHttpRequestDone();
	}
	
	
	/**
		 * 辰龙HTTP请求返回后的解析
		 *
		 */
	public void EvroTixHttpResponseLobbyGame()
	{
		// Turns GC.loginServerResponse into game actions for the request type still set in
		// HTTPRequestType, and so has to run after EvroTixHTTPRequest has finished. Types without
		// a case here, such as the register, login and SMS-login code requests, cause no action in
		// this method.
		switch (GameCenter.SystemConnectionStatus.HTTPRequestType)
		{
			case ConnectionHTTPType.EvroTixModifyLoginPassword:
				{
					// The stored text is the envelope built by EvroTixHTTPRequest. HttpResponse is
					// built from it and exposes success, responseText and type.
					HttpServerResponse re = JsonUtility.FromJson<HttpServerResponse>(GC.loginServerResponse);
					HttpResponse respone = new HttpResponse(re);
					Debug.Log("[GAMECONTROL] EvroTixModifyLoginPassword: " + respone.success + "  " + respone.responseText);
					// The server message is shown whatever the outcome; the steps below run only
					// on success.
					GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixModifyLoginPassword, respone.responseText);
					
					if (respone.success)
					{
						//发送更改密码 必须通知系统登录密码变更
						GameCenter.POST.MsgOut (NetMessageType.EvroTixUpdatePassword, GameCenter.SystemConnectionStatus.storeNewUserPass);
						
						//关闭窗口
						GameCenter.SystemConnectionStatus.triggerFinishModifyLoginPassword ();
						
						// After the game server has been told and the window closed, a success
						// notice for ModifyLoginPass is raised with false as its third argument.
						GameCenter.UserOnErrorRespones (NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
						
						// Only users who chose to keep their login locally have the saved record
						// rewritten, using storeUserInfo.userName and userPass.
						if (GameCenter.LocalUserInfo.isStoreUserInfo)
						{
							//如果是允许保存的用户名，理论上本地用户数据中已经存储
							GameCenter.LocalUserInfo.updateInfo (GameCenter.SystemConnectionStatus.storeUserInfo.userName, GameCenter.SystemConnectionStatus.storeUserInfo.userPass, true);
						}
					}
					break;
				}
			case ConnectionHTTPType.EvroTixModifySceondPassword:
				{
					HttpServerResponse re = JsonUtility.FromJson<HttpServerResponse>(GC.loginServerResponse);
					HttpResponse respone = new HttpResponse(re);
					Debug.Log("[GAMECONTROL] EvroTixModifySceondPassword: " + respone.success + "  " + respone.responseText);
					GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixModifySceondPassword, respone.responseText);
					
					// The second-password change reuses the ModifyLoginPass success notice, with
					// no game-server message and no local update.
					if (respone.success)
					{
						GameCenter.UserOnErrorRespones (NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
					}
					break;
				}
			case ConnectionHTTPType.EvroTixIosPayMoney:
				{
					//ios购买平台验证回来的结果
					HttpServerCodeStrMsgRespones iosCheckRes = JsonUtility.FromJson<HttpServerCodeStrMsgRespones>(GC.loginServerResponse);
					Debug.Log("[GAMECONTROL] EvroTixIosPayCheck: " + iosCheckRes.code + "  " + iosCheckRes.msg);
					
					// Only code "A00006" counts as a passed check: the purchase notice is shown
					// and the game server gets the order id and transaction id. Any other code
					// shows msg under the EvroTixGetPayOrder type.
					if (iosCheckRes.code == "A00006")
					{
						Debug.Log ("[GAMECONTROL] EvroTixIosPayMoney Fishished Passed!");
						//金币购买完成
						GameCenter.UserOnErrorRespones (NetMessageType.Buy, GameCenter.DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
						//发送确认
						GameCenter.POST.MsgOut (NetMessageType.EvroTixBuy, GameCenter.SystemConnectionStatus.storePayOrder, GameCenter.SystemConnectionStatus.storeTransctionId);
					}
					else
					{
						GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixGetPayOrder, iosCheckRes.msg);
					}
					
					break;
				}
			case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
			{
				//获取绑定手机状态
				
				Hashtable rep = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				string pn = (string)rep["phonenum"];
				// bind is read through Convert.ToInt32, so it may arrive as a JSON number or a
				// numeric string; any nonzero value means bound.
				int bind = Convert.ToInt32 (rep["bind"]);
				
				Debug.Log ("[GAMECONTROL] Bind Phone Status :: " + (bind != 0 ? "True " + pn : "False"));

				bool isActived = bind == 0 ? false : true;
				// A bound number shows as seven asterisks plus everything after its seventh
				// character, so "12345678901" becomes "*******8901". An unbound one shows eleven
				// asterisks, and pn is only read when bound.
				string pnStr = isActived ? "*******" + pn.Substring (7) : "***********";
								
				GameCenter.WINDOW.OnRefreshSpecial (WindowType.BindPhoneWindow, isActived,	pnStr);
				break;
			}
			case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
			{
				
				HttpServerResponse re = JsonUtility.FromJson<HttpServerResponse>(GC.loginServerResponse);
				HttpResponse respone = new HttpResponse(re);
				
				Debug.Log("[GAMECONTROL] EvroTixBindPhoneSendPhoneCode: " + respone.success + "  " + respone.responseText);
				
				// The bind window is told the send has finished before the server message is shown
				// under the request type carried in the envelope.
				GameCenter.WINDOW.SendPhoneCodeForBindResult ();
				GameCenter.UserOnErrorRespones (respone.type, respone.responseText);			
				break;
			}
			case ConnectionHTTPType.EvroTixBindPhone:
			{
				//辰龙绑定手机结果
				Hashtable rep = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				// content and result are cast directly, so the reply must hold a string content
				// and a JSON boolean result.
				string con = (string)rep["content"];
				bool result = (bool)rep["result"];
				
				Debug.Log ("Bind Phone Result :: " + (result == true ? "True" : "False") + "  Content :: " + con);
				GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixBindPhone, con);
				GameCenter.WINDOW.BindPhoneResult (result);
				break;
			}
			case ConnectionHTTPType.EvroTixLoginFromMobile:
			{
				//强制回登陆界面
				GameCenter.IsUserAutoLogin = false;
				GameCenter.GotoLoginScene (true);
				break;
			}
			//这里腾讯支付回来
			case ConnectionHTTPType.EvroTixTencentPayMoney:
			{
				//如果返回-2说明要等付款回来再处理  此时未唤醒
				Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				
				// Code -2 hands over to UserOnTencentPayMoneyRecharge. Any other code is reported
				// through UserOnPayMoneyResult with the order id stored when the request was
				// built. actResult is built in both cases but only used in the second.
				int code = Convert.ToInt32(jsonData["code"]);
				string msg = (string)jsonData["msg"];
				
				//安卓返回数据结构
				AndroidTransActionResult actResult;
				
				actResult = new AndroidTransActionResult();
				actResult.payOrder = GameCenter.SystemConnectionStatus.storePayOrder;
				actResult.result = code;
				actResult.errorText = msg;
				
				if (code == -2)//说明是统一api进入 此时还未成功
				{
					GameCenter.UserOnTencentPayMoneyRecharge ();
				}
				else
				{
					//发送本次操作结果到系统
					GameCenter.UserOnPayMoneyResult (actResult);
				}
				
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetStatus:
			{				
				Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				
				int code = Convert.ToInt32 (jsonData ["code"]);
				// result stays 0 unless code is 0, in which case data supplies it. For example,
				// {"code":1} reports 0 and {"code":0,"data":2} reports 2.
				int result = 0;
				if (code == 0)
				{
					result = Convert.ToInt32 (jsonData ["data"]);
				}
				
				
				GameCenter.onEvroTixUserChargeUnionGoodsStatus (result);
				
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
			{
				
				// The goods-config reply is parsed with JsonUtility, and only its status is passed
				// on, to the same callback the status request uses.
				HttpServerResponseUnionGoodsListResponse gr = JsonUtility.FromJson<HttpServerResponseUnionGoodsListResponse>(GC.loginServerResponse);
				
				GameCenter.onEvroTixUserChargeUnionGoodsStatus (gr.status);
				
				break;
			}
			case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			{
				Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				int code = Convert.ToInt32 (jsonData ["code"]);
				
				// On code 0 the data object supplies order id, return URL, coin and rmb. rmb is
				// stored as storePayMoney and storePayBuyType is set to 1 before the pay type
				// picks the route. A nonzero code shows msg instead.
				if (code == 0)
				{
					Hashtable re = (Hashtable)jsonData ["data"];
					string orderId = (string)re ["orderid"];
					string retunUrl = (string)re ["retun_url"];
					int coin = Convert.ToInt32 (re ["coin"]);
					int rmb = Convert.ToInt32 (re ["rmb"]);
					GameCenter.SystemConnectionStatus.storePayMoney = rmb;
					GameCenter.SystemConnectionStatus.storePayBuyType = 1;
					
					// storePayType is the same value that was signed and posted as payType when
					// the order was requested.
					UnionGoodsPayType payType = (UnionGoodsPayType)GameCenter.SystemConnectionStatus.storePayType;
					
					switch(payType)
					{
						case UnionGoodsPayType.Alipay:{
							// This route wraps order id, rmb, coin and the return URL in
							// AndroidTransWeChatAuthLocalPayInfo and hands its JSON to
							// onEvroTixUserChargeMoneyAli together with the order id.
							AndroidTransWeChatAuthLocalPayInfo aliPay = new AndroidTransWeChatAuthLocalPayInfo(orderId, rmb, coin, retunUrl, null);
							
						
							string aliPayJson = JsonUtility.ToJson (aliPay);
							Debug.Log ("[GAMECONTROL] Union Goods Ali Pay Order : " + (int)payType + " :: Ali :" + aliPayJson);
							
							GameCenter.onEvroTixUserChargeMoneyAli (orderId, aliPayJson);
							break;
						}
						// The order goes to the game server with rmb, "1", the order id and "4".
						// onCheckOrderFail then gets the amount times 100, so rmb 6 becomes 600,
						// together with the same 4 that tags this route. The SollaRen pay order
						// uses 501 in both places.
						case UnionGoodsPayType.Wechat:{

							//上传订单
							GameCenter.POST.MsgOut (NetMessageType.EvroTixOrder,rmb,"1",orderId,"4");
							GameCenter.onCheckOrderFail(orderId, null, rmb * 100, 4);

							break;
						}
						case UnionGoodsPayType.HeepayWechat:{
							// A new order info object replaces any earlier one. Bill time, client
							// IP and sign come from the reply; the other fields are fixed values
							// or copies of order id, coin, rmb and the return URL, which fills
							// both notify_url and return_url.
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo = new AndroidTransWeChatHeePayOrderInfo();
							
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_id = orderId;
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_bill_time = (string)re ["bill_time"];
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.agent_id = "HEEPAY_AGENT_ID";
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_name = "金币"+coin.ToString();
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_note = "辰龙金币";
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.goods_num = "1";
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.notify_url = retunUrl;
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_amt = rmb.ToString ();
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.pay_type = "30";
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.remark = orderId;
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.return_url = retunUrl;
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.user_ip=(string)re ["ip"];
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.version = "2";
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.sign = (string)re ["sign"];
							
							// The meta option text is converted from UTF-8 into code page 936
							// bytes and back into a string. Base64Encrypt is then called with 936,
							// and the result is URL-escaped before being stored, after which the
							// whole order info is serialized with JsonUtility.
							String meta_option_0 = "[{\"s\":\"Android\",\"n\":\"辰龙3D捕鱼\",\"id\":\"com.fenvivan.fish3d\"},{\"s\":\"IOS\",\"n\":\"\",\"id\":\"\"}]";
							Debug.Log ("[GAMECONTROL] Heepay Meta Option:" + meta_option_0);
							byte[] ucs = Encoding.UTF8.GetBytes(meta_option_0);
							ucs = System.Text.Encoding.Convert (Encoding.UTF8, Encoding.GetEncoding (936), ucs);
							string meta_option_1 = Encoding.GetEncoding (936).GetString (ucs);
							
							GameCenter.SystemConnectionStatus.storeHeepayOrderInfo.meta_option = WWW.EscapeURL (Zalretec.EncryptTool.Base64Encrypt (meta_option_1, 936));
							
							string heepayOrder = JsonUtility.ToJson (GameCenter.SystemConnectionStatus.storeHeepayOrderInfo);
							Debug.Log ("[GAMECONTROL] Union Goods Heepay Pay Order :" + heepayOrder);
							GameCenter.onEvroTixUserChargeMoneyWeChatHeePay (orderId, heepayOrder);

							break;
						}
						case UnionGoodsPayType.IosIAP:{
							// storePayOrder must be set before the store purchase starts, because
							// the later EvroTixIosPayMoney request signs it and posts it as
							// orderid.
							GameCenter.SystemConnectionStatus.storePayOrder = orderId;
							GameCenter.onEvroTixUserChargeMoneyIos (orderId);
							
							break;
						}
						default:{//fork payment
							// Every other pay type shares this route. Two of them add fields from
							// the reply: Vivo puts the coin count in body and takes sign, and
							// AliPlatform takes only sign.
							AndroidTransWeChatAuthLocalPayInfo wchat = new AndroidTransWeChatAuthLocalPayInfo(orderId, rmb, coin, retunUrl, null);
							
							if (payType == UnionGoodsPayType.Vivo)
							{
								wchat.body = coin.ToString ();
								wchat.sign = (string)re ["sign"];
							}
							
							if (payType == UnionGoodsPayType.AliPlatform)
							{
								wchat.sign = (string)re ["sign"];
							}
							
							string weChatAuthJson = JsonUtility.ToJson (wchat);
							
							Debug.Log ("[GAMECONTROL] Union Goods Fork Pay Order  :" + weChatAuthJson);
							
							GameCenter.onEvroTixUserChargeMoneyFork (orderId, weChatAuthJson);
							
							
							// For Midas the returned URL replaces the TencentRechargeUrl setting,
							// which is the address the EvroTixTencentPayMoney request posts to.
							// This happens after onEvroTixUserChargeMoneyFork has already been
							// called.
							if (payType == UnionGoodsPayType.Midas)
							{
								GameCenter.NowBranchSetting.SetServerSetting("TencentRechargeUrl", retunUrl);
							}
							
							break;
						}
					}
				}
				else
				{
					string msg = (string)jsonData ["msg"];
					GameCenter.UserOnErrorRespones (ConnectionHTTPType.EvroTixUnionGoodsGetOrder, msg);
				}				
				
				break;
			}
			case ConnectionHTTPType.SollaRenGetGoodsList:
			{
				
				HttpServerResponseSollaRenGoodsListResponse gr = JsonUtility.FromJson<HttpServerResponseSollaRenGoodsListResponse>(GC.loginServerResponse);
				List<UnionGoodsInfo> goodslist = new List<UnionGoodsInfo>();
				// Each goods entry becomes a UnionGoodsInfo. ToArray is called twice, so the
				// android and iOS lists receive separate arrays with the same contents, and an
				// empty goods array gives two empty arrays.
				foreach (HttpServerResponseSollaRenGoodsListGoods goods in gr.goods)
				{
					UnionGoodsInfo info = new UnionGoodsInfo (goods);
					goodslist.Add (info);
				}
				
				GameCenter.NowBranchSetting.androidGoodsList = goodslist.ToArray ();
				GameCenter.NowBranchSetting.iosGeneralGoodsList = goodslist.ToArray ();
				GameCenter.onEvroTixUserChargeUnionGoodsGotGoods();
				
				break;
			}
			case ConnectionHTTPType.SollaRenGetPayOrder:
			{
				Debug.Log ("SollaRenGetPayOrder:" + GC.loginServerResponse);
				Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode(GC.loginServerResponse);
				// Status 0 means an order was made: it is registered with the game server and with
				// onCheckOrderFail under tag 501 with rmb times 100, then url is opened through
				// Application.OpenURL. Any other status shows desc as a SollaRenBuy error.
				int status = Convert.ToInt32(jsonData["status"]);
				if(status == 0)
				{
					string tradeNo = (string)jsonData["outTradeNo"];
					string targetUrl = (string)jsonData["url"];
					int rmb = Convert.ToInt32(jsonData["rmb"]);
					GameCenter.POST.MsgOut (NetMessageType.EvroTixOrder,rmb,"1",tradeNo,"501");
					GameCenter.onCheckOrderFail(tradeNo, null, rmb * 100, 501);
					Application.OpenURL (targetUrl);
				}
				else
				{
					string res = (string)jsonData["desc"];
					GameCenter.UserOnErrorRespones(NetMessageType.SollaRenBuy, res);
				}
				
				break;
			}
		}
	}
	
	
}
