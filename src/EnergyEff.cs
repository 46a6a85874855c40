/*
 * Energy pickup: it sets its height to 0.5, waits one second, then flies in an arc toward the
 * object at "Main Camera/Main Camera/Energy". When it arrives, it adds a random 2 to 5 to the
 * saved Energy count, plays a sound and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnergyEff : MonoBehaviour
{
    private GameObject target;
    private float distanceToTarget;
    public int EnergyValue = 0;
    public float speed = 10f;
    private bool move = true;
    // Use this for initialization
    void Start()
    {
        Invoke("MoveCoin", 1f);
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);

    }

    private void MoveCoin()
    {
        //查找目标
        target = GameObject.Find("Main Camera/Main Camera/Energy");
        // The starting distance is kept so the arc can be scaled by how much of the path is left.
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);

        EnergyValue = UnityEngine.Random.Range(2, 6);
        StartCoroutine(Shoot());
    }
    /// <summary>
    /// 向目标飞行
    /// </summary>
    /// <returns></returns>
    private IEnumerator Shoot()
    {
        while (move)
        {
            if (target != null)
            {
                Vector3 position = target.transform.position;
                transform.LookAt(position);

                // The upward tilt shrinks as the pickup closes in: at the start the ratio is 1,
                // giving 45, clamped to 42 degrees; halfway there it is 22.5; near the target it
                // is about 0.
                float distanceAngle = Mathf.Min(1, Vector3.Distance(transform.position, position) / distanceToTarget) * 45;
                transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-distanceAngle, -42, 42), 0, 0);

                float dis = Vector3.Distance(this.transform.position, target.transform.position);
                if (dis < 0.5F)
                {
                    move = false;
                    PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") + EnergyValue);
                    Audioman.Instance.OnPlay("Coin", 80);
                    Destroy(gameObject);
                }

                // The step is capped at the remaining distance so the pickup cannot fly past the
                // target.
                this.transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dis));
            }
            yield return null;
        }
    }
}
