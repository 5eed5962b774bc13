/*
 * Runs a two-phase animation once Shrink is called. First the color box (child 0) eases toward the
 * scale and local position of child 4. Then the whole object eases toward the Player's scale and
 * destroys the game state's current start screen. Start needs objects named GameState and Player,
 * and at least five children.
 */
using UnityEngine;

public class PaletteToPlayer : MonoBehaviour {

	//variables for movement and scaling

	public GameState gameState;

	public Vector2 targetSize;
	public Vector2 currentSize;
	public Vector2 primeSize;
	public Vector2 thisSize;

	public Vector2 targetLocation;
	public Vector2 currentLocation;
	public Vector2 primeLocation;
	public Vector2 thisLocation;

	GameObject player;
	public bool shrinking;

	public float snapDistanceX;
	public float snapDistanceY;


	public float smoothness;
	public float textSmoothness;

	Transform playerColorBox;


	public Color targetColor;

	// Use this for initialization
	void Start () {

		//find gamestate
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();

		//find the color box
		playerColorBox = transform.GetChild (0);

		targetSize = transform.GetChild (4).transform.localScale;
		currentSize = playerColorBox.transform.localScale;

		targetLocation = transform.GetChild(4).transform.localPosition;
		currentLocation = playerColorBox.localPosition;


		//get player for final size
		player = GameObject.Find ("Player");
		primeLocation = player.transform.position;
		thisLocation = this.transform.position;
		primeSize = player.transform.localScale;
		thisSize = this.transform.localScale;
		shrinking = false;
		smoothness = 5;
		snapDistanceX = 0.4f;
		snapDistanceY = 0.1f;

	}

	// Update is called once per frame
	void Update () {
		if (shrinking) {
			// Lerps only approach their targets, so this phase ends through the snap branches
			// below. At smoothness 5 and 60 fps, each frame covers about 8% of the remaining gap.
			if (currentSize != targetSize || currentLocation != targetLocation) {
				
				// The size snap is decided by height alone, compared against snapDistanceX. With a
				// target height of 3, both axes ease until the height passes 2.6, then jump to the
				// target.
				if (!(targetSize.y - snapDistanceX < currentSize.y)) {
					currentSize = new Vector2 (Mathf.Lerp (currentSize.x, targetSize.x, smoothness * Time.deltaTime),Mathf.Lerp (currentSize.y, targetSize.y, smoothness * Time.deltaTime));
				} else {
					currentSize = targetSize;
				}

				playerColorBox.localScale = currentSize;

				if (!(targetLocation.y + snapDistanceY > currentLocation.y)) {
					currentLocation = new Vector2 (currentLocation.x, Mathf.Lerp (currentLocation.y, targetLocation.y, smoothness * Time.deltaTime));
				} else {
					currentLocation = targetLocation;
				}
				playerColorBox.localPosition = currentLocation;
			} else {
				thisSize = new Vector2 (Mathf.Lerp (thisSize.x, primeSize.x, smoothness * Time.deltaTime), Mathf.Lerp (thisSize.y, primeSize.y, smoothness * Time.deltaTime));
				transform.localScale = thisSize;
				// Only x is checked; y eases at the same rate.
				if (Mathf.Abs (thisSize.x - primeSize.x) < 0.01f) {
					Destroy (gameState.currentStartScreen);
				}
			}
		}
	}

	public void Shrink(){
		shrinking = true;
	}

}
