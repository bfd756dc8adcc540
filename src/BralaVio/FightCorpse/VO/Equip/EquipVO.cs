/*
 * Holds one item as config plus player instance. loadBasic pulls name, type, subtype and model
 * from the goods config by basicId. SetGoodsInfo then overlays the player's item, its socketed
 * goods and fitted weapon parts. initProperties runs both in that order, skipping the player item
 * when isBasicInfo is set. Only the first four fields carry ProtoMember tags, so protobuf fills
 * just those and the rest are set at runtime.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ProtoBuf;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.VO.Equip {

    /// <summary>
    /// 一件装备（或道具）的完整数据：物品配置加玩家物品的属性；
    /// 也用作初始形象（roleBorn.txt）中的身体、武器、发型、脸型、发色
    /// </summary>
    [ProtoContract]
    public class EquipVO {
        [ProtoMember(1)]
        public int basicId;//物品配置 id（goods_id）
        [ProtoMember(2)]
        public string modelId = string.Empty;//模型资源名
        [ProtoMember(3)]
        public string texture = string.Empty;//贴图资源名
        [ProtoMember(4)]
        public int hairId;//发色所属发型

        public int sex;//换装时角色的性别

        /// <summary>
        /// Player's item instance id, used by initProperties to find the GoodsInfo; basicId is the
        /// config id.
        /// </summary>
        public int id;//物品实例 id
        public string name = string.Empty;
        public int type;
        public int subtype;
        public int num;
        public int star;
        public int level;
        public int location;
        public int stren_num;
        public int hp;
        public int def;
        public int hit;
        public int dodge;
        public int crit;
        public int ten;
        public int speed;
        public int attack;
        public int weapon_speed;
        public int att_distan;
        public int penetration;
        public int ant_penetration;
        public int bullet_num;
        public int reload_speed;
        public int crit_hurt;
        public int exp_per;//经验加成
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
        //武器各部件的物品 id
        public int gunBodyId;
        public int buttstockId;
        public int finderAdapterId;
        public int saggingId;
        public int cartridgeId;
        public int mufflerId;
        public int guardTimberId;
        /// <summary>镶嵌在孔里的物品</summary>
        public List<GoodsInfo> holes = new List<GoodsInfo>();
        /// <summary>
        /// Counts every slot in the holes string, filled or not, so "12|0|7" gives 3 while holes
        /// gets at most two entries.
        /// </summary>
        public int maxHole;//孔数
        /// <summary>只显示配置属性，不读玩家物品</summary>
        public bool isBasicInfo;
        public GoodsBasic basic;

        /// <summary>按 basicId 读物品配置</summary>
        public void loadBasic() {
            basic = GoodsListManage.Instance.getBasicGood(basicId);
            // Missing config leaves name, type, subtype and modelId untouched.
            if (basic == null) {
                return;
            }
            name = basic.goods_name;
            type = basic.type;
            subtype = basic.subtype;
            if (!string.IsNullOrEmpty(basic.modelId)) {
                modelId = basic.modelId;
            }
            // A type 1 item with no body set acts as its own gun body, which GetWeaponByVO then
            // reads.
            if (type == 1 && gunBodyId == 0) {
                gunBodyId = basicId;
            }
        }

        /// <summary>读配置与玩家物品（按 id）的属性</summary>
        public void initProperties() {
            // basic is read with the current basicId; SetGoodsInfo later replaces basicId from the
            // player item but does not reload basic.
            loadBasic();
            if (!isBasicInfo) {
                GoodsInfo info = GoodsListManage.Instance.getGoodsInfo(id);
                if (info != null) {
                    SetGoodsInfo(info);
                }
            }
        }

        /// <summary>复制玩家物品的属性、镶嵌物和武器部件</summary>
        public void SetGoodsInfo(GoodsInfo info) {
            GoodsListManage.CopyFields(info, this);
            // Fields named differently on GoodsInfo are mapped by hand after the bulk copy.
            basicId = info.goods_id;
            exp_per = info.exp_get;
            // Cleared first so repeated calls do not stack entries.
            holes.Clear();
            string[] ids = string.IsNullOrEmpty(info.holes) ? new string[0] : info.holes.Split('|');
            maxHole = ids.Length;
            foreach (string s in ids) {
                int gid;
                // Entries that are not numbers, are 0 or have no GoodsInfo are skipped but still
                // counted in maxHole.
                GoodsInfo hole = int.TryParse(s, out gid) && gid != 0 ? GoodsListManage.Instance.getGoodsInfo(gid) : null;
                if (hole != null) {
                    holes.Add(hole);
                }
            }
            // A null parts string is treated as empty; empty or non-numeric entries fail TryParse
            // and are skipped.
            foreach (string s in (info.parts ?? string.Empty).Split('|')) {
                int pid;
                GoodsBasic part = int.TryParse(s, out pid) ? GoodsListManage.Instance.getBasicGood(pid) : null;
                if (part == null) {
                    continue;
                }
                // Sub-types outside the six slots are ignored, and a later part of the same
                // sub-type overwrites an earlier one. Slots not listed keep their previous ids.
                switch (part.subtype) {
                    case SubType.Buttstock: buttstockId = pid; break;
                    case SubType.FinderAdapter: finderAdapterId = pid; break;
                    case SubType.Sagging: saggingId = pid; break;
                    case SubType.Cartridge: cartridgeId = pid; break;
                    case SubType.Muffler: mufflerId = pid; break;
                    case SubType.GuardTimber: guardTimberId = pid; break;
                }
            }
        }

        /// <summary>按属性名（如 attack）取属性值</summary>
        public float GetPropertyValue(string key) {
            // Matches a public instance field by exact, case-sensitive name, so "Attack" or a C#
            // property returns 0.
            FieldInfo field = GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
            // Non-primitive fields such as name or holes give 0; bool is primitive and converts to
            // 1 or 0.
            if (field == null || !field.FieldType.IsPrimitive) {
                return 0;
            }
            return Convert.ToSingle(field.GetValue(this));
        }

        /// <summary>穿戴类物品</summary>
        public bool isEquip() {
            return EquipManager.Instance.isEquip(type);
        }

        /// <summary>材料（类型 4，子类型 8~17）</summary>
        public bool isMaterial() {
            return type == EquipManager.MATERIAL_TYPE && subtype >= 8 && subtype <= 17;
        }

        /// <summary>药品（类型 4，子类型 1）</summary>
        public bool isMedicinal() {
            return type == EquipManager.MATERIAL_TYPE && subtype == 1;
        }

        /// <summary>可强化（武器、防具、饰品类）</summary>
        public bool CanStren() {
            return type == 1 || type == 2 || type == 3 || type == 6 || type == 7 || type == 8;
        }
    }
}
