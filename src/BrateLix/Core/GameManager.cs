/*
 * Eagerly created singleton whose Initialize and UnInitialize only forward to the matching
 * SceneManager calls, so scene setup and teardown go through one entry point.
 */
using BrateLix.Scene;

namespace BrateLix.Core
{
    /// <summary>
    /// 游戏管理器：初始化和销毁场景管理
    /// </summary>
    public class GameManager
    {
        private static readonly GameManager _instance = new GameManager();
        public static GameManager Instance { get { return _instance; } }

        public void Initialize()
        {
            SceneManager.Instance.Initialize();
        }

        public void UnInitialize()
        {
            SceneManager.Instance.UnInitialize();
        }
    }
}
