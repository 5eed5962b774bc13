using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same width-then-height growth as MenuItems. Every child Text fades in only once the box is
/// exactly full size.
/// </summary>
public class PopUp : MonoBehaviour {

	public Vector2 initSize;
	public Vector2 targetSize;
	public Vector2 currentSize;


	public float snapDistanceX;
	public float snapDistanceY;

	RectTransform textBoxRect;
	public float smoothness;
	public float textSmoothness;

	public Color[] targetColor;

	Text[] texts;
	 
	// Use this for initialization
	void Start () {
		//search for texts
		texts = transform.GetComponentsInChildren<Text>();

		//pick the parent rect transform
		textBoxRect = GetComponent<RectTransform> ();

		//set initial sizes
		targetSize = textBoxRect.sizeDelta;

		// targetColor[i] pairs with texts[i] because both loops walk the same array in the same
		// order.
		targetColor = new Color[texts.Length];

		//cycle through all possible texts
		int i = 0;
		foreach (Text text in texts) {
			targetColor [i] = text.color;
			i++;
		}

		//set to transparent (0 alpha)
		foreach (Text text in texts) {
			// Only the zero alpha matters here; Update replaces RGB with each text's stored
			// colour.
			text.color = new Color (255, 255, 255, 0);
		}

		//set box to 0
		initSize = new Vector2 (2, 2);
		currentSize = initSize;
		textBoxRect.sizeDelta = currentSize;

		//define smoothness
		smoothness = 5;
		textSmoothness = 5;
		snapDistanceX = 10;
		snapDistanceY = 2;
	}

	// Update is called once per frame
	void Update () {
		//increment x and snap, increment y otherwise
		if (targetSize.x - snapDistanceX < currentSize.x) {
			if (currentSize.y == initSize.y) {
				// Width snaps once, before height growth starts.
				currentSize = new Vector2 (targetSize.x, initSize.y);
			}
		} else {
			currentSize = new Vector2 (Mathf.Lerp (currentSize.x, targetSize.x, smoothness * Time.deltaTime), initSize.y);
		}

		//increment y
		if (currentSize.x == targetSize.x) {
			currentSize = new Vector2 (currentSize.x, Mathf.Lerp (currentSize.y, targetSize.y, smoothness * Time.deltaTime));
		}

		//snap lock
		if (targetSize.y - snapDistanceY < currentSize.y) {
			// With snapDistanceY 2, a target height of 40 snaps from above 38.
			currentSize = new Vector2 (targetSize.x, targetSize.y);
		}

		//fade in texts, by cycling through them all again
		if (currentSize == targetSize) {
			// Full size is reachable only through the snap lock above.
			int i = 0;
			foreach (Text text in texts) {
				text.color = new Color (targetColor [i].r, targetColor [i].g, targetColor [i].b, Mathf.Lerp (text.color.a, targetColor [i].a, textSmoothness * Time.deltaTime));
				i++;
			}
		}

		

		//finally set size
		textBoxRect.sizeDelta = currentSize;
	}


}
