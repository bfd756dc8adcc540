/*
 * Defines a protobuf-net contract that holds one player record as seventy public fields, each
 * bound to a fixed tag from 1 to 70. Sixty-six fields are ints and four are strings: accname,
 * last_login_ip, nickname and weapon. The class has no logic of its own. protobuf-net reads and
 * writes the fields directly, so the tag numbers set the stored and transmitted layout, not the
 * field names or their order in the file.
 */
using ProtoBuf;

namespace BrateLix.Local.DB
{
    /// <summary>
    /// ProtoContract opts the class into protobuf-net serialization. Only members marked
    /// ProtoMember are written, and the implicit parameterless constructor is what deserialization
    /// uses to create the object.
    /// </summary>
    [ProtoContract]
    public class MPlayerVO
    {
        /// <summary>
        /// Tag numbers are the wire identity. Renaming a field is harmless, but changing or reusing
        /// a number makes data saved earlier load into the wrong field.
        /// </summary>
        [ProtoMember(1)]
        public int accid;

        [ProtoMember(2)]
        public string accname;

        /// <summary>
        /// Under protobuf-net's default settings, an int field holding 0 is not written, and it
        /// reads back as 0.
        /// </summary>
        [ProtoMember(3)]
        public int ant_penetration;

        [ProtoMember(4)]
        public int arena_max_num;

        [ProtoMember(5)]
        public int arena_open;

        [ProtoMember(6)]
        public int arena_rank;

        [ProtoMember(7)]
        public int arena_score;

        [ProtoMember(8)]
        public int attack;

        [ProtoMember(9)]
        public int att_distan;

        [ProtoMember(10)]
        public int bullet_num;

        [ProtoMember(11)]
        public int career;

        [ProtoMember(12)]
        public int cash;

        [ProtoMember(13)]
        public int cell_num;

        [ProtoMember(14)]
        public int cfq_anti;

        [ProtoMember(15)]
        public int challeng_open;

        [ProtoMember(16)]
        public int crit;

        [ProtoMember(17)]
        public int crit_hurt;

        [ProtoMember(18)]
        public int def;

        [ProtoMember(19)]
        public int dodge;

        [ProtoMember(20)]
        public int energy;

        [ProtoMember(21)]
        public int energy_time;

        [ProtoMember(22)]
        public int equip;

        [ProtoMember(23)]
        public int euip_drop;

        [ProtoMember(24)]
        public int exp;

        [ProtoMember(25)]
        public int exp_get;

        [ProtoMember(26)]
        public int exp_lim;

        [ProtoMember(27)]
        public int glod_get;

        [ProtoMember(28)]
        public int gold;

        [ProtoMember(29)]
        public int hit;

        [ProtoMember(30)]
        public int honour;

        [ProtoMember(31)]
        public int hp;

        [ProtoMember(32)]
        public int hp_lim;

        /// <summary>
        /// id under tag 33 is a separate field from accid under tag 1. Nothing in this class ties
        /// the two together.
        /// </summary>
        [ProtoMember(33)]
        public int id;

        [ProtoMember(34)]
        public int jjbq_anti;

        [ProtoMember(35)]
        public int last_action_time;

        /// <summary>
        /// A string field left null is skipped when serializing and comes back null, so readers
        /// must not assume an empty string.
        /// </summary>
        [ProtoMember(36)]
        public string last_login_ip;

        [ProtoMember(37)]
        public int last_login_time;

        [ProtoMember(38)]
        public int level;

        [ProtoMember(39)]
        public int love;

        [ProtoMember(40)]
        public int max_energy;

        [ProtoMember(41)]
        public int mp;

        [ProtoMember(42)]
        public int mp_lim;

        [ProtoMember(43)]
        public int newstep;

        [ProtoMember(44)]
        public string nickname;

        [ProtoMember(45)]
        public int online_time;

        [ProtoMember(46)]
        public int penetration;

        [ProtoMember(47)]
        public int prev_login_time;

        [ProtoMember(48)]
        public int qjq_anti;

        [ProtoMember(49)]
        public int reg_time;

        [ProtoMember(50)]
        public int relive_times;

        [ProtoMember(51)]
        public int reload_speed;

        [ProtoMember(52)]
        public int sdq_anti;

        [ProtoMember(53)]
        public int sex;

        [ProtoMember(54)]
        public int skill_cd;

        [ProtoMember(55)]
        public int skill_effct_delay;

        [ProtoMember(56)]
        public int skill_effect_anti;

        [ProtoMember(57)]
        public int skill_tigger;

        [ProtoMember(58)]
        public int sn;

        [ProtoMember(59)]
        public int speed;

        [ProtoMember(60)]
        public int status;

        [ProtoMember(61)]
        public int ten;

        /// <summary>
        /// tired (tag 62) and tried (tag 64) are distinct fields, each with its own tag. Neither is
        /// an alias of the other.
        /// </summary>
        [ProtoMember(62)]
        public int tired;

        [ProtoMember(63)]
        public int tjbq_anti;

        [ProtoMember(64)]
        public int tried;

        [ProtoMember(65)]
        public int tried_time;

        [ProtoMember(66)]
        public int vip;

        [ProtoMember(67)]
        public int vip_time;

        [ProtoMember(68)]
        public int weapon_speed;

        [ProtoMember(69)]
        public int wxcfq_anti;

        /// <summary>
        /// weapon is appended after wxcfq_anti at tag 70, outside the rough alphabetical order. Any
        /// new field needs tag 71 or higher so that older saved data stays readable.
        /// </summary>
        [ProtoMember(70)]
        public string weapon;
    }
}
