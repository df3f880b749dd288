// Stand-in for the Unity engine: MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			Player.Start(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Player.Invoke(this, methodName, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Player.Coroutines.Where(c => c.owner == this && c.root == routine).ToArray()) c.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Player.Coroutines.Where(c => c.owner == this && c.methodName == methodName).ToArray()) c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Player.Coroutines.Where(c => c.owner == this).ToArray()) c.Stop();
		}
		#endregion

		#region Invoke
		public void Invoke(string methodName, float time) { Player.Schedule(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.Schedule(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Player.Invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Player.Invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }

		public bool IsInvoking() { return Player.Invokes.Any(i => i.owner == this); }

		public bool IsInvoking(string methodName) { return Player.Invokes.Any(i => i.owner == this && i.methodName == methodName); }
		#endregion
	}

	public class YieldInstruction
	{
		// true while a coroutine that yielded this must go on waiting
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public abstract class CustomYieldInstruction : YieldInstruction, IEnumerator
	{
		public abstract bool keepWaiting { get; }
		internal override bool KeepWaiting { get { return keepWaiting; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool allowSceneActivation = true;
		public bool isDone { get { return done; } }
		/// <summary>
		/// The value here is a fixed 0.9 until the load is done and then 1. Unity's progress rises
		/// from 0 while the scene loads.
		/// </summary>
		public float progress { get { return done ? 1f : 0.9f; } }
		internal override bool KeepWaiting { get { return !done; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			methodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
			stack.Push(routine);
		}

		internal override bool KeepWaiting { get { return !finished; } }

		internal void Stop()
		{
			finished = true;
			Player.Coroutines.Remove(this);
		}
	}
}
