using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;
using Xunit;

// The scenes of the separate-scene jobs: when a scene loads, its scripts are made as the scene holds them
// (Player.Build, the inspector links between them set, what the scene shows at first hidden).
static class Scenes
{
	/// <summary>The start to the Lobby (as the example runs it), the Lobby's scripts made, until the lobby is up.</summary>
	public static void ToLobby()
	{
		SceneManager.sceneLoaded -= OnLoaded;
		SceneManager.sceneLoaded += OnLoaded;
		Host.ToLobby();
		Assert.True(Player.RunUntil(() => GameCenter.IsState(SystemLobbyStatus.InLobby), 10f), "the lobby did not come up");
	}

	/// <summary>The program started again, as the example starts it, the server keeping what it holds; until the lobby is up.</summary>
	public static void Restart()
	{
		Host.NewPlay();
		Program.LoadFirstScene(Program.LauncherArgs);
		Assert.True(Player.RunUntil(() => GameCenter.IsState(SystemLobbyStatus.InLobby), 30f), "the second start did not reach the lobby");
	}

	/// <summary>Runs frames until the scene is loaded and its scripts are up.</summary>
	public static void Reach(string scene, float seconds = 10f)
	{
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == scene, seconds), "did not reach the " + scene + " scene");
		Player.Step();
		Player.Step();
	}

	/// <summary>The user's order of rmb yuan in coin, recorded, paid by the platform and checked, as the pay flow does it.</summary>
	public static void Charge(int rmb)
	{
		string order = "T" + Guid.NewGuid().ToString("N");
		int coin = GameCenter.NowUser.coin;
		GameCenter.POST.MsgOut(NetMessageType.EvroTixOrder, rmb, 1, order, 0);
		Host.Sent("evrotix_order");
		Player.RunUntil(() => GameServer.SocketServer.MarkOrderPaid(order), 5f);
		GameCenter.POST.MsgOut(NetMessageType.EvroTixBuy, order);
		Until(() => GameCenter.NowUser.coin > coin, "the paid order brought no coin");
	}

	public static void Until(Func<bool> done, string what, float seconds = 5f)
	{
		Assert.True(Player.RunUntil(done, seconds), what);
	}

	static void OnLoaded(Scene scene, LoadSceneMode mode)
	{
		switch (scene.name)
		{
		case "Lobby":
			Lobby();
			break;
		case "Bank":
			UIBank bank = Root<UIBank>();
			bank.turnTable.prizeIdList = Enumerable.Range(1, 10).Select(i => i.ToString()).ToArray();   // the dial's ten prize ids
			Hide(bank.passHolder, bank.bankCharm.holder, bank.turnTable.holder, bank.turnTable.rewardHolder);
			Window<WindowControl>();
			Alert();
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
		case "NewGuide":
			NewGuide();
			break;
		case "SignupPK":
			Hide(Player.Build<UISignUpPK>().buttonCancel);
			Alert();
			break;
		}
	}

	static void Lobby()
	{
		if (SoundManager.getInstance() == null)   // kept from the first lobby on; its clip lists hold one (blank) clip each
		{
			SoundManager sound = Player.Build<SoundManager>();
			sound.bgMusic = sound.fire = sound.rage = sound.torpedo = sound.pkSkillEffect = sound.bossSoundEffect = new[] { new AudioClip() };
		}
		Root<UILobby>();
		LobbyWindowControl window = Window<LobbyWindowControl>();
		UIPKGame pk = window.windowPVP.pkGame;   // three PK rooms, four opening times, three prize ranks
		pk.buttons = Items<UIButton>(pk.transform, 3);
		pk.rewards = Items<UIPKReward>(pk.transform, 3);
		pk.timeLabels = Items<UILabel>(pk.transform, 4);
		pk.ruleTimeLabels = Items<UILabel>(pk.transform, 4);
		UIPVPGrand grand = window.windowPVP.pvpgrand;   // the day's board: three ranks
		grand.items = Items<UIGrandRankItem>(grand.manager.transform, 3);
		Hide(window.windowMail, window.windowBag, window.windowRank, window.windowEvent, window.windowFriend, window.windowMart, window.windowMiniGame,
			window.windowEventBox, pk, grand, window.windowPVP);
		Alert();
	}

	// the pound's interface is the one its window and its UI point at; its fish swim between nodes
	static void FishPound()
	{
		FishPoundWindowControl window = Window<FishPoundWindowControl>();
		FishPoundInterface pound = window.windowFishPound.interfaceForFishPound;
		UIFishPound ui = pound.UIFISHPOUND;
		ui.fishPoundInterface = pound;
		pound.transform.SetParent(null);
		ui.transform.SetParent(null);
		ui.gameObject.AddComponent<UIRoot>();
		ui.fryItems = Items<UIFryItem>(ui.fryGrid.transform, 3);
		Hide(window.windowFishPound, ui.fishPoundTipHolder, ui.selectFishItem);
		Nodes(pound.nodeSetForSmallFish, pound.nodeSetForMiddleFish, pound.nodeSetForBigFish);
		FishPrefabs();
		Alert();
	}

	// the same for the old pool, whose window lists the fish with their catalysts
	static void Aquarium()
	{
		AquariumWindowControl window = Window<AquariumWindowControl>();
		WindowFishPool list = window.windowFishPool;
		FishPoolInterface pool = list.InterfaceForFishPool;
		UIAquarium ui = pool.UIAQUARIUM;
		pool.transform.SetParent(null);
		ui.transform.SetParent(null);
		ui.gameObject.AddComponent<UIRoot>();
		ui.fryItems = Items<UIFryItem>(ui.fryGrid.transform, 4);
		pool.fishSignList = new[] { new Sprite(), new Sprite() };   // the earn and grow-up signs over a fish
		list.catalystItems = Items<UICatalystItem>(list.transform, 1);
		list.fishItems = Items<UIPoolFishItem>(list.itemGrid.transform, 6);
		list.scrollView.gameObject.AddComponent<UIPanel>();   // a scroll view is a panel
		Hide(list, ui.fishPoolTipHolder, ui.dustTip);
		Nodes(pool.nodeSetForSmallFish, pool.nodeSetForMiddleFish, pool.nodeSetForBigFish);
		FishPrefabs();
		Alert();
	}

	// the slot machine: six bet kinds, six torpedo sprites to fly, the result icons and effects
	static void MiniGames()
	{
		PostOfficeClientForSmallGameSlotMachines slots = Root<PostOfficeClientForSmallGameSlotMachines>();
		Transform t = slots.transform;
		slots.betTypeSeletorList = Items<SmallGameSlotMachinesBetTypeSeletor>(t, 6);
		for (int i = 0; i < 6; i++) slots.betTypeSeletorList[i].myType = i + 1;
		foreach (string at in new[] { "FISH_1", "FISH_2", "FISH_3", "FISH_4", "FISH_5", "FISH_6", "SW" })   // the bets on the table
		{
			SmallGameSlotMachinesBetPosition position = new GameObject(at).AddComponent<SmallGameSlotMachinesBetPosition>();
			position.myType = at;
			position.dataSource = slots;
			position.labelConut = new GameObject("labelConut").AddComponent<UILabel>();
			position.labelConut.transform.SetParent(position.transform, false);
		}
		slots.fishRecordControl.fishRecordList = Items<SmallGameSlotMachinesRecordsFishes>(slots.fishRecordControl.transform, 6);
		slots.torpedoSpriteList = Items<UISprite>(t, 6);
		slots.resultHalo = Items<UISprite>(t, 6);
		slots.resultSpList = Items<UISprite>(t, 3);
		slots.resultIconList = Items<SmallGameSlotMachinesResultIconAnimation>(t, 3);
		slots.resultList = Objects(t, 3);
		slots.effectList = Objects(t, 3);
		foreach (SmallGameSlotMachinesLottery reel in new[] { slots.IconItem0, slots.IconItem1, slots.IconItem2 }) reel.gameObject.AddComponent<UIPanel>();
		Hide(slots.resultPanel, slots.windowPanel, slots.rulePanel, slots.shopPanel);
		Window<WindowControl>();
		Alert();
	}

	static GameObject[] Objects(Transform parent, int n)
	{
		return Enumerable.Range(0, n).Select(i =>
		{
			GameObject go = new GameObject("Object" + i);
			go.transform.SetParent(parent, false);
			return go;
		}).ToArray();
	}

	// the fish prefabs that the GameDatabase asset points at (a fish: FishControl, its drop item ...; the art blank), made
	// once a run under an inactive kept holder, as assets are: never in play themselves
	static GameObject assets;

	static void FishPrefabs()
	{
		if (assets) return;
		assets = new GameObject("Assets");
		assets.SetActive(false);
		Object.DontDestroyOnLoad(assets);
		List<FishInfo> fish = GameCenter.GD.fishInfoes;
		for (int i = 0; i < fish.Count; i++)
		{
			FishInfo f = fish[i];
			f.prefab = Player.Build<FishControl>(f.id).gameObject;
			f.prefab.transform.SetParent(assets.transform, false);
			fish[i] = f;
		}
	}

	// the guide's upgrade window is the one its window control opens; the pointer, the tips and the windows start hidden
	static void NewGuide()
	{
		UINewGuide guide = Player.Build<UINewGuide>();
		Object.Destroy(guide.windowUpgrade.gameObject);
		guide.windowUpgrade = guide.gameWindowControl.windowUpgrade;
		Hide(guide.hitWindow.pointHolder, guide.tipsHolder1, guide.tipsHolder2, guide.windowHolder, guide.gameWindowControl.holder);
	}

	/// <summary>A list of n items under a parent, as a scene lays them out.</summary>
	static T[] Items<T>(Transform parent, int n) where T : MonoBehaviour
	{
		return Enumerable.Range(0, n).Select(i =>
		{
			T item = Player.Build<T>(typeof(T).Name + i);
			item.transform.SetParent(parent, false);
			return item;
		}).ToArray();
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
				node.transform.localPosition = new Vector3(i * 100f, i * 50f, 0f);
				return node;
			}).ToArray();
		}
	}

	/// <summary>The scene's main script, on the object that holds NGUI's UIRoot (which gets the loading and alert messages).</summary>
	static T Root<T>() where T : MonoBehaviour
	{
		T script = Player.Build<T>();
		script.gameObject.AddComponent<UIRoot>();
		return script;
	}

	/// <summary>The scene's WindowControl: its windows, the loading cover and the first-charge view closed.</summary>
	static T Window<T>() where T : WindowControl
	{
		T window = Player.Build<T>();
		Hide(window.holder, window.loading, window.firstPayHolder, window.windowShop, window.windowUpgrade, window.windowSetting, window.windowBattery);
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

	static void Hide(params object[] parts)
	{
		foreach (object part in parts)
		{
			GameObject go = part as GameObject ?? ((Component)part).gameObject;
			go.SetActive(false);
		}
	}
}

