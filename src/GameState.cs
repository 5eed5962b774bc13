using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
using GoogleMobileAds.Api;
using System;

public class GameState : MonoBehaviour
{
	//instance variables
	public bool generating;

	public MainCamera mainCamera;
	public Player player;

	public UnityEngine.Object[] characters;
	public List <bool> unlockedChars;
	public List <string> charNames;

	public GameObject currentMenu;
	//the Game's canvas
	private GameObject canvas;

	//prefabs of UI elements
	private GameObject startScreen;
	public GameObject currentStartScreen;
	private GameObject currentUnlockables, menu, gameOverMsg, unlockablesPanel;

	private GameObject ingameMarker;

	private GameObject spawner, spawnParticle, disintegrate, unlockParticles;

	private GameObject collectible, corpse;

	private Sprite playIcon, pauseIcon;

	//remove ads in-app purchase 
	private IAPManager iapManager;
	//ad manager
	private AdManager adManager; 
	private InterstitialAd interstitial;
	private BannerView banner;
	private float adTimer;
	private float defaultAdTime;
	
	//leader board ID
	private string leaderboard;

	//Local Variables
	private bool IsConnectedToGoogleServices;
	private float phase2, phase3;

	//arrays of obstacle prefabs
	private UnityEngine.Object[] easyObstacles, mediumObstacles, hardObstacles;
	//(this used to check, if a particular phase was already added, to prevent it from getting added multiple times)
	private bool [] addedPhases;

	//lists that store current obstacles as well as gameobjectst that are currently garbage collected
	public List <GameObject> obstacles, garbageCollector, guiElements;

	public Vector3 startPosition;

	//sound settings
	public bool soundOn;
	public AudioClip gameOverSound, newGameSound, clickSound, pauseSound, playSound, backToHomeSound, unlockSound;
	public UnityEngine.UI.Text scoreBoard;

	//pause button
	public Button pauseButton;
	public Text msgBoard;
	public Image msgBackdrop;

	//locals
	public string currentState;
	public int currentChar, coins, coinIncrement, lastCoins;
	public float score, highscore, levelHeight;


	//this is for controlling the slow-down of time
	public float slowDownFactor, slowDownDuration, slowDownTimer;

	//reward properties [one reward per day]
	public int rewardCounter;
	public double lastReward;
	public float defaultRewardTime;
	public int minReward;
	public int maxReward;
	public bool rewardReady;
	
	//checkers
	public bool slowedDown, charNotSet;
	
	//unlocking
	public int charPrice;
	public bool unlocking;
	private GameObject charAnimInstance;
	private Vector3 charInstanceInitSize;
	private float charAnimTime;
	private bool pulse, depulse;
	
