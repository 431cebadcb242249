// Stand-in for the Exploder asset (Exploder, Exploder.Utils): exploding an object hides it; no fragments.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public void ExplodeObject(GameObject obj)
        {
            obj.SetActive(false);
        }
    }

    public class ExploderOption : MonoBehaviour
    {
        public Vector4 CrossSectionUV;
    }
}

namespace Exploder.Utils
{
    public static class ExploderSingleton
    {
        private static ExploderObject instance;

        public static ExploderObject Instance => Object.FindOrCreate(ref instance, "Exploder");
    }
}
