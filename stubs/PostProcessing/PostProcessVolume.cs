// Stand-in for the Post Processing Stack v2 package: PostProcessVolume. No effect is rendered; the
// volume is only switched on and off (Behaviour.enabled).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed partial class PostProcessVolume : MonoBehaviour { }
}
