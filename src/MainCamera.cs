/*
 * Drives a 2D orthographic camera that rises with the player and, after ResetCamera, eases back to
 * its starting position and zoom. Start records those defaults, freezes the player's Rigidbody2D
 * and zooms in on the player. Taps are stored in Update and handled in FixedUpdate: above the
 * start height they drop child 0 and tag it Obstacle. ResetCamera restores child 0 and sets reset,
 * and FixedUpdate releases the player near the end of the return.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	public GameObject player;
	public Player playerObject;
	public GameState gameState;
	public Vector3 defaultPosition;
	public Vector3 defaultFloor;
	public float defaultSize;
	public bool reset;
	public Camera cam;
	/// <summary>
	/// The first return eases at rate 5, later ones at 4; cleared when a return completes.
	/// </summary>
	private bool firstTransition = true;
	private bool tapped;

	// Use this for initialization
	void Start () 
	{
		player = GameObject.Find("Player");
		playerObject = player.GetComponent<Player>();
		cam = GetComponent<Camera>();
		defaultPosition = transform.position;
		defaultSize = cam.orthographicSize;
		defaultFloor = transform.GetChild(0).transform.localPosition;


		// Stays frozen until FixedUpdate brings the camera back to its defaults.
		player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
		FocusPlayer();
		reset = false;
		
	}
	
	void Awake()
	{
	}
	// Update is called once per frame
	void Update () 
	{
		// Taps are read every frame and handled at the next physics step, once each.
		if (Input.GetMouseButtonDown(0))
			tapped = true;

	}
	void FixedUpdate()
	{

		// Upward only: outside a reset the camera never moves down after the player.
		if (player.transform.position.y > transform.position.y)
		{
			transform.position = new Vector3(transform.position.x, player.transform.position.y, transform.position.z);
		}

		if (reset)
		{
			if (firstTransition)
			{
				transform.position = new Vector3(transform.position.x, 
				                                 Mathf.Lerp(transform.position.y, defaultPosition.y, Time.deltaTime * 5.0f),
				                                 transform.position.z);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, 
				                                 Mathf.Lerp(transform.position.y, defaultPosition.y, Time.deltaTime * 4.0f),
				                                 transform.position.z);
			}
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, defaultSize, Time.deltaTime * 2.5f);

			if (defaultSize - 0.1f < cam.orthographicSize)
			{
				cam.orthographicSize = defaultSize;
			}
			// Lerp alone never arrives exactly, so within 0.1 of the default height the camera
			// snaps onto defaultPosition.
			if (transform.position.y > 0)
			{
				if (defaultPosition.y + 0.1f > transform.position.y)
				{
					transform.position = defaultPosition;
				}
			}
			else if (transform.position.y < 0)
			{
				if (defaultPosition.y - 0.1f < transform.position.y)
				{
					transform.position = defaultPosition;
				}
			}

			// The player is released while the zoom is still within 1 of the default.
			if (cam.orthographicSize > defaultSize - 1.0f && transform.position == defaultPosition)
			{
				player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
				playerObject.inputLocked = false;
			}
			// Both values are only exact once the snaps have run.
			if (cam.orthographicSize == defaultSize && transform.position == defaultPosition)
			{
				firstTransition = false;
				reset = false;
			}
		}

		if (tapped)
		{
			tapped = false;
			if (transform.position.y > defaultPosition.y && reset == false)
			{
				transform.GetChild(0).tag = "Obstacle";
				// Starting at defaultFloor.y, one tap gives defaultFloor.y - 2; a second tap fails
				// the test.
				if (transform.GetChild(0).transform.localPosition.y > (defaultFloor.y - 2.0f))
				{
					transform.GetChild(0).transform.localPosition = transform.GetChild(0).transform.localPosition - new Vector3(0,2,0);
				}
			}
		}

	}
	public void ResetCamera()
	{
		reset = true;
		transform.GetChild(0).tag = "Floor";
		transform.GetChild(0).transform.localPosition = defaultFloor;
		transform.GetChild(1).gameObject.SetActive(false);
	}
	public void FocusPlayer()
	{
		transform.position = new Vector3(transform.position.x, player.transform.position.y - 2.0f, transform.position.z);
		cam.orthographicSize = 12.0f;
		transform.GetChild(1).gameObject.SetActive(false);
	}

	private void ResetLava()
	{
		// The two-argument Vector3 sets z to 0 as well as x.
		transform.GetChild(1).localScale = new Vector3(0, transform.GetChild(1).localScale.y);
	}

	private void ExpandLava()
	{

	}
}
