// Stand-in for the Cinemachine package: a virtual camera holding its lens settings.
using UnityEngine;

namespace Cinemachine
{
    public partial struct LensSettings
    {
        public float FieldOfView;
    }

    public partial class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }
}
