/*
 * Body-part hitbox that divides damage by its own Durability and forwards it to the
 * EnemyController in its parents. For example, 40 damage on a part with Durability 2 passes on 20.
 */
using UnityEngine;

public class EnemyHitBox : UpdateFromEx
{

    [SerializeField] EnemyController enemyController;
    [HideInInspector]
    public EnemyController EnemyControllerScript
    {
        get
        {
            if (!enemyController)
            {
                enemyController = GetComponentInParent<EnemyController>();
            }
            return enemyController;
        }
    }

    [SerializeField] float Durability = 1f;

    public void GetDamage(float damage, bool activateRagdoll)
    {
        // An interval of zero means the controller applies every hit.
        GetDamage(damage, 0, activateRagdoll);
    }

    public virtual void GetDamage(float damage, float damageInterval, bool activateRagdoll)
    {
        EnemyControllerScript.GetDamage(damage / Durability, damageInterval, activateRagdoll);
    }

    public GameObject EnemyObject()
    {
        return EnemyControllerScript.gameObject;
    }
}
