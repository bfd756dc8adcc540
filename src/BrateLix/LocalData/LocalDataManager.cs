/*
 * Gives one shared access point for local data. File loads are passed through to ConfigLoadManager
 * or ConfigDataManager. Small settings such as the account key, server number, per-city battle
 * mode and a first-bet flag are stored as PlayerPrefs entries under fixed keys. The getters return
 * a default (empty string, 0 or 0.0) when a key was never written. ItemBase is a separate
 * dictionary-backed record whose named properties read and write string entries by key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;
using LitJson;

using Welrinex.GameBase.SDK;
using BrateLix.Core;

namespace BrateLix.LocalData
{
    /// <summary>
    /// 本地数据管理器
    /// </summary>
    public class LocalDataManager
    {
        /// <summary>
        /// A static instance created once with the class; Instance always returns this same object.
        /// </summary>
        private static readonly LocalDataManager instance = new LocalDataManager();
        public static LocalDataManager Instance { get { return instance; } }

        /// <summary>
        /// These strings are the PlayerPrefs key names. Changing one makes values saved under the
        /// old name unreachable through these methods.
        /// </summary>
        private static readonly string ACCOUNT_KEY = "account_key";
        private static readonly string SERVER_KEY = "server_sn";
        private static readonly string FUBEN_MODEL = "fuben_model";
        private static readonly string HOME_URL = "home_url";
        private static readonly string FISRT_BET = "FISRT_BET";

        public LocalDataManager()
        {

        }

        /// <summary>
        /// 加载protocool Data Base
        /// </summary>
        /// <param name="filename">filename必须带扩展</param>
        /// <returns>Data Base的输入流</returns>
        public Stream LoadProtoBufFile(string filename)
        {
            return LoadFileToStream(filename);
        }

        /// <summary>
        /// 加载一个本地文件成为一个内存流
        /// </summary>
        /// <param name="filename">filename必须带扩展</param>
        /// <returns>已经加载的内存流</returns>
        public Stream LoadFileToStream(string filename)
        {
            return ConfigLoadManager.Instance.LoadFileToStream(filename);
        }

        /// <summary>
        /// 加载一个本地文件成为一个字符串
        /// </summary>
        /// <param name="filename">filename必须带扩展</param>
        /// <returns>已经加载完成的字符串</returns>
        public string LoadFileToString(string filename)
        {
            return ConfigLoadManager.Instance.LoadFileToString(filename);
        }

        /// <summary>
        /// 加载一个本地文件成为一个JSON化的DATA BASE接口
        /// </summary>
        /// <param name="filename">filename必须带扩展</param>
        /// <returns>已经加载完成的DATA BASE数据</returns>
        public JsonData LoadFileToJson(string filename)
        {
            return ConfigDataManager.Instance.LoadFileToJson(filename);
        }

        public JsonData LoadStringToJson(string content)
        {
            return ConfigDataManager.Instance.LoadStringToJson(content); 
        }

        public JsonData LoadScenesConfig()
        {
            return LoadFileToJson("Sences.txt");
        }

        /// <summary>
        /// 保存Account密钥
        /// </summary>
        /// <param name="value">密钥</param>
        public void SaveAccountKey(string value)
        {
            SaveValue(ACCOUNT_KEY, value);
        }

        /// <summary>
        /// 获取Account密钥
        /// </summary>
        /// <returns></returns>
        public string GetAccountKey()
        {
            return GetStringValue(ACCOUNT_KEY);
        }

        /// <summary>
        /// 保存服务器SN
        /// </summary>
        /// <param name="sn"></param>
        public void SaveServerSN(int sn)
        {
            SaveValue(SERVER_KEY, sn);
        }

        /// <summary>
        /// 获取服务器SN
        /// </summary>
        /// <returns></returns>
        public int GetServerSN()
        {
            return GetIntValue(SERVER_KEY);
        }

        /// <summary>
        /// The key is the mode key with the city id appended, so city 12 uses "fuben_model12" and
        /// each city keeps its own mode.
        /// </summary>
        public void SaveFuBenModel(int cityId, int model)
        {
            SaveValue(FUBEN_MODEL + cityId.ToString(), model);
        }

        /// <summary>
        /// A city that was never saved returns 0, which is none of the FubenType model constants.
        /// </summary>
        public int GetFuBenModel(int cityId)
        {
            return GetIntValue(FUBEN_MODEL + cityId.ToString());
        }

        public void SaveFirstBet(int status)
        {
            SaveValue(FISRT_BET, status);
        }

        public int GetFirstBet()
        {
            return GetIntValue(FISRT_BET);
        }

        public void SaveHomeURL(string key)
        {
            SaveValue(HOME_URL, key);
        }
        public string GetHomeURL()
        {
            return GetStringValue(HOME_URL);
        }

        public void SaveValue(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void SaveValue(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void SaveValue(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        /// <summary>
        /// Returns string.Empty when the key has never been set, so a saved empty string looks the
        /// same as a missing key.
        /// </summary>
        public string GetStringValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetString(key);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns 0 when the key is missing, so a stored 0 and an absent key look the same to
        /// callers such as GetServerSN and GetFirstBet.
        /// </summary>
        public int GetIntValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key);
            }

            return 0;
        }

        public float GetFloatValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetFloat(key);
            }

            return 0.0f;
        }

        /// <summary>
        /// 获取app的数据目录
        /// </summary>
        /// <returns></returns>
        public string GetAppDataPath()
        {
            // Points at Unity's streaming assets folder, not at the persistent data path.
            return Application.streamingAssetsPath;
        }
    }

    /// <summary>
    /// 数据表元素基类
    /// </summary>
    public class ItemBase
    {
        /// <summary>
        /// Backing store for every property. The keys are the property names, and the values are
        /// held as object.
        /// </summary>
        protected Dictionary<string, object> data;

        public ItemBase()
        {
            data = new Dictionary<string, object>();
        }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type
        {
            // Each typed property casts the stored object to string. A missing key gives null,
            // while a non-string value stored through SetProperty under the same key throws
            // InvalidCastException.
            get { return (string)GetProperty("Type"); }
            set { SetProperty("Type", value); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return (string)GetProperty("Name"); }
            set { SetProperty("Name", value); }
        }

        /// <summary>
        /// 价格
        /// </summary>
        public string Price
        {
            get { return (string)GetProperty("Price"); }
            set { SetProperty("Price", value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return (string)GetProperty("Memo"); }
            set { SetProperty("Memo", value); }
        }

        /// <summary>
        /// 图片
        /// </summary>
        public string TextureName
        {
            get { return (string)GetProperty("TextureName"); }
            set { SetProperty("TextureName", value); }
        }

        /// <summary>
        /// Adds the key or overwrites its value, so setting the same key twice keeps only the
        /// latest value.
        /// </summary>
        public void SetProperty(string key, object value)
        {
            if (data.ContainsKey(key))
            {
                data[key] = value;
            }
            else
            {
                data.Add(key, value);
            }
        }

        /// <summary>
        /// Returns null for a key that was never set instead of throwing.
        /// </summary>
        public object GetProperty(string key)
        {
            if (data.ContainsKey(key))
            {
                return data[key];
            }
            return null;
        }
    }
}
