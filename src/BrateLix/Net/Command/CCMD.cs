/*
 * Client request packets, each holding the public fields for one server request. Every class
 * overrides paramData to pass alternating key and value arguments to CommandJson.Param, which
 * builds a flat string dictionary. In that dictionary numbers become decimal text, null becomes an
 * empty string and List<int> fields become comma-joined text. Values that Param would not encode
 * usefully are converted before the call, such as a bool into 1 or 0, or a list of friends into
 * their player ids.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Friend;

namespace BrateLix.Net.Command
{
    // 客户端请求包：字段由界面填写，本地模型直接读字段，联网时 paramData() 转成 POST 参数

    /// <summary>
    /// 取本机账号 (9000)
    /// </summary>
    public class CCMD90000 : BaseCommand
    {
        public string idfa;
        /// <summary>
        /// A null idfa goes out as an empty string, because Param maps null values to string.Empty.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("idfa", idfa); }
    }

    /// <summary>
    /// 登录 (10000)
    /// </summary>
    public class CCMD10000 : BaseCommand
    {
        public string accountkey;
        public int sn;
        /// <summary>
        /// sn is an int, so it travels as its decimal text; 3 becomes "3".
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("accountkey", accountkey, "sn", sn); }
    }

    /// <summary>
    /// 创建角色 (10003)
    /// </summary>
    public class CCMD10003 : BaseCommand
    {
        public int serverSN;
        public int accid;
        public string accname;
        public int realm;
        public int career;
        public int sex;
        public string nickName;
        public int hair;
        public int face;
        public override Dictionary<string, string> paramData()
        {
            // Nine key/value pairs make eighteen arguments that Param pairs purely by position.
            // Dropping or adding a single argument shifts every later key onto the wrong value.
            return CommandJson.Param("serverSN", serverSN, "accid", accid, "accname", accname, "realm", realm, "career", career,
                "sex", sex, "nickName", nickName, "hair", hair, "face", face);
        }
    }

    /// <summary>
    /// 进入场景 (12005)
    /// </summary>
    public class CCMD12005 : BaseCommand
    {
        public int cityId;
        public int mapId;
        /// <summary>难度 1普通 2精英 3噩梦</summary>
        public int model;
        /// <summary>
        /// model is sent as given; nothing here limits it to the documented values.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("cityId", cityId, "mapId", mapId, "model", model); }
    }

    /// <summary>
    /// 提交副本战斗结果 (15305)
    /// </summary>
    public class CCMD15305 : BaseCommand
    {
        public int cityId;
        public int mapId;
        public int areaId;
        public int score;
        public int star;
        /// <summary>拾取的掉落，| 分隔</summary>
        public string goods_str;
        public int level;
        public int monster_num;
        public override Dictionary<string, string> paramData()
        {
            // goods_str is a plain string, so its pipe separators pass through untouched; only
            // List<int> fields are comma-joined.
            return CommandJson.Param("cityId", cityId, "mapId", mapId, "areaId", areaId, "score", score, "star", star,
                "goods_str", goods_str, "level", level, "monster_num", monster_num);
        }
    }

    /// <summary>
    /// 领取副本星级奖励 (30003)
    /// </summary>
    public class CCMD30003 : BaseCommand
    {
        public int cityId;
        public int star;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("cityId", cityId, "star", star); }
    }

    /// <summary>
    /// 领取图鉴奖励 (30004)
    /// </summary>
    public class CCMD30004 : BaseCommand
    {
        public int goods_id;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("goods_id", goods_id); }
    }

    /// <summary>
    /// 领取宝箱掉落 (30005)：code 为掉落记录号，price 为购买价格
    /// </summary>
    public class CCMD30005 : BaseCommand
    {
        public string code;
        /// <summary>
        /// Both code and price are strings and are sent exactly as set, with no numeric conversion.
        /// </summary>
        public string price;
        public bool isEquip;
        /// <summary>
        /// Both lists start empty rather than null, so an untouched list is sent as an empty string
        /// instead of the text of null.
        /// </summary>
        public List<int> partList = new List<int>();
        public List<int> skillIdList = new List<int>();
        public override Dictionary<string, string> paramData()
        {
            // isEquip is turned into 1 or 0 first, since Param would otherwise send
            // bool.ToString(). A partList of {2, 5} goes out as "2,5".
            return CommandJson.Param("code", code, "price", price, "isEquip", isEquip ? 1 : 0, "partList", partList, "skillIdList", skillIdList);
        }
    }

    /// <summary>
    /// 提交挑战赛拾取的掉落 (30010)
    /// </summary>
    public class CCMD30010 : BaseCommand
    {
        public string goods_str;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("goods_str", goods_str); }
    }

    /// <summary>
    /// 装备或卸下物品 (15030)，使用道具 (30014) 时 equip 为使用数量
    /// </summary>
    public class CCMD15030 : BaseCommand
    {
        public int gid;
        /// <summary>
        /// Also carries the use count when this class is reused for 30014, so the value's meaning
        /// depends on which command number it is sent under.
        /// </summary>
        public int equip;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid, "equip", equip); }
    }

    /// <summary>
    /// 装备强化 (15062)
    /// </summary>
    public class CCMD15062 : BaseCommand
    {
        public int gid;
        public int type;
        /// <summary>
        /// Same two keys as CCMD15130; only the command number the request is sent under tells them
        /// apart.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid, "type", type); }
    }

    /// <summary>
    /// 物品打磨 (15130)
    /// </summary>
    public class CCMD15130 : BaseCommand
    {
        public int gid;
        public int type;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid, "type", type); }
    }

    /// <summary>
    /// 出售 / 分解物品 (15306)，type 2 为分解
    /// </summary>
    public class CCMD15306 : BaseCommand
    {
        public int type;
        public List<int> goodsIdList = new List<int>();
        public List<int> goodsNumList = new List<int>();
        public override Dictionary<string, string> paramData()
        {
            // goodsIdList and goodsNumList are joined independently into two comma strings;
            // nothing here checks that their lengths match.
            return CommandJson.Param("type", type, "goodsIdList", goodsIdList, "goodsNumList", goodsNumList);
        }
    }

    /// <summary>
    /// 材料合成 (15307)
    /// </summary>
    public class CCMD15307 : BaseCommand
    {
        public int id;
        public int num;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id, "num", num); }
    }

    /// <summary>
    /// 试用装备 (30011)
    /// </summary>
    public class CCMD30011 : BaseCommand
    {
        public int goods_id;
        public int star;
        public List<int> partList = new List<int>();
        public List<int> skillIdList = new List<int>();
        public override Dictionary<string, string> paramData()
        {
            // Same list encoding as CCMD30005, but there is no bool to convert here.
            return CommandJson.Param("goods_id", goods_id, "star", star, "partList", partList, "skillIdList", skillIdList);
        }
    }

    /// <summary>
    /// 卸下试用装备 (30012)：gid 换回的装备，ugid 试用装备
    /// </summary>
    public class CCMD30012 : BaseCommand
    {
        public int gid;
        public int ugid;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid, "ugid", ugid); }
    }

    /// <summary>
    /// 装备升星 (15020)
    /// </summary>
    public class CCMD15020 : BaseCommand
    {
        public int gid;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid); }
    }

    /// <summary>
    /// 商城列表 (15018)
    /// </summary>
    public class CCMD15018 : BaseCommand
    {
        /// <summary>
        /// With no arguments, Param returns an empty dictionary, so this request carries no
        /// parameters at all.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param(); }
    }

    /// <summary>
    /// 商城购买 (15019)
    /// </summary>
    public class CCMD15019 : BaseCommand
    {
        public int type;
        public int id;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("type", type, "id", id); }
    }

    /// <summary>
    /// 抽奖 (15300)：num 为 1 单抽否则十连，costtype 花费类型
    /// </summary>
    public class CCMD15300 : BaseCommand
    {
        public int type;
        public int num;
        public int costtype;
        /// <summary>
        /// All three ints are sent as given; this class does not branch on num or costtype.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("type", type, "num", num, "costtype", costtype); }
    }

    /// <summary>
    /// 技能 (15303)：type 1/2 升级，3 装备；购买技能 (30016) 时 id 为技能类型
    /// </summary>
    public class CCMD15303 : BaseCommand
    {
        public int id;
        public int type;
        /// <summary>
        /// isEquip is an int here and goes out as its number, unlike the bool field in CCMD30005.
        /// </summary>
        public int isEquip;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id, "type", type, "isEquip", isEquip); }
    }

    /// <summary>
    /// 查看玩家信息 (15606)
    /// </summary>
    public class CCMD15606 : BaseCommand
    {
        public int uid;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("uid", uid); }
    }

    /// <summary>
    /// 领取任务奖励 (15608)
    /// </summary>
    public class CCMD15608 : BaseCommand
    {
        public int task_id;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("task_id", task_id); }
    }

    /// <summary>
    /// 标记任务已读 (15609)
    /// </summary>
    public class CCMD15609 : BaseCommand
    {
        public List<int> task_ids = new List<int>();
        /// <summary>
        /// Several task ids travel in one request as a comma string; {4, 6} becomes "4,6".
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("task_ids", task_ids); }
    }

    /// <summary>
    /// 充值 (30000)：security 为 "vip" 时为开通 VIP
    /// </summary>
    public class CCMD30000 : BaseCommand
    {
        public int id;
        public string paykey;
        public string security;
        /// <summary>
        /// security is sent verbatim; per the summary it is the field that separates a VIP purchase
        /// from an ordinary top-up.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id, "paykey", paykey, "security", security); }
    }

    /// <summary>
    /// 新手步骤 (30001)
    /// </summary>
    public class CCMD30001 : BaseCommand
    {
        public string step;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("step", step); }
    }

    /// <summary>
    /// 查看聊天中展示的物品 (30002)
    /// </summary>
    public class CCMD30002 : BaseCommand
    {
        public int gid;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("gid", gid); }
    }

    /// <summary>
    /// 购买礼包 (30007)
    /// </summary>
    public class CCMD30007 : BaseCommand
    {
        public int id;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id); }
    }

    /// <summary>
    /// 操作日志 (30008)
    /// </summary>
    public class CCMD30008 : BaseCommand
    {
        public string action;
        public string param;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("action", action, "param", param); }
    }

    /// <summary>
    /// 取出战好友属性 (30015)
    /// </summary>
    public class CCMD30015 : BaseCommand
    {
        public List<FriendVO> friendList = new List<FriendVO>();
        public override Dictionary<string, string> paramData()
        {
            // Only player_id values are sent. Param comma-joins List<int>, but a List<FriendVO>
            // would fall through to ToString and yield its type name, so the ids are copied out
            // first. Two friends with player_id 7 and 9 give friendList="7,9", and an empty list
            // gives an empty string.
            List<int> ids = new List<int>();
            foreach (FriendVO vo in friendList)
                ids.Add(vo.player_id);
            return CommandJson.Param("friendList", ids);
        }
    }

    /// <summary>
    /// 转职 (30018)
    /// </summary>
    public class CCMD30018 : BaseCommand
    {
        public int career;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("career", career); }
    }

    /// <summary>
    /// 竞技场挑战对手 (49002)：fid 为复仇的战斗记录号
    /// </summary>
    public class CCMD49002 : BaseCommand
    {
        public int uid;
        public int fid;
        /// <summary>
        /// fid is always included, so a challenge that leaves it unset still sends fid="0".
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("uid", uid, "fid", fid); }
    }

    /// <summary>
    /// 提交竞技场结果 (49004)，result 已加密
    /// </summary>
    public class CCMD49004 : BaseCommand
    {
        public string result;
        /// <summary>
        /// Param adds no encoding of its own; the result string is sent exactly as assigned.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("result", result); }
    }

    /// <summary>
    /// 提交挑战赛结果 (59003)，result 已加密
    /// </summary>
    public class CCMD59003 : BaseCommand
    {
        public string result;
        /// <summary>
        /// Same shape and key as CCMD49004; only the command number differs.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("result", result); }
    }

    /// <summary>
    /// 签到 (61000)，id 为年月日
    /// </summary>
    public class CCMD61000 : BaseCommand
    {
        public int id;
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id); }
    }

    /// <summary>
    /// 领取邮件物品 (61001)，id 为 -1 时全部领取
    /// </summary>
    public class CCMD61001 : BaseCommand
    {
        public int id;
        /// <summary>
        /// -1 is sent as the text "-1"; Param performs no range check.
        /// </summary>
        public override Dictionary<string, string> paramData() { return CommandJson.Param("id", id); }
    }
}
