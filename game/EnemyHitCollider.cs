/*
 * Enemy melee hit volume that damages the player's hitbox through DamageManager, using the first
 * attack listed for its enemy type. Each object is hit at most once between Enable and Disable.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;


public class EnemyHitCollider : HitCollider
{

    [SerializeField, LabelText("敵の種類(番号)")]
    EnemyType enemyType;

    [SerializeField, LabelText("攻撃の種類(番号)")]
    int attackIndex;

    //しばらくは一個のみ
    EnemyAttack eAttack;

    /// <summary>
    /// Cleared on both Enable and Disable, so each swing starts with no remembered targets.
    /// </summary>
    List<GameObject> AttackedObjects = new List<GameObject>();

    public override void Enable()
    {
        AttackedObjects.Clear();
        base.Enable();
    }

    public override void Disable()
    {
        AttackedObjects.Clear();
        base.Disable();
    }

    void Start()
    {
        EnemyDataScriptable eds = ScriptableObjectManager.EnemyData;
        eAttack = eds.EnemyList[(int)enemyType].EnemyAttackList[0];
    }

    void OnTriggerEnter(Collider other)
    {
        if (AttackedObjects.Contains(other.gameObject))
        {
            return;
        }
        // Only colliders with a DHitbox are recorded, so other objects are checked again on every
        // entry.
        if (other.GetComponent<DHitbox>())
        {
            print("dHitboxアタック");
            AttackedObjects.Add(other.gameObject);
            DamageManager.DamageFromEnemy(other, eAttack, transform.position);
        }
    }
}
