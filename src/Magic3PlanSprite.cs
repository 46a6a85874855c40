/*
 * Tracks enemy and attack objects inside the marker's trigger and tints them. When an object with
 * one of the listed tags enters, it is added to enemys and every non-null entry gets SetColor 1.
 * When it leaves, it gets SetColor 0 and is removed from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Timers;

public class Magic3PlanSprite : MonoBehaviour
{
    public static Magic3PlanSprite _Instance;
    public List<GameObject> enemys = new List<GameObject>();
    private void Awake()
    {
        _Instance = this;
    }
    private void OnTriggerEnter(Collider col)
    {
        int colorId = 1;
        if ((col.CompareTag("Enemy")) || (col.CompareTag("Attack"))
            || (col.CompareTag("Attack1"))
            || (col.CompareTag("Attack2"))
            || (col.CompareTag("Attack3"))
            || (col.CompareTag("Attack4"))
            || (col.CompareTag("Attack5"))
            || (col.CompareTag("Attack6")))
        {
            if(GameManager._Instance.DebugSwitch)
            {
                print("OnTriggerEnterEnemy");
            }
            
            // Each entry sends SetColor 1 again to objects already in the list, and the null check
            // skips destroyed ones.
            enemys.Add(col.gameObject);
            if (enemys != null)
            {
                foreach (GameObject item in enemys)
                {
                    if (item != null)
                    {
                        item.BroadcastMessage("SetColor", colorId);
                    }
                }
            }


        }
    }
    private void OnTriggerExit(Collider col)
    {
        int colorId = 0;
        if ((col.CompareTag("Enemy")) || (col.CompareTag("Attack"))
             || (col.CompareTag("Attack1"))
            || (col.CompareTag("Attack2"))
            || (col.CompareTag("Attack3"))
            || (col.CompareTag("Attack4"))
            || (col.CompareTag("Attack5"))
            || (col.CompareTag("Attack6")))
        {
            // BroadcastMessage reaches SetColor on the collider's object and on all its children.
            col.BroadcastMessage("SetColor", colorId);
            enemys.Remove(col.gameObject);

        }
    }
}
