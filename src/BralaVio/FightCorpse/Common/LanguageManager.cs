/*
 * Loads language.txt as a JSON object and copies each key's text into a dictionary, clearing it
 * first so a reload replaces the table. GetValueByKey returns the text for a known key and the key
 * itself otherwise. A missing entry therefore shows its key on screen, and a null key gives null.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 语言表：language.txt 中键到文字的对照
    /// </summary>
    public class LanguageManager
    {
        private static readonly LanguageManager _instance = new LanguageManager();
        public static LanguageManager Instance { get { return _instance; } }

        private Dictionary<string, string> _dict = new Dictionary<string, string>();

        public void InitData()
        {
            JsonData data = LocalDataManager.Instance.LoadFileToJson("language.txt");
            _dict.Clear();
            foreach (string key in data.Keys)
            {
                _dict[key] = (string)data[key];
            }
        }

        /// <summary>
        /// 按键取文字，表中没有时返回键本身
        /// </summary>
        public string GetValueByKey(string key)
        {
            string value;
            if (key != null && _dict.TryGetValue(key, out value))
            {
                return value;
            }
            return key;
        }
    }
}
