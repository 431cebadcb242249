/*
 * Keeps one background track on this object's AudioSource and chooses the clip by disaster level
 * or special state. Each static entry point returns early without an Instance and then goes
 * through PlayBGM(AudioClip). That method skips a clip already playing, raises BGMChanged, swaps
 * the clip, restores the volume and plays. The starting volume is read once, on first access to
 * BGMAudioSource, and later fades move between it and a fixed low level.
 */
#region

using UnityEngine;
using System;
using DG.Tweening;

#endregion

[RequireComponent(typeof(AudioSource))]
public class BGMManager : SingletonMonoBehaviour<BGMManager>
{
	[SerializeField]
	float fadeTime = 1f;
	[SerializeField]
	AudioClip BGM_E;
	[SerializeField]
	AudioClip BGM_D;
	[SerializeField]
	AudioClip BGM_C;
	[SerializeField]
	AudioClip BGM_B;
	[SerializeField]
	AudioClip BGM_KOALA;

	public Action BGMChanged = () => {};
	/// <summary>
	/// Captured the first time BGMAudioSource is read, from the AudioSource's volume at that
	/// moment.
	/// </summary>
	static float audioVolumeOriginal;
	static float audioVolumeSilent = 0.03f;

	static AudioSource _audioSource;
	public static AudioSource BGMAudioSource
	{
		get
		{
			if (!_audioSource)
			{
				_audioSource = Instance.GetComponent<AudioSource>();
				audioVolumeOriginal = _audioSource.volume;
			}
			return _audioSource;
		}
		set{ _audioSource = value; }
	}

	public static void PlayBGM(AudioClip audioClip)
	{
		if (!Instance) return;
		// Asking for the clip already playing changes nothing, so BGMChanged listeners hear only
		// of real changes.
		if (BGMAudioSource.clip == audioClip && BGMAudioSource.isPlaying)
			return;
		Instance.BGMChanged();
		BGMAudioSource.clip = audioClip;
		Instance.ChangeBGMVolume_Original();
		BGMAudioSource.Play();
	}
	public static void PlayBGM(DisasterLevel disasterLevel)
	{
		if (!Instance) return;
		if (disasterLevel == DisasterLevel.E)
			PlayBGM(Instance.BGM_E);
		if (disasterLevel == DisasterLevel.D)
			PlayBGM(Instance.BGM_D);
		if (disasterLevel == DisasterLevel.C)
			PlayBGM(Instance.BGM_C);
		if (disasterLevel == DisasterLevel.B)
			PlayBGM(Instance.BGM_B);
	}
	public static void PlayBGM_KOALA()
	{
		if (!Instance) return;
		PlayBGM(Instance.BGM_KOALA);
	}
	public static void PlayBGM_KOALA_DIED()
	{
		if (!Instance || !EnemyManager.Instance) return;
		// EnemyCount counts police only. While any remain, music goes back to the current disaster
		// level's track; otherwise it goes to the level E track.
		if (EnemyManager.Instance.EnemyCount > 0)
			PlayBGM(ThrillManager.Instance.CurrentDisasterLV);
		else
			PlayBGM(DisasterLevel.E);
	}

	public static void StopBGM()
	{
		if (!Instance) return;
		BGMAudioSource.Stop();
	}

	public static void ResumeBGM()
	{
		if (!Instance) return;
		if (!BGMAudioSource.isPlaying)
			BGMAudioSource.Play();
	}

	public static void PlayInDead()
	{
		if (!Instance) return;
		// With the clip cleared, a later PlayBGM with any clip passes the same-clip check and
		// starts playing.
		BGMAudioSource.clip = null;
		SoundManager.PlaySound(1, 1f, Vector3.zero);
	}

	public void ChangeBGMVolume_Original()
	{
		ChangeBGMVolume(audioVolumeOriginal);
	}
	public void ChangeBGMVolume_Silent()
	{
		ChangeBGMVolume(audioVolumeSilent);
	}
	void ChangeBGMVolume(float volume)
	{
		// The E and koala tracks ignore the requested volume and jump straight to the starting
		// volume. Other tracks tween to the requested volume over fadeTime with DOTween.
		if (BGMAudioSource.clip == BGM_E || BGMAudioSource.clip == BGM_KOALA)
			BGMAudioSource.volume = audioVolumeOriginal;
		else
			BGMAudioSource.DOFade(volume, fadeTime);
	}
}
