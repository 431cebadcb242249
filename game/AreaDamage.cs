/*
 * Applies one deer attack as area damage. It looks up the attack data for the given type and plays
 * its effect at the point. It then finds colliders inside a sphere and hurts each one through
 * whichever hit component it carries.
 */
using UnityEngine;

public class AreaDamage : MonoBehaviour
{
    /// <summary>
    /// Only layers 0, 18 and 19 are searched.
    /// </summary>
    static LayerMask layerMask = (1 << 0) | (1 << 18) | (1 << 19);

    public static void DamageFromDeer(DAttackType dAttackType, float radius, Vector3 position)
    {
        // The attack type's int value is the list index, so the enum order must match AttackList.
        DeerAttack deerAttack = ScriptableObjectManager.DeerAttackData.AttackList[(int)dAttackType];

        EffectManager.EffectPlay(deerAttack.effectType, position);

        // OverlapSphereNonAlloc fills this buffer and returns how many it wrote, so at most 16
        // colliders are hit and any beyond that are ignored.
        Collider[] cols = new Collider[16];
        int count = Physics.OverlapSphereNonAlloc(position, radius, cols, layerMask);

        for (int i = 0; i < count; i++)
        {
            Transform t = cols[i].transform;

            ObjectHasHealthBar objectHasHealthBar = t.GetComponent<ObjectHasHealthBar>();
            // The checks run in this order and the first component found wins, so an object with a
            // health bar never reaches the hitbox checks.
            if (objectHasHealthBar)
            {
                objectHasHealthBar.GetDamage(deerAttack.Damage);
            }

            else
            {
                EnemyHitBox enemyHitBox = t.GetComponent<EnemyHitBox>();
                if (enemyHitBox)
                {
                    enemyHitBox.GetDamage(deerAttack.Damage, deerAttack.activateRagdoll);
                }
                else
                {
                    DHitbox dHitbox = t.GetComponent<DHitbox>();
                    if (dHitbox)
                    {
                        // A DHitbox takes no damage value and is only blown off.
                        dHitbox.BlowOff();
                    }
                }
            }
        }
    }

}