	//initialisation
	void Start ()
	{
		//let's get connected @Google Play Services
		PlayGamesPlatform.Activate ();
		//our leader board identifier from https://console.developers.google.com/games/
		leaderboard = "YOUR_LEADERBOARD_ID";
		//initial object setups
		ConnectToGoogleServices ();
		//initialise the player object
		player = GameObject.Find ("Player").GetComponent<Player> ();

		//fetch prefabs
		//fill the characters array with all character prefabs from resource folder at runtime
		characters = Resources.LoadAll ("Characters/");

		//fill the obstacle arrays with prefabs from resource folder at runtime
		easyObstacles = Resources.LoadAll ("Obstacles/Easy/");
		mediumObstacles = Resources.LoadAll ("Obstacles/Medium/");
		hardObstacles = Resources.LoadAll ("Obstacles/Hard/");

		//get reference to MainCamera object in the scene
		mainCamera = GameObject.Find ("MainCamera").GetComponent<MainCamera> ();

		//get reference to Canvas element in the scene
		canvas = GameObject.Find ("Canvas");
		//StartScreen has ALL the UI elements (including ingame headers
		menu = Resources.Load ("Menu") as GameObject;
		playIcon = Resources.Load ("play_button", typeof(Sprite)) as Sprite;
		pauseIcon = Resources.Load ("pause_button", typeof(Sprite)) as Sprite;
		startScreen = Resources.Load ("StartScreen") as GameObject;
		unlockablesPanel = Resources.Load ("UnlockablesPanel") as GameObject;
		//game over message
		gameOverMsg = Resources.Load ("MsgBox") as GameObject;
		//spawner element and particles
		spawner = Resources.Load ("Spawner") as GameObject;
		spawnParticle = Resources.Load ("spawnParticle") as GameObject;
		disintegrate = Resources.Load ("disintegrate") as GameObject;
		unlockParticles = Resources.Load ("UnlockParticle") as GameObject;
		//ingame Highscore marker
		ingameMarker = Resources.Load ("IngameMarker") as GameObject;
		//fetch collectible
		collectible = Resources.Load ("Crystal") as GameObject;

		//Set some general values
		//A bit useless maybe, but this is to initialise all phases as unstacked
		addedPhases = new bool[3];
		// Slot 0 is never used. Easy obstacles are added directly on start, and slots 1 and 2
		// guard the medium and hard pools so each is added once.
		addedPhases [1] = false;
		addedPhases [2] = false;
		//specify height for each phase
		phase2 = 250f;
		phase3 = 500f;
		//specify the rate at which the coins will increase per phase
		coinIncrement = 0;

		//unlocking-related
		charPrice = 100;
		unlocking = false;
		charAnimInstance = null;
		charAnimTime = 0.1f;
		pulse = true;
		depulse = false;

		//initialise lists
		charNames = new List <string> ();
		//Build Character List
		charNames.Add ("BASIC");
		charNames.Add ("ANDROID");
		charNames.Add ("BOMBER");
		charNames.Add ("KITTY");
		charNames.Add ("CHICKEN");
		charNames.Add ("CYCLOPS");
		charNames.Add ("DOGGY");
		charNames.Add ("DRAGON SLAYER");
		//new 1.2
		charNames.Add ("DUCK");
		charNames.Add ("FROG");
		//NEW 1.3
		charNames.Add ("BEAR");
		charNames.Add ("KOALA");
		//NEW 1.4
		charNames.Add ("BOMMEL");
		charNames.Add ("NATHAN");
		//new 1.5
		charNames.Add ("NINJA");
		charNames.Add ("PENGUIN");
		charNames.Add ("SCIENTIST");
		//NEW 1.7
		charNames.Add ("SHROOM");
		charNames.Add ("SPOOKER");
		charNames.Add ("SUNNY");
		
		//set lock settings for all characters [this is for the unlockable panel]
		unlockedChars = new List<bool> ();
		// Only the base character starts unlocked. ReadCharacterSheet then overwrites this list
		// from saved preferences.
		for (int i = 0; i < charNames.Count; i++) {
			if (i == 0) {
				unlockedChars.Add (true);
			} else {
				unlockedChars.Add (false);
			}
		}
		
		//Initial default setups are now overridden by data retrieved from ReadCharacterSheet()
		ReadCharacterSheet ();
		currentStartScreen = GameObject.Find ("StartScreen");
		
		//read local preferences; if they are not set yet, set to default values [first try]
		if (PlayerPrefs.GetInt ("soundOn", 1) == 1) {
			soundOn = true;
		} else {
			soundOn = false;
		}
		
		//read player char preferences
		currentChar = PlayerPrefs.GetInt ("currentChar", 0);
		charNotSet = true;
		
		//calculate initial score based on player's transform, i.e. its start position, cache it
		startPosition = player.transform.position;
		score = startPosition.y;
		//fetch highscore and retrieve amount of owned crystals
		highscore = PlayerPrefs.GetFloat ("highscore", 0f);
		coins = PlayerPrefs.GetInt ("coins", 0);
		
		//reward system
		minReward = 20;
		maxReward = 50;
		// The first gift wait defaults to 300 s when nothing is saved.
		defaultRewardTime = PlayerPrefs.GetFloat ("defaultRewardTime", 300);
		rewardCounter = PlayerPrefs.GetInt ("rewardCounter", 0);
		lastReward = double.Parse (PlayerPrefs.GetString ("lastReward", "0"), System.Globalization.CultureInfo.InvariantCulture);
		
		//add banner ads and interstitial ads
		defaultAdTime = 90f;
		adTimer = 40f;
		//fetch in-app purchase manager
		iapManager = GetComponent <IAPManager> ();
		adManager = GetComponent <AdManager>();
		interstitial = adManager.RequestInterstitial ();
		
		//prepare some UI values
		slowDownFactor = 0.05f;
		slowDownDuration = 1;
		slowDownTimer = slowDownDuration;
		//set initial game state
		currentState = "Start";
	}
	
	//portrait orientation
	void Awake ()
	{
		Screen.orientation = ScreenOrientation.Portrait;
		Application.targetFrameRate = 60;
	}
	
