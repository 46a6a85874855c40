using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Camera, tutorial, effect demo, keyboard shortcuts and the start program run twice (jobs 2, 19, 20, 22, 23).</summary>
public class SceneTests
{
    const string Mask = "Canvas/Novice/Mask";

    static Vector3 Cam() => Camera.main.transform.position;

    static void Key(KeyCode k) { Host.Key(k); Host.Step(); }

    /// <summary>The tutorial scene with its three intro screens stepped through (the mask now on the turret menu).</summary>
    static void IntroDone()
    {
        Play.Start("GreenHand");
        for (int i = 0; i < 3; i++) Play.Click("Canvas/Novice/NoviceBth");
    }

    static Vector3 HighlightCentre() => Play.Find(Mask + "/Highlight").transform.position;

    static Vector3 Centre(string path) => Play.Find(path).transform.position;

    [Fact] // job 19: middle-mouse drag and one-finger swipe pan the camera, within its bounds
    public void CameraPansByMouseAndFingerWithinBounds()
    {
        Play.Start("Game");
        Assert.Equal(new Vector3(0, 30, 0), Cam());
        Host.Pan(1, 0.4f); Host.Step();                  // the view follows the mouse: 5 units a unit of axis
        Assert.Equal(new Vector3(5, 30, 2), Cam());
        Host.Swipe(60, 60); Host.Step();                 // 60 px in a 1/60 s frame: 1 unit, against the finger
        Assert.Equal(new Vector3(4, 30, 1), Cam());
        Host.Pan(100, 100); Host.Step();
        Assert.Equal(new Vector3(24, 30, 10), Cam());
        Host.Pan(-100, -100); Host.Step();
        Assert.Equal(new Vector3(-22, 30, -15), Cam());
        // The finger's far edge is nearer than the mouse's: a touch pulls z back from 10 to 3.5.
        Host.Pan(0, 100); Host.Step();
        Host.Swipe(0, 0); Host.Step();
        Assert.Equal(new Vector3(-22, 30, 3.5f), Cam());
        Host.Swipe(-100000, -100000); Host.Step();
        Assert.Equal(new Vector3(24, 30, 3.5f), Cam());
    }

    [Fact] // job 20: the intro steps on, then the mask lets only the turret menu be pressed
    public void TutorialIntroStepsThenMaskPassesOnlyItsTarget()
    {
        Play.Start("GreenHand");
        Assert.True(Play.Shown("Canvas/Novice/Intro0"));
        Assert.False(Play.Shown(Mask));
        Play.Click("Canvas/Novice/NoviceBth");
        Assert.False(Play.Shown("Canvas/Novice/Intro0"));
        Assert.True(Play.Shown("Canvas/Novice/Intro1"));
        Play.Click("Canvas/Novice/NoviceBth");
        Play.Click("Canvas/Novice/NoviceBth");
        Assert.True(Play.Shown("Canvas/Novice/Intro3"));
        Assert.False(Play.Shown("Canvas/Novice/NoviceBth"));
        Assert.True(Play.Shown(Mask));
        Assert.Equal(Centre("Canvas/Menu/FYT"), HighlightCentre());
        Play.Printed();

        Play.Click("Canvas/Menu/CB");                    // swallowed by the mask
        Assert.False(Play.Shown("Canvas/Main"));
        Assert.Equal("", Play.Printed());
        Play.Click("Canvas/Menu/FYT");                   // the target goes through
        Assert.True(Play.Shown("Canvas/Main/Turrets"));
        Assert.Contains("android: TableScreenAd", Play.Printed());
        Host.Run(0.2f);
        Assert.False(Play.Shown(Mask));                  // a press on the target lifts the mask 0.1 s later
    }

