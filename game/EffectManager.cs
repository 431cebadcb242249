/*
 * Spawns the particle prefab and plays the sound listed for an EffectType at a point, parenting
 * each copy under this object. Before each spawn, if more than 20 effects are parented here, the
 * first child, which is the oldest, is destroyed. The overloads differ only in rotation: identity,
 * the prefab's own, or a given one.
 */
using UnityEngine;

public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	int maxEfxCount = 20;

	public static void EffectPlay (EffectType effectType, Vector3 point, bool isPrefabRotation)
	{
		Quaternion fromPrefabRotation = ScriptableObjectManager.EffectData.EffectList[(int)effectType].ParticleObject.transform.rotation;
		EffectPlay(effectType, point, fromPrefabRotation);
	}

	public static void EffectPlay (EffectType effectType, Vector3 point)
	{
		EffectPlay (effectType, point, Quaternion.identity);
	}
    
	public static void EffectPlay (EffectType effectType, Vector3 point, Quaternion quaternion)
	{

        if (Instance.transform.childCount > Instance.maxEfxCount)
		{
			Destroy(Instance.transform.GetChild(0).gameObject);
		}

		Effect effect = ScriptableObjectManager.EffectData.EffectList[(int)effectType];
		
		if (effect != null && effect.ParticleObject != null)
		{
            GameObject efxObj = Instantiate(effect.ParticleObject, point, quaternion);
			efxObj.transform.SetParent(Instance.transform);
			// Emits one more particle on the spawned copy.
			var ps = efxObj.GetComponent<ParticleSystem>();
			if (ps)
				ps.Emit(1);
		}

		// A null entry plays no sound.
		AudioClip audioClip = effect?.SoundEffect;
		if (audioClip)
			SoundManager.PlaySound_PitchRandom(audioClip, 10f, point);
    }
}
