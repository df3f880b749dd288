using System;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The login tests' side of the host.
static class LoginHost
{
	/// <summary>The start, as the example runs it, with these launcher arguments.</summary>
	public static void Start(params string[] launcherArgs)
	{
		Host.Fresh();
		Program.LoadFirstScene(launcherArgs.Length > 0 ? launcherArgs : Program.LauncherArgs);
	}

	/// <summary>The start on a machine that keeps the PlayerPrefs of the plays before: earlierPlays writes them.</summary>
	public static void StartKeeping(Action earlierPlays)
	{
		Host.Fresh();
		earlierPlays();
		Program.LoadFirstScene(Program.LauncherArgs);
	}

	/// <summary>Runs a play built with another branch package active: the PackageSetting asset beside the program names
	/// that branch while the play runs (as the asset of such a build would), and is put back after.</summary>
	public static void WithBranch(BranchIdentifier branch, Action play)
	{
		string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Database", "PackageSetting.json");
		string asset = System.IO.File.ReadAllText(file);
		DateTime written = System.IO.File.GetLastWriteTimeUtc(file);
		try
		{
			System.IO.File.WriteAllText(file, asset.Replace("\"ActiveBranchSetting\": 1,", "\"ActiveBranchSetting\": " + (int)branch + ","));
			play();
		}
		finally
		{
			System.IO.File.WriteAllText(file, asset);
			System.IO.File.SetLastWriteTimeUtc(file, written);
		}
	}

	/// <summary>Runs frames at the pace of the wall clock until done() holds, for at most the given seconds.</summary>
	public static bool Until(Func<bool> done, float seconds = 15f) { return Player.RunUntil(done, seconds); }

	/// <summary>Runs frames without holding them back to the wall clock, for a phase where the game only waits out one of
	/// its own time-outs (nothing of the servers' is pending), until done() holds or the given game seconds pass.</summary>
	public static bool WaitOut(Func<bool> done, float seconds = 30f)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int frame = 0; !done() && !Player.HasQuit && frame * Player.FrameTime <= seconds && clock.ElapsedMilliseconds < 20000; frame++)
		{
			Player.Step();
			Thread.Sleep(1);
		}
		return done();
	}

	public static bool InLobby() { return SceneManager.GetActiveScene().name == "Lobby"; }

	/// <summary>The start while the game server is down: the HTTP login passes, the socket fails on every game server and
	/// the login worker falls back to the login interface (UILogin) with the time-out alert. Then the game server is up again.</summary>
	public static void ToLoginInterface()
	{
		Host.Fresh();
		SocketServer.Stop();
		Program.LoadFirstScene(Program.LauncherArgs);
		Assert.True(Until(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.ConnectUser), "the HTTP login did not pass");
		Assert.True(WaitOut(() => GameCenter.ALERT != null && GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT)
			&& GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle), "the login interface was not shown");
		SocketServer.Start(Servers.SocketPort);
		GameCenter.ALERT.OnAction();
	}
}
