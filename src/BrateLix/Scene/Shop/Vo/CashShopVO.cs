/*
 * Describes one row of the cash-shop table that ShopManager deserializes with protobuf-net. The
 * ProtoMember numbers 1 to 10 fix how the stored fields map, so renumbering would misread existing
 * files.
 */
using ProtoBuf;

namespace BrateLix.Scene.Shop.Vo {
    [ProtoContract]
	public class CashShopVO {

		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public int cash;
		[ProtoMember(3)]
		public int first_present;
		[ProtoMember(4)]
		public int present;
		[ProtoMember(5)]
		public int limitbuy;
		[ProtoMember(6)]
		public float price;
		[ProtoMember(7)]
		public string dec;
		[ProtoMember(8)]
		public string icon;
		[ProtoMember(9)]
		public int recommond;
		[ProtoMember(10)]
		public string identifier;
	
	}
}
