// Stand-in for the Unity player loop, the assets of the Resources folders: the host puts an asset at a path.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static void SetResource(string path, Object asset) => Resources.assets[path] = asset;
    }
}
