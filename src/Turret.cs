/*
 * Runs one tower whose stats come from a level row of the tower table, with the level saved in
 * PlayerPrefs under TurretName. The trigger callbacks keep enemys filled with tagged objects in
 * range. Update adds up time and calls Attack once attackRateTime has passed and an enemy is
 * listed; Attack spawns bullets and hands each its target and this turret through
 * BroadcastMessage. Start, SetName, Upgrades and Sell each reload Harm, attackRateTime,
 * AttackEnemys and the collider radius from the row for the saved level, and Upgrades and Sell
 * also move coins in the Coin key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Turret : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so with several turrets it points at whichever woke last.
    /// </summary>
    public static Turret _Instance;
    [Header("子弹预制体")]
    public GameObject bulletPrefab;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("攻速")]
    public float attackRateTime = 1;
    private float timer;
    /// <summary>
    /// Objects in range, in entry order; Attack aims from the front. A destroyed enemy stays here
    /// as a null entry until UpdateEnemys clears it.
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();
    [Header("一次可以攻击多少个敌人")]
    public float AttackEnemys ;
    [Header("子弹伤害")]
    public float Harm;
    public bool useLaser;
    public GameObject laserEffect;

    private CapsuleCollider AttackRanger;
    /// <summary>
    /// PlayerPrefs key holding this turret's level. SetName replaces it with "T1" plus a suffix, so
    /// each placed turret keeps its own level.
    /// </summary>
    public string TurretName="Turret";

    /// <summary>
    /// Sum of table Gold counted by the last Sell, before the 60% cut.
    /// </summary>
    public int SellNum;
    void Awake()
    {
        _Instance = this;
        // Start, SetName, Upgrades and Sell all write this collider's radius, so a missing
        // CapsuleCollider makes each of those writes throw.
        AttackRanger = GetComponent<CapsuleCollider>();
    }
    void OnTriggerEnter(Collider col)
    {
        // OnTriggerExit tests the same tag set, so every object added here can also be removed.
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") || 
            col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") || 
            col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            // An object with several colliders can be added more than once; each exit removes only
            // one entry.
            enemys.Add(col.gameObject);
        }
        
    }
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") ||
            col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") ||
            col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            enemys.Remove(col.gameObject);
        }
    }

    void Start()
    {
        // Seeded from the Inspector value before the table overwrites it. Because Update adds time
        // even with no enemy in range, the first enemy to enter is usually shot on the next frame.
        timer = attackRateTime;
        // GetInt falls back to 1 when the key is missing, so a new turret starts at level 1.
        TowerCsv _TowerCsv = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName,1));
        Harm = _TowerCsv.Attack;
        // Turns table speed into seconds between volleys: AttackSpeed 50 gives 100/50 = 2 s, and
        // 200 gives 0.5 s. A zero AttackSpeed gives an infinite interval, so no volley is fired.
        attackRateTime = 100f/_TowerCsv.AttackSpeed;

        //攻击数量 AttackEnemys
        AttackEnemys = _TowerCsv.Extra;
        if (GameManager._Instance.DebugSwitch)
        {
            print(_TowerCsv.AttackRange);
        }
        // The trigger radius is the attack range, so it decides which enemies enter the list.
        AttackRanger.radius = _TowerCsv.AttackRange;
    }

    public string ReturnLV()
    {
        TowerCsv _TowerCsv = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1));
        // Returns the LV column of the saved level's row, not the stored level number.
        return _TowerCsv.LV.ToString();
    }
    public void SetName(string str)
    {
        // Builds the per-turret key and reloads every stat at once.
        TurretName = "T1" + str;
        TowerCsv _TowerCsv = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TowerCsv.Attack;
        attackRateTime = 100f / _TowerCsv.AttackSpeed;
        //攻击数量 AttackEnemys
        AttackEnemys = _TowerCsv.Extra;
        if (GameManager._Instance.DebugSwitch)
        {
            print(_TowerCsv.AttackRange);
        }
        AttackRanger.radius = _TowerCsv.AttackRange;
    }
    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }

        // The price is the Gold of the current level's row; Coin reads 0 if it was never set.
        if (PlayerPrefs.GetInt("Coin") >= Singleton<DataCtrl>.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1)).Gold)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            // The level is raised by one; the check above keeps it within the table's rows.
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);
            // Stats come from the new row, so the upgrade takes effect on the spot.
            TowerCsv _TowerCsv = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1));
            Harm = _TowerCsv.Attack;
            attackRateTime = 100f / _TowerCsv.AttackSpeed;

            //攻击数量 AttackEnemys
            AttackEnemys = _TowerCsv.Extra;
            AttackRanger.radius = _TowerCsv.AttackRange;
        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                Debug.LogError("金币不足");
            }
            // With too few coins the level stays as it is, and the NoCoin panel is shown with its
            // message written into the Text two children down.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
        }

    }
    public void Sell()
    {
        SellNum = 0;
        // Adds the Gold of every row from level 1 up to the saved level. For example, level 3 with
        // Gold 100, 150 and 200 gives 450.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            TowerCsv _TowerCsv = DataCtrl.Instance.LoadTowerID(i);
            SellNum += _TowerCsv.Gold;
        }
        // Refunds 60%, cut down to a whole number: 450 × 0.6 = 270 coins.
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // The level drops back to 1 and the stats reload from row 1; this method does not destroy
        // the turret.
        PlayerPrefs.SetInt(TurretName, 1);
        TowerCsv _TowerCsvSell = DataCtrl.Instance.LoadTowerID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TowerCsvSell.Attack;
        attackRateTime = 100f / _TowerCsvSell.AttackSpeed;

        //攻击数量 AttackEnemys
        AttackEnemys = _TowerCsvSell.Extra;
        if (GameManager._Instance.DebugSwitch)
        {
            print(_TowerCsvSell.AttackRange);
        }
        AttackRanger.radius = _TowerCsvSell.AttackRange;
        if (GameManager._Instance.DebugSwitch)
        {
           Debug.LogError("SellNum=="+SellNum);
        }


    }

    void Update()
    {
        // With useLaser set, the whole timed bullet path is skipped.
        if (!useLaser)
        {
            timer += Time.deltaTime;
            if (enemys.Count > 0 && timer >= attackRateTime)
            {
                timer = 0f;
                Attack();
            }
        }
        if (Input.GetKeyDown(KeyCode.Space) && GameManager._Instance.DebugSwitch)
        {
            // These debug keys (only with DebugSwitch on) act on every Turret in the scene at once,
            // since each one runs its own Update.
            Upgrades();
        }
        if (Input.GetKeyDown(KeyCode.Z) && GameManager._Instance.DebugSwitch)
        {
            Sell();
        }
    }
    
    /// <summary>
    /// 攻击
    /// </summary>
    void Attack()
    {
        //如果第一组状态是空，则更新敌人列表
        if (enemys[0] == null)
        {
            // Only the front entry is checked. A null entry further back stays, and the null
            // checks in the loops below skip it.
            UpdateEnemys();
        }
        if (enemys.Count > 0)
        {

            // A working copy: each bullet removes its target from it, so one volley never aims two
            // bullets at the same enemy.
            List<GameObject> targets = new List<GameObject>();

            #region 测试
            if (targets.Count > 0)
            {
                foreach (var item in targets)
                {
                    targets.Remove(item);
                }
            }
            foreach (var item in enemys)
            {
                targets.Add(item);
            }

            // A single enemy gets one bullet unless it is tagged Die; a Die-tagged one falls
            // through to the checks below.
            if (enemys.Count == 1)
            {
                foreach (var item in enemys)
                {
                    if (!item.CompareTag("Die"))
                    {
                        GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                        // Calls SetTarget and SetTA on the bullet's components and its children,
                        // passing the enemy and this turret.
                        bulletGO.BroadcastMessage("SetTarget", item);
                        bulletGO.BroadcastMessage("SetTA", gameObject);
                        return;
                    }

                }

            }
            //如果多个敌人
            if (enemys.Count >= AttackEnemys)
            {
                // Each pass fires at the first non-null, non-Die entry still in targets. With
                // AttackEnemys 2 and [A, B, C], bullets go to A and B; if A is tagged Die, they go
                // to B and C.
                for (int i = 0; i < AttackEnemys; i++)
                {
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                //实例化子弹
                                GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                                //广播子弹功能
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA", gameObject);

                                // The removal inside the foreach is followed at once by a break,
                                // so the enumeration never goes on over the changed list.
                                targets.Remove(item);
                                break;//跳出条件，避免给予子弹的敌人已经销毁
                            }

                        }

                    }
                }
                return;//返回条件防止出现
            }
            if (enemys.Count < AttackEnemys)
            {
                // With fewer enemies than the cap, there is one pass per enemy, so each live one
                // gets a bullet.
                for (int i = 0; i < enemys.Count; i++)
                {

                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                //实例化子弹
                                GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                                //广播子弹功能
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA", gameObject);

                                targets.Remove(item);
                                break;//跳出条件，避免给予子弹的敌人已经销毁
                            }

                        }

                    }
                }
                return;//返回条件防止出现
            }
            #endregion
        }
        else
        {
            // Reached when cleanup emptied the list. The timer is set full, so the next enemy to
            // enter is shot without waiting.
            timer = attackRateTime;
        }
    }
    /// <summary>
    /// 删除数组中，碰撞范围的子对象
    /// 即删除数组中空的数据
    /// </summary>
    void UpdateEnemys()
    {//引用子对象
        // Indices are gathered first and removed afterwards, since removing during the scan would
        // shift entries past the index.
        List<int> nullIndices = new List<int>();
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i] == null)
            {
                nullIndices.Add(i);
            }
        }
        for (int i = 0; i < nullIndices.Count; i++)
        {
            // Each earlier removal shifts later items left by one, hence the -i. For example, [A,
            // null, B, null] gives indices 1 and 3, removed at 1 and then at 2, leaving [A, B].
            enemys.RemoveAt(nullIndices[i] - i);

        }
    }
}
