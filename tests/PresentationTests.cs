/*
 * Checks the order of the animations frame by frame. Each loop runs single frames, asserts after
 * every one which phase may have begun, and then checks the end sizes, scales and alphas. Further
 * tests cover the palette's move into the player, the camera's follow and reset, and the floor's
 * layer changes, all driven through the same commands.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 17 and 18: animations, camera and floor light.
public class PresentationTests : GameTest {
	/// <summary>
	/// On every frame the menu may only widen while its height stays 2, and the backdrop stays
	/// clear until the width reaches 800. So growing and fading both wait for the widening.
	/// </summary>
	[Fact]
	public void TheMenuAndTheGameOverBoxWidenThenGrowThenFadeIn () {
		Play ();
		Run ("press Pause");
		RectTransform menu = Named ("Menu(Clone)").GetComponent<RectTransform> ();
		Image backdrop = Named ("Backdrop").GetComponent<Image> ();
		Transform inner = Named ("Box").transform;
		for (int i = 0; i < 120; i++) {
			Run ("frames 1");
			Assert.True (menu.sizeDelta.y == 2 || menu.sizeDelta.x == 800);
			Assert.True (backdrop.color.a == 0 || menu.sizeDelta.x == 800);
		}
		Assert.Equal (new Vector2 (800, 900), menu.sizeDelta);
		// Alpha ends at 0.8 to two decimals, and the inner box scale ends at 1.
		Assert.Equal (0.8f, backdrop.color.a, 2);
		Assert.Equal (1f, inner.localScale.x, 2);

		// 61 frames after the hit the box exists, short of the 70 that Die uses. Its headline must
		// stay clear until the height passes 970 of its final 1000.
		Run ("press Resume", "hit Obstacle", "frames 61");
		RectTransform box = Named ("MsgBox(Clone)").GetComponent<RectTransform> ();
		Text headline = Named ("Headline").GetComponent<Text> ();
		for (int i = 0; i < 120; i++) {
			Run ("frames 1");
			Assert.True (box.sizeDelta.y == 2 || box.sizeDelta.x == 800);
			Assert.True (headline.color.a == 0 || box.sizeDelta.y > 970);
		}
		Assert.Equal (new Vector2 (800, 1000), box.sizeDelta);
		Assert.Equal (1f, headline.color.a, 1);
	}

	[Fact]
	public void APopUpFadesItsTextsInOnlyAtFullSize () {
		// The pop-up is built by hand with its target size set before the first frame, and its
		// text is parented with worldPositionStays false.
		GameObject popUp = new GameObject ("PopUp", typeof (RectTransform), typeof (PopUp));
		popUp.GetComponent<RectTransform> ().sizeDelta = new Vector2 (600, 200);
		Text text = new GameObject ("Text", typeof (RectTransform), typeof (Text)).GetComponent<Text> ();
		text.transform.SetParent (popUp.transform, false);
		RectTransform rect = popUp.GetComponent<RectTransform> ();
		for (int i = 0; i < 150; i++) {
			Run ("frames 1");
			Assert.True (rect.sizeDelta.y == 2 || rect.sizeDelta.x == 600);
			// The text may only show once the size is exactly 600 by 200.
			Assert.True (text.color.a == 0 || rect.sizeDelta == new Vector2 (600, 200));
		}
		Assert.Equal (1f, text.color.a, 1);
	}

	[Fact]
	public void ThemeButtonsAndCharacterEntriesGrowInAndABoughtThemePulses () {
		// 100 coins are enough for one theme, and the new launch reads them.
		PlayerPrefs.SetInt ("coins", 100);
		Launch ();
		Run ("press Unlockables", "frames 1");
		Transform theme = Named ("Theme2").transform;
		Assert.True (theme.localScale.x < 0.5f);
		Run ("frames 40");
		Assert.Equal (2f, theme.localScale.x, 2);

		// Buying Theme2 pulses it: over 60 frames its scale peaks at 4, twice the resting 2, then
		// settles back.
		Run ("click Theme2");
		float peak = 0;
		for (int i = 0; i < 60; i++) {
			Run ("frames 1");
			peak = System.Math.Max (peak, theme.localScale.x);
		}
		Assert.Equal (4f, peak, 2);
		Assert.Equal (2f, theme.localScale.x, 1);

		Run ("click Characters");
		Transform entry = Named ("Entry0").transform;
		Assert.True (entry.localScale.x < 0.5f);
		Run ("frames 40");
		Assert.Equal (2f, entry.localScale.x, 2);
	}

	[Fact]
	public void ThePaletteMovesOntoItsTargetThenShrinksIntoThePlayer () {
		GameObject startScreen = Named ("StartScreen");
		Transform palette = Named ("Palette").transform;
		Transform colorBox = palette.GetChild (0);
		Named ("TitleBox").GetComponent<GameOverScreen> ().ShrinkColorPicker ();
		while (startScreen && colorBox.localPosition != palette.GetChild (4).localPosition) Run ("frames 1");
		Assert.Equal (2f, palette.localScale.x);

		Run ("frames 1");
		// The next frame starts the shrink: the scale is between 2 and the player's, and the start
		// screen still exists.
		Assert.True (palette.localScale.x < 2 && palette.localScale.x > Player.transform.localScale.x);
		Assert.True (startScreen != null);
		// Within up to 120 more frames the screen must be gone and the palette at the player's
		// scale, to within 0.01.
		for (int i = 0; i < 120 && startScreen; i++) Run ("frames 1");
		Assert.True (startScreen == null);
		Assert.Equal (Player.transform.localScale.x, palette.localScale.x, 0.01f);
	}

	[Fact]
	public void TheCameraFollowsUpOnlyTheFloorDropsOnceAndAResetGlidesBack () {
		MainCamera camera = Named ("MainCamera").GetComponent<MainCamera> ();
		Transform floor = camera.transform.GetChild (0);
		Play ();
		// A move to 12 pulls the camera up to 12; a move to 8 leaves it there, as it only follows
		// upward.
		Run ("move 0 12", "frames 1");
		Assert.Equal (12f, camera.transform.position.y);
		Run ("move 0 8", "frames 1");
		Assert.Equal (12f, camera.transform.position.y);

		Time.fixedDeltaTime = 0.05f;	// frames outpace the physics steps: the tap's frame has none
		Run ("tap", "frames 3");
		// The first tap drops the floor by 2 and tags it Obstacle; the second tap must not drop it
		// further.
		Assert.Equal (camera.defaultFloor.y - 2, floor.localPosition.y);
		Run ("tap", "frames 3");
		Assert.Equal (camera.defaultFloor.y - 2, floor.localPosition.y);
		Assert.Equal ("Obstacle", floor.tag);

		Die ();
		// Retry restores the floor's tag and position at once. The camera's position and size
		// glide back within 100 frames, after which input is unlocked.
		Run ("press Retry");
		Assert.Equal ("Floor", floor.tag);
		Assert.Equal (camera.defaultFloor, floor.localPosition);
		Run ("frames 100");
		Assert.Equal (camera.defaultPosition, camera.transform.position);
		Assert.Equal (camera.defaultSize, camera.cam.orthographicSize);
		Assert.False (Player.inputLocked);
	}

	[Fact]
	public void TheFloorPutsWhatTouchesItOnLayerOneAndWhatLeavesOnLayerFive () {
		Play ();
		// Touching the floor sets layer 1, and leaving it sets layer 5.
		Run ("hit Floor");
		Assert.Equal (1, Player.gameObject.layer);
		Run ("leave Floor");
		Assert.Equal (5, Player.gameObject.layer);
	}
}
