/*
 * Drives the example city from EnemyScene.City through enemy damage, death and thrill, ragdoll
 * knock-downs and get-ups, car hits, deer melee, enemy batons and guns, and civilians the deer
 * looks at. Each test builds its objects with MenuHost.Make, advances the engine with
 * EngineHost.Step, and asserts on HP, health bars, puppet state, logs and UI. PuppetEnemy adds the
 * ragdoll, FSM and agent parts that the knock-down tests need. Bar looks up the floating bar bound
 * to one enemy. Every test ends with CityHost.NoErrors.
 */
using System.Linq;
using EnergyBarToolkit;
using RootMotion.Dynamics;
using UnityEngine;
using Xunit;
using static EnemyScene;

/// <summary>Enemies: damage and death, knock-down and get-up, melee and gun attacks, civilians.</summary>
public class EnemyTests : HostTest
{
    /// <summary>
    /// Finds the EnergyBarFollowObject that follows the target and returns its EnergyBar; Single
    /// throws unless exactly one such follower exists, so a call here also asserts the enemy got
    /// exactly one floating bar.
    /// </summary>
    static EnergyBar Bar(GameObject target) =>
        Object.FindObjectsOfType<EnergyBarFollowObject>().Single(f => f.followObject == target).GetComponent<EnergyBar>();

    [Fact]
    public void DeerHitIsDividedByPartAndEnemyDurabilityAndTheKillAddsThrill()
    {
        City();
        EnemyHitBox part = Enemy(EnemyType.Rabbit, 2, new Vector3(20, 0, 0));
        EnemyController enemy = part.EnemyControllerScript;
        EngineHost.Step();

        string log = CityHost.Log(() => Assert.True(DamageManager.DamageFromDeer(part.transform, 20, 0, false)));
        // Rabbit Durability 0.5 and part durability 2: the 20 damage becomes 20 / 2 = 10 at the
        // part, which the log shows, then 10 / 0.5 = 20 off the enemy, leaving 80.
        Assert.Equal(80, enemy.HP);
        EnergyBar bar = Bar(enemy.gameObject);
        Assert.Equal(80, bar.valueCurrent);
        Assert.Contains("] 10 over Enemy", log);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Hit"));
        Assert.Equal(0.5f, InControl.InputManager.ActiveDevice.RightVibration);
        // Thirteen frames after the hit, the floating bar has hidden itself again.
        EngineHost.Step(13);
        Assert.False(bar.gameObject.activeSelf);

        // 400 / 2 / 0.5 = 400 is far more than the 80 left, so HP stops at 0 rather than going
        // negative; the kill adds 0.8 thrill and a full-strength vibration.
        DamageManager.DamageFromDeer(part.transform, 400, 0, false);
        Assert.Equal(0, enemy.HP);
        Assert.Equal(0.8f, ThrillManager.Instance.CurrentThrill, 4);
        Assert.Equal(1f, InControl.InputManager.ActiveDevice.RightVibration);
        // A hit on a dead enemy returns false.
        Assert.False(DamageManager.DamageFromDeer(part.transform, 20, 0, false));
        CityHost.NoErrors();
    }

    [Fact]
    public void DamageIntervalInvincibilityAndBossBar()
    {
        City();
        EnemyController enemy = Enemy(EnemyType.Rabbit).EnemyControllerScript;
        EngineHost.Step();
        // Only the first of two hits in the same frame counts (10 / 0.5 = 20 off); the second
        // falls inside the damage interval, and after 31 frames a third hit lands again.
        enemy.GetDamage(10, 0.5f, false);
        enemy.GetDamage(10, 0.5f, false);
        Assert.Equal(80, enemy.HP);
        EngineHost.Step(31);
        enemy.GetDamage(10, 0.5f, false);
        Assert.Equal(60, enemy.HP);
        enemy.isInvincible = true;
        enemy.GetDamage(50);
        Assert.Equal(60, enemy.HP);

        var bossBar = MenuHost.Make<EnergyBar>("BossBar");
        MenuHost.Make<BossHPManager>("BossHPManager", m =>
        {
            EngineHost.SetField(m, "BossHPObject", bossBar.gameObject);
            EngineHost.SetField(m, "energyBar", bossBar);
        });
        // isBoss is set before the first Step, so the enemy wakes as a boss: it feeds the
        // BossHPManager bar and gets no floating bar of its own.
        EnemyController boss = Enemy(EnemyType.Rabbit).EnemyControllerScript;
        EngineHost.SetField(boss, "isBoss", true);
        EngineHost.Step();
        // GetDamage without the interval arguments: 15 / 0.5 = 30 off 100 gives the bar's 70.
        boss.GetDamage(15);
        Assert.Equal(70, bossBar.valueCurrent);
        Assert.True(bossBar.gameObject.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<EnergyBarFollowObject>(), f => f.followObject == boss.gameObject);
        // The boss kill hides the boss bar and leaves thrill at 0; the earlier rabbit is still
        // alive at 60 HP, so it adds nothing either.
        boss.GetDamage(100);
        Assert.False(bossBar.gameObject.activeSelf);
        Assert.Equal(0f, ThrillManager.Instance.CurrentThrill);
        CityHost.NoErrors();
    }

