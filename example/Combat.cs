// Notes for GameScene (H4):
// - Call Combat.Build() after Canvasui exists (EnemyText goes under it); the order against
//   GameManager/UIManager/UPickup does not matter (nothing here reads them in Awake).
// - World layout: castle "My" at the origin, ground: a disc of radius 80 at y = 0. EnemyManager
//   spawns at z = +-20 (x in -20..20) and x = +-18 (z in -7..20), all 18..28 units away; enemies
//   stop 3 units (ranged ones 6) from the castle. GameManager puts turrets at (0..1, 2, 0..2) in
//   world space whatever Gun's position, so every turret stands beside the castle.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene's combat side: turret prefabs with their bullets, the castle, the ground, the
/// enemy spawner with its 21 enemy kinds (and their boss versions) and the meteor spell's aiming.
/// </summary>
public static class Combat
{
    /// <summary>The six turret prefabs T1..T6 for GameManager.</summary>
    public static GameObject[] TurretPrefabs()
    {
        Type[] turrets = { typeof(Turret), typeof(Turret2), typeof(Turret3), typeof(Turret4), typeof(Turret5), typeof(Turret6) };
        Type[] bullets = { typeof(Bullets), typeof(Bullets2), typeof(Bullets3), typeof(Bullets4), typeof(Bullets5), typeof(Bullets6) };
        // Bullet trigger radii: Bullets2/3 set theirs from the blast range; Bullets6's is its chain reach.
        float[] reach = { 0.3f, 1f, 1f, 0.3f, 0.3f, 6f };
        float[] attackEnemys = { 1, 2, 2, 1, 1, 1 };   // Turret2..4 only; the others read the table
        var result = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject bullet = Host.Prefab(bullets[i].Name);
            Component b = bullet.AddComponent(bullets[i]);
            if (i != 4) Set(b, "speed", 25f);   // Bullets5 strikes where it appears; the rest fly 2 s at most
            Sphere(bullet, reach[i], true);

            GameObject t = Host.Prefab("T" + (i + 1));
            var turret = t.AddComponent(turrets[i]);
            t.AddComponent<CapsuleCollider>().isTrigger = true;
            Set(turret, "bulletPrefab", bullet);
            Set(turret, "AttackEnemys", attackEnemys[i]);
            if (i != 4) Set(turret, "firePosition", Child(t, "FirePos", new Vector3(0, 1, 0)).transform);
            else Child(t, "FirePos", new Vector3(0, 1, 0));   // Turret5 strikes at the enemy itself
            result[i] = t;
        }
        return result;
    }

    /// <summary>Builds the castle, the ground, EnemyManager and Magic3Plan in the current scene.</summary>
    public static void Build()
    {
        // Ground: the meteor marker follows the pointer's ray onto this layer.
        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("Character");
        Ground(ground);

        // The castle the enemies walk to, found by name.
        GameObject my = new GameObject("My");
        my.AddComponent<My>();
        Child(my, "HpBar", new Vector3(0, 3, 0)).AddComponent<Slider>().value = 1;   // My reads it in its children

        BuildEnemyManager();
        BuildMagic3Plan();
    }

    // ---------------------------------------------------------------- enemies

    /// <summary>The 21 type codes in EnemyManager's index order, each with its class and options.</summary>
    static readonly (string code, Type type, bool ranged, bool skill1, bool skill2)[] Kinds =
    {
        ("A", typeof(Enemy), false, false, false), ("B", typeof(Enemy2), false, false, false),
        ("C", typeof(Enemy3), false, false, false), ("D", typeof(Enemy4), false, false, false),
        ("E", typeof(Enemy5), false, false, false), ("F", typeof(Enemy6), false, false, false),
        ("G", typeof(Enemy7), true, false, false), ("H", typeof(Enemy8), false, false, false),
        ("I", typeof(Enemy9), true, false, false), ("J", typeof(Enemy10), true, false, false),
        ("D1", typeof(Enemy4), false, true, false), ("D2", typeof(Enemy4), false, true, false),
        ("D3", typeof(Enemy4), false, true, false), ("B1", typeof(Enemy2), false, false, true),
        ("B2", typeof(Enemy2), false, true, false), ("B3", typeof(Enemy2), true, false, false),
        ("C1", typeof(Enemy3), false, true, false), ("A1", typeof(Enemy), false, true, true),
        ("E1", typeof(Enemy5), false, true, false), ("F1", typeof(Enemy6), false, true, false),
        ("H1", typeof(Enemy8), false, true, false),
    };

    static void BuildEnemyManager()
    {
        // Shared drops and effects.
        GameObject coin = Host.Prefab("Coin");
        coin.AddComponent<CoinEff>().speed = 40;
        GameObject bigCoin = Host.Prefab("BigCoin");
        bigCoin.AddComponent<CoinEff>().speed = 40;
        GameObject energy = Host.Prefab("Energy");
        energy.AddComponent<EnergyEff>().speed = 40;
        GameObject shot = Host.Prefab("EnemyBullets");
        shot.AddComponent<EnemyBullets>().speed = 15;
        GameObject hurt = Host.Prefab("HurtText");
        hurt.AddComponent<RectTransform>();
        hurt.AddComponent<Text>();
        Fade(hurt, 1f);   // the number floats for a second, then goes

        GameObject manager = new GameObject("EnemyManager");
        EnemyManager em = manager.AddComponent<EnemyManager>();
        em.attackRateTime = 4;   // one wave every 4 s
        em.GameArr = new GameObject[Kinds.Length];
        em.GameBoosArr = new GameObject[Kinds.Length];
        for (int i = 0; i < Kinds.Length; i++)
        {
            em.GameArr[i] = EnemyPrefab(i, false, coin, bigCoin, energy, shot, hurt);
            em.GameBoosArr[i] = EnemyPrefab(i, true, coin, bigCoin, energy, shot, hurt);
        }

        // Level label (not a child of the manager: its childCount counts live enemies).
        GameObject canvas = GameObject.Find("Canvasui");
        GameObject label = Host.UI("EnemyText", canvas != null ? canvas.transform : null, 540, 660, 740, 700);
        em.EnemyText = label.AddComponent<Text>();
        GameObject boss = Host.UI("BoosImage", label.transform, 580, 660, 700, 700);
        boss.AddComponent<Image>();
        boss.SetActive(false);
    }

    /// <summary>One enemy prefab: root tagged "Enemy" with the script, Animator and collider;
    /// child 0 the health bar, 1..3 the colour variants, then the fire position (Enemy5 also has
    /// parts up to child 21, which holds its two flames).</summary>
    static GameObject EnemyPrefab(int index, bool boss, GameObject coin, GameObject bigCoin, GameObject energy, GameObject shot, GameObject hurt)
    {
        var k = Kinds[index];
        GameObject e = Host.Prefab((boss ? "Boos" : "Enemy") + k.code);
        e.tag = "Enemy";
        if (boss) e.transform.localScale = Vector3.one * 1.5f;
        Sphere(e, 0.6f, false);
        Clips(e.AddComponent<Animator>(), "Idle", "Walk", "Attack1", "Skill1", "Skill2", "Skill3", "Defend", "Die");

        Child(e, "HpBar", new Vector3(0, 2, 0)).AddComponent<Slider>().value = 1;
        Child(e, "Red", Vector3.zero);
        Child(e, "Green", Vector3.zero);
        Child(e, "Black", Vector3.zero);
        GameObject fire = Child(e, "FirePos", new Vector3(0, 1, 0.5f));
        if (k.type == typeof(Enemy5))
        {
            for (int c = 5; c < 21; c++) Child(e, "Part" + c, Vector3.zero);
            GameObject flames = Child(e, "Flames", new Vector3(0, 1, 0.5f));
            Child(flames, "FirHuo", Vector3.zero);
            Child(flames, "SkillHuo", Vector3.zero);
        }

        Component s = e.AddComponent(k.type);
        float hp = boss ? 500 : 80;
        int harm = boss ? 30 : 10;
        Set(s, "speed", boss ? 1.2f : 1.5f);
        Set(s, "hp", k.skill1 || k.skill2 ? hp * 1.5f : hp);
        Set(s, "Harm", harm);
        Set(s, "TargetDistance", k.ranged ? 6f : 3f);
        Set(s, "attackRateTime", 1.5f);
        Set(s, "Energyprobability", 30);
        Set(s, "firePosition", fire.transform);
        Set(s, "explosionEffect", coin);
        Set(s, "explosionenergy", energy);
        Set(s, "prefabs", hurt);
        Set(s, "offset", new Vector3(0, 40, 0));
        // Enemy and Enemy2 fight in melee unless given a bullet; Enemy3/4/6 shoot theirs as a skill.
        bool usesBullet = k.ranged || k.type == typeof(Enemy3) || k.type == typeof(Enemy4) || k.type == typeof(Enemy6);
        if (usesBullet) Set(s, "EnemybulletPrefab", shot);
        if (k.skill1) Set(s, "IsSkill1", true);
        if (k.skill2) Set(s, "IsSkill2", true);
        if (k.type == typeof(Enemy8)) Set(s, "SkillexplosionEffect", bigCoin);
        return e;
    }

    // ---------------------------------------------------------------- meteor spell

    static void BuildMagic3Plan()
    {
        GameObject blast = Host.Prefab("AeroliteBoob");
        Fade(blast, 1f);
        GameObject meteor = Host.Prefab("Aerolite");
        Aerolite a = meteor.AddComponent<Aerolite>();
        a.AeroliteBoobEff = blast;
        a.Speed = 20;   // falls from y = 20 in about a second

        GameObject marker = Host.Prefab("Magic3PlanSprite");
        marker.AddComponent<Magic3PlanSprite>();
        Sphere(marker, 4f, true);   // the blast area

        GameObject plan = new GameObject("Magic3Plan");
        Magic3Plan p = plan.AddComponent<Magic3Plan>();
        p.particle = meteor;
        p.firesprite = marker;
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Child(GameObject parent, string name, Vector3 localPos)
    {
        GameObject c = new GameObject(name);
        c.transform.SetParent(parent.transform, false);
        c.transform.localPosition = localPos;
        return c;
    }

    static void Sphere(GameObject go, float radius, bool trigger)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    /// <summary>Sets a public field the scripts of several classes share by name.</summary>
    static void Set(Component c, string field, object value)
    {
        FieldInfo f = c.GetType().GetField(field) ?? throw new MissingFieldException(c.GetType().Name, field);
        f.SetValue(c, value is IConvertible && f.FieldType.IsPrimitive ? Convert.ChangeType(value, f.FieldType) : value);
    }

    static void Clips(Animator anim, params string[] names)
    {
        foreach (string n in names) anim.AddClip(n, 1f);   // the first, Idle, is the default
    }

    /// <summary>A flat disc of radius 80 at y = 0 that Physics.Raycast hits.</summary>
    static void Ground(GameObject go)
    {
        CapsuleCollider c = go.AddComponent<CapsuleCollider>();
        c.radius = 80;
        c.height = 0;
    }

    /// <summary>An effect that removes itself once its particles stop.</summary>
    static void Fade(GameObject go, float seconds)
    {
        go.AddComponent<ParticleSystem>().duration = seconds;
        go.AddComponent<ParticleAutoDestruction>();
    }
}
