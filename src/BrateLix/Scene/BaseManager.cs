/*
 * Base for managers. Initialize subscribes OnStartGame to the main manager's game-start event, and
 * the virtual hooks do nothing until overridden. The helper methods forward outgoing commands to
 * NetManager and tip text to FontTipsManager.
 */
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.HUD.Windows;

namespace BrateLix.Scene
{
    /// <summary>
    /// 管理器基类
    /// </summary>
    public class BaseManager
    {
        /// <summary>
        /// 初始化：游戏开始时回调 OnStartGame
        /// </summary>
        public virtual void Initialize()
        {
            // Each call adds another subscription, so calling Initialize twice runs OnStartGame
            // twice per game start. Overrides must call the base method to get the callback at
            // all.
            MainManager.Instance.OnGameStartDelegateEvent += new DelegateEvent(OnStartGame);
        }

        public virtual void OnStartGame()
        {
        }

        /// <summary>
        /// 接收服务器数据
        /// </summary>
        public virtual void OnReceiveServerData(int cmd, BaseCommand data)
        {
        }

        /// <summary>
        /// 发送数据给服务器
        /// </summary>
        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }

        /// <summary>
        /// 飘字提示
        /// </summary>
        public void AlertMessageTip(string msg)
        {
            FontTipsManager.Instance.ShowTip(msg);
        }
    }
}
