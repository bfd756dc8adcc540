/*
 * Protobuf row giving, for a weapon body subtype, its shooting skill id, reload action id, muzzle
 * effect name and animation controller name; it holds data only.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight {

    /// <summary>
    /// 武器类型（枪身 subtype）的射击配置（weapontype.txt）
    /// </summary>
    [ProtoContract]
    public class WeaponTypeVO {
        [ProtoMember(1)]
        public int skillid;//射击技能
        [ProtoMember(2)]
        public int changeClipId;//换弹动作
        [ProtoMember(3)]
        public string effect = string.Empty;//枪口特效
        [ProtoMember(4)]
        public string controller = string.Empty;//动作控制器
    }
}
