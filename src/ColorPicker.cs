/*
 * Holds a list of four-colour palettes and, every frame, recolours tagged scene objects and the
 * camera from the active palette. Slot 0 colours players, collectibles, particles and crystals;
 * slot 1 colours walls and floors; slot 2 colours obstacles; slot 3 colours backgrounds and the
 * camera. It also keeps one unlock flag per palette. The chosen palette index and the unlock flags
 * are stored in PlayerPrefs. UnlockTheme spends coins through GameState before a flag is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorPicker : MonoBehaviour {
    //Outer list stands for the different color schemes
	//Inner array stands for the indiviual colors of each color scheme
	//The idea is that every theme has its own set of color values that is used to color the different game objects.
    
    public List<Color[]> colorSchemes;
    /// <summary>
    /// Points at one of the arrays inside colorSchemes rather than at a copy of it.
    /// </summary>
    public Color[] currentColorScheme;
    public GameObject player;
    /// <summary>
    /// Index-aligned with colorSchemes, and stored under the keys "unlockedThemes0",
    /// "unlockedThemes1" and so on.
    /// </summary>
    public List<bool> unlockedThemes;
    public GameState gameState;
    List<GameObject> objectList;
    
	void Start () {
        // Update dereferences player every frame, so an object named "Player" must exist when
        // Start runs.
        player = GameObject.Find("Player");
        gameState = GameObject.Find("GameState").GetComponent<GameState>();
        objectList = new List<GameObject>();

        unlockedThemes = new List<bool>();

		//First theme is always purchased
		unlockedThemes.Add(true);
		// Twelve flags for twelve palettes; ReadUnlockedThemes only reads as many keys as this
		// list holds, so a new palette needs a new flag here.
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		unlockedThemes.Add(false);
		
		
        // Must come after the flags are added, because the read loop only runs up to the list's
        // Count.
        ReadUnlockedThemes();

		//Each line adds a new color scheme
        colorSchemes = new List<Color[]>();
		// Palette index equals call order, so this first palette is index 0, the one that is
		// always unlocked and the default when no index is saved.
		AddColorScheme("FF5656", "E1FFFE", "050505", "3498DB");
        // Eight hex digits carry an alpha channel; six digits give an opaque colour.
        AddColorScheme("00ADB5FF", "FFFFFFFF", "FF2E63FF", "393E46FF");
        AddColorScheme("A9EEE6", "FEFAEC", "F9A1BC", "625772");
        AddColorScheme("10DDC2", "FCBAD3", "AA96DA", "FECEA8");
        AddColorScheme("FC5185", "ECF0F1", "F1C40F", "03AABD");
        AddColorScheme("FD7014", "393E46", "EEEEEE", "222831");
        AddColorScheme("F23557", "F0D43A", "22B2DA", "3B4A6B");
        AddColorScheme("00ADB5", "393E46", "EEEEEE", "222831");
        AddColorScheme("FFEB3B", "EEEEEE", "3498db", "F47C7C");
        AddColorScheme("3498DB", "D8E9F0", "393E46", "F38181");
        AddColorScheme("FFEB3B", "A3DE83", "FA4659", "27ae60");
        AddColorScheme("1790F4", "00CE9F", "FF2953", "F7C873");
        
		// A saved index outside 0 to 11 would throw here.
		currentColorScheme = colorSchemes[PlayerPrefs.GetInt("currentColorScheme", 0)];
    }

	void Update() {
        // Looked up by tag each frame, so objects spawned since the last frame are recoloured too.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] collectibles = GameObject.FindGameObjectsWithTag("Collectible");
        GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");
        GameObject[] floors = GameObject.FindGameObjectsWithTag("Floor");
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject[] backgrounds = GameObject.FindGameObjectsWithTag("Background");
        GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle");
        GameObject[] crystals = GameObject.FindGameObjectsWithTag("Crystal");

        // Only startColor changes, so particles that are already alive keep their old colour.
        foreach (GameObject p in particles) {
            var main = p.GetComponent<ParticleSystem>().main;
            main.startColor = currentColorScheme[0];
        }

        if(player.GetComponent<SpriteRenderer>().color != currentColorScheme[0] &&
           player.tag == "Player") {
           player.GetComponent<SpriteRenderer>().color = currentColorScheme[0];
        }

        // Copies the main player's colour rather than the palette, so these objects follow
        // whatever the main player shows.
        foreach (GameObject p in players) {
            if (p.GetComponent<SpriteRenderer>().color != player.GetComponent<SpriteRenderer>().color) {
                p.GetComponent<SpriteRenderer>().color = player.GetComponent<SpriteRenderer>().color;
            }
        }

        foreach (GameObject c in collectibles) {
            if (c.GetComponent<SpriteRenderer>().color != currentColorScheme[0]) {
                c.GetComponent<SpriteRenderer>().color = currentColorScheme[0];
            }
        }

        //Scale shouldn't be changed here
        foreach (GameObject c in crystals) {
            SpriteRenderer[] rends = c.GetComponentsInChildren<SpriteRenderer>();


            // Expects at least four SpriteRenderers in hierarchy order, and only the first is
            // compared, so the other three are updated only when it differs.
            if (rends[0].color != currentColorScheme[0]) {
                rends[0].color = currentColorScheme[0];
                rends[1].color = currentColorScheme[0];
                
                // With a slot 0 colour of (0.5, 0.25, 1.0), light becomes (0.6, 0.3, 1.2) and dark
                // becomes (0.4, 0.2, 0.8), both with alpha 1.
                Color lightColor = new Color(currentColorScheme[0].r * 1.2f, currentColorScheme[0].g * 1.2f, currentColorScheme[0].b * 1.2f);
                Color darkColor = new Color(currentColorScheme[0].r * 0.8f, currentColorScheme[0].g * 0.8f, currentColorScheme[0].b * 0.8f);
                rends[2].color = lightColor;
                rends[3].color = darkColor;
                
            }
        }

        foreach (GameObject w in walls) {
            if (w.GetComponent<SpriteRenderer>().color != currentColorScheme[1]) {
                w.GetComponent<SpriteRenderer>().color = currentColorScheme[1];
            }
        }

        foreach (GameObject f in floors) {
            if (f.GetComponent<SpriteRenderer>().color != currentColorScheme[1]) {
                f.GetComponent<SpriteRenderer>().color = currentColorScheme[1];
            }
        }

        foreach (GameObject o in obstacles) {
            if (o.GetComponent<SpriteRenderer>().color != currentColorScheme[2]) {
                o.GetComponent<SpriteRenderer>().color = currentColorScheme[2];
            }
        }

        foreach (GameObject b in backgrounds) {
            if (b.GetComponent<SpriteRenderer>().color != currentColorScheme[3]) {
                b.GetComponent<SpriteRenderer>().color = currentColorScheme[3];
            }
        }

        if (Camera.main.backgroundColor != currentColorScheme[3]) {
            Camera.main.backgroundColor = currentColorScheme[3];
        }
    }

    
	/// <summary>
	/// Each argument is hex without a leading #; the # is added here.
	/// </summary>
	public void AddColorScheme(string c1, string c2, string c3, string c4) {
        // The parse results are ignored, so a malformed string still adds a palette.
        Color[] colorArray = new Color[4];

        ColorUtility.TryParseHtmlString("#"+c1, out colorArray[0]);
        ColorUtility.TryParseHtmlString("#" + c2, out colorArray[1]);
        ColorUtility.TryParseHtmlString("#" + c3, out colorArray[2]);
        ColorUtility.TryParseHtmlString("#" + c4, out colorArray[3]);

        colorSchemes.Add(colorArray);
    }

    public void SetColorScheme(int index) {
        // The index is not range-checked, and the new colours appear on the next Update.
        currentColorScheme = colorSchemes[index];
        PlayerPrefs.SetInt("currentColorScheme", index);
    }

    /// <summary>
    /// Writes the four palette colours into the first four SpriteRenderers under "ColorPalette",
    /// which must have at least four.
    /// </summary>
    void ColorPaletteUpdate() {
        GameObject colorPalette = GameObject.Find("ColorPalette");
        SpriteRenderer[] renderers = colorPalette.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < currentColorScheme.Length; i++) {
            renderers[i].color = currentColorScheme[i];
        }
    }

    void ReadUnlockedThemes() {
        for (int i = 0; i < unlockedThemes.Count; i++) {
            // A missing key reads as 0, so its theme stays locked.
            if (PlayerPrefs.GetInt("unlockedThemes" + i) == 1) {
                unlockedThemes[i] = true;
            } else {
                unlockedThemes[i] = false;
            }
        }
      
        // Keeps palette 0 usable even when its saved flag is 0.
        if( ! unlockedThemes[0]) {
            unlockedThemes[0] = true;
        }
    }

    void WriteUnlockedThemes() {
        for (int i = 0; i < unlockedThemes.Count; i++) {
            if (unlockedThemes[i]) {
                PlayerPrefs.SetInt("unlockedThemes"+i, 1);
            } else {
                PlayerPrefs.SetInt("unlockedThemes"+i, 0);
            }
        }
    }

    /// <summary>
    /// A balance equal to the price succeeds; for example, 100 coins against a price of 100 unlocks
    /// the theme and spends all 100 coins. The flag is set before saving, so the write includes it.
    /// </summary>
    public bool UnlockTheme(int i, int price) {
        if (gameState.coins >= price) {
			unlockedThemes[i] = true;
            gameState.DecreaseCoins(price);
            WriteUnlockedThemes();
            return true;
        }

        return false;
    }
}
