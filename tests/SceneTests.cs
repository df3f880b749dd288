using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The separate scenes: the bank, the fish pound, the aquarium, the slot machine, PK, PvP,
// the PK jackpot and the new-player guide, each from the lobby into its scene and back, against the server stand-in;
// then the two scenes that nothing loads, opened by themselves: the PK demo and the special-message tool.
public class SceneTests
{
	const string SafePassword = "135790";

	/// <summary>The user's order of rmb yuan in coin, recorded, paid by the platform and checked, as the pay flow does it.</summary>
	static void Charge(int rmb)
	{
		string order = "T" + System.Guid.NewGuid().ToString("N");
		int coin = GameCenter.NowUser.coin;
		GameCenter.POST.MsgOut(NetMessageType.EvroTixOrder, rmb, 1, order, 0);
		Host.Sent("evrotix_order");
		Player.RunUntil(() => SocketServer.MarkOrderPaid(order), 5f);
		GameCenter.POST.MsgOut(NetMessageType.EvroTixBuy, order);
		Host.Until(() => GameCenter.NowUser.coin > coin, "the paid order brought no coin");
	}

	#region Bank
	// a new safe box has no second password: the bank asks for one first, then shows the purse and the safe
	static UIBank OpenBank()
	{
		Host.ToLobby();
		return EnterBank();
	}

	static UIBank EnterBank()
	{
		GameCenter.UILOBBY.OnUserJoinBank();
		Scenes.Reach("Bank");
		UIBank bank = GameCenter.UIBANK;
		Assert.Equal(GameCenter.DD.GetText("S_BankSameSecondPass"), Host.Alerted());
		GameCenter.ALERT.OnAction();
		Assert.True(bank.passHolder.activeSelf);
		bank.passwordInput.value = bank.passwordInputRepeat.value = SafePassword;
		bank.OnUserChangeSecondPass();
		Host.Alerted();
		GameCenter.ALERT.OnAction();
		Host.Until(() => bank.coinLabel.text == "10000", "the bank did not show the purse");
		return bank;
	}

	static void Deposit(UIBank bank, int coin)
	{
		bank.depositCoinInput.value = coin.ToString();
		bank.CorrectInput();
		Assert.True(bank.buttonDeposit.isEnabled);
		bank.OnUserBankDeposit();
		Host.Until(() => bank.bankCoinLabel.text != "0", "the deposit did not arrive");
	}