/// <summary>Another player on the game server, on a socket of its own, framed as PostOffice frames (a 4-byte
/// big-endian length, then key and value items, each a 4-byte big-endian length and UTF-8 bytes).</summary>
sealed class Rival : IDisposable
{
	readonly TcpClient client = new TcpClient("127.0.0.1", GameServer.Servers.SocketPort) { ReceiveTimeout = 5000 };

	/// <summary>Logs in with an account of its own (made on the first login).</summary>
	public Rival(string name)
	{
		Ask("login", "user_name", name, "password", "pw" + name);
	}

	/// <summary>Sends a message and reads until its reply (pushes before it are skipped).</summary>
	public Dictionary<string, string> Ask(string type, params string[] kv)
	{
		Send(type, kv);
		while (true)
		{
			byte[] body = Full(ToInt(Full(4), 0));
			var m = new Dictionary<string, string>();
			for (int i = 0; i < body.Length; )
			{
				string key = Encoding.UTF8.GetString(body, i + 4, ToInt(body, i));
				i += 4 + ToInt(body, i);
				m[key] = Encoding.UTF8.GetString(body, i + 4, ToInt(body, i));
				i += 4 + ToInt(body, i);
			}
			if (m["type"] == type) return m;
		}
	}

	public void Send(string type, params string[] kv)
	{
		byte[] body = new[] { "type", type }.Concat(kv).SelectMany(s => { byte[] b = Encoding.UTF8.GetBytes(s); return Int(b.Length).Concat(b); }).ToArray();
		client.GetStream().Write(Int(body.Length).Concat(body).ToArray());
	}

	byte[] Full(int n)
	{
		byte[] b = new byte[n];
		for (int got = 0, read; got < n; got += read)
		{
			read = client.GetStream().Read(b, got, n - got);
			if (read <= 0) throw new System.IO.EndOfStreamException();
		}
		return b;
	}

	static byte[] Int(int n) { return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }; }
	static int ToInt(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

	public void Dispose() { client.Close(); }
}
