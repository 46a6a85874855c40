/*
 * Keeps a roster of six turret kinds, T1 to T6, in player prefs and rebuilds it in the scene. Each
 * kind's owned ids are an int list saved under the kind's key, and each spawned turret is named
 * kind plus id so both can be parsed back out of the name. Awake uses the Init pref to choose one
 * of three paths: seed a starter roster, wipe prefs and spawn one T1, or respawn every saved id,
 * handing each turret to UPickup. Purchases take the next id from the kind's Name counter and
 * append it to the saved list, and RemoveT deletes one id. Update redraws coin and energy every
 * frame, clamps Energy to its cap and recomputes the damage multiplier.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned at the start of Awake, so Novice and the later handlers that read DebugSwitch
    /// through it find this instance.
    /// </summary>
    public static GameManager _Instance;//GameManager

    /// <summary>
    /// Recomputed every frame in Update as 1 + BigCB/100 + Magic1's Multiplying/100 while Magic1
    /// has an instance; otherwise it keeps its last value.
    /// </summary>
    [Header("伤害倍率")]
    public float DamageMultipler;
    /// <summary>
    /// 金币TEXT
    /// </summary>
    public UnityEngine.UI.Text CoinText;
    /// <summary>
    /// 能量TEXT
    /// </summary>
    public UnityEngine.UI.Text EnergyText;
    /// <summary>
    /// 炮塔
    /// </summary>
    public GameObject T1, T2, T3, T4, T5, T6;
    /// <summary>
    /// 炮塔位置 
    /// </summary>
    public Transform Gun;
    /// <summary>
    /// 购买炮塔UI
    /// </summary>
    public GameObject UIitem;

    /// <summary>
    /// Every print and Debug.Log in this class sits behind this flag.
    /// </summary>
    [Header("Log开关")]
    public bool DebugSwitch = false;

    /// <summary>
    /// 哈希存储炮塔
    /// </summary>
    public Dictionary<int, int> T1Dic = new Dictionary<int, int>();
    /// <summary>
    /// Like T1Dic, each maps a position in the kind's saved list to the turret id at that position,
    /// so keys run 0..Length-1. Awake and RemoveT fill them from prefs, and the purchase methods
    /// leave them unchanged.
    /// </summary>
    public Dictionary<int, int> T2Dic = new Dictionary<int, int>();
    public Dictionary<int, int> T3Dic = new Dictionary<int, int>();
    public Dictionary<int, int> T4Dic = new Dictionary<int, int>();
    public Dictionary<int, int> T5Dic = new Dictionary<int, int>();
    public Dictionary<int, int> T6Dic = new Dictionary<int, int>();

    #region 萌新装炮塔变量
    /// <summary>
    /// T1角色名字储存数组
    /// </summary>
    public int[] T1Array;
    /// <summary>
    /// T2角色名字储存数组
    /// </summary>
    public int[] T2Array;
    /// <summary>
    /// T3角色名字储存数组
    /// </summary>
    public int[] T3Array;
    /// <summary>
    /// T4角色名字储存数组
    /// </summary>
    public int[] T4Array;
    /// <summary>
    /// T5角色名字储存数组
    /// </summary>
    public int[] T5Array;
    /// <summary>
    /// T6角色名字储存数组
    /// </summary>
    public int[] T6Array;
    #endregion



    /// <summary>
    /// Loads config, then copies each kind's saved id list into its array and dictionary before the
    /// Init pref chooses a start-up path. The lists are read first because the respawn path spawns
    /// from these arrays.
    /// </summary>
    private void Awake()
    {
        _Instance = this;
        Singleton<DataCtrl>.Instance.LoadAllCfg();
        #region 读取角色数据
        // For a saved list [0, 3, 7], T1Array is [0, 3, 7] and T1Dic becomes {0:0, 1:3, 2:7};
        // dictionary keys are positions, not ids.
        T1Array = MelranorPlayerprefs.GetIntArray("T1");
        for (int i = 0; i < T1Array.Length; i++)
        {
            T1Dic.Add(i, T1Array[i]);
        }
        T2Array = MelranorPlayerprefs.GetIntArray("T2");
        for (int i = 0; i < T2Array.Length; i++)
        {
            T2Dic.Add(i, T2Array[i]);
        }
        T3Array = MelranorPlayerprefs.GetIntArray("T3");
        for (int i = 0; i < T3Array.Length; i++)
        {
            T3Dic.Add(i, T3Array[i]);
        }
        T4Array = MelranorPlayerprefs.GetIntArray("T4");
        for (int i = 0; i < T4Array.Length; i++)
        {
            T4Dic.Add(i, T4Array[i]);
        }
        T5Array = MelranorPlayerprefs.GetIntArray("T5");
        for (int i = 0; i < T5Array.Length; i++)
        {
            T5Dic.Add(i, T5Array[i]);
        }
        T6Array = MelranorPlayerprefs.GetIntArray("T6");
        for (int i = 0; i < T6Array.Length; i++)
        {
            T6Dic.Add(i, T6Array[i]);
        }

        #endregion



        // GetInt returns 0 for an unwritten key, so this branch runs when Init has never been set.
        // It seeds the starting prefs and then lets Novice build the starter roster.
        if (PlayerPrefs.GetInt("Init") == 0)//如果初始化为0，执行以下代码段代码
        {
            PlayerPrefs.SetInt("TurretNums", 15);                             //初始炮塔重置栏位数量
            PlayerPrefs.SetInt("BigCB", 4);                                   //初始大师等级
            PlayerPrefs.SetInt("MyHPLV", 41);                                 //初始基地生命等级
            PlayerPrefs.SetInt("MFLV", 41);                                   //初始子弹威力等级
            PlayerPrefs.SetInt("Coin", 500000);                               //初始金币数量
            PlayerPrefs.SetInt("Energy", 100);                                //初始能量数量
            PlayerPrefs.SetInt("Leve", 241);                                  //初始玩家等级
            PlayerPrefs.SetInt("MyHP", 400000);                               //初始基地血量
            // Init is written before Novice runs, so the next start with this value takes the wipe
            // branch below.
            PlayerPrefs.SetInt("Init", 1);                                    //将第一次打开游戏
            Novice();
        }
        else if (PlayerPrefs.GetInt("Init") == 1)//如果不为0，代表正常初始化，执行以下代码段
        {
            // DeleteAll also removes Coin, every saved id list, every Name counter and Init
            // itself. Init is therefore written back as 2 afterwards so this branch does not run
            // again.
            PlayerPrefs.DeleteAll();                                          //删除所有数据
            PlayerPrefs.SetInt("Init", 2);                                    //将第一次打开游戏
            PlayerPrefs.SetInt("greenhand", 1);
            // T1Array was loaded before the wipe, so it is emptied too; InsT1 then saves a list
            // that holds only the new T1 under "T1".
            T1Array = new int[0];
            // With T1Name wiped, GetInt gives 0, so this single turret is named "T11" and the
            // saved T1 list becomes [1].
            InsT1();                                                          //生成T1炮塔
        }
        else
        {
            #region 读取炮塔数据
            //T1
            for (int i = 0; i < T1Array.Length; i++)
            {
                // Any Init value other than 0 or 1, such as the 2 written above, reaches this
                // branch. It respawns each id of each kind from the arrays read at the top of
                // Awake.
                if (_Instance.DebugSwitch)
                    print("T1Array==" + i + T1Array[i]);
                // Each turret is placed at a random point under Gun, with x in [0, 1], y fixed at
                // 2 and z in [0, 2].
                GameObject tempT1 = Instantiate(T1, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                // The name is kind plus id: id 12 of T1 gives "T112". RemoveT later splits it
                // after the second character, and the same string keys the Warehouse pref below.
                string T1Name = "T1" + T1Array[i].ToString();
                tempT1.name = T1Name;
                // BroadcastMessage calls SetName with the bare id on components of the turret and
                // its children.
                tempT1.BroadcastMessage("SetName", T1Array[i].ToString());
                // Only a Warehouse value of exactly 2 goes to PickupWarehouse. Any other value,
                // including the unset default 0, goes to NOPickupWarehouse. Both arguments are the
                // kind number minus one, 0 here and 5 for T6.
                if (PlayerPrefs.GetInt("Warehouse" + T1Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT1, 0, 0);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT1, 0, 0);
            }

            //T2
            for (int i = 0; i < T2Array.Length; i++)
            {
                // Same steps as the T1 loop, with index 1 passed to UPickup; the T3 to T6 loops
                // below pass 2 to 5.
                GameObject tempT2 = Instantiate(T2, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                string T2Name = "T2" + T2Array[i].ToString();
                tempT2.name = T2Name;
                tempT2.BroadcastMessage("SetName", T2Array[i].ToString());
                if (PlayerPrefs.GetInt("Warehouse" + T2Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT2, 1, 1);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT2, 1, 1);
            }

            //T3
            for (int i = 0; i < T3Array.Length; i++)
            {
                GameObject tempT3 = Instantiate(T3, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                string T3Name = "T3" + T3Array[i].ToString();
                tempT3.name = T3Name;
                tempT3.BroadcastMessage("SetName", T3Array[i].ToString());
                if (PlayerPrefs.GetInt("Warehouse" + T3Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT3, 2, 2);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT3, 2, 2);
            }

            //T4
            for (int i = 0; i < T4Array.Length; i++)
            {
                GameObject tempT4 = Instantiate(T4, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                string T4Name = "T4" + T4Array[i].ToString();
                tempT4.name = T4Name;
                tempT4.BroadcastMessage("SetName", T4Array[i].ToString());
                if (PlayerPrefs.GetInt("Warehouse" + T4Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT4, 3, 3);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT4, 3, 3);
            }

            //T5
            for (int i = 0; i < T5Array.Length; i++)
            {
                GameObject tempT5 = Instantiate(T5, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                string T5Name = "T5" + T5Array[i].ToString();
                tempT5.name = T5Name;
                tempT5.BroadcastMessage("SetName", T5Array[i].ToString());
                if (PlayerPrefs.GetInt("Warehouse" + T5Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT5, 4, 4);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT5, 4, 4);
            }

            //T6
            for (int i = 0; i < T6Array.Length; i++)
            {
                GameObject tempT6 = Instantiate(T6, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
                string T6Name = "T6" + T6Array[i].ToString();
                tempT6.name = T6Name;
                tempT6.BroadcastMessage("SetName", T6Array[i].ToString());
                if (PlayerPrefs.GetInt("Warehouse" + T6Name) == 2)
                    UPickup._Instance.PickupWarehouse(tempT6, 5, 5);
                else
                    UPickup._Instance.NOPickupWarehouse(tempT6, 5, 5);
            }

            #endregion
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Coin is read from prefs every frame, so changes that other code writes to prefs show up
        // without notifying this class.
        CoinText.text = PlayerPrefs.GetInt("Coin") + string.Empty;                 //将当前金币的数量显示在金币框里
        // The energy cap is MFLVNum (default 300) raised by BigCB percent (default 1), truncated
        // to int. With MFLVNum 300 and BigCB 50 the cap is (int)(300 * 1.5) = 450, and a stored
        // Energy of 500 is written back as 450 before display.
        if (PlayerPrefs.GetInt("Energy") >= (int)(PlayerPrefs.GetInt("MFLVNum", 300) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f)))
        {
            PlayerPrefs.SetInt("Energy", (int)(PlayerPrefs.GetInt("MFLVNum", 300) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f)));
            EnergyText.text = PlayerPrefs.GetInt("Energy") + "/" + (int)(PlayerPrefs.GetInt("MFLVNum", 300) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f));
        }
        else
        {
            // Below the cap, Energy is shown as it is, as current/cap.
            EnergyText.text = PlayerPrefs.GetInt("Energy") + "/" + (int)(PlayerPrefs.GetInt("MFLVNum", 300) * (1 + PlayerPrefs.GetInt("BigCB", 1) / 100f));   //将当前能量的数量显示在能量框里
        }

        // With BigCB 4 and Multiplying 20, DamageMultipler becomes 1 + 0.04 + 0.2 = 1.24. Without
        // a Magic1 instance it is left as it was.
        if (Magic1._Instance != null)
        {
            DamageMultipler = 1 + PlayerPrefs.GetInt("BigCB", 1) / 100f + Magic1._Instance.Multiplying / 100f;
        }
        else
        {
            if (_Instance.DebugSwitch)
                print(Magic1._Instance);
        }

        // The W key prints the first saved T2 id, only when DebugSwitch is on.
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (_Instance.DebugSwitch)
                print("T2" + MelranorPlayerprefs.GetIntArray("T2")[0]);
        }
    }

    #region 购买炮塔
    /// <summary>
    /// 购买炮塔T1
    /// </summary>
    public void BuyInsT1(int price)
    {
        // Nothing is created or charged unless Coin covers the price, and an equal amount is
        // enough. On success the turret is spawned, named, recorded and handed to UPickup, and
        // only then is the price subtracted.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT1 = Instantiate(T1, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            // Arrays cannot grow in place, so the old ids are copied into oldIds and a one-longer
            // TnArray is rebuilt with the new id appended last.
            int[] oldIds = new int[T1Array.Length];
            for (int i = 0; i < T1Array.Length; i++)
            {
                oldIds[i] = T1Array[i];
            }
            // The new id is T1Name + 1, read before the counter is increased. With T1Name 5 and
            // T1Array [0, 3, 5], the turret is named "T16" and the saved list becomes [0, 3, 5,
            // 6].
            tempT1.name = "T1" + (PlayerPrefs.GetInt("T1Name") + 1).ToString();
            tempT1.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T1Name") + 1).ToString());
            // Each purchase adds one to T1Name, so later purchases do not hand out an id that
            // RemoveT has freed.
            PlayerPrefs.SetInt("T1Name", PlayerPrefs.GetInt("T1Name") + 1);

            T1Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T1Array[i] = oldIds[i];
            }
            T1Array[oldIds.Length] = PlayerPrefs.GetInt("T1Name");

            // The list is saved at once because RemoveT and the next Awake read it from prefs, not
            // from T1Array.
            MelranorPlayerprefs.SetIntArray("T1", T1Array);

            // When the UIitem object's tag contains "Depot", the turret is deactivated before
            // Pickup receives it.
            if (UIitem.tag.Contains("Depot"))
                tempT1.SetActive(false);
            // Pickup receives the UI item, the turret and index 0 twice, the same indices Awake
            // uses for T1.
            UPickup._Instance.Pickup(UIitem, tempT1, 0, 0);
            // With 1000 coins and a price of 300, the stored Coin becomes 700.
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            // The shortage notice is UIManager's NoCoin panel. Its message text is on the first
            // child of its first child.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }

    public void BuyInsT2(int price)
    {
        // Same steps as BuyInsT1, using T2Name, the "T2" list and index 1.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT2 = Instantiate(T2, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            int[] oldIds = new int[T2Array.Length];
            for (int i = 0; i < T2Array.Length; i++)
            {
                oldIds[i] = T2Array[i];
            }
            tempT2.name = "T2" + (PlayerPrefs.GetInt("T2Name") + 1).ToString();
            tempT2.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T2Name") + 1).ToString());
            PlayerPrefs.SetInt("T2Name", PlayerPrefs.GetInt("T2Name") + 1);

            T2Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T2Array[i] = oldIds[i];
            }
            T2Array[oldIds.Length] = PlayerPrefs.GetInt("T2Name");

            MelranorPlayerprefs.SetIntArray("T2", T2Array);

            if (UIitem.tag.Contains("Depot"))
                tempT2.SetActive(false);
            UPickup._Instance.Pickup(UIitem, tempT2, 1, 1);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }

    public void BuyInsT3(int price)
    {
        // Same steps as BuyInsT1, using T3Name, the "T3" list and index 2.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT3 = Instantiate(T3, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            int[] oldIds = new int[T3Array.Length];
            for (int i = 0; i < T3Array.Length; i++)
            {
                oldIds[i] = T3Array[i];
            }
            tempT3.name = "T3" + (PlayerPrefs.GetInt("T3Name") + 1).ToString();
            tempT3.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T3Name") + 1).ToString());
            PlayerPrefs.SetInt("T3Name", PlayerPrefs.GetInt("T3Name") + 1);

            T3Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T3Array[i] = oldIds[i];
            }
            T3Array[oldIds.Length] = PlayerPrefs.GetInt("T3Name");

            MelranorPlayerprefs.SetIntArray("T3", T3Array);

            if (UIitem.tag.Contains("Depot"))
                tempT3.SetActive(false);
            UPickup._Instance.Pickup(UIitem, tempT3, 2, 2);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }

    public void BuyInsT4(int price)
    {
        // Same steps as BuyInsT1, using T4Name, the "T4" list and index 3.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT4 = Instantiate(T4, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            int[] oldIds = new int[T4Array.Length];
            for (int i = 0; i < T4Array.Length; i++)
            {
                oldIds[i] = T4Array[i];
            }
            tempT4.name = "T4" + (PlayerPrefs.GetInt("T4Name") + 1).ToString();
            tempT4.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T4Name") + 1).ToString());
            PlayerPrefs.SetInt("T4Name", PlayerPrefs.GetInt("T4Name") + 1);

            T4Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T4Array[i] = oldIds[i];
            }
            T4Array[oldIds.Length] = PlayerPrefs.GetInt("T4Name");

            MelranorPlayerprefs.SetIntArray("T4", T4Array);

            if (UIitem.tag.Contains("Depot"))
                tempT4.SetActive(false);
            UPickup._Instance.Pickup(UIitem, tempT4, 3, 3);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }

    public void BuyInsT5(int price)
    {
        // Same steps as BuyInsT1, using T5Name, the "T5" list and index 4.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT5 = Instantiate(T5, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            int[] oldIds = new int[T5Array.Length];
            for (int i = 0; i < T5Array.Length; i++)
            {
                oldIds[i] = T5Array[i];
            }
            tempT5.name = "T5" + (PlayerPrefs.GetInt("T5Name") + 1).ToString();
            tempT5.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T5Name") + 1).ToString());
            PlayerPrefs.SetInt("T5Name", PlayerPrefs.GetInt("T5Name") + 1);

            T5Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T5Array[i] = oldIds[i];
            }
            T5Array[oldIds.Length] = PlayerPrefs.GetInt("T5Name");

            MelranorPlayerprefs.SetIntArray("T5", T5Array);

            if (UIitem.tag.Contains("Depot"))
                tempT5.SetActive(false);
            UPickup._Instance.Pickup(UIitem, tempT5, 4, 4);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }

    public void BuyInsT6(int price)
    {
        // Same steps as BuyInsT1, using T6Name, the "T6" list and index 5.
        if (PlayerPrefs.GetInt("Coin") >= price)//判断金币够不够炮塔价格
        {

            //生成一个炮塔，设置名称和计数，修改名称
            GameObject tempT6 = Instantiate(T6, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            int[] oldIds = new int[T6Array.Length];
            for (int i = 0; i < T6Array.Length; i++)
            {
                oldIds[i] = T6Array[i];
            }
            tempT6.name = "T6" + (PlayerPrefs.GetInt("T6Name") + 1).ToString();
            tempT6.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T6Name") + 1).ToString());
            PlayerPrefs.SetInt("T6Name", PlayerPrefs.GetInt("T6Name") + 1);

            T6Array = new int[oldIds.Length + 1];
            for (int i = 0; i < oldIds.Length; i++)
            {
                T6Array[i] = oldIds[i];
            }
            T6Array[oldIds.Length] = PlayerPrefs.GetInt("T6Name");

            MelranorPlayerprefs.SetIntArray("T6", T6Array);

            if (UIitem.tag.Contains("Depot"))
                tempT6.SetActive(false);
            UPickup._Instance.Pickup(UIitem, tempT6, 5, 5);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - price);
        }
        else
        {
            if (_Instance.DebugSwitch)
                print("金币不足");
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }
    }
    #endregion

    /// <summary>
    /// 初始化生成T1
    /// </summary>
    public void InsT1()
    {


        // Unlike BuyInsT1, this charges nothing, spawns at the fixed point (0, 2, 0) and uses the
        // Pickup overload without a UI item. The id is taken from T1Name and appended to the saved
        // list in the same way.
        GameObject tempT1 = Instantiate(T1, new Vector3(0, 2, 0), Quaternion.identity, Gun);
        int[] oldIds = new int[T1Array.Length];
        for (int i = 0; i < T1Array.Length; i++)
        {
            oldIds[i] = T1Array[i];
        }
        tempT1.name = "T1" + (PlayerPrefs.GetInt("T1Name") + 1).ToString();
        tempT1.BroadcastMessage("SetName", (PlayerPrefs.GetInt("T1Name") + 1).ToString());
        PlayerPrefs.SetInt("T1Name", PlayerPrefs.GetInt("T1Name") + 1);

        T1Array = new int[oldIds.Length + 1];
        for (int i = 0; i < oldIds.Length; i++)
        {
            T1Array[i] = oldIds[i];
        }
        T1Array[oldIds.Length] = PlayerPrefs.GetInt("T1Name");

        MelranorPlayerprefs.SetIntArray("T1", T1Array);

        // The two arguments match the T1 indices used everywhere else in this class.
        UPickup._Instance.Pickup(tempT1, 0, 0);
    }


    /// <summary>
    /// Saves the starter ids 0..count-1 as a kind's list and the last of them as its TnName, so a
    /// turret bought later takes the next id.
    /// </summary>
    int[] SaveStarterIds(string kind, int count)
    {
        // With count 2 the saved list is [0, 1] and T1Name becomes 1, so the next BuyInsT1 gives
        // id 2 and names the turret "T12".
        int[] ids = new int[count];
        for (int i = 0; i < count; i++)
            ids[i] = i;
        MelranorPlayerprefs.SetIntArray(kind, ids);
        PlayerPrefs.SetInt(kind + "Name", count - 1);
        return ids;
    }

    /// <summary>
    /// 初始化生成炮塔
    /// </summary>
    public void Novice()
    {
        #region 铁炮塔
        //当是萌新的时候，将炮塔是是30级的炮台的等制都设置成30，这样Turret脚本根据（PlayerPrefs.GetInt（"T10", 1）变量里的数来给玩家生成炮塔
        PlayerPrefs.SetInt("T10", 30);
        // These keys are kind plus starter id, the same strings the starter turrets are named with
        // below. There are two each for T1 to T3, four each for T4 and T5 and one for T6, 15 keys
        // in all, matching the counts passed to SaveStarterIds.
        PlayerPrefs.SetInt("T11", 30);
        PlayerPrefs.SetInt("T20", 30);
        PlayerPrefs.SetInt("T21", 30);
        PlayerPrefs.SetInt("T30", 30);
        PlayerPrefs.SetInt("T31", 30);
        PlayerPrefs.SetInt("T40", 30);
        PlayerPrefs.SetInt("T41", 30);
        PlayerPrefs.SetInt("T42", 30);
        PlayerPrefs.SetInt("T43", 30);
        PlayerPrefs.SetInt("T50", 30);
        PlayerPrefs.SetInt("T51", 30);
        PlayerPrefs.SetInt("T52", 30);
        PlayerPrefs.SetInt("T53", 30);
        PlayerPrefs.SetInt("T60", 30);
        //生成生萌新炮塔

        //T1
        T1Array = SaveStarterIds("T1", 2);
        // The arrays read at the top of Awake are replaced here with the starter ids, but the
        // dictionaries filled there are not rebuilt.
        for (int i = 0; i < T1Array.Length; i++)
        {
            if (_Instance.DebugSwitch)
                print("T1Array==" + i + T1Array[i]);
            GameObject tempT1 = Instantiate(T1, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            // Starter turrets are named from the loop index 0..n-1, the ids saved above.
            string T1Name = "T1" + i.ToString();
            tempT1.name = T1Name;
            tempT1.BroadcastMessage("SetName", i.ToString());
            // As in Awake, only a Warehouse value of 2 selects PickupWarehouse for a starter
            // turret.
            if (PlayerPrefs.GetInt("Warehouse" + T1Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT1, 0, 0);
            else
                UPickup._Instance.NOPickupWarehouse(tempT1, 0, 0);
        }

        //T2
        T2Array = SaveStarterIds("T2", 2);
        for (int i = 0; i < T2Array.Length; i++)
        {
            GameObject tempT2 = Instantiate(T2, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            string T2Name = "T2" + i.ToString();
            tempT2.name = T2Name;
            tempT2.BroadcastMessage("SetName", i.ToString());
            if (PlayerPrefs.GetInt("Warehouse" + T2Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT2, 1, 1);
            else
                UPickup._Instance.NOPickupWarehouse(tempT2, 1, 1);
        }

        //T3
        T3Array = SaveStarterIds("T3", 2);
        for (int i = 0; i < T3Array.Length; i++)
        {
            GameObject tempT3 = Instantiate(T3, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            string T3Name = "T3" + i.ToString();
            tempT3.name = T3Name;
            tempT3.BroadcastMessage("SetName", i.ToString());
            if (PlayerPrefs.GetInt("Warehouse" + T3Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT3, 2, 2);
            else
                UPickup._Instance.NOPickupWarehouse(tempT3, 2, 2);
        }

        //T4
        T4Array = SaveStarterIds("T4", 4);
        // T4 gets four starter turrets, ids 0 to 3, which match the T40 to T43 keys set above.
        for (int i = 0; i < T4Array.Length; i++)
        {
            GameObject tempT4 = Instantiate(T4, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            string T4Name = "T4" + i.ToString();
            tempT4.name = T4Name;
            tempT4.BroadcastMessage("SetName", i.ToString());
            if (PlayerPrefs.GetInt("Warehouse" + T4Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT4, 3, 3);
            else
                UPickup._Instance.NOPickupWarehouse(tempT4, 3, 3);
        }

        //T5
        T5Array = SaveStarterIds("T5", 4);
        for (int i = 0; i < T5Array.Length; i++)
        {
            GameObject tempT5 = Instantiate(T5, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            string T5Name = "T5" + i.ToString();
            tempT5.name = T5Name;
            tempT5.BroadcastMessage("SetName", i.ToString());
            if (PlayerPrefs.GetInt("Warehouse" + T5Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT5, 4, 4);
            else
                UPickup._Instance.NOPickupWarehouse(tempT5, 4, 4);
        }

        //T6
        T6Array = SaveStarterIds("T6", 1);
        // T6 gets a single starter turret with id 0, so T6Name is left at 0 and the first bought
        // T6 gets id 1.
        for (int i = 0; i < T6Array.Length; i++)
        {
            GameObject tempT6 = Instantiate(T6, new Vector3(Random.Range(0, 1f), 2, Random.Range(0, 2f)), Quaternion.identity, Gun);
            string T6Name = "T6" + i.ToString();
            tempT6.name = T6Name;
            tempT6.BroadcastMessage("SetName", i.ToString());
            if (PlayerPrefs.GetInt("Warehouse" + T6Name) == 2)
                UPickup._Instance.PickupWarehouse(tempT6, 5, 5);
            else
                UPickup._Instance.NOPickupWarehouse(tempT6, 5, 5);
        }
        #endregion
    }

    #region 移除炮塔
    /// <summary>
    /// The first two characters of the name select the kind, and the rest is parsed as the id:
    /// "T112" is kind T1, id 12. Only the saved id list changes here; the GameObject is not
    /// destroyed in this method.
    /// </summary>
    public void RemoveT(GameObject ga)//点击完出售按钮后，会执行出售方法，从哈希表里删除已经出售的炮塔
    {

        // A name shorter than two characters makes Substring throw. Two-character prefixes other
        // than T1 to T6 fall to default.
        switch (ga.name.Substring(0, 2))
        {
            case "T1":

                // The dictionary is rebuilt from the prefs list, because purchases append to the
                // saved list without updating T1Dic.
                T1Dic.Clear();
                T1Array = MelranorPlayerprefs.GetIntArray("T1");
                for (int i = 0; i < T1Array.Length; i++)
                {
                    T1Dic.Add(i, T1Array[i]);
                }

                // Only the first entry with a matching id is removed. The break ends the
                // enumeration right after the removal, so the loop never continues over a changed
                // dictionary.
                foreach (var item in T1Dic)
                {
                    // int.Parse throws FormatException when the characters after the kind are not
                    // an integer.
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T1Dic.Remove(item.Key);
                        break;
                    }
                }

                // The remaining ids are copied back in the dictionary's enumeration order. For a
                // saved list [0, 3, 12] and the name "T13", the list saved is [0, 12]. If nothing
                // matched, the same list is saved back unchanged.
                T1Array = new int[T1Dic.Count];

                int s1 = 0;
                foreach (var item in T1Dic)
                {
                    T1Array[s1] = item.Value;
                    s1++;
                }

                MelranorPlayerprefs.SetIntArray("T1", T1Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;
            // T2 to T6 repeat the T1 steps against their own list, dictionary and prefs key.
            case "T2":

                T2Dic.Clear();
                T2Array = MelranorPlayerprefs.GetIntArray("T2");
                for (int i = 0; i < T2Array.Length; i++)
                {
                    T2Dic.Add(i, T2Array[i]);
                }

                foreach (var item in T2Dic)
                {
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T2Dic.Remove(item.Key);
                        break;
                    }
                }

                T2Array = new int[T2Dic.Count];

                int s2 = 0;
                foreach (var item in T2Dic)
                {
                    T2Array[s2] = item.Value;
                    s2++;
                }

                MelranorPlayerprefs.SetIntArray("T2", T2Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;

            case "T3":

                T3Dic.Clear();
                T3Array = MelranorPlayerprefs.GetIntArray("T3");
                for (int i = 0; i < T3Array.Length; i++)
                {
                    T3Dic.Add(i, T3Array[i]);
                }

                foreach (var item in T3Dic)
                {
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T3Dic.Remove(item.Key);
                        break;
                    }
                }

                T3Array = new int[T3Dic.Count];

                int s3 = 0;
                foreach (var item in T3Dic)
                {
                    T3Array[s3] = item.Value;
                    s3++;
                }

                MelranorPlayerprefs.SetIntArray("T3", T3Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;

            case "T4":

                T4Dic.Clear();
                T4Array = MelranorPlayerprefs.GetIntArray("T4");
                for (int i = 0; i < T4Array.Length; i++)
                {
                    T4Dic.Add(i, T4Array[i]);
                }

                foreach (var item in T4Dic)
                {
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T4Dic.Remove(item.Key);
                        break;
                    }
                }

                T4Array = new int[T4Dic.Count];

                int s4 = 0;
                foreach (var item in T4Dic)
                {
                    T4Array[s4] = item.Value;
                    s4++;
                }

                MelranorPlayerprefs.SetIntArray("T4", T4Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;

            case "T5":

                T5Dic.Clear();
                T5Array = MelranorPlayerprefs.GetIntArray("T5");
                for (int i = 0; i < T5Array.Length; i++)
                {
                    T5Dic.Add(i, T5Array[i]);
                }

                foreach (var item in T5Dic)
                {
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T5Dic.Remove(item.Key);
                        break;
                    }
                }

                T5Array = new int[T5Dic.Count];

                int s5 = 0;
                foreach (var item in T5Dic)
                {
                    T5Array[s5] = item.Value;
                    s5++;
                }

                MelranorPlayerprefs.SetIntArray("T5", T5Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;

            case "T6":

                T6Dic.Clear();
                T6Array = MelranorPlayerprefs.GetIntArray("T6");
                for (int i = 0; i < T6Array.Length; i++)
                {
                    T6Dic.Add(i, T6Array[i]);
                }

                foreach (var item in T6Dic)
                {
                    if (item.Value == int.Parse(ga.name.Remove(0, 2)))
                    {
                        T6Dic.Remove(item.Key);
                        break;
                    }
                }

                T6Array = new int[T6Dic.Count];

                int s6 = 0;
                foreach (var item in T6Dic)
                {
                    T6Array[s6] = item.Value;
                    s6++;
                }

                MelranorPlayerprefs.SetIntArray("T6", T6Array);
                if (_Instance.DebugSwitch)
                    print("出售");
                break;

            // A prefix other than T1 to T6 changes nothing and is only logged.
            default:
                if (_Instance.DebugSwitch)
                    Debug.Log(ga.name);
                break;

        }
    }
    #endregion
}
