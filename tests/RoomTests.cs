using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Group B of the jobs: the lobby's start-up and playing a room, through the program's own code against the server stand-in.
public class RoomTests
{
	static BatteryControl Mine()
	{
		return GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
	}

	static UISkill Skill(SkillType type)
	{
		return GameCenter.SKILL.skills.First(s => s.skilltype == type);
	}

	static int Count(string type)
	{
		return SocketServer.Received.Count(m => m["type"] == type);
	}

	// the player puts all coins but `keep` into the safe box (as the Bank scene does); the server tells the new coin
	static void KeepCoins(int keep)
	{
		GameCenter.POST.MsgOut(NetMessageType.BankDeposit, GameCenter.NowUser.coin - keep);
		GameScene.Until(() => GameCenter.NowUser.coin == keep, "the coins did not go into the safe box");
	}

	#region 10 lobby start-up
	[Fact]
	public void TheLobbyStartsUpShowsThePlayerAndPollsRoomCountsMailAndThePrizePool()
	{
		GameScene.ToLobby();

		Assert.Equal("fisher", GameCenter.UILOBBY.userNameLabel.text);
		Assert.Equal("10000", GameCenter.UILOBBY.coinLabel.text);
		Assert.Equal("100", GameCenter.UILOBBY.diamondLabel.text);
		Assert.Equal(-10, GameCenter.DailyDialStatus.status);   // the PC version file turns the daily dial off: no dial popup
		Assert.Equal(0, Count("get_login_dial_status"));
		Host.Sent("promo_events_init");
		GameScene.Until(() => GameCenter.IsGotPromoEvents, "the promo events did not arrive");
		Assert.True(GameCenter.IsShowedPromoEventsAfterStart);
		Host.Sent("jackpot_pool");
		Host.Sent("mail_list");
		Host.Sent("room_count_new");
		GameScene.Until(() => GameCenter.RoomCountListNew.Length == 10, "the room counts did not arrive");
		Assert.Equal("0", GameScene.Tile(SceneDetailType.PVENewbie).peopleNumLabel.text);
	}

	[Fact]
	public void TheDailyDialPopsUpWhenTheLobbyStartsOnABranchThatShowsIt()
	{
		GameScene.ToLobby();
		GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = true;   // as the mobile packages keep it

		GameCenter.GotoLobbySceneSimple();   // the lobby starts up again (as back from the bank)

		Host.Sent("get_login_dial_status");
		GameScene.Until(GameScene.InLobby, "the lobby did not come back");
		Assert.Equal(0, GameCenter.DailyDialStatus.status);
		WindowTurntable dial = GameCenter.UILOBBY.turnTableParent.GetComponentInChildren<WindowTurntable>();
		Assert.True(dial.holder.activeSelf);
		Assert.True(dial.LabelHolder.activeSelf);   // may roll today
		Assert.Equal("1000", dial.dialItems[0].lab.text);
	}
	#endregion

	#region 11 enter a room, 12 leave it
	[Fact]
	public void ARoomTileTakesThePlayerIntoTheRoomWhereTheServersFishSwim()
	{
		GameScene.ToLobby();
		GameScene.ToRoom(SceneDetailType.PVENewbie);

		Assert.Equal("0", Host.Sent("into_ship")["room_type"]);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Same(GameCenter.NowUser, GameCenter.ShipUserList[GameCenter.ShipNowUserIndex]);
		Assert.Equal("fisher", Mine().nameLabel.text);
		Assert.Equal("10000", Mine().coinLabel.text);
		Assert.Equal("1", Mine().gunValueLabel.text);
		GameScene.Until(() => GameScene.Fish().Length > 0, "no fish swam in");
	}

	[Fact]
	public void WhereTheBranchAsksTheServerChecksTheRoomBeforeThePlayerGoesIn()
	{
		GameScene.ToLobby();
		GameCenter.NowBranchSetting.systemSetting.intoShipNeedCheck = true;

		GameScene.ToRoom(SceneDetailType.PVENewbie);

		Assert.Equal("0", Host.Sent("check_into_ship")["room_type"]);
		Assert.Equal("0", Host.Sent("into_ship")["room_type"]);
		Assert.Equal(SceneDetailType.PVENewbie, GameCenter.NowSceneInfo.type);
	}

