// Stand-in for part of the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, print) and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue.transform;
        public string tag { get => gameObjectValue.tag; set => gameObjectValue.tag = value; }

        public bool CompareTag(string tag) => gameObjectValue.CompareTag(tag);
        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObjectValue.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => gameObjectValue.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectValue.GetComponentInParent<T>();

        public void SendMessage(string methodName) => gameObjectValue.SendMessage(methodName);
    }

    public partial class Behaviour : Component
    {
        internal bool isEnabled = true;
        // Lifecycle state: Awake has run, OnEnable has run without a matching OnDisable, Start has run.
        internal bool awoken, live, started;

        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Refresh(); }
        }

        // Runs Awake, OnEnable or OnDisable as the object's activity and the enabled flag now require.
        internal void Refresh()
        {
            if (destroyed || gameObjectValue == null) return;
            bool active = gameObjectValue.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineHost.Call(this, "Awake");
                if (destroyed) return;
                active = gameObjectValue.activeInHierarchy;
            }
            bool want = active && isEnabled;
            if (want != live)
            {
                live = want;
                EngineHost.Call(this, want ? "OnEnable" : "OnDisable");
            }
            if (!active && this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineHost.coroutines)
                if (ReferenceEquals(co.owner, this)) co.done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.Call(so, "Awake");
            EngineHost.Call(so, "OnEnable");
            return so;
        }
    }
}
