// Stand-in for Unity's Object: base of everything the engine owns. A destroyed object compares equal
// to null and converts to false, as in Unity. Destroy is carried out at the end of the frame,
// Instantiate deep-copies an object (see Cloner) and runs Awake/OnEnable on the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        internal int m_InstanceId = --s_NextId;
        internal string m_Name = string.Empty;
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { Component c = this as Component; return c != null ? (c.m_GameObject != null ? c.m_GameObject.m_Name : string.Empty) : m_Name; }
            set { Component c = this as Component; if (c != null) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
        }

        public int GetInstanceID() { return m_InstanceId; }
        public override int GetHashCode() { return m_InstanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn && (ReferenceEquals(x, null) || ReferenceEquals(y, null) || ReferenceEquals(x, y));
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed. Unity refuses to
        /// destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }
        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = --s_NextId;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        // ---- finding (objects active in the scene) ----
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineLoop.ActiveComponents(type)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            if (type == typeof(GameObject)) { foreach (GameObject go in EngineLoop.ActiveObjects()) list.Add(go); }
            else foreach (Component c in EngineLoop.ActiveComponents(type)) list.Add(c);
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
    }
}
