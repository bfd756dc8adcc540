/*
 * Protobuf-net contract holding only an account's accid and accname, under tags 1 and 2.
 */
using ProtoBuf;

namespace BrateLix.Local.DB
{
    [ProtoContract]
    public class MUser
    {
        [ProtoMember(1)]
        public int accid;

        [ProtoMember(2)]
        public string accname;
    }
}
