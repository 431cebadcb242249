/*
 * Spawns its own copy of the Clap particle effect. While this object touches any collider, it
 * plays the effect at the first contact point, and it stops the effect when contact ends.
 */
using UnityEngine;

public class FlyEffect : UpdateFromEx
{

    ParticleSystem particle;

    void Start()
    {
        GameObject obj = ScriptableObjectManager.EffectData.EffectList[(int)EffectType.Clap].ParticleObject;
        obj = Instantiate(obj);
        particle = obj.GetComponent<ParticleSystem>();
    }

    void OnCollisionStay(Collision other)
    {
        if (!particle.isPlaying)
        {
            particle.Play();
        }
        particle.transform.position = other.contacts[0].point;
    }

    void OnCollisionExit(Collision other)
    {
        particle.Stop();
    }
}
