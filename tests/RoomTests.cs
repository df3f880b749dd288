/*
 * Drives the game client through the lobby and one fishing room, and checks both the messages it
 * sends and how its screens and GameCenter state answer. Every test starts in the lobby with
 * Host.ToLobby, and most then call ToRoom, which clicks a room tile through NGUI's UICamera.Notify
 * and waits for the game state and the skill bar. Actions go in as UI clicks or as direct calls to
 * the controls' handlers. Host.Sent, Host.Count and Host.Until then check the outgoing messages
 * and the state the replies set. The firing helpers chain together: Fish picks live on-screen
 * targets, Mine gives the player's own battery, Tap turns a world point into the touch position,
 * and FireUntilAKill loops over them until a fish dies. The checks count from the starting account
 * the lobby test asserts: name fisher, 10000 coin, 100 diamonds, gun value 1.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The lobby's start-up and playing a room, through the program's own code against the server stand-in.
public class RoomTests
{
	/// <summary>From the Lobby into a room of this type by its lobby tile, until the game is on.</summary>
	static void ToRoom(SceneDetailType room = SceneDetailType.PVENewbie)
	{
		// The click goes through NGUI's notify path, so the tile's own OnClick handler decides
		// whether and how to enter, as a player's tap would.
		UICamera.Notify(Tile(room).gameObject, "OnClick", null);
		// Both the system status and the in-game status must hold; having the Game scene loaded is
		// not taken as the room being ready.
		Host.Until(() => GameCenter.IsState(SystemStatus.Game) && GameCenter.IsState(SystemGameStatus.InGame), "the room did not come up");
		// Tests click skills right after this call, so it also waits for every skill object on the
		// bar to be active; All is true on an empty list, so an empty bar would pass at once.
		Host.Until(() => GameCenter.SKILL.skills.All(s => s.gameObject.activeSelf), "the skill bar did not come up");
	}

	/// <summary>The lobby's tile of a room type.</summary>
	static UIDefaultScene Tile(SceneDetailType room)
	{
		// LINQ's First throws InvalidOperationException when the lobby has no tile of that type,
		// which fails the test at the lookup.
		return GameCenter.UILOBBY.sceneControl.scenes.First(s => s.type == room);
	}

	/// <summary>
	/// The player's own gun seat: BatteryAll is indexed by the seat number ShipNowUserIndex, the
	/// same index at which ShipUserList holds NowUser once in a room.
	/// </summary>
	static BatteryControl Mine()
	{
		return GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
	}

	static UISkill Skill(SkillType type)
	{
		// First throws when the bar has no skill of this type.
		return GameCenter.SKILL.skills.First(s => s.skilltype == type);
	}

	/// <summary>The fish swimming on screen.</summary>
	static FishControl[] Fish()
	{
		// Dead fish and fish off screen are left out, so a tap aims at something a bullet can
		// reach; FindObjectsOfType returns only active objects by default.
		return Object.FindObjectsOfType<FishControl>().Where(f => !f.isDeadFish && f.isInScreen()).ToArray();
	}

	/// <summary>A touch on the sea at this world point, as NGUI sends it to FireControl.</summary>
	static void Tap(Vector3 world)
	{
		// WorldToScreenPoint gives pixel coordinates plus a depth; only x and y go into the touch.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// The position is set before the notify so the click reads this point rather than the
		// previous touch.
		UICamera.currentTouch.pos = new Vector2(p.x, p.y);
		UICamera.Notify(GameCenter.FC.gameObject, "OnClick", null);
	}

	/// <summary>Fires at the fish on screen, the likeliest to die (the least valued) first, until the server kills one (it
	/// answers a hit only when the fish dies), or at those of them that are among; the dead fish.</summary>
	internal static FishControl FireUntilAKill(float seconds = 30f, System.Func<FishControl, bool> among = null)
	{
		FishControl dead = null;
		// Each round aims, taps and runs the game up to a quarter second, so the default 30
		// seconds allow at most 120 rounds; a round that ends early on a kill stops the loop
		// through dead.
		for (float t = 0f; dead == null && t < seconds; t += 0.25f)
		{
			// A null filter lets every fish qualify; ordering by fishInfo.value puts the cheapest
			// fish first, and FirstOrDefault gives null when none is on screen, which skips the
			// tap but still lets the game run.
			FishControl target = Fish().Where(among ?? (f => true)).OrderBy(f => f.fishInfo.value).FirstOrDefault();
			if (target != null)   // where it will be when the bullet gets there: the paths run left to right
			{
				// The lead time is the distance from the player's gun to the fish over the
				// weapon's bullet speed: 4 units at speed 8 give 0.5 s, so a fish of speed 2 is
				// aimed 1 unit to its right.
				float flight = Vector3.Distance(Mine().transform.position, target.transform.position) / GameCenter.NowUser.nowWeapon.speed;
				Tap(target.transform.position + Vector3.right * target.fishInfo.speed * flight);
			}
			// The dead fish is sought among every FishControl, on screen or not, so a fish killed
			// by a bullet from an earlier round still counts; the assignment inside the condition
			// is what carries it out of the lambda.
			Player.RunUntil(() => (dead = Object.FindObjectsOfType<FishControl>().Where(among ?? (f => true)).FirstOrDefault(f => f.isDeadFish)) != null, 0.25f);
		}
		// Fails with a message when the time runs out with no matching dead fish.
		Assert.True(dead != null, "no fish was killed");
		return dead;
	}

	// the player puts all coins but `keep` into the safe box (as the Bank scene does); the server tells the new coin
	static void KeepCoins(int keep)
	{
		// The deposit is the purse minus keep: 10000 coin with keep 1 deposits 9999, leaving
		// exactly keep coins to spend.
		GameCenter.POST.MsgOut(NetMessageType.BankDeposit, GameCenter.NowUser.coin - keep);
		// The test goes on only once the server's reply has set the purse to keep.
		Host.Until(() => GameCenter.NowUser.coin == keep, "the coins did not go into the safe box");
	}

	#region lobby start-up
	[Fact]
	public void TheLobbyStartsUpShowsThePlayerAndPollsRoomCountsMailAndThePrizePool()
	{
		Host.ToLobby();

		// These starting values are what later tests count from.
		Assert.Equal("fisher", GameCenter.UILOBBY.userNameLabel.text);
		Assert.Equal("10000", GameCenter.UILOBBY.coinLabel.text);
		Assert.Equal("100", GameCenter.UILOBBY.diamondLabel.text);
		Assert.Equal(-10, GameCenter.DailyDialStatus.status);   // the PC version file turns the daily dial off: no dial popup
		// No request for the dial status went out at all.
		Assert.Equal(0, Host.Count("get_login_dial_status"));
		Host.Sent("promo_events_init");
		Host.Until(() => GameCenter.IsGotPromoEvents, "the promo events did not arrive");
		Assert.True(GameCenter.IsShowedPromoEventsAfterStart);
		Assert.True(Scenes.LobbyWindows.windowEvent.gameObject.activeSelf);   // opened instead of the dial
		// The jackpot pool, mail list and room counts are each asked at start-up, and ten room
		// counts come back.
		Host.Sent("jackpot_pool");
		Host.Sent("mail_list");
		Host.Sent("room_count_new");
		Host.Until(() => GameCenter.RoomCountListNew.Length == 10, "the room counts did not arrive");
		// No player is in the newbie room yet, so its tile shows 0.
		Assert.Equal("0", Tile(SceneDetailType.PVENewbie).peopleNumLabel.text);
	}
	#endregion

	#region enter a room, leave it
	[Fact]
	public void ARoomTileTakesThePlayerIntoTheRoomWhereTheServersFishSwim()
	{
		Host.ToLobby();
		ToRoom(SceneDetailType.PVENewbie);

		// The newbie room goes out as room type 0.
		Assert.Equal("0", Host.Sent("into_ship")["room_type"]);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// The seat the client took holds the same user object as NowUser, which is what Mine
		// relies on.
		Assert.Same(GameCenter.NowUser, GameCenter.ShipUserList[GameCenter.ShipNowUserIndex]);
		Assert.Equal("fisher", Mine().nameLabel.text);
		Assert.Equal("10000", Mine().coinLabel.text);
		// A fresh account's gun starts at value 1.
		Assert.Equal("1", Mine().gunValueLabel.text);
		// Fish arrive from the server after entry, so they are waited for rather than asserted at
		// once.
		Host.Until(() => Fish().Length > 0, "no fish swam in");
	}

	[Fact]
	public void WhereTheBranchAsksTheServerChecksTheRoomBeforeThePlayerGoesIn()
	{
		Host.ToLobby();
		// The branch setting is changed after the lobby is up and before the tile is clicked, so
		// this entry takes the checked path.
		GameCenter.NowBranchSetting.systemSetting.intoShipNeedCheck = true;

		ToRoom(SceneDetailType.PVENewbie);

		// The check request and the entry both carry room type 0.
		Assert.Equal("0", Host.Sent("check_into_ship")["room_type"]);
		Assert.Equal("0", Host.Sent("into_ship")["room_type"]);
		Assert.Equal(SceneDetailType.PVENewbie, GameCenter.NowSceneInfo.type);
	}

	[Fact]
	public void ARoomAboveThePlayersGunValueIsNotEntered()
	{
		Host.ToLobby();

		UICamera.Notify(Tile(SceneDetailType.PVEMiddle).gameObject, "OnClick", null);   // its tile is dark: no gun value 20
		// GotoScenePro is also called directly, so the refusal is shown on the entry routine
		// itself, not only on the dark tile's click.
		GameCenter.UILOBBY.GotoScenePro();
		// One second of play lets any reply or scene change arrive before the checks.
		Player.Run(1f);

		Assert.Equal(Color.black, Tile(SceneDetailType.PVEMiddle).sceneSp.color);
		Assert.Equal(GameCenter.DD.GetText("S_LessGunValue"), GameCenter.ALERT.alertLabel.text);
		// No into_ship went out and the lobby is still up.
		Assert.Equal(0, Host.Count("into_ship"));
		Assert.True(Host.InLobby());
	}

	[Fact]
	public void LeavingTheRoomTellsTheServerAndGoesBackToTheLobby()
	{
		Host.ToLobby();
		ToRoom();
		// The room-count polls made so far, so the later check needs a fresh poll after the
		// return.
		int polls = Host.Count("room_count_new");

		GameCenter.UIGAME.GotoLobby();

		Host.Sent("left_ship");
		// Up to ten seconds for the scene change back.
		Host.Until(Host.InLobby, "the lobby did not come back", 10f);
		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
		Host.Until(() => Host.Count("room_count_new") > polls, "the room counts were not asked again");
		Player.Run(0.5f);
		// Half a second lets the new counts apply; with the player gone, the newbie room is back
		// at 0.
		Assert.Equal(0, GameCenter.GetRoomPlayerCount(SceneDetailType.PVENewbie));
	}
	#endregion

	#region fire, hit fish, collect coins
	[Fact]
	public void ShotsCostTheGunValueAndAFishKilledByAHitPaysItsValue()
	{
		Host.ToLobby();
		ToRoom();

		FishControl dead = FireUntilAKill();

		// Gun value 1 goes out as bullet type 1.
		Assert.Equal("1", Host.Sent("shoot")["bullet_type"]);
		// The server received a hit naming the dead fish.
		Assert.Contains(SocketServer.Received, m => m["type"] == "hit" && m["fish_id"] == dead.id);
		// Each shot costs the gun value 1, so 12 shots and a fish of value 5 leave 10000 - 12 + 5
		// = 9993; the wait lets the replies settle.
		Host.Until(() => GameCenter.NowUser.coin == 10000 - Host.Count("shoot") + dead.fishInfo.value, "the coins are not the shots' cost and the fish's pay");
		// The seat's coin label shows the same purse.
		Assert.Equal(GameCenter.NowUser.coin.ToString(), Mine().coinLabel.text);
	}

	[Fact]
	public void AShotTheCoinsCannotPayForOffersTheFirstChargeAndIsNotSent()
	{
		Host.ToLobby();
		ToRoom();
		// An empty purse: every coin is in the safe box.
		KeepCoins(0);

		// A tap on the sea at a fixed point.
		Tap(new Vector3(0f, 0.5f, 0f));
		Player.Run(0.5f);

		// No shot went out; the first-charge offer opened instead, and the purse still reads 0.
		Assert.Equal(0, Host.Count("shoot"));
		Assert.True(GameCenter.WINDOW.firstPayHolder.activeSelf);
		Assert.Equal("0", Mine().coinLabel.text);
	}
	#endregion

	#region lock fish, gun value
	[Fact]
	public void TheLockSkillLocksAFishAndTheShotsFollowIt()
	{
		Host.ToLobby();
		ToRoom();
		// Locking needs a fish marked canLock, so up to 15 seconds are given for one to swim in.
		Host.Until(() => Fish().Any(f => f.canLock), "no fish to lock swam in", 15f);

		UICamera.Notify(Skill(SkillType.Lock).gameObject, "OnClick", null);

		// The lock skill goes out as skill type 1, followed by a lock_fish naming the fish chosen.
		Assert.Equal("1", Host.Sent("skill_use")["skill_type"]);
		string locked = Host.Sent("lock_fish")["fish_id"];
		Assert.True(GameCenter.NowFireStatus.isLockFish);
		Assert.Equal(locked, GameCenter.NowFireStatus.lockFishId);
		// After this use the server's count of lock items is 4, and the skill sits on its
		// cooldown.
		Assert.Equal(4, GameCenter.NowUser.GetItemCount("TOOLSLOCK"));
		Assert.Equal(SkillStatus.OnCooldown, Skill(SkillType.Lock).status);
		Tap(new Vector3(1.5f, -0.8f, 0f));   // anywhere: the bullet turns to the locked fish
		// The hit reported for that shot names the locked fish.
		Assert.Equal(locked, Host.Sent("hit")["fish_id"]);
	}

	[Fact]
	public void TheGunValueStepsWithinWhatThePlayerUnlockedAndTheShotsCarryIt()
	{
		Host.ToLobby();
		ToRoom();
		// One upgrade raises the unlocked maximum to 2, and the gun moves up to it.
		Mine().OnUserUpgradeBattery();
		Host.Until(() => GameCenter.NowUser.maxGunValue == 2, "the battery was not upgraded");

		// From 2, one step down gives 1.
		Mine().MinusGunValue();
		Assert.Equal("1", Mine().gunValueLabel.text);
		Mine().MinusGunValue();   // the room's least
		Assert.Equal("1", Mine().gunValueLabel.text);
		Mine().AddGunValue();
		Assert.Equal("2", Mine().gunValueLabel.text);
		Mine().AddGunValue();   // above what is unlocked: the upgrade window instead
		Assert.Equal("2", Mine().gunValueLabel.text);
		Assert.True(GameCenter.WINDOW.windowUpgrade.gameObject.activeSelf);

		Tap(new Vector3(0f, 0.5f, 0f));
		// The shot carries the gun value 2 as its bullet type.
		Assert.Equal("2", Host.Sent("shoot")["bullet_type"]);
	}
	#endregion

	#region skills
	[Fact]
	public void SkillsTurnOnAndOffAndTheServerChargesThem()
	{
		Host.ToLobby();
		ToRoom();

		// Rage goes out as skill type 3; the server starts it and leaves 4 rage items.
		UICamera.Notify(Skill(SkillType.Rage).gameObject, "OnClick", null);
		Assert.Equal("3", Host.Sent("skill_use")["skill_type"]);
		Host.Until(() => GameCenter.NowFireStatus.isRageFire, "rage did not start");
		Assert.Equal(4, GameCenter.NowUser.GetItemCount("TOOLSRAGE"));

		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);   // no diamond gun card: a diamond
		Host.Until(() => GameCenter.NowFireStatus.isDiamondFire, "the diamond gun did not start");
		// 100 diamonds less one for the diamond gun gives 99.
		Host.Until(() => Mine().diamondLabel.text == "99", "the diamond gun was not paid");
		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);
		// Clicking the active diamond gun again cancels it as skill type 4, and diamond fire stops
		// at once.
		Assert.Equal("4", Host.Sent("skill_cancel")["skill_type"]);
		Assert.False(GameCenter.NowFireStatus.isDiamondFire);

		UICamera.Notify(Skill(SkillType.Auto).gameObject, "OnClick", null);   // local: the gun fires by itself
		Assert.True(GameCenter.NowFireStatus.isAutoFire);
		// With auto fire on, a shot goes out with no tap.
		Host.Sent("shoot");
		UICamera.Notify(Skill(SkillType.Auto).gameObject, "OnClick", null);
		Assert.False(GameCenter.NowFireStatus.isAutoFire);
	}

	[Fact]
	public void WhatCostsDiamondsIsRefusedWithoutThemAndTheServersReasonShown()
	{
		Host.ToLobby();
		ToRoom();
		for (int i = 0; i < 10; i++)   // ten world speaker messages at 10 diamonds spend them all
		{
			GameCenter.onUserUseWorldSpeaker("hello " + i);
			// Each speaker takes 10 of the 100 diamonds, so after message i the purse is 90 - 10i:
			// 90 after the first, 0 after the tenth.
			Host.Until(() => GameCenter.NowUser.diamond == 90 - 10 * i, "the speaker was not paid");
		}

		// With no diamonds left, the speaker, the battery upgrade and the diamond gun are each
		// refused, and the server's error text for each is shown in turn.
		GameCenter.onUserUseWorldSpeaker("one more");
		Host.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)261), "the speaker was not refused");
		Mine().OnUserUpgradeBattery();
		Host.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)231), "the upgrade was not refused");
		UICamera.Notify(Skill(SkillType.Diamond).gameObject, "OnClick", null);
		Host.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)251), "the diamond gun was not refused");

		// None of the refused actions changed the gun's maximum, the fire status or the diamonds.
		Assert.Equal(1, GameCenter.NowUser.maxGunValue);
		Assert.False(GameCenter.NowFireStatus.isDiamondFire);
		Assert.Equal("0", Mine().diamondLabel.text);
	}
	#endregion

	#region torpedo
	[Fact]
	public void ATorpedoChosenOnTheSkillBarKillsTheFishItHitsAndIsSpent()
	{
		Host.ToLobby();
		ToRoom();
		Host.Until(() => Fish().Length > 0, "no fish swam in");

		// The Mutiple skill is clicked first, then the first torpedo in its list.
		UICamera.Notify(Skill(SkillType.Mutiple).gameObject, "OnClick", null);
		UICamera.Notify(GameCenter.SKILL.skillTorpedoList[0].gameObject, "OnClick", null);   // TORPEDO_2, the one the player holds
		Assert.Equal(FireAmmoType.Torpedo, GameCenter.NowFireStatus.nextShoot);
		// The tap at the world origin fires the torpedo there.
		Tap(Vector3.zero);

		Assert.Equal("TORPEDO_2", Host.Sent("shoot_torpedo")["torpedo_type"]);
		// The hit lists the fish ids as one comma-separated string.
		string[] hit = Host.Sent("hit_torpedo")["fish_ids"].Split(',');
		Assert.NotEmpty(hit);
		// Each fish hit is either gone from the fish list or dead.
		Host.Until(() => hit.All(id => GameCenter.FM.GetFish(id) == null || GameCenter.FM.GetFish(id).isDeadFish), "the torpedo's fish did not die");
		// The kills paid, so the purse rose above the starting 10000.
		Assert.True(GameCenter.NowUser.coin > 10000);
		// One torpedo is spent per choice, so the next shot is a bullet again.
		Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);

		// the server tells the items it has left: the torpedo is gone from the skill bar and the bag, and cannot be chosen again
		Host.Until(() => GameCenter.SKILL.skillTorpedoList[0].countLabel.text == "0", "the spent torpedo is still counted");
		Assert.Equal(0, GameCenter.NowUser.GetItemCount("TORPEDO_2"));
		// Choosing the spent torpedo leaves the next shot a bullet, so the tap fires an ordinary
		// shot and no second torpedo goes out.
		UICamera.Notify(Skill(SkillType.Mutiple).gameObject, "OnClick", null);
		UICamera.Notify(GameCenter.SKILL.skillTorpedoList[0].gameObject, "OnClick", null);
		Tap(Vector3.zero);
		Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);
		Host.Sent("shoot");
		Assert.Equal(1, Host.Count("shoot_torpedo"));
	}

	[Fact]
	public void ATorpedoIsEquippedAndTakenOffInTheBag()
	{
		Host.ToLobby();
		LobbyWindowControl window = Scenes.LobbyWindows;
		// The bag is opened in the lobby and the item is found by its id; First fails the test if
		// the bag lacks TORPEDO_2.
		window.openWindowBag();
		UIItem torpedo = window.windowBag.items.First(i => i.GetSelfIwc().id == "TORPEDO_2");

		// The click selects the item, then the handle's equip button equips it.
		UICamera.Notify(torpedo.gameObject, "OnClick", null);
		window.windowBag.handleItem.OnUserEquipOn();

		var equip = Host.Sent("item_device");
		Assert.Equal("TORPEDO_2", equip["item_id"]);
		// device_flag 1 goes with equipping; the reply sets NowUser.equipTorpedo.
		Assert.Equal("1", equip["device_flag"]);
		Host.Until(() => GameCenter.NowUser.equipTorpedo == "TORPEDO_2", "the torpedo was not equipped");
		// The bag is refreshed by hand before its equipped-torpedo label is read.
		window.windowBag.UpdateUserInfo();
		Assert.Equal("已装备", window.windowBag.equipTorpedo.stateLabel.text);

		window.windowBag.equipTorpedo.OnUserEquipOff();
		// Taking it off sets equipTorpedo back to null.
		Host.Until(() => GameCenter.NowUser.equipTorpedo == null, "the torpedo was not taken off");
	}
	#endregion

	#region battery upgrade, battery type, weapon skins
	[Fact]
	public void UpgradingTheBatteryUnlocksTheNextGunValueForDiamonds()
	{
		Host.ToLobby();
		ToRoom();

		Mine().OnUserUpgradeBattery();

		// Upgrading from 1 asks for gun value 2.
		Assert.Equal("2", Host.Sent("battery_upgrade")["gun_value"]);
		Host.Until(() => GameCenter.NowUser.maxGunValue == 2, "the battery was not upgraded");
		Assert.Equal("2", Mine().gunValueLabel.text);
		// The upgrade costs one of the 100 diamonds and pays 100 coin, so the labels read 99 and
		// 10100.
		Host.Until(() => Mine().diamondLabel.text == "99" && Mine().coinLabel.text == "10100", "the upgrade was not paid for and rewarded");

		foreach (int gun in new[] { 3, 5, 10 })   // on to the next weapon's gun values: the gun changes with them
		{
			Player.Run(1.1f);
			Mine().OnUserUpgradeBattery();
			Host.Until(() => GameCenter.NowUser.maxGunValue == gun, "the battery was not upgraded to " + gun);
		}
		Assert.Equal("10", Mine().gunValueLabel.text);
		// The gun's animator now comes from the W1 prefab; Unity names an instantiated copy with
		// (Clone).
		Assert.Equal("W1(Clone)", Mine().gunAnimator.name);
	}

	[Fact]
	public void TheTripleGunIsBoughtWithDiamondsAndOnlyAnOwnedGunIsSwitchedTo()
	{
		Host.ToLobby();
		ToRoom();
		GameCenter.WINDOW.OpenBattery();
		// The second battery item is type 1, as the buy request below shows.
		UIBatteryItem triple = GameCenter.WINDOW.windowBattery.items[1];
		// A short run lets the window fill its items.
		Player.Run(0.2f);
		Assert.True(triple.buttonBuy.gameObject.activeSelf);
		// It is not owned, so its buy button shows, priced 200 diamonds, twice the 100 the player
		// holds.
		Assert.Equal("200", triple.buyValueLable.text);

		triple.OnUserChangeBattery();   // not owned: nothing asked
		triple.OnUserBuyBattery();

		// The purchase goes out, the server refuses it with its error text, no exchange was asked,
		// and the gun in use stays type 0.
		Assert.Equal("1", Host.Sent("battery_buy")["battery_type"]);
		Host.Until(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText((ErrorDefine)232), "the purchase was not refused");
		Assert.Equal(0, Host.Count("battery_exchange"));
		Assert.False(GameCenter.NowUser.IsHaveBattery(1));
		Assert.Equal(0, GameCenter.NowUser.batteryIndex);
	}

	[Fact]
	public void ABoughtSkinIsActivatedAndPutOnTheGun()
	{
		Host.ToLobby();
		ToRoom();
		GameCenter.WINDOW.OpenBattery();
		WindowBattery window = GameCenter.WINDOW.windowBattery;
		Player.Run(0.2f);
		UICamera.Notify(window.items[0].icon.gameObject, "OnClick", null);   // the skins of the gun in use
		// The click asks for both the shop's skins and the user's own.
		Host.Sent("shop_skin_list");
		Host.Sent("user_skin_list");
		Host.Until(() => window.skins[0].gameObject.activeSelf && window.skins[0].nowItem.skin_id == "WS2", "the skin market was not shown");

		window.UpdateDetail(window.skins[0].nowItem);   // the skin chosen (no handler in the tree does this)
		window.OnBuy();   // its first price: 7 days
		// The first price of WS2 goes out as WS2_7.
		Assert.Equal("WS2_7", Host.Sent("skin_buy")["price_id"]);
		Host.Until(() => GameCenter.NowUserOwnWeaponViewList.Length == 2, "the skin was not bought");
		// The purchase took 50 of the 100 diamonds.
		Assert.Equal(50, GameCenter.NowUser.diamond);
		// The detail is set again from the market list for gun 0, whose first entry is the bought
		// WS2.
		window.UpdateDetail(GameCenter.GetWeaponViewShopMarket(0)[0]);
		window.OnBuy();   // bought, in store: activates it

		Host.Sent("skin_change");
		// Single also fails the test unless exactly one owned skin is equipped.
		Host.Until(() => GameCenter.NowUserOwnWeaponViewList.Single(v => v.is_equiped).skin_id == "WS2", "the skin was not put on");
		Assert.Equal("WS2", GameCenter.NowUser.activeWeaponViewList[0].id);
		// The gun's model is now the W4 prefab.
		Assert.Equal("W4(Clone)", Mine().gunAnimator.name);
	}
	#endregion

	#region in-room timed rewards
	[Fact]
	public void TheOnlinePrizeIsCollectedWhenItsTimeHasRun()
	{
		Host.ToLobby();
		ToRoom();
		OnlineRewards online = GameCenter.UIGAME.onlineReward;
		// The prize panel is up on entry and offers 500 coin.
		Assert.True(online.holder.activeSelf);
		Assert.Equal("500", online.CoinLabel.text);

		// The prize is collectable only once its countdown has run, so the test waits for it.
		Host.Until(() => online.readyHolder.activeSelf, "the online prize did not become ready");
		UICamera.Notify(online.getButton, "OnClick", null);

		// The collect request names the prize id the client holds.
		Assert.Equal(GameCenter.NowOnlinePrizeId, Host.Sent("online_prize_get")["id"]);
		// 10000 plus the 500 prize.
		Host.Until(() => GameCenter.NowUser.coin == 10500, "the online prize was not paid");
		Assert.False(online.readyHolder.activeSelf);   // counting down to the next one
	}

	[Fact]
	public void TheRedPacketOpensAfterEnoughShots()
	{
		Host.ToLobby();
		ToRoom();
		UIRedPacketControl packet = GameCenter.UIGAME.redpacketControl;
		packet.RedPacketBtnOnClick();   // not yet: how to earn it
		Assert.True(packet.tipHolder.activeSelf);

		for (int i = 0; i < 40 && Host.Count("shoot") < 10; i++)   // the server's red packet wants 10 shots
		{
			// Up to 40 taps, 0.3 s apart, stopping once 10 shots have gone out.
			Tap(new Vector3(0f, 0.5f, 0f));
			Player.Run(0.3f);
		}
		// The status label turns to its ready text once the shots are counted.
		Host.Until(() => packet.StatusLabel.text == "可领取", "the red packet did not become ready");
		Host.Until(() => Object.FindObjectsOfType<BulletControl>().Length == 0, "the shots are still flying");   // a late kill pays too
		Player.Run(1f);
		// The purse is read only after the shots have landed and a further second, so a kill
		// payout cannot throw off the +1000 check.
		int coin = GameCenter.NowUser.coin;
		packet.RedPacketBtnOnClick();

		Host.Sent("bribery_receive");
		// The packet pays 1000 coin on top of that purse; then its status label changes and the
		// panel hides.
		Host.Until(() => GameCenter.NowUser.coin == coin + 1000, "the red packet was not paid");
		Assert.Equal("已领取", packet.StatusLabel.text);
		Assert.False(packet.holder.activeSelf);
	}

	[Fact]
	public void APlayerOutOfCoinsIsOfferedTheHelpCoinAndGetsIt()
	{
		Host.ToLobby();
		ToRoom();
		// One coin left: the next shot spends it.
		KeepCoins(1);

		Tap(new Vector3(0f, 0.5f, 0f));   // the last coin
		// The empty purse brings up the help-coin offer on the player's seat.
		Host.Until(() => Mine().relifeHolder.activeSelf, "no help coin was offered");
		Mine().OnUserGetHelpCoin();

		// The request carries the token the client holds for this offer.
		Assert.Equal(GameCenter.NowUserHelpCoinToken, Host.Sent("receive_help_coin")["token"]);
		// 0 after the shot plus the 1000 help coin.
		Host.Until(() => GameCenter.NowUser.coin == 1000, "the help coin was not paid");
		Assert.False(Mine().relifeHolder.activeSelf);
	}
	#endregion

	#region lucky draw
	[Fact]
	public void TheLuckyDrawCountsThePrizeFishKilledAndADrawPaysIntoTheItemsAndIsAnnounced()
	{
		Host.ToLobby();
		ToRoom();
		Peer other = new Peer("other");   // a player in the lobby
		GameWindowControl window = (GameWindowControl)GameCenter.WINDOW;
		WindowLuckyDraw draw = window.windowLuckyDraw;
		WindowDrawResult result = window.windowDrawResult;

		window.openWindowLuckyDraw();
		draw.OpenLottey();   // no prize fish killed yet: nothing to draw
		Player.Run(0.3f);
		// Progress starts at 0 of the 1 prize fish needed, so the book button shows instead of the
		// draw button, and nothing is drawn.
		Assert.Equal("0/1", draw.hitLabel.text);
		Assert.Equal("青铜抽奖", draw.nameLabel.text);
		Assert.True(draw.buttonBook.gameObject.activeSelf);
		Assert.False(draw.buttonDraw.gameObject.activeSelf);
		Assert.False(result.gameObject.activeSelf);
		Assert.Equal(0, Host.Count("lottery"));
		window.closeWindowLuckyDraw();

		// a torpedo kills the first fish on screen: fired when a prize fish is among them
		Host.Until(() => GameCenter.FM.GetAllAliveFish().Take(GameCenter.TorpedoHitCount[TorpedoType.Level1]).Any(id => GameCenter.FM.GetFish(id).fishInfo.isPrizeFish),
			"no prize fish swam in", 60f);
		// The torpedo is chosen and fired as in the torpedo test; the wait above ensured a prize
		// fish is among the first fish it kills.
		UICamera.Notify(Skill(SkillType.Mutiple).gameObject, "OnClick", null);
		UICamera.Notify(GameCenter.SKILL.skillTorpedoList[0].gameObject, "OnClick", null);
		Tap(Vector3.zero);
		// The kill moves the room's progress to 1/1 and shows the open button.
		Host.Until(() => GameCenter.UIGAME.hitProgressLabel.text == "1/1", "the prize fish killed did not count");
		Assert.True(GameCenter.UIGAME.buttonOpen.activeSelf);

		window.openWindowLuckyDraw();
		Assert.True(draw.buttonDraw.isEnabled);
		LotteryInfo lottery = GameCenter.GD.lotteryInfoes.First(l => l.name == draw.nameLabel.text);   // the richest draw the prize fish paid for
		// Coin and diamonds are read from the purse and any other prize id from the items, so
		// every prize is measured the same way.
		System.Func<string, int> held = id => id == "COIN" ? GameCenter.NowUser.coin : id == "DIAMOND" ? GameCenter.NowUser.diamond : GameCenter.NowUser.GetItemCount(id);
		// Each prize's holding before the draw, keyed by its id.
		var before = lottery.prizeList.ToDictionary(p => p.id, p => held(p.id));
		draw.OpenLottey();
		Assert.True(result.gameObject.activeSelf);
		// The cards can be clicked only once turned over; the second card is picked.
		Host.Until(() => result.items[1].canClick, "the prizes were not turned over");
		UICamera.Notify(result.items[1].gameObject, "OnClick", null);

		// The draw type sent is the chosen lottery's index.
		Assert.Equal(lottery.index.ToString(), Host.Sent("lottery")["lottery_type"]);
		Host.Until(() => result.buttonSure.activeSelf, "the prize drawn was not shown");
		// The prize drawn is found by matching its item name to the card's label.
		IdWithCount prize = lottery.prizeList.First(p => GameCenter.GD.GetItemInfo(p.id).name == result.items[1].nameLabel.text);
		Assert.Equal(prize.count.ToString(), result.items[1].countLabel.text);
		// The holding grows by exactly the prize count: from 2 to 5 for a prize of 3.
		Host.Until(() => held(prize.id) == before[prize.id] + prize.count, "the prize drawn is not in the items");
		// The other player receives the win as a barrage message.
		var barrage = other.Next("barrage");
		// It names the winner, barrage type 1 and the prize item.
		Assert.Equal(new[] { "fisher", "1", prize.id }, new[] { barrage["name"], barrage["barrage_type"], barrage["item_id"] });
		// The on-screen announcement is a danmaku label with NGUI colour markup around the name
		// and the prize.
		Host.Until(() => Object.FindObjectsOfType<danmakuObject>().Any(d => d.GetComponent<UILabel>().text == "恭喜[00fcff]fisher[-]获得[ff0000]" + result.items[1].nameLabel.text + "[-]"),
			"the prize was not announced on the screen");
		// The draw resets the progress to 0/1 and hides the open button.
		Host.Until(() => GameCenter.UIGAME.hitProgressLabel.text == "0/1", "the draw did not start the count again");
		Assert.False(GameCenter.UIGAME.buttonOpen.activeSelf);
	}
	#endregion

	#region chat, world speaker
	[Fact]
	public void ChatShowsOverTheGunAndTheWorldSpeakerRollsForDiamonds()
	{
		Host.ToLobby();
		ToRoom();
		GameWindowControl window = (GameWindowControl)GameCenter.WINDOW;
		window.openWindowChat();
		WindowChat chat = window.windowChat;
		Assert.True(Mine().deskTag.activeSelf);   // the seat's tag, up for three seconds after the join

		chat.channelTog.value = true;   // the room
		// The toggle's value takes effect through SwitchChannelChange.
		chat.SwitchChannelChange();
		chat.chatInputLabel.value = "hello";
		chat.onUserChat();
		// A room chat goes out as chat.
		Assert.Equal("hello", Host.Sent("chat")["content"]);
		Host.Until(() => Mine().chatLabel.text == "hello", "the chat was not shown over the gun");
		Assert.True(Mine().chatHolder.activeSelf);
		// Three seconds of play outlast the seat tag.
		Player.Run(3f);
		Assert.False(Mine().deskTag.activeSelf, "the chat kept the seat's tag up");

		chat.channelTog.value = false;   // the world
		chat.SwitchChannelChange();
		chat.chatInputLabel.value = "hello world";
		chat.onUserChat();
		// A world chat goes out as laba.
		Assert.Equal("hello world", Host.Sent("laba")["content"]);
		Host.Until(() => window.worldMessage.PlayerTitleLabel.text == "hello world", "the speaker was not rolled");
		// The finish alert is shown, and the speaker's 10 diamonds are taken: 100 to 90.
		Assert.Equal(GameCenter.DD.GetText("S_WorldSpeakerFinish"), GameCenter.ALERT.alertLabel.text);
		Host.Until(() => Mine().diamondLabel.text == "90", "the speaker was not paid");
	}
	#endregion

	#region fish tides
	/// <summary>The seconds left that the tide's countdown label shows ("6秒后结束").</summary>
	static int TideSecondsLeft()
	{
		// The suffix is stripped and the rest parsed, so the summary's example label gives 6;
		// int.Parse throws FormatException on any other text.
		return int.Parse(GameCenter.UIGAME.fishTideTimeLabel.text.Replace("秒后结束", ""));
	}

	[Fact]
	public void AFishTideComesItsFormationSwimsAndDiesWhenHitThenTheFishComeBack()
	{
		Host.ToLobby();
		// Set before entering so the room's tide runs on them; the countdown is later checked at 6
		// or less against the 6000 length.
		SocketServer.TideEvery = 3000;
		SocketServer.TideLength = 6000;
		ToRoom();
		UIGameScene ui = GameCenter.UIGAME;
		Assert.False(ui.fishTideTag.gameObject.activeSelf || ui.fishTideTimeLabel.gameObject.activeSelf);   // none before the tide

		// Up to 6 seconds for the tide's announcement, marked by the tag sprite fishtide-01.
		Host.Until(() => ui.fishTideTag.gameObject.activeSelf && ui.fishTideTag.spriteName == "fishtide-01", "no fish tide was told to come", 6f);
		Host.Until(() => GameCenter.SceneOnFormaiton, "the fish tide did not start", 5f);
		// Once the formation is on, the tag changes to fishtide-02.
		Assert.Equal("fishtide-02", ui.fishTideTag.spriteName);
		Assert.Equal(SkillStatus.Visiable, Skill(SkillType.Mutiple).status);   // no torpedo in a tide
		// The formation's fish are the FishControl children under FFM; five distinct ids are
		// expected.
		FishControl[] formation = GameCenter.FFM.GetComponentsInChildren<FishControl>();
		string[] ids = formation.Select(f => f.id).ToArray();
		Assert.Equal(5, ids.Distinct().Count());
		Assert.All(formation, f => Assert.Same(f, GameCenter.FM.GetFish(f.id)));   // in the fish list like any other
		// One step lets the countdown label update before it is read.
		Player.Step();
		int left = TideSecondsLeft();
		float x = formation[0].transform.position.x;

		// Only formation fish are fired at, for up to 5 seconds.
		FishControl dead = FireUntilAKill(5f, f => ids.Contains(f.id));
		Assert.Contains(SocketServer.Received, m => m["type"] == "hit" && m["fish_id"] == dead.id);
		// By then the first formation fish has moved right of where it was.
		Assert.True(formation[0].transform.position.x > x, "the formation did not swim");
		// The countdown went down within 2 seconds and started at 6 or less.
		Host.Until(() => TideSecondsLeft() < left, "the tide's countdown did not count down", 2f);
		Assert.True(left <= 6);

		// Up to 8 seconds for the tide to end.
		Host.Until(() => !GameCenter.SceneOnFormaiton, "the fish tide did not end", 8f);
		Assert.False(ui.fishTideTimeLabel.gameObject.activeSelf);
		Assert.Equal(SkillStatus.Enabled, Skill(SkillType.Mutiple).status);
		// All the formation's fish are gone from the fish list, and new ids, absent before, then
		// swim in.
		Assert.All(ids, id => Assert.Null(GameCenter.FM.GetFish(id)));
		string[] before = Object.FindObjectsOfType<FishControl>().Select(f => f.id).ToArray();
		Host.Until(() => Fish().Any(f => !before.Contains(f.id)), "the fish did not come back after the tide");
	}

	[Fact]
	public void APlayerEnteringDuringAFishTideIsInItAndFiresOnlyWhenItEnds()
	{
		Host.ToLobby();
		// A short gap and a long tide keep the tide running while the player enters.
		SocketServer.TideEvery = 500;
		SocketServer.TideLength = 8000;
		new Peer("angler").Ask("into_ship", "room_type", "0");   // its room's tide is on within about 3.5 s
		Player.Run(3.5f);

		ToRoom();

		// The client knows it entered mid-tide and shows the countdown, with 1 to 7 seconds left.
		Assert.True(GameCenter.SceneStartWithFormaiton);
		Assert.True(GameCenter.UIGAME.fishTideTimeLabel.gameObject.activeSelf);
		Assert.InRange(TideSecondsLeft(), 1, 7);
		// A tap during the tide sends no shot.
		Tap(new Vector3(0f, 0.5f, 0f));
		Player.Run(0.3f);
		Assert.Equal(0, Host.Count("shoot"));

		// Up to 9 seconds for the tide to end; after it, a tap sends a shot.
		Host.Until(() => !GameCenter.SceneStartWithFormaiton, "the fish tide did not end", 9f);
		Assert.False(GameCenter.UIGAME.fishTideTimeLabel.gameObject.activeSelf);
		Tap(new Vector3(0f, 0.5f, 0f));
		Host.Sent("shoot");
	}
	#endregion
}
