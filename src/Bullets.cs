/*
 * Homing shell for one target. The turret calls SetTA and then SetTarget, which starts the Shoot
 * coroutine; Shoot steers the shell along an arc until it is close enough, and then DisBull deals
 * the turret's damage once. While the shell is in flight the target is tagged Attack1 instead of
 * Enemy, and the tag is set back on hit or by the two-second timeout in CeilingTime2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bullets : MonoBehaviour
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
        _target.tag = "Attack1";
        target = _target;
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            // Targets above y 0.5 are aimed at 1.5 units over their position, and the hit radius
            // grows from 0.5 to 2.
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
        Audioman.Instance.OnPlay("t1-1", 80);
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
                // Pitches the nose up in proportion to the distance left. With 10 units at launch
                // and 5 remaining, eularX is 22.5 and the shell tilts 22.5 degrees up. At launch
                // 45 is clamped to 42, and the tilt flattens to 0 at the target.
                float eularX = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
                transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-eularX, -42, 42), 0, 0);
                float distanceThisFrame = Vector3.Distance(transform.position, target.transform.position);
                if (distanceThisFrame < 0.5f + YHight)
                {
                    move = false;
                    DisBull();
                }
                // Capped at the remaining distance so a fast shell does not step past the target
                // in one frame.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceThisFrame));
            }
            yield return 0;
        }
    }

    private void DisBull()
    {
        if (GameManager._Instance.DebugSwitch)
        {
            print(target.name);
        }

        if (target != null)
        {
            target.tag = "Enemy";
            // Harm times the global multiplier is truncated to an int, so 10 × 1.25 sends 12.
            target.BroadcastMessage("TakeDamage", (int)(ParentAT.GetComponent<Turret>().Harm * GameManager._Instance.DamageMultipler));
        }
        Audioman.Instance.OnPlay("t1-2", 80);
        Destroy(gameObject, 0.1f);
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
        }
    }


}
