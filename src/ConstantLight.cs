/*
 * Sets the layer of an object touching this one's 2D collider to 1 while the contact lasts, and to
 * 5 when it ends.
 */
using UnityEngine;

public class ConstantLight : MonoBehaviour {

	void Start () {

    }
	
	void Update () {

    }

    void OnCollisionStay2D(Collision2D collision) {
        collision.gameObject.layer = 1;
    }

    void OnCollisionExit2D(Collision2D other) {
        other.gameObject.layer = 5;
    }

    void OnCollisionExit(Collision other) {
        other.gameObject.layer = 5;
    }
}
