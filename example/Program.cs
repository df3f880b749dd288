// The start. It does the host's part and no more: starts the game server stand-in on 127.0.0.1, makes the
// first scene's objects as Unity would load them, hands over the PC launcher's arguments and runs the player
// loop until the Lobby scene is loaded, the game quits or the time runs out. The game's own code does the rest.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

public static class Program
{
	/// <summary>What the PC launcher passes: the account's name and its Base64 password.</summary>
	public static readonly string[] LauncherArgs = { "username=fisher", "usersign=" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("fish123")), "logintype=0" };

	static int Main(string[] args)
	{
		GameServer.Servers.Start();
		Player.Reset();
		LoadFirstScene(args.Length > 0 ? args : LauncherArgs);
		bool inLobby = Player.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 60f);
		Console.WriteLine(inLobby ? "== In the Lobby as " + GameCenter.NowUser.userNickname : "== Did not reach the Lobby (scene " + SceneManager.GetActiveScene().name + ")");
		GameServer.Servers.Stop();
		return inLobby ? 0 : 1;
	}

	/// <summary>Unity's part of the start: the first scene, GameControl with its helpers and IntentControl, their
	/// inspector links set before Awake; then the launcher's arguments, where GameControl keeps them.</summary>
	public static void LoadFirstScene(string[] launcherArgs)
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;

		var control = new GameObject("GameControl");
		control.SetActive(false);
		GameControl gc = control.AddComponent<GameControl>();
		gc.GCHTTP = control.AddComponent<GameControlHttpHelper>();
		gc.GCHTTP.GC = gc;
		control.AddComponent<GameControlDataViewer>().GC = gc;
		new GameObject("IntentControl").AddComponent<IntentControl>();
		control.SetActive(true);

		GameCenter.CommandLineArgsList = launcherArgs;
		GameCenter.isHasCommandLineArgs = true;
	}

	// a loaded scene holds no objects here: the Login scene's scripts are made as the scene would hold them
	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name != "Login") return;
		Player.Build<UIRoot>();
		Player.Build<UILogin>();
		// its windows are closed until one is opened
		foreach (Transform window in Player.Build<WindowControl>().transform) window.gameObject.SetActive(false);
		Player.Build<AlertBox>();
	}
}
