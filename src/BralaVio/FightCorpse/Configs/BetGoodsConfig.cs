/*
 * Loads the draw configuration from betgoods.txt as a protobuf int-keyed dictionary and serves
 * lookups by draw type. GetBetGoodsConfig returns null for any type missing from the table, which
 * includes every type before InitData has run, since the dictionary starts empty.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Local.DB;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// 抽奖配置（betgoods.txt）：按抽奖类型（0 金币，1 钻石）
    /// </summary>
    public class BetGoodsConfig
    {
        private static readonly BetGoodsConfig _instance = new BetGoodsConfig();
        public static BetGoodsConfig Instance { get { return _instance; } }

        private Dictionary<int, BetGoodsConfigVo> _configDic = new Dictionary<int, BetGoodsConfigVo>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("betgoods.txt"))
            {
                // The reference is replaced rather than merged, so a second call drops the earlier
                // table.
                _configDic = Serializer.Deserialize<Dictionary<int, BetGoodsConfigVo>>(fs);
            }
        }

        public BetGoodsConfigVo GetBetGoodsConfig(int type)
        {
            BetGoodsConfigVo vo;
            _configDic.TryGetValue(type, out vo);
            return vo;
        }
    }
}
