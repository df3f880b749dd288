using System;
using System.Linq;
using PathologicalGames;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The Lobby and the Game scene as the scenes hold them. When a scene loads, its scripts are made (Player.Build)
// with the inspector links the scene sets, and the prefabs of the GameDatabase asset that those scripts take
// (fish, guns, bullets) are made once, under an inactive kept holder, as assets are: never in play themselves.
static class GameScene
{
	static Transform assets, particle;

	/// <summary>The start to the Lobby, its scripts made, until the lobby is up (InLobby).</summary>
	public static void ToLobby()
	{
		SceneManager.sceneLoaded -= OnLoaded;
		SceneManager.sceneLoaded += OnLoaded;
		Host.ToLobby();
		Until(InLobby, "the lobby did not come up", 10f);
	}

	public static bool InLobby()
	{
		return GameCenter.IsState(SystemStatus.Lobby) && GameCenter.IsState(SystemLobbyStatus.InLobby);
	}

	/// <summary>From the Lobby into a room of this type by its lobby tile, until the game is on (InGame).</summary>
	public static void ToRoom(SceneDetailType room = SceneDetailType.PVENewbie)
	{
		UICamera.Notify(Tile(room).gameObject, "OnClick", null);
		Until(() => GameCenter.IsState(SystemStatus.Game) && GameCenter.IsState(SystemGameStatus.InGame), "the room did not come up", 10f);
		Until(() => GameCenter.SKILL.skills.All(s => s.gameObject.activeSelf), "the skill bar did not come up");
	}

	/// <summary>The lobby's tile of a room type.</summary>
	public static UIDefaultScene Tile(SceneDetailType room)
	{
		return GameCenter.UILOBBY.sceneControl.scenes.First(s => s.type == room);
	}

	/// <summary>The fish swimming on screen.</summary>
	public static FishControl[] Fish()
	{
		return UnityEngine.Object.FindObjectsOfType<FishControl>().Where(f => !f.isDeadFish && f.isInScreen()).ToArray();
	}

