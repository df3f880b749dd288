using System;
using System.Linq;
using PathologicalGames;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

// The scenes as they hold their scripts. A loaded scene holds no objects here: when a scene loads, its scripts are made
// (Player.Build) with the inspector links the scene sets, what it shows at first hidden; the prefabs the GameDatabase
// asset names (the lobby's room tiles and daily dial, fish, guns, bullets) are made once a play, under an inactive kept
// holder, as assets are: never in play themselves. The Login scene's scripts are the example's (Program).
static class Scenes
{
	static Transform assets, particle;

	/// <summary>Runs once, when the Lobby scene next loads, before its scripts wake (what a test needs set up first).</summary>
	public static Action BeforeLobby;

	public static LobbyWindowControl LobbyWindows { get { return (LobbyWindowControl)GameCenter.WINDOW; } }

	/// <summary>From now on each scene the tests use gets its scripts when it loads.</summary>
	public static void Attach()
	{
		// Removing before adding keeps one subscription however often Attach runs. Clearing the
		// hook stops one test's set-up from reaching the next test's lobby.
		SceneManager.sceneLoaded -= OnLoaded;
		SceneManager.sceneLoaded += OnLoaded;
		BeforeLobby = null;
	}

	/// <summary>Runs frames until the scene is loaded and its scripts are up.</summary>
	public static void Reach(string scene, float seconds = 10f)
	{
		// The active scene's name can match before its scripts have run. The two steps after it
		// are what the summary's "its scripts are up" rests on.
		Host.Until(() => SceneManager.GetActiveScene().name == scene, "did not reach the " + scene + " scene", seconds);
		Player.Step();
		Player.Step();
	}

	static void OnLoaded(Scene scene, LoadSceneMode mode)
	{
		// Login keeps the example's own scripts. The two tool scenes below return before the
		// shared assets are made: PKDemo makes them itself, from another GameDatabase.
		if (scene.name == "Login") return;
		if (scene.name == "SendSpicalMessage") { SpecialMessage(); return; }
		if (scene.name == "PKDemo") { PKDemo(); return; }
		// Runs once a play. The holder survives loads, and Unity's null check makes a destroyed
		// holder count as missing, so it would be made again.
		if (!assets) Assets();
		switch (scene.name)
		{
		case "Lobby":
			Lobby();
			break;
		case "Game":
			Game();
			Formations();
			if (GameCenter.NowSceneInfo.isPKScene) PKRoom();
			break;
		case "Bank":
			UIBank bank = Root<UIBank>();
			// The ids are "1" to "10".
			bank.turnTable.prizeIdList = Enumerable.Range(1, 10).Select(i => i.ToString()).ToArray();   // the dial's ten prize ids
			Hide(bank.passHolder, bank.bankCharm.holder, bank.turnTable.holder, bank.turnTable.rewardHolder);
			Windows(Player.Build<WindowControl>());
			break;
		case "FishPound":
			FishPound();
			break;
		case "Aquarium":
			Aquarium();
			break;
		case "MiniGames":
			MiniGames();
			break;
		case "SignupPK":
			Hide(Player.Build<UISignUpPK>().buttonCancel);
			break;
		// NewGuide, and any scene not named here, returns without the alert box below.
		case "NewGuide":
			NewGuide();
			return;
		default:
			return;
		}
		AlertBox alert = Player.Build<AlertBox>();
		Hide(alert.holder, alert.alert, alert.notic);
	}

