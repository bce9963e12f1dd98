// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which is not on these machines and is not rebuilt:
// only the members that the game scripts use, plus Engine, the player loop a host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine {
	// The host's side: the objects of the loaded scene and the frames that run them.
	public static class Engine {
		public static List<GameObject> Objects = new List<GameObject> ();
		static List<Tuple<MonoBehaviour, IEnumerator, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float>> ();
		static List<Tuple<GameObject, float>> destroys = new List<Tuple<GameObject, float>> ();
		static float now;

		public static void Clear () {
			Objects.Clear ();
			routines.Clear ();
			destroys.Clear ();
		}

		// One frame of the given length: Start once before the first Update, then Update, then the
		// coroutines and the delayed Destroys that have fallen due in scaled time.
		public static void Frame (float seconds) {
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			foreach (GameObject g in Objects.ToArray ())
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour> ())
					if (b.enabled && g.activeInHierarchy && Objects.Contains (g)) {
						if (!b.started) {
							b.started = true;
							Call (b, "Start");
						}
						Call (b, "Update");
					}
			// A coroutine goes on while its owner stays in the scene, even inactive, unlike Unity,
			// which stops it when the object is deactivated.
			foreach (var r in routines.ToArray ())
				if (r.Item3 <= now && routines.Remove (r) && Objects.Contains (r.Item1.gameObject))
					Step (r.Item1, r.Item2);
			foreach (var d in destroys.ToArray ())
				if (d.Item2 <= now && destroys.Remove (d))
					Destroy (d.Item1, 0);
		}

		static void Call (MonoBehaviour b, string method) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (m != null)
					m.Invoke (b, null);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}

		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add (Tuple.Create (owner, routine, now + (wait == null ? 0 : wait.seconds)));
			}
		}

		internal static void Destroy (GameObject g, float t) {
			if (t > 0)
				destroys.Add (Tuple.Create (g, now + t));
			else
				Objects.RemoveAll (o => o.transform.IsChildOf (g.transform));
		}
	}

	public class Object {
		public string name;

		public override string ToString () {
			return name;
		}

		public static void Destroy (Object obj, float t = 0) {
			// Takes GameObjects only, unlike Unity, which also destroys components; with t 0 the
			// object and its children leave at once, not after the frame's updates as in Unity.
			Engine.Destroy ((GameObject)obj, t);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject o = (GameObject)original;
			// Copies one object, its activeSelf and a shallow copy of each component, not children
			// or parent, unlike Unity, which clones the whole hierarchy.
			GameObject g = new GameObject (o.name + "(Clone)") { tag = o.tag, layer = o.layer };
			g.SetActive (o.activeSelf);
			g.transform.position = position;
			g.transform.rotation = rotation;
			foreach (Component c in o.GetComponents<Component> ())
				g.components.Add (c.CopyTo (g));
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			// The Transform is not in the components list, so GetComponent<Transform> gives null,
			// unlike Unity.
			transform = new Transform { gameObject = this, name = name };
			Engine.Objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			// Calls no OnEnable or OnDisable, unlike Unity.
			activeSelf = value;
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> () {
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// A tag that is not defined gives an empty array, unlike Unity, which throws.
			return Engine.Objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component CopyTo (GameObject g) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = g;
			if (c is MonoBehaviour)
				((MonoBehaviour)c).started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (this, routine);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// A world position only: moving a parent does not move its children, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public bool IsChildOf (Transform other) {
			return this == other || parent != null && parent.IsChildOf (other);
		}

		// Turns forward (+Z) onto the target by the shortest rotation.
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			float m = Vector3.Distance (target.position, position);
			if (m == 0)
				return;
			float x = -d.y / m, y = d.x / m, w = 1 + d.z / m;
			float n = (float)Math.Sqrt (x * x + y * y + w * w);
			rotation = n < 1e-6f ? new Quaternion (0, 1, 0, 0) : new Quaternion (x / n, y / n, 0, w / n);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward {
			get { return new Vector3 (0, 0, 1); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float f) {
			return new Vector3 (a.x * f, a.y * f, a.z * f);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion (0, 0, 0, 1); }
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ", " + w + ")";
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Mathf {
		public static float Floor (float f) {
			return (float)Math.Floor (f);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// Both bounds can come back, as in Unity's float overload.
		public static float Range (float min, float max) {
			return min + (max - min) * random.Next (1001) / 1000f;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public enum KeyCode { E, T }

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	// Editor drawing: nothing to draw here.
	public static class Gizmos {
		public static Color color;

		public static void DrawCube (Vector3 center, Vector3 size) {
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute (string tooltip) {
		}
	}

	public class SerializeField : Attribute {
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		// Set by the host: the build's list of scenes, and what builds the one asked for.
		public static string[] levels = { };
		public static Action<string> build;
		public static int loadedLevel;
		public static string bundleIdentifier = "com.example.game";

		public static NetworkReachability internetReachability {
			get {
				bool up = NetworkInterface.GetAllNetworkInterfaces ().Any (i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback);
				return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}

		public static void LoadLevel (int index) {
			LoadLevel (levels [index]);
		}

		public static void LoadLevel (string name) {
			if (!levels.Contains (name)) {
				Debug.LogError ("Scene '" + name + "' is not in the build");
				return;
			}
			// The old scene is dropped with its coroutines and pending Destroys and the new one
			// built within this call, not at the frame's end as in Unity.
			Engine.Clear ();
			loadedLevel = Array.IndexOf (levels, name);
			build (name);
		}

		public static void OpenURL (string url) {
			// Prints the address instead of opening it.
			Console.WriteLine ("OpenURL " + url);
		}
	}

	// Kept in the file named by PLAYERPREFS_PATH, else PlayerPrefs.txt in the user's config folder.
	public static class PlayerPrefs {
		static string path = Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "PlayerPrefs.txt");
		static Dictionary<string, string> values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split (new[] { '=' }, 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();

		public static int GetInt (string key, int defaultValue) {
			return values.ContainsKey (key) ? int.Parse (values [key]) : defaultValue;
		}

		public static string GetString (string key, string defaultValue) {
			return values.ContainsKey (key) ? values [key] : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values [key] = value.ToString ();
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}

		public static void Save () {
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public struct LayerMask {
		// The built-in layers and the game's own, as its tag settings hold them.
		static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };
		public int value;

		public static int NameToLayer (string layerName) {
			return Array.IndexOf (layers, layerName);
		}

		public static implicit operator int (LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask (int value) {
			return new LayerMask { value = value };
		}
	}

	public class Collider : Component {
	}

	public static class Physics {
		// The box is taken as unrotated; the scripts pass Quaternion.identity.
		public static Collider[] OverlapBox (Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
			// Tests only each collider object's position against the box, not the collider's
			// volume as Unity does.
			return Engine.Objects.Where (g => g.activeInHierarchy && (layerMask >> g.layer & 1) != 0).SelectMany (g => g.GetComponents<Collider> ()).Where (c => {
				Vector3 p = c.transform.position - center;
				return Math.Abs (p.x) <= halfExtents.x && Math.Abs (p.y) <= halfExtents.y && Math.Abs (p.z) <= halfExtents.z;
			}).ToArray ();
		}
	}

	public class Animator : Component {
		public Dictionary<string, object> parameters = new Dictionary<string, object> ();

		public void SetBool (string name, bool value) {
			parameters [name] = value;
		}

		public void SetInteger (string name, int value) {
			parameters [name] = value;
		}

		public bool GetBool (string name) {
			return parameters.ContainsKey (name) && (bool)parameters [name];
		}

		public int GetInteger (string name) {
			return parameters.ContainsKey (name) ? (int)parameters [name] : 0;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;

		public void Play () {
			// isPlaying is never cleared, unlike Unity, where it turns false when the clip ends.
			isPlaying = true;
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Slider : Component {
		public float value;
	}
}
