/*
 * Loads the monster table from a protobuf config and builds a fresh MonsterVo for a monster id and
 * level. The base entry's fields are copied first and then the chosen level's values, with skills
 * and health filled in last.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO;

namespace BrateLix.Scene.Monster
{
    /// <summary>
    /// 怪物配置（monster.txt）：基础数据加各等级数值
    /// </summary>
    public class MonsterManager
    {
        private static readonly MonsterManager _instance = new MonsterManager();
        public static MonsterManager Instance { get { return _instance; } }

        private Dictionary<int, MostXMlVO> _monsterDic = new Dictionary<int, MostXMlVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("monster.txt"))
            {
                _monsterDic = Serializer.Deserialize<Dictionary<int, MostXMlVO>>(fs);
            }
        }

        /// <summary>1 级怪物数据</summary>
        public MonsterVo GetMonsterVo(int mid)
        {
            return GetMonsterVo(mid, 1);
        }

        /// <summary>
        /// 生成一只怪物的数据（每次新建，调用方会写入 id 和坐标）
        /// </summary>
        public MonsterVo GetMonsterVo(int mid, int level)
        {
            MostXMlVO xml;
            // An unknown monster id gives null, so callers must check before spawning.
            if (!_monsterDic.TryGetValue(mid, out xml))
                return null;
            MonsterVo vo = new MonsterVo();
            GoodsListManage.CopyFields(xml, vo);
            MostLevelVO levelVO = xml.GetLevelVO(level);
            if (levelVO != null)
            {
                // Level values are copied after the base values, so a field present in both ends
                // up with the level's value.
                GoodsListManage.CopyFields(levelVO, vo);
                if (levelVO.skills != null)
                {
                    // Each skill entry maps a skill id to its level; for example 2001 → 3 gives a
                    // skill with id 2001 and level 3.
                    foreach (KeyValuePair<int, int> skill in levelVO.skills)
                    {
                        MstSkillVO skillVO = new MstSkillVO();
                        skillVO.id = skill.Key;
                        skillVO.level = skill.Value;
                        vo.skillDic[skill.Key] = skillVO;
                    }
                }
            }
            // mid and lv are set after the copies so that copying cannot overwrite them. lv is the
            // requested level even when that level has no entry.
            vo.mid = mid;
            vo.lv = level;
            // A new monster starts at full health.
            vo.maxHp = vo.hp;
            return vo;
        }
    }
}
