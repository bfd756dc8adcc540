/*
 * Runtime monster data extends NPCVo with a skill table keyed by skill type id. MostLevelVO is the
 * protobuf row for one monster level, holding its stats, six float resistances and a map from
 * skill type id to skill level. Unlike the lists elsewhere, skills has no initializer, so it can
 * be null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO {

    /// <summary>
    /// 一只怪物的数据：怪物配置（MostXMlVO）加所在等级的数值（MostLevelVO）
    /// </summary>
    public class MonsterVo : NPCVo {
        /// <summary>技能，键为技能类型 id</summary>
        public Dictionary<int, MstSkillVO> skillDic = new Dictionary<int, MstSkillVO>();
    }

    /// <summary>
    /// 怪物某一等级的数值（monster.txt）
    /// </summary>
    [ProtoContract]
    public class MostLevelVO {
        [ProtoMember(1)]
        public int hp;
        [ProtoMember(2)]
        public int attack;
        [ProtoMember(3)]
        public int def;
        [ProtoMember(4)]
        public int crit;
        [ProtoMember(5)]
        public int hit;
        [ProtoMember(6)]
        public int dodge;
        [ProtoMember(7)]
        public int anti_crit;
        /// <summary>
        /// These six resistances have the same names as the anti fields on LiveThingVo.
        /// </summary>
        [ProtoMember(8)]
        public float anti_1;
        [ProtoMember(9)]
        public float anti_2;
        [ProtoMember(10)]
        public float anti_3;
        [ProtoMember(11)]
        public float anti_4;
        [ProtoMember(12)]
        public float anti_5;
        [ProtoMember(13)]
        public float anti_6;
        /// <summary>技能：技能类型 id -> 技能等级</summary>
        [ProtoMember(14)]
        public Dictionary<int, int> skills;
    }
}
