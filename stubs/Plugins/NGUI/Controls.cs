// Stand-in for NGUI: the controls (UIButton, UIInput, UIToggle, UIToggledObjects, UIProgressBar, UIPopupList).
// They keep their values; there is no keyboard or pointer here, a click comes through UICamera.Notify.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	string mNormalSprite;
	public string hoverSprite;

	// the sprite shown while the button is enabled, on the button's own UISprite
	public string normalSprite
	{
		get
		{
			UISprite sprite = GetComponent<UISprite>();
			return mNormalSprite ?? (sprite != null ? sprite.spriteName : null);
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && isEnabled) sprite.spriteName = value;
		}
	}

	// as in NGUI, a disabled button has its collider off, so it takes no touch
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public int characterLimit;
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	bool mIsActive = true;
	bool mStarted;

	// before Start the value is the starting state, as in NGUI
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { Set(value); }
	}

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	public void Set(bool state, bool notify = true)
	{
		if (!mStarted)
		{
			mIsActive = startsActive = state;
			return;
		}
		if (mIsActive == state) return;
		mIsActive = state;
		if (!notify) return;
		foreach (UIToggledObjects t in GetComponents<UIToggledObjects>()) t.Toggle(state);
	}
}

// shows its objects while the toggle beside it is on
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	internal void Toggle(bool value)
	{
		if (!enabled) return;
		foreach (GameObject go in activate)
		{
			if (go != null) go.SetActive(value);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public UIWidget foregroundWidget;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;

	// with nothing chosen, the first item is shown
	void Start()
	{
		if (string.IsNullOrEmpty(value) && items.Count > 0) value = items[0];
	}
}
