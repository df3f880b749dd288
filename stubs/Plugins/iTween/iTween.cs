// Stand-in for iTween (Pixelplacement's single-file tween script): Hash, MoveTo (with "path"), ScaleTo, ScaleFrom,
// ScaleBy, RotateTo, ShakePosition, ValueTo and Stop. Each tween is an iTween component on its object, driven by
// Update: after "delay" it runs for "time" seconds along "easetype"; "onupdate" and "oncomplete" (with
// "oncompleteparams") are sent with SendMessage to "onupdatetarget"/"oncompletetarget" or the object itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeOutBounce, easeInBack, easeOutBack }

	string type;
	bool by;
	Hashtable args;
	float delay, time, elapsed;
	EaseType easeType;
	bool running;
	Vector3 from, to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "move", args);
		tween.to = (Vector3)args["position"];
		tween.path = args["path"] as Vector3[];
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args).to = (Vector3)args["scale"]; }

	// the object jumps to "scale" now and tweens back to the scale it had
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args).to = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
	}

	// the scale is multiplied by "amount", from the scale the object has when the tween starts
	public static void ScaleBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "scale", args);
		tween.to = (Vector3)args["amount"];
		tween.by = true;
	}

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args).to = (Vector3)args["rotation"]; }

	// shakes the position by up to "amount", less and less, and puts it back at the end
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "shake", Hash("time", time)).to = amount;
	}

	// sends "onupdate" each frame with the number going from "from" to "to"
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "value", args);
		tween.from.x = Convert.ToSingle(args["from"]);
		tween.to.x = Convert.ToSingle(args["to"]);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	static iTween Launch(GameObject target, string type, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		return tween;
	}

	void Update()
	{
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(t);
		if (args.Contains("onupdate")) Send("onupdate", from.x + (to.x - from.x) * Ease(t));
		if (t < 1f) return;
		Send("oncomplete", args["oncompleteparams"]);
		Dispose();
	}

	// a tween that starts replaces the one of its kind running on the object
	void Begin()
	{
		running = true;
		if (type != "value")
		{
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other != this && other.enabled && other.running && other.type == type) other.Dispose();
			}
		}
		switch (type)
		{
			case "move":
				from = transform.position;
				if (path != null && path.Length > 0 && path[0] != from)
				{
					var withStart = new Vector3[path.Length + 1];
					withStart[0] = from;
					path.CopyTo(withStart, 1);
					path = withStart;
				}
				break;
			case "scale":
				from = transform.localScale;
				if (by) to = Vector3.Scale(from, to);
				break;
			case "rotate":
				from = transform.eulerAngles;
				break;
			case "shake":
				from = transform.position;
				break;
		}
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (type)
		{
			case "move":
				transform.position = path != null && path.Length > 1 ? Spline(path, e) : from + (to - from) * e;
				break;
			case "scale":
				transform.localScale = from + (to - from) * e;
				break;
			case "rotate":
				Vector3 turn = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
				transform.eulerAngles = from + turn * e;
				break;
			case "shake":
				float left = 1f - t;
				transform.position = t < 1f
					? from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * left
					: from;
				break;
		}
	}

	void Send(string callback, object value)
	{
		string method = args[callback] as string;
		if (method == null) return;
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		if (target) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	// the shorter way round from one angle to another
	static float Turn(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	// Catmull-Rom curve through the points, t from 0 to 1
	static Vector3 Spline(Vector3[] points, float t)
	{
		int n = points.Length;
		Vector3 before = points[0] + (points[0] - points[1]), after = points[n - 1] + (points[n - 1] - points[n - 2]);
		int sections = n - 1;
		int i = Mathf.Clamp(Mathf.FloorToInt(t * sections), 0, sections - 1);
		float u = t * sections - i;
		Vector3 a = i == 0 ? before : points[i - 1], b = points[i], c = points[i + 1], d = i + 2 < n ? points[i + 2] : after;
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	float Ease(float t)
	{
		const float s = 1.70158f;
		switch (easeType)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
