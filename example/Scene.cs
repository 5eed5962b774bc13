// The engine's part: builds the scene and the Resources prefabs that the scripts look up
// (../shared/SCENE.md), with blank placeholders for art and sound.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the live scene and the prefabs and assets the scripts load by path, all made in code from
/// Obj, Sprite, Ui, Label and Button.
/// </summary>
public static class Scene {
	/// <summary>
	/// One shared empty clip fills every GameState sound field.
	/// </summary>
	static readonly AudioClip blankClip = new AudioClip { name = "blank" };

	public static void Build () {
		// Sprite's numbers after the tag are local x, y, then scale x, y; a final false means no
		// Collider2D.
		Sprite ("Background", null, "Background", 0, 0, 20, 40, false);
		Resources.Add ("play_button", new Sprite { name = "play_button" });
		Resources.Add ("pause_button", new Sprite { name = "pause_button" });
		Resources.Add ("UnlockSound", new AudioClip { name = "UnlockSound" });
		Resources.Add ("CollectSound", new AudioClip { name = "CollectSound" });

		// GameState, ColorPicker, IAPManager and AdManager share one object, so Status can reach
		// ColorPicker through GetComponent on the GameState.
		GameObject state = Obj ("GameState", null, typeof (GameState), typeof (ColorPicker), typeof (IAPManager), typeof (AdManager));
		GameState gameState = state.GetComponent<GameState> ();
		gameState.generating = true;
		gameState.gameOverSound = gameState.newGameSound = gameState.clickSound = gameState.pauseSound = blankClip;
		gameState.playSound = gameState.backToHomeSound = gameState.unlockSound = blankClip;

		// The one character left in the scene; Resources.Add takes each Character0 to Character19
		// hierarchy out of the scene list, so those exist as prefabs only.
		Character ("Player");
		for (int i = 0; i < 20; i++) Resources.Add ("Characters/Character" + i, Character ("Character" + i));

		// Tagged MainCamera so Camera.main finds it.
		GameObject camera = Obj ("MainCamera", null, typeof (Camera), typeof (MainCamera)).At (0, 5);
		camera.tag = "MainCamera";
		camera.GetComponent<Camera> ().orthographicSize = 16;
		// Floor and Lava are camera children and so follow it; Floor has a collider, Lava none.
		Sprite ("Floor", camera, "Floor", 0, -6, 12, 1).AddComponent<ConstantLight> ();
		Sprite ("Lava", camera, "Untagged", 0, -10, 12, 2, false);

		// The canvas is drawn in front of the camera and moves with it.
		GameObject canvas = Ui ("Canvas", camera, 1080, 1920);
		GameObject hud = Ui ("HUD", canvas, 1080, 200);
		gameState.scoreBoard = Label ("Score", hud, "0");
		gameState.pauseButton = Button ("Pause", hud, "TogglePause").GetComponent<Button> ();
		// A second, parentless StartScreen is built below as the prefab; registering it removes it
		// from the scene.
		StartScreen (canvas);

		Resources.Add ("StartScreen", StartScreen (null));
		Resources.Add ("Menu", Menu ());
		Resources.Add ("MsgBox", MsgBox ());
		Resources.Add ("UnlockablesPanel", UnlockablesPanel ());
		Resources.Add ("IngameMarker", IngameMarker ());
		Resources.Add ("Crystal", Crystal ());
		// Easy, Medium and Hard obstacles carry 1, 2 and 3 hazards; LoadAll on a folder prefix
		// returns assets in the order added.
		Resources.Add ("Obstacles/Easy/Gate", Obstacle ("Gate", 1));
		Resources.Add ("Obstacles/Medium/Spikes", Obstacle ("Spikes", 2));
		Resources.Add ("Obstacles/Hard/Teeth", Obstacle ("Teeth", 3));

		GameObject plus = Obj ("PlusCoins", null);
		Label ("Label", plus, "+1").gameObject.AddComponent<PlusCoins> ();
		Resources.Add ("PlusCoins", plus);
		GameObject corpse = Obj ("disintegrate", null);
		// i % 2 - 0.5 and integer i / 2 - 0.5 give x -0.5, 0.5, -0.5, 0.5 and y -0.5, -0.5, 0.5,
		// 0.5: a 2×2 block of pieces, each with a Rigidbody2D but no collider.
		for (int i = 0; i < 4; i++) Sprite ("Piece" + i, corpse, "Untagged", i % 2 - 0.5f, i / 2 - 0.5f, 0.5f, 0.5f, false).AddComponent<Rigidbody2D> ();
		Resources.Add ("disintegrate", corpse);
		foreach (string name in new [] { "debrisParticle", "ringParticle" }) {
			GameObject particle = Obj (name, null, typeof (ParticleSystem));
			particle.tag = "Particle";
			Resources.Add (name, particle);
		}
		foreach (string name in new [] { "deathParticle", "spawnParticle", "UnlockParticle", "Spawner" }) {
			Resources.Add (name, Obj (name, null, typeof (ParticleSystem)));
		}
	}

