/*
 * Maps a weapon type number to its WeaponTypeVO loaded from weapontype.txt. InitData must run
 * first: it deserializes the protobuf dictionary and replaces _typeDic, which starts empty. Every
 * getter goes through GetVOByType, so an unknown type or an unloaded table gives null there, and 0
 * or an empty string in the typed getters.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 武器类型（枪身 subtype）到射击技能、特效、动作控制器的配置（weapontype.txt）
    /// </summary>
    public class Type2SkillIdManager
    {
        private static readonly Type2SkillIdManager _instance = new Type2SkillIdManager();
        public static Type2SkillIdManager Instance { get { return _instance; } }

        private Dictionary<int, WeaponTypeVO> _typeDic = new Dictionary<int, WeaponTypeVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("weapontype.txt"))
            {
                _typeDic = Serializer.Deserialize<Dictionary<int, WeaponTypeVO>>(fs);
            }
        }

        /// <summary>
        /// TryGetValue leaves vo null when the key is absent, so a missing type returns null
        /// instead of throwing KeyNotFoundException.
        /// </summary>
        public WeaponTypeVO GetVOByType(int type)
        {
            WeaponTypeVO vo;
            _typeDic.TryGetValue(type, out vo);
            return vo;
        }

        /// <summary>武器射击技能</summary>
        public int GetSkillIdByType(int type)
        {
            WeaponTypeVO vo = GetVOByType(type);
            // 0 stands for both a missing type and a configured skill id of 0, so callers cannot
            // tell the two apart.
            return vo == null ? 0 : vo.skillid;
        }

        /// <summary>枪口特效名</summary>
        public string GetEffectByType(int type)
        {
            WeaponTypeVO vo = GetVOByType(type);
            return vo == null ? string.Empty : vo.effect;
        }

        /// <summary>动作控制器名（调用方再拼上性别）</summary>
        public string GetControllerByType(int type)
        {
            WeaponTypeVO vo = GetVOByType(type);
            return vo == null ? string.Empty : vo.controller;
        }
    }
}
