/*
 * Runs one level of a forward-flying game. Start seeds first-run save data, reads the ship and
 * hazard lists from the LevelController, places two hazards and shows the start panel; if the
 * fromRevive preference is "true", it resumes the run through RevivedSuccessfully instead. After a
 * tap, Update moves the ship from pointer drags and box-casts it against obstacles, which end the
 * run, against smaller graze extents, which nudge it, and against bonuses, which pay coins.
 * Hazards are recycled ahead of the ship at lastPos until spawnHazards is false; the end ring then
 * sits at lastPos, and passing it clears the level. Panel switches go through ChangeCanvas, and
 * the coin total lives in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameControllerScript : MonoBehaviour
{


    /// <summary>
    /// Z position where the next hazard is placed. Start puts two hazards at 30 and 60, leaving 90;
    /// each recycled hazard adds 35. When spawning stops, the end ring sits here and the level
    /// clears at lastPos + 20.
    /// </summary>
    public float lastPos = 30f;
    [Header("Game Settings")]
    [SerializeField] GameObject[] hazards;
    [SerializeField] float playerAccel = 6.0f;
    public bool spawnHazards = true;
    public bool planeDestroyed;
    public bool gameCompleted;
    public bool userTapped;
    public bool gameStarted;

    GameObject m_Ship;
    public Text currentScore;
    public Text coinsOver;

    public Vector3 m_BonusExtents;
    public Vector3 m_HitExtents;
    public Vector3 m_ObstacleExtents;

    public int[] activeHazards;
    public int[] rotatingHazards;
    /// <summary>
    /// Parallel to rotatingHazards: the angle at position i goes to the hazard whose index is
    /// rotatingHazards[i].
    /// </summary>
    public int[] rotatingAngles;

    bool m_IsMoving = false;
    Vector3 m_LastPos = Vector3.zero;
    /// <summary>
    /// Start replaces this with 23 times the level's speed factor.
    /// </summary>
    float m_ForwardSpeed = 23f;
    Transform m_Transform;

    /// <summary>
    /// Drag delta for this frame, in screen pixels, after axis weighting.
    /// </summary>
    Vector3 m_InputBuffer = Vector3.zero;
    /// <summary>
    /// Target position that the ship eases toward; it moves forward every frame and is clamped
    /// sideways and vertically.
    /// </summary>
    Vector3 m_PosBuffer = Vector3.zero;
    /// <summary>
    /// Movement added to the target this frame; Update also uses it to set the bank and pitch.
    /// </summary>
    Vector3 m_OffsetBuffer = Vector3.zero;

    /// <summary>
    /// The 90° yaw is the ship's resting orientation; all tilt is applied before it.
    /// </summary>
    Quaternion m_RotBuffer = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);

    int m_BonusMask;
    int m_ObstacleMask;
    /// <summary>
    /// Shared by all three box casts, so each cast overwrites the last, and each loop must finish
    /// before the next cast. At most 20 hits per cast are reported.
    /// </summary>
    RaycastHit[] m_CollisionBuffer;
    GameObject innerPitch;
    LevelController levelController;

    int RandomIndex;
    GameObject ringObject;
    Vector3 ring;

    public GameObject levelStart, levelPlay, levelPause, levelOver, levelClear, levelInventory, levelExit, levelSettings, priceCanvas, reviveMe, getCoinsImage;
    public Text totalCoinCountMain, totalCoinCountClear, totalCoinCountStart, totalCoinCountInventory, totalCoinCountOver, totalCoinCountPause;

    int currentCoins;

    public ApiScript apiScript;


    // Use this for initialization
    void Start()
    {

        // Runs only on the first launch: plane0 is marked "USE" and planes 1 to 16 "PURCHASE". The
        // "initialized" flag stops it from running again.
        if (PlayerPrefs.GetInt("initialized", 0) == 0)
        {
            PlayerPrefs.SetInt("initialized", 1);
            PlayerPrefs.SetString("plane0", "USE");
            PlayerPrefs.SetString("plane1", "PURCHASE");
            PlayerPrefs.SetString("plane2", "PURCHASE");
            PlayerPrefs.SetString("plane3", "PURCHASE");
            PlayerPrefs.SetString("plane4", "PURCHASE");
            PlayerPrefs.SetString("plane5", "PURCHASE");
            PlayerPrefs.SetString("plane6", "PURCHASE");
            PlayerPrefs.SetString("plane7", "PURCHASE");
            PlayerPrefs.SetString("plane8", "PURCHASE");
            PlayerPrefs.SetString("plane9", "PURCHASE");
            PlayerPrefs.SetString("plane10", "PURCHASE");
            PlayerPrefs.SetString("plane11", "PURCHASE");
            PlayerPrefs.SetString("plane12", "PURCHASE");
            PlayerPrefs.SetString("plane13", "PURCHASE");
            PlayerPrefs.SetString("plane14", "PURCHASE");
            PlayerPrefs.SetString("plane15", "PURCHASE");
            PlayerPrefs.SetString("plane16", "PURCHASE");

        }

        // Needs an object tagged LevelController; the hazard lists must be read before the first
        // hazards are placed below.
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
        m_Ship = levelController.getCurrentShip();
        activeHazards = levelController.GetCurrentHazards();
        rotatingHazards = levelController.GetRotatingHazards();
        rotatingAngles = levelController.GetRotatingAngles();
        innerPitch = GameObject.FindGameObjectWithTag("innerPitch");

        planeDestroyed = false;
        gameStarted = false;
        gameCompleted = false;
        totalCoinCountClear.text = PlayerPrefs.GetInt("coins", 0).ToString();
        totalCoinCountMain.text = PlayerPrefs.GetInt("coins", 0).ToString();
        totalCoinCountStart.text = PlayerPrefs.GetInt("coins", 0).ToString();
        totalCoinCountInventory.text = PlayerPrefs.GetInt("coins", 0).ToString();
        totalCoinCountOver.text = PlayerPrefs.GetInt("coins", 0).ToString();
        totalCoinCountPause.text = PlayerPrefs.GetInt("coins", 0).ToString();


        ringObject = GameObject.FindGameObjectWithTag("EndRing");
        // m_Transform is the ship's own transform, so every write to it moves the ship.
        m_Transform = levelController.getCurrentShip().transform;
        m_IsMoving = false;
        m_LastPos = Vector3.zero;
        m_Transform.position = levelController.getCurrentShip().transform.position;
        m_Transform.rotation = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
        m_PosBuffer = m_Transform.position;
        m_OffsetBuffer = Vector3.zero;
        m_RotBuffer = Quaternion.identity * Quaternion.Euler(0f, 90f, 0f);
        m_InputBuffer = Vector3.zero;

        m_Ship.SetActive(true);

        // For example, a speed factor of 1.5 gives 34.5 units per second.
        m_ForwardSpeed = 23f * levelController.GetSpeedFactor();
        m_ObstacleMask = LayerMask.GetMask("Obstacle");
        m_BonusMask = LayerMask.GetMask("Bonus");
        m_CollisionBuffer = new RaycastHit[20];
        // Random.Range with ints excludes the upper bound, and activeHazards must not be empty. If
        // the same index is picked twice, that one hazard ends up at 60.
        RandomIndex = activeHazards[Random.Range(0, activeHazards.Length)];
        hazards[RandomIndex].transform.position = new Vector3(0f, 0f, lastPos);
        lastPos += 30f;
        RandomIndex = activeHazards[Random.Range(0, activeHazards.Length)];
        hazards[RandomIndex].transform.position = new Vector3(0f, 0f, lastPos);
        lastPos += 30f;

        levelPlay.SetActive(false);
        levelStart.SetActive(true);
        levelClear.SetActive(false);
        levelPause.SetActive(false);
        levelInventory.SetActive(false);
        levelOver.SetActive(false);
        levelSettings.SetActive(false);
        levelExit.SetActive(false);
        priceCanvas.SetActive(false);


        string appId = PlayerPrefs.GetString("AppId");

        MobileAds.Initialize(appId);
        // On a revive, play starts at once and revivable is set to 0, so Revive will not offer a
        // second revive in this run. A normal start sets it back to 1.
        if (PlayerPrefs.GetString("fromRevive", "false") == "true")
        {
            levelPlay.SetActive(true);
            levelStart.SetActive(false);
            levelClear.SetActive(false);
            levelPause.SetActive(false);
            levelInventory.SetActive(false);
            levelOver.SetActive(false);
            levelSettings.SetActive(false);
            levelExit.SetActive(false);
            priceCanvas.SetActive(false);

            PlayerPrefs.SetInt("revivable", 0);
            RevivedSuccessfully();

        }
        else
        {
            levelPlay.SetActive(false);
            levelStart.SetActive(true);
            levelClear.SetActive(false);
            levelPause.SetActive(false);
            levelInventory.SetActive(false);
            levelOver.SetActive(false);
            levelSettings.SetActive(false);
            levelExit.SetActive(false);
            PlayerPrefs.SetInt("revivable", 1);
            priceCanvas.SetActive(false);

        }

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");


    }


    void Update()
    {

        #region AD_REVIVE
        // The get-coins button shows only while an ad is ready.
        if (Advertisement.IsReady())
        {
            if (!getCoinsImage.activeSelf)
                getCoinsImage.SetActive(true);
        }
        else
        {
            if (getCoinsImage.activeSelf)
                getCoinsImage.SetActive(false);
        }
        #endregion

        // Nothing moves until playClicked or RevivedSuccessfully sets userTapped, and all movement
        // stops once the ship is destroyed.
        if (userTapped && !planeDestroyed)
        {
            // Takeoff: the ship rises 0.02 per frame and play begins once y passes 0.5, about 25
            // frames from y = 0.
            if (m_Transform.position.y < 1f && !gameStarted)
            {
                m_Transform.position += new Vector3(0f, 0.02f, 0f);
                m_PosBuffer = m_Transform.position;
                if (m_Transform.position.y > 0.5f)
                {
                    gameStarted = true;
                    Camera.main.GetComponent<ParticleSystem>().Clear();
                    Camera.main.GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                Vector3 currentPos = Input.mousePosition;
                // A fresh press sets m_LastPos to the current pointer, so the first delta of a
                // drag is zero and the ship does not jump.
                if (Input.GetMouseButtonDown(0))
                {
                    m_IsMoving = true;
                    m_LastPos = currentPos;
                }

                if (m_IsMoving)
                {
                    Vector3 diff = currentPos - m_LastPos;
                    m_InputBuffer.Set(diff.x, diff.y, 0f);
                    m_LastPos = currentPos;
                }
                else
                {
                    m_InputBuffer = Vector3.zero;
                }

                // Release clears the input in the same frame, so a lifted finger adds no drift.
                if (Input.GetMouseButtonUp(0))
                {
                    m_IsMoving = false;
                    m_InputBuffer = Vector3.zero;
                }

                // Horizontal drags count 1.25 times and vertical drags 0.75 times.
                m_InputBuffer.x *= 1.25f;
                m_InputBuffer.y *= 0.75f;

                // Example: speed 23, deltaTime 0.02 and a 10 px rightward drag (12.5 after
                // weighting) give an offset of (0.25, 0, 0.46).
                m_OffsetBuffer = (Vector3.forward * m_ForwardSpeed + m_InputBuffer) * Time.deltaTime;
                m_PosBuffer += m_OffsetBuffer;
                // Only x and y are bounded; z grows without limit as the ship flies forward.
                m_PosBuffer.x = Mathf.Clamp(m_PosBuffer.x, -1.6f, 1.6f);
                m_PosBuffer.y = Mathf.Clamp(m_PosBuffer.y, -1.8f, 1.6f);

                Vector3 currentOrigin = m_Transform.position;
                Quaternion currentRotation = m_Transform.rotation * Quaternion.Euler(0f, 90f, 0f);

                // Casts from the ship's current position, not from the target, one unit forward.
                // Any hit ends the run.
                int hitCount = Physics.BoxCastNonAlloc(currentOrigin, m_ObstacleExtents, Vector3.forward, m_CollisionBuffer, currentRotation, 1f, m_ObstacleMask);

                if (hitCount > 0)
                {

                    // Needs objects tagged Blast and ship to exist at this point.
                    ParticleSystem blast = GameObject.FindGameObjectWithTag("Blast").GetComponent<ParticleSystem>();
                    AudioSource blastSound = GameObject.FindGameObjectWithTag("Blast").GetComponent<AudioSource>();
                    planeDestroyed = true;
                    GameObject.FindGameObjectWithTag("ship").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    if (PlayerPrefs.GetString("Sound", "On") == "On")
                    {
                        blastSound.Play();
                    }
                    else
                    {
                        blastSound.Stop();
                    }

                    blast.gameObject.transform.position = m_Transform.position;
                    blast.Clear();
                    blast.Play();
                    Camera.main.GetComponent<CameraShake>().StartShake();
                    coinsOver.text = "DISTANCE : " + (int)m_Transform.position.z + " MTR";
                    // The interstitial, the panel change and the revive offer happen only while
                    // the game-over panel is not already showing.
                    if (!levelOver.activeSelf)
                    {
                        apiScript.ShowInterstital();
                        StartCoroutine(ChangeCanvas(levelPlay, levelOver));
                        Camera.main.GetComponent<ParticleSystem>().Pause();
                        Camera.main.GetComponent<ParticleSystem>().Clear();
                        Revive();
                        GameObject.FindGameObjectWithTag("ship").SetActive(false);
                    }

                    if (PlayerPrefs.GetString("Vibrate", "On") == "On")
                    {
                        Handheld.Vibrate();
                    }
                    // Returning here skips the graze, coin, movement and hazard steps for this
                    // frame.
                    return;
                }

                // Second cast with m_HitExtents: each hit pushes the ship sideways, and the phone
                // vibrates at most once per frame.
                var grazeCount = Physics.BoxCastNonAlloc(currentOrigin, m_HitExtents, Vector3.forward, m_CollisionBuffer, currentRotation, 1f, m_ObstacleMask);
                bool firstGraze = true;

                for (int i = 0; i < grazeCount; i++)
                {

                    ParticleSystem blast = GameObject.FindGameObjectWithTag("HitEffect").GetComponent<ParticleSystem>();
                    AudioSource blastSound = GameObject.FindGameObjectWithTag("HitEffect").GetComponent<AudioSource>();

                    Vector3 impactPoint = m_CollisionBuffer[i].point;
                    blast.gameObject.transform.position = impactPoint;

                    if (PlayerPrefs.GetString("Sound", "On") == "On")
                    {
                        blastSound.Play();
                    }
                    else
                    {
                        blastSound.Stop();
                    }

                    blast.Clear();
                    blast.Play();

                    // Pushes the target away from the impact. Example: ship at x 0.3, impact at x
                    // 0.8, so the sign is -1 and the target moves to x 0.25; the ship's x then
                    // snaps to that value.
                    m_PosBuffer.x += Mathf.Sign(currentOrigin.x - impactPoint.x) * 0.05f;
                    m_Transform.position = new Vector3(m_PosBuffer.x, currentOrigin.y, currentOrigin.z);

                    if (firstGraze)
                    {
                        if (PlayerPrefs.GetString("Vibrate", "On") == "On")
                        {
                            Handheld.Vibrate();
                        }
                        firstGraze = false;
                    }
                }

                firstGraze = true;
                hitCount = Physics.BoxCastNonAlloc(currentOrigin, m_BonusExtents, Vector3.forward, m_CollisionBuffer, currentRotation, 1f, m_BonusMask);

                // Each bonus hit adds one coin. The coin is hidden at once, so the next frame's
                // cast cannot count it again, and ActivateCoin shows it again after 0.5 s.
                for (int i = 0; i < hitCount; i++)
                {
                    AddCurrency(1);
                    ParticleSystem blast = GameObject.FindGameObjectWithTag("CoinGrab").GetComponent<ParticleSystem>();
                    Vector3 impactPoint = m_CollisionBuffer[i].point;
                    blast.gameObject.transform.position = impactPoint;
                    blast.Clear();
                    blast.Play();
                    m_CollisionBuffer[i].transform.gameObject.SetActive(false);
                    StartCoroutine(ActivateCoin(m_CollisionBuffer[i].transform.gameObject, 0.5f));
                }

                // Eases 10% of the remaining distance toward the target each frame.
                m_Transform.position = Vector3.Lerp(m_Transform.position, m_PosBuffer, 0.1f);

                // The offset is clamped to ±0.5 and scaled to ±75°: vertical movement sets the
                // pitch and horizontal movement the bank. Example: an x offset of 0.25 banks the
                // ship by -37.5°.
                m_RotBuffer = Quaternion.Euler((-(Mathf.Clamp(m_OffsetBuffer.y, -0.5f, 0.5f) / 0.5f)) * 75f, 0f, (-(Mathf.Clamp(m_OffsetBuffer.x, -0.5f, 0.5f) / 0.5f)) * 75f) * Quaternion.Euler(0f, 90f, 0f);
                m_Transform.rotation = Quaternion.Lerp(m_Transform.rotation, m_RotBuffer, 0.2f);
                // Gives innerPitch the ship's local pitch, negated, as its z rotation.
                innerPitch.transform.eulerAngles = new Vector3(0f, 0f, -m_Transform.localEulerAngles.x);

            }

            // Checks one random hazard per frame. If it is more than 60 units behind the ship, it
            // moves to lastPos, and a rotating hazard gets its angle from the matching position in
            // rotatingAngles.
            if (spawnHazards)
            {
                RandomIndex = activeHazards[Random.Range(0, activeHazards.Length)];
                if (hazards[RandomIndex].transform.position.z < m_Transform.position.z - 60)
                {

                    hazards[RandomIndex].transform.position = new Vector3(0f, 0f, lastPos);
                    if (System.Array.IndexOf(rotatingHazards, RandomIndex) > -1)
                    {
                        hazards[RandomIndex].GetComponent<HazardRotation>().rotation = rotatingAngles[System.Array.IndexOf(rotatingHazards, RandomIndex)];
                    }
                    lastPos += 35f;

                }
            }
            else
            {
                // Shifts the ring sideways by its distance from the camera. Example: a ring 300
                // units ahead with a curvature scale of 10 gives x = -300 × 10 / 3000 = -1, so the
                // ring sits at x 1.
                ring = ringObject.transform.position;
                float tppOrigin = Camera.main.transform.position.z;
                float realZ = tppOrigin - ring.z;
                float x = realZ * BendControllerCartesian.m_curvatureScale / ((6f / 2.0f) * 1000f);
                ring = new Vector3(-x, 0f, lastPos);
                ringObject.transform.position = ring;

                // gameCompleted makes the clear panel and the background change happen only once;
                // the change receives this run's coin count.
                if (m_Transform.position.z > lastPos + 20f)
                {
                    if (!gameCompleted)
                    {
                        StartCoroutine(ChangeCanvas(levelPlay, levelClear));

                        levelController.SetBackgroundColor(currentCoins);
                    }
                    gameCompleted = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the "rewardedVideo" ad placement; HandleAdResult receives the outcome.
    /// </summary>
    public void UserNeedCoins()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleAdResult });
    }

    /// <summary>
    /// Only a finished ad pays 20 coins, then the scene reloads. The total survives the reload
    /// because AddCurrency has already saved it. Failed and skipped results are only logged.
    /// </summary>
    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                AddCurrency(20);
                print("HandleRewardBasedVideoRewarded event received for");
                Application.LoadLevel(Application.loadedLevel);
                break;
            case ShowResult.Failed:
                print("HandleRewardBasedVideoRewarded event Failed");
                break;
            case ShowResult.Skipped:
                print("HandleRewardBasedVideoRewarded event Skipped");
                break;
        }
    }

    /// <summary>
    /// Fades canvasFrom from 0.8 to 0, then canvasTo from 0.2 to 1, in steps of 0.2 every 0.05 s,
    /// about 0.45 s in all. Both objects need a CanvasGroup, and canvasFrom is turned off at the
    /// end.
    /// </summary>
    IEnumerator ChangeCanvas(GameObject canvasFrom, GameObject canvasTo)
    {

        CanvasGroup fromGroup = canvasFrom.GetComponent<CanvasGroup>();
        CanvasGroup toGroup = canvasTo.GetComponent<CanvasGroup>();

        canvasTo.SetActive(true);
        toGroup.alpha = 0.0f;
        fromGroup.alpha = 0.8f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.0f;
        fromGroup.alpha = 0.6f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.0f;
        fromGroup.alpha = 0.4f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.0f;
        fromGroup.alpha = 0.2f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.0f;
        fromGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.2f;
        fromGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.4f;
        fromGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.6f;
        fromGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 0.8f;
        fromGroup.alpha = 0.0f;
        yield return new WaitForSeconds(0.05f);

        toGroup.alpha = 1f;
        fromGroup.alpha = 0.0f;
        canvasFrom.SetActive(false);
    }

    /// <summary>
    /// Shows the revive button only when the network is reachable, revivable is 1 and
    /// apiScript.ShowRewarded returns true.
    /// </summary>
    public void Revive()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
            reviveMe.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("revivable", 1) == 1)
        {
            if (apiScript.ShowRewarded())
            {
                reviveMe.SetActive(true);
            }
            else
            {
                reviveMe.SetActive(false);
            }
        }
        else
        {
            reviveMe.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the distance, as a string, and this run's coins for RevivedSuccessfully to read back.
    /// </summary>
    public void ReviveClicked()

    {
        PlayerPrefs.SetString("fromRevivePosition", m_Transform.position.z.ToString());
        PlayerPrefs.SetInt("fromReviveCoins", currentCoins);
        apiScript.PlayRewarded();

    }


    public void RevivedSuccessfully()
    {
        // Resumes 20 units behind the saved distance; for example, a saved 412.7 resumes at 392.7.
        m_Transform.position = new Vector3(m_Transform.position.x, m_Transform.position.y, float.Parse(PlayerPrefs.GetString("fromRevivePosition", "3f")) - 20f);
        GameObject.FindGameObjectWithTag("ship").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GameObject.FindGameObjectWithTag("ship").SetActive(true);
        planeDestroyed = false;
        // Setting userTapped skips the start screen; AddCurrency(0) only refreshes the labels with
        // the restored run coins.
        userTapped = true;
        PlayerPrefs.SetString("fromRevive", "false");
        currentCoins = PlayerPrefs.GetInt("fromReviveCoins");
        AddCurrency(0);
    }


    public void playClicked()
    {
        // Setting userTapped starts the takeoff in Update.
        userTapped = true;
        StartCoroutine(ChangeCanvas(levelStart, levelPlay));
    }

    public void onExitClicked()
    {
        StartCoroutine(ChangeCanvas(levelStart, levelExit));
    }

    public void onExitApproved()
    {
        Application.Quit();
        // Quits the application, then also kills the process.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    public void onExitDismissed()
    {
        StartCoroutine(ChangeCanvas(levelExit, levelStart));
    }

    public void OnSettingsClicked()
    {
        StartCoroutine(ChangeCanvas(levelStart, levelSettings));
    }

    public void OnSettingsExited()
    {
        StartCoroutine(ChangeCanvas(levelSettings, levelStart));
    }

    public void OnInvetoryClick()
    {
        // Flags the camera for inventory view, then runs two fades at once from the start panel,
        // one to the inventory and one to the price panel.
        Camera.main.GetComponent<CameraFollow>().inventory = true;
        StartCoroutine(ChangeCanvas(levelStart, levelInventory));
        StartCoroutine(ChangeCanvas(levelStart, priceCanvas));
    }

    public void OnInventoryBackClick()
    {
        // Leaves the inventory by reloading the scene, which rebuilds every panel.
        RestartGame();
    }

    public void GetNextLevel()
    {
        // After the last level, marked "F", the last level is played again.
        if (levelController.getData().Level.Length > PlayerPrefs.GetInt("currentLevel", 0) + 1)
            PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel", 0) + 1);

        Application.LoadLevelAsync(Application.loadedLevel);
    }

    /// <summary>
    /// Hides nothing itself; it only turns a coin back on after the delay so it can be collected
    /// again.
    /// </summary>
    IEnumerator ActivateCoin(GameObject coin, float delay)
    {
        yield return new WaitForSeconds(delay);
        coin.SetActive(true);
    }

    /// <summary>
    /// Adds to both the saved total and this run's counter, then refreshes all seven labels.
    /// Passing 0 only refreshes them, and a negative value subtracts with no lower bound.
    /// </summary>
    public void AddCurrency(int currency)
    {
        int coins = PlayerPrefs.GetInt("coins", 0);
        coins = coins + currency;

        PlayerPrefs.SetInt("coins", coins);
        currentCoins += currency;
        currentScore.text = currentCoins.ToString();
        totalCoinCountClear.text = coins.ToString();
        totalCoinCountMain.text = coins.ToString();
        totalCoinCountStart.text = coins.ToString();
        totalCoinCountInventory.text = coins.ToString();
        totalCoinCountOver.text = coins.ToString();
        totalCoinCountPause.text = coins.ToString();
    }

    public void RestartGame()
    {
        // Reloading the current scene resets every field to its scene value; only PlayerPrefs
        // carry over.
        Application.LoadLevelAsync(Application.loadedLevel);
    }




}
