// Stand-in for part of the Unity engine: UnityEngine.SceneManagement. Scenes hold what the host builds for
// them (EngineHost.SetScene), else nothing: loading one in Single mode destroys every object not kept by
// DontDestroyOnLoad, builds the scene, then raises sceneLoaded.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        internal const string DefaultSceneName = "Main";
        internal static readonly List<Scene> scenes = new List<Scene> { new Scene { name = DefaultSceneName } };
        static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => scenes.Count;
        public static Scene GetActiveScene() => scenes[0];
        public static Scene GetSceneAt(int index) => scenes[index];

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        // As in Unity, a load asked for during a frame happens at the end of that frame; the host's
        // call (outside any frame) loads at once.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineHost.inFrame) pending.Add((sceneName, mode));
            else Load(sceneName, mode);
        }

        internal static void LoadPending()
        {
            foreach (var (sceneName, mode) in pending.ToArray()) Load(sceneName, mode);
            pending.Clear();
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in EngineHost.objects.ToArray())
                    if (!g.keepOnLoad && g.transform.parent == null) EngineHost.DestroyNow(g);
                scenes.Clear();
            }
            Open(sceneName, mode);
        }

        // The scene's objects wake before sceneLoaded is raised, as in Unity.
        internal static void Open(string sceneName, LoadSceneMode mode)
        {
            var scene = new Scene { name = sceneName };
            scenes.Add(scene);
            if (contents.TryGetValue(sceneName, out System.Action build)) build();
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static readonly Dictionary<string, System.Action> contents = new Dictionary<string, System.Action>();

        internal static void Reset()
        {
            scenes.Clear();
            scenes.Add(new Scene { name = DefaultSceneName });
            pending.Clear();
            contents.Clear();
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>What a scene holds: built each time a scene of that name loads, as its scene file would be.</summary>
        public static void SetScene(string sceneName, System.Action build) => SceneManager.contents[sceneName] = build;

        /// <summary>Starts the player as Unity does: the [RuntimeInitializeOnLoadMethod] methods, then the
        /// first scene, which takes the place of the empty one the engine begins with.</summary>
        public static void Start(Assembly assembly, string firstScene)
        {
            RunRuntimeInitializeMethods(assembly);
            SceneManager.scenes.Clear();
            SceneManager.Open(firstScene, LoadSceneMode.Single);
        }
    }
}
