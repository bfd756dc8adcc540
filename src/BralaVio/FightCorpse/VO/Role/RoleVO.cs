/*
 * Protobuf rows for each job's starting look and for VIP privilege tiers, plus a plain holder for
 * character-creation input that is not serialized. isVip on RoleVO has no ProtoMember either and
 * is set at runtime.
 */
using ProtoBuf;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.VO.Role {

    /// <summary>
    /// 职业的初始形象（roleBorn.txt）
    /// </summary>
    [ProtoContract]
    public class RoleVO {
        [ProtoMember(1)]
        public int job;//职业
        /// <summary>
        /// Nested EquipVO rows carry only EquipVO's tagged fields: basicId, modelId, texture and
        /// hairId.
        /// </summary>
        [ProtoMember(2)]
        public EquipVO bodyUp;//身体（衣服）
        [ProtoMember(3)]
        public EquipVO weapon;//武器
        public bool isVip;
    }

    /// <summary>
    /// 创建角色时填写的信息
    /// </summary>
    public class BaseRoleVo {
        public string Name = string.Empty;
        public int Career;
        public int Sex;
        public int Realm;
        public int hair;
        public int face;
    }

    /// <summary>
    /// VIP 等级特权（vip.txt）
    /// </summary>
    [ProtoContract]
    public class VIPVO {
        [ProtoMember(1)]
        public int totalPrice;//累计充值
        [ProtoMember(2)]
        public int friend;//可带好友数
        [ProtoMember(3)]
        public int dailycheck;//签到奖励百分比
        [ProtoMember(4)]
        public int exp;//经验百分比
        [ProtoMember(5)]
        public int bullet_num;
        [ProtoMember(6)]
        public int attack;
        [ProtoMember(7)]
        public int hp;
        [ProtoMember(8)]
        public int def;
        [ProtoMember(9)]
        public int crit_hurt;
        [ProtoMember(10)]
        public int weapon_speed;
        [ProtoMember(11)]
        public int att_distan;
        [ProtoMember(12)]
        public string daoju = string.Empty;//赠送道具 goods_id|num,...
    }
}