    // A puppet enemy whose agent sits on its FSM object, with its ragdoll's hips where it stands.
    static (EnemyController, Rigidbody hips, PuppetMaster) PuppetEnemy(Vector3 at, float waitToRevive)
    {
        EnemyController enemy = Enemy(EnemyType.Rabbit, 1, at).EnemyControllerScript;
        var puppet = MenuHost.Make<PuppetMaster>("Puppet");
        // Zero angular drag keeps the spin the knock-down gives the hips, so it still reads
        // exactly 10 a few frames later.
        var hips = MenuHost.Make<Rigidbody>("Hips", r => { r.angularDrag = 0; r.transform.position = at; }, puppet.transform);
        var fsm = enemy.gameObject.AddComponent<Arbor.ArborFSM>();
        enemy.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        enemy.gameObject.AddComponent<Arbor.AgentController>();
        EngineHost.SetField(enemy, "puppetMaster", puppet);
        EngineHost.SetField(enemy, "arborFSM", fsm);
        EngineHost.SetField(enemy, "waitToRevive", waitToRevive);
        // One frame so the controller's components wake with the fields set above.
        EngineHost.Step();
        return (enemy, hips, puppet);
    }

    [Fact]
    public void KnockedDownEnemyFliesFromTheDeerAndGetsUpWhereItsRagdollLies()
    {
        City();
        // The enemy stands 3 right and 4 ahead of the deer, 5 away, so the launch direction is
        // (0.6, 0, 0.8).
        var (enemy, hips, puppet) = PuppetEnemy(DeeeerManager.DPosition + new Vector3(3, 0, 4), 3);
        Assert.Equal(PuppetMaster.Mode.Kinematic, puppet.mode);
        DamageManager.DamageFromDeer(enemy.GetComponentInChildren<EnemyHitBox>().transform, 10, 0, true);
        Assert.True(puppet.enabled);
        Assert.Equal(PuppetMaster.State.Dead, puppet.state);
        EngineHost.Step(2);
        // A 10-unit launch at 45 degrees: 7.071 upward and 7.071 along the ground, split 0.6 / 0.8
        // into 4.243 and 5.657. The vectors are compared as strings so that ToString rounding
        // hides float noise.
        Assert.Equal(new Vector3(4.243f, 7.071f, 5.657f).ToString(), hips.velocity.ToString());
        Assert.Equal(Vector3.one * 10, hips.angularVelocity);

        hips.velocity = Vector3.zero;
        // The ragdoll is stopped and placed at (5, 0, 5); when the enemy revives after
        // waitToRevive, its body is moved to where the hips lie and its agent resumes.
        hips.transform.position = new Vector3(5, 0, 5);
        EngineHost.Step(180);
        Assert.Equal(new Vector3(5, 0, 5), enemy.transform.position);
        Assert.Equal(PuppetMaster.State.Alive, puppet.state);
        Assert.False(enemy.AgentController.agent.isStopped);
        EngineHost.Step(2);
        Assert.Equal(PuppetMaster.Mode.Kinematic, puppet.mode);

        // Grabbing puts the puppet into the Dead state, and GetUp does not revive it while the
        // grab lasts. After Die, GetUp only logs the message checked below.
        enemy.GrabbedStart();
        Assert.Equal(PuppetMaster.State.Dead, puppet.state);
        enemy.GetUp();
        EngineHost.Step(2);
        Assert.Equal(PuppetMaster.State.Dead, puppet.state);
        enemy.GrabbedFinish();
        Assert.False(enemy.Grabbed);
        enemy.Die();
        Assert.Contains("もう死んでいる", CityHost.Log(enemy.GetUp));
        CityHost.NoErrors();
    }

