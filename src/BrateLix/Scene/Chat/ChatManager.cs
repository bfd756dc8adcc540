/*
 * Chat and announcements: the manager registers for network data when its singleton is built and
 * keeps only the newest MAX_MESSAGE messages. Replies 15500 (announcements) and 15501 (chat) are
 * both read as SCMD15500; each message is stored, the oldest dropped once the cap is passed, and
 * listeners called one message at a time. Outgoing chat (15501) and prize notices (30006) are sent
 * as key/value parameter packets built by the private ChatCommand.
 */
using System.Collections.Generic;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// 收到聊天消息
    /// </summary>
    public delegate void ReciveChatMessageDelegateEvent(ChatVo vo);

    /// <summary>
    /// 聊天与公告：发言、抽奖公告，收到的消息存最近若干条
    /// </summary>
    public class ChatManager : BaseManager
    {
        /// <summary>保留的消息条数</summary>
        public const int MAX_MESSAGE = 50;

        /// <summary>
        /// Created eagerly; building it is what registers the network handler.
        /// </summary>
        private static readonly ChatManager _instance = new ChatManager();
        public static ChatManager Instance { get { return _instance; } }

        /// <summary>最近的消息</summary>
        public List<ChatVo> messageList = new List<ChatVo>();
        /// <summary>收到消息事件</summary>
        public ReciveChatMessageDelegateEvent OnReciveChatMessageDelegateEvent;

        private ChatManager()
        {
            // Subscribes for the manager's whole lifetime; nothing here unsubscribes.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        /// <summary>公告（15500）与聊天（15501）的返回</summary>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Every other command code is ignored.
            if (cmd != 15500 && cmd != 15501)
                return;
            foreach (ChatVo vo in ((SCMD15500)data).chatList)
            {
                messageList.Add(vo);
                // With 50 stored, the 51st message pushes out the oldest, so the list never holds
                // more than 50.
                if (messageList.Count > MAX_MESSAGE)
                    messageList.RemoveAt(0);
                // Listeners get each message after it is stored and the list is trimmed.
                if (OnReciveChatMessageDelegateEvent != null)
                    OnReciveChatMessageDelegateEvent(vo);
            }
        }

        /// <summary>发言</summary>
        public void SendMessage(string content, MessageType type)
        {
            // The MessageType is sent as its integer value in text form.
            SendDataToServer(15501, new ChatCommand("content", content, "type", ((int)type).ToString()));
        }

        /// <summary>抽到高星物品的公告，goodsInfo 为物品数据（JSON）</summary>
        public void SendBetNotice(string content, string goodsInfo)
        {
            SendDataToServer(30006, new ChatCommand("content", content, "goods", goodsInfo));
        }

        /// <summary>聊天请求包</summary>
        private class ChatCommand : BaseCommand
        {
            private Dictionary<string, string> _param = new Dictionary<string, string>();

            public ChatCommand(params string[] kv)
            {
                // Arguments are read as key, value pairs; an odd last key is dropped and a
                // repeated key keeps its last value.
                for (int i = 0; i + 1 < kv.Length; i += 2)
                {
                    _param[kv[i]] = kv[i + 1];
                }
            }

            public override Dictionary<string, string> paramData()
            {
                // Hands out the stored dictionary itself, not a copy.
                return _param;
            }
        }
    }
}
