/*
 * Holds the equipment and player configuration tables. Each is loaded by
 * ConfigLoadManager.LoadTable from its own file and keyed by an int or by a string of numbers
 * joined with underscores. Every lookup goes through Get, so a missing key, or a call made before
 * InitData, gives null for a record or 0 for the unload cost. The Reset methods reload single
 * tables on demand, and InitData uses them for the first load too. The equipment part turns
 * GoodsInfo records from GoodsListManage into EquipVO objects, building fresh objects on each
 * call.
 */
using BrateLix.Core;
using System.Collections.Generic;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 装备配置：强化、升星、打磨、镶孔、分解、合成、掉落属性，以及玩家等级与 VIP 表
    /// </summary>
    public class EquipManager
    {
        /// <summary>材料类物品类型</summary>
        public const int MATERIAL_TYPE = 4;
        /// <summary>强化等级上限</summary>
        public const int MAX_STRAN_LEVEL = 100;

        private static readonly EquipManager _instance = new EquipManager();
        public static EquipManager Instance { get { return _instance; } }

        /// <summary>
        /// Every table is null until InitData runs, and Get allows for that.
        /// </summary>
        private Dictionary<string, StrengthVO> _strengthDic;
        private Dictionary<string, EquiStarVO> _equiStarDic;
        private Dictionary<string, EquipPolishVO> _polishDic;
        private Dictionary<string, EquipPolishStarVO> _polishStarDic;
        private Dictionary<string, EquipPolishPropertiesVO> _polishPropertiesDic;
        private Dictionary<int, EquipHoleVO> _holeDic;
        private Dictionary<int, int> _weaponUnloadCostDic;
        private Dictionary<string, DeComposeEquipVO> _deComposeDic;
        private Dictionary<int, MaterialComposeVO> _materialComposeDic;
        private Dictionary<string, EquipUpStarProVO> _upStarProDic;
        private Dictionary<string, DropEquipConfigVO> _dropEquipConfigDic;
        private Dictionary<string, DropEquipProValueVO> _dropEquipProValueDic;
        private Dictionary<int, MPlayerLevelAndExp> _levelExpDic;
        private Dictionary<int, PlayerLevelVO> _playerLevelDic;
        private Dictionary<int, MaxAttributeVO> _maxAttributeDic;
        private Dictionary<int, VIPVO> _vipDic;

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            // The first load goes through the same Reset methods used for later reloads, so both
            // read the same files.
            ResetStrengthConfig();
            ResetEquiStarConfig();
            ResetEquipPolishConfig();
            ResetDeComposeEquipConfig();
            ResetMaterialComposeConfig();
            // These tables have no Reset method; they are read only here and change only when
            // InitData runs again.
            _holeDic = ConfigLoadManager.Instance.LoadTable<int, EquipHoleVO>("equiphole.txt");
            _weaponUnloadCostDic = ConfigLoadManager.Instance.LoadTable<int, int>("weaponunloadcost.txt");
            _upStarProDic = ConfigLoadManager.Instance.LoadTable<string, EquipUpStarProVO>("equipupstarpro.txt");
            _dropEquipConfigDic = ConfigLoadManager.Instance.LoadTable<string, DropEquipConfigVO>("dropequipconfig.txt");
            _dropEquipProValueDic = ConfigLoadManager.Instance.LoadTable<string, DropEquipProValueVO>("dropequipprovalue.txt");
            _levelExpDic = ConfigLoadManager.Instance.LoadTable<int, MPlayerLevelAndExp>("playerlevelexp.txt");
            _playerLevelDic = ConfigLoadManager.Instance.LoadTable<int, PlayerLevelVO>("playerlevel.txt");
            _maxAttributeDic = ConfigLoadManager.Instance.LoadTable<int, MaxAttributeVO>("maxattribute.txt");
            _vipDic = ConfigLoadManager.Instance.LoadTable<int, VIPVO>("vip.txt");
        }

        /// <summary>
        /// Returns default(V) when the table is null or lacks the key. That is null for records and
        /// 0 for GetWeaponUnloadCost, so a star missing from the table reads like a free unload.
        /// </summary>
        private static V Get<K, V>(Dictionary<K, V> dic, K key)
        {
            V vo = default(V);
            if (dic != null)
                dic.TryGetValue(key, out vo);
            return vo;
        }

        #region 重新读取（本地逻辑会改动配置对象，用前重读）
        /// <summary>
        /// Each reload builds a new dictionary. A caller still holding a record from an earlier
        /// load keeps that earlier object.
        /// </summary>
        public void ResetStrengthConfig()
        {
            _strengthDic = ConfigLoadManager.Instance.LoadTable<string, StrengthVO>("strength.txt");
        }

        public void ResetEquiStarConfig()
        {
            _equiStarDic = ConfigLoadManager.Instance.LoadTable<string, EquiStarVO>("equipstar.txt");
        }

        public void ResetEquipPolishConfig()
        {
            _polishDic = ConfigLoadManager.Instance.LoadTable<string, EquipPolishVO>("equippolish.txt");
            _polishStarDic = ConfigLoadManager.Instance.LoadTable<string, EquipPolishStarVO>("equippolishstar.txt");
            _polishPropertiesDic = ConfigLoadManager.Instance.LoadTable<string, EquipPolishPropertiesVO>("equippolishproperties.txt");
        }

        public void ResetDeComposeEquipConfig()
        {
            _deComposeDic = ConfigLoadManager.Instance.LoadTable<string, DeComposeEquipVO>("decomposeequip.txt");
        }

        public void ResetMaterialComposeConfig()
        {
            _materialComposeDic = ConfigLoadManager.Instance.LoadTable<int, MaterialComposeVO>("materialcompose.txt");
        }
        #endregion

        #region 配置查询
        /// <summary>强化，键 type_subtype_level</summary>
        public StrengthVO GetStrengthVO(string key) { return Get(_strengthDic, key); }
        /// <summary>升星，键 goods_id_star</summary>
        public EquiStarVO GetEquiStarVO(string key) { return Get(_equiStarDic, key); }
        /// <summary>打磨，键 type_quality</summary>
        public EquipPolishVO GetEquipPolish(string key) { return Get(_polishDic, key); }
        /// <summary>打磨星级，键 type_star</summary>
        public EquipPolishStarVO GetEquipPolishStar(string key) { return Get(_polishStarDic, key); }
        /// <summary>打磨属性，键 type_quality_property</summary>
        public EquipPolishPropertiesVO GetEquipPolishPropertiesVO(string key) { return Get(_polishPropertiesDic, key); }
        /// <summary>镶孔，键为孔序号</summary>
        public EquipHoleVO GetEquipHoleVO(int hole) { return Get(_holeDic, hole); }
        /// <summary>卸下武器的金币花费，按星级</summary>
        public int GetWeaponUnloadCost(int star) { return Get(_weaponUnloadCostDic, star); }
        /// <summary>分解，键 type_subtype_star</summary>
        public DeComposeEquipVO GetDeComposeEquipVO(string key) { return Get(_deComposeDic, key); }
        /// <summary>材料合成，键为材料 goods_id</summary>
        public MaterialComposeVO GetMaterialComposeVO(int goods_id) { return Get(_materialComposeDic, goods_id); }
        /// <summary>升星随机属性，键 type_star</summary>
        public EquipUpStarProVO GetEquipUpStarProVO(string key) { return Get(_upStarProDic, key); }
        /// <summary>掉落装备随机属性条数，键 type_star</summary>
        public DropEquipConfigVO GetDropEquipConfigVO(string key) { return Get(_dropEquipConfigDic, key); }
        /// <summary>掉落装备属性取值，键 type_star_property</summary>
        public DropEquipProValueVO GetDropEquipProValueVO(string key) { return Get(_dropEquipProValueDic, key); }
        /// <summary>玩家等级经验</summary>
        public MPlayerLevelAndExp GetMPlayerLevelAndExp(int level) { return Get(_levelExpDic, level); }
        /// <summary>玩家等级奖励</summary>
        public PlayerLevelVO GetPlayerLevelVO(int level) { return Get(_playerLevelDic, level); }
        /// <summary>等级属性上限</summary>
        public MaxAttributeVO GetMaxAttributeVO(int level) { return Get(_maxAttributeDic, level); }
        /// <summary>VIP 等级</summary>
        public VIPVO GetVIPVO(int vip) { return Get(_vipDic, vip); }
        #endregion

        #region 玩家装备
        /// <summary>是否穿戴类物品（材料类不是）</summary>
        public bool isEquip(int type)
        {
            // Type 4 is excluded as material, and 0 or below counts as no item: type 1 gives true,
            // while types 4 and 0 give false.
            return type > 0 && type != MATERIAL_TYPE;
        }

        /// <summary>由物品信息生成装备数据</summary>
        public EquipVO GetEquipByGoodsInfo(GoodsInfo info)
        {
            // A null record gives null, which GetEquipById passes on whenever getGoodsInfo returns
            // null.
            if (info == null)
                return null;
            EquipVO vo = new EquipVO();
            vo.basicId = info.goods_id;
            // basicId is set before loadBasic is called, so loadBasic sees this goods id.
            // CopyFields runs last, so any field that both write ends up with the GoodsInfo value.
            vo.loadBasic();
            GoodsListManage.CopyFields(info, vo);
            return vo;
        }

        /// <summary>按物品实例 id 取玩家装备</summary>
        public EquipVO GetEquipById(int id)
        {
            return GetEquipByGoodsInfo(GoodsListManage.Instance.getGoodsInfo(id));
        }

        /// <summary>背包中的装备</summary>
        public List<EquipVO> GetEquipList()
        {
            List<EquipVO> list = new List<EquipVO>();
            // Order follows the backpack dictionary's enumeration, and each call builds new
            // EquipVO objects.
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                // Materials and items with type 0 or less are left out.
                if (isEquip(info.type))
                    list.Add(GetEquipByGoodsInfo(info));
            }
            return list;
        }

        /// <summary>可带进副本的道具（药品）</summary>
        public List<EquipVO> GetFightDaoJu()
        {
            List<EquipVO> list = new List<EquipVO>();
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                // Every backpack item, materials included, is converted before the isMedicinal
                // filter is applied.
                EquipVO vo = GetEquipByGoodsInfo(info);
                if (vo.isMedicinal())
                    list.Add(vo);
            }
            return list;
        }

        /// <summary>主武器（穿戴中的枪身）</summary>
        public EquipVO GetMainWeapon()
        {
            // The worn list is searched by type id, not instance id, and the first record with
            // that goods_id wins.
            int gunBodyId = RoleManager.Instance.roleBaseInfo.gunBodyId;
            foreach (GoodsInfo info in GoodsListManage.Instance.CurEquipGoodsList.Values)
            {
                if (info.goods_id == gunBodyId)
                    return GetEquipByGoodsInfo(info);
            }
            // When nothing worn matches, this falls back to a record made from the type id alone.
            return GetEquipByGoodsInfo(GoodsListManage.Instance.MakeGoodsInfoByTypeId(gunBodyId));
        }
        #endregion
    }
}
