using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host program does, on the host's own scenes, with a PlayerPrefs file of
/// the tests' own.
/// </summary>
public static class Play
{
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");

    public static StringWriter Output;

    /// <summary>Starts the game; a first launch has no saved values. Ends in the Begin scene.</summary>
    public static void Launch(bool firstLaunch = true)
    {
        if (firstLaunch)
            File.Delete(prefsFile);
        PlayerPrefs.UseFile(prefsFile);
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Register();
        StandIn.Boot("Loading");
        StandIn.Step(2);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>A launch with these saved values, then Play on the play menu after the first game:
    /// the loading screen, then the battle of that level with its towers on the field.</summary>
    public static void Battle(int level, params (string key, int value)[] saved)
    {
        Launch();
        PlayerPrefs.SetInt("FirstGame", 2);
        PlayerPrefs.SetInt("CurrentLevel", level);
        foreach ((string key, int value) in saved)
            PlayerPrefs.SetInt(key, value);
        Find("Canvas/MainMenu").SetActive(false);
        Find("Canvas/PlayMenu").SetActive(true);
        Send("Canvas/PlayMenu", "ClickedLoadScene");
        StandIn.Wait(0.6f);
        // The towers appear after 0.5 s and the bars fill in 1 s; the turrets' first shots leave
        // just after 2 s.
        StandIn.Wait(2f);
    }

    public static TowerPlayerController Player(int index)
    {
        return LevelManager.THIS.listTowerPlayerControllers[index];
    }

    public static TowerEnemyController Enemy(int index)
    {
        return LevelManager.THIS.listTowerEnemyControllers[index];
    }

    public static GameObject Find(string path)
    {
        GameObject found = StandIn.Find(path);
        Assert.True(found != null, "no object " + path);
        return found;
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static void Send(string path, string method, object value = null)
    {
        if (value == null)
            Find(path).SendMessage(method);
        else
            Find(path).SendMessage(method, value);
    }

    public static string Text(string path)
    {
        return Get<UnityEngine.UI.Text>(path).text;
    }

    public static float Fill(string path)
    {
        return Get<UnityEngine.UI.Image>(path).fillAmount;
    }

    /// <summary>The printed lines since the last call.</summary>
    public static string Printed()
    {
        string text = Output.ToString();
        Output.GetStringBuilder().Clear();
        return text;
    }
}
