using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the console host's scene as a player would: typed lines, frames and button clicks.
/// </summary>
static class Play
{
    public static Scene S { get { return Scene.Current; } }
    public static GameControllerScript Game { get { return Scene.Current.gameController; } }
    public static LevelController LevelScript { get { return Scene.Current.levelController; } }
    public static GameObject Ship { get { return Array.Find(Scene.Current.players, p => p.activeSelf); } }

    /// <summary>
    /// A first launch: nothing saved, the device online.
    /// </summary>
    public static string Fresh()
    {
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        return Program.Start();
    }

    public static string Run(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
            status = Program.Run(line);
        return status;
    }

    /// <summary>
    /// Runs the lines and returns what the game wrote to the console meanwhile.
    /// </summary>
    public static string Log(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static int Count(string log, string line)
    {
        return log.Split(line).Length - 1;
    }

    /// <summary>
    /// Moves every hazard out of the way, steers, then sets one hazard that far ahead of the ship.
    /// </summary>
    public static void FlyToward(int hazard, float ahead, params string[] steering)
    {
        foreach (GameObject h in S.hazards)
            h.transform.position = new Vector3(0f, 0f, 5000f);
        Run(steering);
        Run("frames 60");
        S.hazards[hazard].transform.position = new Vector3(0f, 0f, Ship.transform.position.z + ahead);
    }

    public static bool Active(string canvas)
    {
        return Array.Find(S.canvases, c => c.name == canvas).activeSelf;
    }
}
