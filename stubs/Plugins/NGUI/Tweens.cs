// Stand-in for NGUI: the tweens (UITweener, TweenAlpha, TweenPosition, TweenScale) and UIPlayTween.
// A tween runs in Update, from its from value to its to value over its duration (after its delay),
// and with Style.Once turns itself off at the end value.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;

	float mFactor;
	float mDirection = 1f;
	float mStartTime;
	bool mStarted;

	// sets the tweened value at factor 0..1 between from and to
	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			enabled = false;
		}
		OnUpdate(mFactor);
	}

	// plays on from where it is, towards to (forward) or back towards from
	internal void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	protected static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.delay = delay;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	// a tween of no duration is at its end at once
	protected void EndAtOnce()
	{
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
	}
}

// the alpha of the widget on the object (or under it)
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	UIWidget Widget
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w : GetComponentInChildren<UIWidget>();
		}
	}

	public float value
	{
		get
		{
			UIWidget w = Widget;
			return w != null ? w.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = Widget;
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndAtOnce();
		return comp;
	}
}

// the local position
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndAtOnce();
		return comp;
	}
}

// the local scale
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.EndAtOnce();
		return comp;
	}
}

// plays the tweens on its target (its own object when none is set), forward or back
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in go.GetComponents<UITweener>()) tw.Play(forward);
	}
}