	// Built like the scene's Player: children 0 and 1 are the direction markers.
	static GameObject Character (string name) {
		GameObject player = Sprite (name, null, "Player", 0, 0, 1, 1);
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<Player> ();
		Sprite ("MarkerLeft", player, "Untagged", -0.5f, 0, 0.2f, 0.2f, false);
		Sprite ("MarkerRight", player, "Untagged", 0.5f, 0, 0.2f, 0.2f, false);
		return player;
	}

	static GameObject StartScreen (GameObject canvas) {
		GameObject screen = Ui ("StartScreen", canvas, 1080, 1920);
		GameObject title = Ui ("TitleBox", screen, 900, 600);
		GameOverScreen titleBox = title.AddComponent<GameOverScreen> ();
		GameObject palette = Obj ("Palette", title, typeof (PaletteToPlayer)).At (0, 0, 2, 2);
		Sprite ("ColorBox", palette, "Untagged", 0, 2, 1, 1, false);
		// i from 1 to 3 puts the swatches at x -1, 0 and 1, all at y -2.
		for (int i = 1; i < 4; i++) Sprite ("Swatch" + i, palette, "Untagged", i - 2, -2, 0.5f, 0.5f, false);
		Obj ("Target", palette).At (0, -1, 0.5f, 0.5f);
		Label ("Title", title, "TAP TO CLIMB");
		GameObject buttons = Ui ("Buttons", screen, 1080, 400);
		// Play gets a second listener, ShrinkColorPicker on the title box, besides StartGame.
		Button ("Play", buttons, "StartGame").GetComponent<Button> ().onClick.AddListener (titleBox, "ShrinkColorPicker");
		Button ("Unlockables", buttons, "ShowUnlockables");
		Button ("Sound", buttons, "ToggleSound");
		Button ("RandomColor", buttons, "RandomColor");
		Button ("Leaderboard", buttons, "ShowLeaderBoard");
		Button ("Achievements", buttons, "ShowAchievements");
		Button ("Review", buttons, "OpenReviewPage");
		Button ("RemoveAds", buttons, "BuyAdRemoval");
		return screen;
	}

	static GameObject Menu () {
		GameObject menu = Ui ("Menu", null, 800, 900);
		menu.AddComponent<MenuItems> ();
		Ui ("Backdrop", menu, 800, 900).AddComponent<Image> ().color = new Color (0, 0, 0, 0.8f);
		GameObject box = Ui ("Box", menu, 600, 700);
		Button ("Resume", box, "TogglePause");
		Button ("Retry", box, "ResetLevel");
		Button ("Home", box, "ReturnToHome");
		Button ("Sound", box, "ToggleSound");
		return menu;
	}

	// The first three Texts are the headline, the score and the best.
	static GameObject MsgBox () {
		GameObject box = Ui ("MsgBox", null, 800, 1000);
		box.AddComponent<GameOverScreen> ();
		// SessionEnding's Update shows or hides the unlock and gift boxes wired below.
		SessionEnding session = box.AddComponent<SessionEnding> ();
		Label ("Headline", box, "");
		Label ("Score", box, "");
		Label ("Best", box, "");
		session.unlockBox = Ui ("UnlockBox", box, 600, 200);
		session.unlockBox.AddComponent<PopUp> ();
		Label ("Price", Button ("Unlock", session.unlockBox, "UnlockRandom"), "100");
		session.giftBox = Ui ("GiftBox", box, 600, 200);
		session.giftBox.AddComponent<PopUp> ();
		Label ("Timer", Button ("Gift", session.giftBox, "GiveGift"), "").gameObject.AddComponent<RewardTimer> ();
		GameObject buttons = Ui ("Buttons", box, 800, 200);
		Button ("Retry", buttons, "ResetLevel");
		Button ("Home", buttons, "ReturnToHome");
		Button ("Leaderboard", buttons, "ShowLeaderBoard");
		return box;
	}

