using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy definitions, one per EnemyType in enum order, and spawn tables, one per DisasterLevel.
/// </summary>
[CreateAssetMenu]
public class EnemyDataScriptable : ScriptableObject
{
    public List<Enemy> EnemyList = new List<Enemy>();
    public EnemySpawn[] EnemySpawnList = new EnemySpawn[0];
}

/// <summary>
/// One enemy type: its prefab, durability, voices, death ragdoll and attacks.
/// </summary>
[Serializable]
public class Enemy
{
    public GameObject EnemyPrefab;
    public bool IsPolice;
    public float Durability;
    public List<AudioClip> Voices_Damaged = new List<AudioClip>();
    public List<AudioClip> Voices_Dead = new List<AudioClip>();
    public GameObject DeadRagdoll;
    public List<EnemyAttack> EnemyAttackList = new List<EnemyAttack>();
}

/// <summary>
/// One enemy attack: hit effect, damage, re-hit interval and whether the deer ragdolls.
/// </summary>
[Serializable]
public class EnemyAttack
{
    public EffectType effectType;
    public float Damage;
    public float DamageInterval;
    public bool activateRagdoll;
}

/// <summary>
/// One disaster level: the hour it starts at, the thrill needed to leave it and what it spawns.
/// </summary>
[Serializable]
public class EnemySpawn
{
    public int Hour;
    public float NecessaryThrill;
    public List<EnemySpawnCount> EnemySpawnCountList = new List<EnemySpawnCount>();

    /// <summary>
    /// The level's default count for the type: its first row, or 0 when there is none.
    /// </summary>
    public int EnemySpawnCount(EnemyType enemyType)
    {
        foreach (var esc in EnemySpawnCountList)
        {
            if (esc.enemyType == enemyType)
            {
                return esc.Count;
            }
        }
        return 0;
    }
}

/// <summary>
/// How many enemies of one type a level spawns.
/// </summary>
[Serializable]
public class EnemySpawnCount
{
    public EnemyType enemyType;
    public int Count;
}
