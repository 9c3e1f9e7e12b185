/*
 * Tests enemy, spawner, hazard and vehicle scripts by building small scenes through the WorldTest
 * helpers and the Scenes factories, advancing simulated time with Engine.Step and Engine.Run, then
 * checking positions, sprites, health, counts and rewards. Timing checks depend on how the Run
 * calls are split: each assertion marks a window in which an event must or must not have happened.
 * The class has no fields. Patrols, Boss and Pupil are shared builders and checks that several
 * tests reuse.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ActorTests : WorldTest
{
    /// <summary>
    /// The enemy starts at x = 6 with speed 2 and heads toward the player. After 1 s it should be
    /// at 6 − 2·1 = 4, matched to one decimal. The ammo box placed at x = 5 lies in its path and
    /// must not stop it. Once the player is moved to x = 10, the enemy faces yaw 180 and covers 2 ×
    /// 0.5 = 1 unit in 0.5 s.
    /// </summary>
    [Fact] // J11
    public void WalkerChasesSwapsSpritesAndDiesOnce()
    {
        var ps = Arena();
        var waves = Find("_GM").GetComponent<Waves>();
        var ai = Enemy(6);
        ai.speed = 2;
        Object.Instantiate(Scenes.AmmoBox(), new Vector3(5, 0, 0), Quaternion.identity); // loot does not hold it
        Engine.Run(1);
        Assert.Equal(4, ai.transform.position.x, 1);
        Assert.Same(ai.s1, ai.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(0.6f);
        Assert.Same(ai.s2, ai.GetComponent<SpriteRenderer>().sprite);
        ps.transform.position = new Vector3(10, 0, 0);
        Engine.Run(1);
        Assert.InRange(ai.desp.eulerAngles.y, 179, 181);
        float x = ai.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x + 1, ai.transform.position.x, 2);
        // The alive counter is set to 3 first, so that a single decrement shows up as exactly 2. A
        // repeated decrement on later frames would break that.
        waves.alive = 3;
        ai.hp = 0;
        Engine.Step();
        Assert.False(ai.GetComponent<BoxCollider2D>().enabled);
        // The object must still exist 1.9 s after death and be gone by 2.1 s, which places its
        // removal near 2 s.
        Engine.Run(1.9f);
        Assert.Equal(2, waves.alive);
        Assert.True(ai != null);
        Engine.Run(0.2f);
        Assert.True(ai == null);
    }

    [Fact] // J11: a UFO moves its parent toward the player
    public void UfoMovesItsParent()
    {
        Arena();
        // With worldPositionStays false, the UFO keeps its local x of 0 and sits on the saucer at
        // x = 5. After 2 s the saucer must have moved 0.1 to 0.8 toward the player while the UFO's
        // own local x is still 0. This shows the script moves the parent, not itself.
        var saucer = Scenes.Make("Saucer", null, "Untagged", 5);
        var ufo = Enemy(0);
        ufo.name = "UFO";
        ufo.transform.SetParent(saucer.transform, false);
        Engine.Run(2);
        Assert.InRange(saucer.transform.position.x, 4.2f, 4.9f);
        Assert.Equal(0, ufo.transform.localPosition.x);
    }

    [Fact] // J12: counts, a wave held while enemies live, the boss dropped once
    public void WavesRunAndDropTheBossOnce()
    {
        Arena();
        var waves = Find("_GM").GetComponent<Waves>();
        Assert.Equal("Wave: 1", waves.wavecounter.text);
        // Each wave size is drawn from a band six wide per index: wave 0 falls in 1..4, and wave 3
        // in 19..22.
        for (int i = 0; i < 4; i++) Assert.InRange(waves.waves[i], 6 * i + 1, 6 * i + 4);
        Assert.Equal(waves.waves[0], waves.currentwaveamount);
        // While two enemies are alive, the round must not advance even after 3 s. Once alive drops
        // to 0, the round advances within 1.1 s. The label then changes to "Wave: 2" about 5 s
        // after that.
        waves.alive = 2;
        Engine.Run(3);
        Assert.Equal(0, waves.round);
        waves.alive = 0;
        Engine.Run(1.1f);
        Assert.Equal(1, waves.round);
        Engine.Run(5.1f);
        Assert.Equal("Wave: 2", waves.wavecounter.text);
        Engine.Run(30);
        // After 30 more seconds there must be exactly one GoatBoss, spawned as a clone of the
        // prefab, with the round at 5.
        var bosses = All<GoatBoss>();
        Assert.Single(bosses);
        Assert.Equal("GoatBoss(Clone)", bosses[0].name);
        Assert.Equal(5, waves.round);
    }

    [Fact] // J13: first after 3 s, then every dropspeed, shrinking with the round; none once spent
    public void SpawnDropsWhileTheWaveLasts()
    {
        Scenes.Make("Player", null, "Player");
        var gm = Scenes.Make("_GM", null, "GM");
        var waves = gm.AddComponent<Waves>();
        // Waves is disabled, so only Spawn changes its counters. Starting currentwaveamount at 3
        // lets the test check that each drop takes one from it and adds one to alive.
        waves.enabled = false;
        waves.currentwaveamount = 3;
        var spawn = Scenes.Make("Spawn", null, "Untagged", 15).AddComponent<Spawn>();
        spawn.gm = gm;
        spawn.enemy = Scenes.Speedster();
        // The first drop must not come by 2.9 s but must come by 3.1 s.
        Engine.Run(2.9f);
        Assert.Empty(All<AI>());
        Engine.Run(0.2f);
        Assert.Single(All<AI>());
        Assert.Equal(2, waves.currentwaveamount);
        Assert.Equal(1, waves.alive);
        // At round 2 the drop interval is expected to be 2.8 s. After that, ten more seconds add
        // only one enemy, because currentwaveamount has reached 0.
        waves.round = 2;
        Engine.Run(3);
        Assert.Equal(2, All<AI>().Length);
        Assert.Equal(2.8f, spawn.dropspeed, 3);
        Engine.Run(10);
        Assert.Equal(3, All<AI>().Length);
        Assert.Equal(0, waves.currentwaveamount);
    }

    [Fact] // J14: patrol, charge while the player is left of the last target, heal, tusk on death
    public void BoarPatrolsChargesHealsAndDies()
    {
        var ps = Arena();
        var pen = BoarPen();
        Engine.Step();
        // The boar is the first child of the pen's third child. Position checks use that parent,
        // which is the object the script moves.
        var boar = pen.transform.GetChild(2).GetChild(0).GetComponent<BoarScript>();
        var root = boar.transform.parent;
        Assert.Equal(250, boar.hp);
        Assert.Equal(3, boar.speed);
        root.position = new Vector3(0, -2.5f, 0);
        float x = root.position.x;
        Engine.Step();
        float dx = root.position.x - x;
        // One step moves the root 0.06, which matches speed 3 over a 0.02 s step. The sprite must
        // be flipped exactly when the boar moves right.
        Assert.Equal(0.06f, System.Math.Abs(dx), 3);
        Assert.Equal(dx > 0, boar.GetComponent<SpriteRenderer>().flipX);

        // With the player at x = −3 and the boar at 2, hurt to 200, the boar must be charging
        // within 1 s and have crossed to between −3 and −2. Moving the player to x = 10 must end
        // the charge and restore hp to 250 in a single step.
        ps.transform.position = new Vector3(-3, -2.5f, 0);
        root.position = new Vector3(2, -2.5f, 0);
        boar.hp = 200;
        Engine.Run(1);
        Assert.True(boar.attack);
        Assert.InRange(root.position.x, -3, -2);
        ps.transform.position = new Vector3(10, -2.5f, 0);
        Engine.Step();
        Assert.Equal(250, boar.hp);
        Assert.False(boar.attack);

        ps.transform.position = new Vector3(-3, -2.5f, 0);
        // Death must end any charge and add one tusk to inventory slot 5. The root must be gone
        // between 4.9 and 5.1 s later. A slot count still at 1 then shows the tusk was given only
        // once.
        boar.hp = 0;
        Engine.Step();
        Assert.False(boar.attack);
        Assert.Equal(1, ps.inventory.GetComponent<Inventory>().items[5]);
        Engine.Run(4.9f);
        Assert.True(root != null);
        Engine.Run(0.2f);
        Assert.True(root == null);
        Assert.Equal(1, ps.inventory.GetComponent<Inventory>().items[5]);
    }

    [Fact] // J15: the bite lands 0.3 s later, or misses if the player left
    public void BoarBiteHitsOrMisses()
    {
        var ps = Arena();
        // The HP object is removed before the boar is made hostile by setting its hp to 200.
        Object.Destroy(Find("HP"));
        var pen = BoarPen();
        Engine.Step();
        var boar = pen.transform.GetChild(2).GetChild(0).GetComponent<BoarScript>();
        boar.transform.parent.position = new Vector3(0, 0, 0);
        boar.hp = 200;
        Engine.Run(0.1f);
        // The player leaves 0.1 s into the attack, so the bite that lands later must miss and
        // health stays at 100. Standing on the boar, one bite within 0.32 s takes about 5, and
        // exactly one red popup appears.
        ps.transform.position = new Vector3(-20, 0, 0);
        Engine.Run(0.4f);
        Assert.Equal(100, ps.Health);
        ps.transform.position = boar.transform.position;
        Engine.Run(0.32f);
        Assert.InRange(ps.Health, 94, 96);
        Assert.Equal(Color.red, Popups().Single().color);
    }

    [Fact] // J16
    public void SpawnBoarsKeepsFour()
    {
        Arena();
        var pen = BoarPen();
        Engine.Step();
        // Children are picked by "Boar" in the name, because the pen also holds other children.
        var boars = Enumerable.Range(0, pen.transform.childCount).Select(pen.transform.GetChild).Where(t => t.name.Contains("Boar")).ToArray();
        Assert.Equal(4, boars.Length);
        Assert.All(boars, b => Assert.Equal(-2.5f, b.position.y));
        Assert.All(boars, b => Assert.InRange(b.position.x, -5.5f, 5.5f));
        // After one boar is destroyed, the child count must be 6 after 5.1 s and still 6 five
        // seconds later. This shows a single replacement and no further growth.
        Object.Destroy(boars[0].gameObject);
        Engine.Run(5.1f);
        Assert.Equal(6, pen.transform.childCount);
        Engine.Run(5);
        Assert.Equal(6, pen.transform.childCount);
    }

    /// <summary>
    /// Both extremes start at 10, between the two patrol targets. A walker that never reaches one
    /// side therefore leaves that bound at 10 and fails. Over 800 steps it must stay at y = 0 and
    /// touch both x = 6 and x = 14 to two decimals.
    /// </summary>
    static void Patrols(Transform walker)
    {
        float min = 10, max = 10;
        for (int i = 0; i < 800; i++)
        {
            Engine.Step();
            float x = walker.position.x;
            Assert.Equal(0, walker.position.y, 3);
            min = System.Math.Min(min, x);
            max = System.Math.Max(max, x);
        }
        Assert.Equal(6, min, 2);
        Assert.Equal(14, max, 2);
    }

    [Fact] // J17
    public void MilitaryPatrolWalksRunsWhenHurtAndDies()
    {
        var soldier = Walker<MilitaryAIScript>(6, 14);
        soldier.speed = 2;
        Engine.Step();
        Assert.Equal(50, soldier.hp);
        Patrols(soldier.transform);
        Engine.Step();
        float x = soldier.transform.position.x;
        Engine.Step();
        // Yaw must be 0 while moving right and 180 while moving left.
        Assert.Equal(soldier.transform.position.x > x ? 0 : 180, soldier.transform.eulerAngles.y, 1);
        // Dropping hp from 50 to 40 must raise the speed to 5. At hp 1 the soldier must still be
        // moving.
        soldier.hp = 40;
        Engine.Step();
        Assert.Equal(5, soldier.speed);
        soldier.hp = 1;
        Engine.Step();
        x = soldier.transform.position.x;
        Engine.Step();
        Assert.NotEqual(x, soldier.transform.position.x);
        // At hp 0 the solid collider is disabled at once, and the object is gone within 3 s.
        soldier.hp = 0;
        Engine.Step();
        Assert.False(soldier.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(3);
        Assert.True(soldier == null);
    }

    [Fact] // J18
    public void VillagerPatrols()
    {
        var villager = Walker<MuslimAIScript>(6, 14);
        Engine.Step();
        // The villager's speed is random in 1..2, so it is pinned to 2 for a repeatable patrol.
        Assert.InRange(villager.speed, 1, 2);
        villager.speed = 2;
        Patrols(villager.transform);
    }

    [Theory] // J17, J18, J19: a walker stuck in place skips to its next target
    [InlineData(typeof(MilitaryAIScript))]
    [InlineData(typeof(MuslimAIScript))]
    [InlineData(typeof(QuestGoatScript))]
    public void StuckWalkerSkipsItsTarget(System.Type type)
    {
        // Walker is a non-public static generic helper on WorldTest, so it is called by reflection
        // for each script type. The targets −4 and 4 are passed as one float array argument.
        var walker = (MonoBehaviour)typeof(WorldTest).GetMethod("Walker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .MakeGenericMethod(type).Invoke(null, new object[] { new float[] { -4, 4 } });
        // Freezing x means the walker can never reach its target. The only way both facings can
        // appear over 300 steps is if it gives up and switches targets.
        walker.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
        var facings = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            facings.Add((int)System.Math.Round(walker.transform.eulerAngles.y));
        }
        Assert.Equal(new[] { 0, 180 }, facings.OrderBy(f => f));
    }

    [Fact] // J19
    public void QuestGoatWandersThenFollowsWhenCaptured()
    {
        Arena();
        var goat = Walker<QuestGoatScript>(6, 14);
        Engine.Step();
        // The goat's speed is random in 3..5 before the patrol check.
        Assert.InRange(goat.speed, 3, 5);
        Patrols(goat.transform);
        // After Capture, the goat starts at x = 6 and must end within 0.3 of x = 0 after 2 s,
        // still at y = 0.
        goat.transform.position = new Vector3(6, 0, 0);
        goat.Capture();
        Engine.Run(2);
        Assert.InRange(goat.transform.position.x, 0, 0.3f);
        Assert.Equal(0, goat.transform.position.y, 3);
    }

    GoatBoss Boss(out PlayerScript ps)
    {
        ps = Arena();
        // The boss is cloned from the prefab that Waves holds, at x = 12. One step is run before
        // returning.
        var boss = Object.Instantiate(Find("_GM").GetComponent<Waves>().goatboss, new Vector3(12, 0, 0), Quaternion.identity).GetComponent<GoatBoss>();
        Engine.Step();
        return boss;
    }

    [Fact] // J20: walk in, then grenades every 0.5 s aimed above the player
    public void GoatBossWalksInAndThrowsGrenades()
    {
        var boss = Boss(out var ps);
        Assert.Equal(1000, boss.hp);
        // The precision of 0 rounds both values to whole numbers, so x must lie between 7.5 and
        // 8.5 after 8 s.
        Engine.Run(8);
        Assert.Equal(8, boss.transform.position.x, 0);
        Engine.Run(1.1f);
        Assert.Same(boss.shoot, boss.GetComponent<SpriteRenderer>().sprite);
        Assert.True(boss.transform.Find("Overlay").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(1);
        // At least two grenades exist after a further second, and all of them move left toward the
        // player.
        var grenades = All<Rigidbody2D>().Where(r => r.name == "Grenade(Clone)").ToArray();
        Assert.True(grenades.Length >= 2);
        Assert.All(grenades, g => Assert.True(g.velocity.x < 0));
        while (All<Rigidbody2D>().Count(r => r.name == "Grenade(Clone)") == grenades.Length) Engine.Step();
        var newest = All<Rigidbody2D>().Last(r => r.name == "Grenade(Clone)");
        float vy = newest.velocity.y;
        Engine.Step();
        Assert.InRange(newest.velocity.y, 0, vy - 0.1f);
        // Below 50 hp the throwing stops. The count may fall as grenades are removed, but it must
        // not rise.
        boss.hp = 49;
        Engine.Run(0.6f);
        int thrown = All<Rigidbody2D>().Count(r => r.name == "Grenade(Clone)");
        Engine.Run(1);
        Assert.True(All<Rigidbody2D>().Count(r => r.name == "Grenade(Clone)") <= thrown);
        // At hp 30 the boss must move left by 0.25 over one second, to one decimal.
        boss.hp = 30;
        float x = boss.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x - 0.25f, boss.transform.position.x, 1);
    }

    [Theory] // J20: the charge kills a living player; a dead boss only dies; either way it pays once
    [InlineData(30, true)]
    [InlineData(0, false)]
    public void GoatBossChargesAndDiesOnce(float hp, bool kills)
    {
        var boss = Boss(out var ps);
        var gm = Find("_GM").GetComponent<AudioSource>();
        var song = gm.clip;
        // The music clip is swapped for a fresh one, so that restoring the original song on the
        // boss's death can be checked with Assert.Same.
        gm.clip = new AudioClip();
        // The player stands at 11.5, beside the boss at 12. With hp 30 the charge must kill the
        // player, which shows as the Fade flag. With hp 0 the boss only dies and Fade stays false.
        ps.transform.position = new Vector3(11.5f, 0, 0);
        boss.hp = hp;
        Engine.Run(2);
        Assert.Equal(kills, ps.youdied.GetComponent<Animator>().GetBool("Fade"));
        Assert.Equal(0, boss.hp);
        Assert.True(boss.transform.Find("Explosion").GetComponent<SpriteRenderer>().enabled);
        Assert.True(boss.GetComponent<AudioSource>().isPlaying);
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
        Assert.Same(song, gm.clip);
        // Both cases pay 200 and move both dialogue triggers to set 1. Sivrin's set holds 3
        // sentences.
        Assert.Equal(200, ps.inventory.GetComponent<Inventory>().money);
        var sivrin = Find("Sivrin").GetComponentInChildren<DialogueTrigger>();
        Assert.Equal(1, sivrin.dialogueset);
        Assert.Equal(3, sivrin.dialogue.sentences.Count);
        Assert.Equal(1, Find("MerchantCharacter").GetComponentInChildren<DialogueTrigger>().dialogueset);
        // 4.6 s later the boss is gone and the money is still 200, so the reward is paid once.
        Engine.Run(4.6f);
        Assert.True(boss == null);
        Assert.Equal(200, ps.inventory.GetComponent<Inventory>().money);
    }

    [Fact] // J21: explodes 2.5 s later, hurting a player inside within the last 0.2 s
    public void GrenadeExplodes()
    {
        var ps = Arena();
        Object.Destroy(Find("HP"));
        // Two grenades are placed at the origin. The second is triggered 0.5 s after the first, so
        // their explosions come at different times.
        var grenade = Object.Instantiate(Scenes.Grenade(), new Vector3(0, 0, 0), Quaternion.identity);
        var far = Object.Instantiate(Scenes.Grenade(), new Vector3(0, 0, 0), Quaternion.identity);
        Engine.Step();
        grenade.transform.Find("GameObject").GetComponent<GrenadeTrigger>().Trigger();
        Engine.Run(0.5f);
        far.transform.Find("GameObject").GetComponent<GrenadeTrigger>().Trigger();
        // The first explosion must appear between 2.4 and 2.55 s after its trigger, with sound. It
        // must cost the player 40 to 49 health and show a single red popup.
        Engine.Run(1.9f);
        Assert.False(grenade.transform.Find("Explosion").GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.15f);
        Assert.True(grenade.transform.Find("Explosion").GetComponent<SpriteRenderer>().enabled);
        Assert.True(grenade.transform.Find("GameObject").GetComponent<AudioSource>().isPlaying);
        Assert.InRange(ps.Health, 51, 60);
        Assert.Equal(Color.red, Popups().Single().color);
        float health = ps.Health;
        // With the player moved to x = −10, the second grenade goes off in the next 0.5 s without
        // changing health. The first grenade's sprites are already off by then.
        ps.transform.position = new Vector3(-10, 0, 0);
        Engine.Run(0.1f);
        Assert.False(grenade.transform.Find("Explosion").GetComponent<SpriteRenderer>().enabled);
        Assert.False(grenade.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.5f);
        Assert.Equal(health, ps.Health);
        Engine.Run(2.5f);
        Assert.True(grenade == null);
    }

    [Fact] // J22
    public void HeadbuttKillsOnlyWhileTheBossLives()
    {
        var ps = Arena();
        var boss = Object.Instantiate(Find("_GM").GetComponent<Waves>().goatboss, new Vector3(4, 0, 0), Quaternion.identity);
        // GoatBoss is disabled and the Head trigger sits 2.5 left of the boss. The first contact
        // happens before hp is set, and it must leave health at 100.
        var gb = boss.GetComponent<GoatBoss>();
        gb.enabled = false;
        var head = Scenes.Make("Head", boss, "Untagged", -2.5f);
        head.AddComponent<Headbutt>();
        Scenes.Box(head, 1, 1, true);
        ps.transform.position = new Vector3(1, 0, 0);
        Engine.Step();
        Assert.Equal(100, ps.Health);
        // The player steps out, hp is set to 1000, and the player steps back in. That fresh
        // contact must take health to 0.
        ps.transform.position = new Vector3(0, 0, 0);
        gb.hp = 1000;
        Engine.Step();
        ps.transform.position = new Vector3(1, 0, 0);
        Engine.Step();
        Assert.Equal(0, ps.Health);
    }

    [Fact] // J23
    public void TurretShootsAtThePlayerInRange()
    {
        Arena();
        var turret = Scenes.Make("Turret", null, "Untagged", 5, 3);
        var zone = Scenes.Make("Zone", turret);
        // The zone's 12×12 trigger around the turret at (5, 3) covers the player.
        zone.AddComponent<Shoot>().bullet = Engine.Prefab(Shot("Untagged", 0, 0, "TurretShot"));
        Scenes.Box(zone, 12, 12, true);
        Engine.Step();
        var shot = All<Rigidbody2D>().Single(r => r.name == "TurretShot(Clone)");
        Assert.Equal(5, shot.transform.position.x, 1);
        // The expected velocity is 20 along (−5, −4). That vector has length √41 ≈ 6.403 and is
        // the offset from the turret to the point it aims at.
        Assert.Equal(-5f / 6.403f * 20, shot.velocity.x, 1);
        Assert.Equal(-4f / 6.403f * 20, shot.velocity.y, 1);
        Engine.Run(1);
        // Five or six shots within the first second imply a steady fire interval. Once the turret
        // is destroyed, every shot fired must be gone within 2.1 s.
        Assert.InRange(All<Rigidbody2D>().Count(r => r.name == "TurretShot(Clone)"), 5, 6);
        Object.Destroy(turret);
        Engine.Run(2.1f);
        Assert.DoesNotContain(All<Rigidbody2D>(), r => r.name == "TurretShot(Clone)");
    }

    [Fact] // J24
    public void HazardsHurtThePlayer()
    {
        var ps = Arena();
        Object.Destroy(Find("HP"));
        var spikes = Scenes.Make("Spikes");
        // Spikes deal 10 on the first step. They must not hit again by 1.45 s but must by 1.55 s,
        // an interval of about 1.5 s.
        spikes.AddComponent<Dmg>().dmg = 10;
        Scenes.Box(spikes, 2, 2, true);
        Engine.Step();
        Assert.Equal(90, ps.Health);
        Engine.Run(1.45f);
        Assert.Equal(90, ps.Health);
        Engine.Run(0.1f);
        Assert.Equal(80, ps.Health);
        Object.Destroy(spikes);
        // The laser at x = 3 does nothing while the player is away. Standing on it costs 5 over
        // the next second. Stepping off and back on costs another 5 straight away.
        var laser = Scenes.Make("Laser", null, "Untagged", 3);
        laser.AddComponent<LaserHit>();
        Scenes.Box(laser, 1, 1, true);
        Engine.Run(1);
        Assert.Equal(80, ps.Health);
        ps.transform.position = new Vector3(3, 0, 0);
        Engine.Run(1);
        Assert.Equal(75, ps.Health);
        ps.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        ps.transform.position = new Vector3(3, 0, 0);
        Engine.Step();
        Assert.Equal(70, ps.Health);
    }

    static GameObject Pupil(GameObject exp)
    {
        // The pupil prefab has an Enemy-tagged body with a solid 1×2 box, an Animator and a
        // MilitaryAIScript. A child HitBox trigger carries a CatchBulletStudent with 20 HP and the
        // given explosion.
        var pupil = Scenes.Make("Pupil", null, "Enemy");
        pupil.AddComponent<Rigidbody2D>();
        Scenes.Box(pupil, 1, 2, false);
        pupil.AddComponent<Animator>();
        pupil.AddComponent<MilitaryAIScript>();
        var hit = Scenes.Make("HitBox", pupil);
        Scenes.Box(hit, 1, 2, true);
        var catcher = hit.AddComponent<CatchBulletStudent>();
        catcher.HP = 20;
        catcher.exp = exp;
        return Engine.Prefab(pupil);
    }

    [Fact] // J25: twenty pupils; the door locked while all run; paid once when none is left
    public void SchoolEncounterPaysOnce()
    {
        Arena();
        // The school sits at (0, 20). The pupil targets 1T and 2T lie at x = −6 and x = 6 relative
        // to it, and the dropper spawns pupils between x = −5 and x = 5.
        var school = Scenes.Make("School", null, "Untagged", 0, 20);
        var npcs = Scenes.Make("NPCS", school);
        Scenes.Make("1T", school, "Untagged", -6);
        Scenes.Make("2T", school, "Untagged", 6);
        var dropper = Scenes.Make("Dropper", school).AddComponent<SchoolDropper>();
        dropper.minX = -5;
        dropper.maxX = 5;
        dropper.pupil = new[] { Pupil(Explosion()), Pupil(Explosion()) };
        var encounter = Scenes.Make("Encounter", school).AddComponent<SchoolEncounter>();
        encounter.npcs = npcs;
        encounter.inv = Find("Inventory");
        var door = Scenes.Make("Door").AddComponent<OpenDoor>();
        door.enabled = false;
        encounter.door = door.gameObject;
        encounter.anim = Scenes.Make("Confetti").AddComponent<Animator>();
        encounter.win = encounter.anim.gameObject.AddComponent<AudioSource>();
        Engine.Step();
        // One step must produce 20 pupils. The first ten have speeds in 2.01..3 and the rest in
        // 1.5..3. Each pupil holds its own target array.
        Assert.Equal(20, npcs.transform.childCount);
        var pupils = dropper.npcs.Select(p => p.GetComponent<MilitaryAIScript>()).ToArray();
        Assert.All(pupils, p => Assert.Equal(new[] { "1T", "2T" }, p.target.Select(t => t.name)));
        Assert.All(pupils.Take(10), p => Assert.InRange(p.speed, 2.01f, 3));
        Assert.All(pupils.Skip(10), p => Assert.InRange(p.speed, 1.5f, 3));
        Assert.All(pupils, p => Assert.InRange(p.transform.position.x, -5, 5));
        Assert.NotSame(pupils[0].target, pupils[1].target);
        Engine.Step();
        // The door stays open while pupils walk. Setting every speed to 5 makes them all run, and
        // the door must lock on the next step.
        Assert.False(door.locked);
        foreach (var p in pupils) p.speed = 5;
        Engine.Step();
        Assert.True(door.locked);
        // Once every pupil is destroyed, the door unlocks within 0.1 s, 200 is paid, and confetti
        // and the win sound start. A second later the money is still 200.
        foreach (var p in pupils) Object.Destroy(p.gameObject);
        Engine.Run(0.1f);
        Assert.False(door.locked);
        Assert.Equal(200, encounter.inv.GetComponent<Inventory>().money);
        Assert.True(encounter.anim.GetBool("Confetti"));
        Assert.True(encounter.win.isPlaying);
        Engine.Run(1);
        Assert.Equal(200, encounter.inv.GetComponent<Inventory>().money);
    }

    [Fact] // J25: a pupil's hit box by projectile tag; the RPG's explosion fades and goes
    public void PupilHitBoxTakesHitsAndDies()
    {
        var pupil = Object.Instantiate(Pupil(Explosion()), new Vector3(0, 0, 0), Quaternion.identity);
        // The AI is disabled so the pupil stays still at the origin while shots are fired into it.
        pupil.GetComponent<MilitaryAIScript>().enabled = false;
        var hit = pupil.transform.Find("HitBox").GetComponent<CatchBulletStudent>();
        hit.HP = 300;
        // Damage depends on the projectile tag. UZI does 10 (300 → 290) and its shot is destroyed,
        // AK does 25 (→ 265), and RPG does 200 (→ 65).
        var uzi = Shot("UZI", 0);
        Engine.Step();
        Assert.Equal(290, hit.HP);
        Assert.True(uzi == null);
        Shot("AK", 0);
        Engine.Step();
        Assert.Equal(265, hit.HP);
        Shot("RPG", 0);
        Engine.Step();
        Assert.Equal(65, hit.HP);
        // The RPG's explosion plays its sound. Its sprite must be off by 0.22 s and the object
        // gone by 1.42 s.
        var exp = All<AudioSource>().Single(a => a.name == "Explosion(Clone)");
        Assert.True(exp.isPlaying);
        Engine.Run(0.22f);
        Assert.False(exp.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(1.2f);
        Assert.True(exp == null);
        // At HP 0 the pupil's solid collider is disabled, and the pupil is gone within 3 s.
        hit.HP = 0;
        Engine.Step();
        Assert.False(pupil.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(3);
        Assert.True(pupil == null);
    }

    [Fact] // J26
    public void BoatSailsBetweenItsTargets()
    {
        var boat = Scenes.Make("Boat").AddComponent<BoatScript>();
        boat.gameObject.AddComponent<Rigidbody2D>();
        // Targets A and B sit at x = −5 and x = 5.
        boat.target = new[] { Scenes.Make("A", null, "Untagged", -5).transform, Scenes.Make("B", null, "Untagged", 5).transform };
        Engine.Run(0.5f);
        // The precision of 0 means x must lie between −2.5 and −1.5 after 0.5 s while the boat
        // heads to A at yaw 0.
        Assert.Equal(-2.4f, boat.transform.position.x, 0);
        Assert.Equal(0, boat.transform.eulerAngles.y, 1);
        // Within a further second the boat has turned to yaw 180. By 3 s in total it is at x ≈ 5,
        // and a second later it faces yaw 0 again.
        Engine.Run(1);
        Assert.True(boat.transform.position.x > -5);
        Assert.Equal(180, boat.transform.eulerAngles.y, 1);
        Engine.Run(1.5f);
        Assert.Equal(5, boat.transform.position.x, 0);
        Engine.Run(1);
        Assert.Equal(0, boat.transform.eulerAngles.y, 1);
    }
}
