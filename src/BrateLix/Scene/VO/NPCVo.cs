/*
 * Carries a spawned NPC or monster's runtime state and serializes it with protobuf-net. Name, hp,
 * speed and attack live in inherited storage. This class re-declares them with new so they can
 * carry protobuf tags, and each accessor passes straight through to the base member. randNum is
 * overridden to 0, so every randNum-adjusted property inherited from PlayerBaseVo, attack
 * included, stores exactly the value it reads back.
 */
using BrateLix.Scene.VO.Player;
using ProtoBuf;
using System.Collections.Generic;

namespace BrateLix.Scene.VO {

    [ProtoContract]
    public class NPCVo : PlayerBaseVo {

        [ProtoMember(1)]
        public int type;//0是普通怪物，1是bossr前面固定产出的boss，2是boss小怪，3是野外boss，4物种入侵
        [ProtoMember(2)]
        public int mid;
        [ProtoMember(3)]
        public new string name { get { return base.name; } set { base.name = value; } }//名字、血量、速度、攻击存在基类的字段里
        [ProtoMember(4)]
        public string modleId;
        [ProtoMember(5)]
        public string skinId = string.Empty;
        /// <summary>
        /// Untagged, as are att_area, trace_area, intro, icon, summon and height: a protobuf round
        /// trip leaves them at their field defaults.
        /// </summary>
        public int lv;

        public float att_area;
        public float trace_area;

        [ProtoMember(7)]
        public float retime;
        [ProtoMember(8)]
        public int dieHitId;
        [ProtoMember(9)]
        public int dieSound;
        [ProtoMember(10)]
        public float deathTime;//死亡后消失时间
        [ProtoMember(11)]
        public int critHitId;
        [ProtoMember(12)]
        public int hitSound;

        public string intro = string.Empty;
        public string icon = string.Empty;
        [ProtoMember(13)]
        public string effect = string.Empty;
        [ProtoMember(14)]
        public string control = string.Empty;
        [ProtoMember(15)]
        public float relSpeed = 1.0f;//相对移动速度
        [ProtoMember(16)]
        public int effectType;

        public int summon;
        [ProtoMember(17)]
        public List<string> brNames;
        [ProtoMember(18)]
        public List<float> brBlood;
        public float height;

        [ProtoMember(19)]
        public new int hp { get { return base.hp; } set { base.hp = value; } }//血量
        [ProtoMember(20)]
        public new float speed { get { return base.speed; } set { base.speed = value; } }
        [ProtoMember(21)]
        public float rotation;
        /// <summary>
        /// Writes go through PlayerBaseVo.attack, which adds randNum to _attack; with randNum 0
        /// here, _attack equals the assigned value.
        /// </summary>
        [ProtoMember(22)]
        public new int attack { get { return base.attack; } set { base.attack = value; } }
        [ProtoMember(23)]
        public float att_speed;
        [ProtoMember(24)]
        public int skillid = 0;
        [ProtoMember(25)]
        public int skilllv = 0;
        [ProtoMember(26)]
        public float timerhp = 0f;
        [ProtoMember(27)]
        public float timepos = 0f;
        [ProtoMember(28)]
        public float scale = 1.0f;

        public NPCVo() {

        }

        public override int randNum {
            get {
                return 0;
            }
        }
    }
}