	// Stands above the start, where the camera looks when it is shown.
	static GameObject UnlockablesPanel () {
		// Children come in order Themes, CharacterPanel, Characters, so UnlockPanel's child 0 and
		// 1 are the two panels it switches between.
		GameObject panel = Obj ("UnlockablesPanel", null, typeof (UnlockPanel)).At (0, 40);
		GameObject themes = Obj ("Themes", panel);
		for (int i = 0; i < 12; i++) {
			// i % 4 * 3 - 4.5 gives columns x -4.5, -1.5, 1.5, 4.5 and integer i / 4 * -3 + 3
			// gives rows y 3, 0, -3: a 4×3 grid.
			GameObject theme = Sprite ("Theme" + i, themes, "Untagged", i % 4 * 3 - 4.5f, i / 4 * -3 + 3, 2, 2);
			theme.AddComponent<ColorSelect> ().colorIndex = i;
			Label ("Price", theme, "100");
		}
		GameObject characters = Obj ("CharacterPanel", panel);
		// UnlockPanel sets each Text under CharacterPanel by index, so Entry i shows character i's
		// name or "?".
		for (int i = 0; i < 20; i++) Label ("Entry" + i, characters, "?").gameObject.AddComponent<ScaleUp> ();
		Sprite ("Characters", panel, "Untagged", 0, -8, 4, 1).AddComponent<SelectCharPanel> ();
		return panel;
	}

	static GameObject IngameMarker () {
		GameObject marker = Obj ("IngameMarker", null);
		Label ("Label", marker, "BEST");
		GameObject barrier = Obj ("Barrier", marker);
		for (int i = 0; i < 3; i++) {
			// x = i * 3 - 3 puts the 3-wide pieces at -3, 0 and 3, edge to edge: a 9-unit bar
			// tagged Highscore.
			GameObject piece = Sprite ("Piece" + i, barrier, "Highscore", i * 3 - 3, 0, 3, 0.5f);
			piece.AddComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
		}
		return marker;
	}

	// Two base renderers, a light and a dark one, then the pickup that the player touches.
	static GameObject Crystal () {
		GameObject crystal = Obj ("Crystal", null, typeof (Animator));
		crystal.tag = "Crystal";
		foreach (string part in new [] { "Base1", "Base2", "Light", "Dark" }) Sprite (part, crystal, "Untagged", 0, 0, 0.5f, 0.5f, false);
		// Only the pickup is tagged Collectible, with a PolygonCollider2D instead of a plain
		// Collider2D.
		Sprite ("Pickup", crystal, "Collectible", 0, 0, 1, 1, false).AddComponent<PolygonCollider2D> ();
		return crystal;
	}

	// A 25-unit stretch of tower: walls on both sides, hazards across it and crystal slots.
	static GameObject Obstacle (string name, int hazards) {
		GameObject obstacle = Obj (name, null);
		// Walls at x ±5, centred at y 12.5 and 25 high, span y 0 to 25.
		Sprite ("RightWall", obstacle, "Wall", 5, 12.5f, 1, 25);
		Sprite ("LeftWall", obstacle, "Wall", -5, 12.5f, 1, 25);
		// Hazards alternate sides, x 2.5 then -2.5, rising 4 units from y 12: 12, 16 and 20 for
		// the three in Teeth.
		for (int i = 0; i < hazards; i++) Sprite ("Hazard" + i, obstacle, "Obstacle", i % 2 == 0 ? 2.5f : -2.5f, 12 + 4 * i, 3, 1);
		// Three empty slots at (-3, 6), (0, 12) and (3, 18), tagged Collectible, with no renderer
		// or collider.
		for (int i = 0; i < 3; i++) Obj ("Slot" + i, obstacle).At (i * 3 - 3, 6 + 6 * i).tag = "Collectible";
		return obstacle;
	}

	static GameObject Obj (string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject (name, components);
		// SetParent with false keeps local values rather than world ones; At, called afterwards,
		// sets them relative to the parent.
		if (parent != null) go.transform.SetParent (parent.transform, false);
		return go;
	}

	/// <summary>
	/// Extension method returning the same object for chaining; z is always 0 and z scale 1.
	/// </summary>
	static GameObject At (this GameObject go, float x, float y, float scaleX = 1, float scaleY = 1) {
		go.transform.localPosition = new Vector3 (x, y, 0);
		go.transform.localScale = new Vector3 (scaleX, scaleY, 1);
		return go;
	}

	static GameObject Sprite (string name, GameObject parent, string tag, float x, float y, float scaleX, float scaleY, bool collider = true) {
		GameObject go = Obj (name, parent, typeof (SpriteRenderer)).At (x, y, scaleX, scaleY);
		go.tag = tag;
		if (collider) go.AddComponent<Collider2D> ();
		return go;
	}

	static GameObject Ui (string name, GameObject parent, float width, float height) {
		GameObject go = Obj (name, parent, typeof (RectTransform));
		go.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
		return go;
	}

	static Text Label (string name, GameObject parent, string text) {
		Text label = Ui (name, parent, 300, 80).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	// A PreFabButton whose click runs the named handler.
	static GameObject Button (string name, GameObject parent, string handler) {
		GameObject go = Ui (name, parent, 200, 100);
		go.AddComponent<Image> ();
		// The handler is named as a string on a PreFabButton added to the same object, which also
		// carries an Image.
		go.AddComponent<Button> ().onClick.AddListener (go.AddComponent<PreFabButton> (), handler);
		return go;
	}
}
