/*
 * Loads buff effect entries from a protobuf file into a dictionary keyed by "id_effectType"
 * strings, and returns the entry for an effect on a given effect type, falling back to the type 0
 * entry. InitData must run before lookups; until then the dictionary is empty and every lookup
 * returns null.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能 Buff 特效配置（buffeffect.txt，键 id_effectType）
    /// </summary>
    public class BuffEffectManager
    {
        private static readonly BuffEffectManager _instance = new BuffEffectManager();
        public static BuffEffectManager Instance { get { return _instance; } }

        private Dictionary<string, BuffEffectVO> _buffEffectDic = new Dictionary<string, BuffEffectVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("buffeffect.txt"))
            {
                // Deserialization replaces the whole dictionary, so calling InitData again drops
                // the earlier entries instead of merging with them.
                _buffEffectDic = Serializer.Deserialize<Dictionary<string, BuffEffectVO>>(fs);
            }
        }

        /// <summary>
        /// 某特效在某种角色体型上的表现，没有专门配置时用 0 号
        /// </summary>
        public BuffEffectVO GetBuffEffectVO(int id, int effectType)
        {
            BuffEffectVO vo;
            // Id 501 with effectType 2 tries "501_2" first, then "501_0"; if neither key exists,
            // vo stays null and null is returned.
            if (!_buffEffectDic.TryGetValue(id + "_" + effectType, out vo))
                _buffEffectDic.TryGetValue(id + "_0", out vo);
            return vo;
        }
    }
}
