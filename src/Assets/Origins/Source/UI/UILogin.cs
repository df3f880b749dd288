/*
 * Drives the login screen. Start registers this component with GameCenter and fills saved
 * credentials and the version label, and ShowLogin picks which login layout to show from the
 * current branch setting. Button handlers check form fields locally, then open the loading window
 * and hand the values to GameCenter for login, registration or a code request. The
 * SendPhoneCode...Result methods disable the matching send button and start a countdown coroutine
 * that ticks once a second. Closing a registration or SMS panel clears its fields and resets its
 * send button.
 */
using UnityEngine;
using System;
using System.Collections;

public class UILogin : MonoBehaviour
{
	public UIButton buttonLogin;
	public UIButton buttonLoginReview;
	public UIButton buttonRandomLogin;
	public UIInput accountInput;
	public UIInput passwordInput;
	public UIInput accountInputReview;
	public UIInput passwordInputReview;
	public UIToggle toggleSaveInfo;
	public UIToggle toggleSaveInfoReview;

	public UIInput accountInputReg;
	public UIInput passwordInputReg;
	public UIInput passwordInputRegRepeat;
	public UIInput nickNameInputReg;
	public UIInput phoneInputReg;
	public UIInput mailInputReg;
	public UIInput cardInputReg;
	public UIInput captchaInputReg;
	public UIToggle toggleAgreeReg;
	public UIButton buttonReg;
	public UIButton buttonPhoneCodeReg;
	public UILabel buttonPhoneCodeRegLabel;

	public UIInput phoneInputRegFast;
	public UIInput captchaInputRegFast;
	public UIInput passwordInputRegFast;
	public UIInput passwordInputRegFastRepeat;
	public UIToggle toggleAgreeRegFast;
	public UIButton buttonRegFast;
	public UIButton buttonPhoneCodeRegFast;
	public UILabel buttonPhoneCodeRegFastLabel;

	public UIInput phoneInputSMS;
	public UIInput captchaInputSMS;
	public UIButton buttonPhoneCodeSMS;
	public UILabel buttonPhoneCodeSMSLabel;

	public GameObject idVerifyHolder;
	public UIInput idVerifyName;
	public UIInput idVerifyId;

	public GameObject loginHolderA;
	public GameObject loginHolderB;
	public GameObject loginHolderC;
	public GameObject loginHolderFork;
	public GameObject loginHolderYH;
	public GameObject loginHolderReview;
	public GameObject otherLoginHolder;
	public GameObject selectLoginHolder;
	public GameObject accountLoginHolder;
	public GameObject buttonCancelYHLogin;

	public GameObject regHolder;
	public GameObject fastRegHolder;
	public GameObject smsLoginHolder;
	public GameObject agreementHolder;

	public GameObject logo;
	public GameObject randomLoginButton;
	public GameObject normalRegButton;
	public GameObject fastRegButton;
	public UIButton weChatLoginButton;
	public UIButton qqLoginButton;

	public GameObject YHRandomLoginButton;
	public GameObject YHQQLoginButton;
	public GameObject YHWBLoginButton;
	public GameObject YHWXLoginButton;
	public UIGrid YHLoginGrid;

	public UILabel versionLabel;
	public UILabel loginTipLabel;

	public GameObject service;

