using System;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Zalretec;

// Account and login, on the active branch, EvroTix PC. There every login request is the launcher's
// login_pc (GameCenterLoginWorker's LoginUser state), so the Login scene's buttons (UILogin) log in again as the
// launcher's user, each keeping its own kind of login (visitor, account, SMS, WeChat ...). The buttons are reached as a
// player reaches them: the start falls back to the login interface when the game server is down.
public class LoginTests
{
	const string Phone = "13800138000";

	/// <summary>The start while the game server is down: the HTTP login passes, the socket fails on every game server and
	/// the login worker falls back to the login interface (UILogin) with the time-out alert. Then the game server is up again.</summary>
	static void ToLoginInterface()
	{
		// The setup stops the socket server before the program starts, so the HTTP login can pass
		// while every game server's socket fails.
		Host.Start(SocketServer.Stop);
		// Reaching ConnectUser first shows the HTTP login passed, so the time-out that follows can
		// only come from the socket step.
		Host.Until(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.ConnectUser, "the HTTP login did not pass");
		// Both must hold at once: the time-out alert together with the worker back at Idle is the
		// fall-back to the login interface.
		Assert.True(Host.WaitOut(() => GameCenter.ALERT != null && GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT)
			&& GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle), "the login interface was not shown");
		// The socket server comes back before the alert is closed, so the logins the tests start
		// from the buttons find a game server.
		SocketServer.Start(Servers.SocketPort);
		GameCenter.ALERT.OnAction();
	}

	/// <summary>Runs a play built with another branch package active: the PackageSetting asset beside the program names
	/// that branch while the play runs (as the asset of such a build would), and is put back after.</summary>
	static void WithBranch(BranchIdentifier branch, Action play)
	{
		// This is the asset copied beside the test program under AppContext.BaseDirectory, the one
		// the running program reads.
		string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Database", "PackageSetting.json");
		string asset = System.IO.File.ReadAllText(file);
		// The write time is kept so the file is put back as it was, in its time stamp as well as
		// its text.
		DateTime written = System.IO.File.GetLastWriteTimeUtc(file);
		try
		{
			// Only the exact text "\"ActiveBranchSetting\": 1," is replaced. If the asset holds
			// another value or spacing, nothing changes and the play runs on the usual branch.
			System.IO.File.WriteAllText(file, asset.Replace("\"ActiveBranchSetting\": 1,", "\"ActiveBranchSetting\": " + (int)branch + ","));
			play();
		}
		finally
		{
			// This runs in finally, so a play that fails an assertion still leaves the asset as it
			// was for the next tests.
			System.IO.File.WriteAllText(file, asset);
			System.IO.File.SetLastWriteTimeUtc(file, written);
		}
	}

	[Fact]
	public void GuestLoginFromTheLoginInterfaceReachesTheLobbyAsAVisitor()
	{
		ToLoginInterface();

		GameCenter.UILOGIN.RandomLogin();

		Host.Until(Host.InLobby, "the guest login did not reach the Lobby");
		Assert.True(GameCenter.SystemConnectionStatus.isVisitorLogin);
		// The visitor login is kept for the next start.
		Assert.Equal(1, PlayerPrefs.GetInt("IsUserAutoLogin"));
		Assert.Equal((int)LoginPlatType.Visitor, PlayerPrefs.GetInt("UserAutoLoginType"));
	}

	[Fact]
	public void AccountLoginKeepsTheAccountDesEncryptedAndReachesTheLobby()
	{
		ToLoginInterface();
		UILogin ui = GameCenter.UILOGIN;
		ui.accountInput.value = "angler";
		ui.passwordInput.value = "reel4567";
		ui.toggleSaveInfo.value = true;

		ui.UserLogin();

		Host.Until(Host.InLobby, "the account login did not reach the Lobby");
		Assert.False(GameCenter.SystemConnectionStatus.isVisitorLogin);
		// The server's account is the launcher's "fisher", whatever was typed; "angler" never
		// reaches the server, as the next line shows.
		Assert.Equal(Accounts.OfName("fisher").puid, GameCenter.NowUser.puid);	// the launcher's account is sent
		Assert.Null(Accounts.OfName("angler"));
		// The password is not kept as typed. Both fields come back only through DES with
		// GS.LocalStorageMD5Key.
		Assert.NotEqual("reel4567", PlayerPrefs.GetString("StoreUserPass"));
		Assert.Equal("angler", EncryptTool.DesDecrypt(PlayerPrefs.GetString("StoreUserName"), GameCenter.GS.LocalStorageMD5Key));
		Assert.Equal("reel4567", EncryptTool.DesDecrypt(PlayerPrefs.GetString("StoreUserPass"), GameCenter.GS.LocalStorageMD5Key));
		Assert.Equal((int)LoginPlatType.EvroTix, PlayerPrefs.GetInt("UserAutoLoginType"));
	}

	[Fact]
	public void TheNextStartFillsTheLoginFormWithTheKeptAccount()
	{
		Host.Start(() =>
		{
			// IsStoreUserInfo at 1 is what makes the form tick toggleSaveInfo and fill in the kept
			// values.
			PlayerPrefs.SetInt("IsStoreUserInfo", 1);
			// The values are encrypted with this literal key, and the form shows them only if the
			// program decrypts with the same key. If GS.LocalStorageMD5Key changes, this test
			// fails.
			PlayerPrefs.SetString("StoreUserName", EncryptTool.DesEncrypt("angler", "f3dLocalStorage"));
			PlayerPrefs.SetString("StoreUserPass", EncryptTool.DesEncrypt("reel4567", "f3dLocalStorage"));
		});

		Host.Until(() => GameCenter.UILOGIN != null, "the Login scene was not loaded");
		Assert.Equal("angler", GameCenter.UILOGIN.accountInput.value);
		Assert.Equal("reel4567", GameCenter.UILOGIN.passwordInput.value);
		Assert.True(GameCenter.UILOGIN.toggleSaveInfo.value);
	}

	[Fact]
	public void SmsLoginSendsTheCodeToThePhoneThenReachesTheLobby()
	{
		ToLoginInterface();
		UILogin ui = GameCenter.UILOGIN;
		ui.phoneInputSMS.value = Phone;
		// CorrectInput must run after the number is set, because it is what enables the send-code
		// button.
		ui.CorrectInput();
		Assert.True(ui.buttonPhoneCodeSMS.isEnabled);

		ui.onEvroTixUserSendPhoneCodeForComfirmLogin();

		Host.Until(() => GameCenter.ALERT.alertLabel.text == "验证码已发送", "the code was not sent");
		// The send-code button stays disabled once the code has gone out.
		Assert.False(ui.buttonPhoneCodeSMS.isEnabled);
		ui.captchaInputSMS.value = WebServer.SentCode(Phone);
		ui.SMSLogin();
		Host.Until(Host.InLobby, "the SMS login did not reach the Lobby");
		Assert.Equal(LoginPlatType.SMS, GameCenter.SystemConnectionStatus.storePlatType);
	}

	[Fact]
	public void SmsLoginWantsElevenDigitsAndASixDigitCode()
	{
		ToLoginInterface();
		UILogin ui = GameCenter.UILOGIN;

		// Ten digits, one short, is refused before any request.
		ui.phoneInputSMS.value = "1380013800";
		ui.captchaInputSMS.value = "123456";
		ui.SMSLogin();
		Assert.Equal("验证错误，请输正确的手机号码！", GameCenter.ALERT.alertLabel.text);

		ui.phoneInputSMS.value = Phone;
		// With the number right, a four-digit code is refused in the same way.
		ui.captchaInputSMS.value = "1234";
		ui.SMSLogin();
		Assert.Equal("验证错误，请输入手机验证码！", GameCenter.ALERT.alertLabel.text);
		// Neither refusal started the login worker.
		Assert.Equal(GameCenterLoginStatus.Idle, GameCenterLoginWorker.workerState);
	}

	// The register forms' own checks (the version XML hides their buttons on this branch).
	[Fact]
	public void RegisterFormsRejectBadEntriesBeforeAnyRequest()
	{
		ToLoginInterface();
		UILogin ui = GameCenter.UILOGIN;
		// The buttons are hidden, so the form's methods are called directly.
		Assert.False(ui.normalRegButton.activeSelf);
		Assert.False(ui.fastRegButton.activeSelf);

		// Three characters, under the four the check wants.
		ui.accountInputReg.value = "abc";
		ui.RegisterNewUser();
		Assert.Equal("注册信息错误，账号长度不足4位！", GameCenter.ALERT.alertLabel.text);

		ui.accountInputReg.value = "fisher2";
		ui.passwordInputReg.value = "fish1234";
		ui.passwordInputRegRepeat.value = "fish1234";
		ui.nickNameInputReg.value = "渔夫";
		ui.phoneInputReg.value = Phone;
		ui.captchaInputReg.value = "123456";
		ui.mailInputReg.value = "fisher@example.com";
		// Every field checked before the ID card passes, so the alert is about the card number.
		ui.cardInputReg.value = "11010519491231A02X";
		ui.RegisterNewUser();
		Assert.Equal("注册信息错误，请输入正确的身份证号码！", GameCenter.ALERT.alertLabel.text);

		ui.captchaInputRegFast.value = "123456";
		ui.passwordInputRegFast.value = "fish1234";
		ui.passwordInputRegFastRepeat.value = "fish4321";
		ui.FastRegisterNewUser();
		Assert.Equal("注册信息错误，新密码输入不一致！", GameCenter.ALERT.alertLabel.text);
	}

	// The register requests go out when the Lobby is reached: the form leaves the request with ConnectionStatus while the
	// launcher's login runs, and GameControl's Lobby state sends it (GameControlHttpHelper), first the code to the phone,
	// then, in the next play, the registration with that code.
	[Fact]
	public void AFastRegistrationIsSentFromTheLobbyAndItsAccountLogsInFromTheLauncher()
	{
		Host.Start();
		Host.Until(() => GameCenter.UILOGIN != null, "the Login scene was not loaded");
		UILogin ui = GameCenter.UILOGIN;
		ui.ShowRegFast();
		ui.phoneInputRegFast.value = Phone;
		// The code request is not sent here. It waits with ConnectionStatus until the launcher's
		// login reaches the Lobby, hence the 20 s allowance.
		ui.onEvroTixUserSendPhoneCodeForFastRegister();
		Host.Until(() => WebServer.SentCode(Phone) != null, "the code request did not reach the server from the Lobby", 20f);
		// A cleared isHaveTryHTTPRequest means the Lobby has sent the waiting request. The next
		// play must not start before that.
		Host.Until(() => Host.InLobby() && !GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest, "the Lobby did not go on after the code request");

		Host.NewPlay();
		Program.LoadFirstScene(Program.LauncherArgs);
		Host.Until(() => GameCenter.UILOGIN != null, "the Login scene was not loaded");
		ui = GameCenter.UILOGIN;
		ui.ShowRegFast();
		ui.phoneInputRegFast.value = Phone;
		ui.captchaInputRegFast.value = WebServer.SentCode(Phone);
		ui.passwordInputRegFast.value = "reel6789";
		ui.passwordInputRegFastRepeat.value = "reel6789";
		ui.FastRegisterNewUser();
		// The form closes as soon as it is submitted, before the Lobby sends anything.
		Assert.False(ui.fastRegHolder.activeSelf);
		Host.Until(() => Accounts.OfName(Phone) != null, "the registration did not reach the server from the Lobby", 20f);
		Host.Until(() => Host.InLobby() && !GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest, "the Lobby did not go on after the registration");
		// The registration used the code up.
		Assert.Null(WebServer.SentCode(Phone));

		Host.NewPlay();
		// usersign is the password as Base64 of its UTF-8 bytes. For "reel6789" that is
		// "cmVlbDY3ODk=".
		Program.LoadFirstScene(new[] { "username=" + Phone, "usersign=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("reel6789")), "logintype=0" });
		Host.Until(Host.InLobby, "the registered account did not log in");
		Assert.Equal(Accounts.OfName(Phone).puid, GameCenter.NowUser.puid);
	}

	[Fact]
	public void WechatLoginGoesOnWhenTheNativeAuthReplyArrives()
	{
		ToLoginInterface();
		// WXLogin only starts the native auth; the login goes on when the reply below arrives.
		GameCenter.UILOGIN.WXLogin();

		// what the WeChat SDK's plug-in sends back (UnitySendMessage to the IntentControl object)
		GameObject.Find("IntentControl").SendMessage("OnMessageWechatAuth", "{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"wx-open-1\",\"nick_name\":\"微信渔夫\"}");

		Host.Until(Host.InLobby, "the WeChat login did not reach the Lobby");
		Assert.True(GameCenter.SystemConnectionStatus.isWechatLogin);
		Assert.Equal((int)LoginPlatType.WeChat, PlayerPrefs.GetInt("UserAutoLoginType"));
	}

	[Fact]
	public void AFailedOrCancelledNativeAuthAlertsAndLogsNobodyIn()
	{
		ToLoginInterface();
		GameObject intent = GameObject.Find("IntentControl");

		GameCenter.UILOGIN.QQLogin();
		// result -2 is taken as a cancel.
		intent.SendMessage("OnMessageQQAuth", "{\"result\":-2}");
		Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.QQ_AUTH_CACEL), GameCenter.ALERT.alertLabel.text);

		GameCenter.UILOGIN.ForkLogin();
		// A result of 0 with an empty access_token still fails the auth.
		intent.SendMessage("OnMessageForkAuth", "{\"result\":0,\"access_token\":\"\",\"openid\":\"fork-1\"}");
		Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL), GameCenter.ALERT.alertLabel.text);

		// A second later the worker is still Idle and no token was checked, so nobody was logged
		// in.
		Player.Run(1f);
		Assert.Equal(GameCenterLoginStatus.Idle, GameCenterLoginWorker.workerState);
		Assert.Equal(0, Host.Count("check_token"));
	}

	// SollaRen ("YH") is another branch: its visitor login runs when the SollaRen package is active. Its QQ and Weibo
	// logins open the third party's authorisation page (Application.OpenURL), which cannot be run here.
	[Fact]
	public void SollaRenVisitorLoginLogsTheDeviceInOverHttpAndReachesTheLobby()
	{
		// Host.Start runs inside the play, so the program starts with the changed asset.
		WithBranch(BranchIdentifier.Sollaren, () =>
		{
			Host.Start();
			// This branch shows the login interface at the start with no fall-back needed, so the
			// test waits only for Idle.
			Host.Until(() => GameCenter.UILOGIN != null && GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle, "the login interface was not shown");

			GameCenter.UILOGIN.YHRandomLogin();

			Host.Until(Host.InLobby, "the SollaRen visitor login did not reach the Lobby");
			Assert.Equal(LoginPlatType.SollaRenVisitor, GameCenter.SystemConnectionStatus.storePlatType);
			// The visitor account is named by the device's UDID.
			Assert.Equal(Accounts.OfName(GameCenter.GetUDID()).puid, GameCenter.NowUser.puid);
		});
	}

	// The real-name check (EvroTixIDVerify / EvroTixIDVerifySubmit) is sent to a host written into the code, which a
	// test must not call; the settings keep needIdVerify false. What runs here is the form's own checks.
	[Fact]
	public void IdVerifyFormRejectsAMissingNameOrABadIdCard()
	{
		ToLoginInterface();
		UILogin ui = GameCenter.UILOGIN;

		// The name is empty while the ID card is well formed, so only the name check can fail.
		ui.idVerifyName.value = "";
		ui.idVerifyId.value = "110105194912310021";
		ui.submitIdVerify();
		Assert.Equal("姓名信息不正确！", GameCenter.ALERT.alertLabel.text);

		ui.idVerifyName.value = "张三";
		// Ten digits is refused as an ID card.
		ui.idVerifyId.value = "1101051949";
		ui.submitIdVerify();
		Assert.Equal("身份证信息不正确！", GameCenter.ALERT.alertLabel.text);
	}

	[Fact]
	public void ANewLoginNoticeIsShownAtTheStartAndRemembered()
	{
		Host.Start(() => WebServer.PostLoginNotice("今晚十点停服维护", 3, 0));

		Host.Until(() => GameCenter.ALERT != null && GameCenter.ALERT.noticAlertLabel.text == "今晚十点停服维护", "the notice was not shown");
		Assert.Equal(GameCenter.DD.GetText("T_LoginNotice"), GameCenter.ALERT.noticTitleLabel.text);
		// The notice's version (3) is remembered, which is what the next test relies on.
		Assert.Equal(3, PlayerPrefs.GetInt("LoginNoticeVersion"));
		Host.Until(Host.InLobby, "the start did not go on to the Lobby");
	}

	[Fact]
	public void ANoticeToShowOnceIsNotShownAgainForTheSameVersion()
	{
		Host.Start(() =>
		{
			// The same version is already kept and the notice is marked to show once (last
			// argument 1), so it must stay hidden.
			PlayerPrefs.SetInt("LoginNoticeVersion", 3);
			WebServer.PostLoginNotice("今晚十点停服维护", 3, 1);
		});
		Host.Until(() => GameCenter.UILOGIN != null, "the Login scene was not loaded");
		// The alert is taken before the Lobby so its notice label can be checked after the start
		// has gone on.
		AlertBox login = GameCenter.ALERT;

		Host.Until(Host.InLobby, "the start did not reach the Lobby");
		Assert.True(string.IsNullOrEmpty(login.noticAlertLabel.text));
	}

	[Fact]
	public void LogOutFromTheLobbyAsksThenQuitsAndForgetsTheAutoLogin()
	{
		Host.Start(() => PlayerPrefs.SetInt("IsUserAutoLogin", 1));
		Host.Until(Host.InLobby, "the start did not reach the Lobby");

		GameCenter.UILOBBY.LoginOut();

		Assert.Equal(GameCenter.DD.GetText("S_QuitGameComfirm"), GameCenter.ALERT.alertLabel.text);
		// The auto-login flag is cleared as soon as the question is asked, before the player
		// answers.
		Assert.Equal(0, PlayerPrefs.GetInt("IsUserAutoLogin"));
		Assert.False(Player.HasQuit);
		// Confirming the question is what quits.
		GameCenter.ALERT.OnAction();
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void TheLauncherLoginWithoutArgumentsOrWithAWrongPasswordAlertsAndQuits()
	{
		// Only "-batchmode" is passed: no username or usersign from the launcher.
		Host.Start(launcherArgs: new[] { "-batchmode" });
		Host.Until(() => GameCenter.ALERT != null && GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetText("S_PCNoUserInfo"), "no alert for a start without the launcher");
		GameCenter.ALERT.OnAction();
		Assert.True(Player.HasQuit);

		Host.Start(() => Accounts.Login("fisher", "fish123"),
			new[] { "username=fisher", "usersign=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("wrong")), "logintype=0" });
		Host.Until(() => GameCenter.ALERT != null && GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetText("S_PCLoginFail") + " 用户名或密码错误", "no alert for the wrong password");
		Player.Run(1f);
		// After a failed HTTP login no token check ever goes to the game server.
		Assert.Equal(0, Host.Count("check_token"));
		GameCenter.ALERT.OnAction();
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void TheLauncherLoginSendsAPasswordWithQueryCharactersAsTyped()
	{
		// In a URL query, & splits fields and + reads as a space unless escaped. The login passing
		// shows the password reached the server as typed.
		Host.Start(() => Accounts.Login("angler", "tide&reel+1"),
			new[] { "username=angler", "usersign=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("tide&reel+1")), "logintype=0" });
		Host.Until(Host.InLobby, "the password with & and + did not log in", 30f);
		Assert.Equal(Accounts.OfName("angler").puid, GameCenter.NowUser.puid);
	}

	// BranchSetting: after the version XML, the login servers are its publicloginserver then its backups, and the game
	// servers its list; GameCenterLoginWorker goes on to the next when one fails.
	[Fact]
	public void TheLoginGoesOverTheVersionXmlsLoginAndGameServersUntilOneAnswers()
	{
		// The first login server is on a port this setup does not serve, and the first game server
		// on a host no socket server listens on. Each list's second entry is the one that answers.
		Host.Start(() => WebServer.SetServers(new[] { "http://127.0.0.1:18752/", "http://127.0.0.1:" + Servers.HttpPort + "/" }, new[] { "127.0.0.2", "127.0.0.1" }));

		Host.Until(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.ConnectUser, "the backup login server did not log in");
		Assert.Equal("http://127.0.0.1:18752/", GameCenter.NowBranchSetting.GetServerAddress());
		Assert.Equal(new[] { "127.0.0.2", "127.0.0.1" }, GameCenter.NowBranchSetting.nowGameServerAddress);
		// At ConnectUser the first game server in the list is the one being tried.
		Assert.Equal("127.0.0.2", GameCenter.SystemConnectionStatus.storeServer.serverHost);
		Assert.True(Host.WaitOut(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.GetUserInfo), "no game server was reached");
		// By GetUserInfo the worker had moved on to the second game server.
		Assert.Equal("127.0.0.1", GameCenter.SystemConnectionStatus.storeServer.serverHost);
		Host.Until(Host.InLobby, "the login did not reach the Lobby");
	}
}
