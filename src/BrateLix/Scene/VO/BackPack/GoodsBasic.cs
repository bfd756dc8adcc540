/*
 * Describes one item type read from protobuf, with base combat stats, caps for random stats, and a
 * list of attachable parts. Its helpers load the icon named "icon_" plus goods_id, ask the
 * equipment manager whether the type is wearable, and find a part by goods id. PartVO turns
 * "x,y,z" strings into Vector3 positions, and SubType lists the part subtype numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using BrateLix.Resources;
using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.VO.BackPack {

    /// <summary>
    /// 物品基础配置（goods.txt）
    /// </summary>
    [ProtoContract]
    public class GoodsBasic {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public string goods_name = string.Empty;
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public int subtype;
        [ProtoMember(5)]
        public int color;//品质颜色 0无
        [ProtoMember(6)]
        public string intro = string.Empty;
        [ProtoMember(7)]
        public int sell_price;
        [ProtoMember(8)]
        public int tired;
        [ProtoMember(9)]
        public int energy;
        [ProtoMember(10)]
        public int maxStren;
        [ProtoMember(11)]
        public string initParts = string.Empty;//初始部件 goods_id|goods_id
        [ProtoMember(12)]
        public List<PartVO> parts = new List<PartVO>();//可装配部件
        [ProtoMember(13)]
        public int baseAttack;
        [ProtoMember(14)]
        public int baseDef;
        [ProtoMember(15)]
        public int baseHP;
        [ProtoMember(16)]
        public int baseDex;//命中
        [ProtoMember(17)]
        public int baseDodge;
        [ProtoMember(18)]
        public int baseTenacity;//韧性
        [ProtoMember(19)]
        public int baseSpeed;
        [ProtoMember(20)]
        public int baseRate;//攻击速度
        [ProtoMember(21)]
        public int baseClip;//弹夹容量
        [ProtoMember(22)]
        public int reloadSpeed;
        /// <summary>
        /// range is the only float stat here; every other stat is an integer.
        /// </summary>
        [ProtoMember(23)]
        public float range;//射程
        [ProtoMember(24)]
        public int crit;
        [ProtoMember(25)]
        public int crit_hurt;
        [ProtoMember(26)]
        public int penetration;
        [ProtoMember(27)]
        public int BKBullet;//备用子弹
        /// <summary>
        /// The max fields cap random stat rolls and are separate from the base stats above.
        /// </summary>
        [ProtoMember(28)]
        public int maxHp;//随机属性上限
        [ProtoMember(29)]
        public int maxDef;
        [ProtoMember(30)]
        public int maxHit;
        [ProtoMember(31)]
        public int maxDodge;
        [ProtoMember(32)]
        public int maxCrit;
        [ProtoMember(33)]
        public int maxTen;
        [ProtoMember(34)]
        public int maxAttack;
        [ProtoMember(35)]
        public string modelId = string.Empty;//模型资源名（装备后 EquipVO.modelId）

        /// <summary>物品图标 icon_goods_id</summary>
        public Texture goodsIcon() {
            // goods_id 1001 loads the icon named "icon_1001".
            return ResourcesManager.Instance.LoadGoodsIcon("icon_" + goods_id);
        }

        /// <summary>是否穿戴类物品</summary>
        public bool isEquip() {
            // The decision uses type only, not subtype, and is left entirely to the equipment
            // manager.
            return BralaVio.FightCorpse.Common.EquipManager.Instance.isEquip(type);
        }

        /// <summary>
        /// The parameter hides the field goods_id, so the comparison uses the argument. It returns
        /// the first matching part, or null when none matches or parts is null.
        /// </summary>
        public PartVO GetPartById(int goods_id) {
            if (parts != null) {
                foreach (PartVO part in parts) {
                    if (part.goods_id == goods_id) {
                        return part;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 武器部件：镶嵌点与发射点
    /// </summary>
    [ProtoContract]
    public class PartVO {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public string hole = string.Empty;//x,y,z
        [ProtoMember(3)]
        public string fire = string.Empty;//x,y,z
        /// <summary>
        /// An empty string gives Vector3.zero without parsing; otherwise the string is parsed again
        /// on every access, and firePos below works the same way.
        /// </summary>
        public Vector3 holePos { get { return string.IsNullOrEmpty(hole) ? Vector3.zero : VectorUtils.String2Vet3(hole); } }
        public Vector3 firePos { get { return string.IsNullOrEmpty(fire) ? Vector3.zero : VectorUtils.String2Vet3(fire); } }
    }

    /// <summary>
    /// 武器部件子类型（GoodsBasic.subtype）
    /// </summary>
    public class SubType {
        public const int Buttstock = 0;//枪托
        public const int FinderAdapter = 1;//瞄具
        public const int Sagging = 2;//吊带
        public const int Cartridge = 3;//弹夹
        public const int Muffler = 4;//消音器
        public const int GuardTimber = 5;//护木
    }
}
