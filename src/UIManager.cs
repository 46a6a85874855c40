/*
 * Builds and wires the upgrade panels for a Unity tower-defence-style scene, using PlayerPrefs for
 * all persistent state. On Start it fills the castle tier card, the turret, wall and energy
 * upgrade rows, and the four magic rows. Each row gets a fresh button listener that checks coins
 * or requirements, writes new values back to PlayerPrefs and redraws its own labels. Any failure
 * reuses the shared NoCoin panel with a message. The cached PTLV, CBLV and MFLV fields link the
 * rows: the per-stat init methods set them, and the castle tier button reads them when clicked.
 * ShowMP, OverBtn and ShowBuyTaUI are entry points that toggle the main panel, reload the scene,
 * and open the purchase panel for a clicked cell.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene-level singleton: Awake stores the latest instance in _Instance, and the listeners below
/// reach the NoCoin panel through that static rather than through this.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// ui自身脚本
    /// </summary>
    public static UIManager _Instance;
    /// <summary>
    /// ShowMP toggles this Image's GameObject, and its children at indices 2, 3 and 4 must carry
    /// Toggle components for the tab selection there.
    /// </summary>
    public Image Main;
    /// <summary>
    /// 强化界面
    /// </summary>
    [Header("强化界面")]
    public GameObject Reinforce;

    /// <summary>
    /// 购买界面
    /// </summary>
    [Header("购买界面")]
    public GameObject Purchase;

    /// <summary>
    /// 城堡界面
    /// </summary>
    [Header("城堡界面")]
    public GameObject Castle;

    /// <summary>
    /// 魔法界面
    /// </summary>
    [Header("魔法界面")]
    public GameObject Magic;

    /// <summary>
    /// 游戏结束界面
    /// </summary>
    [Header("游戏结束界面")]
    public GameObject Over;
    /// <summary>
    /// 金币不足界面
    /// </summary>
    [Header("金币不足界面")]
    public GameObject NoCoin;
    /// <summary>
    /// boos动画界面
    /// </summary>
    [Header("Boos动画")]
    public GameObject BoosAnima;

    /// <summary>
    /// Captured once in Awake from Screen.width; this class never refreshes it if the window size
    /// changes later.
    /// </summary>
    public float ScreenWidth;

    /// <summary>
    /// Captured once in Awake from Screen.height, the same way as ScreenWidth.
    /// </summary>
    public float ScreenHeight;
    /// <summary>
    /// One model per castle tier: BigCBInit shows element tier-1 for tiers 1 to 5, so the array
    /// needs at least five entries or the switch throws an index error.
    /// </summary>
    public GameObject[] MainCBMoedl;
    /// <summary>
    /// Icons parallel to MainCBMoedl: tier N uses element N-1 as the castle card's override sprite.
    /// </summary>
    public Sprite[] MainCBMoedlImage;
    
    /// <summary>
    /// Turret level shown to the player, derived as TurretNums minus 3. PTInit sets it, and the
    /// castle tier listener compares it at click time.
    /// </summary>
    public int PTLV;
    /// <summary>
    /// Wall level, a copy of the MyHPLV pref. CBInit sets it and updates it after each successful
    /// purchase.
    /// </summary>
    public int CBLV;
    /// <summary>
    /// Energy level, a copy of the MFLV pref. MFInit sets it and updates it after each successful
    /// purchase.
    /// </summary>
    public int MFLV;
    /// <summary>
    /// Awake runs before any Start, so _Instance and the screen size are set before this or other
    /// components start using them.
    /// </summary>
    private void Awake()
    {
        // Listeners and other scripts use this static, so a second UIManager in the scene would
        // replace the first as the target.
        _Instance = this;
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
    }

    /// <summary>
    /// Start runs after every Awake, so the Magic1 to Magic4 singletons that InitMoFa reads should
    /// already have set their _Instance fields.
    /// </summary>
    private void Start()
    {
        // BigCBInit runs before PTInit, CBInit and MFInit fill PTLV, CBLV and MFLV. This order is
        // harmless because its listener reads those fields only when clicked, after Start has
        // finished.
        BigCBInit();
        PTInit();
        CBInit();
        MFInit();
        // InitMoFa dereferences Magic1 to Magic4._Instance, so all four must exist in the scene,
        // or this call throws.
        InitMoFa();
    }
    private void Update()
    {
    }
    /// <summary>
    /// Fills four magic rows under Magic.GetChild(0), with child i belonging to Magic(i+1). In each
    /// row, child 0/1 is the level label and child 2 the description. Children 3/0 and 3/1 hold the
    /// effect and mana cost, and child 4 is the upgrade button with its price text at child 0. Each
    /// row is drawn once here, then redrawn inside its listener after a successful upgrade.
    /// </summary>
    public void InitMoFa() {
        // The level comes from the MagicNLV pref with a default of 1, so a fresh save shows Lv1.
        Magic.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv"+PlayerPrefs.GetInt("Magic1LV", 1);
        Magic.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text = "所有防御塔造成伤害增加" + Magic1._Instance.MagicMultiplying + "%";
        Magic.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "增加伤害    " + Magic1._Instance.MagicMultiplying + "%";
        Magic.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic1._Instance.Expend;
        // Price is level × 1.2 × 300, computed in double and truncated by the int cast rather than
        // rounded. At Lv1 the product is 360.
        Magic.transform.GetChild(0).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic1LV", 1) * 1.2 * 300);
        // RemoveAllListeners clears the handlers added from code, so calling InitMoFa again
        // replaces the click handler instead of stacking a second one that would fire twice.
        Magic.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        Magic.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Button>().onClick.AddListener(delegate () {
            // Upgrades returns a bool. On true, the row is redrawn from the prefs and fields as
            // they stand after the call. Any false result is shown to the player as the
            // coin-insufficient message.
            if (Magic1._Instance.Upgrades()) {
                Magic.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic1LV", 1);
                Magic.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text = "所有防御塔造成伤害增加" + Magic1._Instance.MagicMultiplying + "%";
                Magic.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "增加伤害    " + Magic1._Instance.MagicMultiplying + "%";
                Magic.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic1._Instance.Expend;
                Magic.transform.GetChild(0).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic1LV", 1) * 1.2 * 300);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                // The shared NoCoin panel is activated, and its first grandchild's Text is
                // overwritten with the reason, so the same popup serves every failure in this
                // class.
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
        });

        // Second row, driven by Magic2 and the Magic2LV pref, with the same child layout as the
        // first row.
        Magic.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic2LV", 1); 
Magic.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Text>().text = "立即回复" + Magic2._Instance.HPMultiplying + "%城堡生命值";
        Magic.transform.GetChild(0).GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = "回生命复    " + Magic2._Instance.HPMultiplying + "%";
        Magic.transform.GetChild(0).GetChild(1).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic2._Instance.Expend;
        // Base price 600, so Lv1 costs 1 × 1.2 × 600 = 720.
        Magic.transform.GetChild(0).GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic2LV", 1) * 1.2 * 600);
        Magic.transform.GetChild(0).GetChild(1).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        Magic.transform.GetChild(0).GetChild(1).GetChild(4).GetComponent<Button>().onClick.AddListener(delegate () {
            // Same success and failure handling as the first row, reading Magic2's HPMultiplying
            // and Expend after the upgrade call.
            if (Magic2._Instance.Upgrades()) {
                Magic.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic2LV", 1);
                Magic.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Text>().text = "立即回复" + Magic2._Instance.HPMultiplying + "%城堡生命值";
                Magic.transform.GetChild(0).GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = "回生命复    " + Magic2._Instance.HPMultiplying + "%";
                Magic.transform.GetChild(0).GetChild(1).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic2._Instance.Expend;
                Magic.transform.GetChild(0).GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic2LV", 1) * 1.2 * 600);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
        });


        // Third row, driven by Magic3 and the Magic3LV pref; its description and stat label show
        // Magic3Harm as a flat damage value.
        Magic.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic3LV", 1); 
        Magic.transform.GetChild(0).GetChild(2).GetChild(2).GetComponent<Text>().text = "对选中位置召唤一颗陨石造成范围内" + Magic3._Instance.Magic3Harm + "点伤害";
        Magic.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = "造成伤害    " + Magic3._Instance.Magic3Harm;
        Magic.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic3._Instance.Expend;
        // Base price 800, so Lv1 costs 1 × 1.2 × 800 = 960.
        Magic.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic3LV", 1) * 1.2 * 800);
        Magic.transform.GetChild(0).GetChild(2).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        Magic.transform.GetChild(0).GetChild(2).GetChild(4).GetComponent<Button>().onClick.AddListener(delegate () {
            // Same success and failure handling, redrawing from Magic3's Magic3Harm and Expend.
            if (Magic3._Instance.Upgrades()) {
                Magic.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic3LV", 1);
                Magic.transform.GetChild(0).GetChild(2).GetChild(2).GetComponent<Text>().text = "对选中位置召唤一颗陨石造成范围内" + Magic3._Instance.Magic3Harm + "点伤害";
                Magic.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = "造成伤害    " + Magic3._Instance.Magic3Harm;
                Magic.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic3._Instance.Expend;
                Magic.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic3LV", 1) * 1.2 * 800);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
        });

        // Fourth row, driven by Magic4 and the Magic4LV pref. The 50% in its description is fixed
        // text, not a value read from Magic4.
        Magic.transform.GetChild(0).GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic4LV", 1);
        Magic.transform.GetChild(0).GetChild(3).GetChild(2).GetComponent<Text>().text = "对于选中位置释放冰魔法造成" + Magic4._Instance.Magic4Harm + "点伤害,并减速50%的效果";
        Magic.transform.GetChild(0).GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = "造成伤害    " + Magic4._Instance.Magic4Harm;
        Magic.transform.GetChild(0).GetChild(3).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic4._Instance.Expend;
        // Base price 500, so Lv1 costs 1 × 1.2 × 500 = 600.
        Magic.transform.GetChild(0).GetChild(3).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic4LV", 1) * 1.2 * 500);
        Magic.transform.GetChild(0).GetChild(3).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        Magic.transform.GetChild(0).GetChild(3).GetChild(4).GetComponent<Button>().onClick.AddListener(delegate () {
            // Same success and failure handling, redrawing from Magic4's Magic4Harm and Expend.
            if (Magic4._Instance.Upgrades()) {
                Magic.transform.GetChild(0).GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = "Lv" + PlayerPrefs.GetInt("Magic4LV", 1);
                Magic.transform.GetChild(0).GetChild(3).GetChild(2).GetComponent<Text>().text = "对于选中位置释放冰魔法造成" + Magic4._Instance.Magic4Harm + "点伤害,并减速50%的效果";
                Magic.transform.GetChild(0).GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = "造成伤害    " + Magic4._Instance.Magic4Harm;
                Magic.transform.GetChild(0).GetChild(3).GetChild(3).GetChild(1).GetComponent<Text>().text = "消耗魔力    " + Magic4._Instance.Expend;
                Magic.transform.GetChild(0).GetChild(3).GetChild(4).GetChild(0).GetComponent<Text>().text = "" + (int)(PlayerPrefs.GetInt("Magic4LV", 1) * 1.2 * 500);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
        });
    }
    /// <summary>
    /// 城堡模型大等级切换
    /// </summary>
    public void BigCBInit() {
        // Each BigCBInit call has its own Tempprice, and the listener built in that call captures
        // it. The button therefore charges the price set in the same case, even though the value
        // is read only at click time.
        int Tempprice = 0;
        //关闭全部大等级模型显示
        foreach (var item in MainCBMoedl) {
            // All tier models are hidden first, so exactly one is visible after the switch. A
            // BigCB value outside 1 to 5 leaves every model hidden and the castle card untouched.
            item.SetActive(false);
        }
        //主城模型
        switch (PlayerPrefs.GetInt("BigCB", 1)) {
            // Tier 1 (the default when the BigCB key is absent). The card lists the next-tier
            // requirements of turret 4, wall 10 and energy 10, a 1% bonus, and a price of 999.
            case 1:
                MainCBMoedl[0].SetActive(true);
                //城堡图标
                Castle.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite= MainCBMoedlImage[0];
                //描述
                Castle.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text
                 = "炮塔:" + 4 + "级，城墙:" + 10 + "级，能量:" + 10 + "级";
                //属性
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0)
                .GetComponent<Text>().text = "生命上限+" + 1 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1)
                .GetComponent<Text>().text = "能量上限+" + 1 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(2)
                .GetComponent<Text>().text = "攻击力+" + 1 + "%";
                //价格
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetChild(0)
                    .GetComponent<Text>().text = "" + 999;
                // Must be set before AddListener runs, though the closure would also see a later
                // assignment because it captures the variable, not its value.
                Tempprice = 999;
                // Clears the previous tier's handler; without this, one click after an upgrade
                // would run both the old and the new tier's checks.
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // Requirements are checked before coins, using the cached fields. For example,
                    // PTLV 3 fails here even with enough coins and shows the requirement-not-met
                    // message.
                    if (PTLV >= 4 && CBLV >= 10 && MFLV >= 10)
                    {
                        // Coin defaults to 0 when the key is missing, so a fresh save always fails
                        // this check.
                        if (PlayerPrefs.GetInt("Coin") >= Tempprice)
                        {
                            // The tier is raised before the coin is deducted. BigCBInit then
                            // rebuilds the card for the new tier and swaps in the next tier's
                            // listener and price.
                            PlayerPrefs.SetInt("BigCB", PlayerPrefs.GetInt("BigCB", 1) + 1);
                            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Tempprice);
                            // This runs inside the listener being replaced; RemoveAllListeners in
                            // the new call only affects later clicks.
                            BigCBInit();
                        }
                        else
                        {
                            if (GameManager._Instance.DebugSwitch)
                            {
                                print("金币不足");
                            }
                            _Instance.NoCoin.SetActive(true);
                            _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
                        }
                    }
                    else
                    {
                        // Reached when any one of the three cached levels is below its threshold,
                        // whatever the coin balance.
                        if (GameManager._Instance.DebugSwitch)
                        {
                            print("未达成升级条件");
                        }
                        _Instance.NoCoin.SetActive(true);
                        _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "未达成升级条件";
                    }
                    // Runs after either branch, so in debug mode every click of the tier button
                    // logs this line.
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("yeyeyeye");
                    }
                });
                break;
            // Tier 2 uses the same pattern with requirements 8/20/20, a 2% bonus, and a price of
            // 1999.
            case 2:
                MainCBMoedl[1].SetActive(true);
                //城堡图标
                Castle.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite = MainCBMoedlImage[1];
                //描述
                Castle.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text
                 = "炮塔:" + 8 + "级，城墙:" + 20 + "级，能量:" + 20 + "级";
                //属性
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0)
                .GetComponent<Text>().text = "生命上限+" + 2 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1)
                .GetComponent<Text>().text = "能量上限+" + 2 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(2)
                .GetComponent<Text>().text = "攻击力+" + 2 + "%";
                //价格
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetChild(0)
                    .GetComponent<Text>().text = "" + 1999;
                Tempprice = 1999;
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // The thresholds here match the numbers printed on the tier 2 card; editing
                    // one without the other makes the card misleading.
                    if (PTLV >= 8 && CBLV >= 20 && MFLV >= 20)
                    {
                        if (PlayerPrefs.GetInt("Coin") >= Tempprice)
                        {
                            PlayerPrefs.SetInt("BigCB", PlayerPrefs.GetInt("BigCB", 1) + 1);
                            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Tempprice);
                            BigCBInit();
                        }
                        else
                        {
                            if (GameManager._Instance.DebugSwitch)
                            {
                                print("金币不足");
                            }
                            _Instance.NoCoin.SetActive(true);
                            _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
                        }
                    }
                    else
                    {
                        if (GameManager._Instance.DebugSwitch)
                        {
                            print("未达成升级条件");
                        }
                        _Instance.NoCoin.SetActive(true);
                        _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "未达成升级条件";
                    }
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("yeyeyeye");
                    }
                });
                break;
            // Tier 3 uses requirements 10/30/30, a 3% bonus, and a price of 2999.
            case 3:
                MainCBMoedl[2].SetActive(true);
                //城堡图标
                Castle.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite = MainCBMoedlImage[2];
                //描述
                Castle.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text
                 = "炮塔:" + 10 + "级，城墙:" + 30 + "级，能量:" + 30 + "级";
                //属性
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0)
                .GetComponent<Text>().text = "生命上限+" + 3 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1)
                .GetComponent<Text>().text = "能量上限+" + 3 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(2)
                .GetComponent<Text>().text = "攻击力+" + 3 + "%";
                //价格
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetChild(0)
                    .GetComponent<Text>().text = "" + 2999;
                Tempprice = 2999;
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // Thresholds for leaving tier 3, which must match the card text set above.
                    if (PTLV >= 10 && CBLV >= 30 && MFLV >= 30)
                    {
                        if (PlayerPrefs.GetInt("Coin") >= Tempprice)
                        {
                            PlayerPrefs.SetInt("BigCB", PlayerPrefs.GetInt("BigCB", 1) + 1);
                            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Tempprice);
                            BigCBInit();
                        }
                        else
                        {
                            if (GameManager._Instance.DebugSwitch)
                            {
                                print("金币不足");
                            }
                            _Instance.NoCoin.SetActive(true);
                            _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
                        }
                    }
                    else
                    {
                        if (GameManager._Instance.DebugSwitch)
                        {
                            print("未达成升级条件");
                        }
                        _Instance.NoCoin.SetActive(true);
                        _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "未达成升级条件";
                    }
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("yeyeyeye");
                    }
                });
                break;
            // Tier 4 uses requirements 13/40/40, a 4% bonus, and a price of 3999. Turret level 13
            // corresponds to TurretNums 16, which is one step past PTInit's purchase limit.
            case 4:
                MainCBMoedl[3].SetActive(true);
                //城堡图标
                Castle.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite = MainCBMoedlImage[3];
                //描述
                Castle.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text
                 = "炮塔:" + 13 + "级，城墙:" + 40 + "级，能量:" + 40 + "级";
                //属性
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0)
                .GetComponent<Text>().text = "生命上限+" + 4 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1)
                .GetComponent<Text>().text = "能量上限+" + 4 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(2)
                .GetComponent<Text>().text = "攻击力+" + 4 + "%";
                //价格
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetChild(0)
                    .GetComponent<Text>().text = "" + 3999;
                Tempprice = 3999;
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // Thresholds for leaving tier 4, which must match the card text set above.
                    if (PTLV >= 13 && CBLV >= 40 && MFLV >= 40)
                    {
                        if (PlayerPrefs.GetInt("Coin") >= Tempprice)
                        {
                            PlayerPrefs.SetInt("BigCB", PlayerPrefs.GetInt("BigCB", 1) + 1);
                            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Tempprice);
                            BigCBInit();
                        }
                        else
                        {
                            if (GameManager._Instance.DebugSwitch)
                            {
                                print("金币不足");
                            }
                            _Instance.NoCoin.SetActive(true);
                            _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
                        }
                    }
                    else
                    {
                        if (GameManager._Instance.DebugSwitch)
                        {
                            print("未达成升级条件");
                        }
                        _Instance.NoCoin.SetActive(true);
                        _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "未达成升级条件";
                    }
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("yeyeyeye");
                    }
                });
                break;
            // Tier 5 is the top tier: it shows the 5% bonus and labels the description and price
            // as maximum.
            case 5:
                MainCBMoedl[4].SetActive(true);
                //城堡图标
                Castle.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite = MainCBMoedlImage[4];
                //描述
                Castle.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text
                 = "已达到最高级";
                //属性
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0)
                .GetComponent<Text>().text = "生命上限+" + 5 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(1)
                .GetComponent<Text>().text = "能量上限+" + 5 + "%";
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(2)
                .GetComponent<Text>().text = "攻击力+" + 5 + "%";
                //价格
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetChild(0)
                    .GetComponent<Text>().text = "最高级";
                // No listener is added after clearing, so the tier button does nothing at the top
                // tier.
                Castle.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(3).GetComponent<Button>().onClick.RemoveAllListeners();
                break;
            // Any other stored BigCB value skips all card updates and leaves the old button
            // handler in place.
            default:
                break;
        }
    }
    /// <summary>
    /// Turret row under Castle child 0/1/1. The stored pref is a turret count starting at 4, and
    /// the shown level is count minus 3, so a fresh save shows lv1.
    /// </summary>
    public void PTInit() {
        // The label and PTLV use the same count-minus-3 mapping; changing it in one place breaks
        // the tier requirement check.
        Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(3).GetComponent<Text>().text = "lv" + (PlayerPrefs.GetInt("TurretNums", 4) - 3).ToString();
        PTLV = PlayerPrefs.GetInt("TurretNums", 4) - 3;
        // Price is count × 250 while the count is at most 15. The default 4 costs 1000, and 15
        // (lv12) costs 3750.
        if (PlayerPrefs.GetInt("TurretNums", 4) <= 15) {
            Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("TurretNums", 4) * 250).ToString();
        }
        // Above 15 the price text becomes the maximum label; the bound is checked again inside the
        // listener.
        if (PlayerPrefs.GetInt("TurretNums", 4) > 15) {
            Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = "最高级";
        }
        Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetComponent<Button>().onClick.RemoveAllListeners();
        // The listener re-reads the pref on each click, so it follows changes made elsewhere
        // between clicks.
        Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetComponent<Button>().onClick.AddListener(delegate () {
            if (PlayerPrefs.GetInt("TurretNums", 4) <= 15) {
                // The displayed price is passed to UPickup.TurretNum. The labels are then redrawn
                // from the TurretNums pref, so they change only if that call updated the pref.
                UPickup._Instance.TurretNum(PlayerPrefs.GetInt("TurretNums", 4) * 250);
                Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(3).GetComponent<Text>().text = "lv" + (PlayerPrefs.GetInt("TurretNums", 4) - 3).ToString();
                Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("TurretNums", 4) * 250).ToString();
            }
            // Checked after the purchase attempt, so moving from 15 to 16 shows the maximum label
            // on the same click.
            if (PlayerPrefs.GetInt("TurretNums", 4) > 15) {
                Castle.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = "最高级";
            }
           //播放音效
            Audioman.Instance.OnPlay("Btn", 80);
        });
    }
    /// <summary>
    /// Wall row under Castle child 0/1/0. The level comes from MyHPLV (default 1), and the cost is
    /// level × 500 + 1000, so lv1 costs 1500 and lv2 costs 2000.
    /// </summary>
    public void CBInit() {
        Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(3).GetComponent<Text>().text = "lv" +( PlayerPrefs.GetInt("MyHPLV",1)).ToString();
        CBLV = PlayerPrefs.GetInt("MyHPLV",1);

        // Same formula as the check and deduction below; all three must stay in sync.
        Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("MyHPLV", 1) * 500 + 1000).ToString();
        Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(5).GetComponent<Button>().onClick.RemoveAllListeners();
        Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(5).GetComponent<Button>().onClick.AddListener(delegate () {
            if (GameManager._Instance.DebugSwitch) {
                print("ksjgkjgk" + (PlayerPrefs.GetInt("MyHPLV", 1) * 500 + 1000));
            }
            // Coin defaults to 0 when absent; with a balance of exactly the cost, the purchase
            // succeeds and leaves 0.
            if (PlayerPrefs.GetInt("Coin") >= PlayerPrefs.GetInt("MyHPLV", 1) * 500 + 1000) {
                // Deducted before the level is raised, so the charge uses the old level's price,
                // as displayed.
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (PlayerPrefs.GetInt("MyHPLV", 1) * 500 + 1000));
                // No upper bound is checked, so the level can keep rising with each purchase.
                PlayerPrefs.SetInt("MyHPLV", PlayerPrefs.GetInt("MyHPLV", 1) + 1);
                // Max HP is raised by a flat 1000 per level from a default of 5000, so the first
                // purchase stores 6000.
                PlayerPrefs.SetInt("MyHP", PlayerPrefs.GetInt("MyHP", 5000) + 1000);
                
                Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(3).GetComponent<Text>().text = "lv" + ( PlayerPrefs.GetInt("MyHPLV", 1) ).ToString();
                Castle.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("MyHPLV", 1) * 500 + 1000).ToString();
                // Keeps the cached level in step with the pref so the castle tier button sees the
                // new wall level without a reinit.
                CBLV = PlayerPrefs.GetInt("MyHPLV", 1);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
            //播放音效
            Audioman.Instance.OnPlay("Btn", 80);
        });
    }
    /// <summary>
    /// Energy row under Castle child 0/1/2, following the same pattern as the wall row. The cost is
    /// MFLV × 800 + 1260, so lv1 costs 2060 and lv2 costs 2860.
    /// </summary>
    public void MFInit() {
        Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text ="lv" + ( PlayerPrefs.GetInt("MFLV", 1)).ToString();
        MFLV = PlayerPrefs.GetInt("MFLV", 1);
        // Same formula as the check and deduction in the listener; all three must stay in sync.
        Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("MFLV", 1) * 800 + 1260).ToString();
        Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(5).GetComponent<Button>().onClick.RemoveAllListeners();
        Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(5).GetComponent<Button>().onClick.AddListener(delegate () {
            if (GameManager._Instance.DebugSwitch) {
                print("oiuylhb" + (PlayerPrefs.GetInt("MFLV", 1) * 800+1260));
            }
            // Compared against the price for the current level, before any of the writes below.
            if (PlayerPrefs.GetInt("Coin") >= PlayerPrefs.GetInt("MFLV", 1) * 800+1260) {
                // Charges the old level's price before the level increment that follows.
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - (PlayerPrefs.GetInt("MFLV", 1) * 800 + 1260));
                // Besides the level, each purchase adds 50 to MFLVNum from a default of 300, so
                // the first purchase stores 350.
                PlayerPrefs.SetInt("MFLV", PlayerPrefs.GetInt("MFLV", 1) + 1);
                //魔法恢复数量
                PlayerPrefs.SetInt("MFLVNum", PlayerPrefs.GetInt("MFLVNum", 300)+50);
                
               
                // Labels are redrawn from the new level, so the price text moves to the next
                // level's cost.
                Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text = "lv" + (PlayerPrefs.GetInt("MFLV", 1) ).ToString();
                Castle.transform.GetChild(0).GetChild(1).GetChild(2).GetChild(5).GetChild(0).GetComponent<Text>().text = (PlayerPrefs.GetInt("MFLV", 1) * 800 + 1260).ToString();
                MFLV = PlayerPrefs.GetInt("MFLV", 1);
            } else {
                if (GameManager._Instance.DebugSwitch) {
                    print("金币不足");
                }
                _Instance.NoCoin.SetActive(true);
                _Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
            }
            //播放音效
            Audioman.Instance.OnPlay("Btn", 80);
        });
    }
    /// <summary>
    /// 打开面板
    /// </summary>
    public void ShowMP( string type) {
        // Acts as a toggle: if the main panel is visible, any call hides it and ignores type.
        if (Main.gameObject.activeSelf) {
            Main.gameObject.SetActive(false);
            AndroidTouch._Instance.UIBool = true;
        } else {
            // UIBool is set to false when the panel opens and to true when it closes.
            AndroidTouch._Instance.UIBool = false;
            Main.gameObject.SetActive(true);
            // Selects one of three tabs by setting its Toggle on and the other two off: FYT is
            // child 2, MF is child 3, CB is child 4. Any other type shows the panel with the
            // toggles unchanged.
            switch (type) {
                case "FYT":
                    Main.transform.GetChild(2).GetComponent<Toggle>().isOn = true;
                    Main.transform.GetChild(3).GetComponent<Toggle>().isOn = false;
                    Main.transform.GetChild(4).GetComponent<Toggle>().isOn = false;
                    break;
                case "MF":
                    Main.transform.GetChild(2).GetComponent<Toggle>().isOn = false;
                    Main.transform.GetChild(3).GetComponent<Toggle>().isOn = true;
                    Main.transform.GetChild(4).GetComponent<Toggle>().isOn = false;
                    break;
                case "CB":
                    Main.transform.GetChild(2).GetComponent<Toggle>().isOn = false;
                    Main.transform.GetChild(3).GetComponent<Toggle>().isOn = false;
                    Main.transform.GetChild(4).GetComponent<Toggle>().isOn = true;
                    break;
            }
            // Only reached on the opening path, so closing the panel never requests an ad.
            UIData._Instance.ShowAd();
        }
    }
    /// <summary>
    /// 结束按钮
    /// </summary>
    public void OverBtn() {
        // Time.timeScale is global and survives a scene load, so it is reset here in case the game
        // was paused, for example on the game-over screen.
        Time.timeScale = 1;
        // Reloads by scene name, which requires a scene called Game in the build settings.
        SceneManager.LoadScene("Game");
    }
    /// <summary>
    /// 空白块打开UI
    /// </summary>
    public void  ShowBuyTaUI(GameObject ga) {
        // Dispatches on the clicked object's tag. UCell and Depot both open the purchase panel and
        // store the object in GameManager.UIitem for that panel to act on. Lock and any other tag
        // only log in debug mode. The ad request after the switch runs for every tag, including
        // Lock.
        switch (ga.tag) {
            case "UCell":
                if (GameManager._Instance.DebugSwitch) {
                    print("买塔");
                }
                Purchase.SetActive(true);
                // The purchase panel has no other link to the chosen cell, so this must be set
                // whenever Purchase is opened.
                GameManager._Instance.UIitem = ga;
                break;
            case "Depot":
                if (GameManager._Instance.DebugSwitch) {
                    print("仓库买塔");
                }
                Purchase.SetActive(true);
                GameManager._Instance.UIitem = ga;
                break;
            // A locked cell opens nothing and leaves UIitem as it was.
            case "Lock":
                if (GameManager._Instance.DebugSwitch) {
                    print("锁着呢");
                }
                break;
            // An unexpected tag is only logged, and only when the debug switch is on.
            default:
                if (GameManager._Instance.DebugSwitch) {
                    print(ga.tag);
                }
                
                break;
        }
        //展示广告
        UIData._Instance.ShowAd();
    }

}
