using UnityEngine;

public class SelectCharPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown(){
		// Needs an UnlockPanel on the parent and a collider here for OnMouseDown to fire.
		transform.parent.GetComponent<UnlockPanel> ().panelIndex = 1;
	}
}
