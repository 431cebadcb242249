/*
 * Opens and closes the settings panel and fills its controls from the stored settings. Opening
 * hides the menu and title panels, applies settings, stops time and refreshes every control.
 * Closing applies settings, restores normal time, saves to disk and shows the title panel again.
 * Each SettingType maps to one SettingButton in a serialized dictionary. ApplySettings_GUI walks
 * the whole enum, so the dictionary needs an entry for every value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class SettingsGUIManager : SingletonSerializedMonoBehaviour<SettingsGUIManager>
{
    [SerializeField] SelectableButtonParent SettingParent;

    [SerializeField] Dictionary<SettingType, SettingButton> SettingButtonDictionary = new Dictionary<SettingType, SettingButton>();


    /// <summary>
    /// 閉まってるときはfalse
    /// </summary>
    public static bool IsOpen
    {
        get
        {
            if (!Instance)
            {
                return false;
            }
            else
            {
                return Instance.SettingParent.IsOpen;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The panel starts hidden until DoSettings opens it.
        SettingParent.SetActive(false);
    }


    public void DoSettings(bool open)
    {
        if(UIManager.Instance )
        {
            // The main menu panel is hidden on both open and close, when a UIManager exists.
            UIManager.Instance.MenuParent.SetActive(false);
        }

        if (open)
        {
            if ( TitleManager.Instance )
            {
                TitleManager.Instance.panel_Title.SetActive(false);
            }
        }

        // The current settings are applied on both open and close, before the panel changes state.
        SettingsManager.ApplySettings();

        SettingParent.SetActive(open);

        if (open)
        {
            TimeScaleManager.ToZero();
        }
        else
        {
            TimeScaleManager.ToOne();
        }


        if (open)
        {
            ApplySettings_GUI();
        }
        else
        {
            // Only closing writes the settings to disk; opening just refreshes the controls.
            SettingsManager.Save();
        }

        if (!open)
        {
            if (TitleManager.Instance)
            {
                TitleManager.Instance.panel_Title.SetActive(true);
            }
        }
    }

    /// <summary>
    /// レベルリセットボタンを押すと呼ばれる
    /// </summary>
    public void Reset()
    {
        print("Reset");
        // SettingsManager.Reset keeps the language. The controls are refreshed afterwards so they
        // show the default values.
        SettingsManager.Reset();
        ApplySettings_GUI();
    }

    /// <summary>
    /// 設定を再適用する
    /// </summary>
    public void ApplySettings_GUI()
    {
        print("ApplySettings_GUI");

        var settings = SettingsManager.DSettings;

        foreach (SettingType type in System.Enum.GetValues(typeof(SettingType)))
        {
            // The dictionary indexer throws KeyNotFoundException if a SettingType has no button
            // assigned.
            var button = SettingButtonDictionary[type];

            // Setup runs before the value is written into the control.
            button.Setup(type);

            switch (type)
            {
                case SettingType.CameraSpeed:
                    button.slider.value = settings.CameraSpeed;
                    break;
                case SettingType.CameraInverse_X:
                    button.toggle.isOn = settings.CameraInverse_X;
                    break;
                case SettingType.CameraInverse_Y:
                    button.toggle.isOn = settings.CameraInverse_Y;
                    break;
                case SettingType.Volume:
                    button.slider.value = settings.Volume;
                    break;
                case SettingType.Volume_BGM:
                    button.slider.value = settings.Volume_BGM;
                    break;
                case SettingType.Volume_SE:
                    button.slider.value = settings.Volume_SE;
                    break;
                case SettingType.Language:
                    // The stored language index picks its display name from
                    // LanguageUtility.LanguageList.
                    button.text.text = LanguageUtility.LanguageList[settings.Language];
                    break;
                case SettingType.Vibration:
                    button.toggle.isOn = settings.Vibration;
                    break;
                case SettingType.ResolutionIndex:
                    // A negative or out-of-range index shows the current window size.
                    button.text.text = ScreenManager.ResolutionText(settings.ResoIndex);
                    break;
                case SettingType.FullScreen:
                    button.toggle.isOn = settings.FullScreen;
                    break;
                case SettingType.CameraDistance:
                    button.slider.value = settings.CameraDistance;
                    break;
            }
        }
    }
}
