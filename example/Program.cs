using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The console host: it plays Unity's part for the game's scripts. It builds the scene, runs
/// frames, turns typed lines into drags and button clicks, and prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
                Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Builds the scene and runs its first frame.
    /// </summary>
    public static string Start()
    {
        Scene.Load();
        Engine.Step();
        return Status();
    }

    /// <summary>
    /// frames N | drag DX DY N | click NAME [ARG]; returns the status line.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "drag":
                Input.buttonDown = true;
                Frames(1);
                Input.buttonDown = false;
                for (int i = 0; i < int.Parse(words[3]); i++)
                {
                    Input.mousePosition += new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                    Frames(1);
                }
                Input.buttonUp = true;
                Frames(1);
                Input.buttonUp = false;
                break;
            case "click":
                Click(words[1], words.Skip(2).Select(word => (object)int.Parse(word)).ToArray());
                break;
            default:
                return "unknown line: " + line;
        }
        return Status();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    /// <summary>
    /// A UI button: the public method of the game controller or the level controller, then the
    /// frame in which the click happened.
    /// </summary>
    static void Click(string method, object[] arguments)
    {
        object target = Scene.Current.gameController;
        MethodInfo info = target.GetType().GetMethod(method);
        if (info == null)
        {
            target = Scene.Current.levelController;
            info = target.GetType().GetMethod(method);
        }
        info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        Scene before = Scene.Current;
        Frames(1);
        // A click that reloads the scene shows the new scene's first frame.
        if (Scene.Current != before)
            Frames(1);
    }

    /// <summary>
    /// One line of what the screen shows: the active canvases, the ship, the coins and the labels.
    /// </summary>
    public static string Status()
    {
        Scene scene = Scene.Current;
        GameControllerScript game = scene.gameController;
        LevelController level = scene.levelController;
        GameObject ship = scene.players.FirstOrDefault(p => p.activeSelf) ?? scene.players[PlayerPrefs.GetInt("currentPlane", 0)];
        Vector3 at = ship.transform.position;
        Color fog = RenderSettings.fogColor;
        int lit = Array.FindIndex(scene.leftLights, light => !light.color.Equals(Color.black));
        return $"[{string.Join(" ", scene.canvases.Where(c => c.activeSelf).Select(c => c.name))}] {ship.name}{(ship.activeSelf ? "" : " hidden")} {at.x:F2} {at.y:F2} {at.z:F2}" +
            $" | coins {game.currentScore.text} saved {PlayerPrefs.GetInt("coins", 0)} | {level.level_label.text} {level.textStartLevel.text}>{level.textEndLevel.text} {level.textSpeed.text} {level.imgProgress.fillAmount:F2}" +
            $" | over '{game.coinsOver.text}' clear '{level.levelClearCoins.text}' | shop '{level.priceText.text}' '{level.purchaseText.text}'" +
            $" | {level.vibrateText.text} {level.soundText.text} | revive {(game.reviveMe.activeInHierarchy ? "on" : "off")} coin ad {(game.getCoinsImage.activeInHierarchy ? "on" : "off")}" +
            $" | fog {fog.r:F2} {fog.g:F2} {fog.b:F2} lit {lit} spin {scene.coins[0].transform.localEulerAngles.y:F0} {scene.hazards[3].transform.localEulerAngles.z:F0}";
    }
}
