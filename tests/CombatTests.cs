/*
 * Tests combat pieces that need no deer, each built from bare objects: the push from an attack
 * trigger, timed deer damage to a prop, the pooled hit effect, pooled projectiles and impacts, and
 * the timed fire of the WeaponAttack prop. Bullets starts the pool, projectile and impact managers
 * and registers a bullet prefab that moves 1 unit per frame.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Combat jobs that need no deer: pushes, prop damage, hit effects, pools and projectiles, the auto-fire prop.
/// </summary>
public class CombatTests : HostTest
{
    /// <summary>
    /// A named object with a box collider; T is that collider if asked for, else a new component.
    /// </summary>
    internal static T Box<T>(Vector3 position) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name, typeof(BoxCollider));
        go.transform.position = position;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void AttackForcePushesWhatEntersOutwardAndUp()
    {
        AttackForce force = Box<AttackForce>(Vector3.zero);
        force.GetComponent<Collider>().isTrigger = true;
        force._forceHeight = 0.5f;
        force._forcePower = 10f;
        force._torquePower = 3f;
        // The side box overlaps the unit trigger at the origin from +x, the above box from +y.
        Rigidbody side = Box<Rigidbody>(new Vector3(0.9f, -0.3f, 0f));
        Rigidbody above = Box<Rigidbody>(new Vector3(0f, 0.9f, 0f));
        side.useGravity = above.useGravity = false;

        EngineHost.Step(5);

        // Expected 10 along the flat direction from the force to the body, _forcePower times (1,
        // 0, 0), plus 5 up, _forceHeight times _forcePower; the torque spins it about +x.
        CityHost.Near(new Vector3(10f, 5f, 0f), side.velocity);
        Assert.True(side.angularVelocity.x > 0f);
        // Same XZ: the flat direction is zero, only the lift pushes.
        CityHost.Near(new Vector3(0f, 5f, 0f), above.velocity);
        CityHost.NoErrors();
    }

    [Fact]
    public void DeerDamageHitsAHealthBarPropOncePerIntervalUntilItIsGone()
    {
        ObjectHasHealthBar prop = Box<ObjectHasHealthBar>(Vector3.zero);
        EngineHost.Step(60);

        Assert.True(DamageManager.DamageFromDeer(prop.transform, 30f, 0.5f, false));
        // A second hit inside the 0.5 s interval is ignored, so HP is 70, not 40.
        DamageManager.DamageFromDeer(prop.transform, 30f, 0.5f, false);
        Assert.Equal(70f, prop.HP);
        // 31 frames pass 0.5 s; 80 damage on 70 HP stops at 0 instead of going negative.
        EngineHost.Step(31);
        DamageManager.DamageFromDeer(prop.transform, 80f, 0.5f, false);
        Assert.Equal(0f, prop.HP);
        // At 0 HP further damage returns false, and one frame later the prop is gone.
        Assert.False(DamageManager.DamageFromDeer(prop.transform, 80f, 0f, false));
        EngineHost.Step();

        Assert.True(prop == null);
    }

    [Fact]
    public void HitEffectManagerPlaysPooledParticlesForTheirLength()
    {
        HitEffectManager manager = MenuHost.Make<HitEffectManager>("particlePrefab", CityHost.Prefab("Hit", typeof(ParticleSystem)), "objectPoolLength", 2);
        GameObject go = manager.gameObject;
        EngineHost.Step();

        // Three plays on a pool of two: both pooled objects end up active, and the first is at the
        // hit point and playing.
        HitEffectManager.PlayEffect(Vector3.one);
        HitEffectManager.PlayEffect(Vector3.one);
        HitEffectManager.PlayEffect(Vector3.one);
        Transform first = go.transform.GetChild(0);
        Assert.True(first.gameObject.activeSelf && go.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(Vector3.one, first.position);
        Assert.True(first.GetComponent<ParticleSystem>().isPlaying);

        EngineHost.Step(13);
        Assert.False(first.gameObject.activeSelf);

        // With noEffect set, a play does not reactivate the pooled object.
        EngineHost.SetField(manager, "noEffect", true);
        HitEffectManager.PlayEffect(Vector3.one);
        Assert.False(first.gameObject.activeSelf);
    }

    // The pools and projectile managers, as DeeeerManager.Awake starts them, and a bullet of 1 unit per frame.
    static GameObject Bullets(GunType gunType, string impact = "None")
    {
        PoolManager.Initialize();
        ProjectileManager.Initialize();
        ImpactManager.Initialize();
        GameObject bullet = CityHost.Prefab("Bullet", typeof(DefaultBullet));
        EngineHost.SetField(bullet.GetComponent<DefaultBullet>(), "speed", 60f);
        EngineHost.SetField(bullet.GetComponent<DefaultBullet>(), "impact", new ImpactData { prefab = impact });
        EngineHost.SetResource("Projectiles/" + gunType, bullet);
        return bullet;
    }

    [Fact]
    public void ProjectileFliesToItsEndAndIsReusedFromThePool()
    {
        Bullets(GunType.Rpg);
        // From the origin to z 3.5 at 1 unit per frame: at z 1 after one frame, and past the end
        // and deactivated by the fourth.
        ProjectileManager.AddProjectile(DAttackType.Normal, GunType.Rpg, Vector3.zero, new Vector3(0f, 0f, 3.5f));
        Projectile shot = Object.FindObjectOfType<Projectile>();
        EngineHost.Step();
        CityHost.Near(new Vector3(0f, 0f, 1f), shot.transform.position);

        EngineHost.Step(3);
        Assert.False(shot.gameObject.activeSelf);

        // The second shot reuses the same object: one created, none left waiting in the pool.
        ProjectileManager.AddProjectile(DAttackType.Normal, GunType.Rpg, Vector3.one, Vector3.zero);
        Assert.True(shot.gameObject.activeSelf);
        CityHost.Near(Vector3.one, shot.transform.position);
        PoolData pool = Object.FindObjectOfType<PoolVisualizer>().allPoolData[0];
        Assert.Equal(("Projectiles/Rpg", 1, 0), (pool.prefab, pool.createdCount, pool.pooledObjects.Count));
        CityHost.NoErrors();
    }

    [Fact]
    public void EnemyShotPassesTriggersPushesWhatItHitsAndSpawnsAPooledImpact()
    {
        Bullets(GunType.AK47, impact: "Impacts/Spark");
        GameObject spark = CityHost.Prefab("Spark");
        ParticleSystem sparkParticles = spark.AddComponent<ParticleSystem>();
        sparkParticles.duration = 0.1f;
        EngineHost.SetResource("Impacts/Spark", spark);
        // The shot passes this trigger at z 2; the crate's front face is at z 4.5, where the
        // impact is expected.
        Box<BoxCollider>(new Vector3(0f, 0f, 2f)).isTrigger = true;
        Rigidbody crate = Box<Rigidbody>(new Vector3(0f, 0f, 5f));
        crate.useGravity = false;

        ProjectileManager.AddProjectile(new EnemyAttack(), GunType.AK47, Vector3.zero, new Vector3(0f, 0f, 10f));
        EngineHost.Step(7);

        // The hit gives the crate 1 unit per second along +z, and no active Projectile remains.
        CityHost.Near(new Vector3(0f, 0f, 1f), crate.velocity);
        Assert.True(Object.FindObjectOfType<Projectile>() == null);
        DestroyOnParticlesDone impact = Object.FindObjectOfType<DestroyOnParticlesDone>();
        CityHost.Near(new Vector3(0f, 0f, 4.5f), impact.transform.position);
        Assert.False(impact.GetComponent<ParticleSystem>().loop);

        // The spark lasts 0.1 s, 6 frames; after 7 more frames the impact is off.
        EngineHost.Step(7);
        Assert.False(impact.gameObject.activeSelf);
        CityHost.NoErrors();
    }

    [Fact]
    public void WeaponAttackFiresEveryHalfToOnePointFourSeconds()
    {
        ParticleSystem particle = null;
        AudioSource sound = null;
        Rigidbody body = null;
        MenuHost.Make<WeaponAttack>("Cannon", weapon =>
        {
            GameObject go = weapon.gameObject;
            particle = go.AddComponent<ParticleSystem>();
            sound = go.AddComponent<AudioSource>();
            body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            CityScene.Set(weapon, "fireParticle", particle, "fireSFX", sound, "bodyRig", body, "powerReat", 50f,
                "dOTweenAnimation", go.AddComponent<DOTweenAnimation>());
        });

        // No shot within the first 29 frames, under 0.5 s; by frame 90, 1.5 s and past 1.4 s,
        // there has been at least one, with a recoil push along -z only.
        EngineHost.Step(29);
        Assert.False(sound.isPlaying);
        EngineHost.Step(61);

        Assert.True(sound.isPlaying && particle.isPlaying);
        Assert.True(body.velocity.z < 0f && body.velocity.x == 0f);
        CityHost.NoErrors();
    }
}
