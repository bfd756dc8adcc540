/**
 * 攻击者自身数据
 * */

namespace BrateLix.Scene.VO.Player {

    /// <summary>
    /// Plain stat bundle; PlayerBaseVo holds one as attributeVo, and allAttack there adds this
    /// attack to the player's own.
    /// </summary>
    public class PlayerAttributeVo {

        public int hp;//血量
        public int tried;//体力
        public int def;//防御力
        public int hit;//命中
        public int dodge;//闪避
        public int crit;//暴击
        public int ten;//韧性
        public int speed;//移动速度

        public int attack;//攻击
        /// <summary>
        /// Read only through weapon_speed, which converts it on the way out.
        /// </summary>
        private float _weapon_speed;//攻击速度
        public int att_distan;//攻击距离
        public float penetration;//穿透
        public float ant_penetration;//抗穿透
        public int bullet_num;//一次射出的步枪子弹数量
        public int reload_speed;//换子弹速度
        public float crit_hurt;//暴击伤害值

        public float exp_get;//经验加成
        public float euip_drop;//装备掉落率
        public float glod_get;//金钱加成

        public float skill_cd;
        public float skill_effct_delay;
        public float skill_tigger;

        public float skill_effect_anti;
        public float tjbq_anti;//铁甲抗
        public float wxcfq_anti;//无敌炮
        public float sdq_anti;//闪电抗

        public float jjbq_anti;
        public float cfq_anti;
        public float qjq_anti;
        //爱情属性
        public int love;

        /// <summary>
        /// Reads return 60 divided by the stored value, so assigning 120 reads back 0.5; the unset
        /// default of 0 reads as positive infinity because this is float division.
        /// </summary>
        public float weapon_speed {
            get {
                return 60 / _weapon_speed;
            }
            set {
                _weapon_speed = value;
            }
        }
    }
}
