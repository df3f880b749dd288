/*
 * Drives the lobby's lesser features through the handlers their buttons and toggles call, each
 * test starting fresh from Host.ToLobby. Where a toggle's change event would fire, the test sets
 * the value and then calls the handler itself. The results are read from the windows' labels and
 * from the messages the server has received, through Host.Sent and Host.Count.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

// The Lobby's other features: daily dial, seven-day promotion, promo events, event box, settings,
// QR scan, WeChat official account, stored SDK auth.
public class LobbyFeatureTests
{
	#region daily dial
	// EvroTix switches the dial off after reading the version XML (GameCenterHttpWorker, GetOnlineVersion); here the lobby
	// shows it, as the packages that show the dial keep it
	static void ShowTheDial()
	{
		// Passed to Host.ToLobby, so the flag is set after the Lobby scene loads and before its
		// scripts wake.
		GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = true;
	}

	[Fact]
	public void TheDailyDialOpensOnEnteringTheLobbyAndRollsAPrizeFromTheServer()
	{
		Host.ToLobby(ShowTheDial);
		Host.Sent("get_login_dial_status");
		// Status 0 here goes with the dial being rollable; after a roll, the next test reads -1.
		Assert.Equal(0, GameCenter.DailyDialStatus.status);
		WindowTurntable table = GameCenter.UILOBBY.turnTableParent.GetComponentInChildren<WindowTurntable>();
		Assert.True(table.holder.activeSelf);
		Assert.True(table.LabelHolder.activeSelf);   // may roll today
		Assert.Equal("1000", table.dialItems[0].lab.text);

		UICamera.Notify(table.holder, "OnClick", null);
		Host.Sent("login_dial_roll");
		// The loop stops at 240 frames or as soon as the prize shows, so a stuck dial fails the
		// next assert instead of hanging.
		for (int frame = 0; frame < 240 && !table.rewardHolder.activeSelf; frame++) Player.Step();   // the dial turns for 5 s, the prize shows after 6 s
		Assert.True(table.rewardHolder.activeSelf, "no prize shown");

		IdWithCount prize = table.rewardItem.GetSelfIwc();
		// The shown prize is matched to its slot by item id and count, so the angle check below
		// ties it to the right index.
		int index = Array.FindIndex(GameCenter.DailyDialStatus.prizeList, p => p.itemId == prize.id && p.count == prize.count);
		Assert.True(index >= 0);
		// Both sides are brought into 0..360 and compared to one decimal place. For index 0, -1782
		// % 360 is -342 in C#; adding 360 gives 18, so the dial stops at 18 degrees, and each
		// later index adds 36.
		Assert.Equal(((-1782 + 36 * index) % 360 + 360) % 360, (table.dialBg.transform.localEulerAngles.z % 360 + 360) % 360, 1);
	}

	[Fact]
	public void OnceRolledTheDialIsOnlyOfferedAsAButtonWhenTheUserComesBackToTheLobby()
	{
		Host.ToLobby(ShowTheDial);
		UICamera.Notify(GameCenter.UILOBBY.turnTableParent.GetComponentInChildren<WindowTurntable>().holder, "OnClick", null);
		Host.Sent("login_dial_roll");
		Host.Until(() => !Scenes.LobbyWindows.IsOnLoading(), "the roll was not answered");

		GameCenter.GotoLobbySceneSimple();
		// A second dial status request shows that the lobby was entered again and asked anew.
		Host.Until(() => Host.Count("get_login_dial_status") == 2 && Host.InLobby(), "the lobby did not come back");
		Assert.Equal(-1, GameCenter.DailyDialStatus.status);
		Assert.True(GameCenter.UILOBBY.buttonDailyDial.gameObject.activeSelf);
		// After the roll only the dial button is up, and no dial window is made under its parent.
		Assert.Null(GameCenter.UILOBBY.turnTableParent.GetComponentInChildren<WindowTurntable>());
	}
	#endregion

	#region seven-day sign-in and newbie missions
	/// <summary>The seven-day promotion shown, once the server has sent its days and missions.</summary>
	static UINewbeePromotion Promotion()
	{
		UINewbeePromotion promotion = Object.FindObjectOfType<UINewbeePromotion>();
		// The window is found first; the test then waits for the init request and the manager's
		// data before showing it.
		Host.Sent("seven_init");
		Host.Until(() => promotion.newbeeInterface.newbeePromotionManager.isInit, "the promotion did not come");
		promotion.ShowNewbeePromotion();
		return promotion;
	}

	[Fact]
	public void TheFirstDayOfTheSevenDaySignInIsClaimedAndPaid()
	{
		Host.ToLobby();
		UINewbeePromotion promotion = Promotion();
		UISignItem day1 = promotion.signs[0];
		Assert.Equal("第1天", day1.dayLabel.text);
		Assert.True(day1.buttonGet.isEnabled);

		promotion.newbeeInterface.onEventOper(day1.nowEventId);
		Assert.Equal("L1", Host.Sent("seven_oper")["seven_event_id"]);
		Host.Until(() => day1.buttonComplete.activeSelf, "the day was not marked claimed");
		// 10000 coin at the start, plus day 1's 1000.
		Host.Until(() => GameCenter.NowUser.coin == 11000, "the day's coin was not paid");
		Assert.Equal("领取成功", GameCenter.ALERT.alertLabel.text);
	}

	[Fact]
	public void ADayOrMissionNotReachedIsNotSentToTheServer()
	{
		Host.ToLobby();
		UINewbeePromotion promotion = Promotion();
		Assert.False(promotion.signs[1].buttonGet.gameObject.activeSelf);
		// Day 2's claim button is hidden and the first mission's is disabled; the calls below go
		// past both buttons, straight to the interface.
		Assert.False(promotion.missions[0].buttonGet.isEnabled);

		promotion.newbeeInterface.onEventOper(promotion.signs[1].nowEventId);
		promotion.newbeeInterface.onEventOper(promotion.missions[0].nowEventId);
		Assert.False(Scenes.LobbyWindows.IsOnLoading());   // a claim waits on the loading screen for the server
		// Half a second of frames gives any message time to reach the server before the zero count
		// is taken.
		Player.Run(0.5f);
		Assert.Equal(0, Host.Count("seven_oper"));
	}
	#endregion

	#region promo events
	/// <summary>The promo events window's view of the event of this id, chosen as its button's toggle chooses it.</summary>
	static UIEventView ShowEvent(string id)
	{
		WindowEvent events = Scenes.LobbyWindows.windowEvent;
		events.UpdateEvent();   // the events toggle's onChange
		// Only an active button with the asked event id is taken, and First fails the test if
		// there is none.
		UIEventButton button = events.buttons.First(b => b.gameObject.activeSelf && b.nowStatus.eventId == id);
		button.buttonTog.value = true;
		events.view.ShowView(button);   // the button toggle's onChange
		return events.view;
	}

	[Fact]
	public void APromoEventTakesTheUserToItsActionInTheLobby()
	{
		Host.ToLobby();
		UIEventView view = ShowEvent("3");
		Assert.Equal("首充礼包", view.titleLabel.text);

		// Event 3's action sends its id to the server, opens the first-pay view and closes the
		// events window.
		view.onUserDealPromoEvent();
		Assert.Equal("3", Host.Sent("promo_event_action")["event_id"]);
		Assert.True(Scenes.LobbyWindows.firstPayView.activeSelf);
		Assert.False(Scenes.LobbyWindows.windowEvent.gameObject.activeSelf);
	}

	[Fact]
	public void ADrawEventShowsItsProgressAndCannotBeDrawnBeforeItsTarget()
	{
		Host.ToLobby();
		UIEventView view = ShowEvent("2");

		// The draw target is 100 and nothing has been gathered yet, so the action button stays
		// off.
		Assert.Equal("0/100", view.progressLabel.text);
		Assert.False(view.actionButton.isEnabled);
	}
	#endregion

	#region event box
	[Fact]
	public void AnEventBoxIsOpenedForDiamondsAndItsItemsAreAdded()
	{
		Host.ToLobby();
		UIGetItemControl shown = GameCenter.UILOBBY.getItemControl;
		GameCenter.UILOBBY.ShowGift();   // an earlier popup with its own close: the newcomer's gift
		// WaitOut runs frames unpaced, because only the gift's own time-out is pending; the gift
		// closes before the box's items use the same control.
		Assert.True(Host.WaitOut(() => !shown.IsOnGetItem(), 10f), "the gift was not closed");
		Host.Sent("chests_activity");
		Host.Until(() => GameCenter.UILOBBY.lobbyBranchControl.eventBoxButton.activeSelf && GameCenter.EventBoxInfo != null, "the event box button did not show");

		Scenes.LobbyWindows.openWindowEventBox();
		Player.Step();
		UIEventBoxItem box = Scenes.LobbyWindows.windowEventBox.boxItems[0];
		Assert.Equal("BOX1", box.nameLabel.text);
		int before = GameCenter.NowUser.itemList.Sum(i => i.count);
		box.onActionOpenBox();
		Assert.Equal("BOX1", Host.Sent("chests_open")["chests_id"]);
		// The user starts with 100 diamonds, so opening BOX1 costs 10 here.
		Host.Until(() => GameCenter.NowUser.diamond == 90, "the diamonds were not taken");
		Assert.True(GameCenter.NowUser.itemList.Sum(i => i.count) > before);
		Assert.False(Scenes.LobbyWindows.IsOnLoading());
		// The box's items show on the control the gift used, then close on their own time-out.
		Host.Until(() => shown.IsOnGetItem(), "the box's items were not shown");
		Assert.True(Host.WaitOut(() => !shown.IsOnGetItem(), 10f), "the box's items were not closed");
		Assert.Equal(90, GameCenter.NowUser.diamond);   // the gift's close is not run again
	}

	[Fact]
	public void ABoxTheUserCannotPayForIsRefusedWithTheServersReason()
	{
		Host.ToLobby();
		EventBoxInterface boxes = GameCenter.InterfaceForEventBox;
		Host.Until(() => boxes.isInit, "the event boxes did not come");
		for (int i = 0; i < 3; i++) boxes.onActionOpenBox("BOX2");   // 50 diamonds each; the user has 100

		// Two opens take the 100 diamonds; the third is refused, and the alert shows the text for
		// error code 4.
		Host.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)4), "no refusal shown");
		Assert.Equal(0, GameCenter.NowUser.diamond);
	}
	#endregion

	#region settings
	[Fact]
	public void TheMusicIsSwitchedOffInTheSettingsAndTheChoiceIsStored()
	{
		Host.ToLobby();
		Scenes.LobbyWindows.openWindowSetting();
		Player.Step();
		WindowSetting setting = Scenes.LobbyWindows.windowSetting;
		Assert.True(setting.musicTog.value);

		// The finally switches the music back on even when an assert fails, so neither the mute
		// nor the stored 0 carries into later tests.
		try
		{
			setting.musicTog.value = false;
			setting.SwitchMusicChange();   // the toggle's onChange
			Assert.True(SoundManager.getInstance().bgMusicSource.mute);
			Assert.Equal(0, PlayerPrefs.GetInt(PrefsSettingKey.SoundMusicOn.ToString()));
		}
		finally { GameCenter.SetSoundMusic(true); }
	}

	[Fact]
	public void TheScreenTakesTheChosenSizeOrTheDesktopsInFullScreen()
	{
		Host.ToLobby();
		Scenes.LobbyWindows.openWindowSetting();
		Player.Step();
		WindowSetting setting = Scenes.LobbyWindows.windowSetting;
		// The finally restores a 1280x720 window whatever happens, since the screen is shared with
		// later tests.
		try
		{
			setting.popList.value = "1024x768";
			setting.SetScreenResolution();
			Assert.Equal(1024, Screen.width);
			Assert.False(Screen.fullScreen);

			// With full screen on, the width follows the desktop's resolution rather than the
			// chosen entry.
			setting.fullScreenTog.value = true;
			setting.SetScreenResolution();
			Assert.Equal(Screen.currentResolution.width, Screen.width);
			Assert.True(Screen.fullScreen);
		}
		finally { Screen.SetResolution(1280, 720, false); }
	}
	#endregion

	#region QR scan
	[Fact]
	public void AScannedPcCodeLogsThatPcInAfterTheUserConfirms()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		lobby.OpenQRCode();
		Assert.True(lobby.codeScan.holder.activeSelf);

		// A code with this prefix closes the scanner and raises a confirm alert; OnAction confirms
		// it, and the server then records the scanning user's gameid against the PC's code.
		lobby.codeScan.e_qrController.Scanned("EVROTIX:PC-7f3a");
		Assert.False(lobby.codeScan.holder.activeSelf);
		GameCenter.ALERT.OnAction();
		Host.Until(() => WebServer.ScannedBy("PC-7f3a") != null, "the server did not confirm the scan");
		Assert.Equal(GameCenter.NowUser.gameid, WebServer.ScannedBy("PC-7f3a"));
	}

	[Fact]
	public void ACodeOfAnotherKindIsIgnoredAndTheScannerGoesOn()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		lobby.OpenQRCode();

		// A code without that prefix leaves the scanner open and raises no alert, and a later
		// valid code is still taken.
		lobby.codeScan.e_qrController.Scanned("http://example.com/PC-1");
		Assert.True(lobby.codeScan.holder.activeSelf);
		Assert.False(GameCenter.ALERT.IsOnAlert());
		lobby.codeScan.e_qrController.Scanned("EVROTIX:PC-2");
		Assert.False(lobby.codeScan.holder.activeSelf);
		Assert.Equal(GameCenter.DD.GetText("S_ScanCodeOkToGo"), GameCenter.ALERT.alertLabel.text);
	}
	#endregion

	#region WeChat official account
	[Fact]
	public void TheWeChatBindingCodeIsFetchedAndTakenToWeChat()
	{
		Host.ToLobby();
		UIWeChatAuthorControl wechat = Object.FindObjectOfType<UIWeChatAuthorControl>();
		wechat.OpenWeChatOfficialAccount();
		// The binding check is sent; once its answer hides the loading mark, the code shown is the
		// user's puid.
		Host.Sent("is_bind_wx3D");
		Host.Until(() => !wechat.weChatBindLoading.activeSelf, "no answer shown");
		Assert.Equal(GameCenter.NowUser.puid, wechat.weChatBindCodeLabel.text);

		// Starting the bind leaves the game flagged as in a back-stage action, with WeChatIssue as
		// the connection status's time-out issue.
		wechat.StartWeChatBind();
		Assert.True(GameCenter.IsOnBackStageAction);
		Assert.Equal(SystemTimeOutIssue.WeChatIssue, GameCenter.SystemConnectionStatus.timeOutIssue);
	}
	#endregion

	#region cancel stored SDK auth
	[Fact]
	public void AStoredWeChatAuthReportedByTheNativeSideCanBeCancelled()
	{
		// the native SDK is not here: its report arrives as it would, through IntentControl, before the lobby starts
		Host.ToLobby(() => Object.FindObjectOfType<IntentControl>().OnMessage("{\"type\":4,\"message\":\"0\"}"));
		UILobby lobby = GameCenter.UILOBBY;
		// After the native report, the cancel holder is up with only the WeChat cancel button
		// enabled, and cancelling turns that button off.
		Assert.True(lobby.cancelOriginalAuth.activeSelf);
		Assert.True(lobby.buttonCancelAuthWX.isEnabled);
		Assert.False(lobby.buttonCancelAuthQQ.isEnabled);

		lobby.CancelWeChatAuth();
		Assert.False(lobby.buttonCancelAuthWX.isEnabled);
	}
	#endregion
}
