using UnityEngine;

/// <summary>
/// Damageable prop with HP and a floating health bar; it is destroyed when its HP runs out.
/// </summary>
public class ObjectHasHealthBar : MonoBehaviour
{
    public float HP = 100;

    float lastDamagedTime = 0;

    public void GetDamage(float damage)
    {
        if (HP <= 0)
        {
            return;
        }

        HP -= damage;
        if (HP < 0)
        {
            HP = 0;
        }

        // The health bar shows only in scenes that have a HealthBarManager.
        if (HealthBarManager.Instance)
        {
            HealthBarManager.DisplayHealthBar(gameObject, (int)HP, damage);
        }

        if (HP <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Hits arriving faster than damageInterval deal nothing; zero or less applies every hit.
    /// </summary>
    public void GetDamage(float damage, float damageInterval)
    {
        if (damageInterval > 0)
        {
            if (Time.time - lastDamagedTime < damageInterval)
            {
                return;
            }
            lastDamagedTime = Time.time;
        }
        GetDamage(damage);
    }
}
