/*
 * Friend state for the current player: friends keyed by player id, incoming applications,
 * recommendations and the friends chosen to fight this round. The manager registers for network
 * data when its singleton is built. Requests go out as single-parameter FriendCommand packets
 * (apply 15603, agree 15604, delete 15605, search 15602). Replies replace whole lists: 15600
 * refreshes recommendations, friends and applications; 15604 and 15605 (the replies to agree and
 * delete) refresh friends and applications; 15601 refreshes applications; 30013 refreshes friends
 * only. Other command codes, including the search reply, are not handled here. FightFriends is
 * only held here and is never filled by this class.
 */
using System.Collections.Generic;
using BrateLix.Net;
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

        /// <summary>
        /// Created eagerly; building it is what registers the network handler.
        /// </summary>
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

        private FriendManager()
        {
            // Subscribes for the manager's whole lifetime; nothing here unsubscribes.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        /// <summary>
        /// 好友面板、申请列表、同意、删除、出战好友列表的返回带的是整表：空表 NetManager 不处理，在这里清空
        /// </summary>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15600:
                    // Recommendations are replaced by the reply's list object itself, not copied.
                    recommList = data.friendRecommondList;
                    UpdateFriendList(data.friendList);
                    UpdateFriendApplyList(data.friendApplyList);
                    break;
                case 15604:
                case 15605:
                    UpdateFriendList(data.friendList);
                    UpdateFriendApplyList(data.friendApplyList);
                    break;
                case 15601:
                    UpdateFriendApplyList(data.friendApplyList);
                    break;
                case 30013:
                    UpdateFriendList(data.friendList);
                    break;
            }
        }

        /// <summary>服务器下发的好友列表（整表）</summary>
        public void UpdateFriendList(List<FriendVO> list)
        {
            // The dictionary is cleared before the list is read, so an empty list leaves no
            // friends, and a null list throws with the dictionary already empty.
            friendList.Clear();
            foreach (FriendVO vo in list)
            {
                // Keyed by player_id; if two entries share an id, the later one wins.
                friendList[vo.player_id] = vo;
            }
        }

        /// <summary>服务器下发的申请列表（整表）</summary>
        public void UpdateFriendApplyList(List<FriendVO> list)
        {
            // Stores the given list object itself, so later changes to it show up here.
            applyList = list;
        }

        /// <summary>申请加某玩家为好友</summary>
        public void ApplyAddFriend(int uid)
        {
            // Sends the target id under the key "uid".
            SendDataToServer(15603, new FriendCommand(uid));
        }

        /// <summary>同意好友申请</summary>
        public void AgreeFriend(int uid)
        {
            // The reply comes back as 15604 and refreshes both friends and applications.
            SendDataToServer(15604, new FriendCommand(uid));
        }

        /// <summary>删除好友或拒绝申请</summary>
        public void DeleteFriend(int uid)
        {
            // The reply comes back as 15605 and refreshes both friends and applications.
            SendDataToServer(15605, new FriendCommand(uid));
        }

        /// <summary>按名字搜索玩家</summary>
        public void SearchFriend(string nickname)
        {
            // Sends the name under the key "nickname"; the reply is not handled in this class.
            SendDataToServer(15602, new FriendCommand("nickname", nickname));
        }

        /// <summary>好友操作请求包：对方玩家 id（或搜索的名字）</summary>
        private class FriendCommand : BaseCommand
        {
            private string _key;
            private string _value;

            /// <summary>
            /// The id is sent as decimal text under the key "uid".
            /// </summary>
            public FriendCommand(int uid) : this("uid", uid.ToString())
            {
            }

            public FriendCommand(string key, string value)
            {
                _key = key;
                _value = value;
            }

            public override Dictionary<string, string> paramData()
            {
                // Each call builds a new dictionary with exactly one entry.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(_key, _value);
                return dic;
            }
        }
    }
}
