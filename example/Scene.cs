/*
 * Builds the whole game scene in code, once per load. Load registers the constructor as
 * SceneManager's builder, so each reload clears every object and puts a fresh Scene in Current.
 * The constructor makes the two controllers, the planes, the camera and effects, the canvases, the
 * start lights and the hazards. It wires them into the controllers' fields directly, by name
 * through Set, or through Fill for any label or image left empty. Creation order matters: the
 * engine starts and updates behaviours in the order they were added, and box casts scan objects in
 * the order they were made.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the editor's scene file would, and keeps the objects that
/// the host and the tests look at. Registered with SceneManager, so every reload builds it anew.
/// </summary>
public class Scene
{
    /// <summary>
    /// Replaced on every reload. The console host compares the old and new references to tell
    /// whether a click rebuilt the scene.
    /// </summary>
    public static Scene Current;

    /// <summary>
    /// These layer numbers are the indices of "Obstacle" and "Bonus" in LayerMask.
    /// GetMask("Obstacle") therefore yields 1 &lt;&lt; 8, the bit BoxCastNonAlloc tests against an
    /// object's layer.
    /// </summary>
    const int Obstacle = 8;
    const int Bonus = 9;
    /// <summary>
    /// Each name must be a field of GameControllerScript, because Set assigns the canvas by that
    /// name. Later code takes indices from this order: 0 levelStart, 3 levelOver, 5 levelInventory,
    /// 8 priceCanvas.
    /// </summary>
    static readonly string[] CanvasNames = { "levelStart", "levelPlay", "levelPause", "levelOver", "levelClear", "levelInventory", "levelExit", "levelSettings", "priceCanvas" };
    static readonly Color[] FogColors = { new Color(0.2f, 0.4f, 0.6f), new Color(0.5f, 0.2f, 0.3f), new Color(0.1f, 0.5f, 0.3f), new Color(0.6f, 0.5f, 0.1f), new Color(0.4f, 0.2f, 0.6f) };

    public GameControllerScript gameController;
    public LevelController levelController;
    public GameObject[] canvases = new GameObject[CanvasNames.Length];
    public GameObject[] players = new GameObject[17];
    public GameObject[] hazards = new GameObject[8];
    public GameObject[] coins = new GameObject[8];
    public SpriteRenderer[] leftLights = new SpriteRenderer[6];
    public StartAnimation startAnimation;
    public GameObject mainCamera, blast, hitEffect, coinGrab, tunnel, endRing;

    public static void Load()
    {
        // Current is assigned inside the builder, so it is already set before LoadScene returns,
        // and again on each later reload.
        SceneManager.sceneBuilder = () => Current = new Scene();
        SceneManager.LoadScene();
    }

    Scene()
    {
        // Made first so the game controller's Start and Update run before the level controller's
        // in every frame.
        GameObject controller = Make("GameController", "GameController", null);
        gameController = controller.AddComponent<GameControllerScript>();
        gameController.apiScript = controller.AddComponent<ApiScript>();
        gameController.m_ObstacleExtents = new Vector3(0.2f, 0.1f, 0.5f);
        gameController.m_HitExtents = new Vector3(0.6f, 0.3f, 0.5f);
        gameController.m_BonusExtents = new Vector3(0.5f, 0.5f, 0.5f);
        levelController = Make("LevelController", "LevelController", null).AddComponent<LevelController>();
        levelController.fogColors = FogColors;
        levelController.players = players;
        levelController.tunnel = new Material();
        levelController.tunnelProps = new Material();
        levelController.shipMaterial = new Material();

        for (int i = 0; i < players.Length; i++)
        {
            // Every plane starts hidden. FindGameObjectWithTag("ship") only sees active objects,
            // so nothing follows a plane until a controller shows one.
            players[i] = Make("plane" + i, "ship", null);
            players[i].AddComponent<AudioSource>();
            players[i].AddComponent<Rigidbody>();
            Make("model" + i, "innerPitch", players[i]);
            players[i].SetActive(false);
        }

        mainCamera = Make("Main Camera", "MainCamera", null);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<ParticleSystem>();
        mainCamera.AddComponent<CameraShake>();
        mainCamera.AddComponent<CameraFollow>();
        // Equals CameraFollow's flight offset from a ship at the origin.
        mainCamera.transform.position = new Vector3(0f, 1f, -6f);
        blast = Make("Blast", "Blast", null);
        blast.AddComponent<ParticleSystem>();
        blast.AddComponent<AudioSource>();
        hitEffect = Make("HitEffect", "HitEffect", null);
        hitEffect.AddComponent<ParticleSystem>();
        hitEffect.AddComponent<AudioSource>();
        coinGrab = Make("CoinGrab", "CoinGrab", null);
        coinGrab.AddComponent<ParticleSystem>();
        tunnel = Make("Tunnel", "Tunnel", null);
        endRing = Make("EndRing", "EndRing", null);

        for (int i = 0; i < CanvasNames.Length; i++)
        {
            canvases[i] = Make(CanvasNames[i], "Untagged", null);
            canvases[i].AddComponent<CanvasGroup>();
            Set(gameController, CanvasNames[i], canvases[i]);
        }

        // Labels that two scripts share, and images that are the buttons the controller shows.
        gameController.coinsOver = levelController.coinsOver = Make("coinsOver", "Untagged", null).AddComponent<Text>();
        gameController.totalCoinCountClear = levelController.totalCoinsClear = Make("totalCoinsClear", "Untagged", null).AddComponent<Text>();
        // Parented to the levelOver canvas, so the revive button counts as shown only while that
        // canvas is active too. getCoins works the same way with levelStart.
        levelController.saveMe = Make("reviveMe", "Untagged", canvases[3]).AddComponent<Image>();
        gameController.reviveMe = levelController.saveMe.gameObject;
        levelController.getCoins = Make("getCoins", "Untagged", canvases[0]).AddComponent<Image>();
        gameController.getCoinsImage = levelController.getCoins.gameObject;
        levelController.purchaseButton = Make("purchaseButton", "Untagged", canvases[8]).AddComponent<Button>();
        levelController.purchaseButton.gameObject.AddComponent<Image>();
        levelController.inventoryItems = Make("inventoryItems", "Untagged", canvases[5]);
        for (int i = 0; i < players.Length; i++)
            Make("item" + i, "Untagged", levelController.inventoryItems).AddComponent<Image>();
        // Fill runs after the shared labels and images are set, so it skips those non-null fields
        // and creates objects only for the rest. purchaseText is one of the objects it creates, so
        // the "GO" text must be assigned after it.
        Fill(gameController);
        Fill(levelController);
        levelController.purchaseText.text = "GO";

        // Under the levelStart canvas: hiding that canvas stops StartAnimation's updates and
        // coroutines. The lights start black, and Status reports the first left light that is not
        // black, or -1 when none is.
        GameObject lights = Make("StartLights", "Untagged", canvases[0]);
        startAnimation = lights.AddComponent<StartAnimation>();
        for (int row = 0; row < 6; row++)
        {
            foreach (string side in new[] { "Left", "Right" })
            {
                GameObject light = Make(side + row, "Untagged", lights);
                SpriteRenderer sprite = light.AddComponent<SpriteRenderer>();
                sprite.color = Color.black;
                Set(startAnimation, side + row, light);
                if (side == "Left")
                    leftLights[row] = sprite;
            }
        }

        // Hazards wait far behind until the controller places them: walls on the left, the right
        // or both leave the middle free, with a coin there, and every fourth one spins a pair of
        // blocks around the middle.
        for (int i = 0; i < hazards.Length; i++)
        {
            hazards[i] = Make("hazard" + i, "Untagged", null);
            // At z = -1000 the hazards are far from any box cast along the track until the
            // controller moves them.
            hazards[i].transform.position = new Vector3(0f, 0f, -1000f);
            // By i % 4: hazards 0 and 4 get a left wall, 1 and 5 a right wall, 2 and 6 both, and 3
            // and 7 the spinning pair. The spinning hazards get no coin, so coins[3] and coins[7]
            // stay null. Each block's position turns with its parent's rotation, but its box is
            // never rotated, because box casts ignore orientation.
            if (i % 4 == 3)
            {
                hazards[i].AddComponent<HazardRotation>();
                Box("block", Obstacle, hazards[i], new Vector3(-1.5f, 0f, 0f), new Vector3(0.8f, 0.8f, 1f));
                Box("block", Obstacle, hazards[i], new Vector3(1.5f, 0f, 0f), new Vector3(0.8f, 0.8f, 1f));
                continue;
            }
            // A wall at x = ±1.2 with width 1 has its inner face at ±0.7, leaving a gap 1.4 wide
            // around the coin.
            if (i % 4 != 1)
                Box("leftWall", Obstacle, hazards[i], new Vector3(-1.2f, 0f, 0f), new Vector3(1f, 4f, 1f));
            if (i % 4 != 0)
                Box("rightWall", Obstacle, hazards[i], new Vector3(1.2f, 0f, 0f), new Vector3(1f, 4f, 1f));
            coins[i] = Box("coin", Bonus, hazards[i], new Vector3(0f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
            coins[i].AddComponent<DiamondAnim>();
        }
        Set(gameController, "hazards", hazards);
    }

    static GameObject Make(string name, string tag, GameObject parent)
    {
        GameObject made = new GameObject(name);
        made.tag = tag;
        if (parent != null)
            made.transform.parent = parent.transform;
        return made;
    }

    static GameObject Box(string name, int layer, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject box = Make(name, "Untagged", parent);
        box.layer = layer;
        box.transform.localPosition = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    /// <summary>
    /// Sets a field, public or serialized, as the inspector would.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // NonPublic lets this reach serialized private fields. A name that matches no field makes
        // GetField return null, and the call then fails.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Gives every label and image field still empty an object of its own, named after the field.
    /// </summary>
    static void Fill(object script)
    {
        // GetFields with no flags returns only public fields. A private serialized Text or Image
        // field is therefore never filled here.
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.GetValue(script) != null)
                continue;
            if (field.FieldType == typeof(Text))
                field.SetValue(script, Make(field.Name, "Untagged", null).AddComponent<Text>());
            else if (field.FieldType == typeof(Image))
                field.SetValue(script, Make(field.Name, "Untagged", null).AddComponent<Image>());
        }
    }
}
