// Stand-in for the Unity engine: Object (with Unity's null semantics for destroyed objects), ScriptableObject,
// Instantiate (a copy of the object, its children and its components' fields) and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && !this; }

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Player.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless that
			// argument is true.
			if (obj) Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Player.Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)));
			}
			return found.ToArray();
		}

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		/// <summary>
		/// instantiateInWorldSpace is ignored here: the copy always keeps its local position,
		/// rotation and scale under the parent. In Unity, true keeps the world values of the
		/// original instead.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Clone(original, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T copy = (T)Clone(original, parent, true);
			Transform t = copy is GameObject ? (copy as GameObject).transform : (copy as Component).transform;
			t.position = position;
			t.rotation = rotation;
			Player.Activate(t.gameObject);
			return copy;
		}

		public static Object Instantiate(Object original) { return Clone(original, null); }

		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Instantiate<Object>(original, position, rotation, parent); }

		static Object Clone(Object original, Transform parent, bool holdAwake = false)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = CopyHierarchy(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (parent != null) clone.transform.SetParentSilently(parent, false);
			if (!holdAwake) Player.Activate(clone);
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.activeSelfValue = source.activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = copy.CreateComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)n).enabledValue = ((Behaviour)c).enabledValue;
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.SetParentSilently(copy.transform, false);
			}
			return copy;
		}

		// the serialized fields the scripts declare (public or [SerializeField], no delegates), with references
		// inside the copied hierarchy pointed at the copies
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object value = f.GetValue(from);
					f.SetValue(to, Remap(value, map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null && array.Rank == 1 && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
		#endregion
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Player.Call(so, "Awake");
			Player.Call(so, "OnEnable");
			return so;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyAttribute : Attribute { }

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
