// Stand-in for the Unity engine's scripting types: only the members that the scripts, the example
// and the tests call, with true vector and rotation maths. Nothing is rendered, heard or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null test here; Unity's operator also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool (Object o) { return o != null; }

		/// <summary>Objects of the type among the active game objects and their components.</summary>
		public static Object[] FindObjectsOfType (Type type) {
			return Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components.Prepend<Object> (o)).Where (type.IsInstanceOfType).ToArray ();
		}
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is taken here; Unity throws when a tag not defined in the project is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}
		public void SetActive (bool value) { activeSelf = value; }
		/// <summary>
		/// Unity calls Awake at once for a behaviour added to an active object; here it waits for
		/// the engine's next Wake.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this, name = name };
			components.Add (component);
			return component;
		}
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		/// <summary>Calls the named method on each behaviour of this object.</summary>
		public void SendMessage (string method, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (b, method, value);
		}
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.activeSelf && o.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) { return Engine.objects.FirstOrDefault (o => o.activeSelf && o.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void Invoke (string method, float delay) { Engine.Schedule (this, method, delay); }
		public void StartCoroutine (System.Collections.IEnumerator routine) { Engine.Step (routine); }
		public static void print (object message) { Console.Error.WriteLine (message); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			float flat = MathF.Sqrt (d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler (-MathF.Atan2 (d.y, flat) * Mathf.Rad2Deg, MathF.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3 (a.x * k, a.y * k, a.z * k); }
		public override string ToString () { return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})"); }
	}

	/// <summary>A unit quaternion; Euler angles turn about z, then x, then y, as Unity's do.</summary>
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float length = axis.magnitude, half = angle * Mathf.Deg2Rad / 2;
			if (length < 1e-6f)
				return identity;
			Vector3 v = axis * (MathF.Sin (half) / length);
			return new Quaternion (v.x, v.y, v.z, MathF.Cos (half));
		}
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, Vector3.forward);
		}
		public Vector3 eulerAngles {
			get {
				float pitch = MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1f, 1f));
				float yaw = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}
		static float Degrees (float radians) { return (radians * Mathf.Rad2Deg % 360 + 360) % 360; }
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0f, 1f); }
	}

	public class Camera : Component {
		public float fieldOfView = 60;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 1, FreezeRotation = 2 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public void PlayOneShot (AudioClip clip) { }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape }

	/// <summary>The host sets the key pressed in the next frame, and the mouse.</summary>
	public static class Input {
		public static KeyCode? keyDown;
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		static bool heldBefore;

		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return GetMouseButton (button) && !heldBefore; }
		internal static void EndFrame () {
			keyDown = null;
			heldBefore = mouseHeld;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static int frameCount;
		/// <summary>
		/// Fixed per frame here; Unity's is the measured time of the last frame times the scale.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
	}

	/// <summary>Held in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) { return ints.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static bool HasKey (string key) { return ints.ContainsKey (key); }
		public static void Save () { }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loaded; } }
		public static void LoadLevel (int index) { SceneManagement.SceneManager.LoadScene (index); }
		/// <summary>Prints the address; nothing is opened or fetched.</summary>
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
		public static void Quit () { Engine.quitting = true; }
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menu) { }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>The scene loads at the end of the current frame.</summary>
		public static void LoadScene (int index) { Engine.pending = index; }
	}
}
