/*
 * Steers a projectile toward a target, once SetTarget is called, along a curved path by running a
 * coroutine once per frame. Within 0.5 units it calls TakeDamage(Harm) on the target's My
 * component and destroys itself after half a second. If the target is null or disappears, it
 * destroys itself at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullets : MonoBehaviour
{
    public GameObject target;
    private float distanceToTarget;
    public int Harm;
    public float speed = 10f;
    private bool move = true;
    public void SetTarget(GameObject _target)
    {
        target = _target;

        if(target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            // The starting distance is kept so that Shoot can scale its arc.
            distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
            StartCoroutine(Shoot());
        }

    }
    public void SetHarm(int harm)
    {
        Harm = harm;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
    IEnumerator Shoot()
    {
        while (move)
        {
            if(target == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Vector3 targetPos = target.transform.position;
                transform.LookAt(targetPos);

                // The tilt shrinks as the bullet closes in. At half the starting distance it is
                // 22.5 degrees, and 45 degrees farther out is clamped to 42.
                float Angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
                transform.rotation *= Quaternion.Euler(Mathf.Clamp(-Angle, -42, 42), 0, 0);

                float distance = Vector3.Distance(transform.position, target.transform.position);
				if (distance < 0.5f)
				{
					// Clearing move ends the loop after this frame, so damage is applied only
					// once.
					move = false;
                    DisBull();
                    
				}             
				// The step is capped at the remaining distance, so the bullet does not overshoot.
				transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
            }
            
            yield return null;
        }
       
    }

	void DisBull()
	{
        target.GetComponent<My>().TakeDamage(Harm);
		Destroy(gameObject, 0.5f);
	}
}