	void Start()
	{
		// Stores this instance in a static slot on GameCenter, so later code that reaches the
		// login UI through it gets this object.
		GameCenter.UILOGIN = this;

		// With stored credentials, both the normal and the review forms start filled and their
		// save toggles are on. Otherwise both login buttons start disabled until CorrectInput sees
		// a non-empty account and password.
		if(GameCenter.LocalUserInfo.isStoreUserInfo)
		{
			toggleSaveInfo.value = true;
			toggleSaveInfoReview.value = true;
			accountInput.value = GameCenter.LocalUserInfo.userName;
			passwordInput.value = GameCenter.LocalUserInfo.userPass;
			accountInputReview.value = GameCenter.LocalUserInfo.userName;
			passwordInputReview.value = GameCenter.LocalUserInfo.userPass;
		}else
		{
			buttonLogin.isEnabled = false;
			buttonLoginReview.isEnabled = false;
		}

		// Send-code buttons start disabled. CorrectInput enables them once the phone field holds
		// 11 characters.
		buttonPhoneCodeReg.isEnabled = false;
		buttonPhoneCodeRegFast.isEnabled = false;
		buttonPhoneCodeSMS.isEnabled = false;

		// Clicking otherLoginHolder hides it together with the select and account login holders.
		UIEventListener.Get(otherLoginHolder).onClick = CloseSelectLogin;

		// The label shows the game version, the self version in parentheses, then the Mid channel
		// setting. This branch also appends the Sid setting after a vertical bar.
		if(GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
		{
			versionLabel.text = "版本号：" + GameCenter.NowGameVersion+" ("+GameCenter.NowBranchSetting.nowSelfVersion+")  渠道号：["+GameCenter.NowBranchSetting.GetServerSetting("Mid")+" | "+GameCenter.NowBranchSetting.GetServerSetting("Sid")+"]";
		}else
		{
			versionLabel.text = "版本号：" + GameCenter.NowGameVersion+" ("+GameCenter.NowBranchSetting.nowSelfVersion+")    渠道号：["+GameCenter.NowBranchSetting.GetServerSetting("Mid")+"]";
		}
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Recomputes the enabled state of both login buttons and all three send-code buttons from the
	/// current field text. The buttons keep their last state until this runs again.
	/// </summary>
	public void CorrectInput()
	{
		buttonLogin.isEnabled = accountInput.value.Length == 0 || passwordInput.value.Length == 0 ? false : true;
		buttonLoginReview.isEnabled = accountInputReview.value.Length == 0 || passwordInputReview.value.Length == 0 ? false : true;
		buttonPhoneCodeReg.isEnabled = phoneInputReg.value.Length == 11 ? true : false;
		// Needs exactly 11 characters that also parse as a long. For example, "13800000000" passes
		// and "1380000000a" fails the parse.
		buttonPhoneCodeRegFast.isEnabled = (phoneInputRegFast.value.Length == 11 && isNumber(phoneInputRegFast.value)) ? true : false;
		buttonPhoneCodeSMS.isEnabled = (phoneInputSMS.value.Length == 11 && isNumber(phoneInputSMS.value)) ? true : false;
	}

	/// <summary>
	/// True when the whole string parses as a long. long.TryParse with default styles also accepts
	/// surrounding whitespace and a leading sign. Returns false for null, for empty input, and for
	/// values outside the long range.
	/// </summary>
	private bool isNumber(string text)
	{
		long number;
		if(long.TryParse(text,out number))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Seconds left in the resend countdown. One value is shared by all three code panels, and
	/// timesUpte resets it to 300 when the active panel's countdown runs out.
	/// </summary>
	int reSendTime = 300;

	/// <summary>
	/// Loops while reSendTime &gt;= 0 and waits one second per pass. timesUpte decrements before
	/// updating the label, so the first text shown is 299.
	/// </summary>
	IEnumerator startTimer()
	{
		while(reSendTime >= 0)
		{
			timesUpte();
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Decrements the shared counter and updates only the first active panel, checked in the order
	/// fast register, normal register, SMS. When the count drops below zero, that panel's button is
	/// re-enabled, its label is restored, every coroutine on this object is stopped, and the
	/// counter goes back to 300.
	/// </summary>
	private void timesUpte()
	{
		reSendTime--;
		if(fastRegHolder.activeSelf)
		{
			if(reSendTime >= 0)
			{
				buttonPhoneCodeRegFastLabel.text = reSendTime.ToString()+"秒";
			}else
			{
				buttonPhoneCodeRegFast.isEnabled = true;
				buttonPhoneCodeRegFastLabel.text = "发送验证码";
				// StopAllCoroutines ends this running timer itself. Without the reset below, the
				// next startTimer would exit at once, because its loop needs reSendTime >= 0.
				StopAllCoroutines();
				reSendTime = 300;
			}
		}else if(regHolder.activeSelf)
		{
			if(reSendTime >= 0)
			{
				buttonPhoneCodeRegLabel.text = reSendTime.ToString()+"秒";
			}else
			{
				buttonPhoneCodeReg.isEnabled = true;
				buttonPhoneCodeRegLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300;
			}
		}else if(smsLoginHolder.activeSelf)
		{
			if(reSendTime >= 0)
			{
				buttonPhoneCodeSMSLabel.text = reSendTime.ToString()+"秒";
			}else
			{
				buttonPhoneCodeSMS.isEnabled = true;
				buttonPhoneCodeSMSLabel.text = "发送验证码";
				StopAllCoroutines();
				reSendTime = 300;
			}
		}

	}

	/// <summary>
	/// Each registration button is enabled exactly when its agreement toggle is on. Like
	/// CorrectInput, this takes effect only when it is called.
	/// </summary>
	public void CheckToggleAgree()
	{
		buttonReg.isEnabled = toggleAgreeReg.value;
		buttonRegFast.isEnabled = toggleAgreeRegFast.value;
	}

	/// <summary>
	/// Account-and-password login from the normal form. The save-info toggle is passed along with
	/// the credentials.
	/// </summary>
	public void UserLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.LoginUser(accountInput.value,passwordInput.value,LoginPlatType.EvroTix,toggleSaveInfo.value);
	}

	public void UserLoginReview()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.LoginUser(accountInputReview.value,passwordInputReview.value,LoginPlatType.EvroTix,toggleSaveInfoReview.value);
	}

	/// <summary>
	/// Only lengths are checked locally: an 11-character phone number and a 6-character code. A
	/// failed check shows a warning box and sends nothing.
	/// </summary>
	public void SMSLogin()
	{
		if(phoneInputSMS.value.Length != 11)
		{
			registerWrongInfo("验证错误，请输正确的手机号码！");
			return;
		}

		if(captchaInputSMS.value.Length != 6)
		{
			registerWrongInfo("验证错误，请输入手机验证码！");
			return;
		}

		GameCenter.WINDOW.LoadingStart();
		GameCenter.LoginUserWithSMS(phoneInputSMS.value,captchaInputSMS.value);
	}

	public void WXLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartWechatLogin();
	}

	public void QQLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartQQLogin();
	}

	public void RandomLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.LoginUser();
	}
	
