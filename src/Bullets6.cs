/*
 * Drives a chaining projectile. SetTA records the launching object, and SetTarget picks the first
 * victim. The Shoot coroutine then steers toward the victim each frame; on arrival, DisBull deals
 * damage and NextHop jumps to a random other object in enemys. That list is filled and emptied by
 * the bullet's own trigger, so it holds the tagged objects currently inside that volume. The hop
 * counter i caps the chain at iMax and lowers the damage of each later hit. Start gives the bullet
 * a two-second lifetime, after which CeilingTime2 resets the current target's tag and removes the
 * bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullets6 : MonoBehaviour
{
    public GameObject target;
    public List<GameObject> enemys = new List<GameObject>();
    public float speed = 10f;
    public bool move = true;
    public float YHight;
    /// <summary>
    /// Number of extra hops. Since i starts at 0, the default 5 allows up to six hits in total, at
    /// i = 0 through 5.
    /// </summary>
    public int iMax = 5;
    public float currentDist;
    public int i;
    private GameObject ParentAT;
    public void SetTA(GameObject TA)
    {
        ParentAT = TA;
    }

    public void SetTarget(GameObject _target)
    {

        // Retagging marks the victim as claimed by this bullet type. DisBull and CeilingTime2 set
        // the tag back to Enemy.
        _target.tag = "Attack6";
        target = _target;
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            // Aim point and arrival radius rise with the target's height. Above y 0.5 the bullet
            // aims 1 unit over the target and arrives within 1.5; otherwise it aims 0.5 over and
            // arrives within 1.0.
            if (target.transform.position.y > 0.5f)
            {
                YHight = 1f;
            }
            else
            {
                YHight = 0.5f;
            }
            StartCoroutine(Shoot());
        }
    }

    void Start()
    {
        // Hard lifetime: after two seconds the bullet is removed however far the chain has got.
        Invoke("CeilingTime2", 2f);
    }

    void CeilingTime2()
    {
        if (target != null)
        {
            target.tag = "Enemy";
        }
        Destroy(gameObject);
    }
    IEnumerator Shoot()
    {
        while (true == move)
        {
            if (target == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Vector3 targetPos = target.transform.position;
                transform.LookAt(new Vector3(targetPos.x, targetPos.y + YHight, targetPos.z));
                float  dist = Vector3.Distance(transform.position, target.transform.position);
                if (dist < 0.5f + YHight)
                {
                    // Clearing move ends this loop at its next check. This way NextHop can start a
                    // fresh Shoot without two loops steering the bullet.
                    move = false;
                    DisBull();
                    StartCoroutine(NextHop());
                }
                // Each step is capped at the remaining distance, so a fast bullet never passes its
                // target within one frame.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dist));
            }
            yield return null;
        }
    }

    IEnumerator NextHop()
    {
        yield return new WaitForSeconds(0.01f);
        if (i < iMax)
        {
            if (enemys != null)
            {
                // All copies of the object just hit are dropped before picking, so the next target
                // cannot be that same object.
                for (int w = 0; w < enemys.Count; w++)
                {
                    if (enemys[w] == target)
                    {
                        enemys.Remove(enemys[w]);
                        // The next entry has moved into w; look at it again.
                        w--;
                    }
                }
                if (enemys.Count > 0)
                {
                    move = true;
                    i++;
                    // The integer Range excludes its upper bound, so any listed object can be
                    // chosen, from index 0 to Count - 1.
                    target = enemys[UnityEngine.Random.Range(0, enemys.Count)];
                    StartCoroutine(Shoot());
                }
                else
                {
                    Destroy(gameObject, 0.1f);
                }
            }
            else
            {
                Destroy(gameObject, 0.1f);
            }
        }
        else
        {
            Destroy(gameObject, 0.1f);
        }
    }


    void DisBull()
    {
        if (target != null)
        {
            target.tag = "Enemy";
            // Damage falls by a tenth per hop and is truncated twice. Example: Harm 100 at i = 2
            // gives (int)(100 × 0.8) = 80; with multiplier 1.5 that becomes 120. At i = 5 the same
            // Harm gives 50 before the multiplier.
            target.BroadcastMessage("TakeDamage", (int)((int)(ParentAT.GetComponent<Turret6>().Harm*((10-i)/10f)) *GameManager._Instance.DamageMultipler));
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy")|| col.CompareTag("Attack")|| col.CompareTag("Attack1") || col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            if (GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            // An object that enters twice is listed twice. OnTriggerExit removes one copy per
            // exit.
            enemys.Add(col.gameObject);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("Attack") || col.CompareTag("Attack1") || col.CompareTag("Attack2") || col.CompareTag("Attack3") || col.CompareTag("Attack4") || col.CompareTag("Attack5") || col.CompareTag("Attack6"))
        {
            enemys.Remove(col.gameObject);
        }
    }
}
