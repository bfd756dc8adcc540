/*
 * Describes how a map is completed: a type code from MapCompleteType, a time, and option and tip
 * text, all loaded through protobuf-net. objId, objNum, lTime and curNum are untagged, so they
 * stay at their defaults after loading.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO.map {

    [ProtoContract]
    public class MapCompleteTypeVO {

        /// <summary>
        /// 地图 id
        /// </summary>
        [ProtoMember(1)]
        public int id;
        /// <summary>
        /// 完成类型，对应枚举 MapCompleteType
        /// </summary>
        [ProtoMember(2)]
        public int type;
        /// <summary>
        /// 时间
        /// </summary>
        [ProtoMember(3)]
        public float time;
        /// <summary>
        /// 摧毁敌方机关 ID
        /// </summary>
        public int objId;
        /// <summary>
        /// 击杀敌方数量，匹配波次
        /// </summary>
        public int objNum;
        public float lTime;
        public int curNum;
        [ProtoMember(4)]
        public string option = string.Empty;
        [ProtoMember(5)]
        public string tip = string.Empty;
    }

    /// <summary>
    /// Eleven integer codes, 0 to 10, matched against MapCompleteTypeVO.type.
    /// </summary>
    public class MapCompleteType {
        public const int Type0 = 0;
        public const int Type1 = 1;
        public const int Type2 = 2;
        public const int Type3 = 3;
        public const int Type4 = 4;
        public const int Type5 = 5;
        public const int Type6 = 6;
        public const int Type7 = 7;
        public const int Type8 = 8;
        public const int Type9 = 9;
        public const int Type10 = 10;
    }
}
