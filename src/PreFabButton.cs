/*
 * Holds UI button handlers that mostly forward to the GameState object found by name, with
 * SessionEnding taken from the grandparent. ResetLevel and ReturnToHome destroy the current menu
 * before checking unlocking, so while unlocking only the menu closes. UnlockRandom and a ready
 * GiveGift mark the session-ending screen and hide this button's parent. GiveGift does nothing
 * while rewardReady is false.
 */
using UnityEngine;

public class PreFabButton : MonoBehaviour {

	public GameState gameState;
	public SessionEnding sessionEnd; //used by some funcs

	// Use this for initialization
	void Start () {
		//find reference
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
		sessionEnd = transform.parent.parent.gameObject.GetComponent<SessionEnding> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ResetLevel(){
		Destroy (gameState.currentMenu);
		if (!gameState.unlocking) {
			gameState.ResetLevel ();
		}
	}

	public void ReturnToHome(){
		Destroy (gameState.currentMenu);
		if (!gameState.unlocking) {
			gameState.ReturnToHome ();
		}
	}

	public void StartGame(){
		gameState.StartGame ();
	}

	public void RandomColor(){
		gameState.gameObject.GetComponent<ColorPicker> ().SetColorScheme (1);
	}

	public void ShowUnlockables(){
		gameState.ShowUnlockables();
	}

	public void UnlockRandom(){

		gameState.UnlockRandom(new Vector3 (transform.position.x, transform.position.y, 0));

		sessionEnd.charUnlocked = true;

		transform.parent.gameObject.SetActive (false);
	}

	public void ToggleSound(){
		gameState.ToggleSound ();
	}

	public void TogglePause(){
		gameState.TogglePause ();
	}

	public void GiveGift(){
		if (gameState.rewardReady == true) {
			gameState.GiveGift (transform.position);
			sessionEnd.giftGiven = true;
			transform.parent.gameObject.SetActive (false);
		}

	}

	public void ShowLeaderBoard(){
		gameState.ShowLeaderBoard ();
	}

	public void ShowAchievements(){
		gameState.ShowAchievements ();
	}

	public void OpenReviewPage(){
		gameState.OpenReviewPage ();
	}

	public void BuyAdRemoval(){
		gameState.BuyAdRemoval ();
	}
}
