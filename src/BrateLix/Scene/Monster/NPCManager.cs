/*
 * Loads the NPC table from a protobuf config and returns per-spawn copies of its entries; InitData
 * must run first.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO;

namespace BrateLix.Scene.Monster
{
    /// <summary>
    /// NPC 配置（npc.txt）
    /// </summary>
    public class NPCManager
    {
        private static readonly NPCManager _instance = new NPCManager();
        public static NPCManager Instance { get { return _instance; } }

        private Dictionary<int, NPCVo> _npcDic = new Dictionary<int, NPCVo>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("npc.txt"))
            {
                _npcDic = Serializer.Deserialize<Dictionary<int, NPCVo>>(fs);
            }
        }

        /// <summary>
        /// 生成一个 NPC 的数据（配置的副本，调用方会写入 id 和坐标）
        /// </summary>
        public NPCVo GetNPCVo(int id)
        {
            NPCVo vo;
            if (!_npcDic.TryGetValue(id, out vo))
                return null;
            // A deep copy is returned so that the id and position the caller writes never change
            // the stored config entry.
            return Serializer.DeepClone(vo);
        }
    }
}
