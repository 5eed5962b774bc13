// Stand-in for the Unity engine's player loop and the static services the scripts call (Time,
// Input, Screen, Application, Debug, Resources, PlayerPrefs). The host in example/ builds the
// scene, calls Engine.Frame once a frame and, playing the physics engine's part, sends contact
// and mouse messages with Engine.Send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> pendingDestroy = new List<Object> ();
		static bool running;
		static float fixedTime;

		public static IReadOnlyList<GameObject> sceneObjects { get { return objects; } }
		// Exceptions the scripts threw; the engine logs them and goes on with the frame.
		public static List<Exception> errors = new List<Exception> ();

		// Empties the scene and the static services, for a new start in the same process.
		public static void Reset () {
			objects.Clear (); pendingDestroy.Clear (); errors.Clear ();
			running = false; fixedTime = 0;
			Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Input.Clear ();
			Resources.assets.Clear (); AudioListener.volume = 1;
			Social.Clear (); Purchasing.AppStore.owned.Clear ();
		}

		// Awake and Start where due, FixedUpdate each fixed step of scaled time, the host's events
		// (clicks and contacts), Update, then the frame's input ends and its destroys take effect.
		public static void Frame (Action events = null) {
			running = true;
			Each ("Awake", b => !b.awoken, b => b.awoken = true);
			Each ("Start", b => !b.started, b => b.started = true);
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
				Time.inFixedStep = true;
				Each ("FixedUpdate", b => b.started, b => { });
				Time.inFixedStep = false;
			}
			events?.Invoke ();
			Each ("Update", b => b.started, b => { });
			Input.Clear ();
			foreach (Object o in pendingDestroy.ToList ()) Remove (o);
			pendingDestroy.Clear ();
		}

		static void Each (string message, Func<MonoBehaviour, bool> due, Action<MonoBehaviour> mark) {
			foreach (MonoBehaviour b in objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ()) {
				if (b && b.gameObject.activeInHierarchy && due (b)) {
					mark (b);
					Call (b, message, null);
				}
			}
		}

		// Sends a message to the active scripts of one object, as the engine does for contacts and
		// clicks.
		public static void Send (GameObject target, string message, object argument = null) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ()) {
				if (b && target.activeInHierarchy) Call (b, message, argument);
			}
		}

		internal static void Call (Object target, string method, object argument) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { argument });
			} catch (TargetInvocationException e) {
				errors.Add (e.InnerException);
				Debug.Log (e.InnerException.GetType ().Name + " in " + target.GetType ().Name + "." + method + ": " + e.InnerException.Message);
			}
		}

		// Copies the hierarchy with its components and field values; references into the copied
		// hierarchy point at the copies. Awake runs on the copy before it is returned.
		internal static GameObject Clone (GameObject original) {
			var map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject copy = Copy (original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v is Object o && map.ContainsKey (o)) f.SetValue (c, map [o]);
						if (v is Events.UnityEvent e) f.SetValue (c, e.Copy (map));
					}
				}
			}
			if (running) {
				foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour> ()) {
					b.awoken = true;
					Call (b, "Awake", null);
				}
			}
			return copy;
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = (GameObject)source.Shallow ();
			map [source] = go;
			go.components = new List<Component> ();
			foreach (Component c in source.components) {
				Component k = (Component)c.Shallow ();
				k.gameObject = go;
				if (k is MonoBehaviour b) b.awoken = b.started = false;
				map [c] = k;
				go.components.Add (k);
			}
			go.transform = (Transform)map [source.transform];
			go.transform.children = new List<Transform> ();
			go.transform.parentTransform = null;
			go.transform.SetParent (parent, false);
			objects.Add (go);
			foreach (Transform child in source.transform.children) Copy (child.gameObject, go.transform, map);
			return go;
		}

		static void Remove (Object o) {
			if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else if (o is GameObject g && !g.destroyed) {
				g.transform.SetParent (null, true);
				foreach (GameObject d in g.Walk ().ToList ()) {
					d.destroyed = true;
					d.components.ForEach (k => k.destroyed = true);
					objects.Remove (d);
				}
			}
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;
		public static float unscaledDeltaTime { get { return 1f / 60; } }
		// Inside FixedUpdate it is the fixed step, as in the engine.
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
	}

	public enum KeyCode { Escape }

	// The host taps the mouse button down, or holds a key, for one frame.
	public static class Input {
		static bool mouseDown;
		static KeyCode? heldKey;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetKey (KeyCode key) { return heldKey == key; }
		public static void Tap (float x, float y) { mouseDown = true; mousePosition = new Vector3 (x, y, 0); }
		public static void Hold (KeyCode key) { heldKey = key; }
		internal static void Clear () { mouseDown = false; heldKey = null; }
	}

	public enum ScreenOrientation { Portrait }

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		public static ScreenOrientation orientation;
	}

	public static class Application {
		public static int targetFrameRate;
		public static void OpenURL (string url) { Debug.Log ("open URL " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void DrawRay (Vector3 start, Vector3 direction, Color color) { }
	}

	// The host adds the prefabs and assets; names are not case-sensitive, and LoadAll returns a
	// folder's assets in the order they were added.
	public static class Resources {
		internal static List<(string path, Object asset)> assets = new List<(string, Object)> ();

		public static void Add (string path, Object asset) {
			assets.Add ((path, asset));
			if (asset is GameObject g) foreach (GameObject d in g.Walk ()) Engine.objects.Remove (d);
		}
		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type type) {
			return assets.FirstOrDefault (a => string.Equals (a.path, path, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType (a.asset)).asset;
		}
		public static Object[] LoadAll (string folder) {
			return assets.Where (a => a.path.StartsWith (folder, StringComparison.OrdinalIgnoreCase)).Select (a => a.asset).ToArray ();
		}
	}

	// Kept in a plain text file, one "key=value" a line, written on every change; with no file
	// open the values live in memory only.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static void Open (string path) {
			file = path;
			values.Clear ();
			if (path != null && File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path).Where (l => l.Contains ('='))) {
					values [line.Substring (0, line.IndexOf ('=')).Trim ()] = line.Substring (line.IndexOf ('=') + 1).Trim ();
				}
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return values.TryGetValue (key, out string v) && int.TryParse (v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}
		public static float GetFloat (string key, float defaultValue = 0) {
			return values.TryGetValue (key, out string v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static string GetString (string key, string defaultValue = "") {
			return values.TryGetValue (key, out string v) ? v : defaultValue;
		}
		public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, value.ToString ("R", CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set (key, value); }

		static void Set (string key, string value) {
			if (values.TryGetValue (key, out string old) && old == value) return;
			values [key] = value;
			if (file != null) File.WriteAllLines (file, values.Select (kv => kv.Key + "=" + kv.Value));
		}
	}
}
