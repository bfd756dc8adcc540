/*
 * Extends LiveThingVo with a player's currencies, stamina, combat stats, gear ids, rankings and
 * VIP level, plus nested avatar, weapon, equipment-attribute, goods and skill holders created with
 * each instance. Six stats (def, crit, attack, att_distan, bullet_num, crit_hurt) live in
 * underscore fields. Their properties add randNum on write and subtract it on read, so a property
 * returns what was assigned only while randNum stays the same between the two calls. NPCVo fixes
 * randNum at 0, so there those fields hold the plain values.
 */
using BrateLix.Scene.VO.Skill;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.VO.Player {

    public class PlayerBaseVo : LiveThingVo {

        public PlayerBaseVo() {
      
        }
        public int gold;
        public int cash;
        public int career;
        public int cell_num;
        public int sex;
        public int tried;//作战资源体力
        public int energy;//冷却体力
        public int max_energy;//体力最大值
        public int energy_time;//冷却时间 以秒为单位
      
        public int _def;//防御力
        public int hit;//命中 无用
        public int dodge;//闪避 无用
        public int _crit;//暴击
        public int anti_crit;//抗暴
        public int ten;//韧性无用

        public float speed;//移动速度

        public int _attack;//攻击
        private float _weapon_speed;//攻击速度
        public int _att_distan;//攻击距离
        public float penetration;//穿透
        public float ant_penetration;//抗穿透
        public int _bullet_num;//一次射出的步枪子弹数量
        public int reload_speed;//换子弹速度
        public float _crit_hurt;//暴击伤害值

        public float exp_get;//经验加成
        public float euip_drop;//装备掉落率
        public float glod_get;//金钱加成

        public float skill_cd;//增幅技能cd
        public float skill_effct_delay;
        public float skill_tigger;//减幅触发概率

        public float skill_effect_anti;//受控抵抗减幅延时效果几率
        public float tjbq_anti;//铁甲抗
        public float wxcfq_anti;//无敌炮 抗随机移动无效
        public float sdq_anti;//闪电抗减速

        public float jjbq_anti;//禁锢抗
        public float cfq_anti;//伤害削减 抗无敌炮合并
        public float qjq_anti;//枪绝抗
        public int newstep = 0;

        //爱情属性
        public int love = 0;

        public PlayerAvatarVo avatarVo = new PlayerAvatarVo();
        public PlayerWeaponVo weaponVo = new PlayerWeaponVo();
        /// <summary>
        /// Kept apart from the base stats; allAttack is the member here that sums the two.
        /// </summary>
        public PlayerAttributeVo attributeVo = new PlayerAttributeVo();//装备增加的属性
        public List<GoodsInfo> goodsList = new List<GoodsInfo>();
        public List<SkillVo> skillList = new List<SkillVo>();//技能
       
        public int honour;
        public int arena_score;//竞技场积分
        public int arena_rank;
        public int arena_max_num;//竞技场最大排名

        /// <summary>
        /// With randNum 7, setting def to 100 stores 107 in _def and reading gives 100 again; if
        /// randNum becomes 3 before the read, def reads 104.
        /// </summary>
        public int def//详细防御力
        {
            get {
                return _def - randNum;
            }
            set {
                _def = value + randNum;
            }
        }
        public int crit//详细暴击
        {
            get {
                return _crit - randNum;
            }
            set {
                _crit = value + randNum;
            }
        }
        public int attack//详细攻击
        {
            get {
                return _attack - randNum;
            }
            set {
                _attack = value + randNum;
            }
        }

        /// <summary>
        /// Not offset by randNum: reads return 60 divided by the stored value, so 120 reads back
        /// 0.5, and an unset 0 reads as infinity.
        /// </summary>
        public float weapon_speed {
            get {
                return 60 / _weapon_speed;
            }
            set {
                _weapon_speed = value;
            }
        }
        public int att_distan {
            get {
                return _att_distan - randNum;
            }
            set {
                _att_distan = value + randNum;
            }
        }
        public int bullet_num {
            get {
                return _bullet_num - randNum;
            }
            set {
                _bullet_num = value + randNum;
            }
        }
        /// <summary>
        /// Offset by randNum like the int stats, with the int converted to float for the addition
        /// and subtraction.
        /// </summary>
        public float crit_hurt {
            get {
                return _crit_hurt - randNum;
            }
            set {
                _crit_hurt = value + randNum;
            }
        }
        public int vipLevel;
        public int gunBodyId;//枪身ID
        public int buttstockId;//枪托ID
        public int finderAdapterId;//瞄具ID
        public int cartridgeId;//弹夹Id
        public int mufflerId;//消音器Id
        public int guardTimberId;//护木ID
        public int saggingId;//吊带ID
        public int defCloth;//基本装备ID
        public int _cloth;//基本装备ID
        public int xslb;

        public bool isVip {
            get {
                return vipLevel > 0;
            }
        }

        /// <summary>
        /// Both VIP flags derive from vipLevel alone: 5 or above counts as top level, and 0 or
        /// below is not VIP.
        /// </summary>
        public bool isVipTopLevel {
            get {
                return vipLevel >= 5;
            }
        }

        /// <summary>
        /// A zero _cloth means no override, so defCloth is returned; assigning 0 restores that
        /// fallback.
        /// </summary>
        public int Cloth {
            get {
                if (_cloth == 0) {
                    return defCloth;
                }
                return _cloth;
            }

            set {
                _cloth = value;
            }
        }

        /// <summary>
        /// Sums the equipment bonus with the randNum-corrected base attack; 30 from attributeVo
        /// plus an attack of 100 gives 130.
        /// </summary>
        public int allAttack {
            get {
                return attributeVo.attack + attack;
            }
        }
    }
}
