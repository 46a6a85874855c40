/*
 * Instant-hit attack with no flight. SetTarget tags the target Attack5, and 0.15 seconds after
 * Start, DisBull restores its Enemy tag and damages it by the firing turret's Harm times the
 * global multiplier. CeilingTime2 at 1.3 seconds also resets the tag and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bullets5 : MonoBehaviour
{
    /// <summary>
    /// 目标
    /// </summary>
    public GameObject target;

    /// <summary>
    /// 爆炸敌人组
    /// </summary>
    public List<GameObject> enemys = new List<GameObject>();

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
        _target.tag = "Attack5";
        target = _target;
        if (target == null)
        {
            Destroy(gameObject);
        }
        // Uses the same firing sound name as the Turret4 shell.
        Audioman.Instance.OnPlay("t4-1", 80);
    }

    private void Start()
    {
        Invoke("CeilingTime2", 1.3f);
        // Invoked by name, so DisBull must keep this exact name.
        Invoke("DisBull", 0.15f);
    }

    private void CeilingTime2()
    {
        if (target != null)
        {
            target.tag = "Enemy";
        }
        Destroy(gameObject);
    }

    private void DisBull()
    {
        if (target != null)
        {
            target.tag = "Enemy";
        }
        int random = Random.Range(0, 101);
        // Rolls 0 to 100 give 101 outcomes, so 20 of them, about 19.8%, also send SpeedAlter with
        // 1 before the damage.
        if (random < 20)
        {
            if (target != null)
            {
                target.BroadcastMessage("SpeedAlter", 1);
                target.BroadcastMessage("TakeDamage", (int)(ParentAT.GetComponent<Turret5>().Harm * GameManager._Instance.DamageMultipler));
            }
        }
        else
        {
            if (target != null)
            {
                target.BroadcastMessage("TakeDamage", (int)(ParentAT.GetComponent<Turret5>().Harm * GameManager._Instance.DamageMultipler));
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
            // Entries are only ever added, since there is no exit handler.
            enemys.Add(col.gameObject);
        }
    }
}
