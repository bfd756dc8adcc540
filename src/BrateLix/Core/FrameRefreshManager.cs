/*
 * Eagerly created singleton that keeps a shared MonoBehaviour reference in MainMonoScript, set
 * from outside, beside the RunUpdate hook.
 */
using UnityEngine;

namespace BrateLix.Core
{
    /// <summary>
    /// 帧刷新管理：持有主脚本，每帧由 MainManager.Update 驱动
    /// </summary>
    public class FrameRefreshManager
    {
        private static readonly FrameRefreshManager _instance = new FrameRefreshManager();
        public static FrameRefreshManager Instance { get { return _instance; } }

        public MonoBehaviour MainMonoScript;

        public void RunUpdate()
        {
        }
    }
}
