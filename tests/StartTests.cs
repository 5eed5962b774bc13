/*
 * Drives the game through the shared test harness: each test seeds or triggers input, advances
 * frames, then asserts on the player, the game state and the placed obstacles. Launch must restore
 * saved preferences with the player frozen, and pressing Play must place obstacles, then release
 * the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 and 2: launch, start a run.
public class StartTests : GameTest {
	[Fact]
	public void LaunchPutsTheSavedCharacterInFrozenOnTheStartScreenWithTheSavedPreferences () {
		// These are set before the reset and build, so the values asserted below can only come
		// from loading them.
		PlayerPrefs.SetInt ("currentChar", 3);
		PlayerPrefs.SetInt ("coins", 42);
		PlayerPrefs.SetFloat ("highscore", 17);
		PlayerPrefs.SetInt ("soundOn", 0);
		PlayerPrefs.SetInt ("currentColorScheme", 2);
		Engine.Reset ();
		Scene.Build ();
		GameObject scenePlayer = GameObject.Find ("Player");
		Engine.Frame ();

		Assert.True (scenePlayer == null);
		Assert.Equal ("Player", Player.name);
		Assert.True (Player.gameObject.activeSelf && Player.inputLocked && Player.rb.isKinematic);
		Assert.Equal (RigidbodyConstraints2D.FreezeAll, Player.rb.constraints);
		Assert.Equal ("Start", State.currentState);
		Assert.NotNull (Named ("StartScreen"));
		Assert.Equal (3, State.currentChar);
		Assert.Equal (42, State.coins);
		Assert.Equal (17f, State.highscore);
		Assert.Equal (0f, AudioListener.volume);
		ColorPicker picker = State.GetComponent<ColorPicker> ();
		Assert.Equal (2, picker.colorSchemes.IndexOf (picker.currentColorScheme));
	}

	[Fact]
	public void PlayPlacesEasyObstaclesEachWithOneCrystalThenTheCameraSettlesAndUnlocksInput () {
		Run ("press Play");
		Assert.Equal ("Ingame", State.currentState);
		// Input is still locked right after Play, before the frames below run.
		Assert.True (Player.inputLocked);

		Run ("frames 100");
		GameObject[] placed = State.garbageCollector.ToArray ();
		// Exactly two obstacles are expected, at y 0 and 25, in the list's order.
		Assert.Equal (new [] { 0f, 25f }, placed.Select (o => o.transform.position.y));
		Assert.All (placed, o => Assert.Equal ("Gate(Clone)", o.name));
		// GetComponentsInChildren includes the gate's own transform, so exactly one transform in
		// each hierarchy may carry the tag.
		Assert.All (placed, o => Assert.Single (o.GetComponentsInChildren<Transform> (), t => t.tag == "Collectible"));
		Assert.False (Player.inputLocked);
		Assert.Equal (RigidbodyConstraints2D.None, Player.rb.constraints);
	}
}
