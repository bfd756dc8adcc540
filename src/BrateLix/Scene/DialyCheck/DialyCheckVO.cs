namespace BrateLix.Scene.DialyCheck {

    /// <summary>
    /// 每日签到的一天（服务器 dialycheck.list）
    /// </summary>
    public class DialyCheckVO {
        public int id;
        public int goods;//奖励物品 id
        public int num;
        public int status;
    }
}
