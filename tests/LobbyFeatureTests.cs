using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Jobs 32-39 of the Lobby (jobs.md section 2 C): daily dial, seven-day promotion, promo events, event box, settings,
// QR scan, WeChat official account, stored SDK auth.
public class LobbyFeatureTests
{
	static LobbyWindowControl Windows { get { return (LobbyWindowControl)GameCenter.WINDOW; } }

	#region 32 daily dial
	[Fact]
	public void TheDailyDialOpensOnEnteringTheLobbyAndRollsAPrizeFromTheServer()
	{
		// EvroTix switches the dial off after reading the version XML (GameCenterHttpWorker, GetOnlineVersion);
		// here the lobby shows it, as a branch whose package shows the dial holds it
		UILobby lobby = LobbyFeatureScene.Lobby(() => GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = true);
		Host.Sent("get_login_dial_status");
		WindowTurntable table = lobby.turnTableParent.GetComponentInChildren<WindowTurntable>();
		Assert.True(table.holder.activeSelf);
		Assert.Equal("1000", table.dialItems[0].lab.text);

		UICamera.Notify(table.holder, "OnClick", null);
		Host.Sent("login_dial_roll");
		for (int frame = 0; frame < 240 && !table.rewardHolder.activeSelf; frame++) Player.Step();   // the dial turns for 5 s, the prize shows after 6 s
		Assert.True(table.rewardHolder.activeSelf, "no prize shown");

		IdWithCount prize = table.rewardItem.GetSelfIwc();
		int index = Array.FindIndex(GameCenter.DailyDialStatus.prizeList, p => p.itemId == prize.id && p.count == prize.count);
		Assert.True(index >= 0);
		Assert.Equal(((-1782 + 36 * index) % 360 + 360) % 360, (table.dialBg.transform.localEulerAngles.z % 360 + 360) % 360, 1);
	}

	[Fact]
	public void OnceRolledTheDialIsOnlyOfferedAsAButtonWhenTheUserComesBackToTheLobby()
	{
		UILobby lobby = LobbyFeatureScene.Lobby(() => GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = true);
		Host.Sent("get_login_dial_status");
		UICamera.Notify(lobby.turnTableParent.GetComponentInChildren<WindowTurntable>().holder, "OnClick", null);
		Host.Sent("login_dial_roll");
		Assert.True(Player.RunUntil(() => !Windows.IsOnLoading(), 5f));

		GameCenter.GotoLobbySceneSimple();
		Assert.True(Player.RunUntil(() => GameCenter.IsState(SystemLobbyStatus.InitEnvironment) && SceneManager.GetActiveScene().name == "Lobby", 10f));
		lobby = LobbyFeatureScene.Lobby(null, false);
		Assert.Equal(2, SocketServer.Received.Count(m => m["type"] == "get_login_dial_status"));
		Assert.Equal(-1, GameCenter.DailyDialStatus.status);
		Assert.True(lobby.buttonDailyDial.gameObject.activeSelf);
		Assert.Null(lobby.turnTableParent.GetComponentInChildren<WindowTurntable>());
	}

	[Fact]
	public void OnEvroTixTheLobbyAsksForNoDialAndOpensThePromoEventsInstead()
	{
		LobbyFeatureScene.Lobby();

		Assert.Equal(-10, GameCenter.DailyDialStatus.status);
		Assert.True(Windows.windowEvent.gameObject.activeSelf);
		Assert.DoesNotContain(SocketServer.Received, m => m["type"] == "get_login_dial_status");
	}
	#endregion

	#region 33 seven-day sign-in and newbie missions
	[Fact]
	public void TheFirstDayOfTheSevenDaySignInIsClaimedAndPaid()
	{
		LobbyFeatureScene.Lobby();
		UINewbeePromotion promotion = LobbyFeatureScene.NewbeePromotion();
		Host.Sent("seven_init");
		Assert.True(Player.RunUntil(() => promotion.newbeeInterface.newbeePromotionManager.isInit, 5f));
		promotion.ShowNewbeePromotion();
		UISignItem day1 = promotion.signs[0];
		Assert.Equal("第1天", day1.dayLabel.text);
		Assert.True(day1.buttonGet.isEnabled);

		promotion.newbeeInterface.onEventOper(day1.nowEventId);
		Assert.Equal("L1", Host.Sent("seven_oper")["seven_event_id"]);
		Assert.True(Player.RunUntil(() => day1.buttonComplete.activeSelf, 5f), "the day was not marked claimed");
		Assert.True(Player.RunUntil(() => GameCenter.NowUser.coin == 11000, 5f));
		Assert.Equal("领取成功", GameCenter.ALERT.alertLabel.text);
	}