	#region Lobby
	static void Lobby()
	{
		// The hook is cleared before it runs, so it runs at most once. A hook it sets while
		// running waits for the next lobby load.
		Action before = BeforeLobby;
		BeforeLobby = null;
		if (before != null) before();
		if (SoundManager.getInstance() == null)   // kept from the first lobby on; its clip lists hold one (blank) clip each
		{
			SoundManager sound = Player.Build<SoundManager>();
			// All five fields share one array of one clip.
			sound.bgMusic = sound.fire = sound.rage = sound.torpedo = sound.bossSoundEffect = new[] { new AudioClip() };
			// One clip per PK skill info, in the same order.
			sound.pkSkillEffect = GameCenter.GD.pkSkillInfoes.Select(_ => new AudioClip()).ToArray();   // a PK skill's, by its screenEffectType
		}
		// The lobby has no sea, so its UI pool is made here. The Game scene's comes from Sea.
		new GameObject("UIPool").AddComponent<SpawnPool>();   // the screen barrages'
		UILobby lobby = Root<UILobby>();
		Hide(lobby.buttonDailyDial, lobby.cancelSollarenAuth, lobby.cancelOriginalAuth, lobby.cancelForkAuth);
		LobbyWindowControl window = Windows(Player.Build<LobbyWindowControl>());
		WindowShop shop = window.windowShop;
		// Rows runs the prefab action once, on the template, so every copy inherits it.
		shop.diamondItems = Rows<UIShopItem>(shop, 4, prefab: row => row.type = ChargeTargetType.Diamond);
		shop.toggleCoin.gameObject.AddComponent<UIToggledObjects>().activate.Add(shop.CLPCCoinView);
		window.windowMart.items = Rows<UIMartItem>(window.windowMart, 6, prefab: row => row.gameObject.AddComponent<UIButton>());
		window.windowMail.items = Rows<UIMailItem>(window.windowMail, 5);
		window.windowMail.recordItems = Rows<UIMailItem>(window.windowMail, 5);
		window.windowMail.annexManager.gameObject.AddComponent<UIGrid>();
		window.windowMail.annexItems = Rows<UIAnnexItem>(window.windowMail.annexManager, 4);   // a mail's attachments
		window.windowBag.items = Rows<UIItem>(window.windowBag, 12).ToList();
		WindowFriend friends = window.windowFriend;
		friends.friendItems = Rows<UIFriendItem>(friends, 5);
		friends.requestItems = Rows<UIFriendItem>(friends, 5);
		friends.messageItems = Rows<UIMailItem>(friends, 5);
		friends.friendInfoControl.items = Rows<UIFriendGiftItem>(friends.friendInfoControl, 3);   // the charm gifts
		window.windowRank.useItems = Rows<UIRankingItem>(window.windowRank, 3);
		window.windowRank.coinItems = Rows<UIRankingItem>(window.windowRank, 3);
		window.windowEvent.buttons = Rows<UIEventButton>(window.windowEvent, 5);
		window.windowEventBox.boxItems = Rows<UIEventBoxItem>(window.windowEventBox, 3);
		UIPKGame pk = window.windowPVP.pkGame;   // three PK rooms, four opening times, three prize ranks
		pk.buttons = Rows<UIButton>(pk, 3);
		pk.rewards = Rows<UIPKReward>(pk, 3);
		pk.timeLabels = Rows<UILabel>(pk, 4);
		pk.ruleTimeLabels = Rows<UILabel>(pk, 4);
		UIPVPGrand grand = window.windowPVP.pvpgrand;   // the day's board: three ranks
		grand.items = Rows<UIGrandRankItem>(grand.manager, 3);
		Hide(window.windowMail, window.windowBag, window.windowBag.handleItem, window.windowRank, window.windowEvent, window.windowFriend, window.windowMart,
			window.windowMiniGame, window.windowEventBox, window.windowPVP, pk, grand);

		UINewbeePromotion promotion = Player.Build<UINewbeePromotion>();   // the seven-day promotion, its interface beside its view
		Object.DestroyImmediate(promotion.newbeeInterface.gameObject);
		promotion.newbeeInterface = promotion.gameObject.AddComponent<NewbeePromotionInterface>();
		promotion.signs = Rows<UISignItem>(promotion, 7);
		promotion.missions = Rows<UIMissionItem>(promotion, 7);
		UIExchange exchange = Player.Build<UIExchange>();   // the exchange shop: its categories and goods
		exchange.buttons = Rows<UIExchangeButton>(exchange, 4);
		exchange.shopItems = Rows<UIExchangeItem>(exchange, 4);
		Panels(exchange);
		Hide(promotion.holder, exchange.holder);
		Player.Build<EventBoxInterface>();
		Player.Build<UIWeChatAuthorControl>();
	}
	#endregion

