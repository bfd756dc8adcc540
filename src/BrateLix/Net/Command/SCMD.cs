/*
 * Response packets, each declaring fields for one or more protocols and overriding PaseData to
 * read only its own keys from a LitJson object. Scalar keys go through Opt, so a missing key
 * reaches ReadInt or ReadString as null instead of being indexed. Some nested array elements are
 * indexed directly and expect every key. Lists are created with the object and only appended to,
 * so one instance should parse one response. Classes without a body rely entirely on BaseCommand,
 * and SCMD12005 extends SCMD30009 to reuse its drop parsing.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.Mail;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.Player;
using LitJson;

namespace BrateLix.Net.Command
{
    // 服务器（或本地模型）返回包：通用数据由 BaseCommand.CommonInfo 解析，这里只解析各协议自己的键

    /// <summary>
    /// 本机账号 (9000)
    /// </summary>
    public class SCMD90000 : BaseCommand
    {
        public int accid;
        public int sn;
        public string accname;
        public string accountkey;

        public override void PaseData(JsonData data)
        {
            accid = ReadInt(data.Opt("accid"));
            sn = ReadInt(data.Opt("sn"));
            accname = ReadString(data.Opt("accname"));
            accountkey = ReadString(data.Opt("accountkey"));
        }
    }

    /// <summary>
    /// 登录 (10000)：玩家、物品、技能等均由 CommonInfo 解析
    /// </summary>
    public class SCMD10000 : BaseCommand { }

    /// <summary>
    /// 创建角色 (10003)
    /// </summary>
    public class SCMD10003 : BaseCommand
    {
        public int a_roleId;
        public int b_status;
        public int c0_realm;
        public int c1_Career;
        public int d_sex;
        public int e_level;
        public string f_name;

        public override void PaseData(JsonData data)
        {
            // Field names carry ordering prefixes that differ from the JSON keys: a_roleId comes
            // from id and f_name comes from nickname.
            a_roleId = ReadInt(data.Opt("id"));
            b_status = ReadInt(data.Opt("status"));
            c0_realm = ReadInt(data.Opt("realm"));
            c1_Career = ReadInt(data.Opt("career"));
            d_sex = ReadInt(data.Opt("sex"));
            e_level = ReadInt(data.Opt("level"));
            f_name = ReadString(data.Opt("nickname"));
        }
    }

    /// <summary>
    /// 掉落池 (30009 挑战赛)：drop 为每只怪的掉落项，tdrop 柜子掉落，odrop 宝箱掉落
    /// </summary>
    public class SCMD30009 : BaseCommand
    {
        /// <summary>
        /// One int per element of the drop array, kept in array order.
        /// </summary>
        public List<int> dropList = new List<int>();
        public List<TDropVO> tdropList = new List<TDropVO>();
        public List<TDropVO> overDropList = new List<TDropVO>();

        public override void PaseData(JsonData data)
        {
            // A missing or non-array drop key leaves dropList empty and does not stop the tdrop
            // and odrop parsing below.
            JsonData drop = data.Opt("drop");
            if (drop != null && drop.IsArray)
            {
                for (int i = 0; i < drop.Count; i++)
                    dropList.Add(ReadInt(drop[i]));
            }
            PaseTDrop(data.Opt("tdrop"), tdropList);
            // tdrop and odrop share one parser, filling tdropList and overDropList respectively.
            PaseTDrop(data.Opt("odrop"), overDropList);
        }

        /// <summary>
        /// Appends one TDropVO per array element and ignores missing or non-array input. Elements
        /// are indexed directly for code, drop_id and items, so each element is expected to carry
        /// all three keys. items is stored as a string in itemStr.
        /// </summary>
        void PaseTDrop(JsonData cell, List<TDropVO> list)
        {
            if (cell == null || !cell.IsArray)
                return;
            for (int i = 0; i < cell.Count; i++)
            {
                TDropVO vo = new TDropVO();
                vo.code = ReadString(cell[i]["code"]);
                vo.drop_id = ReadInt(cell[i]["drop_id"]);
                vo.itemStr = ReadString(cell[i]["items"]);
                list.Add(vo);
            }
        }
    }

    /// <summary>
    /// 进入场景 (12005)：进副本时同时带回掉落池
    /// </summary>
    public class SCMD12005 : SCMD30009
    {
        /// <summary>1 成功</summary>
        public int result;
        public int sceneid;
        public int reviveCost;

        public override void PaseData(JsonData data)
        {
            // The base call runs first and fills the three drop lists from the same object, then
            // the scene keys are read. Note that the JSON key is lowercase revivecost.
            base.PaseData(data);
            result = ReadInt(data.Opt("result"));
            sceneid = ReadInt(data.Opt("sceneid"));
            reviveCost = ReadInt(data.Opt("revivecost"));
        }
    }

    /// <summary>
    /// 挑战赛掉落结算 (30010)
    /// </summary>
    public class SCMD30010 : BaseCommand
    {
        public int gold;

        public override void PaseData(JsonData data)
        {
            gold = ReadInt(data.Opt("gold"));
        }
    }

    /// <summary>
    /// 原地复活 (20004)
    /// </summary>
    public class SCMD20004 : BaseCommand
    {
        public int reviveCost;

        public override void PaseData(JsonData data)
        {
            reviveCost = ReadInt(data.Opt("revivecost"));
        }
    }

    /// <summary>
    /// 副本结算 (15305)
    /// </summary>
    public class SCMD15305 : BaseCommand
    {
        public int exp;
        public int gold;
        public int cash;
        public int score;
        public int star;
        public int old_level;
        public int new_level;

        public override void PaseData(JsonData data)
        {
            exp = ReadInt(data.Opt("exp"));
            gold = ReadInt(data.Opt("gold"));
            cash = ReadInt(data.Opt("cash"));
            score = ReadInt(data.Opt("score"));
            star = ReadInt(data.Opt("star"));
            old_level = ReadInt(data.Opt("old_level"));
            new_level = ReadInt(data.Opt("new_level"));
        }
    }

    /// <summary>
    /// 物品、技能类操作的通用返回 (15010 15020 15130 15300~15304 15307 30016)；技能操作带回 type
    /// </summary>
    public class SCMD15010 : BaseCommand
    {
        /// <summary>
        /// Read from an optional key, so responses that omit it pass null to ReadInt.
        /// </summary>
        public int type;

        public override void PaseData(JsonData data)
        {
            type = ReadInt(data.Opt("type"));
        }
    }

    /// <summary>
    /// 装备强化 (15062)：result 0 失败 1 成功
    /// </summary>
    public class SCMD15062 : BaseCommand
    {
        public int result;

        public override void PaseData(JsonData data)
        {
            result = ReadInt(data.Opt("result"));
        }
    }

    /// <summary>
    /// 商城 (15018 15019)，数据由 CommonInfo 解析
    /// </summary>
    public class SCMD15018 : BaseCommand { }

    /// <summary>
    /// 装备或卸下 (15030)，数据由 CommonInfo 解析
    /// </summary>
    public class SCMD15030 : BaseCommand { }

    /// <summary>
    /// Declares no fields and overrides nothing, so any data for 15069 is handled by BaseCommand
    /// alone.
    /// </summary>
    public class SCMD15069 : BaseCommand { }

    /// <summary>
    /// 出售 / 分解 (15306)，数据由 CommonInfo 解析
    /// </summary>
    public class SCMD15307 : BaseCommand { }

    /// <summary>
    /// 公告、聊天 (15500 15501)
    /// </summary>
    public class SCMD15500 : BaseCommand
    {
        public List<ChatVo> chatList = new List<ChatVo>();

        public override void PaseData(JsonData data)
        {
            JsonData list = data.Opt("chat");
            // Only null is tested before looping, so chat is taken to be an array. Each element's
            // fields are read through Opt, so an entry missing a key still produces a ChatVo.
            for (int i = 0; list != null && i < list.Count; i++)
            {
                ChatVo vo = new ChatVo();
                vo.type = ReadInt(list[i].Opt("type"));
                vo.uid = ReadInt(list[i].Opt("uid"));
                vo.nickname = ReadString(list[i].Opt("nickname"));
                vo.vip = ReadInt(list[i].Opt("vip"));
                vo.content = ReadString(list[i].Opt("content"));
                vo.goodsinfo = ReadString(list[i].Opt("goodsinfo"));
                chatList.Add(vo);
            }
        }
    }

    /// <summary>
    /// 好友 (15600~15605 30013)，好友列表由 CommonInfo 解析
    /// </summary>
    public class SCMD15600 : BaseCommand { }

    /// <summary>
    /// 任务列表 (15607)，由 CommonInfo 解析
    /// </summary>
    public class SCMD15607 : BaseCommand { }

    /// <summary>
    /// 版本信息 (20001)
    /// </summary>
    public class SCMD20001 : BaseCommand
    {
        /// <summary>
        /// version starts as an empty string rather than null before PaseData runs.
        /// </summary>
        public string version = string.Empty;
        public List<ServerInfoVo> serverList = new List<ServerInfoVo>();

        public override void PaseData(JsonData data)
        {
            version = ReadString(data.Opt("version"));
            JsonData list = data.Opt("servers");
            for (int i = 0; list != null && i < list.Count; i++)
            {
                ServerInfoVo vo = new ServerInfoVo();
                vo.id = ReadInt(list[i].Opt("id"));
                vo.sn = ReadInt(list[i].Opt("sn"));
                vo.name = ReadString(list[i].Opt("name"));
                // The cast keeps the low eight bits in the default unchecked context, so 3 stays 3
                // while 258 would become 2.
                vo.state = (byte)ReadInt(list[i].Opt("state"));
                vo.isnew = ReadInt(list[i].Opt("isnew"));
                serverList.Add(vo);
            }
        }
    }

    /// <summary>
    /// 试用装备 (30011)，物品由 CommonInfo 解析
    /// </summary>
    public class SCMD30011 : BaseCommand { }

    /// <summary>
    /// Declares no fields and overrides nothing, so a 60002 response is handled by BaseCommand
    /// alone.
    /// </summary>
    public class SCMD60002 : BaseCommand { }

    /// <summary>
    /// 查看玩家信息 (15606)
    /// </summary>
    public class SCMD15606 : BaseCommand
    {
        public PlayerBaseVo userInfo;

        public override void PaseData(JsonData data)
        {
            // Player data is read from the response root rather than from a nested key.
            userInfo = PaseUserInfo(data);
        }
    }

    /// <summary>
    /// 查看聊天中展示的物品 (30002)
    /// </summary>
    public class SCMD30002 : BaseCommand
    {
        public GoodsInfo goodsInfo;

        public override void PaseData(JsonData data)
        {
            // Without a goodsInfo key the field stays null, so users of this response must check
            // it before reading.
            if (data.Contains("goodsInfo"))
                goodsInfo = PaseGoodsInfo(data["goodsInfo"]);
        }
    }

    /// <summary>
    /// 出战好友属性 (30015)：playerList 每项带 userinfo
    /// </summary>
    public class SCMD30015 : BaseCommand
    {
        public List<PlayerBaseVo> playerList = new List<PlayerBaseVo>();

        public override void PaseData(JsonData data)
        {
            JsonData list = data.Opt("playerList");
            if (list != null && list.IsArray)
            {
                for (int i = 0; i < list.Count; i++)
                    playerList.Add(PaseUserInfo(list[i]));
            }
        }
    }

    /// <summary>
    /// 战力排行 (30017)
    /// </summary>
    public class SCMD30018 : BaseCommand
    {
        /// <summary>
        /// Assigned only by PaseData; before that call both lists are null.
        /// </summary>
        public List<FriendVO> ffriendList;
        public List<FriendVO> worldList;
        public int myFData;
        public int myFriendRank;
        public int myWorldRank;

        public override void PaseData(JsonData data)
        {
            // FriendList returns an empty list for a missing or non-array key, so both lists are
            // non-null once PaseData has run.
            ffriendList = CommandJson.FriendList(this, data.Opt("ffriendList"));
            worldList = CommandJson.FriendList(this, data.Opt("worldList"));
            myFData = ReadInt(data.Opt("myFData"));
            myFriendRank = ReadInt(data.Opt("myFriendRank"));
            myWorldRank = ReadInt(data.Opt("myWorldRank"));
        }
    }

    /// <summary>
    /// 竞技场挑战对手 (49002)、挑战赛对手 (59004)
    /// </summary>
    public class SCMD49002 : BaseCommand
    {
        public PlayerBaseVo userInfo;
        public int arena_id;

        public override void PaseData(JsonData data)
        {
            userInfo = PaseUserInfo(data);
            arena_id = ReadInt(data.Opt("arena_id"));
        }
    }

    /// <summary>
    /// 竞技场数据 (49003)、刷新挑战列表 (49006)、刷新挑战次数 (49007)
    /// </summary>
    public class SCMD49003 : BaseCommand
    {
        public List<FriendVO> challengeList;
        public List<FriendVO> rankList;
        public List<FriendVO> fightList;
        /// <summary>
        /// Unlike the three FriendVO lists, which are replaced on each parse, this list is created
        /// once and appended to.
        /// </summary>
        public List<ArenaRankAwardVO> areanRankAwardList = new List<ArenaRankAwardVO>();
        /// <summary>战斗时长（分）</summary>
        public int fightTime;
        /// <summary>距可刷新挑战列表的秒数</summary>
        public int freshTime;
        public int arena_rank;
        public int arena_score;

        public override void PaseData(JsonData data)
        {
            challengeList = CommandJson.FriendList(this, data.Opt("challengeList"));
            rankList = CommandJson.FriendList(this, data.Opt("rankList"));
            fightList = CommandJson.FriendList(this, data.Opt("fightList"));
            // Award entries are indexed directly for rank and award, so each entry is expected to
            // have both keys; both are stored as strings.
            JsonData award = data.Opt("areanRankAwardList");
            if (award != null && award.IsArray)
            {
                for (int i = 0; i < award.Count; i++)
                {
                    ArenaRankAwardVO vo = new ArenaRankAwardVO();
                    vo.rank = ReadString(award[i]["rank"]);
                    vo.award = ReadString(award[i]["award"]);
                    areanRankAwardList.Add(vo);
                }
            }
            // The timing and rank values are read after the lists, each through Opt, so a missing
            // key does not prevent the others from being read.
            fightTime = ReadInt(data.Opt("fightTime"));
            freshTime = ReadInt(data.Opt("freshTime"));
            arena_rank = ReadInt(data.Opt("arena_rank"));
            arena_score = ReadInt(data.Opt("arena_score"));
        }
    }

    /// <summary>
    /// 竞技场结果 (49004)：result 胜负，getScore/getHonour 本方所得，getScore1/getHonour1 对方
    /// </summary>
    public class SCMD49004 : BaseCommand
    {
        public int result;
        public int getScore;
        public int getHonour;
        public int getScore1;
        public int getHonour1;
        public int arena_rank;
        public int arena_score;

        public override void PaseData(JsonData data)
        {
            // All seven values are independent optional ints; nothing here relates result to the
            // score or honour fields.
            result = ReadInt(data.Opt("result"));
            getScore = ReadInt(data.Opt("getScore"));
            getHonour = ReadInt(data.Opt("getHonour"));
            getScore1 = ReadInt(data.Opt("getScore1"));
            getHonour1 = ReadInt(data.Opt("getHonour1"));
            arena_rank = ReadInt(data.Opt("arena_rank"));
            arena_score = ReadInt(data.Opt("arena_score"));
        }
    }

    /// <summary>
    /// 挑战赛 (59001 59003，登录时的 challengeInfo)：排行与排名奖励在 challengeInfo 下
    /// </summary>
    public class SCMD59001 : BaseCommand
    {
        public int score;
        public List<ChallengeRankVO> challengeRankList = new List<ChallengeRankVO>();
        public List<ChallengeRankAwardVO> challengeRankAwardList = new List<ChallengeRankAwardVO>();

        public override void PaseData(JsonData data)
        {
            score = ReadInt(data.Opt("score"));
            // If challengeInfo is missing, info is null. Opt is an extension that checks for null,
            // so info.Opt returns null and both lists stay empty instead of throwing.
            JsonData info = data.Opt("challengeInfo");
            JsonData list = info.Opt("challengeRankList");
            if (list != null && list.IsArray)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    ChallengeRankVO vo = new ChallengeRankVO();
                    // Rank entries are indexed directly, so each one needs player_id, nickname,
                    // level and score.
                    vo.player_id = ReadInt(list[i]["player_id"]);
                    vo.nickname = ReadString(list[i]["nickname"]);
                    vo.level = ReadInt(list[i]["level"]);
                    vo.score = ReadInt(list[i]["score"]);
                    challengeRankList.Add(vo);
                }
            }
            // The list variable is reused for the award array under the same challengeInfo object.
            list = info.Opt("challengeRankAwardList");
            if (list != null && list.IsArray)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    ChallengeRankAwardVO vo = new ChallengeRankAwardVO();
                    vo.rank = ReadString(list[i]["rank"]);
                    vo.award = ReadString(list[i]["award"]);
                    challengeRankAwardList.Add(vo);
                }
            }
        }
    }

    /// <summary>
    /// 邮件 (59002 61001)：NetManager 遇到 mail 键时用 NPaseData 解析邮件列表交给 MailManager；
    /// 领取物品 (61001) 带回的是刚领取的邮件，state 已为已领取 (2)
    /// </summary>
    public class SCMD59002 : BaseCommand
    {
        /// <summary>
        /// Filled only by NPaseData, which appends to this list.
        /// </summary>
        public List<MailVO> mailList = new List<MailVO>();

        /// <summary>
        /// 解析 mail 列表；isLocal 表示数据来自本地存档
        /// </summary>
        public void NPaseData(JsonData data, bool isLocal)
        {
            // Without a mail array nothing is added. Otherwise each element becomes one MailVO
            // appended to mailList, so repeated calls on one instance accumulate mail rather than
            // replacing it.
            JsonData cell = data.Opt("mail");
            if (cell == null || !cell.IsArray)
                return;
            for (int i = 0; i < cell.Count; i++)
            {
                MailVO vo = new MailVO();
                vo.id = ReadInt(cell[i].Opt("id"));
                vo.type = ReadInt(cell[i].Opt("type"));
                vo.title = ReadString(cell[i].Opt("title"));
                vo.content = ReadString(cell[i].Opt("content"));
                vo.award = ReadString(cell[i].Opt("award"));
                vo.state = ReadInt(cell[i].Opt("state"));
                mailList.Add(vo);
            }
        }
    }
}
