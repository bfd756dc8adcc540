/*
 * Holds one collection entry serialized with protobuf-net; status is untagged, so it is
 * runtime-only and stays 0 after deserializing.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.TuJian {
    [ProtoContract]
    public class TuJianVO {
        [ProtoMember(1)]
        public int type;//1装备图鉴2武器弹药图鉴3小刀图鉴
        [ProtoMember(2)]
        public int goods_id;
        [ProtoMember(3)]
        public int star;
        [ProtoMember(4)]
        public int gold;
        [ProtoMember(5)]
        public int cash;
        public int status;
        public TuJianVO() {
           
        }
    }
}
