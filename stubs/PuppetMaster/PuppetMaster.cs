// Stand-in for the PuppetMaster asset (RootMotion.Dynamics): the puppet's state, mode and mapping weight.
// The physics ragdoll itself is not rebuilt.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour
    {
        public enum State
        {
            Alive,
            Dead
        }

        public enum Mode
        {
            Active,
            Kinematic,
            Disabled
        }

        public Mode mode;
        public float mappingWeight = 1f;
        [SerializeField] private State _state;

        public State state
        {
            get { return _state; }
            set { _state = value; }
        }

        public bool isActive
        {
            get { return enabled && gameObject.activeInHierarchy && mode != Mode.Disabled; }
        }
    }
}
