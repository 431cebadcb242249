using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The deer's attack table, one row per DAttackType in enum order.
/// </summary>
[CreateAssetMenu]
public class DeerAttackDataScriptable : ScriptableObject
{
    public List<DeerAttack> AttackList = new List<DeerAttack>();
}

/// <summary>
/// One deer attack: hit effect, damage, re-hit interval and whether the target ragdolls.
/// </summary>
[Serializable]
public class DeerAttack
{
    public EffectType effectType;
    public float Damage;
    public float DamageInterval;
    public bool activateRagdoll;
}
