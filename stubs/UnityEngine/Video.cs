// Stand-in for part of the Unity engine: UnityEngine.Video.VideoPlayer. No video is decoded; the
// player keeps whether it is playing.
namespace UnityEngine.Video
{
    public partial class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
