/*
 * Tests the settings flow: first-start language choice, applying saved settings to language, audio
 * and screen, clamping screen size, and a settings panel that is driven by input and saves on
 * close. Each test builds its objects through MenuHost, then calls EngineHost.Step so their
 * start-up code runs before anything is asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : HostTest
{
    /// <summary>
    /// A SettingsManager is given a new LanguageSource as its source, so every test that starts one
    /// goes through this helper before stepping.
    /// </summary>
    static void Manager() => MenuHost.Make<SettingsManager>("source", MenuHost.Make<LanguageSource>());

    // With no save, the language comes from the system's.
    [Theory]
    [InlineData(SystemLanguage.Japanese, 1)]
    [InlineData(SystemLanguage.ChineseTraditional, 2)]
    [InlineData(SystemLanguage.ChineseSimplified, 3)]
    [InlineData((SystemLanguage)14, 0)]
    public void FirstStartTakesTheSystemLanguage(SystemLanguage system, int language)
    {
        EngineHost.SystemLanguage = system;
        Manager();
        // With no saved settings, start-up during this step reads EngineHost.SystemLanguage.
        EngineHost.Step();
        Assert.Equal(language, SettingsManager.DSettings.Language);
        Assert.Equal(LanguageUtility.LanguageList[language], LocalizationManager.CurrentLanguage);
    }

    // Saved settings are applied at start, and a resized window is set back to the preset.
    [Fact]
    public void SavedSettingsAreAppliedAndTheScreenKeepsThePreset()
    {
        ES3.Save(SaveKeyUtility.SettingsKey, new Settings { Inithialized = true, Language = 2, Volume = 0.8f, Volume_SE = 0.5f, ResoIndex = 1 });
        MenuHost.Sound(out AudioMixer mixer, out _);
        Manager();
        var size = MenuHost.Make<ScreenSizeUIText>().GetComponent<TextMeshProUGUI>();
        EngineHost.Step();
        Assert.Equal("繁體中文", LocalizationManager.CurrentLanguage);
        Assert.Equal((0.8f, -10f, 0f), (AudioListener.volume, MenuHost.Mixer(mixer, "SE"), MenuHost.Mixer(mixer, "BGM")));
        Assert.Equal("1920:1080\n1920:1080", size.text); // preset 2560x1080 cut to 16:9

        Screen.SetResolution(1280, 1024, false);
        EngineHost.Step();
        Assert.Equal(("1920 X 1080", "2560 X 1080"), (ScreenManager.ResolutionText(2), ScreenManager.ResolutionText(1)));
        // AudioListener.volume is global, so it goes back to 1 after the saved 0.8 was applied.
        AudioListener.volume = 1;
    }

    // The aspect stays within 1.6 to 16:9, and a window within the 1920x1080 monitor.
    [Theory]
    [InlineData(true, 2560, 1080, 1920, 1080)]
    [InlineData(true, 1280, 1024, 1280, 800)]
    [InlineData(true, 2000, 1250, 2000, 1250)]
    [InlineData(false, 2000, 1250, 1920, 1080)]
    public void ResizeClampsTheAspect(bool fullScreen, int width, int height, int expectedWidth, int expectedHeight)
    {
        // Worked cases: 2560x1080 is wider than 16:9, so the width drops to 1080×16/9 = 1920.
        // 1280x1024 has an aspect of 1.25, under 1.6, so the height drops to 1280/1.6 = 800.
        // 2000x1250 is exactly 1.6 and stays as it is in full screen, but as a window it exceeds
        // the monitor and becomes 1920x1080.
        ScreenManager.Resize(fullScreen, width, height);
        Assert.Equal((expectedWidth, expectedHeight, fullScreen), (Screen.width, Screen.height, Screen.fullScreen));
    }

    // The row under the cursor reads the input; closing applies and saves.
    [Fact]
    public void PanelRowsChangeTheSettingsAndClosingSavesThem()
    {
        MenuHost.Sound(out AudioMixer mixer, out _);
        Manager();
        MenuHost.Make<SelectableButtonManager>();
        // The input-kind enum is nested and non-public, so it is fetched by reflection and each
        // row's kind is parsed from its name.
        Type kind = typeof(SettingButton).GetNestedType("SettingInputType", BindingFlags.NonPublic);
        var rows = new Dictionary<SettingType, SettingButton>();
        foreach (SettingType type in Enum.GetValues(typeof(SettingType)))
        {
            // The character at the SettingType's numeric value picks the widget: 'S' is Slider,
            // 'T' Toggle and 'X' Text.
            string name = new[] { "Slider", "Toggle", "Text" }["STX".IndexOf("STTSSSXTXTS"[(int)type])];
            Component widget = name == "Text" ? MenuHost.Make<TextMeshProUGUI>() : name == "Toggle" ? MenuHost.Make<Toggle>() : MenuHost.Make<Slider>();
            rows[type] = MenuHost.Make<SettingButton>("settingInputType", Enum.Parse(kind, name), name.ToLower(), widget, "ChoosedEvent", new UnityEvent());
        }
        MenuHost.Make<SettingsGUIManager>("SettingParent", MenuHost.Panel(rows.Values.ToArray()), "SettingButtonDictionary", rows);
        EngineHost.Step();

        var call = MenuHost.Make<SettingCall>();
        call.DoSettings(true);
        Assert.Equal((0f, true), (Time.timeScale, SettingsGUIManager.IsOpen));
        Assert.Equal("English", rows[SettingType.Language].text.text);
        // Four downs reach Volume_BGM, and the later steps of two, two and one reach Language,
        // ResolutionIndex and FullScreen.
        MenuHost.Press(KeyCode.DownArrow, 4);
        MenuHost.Press(KeyCode.LeftArrow); // Volume_BGM 1 -> 0.9
        MenuHost.Press(KeyCode.DownArrow, 2);
        MenuHost.Press("Jump"); // Language -> 日本語
        MenuHost.Press(KeyCode.DownArrow, 2);
        MenuHost.Press("Jump"); // ResolutionIndex -1 -> the first preset
        MenuHost.Press(KeyCode.DownArrow);
        MenuHost.Press("Jump"); // FullScreen off
        Assert.Equal(("日本語", "1280 X 720"), (rows[SettingType.Language].text.text, rows[SettingType.ResolutionIndex].text.text));
        // The new resolution and full-screen state take effect on the presses, before the panel
        // closes.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

        call.DoSettings(false);
        Settings saved = ES3.Load<Settings>(SaveKeyUtility.SettingsKey);
        Assert.Equal(0.9f, saved.Volume_BGM, 4);
        Assert.Equal((1, 0, false), (saved.Language, saved.ResoIndex, saved.FullScreen));
        // The mixer values fit 20 × (volume − 1) dB: 0.9 gives -2 here, and 0.5 gives -10 for SE
        // in the saved-settings test.
        Assert.Equal(-2f, MenuHost.Mixer(mixer, "BGM"), 4);
        Assert.Equal((1f, false), (Time.timeScale, SettingsGUIManager.IsOpen));
    }
}
