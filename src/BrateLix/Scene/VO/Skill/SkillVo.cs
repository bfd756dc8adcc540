/*
 * Defines skill data loaded through protobuf-net. SkillVo holds a skill's static fields plus a
 * table of LevelVo keyed from 1, and tracks the current level at runtime. LevelVo carries
 * per-level costs and stat values and builds a cost text. BuffEffectVO turns a comma-separated
 * position into a Vector3. BufferVO ties a skill and one of its levels to timing values, while
 * ConditionVo and FlySkillVo are plain holders. buffPos, itrptIds and consume parse or look up
 * data on first read and cache it, so later edits to the source values go unseen.
 */
using System.Collections.Generic;
using ProtoBuf;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;

namespace BrateLix.Scene.VO.Skill {

    public class BeiDongSKillVo {
    }

    [ProtoContract]
    public class BuffEffectVO {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public string pos = string.Empty;
        /// <summary>
        /// Guard for buffPos: non-null once pos has been split, and set before parsing, so pos is
        /// never read again.
        /// </summary>
        private string[] posArr;
        private UnityEngine.Vector3 _pos = UnityEngine.Vector3.zero;
        /// <summary>
        /// Parses only on the first read. With exactly three comma parts, "1,2.5,0" gives (1, 2.5,
        /// 0); any other count leaves Vector3.zero. float.Parse follows the current culture and
        /// throws on text it cannot read.
        /// </summary>
        public UnityEngine.Vector3 buffPos {//角色身上的Buff位置，游戏中效果显示位置
            get {
                if (posArr == null) {
                    posArr = pos.Split(',');
                    if (posArr.Length == 3) {
                        _pos.x = float.Parse(posArr[0]);
                        _pos.y = float.Parse(posArr[1]);
                        _pos.z = float.Parse(posArr[2]);
                    }
                }
                return _pos;
            }
        }
    }

    public class BufferVO {

        public LevelVo levelVo;
        public SkillVo skillvo;
        public int type;
        public int time;
        public float gettime;
        public int skillid;

    }

    public class ConditionVo {
        /// <summary>
        /// 等级限制
        /// </summary>
        public int lv;
        public int culture;
        public int coin;

    }

    public class FlySkillVo {
        public int level;//技能的等级
        public int range;//技能的范围
    }
    /// <summary>
    /// Per-level costs and stats of a skill; tags 17 and 20 are not used, and goods is untagged.
    /// </summary>
    [ProtoContract]
    public class LevelVo {
        [ProtoMember(1)]
        public int id = 0;
        //玩家等级要求
        [ProtoMember(2)]
        public int playerLevel;
        //升级所需铜钱
        [ProtoMember(3)]
        public int gold;
        [ProtoMember(4)]
        public int cd = 0;

        //消耗 类型 是对象类型 货币类型
        [ProtoMember(5)]
        public int consumeType = 0;
        [ProtoMember(6)]
        public int goodsid = 0;
        [ProtoMember(7)]
        public int count = 0;

        [ProtoMember(8)]
        public float att = 0;           //攻击力
        [ProtoMember(9)]
        public int hp = 0;               //生命值

        [ProtoMember(10)]
        public int mp = 0;               //魔法值
        [ProtoMember(11)]
        public int hurt = 0;             //伤害
        [ProtoMember(12)]
        public float ten = 0;          //韧性
        [ProtoMember(13)]
        public float crit = 0;         //暴击   
        [ProtoMember(14)]
        public float def = 0;          //防御力
        [ProtoMember(15)]
        public float crit_hurt = 0;    //暴击伤害值
        [ProtoMember(16)]
        public float hit = 0;          //命中 
        [ProtoMember(18)]
        public float dodge = 0;        //闪避
        [ProtoMember(19)]
        public float speed = 0;        //移动速度

        [ProtoMember(21)]
        public string deatil;     //描述
        [ProtoMember(22)]
        public int monsterId = 0;      //怪物ID

        /*增幅类型策划把所有的移到 effect*/
        [ProtoMember(23)]
        public float pre_hp = 0;        //增加血量/
        [ProtoMember(24)]
        public float pre_hurt = 0;      //增加伤害比
        [ProtoMember(25)]
        public float pre_crit = 0;      //增加暴击
        [ProtoMember(26)]
        public float pre_ten = 0;       //增加韧性
        [ProtoMember(27)]
        public float pre_def = 0;       //增加防御
        [ProtoMember(28)]
        public float pre_hit = 0;       //增加命中
        [ProtoMember(29)]
        public float pre_dodge = 0;     //增加闪避
        [ProtoMember(30)]
        public float penetration;//穿透
        [ProtoMember(31)]
        public int condition = 0;
        [ProtoMember(32)]
        public float result = 0;
        public LevelVo() {
           
        }

        /// <summary>
        /// Untagged cache for the consume lookup; it is not cleared when goodsid changes.
        /// </summary>
        public GoodsBasic goods;
        /// <summary>
        /// Type 1 looks the goods up by goodsid when goods is null and yields its name with count.
        /// A null lookup falls through to the no-cost text and is retried on the next read. Type 2
        /// reports stamina with count, and any other type gives the no-cost text.
        /// </summary>
        public string consume {
            get {
                switch (consumeType) {
                    case 1:
                        if (goods == null) {
                            goods = GoodsListManage.Instance.getBasicGood(goodsid);
                        }
                        if (goods != null) {
                            return "消耗" + goods.goods_name + " : " + count;
                        }
                        break;
                    case 2:
                        return "消耗体力 : " + count;
                }
                return "无消耗";
            }
        }
    }