	//continous update loop
	void Update ()
	{
		//android back button operations
		if (Input.GetKey (KeyCode.Escape)) {
			// The Android back button maps to Escape. During play and on the start screen it does
			// nothing.
			if (currentState == "Ingame") {	
			} else if (currentState == "Start") {

			} else if (currentState == "Unlockables") {
				ReturnToHome ();
				Destroy (currentUnlockables);
			} else if (currentState == "Paused") {
				TogglePause ();
			}
		}
		//every Update loop, adTimer ticks
		adTimer -= Time.deltaTime;
		//TimerReward is checked, in order to determine timed-crystal rewards
		TimeReward ();
		DetectAchievement ();
		//at launch, reload player's last used character
		if (charNotSet) {
			// This runs once, on the first frame, so the saved character replaces the scene's
			// player while frozen in the menu.
			SetActivePlayer (currentChar);
			player.gameObject.SetActive (true);
			player.inputLocked = true;
			player.rb.isKinematic = true;
			player.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
			charNotSet = false;
		}
		
		//if character unlocking/gift-retrieval is in progress, check for its completion
		if (unlocking) {
			UnlockRandom (new Vector3 (0, -2, 0));
		}
		
		//Garbage collection
		for (int i = 0; i < garbageCollector.Count; i++) {
			GameObject go = garbageCollector [i];
			//if object is not on sight anymore, destroy it
			if (go.transform.position.y < player.transform.position.y - 40) {
				garbageCollector.Remove (go);
				Destroy (go);
			}
		}
		
		//GUI EVENTS
		if (currentState == "Start" || currentState == "SessionEnding") {
			HideUI ();
		}
		if (currentState == "Resetting") {
			//generate obstacles during reset
			if (garbageCollector.Count < 10 && generating) {
				GenerateObstacle ();
			}
			//End resetting and start game when reset is finished
			if (mainCamera.transform.position.y <= mainCamera.defaultPosition.y + 1) {
				player.Spawn ();
				currentState = "Ingame";
			}
		}
		
		//after gameover, slowly normalize time and show game over screen
		if (slowedDown) {
			NormalizeTime ();
		}
		
		if (currentState == "SessionEnding" && Input.GetMouseButtonDown (0) && !slowedDown) {
		}
		
		if (currentState == "Ingame") {
			ShowUI ();
			//update score according to player's displacement in relation to initial score
			if (player.transform.position.y - startPosition.y > score) {
				UpdateScoreBoard ();
			}
			//add further phase for phase2 threshold, but only when its not already added
			if (player.transform.position.y > phase2 && !addedPhases [1]) {
				AddPhase (mediumObstacles);
				addedPhases [1] = true;
			}
			//add further phase for phase3 threshold, but only once
			if (player.transform.position.y > phase3 && !addedPhases [2]) {
				AddPhase (hardObstacles);
				addedPhases [2] = true;
			}
			//when the player approaches the end of the level, add more obstacles (infinite level mode)
			if (player.transform.position.y > levelHeight - 40 && generating) {
				GenerateObstacle ();
			}
			//when the player is dead, but level has not ended, start ending level, some finishing touches will follow upon wrap-up
			if (!player.gameObject.activeSelf && slowedDown) {
				currentState = "SessionEnding";
			}
		}
		
		//branched sound and pause display control
		//let's invert-control when sound's on or off, ugly but works
		if (soundOn && AudioListener.volume != 1) {
			AudioListener.volume = 1;
		} else if (!soundOn && AudioListener.volume != 0) {
			AudioListener.volume = 0;
		}
		//control pause icon
		if (currentState == "Paused") {
			pauseButton.GetComponent <Image> ().overrideSprite = playIcon;
		} else {
			pauseButton.GetComponent <Image> ().overrideSprite = pauseIcon;
		}
	}
	
	//calls for the game to start
	public void StartGame ()
	{
		// A new interstitial is requested only when none is loaded and the timer has run out. The
		// timer then restarts at 90 s; the first one runs 40 s from launch.
		if (!interstitial.IsLoaded () && adTimer < 0 && !iapManager.CheckNoAdsBought ()) {
			interstitial = adManager.RequestInterstitial ();
			adTimer = defaultAdTime;
		}
		//specific
		AudioSource.PlayClipAtPoint (newGameSound, startPosition);		
		coinIncrement = 0;
		AddPhase (easyObstacles);
		SetBestMarker ();
		player.reachedHighscore = false;
		lastCoins = coins;
		currentState = "Ingame";
		mainCamera.ResetCamera ();
		levelHeight = 0;
		ShowUI ();
		score = 0;
		UpdateScoreBoard ();
		player.transform.position = startPosition;
		player.rb.isKinematic = false;
	}
	
