// Stand-in for the Farland Skies - Low Poly asset (Borodar.FarlandSkies.LowPoly): the day cycle's progress
// and pause flag.
using UnityEngine;

namespace Borodar.FarlandSkies.LowPoly
{
    public class SkyboxCycleManager : MonoBehaviour
    {
        private static SkyboxCycleManager instance;

        public static SkyboxCycleManager Instance => Object.FindOrCreate(ref instance, "SkyboxCycleManager");

        public float CycleProgress { get; set; }
        public bool Paused { get; set; }
    }
}

namespace Borodar.FarlandSkies.Core.Helpers
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}
