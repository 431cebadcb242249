using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects indexed by EffectType, gun effects indexed by GunType, and the sound clips that
/// SoundManager plays by number.
/// </summary>
[CreateAssetMenu]
public class EffectDataScriptable : ScriptableObject
{
    public List<Effect> EffectList = new List<Effect>();
    public List<Effect_Gun> EffectGunList = new List<Effect_Gun>();
    public List<AudioClip> SFXList = new List<AudioClip>();
}

/// <summary>
/// A particle prefab and the sound played with it.
/// </summary>
[Serializable]
public class Effect
{
    public GameObject ParticleObject;
    public AudioClip SoundEffect;
}

/// <summary>
/// One gun's muzzle and shell particles, shot sound and seconds between shots.
/// </summary>
[Serializable]
public class Effect_Gun
{
    public GameObject FireFXPrefab;
    public GameObject ShellFXPrefab;
    public AudioClip FireSFX;
    public float FireInterval;
}
