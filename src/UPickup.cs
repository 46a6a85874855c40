/*
 * Manages turret icons in a UI grid of board cells and storage slots, and the shared panel that
 * upgrades or sells them. The unlocked cell count and the coin balance are kept in PlayerPrefs
 * under "TurretNums" (default 4) and "Coin". TurretNum applies or buys slots, and the Pickup
 * family instantiates an icon prefab into a cell or storage slot and wires its button to OnClick.
 * OnClick rebinds the Reinforce panel's buttons to the clicked turret and calls SwitchTa, which
 * fills in stats from the tower tables and sets SellCoin, the field the sell dialog reads. Other
 * scripts reach the component through the static _Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UPickup : MonoBehaviour
{
    /// <summary>
    /// Board cells. Child 0 of each is the container that holds a placed icon, and an empty
    /// container means a free cell. Only indices below TurretNums are touched, so the array needs
    /// at least that many entries.
    /// </summary>
    public GameObject[] cells;
    /// <summary>
    /// Storage slots, laid out like cells with the icon container at child 0; the placement loops
    /// check only the first 4 entries.
    /// </summary>
    public GameObject[] warehouse;
    /// <summary>
    /// Icon prefab. The code expects an Image on its root, a Button on child 0 and a level Text on
    /// child 1.
    /// </summary>
    public GameObject instantiate;
    /// <summary>
    /// Icon sprites indexed by the taimage argument; the same index is reused for the picture in
    /// the Reinforce panel.
    /// </summary>
    public Sprite[] _Sprite;
    /// <summary>
    /// Refund for the turret last shown by SwitchTa. The sell dialog reads it when its listeners
    /// run, not when they are bound, so it uses whatever the latest SwitchTa call computed.
    /// </summary>
    public int SellCoin;
    public Sprite TurretNumImage;
    /// <summary>
    /// Count of icons placed into cells by Pickup and NOPickupWarehouse; Pickup compares it with
    /// TurretNums to decide when storage is tried first.
    /// </summary>
    int TempTurretNum = 0;
    bool TempTurretNumbool = false;
    /// <summary>
    /// Assigned in Awake, so the last instance to awake is the one other scripts reach.
    /// </summary>
    public static UPickup _Instance;
    void Awake()
    {
        _Instance = this;
    }
    void Start()
    {
        // Applies the persisted slot count when the scene starts, so slots bought in earlier
        // sessions show as unlocked.
        TurretNum();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
        }
    }
    /// <summary>
    /// Marks the first TurretNums cells as unlocked by swapping the sprite on each container image
    /// and tagging the container "UCell"; cells past that count keep their scene look. With no
    /// saved value, cells 0 to 3 are unlocked.
    /// </summary>
    public void TurretNum()
    {
        int slotCount = PlayerPrefs.GetInt("TurretNums",4);
        for (int i = 0; i < slotCount; i++)
        {
           cells[i].transform.GetChild(0).gameObject.GetComponent<Image>().overrideSprite = TurretNumImage;
           cells[i].transform.GetChild(0).gameObject.tag = "UCell";
        }
    }
    /// <summary>
    /// Buys one more slot for price coins. The check is &gt;=, so spending the exact balance is
    /// allowed and leaves zero coins.
    /// </summary>
    public void TurretNum(int price)
    {

        if (PlayerPrefs.GetInt("Coin") >= price)
        {
            // The new count is saved before the loop so the loop reads it back and includes the
            // new cell; for example, a count of 4 becomes 5 and cells 0 to 4 are redrawn.
            PlayerPrefs.SetInt("TurretNums", PlayerPrefs.GetInt("TurretNums", 4) + 1);
            int slotCount = PlayerPrefs.GetInt("TurretNums", 4);
            for (int i = 0; i < slotCount; i++)
            {
              cells[i].transform.GetChild(0).gameObject.GetComponent<Image>().overrideSprite = TurretNumImage;
              cells[i].transform.GetChild(0).gameObject.tag = "UCell";
            }
          // Coin is read with a default of 0, so with no saved balance only a price of 0 or less
          // passes the check above.
          PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin")-price);
            // PTLV is the slot count minus 3, so the default 4 slots give 1 and one purchase gives
            // 2.
            UIManager._Instance.PTLV = PlayerPrefs.GetInt("TurretNums", 4) - 3;

        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("金币不足");
            }
            // On failure nothing is saved; the shared NoCoin popup is shown with the
            // not-enough-coins text written into its grandchild label.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
        }
    }
    /// <summary>
    /// Places a bought turret. While TempTurretNumbool is false, it goes into the first empty
    /// unlocked cell. Once the count of cells filled here reaches TurretNums, the flag stays true
    /// and each later call puts it into the first empty storage slot, or into an empty cell when
    /// storage is full.
    /// </summary>
    public void Pickup(GameObject ga, int ta, int taimage)
    {
        if (TempTurretNumbool == true)
        {
            // Storage path: the icon goes into the first of the 4 storage slots whose container is
            // empty, the world turret ga is deactivated, and the return skips the cell loop and
            // the count check.
            for (int a = 0; a < 4; a++)
            {
                if (warehouse[a].transform.GetChild(0).childCount == 0)
                {
                    ga.SetActive(false);
                    // The icon spawns at this object's first child and is then reparented; zeroing
                    // offsetMax and offsetMin below puts its rect edges flush with its anchors in
                    // the new parent.
                    GameObject game = Instantiate(instantiate, transform.GetChild(0).position, transform.GetChild(0).rotation);
                    // The icon is named after the turret index plus one, so ta 0 gives "1"; the
                    // level label reads PlayerPrefs under ga's name with a default of 1.
                    game.name = (ta + 1).ToString();
                    game.transform.GetComponent<Image>().overrideSprite = _Sprite[taimage];
                    game.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + PlayerPrefs.GetInt(ga.name, 1);
                    // SetTa goes to every script on the icon and its children, handing them the
                    // world turret ga.
                    game.BroadcastMessage("SetTa", ga);
                    // The closure captures ga, taimage and this icon, so each icon's button opens
                    // the Reinforce panel for its own turret and plays the button sound.
                    game.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnClick(ga, taimage, game); Audioman.Instance.OnPlay("Btn", 80); });
                    // The TaStore tag marks icons sitting in storage; cell icons keep the prefab's
                    // tag.
                    game.tag = "TaStore";
                    game.transform.SetParent(warehouse[a].transform.GetChild(0).transform);
                    game.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    game.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    return;
                }
            }
        }
        // Cell path: the bound is reread from PlayerPrefs on each pass, the first empty unlocked
        // cell gets the icon, and ga is left active, unlike the storage path. If every unlocked
        // cell is full, nothing is placed, but the count check below still runs.
        for (int i = 0; i < PlayerPrefs.GetInt("TurretNums", 4); i++)
        {
            if (cells[i].transform.GetChild(0).childCount == 0)
            {
                GameObject game = Instantiate(instantiate, transform.GetChild(0).position, transform.GetChild(0).rotation);
                game.name = (ta + 1).ToString();
                game.transform.GetComponent<Image>().overrideSprite = _Sprite[taimage];
                game.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + PlayerPrefs.GetInt(ga.name, 1);
                game.BroadcastMessage("SetTa", ga);
                game.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnClick(ga, taimage, game); Audioman.Instance.OnPlay("Btn", 80); });
                game.transform.SetParent(cells[i].transform.GetChild(0).transform);
                game.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                game.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                // Only a cell placement raises the count; storage placements return before this
                // point.
                TempTurretNum++;
                break;
            }
        }
        // The count is never lowered when a turret is sold, so it may already be past TurretNums;
        // the flag is set once it reaches it.
        if (TempTurretNum >= PlayerPrefs.GetInt("TurretNums", 4))
        {
            TempTurretNumbool = true;
        }
    }

    /// <summary>
    /// Sends an icon straight to storage without touching TempTurretNum: the first of the 4 slots
    /// with an empty container receives it and ga is deactivated. With all 4 full, nothing happens
    /// and ga stays active.
    /// </summary>
    public void PickupWarehouse(GameObject ga, int ta, int taimage)
    {
        for (int a = 0; a < 4; a++)
        {
            if (warehouse[a].transform.GetChild(0).childCount == 0)
            {
                ga.SetActive(false);
                GameObject game = Instantiate(instantiate, transform.GetChild(0).position, transform.GetChild(0).rotation);
                game.name = (ta + 1).ToString();
                game.transform.GetComponent<Image>().overrideSprite = _Sprite[taimage];
                game.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + PlayerPrefs.GetInt(ga.name, 1);
                game.BroadcastMessage("SetTa", ga);
                game.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnClick(ga, taimage, game); Audioman.Instance.OnPlay("Btn", 80); });
                game.tag = "TaStore";
                game.transform.SetParent(warehouse[a].transform.GetChild(0).transform);
                game.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                game.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                break;
            }
        }
    }

    /// <summary>
    /// Places an icon in the first empty unlocked cell and counts it in TempTurretNum, leaving ga
    /// active. It leaves TempTurretNumbool as it is, so the switch to storage-first comes only from
    /// the check at the end of a later Pickup call. With no empty cell it does nothing.
    /// </summary>
    public void NOPickupWarehouse(GameObject ga, int ta, int taimage)
    {
        for (int a = 0; a < PlayerPrefs.GetInt("TurretNums", 4); a++)
        {
            if (cells[a].transform.GetChild(0).childCount == 0)
            {
                GameObject game = Instantiate(instantiate, transform.GetChild(0).position, transform.GetChild(0).rotation);
                game.name = (ta + 1).ToString();
                game.transform.GetComponent<Image>().overrideSprite = _Sprite[taimage];
                game.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + PlayerPrefs.GetInt(ga.name, 1);
                game.BroadcastMessage("SetTa", ga);
                game.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnClick(ga, taimage, game); Audioman.Instance.OnPlay("Btn", 80); });
                game.transform.SetParent(cells[a].transform.GetChild(0).transform);
                game.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                game.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                TempTurretNum++;
                break;
            }
        }

    }

    /// <summary>
    /// Places an icon under a parent chosen by the caller, without checking whether that parent
    /// already holds one, and leaves ga's active state unchanged.
    /// </summary>
    public void Pickup(GameObject ui, GameObject ga, int ta, int taimage)
    {
        GameObject game = Instantiate(instantiate, transform.GetChild(0).position, transform.GetChild(0).rotation);
        game.name = (ta + 1).ToString();
        game.transform.GetComponent<Image>().overrideSprite = _Sprite[taimage];
        game.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + PlayerPrefs.GetInt(ga.name, 1);
        game.BroadcastMessage("SetTa", ga);
        game.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnClick(ga, taimage, game); Audioman.Instance.OnPlay("Btn", 80); });
        game.transform.SetParent(ui.transform);

        // Contains matches any tag with "Depot" in it. Only then is the icon tagged TaStore and
        // the key "Warehouse" plus ga's name set to 2; otherwise nothing is saved here.
        if (ui.tag.Contains("Depot"))
        {
            game.tag = "TaStore";
            PlayerPrefs.SetInt("Warehouse" + ga.name, 2);
        }
        game.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        game.GetComponent<RectTransform>().offsetMin = Vector2.zero;
    }
    /// <summary>
    /// Opens the shared Reinforce panel for one turret, where sender is the world turret and ui its
    /// icon. It sets the panel picture from _Sprite[image], rebinds the close, upgrade and sell
    /// buttons to closures over sender and ui, then fills in stats and SellCoin through SwitchTa.
    /// </summary>
    public void OnClick(GameObject sender, int image, GameObject ui)
    {
        UIManager._Instance.Reinforce.SetActive(true);
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>().overrideSprite = _Sprite[image];
        // Each button is cleared before binding because the panel is shared; without this, opening
        // it for several turrets would stack listeners and one click would act on all of them.
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            // The first close ever sets InitClose to 1 and shows Novice's NewbieClose, if a Novice
            // instance exists; later closes only hide the panel.
            if (PlayerPrefs.GetInt("InitClose", 0) == 0)
            {
                PlayerPrefs.SetInt("InitClose", 1);
                if (Novice._Instance != null)
                {
                    Novice._Instance.NewbieClose.SetActive(true);
                }
            }

            UIManager._Instance.Reinforce.SetActive(false);
            Audioman.Instance.OnPlay("Btn", 80);
        });
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetComponent<Button>().onClick.RemoveAllListeners();
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
        {
                // Unity does not send messages to inactive objects, so a turret deactivated when
                // its icon went to storage is switched on just long enough to receive Upgrades,
                // then switched off again.
                if (!sender.activeSelf)
            {
                sender.SetActive(true);
                sender.BroadcastMessage("Upgrades");
                sender.SetActive(false);
            }
            else
            {
                sender.BroadcastMessage("Upgrades");
            }

            // Recomputes the panel, the icon's level label and SellCoin from the level now saved
            // under the turret's name.
            SwitchTa(sender,ui);
            Audioman.Instance.OnPlay("Btn", 80);
        });
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(5).GetComponent<Button>().onClick.RemoveAllListeners();
        UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(5).GetComponent<Button>().onClick.AddListener(() =>
        {
          
            // The sell button opens a confirm dialog on Reinforce's second child. Its text is
            // built when the button is pressed, so it shows the refund SwitchTa computed for this
            // turret.
            UIManager._Instance.Reinforce.transform.GetChild(1).gameObject.SetActive(true);
            UIManager._Instance.Reinforce.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "出售防御塔获得" + SellCoin + "金币";
            UIManager._Instance.Reinforce.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            UIManager._Instance.Reinforce.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
            {
                // The sale is refused while Init is 1, and also when GameManager's Gun transform
                // has exactly 7 children. Both cases show the NoCoin popup with a message and
                // leave the panels open.
                if (PlayerPrefs.GetInt("Init", 0) == 1)
                {
                    UIManager._Instance.NoCoin.SetActive(true);
                    UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "暂时无法出售";
                }
                else if (GameManager._Instance.Gun.childCount == 7)
                {

                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("最后一个塔不能出售");
                    }
                    UIManager._Instance.NoCoin.SetActive(true);
                    UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "最后一个塔不能出售";
                }
                else
                {
                    // Destroy takes effect at the end of the frame, so sender is still a live
                    // object when RemoveT receives it two lines later. The refund is then added to
                    // Coin and both panels close.
                    Destroy(sender);
                    Destroy(ui);
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + SellCoin);
                    GameManager._Instance.RemoveT(sender);
                    UIManager._Instance.Reinforce.transform.GetChild(1).gameObject.SetActive(false);
                    UIManager._Instance.Reinforce.SetActive(false);
                }
                Audioman.Instance.OnPlay("Btn", 80);
            });
            // Cancel only hides the confirm dialog; the Reinforce panel stays open.
            UIManager._Instance.Reinforce.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
            UIManager._Instance.Reinforce.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManager._Instance.Reinforce.transform.GetChild(1).gameObject.SetActive(false);
                Audioman.Instance.OnPlay("Btn", 80);
            });
            Audioman.Instance.OnPlay("Btn", 80);
        });
        // Called last so the panel shows this turret's data, and SellCoin is set, before any of
        // the new listeners can run.
        SwitchTa(sender,ui);
    }

    /// <summary>
    /// Fills the Reinforce panel for one turret. The first two characters of ga's name pick the
    /// data table (T1 to T6), so the name needs at least two characters or Substring throws. The
    /// current level is read from PlayerPrefs under ga's full name, default 1, and passed to the
    /// loader as the row ID.
    /// </summary>
    void SwitchTa(GameObject ga, GameObject ui)
    {

        switch (ga.name.Substring(0, 2))
        {
            case "T1":
                TowerCsv tower = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = tower.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + tower.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = tower.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = tower.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = tower.Gold + "";
                int price1 = 0;
                SellCoin = 0;
                // The refund sums the Gold field of rows 1 through LV, loading each level as its
                // own row ID, then keeps 60 percent, truncated by the int cast. Example: LV 2 with
                // Gold 100 and 150 sums to 250 and gives 150; a sum of 101 gives 60.6, which
                // becomes 60.
                for (int i = 1; i <= tower.LV; i++)
                {
                    TowerCsv levelRow = DataCtrl.Instance.LoadTowerID(i);
                    price1 += levelRow.Gold;
                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price1 * 0.6);
                // The icon's level label is refreshed here as well, so it follows upgrades made
                // through the panel.
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + tower.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔1");
                }
                break;
            // T2 to T6 repeat the T1 steps with their own table loaders, the same panel children
            // and the same 0.6 refund factor.
            case "T2":
                TurretCsv turret = DataCtrl.Instance.LoadTTurretID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = turret.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + turret.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = turret.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = turret.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = turret.Gold + "";
                int price2 = 0;
                SellCoin = 0;
                for (int i = 1; i <= turret.LV; i++)
                {
                    TurretCsv levelRow = DataCtrl.Instance.LoadTTurretID(i);
                    price2 += levelRow.Gold;
                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price2 * 0.6);
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + turret.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔2");
                }
                break;
            case "T3":
                TurretSpeedCsv turretSpeed = DataCtrl.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = turretSpeed.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + turretSpeed.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = turretSpeed.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = turretSpeed.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = turretSpeed.Gold + "";
                int price3 = 0;
                SellCoin = 0;
                for (int i = 1; i <= turretSpeed.LV; i++)
                {
                    TurretSpeedCsv levelRow = DataCtrl.Instance.LoadTTurretSpeedID(i);
                    price3 += levelRow.Gold;
                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price3 * 0.6);
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + turretSpeed.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔3");
                }
                break;
            case "T4":
                TurretDownCsv turretDown = DataCtrl.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = turretDown.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + turretDown.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = turretDown.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = turretDown.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = turretDown.Gold + "";
                int price4 = 0;
                SellCoin = 0;
                for (int i = 1; i <= turretDown.LV; i++)
                {
                    TurretDownCsv levelRow = DataCtrl.Instance.LoadTTurretDownID(i);
                    price4 += levelRow.Gold;

                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price4 * 0.6);
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + turretDown.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔4");
                }
                break;
            case "T5":
                ThunderboltCsv Thunderbolt = DataCtrl.Instance.LoadThunderboltID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = Thunderbolt.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + Thunderbolt.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = Thunderbolt.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = Thunderbolt.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = Thunderbolt.Gold + "";
                int price5 = 0;
                SellCoin = 0;
                for (int i = 1; i <= Thunderbolt.LV; i++)
                {
                    ThunderboltCsv levelRow = DataCtrl.Instance.LoadThunderboltID(i);
                    price5 += levelRow.Gold;
                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price5 * 0.6);
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + Thunderbolt.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔5");
                }
                break;
            case "T6":
                BounceCsv Bounce = DataCtrl.Instance.LoadBounceID(PlayerPrefs.GetInt(ga.name, 1));
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = Bounce.Describe;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lv " + Bounce.LV;
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(2).GetChild(2).GetComponent<Text>().text = Bounce.Attack + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text = Bounce.AttackSpeed + "";
                UIManager._Instance.Reinforce.transform.GetChild(0).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = Bounce.Gold + "";
                int price6 = 0;
                SellCoin = 0;
                for (int i = 1; i <= Bounce.LV; i++)
                {
                    BounceCsv levelRow = DataCtrl.Instance.LoadBounceID(i);
                    price6 += levelRow.Gold;
                    if (GameManager._Instance.DebugSwitch)
                    {
                        Debug.LogWarning(levelRow.Gold);
                    }
                }
                SellCoin = (int)(price6 * 0.6);
                ui.transform.GetChild(1).gameObject.GetComponent<Text>().text = "lv" + Bounce.LV;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log("塔6");
                }
                break;
            // An unknown prefix changes neither the panel text nor SellCoin, so both keep the
            // values from the previous turret; the name is only logged in debug mode.
            default:
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.Log(ga.name);
                }
                break;

        }
    }
}
