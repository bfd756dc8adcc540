/*
 * Keeps the arena's state (challenge count, cooldowns, rankings, rank awards, the current opponent
 * and result) in public fields on one shared instance. Its two methods only send numbered requests
 * with no payload through the inherited SendDataToServer, and neither writes any of these fields.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Arena
{
    /// <summary>
    /// 竞技场：挑战次数、刷新冷却、对手与战果
    /// </summary>
    public class ArenaManager : BaseManager
    {
        /// <summary>
        /// Built once when the type is initialized, so every caller going through Instance reads
        /// and writes the same fields.
        /// </summary>
        private static readonly ArenaManager _instance = new ArenaManager();
        public static ArenaManager Instance { get { return _instance; } }

        /// <summary>剩余挑战次数</summary>
        public int challenge_num;
        /// <summary>下一次挑战次数恢复的秒数</summary>
        public int challenge_time;
        /// <summary>挑战列表可刷新的剩余秒数</summary>
        public int freshTime;
        /// <summary>一场竞技的时长（分钟）</summary>
        public int fightTime;
        /// <summary>排名奖励</summary>
        public List<ArenaRankAwardVO> arenaRankAwardList = new List<ArenaRankAwardVO>();
        /// <summary>排行</summary>
        public List<FriendVO> arenaRankList = new List<FriendVO>();
        /// <summary>本场对手</summary>
        public PlayerBaseVo OtherPlayerBaseVO;
        /// <summary>本场竞技 id</summary>
        public int arena_Id;
        /// <summary>本场结果：1 胜，2 负</summary>
        public int arena_result;
        /// <summary>从竞技场返回主城（回去后重开竞技场窗口）</summary>
        public bool isBack;

        /// <summary>请求竞技场数据（排行、挑战列表、奖励）</summary>
        public void GetArenaRank()
        {
            // Request code 49003 with a null payload.
            SendDataToServer(49003, null);
        }

        /// <summary>刷新挑战列表</summary>
        public void FreshChallengeList()
        {
            // Request code 49006 with a null payload.
            SendDataToServer(49006, null);
        }
    }
}
