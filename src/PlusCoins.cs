/*
 * Animates a floating coin label. It takes the first color of the current scheme, drifts up 0.07
 * units every frame and starts fading after 0.7 seconds. It destroys its parent once alpha drops
 * below 0.1, since the lerp toward zero never reaches zero on its own.
 */
using UnityEngine;

public class PlusCoins : MonoBehaviour {

	private ColorPicker colorPicker;
	float animSpeed;

	private UnityEngine.UI.Text text;

	float translateSpeed;
	float timer;



	// Use this for initialization
	void Start () {
		colorPicker = GameObject.Find ("GameState").GetComponent<ColorPicker> ();
		
		text = GetComponent<UnityEngine.UI.Text>();
		animSpeed = 7f;
		translateSpeed = 0.07f;
		timer = 0.7f;

		if (!text.color.Equals (colorPicker.currentColorScheme [0])) {
			text.color = colorPicker.currentColorScheme [0];
		}
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;

		if (timer < 0) {
			text.color = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp (text.color.a, 0, Time.deltaTime * animSpeed));
		}
		this.transform.Translate (0, translateSpeed, 0);
			
		if (text.color.a < 0.1) {
			Destroy (transform.parent.gameObject);
		}
	}
}
