/*
 * Protobuf row for one recipe: num of the keyed material plus gold makes one compose_goods item.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Material {

    /// <summary>
    /// 材料合成（materialcompose.txt，键 材料 goods_id）
    /// </summary>
    [ProtoContract]
    public class MaterialComposeVO {
        [ProtoMember(1)]
        public int num;//合成一个所需材料数
        [ProtoMember(2)]
        public int gold;
        [ProtoMember(3)]
        public int compose_goods;//合成得到的物品
    }
}