	[Fact]
	public void ADayOrMissionNotReachedIsNotSentToTheServer()
	{
		LobbyFeatureScene.Lobby();
		UINewbeePromotion promotion = LobbyFeatureScene.NewbeePromotion();
		Host.Sent("seven_init");
		Assert.True(Player.RunUntil(() => promotion.newbeeInterface.newbeePromotionManager.isInit, 5f));
		promotion.ShowNewbeePromotion();
		Assert.False(promotion.signs[1].buttonGet.gameObject.activeSelf);
		Assert.False(promotion.missions[0].buttonGet.isEnabled);

		promotion.newbeeInterface.onEventOper(promotion.signs[1].nowEventId);
		promotion.newbeeInterface.onEventOper(promotion.missions[0].nowEventId);
		Assert.False(Windows.IsOnLoading());   // a claim waits on the loading screen for the server
		Player.Run(0.5f);
		Assert.DoesNotContain(SocketServer.Received, m => m["type"] == "seven_oper");
	}
	#endregion

	#region 34 promo events
	[Fact]
	public void APromoEventTakesTheUserToItsActionInTheLobby()
	{
		LobbyFeatureScene.Lobby();
		WindowEvent events = Windows.windowEvent;
		events.UpdateEvent();   // the events toggle's onChange
		UIEventButton button = events.buttons.First(b => b.gameObject.activeSelf && b.nowStatus.eventId == "3");
		button.buttonTog.value = true;
		events.view.ShowView(button);   // the button toggle's onChange
		Assert.Equal("首充礼包", events.view.titleLabel.text);

		events.view.onUserDealPromoEvent();
		Assert.Equal("3", Host.Sent("promo_event_action")["event_id"]);
		Assert.True(Windows.firstPayView.activeSelf);
		Assert.False(events.gameObject.activeSelf);
	}

	[Fact]
	public void ADrawEventShowsItsProgressAndCannotBeDrawnBeforeItsTarget()
	{
		LobbyFeatureScene.Lobby();
		WindowEvent events = Windows.windowEvent;
		events.UpdateEvent();
		UIEventButton button = events.buttons.First(b => b.gameObject.activeSelf && b.nowStatus.eventId == "2");
		button.buttonTog.value = true;
		events.view.ShowView(button);

		Assert.Equal("0/100", events.view.progressLabel.text);
		Assert.False(events.view.actionButton.isEnabled);
	}
	#endregion

	#region 35 event box
	[Fact]
	public void AnEventBoxIsOpenedForDiamondsAndItsItemsAreAdded()
	{
		UILobby lobby = LobbyFeatureScene.Lobby();
		Player.Build<EventBoxInterface>();
		Host.Sent("chests_activity");
		Assert.True(Player.RunUntil(() => lobby.lobbyBranchControl.eventBoxButton.activeSelf && GameCenter.EventBoxInfo != null, 5f), "the event box button did not show");

		Windows.openWindowEventBox();
		Player.Step();
		UIEventBoxItem box = Windows.windowEventBox.boxItems[0];
		Assert.Equal("BOX1", box.nameLabel.text);
		int before = GameCenter.NowUser.itemList.Sum(i => i.count);
		box.onActionOpenBox();
		Assert.Equal("BOX1", Host.Sent("chests_open")["chests_id"]);
		Assert.True(Player.RunUntil(() => GameCenter.NowUser.diamond == 90, 5f), "the diamonds were not taken");
		Assert.True(GameCenter.NowUser.itemList.Sum(i => i.count) > before);
		Assert.False(Windows.IsOnLoading());
	}

