/*
 * Controls one ranged enemy that walks toward the object named "My" and, once closer than
 * TargetDistance, attacks on a timer. Update runs Move, which always calls UpdateAnim, and then
 * the attack timer, the slow timer and the death check. Attack picks the Attack1 or Skill1 clip
 * and sets a one-shot flag. UpdateAnim then uses the clip's normalized time to show and hide two
 * fire effects, deal damage once and clear the clip's bool. TakeDamage drives hp, the slider and
 * the "Die" tag. Die runs near the end of the Die clip and spawns the effects before destroying
 * the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//魔法雪人
public class Enemy5 : MonoBehaviour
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
    /// Cleared by ReachDestination and by death, and never set true again, so the enemy stops
    /// walking for good.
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

    [Header("是否拥有1技能喷火")]
    public bool IsSkill1;

    [Header("金币")]
    public GameObject explosionEffect;

    public GameObject explosionenergy;

    [Header("魔法掉落概率")]
    public int Energyprobability;

    /// <summary>
    /// Set by Attack and cleared by UpdateAnim after the hit, so each clip deals damage once
    /// although UpdateAnim checks every frame.
    /// </summary>
    private bool IsboolAtt;
    private bool IsboolSkii1;

    /// <summary>
    /// Hp captured in Start, used as the slider's denominator.
    /// </summary>
    private float totalHp;
    private GameObject target;
    private Slider hpSlider;

    private float timer;

    /// <summary>
    /// True while no slow is active, so SpeedAlter applies a slow only once.
    /// </summary>
    private bool Setspeed = true;

    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;

    public Animator Anima;
    private AnimatorStateInfo stateInfo;

    /// <summary>
    /// Filled in Start from children 1 to 3. SetColor shows exactly one.
    /// </summary>
    public GameObject[] Color = new GameObject[3];

    private float Speedtimer = 0;
    private float sd;
    bool SpeedtimerBool = false;

    public GameObject prefabs; // 预制体
    public Vector3 offset; // 位置偏移量
    public Transform canvasTransform;

    /// <summary>
    /// Fire effects shown during Skill1 (FirHuo) and Attack1 (SkillHuo). They are hidden in Start
    /// and again during Die.
    /// </summary>
    private GameObject FirHuo;
    private GameObject SkillHuo;


    void Start()
    {

        // Taken before any damage. SetProperty after Start changes hp but not totalHp, which
        // shifts the slider ratio.
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        // If nothing is named "My", target stays null and neither Move nor Attack acts on it.
        target = GameObject.Find("My");
        Anima = GetComponent<Animator>();
        // Starting at attackRateTime makes the first Attack happen on the first frame after
        // ReachDestination.
        timer = attackRateTime;
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);

        canvasTransform = GameObject.Find("Canvasui").transform;

        Color[0] = gameObject.transform.GetChild(1).gameObject;
        Color[1] = gameObject.transform.GetChild(2).gameObject;
        Color[2] = gameObject.transform.GetChild(3).gameObject;
        SetColor(0);

        // Child 21 must exist with at least two children, or this throws.
        FirHuo = gameObject.transform.GetChild(21).GetChild(0).gameObject;
        SkillHuo = gameObject.transform.GetChild(21).GetChild(1).gameObject;
        FirHuo.SetActive(false);
        SkillHuo.SetActive(false);
    }
    /// <summary>
    /// 设置颜色0红1green2black
    /// </summary>
    public void SetColor(int id)
    {
        foreach (var item in Color)
        {
            item.SetActive(false);
        }
        // The id must be 0, 1 or 2.
        Color[id].SetActive(true);
    }


    public void SetProperty(int property)
    {
        // For example, hp 150 and Harm 10 with property 2 give 300 and 20.
        hp = hp * property;
        Harm = Harm * property;
    }

    void Update()
    {
        Move();

        // Debug shortcut: the A key deals 30 damage while DebugSwitch is on.
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30);
        }


        if (useLaser)
        {
            timer = timer + Time.deltaTime;
            if (timer >= attackRateTime)
            {
                // Reset before Attack so Attack can refill timer to retry on the next frame.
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
                // Adds back the sd stored when the slow began.
                RestoreSpeed(sd);
            }
        }

        if (tag.Contains("Die"))
        {
            // Once tagged "Die", the Die bool is reasserted every frame.
            PlayAnim("Die");
        }
    }

    void Attack()
    {
        //是否拥有1技能喷火
        if (IsSkill1)
        {
            // skillRoll is 1 to 100. skillRoll <= 20 plays Attack1, and otherwise Skill1 plays.
            int skillRoll = Random.Range(1, 101);

            if (skillRoll <= 20)
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以放技能");
                }
                // A null target here skips the return and leaves timer at zero, so the retry waits
                // a full attackRateTime.
                if (target != null)
                {
                    PlayAnim("Attack1");
                    IsboolAtt = true;
                    return;
                }
            }
            else
            {
                if (target != null)
                {
                    PlayAnim("Skill1");
                    IsboolSkii1 = true;
                    return;
                }
                else
                {
                    timer = attackRateTime;
                }
            }
        }
        else
        {
            // Without IsSkill1, every attack uses the Skill1 clip.
            if (target != null)
            {
                PlayAnim("Skill1");
                IsboolSkii1 = true;
                return;
            }
            else
            {
                // Refilling the timer makes the next Update call Attack again at once.
                timer = attackRateTime;
            }
        }
    }
    void Move()
    {


        // The step is capped at the remaining distance, so a frame never overshoots the target
        // position.
        if (move && target != null)
        {
            PlayAnim("Walk");
            //一直面向相机朝向
            transform.GetChild(0).rotation = Camera.main.transform.rotation;
            //朝向目标点
            Vector3 targetPos = target.transform.position;
            // Aims at a point YHight above the target, and forward translation follows that
            // direction.
            transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
            //计算到达目标距离
            float distance = Vector3.Distance(transform.position, target.transform.position);
            //判断是否到达终点
            if (distance < TargetDistance)
            {
                // Translate still runs this frame, and walking stops from the next frame.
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

        // Unlike the death below, a hit after death replays the death steps and the sound and
        // returns before the hp change and HurtText.
        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("bf", 80);
            return;
        }

        hp -= damage;
        // Each hit resets the tag, and the check below may change it to "Die".
        tag = "Enemy";
        // For example, totalHp 150 and hp falling from 150 to 120 give 0.8.
        hpSlider.value = hp / totalHp;

        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("bf", 80);
        }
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
            instance.transform.SetParent(canvasTransform);
        }
    }


    void Die()
    {
        // The drop happens when dropRoll is at most Energyprobability. For example, 25 gives a 25
        // in 100 chance.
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
        // Turns off the bool named after the current clip before setting the new one. Parameters
        // must share clip names.
        Anima.SetBool((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name, false);
        Anima.SetBool(name, true);
    }

    void UpdateAnim()
    {

        if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Attack1"))
        {
            // SkillHuo shows from 40% to 63% of Attack1. Both checks run each frame, so after 63%
            // it is turned on and then off again within the same frame.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                //发射二技能火
                SkillHuo.SetActive(true);
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.63f)
            {
                SkillHuo.SetActive(false);
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55f)
            {
                if (IsboolAtt)
                {
                  
                    // Subtracts 1.5 from Harm. For example, Harm 10 deals 8.5 once, at 55% of the
                    // clip.
                    target.GetComponent<My>().TakeDamage(Harm-1.5f);
                    IsboolAtt = false;
                }
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                // Clearing the bool at 90% lets the animator leave Attack1.
                Anima.SetBool("Attack1", false);
            }
        }
        else if ((Anima.GetCurrentAnimatorClipInfo(0)[0]).clip.name.Equals("Skill1"))
        {
            // FirHuo shows from 20% to 80% of Skill1 by the same on-then-off pattern.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f)
            {
                //发射一技能火
                FirHuo.SetActive(true);
            }
             
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
            {
                FirHuo.SetActive(false);
            }

            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f)
            {

                if (IsboolSkii1)
                {
                    // Full Harm lands once, at 60% of Skill1.
                    target.GetComponent<My>().TakeDamage(Harm);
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
            // Both fire effects are hidden while dying, and Die runs at 80% of the clip.
            tag = "Die";
            SkillHuo.SetActive(false);
            FirHuo.SetActive(false);
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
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
            // Only the first call stores sd. Repeat calls while slowed ignore sde and only restart
            // the timer.
            sd = sde;
            // Evaluates as speed minus sd. For example, 10 with sde 3 gives 7, restored to 10
            // after SpeedattackRateTime seconds.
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
        // Restores speed using the sd that was subtracted, switches back to colour 0 and clears
        // the slow state.
        speed = speed * 1 + sd;
        SetColor(0);
        // Clearing the timer and the flags allows a later SpeedAlter to slow again.
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
    }

    
}
