/*
 * Drives one enemy that walks toward the scene object named "My", stops within range and then
 * attacks on a timer, either by spawning a bullet or by playing a melee clip whose damage lands
 * partway through. Each frame Update runs Move, which always ends in UpdateAnim. It then advances
 * the attack timer and the slow and attack-boost timers. UpdateAnim reads the current clip's name
 * and normalized time to apply hits, clear finished Animator bools and finish dying. TakeDamage
 * lowers hp and, at zero, sets the "Die" tag; Update then replays Die until UpdateAnim calls Die,
 * which spawns the drops and destroys the object.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Enemy2 : MonoBehaviour
{
    public static Turret _Instance;

    [Header("离地高度")]
    public float YHight;

    [Header("速度")]
    public float speed = 10f;
    [Header("血量")]
    public float hp = 150f;

    [Header("敌人子弹")]
    public GameObject EnemybulletPrefab; // 子弹预制件

    [Header("敌人攻击距离")]
    public float TargetDistance;

    [Header("开火位置")]
    public Transform firePosition; // 开火位置
    [Header("子弹伤害")]
    public int Harm; // 子弹伤害

    [Header("攻速")]
    public float attackRateTime = 1f; // 攻击速度

    [Header("是否可以攻击")]
    public bool useLaser;

    [Header("是否拥有1技能扑击")]
    public bool IsSkill1;

    [Header("是否拥有2技能咆哮")]
    public bool IsSkill2;

    [Header("金币")]
    public GameObject explosionEffect;
    public GameObject explosionenergy;

    [Header("魔法掉落概率")]
    public int Energyprobability;
    /// <summary>
    /// Armed by Attack and consumed in UpdateAnim, so each Attack1 clip deals its hit only once.
    /// </summary>
    private bool IsboolAtt = false;
    /// <summary>
    /// Set true in Start and cleared after the pounce lands, so the pounce hit happens at most once
    /// per life.
    /// </summary>
    private bool IsboolSkii1 = false;
    /// <summary>
    /// Armed by a roar in Attack and consumed at 60% of the Skill1 clip.
    /// </summary>
    private bool IsboolSkii2 = false;
    /// <summary>
    /// Once false, Move stops steering and walking but still calls UpdateAnim.
    /// </summary>
    bool move = true;
    float totalHp;
    GameObject target;
    Slider hpSlider;
    private float timer;
    public Animator Anima;
    private AnimatorStateInfo stateInfo;
    private float Speedtimer;
    private float sd;
    /// <summary>
    /// True while a slow is running, so Update counts Speedtimer toward SpeedattackRateTime.
    /// </summary>
    private bool SpeedtimerBool;

    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;
    /// <summary>
    /// True when no slow is applied; the first SpeedAlter call clears it and RestoreSpeed sets it
    /// again.
    /// </summary>
    private bool Setspeed = true;

    private float Atttimer;
    private float Attsd;
    /// <summary>
    /// True while an attack boost is running; Attsd holds Harm from before the boost.
    /// </summary>
    private bool AtttimerBool;
    [Header("增加攻击时间")]
    public float AttattackRateTime = 2f;
    private bool SetAtt = true;

    public GameObject prefabs;
    public Vector3 offset = new Vector3(0, 0, 0);
    public Transform canvasTransform;

    /// <summary>
    /// Read from speed in Start and written back when the pounce ends, undoing the speed of 6 set
    /// during Skill2.
    /// </summary>
    private float baseSpeed;
    public GameObject[] Colors = new GameObject[3];
    void Start()
    {
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        target = GameObject.Find("My");
        // Starting the timer full makes the first Attack fire on the first frame useLaser is true.
        timer = attackRateTime;
        Anima = this.GetComponent<Animator>();
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);
        // GameObject.Find returns null when nothing has that name, so .transform throws unless the
        // scene has a "Canvasui" object.
        canvasTransform = GameObject.Find("Canvasui").transform;
        //0===正常颜色 1 == 攻击变化颜色 2==减速颜色
        Colors[0] = this.gameObject.transform.GetChild(1).gameObject;
        // Children 1 to 3 are the color variants, so the object needs at least four children;
        // child 0 is the piece Move turns to face the camera.
        Colors[1] = this.gameObject.transform.GetChild(2).gameObject;
        Colors[2] = this.gameObject.transform.GetChild(3).gameObject;
        SetColor(0);
        baseSpeed = speed;
        // Arms the single pounce hit checked in UpdateAnim.
        IsboolSkii1 = true;
    }

    /// <summary>
    /// Hides all three variants, then shows index id. An id outside 0..2 throws after everything is
    /// already hidden.
    /// </summary>
    public void SetColor(int id)
    {
        foreach (GameObject item in Colors)
        {
            item.SetActive(false);
        }
        Colors[id].SetActive(true);
    }

    /// <summary>
    /// 设置属性
    /// </summary>
    /// <param name="property"></param>
    public void SetProperty(int property)
    {
        // For example, property 2 turns 150 hp into 300. totalHp is copied in Start, so the health
        // bar only treats the scaled hp as full if this runs before Start.
        hp = hp * property;
        Harm = Harm * property;
    }

    void Update()
    {
        Move();
        // Debug key, only with DebugSwitch on: deals 30 damage to every Enemy2 in the scene on the
        // same frame.
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30);
        }
        if (useLaser)
        {
            timer += Time.deltaTime;
            // Resetting to zero instead of subtracting drops any leftover time, so attacks come no
            // faster than one per attackRateTime.
            if (timer >= attackRateTime)
            {
                timer = 0f;
                Attack();
            }
        }
        //减速时间判定
        if (SpeedtimerBool)
        {
            Speedtimer += Time.deltaTime;
            if (Speedtimer >= SpeedattackRateTime)
            {
                // Passes the stored amount from the first SpeedAlter call, so exactly that amount
                // is added back.
                RestoreSpeed(sd);
            }
        }
        //增加伤害时间判定
        if (AtttimerBool)
        {
            Atttimer += Time.deltaTime;
            if (Atttimer >= AttattackRateTime)
            {
                RestoreAtt(Attsd);
            }
        }
        // Runs every frame after death, so PlayAnim keeps re-selecting Die until UpdateAnim
        // destroys the object.
        if (tag.Contains("Die"))
        {
            PlayAnim("Die");
        }
    }
    void Attack()
    {
        if (IsSkill2)
        {
            //概率判定兽人
            int skillRoll = Random.Range(1, 101);
            // Random.Range with ints excludes the upper bound, so skillRoll is 1..100 and the roar fires
            // with 10% chance per attack tick.
            if (skillRoll <= 10)
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以放技能");
                }
                // With no target the roar is skipped and control falls through to the branches
                // below, which check the target again.
                if (target != null)
                {
                    //播放攻击动画
                    //伤害判定
                    PlayAnim("Skill1");
                    // The return makes a roar replace this tick's normal shot or melee attack.
                    IsboolSkii2 = true;
                    return;
                }
            }
        }
        //正常射击
        if (EnemybulletPrefab != null && target != null)
        {
            //Calculate the bullet origin (world space) and rotation
            GameObject skillShot = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);//产生 子弹
            // BroadcastMessage reaches every component on the bullet and its children, so
            // whichever one has SetTarget and SetHarm receives them.
            skillShot.BroadcastMessage("SetTarget", target.gameObject);                             //设置 子弹目标
            skillShot.BroadcastMessage("SetHarm", Harm);                                          //设置 子弹伤害
        }
        else if (target != null)
        {
            //播放攻击动画
            //伤害判定
            PlayAnim("Attack1");
            // The hit itself is dealt later in UpdateAnim, at 45% of the Attack1 clip.
            IsboolAtt = true;
        }
        else {
            // With no target the timer is left full, so Attack is tried again on the next frame.
            timer = attackRateTime;
        }
    }
    void Move()
    {
        if (move && target != null)
        {
            // Child 0 copies the camera's rotation so it always faces the camera.
            transform.GetChild(0).rotation = Camera.main.transform.rotation;
            Vector3 targetPos = target.transform.position;
            //让自己的坐标朝向目标坐标
            transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
            //获取距离
            float distance = Vector3.Distance(transform.position, target.transform.position);
            if (distance <TargetDistance)
            {
                if (IsSkill1)
                {
                    // A pouncing enemy only stops here and does not start attacking; the pounce's
                    // end in UpdateAnim calls ReachDestination.
                    move = false;
                }
                else
                {
                    ReachDestination();
                }
            }
            if (IsSkill1)
            {
                // Within 6 units the pounce clip (Skill2) replaces walking.
                if (distance<6)
                {
                    PlayAnim("Skill2");
                }
                else
                {
                    PlayAnim("Walk");
                }
            }
            if (!IsSkill1)
            {
                PlayAnim("Walk");
            }
            // The step is capped at the remaining distance so the enemy never moves past the
            // target. For example, speed 10 and deltaTime 0.02 give a 0.2 step.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
        }
        UpdateAnim();
    }
    void ReachDestination()
    {
        useLaser = true;
        move = false;//停止移动
        // PlayAnim clears the current clip's bool first, so the clip that was playing stops and
        // Idle takes over.
        PlayAnim("Idle");
        if (GameManager._Instance.DebugSwitch)
        {
            print("播放攻击动画开始攻击");
        }
    }
    private void OnDestroy()
    {
    }
    public void TakeDamage(float damage)
    {
        // Hits on a dead enemy are ignored, so the death sound and tag change happen once.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        tag = "Enemy";
        // For example, 150 total hp after a 30 damage hit gives 120 / 150 = 0.8.
        hpSlider.value = hp / totalHp;
        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            move = false;

            Audioman.Instance.OnPlay("lang",80);
        }
        // The floating number is also shown for the killing hit.
        HurtText(damage);
    }
    public void HurtText(float damage)
    {
        if (AndroidTouch._Instance.UIBool)
        {
            GameObject go = Instantiate(prefabs);
            // The text is placed at the enemy's screen position plus offset, in screen pixels.
            go.transform.position = Camera.main.WorldToScreenPoint(this.transform.position) + offset;
            go.GetComponent<Text>().text = (-damage).ToString();
            // SetParent keeps the world position by default, so the screen position set above
            // survives the reparenting.
            go.transform.SetParent(canvasTransform);
        }
    }

    private void Die()
    {
        //概率掉落能量
        int dropRoll = Random.Range(1, 101);
        // Random roll happens before spawning; Energyprobability is a percent, e.g. 25 drops
        // energy when dropRoll is 1..25.
        GameObject fx = Instantiate(
            explosionEffect,
           new Vector3(transform.position.x+0.5f, transform.position.y, transform.position.z),
            transform.rotation
            );
        // Both effects appear at the enemy's position; the first is shifted 0.5 on x.
        if (dropRoll<=Energyprobability)
        {
            GameObject fxenergy = Instantiate(explosionenergy, transform.position, transform.rotation);
        }

        Destroy(this.gameObject);
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="name">动画名</param>
    public void PlayAnim(string name, float speed = 1)
    {
        // Also sets the Animator's speed, so every call without a speed argument sets it back to
        // 1.
        Anima.speed = speed;
        // Clears the bool named after the current clip, so Animator bool parameters must share the
        // clip names. Layer 0 must have a clip playing, or the [0] index throws.
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }
    /// <summary>
    /// 更新动画状态 播放逻辑
    /// </summary>
    private void UpdateAnim()
    {

        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))
        {
            // The target is hit once, after 45% of the clip; IsboolAtt prevents repeats on later
            // frames.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f && IsboolAtt == true)
            {
                target.GetComponent<My>().TakeDamage(Harm);
                IsboolAtt = false;
            }
            // Past 90% the bool is cleared so the Animator can leave the clip.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Attack1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill1")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f && IsboolSkii2 == true)
            {
                // The roar raises Harm by 10% until AttattackRateTime passes.
                AttAlter(0.1f);
                IsboolSkii2 = false;
            }
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill2")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
            {
                // From 30% of the pounce the enemy moves at 6 instead of its set speed.
                speed = 6f;
            }
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.97f&& IsboolSkii1)
            {
                speed = baseSpeed;
                // At the end of the pounce the target takes double Harm, then the enemy switches
                // to timed attacks.
                target.GetComponent<My>().TakeDamage(Harm*2);
                ReachDestination();
                Anima.SetBool("Skill2", false);

                IsboolSkii1 = false;
            }
        }
        else if(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill3")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill3", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Defend")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Defend", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Die")
        {
            // The tag is set again here, since TakeDamage sets it to "Enemy" on every hit before
            // its death check.
            tag = "Die";
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Die();
            }
        }
    }

    //减速
    public void SpeedAlter(float sde)
    {
        // Only the first call applies a slow. Calls while a slow is active restart Speedtimer and
        // keep the first amount.
        SpeedtimerBool = true;
        if (Setspeed)
        {
            sd = sde;
            // This evaluates as speed - sd, a flat reduction: speed 10 with sde 0.3 gives 9.7.
            speed = speed * 1 - sd;
            Setspeed = false;
            SetColor(2);
        }
        else
        {
            Speedtimer = 0f;
        }
    }
    public void RestoreSpeed(float sd)
    {
        // Adds back the sd passed in, the amount subtracted (repeat calls leave it), so speed
        // returns to its old value.
        speed = speed * 1 + sd;
        // Switches back to the normal color variant.
        SetColor(0);
        Speedtimer = 0f;
        Setspeed = true;
        SpeedtimerBool = false;
    }
    //增加攻击
    public void AttAlter(float sde)
    {
        // As with slowing, only the first call boosts, and repeat calls restart Atttimer.
        AtttimerBool = true;
        if (SetAtt)
        {
            Attsd = Harm;
            // The result is cast to int: Harm 20 with sde 0.1 gives 22, and Harm 15 gives 16.5,
            // which becomes 16.
            Harm= (int)(Harm*(1+sde));
            SetAtt = false;
        }
        else
        {
            Atttimer = 0f;
        }
    }
    public void RestoreAtt(float sd)
    {
        // Restores from the saved Attsd, not from the argument.
        Harm= (int)Attsd;
        Atttimer = 0f;
        SetAtt = true;
        AtttimerBool = false;
    }
}
