using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh install (no saved prefs, static state as at process start) on the
/// example's scene, and plays typed commands through the example.
/// </summary>
public static class Play
{
    /// <summary>A new process: static state reset; the saved prefs cleared unless kept (a later launch).</summary>
    public static void Launch(bool keepPrefs = false)
    {
        if (!keepPrefs) Host.PrefsPath = null;
        foreach (FieldInfo f in typeof(GameConstants).GetFields())
        {
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        GameConstants.TotalLevels = 10;
        GameConstants.isJoystick = true;
        Time.timeScale = 1;
        Host.BuildScene = GamePlayScene.Build;
        Host.Load("GamePlay");
    }

    /// <summary>Launches, then starts the level from the level selection, the way a player does.</summary>
    public static void Level(int level)
    {
        Launch();
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, level);
        Do("send PlayButton Click", "send LevelButton" + level + " Click", "wait 0.5");
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command.Split(' '));
        }
    }

    /// <summary>What the game logs while the commands run (ads, banners, level logs).</summary>
    public static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static GameObject Find(string name)
    {
        return Program.Find(name);
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    public static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }
}
