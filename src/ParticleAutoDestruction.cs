/*
 * Destroys its game object once all ParticleSystems on it and its children have stopped, checked
 * every frame.
 */
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{
    ParticleSystem[] particleSystems;
    
    // Use this for initialization
    void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        bool allStopped = true;
        foreach (ParticleSystem ps in particleSystems)
        {
            if (!ps.isStopped)
            {
                allStopped = false;
            }
        }
        // When no particle systems were found, allStopped stays true and the object is destroyed
        // on the first Update.
        if (allStopped)
        {
            Destroy(gameObject);
        }
    }
}
