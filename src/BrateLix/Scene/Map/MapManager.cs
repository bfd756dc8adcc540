/*
 * Holds the chapter, star-chest, completion-rule and career tables loaded from config. It answers
 * lookups against them and updates chapter and level progress from server data. InitData must run
 * before any lookup, because the lookups read these dictionaries.
 */
using BrateLix.Core;
using System.Collections.Generic;
using System.Reflection;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO.Player;

namespace BrateLix.Scene.Map
{
    /// <summary>
    /// 地图配置：章节与关卡（map.txt）、章节星级宝箱（fubenaward.txt）、通关条件（mapcompletetype.txt）、职业（career.txt）
    /// </summary>
    public class MapManager
    {
        private static readonly MapManager _instance = new MapManager();
        public static MapManager Instance { get { return _instance; } }

        private Dictionary<int, CityVO> _cityDic = new Dictionary<int, CityVO>();
        private Dictionary<string, FuBenAwardVO> _fuBenAwardDic = new Dictionary<string, FuBenAwardVO>();
        private Dictionary<int, MapCompleteTypeVO> _completeTypeDic = new Dictionary<int, MapCompleteTypeVO>();
        private Dictionary<int, CareerVO> _careerDic = new Dictionary<int, CareerVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            // Each call replaces the dictionaries outright, so VOs fetched earlier no longer
            // belong to the tables.
            _cityDic = ConfigLoadManager.Instance.LoadTable<int, CityVO>("map.txt");
            _fuBenAwardDic = ConfigLoadManager.Instance.LoadTable<string, FuBenAwardVO>("fubenaward.txt");
            _completeTypeDic = ConfigLoadManager.Instance.LoadTable<int, MapCompleteTypeVO>("mapcompletetype.txt");
            _careerDic = ConfigLoadManager.Instance.LoadTable<int, CareerVO>("career.txt");
        }

        /// <summary>全部章节，章节 id 为键</summary>
        public Dictionary<int, CityVO> CityDic { get { return _cityDic; } }

        public CityVO GetCityVOById(int id)
        {
            CityVO vo;
            // TryGetValue leaves vo null for an unknown id, so lookups return null instead of
            // throwing.
            _cityDic.TryGetValue(id, out vo);
            return vo;
        }

        public MapVO GeMapVOById(int cityId, int mapId)
        {
            CityVO city = GetCityVOById(cityId);
            return city == null ? null : city.GetMapVo(mapId);
        }

        /// <summary>章节星级宝箱，键 cityid_star</summary>
        public FuBenAwardVO GetFuBenAwardVO(string key)
        {
            FuBenAwardVO vo;
            _fuBenAwardDic.TryGetValue(key, out vo);
            return vo;
        }

        /// <summary>同一章节的全部星级宝箱</summary>
        public List<FuBenAwardVO> GetFuBenAwardList(int cityId)
        {
            List<FuBenAwardVO> list = new List<FuBenAwardVO>();
            // Star chests are keyed by a string, so every entry is scanned to find those of one
            // chapter.
            foreach (FuBenAwardVO vo in _fuBenAwardDic.Values)
            {
                if (vo.cityid == cityId)
                    list.Add(vo);
            }
            return list;
        }

        /// <summary>关卡通关条件（每场战斗一份，计数会被改写）；目标 id 与数量取自 option（objId,objNum）</summary>
        public MapCompleteTypeVO GetMapCompleteTypeVO(int id)
        {
            MapCompleteTypeVO vo;
            if (!_completeTypeDic.TryGetValue(id, out vo))
                return null;
            // A shallow copy is made through reflection, so writing counts and targets on the
            // result leaves the stored config unchanged.
            vo = (MapCompleteTypeVO)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vo, null);
            string[] option = vo.option.Split(',');
            // Example: the option "1001,5" gives objId 1001 and objNum 5. A part that fails to
            // parse becomes 0, and with only one part objNum keeps the copied value.
            int.TryParse(option[0], out vo.objId);
            if (option.Length > 1)
                int.TryParse(option[1], out vo.objNum);
            return vo;
        }

        /// <summary>职业基础数据</summary>
        public CareerVO GetCareerInfo(int career)
        {
            CareerVO vo;
            _careerDic.TryGetValue(career, out vo);
            return vo;
        }

        /// <summary>恢复 1 点体力的分钟数（与本地模型一样取 1 号职业）</summary>
        public int EnergyTime()
        {
            CareerVO vo = GetCareerInfo(1);
            // A missing career 1 or a value of zero or below falls back to 1 minute.
            return vo == null || vo.energy_time <= 0 ? 1 : vo.energy_time;
        }

        /// <summary>
        /// 玩家已开启的关卡：写入关卡星级与状态，再汇总章节的开启、可选难度和星数
        /// </summary>
        public void UpdateMapInfo(List<OpenMapVO> list)
        {
            List<CityVO> cities = new List<CityVO>();
            foreach (OpenMapVO item in list)
            {
                CityVO city = GetCityVOById(item.city_id);
                MapVO map = city == null ? null : city.GetMapVo(item.map_id);
                if (map == null)
                    continue;
                map.star_1 = item.star_1;
                map.star_2 = item.star_2;
                map.star_3 = item.star_3;
                map.status_1 = item.status_1;
                map.status_2 = item.status_2;
                map.status_3 = item.status_3;
                // Status 1 means opened and 2 or more means passed. For example, status_1 = 2
                // marks the level both opened and passed.
                map.isOpened = item.status_1 > 0;
                map.isPass = item.status_1 > 1;
                // Each touched chapter is collected once, so its totals are rebuilt a single time
                // below.
                if (!cities.Contains(city))
                    cities.Add(city);
            }
            foreach (CityVO city in cities)
            {
                // Only chapters that appear in this update are recomputed. Their totals come from
                // all their maps, including maps that were not in the list.
                city.isOpened = false;
                city.passLevel = 1;
                city.curStar = 0;
                foreach (MapVO map in city.maps)
                {
                    city.isOpened |= map.isOpened;
                    // passLevel ends at the highest difficulty any map has opened: 3 beats 2, and
                    // 1 is the fallback. For example, maps with status_2 = 1 and no status_3 give
                    // 2.
                    if (map.status_3 > 0)
                        city.passLevel = 3;
                    else if (map.status_2 > 0 && city.passLevel < 2)
                        city.passLevel = 2;
                    // Example: a map with stars 3, 2 and 0 adds 5 to the chapter total.
                    city.curStar += map.star_1 + map.star_2 + map.star_3;
                }
            }
        }

        /// <summary>章节星级宝箱的领取状态</summary>
        public void UpdateFuBenAwardList(List<FuBenAwardVO> list)
        {
            foreach (FuBenAwardVO item in list)
            {
                // The key is built as cityid_star, for example "3_15". Entries with no matching
                // config are ignored.
                FuBenAwardVO vo = GetFuBenAwardVO(item.cityid + "_" + item.star);
                if (vo != null)
                    vo.status = item.status;
            }
        }
    }
}
