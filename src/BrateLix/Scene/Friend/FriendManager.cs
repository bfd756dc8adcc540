using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.Friend.Vo;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Friend
{
    /// <summary>
    /// 好友：好友列表、申请列表、推荐列表和出战好友
    /// </summary>
    public class FriendManager : BaseManager
    {
        /// <summary>出战好友跟随时比攻击距离多出的追踪距离</summary>
        public const float followDistance = 3f;
        /// <summary>NPC 跟随主角时停下的距离</summary>
        public const float NPCDistance = 2f;

        private static readonly FriendManager _instance = new FriendManager();
        public static FriendManager Instance { get { return _instance; } }

        /// <summary>好友，玩家 id 为键</summary>
        public Dictionary<int, FriendVO> friendList = new Dictionary<int, FriendVO>();
        /// <summary>加我为好友的申请</summary>
        public List<FriendVO> applyList = new List<FriendVO>();
        /// <summary>推荐好友</summary>
        public List<FriendVO> recommList = new List<FriendVO>();
        /// <summary>本场出战的好友</summary>
        public List<PlayerBaseVo> FightFriends = new List<PlayerBaseVo>();

        /// <summary>服务器下发的好友列表（整表）</summary>
        public void UpdateFriendList(List<FriendVO> list)
        {
            friendList.Clear();
            foreach (FriendVO vo in list)
            {
                friendList[vo.player_id] = vo;
            }
        }

        /// <summary>服务器下发的申请列表（整表）</summary>
        public void UpdateFriendApplyList(List<FriendVO> list)
        {
            applyList = list;
        }

        /// <summary>申请加某玩家为好友</summary>
        public void ApplyAddFriend(int uid)
        {
            SendDataToServer(15603, new FriendCommand(uid));
        }

        /// <summary>好友操作请求包：对方玩家 id</summary>
        private class FriendCommand : BaseCommand
        {
            private int _uid;

            public FriendCommand(int uid)
            {
                _uid = uid;
            }

            public override Dictionary<string, string> paramData()
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("uid", _uid.ToString());
                return dic;
            }
        }
    }
}
