using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using GameServer;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Each test is a new play: a clean player, the game's static state as a new play finds it, a fresh server stand-in.
static class Host
{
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
		// Unity starts each play with the scripts' static fields new: here the tests share one process, so the fields
		// go back to their defaults and each class's static initializer runs again
		foreach (Type t in typeof(GameCenter).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer != null) RunAgain(t.TypeInitializer);
		}
	}

	// runs a type initializer once more (reflection's Invoke runs it only the first time)
	static void RunAgain(ConstructorInfo initializer)
	{
		var call = new DynamicMethod("again", null, Type.EmptyTypes, typeof(Host).Module, true);
		ILGenerator il = call.GetILGenerator();
		il.Emit(OpCodes.Ldc_I8, (long)initializer.MethodHandle.GetFunctionPointer());
		il.Emit(OpCodes.Conv_I);
		il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, null, Type.EmptyTypes, null);
		il.Emit(OpCodes.Ret);
		((Action)call.CreateDelegate(typeof(Action)))();
	}

	/// <summary>The start, as the example runs it, up to the Lobby scene.</summary>
	public static void ToLobby()
	{
		Fresh();
		Program.LoadFirstScene(Program.LauncherArgs);
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 30f), "the start did not reach the Lobby");
	}

	/// <summary>Runs frames until the server has received a message of this type; returns its fields.</summary>
	public static Dictionary<string, string> Sent(string type, float seconds = 10f)
	{
		Dictionary<string, string> found = null;
		Player.RunUntil(() => (found = SocketServer.Received.LastOrDefault(m => m["type"] == type)) != null, seconds);
		Assert.True(found != null, "the server did not receive " + type);
		return found;
	}
}