    [Fact]
    public void CarKnocksTheEnemyAwayOncePerSecond()
    {
        City();
        var (enemy, hips, _) = PuppetEnemy(new Vector3(30, 0, 40), 0);
        EnemyHitBox part = enemy.GetComponentInChildren<EnemyHitBox>();
        // The 2-unit part box spans z 39 to 41 and the car's 3-deep trigger spans 36.5 to 39.5, so
        // the two overlap from the first frames.
        part.GetComponent<BoxCollider>().size = Vector3.one * 2;
        part.gameObject.AddComponent<EnemyBlowOff>();
        var car = MenuHost.Make<CarPath>("Car", c =>
        {
            c.transform.position = new Vector3(30, 0, 38);
            c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            c.GetComponent<BoxCollider>().size = new Vector3(1, 1, 3);
            c.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        });
        EngineHost.Step(3);
        // The car lies straight behind along z, so the 45 degree, 10-unit launch splits into 7.071
        // up and 7.071 along +z.
        Assert.Equal(new Vector3(0, 7.071f, 7.071f).ToString(), hips.velocity.ToString());

        // Toggling the car makes its trigger enter again within a second; EnemyBlowOff only logs
        // its invincibility message instead of launching the enemy a second time.
        car.gameObject.SetActive(false);
        EngineHost.Step();
        car.gameObject.SetActive(true);
        Assert.Contains("BlowOff無敵時間", CityHost.Log(() => EngineHost.Step(2)));
        CityHost.NoErrors();
    }

    [Fact]
    public void DeersAttacksInTheExampleCityKillThePoliceCarWhichAddsThrill()
    {
        CityScene.Parts city = City();
        EnemyController police = city.Enemy;
        // Each round holds Attack, plays the attack's animation event, and waits 30 frames in all
        // before the next swing.
        for (int i = 0; i < 10; i++)
        {
            EngineHost.HoldButton("Attack");
            city.PlayAttackEvent();
            EngineHost.Step(5);
            EngineHost.ReleaseButton("Attack");
            EngineHost.Step(25);
        }
        Assert.Equal(0, police.HP);
        // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
        // that the police car was destroyed after its death.
        Assert.True(police == null);
        Assert.Equal(1.3f, city.Thrill.CurrentThrill, 4);
        Assert.Equal(1, EnemyManager.Instance.DiedBodiesParent.childCount);
        CityHost.NoErrors();
    }

    [Fact]
    public void EnemyMeleeHitsTheDeerOncePerSwing()
    {
        CityScene.Parts city = City();
        Vector3 deer = city.Hitbox.transform.position;
        var baton = MenuHost.Make<EnemyHitCollider>("Baton", b =>
        {
            b.transform.position = deer;
            b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            b.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        });
        // The kinematic trigger baton sits on the deer's hitbox, so it hits on contact: 100 to 90,
        // and the deer's Damaged flag is set.
        Assert.Contains("dHitboxアタック", CityHost.Log(() => EngineHost.Step(2)));
        Assert.Equal(90, city.Status.DeerHP);
        Assert.True(city.Deer.Animator_Normal.GetBool("Damaged"));

        // Leaving and re-entering within the same swing does not hit again. Only Disable followed
        // by Enable starts a new swing that can take another 10.
        baton.transform.position = deer + Vector3.up * 5;
        EngineHost.Step(90);
        baton.transform.position = deer;
        EngineHost.Step(2);
        Assert.Equal(90, city.Status.DeerHP);

        baton.Disable();
        EngineHost.Step();
        baton.Enable();
        EngineHost.Step(2);
        Assert.Equal(80, city.Status.DeerHP);
        CityHost.NoErrors();
    }

