using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9..16 (spells, waves, enemies, turrets, rewards) and the rules they rest on.</summary>
public class CombatTests
{
    // ---- helpers ----

    /// <summary>Second start (one T1 near the castle, level 1, 0 coins, 0 energy); the spawner stopped, and the
    /// turrets under Gun too unless keepTurrets.</summary>
    static void Calm(bool keepTurrets = false)
    {
        Play.Start("Game", starts: 1);
        EnemyManager._Instance.useLaser = true;   // as if the level's waves were all sent
        if (!keepTurrets) Play.Find("Gun").SetActive(false);
    }

    /// <summary>An enemy of EnemyManager's kind index (0 = A, 10 = D1 ...) where a wave would put one.</summary>
    static GameObject Spawn(int kind, Vector3 at) =>
        Object.Instantiate(EnemyManager._Instance.GameArr[kind], at, Quaternion.identity);

    static Enemy Foe(GameObject e) => e.GetComponent<Enemy>();

    /// <summary>The spell tip as the player sees it ("" while hidden).</summary>
    static string Tip()
    {
        Text t = Play.Find("Canvas/MagicTips").GetComponent<Text>();
        return t.enabled ? t.text : "";
    }

    static void Press(string path) { Host.Down(Play.Find(path)); Host.Step(); }
    static void Lift(string path) { Host.Up(Play.Find(path)); Host.Step(); }

    /// <summary>Every enemy the waves spawned takes a lethal hit, then its death plays out.</summary>
    static void KillWave()
    {
        foreach (Transform t in EnemyManager._Instance.transform) t.gameObject.BroadcastMessage("TakeDamage", 1e6f);
        Host.Run(1.5f);
    }

    // ---- jobs ----

    [Fact] // job 9: each card's Upgrade spends (int)(LV × 1.2 × base) coins and raises MagicNLV
    public void MagicCardsUpgradeEachSpell()
    {
        Play.Start("Game");
        Play.Click("Canvas/Menu/MF");
        int[] price = { 360, 720, 960, 600 }, next = { 720, 1440, 1920, 1200 };
        for (int n = 1; n <= 4; n++)
        {
            int coins = PlayerPrefs.GetInt("Coin");
            string card = "Canvas/Main/Magic/Panel/Card" + n;
            Play.Click(card + "/Upgrade");
            Assert.Equal(coins - price[n - 1], PlayerPrefs.GetInt("Coin"));
            Assert.Equal(2, PlayerPrefs.GetInt("Magic" + n + "LV"));
            Assert.Equal("Lv2", Play.Text(card + "/Head/Lv"));
            Assert.Equal(next[n - 1].ToString(), Play.Text(card + "/Upgrade/Text"));
        }
        Assert.Equal(52, Magic1._Instance.Expend);   // the new level's cost applies at once
    }

    [Fact] // job 10: war cry spends energy, raises the damage multiplier for 10 s, then cools down
    public void WarCryBoostsDamageForTenSeconds()
    {
        Calm();   // BigCB 1: multiplier 1.01; level 1 costs 50 and adds 30 %
        PlayerPrefs.SetInt("Energy", 100);
        Play.Click("Canvas/Magic1");
        Assert.Equal(50, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1.31f, GameManager._Instance.DamageMultipler, 3);
        Assert.True(Play.Shown("My/WarCryEff(Clone)"));
        Assert.True(Play.Find("Canvas/Magic1/Mask").GetComponent<Image>().enabled);
        Host.Run(10.1f);
        Assert.Equal(1.01f, GameManager._Instance.DamageMultipler, 3);
        Assert.False(Play.Shown("My/WarCryEff(Clone)"));
        Text cd = Play.Find("Canvas/Magic1/CD/Text").GetComponent<Text>();
        Assert.True(cd.enabled);
        Assert.Equal("19.9", cd.text);   // 30 s cooldown, 10.1 s gone
    }

