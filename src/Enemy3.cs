/*
 * Drives one enemy that walks toward the scene object named "My", stops within range and then acts
 * on a timer. With IsSkill1 it stops within 7 units and plays Skill1, which fires a bullet with
 * boosted damage at 40% of the clip. Otherwise it stops within TargetDistance and plays Attack1,
 * whose hit lands at 45%. Update runs Move, which always ends in UpdateAnim, then the attack timer
 * and the slow timer. TakeDamage lowers hp and, at zero, tags the object "Die"; UpdateAnim then
 * calls Die to spawn drops and destroy it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Enemy3 : MonoBehaviour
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

    [Header("是否拥有1技能喷吐")]
    public bool IsSkill1;

    [Header("金币")]
    public GameObject explosionEffect;
    public GameObject explosionenergy;

    [Header("魔法掉落概率")]
    public int Energyprobability;
    /// <summary>
    /// Armed by Attack and consumed in UpdateAnim, so each Attack1 clip hits only once.
    /// </summary>
    private bool IsboolAtt = false;
    /// <summary>
    /// Armed when Skill1 starts and cleared after the bullet check at 40%, so each Skill1 clip
    /// fires at most once.
    /// </summary>
    private bool IsboolSkii1 = false;
    bool move = true;
    float totalHp;
    GameObject target;
    Slider hpSlider;
    private float timer;
    public Animator Anima;
    private AnimatorStateInfo stateInfo;

    [Header("减速时间")]
    public float SpeedattackRateTime = 3f;
    private float Speedtimer;
    private float sd;
    private bool SpeedtimerBool;
    /// <summary>
    /// True when no slow is applied; SpeedAlter clears it and RestoreSpeed sets it again.
    /// </summary>
    private bool Setspeed = true;

    public GameObject prefabs;
    public Vector3 offset = new Vector3(0, 0, 0);
    public Transform canvasTransform;

    public GameObject[] Color = new GameObject[3];
    void Start()
    {
        totalHp = hp;
        hpSlider = GetComponentInChildren<Slider>();
        target = GameObject.Find("My");
        // Starting the timer full makes the first Attack fire on the first frame useLaser is true.
        timer = attackRateTime;
        Anima = this.GetComponent<Animator>();
        stateInfo = Anima.GetCurrentAnimatorStateInfo(0);
        canvasTransform= GameObject.Find("Canvasui").transform;
        Color[0] = this.gameObject.transform.GetChild(1).gameObject;
        Color[1] = this.gameObject.transform.GetChild(2).gameObject;
        // Children 1 to 3 are the color variants, so the object needs at least four children;
        // child 0 is turned to face the camera in Move.
        Color[2] = this.gameObject.transform.GetChild(3).gameObject;
        SetColor(0);
    }

    /// <summary>
    /// Hides all three variants, then shows index id. An id outside 0..2 throws after all are
    /// hidden.
    /// </summary>
    public void SetColor(int id)
    {
        foreach (GameObject item in Color)
        {
            item.SetActive(false);
        }
        Color[id].SetActive(true);
    }


    /// <summary>
    /// 设置属性
    /// </summary>
    /// <param name="property"></param>
    public void SetProperty(int property)
    {
        // totalHp is copied in Start, so the health bar only treats the scaled hp as full if this
        // runs before Start.
        hp = hp * property;
        Harm = Harm * property;
    }

    void Update()
    {
        Move();
        if (Input.GetKeyDown(KeyCode.A) && GameManager._Instance.DebugSwitch)
        {
            // Debug key, only with DebugSwitch on: slows every Enemy3 by 0.3 for
            // SpeedattackRateTime seconds.
            SpeedAlter(0.3f);
        }
        if (useLaser)
        {
            timer += Time.deltaTime;
            if (timer >= attackRateTime)
            {
                // Resetting to zero drops leftover time, so there is at most one Attack per
                // attackRateTime.
                timer = 0f;
                Attack();
            }
        }
        //减速时间判定
        if (SpeedtimerBool)
        {
            Speedtimer += Time.deltaTime;
            if (Speedtimer>= SpeedattackRateTime)
            {
                // Passes the stored amount from the first SpeedAlter call, so exactly that amount
                // is added back.
                RestoreSpeed(sd);
            }
        }
        // Runs every frame after death, so Die stays selected until UpdateAnim destroys the
        // object.
        if (tag.Contains("Die"))
        {
            PlayAnim("Die");
        }
    }
    void Attack()
    {
        if (IsSkill1)
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("可以放技能");
            }
            if (target != null)
            {
                //播放攻击动画
                //伤害判定
                PlayAnim("Skill1");
                // The bullet is spawned later, in UpdateAnim, at 40% of the Skill1 clip.
                IsboolSkii1 = true;
            }
            else
            {
                // With no target the timer stays full, so Attack is retried on the next frame.
                timer = attackRateTime;
            }

        }
        else if (target != null)
        {
            //播放攻击动画
            //伤害判定
            PlayAnim("Attack1");
            IsboolAtt = true;
        }
        else
        {
            timer = attackRateTime;
        }
    }
    void Move()
    {
        if (move && target != null)
        {
            // Called every frame while moving; it clears the current clip's bool and selects Walk.
            PlayAnim("Walk");
            transform.GetChild(0).rotation = Camera.main.transform.rotation;
            Vector3 targetPos = target.transform.position;
            //让自己的坐标朝向目标坐标
            transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
            //获取距离
            float distance = Vector3.Distance(transform.position, target.transform.position);
            //皮薄远程
            if (IsSkill1)
            {
                // The stop range is fixed at 7 for this mode, and TargetDistance is ignored.
                if (distance < 7)
                {
                    ReachDestination();
                }
            }
            else
            {
                if (distance < TargetDistance)
                {
                    ReachDestination();
                }
            }

            // The step is capped at the remaining distance so the enemy never moves past the
            // target.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
        }
        UpdateAnim();
    }
    void ReachDestination()
    {
        useLaser = true;
        move = false;//停止移动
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
        // For example, 150 total hp after a 30 damage hit gives 0.8.
        hpSlider.value = hp / totalHp;
        if (hp <= 0)
        {
            PlayAnim("Die");
            useLaser = false;
            tag = "Die";
            move = false;
            Audioman.Instance.OnPlay("She", 80);
        }
        HurtText(damage);
    }
    public void HurtText(float damage)
    {
        if (AndroidTouch._Instance.UIBool)
        {
            GameObject go = Instantiate(prefabs);
            // Screen position plus offset, in pixels; SetParent below keeps it because the world
            // position is kept by default.
            go.transform.position = Camera.main.WorldToScreenPoint(this.transform.position) + offset;
            if (GameManager._Instance.DebugSwitch)
                Debug.Log("物体转化后的屏幕坐标" + Camera.main.WorldToScreenPoint(this.transform.position));
            if (GameManager._Instance.DebugSwitch)
                Debug.Log("Text控件的屏幕坐标" + go.transform.position);
            go.GetComponent<Text>().text = (-damage).ToString();
            go.transform.SetParent(canvasTransform);
        }
    }

    private void Die()
    {
        // The roll is 1..100; with Energyprobability 25, rolls 1..25 spawn energy.
        int dropRoll = Random.Range(1, 101);
        GameObject fx = Instantiate(
            explosionEffect,
           new Vector3(transform.position.x+0.5f, transform.position.y, transform.position.z),
            transform.rotation
            );
        if (dropRoll <= Energyprobability)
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
        Anima.speed = speed;
        // Clears the bool named after the current clip, so bool parameters must share the clip
        // names. Layer 0 must have a clip playing, or the [0] index throws.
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
            // The target is hit once, after 45% of the clip; IsboolAtt prevents repeats.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f && IsboolAtt == true)
            {
                target.GetComponent<My>().TakeDamage(Harm);
                IsboolAtt = false;
            }
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Anima.SetBool("Attack1", false);
            }
        }
        else if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Skill1")
        {
            // Fires only once per clip, after 40% of the clip, while IsboolSkii1 is still set.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f&& IsboolSkii1 == true)
            {
                if (EnemybulletPrefab != null && target != null)
                {
                    //Calculate the bullet origin (world space) and rotation
                    GameObject skillShot = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);//产生 子弹
                    skillShot.BroadcastMessage("SetTarget", target.gameObject);                             //设置 子弹目标
                    // Harm*1.1 is truncated to int, the type the bullet's SetHarm receiver
                    // takes.
                    skillShot.BroadcastMessage("SetHarm", (int)(Harm*1.1));
                }
                else
                {
                    // With no bullet or target the attack timer is filled, so Attack runs again
                    // next frame.
                    timer = attackRateTime;
                }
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
        // Only the first call slows; later calls while slowed restart Speedtimer and keep the
        // first amount.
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
        // Adds back the amount subtracted by the first SpeedAlter call, returning speed to its
        // value before the slow.
        speed = speed * 1 + sd;
        SetColor(0);
        Speedtimer = 0f;
        Setspeed = true;
        SpeedtimerBool = false;
    }
}
