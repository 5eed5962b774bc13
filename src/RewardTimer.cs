using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardTimer : MonoBehaviour {

	GameState gameState;
	Text text;

	// Use this for initialization
	void Start () {
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
		text = GetComponent<Text> ();
	}

	// Update is called once per frame
	void Update () {
		// remaining = defaultRewardTime - (seconds since 1970 - lastReward). With 3600 default and
		// 1000 elapsed, 2600 shows "43 : 20".
		if (gameState.rewardReady == false) {
			//calc seconds remaining
			double timeRemaining = gameState.defaultRewardTime - (DateTime.Now.Subtract (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds - gameState.lastReward);

			//set text
			text.text = "" + Mathf.Floor ((float)timeRemaining / 60) + " : " + ((int)Mathf.Floor ((float)timeRemaining % 60)).ToString ("D2");

		} else {
			text.text = "FREE";
		}
	
	}
}