    [Fact] // job 11: heal spends energy and heals the castle, never above its maximum
    public void HealRestoresCastleUpToMax()
    {
        Play.Start("Game");   // MyHP 400000, BigCB 4: max 416000; level 1 heals 20 % for 100 energy
        My castle = My._Instance;
        Assert.Equal(416000, castle.totalHp);
        castle.hp = 340000;
        Play.Click("Canvas/Magic2");
        Assert.Equal(0, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(416000f, castle.hp);
        Assert.Equal(1f, Play.Find("My/HpBar").GetComponent<Slider>().value, 3);
    }

    [Fact] // job 12: press, aim over the ground, release: the meteor hits the enemies under the marker only
    public void MeteorHitsEnemiesUnderMarker()
    {
        Calm();
        PlayerPrefs.SetInt("Energy", 200);
        GameObject near = Spawn(0, new Vector3(10, 0, 10)), far = Spawn(0, new Vector3(-10, 0, -10));
        Press("Canvas/Magic3");
        Assert.Equal(120, PlayerPrefs.GetInt("Energy"));   // level 1 costs 80, paid on press
        Host.Mouse(840, 560); Host.Step();                 // the pointer over world (10, 10)
        Vector3 mark = Play.Find("Magic3PlanSprite(Clone)").transform.position;
        Assert.Equal(10f, mark.x, 2); Assert.Equal(10f, mark.z, 2);
        Lift("Canvas/Magic3");
        Assert.True(Play.Shown("Aerolite(Clone)"));
        Host.Run(1.5f);
        Assert.Equal(80 - 500f, Foe(near).hp);
        Assert.Equal(80f, Foe(far).hp);
        Assert.True(Play.Find("Canvas/Magic3/CD/Text").GetComponent<Text>().enabled);
    }

    [Fact] // job 13: waves from the LevelData row, next level when clear, boss level, save every six levels
    public void WavesAdvanceLevelsAndBoss()
    {
        Play.Start("Game", starts: 1);
        PlayerPrefs.SetInt("Leve", 5);
        Host.LoadScene("Game"); Host.Step();   // the third start resumes at the saved level
        Assert.Equal("第5关", Play.Text("Canvasui/EnemyText"));
        Transform em = EnemyManager._Instance.transform;
        Host.Run(4.1f);                         // wave 1 of 2 (A|1): one A on each edge
        Assert.Equal(4, em.childCount);
        Host.Run(4f);
        Assert.Equal(8, em.childCount);
        Assert.All(em.Cast<Transform>(), t => Assert.Equal("EnemyA(Clone)", t.name));
        KillWave();                             // level 6: Boos
        Assert.False(Play.Find("Canvasui/EnemyText").GetComponent<Text>().enabled);
        Assert.True(Play.Shown("Canvasui/EnemyText/BoosImage"));
        Assert.True(Play.Shown("Canvas/BoosAnima"));
        Assert.Equal(5, PlayerPrefs.GetInt("Leve"));
        Host.Run(4.1f);
        Assert.Equal(4, em.childCount);
        Assert.All(em.Cast<Transform>(), t => Assert.Equal("BoosA(Clone)", t.name));
        KillWave();                             // level 7: saved
        Assert.Equal("第7关", Play.Text("Canvasui/EnemyText"));
        Assert.True(Play.Find("Canvasui/EnemyText").GetComponent<Text>().enabled);
        Assert.Equal(7, PlayerPrefs.GetInt("Leve"));
    }

    [Fact] // job 14: enemies walk, slow under frost, die, hit the castle; at 0 the match is over; restart
    public void EnemiesWalkAttackAndEndTheMatch()
    {
        Calm();
        My castle = My._Instance;   // MyHP 5000, BigCB 1: 5050
        GameObject walker = Spawn(0, new Vector3(0, 0, 10)), doomed = Spawn(0, new Vector3(10, 0, 0));
        Host.Run(1);
        float z = walker.transform.position.z;
        Assert.Equal(8.5f, z, 1);                          // 1.5 units a second
        walker.BroadcastMessage("SpeedAlter", 1f);         // frost: 1 slower for 2 s (what a thunder bolt sends)
        doomed.BroadcastMessage("TakeDamage", 500f);
        Host.Run(1);
        Assert.Equal(z - 0.5f, walker.transform.position.z, 1);
        Assert.True(walker.transform.GetChild(3).gameObject.activeSelf);   // the frozen colour
        Assert.True(doomed == null);
        Host.Run(6);
        Assert.True(castle.hp < castle.totalHp);
        Assert.Equal(0f, (castle.totalHp - castle.hp) % 10);   // Harm 10 a swing
        castle.hp = 5;
        Host.Run(2);
        Assert.True(Play.Shown("Canvas/Over"));
        Assert.Equal(0f, Time.timeScale);
        Play.Click("Canvas/Over/Panel/Restart");
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shown("Canvas/Over"));
        Assert.Equal(My._Instance.totalHp, My._Instance.hp);
    }

