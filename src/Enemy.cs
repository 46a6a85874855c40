/*
 * Controls an enemy that walks toward the object named My, attacks it on a timer once within
 * TargetDistance, and dies through an animation. Update runs the walk step, the attack timer, the
 * slow countdown and a check of the object's tag. UpdateAnim, called from Move every frame, reads
 * the current clip to apply damage partway through attack clips and to call Die near the end of
 * the Die clip. PlayAnim assumes Animator bool parameters share their clip names. Other code
 * drives the enemy through SetProperty, TakeDamage and SpeedAlter, and SetColor switches among
 * three child objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    [Header("速度")]
    public float speed = 10f;
    [Header("离地高度")]
    public float YHight;
    [Header("血量")]
    public float hp = 150;
    private float totalHp;
    [Header("敌人子弹")]
    public GameObject EnemybulletPrefab;
    public GameObject explosionEffect;
    public GameObject explosionenergy;
    [Header("魔法掉落概率")]
    public int Energyprobability;
    private GameObject target;
    private Slider hpSlider;
    private bool move = true;
    [Header("敌人攻击距离")]
    public float TargetDistance;
    public static Turret _Instance;
    private float timer;
    [Header("攻速")]
    public float attackRateTime = 1f;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("子弹伤害")]
    public int Harm;
    public bool useLaser;
    public bool Diebool;//受伤使用
    private bool IsboolAtt;//普通攻击
    private bool IsboolSkii1;//技能1
    private bool IsboolSkii3;//技能3
    private bool Setspeed = true;
    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;
    private float Speedtimer;
    private float sd;
    private bool SpeedtimerBool;
    [Header("是否拥有1技能左右拳")]
    public bool IsSkill1;
    [Header("是否拥有2技能跳拳")]
    public bool IsSkill2;
    public GameObject prefabs;//预设体
    public Vector3 offset;//UI偏移量
    public Transform canvasTransform;//画布
    public Animator Anima;
    private AnimatorStateInfo stateInfo;

    public GameObject[] Colors = new GameObject[3];
    void Start()
    {
        // totalHp is captured here, so a SetProperty call made before Start runs counts toward the
        // health bar's full value.
        totalHp = hp;      
        hpSlider = GetComponentInChildren<Slider>();
        target = GameObject.Find("My");
        Anima = GetComponent<Animator>();
        // Starting the timer full makes the first attack happen on the first frame after the enemy
        // stops.
        timer = attackRateTime;
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);
        canvasTransform = GameObject.Find("Canvasui").transform;
        // Index 0 is shown at start and after a slow ends; index 2 is shown while slowed.
        Colors[0] = gameObject.transform.GetChild(1).gameObject;
        Colors[1] = gameObject.transform.GetChild(2).gameObject;
        Colors[2] = gameObject.transform.GetChild(3).gameObject;
        SetColor(0);
    }

    public void SetColor(int id)
    {
        foreach (var item in Colors)
        {
            item.SetActive(false);
        }
        Colors[id].SetActive(true);
    }
    /// <summary>
    /// 波次属性
    /// </summary>
    /// <param name="property"></param>
    public void SetProperty(int property)
    {
        // Wave scaling multiplies both values. For example, hp 150 and Harm 10 with property 3
        // become 450 and 30.
        hp = hp * property;
        Harm = Harm * property;
    }
    void Update()
    {
        Move();
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30);
        }
        if (useLaser)
        {
            timer += Time.deltaTime;
            if (timer >= attackRateTime)
            {
                timer = 0f;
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
        // Once the tag holds Die, the Die state is requested again every frame until Die removes
        // the object.
        if (tag.Contains("Die"))
        {
            PlayAnim("Die");
        }
    }

    void Attack()
    {
        if (IsSkill1|| IsSkill2)
        {
            // A roll of 1 to 100 that is 20 or less starts a skill, giving a 20% chance per
            // attack.
            int skillRoll = UnityEngine.Random.Range(1, 101);
            if (skillRoll <= 20)
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以放技能");
                }
                // The integer Range excludes 3, so the choice is 1 or 2 with even odds. Choice 2
                // prefers Skill3 and choice 1 prefers Skill1; each falls back to the other skill
                // the enemy has.
                int skillChoice = UnityEngine.Random.Range(1, 3);
                if (skillChoice==2)
                {
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("放一技能");
                    }
                    
                    if (IsSkill2)
                    {
                        if (target != null)
                        {
                            PlayAnim("Skill3");
                            IsboolSkii3 = true;
                            return;
                        }
                    }
                    else
                    {
                        if (IsSkill1)
                        {
                            if (target != null)
                            {
                                PlayAnim("Skill1");
                                IsboolSkii1 = true;
                                return;
                            }
                        }                    
                       
                    }                   
                }else
                {
                    if (GameManager._Instance.DebugSwitch)
                    {
                        print("放二技能");
                    }
                    if (IsSkill1)
                    {
                        if (target != null)
                        {
                            PlayAnim("Skill1");
                            IsboolSkii1 = true;
                           return;
                        }
                    }
                    else
                    {
                        if (IsSkill2)
                        {
                            if (target != null)
                            {
                                PlayAnim("Skill3");
                                IsboolSkii3 = true;
                                return;
                            }
                        }
                    }
                   
                }
            }
        }
        // Reached only when no skill started. Ranged enemies spawn a bullet and pass it the target
        // and damage by message; others start Attack1, whose damage UpdateAnim applies later.
        if (EnemybulletPrefab != null && target != null)
        {
            GameObject bullObj = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);
            bullObj.BroadcastMessage("SetTarget", target.gameObject);
            bullObj.BroadcastMessage("SetHarm", Harm);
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
                // With no target, the timer is refilled so Update tries again next frame instead
                // of waiting a full interval.
                timer = attackRateTime;
            }           
        }
    }

    void Move()
    {
        if (move)
        {
            if (target != null)
            {
                PlayAnim("Walk");

                // Child 0 is given the main camera's rotation so it stays turned toward the view.
                transform.GetChild(0).rotation = Camera.main.transform.rotation;

                Vector3 targetPos = target.transform.position;
                transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
                float dist = Vector3.Distance(transform.position, target.transform.position);
                // Coming within TargetDistance switches from walking to attacking. The step below
                // still runs once in this frame.
                if (dist < TargetDistance)
                {
                    ReachDestination();
                }
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dist));
            }
        }
        UpdateAnim();
    }

    private void ReachDestination()
    {
        useLaser = true;
        move = false;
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
        // Hits on an enemy already at zero hp or below are ignored, so the death branch runs only
        // once.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        // Resetting the tag to Enemy clears any claim a projectile made by retagging this object.
        tag = "Enemy";
        // The slider shows remaining health as a fraction; for example, 75 of 150 gives 0.5.
        hpSlider.value = hp / totalHp;

        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            Diebool = true;
            // The Die tag lets Update and UpdateAnim keep the Die animation going until Die is
            // called.
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("st",80f);
        }
        HurtText(damage);
    }
    
    public void HurtText(float damage)
    {
        if (AndroidTouch._Instance.UIBool)
        {
            //实例化UI预设体
            GameObject go = Instantiate(prefabs);
            //设置UI的世界坐标，与目标相同
            go.transform.position = Camera.main.WorldToScreenPoint(transform.position) + offset;
            // The hit is shown as a negative number, so damage 30 displays -30.
            go.GetComponent<Text>().text = (-damage) + "";
            //设置父物体
            go.transform.SetParent(canvasTransform);
        }
    }

    private void Die()
    {
        // The energy drop uses a percent roll. For example, Energyprobability 30 drops energy when
        // the roll of 1 to 100 is 30 or less.
        int dropRoll = UnityEngine.Random.Range(1, 101);
        GameObject exp = Instantiate(explosionEffect, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z), transform.rotation);
        if (dropRoll <= Energyprobability)
        {
            GameObject energy = Instantiate(explosionenergy, transform.position, transform.rotation);
        }
        
        Destroy(gameObject);
    }

    #region 动画
    public void PlayAnim(string name, float speed = 1f)
    {
        Anima.speed = speed;
        // Clears the bool named after the clip now playing, then sets the requested one. Repeating
        // the same request, as Move does with Walk, just clears and sets that bool again.
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }

    void UpdateAnim()
    {
        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))
        {
            // IsboolAtt is set when the attack starts and cleared after the hit. This makes damage
            // land once per attack, past the clip's midpoint, instead of every frame after it.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f && IsboolAtt)
            {
                target.GetComponent<My>().TakeDamage(Harm);
                IsboolAtt = false;
            }
            // Past 90% of the clip its bool is cleared, so the attack is no longer requested.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Attack1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill1")
        {
            // Skill1 deals double Harm once 60% of the clip has played; Skill3 below deals triple.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f && IsboolSkii1)
            {
                target.GetComponent<My>().TakeDamage(Harm*2);
                IsboolSkii1 = false;
            }
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill2")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill2", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill3")
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f && IsboolSkii3)
            {
                target.GetComponent<My>().TakeDamage(Harm * 3);
                IsboolSkii3 = false;
            }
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
            // While the Die clip plays, the tag is held at Die. Die runs once 90% of the clip has
            // played.
            tag = "Die";
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Die();
            }
        }
    }
    #endregion
    public void SpeedAlter(float sde)
    {
        // The first hit subtracts sde and keeps it in sd. For example, speed 10 hit by 3 becomes
        // 7, and RestoreSpeed adds the 3 back after SpeedattackRateTime.
        SpeedtimerBool = true;
        if (Setspeed)
        {
            sd = sde;
            speed = speed * 1f - sd;
            Setspeed = false;
            SetColor(2);
        }
        else
        {
            // Hits while already slowed do not stack; they only restart the countdown. The slow
            // therefore ends SpeedattackRateTime after the last hit.
            Speedtimer = 0f;
        }
    }
    public void RestoreSpeed(float sd)
    {
        // Adds back the stored sd, the amount the first hit subtracted, restoring the original
        // speed.
        speed = speed * 1f + sd;
        SetColor(0);
        Speedtimer = 0f;
        Setspeed = true;
        SpeedtimerBool = false;
    }
}
