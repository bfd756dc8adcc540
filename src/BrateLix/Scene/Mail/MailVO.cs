namespace BrateLix.Scene.Mail {

    /// <summary>
    /// 一封邮件
    /// </summary>
    public class MailVO {
        public int id;
        public int type;//1 系统 2 玩家
        public string title = string.Empty;
        public string content = string.Empty;
        public string award = string.Empty;//附件 goods_id|num
        public int state;
        public long sendtime;
    }
}
