using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the pooled effect and plays the sound that an ImpactData names, where a projectile hit.
/// </summary>
public static class ImpactManager
{
    static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    public static void Initialize()
    {
        sounds.Clear();
    }

    /// <summary>
    /// "None" for the prefab or the sound skips that part.
    /// </summary>
    public static void SpawnImpact(ImpactData impactData, HitData hitData)
    {
        if (impactData.prefab != "None")
        {
            GameObject obj = PoolManager.Spawn(impactData.prefab, hitData.position, Quaternion.LookRotation(hitData.direction));
            // The effect goes back to its pool by itself once its particles are done.
            DestroyOnParticlesDone done = obj.GetComponent<DestroyOnParticlesDone>();
            if (!done)
            {
                done = obj.AddComponent<DestroyOnParticlesDone>();
            }
            done.Initialize(impactData.prefab);
            foreach (ParticleSystem system in obj.GetComponentsInChildren<ParticleSystem>())
            {
                system.Play();
            }
        }

        if (impactData.sound != "None")
        {
            AudioClip clip;
            if (!sounds.TryGetValue(impactData.sound, out clip))
            {
                clip = (AudioClip)Resources.Load(impactData.sound);
                sounds.Add(impactData.sound, clip);
            }
            SoundManager.PlaySound_OneShot(clip);
        }
    }
}
