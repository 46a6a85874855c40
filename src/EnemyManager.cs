/*
 * Runs the level loop. Each level's data gives a wave count (Sum), a stat multiplier (Property), a
 * gold value and a label. Update sends one wave every attackRateTime seconds until all of them are
 * out. Each wave is read into EP as "Type|Num" entries, and each entry spawns Num groups of four
 * enemies, one on each side of the arena, parented under this object. The level moves on only
 * after every wave has been sent and the manager has no children left. While useLaser is true,
 * spawning is paused, and i counts the waves sent so far in the current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager _Instance;

    public Text EnemyText;
    public int Coin = 0;
    //虚拟场景地精

    private int Type;
    /// <summary>
    /// Indexed by the Type number that DreateEnemyType maps from a letter code; GameBoosArr is used
    /// the same way on levels that are multiples of 6.
    /// </summary>
    public GameObject[] GameArr = new GameObject[10];
    //BOOS场景地精
    public GameObject[] GameBoosArr = new GameObject[10];
    private GameObject enemyPrefab;
    [Header("调用间隔")]
    public float attackRateTime = 1;
    //是否可以调用
    public bool useLaser = false;
    private float timer = 0;

    //当前关卡
    public int LeveNum = 0;
    /// <summary>
    /// Number of waves in the current level, taken from the level data's Sum.
    /// </summary>
    private int LeveD = 0;

    /// <summary>
    /// Stat multiplier for spawned enemies; it is cast to int when sent, so 1.5 acts as 1.
    /// </summary>
    private float Property;
    private int i = 0;
    private bool sendingWaves = true;
    //解析敌人列表
    public List<EnemyParse> EP = new List<EnemyParse>();

    private void Awake()
    {
        // The first manager becomes the shared instance, and any later one destroys its own
        // GameObject.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

        Init();
    }
    void Update()
    {
        if (!useLaser)
        {
            timer += Time.deltaTime;
            if (timer >= attackRateTime)
            {
                timer = 0;
                // i is raised before the check, so waves are numbered from 1.
                i++;
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.LogWarning("刷新一次");
                }
                // Example: with LeveD 3 and attackRateTime 1, waves 1 to 3 go out at about 1, 2
                // and 3 seconds, and then spawning stops.
                if (i <= LeveD)
                {
                    CreateEmemy(LeveNum, i);
                }
                if (i == LeveD)
                {
                    useLaser = true;
                    sendingWaves = false;
                }

            }
        }
        // Spawned enemies are children of this object, so a child count of 0 means every enemy
        // from this level has been destroyed.
        if (i == LeveD && transform.childCount == 0 && !sendingWaves)
        {
            LeveNum++;
            LevelDataCsv levelData = DataCtrl.Instance.LoadLeveID(LeveNum);
            LeveD = levelData.Sum;
            Property = levelData.Property;
            Coin = levelData.Gold;
            EnemyText.text = levelData.Leve;
            // The label "Boos" swaps the text for child 0 and turns on the boss animation.
            if (EnemyText.text == "Boos")
            {
                EnemyText.GetComponent<Text>().enabled = false;
                EnemyText.transform.GetChild(0).gameObject.SetActive(true);
                UIManager._Instance.BoosAnima.SetActive(true);
            }
            else
            {
                EnemyText.GetComponent<Text>().enabled = true;
                EnemyText.text = levelData.Leve;
                EnemyText.transform.GetChild(0).gameObject.SetActive(false);
            }
            // Resetting i and both flags restarts the wave timer for the new level.
            i = 0;
            sendingWaves = true;
            useLaser = false;


            //每6关保存一次
            // Saves on levels 1, 7, 13 and so on, so after a restart play resumes at the last such
            // level.
            if ((LeveNum - 1) % 6 == 0)
            {
                PlayerPrefs.SetInt("Leve", LeveNum);
            }
        }
    }
    public void CreateEmemy(int leve, int d)
    {

        // Refills EP with this wave's entries; if there is no data, EP stays empty and nothing
        // spawns.
        ParseEnemy(leve, d);
        if (GameManager._Instance.DebugSwitch)
        {
            print("leve" + leve);
        }
        foreach (EnemyParse t in EP)
        {

            if (GameManager._Instance.DebugSwitch)
            {
                print("敌人==类型" + t.Type);
            }
            if (GameManager._Instance.DebugSwitch)
            {
                print("敌人==数量" + t.Num);
            }
            DreateEnemyType(t.Type, t.Num, leve);
        }

    }
    public void Init()
    {
        //读取关卡数据
        LeveNum = PlayerPrefs.GetInt("Leve", 1);
        if (GameManager._Instance.DebugSwitch)
        {
            print(LeveNum);
        }
        LevelDataCsv levelData = DataCtrl.Instance.LoadLeveID(LeveNum);
        LeveD = levelData.Sum;
        Property = levelData.Property;
        Coin = levelData.Gold;
        EnemyText.text = levelData.Leve;
        i = 0;
    }
    /// <summary>
    /// 解析类型生成对应地精
    /// </summary>
    /// <param name="type"></param>
    /// <param name="Num"></param>
    public void DreateEnemyType(string type, int Num, int level)
    {
        switch (type)
        {
            case "A":
                // A code not in this list leaves Type as it was after the previous call.
                Type = 0;
                break;
            case "B":
                Type = 1;
                break;
            case "C":
                Type = 2;
                break;
            case "D":
                Type = 3;
                break;
            case "E":
                Type = 4;
                break;
            case "F":
                Type = 5;
                break;
            case "G":
                Type = 6;
                break;
            case "H":
                Type = 7;
                break;
            case "I":
                Type = 8;
                break;
            case "J":
                Type = 9;
                break;
            case "D1":
                Type = 10;
                break;
            case "D2":
                Type = 11;
                break;
            case "D3":
                Type = 12;
                break;
            case "B1":
                Type = 13;
                break;
            case "B2":
                Type = 14;
                break;
            case "B3":
                Type = 15;
                break;
            case "C1":
                Type = 16;
                break;
            case "A1":
                Type = 17;
                break;
            case "E1":
                Type = 18;
                break;
            case "F1":
                Type = 19;
                break;
            case "H1":
                Type = 20;
                break;
            default:
                if (GameManager._Instance.DebugSwitch)
                {
                    Debug.LogWarning(type);
                }
                break;
        }
        // Levels 6, 12, 18 and so on draw from the boss prefabs instead.
        if (level % 6 == 0)
        {
            for (int i = 0; i < Num; i++)
            {
                BoosCreateEmemyType(Type);
            }
        }
        else
        {
            // Example: entry B with Num 3 sets Type 1 and makes 3 calls, spawning 12 enemies.
            for (int i = 0; i < Num; i++)
            {
                CreateEmemyType(Type);
            }
        }
    }
    /// <summary>
    /// 解析敌人信息
    /// </summary>
    /// <param name="i"></param>
    public void ParseEnemy(int level, int d)
    {
        // Clearing first keeps entries from the previous wave from being spawned again.
        EP.Clear();   //清空当前列表
        string[] Edata = DataCtrl.Instance.LoadLeveD(level, d);
        if (Edata == null)
        {
            return;
        }
        for (int i = 0; i < Edata.Length; i++)
        {
            // Example: "C|2" gives Type "C" and Num 2; int.Parse throws if the part after the bar
            // is not a number.
            string[] parts = Edata[i].Split('|');
            EnemyParse entry = new EnemyParse();
            entry.Type = parts[0];
            entry.Num = int.Parse(parts[1]);
            EP.Add(entry);   //从后面添加
        }
    }


    /// <summary>
    /// Up to 20 random enemies; CreateEmemy does not parent them, so the level-complete check does
    /// not wait for them.
    /// </summary>
    public void CreateEmemy20()
    {
        for (int i = 0; i < 20; i++)
        {
            CreateEmemy();
        }
    }
    public void CreateEmemyType(int type)
    {
        enemyPrefab = GameArr[type];
        // One enemy on each edge: z -20 and z 20 with x from -20 to 19, then x 18 and x -18 with z
        // from -7 to 19.
        GameObject go1 = Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, -20), Quaternion.identity, transform);
        // Sent right after Instantiate, so the enemy's stats are scaled before its Start runs.
        go1.BroadcastMessage("SetProperty", (int)Property);
        GameObject go2 = Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, 20), Quaternion.identity, transform);
        go2.BroadcastMessage("SetProperty", (int)Property);
        GameObject go3 = Instantiate(enemyPrefab, new Vector3(18, 0, RangeZ2()), Quaternion.identity, transform);
        go3.BroadcastMessage("SetProperty", (int)Property);
        GameObject go4 = Instantiate(enemyPrefab, new Vector3(-18, 0, RangeZ2()), Quaternion.identity, transform);
        go4.BroadcastMessage("SetProperty", (int)Property);
    }

    public void BoosCreateEmemyType(int type)
    {
        enemyPrefab = GameBoosArr[type];
        GameObject go1 = Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, -20), Quaternion.identity, transform);
        go1.BroadcastMessage("SetProperty", (int)Property);
        GameObject go2 = Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, 20), Quaternion.identity, transform);
        go2.BroadcastMessage("SetProperty", (int)Property);
        GameObject go3 = Instantiate(enemyPrefab, new Vector3(18, 0, RangeZ2()), Quaternion.identity, transform);
        go3.BroadcastMessage("SetProperty", (int)Property);
        GameObject go4 = Instantiate(enemyPrefab, new Vector3(-18, 0, RangeZ2()), Quaternion.identity, transform);
        go4.BroadcastMessage("SetProperty", (int)Property);
    }
    public void CreateEmemy()
    {
        // Only prefabs 0 to 3 are chosen; side 5 means no enemy spawns, so about a fifth of calls
        // produce none.
        int prefabIndex = UnityEngine.Random.Range(0, 4);
        enemyPrefab = GameArr[prefabIndex];
        // Sides 1 to 4 pick an edge, and side 1 uses z -10 instead of -20.
        int side = UnityEngine.Random.Range(1, 6);
        if (side == 1)
        {
            Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, -10), Quaternion.identity);
        }
        else if (side == 2)
        {
            Instantiate(enemyPrefab, new Vector3(RangeX2(), 0, 20), Quaternion.identity);
        }
        else if (side == 3)
        {
            Instantiate(enemyPrefab, new Vector3(18, 0, RangeZ2()), Quaternion.identity);
        }
        else if (side == 4)
        {
            Instantiate(enemyPrefab, new Vector3(-18, 0, RangeZ2()), Quaternion.identity);
        }
    }
    /// <summary>
    /// Picks a value from -35 to -18 or from 18 to 34 with equal odds; RangeZ does the same with 22
    /// to 30 and -30 to -22.
    /// </summary>
    private float RangeX()
    {
        float posX = UnityEngine.Random.Range(-35f, -18f);
        float posX2 = UnityEngine.Random.Range(18, 35);
        int range = UnityEngine.Random.Range(1, 3);
        if (range == 2)
        {
            return posX;
        }
        return posX2;
    }
    /// <summary>
    /// Integer Random.Range excludes the top, so this gives -20 to 19 and RangeZ2 gives -7 to 19.
    /// </summary>
    private int RangeX2()
    {
        //出生位置(工作中有调整需求)
        return UnityEngine.Random.Range(-20, 20);
    }
    private int RangeZ2()
    {
        return UnityEngine.Random.Range(-7, 20);
    }

    private float RangeZ()
    {
        float posZ1 = UnityEngine.Random.Range(22f, 30f);
        float posZ2 = UnityEngine.Random.Range(-30f, -22f);
        int range = UnityEngine.Random.Range(1, 3);
        if (range == 2)
        {
            return posZ1;
        }
        return posZ2;
    }
}
