/*
 * Holds challenge-mode rankings, rank rewards and a return flag in one shared instance.
 * UpdateChallengeInfo stores the server lists themselves, not copies. It only does so when a list
 * is non-empty, so an empty list keeps the previous data instead of clearing it.
 */
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.Challenge;

namespace BrateLix.Scene.Challenge
{
    /// <summary>
    /// 挑战赛：排行与排名奖励
    /// </summary>
    public class ChallengeManager
    {
        private static readonly ChallengeManager _instance = new ChallengeManager();
        public static ChallengeManager Instance { get { return _instance; } }

        /// <summary>从挑战赛场景返回主城（回去后重开挑战窗口）</summary>
        public bool isBack;
        /// <summary>挑战赛排行</summary>
        public List<ChallengeRankVO> challengeRankList = new List<ChallengeRankVO>();
        /// <summary>排名奖励</summary>
        public List<ChallengeRankAwardVO> challengeRankAwardList = new List<ChallengeRankAwardVO>();

        /// <summary>服务器下发的挑战赛信息（有才刷新）</summary>
        public void UpdateChallengeInfo(SCMD59001 data)
        {
            if (data.challengeRankList.Count > 0)
                challengeRankList = data.challengeRankList;
            if (data.challengeRankAwardList.Count > 0)
                challengeRankAwardList = data.challengeRankAwardList;
        }
    }
}
