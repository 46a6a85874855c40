/*
 * Drops the object straight down every frame. The first time it falls below y = -0.2 it spawns the
 * blast effect, sends SetColor 0 and Magic3Harm damage to every non-null enemy listed by
 * Magic3PlanSprite, and schedules Magic3Plan's fire object for removal.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 流星出发
/// </summary>
public class Aerolite : MonoBehaviour
{
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject AeroliteBoobEff;
    public float Speed;
    public bool isTrigger = true;
    void Start()
    {
        isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along the object's own down axis, so a rotated object falls at an angle; Speed is
        // units per second.
        transform.Translate(Vector3.down * Time.deltaTime * Speed);
        if (transform.position.y < -0.2f && isTrigger)
        {
            int colorId = 0;
            Instantiate(AeroliteBoobEff, transform.position, Quaternion.identity);
            if (Magic3PlanSprite._Instance != null && Magic3PlanSprite._Instance.enemys != null)
            {
                foreach (var enemy in Magic3PlanSprite._Instance.enemys)
                {
                    if (enemy != null)
                    {
                        enemy.BroadcastMessage("SetColor", colorId);
                        enemy.BroadcastMessage("TakeDamage", Magic3._Instance.Magic3Harm);
                    }
                }
            }
            // Cleared so the blast fires only once, although the object keeps falling afterwards.
            isTrigger = false;
            Destroy(Magic3Plan._Instance.fire, 0.2f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    private void OnDestroy()
    {
        Destroy(Magic3Plan._Instance.fire, 0.2f);
    }
}
