/*
 * Protobuf rows for a job's starting stats, currency, bag size and items, and for the energy cap
 * at each player level. The goods string lists comma-separated goods_id|num pairs.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Player {

    /// <summary>
    /// 职业初始数值（career.txt）
    /// </summary>
    [ProtoContract]
    public class CareerVO {
        [ProtoMember(1)]
        public int hp;
        [ProtoMember(2)]
        public int attack;
        [ProtoMember(3)]
        public int def;
        [ProtoMember(4)]
        public int crit;
        [ProtoMember(5)]
        public int gold;
        [ProtoMember(6)]
        public int cash;
        [ProtoMember(7)]
        public int love;
        [ProtoMember(8)]
        public int cell_num;//背包格子数
        [ProtoMember(9)]
        public int energy_time;//体力恢复间隔（秒）
        [ProtoMember(10)]
        public string goods = string.Empty;//初始物品 goods_id|num,...
    }

    /// <summary>
    /// 玩家等级（playerlevel.txt）
    /// </summary>
    [ProtoContract]
    public class PlayerLevelVO {
        [ProtoMember(1)]
        public int energy;//体力上限
    }
}
