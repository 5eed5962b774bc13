/*
 * Checks spending and saved progress: unlocking characters, the timed gift, themes, the
 * unlockables panel, the store, services and achievements. Tests write preferences first and call
 * Launch so the new start reads them. They then drive the scene with commands and check the coins,
 * the saved keys and what was printed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Jobs 11 to 16: unlock a character, gift, themes, unlockables panel, services, remove ads.
public class ProgressionTests : GameTest {
	/// <summary>
	/// Seconds since the Unix epoch, taken from local time; used to write lastReward values
	/// relative to now.
	/// </summary>
	static double Now { get { return DateTime.Now.Subtract (new DateTime (1970, 1, 1)).TotalSeconds; } }

	[Fact]
	public void UnlockTakesTheCoinsHatchesALockedCharacterWithAPulseAndMakesItThePlayer () {
		// 150 coins cover one 100-coin unlock, leaving 50.
		PlayerPrefs.SetInt ("coins", 150);
		Launch ();
		Play ();
		Die ();
		Player before = Player;
		Run ("press Unlock");
		int hatched = PlayerPrefs.GetInt ("currentChar");
		// The hatched character is one of 1 to 19, never the starting one at 0, and its unlock
		// flag is saved.
		Assert.InRange (hatched, 1, 19);
		Assert.Equal (1, PlayerPrefs.GetInt ("unlockedChars" + hatched));
		Assert.Equal (50, State.coins);
		Assert.Null (Named ("UnlockBox"));

		// The egg is the only Player-tagged object. Over at most 60 frames it must pulse to 3 or
		// more, then be under 2.1 once unlocking ends.
		Transform egg = GameObject.FindGameObjectsWithTag ("Player").Single ().transform;
		float peak = 0;
		for (int i = 0; i < 60 && State.unlocking; i++) {
			Run ("frames 1");
			peak = Math.Max (peak, egg.localScale.x);
		}
		Assert.False (State.unlocking);
		Assert.True (peak >= 3 && egg.localScale.x < 2.1f);

		Run ("press Retry", "frames 100");
		// The next run uses a new Player instance, for the hatched character.
		Assert.NotSame (before, Player);
		Assert.True (Player.gameObject.activeSelf);
	}

	[Fact]
	public void TheUnlockBoxNeedsEnoughCoinsALockedCharacterAndAnUnusedUnlock () {
		// 99 coins is one short of the 100 price, so no box is offered.
		PlayerPrefs.SetInt ("coins", 99);
		Launch ();
		Play ();
		Die ();
		Assert.Null (Named ("UnlockBox"));

		PlayerPrefs.SetInt ("coins", 300);
		// With all 20 characters unlocked there is nothing left to hatch, so there is no box even
		// with 300 coins.
		for (int i = 0; i < 20; i++) PlayerPrefs.SetInt ("unlockedChars" + i, 1);
		Launch ();
		Play ();
		Die ();
		Assert.Null (Named ("UnlockBox"));

		// With two characters still locked, the unlock takes 300 to 200, and the box is gone 5
		// frames later.
		PlayerPrefs.SetInt ("unlockedChars7", 0);
		PlayerPrefs.SetInt ("unlockedChars8", 0);
		Launch ();
		Play ();
		Die ();
		Run ("press Unlock", "frames 5");
		Assert.Equal (200, State.coins);
		Assert.Null (Named ("UnlockBox"));
	}

	[Fact]
	public void AReadyGiftBurstsCrystalsAddsCoinsAndLengthensTheWaitAndAnEarlyPressDoesNothing () {
		Play ();
		Die ();
		// A new save has a gift ready, shown as FREE. Taking it gives 20 to 49 coins, bursts 25
		// crystal copies with bodies and raises rewardCounter to 1.
		Assert.Equal ("FREE", Named ("Timer").GetComponent<Text> ().text);
		Run ("press Gift");
		Assert.InRange (State.coins, 20, 49);
		Assert.Equal (25, Engine.sceneObjects.Count (g => g.name == "Crystal(Clone)" && g.GetComponent<Rigidbody2D> () != null));
		Assert.Equal (1, PlayerPrefs.GetInt ("rewardCounter"));
		Assert.Null (Named ("GiftBox"));

		Run ("press Retry", "frames 100");
		Die ();
		// After the gift, the wait reads 4, a colon and two digits from 00 to 59. A press now
		// changes no coins and leaves the box in place.
		Assert.Matches (@"^4 : [0-5][0-9]$", Named ("Timer").GetComponent<Text> ().text);
		int coins = State.coins;
		Run ("press Gift");
		Assert.Equal (coins, State.coins);
		Assert.NotNull (Named ("GiftBox"));
	}

	[Fact]
	public void TheGiftWaitStopsGrowingAfterTwelveAndADayWithoutAGiftResetsTheCount () {
		// lastReward 4000 seconds ago is past the 3600-second wait, so the gift is ready. From a
		// count of 12 the gift takes it to 13, but the wait stays 3600.
		PlayerPrefs.SetInt ("rewardCounter", 12);
		PlayerPrefs.SetFloat ("defaultRewardTime", 3600);
		PlayerPrefs.SetString ("lastReward", (Now - 4000).ToString (CultureInfo.InvariantCulture));
		Launch ();
		State.GiveGift (Vector3.zero);
		Assert.Equal (13, State.rewardCounter);
		Assert.Equal (3600f, State.defaultRewardTime);

		// 90000 seconds is more than a day of 86400, so the next launch sets the count back to 0.
		PlayerPrefs.SetString ("lastReward", (Now - 90000).ToString (CultureInfo.InvariantCulture));
		Launch ();
		Assert.Equal (0, PlayerPrefs.GetInt ("rewardCounter"));
	}

	[Fact]
	public void ThemesAreSelectedOrBoughtSavedAndPaintTheSceneEveryFrame () {
		PlayerPrefs.SetInt ("coins", 150);
		Launch ();
		ColorPicker picker = State.GetComponent<ColorPicker> ();
		Color wall;
		// Before any purchase the floor has the default scheme's colour.
		ColorUtility.TryParseHtmlString ("#E1FFFE", out wall);
		Assert.Equal (wall, Named ("Floor").GetComponent<SpriteRenderer> ().color);

		// Buying Theme5 takes the coins from 150 to 50, selects scheme 5 and empties its price
		// label. Theme0 then selects at once, and clicking Theme5 again selects it back.
		Run ("press Unlockables", "frames 30", "click Theme5", "frames 1");
		Assert.Equal (50, State.coins);
		Assert.Equal (5, picker.colorSchemes.IndexOf (picker.currentColorScheme));
		Assert.Equal ("", Named ("Theme5").GetComponentInChildren<Text> ().text);
		Run ("click Theme0");
		Assert.Equal (0, picker.colorSchemes.IndexOf (picker.currentColorScheme));
		Run ("click Theme5", "escape", "press Play", "frames 100", "tap", "frames 1");

		// Once play starts, scheme 5 is checked: colour 0 on the player, crystals and ring
		// particles, 1 on walls and floor, 2 on obstacles, and 3 on the background and camera.
		Color[] palette = picker.colorSchemes [5];
		Assert.Equal (palette [0], Player.GetComponent<SpriteRenderer> ().color);
		Assert.Equal (palette [0], GameObject.FindGameObjectsWithTag ("Crystal") [0].GetComponentInChildren<SpriteRenderer> ().color);
		Assert.Equal (palette [0], Named ("ringParticle(Clone)").GetComponent<ParticleSystem> ().startColor);
		Assert.Equal (palette [1], GameObject.FindGameObjectsWithTag ("Wall") [0].GetComponent<SpriteRenderer> ().color);
		Assert.Equal (palette [1], Named ("Floor").GetComponent<SpriteRenderer> ().color);
		Assert.Equal (palette [2], GameObject.FindGameObjectsWithTag ("Obstacle") [0].GetComponent<SpriteRenderer> ().color);
		Assert.Equal (palette [3], Named ("Background").GetComponent<SpriteRenderer> ().color);
		Assert.Equal (palette [3], Camera.main.backgroundColor);

		// A relaunch reads the saved scheme and the bought theme.
		Launch ();
		picker = State.GetComponent<ColorPicker> ();
		Assert.Equal (5, picker.colorSchemes.IndexOf (picker.currentColorScheme));
		Assert.True (picker.unlockedThemes [5]);
		Run ("press RandomColor");
		Assert.Equal (1, picker.colorSchemes.IndexOf (picker.currentColorScheme));
	}

	[Fact]
	public void ALockedThemeIsRefusedWhenTheCoinsFallShort () {
		// With 99 coins against a price of 100, the click changes no coins, keeps scheme 0 and
		// leaves the price shown.
		PlayerPrefs.SetInt ("coins", 99);
		Launch ();
		Run ("press Unlockables", "frames 30", "click Theme3", "frames 1");
		ColorPicker picker = State.GetComponent<ColorPicker> ();
		Assert.Equal (99, State.coins);
		Assert.Equal (0, picker.colorSchemes.IndexOf (picker.currentColorScheme));
		Assert.False (picker.unlockedThemes [3]);
		Assert.Equal ("100", Named ("Theme3").GetComponentInChildren<Text> ().text);
	}

	[Fact]
	public void TheUnlockablesPanelOpensCentredSwitchesToTheCharactersAndBackReturnsHome () {
		// Unlocked character 4 shows its name, and locked ones show ?.
		PlayerPrefs.SetInt ("unlockedChars4", 1);
		Launch ();
		Run ("press Unlockables", "frames 2");
		GameObject panel = Named ("UnlockablesPanel(Clone)");
		Assert.Equal ("Unlockables", State.currentState);
		Assert.False (Player.gameObject.activeSelf);
		// Only x and y are compared, so the panel is centred on the camera whatever its depth.
		Assert.Equal ((Vector2)panel.transform.position, (Vector2)Camera.main.transform.position);
		Assert.NotNull (Named ("Themes"));
		Assert.Null (Named ("CharacterPanel"));

		Run ("click Characters", "frames 1");
		Assert.Null (Named ("Themes"));
		Text[] names = Named ("CharacterPanel").GetComponentsInChildren<Text> ();
		Assert.Equal (new [] { "BASIC", "?", "?", "?", "CHICKEN" }, names.Take (5).Select (t => t.text));

		// Escape from the panel returns to Start, destroys the panel and brings back the start
		// screen.
		Run ("escape");
		Assert.Equal ("Start", State.currentState);
		Assert.True (panel == null);
		Assert.NotNull (Named ("StartScreen(Clone)"));
	}

	[Fact]
	public void TheServiceButtonsShowTheLeaderboardTheAchievementsAndTheReviewPage () {
		Play ();
		// A climb to 260 makes the best 260 and passes 250, so that height achievement is listed.
		// The log holds the output of all four presses.
		Run ("move 0 260", "frames 1");
		Die ();
		string log = Run ("press Leaderboard", "press Home", "press Achievements", "press Review");
		Assert.Contains ("leaderboard YOUR_LEADERBOARD_ID: best 260", log);
		Assert.Contains ("achievements: YOUR_ACHIEVEMENT_ID_HEIGHT_250", log);
		Assert.Contains ("open URL market://details?id=", log);
	}

	[Fact]
	public void AchievementsAreReportedForHeightsCharacterCountsAndASecondTheme () {
		// A best of 750 passes 250, 500 and 750, and five characters plus theme 3 add CHARS_5 and
		// THEME. All are reported at launch and compared in sorted order.
		PlayerPrefs.SetFloat ("highscore", 750);
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt ("unlockedChars" + i, 1);
		PlayerPrefs.SetInt ("unlockedThemes3", 1);
		Launch ();
		Assert.Equal (new [] { "CHARS_5", "HEIGHT_250", "HEIGHT_500", "HEIGHT_750", "THEME" },
			Social.achievements.Keys.Select (k => k.Replace ("YOUR_ACHIEVEMENT_ID_", "")).OrderBy (k => k));

		// With characters 1 to 19 unlocked, the next launch also reports CHARS_ALL.
		for (int i = 1; i < 20; i++) PlayerPrefs.SetInt ("unlockedChars" + i, 1);
		Launch ();
		Assert.Contains ("YOUR_ACHIEVEMENT_ID_CHARS_ALL", Social.achievements.Keys);
	}

	[Fact]
	public void RemoveAdsAsksTheStoreWhichAnswersUnpaidSoTheAdStillShows () {
		// The store answers unpaid, so once 2400 frames have run out the ad timer, the
		// interstitial still shows at death.
		Assert.Contains ("not bought, unpaid", Run ("press RemoveAds"));
		Assert.False (State.GetComponent<IAPManager> ().CheckNoAdsBought ());
		Run ("frames 2400");
		Play ();
		Assert.Contains ("ad: interstitial", Die ());
	}

	[Fact]
	public void NoAdShowsOnceTheStoreSaysTheRemovalIsPaid () {
		// With the product marked paid before play, the same wait and death print no ad.
		AppStore.SetPaid ("YOUR_NO_ADS_PRODUCT_ID");
		Run ("frames 2400");
		Play ();
		Assert.DoesNotContain ("ad:", Die ());
	}
}
