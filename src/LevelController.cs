/*
 * Runs one level of a tunnel-flying game. At start it loads the level and plane tables from the
 * GameData JSON resource, reads the saved level, plane, sound and vibrate choices from
 * PlayerPrefs, and tints the fog, tunnel materials and UI with a colour picked by level index.
 * Each frame, Update turns the ship's z position into distance flown, progress fill and remaining
 * metres, keeps the tunnel ahead of the ship, and tells GameControllerScript to stop spawning
 * hazards near the end. On level clear, SetBackgroundColor fades the fog toward the next level's
 * colour and counts the level's coin reward into the saved total. The shop and settings handlers
 * store each choice in PlayerPrefs, and the hazard and speed getters each go through
 * GetCurrentLevel.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Indexed by level modulo its length, so levels past the end reuse colours; with 8 colours,
    /// level 10 uses entry 2. The array must not be empty, or every modulo here fails.
    /// </summary>
    public Color[] fogColors;
    /// <summary>
    /// Indexed by the saved plane index, and in OnShop by shop id minus one.
    /// </summary>
    public GameObject[] players;
    public Image imgSpeed;
    public Image imgProgress;
    public Image imgProgressBack;
    public Image imgCoins;
    public Image imgHood;
    public Image nextLevel;
    public Image getCoins;
    public Text textCoins;
    public Text textStartLevel;
    public Text textEndLevel;
    public Text textSpeed;
    public Text level;
    public Text cleared;
    public Material tunnel;
    public Material tunnelProps;
    public Material shipMaterial;

    GameObject ship;
    TextAsset text;
    JsonData levelData;

    /// <summary>
    /// Filled from GameData by Start and refilled by every GetCurrentLevel call; getData hands out
    /// this same instance.
    /// </summary>
    GameResource data = new GameResource();

    int currentLevel;
    int currentPlane;
    float fillamount;
    float speed = 1f;
    int totalKm;
    int flownKm;
    int remainingKm;

    /// <summary>
    /// Last sampled ship z. It starts at 0 and stops updating once it passes totalKm, which ends
    /// the per-frame progress updates.
    /// </summary>
    float shipZ;
    GameControllerScript gameController;

    [Header("Game Start")]
    public Image logo;
    public Image exit;
    public Image planeChange;
    public Image settings;
    public Image vibrate_on;
    public Image vibrate_off;
    public Image sound_on;
    public Image sound_off;
    public Image img_true;
    public Image img_false;
    public Text game_label;
    public Text pro_label;
    public Text tap_lable;
    public Text level_label;
    public Text total_coins_label;
    public Text vibrateText;
    public Text soundText;

    [Header("Game Play")]
    public Image hood_back;
    public Image count;
    public Image speed_back;
    public Image speed_front;
    public Image km_back;
    public Image gyro_in;
    public Image gyro_out;
    public Text levelClearCoins;
    public Text totalCoinsClear;

    [Header("Inventory Items")]
    public GameObject inventoryItems;
    public Text priceText;
    public Text purchaseText;

    public Text coinsOver;
    public Text gameOver;
    public Button purchaseButton;
    public Image backButton;
    public Image purchaseCoin;
    public Image saveMe;
    public Image replay;
    public Image popuoGyroExit;
    public Image popuoGyroSettings;
    public Image exitSettings;

    // Use this for initialization
    void Start()
    {
        text = (TextAsset)Resources.Load("GameData", typeof(TextAsset));
        currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
        level_label.text = "LEVEL " + currentLevel;
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerScript>();
        purchaseCoin.enabled = false;
        getCurrentShip();
        fillamount = 0f;
        currCoins = 0;
        if (text.text != null)
        {
            levelData = JsonMapper.ToObject(text.text);
            // Wraps the raw JSON array as the Items field of an object so JsonHelper can parse it
            // into an array.
            data.Level = JsonHelper.FromJson<Level>("{\"Items\":" + levelData["Level"].ToJson() + "}");
            data.Plane = JsonHelper.FromJson<Plane>("{\"Items\":" + levelData["Plane"].ToJson() + "}");
        }
        textStartLevel.text = currentLevel.ToString();
        // With no entry after the current level, the end marker shows F.
        if (data.Level.Length > currentLevel + 1)
            textEndLevel.text = (currentLevel + 1).ToString();
        else
            textEndLevel.text = "F";

        totalKm = GetCurrentLevel().km;
        // The same wrapped colour drives the ship, the fog and, brightened, the UI.
        shipMaterial.color = fogColors[currentLevel % fogColors.Length];
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = fogColors[currentLevel % fogColors.Length];
        RenderSettings.fogStartDistance = 0f;
        // Fog runs linearly from the camera to the level's fog value, so a smaller value hides the
        // tunnel sooner.
        RenderSettings.fogEndDistance = GetCurrentLevel().fog;
        // The levels listed here, and those whose wrapped fog colour index is listed, get a lighter
        // tunnel tint of 0.4; all others get 0.1.
        if (currentLevel == 0 || currentLevel == 2 || currentLevel == 5 || currentLevel == 6 || currentLevel == 10 || currentLevel == 11 || currentLevel == 12 || currentLevel == 14 ||
         (currentLevel % fogColors.Length) == 0 || (currentLevel % fogColors.Length) == 2 || (currentLevel % fogColors.Length) == 5 || (currentLevel % fogColors.Length) == 6 || (currentLevel % fogColors.Length) == 10 || (currentLevel % fogColors.Length) == 11 || (currentLevel % fogColors.Length) == 12 || (currentLevel % fogColors.Length) == 14)
        {
            tunnel.SetColor("_Color", new Color(0.4f, 0.4f, 0.4f));
            tunnelProps.SetColor("_Color", new Color(0.4f, 0.4f, 0.4f));
        }
        else
        {
            tunnel.SetColor("_Color", new Color(0.1f, 0.1f, 0.1f));
            tunnelProps.SetColor("_Color", new Color(0.1f, 0.1f, 0.1f));
        }

        // Replaces the label set earlier with the level's own number from the data, rather than
        // the saved index.
        level_label.text = "LEVEL " + GetCurrentLevel().level_no.ToString();
        SetColors(ChangeColorBrightness(fogColors[currentLevel % fogColors.Length], 0.2f));

        // A missing setting counts as On, both here and in the click handlers.
        if (PlayerPrefs.GetString("Vibrate", "On") == "On")
        {
            vibrate_on.enabled = true;
            vibrate_off.enabled = false;
            vibrateText.text = "VIBRATE ON";
        }
        else
        {
            vibrate_on.enabled = false;
            vibrate_off.enabled = true;
            vibrateText.text = "VIBRATE OFF";
        }

        if (PlayerPrefs.GetString("Sound", "On") == "On")
        {
            sound_on.enabled = true;
            sound_off.enabled = false;
            soundText.text = "SOUND ON";
        }
        else
        {
            sound_on.enabled = false;
            sound_off.enabled = true;
            soundText.text = "SOUND OFF";
        }
    }

    /// <summary>
    /// Most controls take the given colour as it is. The level-cleared texts use the next level's
    /// colour, brightened the same way Start brightens the current one. Gameplay backgrounds reuse
    /// the colour with fixed alphas from 0.05 to 0.5. Every child of inventoryItems needs an Image,
    /// because GetComponent is used without a check.
    /// </summary>
    public void SetColors(Color color)
    {
        logo.color = color;
        exit.color = color;
        planeChange.color = color;
        settings.color = color;
        vibrate_on.color = color;
        vibrate_off.color = color;
        sound_on.color = color;
        sound_off.color = color;
        img_true.color = color;
        img_false.color = color;
        game_label.color = color;
        pro_label.color = color;
        gameOver.color = color;
        saveMe.color = color;
        replay.color = color;
        getCoins.color = color;
        coinsOver.color = color;
        tap_lable.color = color;
        level_label.color = color;
        priceText.color = color;
        purchaseButton.GetComponent<Image>().color = color;
        purchaseText.color = color;
        backButton.color = color;
        exitSettings.color = color;

        level.color = ChangeColorBrightness(fogColors[(currentLevel + 1) % fogColors.Length], 0.2f);
        cleared.color = ChangeColorBrightness(fogColors[(currentLevel + 1) % fogColors.Length],0.2f);
        nextLevel.color = ChangeColorBrightness(fogColors[(currentLevel + 1) % fogColors.Length], 0.2f);
        popuoGyroExit.color =  GetSemiTransparent(color,0.1f);
        popuoGyroSettings.color =  GetSemiTransparent(color,0.1f);
        
        hood_back.color = color;
        count.color = GetSemiTransparent(color, 0.5f);
        speed_back.color = GetSemiTransparent(color, 0.1f);
        speed_front.color = color;
        km_back.color = GetSemiTransparent(color, 0.4f);
        gyro_in.color = GetSemiTransparent(color, 0.3f);
        gyro_out.color = GetSemiTransparent(color, 0.05f);

        for(int i =0 ; i < inventoryItems.transform.childCount ; i++)
        {
           inventoryItems.transform.GetChild(i).GetComponent<Image>().color = color;
        }
    }

    float startTime = 0f;
    Color startColor;
    Color endColor;
    bool isChanged = false;
    /// <summary>
    /// Starts the fog fade. While isChanged is true, Update lerps from the current colour to the
    /// next level's colour, and ResetColor clears the flag after speed seconds. With speed 1 the
    /// fade takes one second. The coin count-up starts alongside it.
    /// </summary>
    public void SetBackgroundColor(int currentCoins)
    {
        startTime = Time.time;
        startColor = GetCurrentLevelColor();
        endColor = fogColors[(currentLevel + 1) % fogColors.Length];
        isChanged = true;
        Invoke("ResetColor", speed);
        currCoins = currentCoins;
        StartCoroutine(StartAddingCoins());
    }

    int currCoins;

    /// <summary>
    /// Counts the reward down every 0.1 s while the total counts up. With point 5 and 100 saved
    /// coins it shows X 5 / 100, X 4 / 101, down to X 0 / 105.
    /// </summary>
    IEnumerator StartAddingCoins()
    {
        // Read once, so each step adds to the original total and not to the value saved by the
        // previous step.
        int coins = PlayerPrefs.GetInt("coins");
        for (int i = GetCurrentLevel().point; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.1f);
            levelClearCoins.text = "X " + i.ToString();
            totalCoinsClear.text = (coins + (GetCurrentLevel().point - i)).ToString();
            // Saved at every step, so leaving partway keeps the coins counted so far.
            PlayerPrefs.SetInt("coins",int.Parse(totalCoinsClear.text));
        }
    }

    public void OnSettingVibrateClicked()
    {
        // Flips the stored flag and swaps which icon is enabled; Start reads the same key to
        // restore this state.
        if (PlayerPrefs.GetString("Vibrate", "On") == "On")
        {
            PlayerPrefs.SetString("Vibrate", "Off");
            vibrate_on.enabled = false;
            vibrate_off.enabled = true;
            vibrateText.text = "VIBRATE OFF";
        }
        else
        {
            PlayerPrefs.SetString("Vibrate", "On");
            vibrate_on.enabled = true;
            vibrate_off.enabled = false;
            vibrateText.text = "VIBRATE ON";
        }
    }

    public void OnSettingSoundClicked()
    {
        // Same pattern as vibrate, under the Sound key that getCurrentShip also reads.
        if (PlayerPrefs.GetString("Sound", "On") == "On")
        {
            PlayerPrefs.SetString("Sound", "Off");
            sound_on.enabled = false;
            sound_off.enabled = true;
            soundText.text = "SOUND OFF";
        }
        else
        {
            PlayerPrefs.SetString("Sound", "On");
            sound_on.enabled = true;
            sound_off.enabled = false;
            soundText.text = "SOUND ON";
        }
    }

    void ResetColor()
    {
        isChanged = false;
    }

    /// <summary>
    /// Returns a copy with only alpha replaced, since Color is a struct.
    /// </summary>
    public Color GetSemiTransparent(Color color , float opacity)
    {
        Color semiColor = color;
        semiColor.a = opacity;
        return semiColor;
    }


    /// <summary>
    /// The returned colour is built only from the input channels plus correctionFactor, with alpha
    /// 1. A positive factor is added as it is: 0.2 on (0.5, 0.3, 0.1) gives (0.7, 0.5, 0.3). A
    /// negative factor first becomes 1 + factor, so -0.25 adds 0.75 to each channel.
    /// </summary>
    public static Color ChangeColorBrightness(Color color, float correctionFactor)
    {
        float red = color.r;
        float green = color.g;
        float blue = color.b;

        if (correctionFactor < 0)
        {
            correctionFactor = 1 + correctionFactor;
            red *= correctionFactor;
            green *= correctionFactor;
            blue *= correctionFactor;
        }
        else
        {
            red = (255 - red) * correctionFactor + red;
            green = (255 - green) * correctionFactor + green;
            blue = (255 - blue) * correctionFactor + blue;
        }

        return new Color(color.r + correctionFactor, color.g + correctionFactor, color.b + correctionFactor);
    }

    public GameObject getCurrentShip()
    {
        // Activates the saved plane before searching, because FindGameObjectWithTag only returns
        // active objects. The found ship then starts or stops its audio according to the Sound
        // setting.
        currentPlane = PlayerPrefs.GetInt("currentPlane", 0);
        players[currentPlane].gameObject.SetActive(true);
        ship = GameObject.FindGameObjectWithTag("ship");
        if (PlayerPrefs.GetString("Sound", "On") == "On")
            ship.GetComponent<AudioSource>().Play();
        else
            ship.GetComponent<AudioSource>().Stop();
        return ship;
    }

    /// <summary>
    /// The id is one-based, and choosing the plane already shown does nothing. Otherwise it swaps
    /// which plane is active and audible. It then sets the button to GO for an owned plane, stored
    /// as USE, or to PURCHASE with the price from the plane table.
    /// </summary>
    public void OnShop(int id)
    {
        if (id - 1 != currentPlane)
        {
            players[id - 1].SetActive(true);
            players[id - 1].GetComponent<AudioSource>().Play();
            players[currentPlane].gameObject.SetActive(false);
            players[currentPlane].GetComponent<AudioSource>().Stop();
            currentPlane = id - 1;

            if (PlayerPrefs.GetString("plane" + (id - 1)) == "USE")
            {
                priceText.text = string.Empty;
                purchaseCoin.enabled = false;
                purchaseButton.interactable = true;
                purchaseText.text = "GO";
            }
            else
            {
                purchaseCoin.enabled = true;
                purchaseButton.interactable = true;
                priceText.text = data.Plane[id - 1].Price.ToString();
                purchaseText.text = "PURCHASE";
            }
        }
        
    }

    /// <summary>
    /// Acts on the label OnShop last wrote; any other label does nothing. Both branches save the
    /// plane as current and restart. Buying also subtracts the price from the saved coins and marks
    /// the plane as USE.
    /// </summary>
    public void OnPurchaseOrUse()
    {
        if (purchaseText.text == "GO")
        {
            PlayerPrefs.SetInt("currentPlane", currentPlane);
            gameController.RestartGame();
        }
        else if (purchaseText.text == "PURCHASE")
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) - data.Plane[currentPlane].Price);
            PlayerPrefs.SetInt("currentPlane", currentPlane);
            PlayerPrefs.SetString("plane" + currentPlane, "USE");
            gameController.RestartGame();
        }
    }

    /// <summary>
    /// These getters return arrays of the level that GetCurrentLevel loads, so they follow the
    /// level saved in PlayerPrefs at call time.
    /// </summary>
    public int[] GetCurrentHazards()
    {
        return GetCurrentLevel().props;
    }

    public int[] GetRotatingHazards()
    {
        return GetCurrentLevel().rotating;
    }

    public int[] GetRotatingAngles()
    {
        return GetCurrentLevel().rotationAngle;
    }

    public float GetSpeedFactor()
    {
        return GetCurrentLevel().speed;
    }


    void Update()
    {
        // Once the ship's z passes totalKm, shipZ stops updating, so this branch never runs again
        // and the display stays on FINISH.
        if (shipZ <= totalKm)
        {
            shipZ = ship.transform.position.z;
            flownKm = (int)shipZ;
            remainingKm = totalKm - flownKm;
            // Integer division gives whole percents: 250 of 1000 gives 25, then 0.25, so the bar
            // moves in 1% steps.
            fillamount = ((flownKm * 100) / totalKm);
            fillamount = fillamount / 100;
            imgProgress.fillAmount = fillamount;
            textSpeed.text = remainingKm.ToString() + " MTR";
            // Finds the tunnel by tag each frame and keeps it 140 units ahead of the ship.
            GameObject.FindGameObjectWithTag("Tunnel").transform.position = new Vector3(0, 0, ship.transform.position.z) + new Vector3(0, 0, 140);

            // Hazard spawning stops once the controller's last spawn position is within 30 of the
            // end; for totalKm 1000 that is past 970.
            if (gameController.lastPos > totalKm - 30)
                gameController.spawnHazards = false;
        }
        else
        {
            textSpeed.text = "FINISH";
        }

        if (isChanged)
        {
            // Elapsed seconds times speed is the lerp fraction, and Color.Lerp clamps it at 1, so
            // the fog holds the end colour.
            float covered = (Time.time - startTime) * speed;
            RenderSettings.fogColor = Color.Lerp(startColor, endColor, covered);
        }
    }

    public Color GetCurrentLevelColor()
    {
        return fogColors[currentLevel % fogColors.Length];
    }

    /// <summary>
    /// Every call reloads GameData, rereads currentLevel from PlayerPrefs and resets fillamount,
    /// so calling it each frame repeats all of that work. The saved plane is shown only while no
    /// ship has been found yet.
    /// </summary>
    public Level GetCurrentLevel()
    {
        text = (TextAsset)Resources.Load("GameData", typeof(TextAsset));
        currentLevel = PlayerPrefs.GetInt("currentLevel", 0);

        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerScript>();
        if (ship == null)
            getCurrentShip();
        fillamount = 0f;
        if (text.text != null)
        {
            levelData = JsonMapper.ToObject(text.text);
            data.Level = JsonHelper.FromJson<Level>("{\"Items\":" + levelData["Level"].ToJson() + "}");
            data.Plane = JsonHelper.FromJson<Plane>("{\"Items\":" + levelData["Plane"].ToJson() + "}");
        }

        return data.Level[currentLevel];
    }

    /// <summary>
    /// Uses data and currentLevel as last loaded. Past the last level it returns a new Level with
    /// default fields, not null.
    /// </summary>
    public Level GetNextLevel()
    {
        Level nextLevel = new Level();
        if (data.Level.Length > currentLevel + 1)
        {
            nextLevel = data.Level[currentLevel + 1];
        }

        return nextLevel;
    }

    /// <summary>
    /// A linear scan on level_no. With duplicates the last match wins, and no match gives a default
    /// Level.
    /// </summary>
    public Level GetLevelById(int id)
    {
        Level levelById = new Level();

        for (int i = 0; i < data.Level.Length; i++)
        {
            if (data.Level[i].level_no == id)
            {
                levelById = data.Level[i];
            }
        }

        return levelById;
    }

    public GameResource getData()
    {
        return data;
    }
}

/// <summary>
/// One entry of the GameData Level array. km is the finish distance in ship z, fog is the fog end
/// distance, point is the coin reward, and speed is returned by GetSpeedFactor.
/// </summary>
[System.Serializable]
public class Level
{
    public int level_no;
    public float speed;
    public int km;
    public int point;
    public int fog;
    public int[] props;
    public int[] rotating;
    public int[] rotationAngle;
}

/// <summary>
/// One entry of the Plane array. OnShop and OnPurchaseOrUse read Price by array index, not by Id.
/// </summary>
[System.Serializable]
public class Plane
{
    public int Id;
    public int Price;
}
