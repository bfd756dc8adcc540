/*
 * Plain data for one item the player owns, as sent by the server: identity, location, stack count,
 * rolled combat stats, resistances, upgrade counters, and pipe-separated strings for attached
 * parts and socketed item instances. GoodsLocation takes its backpack value from
 * GoodsListManage.IN_BACKPACK, so the two names always compare equal.
 */
namespace BrateLix.Scene.VO.BackPack {

    /// <summary>
    /// 玩家拥有的一件物品（服务器 goods 数据）
    /// </summary>
    public class GoodsInfo {
        public int id;//物品实例 id
        public int goods_id;
        public string name = string.Empty;
        public int location;//GoodsLocation
        public int type;
        public int subtype;
        public int num;
        /// <summary>
        /// parts lists goods type ids, while holes below lists item instance ids.
        /// </summary>
        public string parts = string.Empty;//已装部件 goods_id|goods_id
        public int hp;
        public int mp;
        public int level;
        public int attack;
        public int def;
        public int hit;
        public int dodge;
        public int crit;
        public int ten;
        public int speed;
        public int weapon_speed;
        public int att_distan;
        public int penetration;
        public int ant_penetration;
        public int bullet_num;
        public int reload_speed;
        public int crit_hurt;
        public int exp_get;
        public int euip_drop;
        public int glod_get;
        public int skill_cd;
        public int skill_effct_delay;
        public int skill_tigger;
        public int skill_effect_anti;
        public int tjbq_anti;
        public int wxcfq_anti;
        public int sdq_anti;
        public int jjbq_anti;
        public int cfq_anti;
        public int qjq_anti;
        public int star;
        public int isUpStar;
        public int quality;
        public int energy;
        public int stren_num;//强化次数
        public int polish_num;
        public int exp;
        public int max_exp;
        public int motility;
        public string holes = string.Empty;//镶嵌的物品实例 id，id|id|0|0
        public string polishPro = string.Empty;
        public string newPolishPro = string.Empty;
        public string randPro = string.Empty;
        public int tired;
        public int skillId;
    }

    /// <summary>
    /// 物品位置（GoodsInfo.location）
    /// </summary>
    public class GoodsLocation {
        /// <summary>
        /// Defined from GoodsListManage's constant, so a location check against either name gives
        /// the same result.
        /// </summary>
        public const int BackPack = BrateLix.Scene.BackPack.GoodsListManage.IN_BACKPACK;//背包中
    }
}