	/// <summary>A touch on the sea at this world point, as NGUI sends it to FireControl.</summary>
	public static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		UICamera.currentTouch.pos = new Vector2(p.x, p.y);
		UICamera.Notify(GameCenter.FC.gameObject, "OnClick", null);
	}

	/// <summary>Fires at the fish on screen, the likeliest to die (the least valued) first, until the server kills one (it
	/// answers a hit only when the fish dies); the dead fish.</summary>
	public static FishControl FireUntilAKill(float seconds = 30f)
	{
		FishControl dead = null;
		for (float t = 0f; dead == null && t < seconds; t += 0.25f)
		{
			FishControl target = Fish().OrderBy(f => f.fishInfo.value).FirstOrDefault();
			if (target != null)   // where it will be when the bullet gets there: the paths run left to right
			{
				Vector3 gun = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex].transform.position;
				float flight = Vector3.Distance(gun, target.transform.position) / GameCenter.NowUser.nowWeapon.speed;
				Tap(target.transform.position + Vector3.right * target.fishInfo.speed * flight);
			}
			Player.RunUntil(() => (dead = UnityEngine.Object.FindObjectsOfType<FishControl>().FirstOrDefault(f => f.isDeadFish)) != null, 0.25f);
		}
		Assert.True(dead != null, "no fish was killed");
		return dead;
	}

	public static void Until(Func<bool> done, string what, float seconds = 5f)
	{
		Assert.True(Player.RunUntil(done, seconds), what);
	}

	static void OnLoaded(Scene scene, LoadSceneMode mode)
	{
		if (assets == null) Assets();
		if (scene.name == "Lobby") Lobby();
		if (scene.name == "Game") Game();
	}

	#region Lobby
	static void Lobby()
	{
		if (SoundManager.getInstance() == null) Sound();
		UILobby lobby = Player.Build<UILobby>();
		lobby.gameObject.AddComponent<UIRoot>();
		LobbyWindowControl window = Window<LobbyWindowControl>();
		Hide(window.windowMail, window.windowBag, window.windowRank, window.windowEvent, window.windowFriend, window.windowMart,
			window.windowMiniGame, window.windowEventBox, window.windowPVP, window.windowBag.handleItem);
		window.windowBag.items = Rows<UIItem>(window.windowBag, "Item", 12).ToList();
		Alert();
	}

	// kept from the first scene that holds it on; its clip lists hold one (blank) clip each
	static void Sound()
	{
		SoundManager sound = Player.Build<SoundManager>();
		sound.bgMusic = sound.fire = sound.rage = sound.torpedo = sound.pkSkillEffect = sound.bossSoundEffect = new[] { new AudioClip() };
	}
	#endregion

	#region Game
	static void Game()
	{
		Camera main = new GameObject("Main Camera").AddComponent<Camera>();
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 0f, -20f);
		new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		new GameObject("System");
		foreach (string pool in new[] { "FishPool", "BulletPool", "ParticlePool", "AnimationPool", "UIPool" })
			new GameObject(pool).AddComponent<SpawnPool>();

		Paths();
		Player.Build<FishFormaitionManager>();
		AnimationManager ani = Player.Build<AnimationManager>();
		flyObject coin = Asset<flyObject>("Coin"), score = Asset<flyObject>("Score");
		coin.gameObject.AddComponent<tk2dSprite>();
		coin.gameObject.AddComponent<tk2dSpriteAnimator>();
		coin.endEffect = particle;
		score.gameObject.AddComponent<tk2dTextMesh>();
		score.endEffect = null;
		ani.coinPrefab = coin.transform;
		ani.scorePrefab = score.transform;
		ani.fishDeadParticles = new IdWithGameObject[0];
		Player.Build<FishManager>();

		UIGameScene ui = Player.Build<UIGameScene>();
		ui.gameObject.AddComponent<UIRoot>();
		GameWindowControl window = Windows(ui.gameWindowControl);
		Hide(window.windowLuckyDraw, window.windowDrawResult, window.windowChat, window.windowPVP, ui.jackPotControl, ui.redpacketControl.tipHolder);
		window.windowLuckyDraw.buttons = Rows<UIToggle>(window.windowLuckyDraw, "Button", GameCenter.GD.lotteryInfoes.Count);   // "Button1".. : its handler reads the number
		window.windowLuckyDraw.items = Rows<UILuckyDrawItem>(window.windowLuckyDraw, "Prize", 3);
		window.windowDrawResult.items = Rows<UILuckyDrawResultItem>(window.windowDrawResult, "Prize", 3);
		ui.batterys = new BatteryControl[4];
		ani.batteryPoints = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			BatteryControl b = ui.batterys[i] = Player.Build<BatteryControl>("Battery " + i);
			b.registIndex = i;
			Hide(b.relifeHolder, b.chatHolder, b.batteryUpgradeTip);
			b.transform.position = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, i > 1 ? 1f : -1f, 0f);
			if (i > 1) b.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			ani.batteryPoints[i] = b.transform;
		}
		Player.Build<FireControl>();
		Skills();
		Alert();
	}

	// the fish paths: each path group of the GameDatabase a child named by its id, holding its paths; every path crosses
	// the sea from left to right at its own height, the paths of the small fish (G01) nearest the guns below
	static void Paths()
	{
		PathControl control = Player.Build<PathControl>();
		float y = 0.8f;
		foreach (PathInfo info in GameCenter.GD.pathInfoes)
		{
			Transform group = new GameObject(info.id).transform;
			group.SetParent(control.transform, false);
			for (int i = 0; i < info.assignList.Length; i++, y -= 0.2f)
			{
				Transform path = new GameObject(info.id + "_" + i).AddComponent<PathManager>().transform;
				path.SetParent(group, false);
				foreach (float x in new[] { -2.5f, 2.5f })
				{
					Transform point = new GameObject("Waypoint").transform;
					point.SetParent(path, false);
					point.position = new Vector3(x, y, 0f);
				}
			}
		}
		control.renewAllPath();
	}

	static void Skills()
	{
		UISkillManager manager = Player.Build<UISkillManager>();
		manager.skills = new[] { SkillType.Lock, SkillType.Auto, SkillType.Rage, SkillType.Mutiple, SkillType.Diamond }.Select(t => Skill(manager, t)).ToArray();
		manager.skillTorpedoList = Enumerable.Range(1, 5).Select(n => Skill(manager, SkillType.Torpedo, n.ToString())).ToArray();
	}

	static UISkill Skill(UISkillManager manager, SkillType type, string param = null)
	{
		UISkill skill = Player.Build<UISkill>(type + (param ?? ""));
		skill.transform.SetParent(manager.transform, false);
		skill.skilltype = type;
		skill.paramsList = param == null ? new string[0] : new[] { param };
		skill.skillSp.spriteName = "Skill" + type + param + "1";
		skill.gameObject.AddComponent<BoxCollider>();
		Hide(skill.coolDown, skill.lockHolder);
		skill.SendMessage("Awake");   // as it wakes with what the inspector sets
		return skill;
	}
	#endregion

	#region Assets
	// the prefabs the GameDatabase asset names: the lobby's room tiles and daily dial, a fish for every fish type, a gun
	// with its bullets for every weapon, the particles
	static void Assets()
	{
		GameObject holder = new GameObject("Assets");
		holder.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(holder);
		assets = holder.transform;

		GameCenter.GD.nowLobbyInterface = LobbyInterface();
		WindowTurntable dial = Asset<WindowTurntable>("DailyDial");
		dial.dialItems = Rows<UITurntableItem>(dial, "Prize", 10);
		Hide(dial.holder, dial.rewardHolder);
		GameCenter.GD.dailyDialInterface = new[] { dial.gameObject };
		for (int i = 0; i < GameCenter.GD.fishInfoes.Count; i++)
		{
			FishInfo fish = GameCenter.GD.fishInfoes[i];
			FishControl f = Asset<FishControl>(fish.id);
			f.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
			f.gameObject.layer = LayerMask.NameToLayer("Fish");
			fish.prefab = f.gameObject;
			GameCenter.GD.fishInfoes[i] = fish;
		}
		UIParticle effect = Asset<UIParticle>("Particle");   // a net, a sparkle ...
		effect.target = effect.gameObject.AddComponent<ParticleSystem>();
		particle = effect.transform;
		foreach (WeaponInfo weapon in GameCenter.GD.weaponInfoes)
		{
			weapon.prefab = new GameObject(weapon.id);
			weapon.prefab.transform.SetParent(assets, false);
			weapon.prefab.AddComponent<Animator>();
			weapon.bullet = Bullet(weapon.id + " Bullet");
			weapon.rageBullet = Bullet(weapon.id + " Rage Bullet");
			weapon.diamondBullet = Bullet(weapon.id + " Diamond Bullet");
		}
		foreach (TorpedoInfo torpedo in GameCenter.GD.torpedoInfos)
		{
			UIParticle t = Asset<UIParticle>("Torpedo " + torpedo.type);
			torpedo.prefab = t.transform;
		}
	}

	// the lobby's room tiles, one for each PVE room type
	static GameObject LobbyInterface()
	{
		UISceneControl control = Asset<UISceneControl>("DefaultScrollScene");
		control.scenes = Enumerable.Range(0, 5).Select(t =>
		{
			UIDefaultScene tile = Player.Build<UIDefaultScene>("Scene " + t);
			tile.type = (SceneDetailType)t;
			tile.transform.SetParent(control.transform, false);
			return tile;
		}).ToArray();
		return control.gameObject;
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

	#region Windows
	static T Window<T>() where T : WindowControl
	{
		return Windows(Player.Build<T>());
	}

	// a scene's WindowControl: its windows, the loading cover and the first-charge view closed
	static T Windows<T>(T window) where T : WindowControl
	{
		Hide(window.holder, window.loading, window.firstPayHolder, window.windowShop, window.windowUpgrade, window.windowSetting, window.windowBattery);
		WindowBattery battery = window.windowBattery;
		battery.items = Rows<UIBatteryItem>(battery, "Battery", 2);
		for (int i = 0; i < 2; i++) battery.items[i].batteryIndex = i;
		battery.storages = Rows<UIStorageItem>(battery, "Storage", 3);
		battery.skins = Rows<UIWeaponSkinItem>(battery, "Skin", 9);
		battery.buyItems = Rows<UIItem>(battery, "Price", 3);
		battery.scrollView.gameObject.AddComponent<UIPanel>();
		foreach (GameObject sw in new[] { window.windowSetting.musicSwitch, window.windowSetting.soundEffectSwitch, window.windowSetting.soundBulletSwitch })
			sw.AddComponent<TweenPosition>();
		return window;
	}

	static AlertBox Alert()
	{
		AlertBox alert = Player.Build<AlertBox>();
		Hide(alert.holder, alert.alert, alert.notic);
		return alert;
	}

	// a list the inspector fills: rows named name1, name2 ... under the window
	static T[] Rows<T>(Component window, string name, int count) where T : MonoBehaviour
	{
		return Enumerable.Range(1, count).Select(i =>
		{
			T row = Player.Build<T>(name + i);
			row.transform.SetParent(window.transform, false);
			return row;
		}).ToArray();
	}

	static void Hide(params object[] parts)
	{
		foreach (object part in parts) (part as GameObject ?? ((Component)part).gameObject).SetActive(false);
	}
	#endregion
}