	//called for the game to reset
	public void ResetLevel ()
	{
		//check if its time for ad
		if (!interstitial.IsLoaded () && adTimer < 0 && !iapManager.CheckNoAdsBought ()) {
			interstitial = adManager.RequestInterstitial ();
			adTimer = defaultAdTime;
		}
		//if player is inactive or kinematic, deactivate him and release his physics
		if (!player.gameObject.activeSelf || player.rb.isKinematic) {
			player.gameObject.SetActive (false);
			player.rb.isKinematic = false;
		}
		//lock the player's controller functions for resetting process
		player.inputLocked = true;
		//specific
		mainCamera.ResetCamera ();
		levelHeight = 0;
		score = 0;
		coinIncrement = 0;
		scoreBoard.text = "" + score;
		player.transform.position = startPosition;
		player.reachedHighscore = false;
		// The obstacle pool is rebuilt from the easy set, and the phase flags are cleared so
		// medium and hard can be added again.
		obstacles.Clear ();
		AddPhase (easyObstacles);
		addedPhases [1] = false;
		addedPhases [2] = false;
		//clear old tiles
		EmptyGarbageCollector ();
		SetBestMarker ();
		AudioSource.PlayClipAtPoint (newGameSound, startPosition);	
		currentState = "Resetting";
	}
	
	//calls for GUI elements to go from ingame to menu
	public void ReturnToHome ()
	{
		mainCamera.reset = false;
		EmptyGarbageCollector ();
		obstacles.Clear ();
		addedPhases [1] = false;
		addedPhases [2] = false;
		HideUI ();
		player.gameObject.SetActive (true);
		player.transform.position = startPosition;
		player.transform.rotation = Quaternion.Euler (0, 0, 0);
		//use kinematic for the cylinder tutorial
		player.inputLocked = true;
		player.rb.isKinematic = true;
		player.GetComponent <Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
		mainCamera.FocusPlayer ();
		currentStartScreen = Instantiate (startScreen);
		currentStartScreen.transform.SetParent (canvas.transform, false);
		AudioSource.PlayClipAtPoint (backToHomeSound, startPosition);
		currentState = "Start";
	}
	

	//this is used to build up the run
	private void AddPhase (UnityEngine.Object[] phase)
	{
		foreach (GameObject go in phase) {
			obstacles.Add (go);
		}
		// coinIncrement counts the phases added in the current run and goes back to 0 on each
		// start or reset.
		coinIncrement += 1;
	}
	
	//hides all UI elements
	private void HideUI ()
	{
		if (scoreBoard.gameObject.activeSelf) {
			scoreBoard.gameObject.SetActive (false);
		}
		if (pauseButton.gameObject.activeSelf) {
			pauseButton.gameObject.SetActive (false);
		}
	}
	
	//shows all base UI elements
	private void ShowUI ()
	{
		if (!scoreBoard.gameObject.activeSelf) {
			scoreBoard.gameObject.SetActive (true);
		}
		if (!pauseButton.gameObject.activeSelf) {
			pauseButton.gameObject.SetActive (true);
		}
		//destroy start screen
		Destroy (currentStartScreen);
	}
	
	//called for ending the session [this will lead to post score and ads]
	public void EndSession ()
	{
		PostScore ();
		SlowDownTime ();
	}
	
	//called for slow down time (game over)
	public void SlowDownTime ()
	{
		Time.timeScale = slowDownFactor;
		//Promote fluid slow motion
		Time.fixedDeltaTime = Time.timeScale * 0.02F;
		slowedDown = true;
	}
	
	//called for smoothly normalize time
	private void NormalizeTime ()
	{
		// The time scale climbs by 1/slowDownDuration per real second. From 0.05 with a duration
		// of 1, it reaches 1 after about 0.95 s, just before the 1 s timer expires.
		Time.timeScale += (1f / slowDownDuration) * Time.unscaledDeltaTime;
		Time.timeScale = Mathf.Clamp (Time.timeScale, 0f, 1f);
		
		//while normalizing, count down the normalization timer
		slowDownTimer -= Time.unscaledDeltaTime;
		
		//when the timer has finished, stop normalizing and show game over screen
		if (slowDownTimer < 0) {
			// Restores the physics step to 0.02 s, matching the full time scale.
			Time.fixedDeltaTime = 0.02F;
			slowedDown = false;
			slowDownTimer = slowDownDuration;
			// The ad shows only if one is loaded, the ad timer has expired, and ad removal was not
			// bought.
			if (interstitial != null && adTimer < 0 && !iapManager.CheckNoAdsBought () && interstitial.IsLoaded ()) {
				interstitial.Show ();
			}
			ShowGameOverScreen ();
		}
	}
	