	[Fact]
	public void BankKeepsCoinInTheSafeBoxAndGivesItBackForItsPasswordThenReturnsToTheLobbyAndCoolsDown()
	{
		UIBank bank = OpenBank();
		Assert.Equal(SafePassword, Host.Sent("safe_pwd_modify")["pwd"]);

		Deposit(bank, 5000);
		Assert.Equal("5000", bank.coinLabel.text);
		bank.withdrawalCoinInput.value = "2000";
		bank.withdrawalSecondPassInput.value = SafePassword;
		bank.OnUserBankDraw();
		Host.Until(() => bank.bankCoinLabel.text == "3000", "the draw did not arrive");
		Assert.Equal("7000", bank.coinLabel.text);

		GameCenter.GS.BankCoolDownDuration = 3;   // the version XML's ten seconds, shortened
		bank.ExitBank();
		Scenes.Reach("Lobby");
		Assert.Equal("7000", GameCenter.UILOBBY.coinLabel.text);

		GameCenter.UILOBBY.OnUserJoinBank();   // within the cool-down that leaving started
		Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.BANK_ON_COOLDOWN), Host.Alerted());
		GameCenter.ALERT.OnAction();
		Player.Run(1f);
		Assert.True(Host.InLobby());
		Player.Run(2.2f);
		GameCenter.UILOBBY.OnUserJoinBank();
		Scenes.Reach("Bank");
	}

	[Fact]
	public void BankRefusesADrawWithAWrongPasswordAndAShortOrUnrepeatedNewPassword()
	{
		UIBank bank = OpenBank();
		Deposit(bank, 5000);
		bank.withdrawalCoinInput.value = "2000";
		bank.withdrawalSecondPassInput.value = "000000";
		bank.OnUserBankDraw();
		Host.Until(() => GameCenter.ALERT.alertLabel.text == "密码错误", "a wrong password was not refused");
		Assert.Equal("5000", bank.bankCoinLabel.text);
		Assert.Equal("5000", bank.coinLabel.text);
		GameCenter.ALERT.OnAction();

		int sent = Host.Count("safe_pwd_modify");
		bank.ShowSecondPassChange();
		bank.passwordInput.value = bank.passwordInputRepeat.value = "12345";
		bank.OnUserChangeSecondPass();
		Assert.Contains("不足6位", GameCenter.ALERT.alertLabel.text);
		GameCenter.ALERT.OnAction();
		bank.passwordInput.value = "123456";
		bank.passwordInputRepeat.value = "123465";
		bank.OnUserChangeSecondPass();
		Assert.Contains("不一致", GameCenter.ALERT.alertLabel.text);
		Player.Run(0.5f);
		Assert.Equal(sent, Host.Count("safe_pwd_modify"));
		Assert.True(bank.passHolder.activeSelf);
		GameCenter.ALERT.OnAction();

		// a query the server fails answers a code and no data: the bank says so and keeps the purse it showed
		bank.onMessage("safe_coin_query", new System.Collections.Hashtable { { "result", "{\"code\":1}" } });
		Assert.Equal(GameCenter.DD.GetText("S_OperateBankServerError"), Host.Alerted());
		Assert.Equal("5000", bank.bankCoinLabel.text);
	}

	[Fact]
	public void BankCharmDialSpendsTheCharmAnotherPlayerGaveAndIsRefusedWithoutCharm()
	{
		Host.ToLobby();
		Peer giver = new Peer("giver");   // a friend gives ten gifts worth 10 charm, paid with 1000 of its coin each
		giver.Ask("safe_pwd_modify", "pwd", "999999");
		giver.Ask("charm_gift", "receive_puid", GameCenter.NowUser.puid, "gift_id", "1", "num", "10", "pwd", "999999");
		UIBank bank = EnterBank();
		Assert.Equal("10", bank.bankCharm.charmLabel.text);
		Assert.Equal("3", bank.bankCharm.leftCountLabel.text);

		bank.fastCharmDail10();
		bank.bankCharm.passInput.value = SafePassword;
		bank.onUserClickChramDail();
		Host.Until(() => bank.turnTable.holder.activeSelf, "the dial did not turn");
		bank.turnTable.onFinished();   // the prize's confirm button
		Host.Until(() => bank.bankCharm.charmLabel.text == "0", "the charm was not spent");
		Assert.Equal("2", bank.bankCharm.leftCountLabel.text);

		bank.fastCharmDail10();
		bank.bankCharm.passInput.value = SafePassword;
		bank.onUserClickChramDail();
		Assert.Equal("魅力值不足", Host.Alerted());
		Assert.Equal("", bank.bankCharm.passInput.value);
		Assert.Equal("2", bank.bankCharm.leftCountLabel.text);
	}
	#endregion

	#region Fish pound and aquarium
	static UIFishPound OpenFishPound()
	{
		Host.ToLobby();
		GameCenter.UILOBBY.GoToFishPool();
		Scenes.Reach("FishPound");
		UIFishPound pound = Object.FindObjectOfType<UIFishPound>();
		Host.Until(() => pound.fishPoundInterface.isInit, "the fish pound did not load");
		Player.Step();
		return pound;
	}

	[Fact]
	public void FishPoundHatchesAFryFeedsTheFishAndSellsIt()
	{
		UIFishPound ui = OpenFishPound();
		FishPoundManager pound = ui.fishPoundInterface.fishPoundManger;
		Assert.Equal("0/10", ui.poolCapacityLabel.text);
		Assert.Equal("20", ui.foodLabel.text);

		UICamera.Notify(ui.fryItems[0].gameObject, "OnClick", null);   // FRY_E, the one fry the user has
		GameCenter.ALERT.OnAction();
		Host.Until(() => ui.poolCapacityLabel.text == "1/10", "the fry did not hatch");
		Assert.Equal(0, pound.fryItemCountList[0].count);
		Assert.True(ui.hungryTip.activeSelf);

		PoundFish fish = pound.getAllPoolFish()[0];
		ui.fishPoundInterface.onActionFeedOne(fish);
		GameCenter.ALERT.OnAction();
		Host.Until(() => ui.foodLabel.text == "10", "the fish was not fed");
		Assert.Equal(fish.fullHunger, fish.curHunger);
		Assert.False(ui.hungryTip.activeSelf);

		ui.fishPoundInterface.onActionSaleOne(fish);
		GameCenter.ALERT.OnAction();
		Host.Until(() => ui.poolCapacityLabel.text == "0/10", "the fish was not sold");
		Host.Until(() => ui.coinLabel.text == "10500", "the sale brought no coin");
	}

	[Fact]
	public void FishPoundRefusesAHatchWithoutFryAFeedWithoutHungerAndAnUpgradeBeyondTheDiamonds()
	{
		UIFishPound ui = OpenFishPound();
		FishPoundInterface pound = ui.fishPoundInterface;
		UICamera.Notify(ui.fryItems[1].gameObject, "OnClick", null);   // FRY_F: none
		Assert.Equal(GameCenter.DD.GetText("S_FishPoundNewFewCount"), GameCenter.ALERT.alertLabel.text);
		GameCenter.ALERT.OnAction();
		pound.onActionFeedAll();
		Assert.Equal(GameCenter.DD.GetText("S_FishPoundNoFish"), GameCenter.ALERT.alertLabel.text);
		GameCenter.ALERT.OnAction();
		Player.Run(0.3f);
		Assert.Equal(0, Host.Count("fry_new_use") + Host.Count("fry_new_feed_all"));

		ui.onFishPoolCapactiyUpgrade();   // 100 diamonds for 15: the user has 100
		GameCenter.ALERT.OnAction();
		Host.Until(() => ui.poolCapacityLabel.text == "0/15", "the pound was not upgraded");
		ui.onFishPoolCapactiyUpgrade();   // 300 diamonds for 20
		GameCenter.ALERT.OnAction();
		Assert.Equal("钻石不足", Host.Alerted());
		Assert.Equal("0/15", ui.poolCapacityLabel.text);
		Assert.Equal(15, pound.fishPoundManger.poolCapacity);
	}

	[Fact]
	public void AquariumHatchesAFrySpeedsItUpWithDiamondsGrowsItAndNamesIt()
	{
		Host.ToLobby();
		GameCenter.UILOBBY.GoToOldFishPool();
		Scenes.Reach("Aquarium");
		UIAquarium ui = Object.FindObjectOfType<UIAquarium>();
		FishPoolInterface pool = GameCenter.InterfaceForFishPool;
		Host.Until(() => ui.poolCapacityLabel.text == "0/2", "the aquarium did not load");

		UICamera.Notify(ui.fryItems[0].gameObject, "OnClick", null);   // FRY_A
		Host.Until(() => ui.poolCapacityLabel.text == "1/2", "the fry did not hatch");
		PoolFish fish = pool.fishPoolManager.getAllPoolFish()[0];
		Assert.Equal(PoolFishStage.Baby, fish.fishStage);
		Assert.False(fish.isCanGrownUp);

		AquariumWindowControl window = (AquariumWindowControl)GameCenter.WINDOW;
		window.LookFish(fish);
		WindowFishPool list = window.windowFishPool;
		list.onFishPoolActionFeed(pool.fishPoolManager.catalystInfoList[0]);   // no catalyst: pays diamonds
		GameCenter.ALERT.OnAction();
		Host.Until(() => pool.fishPoolManager.getPoolFish(fish.fryId).isCanGrownUp, "the speed-up did not arrive");
		Host.Until(() => ui.diamondLabel.text == "90", "the speed-up cost no diamonds");

		list.onFishPoolActionGrownUp();
		Host.Until(() => pool.fishPoolManager.getPoolFish(fish.fryId).fishStage == PoolFishStage.Adult, "the fish did not grow up");
		Assert.True(list.buttonEquip.isEnabled);

		list.nameInputLabel.value = "阿福";
		list.onFishPoolActionChangeName();
		Host.Until(() => pool.fishPoolManager.getPoolFish(fish.fryId).name == "阿福", "the new name did not arrive");
		Assert.Equal("阿福", list.fishNameLabel.text);

		list.onFishPoolActionSale();   // its dust goes to the user
		GameCenter.ALERT.OnAction();
		Host.Until(() => pool.fishPoolManager.getAllPoolFish().Length == 0, "the fish was not sold");
		Assert.Equal(10, GameCenter.NowUser.dust);
	}
	#endregion

	#region Slot machine
	static PostOfficeClientForSmallGameSlotMachines OpenSlotMachine()
	{
		LobbyWindowControl window = Scenes.LobbyWindows;
		window.openWindowMiniGame();
		window.windowMiniGame.gotoGame(1);
		Scenes.Reach("MiniGames");
		PostOfficeClientForSmallGameSlotMachines slots = Object.FindObjectOfType<PostOfficeClientForSmallGameSlotMachines>();
		Host.Until(() => slots.isInit, "the slot machine did not load");
		return slots;
	}

	[Fact]
	public void SlotMachineTakesABetInTheBettingStageAndGoesBackToTheLobby()
	{
		Host.ToLobby();
		Charge(6);   // 60000 coin: the smallest bet is 20000
		PostOfficeClientForSmallGameSlotMachines slots = OpenSlotMachine();
		Assert.Equal("1", Host.Sent("samllGame_into")["game_type"]);
		Assert.Equal("押注时间", slots.timeTip.text);   // the server opens with the 15 s betting stage
		Assert.Equal("70000", slots.userCoin.text);

		slots.onPositionTypeSelectionChange("FISH_2");   // the FISH_2 bet with the first bet kind (20000)
		SmallGameSlotMachinesBetPosition position = Object.FindObjectsOfType<SmallGameSlotMachinesBetPosition>().First(p => p.myType == "FISH_2");
		Host.Until(() => position.labelConut.text == "20000", "the bet was not taken");
		Host.Until(() => slots.userCoin.text == "50000", "the bet cost no coin");
		Assert.Equal("1", Host.Sent("smallGame_bet_put")["worth_type"]);

		slots.closeMiniGame();
		Scenes.Reach("Lobby");
	}

	[Fact]
	public void SlotMachineBetBeyondThePurseIsNotSentAndOffersTheFirstCharge()
	{
		Host.ToLobby();
		PostOfficeClientForSmallGameSlotMachines slots = OpenSlotMachine();   // 10000 coin
		slots.onPositionTypeSelectionChange("FISH_1");
		Assert.True(GameCenter.WINDOW.firstPayHolder.activeSelf);
		Player.Run(0.3f);
		Assert.Equal(0, Host.Count("smallGame_bet_put"));
		Assert.Equal(0, slots.getUserBetList().Sum(b => b.count));
	}
	#endregion

	#region PK, PvP and the PK jackpot
	internal static UIPKGame OpenPKWindow()
	{
		LobbyWindowControl window = Scenes.LobbyWindows;
		window.openPVPFast();
		Host.Until(() => window.windowPVP.pkGame.gameObject.activeSelf, "the PK window did not open");
		Player.Step();
		return window.windowPVP.pkGame;
	}

	[Fact]
	public void PKTicketCheckOpensThePKWindowAndItsRouteSignsUpInTheSignupPKSceneUntilTheMatchGoesIntoAPKRoom()
	{
		Host.ToLobby();
		UIPKGame pk = OpenPKWindow();
		Assert.Equal("fisher", pk.userNameLabel.text);
		Assert.True(pk.buttonJoin.isEnabled);   // the free room (sign-up 6, room 5) asks gun value 1
		pk.PKStart();
		Scenes.Reach("Login");   // the PK route logs in again
		Scenes.Reach("SignupPK", 15f);
		Host.Until(() => GameCenter.UISIGNUPPK.waitLabel.text.StartsWith(GameCenter.DD.GetText("S_SignupPKSignuped")), "the sign-up was not confirmed");
		Assert.Equal("5", Host.Sent("pk_match_apply")["room_type"]);
		Assert.Equal(GameCenter.GD.GetSceneInfo(SceneDetailType.PKFree).name, GameCenter.UISIGNUPPK.titleLabel.text);

		Peer[] others = { new Peer("pk1"), new Peer("pk2"), new Peer("pk3") };   // the match is made with four
		foreach (Peer other in others) other.Ask("pk_match_apply", "room_type", "5");
		Assert.Equal("5", Host.Sent("into_ship")["room_type"]);
		Scenes.Reach("Game");
		Assert.True(GameCenter.IsPKGameScene());
	}

	[Fact]
	public void PKSignupCancelReachesTheServerBeforeTheRouteGoesBackToTheLobby()
	{
		Host.ToLobby();
		OpenPKWindow().PKStart();
		Scenes.Reach("SignupPK", 15f);
		Host.Sent("pk_match_apply");
		GameCenter.UISIGNUPPK.CancelSignUp();
		Assert.Equal("5", Host.Sent("pk_match_cancel")["room_type"]);
		Scenes.Reach("Lobby", 15f);
	}

	[Fact]
	public void PKRoomsAboveTheUsersGunValueCannotBeJoinedAndShowTheirFee()
	{
		Host.ToLobby();
		UIPKGame pk = OpenPKWindow();
		pk.UpdatePKInfo3();   // room 7: gun value 50, 100000 coin
		Assert.False(pk.buttonJoin.isEnabled);
		Assert.Equal("PKupTip_01", pk.buttonJoinTipSp.spriteName);
		Assert.Equal("10万", pk.coinItem.countLabel.text);
		pk.UpdatePKInfo1();
		Assert.True(pk.buttonJoin.isEnabled);
	}

	[Fact]
	public void PvpSignupCancelLeavesTheQueue()
	{
		Host.ToLobby();
		UIPKGame pk = OpenPKWindow();
		pk.PVPStart();
		Host.Until(() => pk.playerCountLabel.text == "加入人数： 1/4", "the count did not arrive");
		pk.CancelJoinPVP();
		Assert.False(pk.waitJoinHolder.activeSelf);
		Assert.Equal("6", Host.Sent("signup_pvp_cancel")["pvp_type"]);
		Assert.Equal("1", new Peer("pvp1").Ask("signup_pvp", "pvp_type", "6")["count"]);
	}

	[Fact]
	public void PvpGrandQueryShowsTheDaysBoardAndKeepsTheJoinShutBelowItsGunValue()
	{
		Host.ToLobby();
		new Peer("grand1").Ask("signup_grand");
		Scenes.LobbyWindows.openPVPGrand();
		UIPVPGrand grand = Scenes.LobbyWindows.windowPVP.pvpgrand;
		Host.Until(() => grand.gameObject.activeSelf, "the grand match window did not open");
		Assert.Equal("fisher", grand.nameLabel.text);
		Assert.Equal("未排名", grand.rankLabel.text);
		Assert.Equal("10000", grand.costLabel.text);
		Assert.Equal("grand1", grand.items[0].nameLabel.text);
		Assert.False(grand.buttonJoin.isEnabled);
		Assert.Equal("需解锁100倍炮台", grand.buttonJoinLabel.text);
	}

	[Fact]
	public void PKJackpotShowsThePoolTheServerHoldsFromTheShotsFired()
	{
		Host.ToLobby();
		Peer shooter = new Peer("shooter");   // 5000 coin shot in a room: the pool is 1% of it
		shooter.Ask("into_ship", "room_type", "0");
		for (int i = 0; i < 5; i++) shooter.Send("shoot", "bullet_type", "1000", "direction", "0,0", "bullet_id", "b" + i);
		shooter.Ask("ping");
		GameCenter.TIMER.getPrizePool();   // the prize-pool timer's tick
		Host.Until(() => GameCenter.NowPKPrizePool == 50, "the prize pool did not arrive");
		UIPKGame pk = OpenPKWindow();
		Assert.Equal("50", pk.prizePoolLabel.text);
		Assert.Equal(GameCenter.jackPotprogress, pk.progressbar.value);
		Assert.True(pk.progressbar.value > 0f);
	}
	#endregion

	#region New-player guide
	// the guide's hint window, once it may close, closed with a tap; its text
	static string CloseHint(UINewGuide guide)
	{
		Host.Until(() => guide.hitWindow.holder.activeSelf && guide.hitWindow.hitWindowCanClose, "the hint window did not come up", 8f);
		string text = guide.hitWindow.textLabel.text;
		UICamera.Notify(guide.hitWindow.holder, "OnClick", null);
		Assert.False(guide.hitWindow.holder.activeSelf);
		return text;
	}

	// taps on the sea at the guide's fish until done() holds
	static void TapUntil(UINewGuide guide, System.Func<bool> done, string what, float seconds = 30f)
	{
		for (float t = 0f; !done() && t < seconds; t += 0.25f)
		{
			FishControl fish = guide.AllFishList.Values.FirstOrDefault(f => f && !f.isDeadFish && f.isInScreen());
			Vector3 p = Camera.main.WorldToScreenPoint(fish ? fish.transform.position : Vector3.zero);
			UICamera.currentTouch.pos = new Vector2(p.x, p.y);
			UICamera.Notify(guide.fireC.gameObject, "OnClick", null);
			Player.RunUntil(done, 0.25f);
		}
		Assert.True(done(), what);
	}

	[Fact]
	public void NewGuidePlaysThroughFiringLockingUpgradingAndTheSkillsThenGoesBackToTheLobbyMarkedDone()
	{
		Host.ToLobby();
		GameCenter.UILOBBY.TestNewGuide();
		Scenes.Reach("NewGuide");
		UINewGuide guide = Object.FindObjectOfType<UINewGuide>();
		Assert.Equal(NewGuideType.Idle, guide.ngType);
		Assert.StartsWith("欢迎来到新手场", CloseHint(guide));
		Assert.Equal("点击屏幕向鱼儿开炮吧", guide.tipsLabel1.text);
		Host.Until(() => guide.AllFishList.Count == 3, "the guide's fish did not come");

		TapUntil(guide, () => guide.AllFishList.Values.Any(f => f.isDeadFish), "no fish was killed");   // the first kill
		FishControl big = null;   // then the big fish swims along its own path
		Host.Until(() => (big = guide.AllFishList.Values.FirstOrDefault(f => f && f.fishInfo.id == "F016")) != null, "the big fish did not come");
		Player.Run(0.2f);
		float x = big.transform.position.x;
		Player.Run(0.5f);
		Assert.True(big.transform.position.x > x, "the big fish sits still");
		Assert.StartsWith("点击锁定道具", CloseHint(guide));   // step 2: lock
		Assert.True(guide.hitWindow.pointHolder.activeSelf);
		UICamera.Notify(guide.hitWindow.pointHolder, "OnClick", null);
		Assert.True(guide.NowFireStatus.isLockFish);
		Assert.Equal(big.id, guide.NowFireStatus.lockFishId);   // the big fish, on the screen
		Assert.Equal(NewGuideType.NewGuide3, guide.ngType);
		TapUntil(guide, () => guide.ngType == NewGuideType.NewGuide4, "nine shots did not end the lock step");

		Assert.StartsWith("大鱼不好捕获", CloseHint(guide));   // step 4: upgrade the gun to 5
		guide.batteryC.AddGunValue();
		Assert.True(guide.windowUpgrade.gameObject.activeInHierarchy);
		foreach (int value in new[] { 2, 3, 5 })
		{
			guide.gameWindowControl.UpgradeBattery();
			Assert.Equal(value.ToString(), guide.batteryC.gunValueLabel.text);
			Player.Run(0.5f);
		}
		Host.Until(() => guide.ngType == NewGuideType.NewGuide5, "the upgrade did not end its step");

		Assert.StartsWith("炮台升级完毕", CloseHint(guide));   // step 5: rage, then auto fire until the big fish dies
		UICamera.Notify(guide.hitWindow.pointHolder, "OnClick", null);
		Assert.True(guide.NowFireStatus.isRageFire);
		Assert.Equal(NewGuideType.NewGuide6, guide.ngType);
		UICamera.Notify(guide.skill.skillAuto.gameObject, "OnClick", null);   // the finger pointing at it is gone: the skill's own button
		Assert.True(guide.NowFireStatus.isAutoFire);
		Assert.True(Host.WaitOut(() => guide.ngType == NewGuideType.NewGuide7, 90f), "the auto fire did not kill the big fish");

		Assert.StartsWith("本次引导就到这里", CloseHint(guide));
		Assert.Equal("5", Host.Sent("newtask")["seq"]);
		Scenes.Reach("Lobby");
	}

	[Fact]
	public void AFinishedGuideIsRememberedAtTheNextStart()
	{
		Host.ToLobby();
		GameCenter.UILOBBY.SkipGuide();
		Host.Sent("newtask");
		Scenes.Reach("Lobby");
		Host.Restart();
		Assert.Equal(1, GameCenter.NowUser.taskSign[4]);
		Assert.True(GameCenter.IsNowUserFinishTutorial);
		Assert.False(GameCenter.IsNowUserNewbee);
	}
	#endregion

	#region Scenes opened by themselves
	static T Open<T>(string scene) where T : MonoBehaviour
	{
		Host.Fresh();
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Scenes.Reach(scene);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void PKDemoStartsOnTheTipsTapAndItsKillsMoveThePlayersLivesThroughThreeStagesToItsEnd()
	{
		PKDemoControl demo = Open<PKDemoControl>("PKDemo");
		Host.Until(() => demo.batteryC.nameLabel.text == "abcde", "the player did not take the gun");
		Player.Run(1f);
		Assert.Empty(demo.AllFishList);   // nothing before the tap
		UICamera.Notify(demo.tipsHolder, "OnClick", null);
		Assert.Equal("STAGE 1", demo.tipsLabel1.text);
		Assert.Equal("100000/100000", demo.playerLabel1.text);
		Host.Until(() => demo.AllFishList.Count == 4, "the first stage's fish did not come");

		FishControl dead = null;   // the user's shots at the fish of the given kind until done() holds
		void ShootAt(System.Func<FishControl, bool> kind, System.Func<bool> done, string what)
		{
			for (float t = 0f; !done() && t < 40f; t += 0.25f)
			{
				FishControl fish = demo.AllFishList.Values.Where(f => f && !f.isDeadFish && f.isInScreen() && kind(f)).FirstOrDefault();
				Vector3 p = Camera.main.WorldToScreenPoint(fish ? fish.transform.position : Vector3.zero);
				UICamera.currentTouch.pos = new Vector2(p.x, p.y);
				UICamera.Notify(demo.fireC.gameObject, "OnClick", null);
				Player.RunUntil(done, 0.25f);
			}
			Assert.True(done(), what);
		}
		ShootAt(f => f.fishInfo.id != "F001", () => (dead = demo.AllFishList.Values.FirstOrDefault(f => f && f.isDeadFish && f.fishInfo.id != "F001")) != null,
			"no fish of another player was killed");   // that player's life goes down
		UILabel life = new[] { null, demo.playerLabel1, demo.playerLabel2, demo.playerLabel3 }[int.Parse(dead.fishInfo.id.Substring(3)) - 1];
		Assert.InRange(100000 - int.Parse(life.text.Split('/')[0]), 2, 9);   // its death rate times the gun's power (1)
		Assert.Equal(demo.user.coin.ToString(), demo.batteryC.coinLabel.text);
		Host.Until(() => !demo.AllFishList.ContainsValue(dead), "the dead fish did not leave");

		Assert.True(Host.WaitOut(() => demo.tipsLabel1.text == "STAGE 2", 70f), "the second stage did not come");
		Assert.Equal("60", demo.tipsLabel2.text);
		ShootAt(f => f.fishInfo.id == "F005", () => demo.fishDeadRate >= 50, "no fish of path B001 was hit");   // the big fish's death rate, drawn as it is hit
		Assert.True(Host.WaitOut(() => demo.tipsLabel1.text == "STAGE 3", 70f), "the third stage did not come");
		Assert.Equal("30", demo.tipsLabel2.text);
		ShootAt(f => f.fishInfo.id == "F006", () => demo.AllFishList.Values.Any(f => f && f.isDeadFish && f.fishInfo.id == "F006"), "no fish of path S001 was killed");
		Assert.True(Host.WaitOut(() => demo.tipsLabel2.text == "0", 40f), "the match did not end");
		int coin = demo.user.coin;   // the end: the gun fires no more
		UICamera.Notify(demo.fireC.gameObject, "OnClick", null);
		Player.Run(0.5f);
		Assert.Equal(coin, demo.user.coin);
		Assert.Equal("STAGE 3", demo.tipsLabel1.text);
		var ids = demo.AllFishList.Keys.ToList();   // nor do the stages' fish come any more
		Player.Run(11f);
		Assert.Empty(demo.AllFishList.Keys.Except(ids));
	}

	[Fact]
	public void SpecialMessageIsTakenWaitsUntilPublishedAndATooLongOneIsRefused()
	{
		SendSpicalMessage tool = Open<SendSpicalMessage>("SendSpicalMessage");
		Assert.StartsWith("GUA-", tool.myGuidA.text);
		string[] texts = { "今晚八点开PK赛", "欢迎来玩", "金龙出没" };
		for (int i = 0; i < 3; i++) tool.contents[i].text = texts[i];
		tool.onUserSendMessage();
		Host.Until(() => tool.worker.activeSelf, "the message was not taken");
		Assert.False(tool.idle.activeSelf);
		Player.Run(2.5f);   // pinged: still waiting
		Assert.Equal("提交成功！等待发布！\n", tool.outputBox.text);

		WebServer.PublishSpecialSpeaks();
		Host.Until(() => tool.outputBox.text.Contains("信息发布成功！"), "the publication was not seen", 3f);
		Assert.Contains(texts, t => tool.outputBox.text.Contains("发布内容：" + t));
		tool.onStop();
		Assert.True(tool.idle.activeSelf);

		tool.contents[1].text = "这一条特别消息写得太长了已经超过了二十个字符";
		tool.onUserSendMessage();
		Host.Until(() => tool.errorText.text.StartsWith("提交失败"), "a message of more than 20 characters was not refused");
		Assert.True(tool.idle.activeSelf);
		Assert.False(tool.worker.activeSelf);
	}
	#endregion
}