    [Fact] // job 20 rules: each later step moves the highlight, and only that target passes; tips open once
    public void TutorialLaterStepsHighlightOneTargetEach()
    {
        IntroDone();
        Play.Click("Canvas/Menu/FYT");
        Host.Run(0.2f);
        Play.Click("Canvas/Novice/Intro3/FirstTaBtn");   // next target: the first cell's turret icon
        Assert.True(Play.Shown(Mask));
        Assert.False(Play.Shown("Canvas/Novice/Intro3/FirstTaBtn"));
        Assert.Equal(Centre("Canvas/Main/Turrets/Cells/Cell0/Slot/1"), HighlightCentre());
        Play.Click("Canvas/Menu/FYT");                   // the old target is swallowed now: Main stays open
        Play.Click("Canvas/Main/Turrets/Cells/Cell1/Slot/1/Btn");
        Assert.True(Play.Shown("Canvas/Main") && !Play.Shown("Canvas/Reinforce"));
        Play.Click("Canvas/Main/Turrets/Cells/Cell0/Slot/1/Btn");
        Assert.True(Play.Shown("Canvas/Reinforce"));
        Host.Run(0.2f);

        Play.Click("Canvas/Reinforce/FirstTaBtn2");      // next target: the panel's upgrade button
        Play.Click("Canvas/Reinforce/Panel/Info/Sell");
        Assert.False(Play.Shown("Canvas/Reinforce/Confirm"));
        Play.Click("Canvas/Reinforce/Panel/Info/Upgrade");
        Assert.Equal(31, PlayerPrefs.GetInt("T10"));
        Host.Run(0.2f);

        Play.Click("Canvas/Reinforce/Panel/Close");      // the first close shows the tip, the second not
        Assert.True(Play.Shown("Canvas/Novice/NewbieClose"));
        Play.Click("Canvas/Novice/NewbieClose/FirstClose");
        Assert.True(Play.Shown("Canvas/Novice/Xinshoumf"));
        Play.Click("Canvas/Main/Turrets/Cells/Cell0/Slot/1/Btn");
        Play.Click("Canvas/Reinforce/Panel/Close");
        Assert.False(Play.Shown("Canvas/Novice/NewbieClose"));

        Play.Click("Canvas/Novice/Xinshoumf/FirstCloseBtn");  // next target: the magic menu
        Assert.False(Play.Shown("Canvas/Novice/Xinshoumf"));
        Assert.Equal(Centre("Canvas/Menu/MF"), HighlightCentre());
        Play.Click("Canvas/Menu/MF");                    // goes through and starts the spell tip's 8 s timer
        Host.Step(7.9f);                                 // one long frame: the timer is what counts here
        Assert.False(Play.Shown("Canvas/Novice/FirstNewMoFa"));
        Host.Step(0.2f);
        Assert.True(Play.Shown("Canvas/Novice/FirstNewMoFa"));
        Play.Click("Canvas/Novice/FirstNewMoFa/ShowNewMofaBtn");
        Assert.True(Play.Shown(Mask));
        Assert.Equal(Centre("Canvas/Magic1"), HighlightCentre());
    }

    [Fact] // job 22: the toolbar switches effects; looped ones are replaced, one-shot ones remove themselves
    public void DemoToolbarSwitchesLoopedAndOneShotEffects()
    {
        Play.Start("Demo");
        Assert.Contains("toolbar: Fire | Vortex | Explosion | Sparks", Play.Printed());
        Assert.True(Play.Shown("Fire(Clone)"));
        Host.ToolbarChoice = 1; Host.Step();
        Assert.False(Play.Shown("Fire(Clone)"));         // looped: replaced at once
        Assert.True(Play.Shown("Vortex(Clone)"));
        Host.Run(1f);                                    // Rotating: 90 degrees a second about y
        Assert.Equal(90f, Play.Find("Vortex(Clone)").transform.rotation.eulerAngles.y, 2);
        Host.ToolbarChoice = 2; Host.Step();
        Assert.False(Play.Shown("Vortex(Clone)"));
        Host.ToolbarChoice = 3; Host.Step();             // a one-shot is not replaced: both live
        Assert.True(Play.Shown("Explosion(Clone)") && Play.Shown("Sparks(Clone)"));
        Host.Run(1f);                                    // Explosion's 1 s is over; Sparks waits for its 1.5 s trail
        Assert.False(Play.Shown("Explosion(Clone)"));
        Assert.True(Play.Shown("Sparks(Clone)"));
        Host.Run(0.6f);
        Assert.False(Play.Shown("Sparks(Clone)"));
        Host.Run(3f);
        Assert.True(Play.Shown("Demo") && Host.SceneObjects.Count(g => g.name.EndsWith("(Clone)")) == 0);
    }

