namespace BrateLix.Scene.TrainCamp {

    /// <summary>
    /// 训练中的物品（服务器 traingoods）
    /// </summary>
    public class TrainGoodsVO {
        public int id;//物品实例 id
        public int hour;
        public int exp;
        public int begin_time;
        public int expire_time;
        public int status;
    }
}
