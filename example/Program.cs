// The engine's part for a player at a terminal: builds the scene, runs its first frame, then reads
// commands, one a line, from standard input; after each it prints the game's status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Runs one frame before the first status line so every script's Awake and Start have run.
	/// </summary>
	public static void Main () {
		// Invariant culture makes float.Parse read "1.5", and vectors print with a dot, whatever
		// the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// PLAYERPREFS picks the file, else playerprefs.txt; values already saved there are read
		// back in, so they carry over between runs.
		PlayerPrefs.Open (Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "playerprefs.txt");
		Scene.Build ();
		Engine.Frame ();
		Console.WriteLine (Status ());
		for (string line; (line = Console.ReadLine ()) != null;) {
			// Skipped without echo or status; passed to Run, the empty word list would fail on
			// words[0].
			if (line.Trim () == "") continue;
			Console.WriteLine ("> " + line.Trim ());
			try {
				Run (line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				// Bad numbers, missing arguments and unknown commands or names are reported and
				// the loop goes on; exceptions scripts throw inside their messages are logged by
				// Engine.Call instead.
				Console.WriteLine ("error: " + e.Message);
			}
			Console.WriteLine (Status ());
		}
	}

	static GameState gameState { get { return GameObject.Find ("GameState").GetComponent<GameState> (); } }

	/// <summary>
	/// frames and look act and return at once; every other command sets input or an events
	/// callback, then runs one frame, where the callback runs between FixedUpdate and Update.
	/// </summary>
	public static void Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Read before the switch, so every command needs the GameState object and its player.
		GameObject player = gameState.player.gameObject;
		Action events = null;
		switch (words [0]) {
		case "frames":
			for (int i = int.Parse (words [1]); i > 0; i--) Engine.Frame ();
			return;
		case "tap":
			// Both coordinates are needed: "tap 100" ignores its one number and taps the centre,
			// (540, 960).
			Input.Tap (words.Length > 2 ? float.Parse (words [1]) : Screen.width / 2, words.Length > 2 ? float.Parse (words [2]) : Screen.height / 2);
			break;
		case "escape":
			Input.Hold (KeyCode.Escape);
			break;
		case "press":
			// Only active objects with a Button match, so a same-named label is passed over.
			events = Named (words [1], g => g.GetComponent<Button> () != null).GetComponent<Button> ().onClick.Invoke;
			break;
		case "click":
			GameObject clicked = Named (words [1], g => true);
			events = () => Engine.Send (clicked, "OnMouseDown");
			break;
		case "hit":
		case "leave":
			GameObject other = Tagged (words [1]);
			events = () => {
				// hit sends enter then stay in one frame, leave only exit; for each message the
				// player hears first, each side getting a Collision2D naming the other.
				foreach (string message in words [0] == "hit" ? new [] { "OnCollisionEnter2D", "OnCollisionStay2D" } : new [] { "OnCollisionExit2D" }) {
					Engine.Send (player, message, new Collision2D (other));
					Engine.Send (other, message, new Collision2D (player));
				}
			};
			break;
		case "enter":
			Collider2D trigger = Tagged (words [1]).GetComponent<Collider2D> ();
			events = () => Engine.Send (player, "OnTriggerEnter2D", trigger);
			break;
		case "move":
			player.transform.position = new Vector3 (float.Parse (words [1]), float.Parse (words [2]), 0);
			break;
		case "look":
			// Prefabs given to Resources are no longer in sceneObjects, so they are not listed.
			foreach (GameObject root in Engine.sceneObjects.Where (g => g.transform.parent == null && g.activeSelf).ToList ()) Look (root, "");
			return;
		default:
			throw new ArgumentException ("unknown command " + words [0]);
		}
		Engine.Frame (events);
	}

	static GameObject Named (string name, Func<GameObject, bool> fits) {
		// First match in scene order; objects under an inactive parent are skipped.
		return Engine.sceneObjects.FirstOrDefault (g => g.name == name && g.activeInHierarchy && fits (g)) ?? throw new ArgumentException ("no active " + name);
	}

	static GameObject Tagged (string tag) {
		return GameObject.FindGameObjectsWithTag (tag).FirstOrDefault () ?? throw new ArgumentException ("nothing tagged " + tag);
	}

	// Each active object: name, tag, layer, position, scale and UI size, then its text or colour.
	static void Look (GameObject g, string indent) {
		RectTransform rect = g.GetComponent<RectTransform> ();
		string line = indent + g.name + " tag=" + g.tag + " layer=" + g.layer + " pos=" + (Vector2)g.transform.position +
			" scale=" + (Vector2)g.transform.localScale + (rect != null ? " size=" + rect.sizeDelta : "");
		if (g.GetComponent<Text> () is Text text) line += " text=\"" + text.text + "\" color=" + text.color;
		if (g.GetComponent<Image> () is Image image) line += " color=" + image.color + (image.overrideSprite ? " sprite=" + image.overrideSprite.name : "");
		if (g.GetComponent<SpriteRenderer> () is SpriteRenderer sprite) line += " color=" + sprite.color;
		if (g.GetComponent<Rigidbody2D> () is Rigidbody2D body) line += " constraints=" + body.constraints;
		if (g.GetComponent<Camera> () is Camera camera) line += " size=" + camera.orthographicSize + " background=" + camera.backgroundColor;
		Console.WriteLine (line);
		// Two spaces per level; an inactive child hides its whole subtree.
		foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Look (child.gameObject, indent + "  ");
	}

	public static string Status () {
		GameState state = gameState;
		ColorPicker picker = state.GetComponent<ColorPicker> ();
		Player player = state.player;
		// char is the saved preference, 0 when unset or unparsable.
		return "state=" + state.currentState + " score=" + state.score + " best=" + state.highscore + " coins=" + state.coins +
			" theme=" + picker.colorSchemes.IndexOf (picker.currentColorScheme) + " char=" + PlayerPrefs.GetInt ("currentChar", 0) +
			" sound=" + (state.soundOn ? "on" : "off") + " pos=" + (Vector2)player.transform.position + " vel=" + player.rb.velocity +
			" jumps=" + player.jumpCount;
	}
}
