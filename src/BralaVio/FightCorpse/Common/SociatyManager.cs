/*
 * Holds the building configuration as a singleton. InitData reads sociaty.txt through
 * LocalDataManager as a protobuf stream and deserializes it into an int-keyed dictionary, which
 * replaces buildingDic as a whole. Callers read buildingDic directly, so it stays empty until
 * InitData has run.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO.Sociaty;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 公会建筑配置（sociaty.txt，建筑类型 BuildingType 为键）
    /// </summary>
    public class SociatyManager
    {
        private static readonly SociatyManager _instance = new SociatyManager();
        public static SociatyManager Instance { get { return _instance; } }

        /// <summary>公会建筑</summary>
        public Dictionary<int, SociatySuperviseVO> buildingDic = new Dictionary<int, SociatySuperviseVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("sociaty.txt"))
            {
                buildingDic = Serializer.Deserialize<Dictionary<int, SociatySuperviseVO>>(fs);
            }
        }
    }
}
