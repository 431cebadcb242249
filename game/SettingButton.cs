/*
 * A SelectableButton that edits one field of the shared settings object. settingInputType picks
 * the control (toggle, slider or text), and settingType, given by Setup, picks which setting it
 * writes. Setup must run before UpdateInput because ds is only assigned there. Each UpdateInput
 * runs the base OK handling first.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using Sirenix.OdinInspector;

public class SettingButton : SelectableButton
{
    SettingType settingType;

    private enum SettingInputType
    {
        /// <summary>
        /// Other is -1, so Toggle, Slider and Text are 0, 1 and 2.
        /// </summary>
        Other = -1, Toggle, Slider, Text
    }

    [SerializeField] private SettingInputType settingInputType;

    /// <summary>
    /// Odin's ShowIf shows each reference in the inspector only for its matching input type.
    /// </summary>
    [SerializeField, ShowIf("settingInputType", SettingInputType.Toggle)] public Toggle toggle = null;
    [SerializeField, ShowIf("settingInputType", SettingInputType.Slider)] public Slider slider = null;
    [SerializeField, ShowIf("settingInputType", SettingInputType.Text)] public TextMeshProUGUI text = null;

    Settings ds;

    public void Setup(SettingType st)
    {
        settingType = st;
        ds = SettingsManager.DSettings;
    }

    public override void UpdateInput()
    {
        base.UpdateInput();

        if (settingInputType == SettingInputType.Toggle)
        {
            // Jump flips the toggle; its state is then copied into the setting on every call,
            // changed or not.
            if (InputUtility.GetButtonDown("Jump"))
            {
                toggle.isOn = !toggle.isOn;
            }

            if (settingType == SettingType.CameraInverse_X)
            {
                ds.CameraInverse_X = toggle.isOn;
            }
            if (settingType == SettingType.CameraInverse_Y)
            {
                ds.CameraInverse_Y = toggle.isOn;
            }
            if (settingType == SettingType.Vibration)
            {
                ds.Vibration = toggle.isOn;
            }
            if (settingType == SettingType.FullScreen)
            {
                FullScreenMode();
            }
        }

        if (settingInputType == SettingInputType.Slider)
        {
            // One step is a tenth of the range: with min 0 and max 1 each stick press moves 0.1,
            // and the Slider clamps at its ends.
            float interval = (slider.maxValue - slider.minValue) / 10f;
            if (StickInputManager.IsPressed_LeftStick_Left)
            {
                slider.value -= interval;
            }
            if (StickInputManager.IsPressed_LeftStick_Right)
            {
                slider.value += interval;
            }

            if (settingType == SettingType.CameraSpeed)
            {
                ds.CameraSpeed = slider.value;
            }
            if (settingType == SettingType.Volume)
            {
                ds.Volume = slider.value;
            }
            if (settingType == SettingType.Volume_BGM)
            {
                ds.Volume_BGM = slider.value;
            }
            if (settingType == SettingType.Volume_SE)
            {
                ds.Volume_SE = slider.value;
            }
            if (settingType == SettingType.CameraDistance)
            {
                ds.CameraDistance = slider.value;
            }
        }


        if (settingInputType == SettingInputType.Text)
        {
            if (InputUtility.GetButtonDown_OK(IsPointerIn))
            {
                if (settingType == SettingType.Language)
                {
                    // Moves to the language after the one shown and wraps past the end to 0; text
                    // not in the list gives IndexOf -1, which lands on the first language.
                    var index = LanguageUtility.LanguageList.IndexOf(text.text);
                    index += 1;
                    if (index < 0)
                    {
                        index = LanguageUtility.LanguageList.Count - 1;
                    }
                    if (index > LanguageUtility.LanguageList.Count - 1)
                    {
                        index = 0;
                    }
                    text.text = LanguageUtility.LanguageList[index];
                    ds.Language = index;

                    LanguageUtility.SetLanguage(index);
                }

                if (settingType == SettingType.ResolutionIndex)
                {
                    // ScreenManager returns the index it switched to, which is stored and then
                    // shown.
                    ds.ResoIndex = ScreenManager.SetNextResolution(ds.FullScreen, ds.ResoIndex);
                    text.text = ScreenManager.ResolutionText(ds.ResoIndex);
                }
            }
        }


    }

    /// <summary>
    /// Writes and applies fullscreen only when the toggle differs from the stored value, so the
    /// screen mode is not reapplied every frame.
    /// </summary>
    public void FullScreenMode()
    {
        if (ds.FullScreen != toggle.isOn)
        {
            ds.FullScreen = toggle.isOn;
            ScreenManager.FullScreen(toggle.isOn);
        }
    }
}
