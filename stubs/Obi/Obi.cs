// Stand-in for the Obi Rope asset (Obi): the rope keeps its length, which the cursor changes; no simulation.
using UnityEngine;

namespace Obi
{
    public class ObiRope : MonoBehaviour
    {
        public float restLength;
    }

    public class ObiRopeCursor : MonoBehaviour
    {
        public void ChangeLength(float newLength)
        {
            GetComponent<ObiRope>().restLength = newLength;
        }
    }

    public class ObiSolver : MonoBehaviour
    {
    }

    public class ObiCatmullRomCurve : MonoBehaviour
    {
    }

    public class ObiCollider : MonoBehaviour
    {
    }
}
