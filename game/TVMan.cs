using UnityEngine;

/// <summary>
/// Civilian with a TV for a head, who answers a greeting with his own voice line.
/// </summary>
public class TVMan : EnemyController
{
    [SerializeField] private AudioClip voice;

    public void PlayVoice()
    {
        SoundManager.PlaySound_OneShot(voice);
    }
}
