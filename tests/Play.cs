using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start (example/) does: a clean save, a scene from the example's
/// builders, frames, the player's input by path, and what was printed.
/// </summary>
public static class Play
{
    static StringWriter printed = new StringWriter();

    /// <summary>Clean save in its own file, Game started `starts` times before (Init stages), then the scene.</summary>
    public static void Start(string scene, int starts = 0)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.RegisterAll();
        for (int i = 0; i < starts; i++) { Host.LoadScene("Game"); Host.Step(); }
        Host.Reset();
        printed = new StringWriter();
        Console.SetOut(printed);
        Host.LoadScene(scene);
        Host.Step();
    }

    public static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static void Click(string path) { Host.Click(Find(path)); Host.Step(); }

    public static string Text(string path) => Find(path).GetComponent<Text>().text;

    public static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>What the game and the stand-in printed since the last call.</summary>
    public static string Printed()
    {
        string s = printed.ToString();
        printed.GetStringBuilder().Clear();
        return s;
    }
}
