/*
 * Drives the player ball. Taps below the top tenth of the screen jump, and each collision refills
 * the jump count. On floors the ball rolls by torque; on walls it clings with low gravity.
 * Obstacles kill it and end the session through GameState, while pickups and the highscore marker
 * trigger effects. Awake caches GameState, the Rigidbody2D and prefabs from Resources; TogglePause
 * freezes the body by making it kinematic.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {

	public float speed;
	public float rotation;
	public float scatterForce;
	public float jumpForce;
	public float jumpCount;
	public float jumpDefault;
	public Vector3 lastSpeed;

	public bool paused;
	public bool inputLocked;

	public bool reachedHighscore;


	public float spawnTime;
	public bool spawning;

	public int direction;
	public bool stuckToWall;

	public GameState gameState;

	public AudioClip deathSound;
	public AudioClip jumpSound;
	 
	public AudioClip collectSound;
	public AudioClip unlockSound;

	public Rigidbody2D rb;
	GameObject spawner;
	GameObject jumpParticle;
	GameObject deathParticle;
	GameObject debrisParticle;
	GameObject disintegrate;
	GameObject plusParticle;
	GameObject unlockParticle;


	void Awake () {
		speed = 15;
		rotation = 2;
		scatterForce = 20000;
		jumpForce = 10;
		jumpCount = 2;
		jumpDefault = 2;
		direction = 1;
		lastSpeed = Vector3.zero;
		paused = false;
		inputLocked = true;
		reachedHighscore = false;
		spawnTime = 0.5f;
		spawning = false;
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
		rb = GetComponent<Rigidbody2D> ();

		spawner = Resources.Load ("Spawner") as GameObject;
		jumpParticle = Resources.Load ("ringParticle") as GameObject;
		deathParticle = Resources.Load ("deathParticle") as GameObject;

		debrisParticle = Resources.Load ("debrisParticle") as GameObject;

		disintegrate = Resources.Load ("disintegrate") as GameObject;

		plusParticle = Resources.Load ("PlusCoins") as GameObject;

		unlockParticle = Resources.Load ("UnlockParticle")as GameObject;

		collectSound = Resources.Load ("CollectSound") as AudioClip;
		unlockSound = Resources.Load ("UnlockSound") as AudioClip;
	}

	void Update () {
		// Screen.height / 10 is integer division: on a 1920-pixel screen this gives 1728, so taps
		// at y 1728 or above never jump.
		float lowerScreen = Screen.height - (Screen.height / 10);

		//check for jump
		if (Input.GetMouseButtonDown (0) && jumpCount > 0) {
			if (Input.mousePosition.y < lowerScreen && !inputLocked) {
				Jump ();
			}
		}

		//check if stuck to wall
		if (stuckToWall == true) {
			//decrease gravity
			rb.gravityScale = 0.2f;
			// -direction points back at the wall, because direction was set away from it when
			// sticking. Fewer than two hits within one unit counts as no wall, which releases the
			// player to roll again.
			RaycastHit2D[] wallHits = Physics2D.RaycastAll (transform.position, new Vector2 (-direction, 0), 1);
			if (wallHits.Length < 2) {
				stuckToWall = false;
			}
		} else {
			//increase gravity
			rb.gravityScale = 4f;
			Move ();
		}


		//put the diamond on the ass if jumping to the right
		ToggleMarker();

		//draw ray 
		Debug.DrawRay (new Vector3 (transform.position.x, transform.position.y - 0.5f), new Vector2 (-1, 0), new Color (255, 0, 0));
	}

	public void Spawn (){
		GameObject spawn = Instantiate (spawner);
		spawn.transform.position = transform.position;
		gameObject.SetActive (true);
	}

	void OnCollisionEnter2D (Collision2D collision) {
		// Any contact, including walls and obstacles, restores the full jump count, so with the
		// default of 2 the player gets two jumps between touches.
		jumpCount = jumpDefault;

		GameObject collidedWith = collision.gameObject;
		if (collidedWith.tag == "Obstacle") {
			Die ();
		}
		// The wall's side comes from comparing centers. A wall to the right sets direction to -1,
		// so the next jump pushes away from it. A wall the side rays don't find is treated as
		// floor. Equal x takes neither branch.
		if (collidedWith.transform.position.x > transform.position.x) {
			if (collidedWith.tag == "Wall") {
				if (DetectWall (1)) {
					direction = -1;
					StickToWall ();
				}  else {
					StickToFloor ();
				}
			}
		}
		if (collidedWith.transform.position.x < transform.position.x) {
			if (collidedWith.tag == "Wall") {
				if (DetectWall (-1)) {
					direction = 1;
					StickToWall ();
				} else {
					StickToFloor ();
				}
			}
		}

		// Freeing the constraints of every body under the marker's parent lets its pieces fall.
		// reachedHighscore stops this, and the trigger version below, from repeating while the
		// flag stays set.
		if (collidedWith.tag == "Highscore" && !reachedHighscore) {

			GameObject instance = Instantiate (debrisParticle);
			instance.transform.position = transform.position;

			AudioSource.PlayClipAtPoint (unlockSound, transform.position);
			reachedHighscore = true;

			Rigidbody2D[] childBodies = collidedWith.transform.parent.gameObject.GetComponentsInChildren<Rigidbody2D> ();
			foreach (Rigidbody2D child in childBodies) {
				child.constraints = RigidbodyConstraints2D.None;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D collider) {

		// The pickup's parent is destroyed, so the collider is expected on a child. The debris
		// takes the first color of the current scheme, and the label shows the same increment that
		// is added to the coins.
		if (collider.gameObject.tag == "Collectible" || collider.gameObject.tag == "Crystal") {
			
			GameObject instance = Instantiate (debrisParticle);
			instance.transform.position = collider.gameObject.transform.position;
			instance.GetComponent<ParticleSystem> ().startColor = GameObject.Find ("GameState").GetComponent<ColorPicker> ().currentColorScheme [0];

			GameObject plus = Instantiate (plusParticle);
			plus.transform.position = collider.gameObject.transform.position;
			plus.GetComponentInChildren<UnityEngine.UI.Text> ().text = "+"+gameState.coinIncrement;

			Destroy (collider.transform.parent.gameObject);	
			gameState.AddCoins (gameState.coinIncrement);
		
			AudioSource.PlayClipAtPoint (collectSound, transform.position);

		}

		if (collider.tag == "Highscore") {
			Debug.Log ("highscore");
			if (!reachedHighscore) {

				Instantiate (unlockParticle).transform.position = transform.position;
				AudioSource.PlayClipAtPoint (unlockSound, transform.position);

				reachedHighscore = true;

				Rigidbody2D[] childBodies = collider.transform.parent.gameObject.GetComponentsInChildren<Rigidbody2D> ();
				foreach (Rigidbody2D child in childBodies) {
					child.constraints = RigidbodyConstraints2D.None;
				}
			}
		}
	}

	/// <summary>
	/// Clearing velocity first gives every jump the same impulse, (direction × 10, 20), whatever
	/// the prior motion. Update checks that jumpCount is above zero before calling this.
	/// </summary>
	void Jump () {
		stuckToWall = false;
		jumpCount -= 1;
		rb.velocity = new Vector2 (0, 0);
		rb.AddForce(new Vector2 (direction * jumpForce, 20.0F), ForceMode2D.Impulse);
		AudioSource.PlayClipAtPoint (jumpSound, transform.position);

		GameObject instance = Instantiate (jumpParticle);
		instance.transform.position = transform.position;

	}

	/// <summary>
	/// Casts three one-unit rays toward side, from the center and from 0.5 above and below it.
	/// Reports a wall if any ray hits at least two colliders.
	/// </summary>
	bool DetectWall(int side){
		//raycast
		bool hit = false;

		RaycastHit2D[] rayOne = Physics2D.RaycastAll (transform.position, new Vector2 (side, 0), 1);
		RaycastHit2D[] rayTwo = Physics2D.RaycastAll (new Vector2 (transform.position.x, transform.position.y - 0.5f), new Vector2 (side, 0), 1);
		RaycastHit2D[] rayThree = Physics2D.RaycastAll (new Vector2 (transform.position.x, transform.position.y + 0.5f), new Vector2 (side, 0), 1);

		if (rayOne.Length >= 2 || rayTwo.Length >= 2 || rayThree.Length >= 2) {
			hit = true;
		}

		return hit;

	}

	/// <summary>
	/// The impulse of -direction × 10 presses the player into the wall, since direction already
	/// points away from it.
	/// </summary>
	void StickToWall(){
		stuckToWall = true;
		rb.velocity = new Vector2 (0, 0);
		transform.rotation = Quaternion.Euler (0, 0, 0);

		//scootch him into the wall
		rb.AddForce (new Vector2 (-direction * 10,0), ForceMode2D.Impulse);
	}

	void StickToFloor(){
		rb.velocity = new Vector2 (0, 0);
		rb.angularVelocity = 0;
		transform.rotation = Quaternion.Euler (0, 0, 0);
		stuckToWall = false;
	}

	/// <summary>
	/// Rotation is reset before SpawnCorpse, so the debris spawns upright.
	/// </summary>
	void Die(){

		rb.angularVelocity = 0;
		rb.velocity = new Vector2(0, 0); //reset coords
		transform.rotation = Quaternion.Euler (0, 0, 0);
		gameObject.SetActive (false);

		//draw Effect
		AudioSource.PlayClipAtPoint (deathSound, transform.position);

		SpawnCorpse ();

		gameState.EndSession ();
	}

	public void SpawnCorpse(){
		GameObject instance = Instantiate (disintegrate);

		instance.transform.position = transform.position;
		instance.transform.rotation = transform.rotation;

		List<GameObject> pieces = new List<GameObject>();
		foreach (Transform child in instance.transform){
			pieces.Add(child.gameObject);
		}

		foreach (GameObject child in pieces) {
			// Each piece gets an independent random force of up to ±20000 on each axis, applied in
			// the default Force mode.
			Vector2 force = new Vector2(Random.Range(-scatterForce, scatterForce), Random.Range(-scatterForce, scatterForce));
			child.GetComponent<Rigidbody2D>().AddForce(force); 
		}

		gameState.garbageCollector.Add (instance);


	}

	void ToggleMarker(){
		if (direction == 1) {
			transform.GetChild (0).gameObject.SetActive (false);
			transform.GetChild (1).gameObject.SetActive (true);
		} else {
			transform.GetChild (0).gameObject.SetActive (true);
			transform.GetChild (1).gameObject.SetActive (false);
		}
	}

	void Move(){
		// Torque is added only below 800 degrees per second of spin. Negative torque turns
		// clockwise, so direction 1 rolls the ball right.
		if (Mathf.Abs (rb.angularVelocity) < 800f) {
			rb.AddTorque (-direction * rotation);
		}
	}

	/// <summary>
	/// The kinematic flag serves as the pause state. Resuming restores the stored linear velocity,
	/// but the spin zeroed on pause stays zero.
	/// </summary>
	public void TogglePause(){
		if (rb.isKinematic == true) {
			rb.velocity = lastSpeed;
			inputLocked = false;
			rb.isKinematic = false;
		} else {
			lastSpeed = rb.velocity;
			rb.angularVelocity = 0;
			rb.velocity = new Vector3 (0f, 0f, 0f);
			rb.isKinematic = true;
			inputLocked = true;
		}
	}
}
