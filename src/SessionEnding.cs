using UnityEngine;

/// <summary>
/// On the game-over box: shows the unlock box while the unlock is unused, a character is still
/// locked and the coins reach the price, and the gift box while the gift is unused.
/// </summary>
public class SessionEnding : MonoBehaviour {

	public bool charUnlocked;
	public bool giftGiven;
	public GameObject unlockBox, giftBox;

	GameState gameState;

	// Use this for initialization
	void Start () {
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
	}

	// Update is called once per frame
	void Update () {
		unlockBox.SetActive (!charUnlocked && gameState.CheckUnlocksLeft () && gameState.coins >= gameState.charPrice);
		giftBox.SetActive (!giftGiven);
	}
}
