// Stand-in for Unity's UI module (UnityEngine.UI Text, Image, Button) and the event a button runs
// on click. The host in example/ sets a button's listeners, as the scene would, and clicks it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
	public class Graphic : Component {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite overrideSprite;
	}

	public class Button : Component {
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.Events {
	// Listeners are a target and a method name, so a copied button calls the copied targets.
	public class UnityEvent {
		List<(Object target, string method)> listeners = new List<(Object, string)> ();

		public void AddListener (Object target, string method) { listeners.Add ((target, method)); }
		public void Invoke () {
			foreach (var l in listeners.Where (l => l.target)) Engine.Call (l.target, l.method, null);
		}
		internal UnityEvent Copy (Dictionary<Object, Object> map) {
			UnityEvent copy = new UnityEvent ();
			foreach (var l in listeners) copy.AddListener (map.TryGetValue (l.target, out Object t) ? t : l.target, l.method);
			return copy;
		}
	}
}
