using UnityEngine;
using UnityEngine.UI;

public class ScaleUp : MonoBehaviour {

	public int colorIndex;
	public Vector2 targetSize;
	public Vector2 currentSize;

	public float snapDistanceX;
	public float snapDistanceY;

	public float smoothness;

	ColorPicker colorPicker;
	 
	// Use this for initialization
	void Start () {
		//set initial size values
		targetSize = transform.localScale;
		// Starts invisible at zero scale.
		transform.localScale = new Vector3 (0, 0, 0);

		//define smoothness
		smoothness = 10;
		snapDistanceX = 10;
		snapDistanceY = 2;

		//color scheme
		colorPicker = GameObject.Find("GameState").GetComponent<ColorPicker>();
	}

	// Update is called once per frame
	void Update () {
		// Grows toward twice the scale it had at Start, so an authored 1 approaches 2, at
		// smoothness 10.
		transform.localScale = new Vector2 (Mathf.Lerp (transform.localScale.x, 2*targetSize.x, smoothness * Time.deltaTime),Mathf.Lerp (transform.localScale.y, 2*targetSize.y, smoothness * Time.deltaTime));
	}

	void OnMouseDown(){
	}
}
