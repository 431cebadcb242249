using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires pooled projectiles. Each gun type has its own projectile prefab, Resources path
/// "Projectiles/" plus the GunType name.
/// </summary>
public static class ProjectileManager
{
    static Dictionary<GunType, string> prefabs = new Dictionary<GunType, string>();

    public static void Initialize()
    {
        prefabs.Clear();
        foreach (GunType gunType in System.Enum.GetValues(typeof(GunType)))
        {
            prefabs.Add(gunType, "Projectiles/" + gunType);
        }
    }

    /// <summary>
    /// A deer's shot: what it reaches takes the damage of dAttackType.
    /// </summary>
    public static void AddProjectile(DAttackType dAttackType, GunType gunType, Vector3 start, Vector3 end)
    {
        Spawn(gunType, start, end).Initialize(prefabs[gunType], dAttackType, start, end);
    }

    /// <summary>
    /// An enemy's shot: what it reaches takes the damage of enemyAttack.
    /// </summary>
    public static void AddProjectile(EnemyAttack enemyAttack, GunType gunType, Vector3 start, Vector3 end)
    {
        Spawn(gunType, start, end).Initialize(prefabs[gunType], enemyAttack, start, end);
    }

    static Projectile Spawn(GunType gunType, Vector3 start, Vector3 end)
    {
        GameObject obj = PoolManager.Spawn(prefabs[gunType], start, Quaternion.LookRotation(end - start));
        return obj.GetComponent<Projectile>();
    }
}