	[Fact]
	public void ABoxTheUserCannotPayForIsRefusedWithTheServersReason()
	{
		LobbyFeatureScene.Lobby();
		EventBoxInterface boxes = Player.Build<EventBoxInterface>();
		Assert.True(Player.RunUntil(() => boxes.isInit, 5f));
		for (int i = 0; i < 3; i++) boxes.onActionOpenBox("BOX2");   // 50 diamonds each; the user has 100

		Assert.True(Player.RunUntil(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)4), 5f), "no refusal shown");
		Assert.Equal(0, GameCenter.NowUser.diamond);
	}
	#endregion

	#region 36 settings
	[Fact]
	public void TheMusicIsSwitchedOffInTheSettingsAndTheChoiceIsStored()
	{
		LobbyFeatureScene.Lobby();
		Windows.openWindowSetting();
		Player.Step();
		WindowSetting setting = Windows.windowSetting;
		Assert.True(setting.musicTog.value);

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
		LobbyFeatureScene.Lobby();
		Windows.openWindowSetting();
		Player.Step();
		WindowSetting setting = Windows.windowSetting;
		try
		{
			setting.popList.value = "1024x768";
			setting.SetScreenResolution();
			Assert.Equal(1024, Screen.width);
			Assert.False(Screen.fullScreen);

			setting.fullScreenTog.value = true;
			setting.SetScreenResolution();
			Assert.Equal(Screen.currentResolution.width, Screen.width);
			Assert.True(Screen.fullScreen);
		}
		finally { Screen.SetResolution(1280, 720, false); }
	}
	#endregion

	#region 37 QR scan
	[Fact]
	public void AScannedPcCodeLogsThatPcInAfterTheUserConfirms()
	{
		UILobby lobby = LobbyFeatureScene.Lobby();
		lobby.OpenQRCode();
		Assert.True(lobby.codeScan.holder.activeSelf);

		lobby.codeScan.e_qrController.Scanned("EVROTIX:PC-7f3a");
		Assert.False(lobby.codeScan.holder.activeSelf);
		GameCenter.ALERT.OnAction();
		Assert.True(Player.RunUntil(() => WebServer.ScannedBy("PC-7f3a") != null, 5f), "the server did not confirm the scan");
		Assert.Equal(GameCenter.NowUser.gameid, WebServer.ScannedBy("PC-7f3a"));
	}

	[Fact]
	public void ACodeOfAnotherKindIsIgnoredAndTheScannerGoesOn()
	{
		UILobby lobby = LobbyFeatureScene.Lobby();
		lobby.OpenQRCode();

		lobby.codeScan.e_qrController.Scanned("http://example.com/PC-1");
		Assert.True(lobby.codeScan.holder.activeSelf);
		Assert.False(GameCenter.ALERT.IsOnAlert());
		lobby.codeScan.e_qrController.Scanned("EVROTIX:PC-2");
		Assert.False(lobby.codeScan.holder.activeSelf);
		Assert.Equal(GameCenter.DD.GetText("S_ScanCodeOkToGo"), GameCenter.ALERT.alertLabel.text);
	}
	#endregion

	#region 38 WeChat official account
	[Fact]
	public void TheWeChatBindingCodeIsFetchedAndTakenToWeChat()
	{
		LobbyFeatureScene.Lobby();
		UIWeChatAuthorControl wechat = Player.Build<UIWeChatAuthorControl>();
		wechat.OpenWeChatOfficialAccount();
		Host.Sent("is_bind_wx3D");
		Assert.True(Player.RunUntil(() => !wechat.weChatBindLoading.activeSelf, 5f), "no answer shown");
		Assert.Equal(GameCenter.NowUser.puid, wechat.weChatBindCodeLabel.text);

		wechat.StartWeChatBind();
		Assert.True(GameCenter.IsOnBackStageAction);
		Assert.Equal(SystemTimeOutIssue.WeChatIssue, GameCenter.SystemConnectionStatus.timeOutIssue);
	}
	#endregion

	#region 39 cancel stored SDK auth
	[Fact]
	public void AStoredWeChatAuthReportedByTheNativeSideCanBeCancelled()
	{
		// the native SDK is not here: its report arrives as it would, through IntentControl
		Host.ToLobby();
		UnityEngine.Object.FindObjectOfType<IntentControl>().OnMessage("{\"type\":4,\"message\":\"0\"}");
		UILobby lobby = LobbyFeatureScene.Lobby(null, false);
		Assert.True(lobby.cancelOriginalAuth.activeSelf);
		Assert.True(lobby.buttonCancelAuthWX.isEnabled);
		Assert.False(lobby.buttonCancelAuthQQ.isEnabled);

		lobby.CancelWeChatAuth();
		Assert.False(lobby.buttonCancelAuthWX.isEnabled);
	}
	#endregion
}

