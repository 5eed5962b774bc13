using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the panel at panelIndex (child 0 the themes, child 1 the characters) and hides the other;
/// the character panel names the unlocked characters and shows "?" for the locked ones.
/// </summary>
public class UnlockPanel : MonoBehaviour {

	public int panelIndex;

	GameState gameState;

	// Use this for initialization
	void Start () {
		gameState = GameObject.Find ("GameState").GetComponent<GameState> ();
	}

	// Update is called once per frame
	void Update () {
		transform.GetChild (panelIndex).gameObject.SetActive (true);
		transform.GetChild (1 - panelIndex).gameObject.SetActive (false);

		Text[] names = transform.GetChild (1).GetComponentsInChildren<Text> ();
		for (int i = 0; i < names.Length; i++) {
			names [i].text = gameState.unlockedChars [i] ? gameState.charNames [i] : "?";
		}
	}
}
