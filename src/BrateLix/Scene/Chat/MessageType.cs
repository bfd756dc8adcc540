namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// 聊天消息类型（ChatVo.type）
    /// </summary>
    public enum MessageType
    {
        /// <summary>系统公告（可带物品）</summary>
        PUBLIC = 0,
        /// <summary>玩家发言</summary>
        PRIVATE = 1
    }
}
