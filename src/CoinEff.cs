/*
 * Flies a reward coin from where it spawned to a coin object under the main camera, then banks its
 * value. Start drops the coin to height 0.5 and waits one second. MoveCoin then finds the
 * destination, records the starting distance and reads the current coin value, and Shoot moves the
 * coin each frame. When the coin is within 0.5 units, its value is added to the saved Coin total
 * and the coin is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinEff : MonoBehaviour {

    private GameObject target;
    private float distanceToTarget;
    public int CoinValue;
    public float speed = 10f;
    private bool move = true;
    void Start()
    {
        Invoke("MoveCoin", 1f);
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
    }

    void MoveCoin()
    {
        target = GameObject.Find("Main Camera/Main Camera/Coin");
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);     
        CoinValue = EnemyManager._Instance.Coin;
        StartCoroutine(Shoot());
    }
    IEnumerator Shoot()
    {
        while (true == move)
        {
            if (target != null)
            {
                Vector3 targets = target.transform.position;
                transform.LookAt(targets);
                //计算抛物线旋转角度
                float angle = Mathf.Min(1, Vector3.Distance(transform.position, targets) / distanceToTarget) * 45;
                transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0, 0);

                float dist = Vector3.Distance(transform.position, target.transform.position);
                if (dist < 0.5f)
                {
                    move = false;
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + CoinValue);//保存内存金币
                    Audioman.Instance.OnPlay("Coin",80f);
                    Destroy(gameObject);
                }
                // The step is capped at the remaining distance, so the coin cannot overshoot the
                // 0.5 arrival check.
                transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dist));
            }
            yield return null;
        }
    }
}
