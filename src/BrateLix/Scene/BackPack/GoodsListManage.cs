/*
 * Keeps three configuration tables loaded from text files, plus the player's owned goods keyed by
 * instance id. InitData should run before any lookup; until then the lookups search empty
 * dictionaries and return null. Server changes arrive through UpdateGoods, which fills in type,
 * subtype and name from the goods config and then stores or removes the entry. The location views
 * and the count, search and equip checks scan the owned goods on every call. MakeGoodsInfoByTypeId
 * builds display entries from config by reflective field copying, and UpdateTuJian writes claim
 * status into the loaded codex entries.
 */
using BrateLix.Core;
using System;
using System.Collections.Generic;
using System.Reflection;
using BrateLix.Scene.TrainCamp;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;
using BralaVio.FightCorpse.VO.Equip;

namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 物品配置（goods.txt、equipproperty.txt、tujian.txt）与玩家的物品
    /// </summary>
    public class GoodsListManage
    {
        /// <summary>穿戴中</summary>
        public const int ON_EQUIP = 1;
        /// <summary>背包中</summary>
        public const int IN_BACKPACK = 4;

        private static readonly GoodsListManage _instance = new GoodsListManage();
        public static GoodsListManage Instance { get { return _instance; } }

        /// <summary>
        /// The initial empty dictionaries make lookups return null instead of throwing before
        /// InitData. InitData replaces them with whatever LoadTable returns.
        /// </summary>
        private Dictionary<int, GoodsBasic> _basicDic = new Dictionary<int, GoodsBasic>();
        private Dictionary<string, EquipPropertyVo> _equipPropertyDic = new Dictionary<string, EquipPropertyVo>();
        private Dictionary<string, TuJianVO> _tuJianDic = new Dictionary<string, TuJianVO>();
        /// <summary>
        /// Keyed by instance id, not goods_id, so several entries can share one goods_id.
        /// </summary>
        private Dictionary<int, GoodsInfo> _goodsList = new Dictionary<int, GoodsInfo>();

        /// <summary>训练中的物品</summary>
        public List<TrainGoodsVO> trainGoodsList = new List<TrainGoodsVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            _basicDic = ConfigLoadManager.Instance.LoadTable<int, GoodsBasic>("goods.txt");
            _equipPropertyDic = ConfigLoadManager.Instance.LoadTable<string, EquipPropertyVo>("equipproperty.txt");
            _tuJianDic = ConfigLoadManager.Instance.LoadTable<string, TuJianVO>("tujian.txt");
        }

        /// <summary>物品基础配置</summary>
        public GoodsBasic getBasicGood(int goods_id)
        {
            GoodsBasic basic;
            _basicDic.TryGetValue(goods_id, out basic);
            return basic;
        }

        /// <summary>玩家全部物品（物品实例 id 为键）</summary>
        public Dictionary<int, GoodsInfo> GoodsList { get { return _goodsList; } }

        /// <summary>穿戴中的物品</summary>
        public Dictionary<int, GoodsInfo> CurEquipGoodsList { get { return GetByLocation(ON_EQUIP); } }

        /// <summary>背包中的物品</summary>
        public Dictionary<int, GoodsInfo> BackPackGoodsList { get { return GetByLocation(IN_BACKPACK); } }

        private Dictionary<int, GoodsInfo> GetByLocation(int location)
        {
            // A new dictionary is built on every property read. Callers therefore get a snapshot:
            // changing it does not change GoodsList, and each read costs a full scan.
            Dictionary<int, GoodsInfo> dic = new Dictionary<int, GoodsInfo>();
            foreach (GoodsInfo info in _goodsList.Values)
            {
                if (info.location == location)
                    dic.Add(info.id, info);
            }
            return dic;
        }

        /// <summary>按实例 id 取玩家物品</summary>
        public GoodsInfo getGoodsInfo(int id)
        {
            GoodsInfo info;
            _goodsList.TryGetValue(id, out info);
            return info;
        }

        /// <summary>玩家拥有的某种物品（取第一个）</summary>
        public GoodsInfo getOneTypeGoods(int goods_id)
        {
            // Dictionary enumeration order is not defined, so which of several matching entries
            // comes back is not fixed.
            foreach (GoodsInfo info in _goodsList.Values)
            {
                if (info.goods_id == goods_id)
                    return info;
            }
            return null;
        }

        /// <summary>玩家拥有某种物品的总数</summary>
        public int GetGoodsCountById(int goods_id)
        {
            // Sums num across all entries with this goods_id, equipped ones included, because
            // location is not checked. For example, two stacks of goods 2001 with num 5 and 3 give
            // 8.
            int count = 0;
            foreach (GoodsInfo info in _goodsList.Values)
            {
                if (info.goods_id == goods_id)
                    count += info.num;
            }
            return count;
        }

        /// <summary>某种物品是否穿戴中</summary>
        public bool isEquiped(int goods_id)
        {
            foreach (GoodsInfo info in _goodsList.Values)
            {
                if (info.goods_id == goods_id && info.location == ON_EQUIP)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 按配置生成一个未拥有的物品信息（展示用，id 与数量为 0）
        /// </summary>
        public GoodsInfo MakeGoodsInfoByTypeId(int goods_id)
        {
            GoodsBasic basic = getBasicGood(goods_id);
            if (basic == null)
                return null;
            GoodsInfo info = new GoodsInfo();
            // The explicit assignments below run after the copy, so they override any same-named
            // field copied from the config.
            CopyFields(basic, info);
            info.id = 0;
            info.num = 0;
            info.goods_id = goods_id;
            info.type = basic.type;
            info.subtype = basic.subtype;
            info.name = basic.goods_name;
            //基础属性按本地存档 initgoodsInfo 的对应取
            info.attack = basic.baseAttack;
            info.def = basic.baseDef;
            info.hp = basic.baseHP;
            info.hit = basic.baseDex;
            info.dodge = basic.baseDodge;
            info.ten = basic.baseTenacity;
            info.speed = basic.baseSpeed;
            info.weapon_speed = basic.baseRate;
            // The range is rounded up to a whole distance. For example, 3.2 becomes 4 and 5.0
            // stays 5.
            info.att_distan = (int)Math.Ceiling(basic.range);
            info.bullet_num = basic.baseClip;
            info.reload_speed = basic.reloadSpeed;
            return info;
        }

        /// <summary>装备属性配置</summary>
        public EquipPropertyVo getEquipProperty(string key)
        {
            EquipPropertyVo vo;
            _equipPropertyDic.TryGetValue(key, out vo);
            return vo;
        }

        /// <summary>图鉴配置，键为 goods_id_star</summary>
        public TuJianVO GetTuJianVO(string key)
        {
            TuJianVO vo;
            _tuJianDic.TryGetValue(key, out vo);
            return vo;
        }

        /// <summary>图鉴配置与领取状态，键为 goods_id_star</summary>
        public Dictionary<string, TuJianVO> TuJianDic { get { return _tuJianDic; } }

        /// <summary>服务器下发的图鉴领取状态</summary>
        public void UpdateTuJian(List<TuJianVO> list)
        {
            foreach (TuJianVO item in list)
            {
                // The key is goods_id, an underscore, then star; for example, goods 3005 at star 2
                // looks up "3005_2". Unknown keys are skipped, not added.
                TuJianVO vo = GetTuJianVO(item.goods_id + "_" + item.star);
                if (vo != null)
                    vo.status = item.status;
            }
        }

        /// <summary>训练中的物品</summary>
        public void updateTrainGoods(List<TrainGoodsVO> list)
        {
            // Stores the passed list itself rather than a copy, so later changes to that list show
            // through here.
            trainGoodsList = list;
        }

        /// <summary>
        /// 刷新玩家物品：补上配置里的类型和名称，已删除（位置 -1 或数量为 0）的移除
        /// </summary>
        internal void UpdateGoods(GoodsInfo info)
        {
            // Type, subtype and name are filled from config before storing, so the UI can read
            // them. Without a config entry, the values stay as the server sent them.
            GoodsBasic basic = getBasicGood(info.goods_id);
            if (basic != null)
            {
                info.type = basic.type;
                info.subtype = basic.subtype;
                info.name = basic.goods_name;
            }
            // For example, location -1 or num 0 removes the entry; removing an id that was never
            // stored does nothing. Otherwise the incoming object replaces the stored one wholesale
            // instead of being merged into it.
            if (info.location < 0 || info.num <= 0)
                _goodsList.Remove(info.id);
            else
                _goodsList[info.id] = info;
        }

        /// <summary>
        /// 按名称复制公有字段到同名字段或可写属性（类型相容才复制）
        /// </summary>
        internal static void CopyFields(object src, object dst)
        {
            // Only the source's public instance fields are read; the source's properties are never
            // copied.
            System.Type dstType = dst.GetType();
            foreach (FieldInfo f in src.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(src);
                FieldInfo df = dstType.GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo dp = df == null ? dstType.GetProperty(f.Name, BindingFlags.Public | BindingFlags.Instance) : null;
                // Chooses the destination member: a writable field of the same name comes first,
                // otherwise a property with a setter. Readonly fields, read-only properties and
                // missing members give null and are skipped.
                System.Type target = df != null ? (df.IsInitOnly ? null : df.FieldType) : (dp != null && dp.CanWrite ? dp.PropertyType : null);
                if (target == null)
                    continue;
                // Assignable types are copied as they are. Otherwise only primitive-to-primitive
                // pairs are converted, and other mismatches, such as a string into an int, are
                // skipped. For example, int 12 into a float gives 12.0, and float 3.7 into an int
                // gives 4, because Convert rounds. A value outside the target's range makes
                // Convert.ChangeType throw OverflowException.
                if (!target.IsAssignableFrom(f.FieldType))
                {
                    if (!target.IsPrimitive || !f.FieldType.IsPrimitive)
                        continue;
                    value = Convert.ChangeType(value, target);
                }
                if (df != null)
                    df.SetValue(dst, value);
                else
                    dp.SetValue(dst, value, null);
            }
        }
    }
}
