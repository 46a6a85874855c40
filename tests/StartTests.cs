using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1, 2, 4, 17, 18, 21: start screen, Init stages, HUD, main panel, sound, platform bridge.</summary>
public class StartTests
{
    const string Cells = "Canvas/Main/Turrets/Cells/", Depot = "Canvas/Main/Turrets/Depot/";

    /// <summary>Turret objects under Gun (it holds six fixed children besides them).</summary>
    static int Turrets() => GameObject.Find("Gun").transform.childCount - 6;

    /// <summary>The placed icon under that slot (the Main panel may be hidden), or null.</summary>
    static GameObject Icon(string slot) =>
        Host.SceneObjects.FirstOrDefault(g => g.transform.parent != null && Host.PathOf(g.transform.parent.gameObject) == slot + "/Slot");

    static int Icons(string under) =>
        Host.SceneObjects.Count(g => g.transform.parent != null && g.transform.parent.name == "Slot" && Host.PathOf(g).StartsWith(under));

    static bool TabOn(int child) => GameObject.Find("Canvas/Main").transform.GetChild(child).GetComponent<Toggle>().isOn;

    [Fact] // job 1: the start button opens the tutorial the first time, the Game scene after that, and asks for an ad
    public void StartButtonOpensTutorialThenGame()
    {
        Play.Start("Loading");
        Play.Printed();
        Play.Click("Canvas/StartBtn");
        Assert.Equal("GreenHand", Host.ActiveScene);
        Assert.True(Play.Shown("Canvas/Novice"));
        Assert.Equal(1, PlayerPrefs.GetInt("greenhand"));
        Assert.Contains("android: TableScreenAd", Play.Printed());

        Host.LoadScene("Loading");
        Host.Step();
        Play.Printed();
        Play.Click("Canvas/StartBtn");
        Assert.Equal("Game", Host.ActiveScene);
        Assert.False(Play.Shown("Canvas/Novice"));
        Assert.Contains("android: TableScreenAd", Play.Printed());
    }

    [Fact] // job 2: Init 0 writes the starter profile and 15 turrets, Init 1 wipes to one T1, Init 2 restores the saved roster
    public void InitStagesOnThreeStarts()
    {
        Play.Start("Game");
        Assert.Equal(1, PlayerPrefs.GetInt("Init"));
        Assert.Equal(500000, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(241, PlayerPrefs.GetInt("Leve"));
        Assert.Equal(15, PlayerPrefs.GetInt("TurretNums"));
        Assert.Equal(4, PlayerPrefs.GetInt("BigCB"));
        Assert.Equal(400000, PlayerPrefs.GetInt("MyHP"));
        Assert.Equal(15, Turrets());
        Assert.Equal(15, Icons(Cells));
        Assert.Equal("1", Icon(Cells + "Cell0").name);
        Assert.Equal("6", Icon(Cells + "Cell14").name);
        Assert.Null(Icon(Cells + "Cell15"));
        Assert.Equal("500000", Play.Text("Canvas/CoinText"));

        Host.LoadScene("Game"); // second start
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("Init"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.False(PlayerPrefs.HasKey("Leve"));
        Assert.Equal("1", PlayerPrefs.GetString("T1"));
        Assert.Equal(1, Turrets());
        Assert.Equal("1", Icon(Cells + "Cell0").name);
        Assert.Equal(1, Icons(Cells) + Icons(Depot));

        MelranorPlayerprefs.SetIntArray("T2", new[] { 4 });
        MelranorPlayerprefs.SetIntArray("T3", new[] { 5 });
        PlayerPrefs.SetInt("WarehouseT35", 2);
        Host.LoadScene("Game"); // third start
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("Init"));
        Assert.Equal(3, Turrets());
        Assert.Equal("1", Icon(Cells + "Cell0").name);
        Assert.Equal("2", Icon(Cells + "Cell1").name);
        Assert.Equal("3", Icon(Depot + "Depot0").name);
        Assert.Equal(2, Icons(Cells));
        Assert.Equal("T35", GameObject.Find("Gun").transform.GetChild(8).name);
        Assert.False(GameObject.Find("Gun").transform.GetChild(8).gameObject.activeSelf);
        Assert.True(Play.Shown("Gun/T11") && Play.Shown("Gun/T24"));
    }

    [Fact] // job 2 with job 5: the starters' ids are saved, a T1 bought at the first start takes the next id, the second start keeps one T1
    public void FirstStartBuyTakesNewIdAndSecondStartKeepsOneT1()
    {
        Play.Start("Game");
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Depot + "Depot0/Slot");
        Play.Click("Canvas/Purchase/Panel/T1");
        Assert.Equal("0,1,2", PlayerPrefs.GetString("T1"));
        Assert.Equal("lv1", Play.Text(Depot + "Depot0/Slot/1/Lv"));
        Assert.False(PlayerPrefs.HasKey("WarehouseT11"));

        Host.LoadScene("Game"); // second start
        Host.Step();
        Assert.Equal("1", PlayerPrefs.GetString("T1"));
        Assert.Equal(1, Turrets());
    }

