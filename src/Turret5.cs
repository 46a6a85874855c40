/*
 * Spawns a bullet directly at the position of each chosen enemy inside the turret's capsule
 * trigger, once per fire interval. The trigger callbacks fill the enemys list, Update times the
 * volleys and Attack picks the targets. The level is kept in PlayerPrefs under TurretName. Start,
 * SetName, Upgrades and Sell each load that level's row from the thunderbolt table and set damage,
 * fire interval, target count, SecKill and trigger radius. Upgrades and Sell also move coins in
 * the shared Coin balance, and ReturnLV reports the current row's LV column.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret5 : MonoBehaviour
{
    public static Turret5 _Instance;
    private float timer;
    [Header("子弹预制体")]
    public GameObject bulletPrefab;
    [Header("攻速")]
    public float attackRateTime = 1f;
    [Header("一次可以攻击多少个敌人")]
    public float AttackEnemys;
    [Header("子弹伤害")]
    public float Harm;
    /// <summary>
    /// Loaded from the row's Extra2 column.
    /// </summary>
    public float SecKill;
    public bool useLaser = false;
    public GameObject laserEffect;
    private CapsuleCollider AttackRanger;
    public int SellNum;
    /// <summary>
    /// Enemies inside the trigger in entry order; destroyed entries are cleared in Attack through
    /// UpdateEnemys.
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();

    /// <summary>
    /// Level key in PlayerPrefs. SetName turns it into T5 plus a suffix, and a missing key reads as
    /// level 1.
    /// </summary>
    public string TurretName = "Turret";
    private void Awake()
    {
        _Instance = this;
        AttackRanger = GetComponent<CapsuleCollider>();
    }

    private void OnTriggerEnter(Collider col)
    {
        // Only the Enemy tag and the Attack to Attack6 tags are tracked. OnTriggerExit uses the
        // same set, so whatever is added can be removed.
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
            enemys.Remove(col.gameObject);
        }
    }

    void Start()
    {
        // This copies the inspector value before the table replaces attackRateTime. If the loaded
        // interval is not longer, the first volley comes on the first frame an enemy is listed.
        timer = attackRateTime;
        ThunderboltCsv _ThunderboltCsv = Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1));
        Harm =  (_ThunderboltCsv.Attack);
        // For example, AttackSpeed 25 gives 100 / 25 = 4 seconds between volleys.
        attackRateTime = 100 / (_ThunderboltCsv.AttackSpeed);
        AttackEnemys = _ThunderboltCsv.Extra;
        SecKill = _ThunderboltCsv.Extra2;

        if (GameManager._Instance.DebugSwitch)
        {
            print(_ThunderboltCsv.AttackRange);
        }
        AttackRanger.radius = _ThunderboltCsv.AttackRange;
    }

    // Update is called once per frame
    void Update()
    {
        if (!useLaser)
        {
            //如果敌人在射击范围之内
            timer += Time.deltaTime;
            // Attack reads enemys[0], so it is called only with a non-empty list; the timer
            // restarts at 0 before the volley.
            if (enemys.Count > 0 && timer >= attackRateTime)
            {
                timer = 0;
                Attack();
            }
        }
        // With DebugSwitch on, Space upgrades and Z sells, acting on every Turret5 in the scene at
        // once.
        if (Input.GetKeyDown(KeyCode.Space) && GameManager._Instance.DebugSwitch)
        {
            Upgrades();
        }
        if (Input.GetKeyDown(KeyCode.Z) && GameManager._Instance.DebugSwitch)
        {
            Sell();
        }
    }

    public string ReturnLV()
    {
        // Looks up the row for the saved level and returns its LV column as text.
        ThunderboltCsv _ThunderboltCsv = Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1));
        return _ThunderboltCsv.LV.ToString();
    }

    public void SetName(string str)
    {
        // The T5 prefix keeps these level keys apart from Turret4's T4 and Turret6's T6 keys.
        TurretName = "T5" + str;
        ThunderboltCsv _ThunderboltCsv = Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1));
        Harm  = _ThunderboltCsv.Attack;
        attackRateTime = 100 /_ThunderboltCsv.AttackSpeed;
        AttackEnemys = _ThunderboltCsv.Extra;
        SecKill = _ThunderboltCsv.Extra2;

        if (GameManager._Instance.DebugSwitch)
        {
            print(_ThunderboltCsv.AttackRange);
        }
        AttackRanger.radius = _ThunderboltCsv.AttackRange;
    }
    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }
        // The cost is the Gold of the current level's row. For example, 500 coins at level 2 with
        // Gold 200 leaves 300 coins and saves level 3.
        if (PlayerPrefs.GetInt("Coin")>= Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1)).Gold)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);

            // The new row is read back from the saved level, so every stat, AttackEnemys included,
            // follows the upgrade.
            ThunderboltCsv _ThunderboltCsv = Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1));
            Harm =_ThunderboltCsv.Attack;
            attackRateTime = 100 / _ThunderboltCsv.AttackSpeed;
            AttackEnemys = _ThunderboltCsv.Extra;
            SecKill = _ThunderboltCsv.Extra2;
            AttackRanger.radius = _ThunderboltCsv.AttackRange;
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
        // The refund is 60% of the Gold summed over rows 1 to the current level, truncated. For
        // example, level 2 with Gold 100 and 200 gives (int)(300 * 0.6) = 180.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            ThunderboltCsv _ThunderboltCsv = Singleton<DataCtrl>.Instance.LoadThunderboltID(i);
            SellNum += _ThunderboltCsv.Gold;
        }
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // The level key is reset to 1 and that row is applied, so the stats and radius return to
        // the first level.
        PlayerPrefs.SetInt(TurretName, 1);

        ThunderboltCsv _ThunderboltCsvSell = Singleton<DataCtrl>.Instance.LoadThunderboltID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _ThunderboltCsvSell.Attack;
        attackRateTime = 100 / _ThunderboltCsvSell.AttackSpeed;
        AttackEnemys = _ThunderboltCsvSell.Extra;
        SecKill = _ThunderboltCsvSell.Extra2;
        if (GameManager._Instance.DebugSwitch)
        {
            print(_ThunderboltCsvSell.AttackRange);
        }
        AttackRanger.radius = _ThunderboltCsvSell.AttackRange;

        if (GameManager._Instance.DebugSwitch)
        {
            Debug.LogError("SellNum==" + SellNum);
        }
    }
    void Attack()
    {
        // Only the first entry is tested; later destroyed entries stay and are skipped by the null
        // checks in the loops.
        if (enemys[0] == null)
        {
            UpdateEnemys();
        }
        if (enemys.Count > 0)
        {
            List<GameObject> targets = new List<GameObject>();
            foreach (var item in enemys)
            {
                targets.Add(item);
            }
            // A single enemy is handled first: if it is not tagged Die it gets the one bullet. If
            // it is tagged Die, the loops below skip it too, so nothing fires.
            if (enemys.Count == 1)
            {
                foreach (var item in enemys)
                {
                    if (!item.CompareTag("Die"))
                    {
                        // The bullet is spawned at the target's own position with no rotation, not
                        // at the turret.
                        GameObject bulletGO = Instantiate(bulletPrefab, item.transform.position,Quaternion.identity);
                        bulletGO.BroadcastMessage("SetTarget", item);
                        bulletGO.BroadcastMessage("SetTA", gameObject);
                        return;
                    }
                }
            }
            if (enemys.Count >= AttackEnemys)
            {
                // Each pass gives one bullet to the first remaining target that is not destroyed
                // and not tagged Die, then drops it. For example, AttackEnemys 3 with [A, B, C, D]
                // hits A, B and C.
                for (int i = 0; i < AttackEnemys; i++)
                {
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                GameObject bulletGO = Instantiate(bulletPrefab, item.transform.position, Quaternion.identity);
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA", gameObject);
                                // Breaking straight after Remove stops the foreach before it moves
                                // over the list it has just changed, which would throw.
                                targets.Remove(item);
                                break;
                            }
                        }
                    }
                }
                return;
            }
            if(enemys.Count < AttackEnemys)
            {
                // With fewer enemies than AttackEnemys, there is one pass per entry, so every live
                // entry is hit once.
                for (int i = 0; i < enemys.Count; i++)
                {
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                GameObject bulletGO = Instantiate(bulletPrefab, item.transform.position, Quaternion.identity);
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA", gameObject);
                                targets.Remove(item);
                                break;
                            }
                        }
                    }
                }
            }

        }
        else
        {
            // Reached when cleanup emptied the list. The timer is set to the interval, so the next
            // enemy listed is shot on the following frame.
            timer = attackRateTime;
        }
    }

    /// <summary>
    /// Gathers the indices of destroyed entries first, then removes them in ascending order,
    /// adjusting for the shift each removal causes.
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
            // For example, with destroyed entries at 0 and 2: RemoveAt(0) runs first, the second
            // has then shifted to 1, so RemoveAt(2 - 1) follows.
            enemys.RemoveAt(nullIndices[i] - i);
        }
    }
}
