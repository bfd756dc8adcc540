/*
 * One endless challenge leaderboard entry with player, level and best score, and a separate row
 * linking a rank text to an award text.
 */
namespace BrateLix.Scene.VO.Challenge {

    /// <summary>
    /// 无限挑战排行的一名玩家
    /// </summary>
    public class ChallengeRankVO {
        public int player_id;
        public string nickname = string.Empty;
        public int level;
        public int score;//最高积分
    }

    /// <summary>
    /// 无限挑战排名奖励
    /// </summary>
    public class ChallengeRankAwardVO {
        public string rank = string.Empty;//名次（可为区间）
        public string award = string.Empty;
    }
}
