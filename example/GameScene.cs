// The Game scene, built in code the way Unity would load it: every object, component, public field,
// tag, child order and button wiring the UI/economy scripts use (the combat side is Combat.Build).
//
// For GreenHandScene (H6) and tests, the stable paths (all under the root "Canvas"):
//   HUD:      Canvas/CoinText, Canvas/EnergyText, Canvas/MagicTips
//   Menu:     Canvas/Menu/FYT, Canvas/Menu/MF, Canvas/Menu/CB (UIManager.ShowMP), Canvas/Menu/Sound (AudioUI, icon Sound/Off)
//   Spells:   Canvas/Magic1, Canvas/Magic2, Canvas/Magic3 (child 0 Mask, child 1 CD/Text)
//   Main:     Canvas/Main (hidden until a menu button opens it): Bg, Close, FYT, MF, CB (tab Toggles at 2..4), then the pages
//             Canvas/Main/Turrets (UPickup's grid: Turrets/Cells/Cell0..Cell15/Slot, Turrets/Depot/Depot0..Depot3/Slot;
//             a placed turret icon is Slot/<kind 1..6> with Btn (the button) and Lv (its level text)),
//             Canvas/Main/Magic (Panel/Card1..Card4, each Head/Icon, Head/Lv, Name, Describe, Stats/Value|Cost, Upgrade; Magic4 on Card4),
//             Canvas/Main/Castle (Panel/Big/..., Panel/Items/Wall|Slots|Energy/Upgrade).
//   A button's label or price is its child 0 Text (".../Upgrade/Text").
//   Panels:   Canvas/Reinforce (Panel/Close, Panel/Info/Icon/Image, Panel/Info/Upgrade, Panel/Info/Sell; Confirm/Panel/Yes|No),
//             Canvas/Purchase (Panel/T1..T6, Panel/Close), Canvas/NoCoin (Panel/Text, Panel/Close),
//             Canvas/Over (Panel/Text, Panel/Restart), Canvas/BoosAnima
//   Other roots: "Main Camera" (child "Main Camera" with Coin, Energy), Canvasui, Gun, GameManager, GunManager, UIData,
//             Audioman, CastleModels, and what Combat.Build adds.
// Novice's fields fit: TaImage1 = Canvas/Main/Turrets/Cells (its child 0/0/0 is the first cell's turret icon),
// MoFa1 = Canvas/Menu/MF, Ta = Canvas/Menu/FYT, TaImage2 = Canvas/Reinforce/Panel/Info/Upgrade (all carry an Image).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
    public static void Build()
    {
        // The camera the rewards fly to (CoinEff/EnergyEff find "Main Camera/Main Camera/Coin" and ".../Energy").
        // Top-down over the castle at the origin; Coin and Energy lie under the HUD counters (20 px a unit).
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 30, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<AndroidTouch>();
        GameObject hudAnchor = Child("Main Camera", cam.transform, new Vector3(0, 30, 0));
        Child("Coin", hudAnchor.transform, new Vector3(-26, 20, 16.5f));
        Child("Energy", hudAnchor.transform, new Vector3(-15, 20, 16.5f));

        // Sound first, so every script that plays a clip finds Audioman.Instance.
        GameObject aus = Host.Prefab("Aus");
        aus.AddComponent<AudioSource>();
        aus.AddComponent<Audio>();
        Audioman audioman = new GameObject("Audioman").AddComponent<Audioman>();
        audioman.Aus = aus;
        string[] clips = { "Btn", "Coin", "She", "Xl", "YS", "ZY", "bf", "lang", "st", "t1-1", "t1-2", "t2-1", "t2-2",
            "t3-1", "t3-2", "t4-1", "t4-2", "ScoreMedium_SFX", "VOC_Warrior_Combo_001" };
        audioman.Clips = new AudioClip[clips.Length];
        for (int i = 0; i < clips.Length; i++) audioman.Clips[i] = AudioClip.Create(clips[i], 0.5f);

        Transform canvas = Host.UI("Canvas", null, 0, 0, 1280, 720).transform;
        UIManager ui = canvas.gameObject.AddComponent<UIManager>();

        // HUD
        Text coinText = Txt("CoinText", canvas, 20, 670, 220, 710, "0");
        Text energyText = Txt("EnergyText", canvas, 240, 670, 440, 710, "0/0");
        Txt("MagicTips", canvas, 490, 600, 790, 640, "").gameObject.AddComponent<MagicTips>();

        // Menu: the three panel buttons and the sound switch.
        Transform menu = Host.UI("Menu", canvas, 860, 670, 1270, 710).transform;
        Btn("FYT", menu, 860, 670, 950, 710, "防御塔", () => ui.ShowMP("FYT"));
        Btn("MF", menu, 960, 670, 1050, 710, "魔法", () => ui.ShowMP("MF"));
        Btn("CB", menu, 1070, 670, 1160, 710, "城堡", () => ui.ShowMP("CB"));
        Button sound = Btn("Sound", menu, 1200, 670, 1270, 710, null, null);
        AudioUI audioUI = sound.gameObject.AddComponent<AudioUI>();
        audioUI.soundOff = Img("Off", sound.transform, 1200, 670, 1270, 710, "SoundOff").gameObject;
        sound.onClick.AddPersistentListener(audioUI.SoundOnOff);

        // Spell buttons: Button, child 0 the cooldown mask, child 1 holding the countdown Text.
        Magic1 m1 = Spell("Magic1", canvas, 480).AddComponent<Magic1>();
        m1.GWEff = Effect("WarCryEff", true);
        Magic2 m2 = Spell("Magic2", canvas, 380).AddComponent<Magic2>();
        m2.HPEff = Effect("HealEff", false);
        Spell("Magic3", canvas, 280).AddComponent<Magic3>();

        // The turret-slot grid. UPickup sits on an always-active object (its Awake serves GameManager's)
        // with child 0 as the icon spawn point; the cells themselves are the Main panel's turret page.
        GameObject pickupGo = Host.UI("UPickup", canvas, 0, 0, 0, 0);
        Host.UI("Spawn", pickupGo.transform, 600, 300, 680, 380);
        UPickup pickup = pickupGo.AddComponent<UPickup>();
        pickup.TurretNumImage = Spr("CellOpen");
        pickup._Sprite = new Sprite[6];
        for (int i = 0; i < 6; i++) pickup._Sprite[i] = Spr("T" + (i + 1));
        pickup.instantiate = IconPrefab();

        // Main panel: 0 Bg, 1 Close, 2..4 the tab Toggles, then the three pages.
        GameObject main = Host.UI("Main", canvas, 160, 60, 1120, 660);
        ui.Main = main.AddComponent<Image>();
        Img("Bg", main.transform, 160, 60, 1120, 660, "MainBg");
        Btn("Close", main.transform, 1070, 610, 1110, 650, "X", () => ui.ShowMP("FYT"));
        Toggle[] tabs = { Tab("FYT", main.transform, 180, "防御塔"), Tab("MF", main.transform, 330, "魔法"), Tab("CB", main.transform, 480, "城堡") };
        GameObject turrets = Host.UI("Turrets", main.transform, 180, 80, 1100, 600);
        Transform cells = Img("Cells", turrets.transform, 180, 240, 1100, 600, "CellsBg").transform;
        pickup.cells = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            float x = 190 + (i % 8) * 112, y = i < 8 ? 480 : 360;
            pickup.cells[i] = Slot("Cell" + i, cells, x, y, "Lock", ui);
        }
        Transform depot = Img("Depot", turrets.transform, 180, 80, 1100, 220, "DepotBg").transform;
        pickup.warehouse = new GameObject[4];
        for (int i = 0; i < 4; i++) pickup.warehouse[i] = Slot("Depot" + i, depot, 190 + i * 112, 100, "Depot", ui);
        ui.Magic = MagicPage(main.transform);
        ui.Castle = CastlePage(main.transform);
        // Last under Main: the scripts below it wake with the scene (Magic4 on the fourth card), then it hides.
        TabPanel tp = main.AddComponent<TabPanel>();
        tp.tabs = tabs;
        tp.pages = new[] { turrets, ui.Magic, ui.Castle };

        ui.Reinforce = ReinforcePanel(canvas);
        ui.Purchase = PurchasePanel(canvas);

        // Castle tier: five models (only the current tier's shows) and their icons.
        Transform models = new GameObject("CastleModels").transform;
        ui.MainCBMoedl = new GameObject[5];
        ui.MainCBMoedlImage = new Sprite[5];
        for (int i = 0; i < 5; i++)
        {
            ui.MainCBMoedl[i] = Child("Castle" + (i + 1), models, Vector3.zero);
            ui.MainCBMoedlImage[i] = Spr("Castle" + (i + 1));
        }

        // Game over: restart reloads the scene.
        GameObject over = Popup("Over", canvas, "游戏结束");
        Btn("Restart", over.transform.GetChild(0), 560, 260, 720, 310, "重新开始", ui.OverBtn);
        ui.Over = over;

        // Not enough coins / refused: its text at child 0/0, a close button.
        GameObject noCoin = Popup("NoCoin", canvas, "金币不足");
        Btn("Close", noCoin.transform.GetChild(0), 560, 260, 720, 310, "确定", () => noCoin.SetActive(false));
        ui.NoCoin = noCoin;

        // Boss banner: BoosMain hides it once its BoosAnimation clip has played (or after 5 s).
        GameObject boos = Host.UI("BoosAnima", canvas, 340, 420, 940, 560);
        boos.AddComponent<Image>();
        Txt("Text", boos.transform, 340, 420, 940, 560, "BOSS来袭");
        Animator anima = boos.AddComponent<Animator>();
        anima.AddClip("BoosAnimation", 3f, true);
        boos.AddComponent<BoosMain>().Anima = anima;
        boos.SetActive(false);
        ui.BoosAnima = boos;

        // Where enemies put their damage numbers.
        Host.UI("Canvasui", null, 0, 0, 1280, 720);

        // GameManager after UPickup and UIManager: its Awake places the saved turrets through UPickup.
        // Gun holds six fixed children, so one turret makes childCount 7 (UPickup's last-turret rule).
        Transform gun = new GameObject("Gun").transform;
        for (int i = 0; i < 6; i++) Child("Base" + (i + 1), gun, new Vector3(i - 2.5f, 0, 1));
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject[] t = Combat.TurretPrefabs();
        gm.T1 = t[0]; gm.T2 = t[1]; gm.T3 = t[2]; gm.T4 = t[3]; gm.T5 = t[4]; gm.T6 = t[5];
        gm.Gun = gun;
        gm.CoinText = coinText;
        gm.EnergyText = energyText;

        new GameObject("GunManager").AddComponent<GunManager>();
        // UIData after GameManager (its Awake reads GameManager._Instance); a second copy removes itself.
        new GameObject("UIData").AddComponent<UIData>();

        Combat.Build();
    }

    // ---- pages and panels ----

    /// <summary>A cell or depot slot: child 0 is the container (tag, Image, Button to ShowBuyTaUI).</summary>
    static GameObject Slot(string name, Transform parent, float x, float y, string tag, UIManager ui)
    {
        GameObject cell = Img(name, parent, x, y, x + 100, y + 100, "SlotBg").gameObject;
        Button b = Btn("Slot", cell.transform, x + 5, y + 5, x + 95, y + 95, null, null);
        GameObject container = b.gameObject;
        container.tag = tag;
        b.onClick.AddPersistentListener(() => ui.ShowBuyTaUI(container));
        return cell;
    }

    /// <summary>The turret icon UPickup places: Image, child 0 a Button (BtnDownPU, TA = icon), child 1 the level Text, UDragMove.</summary>
    static GameObject IconPrefab()
    {
        // Anchored parts: UPickup and UDragMove zero the icon's offsets to stretch it over its slot.
        GameObject icon = Host.Prefab("TaIcon");
        icon.AddComponent<RectTransform>();
        Stretch(icon, 0, 0, 1, 1);
        icon.AddComponent<Image>();
        Button b = Btn("Btn", icon.transform, 0, 0, 0, 0, null, null);
        Stretch(b.gameObject, 0, 0, 1, 1);
        Stretch(Txt("Lv", icon.transform, 0, 0, 0, 0, "lv1").gameObject, 0, 0, 1, 0.3f);
        b.gameObject.AddComponent<BtnDownPU>().TA = icon;
        icon.AddComponent<UDragMove>();
        return icon;
    }

    static GameObject MagicPage(Transform main)
    {
        GameObject magic = Host.UI("Magic", main, 180, 80, 1100, 600);
        Transform panel = Img("Panel", magic.transform, 180, 80, 1100, 600, "MagicBg").transform;
        string[] names = { "战吼", "治愈", "陨石", "冰霜" };
        for (int i = 0; i < 4; i++)
        {
            float x = 190 + i * 228;
            Transform card = Img("Card" + (i + 1), panel, x, 100, x + 220, 580, "CardBg").transform;
            Transform head = Img("Head", card, x + 10, 440, x + 210, 570, "HeadBg").transform;
            Img("Icon", head, x + 20, 450, x + 120, 560, "Magic" + (i + 1));
            Txt("Lv", head, x + 130, 450, x + 200, 490, "Lv1");
            Txt("Name", card, x + 10, 400, x + 210, 435, names[i]);
            Txt("Describe", card, x + 10, 300, x + 210, 395, "");
            Transform stats = Host.UI("Stats", card, x + 10, 200, x + 210, 295).transform;
            Txt("Value", stats, x + 10, 250, x + 210, 295, "");
            Txt("Cost", stats, x + 10, 200, x + 210, 245, "");
            Btn("Upgrade", card, x + 40, 120, x + 180, 170, "0", null);
            if (i == 3) card.gameObject.AddComponent<Magic4>();
        }
        return magic;
    }

    static GameObject CastlePage(Transform main)
    {
        GameObject castle = Host.UI("Castle", main, 180, 80, 1100, 600);
        Transform panel = Img("Panel", castle.transform, 180, 80, 1100, 600, "CastleBg").transform;
        // Big: 0 Icon/Image, 1 Name, 2 Describe (requirements), 3 Attr: 0..2 bonuses, 3 the tier Upgrade button (child 0 price).
        Transform big = Img("Big", panel, 190, 340, 1090, 590, "BigBg").transform;
        Img("Image", Img("Icon", big, 200, 350, 400, 580, "IconBg").transform, 210, 360, 390, 570, "Castle1");
        Txt("Name", big, 420, 540, 700, 580, "城堡");
        Txt("Describe", big, 420, 480, 1080, 530, "");
        Transform attr = Host.UI("Attr", big, 420, 350, 1080, 470).transform;
        Txt("HP", attr, 420, 420, 640, 460, "");
        Txt("Energy", attr, 650, 420, 870, 460, "");
        Txt("Attack", attr, 880, 420, 1080, 460, "");
        Btn("Upgrade", attr, 880, 360, 1070, 410, "0", null);
        // Items: 0 Wall (MyHPLV), 1 Slots (TurretNums), 2 Energy (MFLV); each 3 = level Text, 5 = Upgrade button (child 0 price).
        Transform items = Host.UI("Items", panel, 190, 90, 1090, 330).transform;
        string[] names = { "Wall", "Slots", "Energy" }, labels = { "城墙", "炮塔栏位", "能量" };
        for (int i = 0; i < 3; i++)
        {
            float x = 190 + i * 300;
            Transform item = Img(names[i], items, x, 90, x + 290, 330, "ItemBg").transform;
            Img("Icon", item, x + 10, 250, x + 80, 320, names[i]);
            Txt("Name", item, x + 90, 280, x + 280, 320, labels[i]);
            Txt("Describe", item, x + 90, 250, x + 280, 275, "");
            Txt("Lv", item, x + 10, 200, x + 140, 240, "lv1");
            Img("CoinIcon", item, x + 10, 110, x + 50, 150, "Coin");
            Btn("Upgrade", item, x + 60, 100, x + 280, 160, "0", null);
        }
        return castle;
    }

    static GameObject ReinforcePanel(Transform canvas)
    {
        GameObject r = Host.UI("Reinforce", canvas, 340, 120, 940, 600);
        // 0 Panel: 0 Title, 1 Close, 2 Info: 0 Icon/Image/Lv, 1 Describe, 2 Attack(2 = value), 3 Speed(2 = value), 4 Upgrade(0 = price), 5 Sell.
        Transform panel = Img("Panel", r.transform, 340, 120, 940, 600, "ReinforceBg").transform;
        Txt("Title", panel, 360, 550, 800, 590, "防御塔");
        Btn("Close", panel, 890, 550, 930, 590, "X", null);
        Transform info = Host.UI("Info", panel, 350, 130, 930, 540).transform;
        Transform icon = Img("Icon", info, 360, 400, 500, 530, "IconBg").transform;
        Txt("Lv", Img("Image", icon, 370, 410, 490, 520, "T1").transform, 370, 410, 490, 440, "Lv 1");
        Txt("Describe", info, 510, 420, 920, 530, "");
        string[] stats = { "Attack", "Speed" }, labels = { "攻击", "攻速" };
        for (int i = 0; i < 2; i++)
        {
            float y = 340 - i * 60;
            Transform s = Host.UI(stats[i], info, 360, y, 920, y + 50).transform;
            Img("Icon", s, 360, y, 410, y + 50, stats[i]);
            Txt("Label", s, 420, y, 560, y + 50, labels[i]);
            Txt("Value", s, 570, y, 920, y + 50, "0");
        }
        Btn("Upgrade", info, 380, 150, 600, 210, "0", null);
        Btn("Sell", info, 680, 150, 900, 210, "出售", null);
        // 1 Confirm (hidden): 0 Panel: 0 Text, 1 Yes, 2 No.
        GameObject confirm = Host.UI("Confirm", r.transform, 440, 240, 840, 440);
        Transform cp = Img("Panel", confirm.transform, 440, 240, 840, 440, "ConfirmBg").transform;
        Txt("Text", cp, 450, 340, 830, 430, "");
        Btn("Yes", cp, 460, 260, 620, 310, "确定", null);
        Btn("No", cp, 660, 260, 820, 310, "取消", null);
        confirm.SetActive(false);
        r.SetActive(false);
        return r;
    }

    static GameObject PurchasePanel(Transform canvas)
    {
        GameObject p = Host.UI("Purchase", canvas, 290, 160, 990, 560);
        Transform panel = Img("Panel", p.transform, 290, 160, 990, 560, "PurchaseBg").transform;
        GameManager gm() => GameManager._Instance;
        System.Action<int>[] buy = { n => gm().BuyInsT1(n), n => gm().BuyInsT2(n), n => gm().BuyInsT3(n),
            n => gm().BuyInsT4(n), n => gm().BuyInsT5(n), n => gm().BuyInsT6(n) };
        int[] price = { 100, 150, 150, 200, 200, 250 };
        for (int i = 0; i < 6; i++)
        {
            float x = 310 + (i % 3) * 225, y = i < 3 ? 370 : 190;
            int k = i;
            Button b = Btn("T" + (i + 1), panel, x, y, x + 210, y + 160, price[i].ToString(), () => buy[k](price[k]));
            b.GetComponent<Image>().overrideSprite = Spr("T" + (i + 1));
            // The shop closes once a turret is bought (the buy call runs first).
            b.onClick.AddPersistentListener(() => p.SetActive(false));
        }
        Btn("Close", panel, 940, 510, 980, 550, "X", () => p.SetActive(false));
        p.SetActive(false);
        return p;
    }

    /// <summary>A hidden message panel: child 0 Panel, whose child 0 is its Text.</summary>
    static GameObject Popup(string name, Transform canvas, string text)
    {
        GameObject go = Host.UI(name, canvas, 440, 240, 840, 480);
        Transform panel = Img("Panel", go.transform, 440, 240, 840, 480, name + "Bg").transform;
        Txt("Text", panel, 450, 330, 830, 470, text);
        go.SetActive(false);
        return go;
    }

    static GameObject Spell(string name, Transform canvas, float y)
    {
        Button b = Btn(name, canvas, 1170, y, 1260, y + 90, null, null);
        b.GetComponent<Image>().overrideSprite = Spr(name);
        Img("Mask", b.transform, 1170, y, 1260, y + 90, "CDMask");
        Txt("Text", Host.UI("CD", b.transform, 1170, y, 1260, y + 90).transform, 1170, y + 30, 1260, y + 60, "");
        return b.gameObject;
    }

    /// <summary>A spell effect: the war cry loops until Magic1 removes it, the heal plays once and removes itself.</summary>
    static GameObject Effect(string name, bool loop)
    {
        GameObject fx = Host.Prefab(name);
        ParticleSystem ps = fx.AddComponent<ParticleSystem>();
        ps.loop = loop;
        ps.duration = 2f;
        if (!loop) fx.AddComponent<ParticleAutoDestruction>();
        return fx;
    }

    // ---- small builders ----

    static Toggle Tab(string name, Transform parent, float x, string label)
    {
        GameObject go = Host.UI(name, parent, x, 610, x + 140, 650);
        go.AddComponent<Image>();
        Txt("Label", go.transform, x, 610, x + 140, 650, label);
        return go.AddComponent<Toggle>();
    }

    static Image Img(string name, Transform parent, float x0, float y0, float x1, float y1, string sprite)
    {
        Image img = Host.UI(name, parent, x0, y0, x1, y1).AddComponent<Image>();
        img.overrideSprite = Spr(sprite);
        return img;
    }

    static Text Txt(string name, Transform parent, float x0, float y0, float x1, float y1, string text)
    {
        Text t = Host.UI(name, parent, x0, y0, x1, y1).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An Image + Button; a label (child 0 Text) when given; onClick wired the way a scene wires it.</summary>
    static Button Btn(string name, Transform parent, float x0, float y0, float x1, float y1, string label, UnityAction onClick)
    {
        GameObject go = Host.UI(name, parent, x0, y0, x1, y1);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (label != null) Txt("Text", go.transform, x0, y0, x1, y1, label);
        if (onClick != null) b.onClick.AddPersistentListener(onClick);
        return b;
    }

    static GameObject Child(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    /// <summary>Anchors a prefab's UI part to its parent's rect (fractions), zero offsets: it stretches over the parent.</summary>
    static void Stretch(GameObject go, float ax0, float ay0, float ax1, float ay1)
    {
        RectTransform rt = (RectTransform)go.transform;
        rt.anchorMin = new Vector2(ax0, ay0);
        rt.anchorMax = new Vector2(ax1, ay1);
        rt.offsetMin = rt.offsetMax = Vector2.zero;
    }

    static Sprite Spr(string name) => Sprite.Create(name);
}

/// <summary>
/// Host side of the Main panel as its scene file sets it up. The panel is saved active, so every script
/// under it wakes with the scene (this is its last component), and hides as the scene opens; UIManager.ShowMP
/// shows it. Its tab Toggles form a toggle group (one on; the chosen one stays on) and each shows its page.
/// </summary>
public class TabPanel : MonoBehaviour
{
    public Toggle[] tabs;
    public GameObject[] pages;
    int current;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        // The tab just switched on wins; the one on before is switched off below.
        for (int i = 0; i < tabs.Length; i++)
            if (tabs[i].isOn && i != current) { current = i; break; }
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].isOn = i == current;
            if (pages[i].activeSelf != (i == current)) pages[i].SetActive(i == current);
        }
    }
}
