/*
 * Exposes Unity's Application.persistentDataPath, the writable per-user data folder, as dataPath.
 */
using UnityEngine;

namespace GtkEggs.Core
{
    /// <summary>
    /// 本地存档所在目录
    /// </summary>
    public static class ApplicationPath
    {
        public static string dataPath
        {
            get { return Application.persistentDataPath; }
        }
    }
}
