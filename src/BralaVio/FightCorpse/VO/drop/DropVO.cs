/*
 * Protobuf rows for a drop pack and its weighted entries, which also serve as a paid card pack,
 * plus a runtime record for a trial weapon or skill box dropped in a stage. serverKey, isdrop and
 * all of WeaponDropVO are untagged, so they exist only at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.VO.drop {

    /// <summary>
    /// 掉落包（drop.txt）：可掉落的物品与概率，也用作付费抽取的卡包
    /// </summary>
    [ProtoContract]
    public class DropVO {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public List<ItemVO> items = new List<ItemVO>();
        [ProtoMember(3)]
        public int droppro;//掉落几率（百分比）
        [ProtoMember(4)]
        public int basepro;//物品权重基数
        [ProtoMember(5)]
        public string modelId = string.Empty;//掉落物模型
        [ProtoMember(6)]
        public int price;//付费价格，0 免费
        [ProtoMember(7)]
        public string payid = string.Empty;//支付商品 id
        [ProtoMember(8)]
        public string msg1 = string.Empty;
        [ProtoMember(9)]
        public string msg2 = string.Empty;

        public string serverKey = string.Empty;//服务器生成的掉落凭证

        /// <summary>
        /// Linear search that returns the first entry with this id, or null when none matches.
        /// </summary>
        public ItemVO GetItemById(int id) {
            foreach (ItemVO item in items) {
                if (item.id == id) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>浅复制（items 共用）</summary>
        public DropVO Clone() {
            // MemberwiseClone shares the items list and its ItemVO objects, so setting isdrop
            // through a clone also changes the source. serverKey and the value fields can differ
            // per clone.
            return (DropVO)MemberwiseClone();
        }
    }

    /// <summary>
    /// 掉落包里的一项
    /// </summary>
    [ProtoContract]
    public class ItemVO {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int type;//1 金币 6 物品 7 钻石
        [ProtoMember(3)]
        public int goods_id;
        [ProtoMember(4)]
        public int num;
        [ProtoMember(5)]
        public int star;
        [ProtoMember(6)]
        public string name = string.Empty;
        [ProtoMember(7)]
        public string icon = string.Empty;
        [ProtoMember(8)]
        public string modelId = string.Empty;//掉落物模型
        [ProtoMember(9)]
        public int probability;//权重
        [ProtoMember(10)]
        public int isshow;//副本详情中是否展示
        [ProtoMember(11)]
        public string skill = string.Empty;//可附带的技能 id,id
        [ProtoMember(12)]
        public string skillpro = string.Empty;
        [ProtoMember(13)]
        public float time;//加时道具增加的时间（秒）

        public bool isdrop;//是否抽中
    }

    /// <summary>
    /// 副本中掉落的试用武器或技能箱
    /// </summary>
    public class WeaponDropVO {
        public int id;
        public int type;//6 武器 7 技能
        public int status;//0 未掉落 1 已掉落
        public DropVO DropItem;
        public EquipVO weaponVo;
        public Transform weaponTr;
        public List<int> partList;
        public List<int> skillIdList;
        public int skill_Id;
    }
}
