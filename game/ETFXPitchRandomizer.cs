using UnityEngine;

/// <summary>
/// Plays its audio source at a pitch randomised by up to randomPercent each time.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ETFXPitchRandomizer : MonoBehaviour
{
    [SerializeField] private float randomPercent = 10f;

    public void Play()
    {
        AudioSource source = GetComponent<AudioSource>();
        // A randomPercent of 10 gives a pitch between 0.9 and 1.1, as in SoundManager.
        source.pitch = 1f + Random.Range(-randomPercent / 100f, randomPercent / 100f);
        source.Play();
    }
}
