/*
 * Holds one monster definition as a protobuf-net contract tagged 1 to 27, with its per-level data
 * kept in a dictionary keyed by level. Callers read a level entry through GetLevelVO rather than
 * indexing the dictionary. A missing dictionary or level then gives null instead of an exception.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO {

    [ProtoContract]
    public class MostXMlVO {
        [ProtoMember(1)]
        public int type;
        [ProtoMember(2)]
        public int mid;
        [ProtoMember(3)]
        public string name = string.Empty;
        [ProtoMember(4)]
        public string icon = string.Empty;
        [ProtoMember(5)]
        public string modleId = string.Empty;
        [ProtoMember(6)]
        public string skinId = string.Empty;

        [ProtoMember(7)]
        public float att_area;
        [ProtoMember(8)]
        public float trace_area;
        [ProtoMember(9)]
        public float speed;
        [ProtoMember(10)]
        public float att_speed;
        [ProtoMember(11)]
        public float retime;
        [ProtoMember(12)]
        public int dieSound;
        [ProtoMember(13)]
        public int hitsound;
        [ProtoMember(14)]
        public int dieHitId;
        [ProtoMember(15)]
        public int critHitId;
        [ProtoMember(16)]
        public int deathTime;
        [ProtoMember(17)]
        public string effect = string.Empty;
        [ProtoMember(18)]
        public string control = string.Empty;
        [ProtoMember(19)]
        public int effectType;
        [ProtoMember(20)]
        public float relSpeed;
        [ProtoMember(21)]
        public string intro = string.Empty;
        [ProtoMember(22)]
        public Dictionary<int, MostLevelVO> levDict;

        [ProtoMember(23)]
        public int summon;
        [ProtoMember(24)]
        public List<string> brNames;
        [ProtoMember(25)]
        public List<float> brBlood;
        [ProtoMember(26)]
        public float height;
        /// <summary>
        /// Defaults to 1, so a record that omits tag 27 keeps an unscaled size, since the
        /// initializer runs before fields are filled.
        /// </summary>
        [ProtoMember(27)]
        public float scale = 1.0f;

        public MostXMlVO() {

        }

        /// <summary>
        /// Returns the entry for the exact level key, or null when levDict is null or lacks that
        /// key; with keys 1 and 2, GetLevelVO(3) yields null.
        /// </summary>
        public MostLevelVO GetLevelVO(int level) {
            if (levDict != null && levDict.ContainsKey(level)) {
                return levDict[level];
            }
            return null;
        }
    }
}
