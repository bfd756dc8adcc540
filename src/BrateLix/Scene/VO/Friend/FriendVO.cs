/*
 * Summary of another player, used for friends, recommended friends and arena opponents; the only
 * logic is isVip, derived from vipLevel.
 */
using System;

namespace BrateLix.Scene.VO.Friend {

    /// <summary>
    /// 好友、推荐好友、竞技场对手等其他玩家的简要信息
    /// </summary>
    public class FriendVO {
        public int id;
        public int player_id;
        public string nickname = string.Empty;
        public int level;
        public int career;
        public int arena_score;//竞技场积分
        public int vipLevel;
        public int state;
        public int win;//竞技场对战结果 1胜 2负
        public DateTime flight_time;//可再次助战的时间

        /// <summary>
        /// Any vipLevel above zero counts as VIP; zero or below does not.
        /// </summary>
        public bool isVip {
            get {
                return vipLevel > 0;
            }
        }
    }
}
