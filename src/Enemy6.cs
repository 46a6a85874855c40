/*
 * Drives one enemy that walks toward the object named "My", stops once it is closer than
 * TargetDistance, and then attacks on a timer until it is killed. Update calls Move, and Move
 * calls UpdateAnim every frame. UpdateAnim reads the current clip and its progress to land melee
 * damage, fire the Skill1 shot, clear finished animation bools and finally call Die. The move and
 * useLaser flags hand control from walking to attacking, and the "Die" tag hands it to the death
 * path. SpeedAlter and RestoreSpeed share sd, Setspeed and Speedtimer to run one timed slow at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy6 : MonoBehaviour
{
    public static Turret _Instance;

    [Header("离地高度")] public float YHight;

    [Header("敌人子弹")] public GameObject EnemybulletPrefab;

    [Header("敌人攻击距离")] public float TargetDistance;

    [Header("开火位置")] public Transform firePosition;
    [Header("子弹伤害")] public int Harm;
    [Header("速度")] public float speed = 10f;

    [Header("血量")] public float hp = 150f;

    [Header("攻速")] public float attackRateTime = 1f;

    [Header("是否可以攻击")] public bool useLaser = false;

    /// <summary>
    /// Set when Attack1 starts and cleared by UpdateAnim after it applies damage, so each swing
    /// hits at most once; IsboolSkii1 below does the same for the Skill1 shot.
    /// </summary>
    private bool IsboolAtt;
    private bool IsboolSkii1;

    [Header("金币")] public GameObject explosionEffect;
    public GameObject explosionenergy;

    /// <summary>
    /// Compared with a roll of 1 to 100 in Die, so it works as a percentage: 0 never drops energy,
    /// 100 always does, and 30 drops it on 30 of 100 rolls.
    /// </summary>
    [Header("魔法掉落概率")] public int Energyprobability;

    /// <summary>
    /// Snapshot of hp taken in Start and used as the health bar's denominator; SetProperty changes
    /// hp but not this value, so it only affects the bar if it runs before Start.
    /// </summary>
    private float totalHp;
    private GameObject target;
    private Slider hpSlider;
    /// <summary>
    /// Start presets this to attackRateTime, so the first Attack fires on the first frame after
    /// ReachDestination.
    /// </summary>
    private float timer = 0f;

    public Animator Anima;
    private AnimatorStateInfo stateInfo; //状态信息

    private float Speedtimer;
    private float sd;
    private bool SpeedtimerBool;

    public GameObject prefabs; //UI预制体
    public Vector3 offset; //与目标的偏移量

    public Transform canvasTransform;

    private bool move = true;
    private bool Setspeed = true;


    [Header("减速时间")] public float SpeedattackRateTime = 2f;
    [Header("是否拥有1技能尾刺")] public bool IsSkill1;

    public GameObject[] Color = new GameObject[3];

    // Use this for initialization
    void Start()
    {
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        // Looked up by name once; if no object is named "My", target stays null and Move and
        // Attack skip their target work.
        target = GameObject.Find("My");
        Anima = gameObject.GetComponent<Animator>();
        timer = attackRateTime;
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);

        canvasTransform = GameObject.Find("Canvasui").transform;
        Color[0] = gameObject.transform.GetChild(1).gameObject;
        Color[1] = gameObject.transform.GetChild(2).gameObject;
        Color[2] = gameObject.transform.GetChild(3).gameObject;
 
        SetColor(0);
    }

    /// <summary>
    /// Hides all three entries and then shows Color[id], so id must be 0, 1 or 2 and every slot
    /// must be filled; this class uses 0 normally and 2 while slowed.
    /// </summary>
    public void SetColor(int id)
    {
        foreach (var item in Color)
        {
            item.SetActive(false);
        }
        Color[id].SetActive(true);
    }

    /// <summary>
    /// Scales health and damage by an integer factor, e.g. property 2 turns hp 150 into 300 and
    /// Harm 10 into 20.
    /// </summary>
    public void SetProperty(int property)
    {
        hp = hp * property;
        Harm = Harm * property;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            TakeDamage(30f);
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
            PlayAnim("Die", 1f);
        }

    }

    void Attack()
    {
        if (IsSkill1)
        {
            // Random.Range with int bounds excludes the upper bound, so the roll is 1 to 100 and
            // 20 of those values, a 20 percent chance, choose Skill1.
            int skillRoll = Random.Range(1, 101);
            if (skillRoll <= 20)
            {
                if (GameManager._Instance.DebugSwitch)
                {
                    print("可以放技能");
                }

                if (target != null)
                {

                    PlayAnim("Skill1", 1f);
                    IsboolSkii1 = true;
                }
            }
            else
            {
                if (target != null)
                {
                    PlayAnim("Attack1", 1f);
                    IsboolAtt = true;
                }
                else
                {
                    timer = attackRateTime;
                }
            }
        }
        else
        {
            if (target != null)
            {
                PlayAnim("Attack1", 1f);
                IsboolAtt = true;
               
            }
            else
            {
                timer = attackRateTime; 
            }
        }
    }


    private void Move()
    {
        if (move)
        {
            if (target != null)
            {
                PlayAnim("Walk", 1f);
                transform.GetChild(0).rotation = Camera.main.transform.rotation;
                Vector3 targetPos = target.transform.position;
                transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
                float distance = Vector3.Distance(transform.position, target.transform.position);
                if (distance < TargetDistance)
                {
                    ReachDestination();
                }

                // The step is capped at the remaining distance so the enemy never passes the
                // target: at speed 10 and 0.02 s per frame the step is 0.2, but with 0.1 left it
                // moves 0.1. The step is still taken on the frame that ReachDestination stops
                // movement.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
            }
        }
        UpdateAnim();
    }

    private void ReachDestination()
    {
        //开启激光并且移动终止
        useLaser = true;
        move = false;
        PlayAnim("Idle", 1f);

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
        // Hits after death are ignored, so the death sequence starts only once.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        tag = "Enemy";
        // Example: with totalHp 150, a 30 damage hit from full leaves 120 and sets the bar to 0.8.
        hpSlider.value = hp / totalHp;
        if (hp <= 0)
        {
            PlayAnim("Die", 1f);
            useLaser = false;
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("bf", 80f);

        }
        HurtText(damage);
    }

    public void HurtText(float damage)
    {
        if (AndroidTouch._Instance.UIBool)
        {
            GameObject pop = Instantiate(this.prefabs); //在画布上生成预制体实例
            pop.transform.position = Camera.main.WorldToScreenPoint(transform.position) + this.offset; //摄像机将世界空间的位置转换为屏幕位置
            // Shows the damage negated, so 30 displays as -30; SetParent below keeps world
            // position by default, so the screen position set above survives the reparenting.
            pop.GetComponent<Text>().text = (-damage).ToString();
            pop.transform.SetParent(canvasTransform); //初始化实例的父节点
        }
    }

    private void Die()
    {

        int dropRoll = Random.Range(1, 101);
        //金币
        GameObject exp = Instantiate(explosionEffect, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z), transform.rotation);
        if (dropRoll <= Energyprobability)
        {
            //生成粒子
            GameObject ex = Instantiate(explosionenergy, transform.position, transform.rotation);
        }

        Destroy(gameObject);
    }




    /// <summary>
    /// Clears the bool named after the clip now playing on layer 0 and sets the bool for name, so
    /// animator parameters must share their clips' names; speed sets the whole animator's playback
    /// rate.
    /// </summary>
    public void PlayAnim(string name, float speed = 1.0f)
    {
        Anima.speed = speed;
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }


    private void UpdateAnim()
    {
        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))
        {
            // Damage lands at 55 percent of the swing; IsboolAtt makes it happen once per Attack
            // even though this check passes on many frames.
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
                Anima.SetBool("Attack1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill1"))
        {
            // The shot spawns once at 40% of the clip and deals 1.5 times Harm, truncated to
            // int.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                if (IsboolSkii1)
                {
                    // Without a prefab or a target no shot spawns, and the timer is preset so
                    // Update calls Attack again on the next frame; the latch is cleared either
                    // way.
                    if (EnemybulletPrefab != null && target != null)
                    {
                        GameObject bullObj = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);
                        bullObj.BroadcastMessage("SetTarget", target.gameObject);
                        bullObj.BroadcastMessage("SetHarm", (int)(Harm * 1.5));
                    }
                    else
                    {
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
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill2"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill2", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Skill3"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Skill3", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Defend"))
        {
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Defend", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Die"))
        {
            tag = "Die";
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Die();
            }
        }

    }


    /// <summary>
    /// Starts or extends a slow. The first call stores sde in sd and lowers speed by it; while that
    /// slow is active, later calls only reset Speedtimer, so the duration restarts but the amount
    /// stays the same.
    /// </summary>
    public void SpeedAlter(float sde)
    {
        SpeedtimerBool = true;
        if (Setspeed)
        {
            sd = sde;
            // speed * 1 - sd is speed minus sd, so speed 10 with sd 3 becomes 7.
            speed = speed * 1 - sd;
            Setspeed = false;

            //粒子特效
            SetColor(2);
        }
        else
        {
            Speedtimer = 0f;
        }

    }

    public void RestoreSpeed(float sd)
    {
        // Adds back the stored sd, the amount the first slow subtracted (a later SpeedAlter with a
        // different value leaves it), so speed ends up where it started.
        speed = speed * 1 + sd;

        // Example: 7 plus the stored 3 gives back 10; the flags below are reset so the next
        // SpeedAlter applies a fresh slow.
        SetColor(0);
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
    }




}
