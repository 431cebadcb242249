using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the example's city scene for the deer tests: the scene, its parts by name, buttons and sounds.
/// </summary>
static class DeerHost
{
    /// <summary>The city scene after it has settled (2 s: the opening cutscene is over, Menu answers).</summary>
    public static CityScene.Parts Scene(int frames = 120)
    {
        CityScene.Parts scene = CityScene.Build();
        EngineHost.Step(frames);
        return scene;
    }

    public static DSTATE State => DeeeerManager.CurrentSTATEValue;

    /// <summary>The object of that name anywhere under the root (inactive ones too).</summary>
    public static GameObject Part(Component root, string name) =>
        root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

    public static T Part<T>(Component root, string name) => Part(root, name).GetComponent<T>();

    /// <summary>Holds the button down for the frames; Release lets it go.</summary>
    public static void Hold(string button, int frames = 1)
    {
        EngineHost.HoldButton(button);
        EngineHost.Step(frames);
    }

    public static void Release(string button, int frames = 1)
    {
        EngineHost.ReleaseButton(button);
        EngineHost.Step(frames);
    }

    /// <summary>The names of the one-shot clips SoundManager has played.</summary>
    public static string[] Heard() =>
        EngineHost.OneShots(Part<AudioSource>(SoundManager.Instance, "OneShot")).Select(c => c.name).ToArray();
}
