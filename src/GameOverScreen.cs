using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Game-over panel: widens from a 2x2 box to full width, then grows in height, then fades its texts
/// in.
/// </summary>
public class GameOverScreen : MonoBehaviour {
	public Vector2 initSize;
    public Vector2 targetSize;
    public Vector2 currentSize;
	//Determines how close we want the target size to be before we snap currentSize to targetSize
    public float snapDistanceX;
    public float snapDistanceY;
    public float smoothness;
    public float textSmoothness;
    public Color[] targetColor;
    
    Text[] texts;
    RectTransform textBoxRect;
    PaletteToPlayer colorPicker;

	
	void Start () {
        texts = transform.GetComponentsInChildren<Text>();
        textBoxRect = GetComponent<RectTransform>();

        // The size set in the editor is the target; the panel starts from initSize.
        targetSize = textBoxRect.sizeDelta;
        targetColor = new Color[texts.Length];
        int i = 0;
        foreach(Text t in texts) {
            // Saves each text's editor colour so the fade can restore it; texts and targetColor
            // share the same indices.
            targetColor[i] = t.color;
            i++;
        }

        foreach(Text t in texts) {
            t.color = new Color(255f, 255f, 255f, 0);
        }

        initSize = new Vector2(2f,2f);
        currentSize = initSize;
        textBoxRect.sizeDelta = currentSize;
        smoothness = 6f;
        textSmoothness = 6f;
        snapDistanceX = 10f;
        snapDistanceY = 2f;
    }
	
	void Update () {
        //Dirty hack to make vertical expansion look better
        if(targetSize.x -snapDistanceX < currentSize.x) {
            //If we're close enough to the target x size, dont adjust it anymore
            if(currentSize.y == initSize.y) {
                currentSize = new Vector2(targetSize.x, initSize.y);   
            }
        }
        else {
            currentSize = new Vector2(Mathf.Lerp(currentSize.x, targetSize.x, smoothness * Time.deltaTime),initSize.y);  
        }

        // Height grows only once width has snapped exactly to target, so the panel expands
        // sideways first.
        if(currentSize.x == targetSize.x) {
            currentSize = new Vector2(currentSize.x,Mathf.Lerp(currentSize.y, targetSize.y, smoothness * Time.deltaTime));
        }

        if(targetSize.y - snapDistanceY < currentSize.y) {
            currentSize = new Vector2(targetSize.x, targetSize.y);
        }

        //Text appearance
        if(currentSize.y > targetSize.y - 30) {
            int i = 0;
            foreach(Text t in texts) {
                if(t != null) {
                    t.color =  new Color(targetColor[i].r, targetColor[i].g, targetColor[i].b, Mathf.Lerp(t.color.a, targetColor[i].a, textSmoothness * Time.deltaTime));
                    // Within 0.01 of the saved alpha the text snaps to the saved colour.
                    if(t.color.a > targetColor[i].a - 0.01f) {
                        t.color = targetColor[i];
                    }
                }
                i++;
            }
        }

        textBoxRect.sizeDelta = currentSize;
    }

    public void ShrinkColorPicker() {
        transform.GetChild(0).GetComponent<PaletteToPlayer>().shrinking = true;
    }
}
