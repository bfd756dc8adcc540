/*
 * Holds the daily check-in reward table, read from dialycheck.txt as a protobuf dictionary keyed
 * by int, and the current month's check-in list. InitData replaces the table. UpdateDailyCheckList
 * swaps in the list object from a server command, so both refer to the same list rather than a
 * copy. CheckShowDialyCheckWin answers from that list alone: true as soon as any day has status
 * STATUS_WAIT. month and totalDay are not set by anything here.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Scene.DialyCheck;
using BralaVio.FightCorpse.VO.DialyCheck;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 每日签到：奖励配置（dialycheck.txt）与本月签到状态
    /// </summary>
    public class DialyCheckManager
    {
        /// <summary>今天可签到</summary>
        public const int STATUS_WAIT = 1;

        private static readonly DialyCheckManager _instance = new DialyCheckManager();
        public static DialyCheckManager Instance { get { return _instance; } }

        private Dictionary<int, BasicDialyCheckVO> _dialyCheckDic = new Dictionary<int, BasicDialyCheckVO>();

        /// <summary>本月签到列表（0 未签，1 今天可签，2 已签）</summary>
        public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO>();
        /// <summary>当前月份</summary>
        public int month;
        /// <summary>本月已签天数</summary>
        public int totalDay;

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("dialycheck.txt"))
            {
                _dialyCheckDic = Serializer.Deserialize<Dictionary<int, BasicDialyCheckVO>>(fs);
            }
        }

        /// <summary>签到奖励配置</summary>
        public Dictionary<int, BasicDialyCheckVO> DialyCheckDic { get { return _dialyCheckDic; } }

        /// <summary>服务器下发的本月签到列表</summary>
        public void UpdateDailyCheckList(BaseCommand data)
        {
            dialyCheckList = data.dialyCheckList;
        }

        /// <summary>今天是否还没签到</summary>
        public bool CheckShowDialyCheckWin()
        {
            // The list is empty until a server list arrives, so before then this answers false.
            foreach (DialyCheckVO vo in dialyCheckList)
            {
                if (vo.status == STATUS_WAIT)
                    return true;
            }
            return false;
        }
    }
}
