// Stand-in for the Unity engine: time, application, screen, input, PlayerPrefs, Debug, Resources, JsonUtility and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Equals deltaTime even when timeScale is not 1, unlike Unity, where the unscaled delta
		/// ignores the time scale.
		/// </summary>
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground;
		/// <summary>
		/// Always WindowsPlayer, whatever machine runs this, where Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

		public static string persistentDataPath
		{
			get
			{
				// A Fish3D folder in the system temp directory, created again on each read, not
				// Unity's per-product folder.
				string path = Path.Combine(Path.GetTempPath(), "Fish3D");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// no browser here: the address is logged
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit() { Player.quitting = true; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen;
		/// <summary>
		/// Fixed at 1920 by 1080, where Unity reports the display's actual mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static void SetResolution(int w, int h, bool full)
		{
			// Takes effect at once, where Unity applies a resolution change only after the current
			// frame ends.
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Q = 113, S = 115,
		Keypad1 = 257, Keypad2 = 258, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	// no keyboard, mouse or sensors here: nothing is pressed
	public static class Input
	{
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var md5 = System.Security.Cryptography.MD5.Create())
				{
					// Derived from the machine name alone, so two machines with the same name
					// share one identifier.
					byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
					return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
				}
			}
		}
	}

	// kept for the run; Player.Reset clears them
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Nothing is written to disk, so values last only for the process, where Unity stores
		/// them.
		/// </summary>
		public static void Save() { }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Resources
	{
		// a loaded asset stays loaded: every Load of its path gives the same object, for the run (Player.Reset starts a new one)
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The asset stored at Assets/Resources/path.json beside the program: {"class": type name, fields ...}; null when none.</summary>
		public static Object Load(string path)
		{
			Object known;
			if (loaded.TryGetValue(path, out known)) return known;
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			JObject json = JObject.Parse(File.ReadAllText(file));
			string className = (string)json["class"];
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (type == null) throw new TypeLoadException("Resources.Load(" + path + "): no class " + className);
			var asset = (Object)Activator.CreateInstance(type, true);
			JsonUtility.FromJsonOverwrite(json.ToString(), asset);
			asset.name = Path.GetFileName(path);
			return loaded[path] = asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	// Unity's serializer: public fields (not properties), no references to engine objects, enums as numbers
	public static class JsonUtility
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var fields = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					// Only public fields are taken, where Unity also serializes private fields
					// marked SerializeField.
					fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
						.Where(f => (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType)
							&& !(f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))));
				}
				return fields;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (typeof(Object).IsAssignableFrom(objectType)) contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
				return contract;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
			return Player.NoNulls(JsonConvert.DeserializeObject(json, type, settings));
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
			Player.NoNulls(objectToOverwrite);
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName; } }
		public bool isLoaded { get { return sceneName != null; } }
	}

	// scenes hold no objects of their own here: loading one destroys what is not kept with DontDestroyOnLoad
	public static class SceneManager
	{
		internal static Scene active = new Scene("Loading");

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Player.pendingScene = sceneName;
			Player.pendingLoad = new AsyncOperation();
			return Player.pendingLoad;
		}

		internal static void OnLoaded()
		{
			if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
		}
	}
}
