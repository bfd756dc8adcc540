using ProtoBuf;

namespace BralaVio.FightCorpse.VO.LiBao {

    /// <summary>
    /// 礼包（libao.txt）
    /// </summary>
    [ProtoContract]
    public class LiBaoVO {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public float price;//价格，0 免费
        [ProtoMember(3)]
        public string payid = string.Empty;//支付商品 id
        [ProtoMember(4)]
        public string goods = string.Empty;//内含物品 goods_id|num|star,...
    }
}