    [Fact] // job 14: a second, different slow while slowed; at expiry the speed is back to the original
    public void SecondSlowRestoresTheSpeedTaken()
    {
        Calm();
        Enemy foe = Foe(Spawn(0, new Vector3(0, 0, 30)));
        Host.Step();
        float speed = foe.speed;
        foe.SpeedAlter(1f);
        Host.Run(1);
        foe.SpeedAlter(0.5f);                               // restarts the timer, takes nothing more off
        Assert.Equal(speed - 1f, foe.speed, 3);
        Host.Run(2.5f);
        Assert.Equal(speed, foe.speed, 3);
    }

    [Fact] // job 15: each kind fires its own bullet at an enemy in range and damages it
    public void TurretsFireTheirOwnBullets()
    {
        Calm();
        GameManager gm = GameManager._Instance;
        GameObject[] prefabs = { gm.T1, gm.T2, gm.T3, gm.T4, gm.T5, gm.T6 };
        var turret = new GameObject[6]; var target = new GameObject[6]; var partner = new GameObject[6];
        for (int k = 0; k < 6; k++)
        {
            // Turret 42 out from the castle, its target 8 further out, a partner 1.5 beside it.
            Quaternion turn = Quaternion.Euler(0, 60 * k, 0);
            turret[k] = Object.Instantiate(prefabs[k], turn * new Vector3(0, 2, 42), Quaternion.identity);
            target[k] = Spawn(0, turn * new Vector3(0, 0, 50));
            partner[k] = Spawn(0, turn * new Vector3(1.5f, 0, 50));
        }
        Host.Step();
        turret[3].GetComponent<Turret4>().SecKill = 101;   // the instant-kill roll always wins
        Transform fire = turret[0].GetComponent<Turret>().firePosition;
        Assert.True(fire.parent == turret[0].transform);   // the clone's own FirePos, not the prefab's
        GameObject shot = null;
        for (int f = 0; f < 5 && shot == null; f++) { Host.Step(); shot = GameObject.Find("Bullets(Clone)"); }
        Assert.True(Vector3.Distance(shot.transform.position, fire.position) < 0.5f);
        float Lost(int k) => 160 - Foe(target[k]).hp - Foe(partner[k]).hp;
        Host.Run(0.8f);                          // T1 fires at once, every 0.98 s
        Assert.Equal(34f, Lost(0));              // plain: one enemy, Harm 34 × 1.01
        Host.Run(1.5f);                          // the others' first volley (after 0.96 or 1.44 s)
        Assert.Equal(140f, Lost(1));             // splash: two shells, each 35 on both
        Assert.Equal(72f, Lost(2));              // splash and slow: 18 each on both ...
        Assert.Equal(1.3f, Foe(partner[2]).speed, 3);   // ... and 0.2 slower
        Assert.True(Lost(3) > 9999990);          // instant kill
        Assert.Equal(29f, Lost(4));              // thunder: 29 where the enemy stands
        Assert.Equal(45f, Lost(5));              // bounce: 24, then 90 % (21) on the other
        Host.Run(1f);                            // the killed enemy is gone: a null in T4's list
        Assert.Contains(turret[3].GetComponent<Turret4>().enemys, e => e == null);
    }

    [Fact] // job 15: a lone enemy takes one bullet a volley (T3 set to one target, T4, T6); a shell's blast hits only
           // the enemies at its impact, each once however many colliders it has (T2, T3)
    public void LoneEnemyTakesOneBulletAndBlastHitsOnlyAtImpact()
    {
        Calm();
        GameManager gm = GameManager._Instance;
        GameObject[] prefabs = { gm.T3, gm.T4, gm.T6, gm.T2, gm.T3 };
        var turret = new GameObject[5]; var target = new GameObject[5]; var passer = new GameObject[5];
        for (int k = 0; k < 5; k++)
        {
            Quaternion turn = Quaternion.Euler(0, 60 * k, 0);
            turret[k] = Object.Instantiate(prefabs[k], turn * new Vector3(0, 2, 42), Quaternion.identity);
            target[k] = Spawn(0, turn * new Vector3(0, 0, 50));
            if (k < 3) continue;
            target[k].AddComponent<SphereCollider>().radius = 0.6f;   // a second collider on the same enemy
            passer[k] = Spawn(0, turn * new Vector3(0, 0, 45));      // on the shell's way, 5 short of its impact
        }
        turret[0].GetComponent<Turret3>().AttackEnemys = 1;
        turret[3].GetComponent<Turret2>().AttackEnemys = 1;
        turret[4].GetComponent<Turret3>().AttackEnemys = 1;
        Host.Step();
        turret[1].GetComponent<Turret4>().SecKill = 0;           // no instant kill
        Host.Run(2.5f);                                          // one volley each (after 0.96 or 1.44 s)
        float Lost(GameObject e) => 80 - Foe(e).hp;
        Assert.Equal(new[] { 18f, 46f, 24f }, new[] { Lost(target[0]), Lost(target[1]), Lost(target[2]) });
        Assert.Equal(new[] { 35f, 0f, 18f, 0f }, new[] { Lost(target[3]), Lost(passer[3]), Lost(target[4]), Lost(passer[4]) });
        Assert.Equal(1.5f, Foe(passer[4]).speed, 3);             // not slowed either
    }