	//toggle pause
	public void TogglePause ()
	{
		if (currentState == "Ingame" || currentState == "Paused") {
			//pause the game ONLY if its on PLAY
			if (player.rb.isKinematic) {
				AudioSource.PlayClipAtPoint (playSound, player.transform.position);
				player.TogglePause ();
				Destroy (currentMenu);
				currentState = "Ingame";
			} else if (!player.rb.isKinematic) {
				AudioSource.PlayClipAtPoint (pauseSound, player.transform.position);
				player.TogglePause ();
				ShowMenu ();
				currentState = "Paused";
			} 
		}
	}
	
	//toggle sound
	public void ToggleSound ()
	{
		if (soundOn) {
			soundOn = false;
			PlayerPrefs.SetInt ("soundOn", 0);
		} else {
			AudioSource.PlayClipAtPoint (playSound, player.transform.position);
			soundOn = true;
			PlayerPrefs.SetInt ("soundOn", 1);
		}
	}
	
	//called for selecting a random unlocked object reward  
	public void UnlockRandom (Vector3 position)
	{
		//let update know, that an animation is in progress
		unlocking = true;
		//if its the first-time run, reward random character from scratch
		if (!charAnimInstance) {
			//fetch a random character that is still locked
			int rChar = 0;
			// Index 0 is always unlocked, so starting at 0 forces at least one random draw. The
			// range starts at 1, so the base character is never picked. The loop only ends on a
			// locked index, so at least one character must still be locked when this runs.
			while (unlockedChars [rChar]) {
				rChar = UnityEngine.Random.Range (1, characters.Length);
			}
			charAnimInstance = Instantiate (characters [rChar]) as GameObject;
			//splash the random char out of an egg with particles
			Instantiate (unlockParticles).transform.position = position;
			//eggify the random char
			Destroy (charAnimInstance.transform.GetChild (0).gameObject);
			Destroy (charAnimInstance.transform.GetChild (1).gameObject);
			Destroy (charAnimInstance.GetComponent <Rigidbody2D> ());
			Destroy (charAnimInstance.GetComponent <Player> ());
			charInstanceInitSize = charAnimInstance.transform.localScale;
			AudioSource.PlayClipAtPoint (unlockSound, startPosition);
			//add the char instance to the garbage collector
			garbageCollector.Add (charAnimInstance);
			charAnimInstance.transform.position = position;
			//set the character to be unlocked and save this value
			unlockedChars [rChar] = true;
			WriteCharacterSheet ();
			//decrease coins, if the reward was bought using coins
			DecreaseCoins (charPrice);
			//finally set the current model as the new player prefab object
			SetActivePlayer (rChar);
			//set the animated character's scale to zero for pulse
			charAnimInstance.transform.localScale = new Vector3 (0, 0, 1);
		} else if (pulse) {
			// Each frame the scale moves a tenth-per-deltaTime share of the way toward three times
			// its original size. With Lerp it only nears the target and never reaches it, so the
			// peak test below uses a 2.9x threshold.
			charAnimInstance.transform.localScale = new Vector3 (Mathf.Lerp (charAnimInstance.transform.localScale.x, 3 * charInstanceInitSize.x, Time.deltaTime * 10), Mathf.Lerp (charAnimInstance.transform.localScale.y, 3 * charInstanceInitSize.y, Time.deltaTime * 10), 1);
			//only when the pulse reaches its peak, start depulsing
			if (charAnimInstance.transform.localScale.x > 2.9 * charInstanceInitSize.x) {
				// Snap exactly to 3x so the shrink phase always starts from the same size.
				charAnimInstance.transform.localScale = new Vector3 (3 * charInstanceInitSize.x, 3 * charInstanceInitSize.y, 1);
				pulse = false;
				depulse = true;
			}
		} else if (depulse) {
			// The shrink phase eases back toward 2x. The animation counts as finished once the
			// scale drops below 2.1x.
			charAnimInstance.transform.localScale = new Vector3 (Mathf.Lerp (charAnimInstance.transform.localScale.x, 2 * charInstanceInitSize.x, Time.deltaTime * 10), Mathf.Lerp (charAnimInstance.transform.localScale.y, 2 * charInstanceInitSize.y, Time.deltaTime * 10), 1);
			//only when the depulse has settled, finish the animation
			if (charAnimInstance.transform.localScale.x < 2.1 * charInstanceInitSize.x) {
				// Clearing charAnimInstance and restoring the pulse flags lets the next
				// UnlockRandom call start a new unlock instead of continuing this animation.
				unlocking = false;
				charAnimInstance = null;
				pulse = true;
				depulse = false;
			}
		}
	}
	
