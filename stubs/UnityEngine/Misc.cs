// Stand-in for part of the Unity engine: Debug, Application, Screen, Cursor, Random, PlayerPrefs, Resources,
// LayerMask, SystemLanguage, UnityException, the script attributes, and namespaces the scripts only import.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Errors go to standard output like any other message here, while Unity logs them with
        /// error severity.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum SystemLanguage { ChineseSimplified = 40, ChineseTraditional = 41, English = 10, Japanese = 22 }

    public static partial class Application
    {
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed here; Unity returns the version set in the project's Player settings.
        /// </summary>
        public static string version => "1.0";
    }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Always 1920 by 1080 here, whatever SetResolution set; Unity reports the display's actual
        /// current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        /// <summary>
        /// The new size shows at once here, while Unity applies a resolution change only after the
        /// current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);
    }

    public enum CursorLockMode { None, Locked }

    public static partial class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static partial class Random
    {
        /// <summary>
        /// The fixed seed makes every run draw the same sequence, unlike Unity, which seeds its
        /// generator differently at each start.
        /// </summary>
        internal static System.Random rng = new System.Random(0);

        public static float value => (float)rng.NextDouble();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public static partial class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the run; Unity also writes the values to disk so they last
        /// between runs.
        /// </summary>
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void DeleteAll() => values.Clear();
    }

    public static partial class Resources
    {
        // A path holds what the host put there (EngineHost.SetResource), else the game's own Resources
        // folders, copied beside the program, hold a blank placeholder for it: a GameObject of that name,
        // kept out of the scene as an asset is.
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset)) return asset;
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            string name = System.IO.Path.GetFileName(path);
            if (!System.IO.Directory.Exists(dir) || System.IO.Directory.GetFiles(dir, name + ".*").Length == 0) return null;
            var g = new GameObject(name);
            EngineHost.objects.Remove(g);
            EngineHost.components.Remove(g.transform);
            return assets[path] = g;
        }
        /// <summary>
        /// Unloads nothing here; Unity frees the assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public partial struct LayerMask
    {
        // Unity's built-in layers, then the game's own from layer 8 on.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "DeerHitCollider", "EnemyHitCollider" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    public partial class UnityException : Exception { }

    public sealed partial class SerializeField : Attribute { }
    public sealed partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract partial class PropertyAttribute : Attribute { }

    public sealed partial class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The limits are dropped here; Unity's attribute keeps them in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public partial class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)] public sealed partial class CreateAssetMenuAttribute : Attribute { }

    public enum RuntimeInitializeLoadType { BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed partial class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}

// Namespaces the scripts import without using any type from them.
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.XR.WSA { internal static class NamespaceMarker { } }
namespace UnityEngine.VFX { internal static class NamespaceMarker { } }
