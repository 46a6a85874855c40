/*
 * Runs a tower whose stats come from the level row of the TTurret table, with the level saved in
 * PlayerPrefs under TurretName. Trigger callbacks keep enemys2 filled with tagged objects in
 * range. Update times volleys and calls Attack, which spawns bullets and hands each its target and
 * this turret through BroadcastMessage. Start, SetName, Upgrades and Sell each reload Harm,
 * attackRateTime, BlowRange and the collider radius from the saved level's row. Here the table's
 * Extra column feeds BlowRange, so AttackEnemys is never read from the table and keeps its
 * Inspector value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Turret2 : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so it refers to the most recently woken Turret2.
    /// </summary>
    public static Turret2 _Instance;
    [Header("子弹预制体")]
    public GameObject bulletPrefab;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("攻速")]
    public float attackRateTime = 1;
    private float timer;
    /// <summary>
    /// Targets in entry order; destroyed ones remain as null entries until UpdateEnemys removes
    /// them.
    /// </summary>
    public List<GameObject> enemys2 = new List<GameObject>();
    [Header("一次可以攻击多少个敌人")]
    public float AttackEnemys ;
    [Header("子弹伤害")]
    public float Harm;
    //爆炸范围
    [Header("爆炸范围")]
    public float BlowRange;
    public bool useLaser;
    public GameObject laserEffect;
    /// <summary>
    /// PlayerPrefs key for the level; SetName changes it to "T2" plus a suffix.
    /// </summary>
    public string TurretName = "Turret";

    private CapsuleCollider AttackRanger;
    public int SellNum;
    void Awake()
    {
        _Instance = this;
        // Every stat reload writes this collider's radius, so the GameObject needs a
        // CapsuleCollider.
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
            // An object with more than one collider may be listed more than once; each exit
            // removes one copy.
            enemys2.Add(col.gameObject);
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") ||
            col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") ||
            col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            enemys2.Remove(col.gameObject);
        }

    }
    public void SetName(string str)
    {
        // Renaming switches the level key, so the reload below reads that placement's saved level.
        TurretName = "T2" + str;
        TurretCsv _TurretCsv = DataCtrl.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TurretCsv.Attack;
        // AttackSpeed 50 gives 100/50 = 2 s between volleys, and 200 gives 0.5 s.
        attackRateTime = 100f / _TurretCsv.AttackSpeed;
        //爆炸范围
        BlowRange = _TurretCsv.Extra;
        // The trigger radius is the attack range.
        AttackRanger.radius = _TurretCsv.AttackRange;
    }
    void Start()
    {
        // Uses the Inspector interval, since it is read before the table value replaces it.
        timer = attackRateTime;
        TurretCsv _TurretCsv = DataCtrl.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName,1));
        Harm = _TurretCsv.Attack;
        attackRateTime = 100f / _TurretCsv.AttackSpeed;
        //爆炸范围
        BlowRange = _TurretCsv.Extra;
        AttackRanger.radius = _TurretCsv.AttackRange;
    }

    void Update()
    {
        if (!useLaser)
        {
            // Time builds up even with an empty list, so a newly entered enemy is usually fired on
            // at once.
            timer += Time.deltaTime;
            if (enemys2.Count > 0 && timer >= attackRateTime)
            {
                timer = 0f;
                Attack();
            }
        }
        // With DebugSwitch on, this global key upgrades every Turret2 in the scene on the same
        // frame.
        if (Input.GetKeyDown(KeyCode.X) && GameManager._Instance.DebugSwitch)
        {
            Upgrades();
        }
    }


    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }
        // The cost is the Gold of the row for the level being left; Coin defaults to 0.
        if (PlayerPrefs.GetInt("Coin") >= Singleton<DataCtrl>.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1)).Gold)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            // The check above keeps the new level within the table's rows.
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);
            // Reloading here applies the new level's stats immediately.
            TurretCsv _TurretCsv = DataCtrl.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1));
            Harm = _TurretCsv.Attack;
            attackRateTime = 100f / _TurretCsv.AttackSpeed;
            //爆炸范围
            BlowRange = _TurretCsv.Extra;
            AttackRanger.radius = _TurretCsv.AttackRange;
        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                Debug.LogError("金币不足");
            }
            // On failure no coins or level change; the NoCoin panel is shown and its nested Text
            // gets the message.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "金币不足";
        }
    }
    public void Sell()
    {
        SellNum = 0;
        // Sums Gold over rows 1 through the saved level. Level 2 with Gold 80 and 120 gives 200.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            TurretCsv _TurretCsv = DataCtrl.Instance.LoadTTurretID(i);
            SellNum += _TurretCsv.Gold;
        }
        // Pays back 60%, truncated: 200 × 0.6 = 120.
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // Resetting the key to 1 and reloading makes the turret act as level 1 again.
        PlayerPrefs.SetInt(TurretName, 1);
        TurretCsv _TurretCsvSell = DataCtrl.Instance.LoadTTurretID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TurretCsvSell.Attack;
        attackRateTime = 100f / _TurretCsvSell.AttackSpeed;
        //爆炸范围
        BlowRange = _TurretCsvSell.Extra;
        AttackRanger.radius = _TurretCsvSell.AttackRange;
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
        if (enemys2[0] == null)
        {
            UpdateEnemys();
        }
        if (enemys2.Count > 0)
        {

            // Bullets remove their targets from this copy, so no enemy gets two bullets in one
            // volley.
            List<GameObject> targets = new List<GameObject>();

            #region 测试
            if (targets.Count > 0)
            {
                foreach (var item in targets)
                {
                    targets.Remove(item);
                }
            }
            foreach (var item in enemys2)
            {
                targets.Add(item);
            }

            // One enemy draws one bullet unless tagged Die, in which case the code falls through.
            if (enemys2.Count == 1)
            {
                foreach (var item in enemys2)
                {
                    if (!item.CompareTag("Die"))
                    {
                        GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                        // Calls SetTarget and SetTA on every component of the bullet and its
                        // children, passing the enemy and this turret.
                        bulletGO.BroadcastMessage("SetTarget", item);
                        bulletGO.BroadcastMessage("SetTA", gameObject);
                        return;
                    }

                }

            }
            //如果多个敌人
            if (enemys2.Count >= AttackEnemys)
            {
                // Each pass takes the first live, non-Die entry left in targets. With a cap of 3
                // and [A, B, C, D], bullets go to A, B and C.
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

                                // Removing inside the foreach is followed straight away by break,
                                // so the enumeration does not continue.
                                targets.Remove(item);
                                break;//跳出条件，避免给予子弹的敌人已经销毁
                            }

                        }

                    }
                }
                return;//返回条件防止出现
            }
            if (enemys2.Count < AttackEnemys)
            {
                // When enemies are fewer than the cap, each one gets a single bullet.
                for (int i = 0; i < enemys2.Count; i++)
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
            // The list emptied during cleanup, so the timer is set full to fire as soon as an
            // enemy enters.
            timer = attackRateTime;
        }
    }
    /// <summary>
    /// 删除数组中，碰撞范围的子对象
    /// 即删除数组中空的数据
    /// </summary>
    void UpdateEnemys()
    {//引用子对象
        // Collects indices before removing, since removing mid-scan would shift later entries.
        List<int> nullIndices = new List<int>();
        for (int i = 0; i < enemys2.Count; i++)
        {
            if (enemys2[i] == null)
            {
                nullIndices.Add(i);
            }
        }
        for (int i = 0; i < nullIndices.Count; i++)
        {
            // Subtracting i adjusts for earlier removals: indices 0 and 2 in [null, A, null] are
            // removed at 0 and then 1, leaving [A].
            enemys2.RemoveAt(nullIndices[i] - i);

        }
    }
}
