/*
 * Protobuf rows for a lottery's costs, reachable stars and prize pool, each prize with its weight
 * and optional skill roll, plus a per-level attack cap. List-like values are kept as delimited
 * strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO {

    /// <summary>
    /// 一种抽奖的配置（betgoods.txt）
    /// </summary>
    [ProtoContract]
    public class BetGoodsConfigVo {
        [ProtoMember(1)]
        public int cost1;//单抽花费
        [ProtoMember(2)]
        public int cost2;//十连抽花费
        [ProtoMember(3)]
        public string star = string.Empty;//可抽到的星级 1,2,3
        /// <summary>
        /// Weights pair by position with the star entries.
        /// </summary>
        [ProtoMember(4)]
        public string starpro = string.Empty;//各星级权重
        [ProtoMember(5)]
        public Dictionary<int, BetGoodsVo> goodsList = new Dictionary<int, BetGoodsVo>();//键为 goods_id
    }

    /// <summary>
    /// 抽奖可得的物品
    /// </summary>
    [ProtoContract]
    public class BetGoodsVo {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public int probability;//权重
        [ProtoMember(3)]
        public string skill = string.Empty;//可附带的技能 id,id
        /// <summary>
        /// Weights pair by position with the skill ids.
        /// </summary>
        [ProtoMember(4)]
        public string skillpro = string.Empty;//各技能权重
    }

    /// <summary>
    /// 某等级的属性上限（maxattribute.txt）
    /// </summary>
    [ProtoContract]
    public class MaxAttributeVO {
        [ProtoMember(1)]
        public int attack;
    }
}
