/*
 * Controls an enemy that walks toward the object named My, stops within TargetDistance, and then
 * attacks on a timer until killed. Update handles movement, the attack timer, the slow countdown
 * and the Die tag. UpdateAnim, called from Move, applies melee damage partway through Attack1 and
 * calls Die near the end of the Die clip. Each attack can both fire a bullet prefab and start the
 * Attack1 clip. Other code drives the enemy through SetProperty, TakeDamage and SpeedAlter, and
 * SetColor switches among three child objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy10 : MonoBehaviour
{
    public static Turret _Instance;
    [Header("速度")]
    public float speed = 10f;
    [Header("离地高度")]
    public float YHight;

    [Header("血量")]
    public float hp = 150;
    private float totalHp;
    [Header("敌人子弹")]
    public GameObject EnemybulletPrefab;
    private GameObject target;
    private Slider hpSlider;
    private bool move = true;
    [Header("敌人攻击距离")]
    public float TargetDistance;
    private float timer;
    [Header("攻速")]
    public float attackRateTime = 1f;
    [Header("开火位置")]
    public Transform firePosition;
    [Header("子弹伤害")]
    public int Harm;
    [Header("是否可以攻击")]
    public bool useLaser;
    [Header("金币")]
    public GameObject explosionEffect;
    public GameObject explosionenergy;
    [Header("魔法掉落概率")]
    public int Energyprobability;

    private bool Setspeed = true;
    [Header("减速时间")]
    public float SpeedattackRateTime = 2f;
    private float Speedtimer;
    private float sd;
    private bool SpeedtimerBool;

    private bool IsboolAtt;//普通攻击
  
    public Animator Anima;
    private AnimatorStateInfo stateInfo;
    public GameObject prefabs;//预设体
    public Vector3 offset;//UI偏移量
    public Transform canvasTransform;//画布

    public GameObject[] Color = new GameObject[3];
    void Start()
    {
        // totalHp is captured here, so a SetProperty call made before Start runs is part of the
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
        // Wave scaling multiplies both values. For example, hp 150 and Harm 10 with property 2
        // become 300 and 20.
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
     

        // A bullet is fired when a prefab is set.
        if (EnemybulletPrefab != null && target != null)
        {
            GameObject bullObj = Instantiate(EnemybulletPrefab, firePosition.position, firePosition.rotation);
            bullObj.BroadcastMessage("SetTarget", target.gameObject);
            bullObj.BroadcastMessage("SetHarm", Harm);
        }
        // Attack1 also starts whenever a target exists, so an enemy with a bullet prefab also
        // lands the melee hit from UpdateAnim.
        if (target != null)
        {
            PlayAnim("Attack1");
            IsboolAtt = true;           
        }
        else
        {
            // With no target, the timer is refilled so the next frame tries again.
            timer = attackRateTime;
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
                // Coming within TargetDistance switches from walking to attacking. The capped step
                // below still runs once in this frame.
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
        // Hits after hp reaches zero are ignored, so the death branch and its sound run only once.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        // Resetting the tag to Enemy clears any claim a projectile made by retagging this object.
        tag = "Enemy";
        hpSlider.value = hp / totalHp;

        if (hp <= 0)
        {
            PlayAnim("Die");

            useLaser = false;
            // The Die tag lets Update and UpdateAnim keep the Die animation going until Die is
            // called.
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
        // The energy drop uses a percent roll. For example, Energyprobability 25 drops energy when
        // the roll of 1 to 100 is 25 or less.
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
        // Clears the bool named after the clip now playing, then sets the requested one. Animator
        // bool parameters must carry the same names as their clips.
        Anima.SetBool(Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name, false);
        Anima.SetBool(name, true);
    }

    void UpdateAnim()
    {
        if (Anima.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("Attack1"))
        {
            // IsboolAtt makes Harm land once per attack, after 55% of Attack1 has played, rather
            // than every frame after that point.
            if (Anima.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55f && IsboolAtt)
            {
                target.GetComponent<My>().TakeDamage(Harm);
                IsboolAtt = false;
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
            // While the Die clip plays, the tag is held at Die. Die spawns the drops and removes
            // the enemy once 90% has played.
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
        SpeedtimerBool = true;
        if (Setspeed)
        {
            // The first hit subtracts sde and keeps it in sd. For example, speed 10 hit by 4
            // becomes 6 until RestoreSpeed adds the 4 back.
            sd = sde;
            speed = speed * 1f - sd;
            Setspeed = false;
            SetColor(2);
        }
        else
        {
            // Hits while already slowed only restart the countdown. The slow does not deepen, and
            // it lasts SpeedattackRateTime after the last hit.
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
