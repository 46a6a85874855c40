/*
 * Single-target shell with a chance to kill outright. It flies the same arced path as the other
 * shells, and on impact DisBull rolls against Turret4's SecKill. A successful roll sends a huge
 * damage value; otherwise it sends the firing turret's Harm times the global multiplier. The
 * target is tagged Attack4 while the shell is on its way and reset to Enemy on impact or after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullets4 : MonoBehaviour
{
    /// <summary>
    /// 目标
    /// </summary>
    public GameObject target;
    /// <summary>
    /// 炮弹速度
    /// </summary>
    public float speed = 10f;

    /// <summary>
    /// 判断摧毁
    /// </summary>
    private bool move = true;
    /// <summary>
    /// 当前身位与目标距离
    /// </summary>
    private float distanceToTarget;
    /// <summary>
    /// 离地高度
    /// </summary>
    [Header("离地高度")]
    public float YHight;

    /// <summary>
    /// 父级对象
    /// </summary>
    private GameObject ParentAT;

    /// <summary>
    /// 爆炸敌人组
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();

    /// <summary>
    /// 获取炮台 
    /// </summary>
    /// <param name="TA"></param>
    public void SetTA(GameObject TA)
    {
        ParentAT = TA;
    }

    /// <summary>
    /// 设置目标 
    /// </summary>
    /// <param name="_target"></param>
    public void SetTarget(GameObject _target)
    {
        _target.tag = "Attack4";
        target = _target;
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            // Targets above y 0.5 are aimed at 1.5 units over their position, and the impact
            // radius widens from 0.5 to 2.
            if (target.transform.position.y > 0.5f)
            {
                YHight = 1.5f;
            }
            else
            {
                YHight = 0;
            }
            distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
            StartCoroutine(Shoot());
        }
        Audioman.Instance.OnPlay("t4-1", 80);
    }

    private void Start()
    {
        Invoke("CeilingTime2", 2);
    }

    private void CeilingTime2()
    {
        if (target != null)
        {
            target.tag = "Enemy";
        }
        Destroy(gameObject);
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            if (target == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Vector3 targetPos = target.transform.position;
                transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
                // The nose-up tilt scales with the distance still left: 10 at launch and 4 now
                // gives 18 degrees, and launch itself gives 45, clamped to 42.
                float eularX = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
                transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-eularX, -42, 42), 0, 0);
                float distanceThisFrame = Vector3.Distance(transform.position, target.transform.position);
                if (distanceThisFrame < 0.5f + YHight)
                {
                    move = false;
                    DisBull();
                }
                // The step is capped at the remaining distance so the shell cannot overshoot the
                // target in a single frame.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceThisFrame));
            }
            yield return 0;
        }
    }



    private void DisBull()
    {
        target.tag = "Enemy";
        // Random.Range with int arguments excludes the upper bound, so this yields 0 to 100, which
        // is 101 values. With SecKill 10, rolls 0 to 9 succeed, a chance of 10 in 101.
        int random = Random.Range(0, 101);
        if (random < Turret4._Instance.SecKill)
        {
            if (target != null)
            {
                // Sends a float, unlike the int sent on a normal hit.
                target.BroadcastMessage("TakeDamage", 9999999f);
            }
        }
        else
        {
            if (target != null)
            {
                // The product is truncated to an int, so Harm 15 with a multiplier of 1.5 sends
                // 22.
                target.BroadcastMessage("TakeDamage", (int)(ParentAT.GetComponent<Turret4>().Harm * GameManager._Instance.DamageMultipler));
            }
        }

        Audioman.Instance.OnPlay("t4-2", 80);
        Destroy(gameObject, 0.1f);
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") || col.CompareTag("Attack2")
            || col.CompareTag("Attack3") || col.CompareTag("Attack4") || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            enemys.Add(col.gameObject);
        }
    }
}
