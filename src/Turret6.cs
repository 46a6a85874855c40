/*
 * Fires bullets from firePosition at up to AttackEnemys enemies inside the turret's capsule
 * trigger, once per interval. The trigger callbacks maintain the enemys list, Update times the
 * volleys, and Attack chooses targets and spawns bullets. The level lives in PlayerPrefs under
 * TurretName. Start, SetName, Upgrades and Sell load that level's row from the bounce table and
 * copy damage, interval, target count, SecKill2 and trigger radius into the fields. Upgrades and
 * Sell also spend or refund the shared Coin balance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret6 : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so it holds the most recently woken Turret6.
    /// </summary>
    public static Turret6 _Instance;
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
    /// <summary>
    /// Receives the row's Extra2 column.
    /// </summary>
    public float SecKill2;
    public int SellNum;
    /// <summary>
    /// Enemies inside the trigger in entry order; entries can turn into destroyed objects, which
    /// Attack clears.
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();

    public string TurretName = "Turret";
    private void Awake()
    {
        _Instance = this;
        AttackRanger = GetComponent<CapsuleCollider>();
    }

    private void OnTriggerEnter(Collider col)
    {
        // The accepted tags are Enemy and Attack through Attack6. OnTriggerExit matches the same
        // set, so entries can be removed again.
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
        // This takes the inspector value before the table resets attackRateTime. If the loaded
        // interval is no longer than that value, the first enemy is shot at once.
        timer = attackRateTime;
        BounceCsv _BounceCsv = Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1));
        Harm =  (_BounceCsv.Attack);
        // For example, AttackSpeed 20 gives 100 / 20 = 5 seconds between volleys.
        attackRateTime = 100 / (_BounceCsv.AttackSpeed);
        AttackEnemys = _BounceCsv.Extra;
        SecKill2 = _BounceCsv.Extra2;
        AttackRanger.radius = _BounceCsv.AttackRange;
    }
    public void SetName(string str)
    {
        // The T6 prefix separates this turret's level keys from the T4 and T5 keys of the other
        // turret types.
        TurretName = "T6" + str;
        BounceCsv _BounceCsv = Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1));
        Harm =  (_BounceCsv.Attack);
        attackRateTime = 100 / (_BounceCsv.AttackSpeed);
        AttackEnemys = _BounceCsv.Extra;
        SecKill2 = _BounceCsv.Extra2;
        AttackRanger.radius = _BounceCsv.AttackRange;
    }
    // Update is called once per frame
    void Update()
    {
        if (!useLaser)
        {
            //如果敌人在射击范围之内
            timer += Time.deltaTime;
            // The count must be positive because Attack reads enemys[0]. The timer goes to 0
            // before the volley, so the next interval starts now.
            if (enemys.Count>0&&timer >= attackRateTime)
            {
                timer = 0;
                Attack();
            }
        }
        // Debug only: each Turret6 runs its own Update, so one C press upgrades all of them.
        if (Input.GetKeyDown(KeyCode.C) && GameManager._Instance.DebugSwitch)
        {
            Upgrades();
        }
    }
    public void Upgrades()
    {
        // The table's last row is the top level: with no next row there is nothing to buy.
        if (Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1) + 1) == null)
        {
            return;
        }
        // The price is the current row's Gold. For example, 150 coins at level 1 with Gold 120
        // leaves 30 and saves level 2.
        if (PlayerPrefs.GetInt("Coin")>=Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1)).Gold)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1)).Gold);
            PlayerPrefs.SetInt(TurretName, PlayerPrefs.GetInt(TurretName, 1) + 1);

            // This is the row of the saved new level, so every stat follows the upgrade.
            BounceCsv _BounceCsv = Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1));
            Harm =  (_BounceCsv.Attack);
            attackRateTime = 100 / (_BounceCsv.AttackSpeed);
            AttackEnemys = _BounceCsv.Extra;
            SecKill2 = _BounceCsv.Extra2;
            AttackRanger.radius = _BounceCsv.AttackRange;
        }
        else 
        {
            if (GameManager._Instance.DebugSwitch)
            {
                Debug.LogError("金币不足");
            }
            // With too few coins, the NoCoin panel appears and the Text two levels under it shows
            // the message.
            UIManager._Instance.NoCoin.SetActive(true);
            UIManager._Instance.NoCoin.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "金币不足";
        }

    }
    public void Sell()
    {
        SellNum = 0;
        // Gold over rows 1 to the current level is summed and 60% of it is refunded, truncated.
        // For example, Gold 80 and 90 at level 2 gives (int)(170 * 0.6) = 102.
        for (int i = 1; i <= PlayerPrefs.GetInt(TurretName, 1); i++)
        {
            BounceCsv _BounceCsv = Singleton<DataCtrl>.Instance.LoadBounceID(i);
            SellNum += _BounceCsv.Gold;
        }
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + (int)(SellNum * 0.6));
        // The level resets to 1, and that row is applied below.
        PlayerPrefs.SetInt(TurretName, 1);

        BounceCsv _BounceCsvSell = Singleton<DataCtrl>.Instance.LoadBounceID(PlayerPrefs.GetInt(TurretName, 1));
        Harm = _BounceCsvSell.Attack;
        attackRateTime = 100 / (_BounceCsvSell.AttackSpeed);
        AttackEnemys = _BounceCsvSell.Extra;
        SecKill2 = _BounceCsvSell.Extra2;
        AttackRanger.radius = _BounceCsvSell.AttackRange;
        if (GameManager._Instance.DebugSwitch)
        {
            Debug.LogError("SellNum==" + SellNum);
        }
    }
    void Attack()
    {
        // Update calls Attack only with a non-empty list, so index 0 exists. Only that entry is
        // tested; later destroyed entries are skipped by the loops' null checks.
        if (enemys[0]==null)
        {
            UpdateEnemys();
        }
        if (enemys.Count > 0)
        {
            // A copy of enemys, so chosen targets can be removed without touching the tracked
            // list.
            List<GameObject> targets = new List<GameObject>();
            foreach (var item in enemys)
            {
                targets.Add(item);
            }
            // Enough enemies: the first AttackEnemys live ones each get one bullet, then return so
            // the next branches are not also run.
            if (enemys.Count >= AttackEnemys)
            {
                for (int i = 0; i < AttackEnemys; i++)
                {
                    // Each pass shoots the first remaining target that is not destroyed and not
                    // tagged Die, then removes it. For example, AttackEnemys 2 with [A, B, C]
                    // shoots A and B.
                    foreach (var item in targets)
                    {
                        if (item != null)
                        {
                            if (!item.CompareTag("Die"))
                            {
                                GameObject bulletGO = Instantiate(bulletPrefab, firePosition.position, firePosition.rotation);
                                bulletGO.BroadcastMessage("SetTarget", item);
                                bulletGO.BroadcastMessage("SetTA",gameObject);
                                targets.Remove(item);
                                // Breaking right after Remove stops the foreach before it moves
                                // over the changed list, which would throw.
                                break;
                            }
                        }
                    }
                }
                return;
            }
            if (enemys.Count<AttackEnemys)
            {
                // With fewer entries than AttackEnemys, there is one pass per entry, so each live
                // one gets a bullet.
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
            // Cleanup emptied the list. Setting the timer to the interval means the next enemy
            // listed is shot on the following frame.
            timer = attackRateTime;
        }
    }

    void UpdateEnemys()
    {
        // Indices of destroyed entries are gathered first, then removed in ascending order.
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
            // Each earlier removal shifts later indices down by one, hence nullIndices[i] - i.
            enemys.RemoveAt(nullIndices[i] - i);
        }
    }
}
