/*
 * Routes game audio. Clips play once on serialized AudioSources, and mixer group volumes are set
 * from 0 to 1 setting values converted to decibels. Start builds a pool of inactive AudioSources
 * routed to the SE mixer group. Update silences the SE group while time is stopped and restores it
 * when time resumes. SceneLoadStart mutes the listener for a load, and SceneLoaded turns it back
 * up and frees memory after a single-mode load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    [SerializeField] int objectPoolLength = 20;
    [SerializeField] float spatialBlend = 0.5f;
    [SerializeField] float soundDistance = 7f;
    bool muteSound;
    public float Volume = 1f;

    [SerializeField] bool logSounds;

    [SerializeField] AudioMixer audioMixer;
    [SerializeField] AudioMixerGroup audioMixer_SE;

    [SerializeField] AudioSource pool_OneShot;
    [SerializeField] AudioSource pool_OneShot_Soft;


    List<AudioSource> pool = new List<AudioSource>();

    public float CurrentVolume = 1f;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled manager from getting
        // scene-load callbacks.
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    void Start()
    {
        for (int i = 0; i < objectPoolLength; i++)
        {
            // AudioSourceを持つだけのオブジェクトを作成する
            GameObject audioSourceObj = new GameObject();
            // Each pooled source is a child of the manager. It uses the configured spatial blend
            // and minimum distance and starts inactive.
            audioSourceObj.transform.SetParent(SingletonMonoBehaviour<SoundManager>.Instance.transform);
            audioSourceObj.name = "Sound Effect";
            AudioSource audioSource = audioSourceObj.AddComponent<AudioSource>();
            audioSource.spatialBlend = spatialBlend;
            audioSource.minDistance = Instance.soundDistance;
            audioSourceObj.SetActive(false);
            SetAudioMixer(audioSource);
            pool.Add(audioSource);
        }
    }

    float lastTimeScale = 1;
    void Update()
    {
        // Only acts on the frame the time scale changes, so the mixer is not set every frame.
        if (Time.timeScale == lastTimeScale) { return; }

        lastTimeScale = Time.timeScale;
        if (lastTimeScale == 0)
        {
            // -80 dB silences sound effects while time is stopped. On resume the group goes back
            // to Volume, the last SE level in dB stored by VolumeChange.
            audioMixer.SetFloat("SE", -80f);
        }
        else
        {
            audioMixer.SetFloat("SE", Volume);
        }
    }


    ///// ------- Scene管理で使われるメソッド ----------

    public static void SceneLoadStart()
    {
        print("SceneLoadStart");
        // The listener stays muted until SceneLoaded sees a single-mode load finish.
        AudioListener.volume = 0;
    }

    /// <summary>
    /// シーンが変わったときnextSceneにする
    /// </summary>
    public void SceneLoaded(Scene nextScene, LoadSceneMode mode)
    {
        print("SceneLoaded");
        if(mode == LoadSceneMode.Single)
        {
            print("SceneLoaded Single");
            AudioListener.volume = 1;

            // Garbageクリーンアップ
            System.GC.Collect();
            // After a single-mode load the previous scene's objects are gone, so collecting
            // garbage and unloading unused assets frees what they held. Additive loads skip this
            // step.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            print("SceneLoaded Additive");
        }
    }

    /// <summary>
    /// AudioSourceをAudioMixerに関連付ける
    /// </summary>
    public static void SetAudioMixer(AudioSource audioSource)
    {
        if (!SingletonMonoBehaviour<SoundManager>.Instance)
        {
            return;
        }

        audioSource.outputAudioMixerGroup = SingletonMonoBehaviour<SoundManager>.Instance.audioMixer_SE;
    }

    #region 音量の調節

    /// <summary>
    /// Bounds in dB for the 0 to 1 volume mapping in VolumeChange.
    /// </summary>
    static float Volume_MIN = -20f;
    static float Volume_MAX = 0f;
    /// <summary>
    /// 渡すのは1f ~ 0f
    /// </summary>
    /// <param name="soundName"></param>
    /// <param name="volume"></param>
    public static void VolumeChange(string soundName,float volume)
    {
        if (!SingletonMonoBehaviour<SoundManager>.Instance)
        {
            return;
        }

        // Maps 1 to 0 dB, 0.5 to -10 dB and 0 to -20 dB. Any input under 0.1 lands below -18 dB
        // and is pushed to -80 dB, which silences it.
        volume = Volume_MIN + (Volume_MAX - Volume_MIN) * volume;

        if (volume < -18f)
        {
            volume = -80f;
        }
        //音量を調節
        Instance.audioMixer.SetFloat(soundName, volume);
        // The SE level is kept so Update can restore it after time has been stopped.
        if (soundName == "SE")
        {
            Instance.Volume = volume;
        }
    }

    #endregion



    #region プール

    public static void PlaySound_OneShot(AudioClip clip)
    {
        if (!SingletonMonoBehaviour<SoundManager>.Instance) { return; }
        // A null clip plays nothing.
        if (!clip) { return; }

        Instance.pool_OneShot.PlayOneShot(clip);
    }

    public static void PlaySound_OneShot_Soft(AudioClip clip)
    {
        if (!SingletonMonoBehaviour<SoundManager>.Instance) { return; }
        if (!clip) { return; }

        Instance.pool_OneShot_Soft.PlayOneShot(clip);
    }



    public static void PlaySound_PitchRandom(AudioClip clip, float randomPercent, Vector3 pos = default(Vector3))
    {
        // randomPercent 10 gives a pitch picked between 0.9 and 1.1.
        float pitch = 1f + UnityEngine.Random.Range(-randomPercent / 100f, randomPercent / 100f);

        PlaySound(clip, pitch, pos);
    }

    public static void PlaySound_PitchRandom(int index, float randomPercent = 10f, Vector3 pos = default(Vector3))
    {
        float pitch = 1f + UnityEngine.Random.Range(-randomPercent / 100f, randomPercent / 100f);

        PlaySound(index, pitch ,pos);
    }

    public static void PlaySound(AudioClip clip, float pitch = 1f, Vector3 pos = new Vector3())
    {
        // The arguments are passed in the order clip, position, pitch, which selects the
        // positional overload below.
        PlaySound(clip, pos,pitch);
    }

    public static void PlaySound(int index, float pitch = 1f, Vector3 pos = new Vector3())
    {
        if (!SingletonMonoBehaviour<SoundManager>.Instance) { return; }

        // An index past the end of the effect list plays nothing.
        if(ScriptableObjectManager.EffectData.SFXList.Count <= index) { return; }

        PlaySound(ScriptableObjectManager.EffectData.SFXList[index], pitch, pos);
    }


    public static void PlaySound(AudioClip clip, Vector3 pos, float pitch = 1f)
    {
        // Every clip and index overload above ends here, on the shared one-shot source.
        Instance.pool_OneShot.PlayOneShot(clip);
    }

    /// <summary>
    /// Wait処理
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="delay"></param>
    /// <returns></returns>
    IEnumerator ReturnToPool(GameObject obj, float delay)
    {
        // WaitForSeconds counts scaled time, so the wait does not advance while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    #endregion




    public static void NormalPlayableSetActive(bool active)
    {
        if (active)
        {
            // When active, the listener's master volume takes the SE setting; otherwise it goes to
            // full volume.
            AudioListener.volume = SettingsManager.DSettings.Volume_SE;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
}