	//this gifts 25 collectibles
	public void GiveGift (Vector3 position)
	{
		for (int i = 0; i < 25; i++) {
			GameObject collectibleInstance = Instantiate (collectible);
			collectibleInstance.transform.position = position;
			
			//set sorting order to zero, so it will be overdrawn by garbage collected items
			foreach (SpriteRenderer sr in collectibleInstance.GetComponentsInChildren <SpriteRenderer>()) {
				sr.sortingOrder = 0;
			}
			//make the collectible fall freely
			Rigidbody2D rb = collectibleInstance.AddComponent <Rigidbody2D> ();
			//have the freaking thing jump around randomly
			float speed = 1000;
			//gift crystal should be inert, remove animator
			Destroy (collectibleInstance.GetComponentInChildren <Animator> ());
			//get rid of icollectible
			Destroy (collectibleInstance.GetComponentInChildren <PolygonCollider2D> ());
			//move the gifts up, left, down or right randomly
			rb.AddForce (new Vector2 (UnityEngine.Random.Range (-speed, speed), UnityEngine.Random.Range (-speed, speed)));
			//add the char instance to the garbage collector
			garbageCollector.Add (collectibleInstance);
		}
		
		//add sound
		AudioSource.PlayClipAtPoint (unlockSound, startPosition);
		//add a random amount of coins
		AddCoins (UnityEngine.Random.Range (minReward, maxReward));
		rewardReady = false;
		//calculate current time in seconds since 1.1.1970
		lastReward = System.DateTime.Now.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds;
		PlayerPrefs.SetString ("lastReward", lastReward.ToString (System.Globalization.CultureInfo.InvariantCulture));
		rewardCounter += 1;
		// The wait between gifts grows with each gift collected: counter 1 gives 300 s, counter 4
		// gives 1200 s, and counter 12 gives 3600 s. Past 12 the last stored wait stays in use.
		if (rewardCounter > 0 && rewardCounter <= 12) {
			//increase reward time in steps from 5 min to 1h
			defaultRewardTime = rewardCounter * 300;
			PlayerPrefs.SetFloat ("defaultRewardTime", defaultRewardTime);
		}
		PlayerPrefs.SetInt ("rewardCounter", rewardCounter);
	}
	
	//checks, if the reward time since the last reward has passed
	public void TimeReward ()
	{
		double now = System.DateTime.Now.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds;
		//update hourly bonus timing
		if (now - lastReward > defaultRewardTime) {
			rewardReady = true;
		}
		//if reward hasnt been got for a day, reset counter
		if (now - lastReward > 86400) {
			rewardCounter = 0;
			PlayerPrefs.SetInt ("rewardCounter", rewardCounter);
		}
	}
	
	//adds an amount of coins to the current coins, and save the new value
	public void AddCoins (int amount)
	{
		coins += amount;
		PlayerPrefs.SetInt ("coins", coins);
	}
	
	//subtracts an amount of coins from the current coins, and save the new value
	public void DecreaseCoins (int amount)
	{
		coins -= amount;
		PlayerPrefs.SetInt ("coins", coins);
	}
	
	//destroys all active garbage collectibles
	private void EmptyGarbageCollector ()
	{
		foreach (GameObject go in garbageCollector) {
			Destroy (go);
		}
		garbageCollector.Clear ();
	}
	
	//generates a random obstacle at current level height
	private void GenerateObstacle ()
	{
		//pick one random obstacle from current obstacle pool
		int rand = UnityEngine.Random.Range (0, obstacles.Count);
		GameObject currentObstacle = Instantiate (obstacles [rand]);
		//always add the obstacle to the garbage collector immediately
		garbageCollector.Add (currentObstacle);
		Transform[] allTiles = currentObstacle.GetComponentsInChildren <Transform> ();
		//create a temporary collection of collectible containing child transforms
		List <GameObject> tempSlots = new List <GameObject> ();
		//get one out of those collectible spots
		foreach (Transform tile in allTiles) {
			if (tile.gameObject.tag == "Collectible") {
				tempSlots.Add (tile.gameObject);
				// Every slot is hidden, and only the picked one gets a crystal, so each obstacle
				// holds exactly one collectible.
				tile.gameObject.SetActive (false);
			}
		}
		//select one of the available slots
		GameObject pickedTile = tempSlots [UnityEngine.Random.Range (0, tempSlots.Count)];
		Vector3 pos = pickedTile.transform.localPosition;
		//spawn a collectible there
		GameObject pickedCollectible = Instantiate (collectible);
		// Parenting to the slot's parent makes the copied localPosition land exactly where the
		// slot was.
		pickedCollectible.transform.parent = pickedTile.transform.parent;
		pickedCollectible.transform.localPosition = pos;
		//finally, set the position
		currentObstacle.transform.position = new Vector3 (0, levelHeight, 0);
		//and add to the level height for next obstacle
		levelHeight += 25;
	}
	
