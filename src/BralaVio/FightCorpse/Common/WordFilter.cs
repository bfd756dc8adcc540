/*
 * Masks configured words inside a piece of text. InitData loads wordfilter.txt as JSON, keeps each
 * trimmed non-empty entry and sorts the list longest first. Callers then set SourctText and call
 * Filter, which replaces every case-insensitive occurrence of each word with the same number of
 * mask characters. Because long words are masked first, a short word inside a long one finds only
 * mask characters left there.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 屏蔽词过滤（wordfilter.txt，JSON 字符串数组）
    /// </summary>
    public class WordFilter
    {
        private static readonly WordFilter _instance = new WordFilter();
        public static WordFilter Instance { get { return _instance; } }

        private List<string> _words = new List<string>();

        /// <summary>待过滤的文本</summary>
        public string SourctText = string.Empty;

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            // Clearing first lets InitData run again without adding the words a second time.
            _words.Clear();
            JsonData data = LocalDataManager.Instance.LoadFileToJson("wordfilter.txt");
            for (int i = 0; i < data.Count; i++)
            {
                string word = data[i].ToString().Trim();
                if (word != string.Empty)
                    _words.Add(word);
            }
            //长词优先
            _words.Sort(delegate(string a, string b) { return b.Length.CompareTo(a.Length); });
        }

        /// <summary>
        /// 把 SourctText 中的屏蔽词逐字替换为 mask，返回结果
        /// </summary>
        public string Filter(char mask)
        {
            string text = SourctText ?? string.Empty;
            foreach (string word in _words)
            {
                int index = text.IndexOf(word, System.StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    // The replacement is as long as the match, so the text length and every
                    // position after index stay the same; e.g. "abcde" with word "bc" and mask '*'
                    // becomes "a**de".
                    text = text.Substring(0, index) + new string(mask, word.Length) + text.Substring(index + word.Length);
                    // Searching resumes past the masked span, so a mask character that also occurs
                    // in the word cannot keep matching its own output.
                    index = text.IndexOf(word, index + word.Length, System.StringComparison.OrdinalIgnoreCase);
                }
            }
            return text;
        }
    }
}
