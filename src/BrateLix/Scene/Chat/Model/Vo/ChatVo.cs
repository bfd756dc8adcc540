namespace BrateLix.Scene.Chat.Model.Vo {

    /// <summary>
    /// 一条聊天消息
    /// </summary>
    public class ChatVo {
        public int type;//MessageType
        public int uid;//发送者
        public string nickname = string.Empty;
        public int vip;
        public string content = string.Empty;
        public string goodsinfo = string.Empty;//展示的物品 goods_id|...
    }
}
