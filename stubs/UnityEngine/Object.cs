// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform): the members the scripts in src/ call, and the engine rules of
// ../shared/SCENE.md. The host in example/ builds the scene with it. Nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object tests false and equals null, as in the engine.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return (!a && !b) || ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original) { return Engine.Clone ((GameObject)original); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }

		// Takes effect at the end of the frame; null and already destroyed objects are ignored.
		public static void Destroy (Object obj) { if (obj) Engine.pendingDestroy.Add (obj); }

		internal Object Shallow () { return (Object)MemberwiseClone (); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		// Passing typeof(RectTransform) gives a UI object, as in the engine.
		public GameObject (string name, params Type[] types) {
			this.name = name;
			transform = (Transform)AddComponent (types.Contains (typeof (RectTransform)) ? typeof (RectTransform) : typeof (Transform));
			foreach (Type t in types.Where (t => t != typeof (RectTransform))) AddComponent (t);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			// Public List<> fields start as empty lists, as the engine's serializer leaves them.
			foreach (var f in type.GetFields ().Where (f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof (List<>))) {
				f.SetValue (c, Activator.CreateInstance (f.FieldType));
			}
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () {
			return Walk ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		// This object and every descendant, depth first, active or not.
		internal IEnumerable<GameObject> Walk () {
			return new [] { this }.Concat (transform.children.SelectMany (c => c.gameObject.Walk ()));
		}

		// Active scene objects only.
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
	}

	// Position is the parent's position plus localPosition; rotation and scale are not composed.
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public void SetParent (Transform newParent, bool worldPositionStays) {
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			if (worldPositionStays) position = world;
		}

		public void Translate (float x, float y, float z) { localPosition = localPosition + new Vector3 (x, y, z); }

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
