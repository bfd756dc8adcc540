/*
 * Describes one shop goods row deserialized with protobuf-net from the shop table that ShopManager
 * loads and searches by goods_id. The ProtoMember numbers 1 to 16 bind each field to the stored
 * data, so changing a number or reusing one misreads existing files.
 */
using ProtoBuf;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.Shop.Vo
{
    [ProtoContract]
    public class ShopGoodsVo
    {
        //编号
        [ProtoMember(1)]		public	int			id;
        
        //物品ID
        [ProtoMember(2)]		public	int			goods_id   ;
        
        //几星
        [ProtoMember(3)]		public	int			star;
        
        //价格
        [ProtoMember(4)]		public	int			price;
        
        //荣誉
        [ProtoMember(5)]		public	int			honour;
        
        //限时低价
        [ProtoMember(6)]		public	int			xs_price;
        
        //开始时间
        [ProtoMember(7)]		public	int			xs_start_time;
        
        //结束时间
        [ProtoMember(8)]		public	int			xs_end_time;
        
        //限购
        [ProtoMember(9)]		public	int			limit_num;
        
        //时限
        [ProtoMember(10)]		public	int			limit_day;

        //支付id
        [ProtoMember(11)]		public	string			payid;

        //游戏币
        [ProtoMember(12)]		public int			gold;

        /// <summary>
        /// 货币类型
        /// </summary>
        [ProtoMember(13)]		public int			type;

        /// <summary>
        /// cityId
        /// </summary>
        [ProtoMember(14)]		public	int			cityid;
        /// <summary>
        /// mapId
        /// </summary>
        [ProtoMember(15)]		public	int			mapid;
        [ProtoMember(16)]		public int			isShow;




        /// <summary>
        /// Has no ProtoMember attribute, so deserialization never fills it. It stays null unless it
        /// is assigned after loading.
        /// </summary>
        public GoodsBasic basic;
    }
}
