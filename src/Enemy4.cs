/*
 * Controls one enemy. It walks toward the object named "My", stops once it is closer than
 * TargetDistance, and then attacks on a timer. Update runs Move, which always ends in UpdateAnim,
 * and then advances the attack timer and the slow timer and checks for death. Animator bool
 * parameters named after clips drive the animation. UpdateAnim reads the current clip name and its
 * normalized time, applies each attack's damage or bullet once, and clears the bool near the end
 * of the clip. TakeDamage lowers hp and tags the object "Die" at zero. When the Die clip nears its
 * end, Die spawns the effects and destroys the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//魔法鸡
public class Enemy4 : MonoBehaviour
{
    #region//单例
    public static Turret _Instance;
    #endregion

    [Header("速度")]
    public float speed = 10f;
    [Header("血量")]
    public float hp = 150f;
    [Header("攻速")]
    public float attackRateTime = 1f;
    /// <summary>
    /// Cleared by ReachDestination and by death, and never set back to true here, so walking
    /// happens only once.
    /// </summary>
    private bool move = true;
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
    public bool useLaser;

    [Header("是否拥有1技能射线")]
    public bool IsSkill1;

    [Header("金币")]
    public GameObject explosionEffect;

    public GameObject explosionenergy;

    [Header("魔法掉落概率")]
    public int Energyprobability;

    /// <summary>
    /// One-shot flags. Attack sets them when it starts a clip, and UpdateAnim clears them after the
    /// hit. UpdateAnim runs every frame past the threshold, so without them damage would repeat
    /// each frame.
    /// </summary>
    private bool IsboolAtt;
    private bool IsboolSkii1;

    /// <summary>
    /// Hp captured in Start and used as the slider's denominator.
    /// </summary>
    private float totalHp;
    private GameObject target;
    private Slider hpSlider;

    private float timer;

    /// <summary>
    /// True while no slow is active. SpeedAlter uses it to apply a slow only once.
    /// </summary>
    private bool Setspeed = true;

    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;

    public Animator Anima;
    private AnimatorStateInfo stateInfo;

    /// <summary>
    /// Filled in Start from children 1 to 3. SetColor shows exactly one of them.
    /// </summary>
    public GameObject[] Color = new GameObject[3];

    private float Speedtimer = 0;
    private float sd;
    bool SpeedtimerBool = false;

    public GameObject prefabs; // 预制体
    public Vector3 offset; // 位置偏移量
    public Transform canvasTransform;


    void Start()
    {

        // Taken before any damage. SetProperty called after Start changes hp but not totalHp, so
        // the slider ratio can exceed 1. For example, 150 scaled by 2 gives 300 / 150 = 2.
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        // If no object is named "My", target stays null and neither Move nor Attack acts on it.
        target = GameObject.Find("My");
        Anima = GetComponent<Animator>();
        // Starting at attackRateTime makes Update call Attack on the first frame after
        // ReachDestination sets useLaser.
        timer = attackRateTime;
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);

        canvasTransform = GameObject.Find("Canvasui").transform;

        // Child indices 1 to 3 are assumed to be the three colour variants. Child 0 is the one
        // that Move turns toward the camera.
        Color[0] = gameObject.transform.GetChild(1).gameObject;
        Color[1] = gameObject.transform.GetChild(2).gameObject;
        Color[2] = gameObject.transform.GetChild(3).gameObject;
        SetColor(0);
    }
    /// <summary>
    /// 设置颜色0红1green2black
    /// </summary>
    public void SetColor(int id)
    {
        // The id must be 0, 1 or 2, or indexing Color throws.
        foreach (var item in Color)
        {
            item.SetActive(false);
        }
        Color[id].SetActive(true);
    }


    public void SetProperty(int property)
    {
        // Multiplies by an integer. For example, hp 150 and Harm 10 with property 3 give 450 and
        // 30.
        hp = hp * property;
        Harm = Harm * property;
    }

    void Update()
    {
        // Move also calls UpdateAnim, so animation-driven damage and death run every frame even
        // when not moving.
        Move();

        // Debug shortcut: the A key deals 30 damage when GameManager's DebugSwitch is on.
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30);
        }


        if (useLaser)
        {
            timer = timer + Time.deltaTime;
            if (timer >= attackRateTime)
            {
                // Resetting to zero before Attack means Attack can push timer back to
                // attackRateTime to retry on the next frame.
                timer = 0f;
                Attack();
            }
        }


        //减速时间
        if (SpeedtimerBool == true)
        {
            Speedtimer += Time.deltaTime;
            if (Speedtimer >= SpeedattackRateTime)
            {
                // Passes the stored sd so the same amount that SpeedAlter subtracted is added
                // back.
                RestoreSpeed(sd);
            }
        }

        if (tag.Contains("Die"))
        {
            // Once tagged "Die", the Die bool is set again every frame.
            PlayAnim("Die");
        }
    }

    void Attack()
    {
        //是否拥有1技能射线
        if (IsSkill1)
        {
            // Random.Range on ints excludes the upper bound, so skillRoll is 1 to 100 and skillRoll <= 20 is a
            // 20% chance.
            int skillRoll = Random.Range(1, 101);
            
            if (skillRoll <= 20)
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以放技能");
                }
                
                // If target is null here, the method ends without resetting timer, so the next try
                // waits a full attackRateTime.
                if (target != null)
                {
                    PlayAnim("Skill1");
                    IsboolSkii1 = true;
                    return;
                }
            }
            else
            {
                if (target != null)
                {
                    PlayAnim("Attack1");
                    IsboolAtt = true;

                }
                else
                {
                    // Setting timer to attackRateTime makes the next Update call Attack again at
                    // once.
                    timer = attackRateTime;
                }
            }

        }
        else
        {
            if (target != null)
            {
                PlayAnim("Attack1");
                IsboolAtt = true;

            }
            else
            {
                timer = attackRateTime;
            }
        }



    }
    void Move()
    {


        // The step is capped at the remaining distance, so one frame never carries the enemy past
        // the target's position.
        if (move && target != null)
        {
            PlayAnim("Walk");
            //一直面向相机朝向
            transform.GetChild(0).rotation = Camera.main.transform.rotation;
            //朝向目标点
            Vector3 targetPos = target.transform.position;
            // Aims at a point YHight above the target. Translate along local forward then moves
            // along that aimed direction.
            transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
            //计算到达目标距离
            float distance = Vector3.Distance(transform.position, target.transform.position);
            //判断是否到达终点
            if (distance < TargetDistance)
            {
                // This frame's Translate still runs after ReachDestination, and walking stops from
                // the next frame.
                ReachDestination();
            }
            //移动
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));

        }
        UpdateAnim();
    }


    void ReachDestination()
    {
        useLaser = true;
        move = false;
        // Overrides the Walk bool that Move set, so the enemy idles until Attack starts a clip.
        PlayAnim("Idle");
        if (GameManager._Instance.DebugSwitch)
        {
            print("播放攻击动画开始攻击");
        }

    }

    void OnDestroy()
    {
    }

    public void TakeDamage(float damage)
    {

        // Hits after death are ignored, so the death sound and tag are applied once.
        if (hp <= 0)
        {
            return;
        }

        hp -= damage;
        // Each hit resets the tag, which the hp check below may replace with "Die".
        tag = "Enemy";
        // For example, totalHp 150 and a 30 damage hit from 150 give 120 / 150 = 0.8.
        hpSlider.value = hp / totalHp;

        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("bf", 80);
        }
        // Runs on the killing blow too.
        HurtText(damage);

    }
    public void HurtText(float damage)
    {
        // Floating numbers appear only while AndroidTouch reports UIBool.
        if (AndroidTouch._Instance.UIBool)
        {
            // 实例化预制体
            GameObject instance = GameObject.Instantiate(prefabs);
            // 设置位置
            instance.transform.position = Camera.main.WorldToScreenPoint(transform.position) + offset;
            // 设置文本
            instance.GetComponent<Text>().text = (damage * -1).ToString();
            // Parented after positioning, in screen coordinates taken from the enemy's world
            // position plus offset.
            instance.transform.SetParent(canvasTransform);
        }
    }


    void Die()
    {
        // With Energyprobability 30 the drop happens when dropRoll is 1 to 30, which is 30 of 100
        // rolls. A value of 0 never drops, and 100 or more always drops.
        int dropRoll = Random.Range(1, 101);
        GameObject EffectObj = GameObject.Instantiate(explosionEffect, new Vector3((this.transform.position.x + 0.5f), this.transform.position.y, transform.position.z), transform.rotation);
        if (dropRoll <= Energyprobability)
        {
            GameObject EnergyObj = GameObject.Instantiate(explosionenergy, transform.position, transform.rotation);
        }
        Destroy(gameObject);

    }

    public void PlayAnim(string name, float speed = 1)
    {
        Anima.speed = speed;
        // Clears the bool named after the playing clip before setting the new one. This relies on
        // parameters sharing clip names.
        Anima.SetBool((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name, false);
        Anima.SetBool(name, true);
    }

    void UpdateAnim()
    {

        if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Attack1"))
        {
            // Damage lands once, at 55% of the Attack1 clip.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55f)
            {
                if (IsboolAtt)
                {
                    target.GetComponent<My>().TakeDamage(Harm);
                    IsboolAtt = false;
                }
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                // Clearing the bool at 90% lets the animator leave the clip.
                Anima.SetBool("Attack1", false);
            }
        }
        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Skill1"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {

                if (IsboolSkii1)
                {
                    if (EnemybulletPrefab != null && target != null)
                    {
                        // At 40% of Skill1 a bullet is spawned at firePosition.
                        GameObject bullet = GameObject.Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);

                        bullet.BroadcastMessage("SetTarget", target.gameObject);
                        // Skill damage is Harm * 1.5 truncated to int. For example, Harm 11 gives 16.
                        // The bullet receives the target and harm through BroadcastMessage.
                        bullet.BroadcastMessage("SetHarm", (int)(Harm * 1.5));
                    }
                    else
                    {
                        // With no prefab or no target, the attack timer is refilled so Attack runs
                        // again next frame.
                        timer = attackRateTime;
                    }
                    IsboolSkii1 = false;
                }
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill1", false);
            }
        }
        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Skill2"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill2", false);
            }

        }
        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Skill3"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill3", false);
            }
        }

        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Defend"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Defend", false);
            }
        }
        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Die"))
        {
            // Reasserts the tag so Update keeps replaying Die, and Die runs at 90% of the clip.
            tag = "Die";
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Die();
            }
        }
    }

    public void SpeedAlter(float sde)
    {
        SpeedtimerBool = true;
        //减速是否已经被设置
        if (Setspeed == true)
        {
            // Only the first slow stores sd. Later calls while slowed ignore their sde and only
            // restart the timer.
            sd = sde;
            // Evaluates as speed minus sd. For example, speed 10 and sde 4 give 6, and
            // RestoreSpeed returns it to 10 after SpeedattackRateTime seconds.
            speed = speed * 1 - sd;
            Setspeed = false;
            SetColor(2);
        }
        else
        {
            Speedtimer = 0;
        }
    }
    /// <summary>
    /// 恢复减速
    /// </summary>
    public void RestoreSpeed(float sd)
    {
        // Restores speed using the sd that was subtracted and returns the colour to variant 0.
        speed = speed * 1 + sd;
        SetColor(0);
        // Clearing the timer and the flags lets a later SpeedAlter apply a fresh slow.
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
    }

}
