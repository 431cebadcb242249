/*
 * Estimates the deer hitbox's velocity each update from its position change. Above requireSpeed,
 * and with no human animation playing, it shows the camera speed effect. In the Human state it
 * also enables the attack box and trails, and on the ground it plays the rocket particles and
 * fades the drum in. When charging stops, stopCallTime counts down before the drum fades out and
 * the rocket stops.
 */
using UnityEngine;
using DG.Tweening;
using ThirdPersonEngineController;

public class SpeedEffect : UpdateFromEx
{
    [SerializeField] float requireSpeed = 1.5f;
    Vector3 speed;

    [SerializeField] GameObject camEffect;
    [SerializeField] ParticleSystem humanRocket;

    [SerializeField] GameObject attackBox;

    [SerializeField] ThirdPersonEngine humanTPE;

    Transform dHitBoxTransform;

    Vector3 latestPos;

    [SerializeField] AudioSource drum_Call;
    [SerializeField] AudioClip drum_Start;
    [SerializeField] AudioClip drum_Finish;

    float stopCallTime_Original = 0.3f;
    float stopCallTime;

    float maxVolume = 1;

    [SerializeField] TrailRenderer trail_R;
    [SerializeField] TrailRenderer trail_L;

    void Start()
    {
        dHitBoxTransform = SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.transform;

        // Playback starts at zero volume, so later fades only change loudness.
        drum_Call.Play();
        drum_Call.volume = 0;
        humanRocket.Stop();
    }

    public override void UpdateMe()
    {
        //ドラム
        bool isCharging = false;
        bool isAirCharging = false;
        bool isFreeze = false;
        // Example: 0.05 units in a 0.02 s frame gives 2.5, above the default of 1.5.
        speed = (dHitBoxTransform.position - latestPos) / Time.deltaTime; //m/秒
        latestPos = dHitBoxTransform.position;
        if (speed.magnitude > requireSpeed && !SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.IsPlayingAnim)
        {
            isCharging = true;
            if (DeeeerManager.StateEquals(DSTATE.Human))
            {
                isAirCharging = true;
                isFreeze = true;
            }
        }
        camEffect.SetActive(isCharging);
        attackBox.SetActive(isFreeze);

        trail_R.enabled = isFreeze;
        trail_L.enabled = isFreeze;

        if (isAirCharging && humanTPE.isGrounded)
        {
            stopCallTime = stopCallTime_Original;
            if (!humanRocket.isPlaying)
            {
                humanRocket.Play();
            }
            // A fade-in starts only from full silence.
            if (drum_Call.volume == 0)
            {
                drum_Call.DOFade(maxVolume, 0.2f);
            }
        } else
        {
            stopCallTime -= Time.deltaTime;
            // The volume must have reached exactly maxVolume, so a fade-in that is still running
            // delays the fade-out.
            if(stopCallTime <= 0 && drum_Call.volume == maxVolume)
            {
                drum_Call.DOFade(0, 0.2f);
                stopCallTime = stopCallTime_Original;
                humanRocket.Stop();
            }
        }
    }

    /// <summary>
    /// Velocity from the latest update, in units per second.
    /// </summary>
    public Vector3 DeerSpeed()
    {
        return speed;
    }

}
