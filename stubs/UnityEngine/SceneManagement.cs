// Stand-in for part of the Unity engine: UnityEngine.SceneManagement. Scenes hold no content here: loading
// one in Single mode destroys every object not kept by DontDestroyOnLoad, then raises sceneLoaded.
using System.Collections.Generic;
using UnityEngine.Events;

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
        static readonly List<Scene> scenes = new List<Scene> { new Scene { name = DefaultSceneName } };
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
            var scene = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in EngineHost.objects.ToArray())
                    if (!g.keepOnLoad && g.transform.parent == null) EngineHost.DestroyNow(g);
                scenes.Clear();
            }
            scenes.Add(scene);
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset()
        {
            scenes.Clear();
            scenes.Add(new Scene { name = DefaultSceneName });
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
