/*
 * Runs a tower whose stats come from the level row of the TTurretSpeed table, with the level saved
 * in PlayerPrefs under TurretName. Triggers keep enemys filled with tagged objects in range, and
 * Update times volleys and calls Attack, which spawns bullets and passes each its target and this
 * turret through BroadcastMessage. Start, SetName, Upgrades and Sell each reload Harm,
 * attackRateTime, BlowRanger, Setspeed and the collider radius from the saved level's row.
 * AttackEnemys is not taken from the table and keeps its Inspector value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Turret3 : MonoBehaviour
{
    /// <summary>
    /// Each Awake replaces this, so it holds the last Turret3 to wake.
    /// </summary>
    public static Turret3 _Instance;
    [Header("子弹预制体")]
    public GameObject bulletPrefab;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("攻速")]
    public float attackRateTime=1;
    private float timer;
    /// <summary>
    /// In entry order; destroyed enemies linger as null until UpdateEnemys runs.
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
    /// Taken from the row's Extra column.
    /// </summary>
    public float BlowRanger;
    /// <summary>
    /// Extra2 divided by 100, so a table value of 30 becomes 0.3.
    /// </summary>
    public float Setspeed;
    /// <summary>
    /// Level key; SetName replaces it with "T3" plus a suffix.
    /// </summary>
    public string TurretName = "Turret";
    public int SellNum;
    void Awake()
    {
        _Instance = this;
        // All stat reloads set this collider's radius, so one must exist on the GameObject.
        AttackRanger = GetComponent<CapsuleCollider>();
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") ||
            col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") ||
            col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            // Multiple colliders on one enemy add it multiple times; each exit removes one.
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
        // Taken from the Inspector value before the table interval overwrites it.
        timer = attackRateTime;
        TurretSpeedCsv _TurretSpeedCsv = DataCtrl.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName,1));
        Harm = _TurretSpeedCsv.Attack;
        // For example, AttackSpeed 25 gives 100/25 = 4 s between volleys.
        attackRateTime = 100f / _TurretSpeedCsv.AttackSpeed;
        //爆炸范围，减速集
        BlowRanger = _TurretSpeedCsv.Extra;
        // The division is done in floating point, so a value of 45 gives 0.45 rather than 0.
        Setspeed = _TurretSpeedCsv.Extra2 / 100f;
        AttackRanger.radius = _TurretSpeedCsv.AttackRange;
    }
    public void SetName(string str)
    {
        TurretName = "T3" + str;
        // The new key selects this placement's own saved level before the stats reload.
        TurretSpeedCsv _TurretSpeedCsv = DataCtrl.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TurretSpeedCsv.Attack;
        attackRateTime = 100f / _TurretSpeedCsv.AttackSpeed;
        //爆炸范围，减速集
        BlowRanger = _TurretSpeedCsv.Extra;
        Setspeed = _TurretSpeedCsv.Extra2 / 100f;
        AttackRanger.radius = _TurretSpeedCsv.AttackRange;
    }
    void Update()
    {

        if (!useLaser)
        {
            // Time keeps adding up with no enemy present, so the first arrival is usually fired on
            // at once.
            timer += Time.deltaTime;
            if (enemys.Count > 0 && timer >= attackRateTime)
            {
                timer = 0f;
                Attack();
            }
        }
        // With DebugSwitch on, this global key upgrades every Turret3 in the scene on the same
        // frame.
        if (Input.GetKeyDown(KeyCode.S) && GameManager._Instance.DebugSwitch)
        {
            Upgrades();
        }
    }


    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }
        // The price is the Gold of the current level's TurretSpeed row, the table the stats below
        // and the refund in Sell also read.
        if (PlayerPrefs.GetInt("Coin") >= Singleton<DataCtrl>.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName,1)).Gold)
        {
            // Pays the current row's Gold, then raises the level.
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            // The check above keeps the new level within the table's rows.
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);
            // The new row applies at once, radius included.
            TurretSpeedCsv _TurretSpeedCsv = DataCtrl.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName, 1));
            Harm = _TurretSpeedCsv.Attack;
            attackRateTime = 100f / _TurretSpeedCsv.AttackSpeed;
            BlowRanger = _TurretSpeedCsv.Extra;
            Setspeed = _TurretSpeedCsv.Extra2 / 100f;
            AttackRanger.radius = _TurretSpeedCsv.AttackRange;
        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                Debug.LogError("金币不足");
            }
            // With too few coins nothing changes except that the NoCoin panel is shown with its
            // message.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
        }
    }
    public void Sell()
    {
        SellNum = 0;
        // Sums Gold for rows 1 through the current level. For example, level 4 with Gold 50, 70,
        // 90 and 110 gives 320.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            TurretSpeedCsv _TurretSpeedCsv = DataCtrl.Instance.LoadTTurretSpeedID(i);
            SellNum += _TurretSpeedCsv.Gold;
        }
        // Refund is 60% truncated: 320 × 0.6 = 192.
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // Drops the level to 1 and reloads row 1 stats.
        PlayerPrefs.SetInt(TurretName, 1);
        TurretSpeedCsv _TurretSpeedCsvSell = DataCtrl.Instance.LoadTTurretSpeedID(PlayerPrefs.GetInt(TurretName,1));
        Harm = _TurretSpeedCsvSell.Attack;
        attackRateTime = 100f / _TurretSpeedCsvSell.AttackSpeed;
        BlowRanger = _TurretSpeedCsvSell.Extra;
        Setspeed = _TurretSpeedCsvSell.Extra2 / 100f;
        AttackRanger.radius = _TurretSpeedCsvSell.AttackRange;
        if (GameManager._Instance.DebugSwitch)
        {
            Debug.LogError("SellNum==" + SellNum);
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
            UpdateEnemys();
        }
        if (enemys.Count > 0)
        {

            // Targets are removed from this copy as bullets are assigned, so one volley never
            // doubles up on an enemy.
            List<GameObject> targets = new List<GameObject>();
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

            #region 测试
            //如果多个敌人
            if (enemys.Count >= AttackEnemys)
            {
                // Unlike the other towers, no single-enemy case runs first: one enemy with a cap
                // of 1 also takes this path. Each pass fires at the first live, non-Die entry.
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

                                // The break right after this removal ends the enumeration, so the
                                // list is not iterated after it changes.
                                targets.Remove(item);
                                break;//跳出条件，避免给予子弹的敌人已经销毁
                            }

                        }

                    }
                }
                return;
            }
            if (enemys.Count < AttackEnemys)
            {
                // With fewer enemies than the cap, each live enemy gets one bullet per volley.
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
            }
            else if (enemys.Count == 1)
            {
                foreach (var item in enemys)
                {
                    if (!item.CompareTag("Die"))
                    {
                        GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                        bulletGO.BroadcastMessage("SetTarget", item);
                        bulletGO.BroadcastMessage("SetTA", gameObject);
                        return;
                    }

                }

            }
            #endregion
        }
        else
        {
            // Cleanup emptied the list, so the timer is set full to fire at the next arrival.
            timer = attackRateTime;
        }
    }
    /// <summary>
    /// 删除数组中，碰撞范围的子对象
    /// 即删除数组中空的数据
    /// </summary>
    void UpdateEnemys()
    {//引用子对象
        // Indices are gathered first so that the scan itself never shifts entries.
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
            // The -i makes up for items already removed: [null, null, A] gives indices 0 and 1,
            // both removed at 0, leaving [A].
            enemys.RemoveAt(nullIndices[i] - i);

        }
    }
}
