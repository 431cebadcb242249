using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// What a scene holds for the menu, settings, flow and Othello tests, components any test makes, and the
/// host's presses.
/// </summary>
static class MenuHost
{
    /// <summary>A component on a new object, its serialized fields (name, value pairs) set before it wakes.</summary>
    public static T Make<T>(params object[] fields) where T : Component =>
        Make<T>(typeof(T).Name, component => CityScene.Set(component, fields));

    /// <summary>A component on a new object of that name under the parent, set up by setup before it wakes.</summary>
    public static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(false);
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    public static SelectableButtonParent Panel(params SelectableButton[] buttons) =>
        Make<SelectableButtonParent>("SelectableButtonList", buttons);

    /// <summary>
    /// The data assets (14 effect clips, resolution presets 1280x720 and 2560x1080) and the sound
    /// manager; returns its one-shot source.
    /// </summary>
    public static AudioSource Sound(out AudioMixer mixer, out AudioClip[] clips)
    {
        clips = Enumerable.Range(0, 14).Select(i => new AudioClip { name = "SE" + i }).ToArray();
        var effects = ScriptableObject.CreateInstance<EffectDataScriptable>();
        effects.SFXList.AddRange(clips);
        var constant = ScriptableObject.CreateInstance<ConstantScriptable>();
        constant.Resolutions = new[] { new Vector2Int(1280, 720), new Vector2Int(2560, 1080) };
        Make<ScriptableObjectManager>("effectData", effects, "constant", constant);
        mixer = new AudioMixer();
        var source = Make<AudioSource>();
        Make<SoundManager>("audioMixer", mixer, "pool_OneShot", source);
        return source;
    }

    public static float Mixer(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float value);
        return value;
    }

    public static void Press(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            EngineHost.HoldKey(key);
            EngineHost.Step();
            EngineHost.ReleaseKey(key);
            EngineHost.Step();
        }
    }

    /// <summary>The button held for a frame, then released for one.</summary>
    public static void Press(string button)
    {
        DeerHost.Hold(button);
        DeerHost.Release(button);
    }
}
