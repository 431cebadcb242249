// Stand-in for part of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent). Only listeners
// added from code exist; there are no inspector-set calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        protected readonly List<Delegate> m_Calls = new List<Delegate>();
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);

        // A copy is walked, so listeners may add listeners while being called.
        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
