using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using GameServer;
using UnityEngine.StandIn;
using Xunit;

// Each test is a new play: a clean player, the game's static state as a new play finds it, a fresh server stand-in;
// the scenes' scripts made as each scene loads (Scenes). Then the small helpers the tests share.
static class Host
{
	/// <summary>
	/// Set after the first start, so the servers are started once per process and each later test
	/// only resets them.
	/// </summary>
	static bool serversUp;

	public static void Fresh()
	{
		if (!serversUp) Servers.Start();
		serversUp = true;
		Servers.Reset();
		NewPlay();
	}

	/// <summary>A new play of the program, the servers keeping what they hold.</summary>
	public static void NewPlay()
	{
		Player.Reset();
		Scenes.Attach();
		// Unity starts each play with the scripts' static fields new: here the tests share one process, so the fields
		// go back to their defaults and each class's static initializer runs again
		foreach (Type t in typeof(GameCenter).Assembly.GetTypes())
		{
			// Open generic definitions cannot have their static fields set, and compiler-generated
			// classes are left as they are.
			if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
			// DeclaredOnly: each field is cleared once, through the type that declares it.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Constants cannot be written, and readonly fields are left to the initializer.
				// The rest take their type's default: a zeroed struct or null.
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			// Runs after the fields are cleared, so the initializer starts from defaults as it
			// would at a first play.
			if (t.TypeInitializer != null) RunAgain(t.TypeInitializer);
		}
	}

	// runs a type initializer once more (reflection's Invoke runs it only the first time)
	static void RunAgain(ConstructorInfo initializer)
	{
		var call = new DynamicMethod("again", null, Type.EmptyTypes, typeof(Host).Module, true);
		ILGenerator il = call.GetILGenerator();
		// Calling the initializer's code through its raw pointer with calli does not pass the
		// runtime's run-once check. The pointer is loaded as 64 bits and narrowed to native int.
		il.Emit(OpCodes.Ldc_I8, (long)initializer.MethodHandle.GetFunctionPointer());
		il.Emit(OpCodes.Conv_I);
		il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, null, Type.EmptyTypes, null);
		il.Emit(OpCodes.Ret);
		((Action)call.CreateDelegate(typeof(Action)))();
	}

	/// <summary>The start, as the example runs it (with these launcher arguments, if given); before runs first, on the
	/// fresh machine and servers (the PlayerPrefs of earlier plays, what the servers hold).</summary>
	public static void Start(Action before = null, string[] launcherArgs = null)
	{
		Fresh();
		if (before != null) before();
		Program.LoadFirstScene(launcherArgs ?? Program.LauncherArgs);
	}

	/// <summary>The start up to the Lobby, until the lobby is up with its promo events; beforeLobby runs when the Lobby
	/// scene is loaded, before its scripts wake.</summary>
	public static void ToLobby(Action beforeLobby = null)
	{
		Start();
		Scenes.BeforeLobby = beforeLobby;
		Until(() => InLobby() && GameCenter.IsGotPromoEvents, "the start did not reach the lobby", 30f);
	}

	/// <summary>The program started again, the servers keeping what they hold; until the lobby is up.</summary>
	public static void Restart()
	{
		NewPlay();
		Program.LoadFirstScene(Program.LauncherArgs);
		Until(InLobby, "the second start did not reach the lobby", 30f);
	}

	public static bool InLobby()
	{
		return GameCenter.IsState(SystemStatus.Lobby) && GameCenter.IsState(SystemLobbyStatus.InLobby);
	}

	/// <summary>Runs frames at the pace of the wall clock until done() holds; fails with what did not happen.</summary>
	public static void Until(Func<bool> done, string what, float seconds = 10f)
	{
		Assert.True(Player.RunUntil(done, seconds), what);
	}

	/// <summary>Runs frames without holding them back to the wall clock, for a phase where the game only waits out one of
	/// its own time-outs (nothing of the servers' is pending), until done() holds or the given game seconds pass.</summary>
	public static bool WaitOut(Func<bool> done, float seconds = 30f)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		// Stops when done holds, when the player quits, once frame times frame time passes the
		// game seconds, or after 20 s of wall clock. For example, 4 game seconds at 0.25 s a frame
		// is 17 frames (0 through 16).
		for (int frame = 0; !done() && !Player.HasQuit && frame * Player.FrameTime <= seconds && clock.ElapsedMilliseconds < 20000; frame++)
		{
			Player.Step();
			Thread.Sleep(1);
		}
		// Asked again, so a stop by quit or time gives false.
		return done();
	}

	/// <summary>Runs frames until an alert box is up; gives its text.</summary>
	public static string Alerted(float seconds = 5f)
	{
		Until(() => GameCenter.ALERT.IsOnAlert(), "no alert box", seconds);
		return GameCenter.ALERT.alertLabel.text;
	}

	/// <summary>Runs frames until the server has received a message of this type; returns its fields.</summary>
	public static Dictionary<string, string> Sent(string type, float seconds = 10f)
	{
		Dictionary<string, string> found = null;
		// Takes the latest matching message and returns at once if one came earlier in the test. A
		// second call for the same type therefore does not wait for a new one.
		Player.RunUntil(() => (found = SocketServer.Received.LastOrDefault(m => m["type"] == type)) != null, seconds);
		Assert.True(found != null, "the server did not receive " + type);
		return found;
	}

	/// <summary>How many messages of this type the server has received.</summary>
	public static int Count(string type)
	{
		return SocketServer.Received.Count(m => m["type"] == type);
	}
}