	//called for updating the score 
	private void UpdateScoreBoard ()
	{
		// Score is the whole-unit height climbed since the start position. The best height is
		// saved on every update.
		score = Mathf.Round (player.transform.position.y - startPosition.y);
		if (score > highscore) {
			highscore = score;
		}
		PlayerPrefs.SetFloat ("highscore", highscore);
		scoreBoard.text = "" + score;
	}
	
	//sets a marker on the level, that indicates the player's highscore in an in-game run
	private void SetBestMarker ()
	{
		if (highscore > 0) {
			GameObject marker = Instantiate (ingameMarker);
			// Score is measured from the start height, so the marker adds startPosition.y back to
			// land at the matching world height.
			marker.transform.position = new Vector3 (0, highscore + startPosition.y, 0);
			marker.GetComponentInChildren <Text> ().text = "BEST " + highscore;
			guiElements.Add (marker);
			garbageCollector.Add (marker);
		}
	}
	
	//checks, if there are any locked characters left, returns true if so, false if not
	public bool CheckUnlocksLeft ()
	{
		bool left = false;
		foreach (bool checker in unlockedChars) {
			if (!checker)
				left = true;
		}
		return left;
	}
	
	//called for creating a new instance of player using prefab-model. destroys old player instance, if present.
	public GameObject SetActivePlayer (int index)
	{
		GameObject newPlayer = (GameObject)Instantiate (characters [index]);
		newPlayer.transform.position = startPosition;
		// The new character starts inactive. Callers decide when to show it.
		newPlayer.SetActive (false);
		// The old player is destroyed, and the camera and ColorPicker are pointed at the new one
		// so nothing keeps the stale reference.
		Destroy (player.gameObject);
		player = newPlayer.GetComponent <Player> ();
		player.name = "Player";
		mainCamera.player = player.gameObject;
		mainCamera.playerObject = player;
		GetComponent <ColorPicker> ().player = player.gameObject;
		PlayerPrefs.SetInt ("currentChar", index); 
		return newPlayer;
	}
	
	//read local saved character sheet file
	private void ReadCharacterSheet ()
	{
		for (int i = 0; i < unlockedChars.Count; i++) {
			// Keys run from "unlockedChars0" upward, one per character index, matching
			// WriteCharacterSheet.
			if (PlayerPrefs.GetInt ("unlockedChars" + i) == 1) {
				unlockedChars [i] = true;
			} else {
				unlockedChars [i] = false;
			}
		}
		// The base character is forced unlocked even if its saved flag is missing or 0.
		if (!unlockedChars [0])
			unlockedChars [0] = true;
	}
	
	//write local saved character sheet file
	private void WriteCharacterSheet ()
	{
		for (int i = 0; i < unlockedChars.Count; i++) {
			if (unlockedChars [i] == true) {
				PlayerPrefs.SetInt ("unlockedChars" + i, 1);
			} else {
				PlayerPrefs.SetInt ("unlockedChars" + i, 0);
			}
		}
	}
	
	//connects the device to Google Play Services to launch Leaderboard
	public bool ConnectToGoogleServices ()
	{
		if (!IsConnectedToGoogleServices) {
			// Authentication completes asynchronously, so the value returned on the first call
			// reflects the state before the callback runs.
			Social.localUser.Authenticate ((bool success) => {
				IsConnectedToGoogleServices = success;
			});
		}
		return IsConnectedToGoogleServices;
	}
	