    [Fact]
    public void GunmanFiresWhileTheLaserIsOnTheDeerAlternatingMuzzles()
    {
        CityScene.Parts city = City();
        city.Car.transform.Find("RideTrigger").gameObject.SetActive(false);
        Transform prefabs = MenuHost.Make<Transform>("Prefabs");
        // The templates hang under an inactive parent so they never run themselves; clones made
        // from them get their own parents.
        prefabs.gameObject.SetActive(false);
        EngineHost.SetResource("Projectiles/AK47", MenuHost.Make<Projectile>("Bullet", null, prefabs).gameObject);
        ScriptableObjectManager.EffectData.EffectGunList.Add(new Effect_Gun
        {
            FireFXPrefab = MenuHost.Make<ParticleSystem>("Flash", null, prefabs).gameObject,
            ShellFXPrefab = MenuHost.Make<ParticleSystem>("Shell", null, prefabs).gameObject,
            FireInterval = 0.5f,
        });
        Vector3 deer = city.Hitbox.transform.position;
        // The muzzle is 5 behind the deer along z, so the laser starting there hits the deer's
        // hitbox.
        Transform muzzle = MenuHost.Make<Transform>("Muzzle", m => m.position = deer + new Vector3(0, 0, -5));
        Transform[] parents = { MenuHost.Make<Transform>("Gun0"), MenuHost.Make<Transform>("Gun1") };
        LaserSight laser = MenuHost.Make<LaserSight>("Laser", l =>
        {
            l.startTransform = muzzle;
            l.hitPointSphere = MenuHost.Make<Transform>("HitPoint");
        });
        MenuHost.Make<EnemyController>("Gunman", g =>
        {
            var gun = g.gameObject.AddComponent<EnemyGun>();
            EngineHost.SetField(gun, "laserSight", laser);
            EngineHost.SetField(gun, "FireFXParent", parents);
            EngineHost.SetField(gun, "ShellFXParent", parents);
        });
        EngineHost.Step(2);
        Assert.True(laser.IsHit);
        EngineHost.Step(64);
        // Clones take Unity's "(Clone)" suffix under the parent they were spawned into.
        ParticleSystem[] shells = parents.Select(p => p.Find("Shell(Clone)").GetComponent<ParticleSystem>()).ToArray();
        // Counts of 2 and 1 show the shots alternating between the two parents; the second
        // parent's flash is the one still playing.
        Assert.Equal(new[] { 2, 1 }, shells.Select(s => s.particleCount));
        Assert.True(parents[1].Find("Flash(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(city.Status.DeerHP < 100);

        // Raising the muzzle by 10 takes the laser off the deer, and the shell counts stay the
        // same through 90 more frames.
        muzzle.position += Vector3.up * 10;
        EngineHost.Step(90);
        Assert.False(laser.IsHit);
        Assert.Equal(new[] { 2, 1 }, shells.Select(s => s.particleCount));
        CityHost.NoErrors();
    }

    [Fact]
    public void DeerBefriendsGreetsAndDancesWithTheCivilianItLooksAt()
    {
        CityScene.Parts city = City();
        Vector3 deer = city.Hitbox.transform.position;
        Arbor.ArborFSM fsm = MenuHost.Make<Arbor.ArborFSM>("TVMan", c =>
        {
            c.tag = ConstantScriptable.Tag_Civil;
            c.transform.position = deer + new Vector3(-5, 0, 0);
            c.states.Add(new Arbor.State("AgentTransition"));
            c.gameObject.AddComponent<BoxCollider>();
            c.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            c.gameObject.AddComponent<EnemyAgentController>();
            EngineHost.SetField(c.gameObject.AddComponent<TVMan>(), "arborFSM", c);
            c.gameObject.AddComponent<EnemyCivil>();
        });
        var agent = fsm.GetComponent<EnemyAgentController>();
        MenuHost.Make<DCivilChecker>("CivilRay", r =>
        {
            // Yaw -90 turns the ray's forward to -x, straight at the civilian 5 away, within the
            // 20 distance.
            r.transform.SetPositionAndRotation(deer, Quaternion.Euler(0, -90, 0));
            EngineHost.SetField(r, "distance", 20f);
        });
        EngineHost.Step(2);
        UIManager ui = city.UI;
        Assert.True(ui.CivilPanel.gameObject.activeSelf && ui.CivilButtonsPanel.gameObject.activeSelf);
        Assert.True(ui.CivilDeerifyTexts[0].activeSelf);

        // Up toggles friendship: on, it sets Follow and enters the FSM's AgentTransition state;
        // left and right then pick greet and dance; a second Up ends it and returns the civilian
        // to Patrol.
        MenuHost.Press(KeyCode.UpArrow);
        Assert.True(agent.IsFriend);
        Assert.Equal(AgentMode.Follow, agent.AgentMode);
        Assert.Equal("AgentTransition", fsm.currentState.name);
        Assert.True(ui.CivilDeerifyTexts[1].activeSelf && !ui.CivilDeerifyTexts[0].activeSelf);
        MenuHost.Press(KeyCode.LeftArrow);
        Assert.Equal(AgentMode.Dialogue_Greet, agent.AgentMode);
        MenuHost.Press(KeyCode.RightArrow);
        Assert.Equal(AgentMode.Dialogue_Dance, agent.AgentMode);
        MenuHost.Press(KeyCode.UpArrow);
        Assert.False(agent.IsFriend);
        Assert.Equal(AgentMode.Patrol, agent.AgentMode);

        MenuHost.Press(KeyCode.UpArrow);
        EngineHost.Step(120);
        // Befriended again, the civilian walks to within 3 of the deer in 120 frames; lifting it
        // 10 up takes it out of the ray, which hides the panel.
        Assert.True(Vector3.Distance(fsm.transform.position, deer) < 3);
        fsm.transform.position += Vector3.up * 10;
        EngineHost.Step();
        Assert.False(ui.CivilPanel.gameObject.activeSelf);
        CityHost.NoErrors();
    }
}
