/*
 * Keeps the drop-pool table, read from drop.txt as a protobuf dictionary, and the state of one
 * fight: drops lying on the ground, items picked up and the potion bonuses they gave. Both
 * AddDropItem overloads go through Register. Register hands out the next number as a key, stores
 * the object under it and writes the number into the DropItem component; RemoveDropItem later
 * takes that number. Picking up applies the item's effect, records the item and destroys the
 * object. Clean empties the ground between areas, and Reset also clears pickups and bonuses for a
 * new fight.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;
using BrateLix.LocalData;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 掉落库配置（drop.txt）与战斗中地上的掉落物、已拾取的物品
    /// </summary>
    public class DropManager
    {
        private static readonly DropManager _instance = new DropManager();
        public static DropManager Instance { get { return _instance; } }

        private Dictionary<int, DropVO> _dropDic = new Dictionary<int, DropVO>();
        private List<ItemVO> _dropList = new List<ItemVO>();
        /// <summary>
        /// Clean and Reset do not reset this counter, so keys keep counting up across areas and
        /// fights: the first drop gets 1 and the next gets 2.
        /// </summary>
        private int _autoId;

        /// <summary>当前关卡的掉落库 id</summary>
        public int dropId;
        /// <summary>拾取攻击药水增加的攻击</summary>
        public int moreAct;
        /// <summary>拾取防御药水增加的防御</summary>
        public int moreDef;
        /// <summary>地上的掉落物，掉落物 id 为键</summary>
        public Dictionary<int, GameObject> dropObjs = new Dictionary<int, GameObject>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("drop.txt"))
            {
                _dropDic = Serializer.Deserialize<Dictionary<int, DropVO>>(fs);
            }
        }

        public DropVO GetDropVOById(int id)
        {
            DropVO vo;
            _dropDic.TryGetValue(id, out vo);
            return vo;
        }

        /// <summary>地上的掉落物</summary>
        public Dictionary<int, GameObject> DropObjs { get { return dropObjs; } }

        /// <summary>本场已拾取的物品</summary>
        public List<ItemVO> DropList { get { return _dropList; } }

        /// <summary>登记地上的一个掉落物</summary>
        public void AddDropItem(GameObject obj, ItemVO itemVo)
        {
            DropItem item = Register(obj);
            if (item != null)
                item.itemVo = itemVo;
        }

        /// <summary>登记地上的一个宝箱（带整个掉落库）</summary>
        public void AddDropItem(GameObject obj, DropVO dropVo)
        {
            DropItem item = Register(obj);
            if (item != null)
                item.dropVo = dropVo;
        }

        private DropItem Register(GameObject obj)
        {
            DropItem item = obj.GetComponent<DropItem>();
            // The counter moves and the object is stored even when it has no DropItem component,
            // and Clean still destroys such an object.
            _autoId++;
            if (item != null)
                item.id = _autoId;
            dropObjs[_autoId] = obj;
            return item;
        }

        /// <summary>拾取掉落物：记入已拾取并生效</summary>
        public void RemoveDropItem(int id)
        {
            RemoveDropItem(id, true);
        }

        /// <summary>
        /// 移除地上的掉落物；isPickUp 为 false 时只移除（宝箱由开箱窗口处理）
        /// </summary>
        public void RemoveDropItem(int id, bool isPickUp)
        {
            GameObject obj;
            // An unknown or already removed id has no effect, so removing the same drop a second
            // time does nothing.
            if (!dropObjs.TryGetValue(id, out obj))
                return;
            dropObjs.Remove(id);
            // An object already destroyed elsewhere is only dropped from the table.
            if (obj == null)
                return;
            DropItem item = obj.GetComponent<DropItem>();
            // Chests carry only a dropVo, so they are removed without any effect or record.
            if (isPickUp && item != null && item.itemVo != null)
            {
                // Type 2 adds to the attack bonus and type 4 to the defence bonus. Type 3 heals up
                // to max HP: hp 80, maxHp 100 and count 50 give 100. Other types give no bonus but
                // are still recorded.
                switch (item.type)
                {
                    case 2:
                        moreAct += item.count;
                        break;
                    case 3:
                        RoleManager.Instance.roleBaseInfo.hp = Mathf.Min(RoleManager.Instance.roleBaseInfo.maxHp, RoleManager.Instance.roleBaseInfo.hp + item.count);
                        break;
                    case 4:
                        moreDef += item.count;
                        break;
                }
                _dropList.Add(item.itemVo);
            }
            Object.Destroy(obj);
        }

        /// <summary>清掉地上剩下的掉落物（换区域）</summary>
        public void Clean()
        {
            foreach (GameObject obj in dropObjs.Values)
            {
                if (obj != null)
                    Object.Destroy(obj);
            }
            dropObjs.Clear();
        }

        /// <summary>新的一场：清掉落物、已拾取物品和药水加成</summary>
        public void Reset()
        {
            Clean();
            _dropList.Clear();
            moreAct = 0;
            moreDef = 0;
        }
    }
}
