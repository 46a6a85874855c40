/*
 * Drives one enemy: it walks toward the object named My until it is within TargetDistance, then
 * attacks on a timer. Damage lands when the Attack1 clip passes 55%, not when Attack is called.
 * Slowing, death and drops all go through the Animator: PlayAnim swaps bool parameters named after
 * clips, and UpdateAnim watches the current clip to apply hits, end one-shot clips and, near the
 * end of Die, spawn drops and destroy the object. The tag doubles as state and switches to Die on
 * the killing hit. EnemyManager sends SetProperty right after Instantiate, before Start runs, so
 * Start records the scaled hp as full health.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 地精士兵
/// </summary>
public class Enemy9 : MonoBehaviour
{
    public static Turret _Instance;

    [Header("速度")]
    public float speed = 10f;
    [Header("血量")]
    public float hp = 150f;
    [Header("攻速")]
    public float attackRateTime = 1f;
    [Header("离地高度")]
    public float YHight;
    [Header("敌人子弹")]
    public GameObject EnemybulletPrefab;
    [Header("敌人攻击距离")]
    public float TargetDistance;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("子弹伤害")]
    public int Harm;
    [Header("是否可以攻击")]
    public bool useLaser = false;
    [Header("金币")]
    public GameObject explosionEffect;
    public GameObject explosionenergy;
    [Header("魔法掉落概率")]
    public int Energyprobability;

    private bool move = true;
    private bool Setspeed = true;
    /// <summary>
    /// Set when an Attack1 play starts and cleared once its damage lands, so each play hurts the
    /// target at most once.
    /// </summary>
    private bool IsboolAtt = false;

    private float totalHp;
    private GameObject target;
    private Slider hpSlider;
    private float timer;
    public Animator Anima;
    private AnimatorStateInfo stateInfo;
    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;
    /// <summary>
    /// Seconds since the latest slowing hit; sd holds the amount the first hit took off speed.
    /// </summary>
    private float Speedtimer = 0;
    private float sd = 0;

    private bool SpeedtimerBool = false;
    public GameObject[] Color = new GameObject[3];

    public GameObject prefabs;
    public Vector3 offset = new Vector3(0, 0f, 0);
    public Transform canvasTransform;
    void Start()
    {
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        // If nothing is named My, target stays null and the enemy neither moves nor attacks.
        target = GameObject.Find("My");
        Anima = GetComponent<Animator>();
        // Starting the timer full makes the first attack fire on the first frame after
        // ReachDestination turns attacking on.
        timer = attackRateTime;
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);
        canvasTransform = GameObject.Find("Canvasui").transform;
        //SetColor
        Color[0] = transform.gameObject.transform.GetChild(1).gameObject;
        Color[1] = transform.gameObject.transform.GetChild(2).gameObject;
        Color[2] = transform.gameObject.transform.GetChild(3).gameObject;
        SetColor(0);
    }
    public void SetColor(int id)
    {
        foreach (GameObject s in Color)
        {
            s.SetActive(false);
        }
        Color[id].SetActive(true);

    }
    //属性修改
    public void SetProperty(int property)
    {
        // Multiplies both stats by the level's whole-number Property, e.g. hp 150 with Property 2
        // becomes 300.
        hp = hp * property;
        Harm = Harm * property;
    }
    void Update()
    {
        Move();
        // With DebugSwitch on, pressing A deals 30 damage to every enemy, once per press, as a
        // manual damage test.
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30);
        }
        if (useLaser)
        {
            timer += Time.deltaTime;
            if (timer >= attackRateTime)
            {
                timer = 0;
                Attack();
            }
        }
        if (SpeedtimerBool)
        {
            Speedtimer += Time.deltaTime;
            if (Speedtimer >= SpeedattackRateTime)
            {
                RestoreSpeed(sd);
            }
        }
        if (tag.Contains("Die"))
        {
            PlayAnim("Die");
        }

    }
    private void Attack()
    {
        // The target also takes Harm from UpdateAnim when Attack1 passes 55%, whether or not a
        // bullet prefab is set.
        if (EnemybulletPrefab != null && target != null)
        {
            GameObject bulletObj = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);
            bulletObj.BroadcastMessage("SetTarget", target.gameObject);
            bulletObj.BroadcastMessage("SetHarm", Harm);
        }
        if (target != null)
        {
            PlayAnim("Attack1");
            IsboolAtt = true;
        }
        else
        {
            // With no target, the timer stays full so Attack is tried again on the next frame.
            timer = attackRateTime;
        }
    }
    void Move()
    {
        if (move && target != null)
        {
            PlayAnim("Walk");
            transform.GetChild(0).rotation = Camera.main.transform.rotation; //滑动条旋转问题
            Vector3 targetPos = target.transform.position;
            transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
            float distance = Vector3.Distance(this.transform.position, target.transform.position);
            if (distance < TargetDistance)
            {
                ReachDestination();
            }
            // The step is capped at the remaining distance, so the enemy never passes the target's
            // centre.
            this.transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
        }
        UpdateAnim();
    }
    //到达目的地
    private void ReachDestination()
    {
        useLaser = true;
        this.move = false;
        PlayAnim("Idle");
        if (GameManager._Instance.DebugSwitch)
        {
            print("播放攻击动画开始攻击");
        }
    }

    void OnDestroy()
    {
    }
    /// <summary>
    /// 受伤
    /// </summary>
    /// <param name="damage"></param>
    public void TakeDamage(float damage)
    {
        // Hits on a dead enemy are ignored, so the death sound and death state are set up only
        // once.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        //UI处理
        tag = "Enemy";
        // The bar shows the remaining fraction, e.g. 120 of 150 hp gives 0.8.
        hpSlider.value = hp / totalHp;
        if (hp <= 0)           //死亡
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            this.move = false;
            Audioman.Instance.OnPlay("bf", 80);
        }
        HurtText(damage);
    }
    //伤害提示
    public void HurtText(float damage)
    {
        //伤害效果提示
        if (AndroidTouch._Instance.UIBool)
        {
            GameObject go = Instantiate<GameObject>(prefabs);
            go.transform.position = Camera.main.WorldToScreenPoint(transform.position) + offset;
            go.GetComponent<Text>().text = (-damage).ToString();
            go.transform.SetParent(canvasTransform);
        }
    }

    void Die()
    {
        // Integer Random.Range excludes the top value, so the roll is 1 to 100; Energyprobability
        // 30 drops on rolls 1 to 30.
        int dropRoll = Random.Range(1, 101);

        var exp = Instantiate(explosionEffect, new Vector3(this.transform.position.x + 0.5f, this.transform.position.y, this.transform.position.z), this.transform.rotation);
        //魔法掉落特效
        if (dropRoll <= Energyprobability)
        {
            GameObject energy = Instantiate(explosionenergy, this.transform.position, this.transform.rotation);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="name">动画名称</param>
    /// <param name="speed">动画播放速度</param>
    public void PlayAnim(string name, float speed = 1)
    {
        Anima.speed = speed;
        // Clears the bool named after the clip now playing, so Animator parameters must share
        // their clips' names, then sets the requested one.
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }
    /// <summary>
    /// 刷新动画
    /// </summary>
    private void UpdateAnim()
    {
        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))       //判断是否为指定的动画,如果是就检查动画是否播放完毕
        {
            // For a 1 s clip the hit lands at about 0.55 s, once, while IsboolAtt is still set.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55F && IsboolAtt)
            {
                target.GetComponent<My>().TakeDamage(Harm);
                IsboolAtt = false;
            }
            // Past 90% the bool is cleared so the Animator can leave the clip; the other one-shot
            // clips below work the same way.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Anima.SetBool("Attack1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill1"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Anima.SetBool("Skill1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill2"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Anima.SetBool("Skill2", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill3"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Anima.SetBool("Skill3", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Defend"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Anima.SetBool("Defend", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Die"))
        {
            // However the Die clip was reached, the enemy is marked dead, and Die() runs once the
            // clip is past 90%.
            tag = "Die";
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9F)
            {
                Die();
            }
        }
    }

    //减速
    public void SpeedAlter(float sde)
    {
        SpeedtimerBool = true;
        if (Setspeed)
        {
            // Only the first hit of a slow changes speed: speed * 1 - sd subtracts sd, e.g. 10
            // with sde 3 gives 7, and RestoreSpeed adds the 3 back.
            sd = sde;
            speed = speed * 1 - (sd);
            Setspeed = false;
            SetColor(2);
        }
        else
        {
            // Later hits while slowed leave speed alone and only restart the countdown, which
            // stretches the slow.
            Speedtimer = 0;
        }

    }
    public void RestoreSpeed(float sd)
    {
        // Adds back the sd passed in, which is the amount the first slow took off in SpeedAlter.
        speed = speed * 1 + (sd);
        SetColor(0);
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
    }
}
