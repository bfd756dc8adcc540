// Stand-in for Unity's Resources: loads from EngineLoop.ResourcesFolder by path without extension
// (case-insensitive, '/' separated). "<path>.prefab" loads as a GameObject template (see PrefabLoader),
// image/audio/material/controller files as plain assets of their type, any other file as a TextAsset.
// A typed load (Load<Texture>) returns a plain asset of that type when any file "<path>.*" exists.
// A loaded asset is cached, so loading the same path again returns the same object, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, List<string>> s_Index;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearIndex() { s_Index = null; s_Cache.Clear(); }

        static Dictionary<string, List<string>> Index
        {
            get
            {
                if (s_Index != null) return s_Index;
                s_Index = new Dictionary<string, List<string>>();
                string root = EngineLoop.ResourcesFolder;
                if (!Directory.Exists(root)) return s_Index;
                foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                {
                    string ext = Path.GetExtension(file).ToLowerInvariant();
                    if (ext == ".meta" || ext == ".cs") continue;
                    string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                    string key = (ext.Length > 0 ? rel.Substring(0, rel.Length - ext.Length) : rel).ToLowerInvariant();
                    List<string> list;
                    if (!s_Index.TryGetValue(key, out list)) s_Index[key] = list = new List<string>();
                    list.Add(file);
                }
                foreach (List<string> list in s_Index.Values) list.Sort(StringComparer.Ordinal);
                return s_Index;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            List<string> files;
            if (!Index.TryGetValue(path.Replace('\\', '/').Trim('/').ToLowerInvariant(), out files)) return null;
            string prefab = files.Find(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && prefab != null))
            {
                if (prefab == null) return null;
                GameObject go = (GameObject)Cached(prefab, typeof(GameObject), () => PrefabLoader.Load(prefab));
                if (go == null) return null;
                return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }

            string file = files[0];
            Type assetType = type;
            if (type == typeof(Object)) assetType = TypeFromExtension(Path.GetExtension(file).ToLowerInvariant());
            else if (type == typeof(Texture)) assetType = typeof(Texture2D);
            if (assetType == typeof(TextAsset))
                return Cached(file, assetType, () => new TextAsset { m_Bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) });
            if (assetType.IsAbstract || !typeof(Object).IsAssignableFrom(assetType)) return null;
            return Cached(file, assetType, () =>
            {
                // The asset is created empty and the file's content is never read, so a texture
                // has no pixels and a clip has no samples, while Unity loads the file's data into
                // the asset.
                Object asset = (Object)Activator.CreateInstance(assetType, true);
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            });
        }

        static Type TypeFromExtension(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": return typeof(Texture2D);
                case ".mp3": case ".ogg": case ".wav": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".controller": return typeof(RuntimeAnimatorController);
                default: return typeof(TextAsset);
            }
        }

        static Object Cached(string file, Type type, Func<Object> load)
        {
            string key = file + "|" + type.FullName;
            Object o;
            if (s_Cache.TryGetValue(key, out o) && o != null) return o;
            try { o = load(); }
            catch (Exception e) { Debug.LogError("Resources.Load: cannot load " + file + ": " + e.Message); o = null; }
            if (o != null) s_Cache[key] = o;
            return o;
        }

        /// <summary>
        /// Nothing is unloaded in this stub and the returned operation is already done, while Unity
        /// frees unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
        /// <summary>
        /// This stub does nothing with the asset, while Unity frees the asset's data from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
