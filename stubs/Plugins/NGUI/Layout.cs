// Stand-in for NGUI: layout (UIRoot, UIPanel, UIScrollView, SpringPanel, UIGrid, UIWrapContent).
// A panel's clip region is centred on its clipOffset; scrolling moves the panel and shifts the clipOffset back,
// so the region stays in place while the content moves, as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public delegate void OnClippingMoved(UIPanel panel);

	Vector2 mClipOffset;
	public OnClippingMoved onClipMove;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	internal void MoveBy(Vector3 offset)
	{
		transform.localPosition += offset;
		clipOffset = new Vector2(mClipOffset.x - offset.x, mClipOffset.y - offset.y);
	}
}

// moves its panel along its movement when dragged (UICamera.Notify(go, "OnDrag", delta))
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;

	void OnDrag(Vector2 delta)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (!enabled || panel == null) return;
		panel.MoveBy(movement == Movement.Horizontal ? new Vector3(delta.x, 0f, 0f) : new Vector3(0f, delta.y, 0f));
	}
}

// springs its panel to the target position, then turns itself off
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		if (panel != null) panel.MoveBy(after - before);
		else transform.localPosition = after;
	}
}

// lays its children out in cells, at Start and on the frame after it is enabled again, then turns itself off
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// A list of many rows shown with a few children: the children are laid out itemSize apart along the scroll view's
// movement, and a child that leaves the panel's clip region at one end moves to the other, within minIndex..maxIndex
// (no limit when they are equal); UpdateItem fills each child for its place.
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	Transform mTrans;
	UIPanel mPanel;
	protected UIScrollView mScroll;
	bool mHorizontal;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = GetComponentInParent<UIPanel>();
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	// the children in their order along the movement, placed one itemSize apart from the first
	public void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		foreach (Transform t in mTrans) mChildren.Add(t);
		if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	public void WrapContent()
	{
		if (mPanel == null || mScroll == null) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector2 clip = mPanel.clipOffset;
		Vector3 center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
			if (shift == 0f)
			{
				if (mFirstTime) UpdateItem(t, i);
				continue;
			}
			if (mHorizontal) pos.x += shift;
			else pos.y += shift;
			int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
			if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
			{
				t.localPosition = pos;
				UpdateItem(t, i);
			}
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = mScroll.movement == UIScrollView.Movement.Vertical
			? Mathf.RoundToInt(item.localPosition.y / itemSize)
			: Mathf.RoundToInt(item.localPosition.x / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
