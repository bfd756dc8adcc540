/*
 * Eagerly created singleton that parses config text into LitJson JsonData. LoadFileToJson reads
 * the file through ConfigLoadManager, then hands the text to LoadStringToJson.
 */
using LitJson;

namespace BrateLix.Core
{
    /// <summary>
    /// JSON 配置数据
    /// </summary>
    public class ConfigDataManager
    {
        private static readonly ConfigDataManager _instance = new ConfigDataManager();
        public static ConfigDataManager Instance { get { return _instance; } }

        public JsonData LoadFileToJson(string filename)
        {
            return LoadStringToJson(ConfigLoadManager.Instance.LoadFileToString(filename));
        }

        public JsonData LoadStringToJson(string content)
        {
            return JsonMapper.ToObject(content);
        }
    }
}
