/*
 * Holds shared settings and helpers. A lazily created singleton carries colours, the chosen game
 * type and the last scores, while static methods handle sound and best-score storage in
 * PlayerPrefs, touch hit tests and hue arithmetic. The first SharedInstance call sets the frame
 * rate, initialises ZPlayerPrefs and starts leaderboard sign-in, which is why Game.Start calls it
 * first.
 */
using UnityEngine;

public class Helper
{
    /// <summary>
    /// Base hue for Linechaser colours; it also shifts the menu colour to make lineMenuColor.
    /// </summary>
    public static float lineMenuColorHue = 40f;
    
    public enum GameType
    {
        Gatecrasher,
        Linechaser
    }

    private static Helper sharedInstance;
    public Color menuColor = new Color(234f / 255f, 65f / 255f, 65f / 255f);
    public Color backgroundColor = new Color(50f / 255f, 50f / 255f, 50f / 255f);
    public Color lineBackgroundColor = new Color(62f / 255f, 33f / 255f, 75f / 255f);
    public Color lineMenuColor;
    /// <summary>
    /// The mode used until something else sets it.
    /// </summary>
    public GameType gameType = GameType.Linechaser;
    public float menuMusicTime;
    public bool reverseShakyCamDirection;
    /// <summary>
    /// Last scores are kept only in memory, unlike bests.
    /// </summary>
    private int lastGatecrasher;
    private int lastLinechaser;

    public static Helper SharedInstance()
    {
        if (sharedInstance == null)
        {
            sharedInstance = new Helper();
            sharedInstance.Setup();
        }

        return sharedInstance;
    }

    private void Setup()
    {
        // 60 fps matches the frame length Game scales its movement against.
        Application.targetFrameRate = 60;
        Debug.Log("Application.targetFrameRate: " + Application.targetFrameRate);        
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
        Leaderboards.SharedInstance();
        lineMenuColor = IncrementHueWithColor(menuColor, Helper.lineMenuColorHue);
    }

    public static void UpdateSound(bool sound)
    {
        // Stored inverted: 0 means on. A missing key reads as 0, so sound defaults to on.
        int value = sound ? 0 : 1;
        string key = SoundKey();
        PlayerPrefs.SetInt(key, value);
    }

    public static void ToggleSound()
    {
        UpdateSound(!Sound());
    }

    public static bool Sound()
    {
        string key = SoundKey();
        int value = PlayerPrefs.GetInt(key);
        return value == 0;
    }

    private static string SoundKey()
    {
        return "Sound";
    }

    /// <summary>
    /// Keeps the latest score in memory and stores the larger of it and the saved best, so a best
    /// never drops; a saved 7 with a new 5 stays 7.
    /// </summary>
    public static void UpdateBest(int best, GameType gameType)
    {
        switch (gameType)
        {
            case GameType.Gatecrasher:
                SharedInstance().lastGatecrasher = best;
                break;

            case GameType.Linechaser:
                SharedInstance().lastLinechaser = best;
                break;
        }

        int max = Mathf.Max(best, Best(gameType));        
        string key = BestKey(gameType);
        PlayerPrefs.SetInt(key, max);
    }

    public static int Best(GameType gameType)
    {        
        string key = BestKey(gameType);
        int value = PlayerPrefs.GetInt(key);
        return value;
    }

    public static int Last(GameType gameType)
    {
        switch (gameType)
        {
            case GameType.Gatecrasher:
                return SharedInstance().lastGatecrasher;
                
            case GameType.Linechaser:
                return SharedInstance().lastLinechaser;
        }

        return 0;
    }

    private static string BestKey(GameType gameType)
    {
        switch (gameType)
        {
            case GameType.Gatecrasher:
                return "Best";
                
            case GameType.Linechaser:
                return "LineBest";
        }

        return string.Empty;
    }
    
    public static bool TouchDownOnGameObject(GameObject gameObject)
    {
        if (!Input.GetMouseButtonDown(0))
            return false;

        return OverGameObject(gameObject);
    }

    public static bool TouchUpOnGameObject(GameObject gameObject)
    {
        if (!Input.GetMouseButtonUp(0))
            return false;

        return OverGameObject(gameObject);
    }

    public static bool TouchingGameObject(GameObject gameObject)
    {
        if (!Input.GetMouseButton(0))
            return false;

        return OverGameObject(gameObject);
    }

    /// <summary>
    /// Tests the object and then each direct child (i = 0 is the object, i ≥ 1 is child i-1),
    /// returning true on the first hit. The mouse is mapped into the world at the object's depth by
    /// giving ScreenToWorldPoint the object's z minus the camera's. A hit means strictly inside a
    /// rectangle centred on the transform with the renderer's extents. An inactive object never
    /// hits, and each tested object needs a Renderer.
    /// </summary>
    public static bool OverGameObject(GameObject gameObject)
    {
        if (!gameObject.activeInHierarchy)
            return false;

        GameObject parent = gameObject;

        for (int i = 0; i < (parent.transform.childCount + 1); i++)
        {
            if (i >= 1)
                gameObject = parent.transform.GetChild(i - 1).gameObject;

            Vector3 touchPos = Input.mousePosition;
            touchPos.z = -Camera.main.transform.position.z + gameObject.transform.position.z;
            touchPos = Camera.main.ScreenToWorldPoint(touchPos);    

            Vector3 position = gameObject.transform.position;
            Bounds bounds = gameObject.GetComponent<Renderer>().bounds;

            float addon = 0f;

            if (touchPos.x <= position.x - bounds.extents.x - addon)
                continue;

            if (touchPos.x >= position.x + bounds.extents.x + addon)
                continue;

            if (touchPos.y <= position.y - bounds.extents.y - addon)
                continue;

            if (touchPos.y >= position.y + bounds.extents.y + addon)
                continue;

            return true;            
        }

        return false;
    }

    public static void HighlightGameObjectIfTouching(GameObject gameObject)
    {
        bool touching = Helper.TouchingGameObject(gameObject);
        Helper.UpdateGameObject(gameObject, touching);
    }

    /// <summary>
    /// Sets alpha to 0.25 when highlighted and 1 otherwise, on the object and its direct children;
    /// children without a Renderer are skipped.
    /// </summary>
    public static void UpdateGameObject(GameObject gameObject, bool highlighted)
    {
        GameObject parent = gameObject;

        for (int i = 0; i < (parent.transform.childCount + 1); i++)
        {
            if (i >= 1)
                gameObject = parent.transform.GetChild(i - 1).gameObject;

            Renderer renderer = gameObject.GetComponent<Renderer>();

            if (renderer == null)
                continue;

            Helper.UpdateMaterial(renderer.material, highlighted);
        }
    }

    public static void UpdateMaterial(Material material, bool highlighted)
    {
        Color color = material.color;
        color.a = (highlighted ? 0.25f : 1f);
        material.color = color;
    }

    /// <summary>
    /// Wraps the result into [0, 360): 350 + 20 gives 10, and 10 - 50 gives 320.
    /// </summary>
    public static float IncrementHue(float hue, float amount)
    {
        hue += amount;

        while (hue >= 360f)
            hue -= 360;

        while (hue < 0f)
            hue += 360f;

        return hue;
    }

    /// <summary>
    /// Keeps saturation and value and forces alpha to 1.
    /// </summary>
    public static Color IncrementHueWithColor(Color color, float amount)
    {
        float h = 0;
        float s = 0;
        float v = 0;
        ColorHue.ColorToHSV(color, out h, out s, out v);

        h = IncrementHue(h, amount);
        
        return ColorHue.ColorFromHSV(h, s, v, 1f);
    }
}
