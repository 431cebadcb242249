/*
 * Fades and then swaps the background music when no police unit has entered this trigger for a
 * while. Each police entry, and each BGMChanged event from BGMManager, resets the timestamp. Once
 * RemainTime reaches zero the music is silenced once, and 20 seconds after that the level-E track
 * is requested.
 */
using UnityEngine;

public class DEnemyChecker : UpdateFromEx
{
    [SerializeField] float waitTime;
    readonly float finishBGMTime = 20;

    private float lastEnemyInTime = 0;

    /// <summary>
    /// Seconds left before the fade; the value goes negative afterwards. With waitTime 10 and the
    /// last entry 25 s ago it is -15, so the fade has already run and the track switch waits until
    /// the value passes -20.
    /// </summary>
    public float RemainTime => waitTime - (Time.time - lastEnemyInTime);

    bool canFadeBGM = true;

    public override void OnEnable()
    {
        base.OnEnable();
        lastEnemyInTime = Time.time;
        // The handler is subscribed only if a BGMManager exists at the moment this component is
        // enabled.
        if (SingletonMonoBehaviour<BGMManager>.Instance)
        {
            SingletonMonoBehaviour<BGMManager>.Instance.BGMChanged += BGMChanged;
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (SingletonMonoBehaviour<BGMManager>.Instance)
        {
            SingletonMonoBehaviour<BGMManager>.Instance.BGMChanged -= BGMChanged;
        }
    }

    void BGMChanged()
    {
        lastEnemyInTime = Time.time;
        canFadeBGM = true;
    }

    public override void UpdateMe()
    {
        if (RemainTime <= 0)
        {
            if (canFadeBGM)
            {
                canFadeBGM = false;
                SingletonMonoBehaviour<BGMManager>.Instance.ChangeBGMVolume_Silent();
            }
        }

        // This check has no flag, so PlayBGM(E) is requested on every update until lastEnemyInTime
        // is reset, for example by the BGMChanged handler.
        if (RemainTime < -finishBGMTime)
        {
            BGMManager.PlayBGM(DisasterLevel.E);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (LayerMask.LayerToName(other.gameObject.layer) == "EnemyHitCollider")
        {
            var hitBox = other.GetComponent<EnemyHitBox>();
            if (hitBox == null || hitBox.EnemyControllerScript == null)
            {
                return;
            }

            // Enemies that are not police do not count as presence and leave the timer running.
            if (!EnemyManager.IsPolice(hitBox.EnemyControllerScript.enemyType))
            {
                return;
            }

            EnemyIn();
        }
    }

    public void EnemyIn()
    {
        lastEnemyInTime = Time.time;
        canFadeBGM = true;
        SingletonMonoBehaviour<BGMManager>.Instance.ChangeBGMVolume_Original();
    }


}
