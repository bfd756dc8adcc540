/*
 * Finds the player's furthest cleared stage by scanning every city and map in MapManager.CityDic.
 * A passed map replaces the current pick when its city id is higher, or when the city id is equal
 * and its map id is higher, so the result does not depend on dictionary or list order.
 */
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO.Passing;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// 玩家的副本进度（取自 MapManager 里已通关的关卡）
    /// </summary>
    public class MyFbConfig
    {
        private static readonly MyFbConfig _instance = new MyFbConfig();
        public static MyFbConfig Instance { get { return _instance; } }

        /// <summary>
        /// 按章节、关卡倒序的第一个已通关关卡，即最远的进度；一个都没通关返回 null
        /// </summary>
        public MyFbVo GetOrderByDesFirst()
        {
            MyFbVo vo = null;
            foreach (CityVO city in MapManager.Instance.CityDic.Values)
            {
                foreach (MapVO map in city.maps)
                {
                    if (!map.isPass)
                        continue;
                    // Example: passed maps (city 1, map 5) and (city 2, map 1) give city 2, map 1,
                    // because the city id is compared before the map id.
                    if (vo == null || city.id > vo.cityid || (city.id == vo.cityid && map.id > vo.mapid))
                    {
                        vo = new MyFbVo();
                        vo.cityid = city.id;
                        vo.mapid = map.id;
                    }
                }
            }
            return vo;
        }
    }
}
