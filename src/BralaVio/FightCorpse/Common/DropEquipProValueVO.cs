using ProtoBuf;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 掉落装备某条属性的取值（dropequipprovalue.txt，键 type_star_property）
    /// </summary>
    [ProtoContract]
    public class DropEquipProValueVO
    {
        /// <summary>可选数值，逗号分隔</summary>
        [ProtoMember(1)]
        public string propeties_value = string.Empty;
        /// <summary>各数值权重，逗号分隔</summary>
        [ProtoMember(2)]
        public string propeties_value_pro = string.Empty;
    }
}
