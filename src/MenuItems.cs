using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a menu box in two phases: width grows first, then height, then the first child's image
/// fades in and an optional second child scales up.
/// </summary>
public class MenuItems : MonoBehaviour {

	public Vector2 initSize;
	public Vector2 targetSize;
	public Vector2 currentSize;

	public Color targetColor;

	Image text;
	Transform colorPicker;
	Vector2 colorTarget;

	public float snapDistanceX;
	public float snapDistanceY;

	RectTransform textBoxRect;
	public float smoothness;
	public float textSmoothness;
	 
	// Use this for initialization
	void Start () {
		//find text
		text = transform.GetChild (0).GetComponent<Image>();

		//check for picker
		if (transform.childCount > 1) {
			// A second child, if present, starts at zero scale and grows back to its authored
			// scale once the width has arrived.
			colorPicker = transform.GetChild (1);
			colorTarget = colorPicker.localScale;
			colorPicker.localScale = new Vector2 (0, 0);
		}

		//rect component
		textBoxRect = GetComponent<RectTransform> ();

		//set initial sizes
		targetSize = textBoxRect.sizeDelta;
		// The image's authored colour is kept as the fade target, and the image starts fully
		// transparent.
		targetColor = text.color;
		text.color = new Color (0, 0, 0, 0);
		initSize = new Vector2 (2, 2);
		currentSize = initSize;
		textBoxRect.sizeDelta = currentSize;

		//define smoothness
		smoothness = 6;
		textSmoothness = 6;
		snapDistanceX = 10;
		snapDistanceY = 2;
	}

	// Update is called once per frame
	void Update () {
		//increment x and snap, increment y otherwise
		if (targetSize.x - snapDistanceX < currentSize.x) {
			// Width snaps to target only while height is still at its start value, so the snap
			// happens once, before height growth begins.
			if (currentSize.y == initSize.y) {
				currentSize = new Vector2 (targetSize.x, initSize.y);
			}
		} else {
			currentSize = new Vector2 (Mathf.Lerp (currentSize.x, targetSize.x, smoothness * Time.deltaTime), initSize.y);
		}

		//increment y
		if (currentSize.x == targetSize.x) {
			// Height grows only after width equals target exactly, which the snap above makes
			// reachable.
			currentSize = new Vector2 (currentSize.x, Mathf.Lerp (currentSize.y, targetSize.y, smoothness * Time.deltaTime));
		}

		//snap lock
		if (targetSize.y - snapDistanceY < currentSize.y) {
			// With snapDistanceY 2 and target height 40, any height above 38 jumps to 40.
			currentSize = new Vector2 (targetSize.x, targetSize.y);
		}

		//fade in text and do other stuff
		if((currentSize.x > targetSize.x - 0.5)){
			// Fading starts once width is within 0.5 of target.
			text.color = new Color (targetColor.r, targetColor.g, targetColor.b, Mathf.Lerp (text.color.a, targetColor.a, textSmoothness * Time.deltaTime));
			if (colorPicker != null) {
				colorPicker.localScale = new Vector2 (Mathf.Lerp (colorPicker.localScale.x, colorTarget.x, 10*Time.deltaTime), Mathf.Lerp (colorPicker.localScale.y, colorTarget.y, 10*Time.deltaTime));
			}
		}

		//finally set size
		textBoxRect.sizeDelta = currentSize;
	}
}
