/*
 * Drives the game through text commands (taps, moves, hits, presses and runs of frames) and checks
 * the player, score, saved preferences and screens after each step. Each test starts from a fresh
 * launch with empty preferences. Tests that need a saved value write it and call Launch again, so
 * the new start reads it. Most steps go through Play, which presses Play and runs 100 frames, and
 * Die, which hits an obstacle and runs 70 frames so the game-over box is up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 3 to 10: jump and wall, score and best, crystals, death, retry, home, pause, sound.
public class GameplayTests : GameTest {
	/// <summary>
	/// A tap from the floor sets velocity (10, 20) and spends one of the two jumps. A wall hit
	/// after a move of (4, 5) must stick, turn direction from 1 to -1 and give the jump back, so
	/// the count returns to 2.
	/// </summary>
	[Fact]
	public void ATapJumpsAndAWallTheRayConfirmsSticksAndTurnsThePlayer () {
		Play ();
		Run ("tap");
		Assert.Equal (new Vector2 (10, 20), Player.rb.velocity);
		Assert.Equal (1, Player.jumpCount);

		Run ("move 4 5", "hit Wall");
		Assert.True (Player.stuckToWall);
		Assert.Equal (-1, Player.direction);
		Assert.Equal (2, Player.jumpCount);
	}

	[Fact]
	public void TapsInTheTopTenthWithoutJumpsOrWhileLockedDoNothing () {
		// Before Play, a tap must leave the player still at zero velocity.
		Run ("tap");
		Assert.Equal (new Vector2 (0, 0), Player.rb.velocity);
		Play ();
		// A tap at y 1728 falls in the top tenth, so no jump is spent and the count stays at 2.
		Run ("tap 540 1728");
		Assert.Equal (2, Player.jumpCount);
		// Two taps spend both jumps; the third finds none and must not push the count below 0.
		Run ("tap", "tap", "tap");
		Assert.Equal (0, Player.jumpCount);
	}

	[Fact]
	public void AWallContactTheRayDoesNotConfirmCountsAsFloor () {
		Play ();
		// A straight move of (0, 5) gives a wall hit the ray does not confirm, so it counts as
		// floor: no sticking, direction stays 1 and velocity is zeroed.
		Run ("tap", "move 0 5", "hit Wall");
		Assert.False (Player.stuckToWall);
		Assert.Equal (1, Player.direction);
		Assert.Equal (new Vector2 (0, 0), Player.rb.velocity);
	}

	[Fact]
	public void ClimbingRaisesTheScoreAndSavedBestAndTheNextRunMarksIt () {
		Play ();
		// A climb to 30 shows 30 on the board and saves it as the best at once, before any death.
		Run ("move 0 30");
		Assert.Equal ("30", State.scoreBoard.text);
		Assert.Equal (30f, PlayerPrefs.GetFloat ("highscore"));

		Die ();
		Run ("press Retry");
		// The next run places the best marker at height 30 and labels it with the saved best.
		GameObject marker = Named ("IngameMarker(Clone)");
		Assert.Equal (30f, marker.transform.position.y);
		Assert.Equal ("BEST 30", marker.GetComponentInChildren<Text> ().text);
	}

	[Fact]
	public void TheBestBarrierBreaksOncePerLife () {
		// The best is saved before Launch, so the new start reads 20.
		PlayerPrefs.SetFloat ("highscore", 20);
		Launch ();
		Play ();
		Run ("hit Highscore");
		Rigidbody2D[] pieces = Named ("Barrier").GetComponentsInChildren<Rigidbody2D> ();
		Assert.All (pieces, p => Assert.Equal (RigidbodyConstraints2D.None, p.constraints));

		// The pieces are frozen again by hand so that a second break would show; entering and
		// hitting once more must leave them frozen.
		foreach (Rigidbody2D p in pieces) p.constraints = RigidbodyConstraints2D.FreezeAll;
		Run ("enter Highscore", "hit Highscore");
		Assert.All (pieces, p => Assert.Equal (RigidbodyConstraints2D.FreezeAll, p.constraints));

		Die ();
		// The barrier is looked up again by name after Retry, and it breaks again in the new life.
		Run ("press Retry", "frames 100", "enter Highscore");
		Assert.All (Named ("Barrier").GetComponentsInChildren<Rigidbody2D> (), p => Assert.Equal (RigidbodyConstraints2D.None, p.constraints));
	}

	[Fact]
	public void ACrystalAddsCoinsAndFloatsALabelThatFadesAway () {
		Play ();
		// The tagged object is a child of the crystal, so its parent is the object that must
		// vanish. The check uses the engine-style equality, under which a destroyed object equals
		// null.
		GameObject crystal = GameObject.FindGameObjectsWithTag ("Collectible") [0].transform.parent.gameObject;
		Run ("enter Collectible");
		Assert.True (crystal == null);
		Assert.Equal (1, State.coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("coins"));

		Text label = Named ("PlusCoins(Clone)").GetComponentInChildren<Text> ();
		Assert.Equal ("+1", label.text);
		float y = label.transform.position.y;
		// Within 50 frames the label rises and fades; by 90 frames in all it is destroyed.
		Run ("frames 50");
		Assert.True (label.transform.position.y > y && label.color.a < 1);
		Run ("frames 40");
		Assert.True (label == null);
	}

	[Fact]
	public void TheMediumAndHardPoolsJoinOnceAboveTheirHeights () {
		Play ();
		// Past the medium height (260 here), each crystal must be worth 2 coins and a second
		// obstacle pool must join. Past the hard height, it is 3 coins and a third pool.
		Run ("move 0 260", "frames 20", "move 0 300");
		Assert.Equal (2, State.coinIncrement);
		Assert.Equal (2, State.obstacles.Count);

		Run ("move 0 510", "frames 20", "move 0 520");
		Assert.Equal (3, State.coinIncrement);
		Assert.Equal (3, State.obstacles.Count);
		// With the increment at 3, one crystal takes the coins from 0 to 3.
		Run ("enter Collectible");
		Assert.Equal (3, State.coins);
	}

	[Fact]
	public void DeathLeavesACorpseSlowsTimePostsTheBestThenShowsTheGameOverBox () {
		Play ();
		Run ("move 0 30");
		// Only the log of the hit is kept, so the posted best of 30 is checked at that step, along
		// with time slowed below 0.1.
		string log = Run ("hit Obstacle");
		Assert.False (Player.gameObject.activeSelf);
		Assert.NotNull (Named ("disintegrate(Clone)"));
		Assert.True (Time.timeScale < 0.1f);
		Assert.Contains ("YOUR_LEADERBOARD_ID: posted 30", log);

		// After 70 more frames the box shows its texts in depth-first order: the headline, the
		// score 30 and, since 30 beat the empty best, NEW BEST.
		Run ("frames 70");
		Assert.Equal ("SessionEnding", State.currentState);
		Assert.Equal (1f, Time.timeScale);
		Text[] texts = Named ("MsgBox(Clone)").GetComponentsInChildren<Text> ();
		Assert.NotEqual ("", texts [0].text);
		Assert.Equal ("30", texts [1].text);
		Assert.Equal ("NEW BEST", texts [2].text);
	}

	[Fact]
	public void TheGameOverBoxShowsTheOldBestWhenItWasNotBeaten () {
		// With a saved best of 50, a score of 30 leaves the third text at BEST 50.
		PlayerPrefs.SetFloat ("highscore", 50);
		Launch ();
		Play ();
		Run ("move 0 30");
		Die ();
		Assert.Equal ("BEST 50", Named ("MsgBox(Clone)").GetComponentsInChildren<Text> () [2].text);
	}

	[Fact]
	public void TheInterstitialShowsOnlyWhenLoadedAndItsTimerHasRunOut () {
		Play ();
		// The first death comes before the ad timer has run out, so no ad line is printed.
		Assert.DoesNotContain ("ad:", Die ());

		// 2400 frames let the timer run out, so the next death prints the interstitial. The death
		// right after that finds the timer running again and shows none.
		Run ("frames 2400", "press Retry", "frames 100");
		Assert.Contains ("ad: interstitial", Die ());

		Run ("press Retry", "frames 100");
		Assert.DoesNotContain ("ad:", Die ());
	}

	[Fact]
	public void RetryEmptiesTheLevelAndBringsThePlayerBackFromGameOverAndFromPause () {
		Play ();
		Run ("move 0 30");
		Die ();
		Run ("press Retry");
		// Right after Retry the state is Resetting, the box is gone and the score is back to 0;
		// 100 frames later play has resumed.
		Assert.Equal ("Resetting", State.currentState);
		Assert.Null (Named ("MsgBox(Clone)"));
		Assert.Equal (0f, State.score);

		Run ("frames 100");
		Assert.Equal ("Ingame", State.currentState);
		Assert.True (Player.gameObject.activeSelf);
		Assert.Equal (State.startPosition, Player.transform.position);
		// The gates left in the level sit every 25 units from 0; with three gates, their heights
		// are 0, 25 and 50.
		float[] heights = State.garbageCollector.Where (g => g.name == "Gate(Clone)").Select (g => g.transform.position.y).ToArray ();
		Assert.Equal (Enumerable.Range (0, heights.Length).Select (i => 25f * i), heights);
		Run ("tap");
		Assert.Equal (new Vector2 (10, 20), Player.rb.velocity);

		// Retry from pause must also drop the menu and undo the freeze, so a tap jumps with the
		// same (10, 20) velocity.
		Run ("press Pause", "press Retry", "frames 100", "tap");
		Assert.Null (Named ("Menu(Clone)"));
		Assert.True (Player.gameObject.activeSelf && !Player.rb.isKinematic);
		Assert.Equal (new Vector2 (10, 20), Player.rb.velocity);
	}

	[Fact]
	public void HomeReturnsToTheStartScreenFromGameOverAndFromPause () {
		Play ();
		Die ();
		// Home empties the level list and leaves the player shown but kinematic and fully frozen
		// on the start screen.
		Run ("press Home");
		Assert.Equal ("Start", State.currentState);
		Assert.NotNull (Named ("StartScreen(Clone)"));
		Assert.Empty (State.garbageCollector);
		Assert.True (Player.gameObject.activeSelf && Player.rb.isKinematic);
		Assert.Equal (RigidbodyConstraints2D.FreezeAll, Player.rb.constraints);

		Play ();
		// Home from pause must remove the menu, and a later Play must reach Ingame again.
		Run ("press Pause", "press Home");
		Assert.Equal ("Start", State.currentState);
		Assert.Null (Named ("Menu(Clone)"));
		Run ("press Play");
		Assert.Equal ("Ingame", State.currentState);
	}

	[Fact]
	public void PauseFreezesThePlayerAndResumeOrTheBackKeyRestoresIt () {
		Play ();
		Image icon = State.pauseButton.GetComponent<Image> ();
		// The tap before Pause gives (10, 20). Pausing makes the body kinematic and zeroes its
		// velocity, and Resume must bring that same velocity back.
		Run ("tap", "press Pause");
		Assert.Equal ("Paused", State.currentState);
		Assert.True (Player.rb.isKinematic);
		Assert.Equal (new Vector2 (0, 0), Player.rb.velocity);
		Assert.NotNull (Named ("Menu(Clone)"));
		// The pause button's sprite reads play_button while paused and pause_button again after
		// Resume.
		Assert.Equal ("play_button", icon.overrideSprite.name);

		Run ("press Resume");
		Assert.Equal ("Ingame", State.currentState);
		Assert.Equal (new Vector2 (10, 20), Player.rb.velocity);
		Assert.Null (Named ("Menu(Clone)"));
		Assert.Equal ("pause_button", icon.overrideSprite.name);

		// Escape while paused must act as Resume.
		Run ("press Pause", "escape");
		Assert.Equal ("Ingame", State.currentState);
		Assert.Equal (new Vector2 (10, 20), Player.rb.velocity);
	}

	[Fact]
	public void SoundMutesAndTheChoiceIsReadAtTheNextLaunch () {
		// Muting is saved: the next Launch reads it, so soundOn is false and the volume stays 0
		// until the button is pressed again.
		Run ("press Sound");
		Assert.Equal (0f, AudioListener.volume);
		Launch ();
		Assert.False (State.soundOn);
		Assert.Equal (0f, AudioListener.volume);
		Run ("press Sound");
		Assert.Equal (1f, AudioListener.volume);
	}
}