    [Fact] // job 16: a dead enemy's coin and energy fly to the HUD and add up; hits show damage numbers
    public void DeadEnemyDropsCoinAndEnergy()
    {
        Calm(keepTurrets: true);   // the one T1 beside the castle shoots (34 a hit)
        GameObject e = Spawn(0, new Vector3(4, 0, 4));
        Foe(e).Energyprobability = 100;
        Host.Run(0.5f);
        Assert.Equal("-34", Play.Text("Canvasui/HurtText(Clone)"));
        Host.Run(3f);                        // three hits, the death, the drops rest a second
        Assert.True(e == null);
        Assert.True(Play.Shown("Coin(Clone)") && Play.Shown("Energy(Clone)"));
        Host.Run(2f);
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));   // level 1's Gold
        Assert.InRange(PlayerPrefs.GetInt("Energy"), 2, 5);
        Assert.Equal("20", Play.Text("Canvas/CoinText"));
        Assert.Contains("sound: Coin", Play.Printed());
    }

    // ---- rules ----

    [Fact] // spells refused for too little energy and while cooling down: a tip, energy unchanged
    public void SpellsRefusedForEnergyAndCooldown()
    {
        Calm();
        PlayerPrefs.SetInt("Energy", 40);
        foreach (string s in new[] { "Canvas/Magic1", "Canvas/Magic2" })
        {
            Play.Click(s);
            Assert.Equal("能量不足", Tip());
        }
        Press("Canvas/Magic3"); Lift("Canvas/Magic3");
        Assert.Equal("能量不足", Tip());
        Assert.False(Play.Shown("Magic3PlanSprite(Clone)"));
        Assert.Equal(40, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1.01f, GameManager._Instance.DamageMultipler, 3);
        Host.Run(1.1f);
        Assert.Equal("", Tip());   // the tip hides after a second

        PlayerPrefs.SetInt("Energy", 300);
        Play.Click("Canvas/Magic1");
        Press("Canvas/Magic3"); Lift("Canvas/Magic3");
        Assert.Equal(300 - 50 - 80, PlayerPrefs.GetInt("Energy"));
        Play.Click("Canvas/Magic1");
        Assert.Equal("技能冷却中", Tip());
        Press("Canvas/Magic3");
        Assert.Equal("技能冷却中", Tip());
        Lift("Canvas/Magic3");
        Assert.Equal(170, PlayerPrefs.GetInt("Energy"));
    }

    [Fact] // job 13: the level's Property scales a spawned enemy's hp and Harm; Enemy4's skill bullet carries Harm × 1.5
    public void WaveFactorAndSkillBulletDamage()
    {
        Play.Start("Game", starts: 1);
        PlayerPrefs.SetInt("Leve", 26);   // Property 2, wave 1 A|1
        Host.LoadScene("Game"); Host.Step();
        Host.Run(4.1f);
        Enemy prefab = Foe(EnemyManager._Instance.GameArr[0]);
        Transform em = EnemyManager._Instance.transform;
        Assert.Equal(4, em.childCount);
        Assert.All(em.Cast<Transform>(), t => Assert.Equal(prefab.hp * 2, Foe(t.gameObject).hp));
        Assert.All(em.Cast<Transform>(), t => Assert.Equal(prefab.Harm * 2, Foe(t.gameObject).Harm));

        EnemyManager._Instance.useLaser = true;
        Play.Find("Gun").SetActive(false);
        GameObject caster = Spawn(10, new Vector3(0, 0, 4));   // D1: Enemy4 with its bullet skill
        caster.GetComponent<Enemy4>().Harm = 11;
        UnityEngine.Random.InitState(4);   // the skill is a 20 % roll per attack
        GameObject shot = null;
        for (int i = 0; i < 400 && shot == null; i++) { Host.Run(0.1f); shot = GameObject.Find("EnemyBullets(Clone)"); }
        Assert.NotNull(shot);
        Assert.Equal(16, shot.GetComponent<EnemyBullets>().Harm);   // (int)(11 × 1.5)
    }
}