// The Lobby scene's scripts as the scene holds them, after the start. The layout prefab (GD.nowLobbyInterface) and the
// daily dial prefab are not here: a layout with its UISceneControl and a turntable with its ten prize items stand in
// for them. The windows of LobbyWindowControl are closed until opened.
static class LobbyFeatureScene
{
	/// <summary>The start to the Lobby (unless started already), then the Lobby scene's scripts, until the lobby settles.
	/// beforeLobby runs when the scene is loaded, before its scripts wake.</summary>
	public static UILobby Lobby(Action beforeLobby = null, bool start = true)
	{
		if (start) Host.ToLobby();
		if (SoundManager.getInstance() == null) Player.Build<SoundManager>();   // a first scene's object, kept
		GameCenter.GD.nowLobbyInterface = Player.Build<UISceneControl>("DefaultScrollScene").gameObject;
		GameCenter.GD.dailyDialInterface = new[] { Turntable() };
		Player.Build<UIRoot>();
		AlertBox alert = Player.Build<AlertBox>();
		foreach (GameObject shut in new[] { alert.holder, alert.alert, alert.notic }) shut.SetActive(false);
		LobbyWindowControl windows = Player.Build<LobbyWindowControl>();
		foreach (Transform child in windows.transform.Cast<Transform>().ToArray()) child.gameObject.SetActive(false);
		foreach (GameObject sw in new[] { windows.windowSetting.musicSwitch, windows.windowSetting.soundEffectSwitch, windows.windowSetting.soundBulletSwitch }) sw.AddComponent<TweenPosition>();
		windows.windowEvent.buttons = Children<UIEventButton>(windows.windowEvent.transform, 5);
		windows.windowEvent.scroll.gameObject.AddComponent<UIPanel>();
		windows.windowEvent.view.scrollView.gameObject.AddComponent<UIPanel>();
		windows.windowEventBox.boxItems = Children<UIEventBoxItem>(windows.windowEventBox.transform, 3);
		Assert.True(Player.RunUntil(() => GameCenter.IsGotPromoEvents, 5f), "no promo events");
		if (beforeLobby != null) beforeLobby();
		UILobby lobby = Player.Build<UILobby>();
		lobby.buttonDailyDial.gameObject.SetActive(false);
		Assert.True(Player.RunUntil(() => GameCenter.IsState(SystemLobbyStatus.InLobby), 5f), "the lobby did not settle");
		return lobby;
	}

	/// <summary>The seven-day promotion: its interface beside its view, seven sign-in days and seven missions.</summary>
	public static UINewbeePromotion NewbeePromotion()
	{
		UINewbeePromotion ui = Player.Build<UINewbeePromotion>();
		UnityEngine.Object.DestroyImmediate(ui.newbeeInterface.gameObject);
		ui.newbeeInterface = ui.gameObject.AddComponent<NewbeePromotionInterface>();
		ui.signs = Children<UISignItem>(ui.transform, 7);
		ui.missions = Children<UIMissionItem>(ui.transform, 7);
		ui.holder.SetActive(false);
		return ui;
	}

	static GameObject Turntable()
	{
		WindowTurntable table = Player.Build<WindowTurntable>("DailyDial");
		table.dialItems = Children<UITurntableItem>(table.transform, 10);
		table.holder.SetActive(false);
		table.rewardHolder.SetActive(false);
		return table.gameObject;
	}

	static T[] Children<T>(Transform parent, int count) where T : MonoBehaviour
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			T item = Player.Build<T>(typeof(T).Name + i);
			item.transform.SetParent(parent, false);
			return item;
		}).ToArray();
	}
}
