/*
 * Fires bullets from firePosition at enemies inside the turret's capsule trigger, using stats read
 * from a level table. The trigger callbacks keep the enemys list, Update counts toward the fire
 * interval and calls Attack, and Attack spawns one bullet for each chosen target. The turret's
 * level is stored in PlayerPrefs under TurretName. Start, SetName, Upgrades and Sell each load
 * that level's row and copy its attack, fire interval, Extra value and trigger radius into the
 * fields. Upgrades and Sell also change the shared Coin balance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret4 : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so with several turrets it refers to whichever one woke last.
    /// </summary>
    public static Turret4 _Instance;
    /// <summary>
    /// Seconds since the last volley; Update compares it with attackRateTime.
    /// </summary>
    private float timer;
    [Header("子弹预制体")]
    public GameObject bulletPrefab;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("攻速")]
    public float attackRateTime = 1f;
    [Header("一次可以攻击多少个敌人")]
    public float AttackEnemys;
    [Header("子弹伤害")]
    public float Harm;
    public bool useLaser = false;
    public GameObject laserEffect;
    private CapsuleCollider AttackRanger;
    public float SecKill;
    public int SellNum;
    /// <summary>
    /// Objects inside the trigger range, in the order they entered; entries can become destroyed
    /// objects, which Attack clears through UpdateEnemys.
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();

    /// <summary>
    /// PlayerPrefs key for this turret's level; SetName replaces it, and level 1 is used while the
    /// key is absent.
    /// </summary>
    public string TurretName = "Turret";
    private void Awake()
    {
        _Instance = this;
        AttackRanger = GetComponent<CapsuleCollider>();
    }

    /// <summary>
    /// Only the Enemy tag and the Attack to Attack6 tags are tracked. OnTriggerExit checks the same
    /// set, so anything added here can also be removed.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack")
            || col.CompareTag("Attack1") || col.CompareTag("Attack2")
             || col.CompareTag("Attack3") || col.CompareTag("Attack4")
               || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
           
            enemys.Add(col.gameObject);
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack")
             || col.CompareTag("Attack1") || col.CompareTag("Attack2")
             || col.CompareTag("Attack3") || col.CompareTag("Attack4")
               || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            // List.Remove takes out only the first matching entry.
            enemys.Remove(col.gameObject);
        }
    }

    void Start()
    {
        // This takes the inspector value before the table overwrites attackRateTime below. If the
        // loaded interval is no longer than that value, the first enemy is shot on the first frame
        // it is listed.
        timer = attackRateTime;
        TurretDownCsv _TurretDownCsv = Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1));
        Harm =  (_TurretDownCsv.Attack);
        // The table's AttackSpeed becomes seconds between volleys; for example, 50 gives 100 / 50
        // = 2 seconds.
        attackRateTime = 100 / (_TurretDownCsv.AttackSpeed);
        SecKill = _TurretDownCsv.Extra;
        AttackRanger.radius = _TurretDownCsv.AttackRange;

    }
    public void SetName(string str)
    {
        // The T4 prefix keeps this turret's level keys apart from Turret5's T5 and Turret6's T6
        // keys that use the same suffix.
        TurretName = "T4" + str;
        TurretDownCsv _TurretDownCsv = Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1));
            Harm =  (_TurretDownCsv.Attack);
            attackRateTime = 100 / (_TurretDownCsv.AttackSpeed);
            SecKill = _TurretDownCsv.Extra;
            AttackRanger.radius = _TurretDownCsv.AttackRange;
    }
    // Update is called once per frame
    void Update()
    {
        if (!useLaser)
        {
            //如果敌人在射击范围之内
            timer += Time.deltaTime;
            // Attack reads enemys[0], so it is called only with a non-empty list. The timer is set
            // to 0 first, so the next interval starts from this frame.
            if (enemys.Count>0&&timer >= attackRateTime)
            {
                timer = 0;
                Attack();
            }
        }
        // Debug only: every Turret4 in the scene runs this Update, so one press upgrades each of
        // them.
        if (Input.GetKeyDown(KeyCode.C) && GameManager._Instance.DebugSwitch)
        {
            Upgrades();
        }
    }
    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }
        // The price is the Gold of the current level's row, not the next one. For example, 300
        // coins at level 1 with Gold 100 leaves 200 coins and saves level 2.
        if (PlayerPrefs.GetInt("Coin")>= Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1)).Gold)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);

            // The row is reloaded from the saved level, so the fields and trigger radius match the
            // new level.
            TurretDownCsv _TurretDownCsv = Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1));
            Harm =  (_TurretDownCsv.Attack);
            attackRateTime = 100 / (_TurretDownCsv.AttackSpeed);
            SecKill = _TurretDownCsv.Extra;
            AttackRanger.radius = _TurretDownCsv.AttackRange;
        }
        else
        {
            if (GameManager._Instance.DebugSwitch)
            {
                Debug.LogError("金币不足");
            }
            // With too few coins, the NoCoin panel is shown and the Text under its first child's
            // first child gets the message.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }

    }
    public void Sell()
    {
        SellNum = 0;
        // Gold is summed over rows 1 through the current level and 60% of it is refunded,
        // truncated. For example, level 3 with Gold 100, 150 and 200 gives 450, and (int)(450 *
        // 0.6) refunds 270.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            TurretDownCsv _TurretDownCsv = Singleton<DataCtrl>.Instance.LoadTTurretDownID(i);
            SellNum += _TurretDownCsv.Gold;
        }
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // The level goes back to 1 and that row is applied, so the stats and radius drop to
        // level-1 values.
        PlayerPrefs.SetInt(TurretName, 1);

        TurretDownCsv _TurretDownCsvSell = Singleton<DataCtrl>.Instance.LoadTTurretDownID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _TurretDownCsvSell.Attack;
        attackRateTime = 100 / (_TurretDownCsvSell.AttackSpeed);
        SecKill = _TurretDownCsvSell.Extra;
        AttackRanger.radius = _TurretDownCsvSell.AttackRange;
        if (GameManager._Instance.DebugSwitch)
        {
            Debug.LogError("SellNum==" + SellNum);
        }
    }
    void Attack()
    {
        // Update calls Attack only with at least one entry, so index 0 exists. Only that entry is
        // tested; destroyed entries further back stay in the list and are skipped by the item !=
        // null checks below.
        if (enemys[0]==null)
        {
            UpdateEnemys();
        }
        if (enemys.Count > 0)
        {
            // targets is a copy, so chosen enemies can be removed from it without changing enemys.
            List<GameObject> targets = new List<GameObject>();
            foreach (var item in enemys)
            {
                targets.Add(item);
            }
            // Enough enemies: the first AttackEnemys live, non-Die ones each get one bullet, then
            // return so the next branches are not also run.
            if (enemys.Count >= AttackEnemys)
            {
                // Each pass fires at the first remaining target that is not destroyed and not
                // tagged Die, then drops it from targets. For example, AttackEnemys 2 with [Die,
                // B, C] shoots B and C; a pass that finds no such target fires nothing.
                for (int i = 0; i < AttackEnemys; i++)
                {
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                                // BroadcastMessage calls SetTarget and SetTA on every script of
                                // the bullet and its children; SetTA receives this turret's
                                // object.
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA",gameObject);
                                targets.Remove(item);
                                // The break right after Remove is required: letting the foreach go
                                // on over the changed list would throw.
                                break;
                            }
                        }
                    }
                }
                return;
            }
            if (enemys.Count<AttackEnemys)
            {
                // With fewer enemies than AttackEnemys, there is one pass per listed entry, so
                // each live entry gets one bullet.
                for (int i = 0; i < enemys.Count; i++)
                {
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA", gameObject);
                                targets.Remove(item);
                                break;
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
                        bulletGO.BroadcastMessage("SetTA",gameObject);
                        return;
                    }
                }
            }
        }
        else
        {
            // Reached when UpdateEnemys emptied the list. With the timer at the interval, the next
            // enemy listed is shot on the following frame.
            timer = attackRateTime;
        }
    }

    /// <summary>
    /// Removes destroyed entries; each earlier removal shifts later indices down by one, hence
    /// nullIndices[i] - i.
    /// </summary>
    void UpdateEnemys()
    {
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
            // For example, with destroyed entries at 1 and 3: RemoveAt(1) runs first, the second
            // entry has then shifted to 2, so RemoveAt(3 - 1) follows.
            enemys.RemoveAt(nullIndices[i] - i);
        }
    }
}
