// Engine-side helper behind Resources.Load (no Unity counterpart): reads a prefab, a JSON file
//   {"name": "StartWindow", "active": true, "layer": 5, "tag": "Untagged",
//    "components": [{"type": "BralaVio.FightCorpse.HUD.Windows.StartWindow", "fields": {"labClick": "labClick", "isModle": false}},
//                   {"type": "Transform", "fields": {"localPosition": [0, 10, 0]}}],
//    "children": [{"name": "labClick", "components": [{"type": "UILabel", "fields": {"text": "hi"}}]}]}
// into a template GameObject kept inactive and out of the scene ("active", "layer", "tag",
// "components", "children" are optional; the Transform is implicit). "type" is a full or simple
// type name from any loaded assembly. "fields" sets public and [SerializeField] fields (base
// classes included), else public settable properties. A GameObject/Transform/Component field takes
// the path of its target relative to the prefab root ("" is the root; a Component field gets the
// first component of its type there, or the one named after '#': "btnOk#MyScript"); arrays and
// List<> take JSON arrays; Vector2/3/4, Quaternion (Euler angles, or x y z w) and Color take
// [x, y, z(, w)]; enums take a name or a number; [Serializable] classes take a JSON object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Load parses the JSON, then Build walks it depth-first, creating and parenting each object,
    /// adding components found by ResolveType and queuing their "fields" objects. Those fields are
    /// set only after the whole tree exists, so a path may point at objects declared later.
    /// SetMember tries a settable field before a public writable property, and Convert maps each
    /// JSON value by the member's type, recursing into arrays, lists and nested objects; a
    /// conversion that throws is logged and leaves the member unchanged. ResolveType caches found
    /// types, trying exact full names before a simple-name scan that keeps the first match.
    /// </summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            JsonNode doc = JsonNode.Parse(File.ReadAllText(file), null,
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            JsonObject rootSpec = doc as JsonObject;
            if (rootSpec == null) throw new FormatException("a prefab must be a JSON object");
            List<KeyValuePair<Component, JsonObject>> pending = new List<KeyValuePair<Component, JsonObject>>();
            string prefabName = Path.GetFileNameWithoutExtension(file);
            GameObject root = Build(rootSpec, null, pending, prefabName, file);
            foreach (KeyValuePair<Component, JsonObject> p in pending)
                foreach (KeyValuePair<string, JsonNode> field in p.Value)
                    SetMember(p.Key, field.Key, field.Value, root, file);
            return root;
        }

        static GameObject Build(JsonObject spec, Transform parent, List<KeyValuePair<Component, JsonObject>> pending, string defaultName, string file)
        {
            GameObject go = new GameObject(spec["name"] != null ? (string)spec["name"] : defaultName, false);
            if (spec["active"] != null) go.m_ActiveSelf = (bool)spec["active"];
            if (spec["layer"] != null) go.layer = (int)spec["layer"];
            if (spec["tag"] != null) go.tag = (string)spec["tag"];
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            JsonArray components = spec["components"] as JsonArray;
            if (components != null)
                foreach (JsonNode node in components)
                {
                    JsonObject cs = node as JsonObject;
                    string typeName = cs != null && cs["type"] != null ? (string)cs["type"] : null;
                    Type type = ResolveType(typeName);
                    if (type == null) { Debug.LogError("prefab " + file + ": unknown component type '" + typeName + "' on " + go.name); continue; }
                    Component c = type == typeof(Transform) ? go.m_Transform : go.AddComponent(type);
                    JsonObject fields = cs["fields"] as JsonObject;
                    if (c != null && fields != null) pending.Add(new KeyValuePair<Component, JsonObject>(c, fields));
                }
            JsonArray children = spec["children"] as JsonArray;
            if (children != null)
                foreach (JsonNode node in children)
                    if (node is JsonObject) Build((JsonObject)node, go.m_Transform, pending, "GameObject", file);
            return go;
        }

        /// <summary>A type deriving from Component, by full name or simple name, from any loaded assembly.</summary>
        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
            }
            if (found == null)
                foreach (Assembly a in assemblies)
                {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
                        {
                            if (found == null) found = t;
                            else if (found != t) Debug.LogWarning("prefab type '" + name + "' is ambiguous: " + found.FullName + ", " + t.FullName);
                        }
                }
            if (found != null) s_Types[name] = found;
            return found;
        }

        static void SetMember(object target, string name, JsonNode value, GameObject root, string file)
        {
            foreach (FieldInfo f in Serialization.SettableFields(target.GetType()))
                if (f.Name == name)
                {
                    object v;
                    if (TryConvert(value, f.FieldType, root, file, out v)) f.SetValue(target, v);
                    return;
                }
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.CanWrite && p.GetSetMethod() != null)
            {
                object v;
                if (TryConvert(value, p.PropertyType, root, file, out v)) p.SetValue(target, v);
                return;
            }
            Debug.LogError("prefab " + file + ": " + target.GetType().Name + " has no field '" + name + "'");
        }

        static bool TryConvert(JsonNode node, Type t, GameObject root, string file, out object result)
        {
            result = null;
            try
            {
                result = Convert(node, t, root, file);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("prefab " + file + ": cannot read " + (node != null ? node.ToJsonString() : "null") + " as " + t.Name + ": " + e.Message);
                return false;
            }
        }

        static object Convert(JsonNode node, Type t, GameObject root, string file)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t))
            {
                string path = (string)node, typeName = null;
                int hash = path.IndexOf('#');
                if (hash >= 0) { typeName = path.Substring(hash + 1); path = path.Substring(0, hash); }
                Transform target = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
                if (target == null) { Debug.LogError("prefab " + file + ": no object at path '" + path + "'"); return null; }
                if (t == typeof(GameObject)) return target.m_GameObject;
                Component c = typeName != null ? target.m_GameObject.GetComponent(typeName) : target.m_GameObject.GetComponent(t);
                if (c != null && !t.IsInstanceOfType(c)) c = null;
                if (c == null) Debug.LogError("prefab " + file + ": no " + t.Name + " at path '" + path + "'");
                return c;
            }
            if (t.IsArray)
            {
                JsonArray a = (JsonArray)node;
                Array r = Array.CreateInstance(t.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) r.SetValue(Convert(a[i], t.GetElementType(), root, file), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (JsonNode e in (JsonArray)node) r.Add(Convert(e, t.GetGenericArguments()[0], root, file));
                return r;
            }
            if (t == typeof(string))
            {
                JsonValue v = (JsonValue)node;
                return v.GetValueKind() == JsonValueKind.String ? (string)v : v.ToJsonString();
            }
            if (t.IsEnum)
            {
                JsonValue v = (JsonValue)node;
                return v.GetValueKind() == JsonValueKind.String ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, (long)v);
            }
            if (t == typeof(bool)) return (bool)node;
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType((double)node, t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask)) return (LayerMask)(int)node;
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect))
            {
                JsonArray a = (JsonArray)node;
                float[] f = new float[4];
                for (int i = 0; i < a.Count && i < 4; i++) f[i] = (float)(double)a[i];
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                if (t == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], a.Count > 3 ? f[3] : 1f);
                return a.Count > 3 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
            }
            if (node is JsonObject && (t.IsClass || t.IsValueType) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object r = Serialization.Create(t);
                foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)node)
                    SetMember(r, kv.Key, kv.Value, root, file);
                return r;
            }
            throw new FormatException("unsupported field type " + t.FullName);
        }
    }
}
