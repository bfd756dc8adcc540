/*
 * Holds skill configuration from a protobuf file, keyed by skill type id, and the player's own
 * skills, keyed by player skill id. UpdateSkill merges server entries into the player table,
 * creating new ones from config copies, and then calls GetEquipSkill to rebuild the equipped
 * active and passive id lists that bdSkills reads. GetZBSkillByRandom picks among configured
 * active skills in the 20000–39999 range that the player does not own yet.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能配置（skill.txt）与玩家技能
    /// </summary>
    public class SkillManager
    {
        /// <summary>主动技能</summary>
        public const int ACT_ZD = 1;
        /// <summary>被动技能</summary>
        public const int ACT_BD = 0;

        private static readonly SkillManager _instance = new SkillManager();
        public static SkillManager Instance { get { return _instance; } }

        /// <summary>
        /// Replaced as a whole in InitData; player entries are built from what GetSkillVOByTypeId
        /// returns, not from these stored objects directly.
        /// </summary>
        private Dictionary<int, SkillVo> _skillDic = new Dictionary<int, SkillVo>();
        /// <summary>
        /// Entries are only added or refreshed by UpdateSkill; nothing here removes them.
        /// </summary>
        private Dictionary<int, SkillVo> _playerSkillList = new Dictionary<int, SkillVo>();

        /// <summary>装备中的主动技能（玩家技能 id）</summary>
        public List<int> ZDSkillIds = new List<int>();
        /// <summary>装备中的被动技能（玩家技能 id）</summary>
        public List<int> BDSkillIds = new List<int>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("skill.txt"))
            {
                _skillDic = Serializer.Deserialize<Dictionary<int, SkillVo>>(fs);
            }
        }

        /// <summary>技能配置，skill_id 为键</summary>
        public Dictionary<int, SkillVo> SkillDic { get { return _skillDic; } }

        /// <summary>玩家技能，玩家技能 id 为键</summary>
        public Dictionary<int, SkillVo> PlayerSkillList { get { return _playerSkillList; } }

        /// <summary>技能配置的副本（调用方会改等级）</summary>
        public SkillVo GetSkillVOByTypeId(int skill_id)
        {
            SkillVo vo;
            if (_skillDic.TryGetValue(skill_id, out vo))
                return vo.Clone();
            return null;
        }

        /// <summary>技能某一级的数据</summary>
        public LevelVo GetLevelVo(SkillVo vo, int level)
        {
            LevelVo levelVo = null;
            // A null skill, a null levs table or a missing level all give null.
            if (vo != null && vo.levs != null)
                vo.levs.TryGetValue(level, out levelVo);
            return levelVo;
        }

        /// <summary>按玩家技能 id 取玩家技能</summary>
        public SkillVo GetPlayerSkillById(int id)
        {
            SkillVo vo;
            _playerSkillList.TryGetValue(id, out vo);
            return vo;
        }

        /// <summary>玩家是否拥有某技能，没有返回 null</summary>
        public SkillVo GetPlayerSkillByTypeId(int skill_id)
        {
            // Linear scan that returns the first match; if two player skill ids share one
            // skill_id, only one of them is found.
            foreach (SkillVo vo in _playerSkillList.Values)
            {
                if (vo.skill_id == skill_id)
                    return vo;
            }
            return null;
        }

        /// <summary>
        /// 服务器下发的玩家技能：按配置补全，已有的原地刷新等级和状态
        /// </summary>
        public void UpdateSkill(List<SkillVo> list)
        {
            foreach (SkillVo item in list)
            {
                // A known player skill id is refreshed in place, and only unknown ids create new
                // entries.
                SkillVo vo = GetPlayerSkillById(item.id);
                if (vo == null)
                {
                    vo = GetSkillVOByTypeId(item.skill_id);
                    // Server entries whose skill_id has no config are skipped, so they never reach
                    // the player table or the equipped lists.
                    if (vo == null)
                        continue;
                    vo.id = item.id;
                    _playerSkillList[item.id] = vo;
                }
                // Level and status are taken from the server for both new and existing entries.
                vo.level = item.level;
                vo.status = item.status;
            }
            // The equipped lists are rebuilt after every update so they match the new statuses.
            GetEquipSkill();
        }

        /// <summary>
        /// 统计装备中（status 为 1）的主动、被动技能
        /// </summary>
        public void GetEquipSkill()
        {
            // Clearing first keeps repeated calls from adding duplicates.
            ZDSkillIds.Clear();
            BDSkillIds.Clear();
            foreach (SkillVo vo in _playerSkillList.Values)
            {
                // Only status 1 counts as equipped.
                if (vo.status != 1)
                    continue;
                // Any acttype other than ACT_ZD, including ACT_BD, goes into the passive list.
                if (vo.acttype == ACT_ZD)
                    ZDSkillIds.Add(vo.id);
                else
                    BDSkillIds.Add(vo.id);
            }
        }

        /// <summary>装备中的被动技能</summary>
        public List<SkillVo> bdSkills()
        {
            List<SkillVo> list = new List<SkillVo>();
            foreach (int id in BDSkillIds)
            {
                // The indexer throws if an id is missing from the player table; the ids come from
                // GetEquipSkill, which reads the same table.
                list.Add(_playerSkillList[id]);
            }
            return list;
        }

        /// <summary>
        /// 随机一个玩家还没有的可购买主动技能（试用技能掉落），没有返回 0
        /// </summary>
        public int GetZBSkillByRandom()
        {
            List<int> ids = new List<int>();
            foreach (SkillVo vo in _skillDic.Values)
            {
                // GetPlayerSkillByTypeId scans all player skills for each candidate, so the cost
                // grows with config count times player skill count.
                if (vo.acttype == ACT_ZD && vo.skill_id >= 20000 && vo.skill_id <= 39999 && GetPlayerSkillByTypeId(vo.skill_id) == null)
                    ids.Add(vo.skill_id);
            }
            if (ids.Count == 0)
                return 0;
            // The integer overload of Random.Range excludes the upper bound: with 3 candidates the
            // index is 0, 1 or 2.
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }
    }
}
