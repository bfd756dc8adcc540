/*
 * Global store for the main character's session data: login account, chosen server and one
 * PlayerBaseVo that is updated in place. setRoleBaseInfo copies every field PlayerBaseVo itself
 * declares from the server's object by reflection, then assigns the combat and level values by
 * hand, puts the locally set default cloth back and raises the update event. CloneMainProperties
 * takes a shallow snapshot for before-and-after comparisons, and ResetPlayerData refills hp.
 */
using System.Reflection;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 主角数据：账号、所选服务器、角色基础信息
    /// </summary>
    public class RoleManager
    {
        /// <summary>
        /// Created eagerly on first use of the type; every caller shares this one instance.
        /// </summary>
        private static readonly RoleManager _instance = new RoleManager();
        public static RoleManager Instance { get { return _instance; } }

        /// <summary>登录账号</summary>
        public AccountInfoVo AccountInfo = new AccountInfoVo();
        /// <summary>当前服务器</summary>
        public ServerInfoVo currentServer = new ServerInfoVo();
        /// <summary>主角信息：服务器数据原地刷新，各处持有的引用一直有效</summary>
        public PlayerBaseVo roleBaseInfo = new PlayerBaseVo();
        /// <summary>主角信息刷新事件</summary>
        public DelegateEvent OnMainRoleInfoUpdateDelegateEvent;

        /// <summary>
        /// Kept apart from roleBaseInfo so setRoleBaseInfo can restore it after the server data
        /// overwrites it.
        /// </summary>
        private int _defCloth;

        /// <summary>职业默认衣服</summary>
        public int defCloth
        {
            get { return _defCloth; }
            // The setter also writes through to the current role data.
            set { _defCloth = value; roleBaseInfo.defCloth = value; }
        }

        /// <summary>装备附加属性</summary>
        public PlayerAttributeVo AttributeVo { get { return roleBaseInfo.attributeVo; } }

        /// <summary>总攻击（自身 + 装备）</summary>
        public int attack { get { return roleBaseInfo.allAttack; } }

        /// <summary>
        /// 服务器返回的玩家信息写入 roleBaseInfo（id 由 pid 单独下发，保留）
        /// </summary>
        public void setRoleBaseInfo(PlayerBaseVo info)
        {
            PlayerBaseVo vo = roleBaseInfo;
            // DeclaredOnly limits the loop to fields PlayerBaseVo itself declares; inherited
            // fields keep their old values unless assigned below.
            foreach (FieldInfo f in typeof(PlayerBaseVo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(vo, f.GetValue(info));
            }
            //带随机偏移的属性按值复制
            vo.def = info.def;
            vo.crit = info.crit;
            vo.attack = info.attack;
            vo.att_distan = info.att_distan;
            vo.bullet_num = info.bullet_num;
            vo.crit_hurt = info.crit_hurt;
            vo.name = info.name;
            vo.level = info.level;
            vo.exp = info.exp;
            vo.maxExp = info.maxExp;
            vo.hp = info.hp;
            vo.maxHp = info.maxHp;
            // The locally set default cloth wins over whatever the server object carried.
            vo.defCloth = _defCloth;
            // Subscribers are told only after every value has been written.
            if (OnMainRoleInfoUpdateDelegateEvent != null)
                OnMainRoleInfoUpdateDelegateEvent();
        }

        /// <summary>
        /// 复制一份主角属性（比较换装前后数值用）
        /// </summary>
        public PlayerBaseVo CloneMainProperties()
        {
            // MemberwiseClone is a shallow copy: value fields are copied, but reference-typed
            // fields still point to the same objects as roleBaseInfo.
            return (PlayerBaseVo)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(roleBaseInfo, null);
        }

        /// <summary>
        /// 进入战斗区域前重置角色：血量回满
        /// </summary>
        public void ResetPlayerData()
        {
            // Refills hp to maxHp; nothing else is reset.
            roleBaseInfo.hp = roleBaseInfo.maxHp;
        }
    }
}
