/*
 * One arena ranking reward row: a rank text that may be a range, and its award text.
 */
namespace BrateLix.Scene.VO.Arena {

    /// <summary>
    /// 竞技场排名奖励
    /// </summary>
    public class ArenaRankAwardVO {
        public string rank = string.Empty;//名次（可为区间）
        public string award = string.Empty;
    }
}
