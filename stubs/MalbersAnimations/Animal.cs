// Stand-in for the Malbers Animations asset (MalbersAnimations): the animal controller, its Animator and jump,
// plus the components the scripts switch on and off (MalbersInput, StepsManager).
using UnityEngine;
using UnityEngine.Events;

namespace MalbersAnimations
{
    public class Animal : MonoBehaviour
    {
        public Animator Anim => GetComponentInChildren<Animator>();

        public virtual void SetJump()
        {
            if (Anim)
            {
                Anim.SetTrigger("Jump");
            }
        }
    }

    public class MalbersInput : MonoBehaviour
    {
    }

    public class StepsManager : MonoBehaviour
    {
        public bool Active = true;
    }

    [System.Serializable]
    public class BoolEvent : UnityEvent<bool>
    {
    }
}

namespace MalbersAnimations.Utilities
{
    // Head look-at: keeps whether it is active and what it looks at.
    public class LookAt : MonoBehaviour
    {
        public bool Active { get; set; } = true;
        public Transform Target { get; set; }
    }
}

namespace MalbersAnimations.Controller
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}
