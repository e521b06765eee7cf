/*
 * Checks the panels, ads, settings, exit, shop and level data by sending the same text commands as
 * the flight tests and reading PlayerPrefs, UI texts, the current scene and the logged ad,
 * vibration and quit calls. Crashes are forced by a hard left drag, as in CrashIntoTheLeftWall.
 * The exit test also starts the program as a separate dotnet process to see it quit. The last test
 * uses JsonHelper directly, without a scene.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The menus, ads and shop: revive, coin ad, settings, exit, inventory and shop, restart, level
/// look-ups and JsonHelper.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Flies 5 ahead, drags hard left and gives the wreck 40 frames, by which time the game-over
    /// panel must be showing.
    /// </summary>
    static void CrashIntoTheLeftWall()
    {
        FlyToward(0, 5f, "drag -30 0 3");
        Run("frames 40");
        Assert.True(Active("levelOver"));
    }

    /// <summary>
    /// The revive plays a rewarded ad and returns straight to play, skipping the start screen, 20
    /// units behind the wreck. The 3 coins added during the run are kept both on screen and in the
    /// save. A second crash in the same run offers no revive.
    /// </summary>
    [Fact]
    public void ReviveReloadsIntoPlayBehindTheCrashWithTheRunCoinsOncePerRun()
    {
        Fresh();
        Run("click playClicked", "frames 40");
        Game.AddCurrency(3);
        CrashIntoTheLeftWall();
        Assert.True(Game.reviveMe.activeSelf);
        float crashZ = S.players[0].transform.position.z;

        Assert.Contains("Advertisement.Show rewardedVideo", Log("click ReviveClicked"));
        Assert.True(Active("levelPlay"));
        Assert.False(Active("levelStart"));
        Assert.Equal(crashZ - 20f, Ship.transform.position.z, 2);
        Assert.Equal("3", Game.currentScore.text);
        Assert.Equal(3, PlayerPrefs.GetInt("coins"));

        Run("frames 40");
        CrashIntoTheLeftWall();
        Assert.False(Game.reviveMe.activeSelf);
    }

    [Fact]
    public void NoReviveIsOfferedOffline()
    {
        Fresh();
        // With no network reported, the revive button stays hidden after a crash.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run("click playClicked", "frames 40");
        CrashIntoTheLeftWall();
        Assert.False(Game.reviveMe.activeSelf);
    }

    /// <summary>
    /// The rewarded coin ad reloads into a new scene object holding 20 coins, counting up from the
    /// fresh state.
    /// </summary>
    [Fact]
    public void CoinAdAddsTwentyCoinsAndReloads()
    {
        Fresh();
        Assert.True(Game.getCoinsImage.activeSelf);
        Scene before = S;
        Assert.Contains("Advertisement.Show rewardedVideo", Log("click UserNeedCoins"));
        Assert.NotSame(before, S);
        Assert.Equal(20, PlayerPrefs.GetInt("coins"));
        Assert.Equal("20", Game.totalCoinCountStart.text);
    }

    /// <summary>
    /// The two toggles save "Off" strings that outlive a reload. After RestartGame, labels, on/off
    /// images and the plane's engine sound all follow them, and a further click turns sound back on
    /// and saves "On".
    /// </summary>
    [Fact]
    public void SettingsTogglesAreSavedAndShownAgainAfterAReload()
    {
        Fresh();
        Run("click OnSettingsClicked", "frames 30");
        Assert.True(Active("levelSettings"));
        Assert.False(Active("levelStart"));
        Run("click OnSettingVibrateClicked", "click OnSettingSoundClicked", "click OnSettingsExited", "frames 30");
        Assert.True(Active("levelStart"));
        Assert.False(Active("levelSettings"));
        Assert.Equal("Off", PlayerPrefs.GetString("Vibrate"));
        Assert.Equal("Off", PlayerPrefs.GetString("Sound"));

        Run("click RestartGame");
        Assert.Equal("VIBRATE OFF", LevelScript.vibrateText.text);
        Assert.Equal("SOUND OFF", LevelScript.soundText.text);
        Assert.True(LevelScript.vibrate_off.enabled && !LevelScript.vibrate_on.enabled);
        Assert.True(LevelScript.sound_off.enabled && !LevelScript.sound_on.enabled);
        Assert.False(Ship.GetComponent<AudioSource>().isPlaying);

        Run("click OnSettingSoundClicked");
        Assert.Equal("SOUND ON", LevelScript.soundText.text);
        Assert.True(LevelScript.sound_on.enabled && !LevelScript.sound_off.enabled);
        Assert.Equal("On", PlayerPrefs.GetString("Sound"));
    }

    /// <summary>
    /// With both settings off, particles still play but audio sources stay silent, and no vibration
    /// is logged during the graze or the crash. Hazard 0 is put 5 ahead at the centre to force the
    /// crash.
    /// </summary>
    [Fact]
    public void WithSoundAndVibrateOffGrazesAndCrashesAreSilent()
    {
        Fresh();
        PlayerPrefs.SetString("Vibrate", "Off");
        PlayerPrefs.SetString("Sound", "Off");
        Run("click playClicked", "frames 40");
        FlyToward(0, 3f, "drag -12 0 1");
        string log = Log("frames 20");
        Assert.True(S.hitEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(S.hitEffect.GetComponent<AudioSource>().isPlaying);

        log += Log("drag -30 0 3", "frames 60");
        S.hazards[0].transform.position = new Vector3(0f, 0f, Ship.transform.position.z + 5f);
        log += Log("frames 40");
        Assert.True(Active("levelOver"));
        Assert.True(S.blast.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(S.blast.GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("Handheld.Vibrate", log);
    }

    /// <summary>
    /// Opening and closing the exit dialog swaps it with the start panel.
    /// </summary>
    [Fact]
    public void ExitDialogOpensClosesAndApprovingEndsTheProgram()
    {
        Fresh();
        Run("click onExitClicked", "frames 30");
        Assert.True(Active("levelExit"));
        Assert.False(Active("levelStart"));
        Run("click onExitDismissed", "frames 30");
        Assert.True(Active("levelStart"));
        Assert.False(Active("levelExit"));

        // Approval is tested in a separate process so the program's end can be seen from its exit
        // and its last output line.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        using (Process program = Process.Start(start))
        {
            program.StandardInput.WriteLine("click onExitApproved");
            // Closing input tells the program no more commands follow, so it cannot wait for more
            // input.
            program.StandardInput.Close();
            // The output is read to the end before waiting, which keeps a full output pipe from
            // blocking the child's exit. Waiting is capped at 10 seconds.
            string output = program.StandardOutput.ReadToEnd();
            Assert.True(program.WaitForExit(10000));
            Assert.EndsWith(Environment.NewLine + "Application.Quit" + Environment.NewLine, output);
        }
    }

    /// <summary>
    /// Shop numbers are one above the player index: OnShop 3 previews players[2] and its saved key
    /// plane2, and OnShop 1 previews plane0. In the inventory the camera sits 3 behind the plane.
    /// </summary>
    [Fact]
    public void ShopShowsPlanesBuysThemAndFliesTheChosenOne()
    {
        Fresh();
        PlayerPrefs.SetInt("coins", 500);
        Run("click OnInvetoryClick", "frames 30");
        Assert.True(S.mainCamera.GetComponent<CameraFollow>().inventory);
        Assert.True(Active("levelInventory") && Active("priceCanvas"));
        Assert.False(Active("levelStart"));
        Assert.Equal(Ship.transform.position.z - 3f, S.mainCamera.transform.position.z);

        Run("click OnShop 3");
        // A level look-up while a plane is previewed leaves the saved plane hidden and silent.
        LevelScript.GetSpeedFactor();
        Assert.Same(S.players[2], Ship);
        Assert.True(S.players[2].GetComponent<AudioSource>().isPlaying);
        Assert.False(S.players[0].GetComponent<AudioSource>().isPlaying);
        Assert.Equal("PURCHASE", LevelScript.purchaseText.text);
        Assert.Equal("200", LevelScript.priceText.text);
        // Overwriting the price text shows that choosing the plane already previewed does not
        // refresh the texts.
        LevelScript.priceText.text = "shown";
        Run("click OnShop 3");
        Assert.Equal("shown", LevelScript.priceText.text);
        Run("click OnShop 1");
        Assert.Equal("GO", LevelScript.purchaseText.text);
        Assert.Equal("", LevelScript.priceText.text);

        // Buying takes the 200 price from 500, leaving 300. It marks plane2 USE, returns to the
        // start panel, and the next flight uses that plane. An owned plane then shows GO, and
        // using plane0 costs nothing.
        Run("click OnShop 3", "click OnPurchaseOrUse");
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.Equal("USE", PlayerPrefs.GetString("plane2"));
        Assert.True(Active("levelStart"));
        Run("click playClicked", "frames 40");
        Assert.Same(S.players[2], Ship);
        Assert.True(Ship.transform.position.y > 0.5f);

        Run("click RestartGame", "click OnInvetoryClick", "click OnShop 1", "click OnShop 3");
        Assert.Equal("GO", LevelScript.purchaseText.text);
        Run("click OnShop 1", "click OnPurchaseOrUse");
        Assert.Equal(0, PlayerPrefs.GetInt("currentPlane"));
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));

        Run("click OnInvetoryClick", "frames 30", "click OnInventoryBackClick");
        Assert.True(Active("levelStart"));
        Assert.False(Active("levelInventory"));
    }

    /// <summary>
    /// The status line shows the saved plane, the 42 coins, and level 2 with its 2&gt;3 labels and
    /// 900 length after a restart mid-flight.
    /// </summary>
    [Fact]
    public void RestartKeepsCoinsLevelAndPlane()
    {
        Fresh();
        PlayerPrefs.SetInt("coins", 42);
        PlayerPrefs.SetInt("currentLevel", 2);
        PlayerPrefs.SetInt("currentPlane", 5);
        Run("click playClicked", "frames 40");
        Assert.StartsWith("[levelStart] plane5 0.00 0.00 0.00 | coins  saved 42 | LEVEL 2 2>3 900 MTR", Run("click RestartGame"));
        Assert.Equal("42", Game.totalCoinCountStart.text);
    }

    /// <summary>
    /// Unknown ids and the level after the last (14) give a level whose props are null, not a null
    /// level. Level 3 is 1000 long, matching 700 plus 100 a level.
    /// </summary>
    [Fact]
    public void LevelLookUpsReadGameData()
    {
        Fresh();
        GameResource data = LevelScript.getData();
        Assert.Equal(15, data.Level.Length);
        Assert.Equal(17, data.Plane.Length);
        Assert.Equal(0, data.Plane[0].Price);
        Assert.Equal(1000, LevelScript.GetLevelById(3).km);
        Assert.Null(LevelScript.GetLevelById(99).props);
        Assert.Equal(1, LevelScript.GetNextLevel().level_no);

        PlayerPrefs.SetInt("currentLevel", 14);
        Run("click RestartGame");
        Assert.Null(LevelScript.GetNextLevel().props);
    }

    /// <summary>
    /// The array is wrapped in an object under "Items". The pretty form adds line breaks, and both
    /// forms read back.
    /// </summary>
    [Fact]
    public void JsonHelperCarriesArraysUnderItems()
    {
        Plane[] planes = { new Plane { Id = 1, Price = 100 }, new Plane { Id = 2, Price = 200 } };
        string json = JsonHelper.ToJson(planes);
        Assert.StartsWith("{\"Items\":[", json);
        Assert.Equal(200, JsonHelper.FromJson<Plane>(json)[1].Price);
        string pretty = JsonHelper.ToJson(planes, true);
        Assert.Contains("\n", pretty);
        Assert.Equal(2, JsonHelper.FromJson<Plane>(pretty)[1].Id);
    }
}
