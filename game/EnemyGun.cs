/*
 * Fires an enemy weapon whenever its LaserSight reports a hit, no faster than the gun type's
 * FireInterval. Awake spawns a muzzle flash and a shell-casing effect under each configured
 * parent. Each shot plays the next flash and ejects one shell in turn, plays the fire sound, and
 * hands ProjectileManager a projectile from the laser's start to its hit point. The attack data
 * for projectiles is looked up on the first shot from enemyType and attackIndex.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyController))]
public class EnemyGun : UpdateFromEx
{

    [SerializeField] GunType gunType;
    /// <summary>
    /// Index into this enemy type's EnemyAttackList, used for projectile damage.
    /// </summary>
    [SerializeField] int attackIndex;

    [SerializeField] LaserSight laserSight;

    [SerializeField] List<Transform> FireFXParent;
    [SerializeField] List<Transform> ShellFXParent;
    /// <summary>
    /// Filled in Awake, only with effects whose prefab contains a ParticleSystem, so the lists can
    /// be shorter than the parent lists.
    /// </summary>
    List<ParticleSystem> FireFXList = new List<ParticleSystem>();
    List<ParticleSystem> ShellFXList = new List<ParticleSystem>();

    EnemyController enemyController;
    EnemyAttack enemyAttack;
    
    Effect_Gun effect_Gun;

    RayController RayCTRL;

    void Awake()
    {
        Setup();
    }

    /// <summary>
    /// A single cursor shared by both effect lists, wrapping at the flash count.
    /// </summary>
    int currentGunIndex = 0;
    float lastFiredTime = 0;

    void Setup()
    {
        effect_Gun = ScriptableObjectManager.EffectData.EffectGunList[(int)gunType];
        if (effect_Gun.FireFXPrefab)
        {
            foreach (Transform parent in FireFXParent)
            {
                //銃エフェクト生成
                GameObject obj = Instantiate(effect_Gun.FireFXPrefab, parent);
                // Resetting the local transform puts the effect exactly at the parent's origin and
                // orientation.
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localEulerAngles = Vector3.zero;

                ParticleSystem ps = obj.GetComponentInChildren<ParticleSystem>();
                if (ps)
                {
                    FireFXList.Add(ps);
                }
            }

        }

        if (effect_Gun.ShellFXPrefab)
        {
            foreach (Transform parent in ShellFXParent)
            {
                //銃エフェクト生成
                GameObject obj = Instantiate(effect_Gun.ShellFXPrefab, parent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localEulerAngles = Vector3.zero;
                ParticleSystem ps = obj.GetComponentInChildren<ParticleSystem>();
                if (ps)
                {
                    ShellFXList.Add(ps);
                }
            }
        }
    }

    public override void UpdateMe()
    {
        if (laserSight.IsHit)
        {
            // Shots need strictly more than FireInterval between them. For example, with 0.2, a
            // shot 0.15 s after the last is skipped.
            if (Time.time - lastFiredTime > effect_Gun.FireInterval)
            {
                lastFiredTime = Time.time;
                Fire();
            }
        }
    }

    void Fire()
    {
        Vector3 firstPosition = laserSight.startTransform.position;
        Vector3 hitPoint = laserSight.hitPointSphere.position;

        // These bounds checks let a gun with fewer effects, or none, still fire.
        if (FireFXList.Count > currentGunIndex)
        {
            FireFXList[currentGunIndex].Play();
        }
        if (ShellFXList.Count > currentGunIndex)
        {
            ShellFXList[currentGunIndex].Emit(1);
        }

        SoundManager.PlaySound_OneShot(effect_Gun.FireSFX);

        // Looked up on the first shot, after which enemyAttack stays fixed.
        if (!enemyController)
        {
            enemyController = GetComponent<EnemyController>();
            enemyAttack = ScriptableObjectManager.EnemyData.EnemyList[(int)enemyController.enemyType].EnemyAttackList[attackIndex];
        }

        ProjectileManager.AddProjectile(enemyAttack, gunType, firstPosition, hitPoint);

        currentGunIndex++;
        // Wraps at the flash count. For example, with 2 flashes and 1 shell parent, the cursor
        // goes 0,1,0 and a shell ejects only on index 0.
        if (currentGunIndex >= FireFXList.Count)
        {
            currentGunIndex = 0;
        }
    }

}
