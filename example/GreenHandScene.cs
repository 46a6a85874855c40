using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The tutorial scene: the Game scene plus, on top of its canvas, Novice with its intro screens,
/// its tip panels and the Mask (RectGuidanceController, GuidanceEventPenetrate, child 0 the
/// highlight). Each tutorial button is named after the Novice method it calls. The flow:
/// NoviceBth steps the intro; on the last screen the mask lets only the turret menu (Ta) be pressed;
/// FirstTaBtn highlights the first turret's icon; FirstTaBtn2 (on the turret panel) its upgrade
/// button; the panel's first close shows NewbieClose, whose FirstClose opens Xinshoumf; its
/// FirstCloseBtn highlights the magic menu (MoFa1), which also calls FirstMoFa; 8 s later
/// FirstNewMoFa appears, and its ShowNewMofaBtn highlights the war-cry spell (MoFaImage).
/// </summary>
public static class GreenHandScene
{
    public static void Build()
    {
        GameScene.Build();
        Transform canvas = FindAny("Canvas");
        GameObject root = Host.UI("Novice", canvas, 0, 0, 1280, 720);
        Novice novice = root.AddComponent<Novice>();

        string[] intro =
        {
            "欢迎！敌人会一波波进攻，守住你的城堡。",
            "格子里的防御塔会自动攻击射程内的敌人。",
            "消灭敌人得到金币和能量：金币升级防御塔，能量施放魔法。",
            "点击「防御塔」按钮，看看你的防御塔。",
        };
        novice.NoviceImage = new GameObject[intro.Length];
        for (int i = 0; i < intro.Length; i++)
        {
            // The last screen is a hint strip, so the game stays in reach under it.
            GameObject screen = i < 3 ? Panel("Intro" + i, root.transform, 0, 0, 1280, 720, intro[i])
                                      : Panel("Intro" + i, root.transform, 340, 560, 940, 650, intro[i]);
            screen.SetActive(i == 0);
            novice.NoviceImage[i] = screen;
        }
        novice.Btn = Btn("NoviceBth", root.transform, 1080, 40, 1240, 100, "下一步", novice.NoviceBth);
        novice.FirstTaBtnBtn = Btn("FirstTaBtn", novice.NoviceImage[3].transform, 800, 570, 930, 610, "好的", novice.FirstTaBtn);

        // The targets, from the Game scene (see the top of GameScene.cs).
        novice.Ta = Find<Image>("Canvas/Menu/FYT");
        novice.TaImage1 = Find<Image>("Canvas/Main/Turrets/Cells");
        novice.TaImage2 = Find<Image>("Canvas/Reinforce/Panel/Info/Upgrade");
        novice.MoFa1 = Find<Image>("Canvas/Menu/MF");
        novice.MoFaImage = Find<Image>("Canvas/Magic1");
        // The magic menu button, once highlighted and pressed, starts the spell tip's timer.
        novice.MoFa1.GetComponent<Button>().onClick.AddPersistentListener(novice.FirstMoFa);

        // A tip on the turret panel, seen when it first opens.
        Transform reinforce = FindAny("Canvas/Reinforce");
        novice.FirstTaBtnBtn2 = Btn("FirstTaBtn2", reinforce, 360, 60, 920, 110, "升级防御塔，让它更强", novice.FirstTaBtn2);

        // Tip panels the tutorial shows later; each button closes its panel.
        GameObject newbieClose = Panel("NewbieClose", root.transform, 440, 240, 840, 480, "做得好！关闭面板后，试试魔法。");
        Btn("FirstClose", newbieClose.transform, 560, 260, 720, 310, "继续", novice.FirstClose)
            .GetComponent<Button>().onClick.AddPersistentListener(() => newbieClose.SetActive(false));
        novice.NewbieClose = newbieClose;
        GameObject xinshou = Panel("Xinshoumf", root.transform, 440, 240, 840, 480, "点击「魔法」按钮打开魔法界面。");
        Btn("FirstCloseBtn", xinshou.transform, 560, 260, 720, 310, "好的", novice.FirstCloseBtn);
        novice.Xinshoumf = xinshou;
        novice.FirstCloseBtnBtn = xinshou;
        GameObject newMoFa = Panel("FirstNewMoFa", root.transform, 440, 240, 840, 480, "能量足够时，点击魔法按钮施放战吼。");
        Btn("ShowNewMofaBtn", newMoFa.transform, 560, 260, 720, 310, "好的", novice.ShowNewMofaBtn);
        novice.FirstNewMoFa = newMoFa;
        foreach (GameObject tip in new[] { newbieClose, xinshou, newMoFa }) tip.SetActive(false);

        // The mask over the whole screen, hidden until the tutorial needs it; child 0 the highlight.
        GameObject mask = Host.UI("Mask", root.transform, 0, 0, 1280, 720);
        mask.AddComponent<Image>().overrideSprite = Sprite.Create("MaskShade");
        mask.AddComponent<GuidanceEventPenetrate>();
        mask.AddComponent<RectGuidanceController>();
        Host.UI("Highlight", mask.transform, 0, 0, 0, 0).AddComponent<Image>().overrideSprite = Sprite.Create("Highlight");
        Host.UI("Tip", mask.transform, 440, 20, 840, 60).AddComponent<Text>().text = "只能点击高亮处";
        mask.SetActive(false);
        novice.Mask = mask;
    }

    static T Find<T>(string path) where T : Component
    {
        T c = FindAny(path).GetComponent<T>();
        if (c == null) Debug.LogError("GreenHand: " + path + " has no " + typeof(T).Name);
        return c;
    }

    /// <summary>By path, inactive objects included (panels are built hidden).</summary>
    static Transform FindAny(string path)
    {
        foreach (GameObject g in Host.SceneObjects)
            if (Host.PathOf(g) == path) return g.transform;
        Debug.LogError("GreenHand: no object " + path);
        return null;
    }

    static GameObject Panel(string name, Transform parent, float x0, float y0, float x1, float y1, string text)
    {
        GameObject go = Host.UI(name, parent, x0, y0, x1, y1);
        go.AddComponent<Image>().overrideSprite = Sprite.Create("TipBg");
        Host.UI("Text", go.transform, x0 + 10, y0 + 10, x1 - 10, y1 - 10).AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Btn(string name, Transform parent, float x0, float y0, float x1, float y1, string label, UnityAction onClick)
    {
        GameObject go = Host.UI(name, parent, x0, y0, x1, y1);
        go.AddComponent<Image>().overrideSprite = Sprite.Create("TipBtn");
        go.AddComponent<Button>().onClick.AddPersistentListener(onClick);
        Host.UI("Text", go.transform, x0, y0, x1, y1).AddComponent<Text>().text = label;
        return go;
    }
}
