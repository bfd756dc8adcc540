// Engine-side helper behind Object.Instantiate (no Unity counterpart by this name): copies an object
// with its children and components, sets the copies' serialized fields (public or [SerializeField],
// of serializable types) with references into the copied tree remapped to the copies, puts the copy
// in the scene and only then runs Awake/OnEnable on it, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.m_Name = src.m_Name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);

            Transform t = copy.m_Transform, st = src.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            else if (position.HasValue) { t.m_LocalPosition = position.Value; t.m_LocalRotation = rotation.Value; }
            else { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; }

            EngineLoop.SetInScene(copy, parent == null || parent.m_GameObject.m_InScene);
            if (copy.activeInHierarchy) EngineLoop.PropagateActive(copy, true);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_Name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_Transform.m_LocalPosition = src.m_Transform.m_LocalPosition;
            go.m_Transform.m_LocalRotation = src.m_Transform.m_LocalRotation;
            go.m_Transform.m_LocalScale = src.m_Transform.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cc = CopyTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the copy, whereas Unity's serialization gives an empty
            // string for a null string field and a new instance for a null field of a
            // [Serializable] class.
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
                return r;
            }
            // Below seven nested levels of serializable classes the field becomes null, whereas
            // Unity's serialization depth limit is ten.
            if (depth >= 7 || !Serialization.IsSerializableClass(t)) return null;
            object copy = Serialization.Create(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }

    /// <summary>Which fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
    internal static class Serialization
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            foreach (FieldInfo f in SettableFields(type))
                if (IsSerializableType(f.FieldType)) list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        /// <summary>Public or [SerializeField] instance fields, not readonly or [NonSerialized], most derived class first.</summary>
        internal static IEnumerable<FieldInfo> SettableFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    yield return f;
                }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Every struct other than pointers and IntPtr counts as serializable, whereas Unity
            // serializes a custom struct only when it is marked [Serializable].
            if (t.IsValueType) return !t.IsPointer && t != typeof(IntPtr);
            Type elem = null;
            if (t.IsArray && t.GetArrayRank() == 1) elem = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) elem = t.GetGenericArguments()[0];
            if (elem != null) return !elem.IsArray && !(elem.IsGenericType && elem.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(elem);
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
