/*
 * Protobuf row for one sign-in day, identified by year, month and day, whose reward string names
 * one goods id and its count.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.DialyCheck {

    /// <summary>
    /// 签到奖励配置的一天（dialycheck.txt）
    /// </summary>
    [ProtoContract]
    public class BasicDialyCheckVO {
        [ProtoMember(1)]
        public int year;
        [ProtoMember(2)]
        public int month;
        [ProtoMember(3)]
        public int day;
        [ProtoMember(4)]
        public string goods = string.Empty;//奖励 goods_id|num
    }
}
