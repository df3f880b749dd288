// Stand-in for the Unity engine: cameras, colliders and ray casts, renderers, animation, audio, particles and GUI.
// Nothing is drawn or heard: these keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	// an orthographic camera looking along +z: screen pixels map onto world units around its position
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				Camera[] cameras = Object.FindObjectsOfType<Camera>();
				// When no camera carries the MainCamera tag this falls back to any camera found,
				// where Unity gives null.
				return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		/// <summary>
		/// Both screen conversions ignore the camera's rotation, which Unity takes into account.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				// The box ignores the transform's rotation, whereas Unity's bounds enclose the
				// rotated box.
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>
		/// A mask of -1 also hits colliders on the Ignore Raycast layer, which Unity's default mask
		/// skips. Each hit is tested against the collider's bounds box, not its shape.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, -1); }

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, -1); }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float distance;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.bounds.IntersectRay(ray, out distance) && distance <= maxDistance)
				{
					hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) });
				}
			}
			return hits.ToArray();
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		/// <summary>
		/// Reading material gives the shared one; Unity instead gives this renderer its own copy on
		/// first read.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// reads the size from a PNG header; other images keep the size given
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0) return false;
			data = bytes;
			if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			}
			return true;
		}

		/// <summary>
		/// Gives back the bytes last loaded, PNG or not, and null before any load, where Unity
		/// encodes the pixels anew.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class RuntimeAnimatorController : Object { }

	public class Avatar : Object { }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;
		public bool IsName(string name) { return state == name; }
		public bool IsTag(string tag) { return state == tag; }
	}

	// with no clips here, each state lasts one second and its tag is its name; as the fish's controller, "dead" set leads
	// from any state into the dead state
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = "";
		float stateTime;
		public float speed = 1f;
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;

		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public static int StringToHash(string name)
		{
			// string.GetHashCode is not Unity's hash, so hash numbers taken from Unity will not
			// match these.
			int hash = name.GetHashCode();
			names[hash] = name;
			return hash;
		}

		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name;
			Play(names.TryGetValue(stateNameHash, out name) ? name : stateNameHash.ToString(), layer, normalizedTime);
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }

		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = normalizedTime;
		}

		public void SetBool(string name, bool value) { bools[name] = value; if (name == "dead" && value) Play(name); }

		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = stateTime };
		}

		public void Update(float deltaTime) { stateTime += deltaTime * speed; }

		void LateUpdate() { Update(Time.deltaTime); }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		float startedAt = -1f;
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;

		public bool isPlaying { get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length); } }

		public void Play() { startedAt = Time.time; }

		public void Stop() { startedAt = -1f; }

		/// <summary>
		/// Plays nothing and leaves isPlaying unchanged, where Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
	}

	// plays for its duration, then stops
	public class ParticleSystem : Component
	{
		float startedAt = -1f;
		public float duration = 1f;
		public bool loop;

		public bool isPlaying { get { return startedAt >= 0f && (loop || Time.time - startedAt < duration); } }

		public void Play() { startedAt = Time.time; }

		public void Stop() { startedAt = -1f; }
	}

	public sealed class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public sealed class GUILayoutOption { }

	// nothing is drawn and nothing is clicked in the immediate-mode GUI here
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
