// Stand-in for the Final IK asset (RootMotion.FinalIK): IK components that keep their settings; no solving.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }

    [System.Serializable]
    public class IKSolverLookAt
    {
        public Transform target;
    }
}
