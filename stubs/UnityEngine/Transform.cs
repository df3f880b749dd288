// Stand-in for the Unity engine: Transform keeps its parent, children and local position, rotation and scale,
// and works out the world values from its parents.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Each transform keeps a parent, an ordered child list and local position, rotation and scale;
	/// world position, rotation and scale are worked out on each read by recursing up the parent
	/// chain. SetParent passes the previous activeInHierarchy value to
	/// Player.HierarchyActivityChanged after reparenting, while SetParentSilently reparents without
	/// that call.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			SetParentSilently(p, worldPositionStays);
			Player.HierarchyActivityChanged(gameObject, was);
		}

		internal void SetParentSilently(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = p;
			if (p != null)
			{
				p.children.Add(this);
				gameObject.keptOnLoad = false;
			}
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>
		/// A transform with no parent always gives 0 in this stub, unlike Unity, which gives its
		/// index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			// On a transform with no parent this stub does nothing, unlike Unity, which reorders
			// it among the scene's root objects.
			if (parentValue == null) return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(Mathf.Clamp(index, 0, parentValue.children.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentValue) if (t == p) return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.SetParent(null, true);
		}

		#region World space
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public void LookAt(Transform target) { LookAt(target.position); }
		#endregion
	}
}
