// Stand-in for Unity's GameObject: a named node holding components (its Transform first), with
// active state (SetActive runs Awake/OnEnable/OnDisable through the hierarchy), tag, layer,
// component lookup, SendMessage/BroadcastMessage and the static Find functions over the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject built for the scene registers itself and its components with EngineLoop,
    /// while templates stay out until EngineLoop.SetInScene moves them in. Activation, child
    /// lookups and the Find functions walk the same Transform parent and child links that
    /// EngineLoop uses.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_DontDestroyOnLoad;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>inScene false: a prefab template, kept out of the scene.</summary>
        internal GameObject(string name, bool inScene)
        {
            m_Name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = inScene;
            if (inScene) EngineLoop.RegisterObject(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any int is stored, unlike Unity, which logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// Any string is accepted and null becomes "Untagged", unlike Unity, which logs an error
        /// when a tag is not defined in its tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return m_Tag == t; }
        public bool isStatic { get; set; }
        /// <summary>Unity 4's shortcut: GetComponent&lt;ParticleSystem&gt;().</summary>
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_InScene) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.PropagateActive(this, now);
        }
        [Obsolete] public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_Transform.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(state);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (c is MonoBehaviour && activeInHierarchy) EngineLoop.Activate((MonoBehaviour)c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_InScene) EngineLoop.RegisterComponent(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); GetComponents(r); return r.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r);
            return r.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> r)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.CollectInChildren(type, includeInactive, r);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)(object)all[i];
            return r;
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            Component[] all = GetComponentsInParent(typeof(T), includeInactive);
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)(object)all[i];
            return r;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                any |= Messages.Send(t.m_GameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(this, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool any = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) any |= Broadcast(child.m_GameObject, methodName, parameter);
            return any;
        }

        // ---- finding ----
        /// <summary>The first active object with this name; a name with '/' is a path (a leading '/' anchors it at a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in EngineLoop.ActiveObjects()) if (go.m_Name == name) return go;
                return null;
            }
            bool anchored = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.ActiveObjects())
            {
                if (go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) break;
                }
                if (i < 0 && (!anchored || t.m_Parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that matches nothing gives null here, and no tag counts as undefined. Unity throws
        /// a UnityException for a tag missing from its tag list, in this and
        /// FindGameObjectsWithTag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.ActiveObjects()) if (go.m_Tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in EngineLoop.ActiveObjects()) if (go.m_Tag == tag) r.Add(go);
            return r.ToArray();
        }
    }
}
