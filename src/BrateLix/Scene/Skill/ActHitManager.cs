/*
 * Loads the skill action and hit tables from two protobuf config files and looks entries up by id,
 * returning null for an id that is not there. InitData replaces both tables and must run before
 * any lookup.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 技能动作（act.txt）与受击（hit.txt）配置
    /// </summary>
    public class ActHitManager
    {
        private static readonly ActHitManager _instance = new ActHitManager();
        public static ActHitManager Instance { get { return _instance; } }

        private Dictionary<int, ActVO> _actDic = new Dictionary<int, ActVO>();
        private Dictionary<int, HitVO> _hitDic = new Dictionary<int, HitVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            // Each stream is closed by its using block before the next file is opened.
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("act.txt"))
            {
                _actDic = Serializer.Deserialize<Dictionary<int, ActVO>>(fs);
            }
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("hit.txt"))
            {
                _hitDic = Serializer.Deserialize<Dictionary<int, HitVO>>(fs);
            }
        }

        public ActVO GetActVOById(int id)
        {
            ActVO vo;
            _actDic.TryGetValue(id, out vo);
            return vo;
        }

        public HitVO GetHitVOById(int id)
        {
            HitVO vo;
            _hitDic.TryGetValue(id, out vo);
            return vo;
        }
    }
}
