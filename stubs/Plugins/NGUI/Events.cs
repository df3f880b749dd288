// Stand-in for NGUI: the event system (UICamera with its touch, UIEventListener).
// There is no pointer here: UICamera.Notify is the touch. It sends the event (OnClick, OnPress(bool), OnDrag(Vector2) ...)
// to the object with SendMessage, as NGUI does, and so reaches the object's scripts and its UIEventListener.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	// the touch being handled; a run or a test sets its pos before a Notify
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	// the camera that draws the UI: the one with the first UICamera
	public static Camera mainCamera
	{
		get
		{
			UICamera ui = FindObjectOfType<UICamera>();
			return ui != null ? ui.GetComponent<Camera>() : null;
		}
	}

	// An inactive object, or one whose collider is off (a disabled button), takes no touch.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		Collider col = go.GetComponent<Collider>();
		UIButton button = go.GetComponent<UIButton>();
		if ((col != null && !col.enabled) || (button != null && !button.isEnabled)) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
