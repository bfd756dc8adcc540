/*
 * Runs the local dungeon (fuben) flow for one player. HandleCMD routes each client command to a
 * handler that writes its answer into RETURN_DATA, which is serialized on return. Entering a
 * dungeon map spends energy and calls GetDropPool, which rolls monster drops into the player_fuben
 * record and chest contents into player_fuben2 rows, whose auto ids go to the client as codes.
 * Submitting a result pays only the claimed ids that appear in that recorded drop string and then
 * clears the record, while GetTDrop later redeems a chest row by its code. Per-map progress lives
 * in player_map rows: status_1..status_3 hold 0 before unlock, 1 once unlocked and 2 once a result
 * is submitted for that difficulty.
 */
using System;
using System.Collections.Generic;
using GameBase.Config;
using LitJson;
using UnityEngine;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Net.Command.ClientCMD;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.TuJian;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.VO.Role;

namespace BrateLix.Local
{
    /// <summary>
    /// Handlers give nothing back directly; they read and change PLAYER_INFO and fill RETURN_DATA.
    /// A handler that returns early leaves only what it had already set, such as an error key.
    /// </summary>
    public class FlightModel: BaseModle
    {
        public FlightModel()
        {
        }

        /// <summary>
        /// Each case casts data to the command class of that message, so a payload of another type
        /// throws InvalidCastException. A cmd with no case changes nothing here and still returns
        /// the serialized RETURN_DATA.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case (int)MSG.CMD.FLIGHT_REQ_GETFUBENAWARD:
                    GetFuBenAward((CCMD30003)data);
                    break;
                case (int)MSG.CMD.FLIGHT_REQ_GOTTUJIANAWARD:
                    GetTuJIanAward((CCMD30004)data);
                    break;
                case ((int)MSG.CMD.FLIGHT_REQ_GETDROP):
                    GetTDrop((CCMD30005)data);
                    break;
                // This literal case goes to OnPlayerReLife, which reports the revive cost without
                // charging anything.
                case 20004:
                    OnPlayerReLife();
                    break;
                // This literal case goes to MakeChallengeDrop, which rolls a drop pool for a fixed
                // map without the energy check that EnterScene performs.
                case 30009:
                    MakeChallengeDrop();
                    break;
                case ((int)MSG.CMD.FLIGHT_REQ_SUBMITDROP):
                    // Only goods_str is passed on; no other field of the CCMD30010 payload is
                    // read.
                    SubmitChallengeDrop(((CCMD30010)data).goods_str);
                    break;
                case ((int)MSG.CMD.C_ENTER_SCENE):
                    EnterScene((CCMD12005)data);
                    break;
                case ((int)MSG.CMD.C_FLIGHT_SUBMIT_FIGHTRESULT):
                    OnSubmitFligthResult((CCMD15305)data);
                    break;

            }
            return HashtableToString(RETURN_DATA);
        }
        /// <summary>
        /// Only map types 1 and 4 spend energy and roll drops. Any other type found just logs a
        /// home entry, and an unknown map skips both, yet all three paths end with result 1 and the
        /// scene fields. Only the energy failure returns early, leaving the error without result or
        /// sceneid.
        /// </summary>
        void EnterScene(CCMD12005 data)
        {
            int mapId = data.mapId;
            int cityId = data.cityId;
            int model = data.model;

            MapVO map = MapManager.Instance.GeMapVOById(cityId, mapId);
            if (!empty(map))
            {
                if (map.type == 1 || map.type == 4)
                {
                    // Regeneration is applied before the check, so energy earned while idle counts
                    // toward this entry's cost.
                    RestorePlayerEnergy();

                    // model selects the difficulty: 2 costs energy2, 3 costs energy3, and 1 or any
                    // other value keeps energy1.
                    int check_energy = map.energy1;
                    if (model == 1)
                    {
                        check_energy = map.energy1;
                    }
                    else if(model == 2)
                    {
                        check_energy = map.energy2;
                    }
                    else if(model == 3)
                    {
                        check_energy = map.energy3;
                    }

                    // The check runs before CostPlayerEnergy, so a failed check returns with the
                    // error and no cost is taken.
                    if (!CheckPlayerEnergy(check_energy))
                    {
                        RETURN_DATA["error"] = L("ENERGY_NOT_ENOUGH");
                        return;
                    }
                    CostPlayerEnergy(check_energy);
                    
                    // The drop table follows the same model values: 2 uses dropid1, 3 uses
                    // dropid2, and anything else uses dropid. OnSubmitFligthResult uses the same
                    // mapping for levels 2 and 3.
                    int dropid = map.dropid;
                    if (model == 2)
                    {
                        dropid = map.dropid1;
                    }
                    else if (model == 3)
                    {
                        dropid = map.dropid2;
                    }

                    // GetDropPool clears the earlier pending drop record first, so an unsubmitted
                    // previous run can no longer be paid after a new entry.
                    JsonData drop_items = GetDropPool(cityId, mapId, map.GetMonsterNum(), dropid);

                    RETURN_DATA["drop"] = drop_items["drop"];
                    RETURN_DATA["tdrop"] = drop_items["tdrop"];
                    RETURN_DATA["odrop"] = drop_items["odrop"];

                    // Entering a dungeon map resets the revive counter through ResetReLiveTimes.
                    ResetReLiveTimes();
                    SendPlayerInfo();

                    // Human-readable difficulty label for the log entry, chosen by the same model
                    // values as above.
                    string model_str = "普通难度";
                    if (model == 2)
                    {
                        model_str = "精英难度";
                    }
                    else if (model == 3)
                    {
                        model_str = "噩梦难度";
                    }

                    SaveLog(C("ATCION_ENTER_FUBEN"), map.name + ",模式：" + model_str);
                }
                else
                {
                    SaveLog(C("ATCION_ENTER_HOME"));
                }
            }
            // Player info is sent on every path that reaches here, including non-dungeon maps and
            // unknown map ids.
            SendPlayerInfo();

            RETURN_DATA["result"] = 1;
            RETURN_DATA["sceneid"] = mapId;
            // times is reported as 0 and revivecost as the base config value on every path that
            // reaches here.
            RETURN_DATA["times"] = 0;
            RETURN_DATA["revivecost"] = C("RELIVE_TIMES_BASE_COST");
        }

        //重置玩家复活次数
        public void ResetReLiveTimes()
        {
            // The counter is cleared on PLAYER_INFO, and Save is called on M("player") right away
            // instead of waiting for the caller.
            PLAYER_INFO["relive_times"] = 0;
            M("player").Save();
        }

        //获取战场掉落物品
        public JsonData GetDropPool(int city_id, int map_id, int monster_num, int dropid)
        {
            // The record is cleared and saved before anything else. If dropid has no DropVO, it
            // stays empty and a later submit returns at its empty check.
            MData drop_db = M("player_fuben");
            drop_db.Clear();
            drop_db.Save();

            JsonData new_data = null;
            string drop = string.Empty;
            DropVO map_drop_data = DropManager.Instance.GetDropVOById(dropid);
            JsonData new_drop = new JsonData();
            MData df = new MData();
            MData dt = new MData();
            if (map_drop_data != null)
            {
                // droppro is the per-monster drop chance compared against a 1..99 roll. It is set
                // only inside the loop, so a drop table with no items leaves it at 0 and no
                // monster drops anything.
                int droppro = 0;
                //获取随机掉落
                List<int> rand_arr = new List<int>();
                // rand_arr and rand_pro_arr are parallel lists: index k holds an item id and its
                // weight. get_rand's result on the weights is used as an index into the ids.
                List<int> rand_pro_arr = new List<int>();
                foreach (ItemVO item in map_drop_data.items)
                {
                    droppro = map_drop_data.droppro;
                    array_push<int>(rand_pro_arr, item.probability);
                    array_push<int>(rand_arr, item.id);
                }

                // Each monster first gets a 0 slot so that the roll loop can assign by index. A
                // monster that drops nothing keeps 0 in the client's drop array.
                for (int i = 0; i < monster_num; i++)
                {
                    new_drop.Add(0);
                }

                for (int i = 0; i < monster_num; i++)
                {
                    // UnityEngine.Random.Range with int arguments excludes the maximum, so iRand
                    // is 1..99. A droppro of 30 drops on rolls 1..30, and a droppro of 99 or more
                    // drops every time.
                    int iRand = UnityEngine.Random.Range(1, 100);
                    if (droppro >= iRand)
                    {
                        int index = get_rand(rand_pro_arr);
                        new_drop[i] = rand_arr[index];
                        // drop keeps a trailing "|", for example "2001|2003|". The submit handlers
                        // split this string and pay only claimed ids found among its pieces.
                        drop += rand_arr[index] + "|";
                    }
                }

                // drop_id is stored so the submit handlers can reread it to look up item types and
                // amounts. status starts at 0.
                int drop_id = GetAutoId(drop_db.name);
                drop_db["id"] = drop_id;
                drop_db["player_id"] = PLAYER_ID;
                drop_db["city_id"] = city_id;
                drop_db["map_id"] = map_id;
                drop_db["drop_id"] = dropid;
                drop_db["drop"] = drop;
                drop_db["rand"] = string.Empty;
                drop_db["f_time"] = time();
                drop_db["status"] = 0;
                drop_db.Save();

                MapVO m_map = MapManager.Instance.GeMapVOById(city_id, map_id);
                string dropItems = string.Empty;
                // Joins every nonzero monster dropId across all areas with "|". For example,
                // monsters with 0, 3001 and 3002 give "3001|3002". Duplicates are kept, so two
                // monsters sharing a table produce two chest rows.
                foreach (AreaVO area in m_map.areas)
                {
                    foreach (AreaMonsterVO m in area.monsterList)
                    {
                        if (m.dropId != 0)
                        {
                            if (empty(dropItems))
                            {
                                dropItems = m.dropId.ToString();
                            }
                            else
                            {
                                dropItems += "|" + m.dropId.ToString();
                            }
                        }
                    }
                }

                // player_fuben2 holds one row per chest. The row's auto id is the code returned to
                // the client, which GetTDrop later uses to find the row by id.
                MData item_table = M("player_fuben2");
                string item_list = string.Empty;
                if (!empty(dropItems))
                {
                    item_table.Clear();
                    string[] drop_item_arr = explode("|", dropItems);
                    rand_arr.Clear();
                    rand_pro_arr.Clear();
                    foreach (string ditem in drop_item_arr)
                    {
                        // Each monster table gives three distinct item ids, joined with "|".
                        item_list = GetDropItem(intval(ditem), 3);

                        new_data = new JsonData();
                        drop_id = GetAutoId(item_table.name);
                        new_data["id"] = drop_id;
                        new_data["player_id"] = PLAYER_ID;
                        new_data["city_id"] = city_id;
                        new_data["map_id"] = map_id;
                        new_data["drop_id"] = ditem;
                        new_data["items_id"] = item_list;
                        new_data["f_time"] = time();
                        item_table.AddData(new_data, false);

                        // The client copy in tdrop carries the row id as code plus the drawn
                        // items. The stored row also keeps the player, city and map ids.
                        new_data = new JsonData();
                        new_data["code"] = drop_id;
                        Debug.Log("code:" + drop_id);
                        new_data["drop_id"] = ditem;
                        new_data["items"] = item_list;
                        df.AddData(new_data, false);
                    }
                }

                //获取combo掉落物品
                int box_drop_id = 10005;
                // Three ids are drawn from box_drop_id's table and regrouped. Each one is appended
                // to item_list, and a chest row is written when i reaches 2, so the three ids form
                // one odrop entry.
                item_list = GetDropItem(intval(box_drop_id), 3);
                string[] box_drop_arr = explode("|", item_list);
                item_list = string.Empty;
                for (int i = 0; i < 3; i++)
                {
                    if (item_list == string.Empty)
                    {
                        item_list = box_drop_arr[i];
                    }
                    else
                    {
                        item_list = item_list + "|" + box_drop_arr[i];
                    }

                    if (i == 2 || i == 5)
                    {
                        new_data = new JsonData();
                        drop_id = GetAutoId(item_table.name);
                        new_data["id"] = drop_id;
                        new_data["player_id"] = PLAYER_ID;
                        new_data["city_id"] = city_id;
                        new_data["map_id"] = map_id;
                        new_data["drop_id"] = box_drop_id;
                        new_data["items_id"] = item_list;
                        new_data["f_time"] = time();
                        item_table.AddData(new_data, false);

                        new_data = new JsonData();
                        new_data["code"] = drop_id;
                        new_data["drop_id"] = box_drop_id;
                        new_data["items"] = item_list;
                        dt.AddData(new_data, false);

                        item_list = string.Empty;
                    }
                }

                // A second combo chest is drawn independently. Distinctness holds only within one
                // GetDropItem call, so its items may repeat those of the first chest.
                item_list = GetDropItem(intval(box_drop_id), 3);
                box_drop_arr = explode("|", item_list);
                item_list = string.Empty;
                for (int i = 0; i < 3; i++)
                {
                    if (item_list == string.Empty)
                    {
                        item_list = box_drop_arr[i];
                    }
                    else
                    {
                        item_list = item_list + "|" + box_drop_arr[i];
                    }

                    if (i == 2 || i == 5)
                    {
                        new_data = new JsonData();
                        drop_id = GetAutoId(item_table.name);
                        new_data["id"] = drop_id;
                        new_data["player_id"] = PLAYER_ID;
                        new_data["city_id"] = city_id;
                        new_data["map_id"] = map_id;
                        new_data["drop_id"] = box_drop_id;
                        new_data["items_id"] = item_list;
                        new_data["f_time"] = time();
                        item_table.AddData(new_data, false);

                        new_data = new JsonData();
                        new_data["code"] = drop_id;
                        new_data["drop_id"] = box_drop_id;
                        new_data["items"] = item_list;
                        dt.AddData(new_data, false);

                        item_list = string.Empty;
                    }
                }

                //获取boss宝箱掉落物品
                if (city_id == 1 && map_id == 101)
                {
                    // Table 10002 is used only for city 1 map 101; every other map's boss chest
                    // uses 10003.
                    box_drop_id = 10002;
                }
                else
                {
                    box_drop_id = 10003;
                }
                // One boss chest row with three items is appended after the two combo rows, so
                // odrop holds three entries whenever a DropVO exists.
                item_list = GetDropItem(intval(box_drop_id), 3);

                new_data = new JsonData();
                drop_id = GetAutoId(item_table.name);
                new_data["id"] = drop_id;
                new_data["player_id"] = PLAYER_ID;
                new_data["city_id"] = city_id;
                new_data["map_id"] = map_id;
                new_data["drop_id"] = box_drop_id;
                new_data["items_id"] = item_list;
                new_data["f_time"] = time();
                item_table.AddData(new_data, false);

                new_data = new JsonData();
                new_data["code"] = drop_id;
                new_data["drop_id"] = box_drop_id;
                new_data["items"] = item_list;
                dt.AddData(new_data, false);

                // The chest rows added above are saved together once at the end.
                item_table.Save();
            }

            // When dropid has no DropVO, drop is an empty JsonData and tdrop and odrop are empty,
            // but all three keys are still present.
            JsonData drop_result = new JsonData();
            drop_result["drop"] = new_drop;
            drop_result["tdrop"] = df;
            drop_result["odrop"] = dt;

            return drop_result;
        }

        /// <summary>
        /// Stores a chest row from a given list of item ids instead of a random draw, with city and
        /// map set to 0, and returns its auto id for GetTDrop to accept as code. An empty list
        /// stores an empty items_id.
        /// </summary>
        public int MakeLocalDrop(int dropId, List<int> itemList)
        {
            MData item_db = M("player_fuben2");
            string item_str = string.Empty;
            foreach (int item in itemList)
            {
                if (item_str == string.Empty)
                {
                    item_str = item.ToString();
                }
                else
                {
                    item_str = item_str + "|" + item.ToString();
                }
            }

            JsonData item_data = new JsonData();
            int item_id = GetAutoId(item_db.name);
            item_data["id"] = item_id;
            item_data["player_id"] = PLAYER_ID;
            item_data["city_id"] = 0;
            item_data["map_id"] = 0;
            item_data["drop_id"] = dropId;
            item_data["items_id"] = item_str;
            item_data["f_time"] = time();
            item_db.AddData(item_data, false);
            item_db.Save();

            return item_id;
        }

        /// <summary>
        /// Weighted draw without replacement. Each pick removes the chosen id and its weight, so
        /// one call never repeats an id. For example, with weights A 50, B 30, C 20 and num 2, if B
        /// is drawn the second draw is between A (50) and C (20). An unknown drop_id returns "".
        /// </summary>
        string GetDropItem(int drop_id, int num)
        {
            List<int> rand_arr = new List<int>();
            List<int> rand_pro_arr = new List<int>();

            string items = string.Empty;
            DropVO box_drop_data = DropManager.Instance.GetDropVOById(drop_id);
            if (box_drop_data != null)
            {
                foreach (ItemVO item in box_drop_data.items)
                {
                    array_push<int>(rand_pro_arr, item.probability);
                    array_push<int>(rand_arr, item.id);
                }

                for (int i = 0; i < num; i++)
                {
                    int index = get_rand(rand_pro_arr);
                    int itemId = rand_arr[index];
                    if (items == string.Empty)
                    {
                        items = itemId.ToString();
                    }
                    else
                    {
                        items = items + "|" + itemId.ToString();
                    }

                    // Removing from both lists at the same index keeps ids and weights aligned for
                    // the next draw.
                    rand_arr.RemoveAt(index);
                    rand_pro_arr.RemoveAt(index);
                }
            }

            return items;
        }

        //玩家开始副本获取地图信息
        public void InitPlayerMap()
        {
            // Adds fresh player_map rows for city 1 and for the configured limited city. It does
            // not check whether rows for these cities already exist.
            MData map_table = M("player_map");
            int i = 0;
            JsonData new_data = new JsonData();

            // Only the first map of city 1, in city.maps order, gets status_1 = 1, which opens its
            // normal difficulty; every other status starts at 0.
            int city1 = 1;
            CityVO city = MapManager.Instance.GetCityVOById(city1);

            foreach (MapVO map in city.maps)
            {
                new_data = new JsonData();
                new_data["player_id"] = PLAYER_ID;
                new_data["city_id"] = city.id;
                new_data["map_id"] = map.id;
                new_data["openday"] = map.openday;
                new_data["start_date"] = 0;
                new_data["end_date"] = 0;
                new_data["score"] = 0;
                new_data["star_1"] = 0;
                new_data["star_2"] = 0;
                new_data["star_3"] = 0;
                new_data["level"] = 1;

                new_data["status_1"] = 0;
                new_data["status_2"] = 0;
                new_data["status_3"] = 0;
                // The final value of level in each row is 0.
                new_data["level"] = 0;

                if (i == 0)
                {
                    new_data["status_1"] = 1;
                }
                i++;

                map_table.AddData(new_data, false);
            }

            // Limited-city maps all start with status 0. GetPlayerMap later opens normal
            // difficulty on the first of them whose openday is today. If the limited city is not
            // configured, this block is skipped.
            city = MapManager.Instance.GetCityVOById(intval(C("LIMIT_FUBEN_CITYID")));
            if (city != null)
            {
                foreach (MapVO map in city.maps)
                {
                    new_data = new JsonData();
                    new_data["player_id"] = PLAYER_ID;
                    new_data["city_id"] = city.id;
                    new_data["map_id"] = map.id;
                    new_data["openday"] = map.openday;
                    new_data["start_date"] = 0;
                    new_data["end_date"] = 0;
                    new_data["score"] = 0;
                    new_data["star_1"] = 0;
                    new_data["star_2"] = 0;
                    new_data["star_3"] = 0;
                    new_data["status_1"] = 0;
                    new_data["status_2"] = 0;
                    new_data["status_3"] = 0;
                    new_data["level"] = 0;
                    map_table.AddData(new_data, false);
                }
            }

            // A single save covers the rows of both cities.
            map_table.Save();
        }

        /// <summary>
        /// Returns every player_map row with an isshow flag added: limited-city rows show only on
        /// their openday, other rows always. It also opens status_1 on the first limited-city row
        /// for today, where table order decides which row is first. Changes are made on the row
        /// objects, but nothing is saved here.
        /// </summary>
        public MData GetPlayerMap()
        {
            MData map_table = M("player_map");
            MData map_data = new MData();
            // DayOfWeek counts Sunday as 0. Remapping it to 7 gives Monday 1 through Sunday 7, the
            // scale openday is compared against.
            int now_weekday = (int)DateTime.Today.DayOfWeek;
            if (now_weekday == 0)
            {
                now_weekday = 7;
            }
            int open_num = 0;
            for (int i = 0; i < map_table.Count; i++)
            {
                JsonData old_map = map_table[i];
                old_map["isshow"] = "1";
                if (intval(old_map["city_id"]) == intval(C("LIMIT_FUBEN_CITYID")))
                {
                    if (intval(old_map["openday"]) == now_weekday)
                    {
                        old_map["isshow"] = 1;
                        // open_num counts today's limited-city rows. Only the first one (open_num
                        // 0) is unlocked, and only when its status_1 is still 0, so a row at 1 or
                        // 2 keeps its value.
                        if (open_num == 0)
                        {
                            if (intval(old_map["status_1"]) == 0)
                            {
                                old_map["status_1"] = 1;
                            }
                        }
                        open_num++;
                    }
                    else
                    {
                        old_map["isshow"] = 0;
                    }
                    map_data.Add(old_map);
                }
                else
                {
                    map_data.Add(old_map);
                }
            }

            return map_data;
        }

        /// <summary>
        /// Claims a city's star-chest reward once. If a player_fuben_award row with the same cityid
        /// and star exists, the method returns without setting anything. Otherwise the award config
        /// keyed "cityid_star" is paid (city 3, star 2 gives "3_2"), and a row with status 2 is
        /// stored so the next claim finds it.
        /// </summary>
        public void GetFuBenAward(CCMD30003 data)
        {
            var city_id = data.cityId;
            var star = data.star;

            JsonData return_str = new JsonData();
            return_str["cityid"] = city_id;
            return_str["star"] = star;
            MData goods = new MData();

            JsonData new_data = null;
            JsonData get_fubenaward = M("player_fuben_award").where(return_str).find();
            if (get_fubenaward == null)
            {
                FuBenAwardVO fuBenAward = MapManager.Instance.GetFuBenAwardVO(city_id + "_" + star);
                // goods holds comma-separated entries of goods_id|force_attr|num, for example
                // "1001|0|2,1002|5|1". The first pass only checks backpack space for each
                // non-material entry against its own num, so a full backpack returns the error
                // before any goods, exp or currency is given.
                if (!empty(fuBenAward.goods))
                {
                    string[] goods_arr = explode(",", fuBenAward.goods);
                    List<int> newids = new List<int>();
                    foreach (string goodsVo in goods_arr)
                    {

                        string[] good_arr = explode("|", goodsVo);
                        var goods_id = intval(good_arr[0]);
                        var goods_num = intval(good_arr[2]);

                        GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods_id);
                        int type = basic.type;
                        int subtype = basic.subtype;

                        if (!CheckIsMaterial(type, subtype) && !CheckPlayerBackPack(goods_num))
                        {
                            RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                            return;
                        }
                    }

                    foreach (string goodsVo in goods_arr)
                    {

                        string[] good_arr = explode("|", goodsVo);
                        var goods_id = intval(good_arr[0]);
                        var force_attr = intval(good_arr[1]);
                        var goods_num = intval(good_arr[2]);

                        new_data = new JsonData();
                        new_data["goods_id"] = goods_id;
                        new_data["num"] = goods_num;
                        goods.Add(new_data);

                        int id = 0;
                        // A positive force_attr is passed along as "goods_id|force_attr"; 0 sends
                        // the bare id.
                        if (force_attr > 0)
                        {
                            id = give_goods(goods_id + "|" + force_attr, C("IN_BACKPACK"), goods_num, 0);
                        }
                        else
                        {
                            id = give_goods(goods_id.ToString(), C("IN_BACKPACK"), goods_num, 0);
                        }
                        array_push<int>(newids, id);
                    }

                    // The ids returned by give_goods are turned into full goods entries for the
                    // client.
                    RETURN_DATA["goods"] = (getPlayerGoodsList(newids));
                }

                // Old level and energy are recorded before the level-up check and new ones after
                // it, so the client can show the change. new_energy is reported with
                // PLAYER_RAND_NUM subtracted.
                int exp = intval(fuBenAward.exp);
                if (exp > 0)
                {
                    RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                    RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                    PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + exp;
                    CheckPlayerLevelUp(PLAYER_INFO);
                    RETURN_DATA["new_level"] = PLAYER_LEVEL;
                    RETURN_DATA["new_energy"] = intval(PLAYER_INFO["energy"]) - PLAYER_RAND_NUM;
                }

                // exp is reused for the gold, cash, energy and love amounts in turn. Each positive
                // amount is added to PLAYER_INFO and listed in gotGoods under its configured goods
                // id.
                exp = fuBenAward.gold;
                if (exp > 0)
                {
                    PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + exp;
                    new_data = new JsonData();
                    new_data["goods_id"] = C("GOODS_GOLD");
                    new_data["num"] = exp;
                    goods.Add(new_data);
                }

                exp = fuBenAward.cash;
                if (exp > 0)
                {
                    PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + exp;
                    new_data = new JsonData();
                    new_data["goods_id"] = C("GOODS_CASH");
                    new_data["num"] = exp;
                    goods.Add(new_data);
                }

                exp = fuBenAward.energy;
                if (exp > 0)
                {
                    PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + exp;
                    new_data = new JsonData();
                    new_data["goods_id"] = C("GOODS_POWER");
                    new_data["num"] = exp;
                    goods.Add(new_data);
                }
                exp = fuBenAward.love;
                if (exp > 0)
                {
                    PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + exp;
                    new_data = new JsonData();
                    new_data["goods_id"] = C("GOODS_LOVE");
                    new_data["num"] = exp;
                    goods.Add(new_data);
                }
                // The claim row is written only after everything has been paid. Player fields are
                // saved after the award table, at the end.
                new_data = new JsonData();
                new_data["player_id"] = PLAYER_ID;
                new_data["cityid"] = city_id;
                new_data["star"] = star;
                new_data["status"] = 2;
                M("player_fuben_award").AddData(new_data);

                M("player_fuben_award").Save();
                RETURN_DATA["gotGoods"] = goods;

                return_str.Clear();
                return_str["cityid"] = city_id;
                return_str["star"] = star;

                // Returns the award rows matching this cityid and star, including the one just
                // added.
                RETURN_DATA["fubenaward"] = M("player_fuben_award").where(return_str).select();

                SendPlayerInfo();
                M("player").Save();
                SaveLog("ATCION_FUBEN_AWARD", goods);
            }
        }

        public JsonData GetAllFuBenAward()
        {
            return M("player_fuben_award");
        }

        public JsonData GetAllTuJianAward()
        {
            return M("player_tujian");
        }

        /// <summary>
        /// Energy in PLAYER_INFO is stored with PLAYER_RAND_NUM added, so every comparison with
        /// max_energy subtracts it first. One point is granted per energy_time minutes (from career
        /// 1) since last_energy_time, up to the maximum. At or above the maximum, nothing is
        /// granted and the timer reads 0.
        /// </summary>
        public JsonData RestorePlayerEnergy()
        {

            int energy = intval(PLAYER_INFO["energy"]);
            int max_energy = intval(PLAYER_INFO["max_energy"]);
            JsonData ret = new JsonData();
            int left_time = 0;
            if (max_energy > energy - PLAYER_RAND_NUM)
            {
                CareerVO career = MapManager.Instance.GetCareerInfo(1);
                int energy_time = career.energy_time;

                JsonData diff = timediff(intval(PLAYER_INFO["last_energy_time"]), (int)time());

                // Only whole intervals count: energy_time 6 with diff min 20 grants 3 points.
                int add_num = Mathf.FloorToInt(intval(diff["min"]) / (float)energy_time);
                if (add_num > 0)
                {
                    energy += add_num;
                    // Reaching the cap clamps energy to max_energy plus the offset and stops the
                    // timer. Otherwise the next point is reported a full interval away, in
                    // seconds.
                    if (energy - PLAYER_RAND_NUM >= max_energy)
                    {
                        energy = max_energy + PLAYER_RAND_NUM;
                        left_time = 0;
                    }
                    else
                    {
                        left_time = energy_time * 60;
                    }

                    PLAYER_INFO["energy"] = energy;
                    PLAYER_INFO["last_energy_time"] = time();

                    // The player is saved only when points were granted, although energy_time in
                    // PLAYER_INFO is updated on every call.
                    M("player").Save();
                }
                else
                {
                    // With no whole interval yet, the countdown is one interval in seconds minus
                    // diff["sec"].
                    left_time = energy_time * 60 - intval(diff["sec"]);
                }
            }

            PLAYER_INFO["energy_time"] = left_time;
            ret["energy"] = energy;
            ret["energy_time"] = left_time;

            return ret;
        }

        /// <summary>
        /// Settles a finished run in this order: filter the claimed drops against the pending
        /// record, update this map's best values and unlocks, grant map gold, exp and the VIP
        /// bonus, turn picked goods into items with a rolled star and skill, and clear the record.
        /// Without a pending player_fuben record it returns before changing anything.
        /// </summary>
        public void OnSubmitFligthResult(CCMD15305 data)
        {
            var city_id = data.cityId;
            var map_id = data.mapId;
            var score = data.score;
            var star = data.star;
            var level = data.level;
            var monster_num = data.monster_num;
            List<int> getGoods = new List<int>();
            // goods_str holds "|"-separated item ids, for example "2001|2003"; each is converted
            // with intval.
            string[] str_goods = explode("|", data.goods_str);
            foreach (string good in str_goods)
            {
                getGoods.Add(intval(good));
            }

            JsonData return_str = new JsonData();
            return_str["city_id"] = city_id;
            return_str["map_id"] = map_id;
            return_str["status"] = 0;
            MData fubendrop = M("player_fuben");
            if (empty(fubendrop))
            {
                return;
            }

            List<int> get_all_item = new List<int>();

            string[] drop = explode("|", fubendrop["drop"]);
            // Only claimed ids found in the recorded drop string are kept, so ids that were never
            // rolled for this run pay nothing.
            foreach (int item in getGoods)
            {
                if (in_array(item, drop))
                {
                    array_push<int>(get_all_item, item);
                }
            }

            int drop_id = intval(fubendrop["drop_id"]);
            DropVO drop_data = DropManager.Instance.GetDropVOById(drop_id);
            int gold = 0;
            int cash = 0;
            List<string> gotGoods = new List<string>();

            foreach (int drop_item in get_all_item)
            {
                ItemVO item = drop_data.GetItemById(drop_item);
                if (item == null)
                {
                    continue;
                }
                // Item type 1 adds gold, type 7 adds cash, and type 6 queues goods as
                // "goods_id|num". Other types give nothing here.
                if (item.type == 1)
                {
                    gold += item.num;
                }
                else if (item.type == 7)
                {
                    cash += item.num;
                }
                else if (item.type == 6)
                {
                    array_push<string>(gotGoods, item.goods_id + "|" + item.num);
                }
            }

            List<int> newids = new List<int>();

            return_str.Clear();
            return_str["city_id"] = city_id;
            return_str["map_id"] = map_id;
            JsonData map = M("player_map").where(return_str).find();

            // level selects which fields to update: 2 uses status_2 and star_2, 3 uses status_3
            // and star_3, and anything else uses status_1 and star_1. score_filed holds a status
            // field name.
            string score_filed = "status_1";
            string star_filed = "star_1";
            if (level == 3)
            {
                score_filed = "status_3";
                star_filed = "star_3";
            }
            else if (level == 2)
            {
                score_filed = "status_2";
                star_filed = "star_2";
            }

            // Score, the star value for this difficulty and level each keep the best value seen; a
            // lower submission writes back the stored value.
            if (score >= intval(map["score"]))
            {
                map["score"] = score;
            }
            else
            {
                map["score"] = intval(map["score"]);
            }

            if (star >= intval(map[star_filed]))
            {
                map[star_filed] = star;
            }
            else
            {
                map[star_filed] = intval(map[star_filed]);
            }
            
            if (level >= intval(map["level"]))
            {
                map["level"] = level;
            }
            else
            {
                map["level"] = map["level"];
            }

            // This difficulty is marked 2 on every submit, whatever the score or star.
            map[score_filed] = 2;

            bool open_new_city = false;
            int thisOpenDay = intval(map["openday"]);

            return_str.Clear();
            return_str["city_id"] = city_id;
            JsonData maps = M("player_map").where(return_str).select();

            // all_open becomes false as soon as any map in the group has status_1 below 2. For the
            // limited city the group is the maps sharing this map's openday; for other cities it
            // is the whole city.
            bool all_open = true;
            if (city_id == intval(C("LIMIT_FUBEN_CITYID")))
            {
                for (int i = 0; i < maps.Count; i++)
                {
                    JsonData map_1 = maps[i];
                    if (intval(map_1["openday"]) == thisOpenDay)
                    {
                        if (intval(map_1["status_1"]) < 2)
                        {
                            all_open = false;
                            break;
                        }

                    }
                }
            }
            else
            {
                for (int i = 0; i < maps.Count; i++)
                {
                    JsonData map_1 = maps[i];
                    if (intval(map_1["status_1"]) < 2)
                    {
                        all_open = false;
                        break;
                    }
                }
            }

            string str = string.Empty;
            if (all_open)
            {
                // When the whole group is done on normal difficulty, a non-limited city also opens
                // city_id + 1 if it is configured and has no rows yet, and status_2 is queued.
                // Finishing on elite queues status_3. Level 3 queues nothing.
                if (level == 1)
                {
                    if (city_id != intval(C("LIMIT_FUBEN_CITYID")))
                    {
                        CityVO new_city_o = MapManager.Instance.GetCityVOById(city_id + 1);
                        if (new_city_o != null)
                        {
                            open_new_city = true;
                            openNewCity(city_id + 1);
                        }                        
                    }
                    
                    str = "status_2";
                }
                else if (level == 2)
                {
                    str = "status_3";
                }

                // The queued difficulty is unlocked only on the group's lowest map_id. Comparing
                // ToJson() text with "0" matches a stored integer 0, so values of 1 or 2 are left
                // as they are.
                if (!empty(str))
                {
                    if (city_id == intval(C("LIMIT_FUBEN_CITYID")))
                    {
                        return_str.Clear();
                        return_str["city_id"] = city_id;
                        return_str["openday"] = thisOpenDay;
                        maps = M("player_map").where(return_str).select().order("map_id");
                    }
                    else
                    {
                        return_str.Clear();
                        return_str["city_id"] = city_id;
                        maps = M("player_map").where(return_str).select().order("map_id");
                    }

                    JsonData map_1 = maps[0];
                    if (map_1[str].ToJson() == "0")
                    {
                        map_1[str] = 1;
                    }
                }
            }

            // If no new city was opened, the next map (map_id + 1) in the same city gets this
            // difficulty raised to at least 1. A missing next map is skipped.
            if (!open_new_city)
            {
                return_str.Clear();
                return_str["city_id"] = city_id;
                return_str["map_id"] = map_id + 1;

                map = M("player_map").where(return_str).find();
                if (map != null)
                {
                    if (intval(map[score_filed]) < 1)
                    {
                        map[score_filed] = 1;
                    }
                }
            }

            return_str.Clear();
            return_str["city_id"] = city_id;
            return_str["map_id"] = map_id;

            // One save covers the score, unlock and new-city rows changed above.
            M("player_map").Save();

            CityVO city = MapManager.Instance.GetCityVOById(city_id);
            MapVO m_map = city.GetMapVo(map_id);
            int giveGold = m_map.gold;

            // m_map.exp lists exp per difficulty, comma-separated: "10,20,30" with level 2 gives
            // 20. A level below 1 is treated as 1, and a level beyond the list gives 0.
            string[] giveExpArr = explode(",", m_map.exp);
            int giveExp = 0;
            if (level < 1)
            {
                level = 1;
            }
            if (giveExpArr.Length > level - 1)
            {
                giveExp = intval(giveExpArr[level - 1]);
            }
            int vip = intval(PLAYER_INFO["vip"]);
            VIPVO vipVo = EquipManager.Instance.GetVIPVO(vip);
            int vipGiveExp = 0;
            if (vipVo != null)
            {
                // The VIP bonus is a rounded-up percentage. A base of 20 with vipVo.exp 15 adds
                // ceil(3.0) = 3 for a total of 23; a base of 21 adds ceil(3.15) = 4.
                vipGiveExp = Mathf.CeilToInt(giveExp * (vipVo.exp / 100f));
                giveExp += vipGiveExp;
            }

            // Map gold plus picked gold, and picked cash, are credited for every city.
            int getGold = intval(giveGold) + intval(gold);

            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + getGold;
            PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;

            RETURN_DATA["old_level"] = PLAYER_INFO["level"];
            RETURN_DATA["new_level"] = PLAYER_INFO["level"];
            RETURN_DATA["old_energy"] = 0;
            RETURN_DATA["new_energy"] = 0;

            // Exp and level-up apply only outside the limited city. Inside it, old and new level
            // are equal and both energies are reported as 0.
            if (city_id != intval(C("LIMIT_FUBEN_CITYID")))
            {
                RETURN_DATA["old_level"] = PLAYER_LEVEL;
                RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + giveExp;

                CheckPlayerLevelUp(PLAYER_INFO);
                RETURN_DATA["new_level"] = PLAYER_LEVEL;
                RETURN_DATA["new_energy"] = intval(PLAYER_INFO["energy"]) - PLAYER_RAND_NUM;
            }
            M("player").Save();

            int num = 0;

            List<JsonData> quipmentIds = new List<JsonData>();
            List<JsonData> goodsIds = new List<JsonData>();

            MData newGot = new MData();
            JsonData newGotData = null;

            // The drop id is read before the record is cleared. For level 2 and 3 it is replaced
            // by the map's dropid1 or dropid2, the same tables EnterScene uses for those
            // difficulties, and skill candidates come from that table.
            int dropId = intval(fubendrop["drop_id"]);
            // The record is cleared here but saved empty only near the end, after the rewards are
            // given.
            fubendrop.Clear();
            if (level == 2)
            {
                dropId = m_map.dropid1;
            }
            else if (level == 3)
            {
                dropId = m_map.dropid2;
            }

            foreach (string goodsVo in gotGoods)
            {
                string[] good_arr = explode("|", goodsVo);
                var goods_id = intval(good_arr[0]);
                var goods_num = intval(good_arr[1]);

                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goods_id);
                if (!empty(basic))
                {
                    int type = basic.type;
                    int subtype = basic.subtype;

                    // Each non-material entry becomes single items, each with a star and skill,
                    // and its count adds to num for the backpack check. Materials keep their count
                    // and skip the skill roll.
                    if (!CheckIsMaterial(type, subtype))
                    {
                        num += intval(goods_num);

                        DropVO map_drop_data = DropManager.Instance.GetDropVOById(dropId);
                        List<ItemVO> skillItems = new List<ItemVO>();
                        foreach (ItemVO item in map_drop_data.items)
                        {
                            if (item.type == 6 && item.goods_id == goods_id)
                            {
                                skillItems.Add(item);
                            }
                        }
                        for (int i = 0; i < goods_num; i++)
                        {
                            // For each unit, one matching type 6 entry is picked by probability
                            // weight, with an out-of-range index falling back to the first entry.
                            // Its skill is then picked by the comma weights in skillpro: skillpro
                            // "70,30" with skill "501,502" gives 502 on index 1. A skill index
                            // past the skill list leaves skill 0, and with no matching entry the
                            // unit adds nothing.
                            int index = GetDropIndex(skillItems);
                            if (skillItems != null && skillItems.Count > 0)
                            {
                                if (index >= skillItems.Count)
                                {
                                    index = 0;
                                }
                                ItemVO item = skillItems[index];
                                int topSkillStar = item.star;
                                string[] skillPro = explode(",", item.skillpro);
                                string[] skillIdArr = explode(",", item.skill);
                                index = get_rand(skillPro);
                                int topSkillId = 0;
                                if (index < skillIdArr.Length)
                                {
                                    topSkillId = intval(skillIdArr[index]);
                                }

                                JsonData goodsData = new JsonData();
                                goodsData["goods_id"] = goods_id;
                                goodsData["star"] = topSkillStar;
                                goodsData["skillid"] = topSkillId;
                                quipmentIds.Add(goodsData);
                            }
                        }
                    }
                    else
                    {
                        JsonData goodsData = new JsonData();
                        goodsData["goods_id"] = goods_id;
                        goodsData["num"] = goods_num;
                        goodsIds.Add(goodsData);
                    }
                }
            }

            List<int> mailIds = new List<int>();
            List<int> skillIds = new List<int>();
           
            // If the backpack lacks room for all num units, every equipment unit goes to system
            // mail with its star and skill id. Materials are given directly below either way.
            if (!CheckPlayerBackPack(num))
            {
                foreach (JsonData goodsData in quipmentIds)
                {
                    int id = PushGoodsInMail(
                        intval(C("MAIL_TYPE_SYS")),
                        L("SYS_MAIL_TITLE_1"),
                        L("SYS_MAIL_CONTENT_1"),
                        goodsData["goods_id"] + "|" + goodsData["star"],
                        1,
                        goodsData["skillid"].ToString(),
                        string.Empty
                    );
                    array_push<int>(mailIds, id);
                    RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
                }
            }
            else
            {
                string skillstr = string.Empty;
                foreach (JsonData goodsData in quipmentIds)
                {
                    // A rolled skill is first created as a player skill so its id can be bound to
                    // the item through give_goods. A skill of 0 gives the item with no bound
                    // skill.
                    int skillid = intval(goodsData["skillid"]);
                    int pskillid = 0;
                    if (skillid > 0)
                    {
                        pskillid = addPlayerSkill(PLAYER_ID, skillid, 1, 0);
                        array_push<int>(skillIds, pskillid);
                    }
                    skillstr += "," + skillid;
                    int id = give_goods(goodsData["goods_id"] + "|" + goodsData["star"], C("IN_BACKPACK"), 1, pskillid);
                    array_push<int>(newids, id);
                    newGotData = new JsonData();
                    newGotData["goods_id"] = id;
                    newGotData["num"] = 1;
                    newGot.Add(newGotData);
                }
            }

            foreach (JsonData goodsData in goodsIds)
            {
                int id = give_goods(goodsData["goods_id"].ToString(), C("IN_BACKPACK"), intval(goodsData["num"]));
                array_push<int>(newids, id);
                newGotData = new JsonData();
                newGotData["goods_id"] = id;
                newGotData["num"] = intval(goodsData["num"]);
                newGot.Add(newGotData);
            }

            // The skill table is saved only if at least one skill was created.
            if (skillIds.Count > 0)
            {
                M("skill").Save();
            }

            RETURN_DATA["player_map"] = GetPlayerMap();
            RETURN_DATA["exp"] = giveExp;
            RETURN_DATA["vipexp"] = vipGiveExp;
            RETURN_DATA["gold"] = getGold;
            RETURN_DATA["cash"] = cash;
            RETURN_DATA["score"] = score;
            RETURN_DATA["star"] = star;            
            RETURN_DATA["level"] = level;
            RETURN_DATA["goods"] = getPlayerGoodsList(newids);
            RETURN_DATA["gotGoods"] = newGot;
            if (mailIds.Count > 0)
            {
                RETURN_DATA["mail"] = getListByIds("mail", "id", mailIds);
            }

            if (skillIds.Count > 0)
            {
                RETURN_DATA["skills"] = getPlayerSkillList(skillIds);
            }

            // CheckTask gets the kill count and, when a new city was opened, also the completed
            // city and level as "city|level".
            string killNum = monster_num.ToString();
            string wanchengquyu = city_id + "|" + level;

            if (open_new_city)
            {
                string[] pa = { "goods", "guanka" , "wanmeitongguan", "kill|" + killNum, "wanchengquyu|" + wanchengquyu };
                RETURN_DATA["task"] = CheckTask(pa);
            }
            else
            {
                string[] pa = { "goods", "guanka", "wanmeitongguan", "kill|" + killNum };
                RETURN_DATA["task"] = CheckTask(pa);
            }

            // Saving the cleared record means a second submit for the same run stops at the empty
            // check and pays nothing.
            fubendrop.Clear();
            fubendrop.Save();

            M("player").Save();
            SendPlayerInfo();

            // The log lists goods template ids with their counts, with equipment counted as 1 per
            // unit.
            newGot.Clear();
            foreach (JsonData goodsData in quipmentIds)
            {
                newGotData = new JsonData();
                newGotData["goods_id"] = goodsData["goods_id"];
                newGotData["num"] = 1;
                newGot.Add(newGotData);
            }
            foreach (JsonData goodsData in goodsIds)
            {
                newGotData = new JsonData();
                newGotData["goods_id"] = goodsData["goods_id"];
                newGotData["num"] = intval(goodsData["num"]);
                newGot.Add(newGotData);
            }

            SaveLog("ATCION_SUBMIT_FILGHT", m_map.name + ":星级:" + star + ",得分:" + score + ",金币:" + getGold + ",钻石:" + cash + ",等级:" + RETURN_DATA["old_level"]+"->"+ RETURN_DATA["new_level"], newGot);
        }

        /// <summary>
        /// Returns get_rand's pick over the items' probability weights, as an index into
        /// base_drop_list. The only caller checks the list count and clamps an index past the end
        /// to 0.
        /// </summary>
        int GetDropIndex(List<ItemVO> base_drop_list)
        {
            List<int> rand_arr = new List<int>();

            foreach (ItemVO item in base_drop_list)
            {
                array_push<int>(rand_arr, item.probability);
            }

            return get_rand(rand_arr);
        }

        /// <summary>
        /// Creates rows for city_id only when it has none yet, with status_1 = 1 on its first map.
        /// Returns true when rows were added, and false when rows already exist or the city is not
        /// configured. Nothing is saved here; OnSubmitFligthResult calls Save on M("player_map")
        /// after this returns.
        /// </summary>
        bool openNewCity(int city_id)
        {
            MData map_table = M("player_map");

            JsonData new_data = new JsonData();
            new_data["city_id"] = city_id;
            MData player_map = map_table.where(new_data).select();
            if (player_map.Count < 1)
            {
                int i = 0;
                CityVO city = MapManager.Instance.GetCityVOById(city_id);
                if (city == null)
                {
                    return false;
                }
                foreach (MapVO map in city.maps)
                {
                    new_data = new JsonData();
                    new_data = new JsonData();
                    new_data["player_id"] = PLAYER_ID;
                    new_data["city_id"] = city.id;
                    new_data["map_id"] = map.id;
                    new_data["openday"] = map.openday;
                    new_data["start_date"] = 0;
                    new_data["end_date"] = 0;
                    new_data["score"] = 0;
                    new_data["star_1"] = 0;
                    new_data["star_2"] = 0;
                    new_data["star_3"] = 0;
                    new_data["level"] = 1;

                    new_data["status_1"] = 0;
                    new_data["status_2"] = 0;
                    new_data["status_3"] = 0;
                    // The final value of level in each new row is 0.
                    new_data["level"] = 0;

                    if (i == 0)
                    {
                        new_data["status_1"] = 1;
                    }
                    i++;
                    map_table.AddData(new_data);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Redeems a chest row from player_fuben2 by the code the client received. When
        /// CheckTotalPay returns true for the price, the method stops before paying anything.
        /// float.Parse throws FormatException if price is not a number in the current culture.
        /// </summary>
        public void GetTDrop(CCMD30005 cCMD30005)
        {
            string code = cCMD30005.code;

            if (CheckTotalPay(float.Parse(cCMD30005.price)))
            {
                return;
            }
            CheckOpenVip(float.Parse(cCMD30005.price));
            JsonData return_str = new JsonData();
            return_str["id"] = code;
            List<int> newids = new List<int>();
            JsonData dropData = M("player_fuben2").where(return_str).find();
            if (! empty(dropData))
            {
                int drop_id = intval(dropData["drop_id"]);
                // items_id holds "|"-separated item ids, each matched to the row's drop table for
                // its type, amount and star. Ids not found in the table are skipped.
                string[] items_arr = explode("|", dropData["items_id"].ToString());

                int gold = 0;
                int cash = 0;
                List<string> goodes = new List<string>();

                JsonData new_goods = new JsonData();

                DropVO drop_data = DropManager.Instance.GetDropVOById(drop_id);
                foreach (string item in items_arr)
                {
                    ItemVO a_item = drop_data.GetItemById(intval(item));
                    if (a_item == null)
                    {
                        continue;
                    }
                    int type = a_item.type;
                    // Gold and cash entries are listed in gotGoods under goods ids 1 and 2. Type 6
                    // is queued as "goods_id|star|num".
                    if (type == 1)
                    {
                        gold += a_item.num;
                        JsonData new_goods_item = new JsonData();
                        new_goods_item["goods_id"] = 1;
                        new_goods_item["num"] = a_item.num;
                        new_goods.Add(new_goods_item);
                    }
                    else if (type == 7)
                    {
                        cash += a_item.num;
                        JsonData new_goods_item = new JsonData();
                        new_goods_item["goods_id"] = 2;
                        new_goods_item["num"] = a_item.num;
                        new_goods.Add(new_goods_item);
                    }
                    else if (type == 6)
                    {
                        array_push<string>(goodes, a_item.goods_id + "|" + a_item.star + "|" + a_item.num);

                        JsonData new_goods_item = new JsonData();
                        new_goods_item["goods_id"] = a_item.goods_id;
                        new_goods_item["num"] = a_item.num;
                        new_goods.Add(new_goods_item);
                    }
                }

                List<int> skillIds = new List<int>();
                MData push_data = new MData();
                foreach (string good in goodes)
                {
                    string[] good_arr = explode("|", good);
                    int got_goods_id = intval(good_arr[0]);
                    int star = intval(good_arr[1]);
                    int num = intval(good_arr[2]);

                    GoodsBasic basic = GoodsListManage.Instance.getBasicGood(got_goods_id);
                    if (!empty(basic))
                    {
                        int type = basic.type;
                        int subtype = basic.subtype;

                        // Materials are collected here and given after the loop with their count.
                        // Other goods go to mail when the backpack lacks room for num, and
                        // otherwise into the backpack.
                        if (CheckIsMaterial(type, subtype))
                        {
                            JsonData new_data = new JsonData();
                            new_data["goods_id"] = got_goods_id;
                            new_data["num"] = num;
                            push_data.Add(new_data);
                        }
                        else if (!CheckPlayerBackPack(intval(num)))
                        {
                            int m_id = PushGoodsInMail(
                                intval(C("MAIL_TYPE_SYS")),
                                L("SYS_MAIL_TITLE_1"),
                                L("SYS_MAIL_CONTENT_1"),
                                got_goods_id + "|" + star,
                                num,
                                string.Empty,
                                string.Empty
                            );
                            array_push<int>(newids, m_id);
                            RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
                        }
                        else
                        {
                            int id = give_goods(got_goods_id + "|" + star, C("IN_BACKPACK"), 1);
                            GoodsBasic vo = GoodsListManage.Instance.getBasicGood(got_goods_id);
                            // When the basic type is 1, each id in partList is given at star 3 and
                            // attached to the new item through OnPartWeapon, filling holes 0, 1, 2
                            // and so on in list order.
                            if (vo.type == 1)
                            {
                                List<int> quipmentsId = new List<int>();
                                int partId = 0;
                                int oldId = 0;
                                GoodsModel goodsModel = new GoodsModel();
                                for (int i = 0; i < cCMD30005.partList.Count; i++)
                                {
                                    partId = give_goods(cCMD30005.partList[i] + "|" + 3, C("IN_BACKPACK"), 1, oldId);
                                    quipmentsId.Add(partId);
                                    newids.Add(partId);
                                }

                                int hole_num = 0;
                                foreach (int quipmentId in quipmentsId)
                                {
                                    CCMD15301 ccmdPartWeapon = new CCMD15301();

                                    ccmdPartWeapon.gid = id;
                                    ccmdPartWeapon.pid = quipmentId;
                                    ccmdPartWeapon.hole_num = hole_num;

                                    goodsModel.OnPartWeapon(ccmdPartWeapon);

                                    hole_num++;
                                }


                                // With isEquip set, GoodsModel equips the new item, and the id it
                                // reports as oldId is added so that item is listed in the returned
                                // goods too.
                                if (cCMD30005.isEquip)
                                {
                                    CCMD15030 ccmdGoods = new CCMD15030();
                                    ccmdGoods.gid = id;
                                    goodsModel.EquipGoods(ccmdGoods);
                                    //装备物品
                                    array_push<int>(newids, intval(goodsModel.RETURN_DATA["oldId"]));
                                }
                            }
                            array_push<int>(newids, id);
                        }
                    }
                }

                for (int i = 0; i < push_data.Count; i++)
                {
                    JsonData push_item = push_data[i];
                    int id = give_goods(push_item["goods_id"].ToString(), C("IN_BACKPACK"), intval(push_item["num"]));
                    array_push<int>(newids, id);
                }

                // Gold and cash are credited once, after all goods are handled.
                PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + gold;
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;

                M("player").Save();

                RETURN_DATA["goods"] = getPlayerGoodsList(newids);
                RETURN_DATA["gotGoods"] = new_goods;

                SendPlayerInfo();
            }
        }

        /// <summary>
        /// Reports the base revive cost as an int and resends player info. It neither charges
        /// anything nor changes relive_times.
        /// </summary>
        public void OnPlayerReLife()
        {
            RETURN_DATA["revivecost"] = intval(C("RELIVE_TIMES_BASE_COST"));
            SendPlayerInfo();
        }

        /// <summary>
        /// Pays cash for every star 1 to 5 of goods_id whose player_tujian row has status 1, then
        /// marks that row 2 so each star pays once. The cash per star comes from the config keyed
        /// "goods_star", for example "1001_3". One query object is reused, with its keys
        /// overwritten on each pass.
        /// </summary>
        public void GetTuJIanAward(CCMD30004 data)
        {
            int goods_id = data.goods_id;
            MData df = new MData();
            int all_cash = 0;

            JsonData new_data = new JsonData();
            for (int i = 1; i < 6; i++)
            {
                new_data["goods_id"] = goods_id;
                new_data["star"] = i;
                new_data["status"] = 1;
                JsonData thistujian = M("player_tujian").where(new_data).find();
                if (thistujian != null)
                {
                    TuJianVO thisTuJianVO = GoodsListManage.Instance.GetTuJianVO(goods_id + "_" + i);
                    all_cash += thisTuJianVO.cash;
                    thistujian["status"] = 2;
                }
            }

            // A single total cash entry is returned. With nothing claimable, gotGoods is empty,
            // but the saves, player info and log still run.
            if (all_cash > 0)
            {
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + all_cash;

                JsonData cash_data = new JsonData();
                cash_data["goods_id"] = C("GOODS_CASH");
                cash_data["num"] = all_cash;
                df.Add(cash_data);
            }
            M("player").Save();
            M("player_tujian").Save();

            new_data.Clear();
            new_data["goods_id"] = goods_id;
            RETURN_DATA["tujian"] = M("player_tujian").where(new_data).select();

            RETURN_DATA["gotGoods"] = df;
            SendPlayerInfo();
            SaveLog("ATCION_TUJIAN_AWARD", df);
        }

        /// <summary>
        /// Rolls a drop pool for city 0, map 602 with its normal dropid. Unlike EnterScene it
        /// checks no energy, and like EnterScene it replaces any pending drop record.
        /// </summary>
        public void MakeChallengeDrop()
        {
            int city_id = 0;
            int map_id = 602;

            MapVO map = MapManager.Instance.GeMapVOById(city_id, map_id);

            JsonData drop_items = GetDropPool(city_id, map_id, map.GetMonsterNum(), map.dropid);

            RETURN_DATA["drop"] = drop_items["drop"];
            RETURN_DATA["tdrop"] = drop_items["tdrop"];
            RETURN_DATA["odrop"] = drop_items["odrop"];
        }

        /// <summary>
        /// Pays only gold, from type 1 items among the claimed ids found in the pending drop
        /// string; other item types are ignored. The record is cleared and saved before the gold is
        /// credited, so the same run cannot be paid twice.
        /// </summary>
        public void SubmitChallengeDrop(string goods_str)
        {
            List<int> getGoods = new List<int>();
            string[] str_goods = explode("|", goods_str);
            foreach (string good in str_goods)
            {
                getGoods.Add(intval(good));
            }

            MData fubendrop = M("player_fuben");
            if (empty(fubendrop))
            {
                return;
            }

            List<int> get_all_item = new List<int>();
            string[] drop = explode("|", fubendrop["drop"]);
            foreach (int item in getGoods)
            {
                if (in_array(item, drop))
                {
                   array_push<int>(get_all_item,item);
                }
            }

            int drop_id = intval(fubendrop["drop_id"]);
            DropVO drop_data = DropManager.Instance.GetDropVOById(drop_id);
            int gold = 0;

            foreach (int drop_item in get_all_item)
            {
                ItemVO item = drop_data.GetItemById(drop_item);
                if (item == null)
                {
                    continue;
                }
                if (item.type == 1)
                {
                    gold += item.num;
                }
            }

            fubendrop.Clear();
            fubendrop.Save();

            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + gold;

            M("player").Save();
            SendPlayerInfo();

            RETURN_DATA["gold"] = gold;
        }
    }
}
