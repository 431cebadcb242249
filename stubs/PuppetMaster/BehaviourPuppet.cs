// Stand-in for the PuppetMaster asset (RootMotion.Dynamics): BehaviourPuppet, its balance state only.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class BehaviourPuppet : MonoBehaviour
    {
        public enum State
        {
            Puppet
        }

        [SerializeField] private State _state;

        public State state
        {
            get { return _state; }
        }
    }
}
