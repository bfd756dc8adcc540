using ProtoBuf;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 掉落装备的随机属性（dropequipconfig.txt，键 type_star）
    /// </summary>
    [ProtoContract]
    public class DropEquipConfigVO
    {
        /// <summary>随机属性条数</summary>
        [ProtoMember(1)]
        public int propety_num;
        /// <summary>可选属性，逗号分隔</summary>
        [ProtoMember(2)]
        public string propeties = string.Empty;
        /// <summary>各属性权重，逗号分隔</summary>
        [ProtoMember(3)]
        public string propeties_pro = string.Empty;
    }
}
