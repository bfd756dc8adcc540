using BrateLix.Net;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 主城公告轮询：每隔 noticeIntavel 秒向服务器取一次公告（聊天窗口打开时加快）
    /// </summary>
    public class HomeInfoWindow : GameBehaviour
    {
        public int noticeIntavel;

        public override void OnStart()
        {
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
            CancelInvoke("GetAllNotice");
            NoticeManager.Instance.GetAllNotice();
            if (noticeIntavel > 0)
            {
                Invoke("GetAllNotice", noticeIntavel);
            }
        }
    }
}
