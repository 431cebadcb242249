// Stand-in for the Third Person Engine asset (ThirdPersonEngineController): whether the character stands on ground.
using UnityEngine;

namespace ThirdPersonEngineController
{
    public class ThirdPersonEngine : MonoBehaviour
    {
        public bool isGrounded;
    }
}
