// Stand-in for the Unity engine (UnityEngine): the loaded scene of GameObjects and components, the
// frame loop that sends the scripts their messages, and the engine types the scripts call. The host
// (example/) builds the scenes and drives the frames through Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The scene and the frame loop [host].
	/// </summary>
	public static class Engine
	{
		internal class Timer
		{
			internal MonoBehaviour owner;
			internal double due;
			internal int frame;
			internal string method;
			internal IEnumerator routine;
			internal AsyncOperation load;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject> ();
		internal static readonly List<Timer> timers = new List<Timer> ();
		internal static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>> ();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		internal static double now;
		static int frame;

		/// <summary>
		/// Advances game time by seconds, in frames of 0.02 s.
		/// </summary>
		public static void Run (float seconds)
		{
			for (int n = (int)Math.Round (seconds / 0.02f); n > 0; n--)
				Frame ();
		}

		/// <summary>
		/// Awake comes at the start of the first frame after an object is made, unlike Unity, which
		/// calls it as soon as an active object's component is added or loaded.
		/// </summary>
		static void Frame ()
		{
			frame++;
			now += 0.02 * Time.timeScale;
			// Objects that an Awake turns on wake in the same frame.
			for (bool woke = true; woke;) {
				woke = false;
				foreach (var b in Live ())
					if (!b.awoken) {
						b.awoken = woke = true;
						Send (b, "Awake");
					}
			}
			foreach (var b in Live ())
				if (b.awoken && !b.started && b.enabled) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (var b in Live ())
				if (b.started && b.enabled)
					Send (b, "Update");
			foreach (var b in Live ())
				if (b.started && b.enabled)
					Send (b, "LateUpdate");
			// Coroutines resume here, after every LateUpdate, unlike Unity, which resumes them
			// after Update and before LateUpdate.
			foreach (var t in timers.ToArray ()) {
				if (!t.owner)
					timers.Remove (t);
				else if (t.frame < frame && now >= t.due - 1e-6 && (t.load == null || t.load.isDone)) {
					if (t.routine != null)
						Step (t);
					else {
						timers.Remove (t);
						Send (t.owner, t.method);
					}
				}
			}
			foreach (var d in doomed.ToArray ())
				if (now >= d.Value - 1e-6) {
					doomed.Remove (d);
					Remove (d.Key as GameObject);
				}
			if (pendingScene != null)
				Load ();
		}

		static IEnumerable<MonoBehaviour> Live ()
		{
			foreach (var go in objects.ToArray ())
				foreach (var c in go.components.ToArray ())
					if (c is MonoBehaviour b && go && go.activeInHierarchy)
						yield return b;
		}

		internal static IEnumerable<GameObject> Visible ()
		{
			return objects.Where (go => go.activeInHierarchy);
		}

		internal static void Send (MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo method;
			if (!messages.TryGetValue ((b.GetType (), name), out method))
				messages [(b.GetType (), name)] = method = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 1 ? new [] { arg } : null, null);
		}

		internal static void Step (Timer t)
		{
			t.frame = frame;
			if (!t.routine.MoveNext ()) {
				timers.Remove (t);
				return;
			}
			var wait = t.routine.Current as WaitForSeconds;
			t.due = now + (wait != null ? wait.seconds : 0);
			t.load = t.routine.Current as AsyncOperation;
		}

		internal static void Remove (GameObject go)
		{
			if (!go)
				return;
			foreach (var child in go.transform.children.ToArray ())
				Remove (child.gameObject);
			go.destroyed = true;
			foreach (var c in go.components)
				c.destroyed = true;
			objects.Remove (go);
			kept.Remove (go);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove (go.transform);
		}

		static void Load ()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToArray ()) {
				var root = go.transform;
				while (root.parent != null)
					root = root.parent;
				if (!kept.Contains (root.gameObject))
					Remove (go);
			}
			SceneManager.Builder (scene);
			if (pendingLoad != null)
				pendingLoad.isDone = true;
			pendingLoad = null;
		}
	}

	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		/// <summary>
		/// False once destroyed.
		/// </summary>
		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// The clone gets only the name and tag, with no components or children of the source,
		/// unlike Unity, which copies the whole object.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var source = (GameObject)original;
			var clone = new GameObject (source.name + "(Clone)") { tag = source.tag };
			clone.transform.SetParent (parent);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.doomed.Add (new KeyValuePair<Object, double> (obj, Engine.now + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			Engine.kept.Add ((GameObject)target);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return Engine.Visible ().Select (go => go.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag that
		/// is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// This stub sends no OnEnable or OnDisable, unlike Unity, which sends them when the active
		/// state changes.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
		}

		// [host]
		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		// [host] Delivers the message to every MonoBehaviour on the object.
		public void SendMessage (string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Send (b, methodName, value);
		}

		// [host]
		public static GameObject Find (string name)
		{
			return Engine.Visible ().FirstOrDefault (go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.Visible ().FirstOrDefault (go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.Visible ().Where (go => go.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print (object message)
		{
			Console.WriteLine (message);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.timers.Add (new Engine.Timer { owner = this, method = methodName, due = Engine.now + time });
		}

		/// <summary>
		/// Runs the routine at once up to its first yield, then steps it in the frame loop.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var t = new Engine.Timer { owner = this, routine = routine };
			Engine.timers.Add (t);
			Engine.Step (t);
			return new Coroutine ();
		}
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform> ();
		/// <summary>
		/// Position is stored per transform and does not follow the parent, unlike Unity, where a
		/// child's world position moves with its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public int childCount { get { return children.Count; } }

		// [host]
		public void SetParent (Transform p)
		{
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string n)
		{
			return children.FirstOrDefault (c => c.gameObject.name == n);
		}

		/// <summary>
		/// Turns forward towards the target, keeping world up (no roll).
		/// </summary>
		public void LookAt (Transform target)
		{
			var d = target.position - position;
			rotation = Quaternion.Euler (
				(float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI),
				(float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		internal static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	/// <summary>
	/// A unit quaternion; Euler angles in Unity's order: Z, then X, then Y.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis (new Vector3 (0, 1, 0), y) * Axis (new Vector3 (1, 0, 0), x) * Axis (new Vector3 (0, 0, 1), z);
		}

		static Quaternion Axis (Vector3 axis, float degrees)
		{
			var half = degrees * Math.PI / 360;
			var v = axis * (float)Math.Sin (half);
			return new Quaternion (v.x, v.y, v.z, (float)Math.Cos (half));
		}

		public Vector3 eulerAngles {
			get {
				double m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3 (Degrees (Math.Asin (Math.Clamp (-m12, -1, 1))), Degrees (Math.Atan2 (m02, m22)), Degrees (Math.Atan2 (m10, m11)));
			}
		}

		static float Degrees (double radians)
		{
			var d = radians * 180 / Math.PI;
			return (float)(d < 0 ? d + 360 : d);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		/// <summary>
		/// Lerp between angles in degrees, the shortest way round.
		/// </summary>
		public static float LerpAngle (float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180)
				delta -= 360;
			return a + delta * Math.Clamp (t, 0f, 1f);
		}
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed gives the same sequence on every run, unlike Unity, which seeds at
		/// startup from a changing value.
		/// </summary>
		static readonly System.Random source = new System.Random (1);

		public static int Range (int min, int max)
		{
			return source.Next (min, max);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime is fixed at 0.02 s times the scale, unlike Unity, where it is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	/// <summary>
	/// Settings in memory; a missing key reads as 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Settings live only in memory for the process, unlike Unity, which saves them to disk.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key)
		{
			object v;
			return values.TryGetValue (key, out v) && v is int i ? i : 0;
		}

		public static string GetString (string key)
		{
			object v;
			return values.TryGetValue (key, out v) && v is string s ? s : "";
		}

		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Resources
	{
		/// <summary>
		/// The prefabs are missing art: a blank placeholder named after the asset, kept out of the scene.
		/// </summary>
		public static Object Load (string path)
		{
			var asset = new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
			Engine.objects.Remove (asset);
			return asset;
		}
	}

	public static class Application
	{
		public static void LoadLevel (string name)
		{
			SceneManager.LoadScene (name);
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// isPlaying stays true once Play runs, unlike Unity, where it turns false when the clip
		/// ends.
		/// </summary>
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
			Console.WriteLine ("sound " + gameObject.name);
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collision (GameObject gameObject, ContactPoint[] contacts)
		{
			this.gameObject = gameObject;
			this.contacts = contacts;
		}

		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }
	}

	public struct ContactPoint
	{
		public ContactPoint (Vector3 point)
		{
			this.point = point;
		}

		public Vector3 point { get; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine
	{
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute (string menuName)
		{
		}
	}
}
