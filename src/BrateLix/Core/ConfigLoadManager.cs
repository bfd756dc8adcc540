/*
 * Eagerly created singleton that reads config TextAssets from Resources/Config by file name and
 * returns them as a byte stream, as text, or as a protobuf-deserialized dictionary.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace BrateLix.Core
{
    /// <summary>
    /// 配置文件加载：读取 Resources/Config 下的文件
    /// </summary>
    public class ConfigLoadManager
    {
        public const string CONFIG_PATH = "Config/";
        private static readonly ConfigLoadManager _instance = new ConfigLoadManager();
        public static ConfigLoadManager Instance { get { return _instance; } }

        private TextAsset LoadAsset(string filename)
        {
            // Resources paths omit extensions, so "career.txt" loads Config/career. A missing
            // asset makes Load return null, and LoadFileToStream and LoadFileToString then throw.
            return UnityEngine.Resources.Load<TextAsset>(CONFIG_PATH + Path.GetFileNameWithoutExtension(filename));
        }

        public Stream LoadFileToStream(string filename)
        {
            return new MemoryStream(LoadAsset(filename).bytes);
        }

        /// <summary>
        /// protobuf 配置表，空文件得到空表
        /// </summary>
        public Dictionary<K, V> LoadTable<K, V>(string filename)
        {
            using (Stream fs = LoadFileToStream(filename))
            {
                // The null check guarantees callers a table, empty for an empty file.
                return Serializer.Deserialize<Dictionary<K, V>>(fs) ?? new Dictionary<K, V>();
            }
        }

        public string LoadFileToString(string filename)
        {
            return LoadAsset(filename).text;
        }
    }
}
