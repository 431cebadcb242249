// Stand-in for part of the Unity engine: Object (names, ids, Unity null semantics, Destroy, Find, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        // Set once the object is gone; from then on it compares equal to null.
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object x, Object y) => Dead(x) || Dead(y) ? Dead(x) && Dead(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj)) EngineHost.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is marked here, nested ones too, whereas Unity applies DontDestroyOnLoad
            // only to root GameObjects and warns for the others.
            if (go != null) go.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        // For the asset stand-ins whose singleton makes itself when the scene holds none.
        internal static T FindOrCreate<T>(ref T instance, string name) where T : Component
        {
            if (!instance) instance = FindObjectOfType<T>();
            if (!instance) instance = new GameObject(name).AddComponent<T>();
            return instance;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            if (type == typeof(GameObject)) return EngineHost.objects.Where(g => g.activeInHierarchy).ToArray();
            return EngineHost.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
        }

        public static Object Instantiate(Object original) => Clone(original, null, null, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), map);
                copy.objectName = original.objectName + "(Clone)";
                if (copy is ScriptableObject) { EngineHost.Call(copy, "Awake"); EngineHost.Call(copy, "OnEnable"); }
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                    if (c is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                }
            root.name = src.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position != null) t.SetPositionAndRotation(position.Value, rotation);
            else if (parent == null) t.SetPositionAndRotation(src.transform.position, src.transform.rotation);
            root.SetActive(src.activeSelf);
            return (Object)map[original];
        }

        // Builds the copy of a hierarchy with its components, inactive and without any event function run.
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.activeSelfValue = false;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = g.Create(c.GetType());
            foreach (Transform child in src.transform)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
                cg.activeSelfValue = child.gameObject.activeSelf;
            }
            return g;
        }

        // Copies the fields declared below the engine's core classes, pointing references at the copies.
        static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map)
        {
            // Every instance field is copied here, private and unmarked ones too, whereas Unity's
            // copy carries only serialized fields and leaves the rest at the values the new
            // instance starts with.
            for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                   && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (TryCopy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
        }

        static bool TryCopy(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (map.TryGetValue(v, out r)) return true;
            r = v;
            if (v is Object) return true;
            Type t = v.GetType();
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                map[v] = r = n;
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, out object e)) n.SetValue(e, i);
                return true;
            }
            if (v is IList list && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = r = n;
                foreach (object item in list) n.Add(TryCopy(item, map, out object e) ? e : item);
                return true;
            }
            // Dictionaries are copied entry by entry here, which Unity's serializer never does; in
            // Unity such a field on the clone keeps the value its initializer gives it.
            if (v is IDictionary dict && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                map[v] = r = n;
                foreach (DictionaryEntry d in dict)
                    n[TryCopy(d.Key, map, out object k) ? k : d.Key] = TryCopy(d.Value, map, out object e) ? e : d.Value;
                return true;
            }
            // [Serializable] classes of the game and the stand-ins are copied by value; other objects keep the copy's own value.
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = r = n;
                CopyFields(v, n, t, map);
                return true;
            }
            return false;
        }
    }
}
