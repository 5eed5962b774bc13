using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One theme button: grows in from zero scale, selects or buys theme colorIndex on click, and
/// pulses after a purchase.
/// </summary>
public class ColorSelect : MonoBehaviour {

    public int colorIndex;
    /// <summary>
    /// Same list instance as ColorPicker's, so purchases there show here without copying.
    /// </summary>
    public List<bool> unlockedThemes; 
    ColorPicker colorPicker;
    AudioClip unlockSound;
    GameObject unlockParticle;
    public Vector2 targetSize;
    public Vector2 currentSize;
    //Determines how close we want the target size to be before we snap currentSize to targetSize
    public float snapDistanceX;
    public float snapDistanceY;
    public float smoothness;
    bool pulsing;
    bool depulsing;
    
	/// <summary>
	/// Needs ColorPicker's Start to have run first, or unlockedThemes is still null.
	/// </summary>
	void Start() {
        colorPicker = GameObject.Find("GameState").GetComponent<ColorPicker>();
        unlockedThemes = colorPicker.unlockedThemes;
        unlockSound = Resources.Load("UnlockSound") as AudioClip;
        unlockParticle = Resources.Load("unlockParticle") as GameObject;

        //We remember the desired scale, and transition to it from 0 scale
        targetSize = transform.localScale;
        transform.localScale = new Vector3(0f, 0f, 0f);
        smoothness = 10;
        snapDistanceX = 10f;
        snapDistanceY = 2f;
        
        pulsing = false;
        depulsing = false;
    }

    void Update() {

        //Grows in; paused while pulsing, or its pull would hold the pulse short of double size
        if(!pulsing)
            transform.localScale = new Vector2(Mathf.Lerp(transform.localScale.x, targetSize.x, smoothness * Time.deltaTime), 
                                                Mathf.Lerp(transform.localScale.y, targetSize.y, smoothness * Time.deltaTime));

        //Remove price when you own.
        if(unlockedThemes[colorIndex] == true && GetComponentInChildren<Text>().text != string.Empty) {
            GetComponentInChildren<Text>().text = string.Empty;
        }

        Pulse();
    }

    void Pulse() {
        if(pulsing) {
            //Grows to 2 size
            transform.localScale = new Vector2(Mathf.Lerp(transform.localScale.x, 2*targetSize.x, smoothness * Time.deltaTime),
                                                  Mathf.Lerp(transform.localScale.y, 2*targetSize.y, smoothness* Time.deltaTime));
            // Pulse ends once x is within 0.1 of double size, then snaps and starts shrinking
            // back.
            if(transform.localScale.x > 2*targetSize.x - 0.1) {
                transform.localScale = new Vector2(targetSize.x * 2, targetSize.y * 2);
                depulsing = true;
                pulsing = false;
            }
        }
        else if(depulsing) {
            //Shrinks from 2 size
            transform.localScale = new Vector2(Mathf.Lerp(transform.localScale.x, targetSize.x, smoothness * Time.deltaTime),
                                                   Mathf.Lerp(transform.localScale.y, targetSize.y, smoothness * Time.deltaTime));

        }
    }

    void OnMouseDown() {
        if(unlockedThemes[colorIndex] == true) {
            colorPicker.SetColorScheme(colorIndex);
        }
        else {
            // Every locked theme costs 100 coins.
            if(colorPicker.UnlockTheme(colorIndex, 100)) {
                //Buy new theme if we had enough coins
                colorPicker.SetColorScheme(colorIndex);

                GameObject unlock = Instantiate(unlockParticle);
                unlock.transform.position = transform.position;
                AudioSource.PlayClipAtPoint(unlockSound, transform.position);

                pulsing = true;
            }
        }
    }
}
