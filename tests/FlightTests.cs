/*
 * Drives the game through text commands run by Play's static helpers (clicks on named handlers,
 * runs of frames and drags) and checks the scene objects, saved PlayerPrefs, UI texts and log
 * lines they leave behind. Most tests start with Fresh(), fly a short way with FlyToward and then
 * run a fixed number of frames, so each expected position, angle or count depends on those frame
 * counts. Float checks pass a precision or a range where a value comes from motion over frames.
 * Exact checks on vectors and colours use the structs' default Equals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The start screen and the flight: take-off, steering, hazards, graze, crash, coins, level clear,
/// next level, start lights and spinners.
/// </summary>
public class FlightTests
{
    /// <summary>
    /// Brings any angle into 0..360 so it can be compared with eulerAngles, which report that
    /// range: -30 gives (-30 + 360) % 360 = 330, and 390 gives (30 + 360) % 360 = 30.
    /// </summary>
    static float Angle(float degrees)
    {
        return (degrees % 360f + 360f) % 360f;
    }

    /// <summary>
    /// Seeding runs only where a plane has no saved state. Plane0 starts as USE and planes 1 to 16
    /// as PURCHASE, 17 in all, and a plane3 set to USE beforehand survives RestartGame. All six
    /// coin counters show the saved 7.
    /// </summary>
    [Fact]
    public void StartScreenLoadsLevelZeroAndSeedsThePlanesOnce()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("coins", 7);
        Assert.StartsWith("[levelStart] plane0 0.00 0.00 0.00", Program.Start());
        Assert.Equal("USE", PlayerPrefs.GetString("plane0"));
        Assert.All(Enumerable.Range(1, 16), i => Assert.Equal("PURCHASE", PlayerPrefs.GetString("plane" + i)));
        Assert.Equal("LEVEL 0", LevelScript.level_label.text);
        Assert.Equal("700 MTR", LevelScript.textSpeed.text);
        Assert.Equal(LevelScript.fogColors[0], RenderSettings.fogColor);
        Assert.Equal(80f, RenderSettings.fogEndDistance);
        Assert.All(new[] { Game.totalCoinCountMain, Game.totalCoinCountClear, Game.totalCoinCountStart, Game.totalCoinCountInventory, Game.totalCoinCountOver, Game.totalCoinCountPause }, t => Assert.Equal("7", t.text));
        // The UI tint is expected as a base of (0.2, 0.4, 0.6) with 0.2 added to each channel. The
        // sums are kept as written because the comparison below is exact.
        Color ui = new Color(0.2f + 0.2f, 0.4f + 0.2f, 0.6f + 0.2f);
        Assert.Equal(ui, LevelScript.logo.color);
        Assert.Equal(ui, LevelScript.purchaseButton.GetComponent<Image>().color);
        Assert.Equal(ui, LevelScript.inventoryItems.transform.GetChild(16).GetComponent<Image>().color);

        PlayerPrefs.SetString("plane3", "USE");
        Run("click RestartGame");
        Assert.Equal("USE", PlayerPrefs.GetString("plane3"));
    }

    /// <summary>
    /// After the click, the play panel is already active and the first canvas is at alpha 0.8 while
    /// the plane still sits at y 0.02. By frame 100 the start panel is gone and the plane has
    /// climbed to about 0.5.
    /// </summary>
    [Fact]
    public void TakeOffFadesToPlayClimbsAndFliesAtTheLevelSpeed()
    {
        Fresh();
        Run("click playClicked");
        Assert.True(Active("levelPlay"));
        Assert.Equal(0.8f, S.canvases[0].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.02f, Ship.transform.position.y, 4);
        Run("frames 100");
        Assert.False(Active("levelStart"));
        Assert.Equal(1f, S.canvases[1].GetComponent<CanvasGroup>().alpha);
        Assert.InRange(Ship.transform.position.y, 0.5f, 0.52f);
        Assert.True(S.mainCamera.GetComponent<ParticleSystem>().isPlaying);
        float z = Ship.transform.position.z;
        Run("frames 60");
        // Level 0 flies about 23 units in 60 frames. NextLevelReloads checks 23 × 1.05 on level 1.
        Assert.Equal(23f, Ship.transform.position.z - z, 1);
    }

    /// <summary>
    /// A drag moves the plane over the next frames rather than at once: 12, 10 shifts it by 0.5
    /// right and 0.25 up. Extreme drags stop at the corridor edges, which are ±1.6 sideways but 1.6
    /// up and -1.8 down.
    /// </summary>
    [Fact]
    public void DragSteersWithinTheCorridorAndTilts()
    {
        Fresh();
        Run("click playClicked", "frames 40");
        FlyToward(0, 4000f);
        Vector3 start = Ship.transform.position;
        Run("drag 12 10 2", "frames 90");
        Assert.Equal(start.x + 0.5f, Ship.transform.position.x, 2);
        Assert.Equal(start.y + 0.25f, Ship.transform.position.y, 2);

        Run("drag 30 0 2");
        float pitch = Ship.transform.localEulerAngles.x;
        Assert.InRange(pitch, 1f, 90f);
        // The innerPitch object's world z rotation must mirror the plane's pitch. A pitch of 10
        // gives Angle(-10) = 350.
        Assert.Equal(Angle(-pitch), Angle(GameObject.FindGameObjectWithTag("innerPitch").transform.rotation.eulerAngles.z), 2);

        Run("drag 100 100 10", "frames 90");
        Assert.Equal(1.6f, Ship.transform.position.x, 2);
        Assert.Equal(1.6f, Ship.transform.position.y, 2);
        Run("drag -100 -100 10", "frames 90");
        Assert.Equal(-1.6f, Ship.transform.position.x, 2);
        Assert.Equal(-1.8f, Ship.transform.position.y, 2);
    }

    /// <summary>
    /// Before take-off, the hazards ahead sit at 30 and 60 and the next spawn point is 90. During
    /// flight each recycled hazard lands on 90 + 35k. The loop stops when spawning ends or after
    /// 2000 frames.
    /// </summary>
    [Fact]
    public void HazardsRecycleAheadUntilTheEndRingTakesTheirPlace()
    {
        Fresh();
        float[] waiting = S.hazards.Select(h => h.transform.position.z).Where(z => z > 0f).ToArray();
        Assert.Contains(60f, waiting);
        Assert.All(waiting, z => Assert.True(z == 30f || z == 60f));
        Assert.Equal(90f, Game.lastPos);

        Run("click playClicked");
        for (int i = 0; i < 200 && Game.spawnHazards; i++)
        {
            Run("frames 10");
            float z = Ship.transform.position.z;
            // The distance label counts whole units left of the 700-long level.
            Assert.Equal(700 - (int)z + " MTR", LevelScript.textSpeed.text);
            // The integer division keeps the fill in whole percent: z = 350.7 gives 350 × 100 /
            // 700 = 50, so 0.5.
            Assert.Equal((int)z * 100 / 700 / 100f, LevelScript.imgProgress.fillAmount);
            Assert.Equal(z + 140f, S.tunnel.transform.position.z);
            Assert.All(S.hazards, h => Assert.True((h.transform.position.z - 90f) % 35f == 0f || h.transform.position.z <= 60f));
        }
        // The last spawn point lies within one 35 step of the level's 700 end, and the end ring
        // takes that place.
        Assert.InRange(Game.lastPos, 671f, 705f);
        Run("frames 2");
        Vector3 ring = S.endRing.transform.position;
        Assert.Equal(Game.lastPos, ring.z);
        // The ring's x follows the curvature offset for its distance from the camera: -(cameraZ -
        // ringZ) × m_curvatureScale / 3000.
        Assert.Equal(-(S.mainCamera.transform.position.z - ring.z) * BendControllerCartesian.m_curvatureScale / 3000f, ring.x, 2);
        Assert.Equal(30f, S.hazards[3].GetComponent<HazardRotation>().rotation);
    }

    /// <summary>
    /// Hazard 4 is stacked on hazard 0 so the plane, dragged toward the left wall, grazes it. Each
    /// graze logs one vibration and pushes the plane 0.1 right, so three grazes move x by 0.3. The
    /// plane survives.
    /// </summary>
    [Fact]
    public void GrazingWallsSparksPushesAwayAndVibratesOncePerFrame()
    {
        Fresh();
        Run("click playClicked", "frames 40");
        FlyToward(0, 3f, "drag -12 0 1");
        S.hazards[4].transform.position = S.hazards[0].transform.position;
        float x = Ship.transform.position.x;
        int grazes = Count(Log("frames 20"), "Handheld.Vibrate");

        Assert.InRange(grazes, 1, 5);
        Assert.Equal(x + 0.1f * grazes, Ship.transform.position.x, 2);
        Assert.True(S.hitEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(S.hitEffect.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(-0.7f, S.hitEffect.transform.position.x, 3);
        Assert.False(Game.planeDestroyed);
    }

    /// <summary>
    /// A harder left drag ends in a crash. The camera is recorded each frame: it must move during
    /// the first 30 frames and be still from frame 40 on. The log must show exactly one video ad
    /// and one vibration across the 60 frames.
    /// </summary>
    [Fact]
    public void FlyingIntoAWallBlowsUpAndShowsGameOver()
    {
        Fresh();
        Run("click playClicked", "frames 40");
        FlyToward(0, 5f, "drag -30 0 3");
        Vector3[] camera = new Vector3[60];
        string log = "";
        for (int i = 0; i < camera.Length; i++)
        {
            log += Log("frames 1");
            camera[i] = S.mainCamera.transform.position;
        }

        GameObject ship = S.players[0];
        Assert.False(ship.activeSelf);
        Assert.Equal(RigidbodyConstraints.FreezeAll, ship.GetComponent<Rigidbody>().constraints);
        Assert.True(S.blast.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(S.blast.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(ship.transform.position.x, S.blast.transform.position.x);
        Assert.Contains(camera.Take(30), p => !p.Equals(camera[59]));
        Assert.Equal(camera[40], camera[59]);
        Assert.True(Active("levelOver"));
        Assert.False(Active("levelPlay"));
        // The game-over text shows the whole units flown at the wreck's z.
        Assert.Equal("DISTANCE : " + (int)ship.transform.position.z + " MTR", Game.coinsOver.text);
        Assert.Equal(1, Count(log, "Advertisement.Show video"));
        Assert.Equal(1, Count(log, "Handheld.Vibrate"));
        Assert.False(S.mainCamera.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Game.reviveMe.activeSelf);
    }

    /// <summary>
    /// The coin is counted once. It is hidden on pickup and shown again 30 frames later without
    /// adding to the score, and the saved coins and all six counters move with it.
    /// </summary>
    [Fact]
    public void FlyingThroughACoinCountsItOnceAndBringsItBack()
    {
        Fresh();
        Run("click playClicked", "frames 40");
        FlyToward(0, 5f);
        Run("frames 15");
        Assert.Equal("1", Game.currentScore.text);
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        Assert.All(new[] { Game.totalCoinCountMain, Game.totalCoinCountClear, Game.totalCoinCountStart, Game.totalCoinCountInventory, Game.totalCoinCountOver, Game.totalCoinCountPause }, t => Assert.Equal("1", t.text));
        Assert.True(S.coinGrab.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(S.coins[0].activeSelf);
        Run("frames 30");
        Assert.True(S.coins[0].activeSelf);
        Assert.Equal("1", Game.currentScore.text);
    }

    /// <summary>
    /// Runs up to 2500 single frames until the level is marked complete. The clear screen then
    /// counts the 20 earned coins into the total. 30 frames in, the label's "X n" (Substring(2)
    /// drops "X ") still holds n between 1 and 19, and the total shows before + 20 - n. The fog is
    /// between the colours of levels 0 and 1 and reaches level 1's by 150 frames later.
    /// </summary>
    [Fact]
    public void ClearingTheLevelBlendsTheFogAndCountsThePointsIn()
    {
        Fresh();
        Run("click playClicked");
        for (int i = 0; i < 2500 && !Game.gameCompleted; i++)
            Run("frames 1");
        Assert.True(Ship.transform.position.z > Game.lastPos + 20f);
        int before = PlayerPrefs.GetInt("coins");

        Run("frames 30");
        Assert.True(Active("levelClear"));
        Assert.False(Active("levelPlay"));
        Assert.NotEqual(LevelScript.fogColors[0], RenderSettings.fogColor);
        Assert.NotEqual(LevelScript.fogColors[1], RenderSettings.fogColor);
        int left = int.Parse(LevelScript.levelClearCoins.text.Substring(2));
        Assert.InRange(left, 1, 19);
        Assert.Equal((before + 20 - left).ToString(), LevelScript.totalCoinsClear.text);

        Run("frames 150");
        Assert.Equal(LevelScript.fogColors[1].g, RenderSettings.fogColor.g, 2);
        Assert.Equal("X 0", LevelScript.levelClearCoins.text);
        Assert.Equal(before + 20, PlayerPrefs.GetInt("coins"));
    }

    /// <summary>
    /// Each level is 100 longer than the one before: level 0 is 700, level 1 is 800, level 2 is
    /// 900. Level 1 flies 1.05 times as fast. The end label reads the next number up to level 13
    /// and F on level 14, where GetNextLevel stays at 14.
    /// </summary>
    [Fact]
    public void NextLevelReloadsOnTheFollowingLevelAndTheLastShowsF()
    {
        Fresh();
        Run("click GetNextLevel");
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.StartsWith("[levelStart]", Program.Status());
        Assert.Equal("LEVEL 1", LevelScript.level_label.text);
        Assert.Equal("1", LevelScript.textStartLevel.text);
        Assert.Equal("2", LevelScript.textEndLevel.text);
        Assert.Equal("800 MTR", LevelScript.textSpeed.text);
        Assert.Equal(LevelScript.fogColors[1], RenderSettings.fogColor);
        Run("click playClicked", "frames 100");
        float z = Ship.transform.position.z;
        Run("frames 60");
        Assert.Equal(23f * 1.05f, Ship.transform.position.z - z, 1);

        PlayerPrefs.SetInt("currentLevel", 13);
        Run("click RestartGame");
        Assert.Equal("14", LevelScript.textEndLevel.text);
        PlayerPrefs.SetInt("currentLevel", 14);
        Run("click RestartGame");
        Assert.Equal("F", LevelScript.textEndLevel.text);
        Run("click GetNextLevel");
        Assert.Equal(14, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal("F", LevelScript.textEndLevel.text);
    }

    /// <summary>
    /// The rows list records only changes of the lit row, so holding a row for several frames adds
    /// it once. The expected 5 down to 0 and then 5 again shows the chase wrapping. After take-off
    /// the chase stops and the light colours stay frozen.
    /// </summary>
    [Fact]
    public void StartLightsChaseDownTheRowsUntilTheStartScreenHides()
    {
        Fresh();
        Color colour = LevelScript.GetCurrentLevelColor();
        var rows = new System.Collections.Generic.List<int>();
        for (int i = 0; i < 60; i++)
        {
            Run("frames 1");
            int[] lit = Enumerable.Range(0, 6).Where(r => S.leftLights[r].color.Equals(colour)).ToArray();
            Assert.True(lit.Length <= 1);
            if (lit.Length == 1 && (rows.Count == 0 || rows[rows.Count - 1] != lit[0]))
                rows.Add(lit[0]);
        }
        Assert.Equal(new[] { 5, 4, 3, 2, 1, 0, 5 }, rows.Take(7));
        Assert.Equal(colour, S.startAnimation.Right5.GetComponent<SpriteRenderer>().color);

        Run("click playClicked", "frames 40");
        Assert.False(S.startAnimation.playAnother);
        Color[] shown = S.leftLights.Select(l => l.color).ToArray();
        Run("frames 120");
        Assert.Equal(shown, S.leftLights.Select(l => l.color));
    }

    /// <summary>
    /// A spinner's rotation field is its turn over 60 frames about z, so -30 turns it back 30.
    /// Coins turn 45 about y in the same 60 frames. Angle absorbs wrap-around at 0 and 360.
    /// </summary>
    [Fact]
    public void CoinsAndSpinnersTurnAtTheirRates()
    {
        Fresh();
        Transform coin = S.coins[0].transform;
        Transform spinner = S.hazards[3].transform;
        spinner.GetComponent<HazardRotation>().rotation = -30f;
        float coinAngle = coin.localEulerAngles.y;
        float spinnerAngle = spinner.localEulerAngles.z;
        Run("frames 60");
        Assert.Equal(Angle(coinAngle + 45f), coin.localEulerAngles.y, 1);
        Assert.Equal(Angle(spinnerAngle - 30f), spinner.localEulerAngles.z, 1);
    }
}
