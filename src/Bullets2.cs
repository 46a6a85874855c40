/*
 * Area shell that flies the same arced path as the single-target shell. Its sphere trigger, sized
 * from Turret2's BlowRange when the target is set, tracks which tagged enemies are inside it. On
 * reaching the target, DisBull damages each of those enemies with the firing turret's Harm times
 * the global multiplier. The target itself is hit only if one of its colliders is in the sphere.
 * The target is tagged Attack2 in flight and goes back to Enemy on impact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bullets2 : MonoBehaviour
{
    /// <summary>
    /// 目标
    /// </summary>
    public GameObject target;
    /// <summary>
    /// 碰撞器
    /// </summary>
    public SphereCollider Spcoll;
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
        Spcoll = gameObject.GetComponent<SphereCollider>();
        // The radius comes from the static Turret2 instance, while damage is read from the turret
        // passed to SetTA.
        Spcoll.radius = Turret2._Instance.BlowRange;
        _target.tag = "Attack2";
        target = _target;
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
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
        Audioman.Instance.OnPlay("t2-1", 80);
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

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
        }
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
                // Same arc as the single-target shell: the shell pitches up by at most 42 degrees,
                // shrinking with the fraction of the launch distance still left.
                float eularX = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
                transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-eularX, -42, 42), 0, 0);
                float distanceThisFrame = Vector3.Distance(transform.position, target.transform.position);
                // The impact radius is 0.5, or 2 for a target raised above y 0.5.
                if (distanceThisFrame < 0.5f + YHight)
                {
                    move = false;
                    DisBull();
                }
                // The step is capped at the remaining distance so the shell never passes the
                // target in one frame.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceThisFrame));
            }
            yield return 0;
        }
    }

    private void DisBull()
    {
        // Reached only from Shoot, right after target was checked to be non-null in that frame.
        target.tag = "Enemy";
        // Each enemy once, however many of its colliders are in the sphere.
        foreach (var i in new HashSet<GameObject>(enemys))
        {
            if (i != null)
            {
                i.BroadcastMessage("TakeDamage", (int)(ParentAT.GetComponent<Turret2>().Harm * GameManager._Instance.DamageMultipler));
            }
        }
        Audioman.Instance.OnPlay("t2-2", 80);
        Destroy(gameObject, 0.1f);
    }

    private void OnTriggerEnter(Collider col)
    {
        // Every Attack tag counts, so enemies already targeted by other shells are still caught in
        // the blast.
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") || col.CompareTag("Attack2")
            || col.CompareTag("Attack3") || col.CompareTag("Attack4") || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            // One entry per collider in the sphere; OnTriggerExit drops it when that collider
            // leaves, so enemies the shell only passed on its way are not hit.
            enemys.Add(col.gameObject);
        }
    }
    private void OnTriggerExit(Collider col)
    {
        enemys.Remove(col.gameObject);
    }
}
