// Stand-in for the Unity player loop, the sound heard: the clips a source has played as one-shots.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static IReadOnlyList<AudioClip> OneShots(AudioSource source) => source.oneShots;
    }
}