    [Fact] // job 4: coins and energy every frame; energy at or above the cap is written back to the cap
    public void HudShowsCoinsAndHoldsEnergyAtCap()
    {
        Play.Start("Game");
        Assert.Equal("500000", Play.Text("Canvas/CoinText"));
        Assert.Equal("100/312", Play.Text("Canvas/EnergyText"));

        PlayerPrefs.SetInt("Coin", 1234);
        PlayerPrefs.SetInt("Energy", 1000);
        Host.Step();
        Assert.Equal("1234", Play.Text("Canvas/CoinText"));
        Assert.Equal(312, PlayerPrefs.GetInt("Energy"));
        Assert.Equal("312/312", Play.Text("Canvas/EnergyText"));

        PlayerPrefs.SetInt("Energy", 311);
        Host.Step();
        Assert.Equal(311, PlayerPrefs.GetInt("Energy"));
        Assert.Equal("311/312", Play.Text("Canvas/EnergyText"));

        // 310 × 1.05 = 325.5, truncated to 325
        PlayerPrefs.SetInt("MFLVNum", 310);
        PlayerPrefs.SetInt("BigCB", 5);
        PlayerPrefs.SetInt("Energy", 326);
        Host.Step();
        Assert.Equal(325, PlayerPrefs.GetInt("Energy"));
        Assert.Equal("325/325", Play.Text("Canvas/EnergyText"));
    }

    [Fact] // job 17: a menu button opens Main on its tab and asks for an ad; pressing again closes it without one
    public void MenuButtonsOpenMainOnTheirTab()
    {
        Play.Start("Game");
        Assert.False(Play.Shown("Canvas/Main"));
        Play.Printed();

        Play.Click("Canvas/Menu/MF");
        Assert.True(Play.Shown("Canvas/Main"));
        Assert.True(!TabOn(2) && TabOn(3) && !TabOn(4));
        Assert.True(Play.Shown("Canvas/Main/Magic"));
        Assert.False(Play.Shown("Canvas/Main/Turrets"));
        Assert.Contains("android: TableScreenAd", Play.Printed());

        Play.Click("Canvas/Menu/CB"); // any menu button closes the open panel
        Assert.False(Play.Shown("Canvas/Main"));
        Assert.DoesNotContain("android:", Play.Printed());

        Play.Click("Canvas/Menu/CB");
        Assert.True(!TabOn(2) && !TabOn(3) && TabOn(4));
        Assert.True(Play.Shown("Canvas/Main/Castle"));
        Assert.False(Play.Shown("Canvas/Main/Magic"));
        Assert.Contains("android: TableScreenAd", Play.Printed());

        Play.Click("Canvas/Main/Close");
        Assert.False(Play.Shown("Canvas/Main"));
        Assert.DoesNotContain("android:", Play.Printed());

        Play.Click("Canvas/Menu/FYT");
        Assert.True(TabOn(2) && !TabOn(3) && !TabOn(4));
        Assert.True(Play.Shown("Canvas/Main/Turrets/Cells/Cell0/Slot/1"));
    }

    [Fact] // job 18: the sound button mutes (nothing played prints) and unmutes
    public void SoundButtonMutesAndUnmutes()
    {
        try
        {
            Play.Start("Game");
            Assert.False(Play.Shown("Canvas/Menu/Sound/Off"));
            Host.Key(KeyCode.N);
            Host.Step();
            Assert.Contains("sound: ScoreMedium_SFX", Play.Printed());

            Play.Click("Canvas/Menu/Sound");
            Assert.True(Play.Shown("Canvas/Menu/Sound/Off"));
            Host.Key(KeyCode.N);
            Host.Step();
            Audioman.Instance.OnPlay("Btn", 80);
            Host.Step();
            Assert.DoesNotContain("sound:", Play.Printed());

            Play.Click("Canvas/Menu/Sound");
            Assert.False(Play.Shown("Canvas/Menu/Sound/Off"));
            Audioman.Instance.OnPlay("Btn", 80); // a player object per sound, gone when its clip ends
            Assert.Contains("sound: Btn", Play.Printed());
            Assert.True(Play.Shown("Aus(Clone)"));
            Host.Run(0.6f);
            Assert.False(Play.Shown("Aus(Clone)"));
            Audioman.Instance.Play("NoSuchClip");
            Assert.DoesNotContain("sound:", Play.Printed());
        }
        finally { AudioListener.pause = false; }
    }

    [Fact] // job 21: ad bridge calls, pay switch, new-day check, probability roll
    public void PlatformBridgeCalls()
    {
        Play.Start("Game");
        UIData ui = UIData._Instance;
        Play.Printed();
        ui.ShowBanner();
        ui.ColseBanner();
        ui.ShowAd();
        ui.UnityStar();
        ui.QuitGame();
        string calls = string.Join(" ", Play.Printed().Split('\n').Where(l => l.StartsWith("android: ")));
        Assert.Equal("android: ShowBanner android: ColseBanner android: TableScreenAd android: JavaStar android: QuitGame", calls);

        ui.SwitchPay("2");
        Assert.Equal(2, ui.Switch);

        Assert.True(UIData.isNewDay());
        Assert.False(UIData.isNewDay());
        Assert.Contains(DateTime.Now.ToLongDateString(), PlayerPrefs.GetString("AllDay"));

        for (int i = 0; i < 300; i++)
        {
            Assert.False(ui.Probability(0));
            Assert.True(ui.Probability(100));
        }
    }
}