	#region Game
	static void Game()
	{
		new GameObject("System");
		Sea(null);
		Player.Build<FishFormaitionManager>();
		AnimationManager ani = Player.Build<AnimationManager>();
		// Four empty slots that the battery loop fills. Coins must run first, since it sets the
		// array the loop writes into.
		Coins(ani, new Transform[4]);
		ani.fishDeadParticles = new IdWithGameObject[0];
		Player.Build<FishManager>();

		UIGameScene ui = Root<UIGameScene>();
		GameWindowControl window = Windows(ui.gameWindowControl);
		Hide(window.windowLuckyDraw, window.windowDrawResult, window.windowChat, window.windowPVP, ui.jackPotControl, ui.redpacketControl.tipHolder,
			ui.fishTideTag, ui.fishTideTimeLabel);
		// With the name "Button", the rows are "Button1" up to "Button" plus the lottery count.
		window.windowLuckyDraw.buttons = Rows<UIToggle>(window.windowLuckyDraw, GameCenter.GD.lotteryInfoes.Count, "Button");   // "Button1".. : its handler reads the number
		window.windowLuckyDraw.items = Rows<UILuckyDrawItem>(window.windowLuckyDraw, 3);
		window.windowDrawResult.items = Rows<UILuckyDrawResultItem>(window.windowDrawResult, 3);
		// Destroy takes effect at the frame's end, and the field is pointed at the control's
		// window straight after.
		Object.Destroy(window.windowLuckyDraw.windowDrawResult.gameObject);   // the lucky draw's result window is the window control's own
		window.windowLuckyDraw.windowDrawResult = window.windowDrawResult;
		ui.batterys = new BatteryControl[4];
		for (int i = 0; i < 4; i++)
		{
			BatteryControl b = ui.batterys[i] = Player.Build<BatteryControl>("Battery " + i);
			b.registIndex = i;
			Hide(b.relifeHolder, b.chatHolder, b.batteryUpgradeTip, b.pkDead);
			// Index 0 sits bottom left (-0.9, -1), 1 bottom right, 2 top left, 3 top right. The
			// top two are turned 180° to face down.
			b.transform.position = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, i > 1 ? 1f : -1f, 0f);
			if (i > 1) b.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			ani.batteryPoints[i] = b.transform;
		}
		Player.Build<FireControl>();
		Skills();
	}

	// the fish paths: each path group of the GameDatabase a child named by its id, holding its paths; every path crosses
	// the sea from left to right at its own height, from 0.8 down, all fourteen on the screen (its edge ±1.0, GameSetting)
	static void Paths(PathControlType type = PathControlType.NormalGame)
	{
		// The holder stays inactive until its groups and waypoints exist, so PathControl never
		// wakes on an empty tree.
		GameObject holder = new GameObject("PathControl " + type);   // the scene holds one for each kind of room: the other hides itself as it wakes
		holder.SetActive(false);
		PathControl control = holder.AddComponent<PathControl>();
		control.pathControlType = type;
		// y is not reset per group, so every path in every group gets its own height. The
		// fourteenth is at 0.8 - 13 × 0.12 = -0.76.
		float y = 0.8f;
		foreach (PathInfo info in GameCenter.GD.pathInfoes)
		{
			Transform group = new GameObject(info.id).transform;
			group.SetParent(control.transform, false);
			for (int i = 0; i < info.assignList.Length; i++, y -= 0.12f)
			{
				Transform path = new GameObject(info.id + "_" + i).AddComponent<PathManager>().transform;
				path.SetParent(group, false);
				// Waypoints at ±2.5 lie beyond the screen edge, so fish enter and leave out of
				// sight.
				foreach (float x in new[] { -2.5f, 2.5f })
				{
					Transform point = new GameObject("Waypoint").transform;
					point.SetParent(path, false);
					point.position = new Vector3(x, y, 0f);
				}
			}
		}
		holder.SetActive(true);
		control.renewAllPath();
	}

	// the fish tide's formation "1": one group control, five small fish (F001) in a line across its path, which crosses the
	// sea from left to right at the small fish's speed; the control waits inactive for its tide
	static void Formations()
	{
		FishFormationGroupControl control = new GameObject("Formation 1").AddComponent<FishFormationGroupControl>();
		control.transform.SetParent(GameCenter.FFM.transform, false);
		control.path = new GameObject("Formation 1 Path").AddComponent<PathManager>();
		control.path.transform.SetParent(GameCenter.FFM.transform, false);
		foreach (float x in new[] { -2.2f, 2.5f })
		{
			Transform point = new GameObject("Waypoint").transform;
			point.SetParent(control.path.transform, false);
			point.position = new Vector3(x, 0f, 0f);
		}
		control.speed = 1.2f;
		// The group's five F001 must agree with the formation's count of F001 × 5 below.
		control.groupList = new[] { new FishFormationGroup { fishIdList = new[] { "F001" }, fishCount = 5, fishDistance = 0.3f,
			rangeType = FishFormationGroupRangeType.SingleLine, arrayType = FishFormationGroupArrayType.Single } };
		control.gameObject.SetActive(false);
		GameCenter.FFM.formationList = new[] { new FormationControlInfo { id = "1", fishCount = new[] { new IdWithCount("F001", 5) }, controlList = new[] { control } } };
	}

	static void Skills()
	{
		UISkillManager manager = Player.Build<UISkillManager>();
		manager.skills = new[] { SkillType.Lock, SkillType.Auto, SkillType.Rage, SkillType.Mutiple, SkillType.Diamond }.Select(t => Skill(manager, t)).ToArray();
		// The torpedo skills are "Torpedo1" to "Torpedo5", each with its number as its only param.
		manager.skillTorpedoList = Enumerable.Range(1, 5).Select(n => Skill(manager, SkillType.Torpedo, n.ToString())).ToArray();
	}

	static UISkill Skill(UISkillManager manager, SkillType type, string param = null)
	{
		// A null param only drops out of the name. In the sprite it concatenates as empty: Lock
		// gives "SkillLock1", Torpedo with "1" gives "SkillTorpedo11".
		UISkill skill = Player.Build<UISkill>(type + (param ?? ""));
		skill.transform.SetParent(manager.transform, false);
		skill.skilltype = type;
		skill.paramsList = param == null ? new string[0] : new[] { param };
		skill.skillSp.spriteName = "Skill" + type + param + "1";
		skill.gameObject.AddComponent<BoxCollider>();
		Hide(skill.coolDown, skill.lockHolder);
		// Awake is sent again after skilltype, params and sprite are set, so what it reads at
		// waking is these values.
		skill.SendMessage("Awake");   // as it wakes with what the inspector sets
		return skill;
	}
	#endregion

	#region New-player guide
	// the guide's sea as the Game scene's (cameras, spawn pools, its paths S103 and L804 among the GameDatabase's), its own
	// gun at the bottom; its upgrade window is the one its window control opens, with a row for each gun value to reach
	static void NewGuide()
	{
		UINewGuide guide = Player.Build<UINewGuide>();
		// Sea destroys the blank control and returns the one built from the GameDatabase.
		guide.PATH = Sea(guide.PATH);
		Object.Destroy(guide.windowUpgrade.gameObject);
		guide.windowUpgrade = guide.gameWindowControl.windowUpgrade;
		guide.windowUpgrade.items = Rows<UIUpgradeItem>(guide.windowUpgrade, 5);
		guide.batterys = new[] { guide.batteryC };
		guide.batteryC.transform.position = new Vector3(-0.9f, -1f, 0f);
		Hide(guide.batteryC.chatHolder);
		NGSkillManager skill = guide.skill;   // its lock, auto and rage skills
		skill.skills = new[] { skill.skillLock, skill.skillAuto, skill.skillRage };
		for (int i = 0; i < 3; i++)
		{
			NGUISkill one = skill.skills[i];
			one.skilltype = new[] { SkillType.Lock, SkillType.Auto, SkillType.Rage }[i];
			one.skillSp.spriteName = "Skill" + one.skilltype + "1";
			one.gameObject.AddComponent<BoxCollider>();
			Hide(one.coolDown, one.lockHolder);
			one.SendMessage("Awake");   // as it wakes with what the inspector sets
		}
		Coins(guide.ani, guide.batteryC.transform);
		Hide(guide.hitWindow.pointHolder, guide.tipsHolder1, guide.tipsHolder2, guide.windowHolder, guide.gameWindowControl.holder);
	}

	// the sea of the Game scene and of a scene that plays by itself: cameras, spawn pools, the GameDatabase's paths (in place
	// of the blank path control, if there is one)
	static PathControl Sea(PathControl blank)
	{
		Camera main = new GameObject("Main Camera").AddComponent<Camera>();
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 0f, -20f);
		new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		foreach (string pool in new[] { "FishPool", "BulletPool", "ParticlePool", "AnimationPool", "UIPool" })
			new GameObject(pool).AddComponent<SpawnPool>();
		// DestroyImmediate, not Destroy, so the FindObjectOfType below cannot return the blank
		// control, which Destroy would leave until the frame's end.
		if (blank) Object.DestroyImmediate(blank.gameObject);
		Paths();
		// Only the path holder made just now is found, as the blank one is already gone.
		return Object.FindObjectOfType<PathControl>();
	}

	// the coins and the score that fly from a dead fish to the gun
	static void Coins(AnimationManager ani, params Transform[] guns)
	{
		flyObject coin = Asset<flyObject>("Coin"), score = Asset<flyObject>("Score");
		coin.gameObject.AddComponent<tk2dSprite>();
		coin.gameObject.AddComponent<tk2dSpriteAnimator>();
		coin.endEffect = particle;
		score.gameObject.AddComponent<tk2dTextMesh>();
		score.endEffect = null;
		ani.coinPrefab = coin.transform;
		ani.scorePrefab = score.transform;
		ani.batteryPoints = guns;
	}
	#endregion

	#region Scenes opened by themselves
	// the PK demo: a four-player PK match with no Game Center, whose fish, guns and paths are the GameDatabase asset's; each
	// stage brings a fish of each player (F001 the user's, F002-F004 the others') on the paths P01-P04
	static void PKDemo()
	{
		GameDatabase kept = GameCenter.GD;
		// Assets and Paths read GameCenter.GD, so it points at the loaded asset only while they
		// run and is restored after Sea. Assets made earlier in the play are kept as they are.
		GameCenter.GD = Resources.Load("Database/GameDatabase") as GameDatabase;   // read by the prefab and path makers alone
		if (!assets) Assets();
		PKDemoControl demo = Player.Build<PKDemoControl>();
		demo.PATH = Sea(demo.PATH);
		GameCenter.GD = kept;
		// The three stages share one array. The four fish go on "P01" to "P04" in order.
		demo.state1 = demo.state2 = demo.state3 = new[] { "F001", "F002", "F003", "F004" }.Select((fish, i) => new PKStateInfo { fishID = fish, pathID = "P0" + (i + 1), count = 1 }).ToArray();
		// batteryC is index 0, followed by "Battery 1" to "Battery 3", laid out as in the Game
		// scene.
		demo.batterys = new[] { demo.batteryC }.Concat(Enumerable.Range(1, 3).Select(i => Player.Build<PKBatteryControl>("Battery " + i))).ToArray();
		for (int i = 0; i < 4; i++)
		{
			PKBatteryControl b = demo.batterys[i];
			b.registIndex = i;
			b.transform.position = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, i > 1 ? 1f : -1f, 0f);
			Hide(b.chatHolder);
		}
		Coins(demo.ani, demo.batterys.Select(b => b.transform).ToArray());
	}

	// the special-message tool (uGUI): its three text boxes; it sends to the web server stand-in and pings it every second
	static void SpecialMessage()
	{
		SendSpicalMessage tool = Player.Build<SendSpicalMessage>();
		tool.contents = Enumerable.Range(1, 3).Select(i =>
		{
			UnityEngine.UI.Text text = new GameObject("Content" + i).AddComponent<UnityEngine.UI.Text>();
			text.transform.SetParent(tool.transform, false);
			return text;
		}).ToArray();
		// The port is read from the server at load time. The trailing slash lets the tool append
		// its paths.
		tool.serverAdd = "http://127.0.0.1:" + GameServer.Servers.HttpPort + "/";
		tool.duration = 1f;
	}
	#endregion

	#region PK room
	// what the Game scene holds for a PK room: the PK path control, the PK art of the UIPrefabSetting (the self fish with its
	// four level borders), the PK skill flights, the triple gun, the PK buffer effects and skill buttons, the rank panel, the
	// jackpot turntable and the play-again
	static void PKRoom()
	{
		// PK art goes under the kept holder at most once a play. Transform.Find looks at direct
		// children only, which is where Asset puts them.
		if (!assets.Find("UISlefFish")) PKAssets();
		// This makes a second path control, for PK rooms, beside the one Sea made. Its heights
		// start again at 0.8.
		Paths(PathControlType.PKGame);
		UIGameScene ui = GameCenter.UIGAME;
		ui.prefabSetting.UISlefFish = assets.Find("UISlefFish").gameObject;
		AnimationManager ani = GameCenter.ANI;
		ani.pkSoulPrefab = assets.Find("PKSoul");
		ani.pkSkillItemPrefab = assets.Find("PKSkillItem");
		ani.pkSkillEffectPrefabs = new[] { assets.Find("PKSkillEffect0"), assets.Find("PKSkillEffect1") };   // by screenEffectType
		UISkillManager skills = Object.FindObjectOfType<UISkillManager>();   // the PK menu's triple gun
		// Destroy is deferred, and the field is replaced at once by the new Triple skill.
		Object.Destroy(skills.skillTriple.gameObject);
		skills.skillTriple = Skill(skills, SkillType.Triple);
		foreach (BatteryControl b in ui.batterys)   // a battery's PK buffer effects, by batteryEffectType
		{
			// One effect per PK skill info, named "Buff" plus its batteryEffectType.
			b.buffControl.buffEffects = GameCenter.GD.pkSkillInfoes.Select(k => new GameObject("Buff" + k.batteryEffectType)).ToArray();
			foreach (GameObject effect in b.buffControl.buffEffects) effect.transform.SetParent(b.buffControl.transform, false);
			// The GameObject array passes as the params array itself, so each effect is hidden.
			Hide(b.buffControl.buffEffects);
		}
		ui.pkSkills = Rows<UIPKSkill>(ui.pkMenuHolder.transform, GameCenter.GD.pkSkillInfoes.Length, prefab: row => Hide(row.holder));   // no skill held yet
		UIPKRankControl rank = ui.pkRankControl;
		rank.items = Rows<UIPKRankItem>(rank.holder.transform, 4, prefab: row => row.rewardItems = Rows<UIItem>(row, 3));
		// Rank indices run 1 to 4.
		for (int i = 0; i < 4; i++) rank.items[i].index = i + 1;
		JackPotControl jack = ui.jackPotControl;   // open in a PK room, its panels closed
		foreach (UIPanel reel in new[] { jack.ScrollPanl1, jack.ScrollPanl2, jack.ScrollPanl3 }) reel.gameObject.AddComponent<LotteryItemManager>();
		foreach (Component tap in new Component[] { jack.RunPanel, jack.win, jack.GetItemPanel }) tap.gameObject.AddComponent<BoxCollider>();   // the slot run's pull, the win's and its item's close
		jack.ruleTimeLabels = Rows<UILabel>(jack.RulePanel, 4);
		jack.tableItems = Rows<UITurntableItem>(jack.JackPotTurntable.transform, 6);
		Hide(rank.holder, jack.JackPotTurntablePanel, jack.turntable, jack.rankEffect, jack.WinEffect, jack.RunPanel, jack.win, jack.fail, jack.EffJack, jack.RulePanel, jack.JackPotGetItem);
		// The jackpot control itself is turned on only after its panels are hidden.
		jack.gameObject.SetActive(true);
		Player.Build<UIPKPlayAgain>();
	}

	// the PK art, made once a play among the other assets
	static void PKAssets()
	{
		UIPKSelfFishControl fish = Asset<UIPKSelfFishControl>("UISlefFish");
		fish.fishLvBorderResource = Enumerable.Range(0, 4).Select(i => new GameObject("Border" + i)).ToArray();
		foreach (GameObject border in fish.fishLvBorderResource) border.transform.SetParent(assets, false);
		foreach (string name in new[] { "PKSoul", "PKSkillItem", "PKSkillEffect0", "PKSkillEffect1" }) Asset<flyObject>(name).endEffect = null;
		assets.Find("PKSkillItem").gameObject.AddComponent<SpriteRenderer>();
	}
	#endregion

	#region Fish pools, slot machine
	// the pound's interface is the one its window and its UI point at; its fish swim between nodes
	static void FishPound()
	{
		FishPoundWindowControl window = Windows(Player.Build<FishPoundWindowControl>());
		FishPoundInterface pound = window.windowFishPound.interfaceForFishPound;
		UIFishPound ui = pound.UIFISHPOUND;
		ui.fishPoundInterface = pound;
		// At the scene's root they do not go inactive with any parent the window hides.
		pound.transform.SetParent(null);
		ui.transform.SetParent(null);
		ui.gameObject.AddComponent<UIRoot>();
		ui.fryItems = Rows<UIFryItem>(ui.fryGrid, 3);
		Hide(window.windowFishPound, ui.fishPoundTipHolder, ui.selectFishItem);
		Nodes(pound.nodeSetForSmallFish, pound.nodeSetForMiddleFish, pound.nodeSetForBigFish);
	}

	// the same for the old pool, whose window lists the fish with their catalysts
	static void Aquarium()
	{
		AquariumWindowControl window = Windows(Player.Build<AquariumWindowControl>());
		WindowFishPool list = window.windowFishPool;
		FishPoolInterface pool = list.InterfaceForFishPool;
		UIAquarium ui = pool.UIAQUARIUM;
		pool.transform.SetParent(null);
		ui.transform.SetParent(null);
		ui.gameObject.AddComponent<UIRoot>();
		ui.fryItems = Rows<UIFryItem>(ui.fryGrid, 4);
		pool.fishSignList = new[] { new Sprite(), new Sprite() };   // the earn and grow-up signs over a fish
		list.catalystItems = Rows<UICatalystItem>(list, 1);
		list.fishItems = Rows<UIPoolFishItem>(list.itemGrid, 6);
		Hide(list, ui.fishPoolTipHolder, ui.dustTip);
		Nodes(pool.nodeSetForSmallFish, pool.nodeSetForMiddleFish, pool.nodeSetForBigFish);
	}

	// the points a pool's fish swim to, placed by hand in the scene (with their marker meshes)
	static void Nodes(params FishPoolNodeSet[] sets)
	{
		foreach (FishPoolNodeSet set in sets)
		{
			set.myNodeList = Enumerable.Range(0, 3).Select(i =>
			{
				GameObject node = new GameObject("Node" + i);
				node.AddComponent<MeshRenderer>();
				node.transform.SetParent(set.transform, false);
				// Nodes per set sit at local (0,0), (100,50) and (200,100).
				node.transform.localPosition = new Vector3(i * 100f, i * 50f, 0f);
				return node;
			}).ToArray();
		}
	}

	// the slot machine: six bet kinds, six torpedo sprites to fly, the result icons and effects
	static void MiniGames()
	{
		PostOfficeClientForSmallGameSlotMachines slots = Root<PostOfficeClientForSmallGameSlotMachines>();
		slots.betTypeSeletorList = Rows<SmallGameSlotMachinesBetTypeSeletor>(slots, 6);
		// Bet types run 1 to 6.
		for (int i = 0; i < 6; i++) slots.betTypeSeletorList[i].myType = i + 1;
		// Seven positions, at the scene's root, each pointing back at the slot script.
		foreach (string at in new[] { "FISH_1", "FISH_2", "FISH_3", "FISH_4", "FISH_5", "FISH_6", "SW" })   // the bets on the table
		{
			SmallGameSlotMachinesBetPosition position = new GameObject(at).AddComponent<SmallGameSlotMachinesBetPosition>();
			position.myType = at;
			position.dataSource = slots;
			position.labelConut = new GameObject("labelConut").AddComponent<UILabel>();
			position.labelConut.transform.SetParent(position.transform, false);
		}
		slots.fishRecordControl.fishRecordList = Rows<SmallGameSlotMachinesRecordsFishes>(slots.fishRecordControl, 6);
		slots.torpedoSpriteList = Rows<UISprite>(slots, 6);
		slots.resultHalo = Rows<UISprite>(slots, 6);
		slots.resultSpList = Rows<UISprite>(slots, 3);
		slots.resultIconList = Rows<SmallGameSlotMachinesResultIconAnimation>(slots, 3);
		slots.resultList = Rows<UIWidget>(slots, 3).Select(w => w.gameObject).ToArray();
		slots.effectList = Rows<UIWidget>(slots, 3).Select(w => w.gameObject).ToArray();
		foreach (SmallGameSlotMachinesLottery reel in new[] { slots.IconItem0, slots.IconItem1, slots.IconItem2 }) reel.gameObject.AddComponent<UIPanel>();
		Hide(slots.resultPanel, slots.windowPanel, slots.rulePanel, slots.shopPanel);
		Windows(Player.Build<WindowControl>());
	}
	#endregion

	#region Assets
	// the prefabs the GameDatabase asset names: the lobby's room tiles and daily dial, a fish for every fish type, a gun
	// with its bullets for every weapon, the particles
	static void Assets()
	{
		GameObject holder = new GameObject("Assets");
		// Inactive and kept across loads: the prefabs under it never play themselves, and later
		// scenes can still reach them.
		holder.SetActive(false);
		Object.DontDestroyOnLoad(holder);
		assets = holder.transform;

		UISceneControl tiles = Asset<UISceneControl>("DefaultScrollScene");   // one room tile for each PVE room type
		tiles.scenes = Enumerable.Range(0, 5).Select(t =>
		{
			UIDefaultScene tile = Player.Build<UIDefaultScene>("Scene " + t);
			// Types 0 to 4, cast straight to SceneDetailType.
			tile.type = (SceneDetailType)t;
			tile.transform.SetParent(tiles.transform, false);
			return tile;
		}).ToArray();
		GameCenter.GD.nowLobbyInterface = tiles.gameObject;
		WindowTurntable dial = Asset<WindowTurntable>("DailyDial");
		dial.dialItems = Rows<UITurntableItem>(dial, 10);
		Hide(dial.holder, dial.rewardHolder);
		GameCenter.GD.dailyDialInterface = new[] { dial.gameObject };
		for (int i = 0; i < GameCenter.GD.fishInfoes.Count; i++)
		{
			FishInfo fish = GameCenter.GD.fishInfoes[i];
			FishControl f = Asset<FishControl>(fish.id);
			f.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
			f.gameObject.layer = LayerMask.NameToLayer("Fish");
			fish.prefab = f.gameObject;
			// The entry is stored back, so the prefab holds even if FishInfo is a value type.
			GameCenter.GD.fishInfoes[i] = fish;
		}
		UIParticle effect = Asset<UIParticle>("Particle");   // a net, a sparkle ...
		effect.target = effect.gameObject.AddComponent<ParticleSystem>();
		// Must be set before the bullets below and before Coins, which both read it.
		particle = effect.transform;
		foreach (WeaponInfo weapon in GameCenter.GD.weaponInfoes)
		{
			// WeaponInfo entries are changed in place in a foreach, which C# allows only for a
			// class.
			weapon.prefab = new GameObject(weapon.id);
			weapon.prefab.transform.SetParent(assets, false);
			weapon.prefab.AddComponent<Animator>();
			weapon.bullet = Bullet(weapon.id + " Bullet");
			weapon.rageBullet = Bullet(weapon.id + " Rage Bullet");
			weapon.diamondBullet = Bullet(weapon.id + " Diamond Bullet");
		}
		foreach (TorpedoInfo torpedo in GameCenter.GD.torpedoInfos) torpedo.prefab = Asset<UIParticle>("Torpedo " + torpedo.type).transform;
		// Windows looks this up by name, so every scene that calls Windows needs Assets first.
		Asset<danmakuObject>("Danmaku").gameObject.AddComponent<UILabel>();   // a screen barrage's line
	}

	static Transform Bullet(string name)
	{
		BulletControl bullet = Asset<BulletControl>(name);
		bullet.fishNetPrefab = particle;
		return bullet.transform;
	}

	static T Asset<T>(string name) where T : MonoBehaviour
	{
		T script = Player.Build<T>(name);
		script.transform.SetParent(assets, false);
		return script;
	}
	#endregion

	#region Parts
	/// <summary>The scene's main script, on the object that holds NGUI's UIRoot (which gets the loading and alert messages).</summary>
	static T Root<T>() where T : MonoBehaviour
	{
		T script = Player.Build<T>();
		script.gameObject.AddComponent<UIRoot>();
		return script;
	}

	// a scene's WindowControl: its windows, the loading cover and the first-charge view closed
	static T Windows<T>(T window) where T : WindowControl
	{
		Hide(window.holder, window.loading, window.LoadingCloseButton, window.firstPayHolder, window.firstPayView, window.windowShop, window.windowUpgrade,
			window.windowSetting, window.windowBattery);
		WindowBattery battery = window.windowBattery;
		battery.items = Rows<UIBatteryItem>(battery, 2);
		// Battery item indices are 0 and 1.
		for (int i = 0; i < 2; i++) battery.items[i].batteryIndex = i;
		battery.storages = Rows<UIStorageItem>(battery, 3);
		battery.skins = Rows<UIWeaponSkinItem>(battery, 9);
		battery.buyItems = Rows<UIItem>(battery, 3);
		foreach (GameObject sw in new[] { window.windowSetting.musicSwitch, window.windowSetting.soundEffectSwitch, window.windowSetting.soundBulletSwitch })
			sw.AddComponent<TweenPosition>();
		// Requires the Danmaku asset. Transform.Find returns null if Assets has not run.
		window.worldMessage.danmakuPrefab = assets.Find("Danmaku");   // the screen barrages, from the UI pool; the PK jackpot's line closed
		Hide(window.worldMessage.JackPotHolder);
		Panels(window);
		return window;
	}

	// what NGUI's prefabs always hold: a scroll view sits on its panel
	static void Panels(Component root)
	{
		// True includes inactive children, which matters because Windows has just hidden its
		// windows.
		foreach (UIScrollView view in root.GetComponentsInChildren<UIScrollView>(true))
		{
			if (view.GetComponent<UIPanel>() == null) view.gameObject.AddComponent<UIPanel>();
		}
	}

	// a list the inspector fills: count copies of one row (made as its prefab holds it) under the parent, named name1, name2 ...
	static T[] Rows<T>(Component parent, int count, string name = null, Action<T> prefab = null) where T : MonoBehaviour
	{
		// The template is inactive before copying, so each copy is inactive too. It wakes only at
		// its own SetActive, once it is parented and named.
		T row = Player.Build<T>(name);
		if (prefab != null) prefab(row);
		row.gameObject.SetActive(false);
		// A count of zero gives an empty array, though the template is still made and destroyed.
		T[] rows = Enumerable.Range(1, count).Select(i =>
		{
			T copy = Object.Instantiate(row, parent.transform);
			copy.name = row.name + i;
			copy.gameObject.SetActive(true);
			return copy;
		}).ToArray();
		// Destroy is deferred, but the copies already exist, so they are unaffected.
		Object.Destroy(row.gameObject);
		return rows;
	}

	static void Hide(params object[] parts)
	{
		// Each part must be a GameObject or a Component. A null part ends in a
		// NullReferenceException, and any other type in an InvalidCastException.
		foreach (object part in parts) (part as GameObject ?? ((Component)part).gameObject).SetActive(false);
	}
	#endregion
}
