namespace BrateLix.Scene.VO.Fight {

    /// <summary>
    /// 一次受击的结果
    /// </summary>
    public class HitedVo {
        public int damage;//伤害
        public int hitedhp;//受击后剩余血量
        public bool isBaoji;//是否暴击
    }
}