	[Fact]
	public void ARoomAboveThePlayersGunValueIsNotEntered()
	{
		GameScene.ToLobby();

		UICamera.Notify(GameScene.Tile(SceneDetailType.PVEMiddle).gameObject, "OnClick", null);   // its tile is dark: no gun value 20
		GameCenter.UILOBBY.GotoScenePro();
		Player.Run(1f);

		Assert.Equal(Color.black, GameScene.Tile(SceneDetailType.PVEMiddle).sceneSp.color);
		Assert.Equal(GameCenter.DD.GetText("S_LessGunValue"), GameCenter.ALERT.alertLabel.text);
		Assert.Equal(0, Count("into_ship"));
		Assert.True(GameScene.InLobby());
	}

	[Fact]
	public void LeavingTheRoomTellsTheServerAndGoesBackToTheLobby()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		int polls = Count("room_count_new");

		GameCenter.UIGAME.GotoLobby();

		Host.Sent("left_ship");
		GameScene.Until(GameScene.InLobby, "the lobby did not come back", 10f);
		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
		GameScene.Until(() => Count("room_count_new") > polls, "the room counts were not asked again");
		Player.Run(0.5f);
		Assert.Equal(0, GameCenter.GetRoomPlayerCount(SceneDetailType.PVENewbie));
	}
	#endregion

	#region 13 fire, hit fish, collect coins
	[Fact]
	public void ShotsCostTheGunValueAndAFishKilledByAHitPaysItsValue()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();

		FishControl dead = GameScene.FireUntilAKill();

		Assert.Equal("1", Host.Sent("shoot")["bullet_type"]);
		Assert.Contains(SocketServer.Received, m => m["type"] == "hit" && m["fish_id"] == dead.id);
		GameScene.Until(() => GameCenter.NowUser.coin == 10000 - Count("shoot") + dead.fishInfo.value, "the coins are not the shots' cost and the fish's pay");
		Assert.Equal(GameCenter.NowUser.coin.ToString(), Mine().coinLabel.text);
	}

	[Fact]
	public void AShotTheCoinsCannotPayForOffersTheFirstChargeAndIsNotSent()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		KeepCoins(0);

		GameScene.Tap(new Vector3(0f, 0.5f, 0f));
		Player.Run(0.5f);

		Assert.Equal(0, Count("shoot"));
		Assert.True(GameCenter.WINDOW.firstPayHolder.activeSelf);
		Assert.Equal("0", Mine().coinLabel.text);
	}
	#endregion

	#region 14 lock fish, gun value
	[Fact]
	public void TheLockSkillLocksAFishAndTheShotsFollowIt()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameScene.Until(() => GameScene.Fish().Any(f => f.canLock), "no fish to lock swam in", 15f);

		UICamera.Notify(Skill(SkillType.Lock).gameObject, "OnClick", null);

		Assert.Equal("1", Host.Sent("skill_use")["skill_type"]);
		string locked = Host.Sent("lock_fish")["fish_id"];
		Assert.True(GameCenter.NowFireStatus.isLockFish);
		Assert.Equal(locked, GameCenter.NowFireStatus.lockFishId);
		Assert.Equal(4, GameCenter.NowUser.GetItemCount("TOOLSLOCK"));
		Assert.Equal(SkillStatus.OnCooldown, Skill(SkillType.Lock).status);
		GameScene.Tap(new Vector3(1.5f, -0.8f, 0f));   // anywhere: the bullet turns to the locked fish
		Assert.Equal(locked, Host.Sent("hit")["fish_id"]);
	}

	[Fact]
	public void TheGunValueStepsWithinWhatThePlayerUnlockedAndTheShotsCarryIt()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		Mine().OnUserUpgradeBattery();
		GameScene.Until(() => GameCenter.NowUser.maxGunValue == 2, "the battery was not upgraded");

		Mine().MinusGunValue();
		Assert.Equal("1", Mine().gunValueLabel.text);
		Mine().MinusGunValue();   // the room's least
		Assert.Equal("1", Mine().gunValueLabel.text);
		Mine().AddGunValue();
		Assert.Equal("2", Mine().gunValueLabel.text);
		Mine().AddGunValue();   // above what is unlocked: the upgrade window instead
		Assert.Equal("2", Mine().gunValueLabel.text);
		Assert.True(GameCenter.WINDOW.windowUpgrade.gameObject.activeSelf);

		GameScene.Tap(new Vector3(0f, 0.5f, 0f));
		Assert.Equal("2", Host.Sent("shoot")["bullet_type"]);
	}
	#endregion

	#region 15 skills
	[Fact]
	public void SkillsTurnOnAndOffAndTheServerChargesThem()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();

		UICamera.Notify(Skill(SkillType.Rage).gameObject, "OnClick", null);
		Assert.Equal("3", Host.Sent("skill_use")["skill_type"]);
		GameScene.Until(() => GameCenter.NowFireStatus.isRageFire, "rage did not start");
		Assert.Equal(4, GameCenter.NowUser.GetItemCount("TOOLSRAGE"));

		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);   // no diamond gun card: a diamond
		GameScene.Until(() => GameCenter.NowFireStatus.isDiamondFire, "the diamond gun did not start");
		GameScene.Until(() => Mine().diamondLabel.text == "99", "the diamond gun was not paid");
		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);
		Assert.Equal("4", Host.Sent("skill_cancel")["skill_type"]);
		Assert.False(GameCenter.NowFireStatus.isDiamondFire);

		UICamera.Notify(Skill(SkillType.Auto).gameObject, "OnClick", null);   // local: the gun fires by itself
		Assert.True(GameCenter.NowFireStatus.isAutoFire);
		Host.Sent("shoot");
		UICamera.Notify(Skill(SkillType.Auto).gameObject, "OnClick", null);
		Assert.False(GameCenter.NowFireStatus.isAutoFire);
	}

	[Fact]
	public void WhatCostsDiamondsIsRefusedWithoutThemAndTheServersReasonShown()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		for (int i = 0; i < 10; i++)   // ten world speaker messages at 10 diamonds spend them all
		{
			GameCenter.onUserUseWorldSpeaker("hello " + i);
			GameScene.Until(() => GameCenter.NowUser.diamond == 90 - 10 * i, "the speaker was not paid");
		}

		GameCenter.onUserUseWorldSpeaker("one more");
		GameScene.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)261), "the speaker was not refused");
		Mine().OnUserUpgradeBattery();
		GameScene.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)231), "the upgrade was not refused");
		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);
		GameScene.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)251), "the diamond gun was not refused");

		Assert.Equal(1, GameCenter.NowUser.maxGunValue);
		Assert.False(GameCenter.NowFireStatus.isDiamondFire);
		Assert.Equal("0", Mine().diamondLabel.text);
	}
	#endregion

	#region 16 torpedo
	[Fact]
	public void ATorpedoChosenOnTheSkillBarKillsTheFishItHits()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameScene.Until(() => GameScene.Fish().Length > 0, "no fish swam in");

		UICamera.Notify(Skill(SkillType.Mutiple).gameObject, "OnClick", null);
		UICamera.Notify(GameCenter.SKILL.skillTorpedoList[0].gameObject, "OnClick", null);   // TORPEDO_2, the one the player holds
		Assert.Equal(FireAmmoType.Torpedo, GameCenter.NowFireStatus.nextShoot);
		GameScene.Tap(Vector3.zero);

		Assert.Equal("TORPEDO_2", Host.Sent("shoot_torpedo")["torpedo_type"]);
		string[] hit = Host.Sent("hit_torpedo")["fish_ids"].Split(',');
		Assert.NotEmpty(hit);
		GameScene.Until(() => hit.All(id => GameCenter.FM.GetFish(id) == null || GameCenter.FM.GetFish(id).isDeadFish), "the torpedo's fish did not die");
		Assert.True(GameCenter.NowUser.coin > 10000);
		Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);
	}

	[Fact]
	public void ATorpedoThePlayerDoesNotHoldCannotBeChosen()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();

		UICamera.Notify(Skill(SkillType.Mutiple).gameObject, "OnClick", null);
		UICamera.Notify(GameCenter.SKILL.skillTorpedoList[1].gameObject, "OnClick", null);   // TORPEDO_3: none
		GameScene.Tap(Vector3.zero);

		Assert.Equal("0", GameCenter.SKILL.skillTorpedoList[1].countLabel.text);
		Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);
		Host.Sent("shoot");
		Assert.Equal(0, Count("shoot_torpedo"));
	}

	[Fact]
	public void ATorpedoIsEquippedAndTakenOffInTheBag()
	{
		GameScene.ToLobby();
		LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
		window.openWindowBag();
		UIItem torpedo = window.windowBag.items.First(i => i.GetSelfIwc().id == "TORPEDO_2");

		UICamera.Notify(torpedo.gameObject, "OnClick", null);
		window.windowBag.handleItem.OnUserEquipOn();

		var equip = Host.Sent("item_device");
		Assert.Equal("TORPEDO_2", equip["item_id"]);
		Assert.Equal("1", equip["device_flag"]);
		GameScene.Until(() => GameCenter.NowUser.equipTorpedo == "TORPEDO_2", "the torpedo was not equipped");
		window.windowBag.UpdateUserInfo();
		Assert.Equal("已装备", window.windowBag.equipTorpedo.stateLabel.text);

		window.windowBag.equipTorpedo.OnUserEquipOff();
		GameScene.Until(() => GameCenter.NowUser.equipTorpedo == null, "the torpedo was not taken off");
	}
	#endregion

	#region 17 battery upgrade, 18 battery type, 19 weapon skins
	[Fact]
	public void UpgradingTheBatteryUnlocksTheNextGunValueForDiamonds()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();

		Mine().OnUserUpgradeBattery();

		Assert.Equal("2", Host.Sent("battery_upgrade")["gun_value"]);
		GameScene.Until(() => GameCenter.NowUser.maxGunValue == 2, "the battery was not upgraded");
		Assert.Equal("2", Mine().gunValueLabel.text);
		GameScene.Until(() => Mine().diamondLabel.text == "99" && Mine().coinLabel.text == "10100", "the upgrade was not paid for and rewarded");
	}

	[Fact]
	public void TheTripleGunIsBoughtWithDiamondsAndOnlyAnOwnedGunIsSwitchedTo()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameCenter.WINDOW.OpenBattery();
		UIBatteryItem triple = GameCenter.WINDOW.windowBattery.items[1];
		Player.Run(0.2f);
		Assert.True(triple.buttonBuy.gameObject.activeSelf);
		Assert.Equal("200", triple.buyValueLable.text);

		triple.OnUserChangeBattery();   // not owned: nothing asked
		triple.OnUserBuyBattery();

		Assert.Equal("1", Host.Sent("battery_buy")["battery_type"]);
		GameScene.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)232), "the purchase was not refused");
		Assert.Equal(0, Count("battery_exchange"));
		Assert.False(GameCenter.NowUser.IsHaveBattery(1));
		Assert.Equal(0, GameCenter.NowUser.batteryIndex);
	}

	[Fact]
	public void ABoughtSkinIsActivatedAndPutOnTheGun()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameCenter.WINDOW.OpenBattery();
		WindowBattery window = GameCenter.WINDOW.windowBattery;
		Player.Run(0.2f);
		UICamera.Notify(window.items[0].icon.gameObject, "OnClick", null);   // the skins of the gun in use
		Host.Sent("shop_skin_list");
		Host.Sent("user_skin_list");
		GameScene.Until(() => window.skins[0].gameObject.activeSelf && window.skins[0].nowItem.skin_id == "WS2", "the skin market was not shown");

		window.UpdateDetail(window.skins[0].nowItem);   // the skin chosen (no handler in the tree does this)
		window.OnBuy();   // its first price: 7 days
		Assert.Equal("WS2_7", Host.Sent("skin_buy")["price_id"]);
		GameScene.Until(() => GameCenter.NowUserOwnWeaponViewList.Length == 2, "the skin was not bought");
		Assert.Equal(50, GameCenter.NowUser.diamond);
		window.UpdateDetail(GameCenter.GetWeaponViewShopMarket(0)[0]);
		window.OnBuy();   // bought, in store: activates it

		Host.Sent("skin_change");
		GameScene.Until(() => GameCenter.NowUserOwnWeaponViewList.Single(v => v.is_equiped).skin_id == "WS2", "the skin was not put on");
		Assert.Equal("WS2", GameCenter.NowUser.activeWeaponViewList[0].id);
		Assert.Equal("W4(Clone)", Mine().gunAnimator.name);
	}
	#endregion

	#region 20 in-room timed rewards
	[Fact]
	public void TheOnlinePrizeIsCollectedWhenItsTimeHasRun()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		OnlineRewards online = GameCenter.UIGAME.onlineReward;
		Assert.True(online.holder.activeSelf);
		Assert.Equal("500", online.CoinLabel.text);

		GameScene.Until(() => online.readyHolder.activeSelf, "the online prize did not become ready");
		UICamera.Notify(online.getButton, "OnClick", null);

		Assert.Equal(GameCenter.NowOnlinePrizeId, Host.Sent("online_prize_get")["id"]);
		GameScene.Until(() => GameCenter.NowUser.coin == 10500, "the online prize was not paid");
		Assert.False(online.readyHolder.activeSelf);   // counting down to the next one
	}

	[Fact]
	public void TheRedPacketOpensAfterEnoughShots()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		UIRedPacketControl packet = GameCenter.UIGAME.redpacketControl;
		packet.RedPacketBtnOnClick();   // not yet: how to earn it
		Assert.True(packet.tipHolder.activeSelf);

		for (int i = 0; i < 40 && Count("shoot") < 10; i++)   // the server's red packet wants 10 shots
		{
			GameScene.Tap(new Vector3(0f, 0.5f, 0f));
			Player.Run(0.3f);
		}
		GameScene.Until(() => packet.StatusLabel.text == "可领取", "the red packet did not become ready");
		int coin = GameCenter.NowUser.coin;
		packet.RedPacketBtnOnClick();

		Host.Sent("bribery_receive");
		GameScene.Until(() => GameCenter.NowUser.coin == coin + 1000, "the red packet was not paid");
		Assert.Equal("已领取", packet.StatusLabel.text);
		Assert.False(packet.holder.activeSelf);
	}

	[Fact]
	public void APlayerOutOfCoinsIsOfferedTheHelpCoinAndGetsIt()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		KeepCoins(1);

		GameScene.Tap(new Vector3(0f, 0.5f, 0f));   // the last coin
		GameScene.Until(() => Mine().relifeHolder.activeSelf, "no help coin was offered");
		Mine().OnUserGetHelpCoin();

		Assert.Equal(GameCenter.NowUserHelpCoinToken, Host.Sent("receive_help_coin")["token"]);
		GameScene.Until(() => GameCenter.NowUser.coin == 1000, "the help coin was not paid");
		Assert.False(Mine().relifeHolder.activeSelf);
	}
	#endregion

	#region 21 lucky draw
	[Fact]
	public void TheLuckyDrawShowsTheKillsStillNeededAndDrawsNothingBefore()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameWindowControl window = (GameWindowControl)GameCenter.WINDOW;

		window.openWindowLuckyDraw();
		window.windowLuckyDraw.OpenLottey();
		Player.Run(0.3f);

		Assert.Equal("0/5", window.windowLuckyDraw.hitLabel.text);
		Assert.Equal("青铜抽奖", window.windowLuckyDraw.nameLabel.text);
		Assert.True(window.windowLuckyDraw.buttonBook.gameObject.activeSelf);
		Assert.False(window.windowLuckyDraw.buttonDraw.gameObject.activeSelf);
		Assert.False(window.windowDrawResult.gameObject.activeSelf);
		Assert.Equal(0, Count("lottery"));
	}
	#endregion

	#region 22 chat, world speaker
	[Fact]
	public void ChatShowsOverTheGunAndTheWorldSpeakerRollsForDiamonds()
	{
		GameScene.ToLobby();
		GameScene.ToRoom();
		GameWindowControl window = (GameWindowControl)GameCenter.WINDOW;
		window.openWindowChat();
		WindowChat chat = window.windowChat;

		chat.channelTog.value = true;   // the room
		chat.SwitchChannelChange();
		chat.chatInputLabel.value = "hello";
		chat.onUserChat();
		Assert.Equal("hello", Host.Sent("chat")["content"]);
		GameScene.Until(() => Mine().chatLabel.text == "hello", "the chat was not shown over the gun");
		Assert.True(Mine().chatHolder.activeSelf);

		chat.channelTog.value = false;   // the world
		chat.SwitchChannelChange();
		chat.chatInputLabel.value = "hello world";
		chat.onUserChat();
		Assert.Equal("hello world", Host.Sent("laba")["content"]);
		GameScene.Until(() => window.worldMessage.PlayerTitleLabel.text == "hello world", "the speaker was not rolled");
		Assert.Equal(GameCenter.DD.GetText("S_WorldSpeakerFinish"), GameCenter.ALERT.alertLabel.text);
		GameScene.Until(() => Mine().diamondLabel.text == "90", "the speaker was not paid");
	}
	#endregion
}
