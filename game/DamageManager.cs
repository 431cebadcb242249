/*
 * Applies damage, hit effects and knock-back between the deer character and other objects. Deer
 * attacks look up their stats by enum index and damage the target first. Only if that succeeds do
 * they add ragdoll, blow-off, effect and camera shake. Enemy attacks go through the DHitbox. Both
 * entry points ignore trigger colliders.
 */
#region

using UnityEngine;

#endregion

public static class DamageManager
{
    #region デラーから

    public static bool DamageFromDeer(Collider other, DAttackType dAttackType, Vector3 hitPosition = new Vector3())
    {
        if (other.isTrigger)
            return false;

        DeerAttack dAttack = ScriptableObjectManager.DeerAttackData.AttackList[(int)dAttackType];

        Vector3 origin = DeeeerManager.DPosition;

        // A zero hitPosition, including the default, means none was given. In that case the
        // nearest point on the target's bounds to the attacker is used.
        if (hitPosition == Vector3.zero)
            hitPosition = other.ClosestPointOnBounds(origin);

        // Not normalized, so blow-off grows with distance. For example, an attacker at the origin
        // and a hit at (2,0,0) give a velocity change of 2 × FORCE_SMALL along x.
        Vector3 direction = hitPosition - origin;

        if (!DamageFromDeer(other.transform, dAttack.Damage, dAttack.DamageInterval, dAttack.activateRagdoll))
            return false;

        if (dAttack.activateRagdoll)
        {
            VehicleActivateRigidbody(other.transform);
            // ブローオフ
            BlowOff(other.transform, direction);
        }

        EffectManager.EffectPlay(dAttack.effectType, hitPosition);
        DeeeerManager.Instance.CameraShakeScript.Shake();

        return true;
    }

    public static bool DamageFromDeer(Transform target, float damage, float damageInterval, bool activateRagdoll)
    {
        ObjectHasHealthBar obj = target.GetComponent<ObjectHasHealthBar>();
        // Objects with a health bar are checked first. Enemies take damage only while alive and
        // not grabbed. Anything else returns false, so no effect or shake follows.
        if (obj && 0 < obj.HP)
        {
            obj.GetDamage(damage, damageInterval);
            return true;
        }

        EnemyHitBox ehb = target.GetComponent<EnemyHitBox>();
        if (ehb && 0 < ehb.EnemyControllerScript.HP && !ehb.EnemyControllerScript.Grabbed)
        {
            ehb.GetDamage(damage, damageInterval, activateRagdoll);
            return true;
        }
        return false;
    }

    public static void VehicleActivateRigidbody(Transform target)
    {
        VehicleChanger vehicle = target.GetComponent<VehicleChanger>();
        if (vehicle)
            vehicle.ActivateRigidbody(false);
    }

    public static void BlowOff(Transform target, Vector3 direction)
    {
        Rigidbody targetRigidbody = target.GetComponent<Rigidbody>();
        if (!targetRigidbody) return;
        float power = ScriptableObjectManager.Constant.FORCE_SMALL;
        BlowOff(targetRigidbody, direction, power);
    }

    public static void BlowOff(HitData aHitData, float force)
    {
        Rigidbody targetRigidbody = aHitData.gameObject.GetComponent<Rigidbody>();
        if (!targetRigidbody)
            return;
        Vector3 direction = -aHitData.direction;
        BlowOff(targetRigidbody, direction, force);
    }

    public static void BlowOff(Vector3 dir, float force)
    {
        // Pushes DeeeerManager's puppet pelvis rigidbody rather than a hit target.
        Rigidbody targetRigidbody = DeeeerManager.Instance.DeeeerPuppetPelvisRigidbody;
        BlowOff(targetRigidbody, dir, force);
    }

    public static void BlowOff(Rigidbody rig, Vector3 dir, float force)
    {
        // VelocityChange ignores mass, so every body gets the same speed change. The torque spins
        // about the (1,1,1) axis, scaled by the same force.
        rig.AddForce(force * dir, ForceMode.VelocityChange);
        rig.AddTorque(force * Vector3.one, ForceMode.VelocityChange);
    }

    #endregion

    #region エネミーから

    public static bool DamageFromEnemy(Collider collider, EnemyAttack eAttack, Vector3 from)
    {
        if (collider.isTrigger)
            return false;
        DHitbox dHitbox = collider.transform.GetComponent<DHitbox>();
        if (dHitbox)
        {
            if (!dHitbox.GetDamage(eAttack.Damage, eAttack.DamageInterval, eAttack.activateRagdoll))
                return false;

            dHitbox.GetDamageReaction(collider, from);
            Vector3 hitPoint = collider.ClosestPointOnBounds(from);
            EffectManager.EffectPlay(eAttack.effectType, hitPoint);
        }
        // A non-trigger collider without a DHitbox still returns true. The result is false only
        // for a trigger or a refused GetDamage.
        return true;
    }
    #endregion
}
