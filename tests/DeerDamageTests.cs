/*
 * Exercises the deer's damage paths in the city scene: direct enemy hits through DamageManager and
 * the hitbox, a moving car that blows the deer off, and the DeadCollider and DeerWarp trigger
 * volumes. Each test steps the engine a set number of frames and then reads shared static state,
 * such as the current deer state, the status HP and the UI. The engine runs at 60 frames per
 * second, since DeerHost counts 120 frames as 2 s.
 */
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static DeerHost;

/// <summary>
/// The deer hurt in the city scene: enemy hits and death, car knock-back, the kill
/// volume and the warp, and the rules they rest on.
/// </summary>
public class DeerDamageTests : HostTest
{
    /// <summary>
    /// Builds an enemy attack with a fixed effect type, so each test varies only the damage and the
    /// damage interval.
    /// </summary>
    static EnemyAttack Hit(float damage, float interval = 0) =>
        new EnemyAttack { effectType = EffectType.Clap, Damage = damage, DamageInterval = interval };

    /// <summary>
    /// Adds a trigger box with edges of the given size at the position, then adds T on the same
    /// object, so T sees the deer entering the box.
    /// </summary>
    static T Volume<T>(Vector3 position, float size) where T : Component
    {
        GameObject go = CityHost.Obj(typeof(T).Name, position);
        var box = go.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// HP starts at 100. A 30 hit leaves 70 on both the status and the bar, and three hits of 10
    /// leave 40. A hit of 150 clamps HP to 0 and runs the whole death path: Dead state, dead
    /// puppet, died panel, dead post-process, BGM clip cleared, SFX_1 played and an upward kick of
    /// the pelvis.
    /// </summary>
    [Fact]
    public void EnemyHitsTakeHPFromTheirSideAndAFatalOneKillsTheDeer()
    {
        CityScene.Parts s = Scene();
        Collider hitbox = s.Hitbox.GetComponent<Collider>();
        Animator animator = s.Deer.Animator_Normal;

        Assert.True(DamageManager.DamageFromEnemy(hitbox, Hit(30), new Vector3(0, 1, 5)));
        Assert.Equal((70f, 70, 1), (s.Status.DeerHP, s.UI.HPBar.valueCurrent, animator.GetInteger("IDInt")));
        Assert.True(animator.GetBool("Damaged"));
        // The hit's position picks the damage animation. The first hit from +z gave IDInt 1, and
        // hits from +x, -z and -x give 2, 4 and -2.
        foreach ((Vector3 from, int index) in new[] { (new Vector3(5, 1, 0), 2), (new Vector3(0, 1, -5), 4), (new Vector3(-5, 1, 0), -2) })
        {
            // 31 frames carries past the invincibility that a landed hit grants, as the next test
            // asserts, so each hit counts.
            EngineHost.Step(31);
            DamageManager.DamageFromEnemy(hitbox, Hit(10), from);
            Assert.Equal(index, animator.GetInteger("IDInt"));
        }
        Assert.Equal(40f, s.Status.DeerHP);
        // From 40, ChangeHP(100) reads back 100, not 140.
        s.Status.ChangeHP(100);
        Assert.Equal(100f, s.Status.DeerHP);

        EngineHost.Step(31);
        DamageManager.DamageFromEnemy(hitbox, Hit(150), new Vector3(0, 1, 5));
        Assert.Equal((DSTATE.Dead, 0f, 0, PuppetMaster.State.Dead), (State, s.Status.DeerHP, s.UI.HPBar.valueCurrent, s.Deer.DeeeerPuppet.state));
        Assert.True(s.UI.DiedPanel.gameObject.activeSelf && s.Deer.PostProcessVolume_Dead.enabled);
        Assert.Null(BGMManager.Instance.GetComponent<AudioSource>().clip);
        Assert.Contains("SFX_1", Heard());
        EngineHost.Step(3);
        Assert.True(s.Deer.DeeeerPuppetPelvisRigidbody.velocity.y > 0);
        // Once the deer is dead, healing is ignored and HP stays 0.
        s.Status.ChangeHP(50);
        Assert.Equal(0f, s.Status.DeerHP);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Hits pass two gates: the invincibility after a landed hit, and the damage interval. With an
    /// interval of 1, a repeat after 31 frames is dropped even though invincibility has ended. One
    /// after 62 frames lands, so two hits of 10 leave 80.
    /// </summary>
    [Fact]
    public void HitsAreDroppedWhileInvincibleAndInsideTheDamageInterval()
    {
        CityScene.Parts s = Scene();
        DHitbox hitbox = s.Hitbox;
        EngineHost.Step(60);

        Assert.True(hitbox.GetDamage(10, 1, false));
        Assert.False(hitbox.GetDamage(10, 0, false));
        EngineHost.Step(31);
        Assert.False(hitbox.IsInvincible);
        Assert.False(hitbox.GetDamage(10, 1, false));
        EngineHost.Step(31);
        Assert.True(hitbox.GetDamage(10, 1, false));
        Assert.Equal(80f, s.Status.DeerHP);

        // The rolling animation makes the deer invincible too.
        EngineHost.Step(31);
        // Entering the rolling state through its behaviour grants invincibility without any hit.
        ScriptableObject.CreateInstance<DRollingStateBehavior>().OnStateEnter(s.Deer.Animator_Normal, default, 0);
        Assert.False(hitbox.GetDamage(10, 0, false));
        Assert.Equal(80f, s.Status.DeerHP);
    }

    [Fact]
    public void RunningCarKnocksTheDeerIntoRagdollOncePerSecond()
    {
        // After the first second of game time, which counts as the last knock-back.
        CityScene.Parts s = Scene(180);
        Rigidbody pelvis = s.Deer.DeeeerPuppetPelvisRigidbody;
        var point = CityHost.Add<WayPoint>("WayPoint", new Vector3(30, 1, 0));
        point.NextPoint = new[] { point };
        // The car is a kinematic body with a unit trigger box, placed 3 units along -x. CarPath
        // drives it toward a waypoint at x 30 that links back to itself.
        var car = Volume<Rigidbody>(new Vector3(-3, 1, 0), 1);
        car.isKinematic = true;
        // The object stays inactive until nextPoint is set, because Unity runs Awake and OnEnable
        // only when the object becomes active.
        car.gameObject.SetActive(false);
        EngineHost.SetField(car.gameObject.AddComponent<CarPath>(), "nextPoint", point);
        car.gameObject.SetActive(true);

        Assert.True(CityHost.StepUntil(() => State == DSTATE.Ragdoll, 60));
        EngineHost.Step();
        Vector3 v = pelvis.velocity;
        // The car's blow sends the pelvis along +x and upward at equal speeds, that is at 45
        // degrees, with no z motion.
        Assert.True(v.x > 15 && Mathf.Abs(v.x - v.y) < 1e-3f && v.z == 0, v.ToString());

        // A second hit inside the second pushes nothing; after it, one does.
        pelvis.velocity = Vector3.zero;
        s.Hitbox.BlowOff();
        EngineHost.Step(3);
        Assert.Equal(Vector3.zero, pelvis.velocity);
        // 3 + 62 frames puts this BlowOff more than one second after the first push, so it pushes
        // again.
        EngineHost.Step(62);
        s.Hitbox.BlowOff();
        EngineHost.Step(3);
        Assert.True(pelvis.velocity.y > 15);
    }

    [Fact]
    public void DeadColliderKillsTheDeerAndDeerWarpReloadsTheScene()
    {
        CityScene.Parts s = Scene();
        // A volume next to the enemy does not touch the deer, so the state stays Normal.
        Volume<DeadCollider>(s.Enemy.transform.position + new Vector3(0, 0, 0.6f), 0.6f);
        EngineHost.Step(2);
        Assert.Equal(DSTATE.Normal, State);

        Volume<DeadCollider>(DeeeerManager.DPosition, 1);
        EngineHost.Step(2);
        Assert.Equal((DSTATE.Dead, 0f), (State, s.Status.DeerHP));

        EngineHost.SetResource("Prefabs/Load Canvas", CityHost.Prefab("Load Canvas"));
        // DeerWarp needs the hitbox tagged DHitBox and the Load Canvas prefab registered as a
        // resource. It then loads a scene named Load Scene as the last scene.
        s.Hitbox.tag = "DHitBox";
        Volume<DeerWarp>(DeeeerManager.DPosition, 20);
        EngineHost.Step(2);
        Assert.Equal("Load Scene", SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name);
    }
}
