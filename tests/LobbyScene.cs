using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Zalretec;

// The Lobby scene's scripts as the scene holds them, its windows closed until opened. The layout prefab
// (GD.nowLobbyInterface) and the windows' list rows come from prefabs that are not here: blank ones stand in.
static class LobbyScene
{
	public static LobbyWindowControl Windows { get { return (LobbyWindowControl)GameCenter.WINDOW; } }

	/// <summary>The start to the Lobby, then (after what the test does first) the Lobby scene's scripts, until the lobby settles.</summary>
	public static UILobby Open(System.Action first = null)
	{
		Host.ToLobby();
		if (first != null) first();
		Player.Build<SoundManager>();
		GameCenter.GD.nowLobbyInterface = Player.Build<UISceneControl>("DefaultScene").gameObject;
		GameCenter.GD.nowLobbyInterface.SetActive(false);
		Player.Build<UIRoot>();
		AlertBox alert = Player.Build<AlertBox>();
		alert.holder.SetActive(false);
		LobbyWindowControl windows = Player.Build<LobbyWindowControl>();
		AsPrefab(windows);
		foreach (Transform child in windows.transform.Cast<Transform>().ToArray()) child.gameObject.SetActive(false);
		UILobby lobby = Player.Build<UILobby>();
		Assert.True(Player.RunUntil(() => GameCenter.IsState(SystemLobbyStatus.InLobby), 10f), "the lobby did not settle");
		return lobby;
	}

	public static WindowShop Shop()
	{
		WindowShop shop = Windows.windowShop;
		shop.diamondItems = Rows<UIShopItem>(shop, 4, row => row.type = ChargeTargetType.Diamond);
		shop.toggleCoin.gameObject.AddComponent<UIToggledObjects>().activate.Add(shop.CLPCCoinView);
		return shop;
	}

	/// <summary>Buys the diamond goods of this index in the shop, confirmed; gives the order sent.</summary>
	public static string BuyDiamonds(int index)
	{
		Windows.OpenShopDiamond();
		Player.Step();
		UICamera.Notify(Windows.windowShop.diamondItems[index].gameObject, "OnClick", null);
		Assert.Equal("确定使用金币购买钻石吗？", Alerted());
		Alert.OnAction();
		return Host.Sent("evrotix_order")["order"];
	}

	/// <summary>The pay platform's result for an order, as the native side hands it to IntentControl.</summary>
	public static void PayResult(string order, int result)
	{
		Object.FindObjectOfType<IntentControl>().OnMessagePayMoneyResult("{\"payOrder\":\"" + order + "\",\"result\":" + result + ",\"errorText\":\"\"}");
	}

	public static WindowMail Mail()
	{
		WindowMail mail = Windows.windowMail;
		mail.items = Rows<UIMailItem>(mail, 5);
		mail.recordItems = Rows<UIMailItem>(mail, 5);
		mail.annexManager.gameObject.AddComponent<UIGrid>();
		Until(() => GameCenter.NowUserMailList.Count > 0, "the mail list did not come");
		return mail;
	}

	public static WindowBag Bag()
	{
		WindowBag bag = Windows.windowBag;
		bag.items = Rows<UIItem>(bag, 12).ToList();
		return bag;
	}

	public static WindowFriend Friends()
	{
		WindowFriend friends = Windows.windowFriend;
		friends.friendItems = Rows<UIFriendItem>(friends, 5);
		friends.requestItems = Rows<UIFriendItem>(friends, 5);
		friends.messageItems = Rows<UIMailItem>(friends, 5);
		return friends;
	}

	/// <summary>What NGUI's prefabs always hold: a scroll view sits on its panel.</summary>
	public static void AsPrefab(Component root)
	{
		foreach (UIScrollView view in root.GetComponentsInChildren<UIScrollView>(true))
		{
			if (view.GetComponent<UIPanel>() == null) view.gameObject.AddComponent<UIPanel>();
		}
	}

	/// <summary>Rows of a list, copies of one row made as its prefab holds it, under the window.</summary>
	public static T[] Rows<T>(Component window, int count, System.Action<T> prefab = null) where T : MonoBehaviour
	{
		T row = Player.Build<T>();
		if (prefab != null) prefab(row);
		row.gameObject.SetActive(false);
		T[] rows = Enumerable.Range(0, count).Select(i => Object.Instantiate(row, window.transform)).ToArray();
		foreach (T r in rows) r.gameObject.SetActive(true);
		Object.Destroy(row.gameObject);
		return rows;
	}

	public static AlertBox Alert { get { return GameCenter.ALERT; } }

	/// <summary>Runs frames until an alert box is up; gives its text.</summary>
	public static string Alerted(float seconds = 5f)
	{
		Assert.True(Player.RunUntil(() => Alert.IsOnAlert(), seconds), "no alert box");
		return Alert.alertLabel.text;
	}

	public static void Until(System.Func<bool> done, string what, float seconds = 5f)
	{
		Assert.True(Player.RunUntil(done, seconds), what);
	}
}

// Another player, on its own connection to the socket server, speaking PostOffice's framing.
class Peer
{
	readonly NetworkStream stream;
	public readonly string puid;

	public Peer(string name)
	{
		Accounts.Account a = Accounts.Login(name, "pw" + name);
		stream = new TcpClient("127.0.0.1", Servers.SocketPort).GetStream();
		stream.ReadTimeout = 5000;
		puid = (string)Send("check_token", "token", a.token)["puid"];
	}

	/// <summary>Sends a command and gives the server's reply to it (pushes before it are skipped).</summary>
	public Hashtable Send(string type, params string[] kv)
	{
		MemoryStream body = new MemoryStream();
		foreach (string s in new[] { "type", type }.Concat(kv))
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			body.Write(Base.ToByte(b.Length), 0, 4);
			body.Write(b, 0, b.Length);
		}
		stream.Write(Base.ToByte((int)body.Length), 0, 4);
		stream.Write(body.ToArray(), 0, (int)body.Length);
		while (true)
		{
			Hashtable msg;
			Base.BuildHashTable(read(Base.GetInt(read(4))), out msg);
			if ((string)msg["type"] == type) return msg;
		}
	}

	byte[] read(int n)
	{
		byte[] b = new byte[n];
		for (int i = 0, got; i < n; i += got)
		{
			got = stream.Read(b, i, n - i);
			if (got <= 0) throw new EndOfStreamException();
		}
		return b;
	}
}