    [Fact] // job 23: with DebugSwitch on, Space/Z upgrade/sell every T1 and T5, X, S, C upgrade T2, T3, T4+T6; N/M play sounds
    public void KeysUpgradeSellAndPlaySounds()
    {
        Play.Start("Game");                              // starter turrets: 2 T1, 2 T2, 2 T3, 4 T4, 4 T5, 1 T6, all lv 30
        DataCtrl data = DataCtrl.Instance;
        Key(KeyCode.Space); Key(KeyCode.C);              // DebugSwitch off (the default): the turret keys do nothing
        Assert.Equal(500000, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(new[] { 30, 30, 30, 30 }, new[] { "T10", "T50", "T40", "T60" }.Select(k => PlayerPrefs.GetInt(k)));
        GameManager._Instance.DebugSwitch = true;
        int coins = 500000 - 2 * data.LoadTowerID(30).Gold - 4 * data.LoadThunderboltID(30).Gold;
        Key(KeyCode.Space);
        Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(new[] { 31, 31, 31, 30, 30 }, new[] { "T11", "T50", "T53", "T20", "T40" }.Select(k => PlayerPrefs.GetInt(k)));
        Host.Step();
        Assert.Equal(coins.ToString(), Play.Text("Canvas/CoinText"));

        int Refund(Func<int, int> gold) => (int)(Enumerable.Range(1, 31).Sum(gold) * 0.6);
        coins += 2 * Refund(l => data.LoadTowerID(l).Gold) + 4 * Refund(l => data.LoadThunderboltID(l).Gold);
        Key(KeyCode.Z);                                  // sold back to lv 1 for 60 %, yet each stays in its cell
        Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("T10"));
        Assert.Equal(1, PlayerPrefs.GetInt("T52"));
        Assert.Equal(6 + 15, Play.Find("Gun").transform.childCount);

        Key(KeyCode.X); Key(KeyCode.S); Key(KeyCode.C);
        Assert.Equal(new[] { 31, 31, 31, 31, 31, 31 }, new[] { "T20", "T21", "T30", "T40", "T43", "T60" }.Select(k => PlayerPrefs.GetInt(k)));

        PlayerPrefs.SetInt("Coin", 0);                   // too few coins: refused, the panel says so
        Key(KeyCode.C);
        Assert.Equal(31, PlayerPrefs.GetInt("T40"));
        Assert.Equal("金币不足", Play.Text("Canvas/NoCoin/Panel/Text"));

        GameManager._Instance.DebugSwitch = false;       // N and M need no DebugSwitch (on, it only adds log lines)
        if (Play.Shown("Canvas/Menu/Sound/Off")) Play.Click("Canvas/Menu/Sound");
        Play.Printed();
        Key(KeyCode.N); Key(KeyCode.M);
        Assert.Equal("sound: ScoreMedium_SFX\nsound: VOC_Warrior_Combo_001\n", Play.Printed().Replace("\r", ""));
        Play.Click("Canvas/Menu/Sound");                 // muted: the keys play nothing
        Key(KeyCode.N);
        Play.Click("Canvas/Menu/Sound");
        Assert.DoesNotContain("ScoreMedium_SFX", Play.Printed());
    }

    [Fact] // job 23: with DebugSwitch on, A hits every enemy for 30, except Enemy3 (EnemyC), which it slows (frost colour)
    public void KeyADamagesEnemiesAndSlowsEnemy3()
    {
        Play.Start("Game");
        Host.Run(4.1f);                                  // the first wave of level 241: EnemyC and EnemyD
        GameObject[] enemies = Host.SceneObjects.Where(g => g.transform.parent?.name == "EnemyManager").ToArray();
        Assert.Contains(enemies, e => e.name == "EnemyC(Clone)");
        Assert.Contains(enemies, e => e.name == "EnemyD(Clone)");
        Key(KeyCode.A);                                  // DebugSwitch off (the default): A does nothing
        Assert.All(enemies, e => Assert.Equal(1f, e.transform.Find("HpBar").GetComponent<Slider>().value));
        GameManager._Instance.DebugSwitch = true;
        Key(KeyCode.A);
        foreach (GameObject e in enemies)
        {
            float bar = e.transform.Find("HpBar").GetComponent<Slider>().value;
            if (e.name == "EnemyC(Clone)")
            {
                Assert.Equal(1f, bar);
                Assert.True(e.transform.Find("Black").gameObject.activeSelf && !e.transform.Find("Red").gameObject.activeSelf);
            }
            else Assert.Equal(e.GetComponent<Enemy4>().hp / (e.GetComponent<Enemy4>().hp + 30), bar, 4);   // 30 off its full health
        }
        Assert.Contains(Host.SceneObjects, g => g.name == "HurtText(Clone)");
    }

    [Fact] // job 2 and the start's command loop: a second start of the program finds the coins the first saved
    public void SecondStartOfProgramFindsSavedCoins()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        // First start: Init 0; `load Game` is the second start (Init 1: wipe, one T1, 0 coins); that T1 shoots
        // the first enemies, whose coins fly to the HUD and add up.
        string first = RunProgram(prefs, "load Game\nrun 20\nclick Canvas/Nowhere\nprefs\nquit\nrun 20\n");
        Assert.Contains("> load Game", first);
        Assert.Contains("no object Canvas/Nowhere", first);
        Assert.Single(first.Split('\n'), l => l == "> run 20");   // nothing runs after quit
        string coin = first.Split('\n').Last(l => l.StartsWith("i\tCoin\t")).Split('\t')[2];
        Assert.NotEqual("0", coin);
        string second = RunProgram(prefs, "run 0.1\nshow\n");
        Assert.Contains("Canvas/CoinText: " + coin + "\n", second);
        Assert.Contains("Canvas/Menu/FYT: [button]", second);
        File.Delete(prefs);
    }

    static string RunProgram(string prefs, string input)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" Game")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true,
            WorkingDirectory = Path.GetTempPath(),
        };
        psi.Environment["PLAYERPREFS_FILE"] = prefs;
        using Process p = Process.Start(psi);
        p.StandardInput.Write(input);
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        Assert.True(p.WaitForExit(30000), "the program did not end");
        Assert.Equal(0, p.ExitCode);
        return output.Replace("\r", "");
    }
}