    [ProtoContract]
    public class SkillVo {
        [ProtoMember(1)]
        public int skill_id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public int target;
        [ProtoMember(4)]
        public int mod;
        [ProtoMember(5)]
        public int area;
        [ProtoMember(6)]
        public float attarea;
        [ProtoMember(7)]
        public int acttype;
        [ProtoMember(8)]
        public int type;
        [ProtoMember(9)]
        public string icon = string.Empty;
        /// <summary>
        /// 施放间隔时间
        /// </summary>
        [ProtoMember(10)]
        public int setCd;
        /// <summary>
        /// 起效时间
        /// </summary>
        [ProtoMember(11)]
        public int effectCd;
        /// <summary>
        /// Level table keyed 1..Count; nextLevel and getLevelVo both rely on the keys running from
        /// 1 without gaps.
        /// </summary>
        [ProtoMember(12)]
        public Dictionary<int, LevelVo> levs;
        [ProtoMember(13)]
        public int skillType;
        /// <summary>
        /// 动作ID
        /// </summary>
        [ProtoMember(14)]
        public int actid;
        /// <summary>
        /// 受击状态
        /// </summary>
        [ProtoMember(15)]
        public int hitid;
        [ProtoMember(16)]
        public int interrupt;
        [ProtoMember(17)]
        public float range = 1f;
        [ProtoMember(18)]
        public int mobile;
        [ProtoMember(19)]
        public float radius;
        /// <summary>
        /// 飞行速度（像素/秒）
        /// </summary>
        [ProtoMember(20)]
        public float flyspeed;
        /// <summary>
        /// ‘播放次数
        /// </summary>
        [ProtoMember(21)]
        public int number;

        [ProtoMember(22)]
        public int itrptHit;

        /// <summary>
        /// The text "0" means no interrupt ids, and itrptIds then returns null.
        /// </summary>
        [ProtoMember(23)]
        public string itrpthitIds = "0";
        private string[] _itrptIds;

        /// <summary>
        /// 特效ID
        /// </summary>
        [ProtoMember(24)]
        public int buffEffect;
        [ProtoMember(25)]
        public int resistance;

        [ProtoMember(28)]
        public int jump;

        /// <summary>
        /// The fields from here on are untagged runtime state and stay at their defaults after
        /// deserializing.
        /// </summary>
        public int id;
        /// <summary>
        /// 技能功能状态 0未开  1 已开
        /// </summary>
        public int status;
        public bool isOpen;
        public int level = 1;
        /// <summary>
        /// 下级不存在的时候返回自己等级
        /// </summary>
        public int nextLevel {
            // With levs.Count 3, level 2 gives 3 and level 3 gives 3; a null levs throws here.
            get {
                if (level + 1 <= levs.Count) {
                    return level + 1;
                }
                return level;
            }
        }
        /// <summary>
        /// Splits itrpthitIds on commas on the first read and caches the array, so "3,5" gives two
        /// entries. While the text is "0" it returns null and checks again on each read.
        /// </summary>
        public string[] itrptIds {
            get {
                if (_itrptIds == null && itrpthitIds != "0") {
                    _itrptIds = itrpthitIds.Split(',');
                }
                return _itrptIds;
            }
        }
        /// <summary>
        /// Entry for the current level, or null when level is outside 1..levs.Count.
        /// </summary>
        public LevelVo levelVo() {
            return getLevelVo(level);
        }

        /// <summary>
        /// Bounds come from the count, not the keys, and the dictionary indexer throws
        /// KeyNotFoundException for a key it lacks, so keys must be 1..Count without gaps.
        /// </summary>
        public LevelVo getLevelVo(int nlevel) {
            if (nlevel < 1 || nlevel > levs.Count) {
                return null;
            }
            return levs[nlevel];
        }

        /// <summary>
        /// Copies the static fields into a new SkillVo but shares the same levs dictionary, so
        /// edits to a level entry show in both. jump, id, status, isOpen and level are not copied,
        /// so the clone starts at level 1. Its itrptIds cache is rebuilt on first read.
        /// </summary>
        public SkillVo Clone() {
            SkillVo skillvo = new SkillVo();
            skillvo.skill_id = skill_id;
            skillvo.acttype = acttype;
            skillvo.area = area;
            skillvo.attarea = attarea;
            skillvo.effectCd = effectCd;
            skillvo.icon = icon;
            skillvo.mod = mod;
            skillvo.name = name;
            skillvo.setCd = setCd;
            skillvo.target = target;
            skillvo.type = type;
            skillvo.skillType = skillType;
            skillvo.actid = actid;
            skillvo.hitid = hitid;
            skillvo.interrupt = interrupt;
            skillvo.mobile = mobile;
            skillvo.radius = radius;
            skillvo.range = range;
            skillvo.flyspeed = flyspeed;
            skillvo.number = number;
            skillvo.itrptHit = itrptHit;
            skillvo.itrpthitIds = itrpthitIds;
            skillvo.buffEffect = buffEffect;
            skillvo.resistance = resistance;
            skillvo.name = name;
            skillvo.levs = levs;
            return skillvo;
        }
    }
}
