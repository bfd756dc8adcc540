/*
 * Polls for notices on a repeating timer. When a 15500 reply arrives, it tells the home scene to
 * refresh its notice display. The chat button opens the chat window through the HomeScene.
 */
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 主城公告轮询：每隔 noticeIntavel 秒向服务器取一次公告（聊天窗口打开时加快），取回后刷新红点；点聊天入口打开聊天窗口
    /// </summary>
    public class HomeInfoWindow : GameBehaviour
    {
        public int noticeIntavel;

        /// <summary>聊天入口</summary>
        public GameObject btnChat;

        public override void OnStart()
        {
            UIEventListener.Get(btnChat).onClick = OnShowChatWin;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            // The interval from NetManager overrides the inspector value; 0 or less means no
            // polling.
            noticeIntavel = NetManager.Instance.NOTICE_TIME_INTVAL;
            if (noticeIntavel > 0)
            {
                Invoke("GetAllNotice", noticeIntavel);
            }
        }

        /// <summary>
        /// 立即取公告，并按当前间隔安排下一次
        /// </summary>
        public void GetAllNotice()
        {
            // Cancelling first means an early call restarts the timer rather than adding a second
            // one.
            CancelInvoke("GetAllNotice");
            NoticeManager.Instance.GetAllNotice();
            if (noticeIntavel > 0)
            {
                Invoke("GetAllNotice", noticeIntavel);
            }
        }

        private void OnShowChatWin(GameObject button)
        {
            ((HomeScene)SceneManager.Instance.CurrentSence).OnShowChatWin();
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15500)
            {
                ((HomeScene)SceneManager.Instance.CurrentSence).SetNotice();
            }
        }

        private void OnDestroy()
        {
            // The handler is removed only when this object is destroyed.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }
    }
}
