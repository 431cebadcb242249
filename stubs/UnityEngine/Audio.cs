// Stand-in for part of the Unity engine: AudioSource, AudioClip, AudioListener and the audio mixer.
// No sound is made; sources keep their settings and whether they are playing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip : Object { }

    public static partial class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        private float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        internal readonly List<AudioClip> oneShots = new List<AudioClip>();

        // A one-shot plays over whatever the source is playing and leaves its state alone; the host
        // reads the clips played (EngineHost.OneShots).
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => m_Values.TryGetValue(name, out value);
    }

    public partial class AudioMixerGroup : Object { }
}
