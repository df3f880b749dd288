using System.Linq;
using GameServer;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Each test starts from a clean player and a fresh game server stand-in.
static class Host
{
	static bool serversUp;

	public static void Fresh()
	{
		if (!serversUp) Servers.Start();
		serversUp = true;
		Servers.Reset();
		Player.Reset();
	}

	/// <summary>The start, as the example runs it, up to the Lobby scene.</summary>
	public static void ToLobby()
	{
		Fresh();
		Program.LoadFirstScene(Program.LauncherArgs);
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 30f), "the start did not reach the Lobby");
	}

	/// <summary>Runs frames until the server has received a message of this type; returns its fields.</summary>
	public static System.Collections.Generic.Dictionary<string, string> Sent(string type, float seconds = 10f)
	{
		System.Collections.Generic.Dictionary<string, string> found = null;
		Player.RunUntil(() => (found = SocketServer.Received.LastOrDefault(m => m["type"] == type)) != null, seconds);
		Assert.True(found != null, "the server did not receive " + type);
		return found;
	}
}
