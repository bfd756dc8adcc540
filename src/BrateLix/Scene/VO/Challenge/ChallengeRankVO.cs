namespace BrateLix.Scene.VO.Challenge {

    /// <summary>
    /// 无限挑战排行的一名玩家
    /// </summary>
    public class ChallengeRankVO {
        public string nickname = string.Empty;
    }

    /// <summary>
    /// 无限挑战排名奖励
    /// </summary>
    public class ChallengeRankAwardVO {
        public string rank = string.Empty;//名次（可为区间）
        public string award = string.Empty;
    }
}
