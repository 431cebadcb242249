/*
 * Loads, applies and saves the player's settings with ES3 under one key. DSettings loads lazily on
 * the first read. A newly created object gets its language from the system through Init. Assigning
 * DSettings saves at once. ApplySettings pushes language, master, BGM and SE volume, camera
 * distance and resolution to the other managers. Update reapplies the resolution whenever the
 * window's aspect ratio changes.
 */
using UnityEngine;
using I2.Loc;

public class SettingsManager : SingletonSerializedMonoBehaviour<SettingsManager>
{
    Settings dSettings;

    public static Settings DSettings
    {
        get
        {
            if (!Instance)
            {
                Debug.LogError("SettingsManagerない");
                return null;
            }

            if (Instance.dSettings == null)
            {
                // When nothing is saved under the key, ES3.Load returns the supplied new Settings.
                // Its Inithialized is false, so Init chooses a language from the system.
                Instance.dSettings = ES3.Load(SaveKeyUtility.SettingsKey, new Settings());
                if (!Instance.dSettings.Inithialized)
                {
                    Instance.dSettings.Init();
                }
                else
                {
                    print("データがあった");
                }
                Debug.Log("Load Settings");
            }
            
            return Instance.dSettings;
        }
        set
        {
            if (!Instance)
            {
                Debug.LogError("SettingsManagerない");
            }

            Instance.dSettings = value;
            // Every assignment is written to disk immediately. Field changes made later through
            // the getter need a separate Save.
            Save();
        }
    }

    [SerializeField] LanguageSource source;


    // Start is called before the first frame update
    void Start()
    {
        UpdateTranslation();
        ApplySettings();
    }

    private float currentAspectRate;
    void Update()
    {
        // currentAspectRate starts at 0, so the first Update always applies the resolution. After
        // that, only a real change in window shape triggers it, and ScreenManager clamps the new
        // size back into range.
        if(!Mathf.Approximately(currentAspectRate, (float)Screen.width / Screen.height))
        {
            currentAspectRate = (float)Screen.width / Screen.height;
            ScreenResolutionSet();
        }
    }

    ///<summary>
    ///言語のアップデート
    /// </summary>
    public void UpdateTranslation()
    {
        // Refreshes the I2 language source from its Google import, before Start applies the
        // settings.
        source.Import_Google(false);
    }

    /// <summary>
    /// リセット
    /// </summary>

    public static void Reset()
    {
        //Language以外はリセット
        var language = DSettings.Language;
        // The language is kept across a reset, and the new object is marked initialised so the next
        // load keeps it instead of taking the system language.
        DSettings = new Settings();
        DSettings.Language = language;
        DSettings.Inithialized = true;
        ApplySettings();
    }

    /// <summary>
    /// 設定を適用する
    /// </summary>
    public static void ApplySettings()
    {
        LanguageUtility.SetLanguage(DSettings.Language);
        // AudioListener.volume takes the 0 to 1 master level directly. BGM and SE go through the
        // mixer, where VolumeChange converts them to decibels.
        AudioListener.volume = DSettings.Volume;
        SoundManager.VolumeChange("BGM", DSettings.Volume_BGM);
        SoundManager.VolumeChange("SE", DSettings.Volume_SE);
        // Camera distance is only pushed when a DeeeerManager is present in the scene.
        if (DeeeerManager.Instance)
        {
            DeeeerManager.Instance.CameraShakeScript.cameraDistance = DSettings.CameraDistance;
        }
        ScreenResolutionSet();
    }

    static void ScreenResolutionSet()
    {
        var resoIndex = DSettings.ResoIndex;

        // A negative index, the default -1, means no resolution was chosen. In that case the
        // native monitor resolution is used in full screen, and the FullScreen setting is ignored.
        if (resoIndex >= 0)
        {
            ScreenManager.SetResolution(DSettings.FullScreen, resoIndex);
            return;
        }
        ScreenManager.ScreenInit();
    }


    ///<summary>
    ///ディスクで現在の設定を保存する
    /// </summary>
    public static void Save()
    {
        Debug.Log("Save Settings");
        ES3.Save(SaveKeyUtility.SettingsKey, DSettings);
    }
}

/// <summary>
/// Serializable so ES3 can store it. The field initializers are the values a reset returns to,
/// except Language, which Reset keeps.
/// </summary>
[System.Serializable]
public class Settings
{
    public bool Inithialized;

    [Range(0.5f, 10f)]
    public float CameraSpeed = 5f;

    public bool CameraInverse_X;
    public bool CameraInverse_Y;

    [Range(0f, 1f)]
    public float Volume = 1f;

    [Range(0f, 1f)]
    public float Volume_BGM = 1f;

    [Range(0f, 1f)]
    public float Volume_SE = 1f;
    public int Language;

    public bool Vibration = true;

    /// <summary>
    /// -1 means no listed resolution was chosen; see ScreenResolutionSet.
    /// </summary>
    public int ResoIndex = -1;
    public bool FullScreen = true;

    /// <summary>
    /// No initializer, so camera distance starts at 0 for new or reset settings.
    /// </summary>
    public float CameraDistance;

    public void Init()
    {
        // Language stays 0 for any system language other than the four checked, so 0 is the
        // fallback.
        Inithialized = true;
        //英語
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Language = 0;
        }
        //日本語
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            Language = 1;
        }
        //繁体字中国語
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Language = 2;
        }
        //簡体字中国語
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Language = 3;
        }
    }
}
