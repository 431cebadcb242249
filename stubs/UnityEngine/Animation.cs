// Stand-in for part of the Unity engine: Animator, AnimatorStateInfo and StateMachineBehaviour.
// There is no controller: the Animator keeps its parameters and the state last played. Triggers are
// kept as bools, as no transition consumes them.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private string m_State;
        private float m_NormalizedTime;

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) => m_Bools[name] = true;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State = stateName;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State, m_NormalizedTime);
    }

    public partial struct AnimatorStateInfo
    {
        private readonly string m_Name;

        public AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => name == m_Name;
    }

    // The engine would call these as states are entered, updated and left; here the host does.
    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
