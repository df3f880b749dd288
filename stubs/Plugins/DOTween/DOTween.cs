// Stand-in for DOTween (Demigiant, namespace DG.Tweening): Transform.DORotate with RotateMode.FastBeyond360 and
// SetEase. The tweens run on one hidden "[DOTween]" object's Update, as DOTween's own DOTweenComponent does;
// a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	// Unset takes DOTween's default ease, OutQuad
	public enum Ease { Unset = 0, Linear = 1, OutQuad = 6 }

	// FastBeyond360: the rotation goes the full way to the end angles, more than a turn if they say so
	public enum RotateMode { FastBeyond360 = 1 }

	public abstract class Tween
	{
		internal Ease ease;
		internal float duration, elapsed;
		internal UnityEngine.Object target;
		internal Action<float> apply;

		// one frame; false once done
		internal bool Step(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			apply(ease == Ease.Linear || t >= 1f ? t : t * (2f - t));
			return t < 1f;
		}
	}

	public class Tweener : Tween
	{
		internal Tweener() { }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 start = target.eulerAngles;
			var tween = new Tweener { target = target, duration = duration };
			tween.apply = t => target.eulerAngles = start + (endValue - start) * t;
			DOTweenComponent.Add(tween);
			return tween;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (!instance)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			instance.tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.target || !tween.Step(Time.deltaTime)) tweens.Remove(tween);
			}
		}
	}
}
