/*
 * Holds the exp, currency, energy, love and goods rewards tied to a city id and star value,
 * serialized with protobuf-net; status is untagged and stays 0 after loading.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.map {

    [ProtoContract]
    public class FuBenAwardVO {
        [ProtoMember(1)]
        public int cityid;
        [ProtoMember(2)]
        public int star;
        [ProtoMember(3)]
        public int exp;
        [ProtoMember(4)]
        public int gold;
        [ProtoMember(5)]
        public int cash;
        [ProtoMember(6)]
        public int energy;
        [ProtoMember(7)]
        public int love;
        [ProtoMember(8)]
        public string goods;
        public int status;
    }
}