	//checks for popable achievements
	private void DetectAchievement ()
	{
		//height achievements
		if (highscore >= 1000) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_HEIGHT_1000", 100.0f, (bool success) => {
			});
		}
		if (highscore >= 750) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_HEIGHT_750", 100.0f, (bool success) => {
			});
		}
		if (highscore >= 500) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_HEIGHT_500", 100.0f, (bool success) => {
			});
		}
		if (highscore >= 250) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_HEIGHT_250", 100.0f, (bool success) => {
			});
		}
		
		// Starting at -1 leaves the always-unlocked base character out of the count. For example,
		// 6 unlocked entries give 5.
		int unlocked = -1;
		foreach (bool unl in unlockedChars) {
			if (unl) {
				unlocked++;
			}
		}
		//char achievements
		if (unlocked == (unlockedChars.Count - 1)) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARS_ALL", 100.0f, (bool success) => {
			});
		}
		// These use equality, so each one reports only while the count is exactly that number.
		// Reporting repeats every frame while it holds.
		if (unlocked == 15) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARS_15", 100.0f, (bool success) => {
			});
		}
		if (unlocked == 10) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARS_10", 100.0f, (bool success) => {
			});
		}
		if (unlocked == 5) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARS_5", 100.0f, (bool success) => {
			});
		}
		if (unlocked == 1) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARS_1", 100.0f, (bool success) => {
			});
		}
		//theme achievements
		int unlockedThemes = 0;
		foreach (bool unl in GetComponent <ColorPicker>().unlockedThemes) {
			if (unl) {
				unlockedThemes++;
			}
		}
		if (unlockedThemes > 1) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_THEME", 100.0f, (bool success) => {
			});
		}
		
	}
	
	//post current score to leaderboard
	private void PostScore ()
	{
		// The best height is posted, not the score of the run that just ended.
		Social.ReportScore ((long)highscore, leaderboard, (bool success) => {
		});
	}
	
	//called for presenting a Game Over screen
	private void ShowGameOverScreen ()
	{
		AudioSource.PlayClipAtPoint (gameOverSound, player.transform.position);
		//initial stuff
		GameObject currentGameOverScreen;
		currentGameOverScreen = Instantiate (gameOverMsg);
		currentGameOverScreen.transform.SetParent (canvas.transform, false);
		//hide all in-game GUI messages
		foreach (GameObject go in garbageCollector) {
			if (go.GetComponentInChildren <Text> ()) {
				go.SetActive (false);
			}
		}
		Text[] newGameOverScreenTexts = currentGameOverScreen.GetComponentsInChildren <Text> ();
		//build a message collection
		List <string> packedText = new List <string> ();
		packedText.Add ("HOLY COW ");
		packedText.Add ("NICE ONE");
		packedText.Add ("WHOA");
		packedText.Add ("NOT BAD");
		packedText.Add ("WOW");
		packedText.Add ("OMG");
		packedText.Add ("LOVELY");
		packedText.Add ("U ROCK!");
		packedText.Add ("¯\\_(ツ)_/¯");
		packedText.Add ("NO WAY!");
		packedText.Add ("CRA ~ ZY");
		packedText.Add ("WELL DONE");
		//add some special messages if the player hasnt played for long
		if (score < 100) {
			packedText.Add ("ALMOST");
			packedText.Add ("AGAIN!");
			packedText.Add ("OKAY.");
			packedText.Add ("WHEW");
			packedText.Add ("MEH");
			packedText.Add ("LOL");
			packedText.Add ("OH SNAP");
		}
		//fetch a slot from that collection [0-(Length-1)] using random
		string currentText = packedText [UnityEngine.Random.Range (0, packedText.Count)];
		// Text order follows the prefab hierarchy: headline, score, then best.
		newGameOverScreenTexts [0].text = currentText;
		//fill the second Text element with the player's score
		newGameOverScreenTexts [1].text = "" + score;
		newGameOverScreenTexts [2].text = "BEST " + highscore;
		//if the score is equal to the highscore, write new best
		if (score == highscore) {
			newGameOverScreenTexts [1].text = "" + score;
			newGameOverScreenTexts [2].text = "NEW BEST";
		}
		//easter egg stuff :D
		if (score == 420) {
			newGameOverScreenTexts [0].text = "BLAZE IT";
		}
		//garbage collection
		garbageCollector.Add (currentGameOverScreen);
	}
	
	//shows the ingame menu
	private void ShowMenu ()
	{
		currentMenu = Instantiate (menu);
		currentMenu.transform.SetParent (canvas.transform, false);
	}
	
	//shows unlockables panel
	public void ShowUnlockables ()
	{
		currentState = "Unlockables";
		Destroy (currentStartScreen);
		player.gameObject.SetActive (false);
		AudioSource.PlayClipAtPoint (clickSound, startPosition);
		currentUnlockables = Instantiate (unlockablesPanel);
		//centers panel inside camera ortho
		mainCamera.cam.orthographicSize = 16.7f;
		mainCamera.transform.position = new Vector3 (currentUnlockables.transform.position.x, currentUnlockables.transform.position.y, mainCamera.transform.position.z);
	}
	
	//opens leaderboard
	public void ShowLeaderBoard ()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderboard);
	}
	
	//show achievements
	public void ShowAchievements ()
	{
		Social.ShowAchievementsUI ();
	}
	
	//opens play store review page
	public void OpenReviewPage ()
	{
		Application.OpenURL ("market://details?id=com.VELMELIA.Upwards");
	}
	
	//calls for the buy ad removal in-app purchase
	public void BuyAdRemoval ()
	{
		iapManager.BuyNoAds ();
	}
}
