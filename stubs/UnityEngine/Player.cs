// Stand-in for the Unity engine: the player loop. The host (the example, the tests) steps frames with
// Player.Step / Run / RunUntil; each frame runs the MonoBehaviours' messages, coroutines and invokes in Unity's order.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Player
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float rate;
		}

		// runs what other threads post (HTTP callbacks ...) on the main thread, at the start of a frame
		class MainThreadContext : SynchronizationContext
		{
			public readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
			public override void Post(SendOrPostCallback d, object state) { queue.Enqueue(() => d(state)); }
			public override void Send(SendOrPostCallback d, object state) { d(state); }
		}

		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static readonly MainThreadContext context = new MainThreadContext();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float fixedTime;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		internal static bool quitting;

		/// <summary>True once the game called Application.Quit.</summary>
		public static bool HasQuit { get { return quitting; } }

		#region Host
		/// <summary>Starts again from an empty first scene: every object destroyed, PlayerPrefs cleared, loaded assets let go.</summary>
		public static void Reset(string firstScene = "Loading")
		{
			SynchronizationContext.SetSynchronizationContext(context);
			foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
			Objects.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			destroys.Clear();
			Action pending;
			while (context.queue.TryDequeue(out pending)) { }
			PlayerPrefs.DeleteAll();
			Resources.loaded.Clear();
			SceneManager.active = new Scene(firstScene);
			pendingScene = null;
			pendingLoad = null;
			quitting = false;
		}

		/// <summary>Makes a scene object: a GameObject with the script, whose inspector references the scene would set
		/// (objects, widgets, other scripts, art) are blank objects under it, filled the same way; then wakes it.</summary>
		public static T Build<T>(string name = null) where T : MonoBehaviour
		{
			var go = new GameObject(name ?? typeof(T).Name);
			go.SetActive(false);
			var script = go.AddComponent<T>();
			Fill(script, new List<Type> { typeof(T) });
			go.SetActive(true);
			return script;
		}

		static void Fill(Component script, List<Type> path)
		{
			foreach (FieldInfo f in SerializedFields(script.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(script) != null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract || path.Contains(t)) continue;
				object blank;
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					var child = new GameObject(f.Name);
					child.transform.SetParent(script.transform, false);
					blank = t == typeof(GameObject) ? child : t == typeof(Transform) ? (object)child.transform : child.AddComponent(t);
					var component = blank as MonoBehaviour;
					if (component != null)
					{
						path.Add(t);
						Fill(component, path);
						path.Remove(t);
					}
				}
				else blank = Activator.CreateInstance(t, true);
				f.SetValue(script, blank);
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Player).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0) yield return f;
				}
			}
		}

		// Unity's serializer leaves no serialized array, list or [Serializable] class null: it makes an empty one
		internal static object NoNulls(object obj, int depth = 0)
		{
			// Values nested deeper than 7 levels are returned as they are, nulls included. Unity's
			// serializer goes on down to a depth limit of 10.
			if (obj == null || depth > 7 || obj is string || obj.GetType().IsPrimitive || obj.GetType().IsEnum || obj is Object && depth > 0) return obj;
			var list = obj as IList;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++) list[i] = NoNulls(list[i], depth + 1);
				return obj;
			}
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				object value = f.GetValue(obj) ?? Blank(f.FieldType);
				if (value != null) f.SetValue(obj, NoNulls(value, depth + 1));
			}
			return obj;
		}

		static object Blank(Type t)
		{
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (!t.IsClass || t.IsAbstract || t.IsGenericType || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false)) return null;
			// a class without a parameterless constructor is made without one, as the serializer does
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			SynchronizationContext.SetSynchronizationContext(context);
			Time.frameCount++;
			// Game time moves on by the constant FrameTime on every step, whatever the wall clock
			// did. So Time.deltaTime never varies here, unlike Unity's measured frame time;
			// RunUntil only sleeps to keep pace with the clock.
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Action posted;
			while (context.queue.TryDequeue(out posted)) Guard(posted);
			if (pendingScene != null) LoadPendingScene();
			// The fixed updates run before the Start pass, and Running() leaves out behaviours
			// that have not started. A new behaviour's first FixedUpdate therefore comes one frame
			// after its Start, whereas in Unity Start comes before the first FixedUpdate in the
			// same frame.
			for (fixedTime += FrameTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				foreach (Behaviour b in Running()) Call(b, "FixedUpdate");
			}
			foreach (Behaviour b in Running(true).Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (Behaviour b in Running()) Call(b, "Update");
			ResumeCoroutines(false);
			foreach (Invocation i in Invokes.Where(i => i.time <= Time.time).ToArray())
			{
				if (!i.owner || !Invokes.Contains(i)) { Invokes.Remove(i); continue; }
				if (i.rate < 0f) Invokes.Remove(i);
				else i.time += Math.Max(i.rate, FrameTime);
				Call(i.owner, i.methodName);
			}
			foreach (Behaviour b in Running()) Call(b, "LateUpdate");
			// OnGUI is called once per frame here. Unity calls it once per GUI event, so a frame
			// there usually has at least a layout and a repaint call.
			foreach (Behaviour b in Running()) Call(b, "OnGUI");
			ResumeCoroutines(true);
			foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		/// <summary>Runs frames for the given game seconds, at the pace of the wall clock, until the game quits.</summary>
		public static void Run(float seconds) { RunUntil(() => false, seconds); }

		/// <summary>Runs frames at the pace of the wall clock until done() holds, the time passes or the game quits; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float seconds)
		{
			var start = Stopwatch.StartNew();
			for (int frame = 1; !done() && !quitting && frame * FrameTime <= seconds; frame++)
			{
				Step();
				int ahead = (int)(frame * FrameTime * 1000f - start.ElapsedMilliseconds);
				if (ahead > 0) Thread.Sleep(ahead);
			}
			return done();
		}
		#endregion

		#region Life cycle
		static IEnumerable<Behaviour> Running(bool unstarted = false)
		{
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>()
				.Where(b => b.enabledValue && b.awakened && !b.destroyed && (unstarted || b.started)).ToArray();
		}

		internal static void Register(GameObject go) { Objects.Add(go); }

		internal static void Awake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awakened) return;
			b.awakened = true;
			Call(b, "Awake");
			if (b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Activate(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (Component c in root.components.ToArray()) Awake(c);
			foreach (Transform child in root.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy == wasActive) return;
			if (wasActive) Deactivate(go);
			else Reactivate(go);
		}

		static void Reactivate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
			{
				if (!b.awakened) Awake(b);
				else if (b.enabledValue) Call(b, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray()) Reactivate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
			{
				if (b.awakened && b.enabledValue) Call(b, "OnDisable");
				foreach (Coroutine c in Coroutines.Where(c => c.owner == b).ToArray()) c.Stop();
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void DestroyLater(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Objects.Remove(go);
				go.destroyed = true;
				return;
			}
			var component = obj as Component;
			if (component == null)
			{
				obj.destroyed = true;
				return;
			}
			var b = component as Behaviour;
			if (b != null && b.awakened)
			{
				if (b.enabledValue && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
				Coroutines.RemoveAll(c => c.owner == b);
				Invokes.RemoveAll(i => i.owner == b);
			}
			if (!(component is Transform)) component.gameObject.components.Remove(component);
			component.destroyed = true;
		}

		static void LoadPendingScene()
		{
			foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray()) DestroyNow(go);
			SceneManager.active = new Scene(pendingScene);
			pendingScene = null;
			pendingLoad.done = true;
			SceneManager.OnLoaded();
		}
		#endregion

		#region Messages
		/// <summary>Calls the named method of a script if it has one (Unity's messages, SendMessage, Invoke); false when it has none.</summary>
		internal static bool Call(object target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m == null) return false;
			Guard(() =>
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultFor(m.GetParameters()[0]) };
				var routine = m.Invoke(target, args) as IEnumerator;
				if (routine != null && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine(routine);
			});
			return true;
		}

		internal static object Invoke(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m == null) return null;
			return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		static object DefaultFor(ParameterInfo p)
		{
			if (p.HasDefaultValue) return p.DefaultValue;
			return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
		}

		static MethodInfo Find(Type type, string name, object arg)
		{
			MethodInfo[] found;
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
				{
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
				}
				methods[key] = found = list.ToArray();
			}
			if (arg != null)
			{
				MethodInfo withArg = found.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
				if (withArg != null) return withArg;
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == 0) ?? found.FirstOrDefault();
		}

		// an exception in a script is logged and the frame goes on, as in Unity
		static void Guard(Action action)
		{
			try { action(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Schedule(MonoBehaviour owner, string methodName, float time, float rate)
		{
			Invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + time, rate = rate });
		}
		#endregion

		#region Coroutines
		internal static void Start(Coroutine c)
		{
			Coroutines.Add(c);
			Advance(c);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in Coroutines.ToArray())
			{
				if (!c.finished && Ready(c, endOfFrame)) Advance(c);
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeTime;
			var instruction = w as YieldInstruction;
			return instruction == null || !instruction.KeepWaiting;
		}

		static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					c.Stop();
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool moved = false, failed = true;
				Guard(() => { moved = top.MoveNext(); failed = false; });
				if (failed)
				{
					c.Stop();
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.Stop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				c.waitingFor = y;
				c.yieldFrame = Time.frameCount;
				if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
		#endregion
	}
}
