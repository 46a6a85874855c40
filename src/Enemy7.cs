/*
 * Runs one enemy that walks to the object named "My", halts within TargetDistance and then attacks
 * it every attackRateTime seconds until it is killed. Update drives Move, which calls UpdateAnim
 * each frame. The move and useLaser flags switch the enemy from chasing to attacking, and the
 * "Die" tag routes it into the death clip, after which Die spawns drops and destroys it. Each
 * attack both launches a projectile and plays a swing that applies Harm itself. One slow at a time
 * is tracked through sd, Setspeed and Speedtimer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy7 : MonoBehaviour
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
    /// Latch set by Attack and cleared in UpdateAnim once the swing has dealt Harm, so each attack
    /// damages through the swing at most once.
    /// </summary>
    private bool IsboolAtt;


    [Header("金币")] public GameObject explosionEffect;
    public GameObject explosionenergy;

    [Header("魔法掉落概率")] public int Energyprobability;

    /// <summary>
    /// Captured from hp in Start; TakeDamage divides by it for the health bar, e.g. 120 of 150
    /// gives 0.8.
    /// </summary>
    private float totalHp;
    private GameObject target;
    private Slider hpSlider;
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

    public GameObject[] Color = new GameObject[3];

    // Use this for initialization
    void Start()
    {
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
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

    public void SetColor(int id)
    {
        foreach (var item in Color)
        {
            item.SetActive(false);
        }
        Color[id].SetActive(true);
    }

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

        // With attackRateTime 1 the timer must build up one second between attacks; it is zeroed
        // before Attack so a call with no target, which sets it back to attackRateTime, retries on
        // the next frame.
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
            else
            {
                // While the slow is still running, SetColor(2) is applied every frame, not only
                // when SpeedAlter first runs.
                SetColor(2);
            }
        }

        if (tag.Contains("Die"))
        {
            PlayAnim("Die", 1f);
        }


    }


 

    void Attack()
    {
        // The projectile is handed Harm through SetHarm, and the Attack1 swing started below also
        // applies Harm directly at 55 percent of its clip.
        if (EnemybulletPrefab != null && target != null)
        {
           GameObject bullObj = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);
             bullObj.BroadcastMessage("SetTarget", target.gameObject);
            bullObj.BroadcastMessage("SetHarm", Harm);
        }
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

                // Moves along the facing set by LookAt, by at most the remaining distance, so at
                // speed 10 and 0.02 s per frame it steps 0.2 unless less than that is left.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
            }
        }
        // Called even after move turns false, so attack damage and the death clip are still
        // handled once the enemy has stopped.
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
        // An hp at or below zero returns at once, so extra hits cannot restart the death sequence;
        // the killing blow stops movement and attacks and sets the "Die" tag that Update and
        // UpdateAnim follow.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        tag = "Enemy";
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
        // Popups appear only while AndroidTouch._Instance.UIBool is true, and they show the damage
        // negated, e.g. -30.
        if (AndroidTouch._Instance.UIBool)
        {
            GameObject pop = Instantiate(this.prefabs); //在画布上生成预制体实例
            pop.transform.position = Camera.main.WorldToScreenPoint(transform.position) + this.offset; //摄像机将世界空间的位置转换为屏幕位置
            pop.GetComponent<Text>().text = (-damage).ToString();
            pop.transform.SetParent(canvasTransform); //初始化实例的父节点
        }
    }

    private void Die()
    {

        int dropRoll = Random.Range(1, 101);

        //金币
        GameObject exp = Instantiate(explosionEffect, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z), transform.rotation);


        // dropRoll runs 1 to 100, so Energyprobability is a percentage chance of spawning
        // explosionenergy.
        if (dropRoll <= Energyprobability)
        {
            //生成粒子
            GameObject ex = Instantiate(explosionenergy, transform.position, transform.rotation);
        }

        Destroy(gameObject);

    }




    public void PlayAnim(string name, float speed = 1.0f)
    {
        Anima.speed = speed;
        // Turns off the bool named after the current layer 0 clip before setting the new one, so
        // each clip needs a bool parameter with the same name.
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }


    private void UpdateAnim()
    {
        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))
        {
            // Harm is applied once the swing passes 55 percent; clearing IsboolAtt stops later
            // frames of the same clip from applying it again.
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
    /// The first call stores sde and lowers speed by it, e.g. 10 becomes 7 for 3; calls during an
    /// active slow only restart Speedtimer, and RestoreSpeed adds sd back when SpeedattackRateTime
    /// elapses.
    /// </summary>
    public void SpeedAlter(float sde)
    {
        SpeedtimerBool = true;
        if (Setspeed)
        {
            sd = sde;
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
        // Restores with the stored sd, the amount subtracted.
        speed = speed * 1 + sd;

        SetColor(0);
        Speedtimer = 0;
        Setspeed = true;
        SpeedtimerBool = false;
    }




}
