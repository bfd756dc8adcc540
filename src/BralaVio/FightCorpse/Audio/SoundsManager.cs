/*
 * Reads sound.txt through LocalDataManager as JSON, maps it to a list of AudioVO and indexes the
 * entries by id. InitData clears the table first, so a reload replaces it, and a repeated id keeps
 * its last entry. GetAudioVoById gives null for an unknown id.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// 音效配置表 sound.txt
    /// </summary>
    public class SoundsManager
    {
        private static readonly SoundsManager _instance = new SoundsManager();
        public static SoundsManager Instance { get { return _instance; } }

        private Dictionary<int, AudioVO> _audioDic = new Dictionary<int, AudioVO>();

        public void InitData()
        {
            _audioDic.Clear();
            foreach (AudioVO vo in JsonMapper.ToObject<List<AudioVO>>(LocalDataManager.Instance.LoadFileToJson("sound.txt").ToJson()))
            {
                _audioDic[vo.id] = vo;
            }
        }

        public AudioVO GetAudioVoById(int id)
        {
            AudioVO vo;
            _audioDic.TryGetValue(id, out vo);
            return vo;
        }
    }
}
