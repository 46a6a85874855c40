using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The particle demo: Demo with its effect prefabs, switched by the toolbar (command `toolbar N`).
/// Looped effects (a looping ParticleSystem; one turning with ParticleFX01.Rotating) are replaced
/// when another is chosen; one-shot ones (a short ParticleSystem with ParticleAutoDestruction)
/// remove themselves once their particles stop.
/// </summary>
public static class DemoScene
{
    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, 0);
        cam.AddComponent<Camera>();

        Demo demo = new GameObject("Demo").AddComponent<Demo>();
        demo.effects = new[]
        {
            Effect("Fire", 2f, true),
            Rotating(Effect("Vortex", 3f, true), new Vector3(0, 90, 0)),
            OneShot(Effect("Explosion", 1f, false)),
            OneShot(Sparks(Effect("Sparks", 0.5f, false))),
        };
    }

    static GameObject Effect(string name, float duration, bool loop)
    {
        GameObject fx = Host.Prefab(name);
        ParticleSystem ps = fx.AddComponent<ParticleSystem>();
        ps.duration = duration;
        ps.loop = loop;
        // A caption, so `show` lists the effects alive.
        Host.UI("Label", fx.transform).AddComponent<Text>().text = name + (loop ? " (looped)" : " (one-shot)");
        return fx;
    }

    static GameObject Rotating(GameObject fx, Vector3 speed)
    {
        fx.AddComponent<ParticleFX01.Rotating>().rotationSpeed = speed;
        return fx;
    }

    static GameObject OneShot(GameObject fx)
    {
        fx.AddComponent<ParticleAutoDestruction>();
        return fx;
    }

    // A second, longer system in a child: the effect lasts until both have stopped.
    static GameObject Sparks(GameObject fx)
    {
        GameObject trail = new GameObject("Trail");
        trail.transform.SetParent(fx.transform);
        trail.AddComponent<ParticleSystem>().duration = 1.5f;
        return fx;
    }
}