	public void ForkLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartForkLogin();
	}
	
	public void YHRandomLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenVisitor);
	}

	/// <summary>
	/// Hides the cancel button and cancels the pending third-party login. The loading window opened
	/// by the login handlers is not closed here.
	/// </summary>
	public void CancelYHLogin()
	{
		buttonCancelYHLogin.SetActive(false);
		GameCenter.CancelSollaRenLogin();
	}

	public void YHQQLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		// Unlike the visitor login, this path shows the cancel button so the pending login can be
		// abandoned.
		buttonCancelYHLogin.SetActive(true);
		GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenQQ);
	}
	
	public void YHWBLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		buttonCancelYHLogin.SetActive(true);
		GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenWeibo);
	}

	/// <summary>
	/// Clears the tip, hides all six login layouts, then shows the one chosen by the branch type.
	/// It tweens the logo over 0.3 s to a branch-specific height and scale. A branch type with no
	/// case leaves every layout hidden and tweens the logo to the origin at scale 1.
	/// </summary>
	public void ShowLogin()
	{
		float cLogoOffsetY = 0;
		float cLogoScale = 1;
		loginTipLabel.text = string.Empty;
		// Snaps the logo to the origin first, so the position tween always starts from the same
		// place.
		logo.transform.localPosition = Vector3.zero;

		loginHolderA.SetActive(false);
		loginHolderB.SetActive(false);
		loginHolderC.SetActive(false);
		loginHolderFork.SetActive(false);
		loginHolderYH.SetActive(false);
		loginHolderReview.SetActive(false);

		switch(GameCenter.NowBranchSetting.type)
		{
			case BranchIdentifier.EvroTix:
				bool chooseReview = true;
				if(chooseReview)
				{
					LoginInterfaceSetting lSetting = GameCenter.NowLoginInterfaceSetting;

					// The guest, normal-register and fast-register entry buttons follow the flags
					// in the current login interface setting.
					randomLoginButton.SetActive(lSetting.isActiveGuestLogin);
					normalRegButton.SetActive(lSetting.isActiveNormalRegister);
					fastRegButton.SetActive(lSetting.isActiveFastRegister);

					loginHolderA.SetActive(true);
				}else
				{
					cLogoOffsetY = 150;
					loginHolderFork.SetActive(true);
				}
				cLogoScale = 0.9f;
			break;

			case BranchIdentifier.SelteLor:
				loginHolderB.SetActive(true);
				cLogoOffsetY = 200;
			break;

			case BranchIdentifier.Five126:
				loginHolderC.SetActive(true);
				cLogoOffsetY = 200;
			break;

			case BranchIdentifier.Sollaren:
				loginHolderYH.SetActive(true);
				// Which extra third-party buttons appear depends on the filiation type, and the
				// grid is switched on in both of those cases. For any other filiation type,
				// neither buttons nor grid are changed here.
				if(GameCenter.NowFiliationInfo.type == FiliationIdentifier.Aserver)
				{
					YHQQLoginButton.SetActive(true);
					YHWBLoginButton.SetActive(true);
					YHLoginGrid.enabled = true;
				}else if(GameCenter.NowFiliationInfo.type == FiliationIdentifier.AndroidOriginal)
				{
					YHWXLoginButton.SetActive(true);
					YHLoginGrid.enabled = true;
				}
				cLogoOffsetY = 150;
			break;
		}

		// For example, the first case ends with scale 0.9 and offset 0, while the layouts with
		// offset 200 keep scale 1.
		TweenScale.Begin(logo,0.3f,Vector3.one * cLogoScale);
		TweenPosition.Begin(logo,0.3f,new Vector3(0, cLogoOffsetY,0));
	}

	/// <summary>
	/// These three methods always set all three holders together, so at most one of the select and
	/// account panels is visible.
	/// </summary>
	public void ShowSelectLogin()
	{
		otherLoginHolder.SetActive(true);
		selectLoginHolder.SetActive(true);
		accountLoginHolder.SetActive(false);
	}

	/// <summary>
	/// Takes a GameObject to match the UIEventListener click delegate assigned in Start. The
	/// argument is not used.
	/// </summary>
	public void CloseSelectLogin(GameObject go)
	{
		otherLoginHolder.SetActive(false);
		selectLoginHolder.SetActive(false);
		accountLoginHolder.SetActive(false);
	}

	public void ShowAccountLogin()
	{
		otherLoginHolder.SetActive(true);
		selectLoginHolder.SetActive(false);
		accountLoginHolder.SetActive(true);
	}

	public void ShowReg()
	{
		regHolder.SetActive(true);
	}

	/// <summary>
	/// Stops all coroutines, which also ends a countdown started from another panel because the
	/// timer is shared. Then it clears every registration field and restores the send button and
	/// its label.
	/// </summary>
	public void CloseReg()
	{
		regHolder.SetActive(false);
		StopAllCoroutines();
		accountInputReg.value = string.Empty;
		passwordInputReg.value = string.Empty;
		passwordInputRegRepeat.value = string.Empty;
		nickNameInputReg.value = string.Empty;
		phoneInputReg.value = string.Empty;
		mailInputReg.value = string.Empty;
		cardInputReg.value = string.Empty;
		captchaInputReg.value = string.Empty;
		buttonPhoneCodeReg.isEnabled = false;
		buttonPhoneCodeRegLabel.text = "发送验证码";
	}

	public void ShowRegFast()
	{
		fastRegHolder.SetActive(true);
	}
	
	public void CloseRegFast()
	{
		fastRegHolder.SetActive(false);
		StopAllCoroutines();
		phoneInputRegFast.value = string.Empty;
		captchaInputRegFast.value = string.Empty;
		passwordInputRegFast.value = string.Empty;
		passwordInputRegFastRepeat.value = string.Empty;
		buttonPhoneCodeRegFast.isEnabled = false;
		buttonPhoneCodeRegFastLabel.text = "发送验证码";
	}

	/// <summary>
	/// Set by ShowSMSLogin and invoked when CloseSMSLogin actually hides the panel. It is not
	/// cleared afterwards.
	/// </summary>
	private Action smsCloseCallback;

	/// <summary>
	/// Opens the SMS panel and stores the callback. For one branch, and in command-line test login
	/// mode, the first login layout is shown beneath it as well.
	/// </summary>
	public void ShowSMSLogin(Action callback = null)
	{
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
		{
			loginHolderA.SetActive(true);
		}

		if(GameCenter.DEBUG.IsTestCommandLineLogin)
		{
			loginHolderA.SetActive(true);
		}

		smsCloseCallback = callback;
		smsLoginHolder.SetActive(true);
	}

	/// <summary>
	/// In those same two cases this returns at once, so the panel stays open and the callback does
	/// not run. Otherwise the callback runs before the panel is hidden and its fields are reset.
	/// </summary>
	public void CloseSMSLogin()
	{
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
		{
			return;
		}

		if(GameCenter.DEBUG.IsTestCommandLineLogin)
		{
			return;
		}

		if(smsCloseCallback != null)
		{
			smsCloseCallback();
		}

		smsLoginHolder.SetActive(false);
		phoneInputSMS.value = string.Empty;
		captchaInputSMS.value = string.Empty;
		buttonPhoneCodeSMS.isEnabled = false;
		buttonPhoneCodeSMSLabel.text = "发送验证码";
	}

	public void ShowAgreement()
	{
		agreementHolder.SetActive(true);
	}

	public void CloseAgreement()
	{
		agreementHolder.SetActive(false);
	}

	/// <summary>
	/// Checks run in a fixed order and stop at the first failure with a warning box. The order is:
	/// account at least 4, password at least 6, repeat matches, nickname non-empty, phone exactly
	/// 11, code non-empty, email shape, then the ID check. When all pass, the request is handed to
	/// GameCenter and the panel is closed right away.
	/// </summary>
	public void RegisterNewUser()
	{
		if(accountInputReg.value.Length < 4)
		{
			registerWrongInfo("注册信息错误，账号长度不足4位！");
			return;
		}
		
		if(passwordInputReg.value.Length < 6)
		{
			registerWrongInfo("注册信息错误，密码长度不足6位！");
			return;
		}
		
		if(passwordInputReg.value != passwordInputRegRepeat.value)
		{
			registerWrongInfo("注册信息错误，新密码输入不一致！");
			return;
		}

		if(nickNameInputReg.value.Length == 0)
		{
			registerWrongInfo("注册信息错误，必须输入昵称！");
			return;
		}

		if(phoneInputReg.value.Length != 11)
		{
			registerWrongInfo("注册信息错误，请输入正确的手机号！");
			return;
		}

		if(captchaInputReg.value.Length == 0)
		{
			registerWrongInfo("注册信息错误，请输入手机验证码！");
			return;
		}

		if(!mailInputReg.value.Contains("@") || !mailInputReg.value.Contains("."))
		{
			registerWrongInfo("注册信息错误，请输入正确的邮箱地址！");
			return;
		}

		if(!checkCard(cardInputReg.value))
		{
			registerWrongInfo("注册信息错误，请输入正确的身份证号码！");
			return;
		}

		GameCenter.onEvroTixUserNormalRegister(accountInputReg.value,cardInputReg.value,mailInputReg.value,phoneInputReg.value,captchaInputReg.value,passwordInputReg.value);

		CloseReg();

	}

	/// <summary>
	/// Same pattern as RegisterNewUser, with the phone length check coming after the code and
	/// password checks.
	/// </summary>
	public void FastRegisterNewUser()
	{
		if(captchaInputRegFast.value.Length == 0)
		{
			registerWrongInfo("注册信息错误，请输入手机验证码！");
			return;
		}

		if(passwordInputRegFast.value.Length < 6)
		{
			registerWrongInfo("注册信息错误，密码长度不足6位！");
			return;
		}
		
		if(passwordInputRegFast.value != passwordInputRegFastRepeat.value)
		{
			registerWrongInfo("注册信息错误，新密码输入不一致！");
			return;
		}

		if(phoneInputRegFast.value.Length != 11)
		{
			registerWrongInfo("注册信息错误，请输入正确的手机号！");
			return;
		}

		GameCenter.onEvroTixUserFastRegister(phoneInputRegFast.value,captchaInputRegFast.value,passwordInputRegFast.value);

		CloseRegFast();

	}

	public void onEvroTixUserSendPhoneCodeForNormalRegister()
	{
		// Before a normal-registration code is requested, the account length, email shape and ID
		// format are checked again.
		if(accountInputReg.value.Length < 4 || !mailInputReg.value.Contains("@") || !mailInputReg.value.Contains(".") || !checkCard(cardInputReg.value))
		{
			registerWrongInfo("获取验证码错误，请正确输入账号，邮箱和身份证！");
			return;
		}

		GameCenter.onEvroTixUserSendPhoneCodeForNormalRegister(phoneInputReg.value,cardInputReg.value,mailInputReg.value,accountInputReg.value);
		GameCenter.WINDOW.LoadingStart();
	}

	public void onEvroTixUserSendPhoneCodeForFastRegister()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserSendPhoneCodeForFastRegister(phoneInputRegFast.value);
	}

	public void onEvroTixUserSendPhoneCodeForComfirmLogin()
	{
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onEvroTixUserSendPhoneCodeForComfirmLogin(phoneInputSMS.value);
	}

	/// <summary>
	/// Every local validation failure in this class goes through this one warning box, with the
	/// same title and button text.
	/// </summary>
	private void registerWrongInfo(string text)
	{
		GameCenter.ALERT.CreatWarningBox(text,null,"提示","确定");
	}

	/// <summary>
	/// Starts the shared countdown and disables the send button until timesUpte re-enables it.
	/// </summary>
	public void SendPhoneCodeForNormalResult()
	{
		StartCoroutine(startTimer());
		buttonPhoneCodeReg.isEnabled = false;
	}

	public void SendPhoneCodeForFastResult()
	{
		StartCoroutine(startTimer());
		buttonPhoneCodeRegFast.isEnabled = false;
	}

	public void SendPhoneCodeForSMSResult()
	{
		StartCoroutine(startTimer());
		buttonPhoneCodeSMS.isEnabled = false;
	}

	/// <summary>
	/// Accepts exactly 18 characters with no ASCII letters among the first 16. Indices 16 and 17
	/// are not examined, so "12345678901234567X" passes.
	/// </summary>
	private bool checkCard(string text)
	{
		if(text.Length != 18)
		{
			return false;
		}

		char[] cards = text.ToCharArray();

		for(int i = 0; i < 16; i++)
		{
			if(cards[i] >= 'A' && cards[i] <= 'Z' || cards[i] >= 'a' && cards[i] <= 'z')
			{
				return false;
			}
		}
		
		return true;
	}

	public void SetLoginTip(string desc)
	{
		loginTipLabel.text = desc;
	}
	
	public void showService()
	{
		service.SetActive(true);
	}
	
	public void closeService()
	{
		service.SetActive(false);
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Ends the loading window and shows the ID verification panel over the first login layout.
	/// </summary>
	public void showIdVerify()
	{
		GameCenter.WINDOW.LoadingEnd();
		loginHolderA.SetActive(true);
		idVerifyHolder.SetActive(true);
	}

	public void hideIdVerify()
	{
		idVerifyHolder.SetActive(false);
	}

	/// <summary>
	/// The name must be non-empty and the ID must pass checkCard. Either failure shows a warning
	/// and sends nothing.
	/// </summary>
	public void submitIdVerify()
	{
		if(idVerifyName.value.Length<1)
		{
			GameCenter.ALERT.CreatWarningBox("姓名信息不正确！",null,"确认信息","确定");
			return;
		}
		if(!checkCard(idVerifyId.value))
		{
			GameCenter.ALERT.CreatWarningBox("身份证信息不正确！",null,"确认信息","确定");
			return;
		}

		GameCenter.WINDOW.LoadingStart();
		GameCenter.SubmitIdVerifyInfo(idVerifyName.value,idVerifyId.value);
	}
}
