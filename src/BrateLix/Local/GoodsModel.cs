/*
 * Applies item commands to locally stored player tables: equipping and unequipping, strengthening,
 * polishing, socketing weapon parts, selling, decomposing, composing, raising stars, using props
 * and handing out trial weapons. HandleCMD casts the command by its number and calls one handler.
 * Handlers read and edit rows from M("goods") and related tables, save them, and write their
 * answer into the shared RETURN_DATA, which HandleCMD serializes last. Quantity checks treat num
 * minus the row's RAND_NUM_NAME field as the usable count, and stat edits sit between
 * AddRandNum(goods, false) and AddRandNum(goods, true). The trial-weapon handlers call
 * OnPartWeapon and EquipGoods, so RETURN_DATA keys pile up across nested calls.
 */
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Common;
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Goods;

namespace BrateLix.Local
{
    /// <summary>
    /// 加工相关
    /// </summary>
    public class GoodsModel : BaseModle
    {
        public GoodsModel()
            : base()
        {

        }
        /// <summary>
        /// Dispatches on the numeric command id and casts data to the matching command class, so an
        /// id paired with the wrong class throws InvalidCastException. Results come back only
        /// through RETURN_DATA, which the handlers fill before it is serialized below.
        /// </summary>
        public override string HandleCMD(int cmd,Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                case 15030://15030	使用或卸下物品
                    Net.Command.CCMD15030 d1 = (Net.Command.CCMD15030)data;
                    // equip == 1 means put the item on; any other value takes it off.
                    if (d1.equip == 1)
                    {
                        EquipGoods(d1);
                    }
                    else
                    {
                        UnEquipGoods(d1);
                    }
                    break;
                case 15130://物品打磨
                    PolishGoods((Net.Command.CCMD15130)data);
                    break;
                // Ids 15300, 15069, 30002 and 15010 are accepted but do nothing, so only whatever
                // RETURN_DATA already holds is returned for them.
                case 15300:
                    break;
                case 15301://装备镶嵌配件
                    Net.Command.ClientCMD.CCMD15301 d2 = (Net.Command.ClientCMD.CCMD15301)data;
                    // type == 1 mounts a part into a weapon hole; any other value unmounts it.
                    if (d2.type == 1)
                    {
                        OnPartWeapon(d2);
                    }
                    else
                    {
                        OnUnloadWeaponPart(d2);
                    }
                    break;
                case 15306://物品出售或分解
                    Net.Command.CCMD15306 d3 = (Net.Command.CCMD15306)data;
                    // type == 2 decomposes the listed items into materials; any other value sells
                    // them for gold.
                    if (d3.type == 2)
                    {
                        OnDecomGoods(d3);
                    }
                    else
                    {
                        OnSaleGoods(d3);
                    }
                    break;
                case 15307://材料合成
                    OnComposeGoods((Net.Command.CCMD15307)data);
                    break;
                case 30011://请求试用装备
                    OnEquipTempEquipent((Net.Command.CCMD30011)data);
                    break;
                case 30012://提交卸下装备
                    OnUnEquipTempEquipent((Net.Command.CCMD30012)data);
                    break;
                case 30014://使用道具
                    // Item use arrives as a CCMD15030 too, and OnUseDaoJu reads its equip field as
                    // the quantity to consume.
                    OnUseDaoJu((Net.Command.CCMD15030)data);
                    break;
                case 15069:
                case 30002:
                    break;
                case 15010://使用双倍经验卡，狂暴卡
                    break;
                case 15062://装备强化
                    StrengthGoods((Net.Command.CCMD15062)data);
                    break;
                case 15020://装备升星
                    OnUpEquipStar((Net.Command.CCMD15020)data);
                    break;
                default:
                    break;
            }

            // Every branch, including the no-op ones, ends here, so the reply is whatever handlers
            // put into RETURN_DATA.
            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// 获得角色的物品列表
        /// </summary>
        /// <returns></returns>
        public JsonData GetPlayerGoods()
        {
            // Scans the whole goods table and keeps rows whose location is greater than the value
            // from C("DELETE") and whose num is positive. Null slots are skipped, and if no row
            // qualifies the result is an empty JsonData.
            MData data = M("goods");
            JsonData result = new JsonData();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData goods = data[i];
                if (goods != null)
                {
                    if (intval(goods["location"]) > intval(C("DELETE")) && intval(goods["num"]) > 0)
                    {
                        result.Add(goods);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 装备物品
        /// </summary>
        /// <param name="data"></param>
        public void EquipGoods(Net.Command.CCMD15030 data)
        {
            // update collects the ids whose fresh rows go back to the client: the new item and,
            // when one is displaced, the old one.
            List<int> update = new List<int>();

            int gid = data.gid;

            update.Add(gid);
            JsonData goods = getPlayerGoodsInfo(gid);
            JsonData condition;

            MData skillList = new MData();

            // The query looks for an item already equipped in the same slot. Items of type 1 match
            // on type alone, so only one can be equipped at a time; every other type also matches
            // on subtype. For example, a type 2 subtype 3 item only displaces an equipped type 2
            // subtype 3 item.
            condition = new JsonData();
            condition["location"] = C("ON_EQUIP");
            condition["type"] = goods["type"];
            int type = intval(goods["type"]);
            int skillId = intval(goods["skillId"]);
            if (skillId != 0)
            {
                // Types 2, 6, 7 and 8 carry a skill. Equipping one sets that skill's status to 1
                // and runs a task check with the key "jinengdengji|acttype|level", where acttype
                // comes from the skill's VO and level from the skill row.
                if (type == 2 || type == 6 || type == 7 || type == 8)
                {//如果是技能物品，是否有技能情报的技能
                    JsonData skill = GetPlayerSkill(skillId);
                    skill["status"] = 1;
                    skillList.Add(skill);
                    Scene.VO.Skill.SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(intval(skill["skill_id"]));
                    string value = vo.acttype + "|" + skill["level"];
                    string[] p = new string[] { "jinengdengji|" + value };
                    RETURN_DATA["task"] = CheckTask(p);
                }

            }
            if (intval(goods["type"]) != 1)
            {
                condition["subtype"] = goods["subtype"];
            }
            // The lookup runs before the new item's location changes, so it finds the item
            // currently in the slot and not the one being equipped.
            JsonData oldData = M("goods").where(condition).find();
            int oid = 0;
            if (oldData != null)
            {
                oid = intval(oldData["id"]);
                if (oid != 0)
                {
                    // The displaced item goes back to the backpack. If its skill id is non-zero
                    // that skill is set to status 0 whatever the item's type, unlike the type
                    // filter used for the new item.
                    oldData["location"] = C("IN_BACKPACK");
                }


                // type and skillId are reused here, so after this point they describe the old
                // item, not the new one.
                type = intval(oldData["type"]);
                skillId = intval(oldData["skillId"]);
                if (skillId != 0)
                {
                    JsonData old_skill = GetPlayerSkill(skillId);
                    if (old_skill != null)
                    {
                        old_skill["status"] = 0;
                        skillList.Add(old_skill);
                    }
                }
                update.Add(oid);
            }

            // The new item's location changes only after the old item has been found and moved,
            // and the goods table is saved before CalculatePlayer, so the recalculation sees the
            // final equip state.
            goods["location"] = C("ON_EQUIP");
            M("goods").Save();
            CalculatePlayer();

            SendPlayerInfo();
            RETURN_DATA["type"] = 1;
            RETURN_DATA["id"] = gid;
            RETURN_DATA["oldId"] = oid;
            RETURN_DATA["goods"] = getPlayerGoodsList(update);
            // The skill table is saved only when a skill status changed, and the changed rows are
            // returned under "skills".
            if (skillList.Count > 0)
            {
                M("skill").Save();
                RETURN_DATA["skills"] = skillList;
            }

            // The log reads "old(id)->new(id)" when an item was displaced, otherwise just the new
            // item.
            if (oldData != null)
            {
                SaveLog("ATCION_LOAD_EQUIP", oldData["goods_name"] + "(" + oid + ")" + "->" + goods["goods_name"] + "(" + gid + ")");
            }
            else
            {
                SaveLog("ATCION_LOAD_EQUIP", goods["goods_name"] + "(" + gid + ")");
            }

        }

        /// <summary>
        /// 卸下装备
        /// </summary>
        /// <param name="data"></param>
        public void UnEquipGoods(Net.Command.CCMD15030 data)
        {
            // Does nothing when the item is missing or gid is 0. Otherwise it moves the item to
            // the backpack, switches off its skill for the skill item types, recalculates the
            // player and saves. No "goods" list is returned; "oldId" is always 0 here.
            int gid = data.gid;
            MData skillList = new MData();
            JsonData goods = getPlayerGoodsInfo(gid);
            if (goods != null && gid != 0)
            {
                goods["location"] = C("IN_BACKPACK");
                int skillId = intval(goods["skillId"]);
                int type = intval(goods["type"]);
                if (skillId != 0)
                {
                    if (type == 2 || type == 6 || type == 7 || type == 8)
                    {//如果是技能物品，是否有技能情报的技能
                        JsonData skill = GetPlayerSkill(skillId);
                        if (skill != null)
                        {
                            skill["status"] = 0;
                            skillList.Add(skill);
                        }
                    }
                }
                if (skillList.Count > 0)
                {
                    M("skill").Save();
                    RETURN_DATA["skills"] = skillList;
                }
                CalculatePlayer();

                RETURN_DATA["type"] = 2;
                RETURN_DATA["id"] = gid;
                RETURN_DATA["oldId"] = 0;
                M("goods").Save();
                SendPlayerInfo();
                SaveLog("ATCION_UNLOAD_EQUIP", goods["goods_name"] + "(" + gid + ")");
            }


        }

        /// <summary>
        /// 强化物品
        /// </summary>
        /// <param name="data"></param>
        public void StrengthGoods(Net.Command.CCMD15062 data)
        {
            // type 0 is a single paid upgrade with a success roll. Any other type raises the level
            // straight through up to 20 levels, or up to level 100, using only the stat tables.
            // The config key is "type_subtype_level"; for example type 1, subtype 0 and stren_num
            // 4 look up "1_0_5".
            int gid = data.gid;
            int type = data.type;
            JsonData goods = getPlayerGoodsInfo(gid);
            if (goods != null)
            {
                // Every exit after this call that has a goods row calls AddRandNum(goods, true)
                // again: each failure return, the failed roll and the success path.
                AddRandNum(goods, false);
                int lvl = intval(goods["stren_num"]) + 1;
                int fail_lvl = lvl;
                StrengthVO config = null;
                EquipManager.Instance.ResetStrengthConfig();
                config = EquipManager.Instance.GetStrengthVO(goods["type"].ToString() + "_" + goods["subtype"].ToString() + "_" + lvl);
                // With no config for the next level, both lists are empty, so manual mode checks
                // no materials.
                List<int> materialList = config != null ? config.goodsList : new List<int>();
                List<int> materialNumList = config != null ? config.goodsNumList : new List<int>();
                int index = 0;
                List<int> updateIds = new List<int>();
                if (type == 0)
                {//手动强化
                    // Manual strengthening stops when stren_num has reached max_stren or when the
                    // item's level is not below PLAYER_LEVEL. The level check stores
                    // ROLE_LEVEL_NOT_REACH but logs the GOODS_STREN_ERROR2 text.
                    if (intval(goods["stren_num"]) >= intval(goods["max_stren"]))
                    {
                        RETURN_DATA["error"] = L("GOODS_STREN_ERROR4");
                        SaveLog("ATCION_STREN_GOODS", goods["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR4"));
                        AddRandNum(goods, true);
                        return;
                    }
                    if (intval(goods["level"]) >= PLAYER_LEVEL)
                    {
                        RETURN_DATA["error"] = L("ROLE_LEVEL_NOT_REACH");
                        SaveLog("ATCION_STREN_GOODS", goods["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR2"));
                        AddRandNum(goods, true);
                        return;
                    }

                    // fail_lvl is the loop's exclusive bound, so lvl + 1 makes the stat loop below
                    // run exactly once for a successful manual upgrade.
                    fail_lvl = lvl + 1;
                    string logMsg = "";
                    foreach (int mid in materialList)
                    {
                        // Material id 0 fills an empty slot in the config list and is skipped;
                        // index advances only for real materials.
                        if (mid == 0)
                        {
                            continue;
                        }
                        // A non-zero result is kept in updateIds so the changed material row is
                        // sent back; 0 means not enough of that material and aborts before
                        // anything is spent.
                        int materialNum = CheckMaterial(mid, materialNumList[index]);
                        if (materialNum == 0)
                        {
                            RETURN_DATA["error"] = L("GOODS_STREN_ERROR3");
                            SaveLog("ATCION_STREN_GOODS", goods["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR3"));
                            AddRandNum(goods, true);
                            return;
                        }
                        array_push(updateIds, materialNum);
                        logMsg += mid + ",";
                        index++;

                    }

                    // All checks finish before gold and materials are taken, so a failed check
                    // leaves the player's resources unchanged.
                    if (!CheckPlayerGold(config.gold))
                    {
                        RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                        AddRandNum(goods, true);
                        SaveLog("ATCION_STREN_GOODS", goods["goods_name"] + "，失败：" + L("GOLD_NOT_ENOUGH"));
                        return;

                    }

                    CostPlayerGold(intval(config.gold));
                    index = 0;
                    foreach (int mid in materialList)
                    {
                        CostPlayerMaterial(mid, materialNumList[index]);
                        index++;
                    }

                    // Unity's integer Random.Range excludes the upper bound, so rand lies in 0 to
                    // PERCENT_BASE - 1. The roll fails only when rand is above config.prob. With
                    // PERCENT_BASE 10000 and prob 7000, values 0 to 7000 succeed. A failed roll
                    // has already spent the gold and materials and changes no stats.
                    int rand = UnityEngine.Random.Range(0, intval(C("PERCENT_BASE")));
                    if (rand > config.prob)
                    {
                        AddRandNum(goods, true);
                        RETURN_DATA["result"] = "0";
                        array_push(updateIds, gid);
                        RETURN_DATA["goods"] = getPlayerGoodsList(updateIds);
                        M("player").Save();
                        SendPlayerInfo();
                        return;
                    }
                }
                else
                {
                    // Automatic mode covers levels lvl to stren_num + 20 at most and caps the
                    // bound at 101, so no level above 100 is applied. The loop also stops at the
                    // first level without a config.
                    fail_lvl = intval(goods["stren_num"]) + 21;
                    if (fail_lvl > 101)
                        fail_lvl = 101;
                }

                for (int i = lvl; i < fail_lvl; i++)
                {
                    config = EquipManager.Instance.GetStrengthVO(goods["type"].ToString() + "_" + goods["subtype"].ToString() + "_" + i);

                    if (config == null)
                    {
                        break;
                    }

                    List<string> properties = config.properties;
                    List<int> values = config.values;
                    index = 0;
                    foreach (string pro in properties)
                    {
                        // Each listed property grows by its percentage plus one, then is floored.
                        // For example, attack 100 with value 500 and PERCENT_BASE 10000 gives 100
                        // × 1.05 + 1 = 106. Properties and values are read in parallel by index.
                        float newValue = intval(goods[pro]) * (1f + (float)intval(values[index]) / (float)intval(C("PERCENT_BASE"))) + 1f;
                        goods[pro] = UnityEngine.Mathf.FloorToInt(newValue);
                        index++;
                    }
                    // level is kept equal to stren_num after each step, which is also what the
                    // next manual call's level check reads.
                    goods["stren_num"] = intval(goods["stren_num"]) + 1;
                    goods["level"] = goods["stren_num"];
                }

                AddRandNum(goods, true);
                M("goods").Save();
                M("goods_attribute").Save();
                // Player stats are recalculated only when the item is equipped directly or sits as
                // a part on an equipped weapon.
                if (intval(goods["location"]) == intval(C("ON_EQUIP")))
                {
                    CalculatePlayer();

                }
                else if (intval(goods["location"]) == intval(C("PART_ON_EQUIP")))
                {
                    CalculatePlayer();
                }
                RETURN_DATA["result"] = "1";
                string msg = goods["type"] + "|" + goods["subtype"] + "|" + goods["level"];
                string[] p = new string[] { "qianghua", "qianghuadengji|" + msg };
                RETURN_DATA["task"] = CheckTask(p);
                // Sends back every goods row whose goods_id is one of the consumed material ids,
                // so stacks reduced by CostPlayerMaterial reach the client. The strengthened item
                // is added last.
                if (materialList.Count > 0)
                {
                    MData goods_List = M("goods");
                    for (int i = 0; i < goods_List.Count; i++)
                    {
                        JsonData temp = goods_List[i];
                        int goods_id = intval(temp["goods_id"]);
                        if (materialList.Contains(goods_id))
                        {
                            array_push(updateIds, intval(temp["id"]));
                        }
                    }
                }
                array_push(updateIds, gid);

                RETURN_DATA["goods"] = getPlayerGoodsList(updateIds);
                M("player").Save();
                SendPlayerInfo();

                SaveLog("ATCION_STREN_GOODS", goods["goods_name"] + "，成功！");

            }
            else
            {
                RETURN_DATA["error"] = L("GOODS_STREN_ERROR1");
            }
        }
        /// <summary>
        /// 打磨装备
        /// </summary>
        /// <param name="data"></param>
        public void PolishGoods(Net.Command.CCMD15130 data)
        {
            // type 1 rolls new polish properties for materials, type 2 rolls them for cash, and
            // type 3 commits the last roll to the item's attributes. Other values change nothing
            // but still send player info.
            int gid = data.gid;
            int type = data.type;
            JsonData goods = getPlayerGoodsInfo(gid);
            if (goods != null)
            {
                List<int> update = new List<int>();
                array_push(update, gid);
                AddRandNum(goods, false);
                //处理打磨随机属性
                if (type == 1 || type == 2)
                {

                    // Quality below 1 counts as 1 for the config lookups, so an unpolished item
                    // uses the quality 1 tables.
                    int quality = intval(goods["quality"]);
                    if (quality < 1)
                    {
                        quality = 1;
                    }

                    EquipManager.Instance.ResetEquipPolishConfig();
                    // Star config is keyed "type_star" and polish config "type_quality". Star
                    // config scales the cost and the value of base properties; polish config gives
                    // the roll count, the cost, and the property pool with its weights.
                    EquipPolishStarVO starConfig = EquipManager.Instance.GetEquipPolishStar(goods["type"] + "_" + goods["star"]); //获得打磨星级对于属性
                    EquipPolishVO polishVO = EquipManager.Instance.GetEquipPolish(goods["type"] + "_" + quality);
                    int polish_count = polishVO.polishCount;
                    int polish_num = intval(goods["polish_num"]) + 1;
                    // Once polish_num has reached polishCount, the roll may raise quality. At
                    // MAX_QUALITY - 1 or above, quality is pinned to MAX_QUALITY and polish_num
                    // stays. If the polish config's equiplevel is above the item's level, nothing
                    // changes. Otherwise quality goes up by 1 and polish_num resets to 0. The
                    // polish config is then read again for the resulting quality.
                    if (polish_count <= intval(goods["polish_num"]))
                    {
                        if (quality > intval(C("MAX_QUALITY")) - 1)
                        {//已达到最大品质
                            quality = intval(C("MAX_QUALITY"));
                            polish_num = intval(goods["polish_num"]);
                        }
                        else
                        {
                            if (polishVO.equiplevel > intval(goods["level"]))
                            {//等级不够
                                polish_num = intval(goods["polish_num"]);
                            }
                            else
                            {
                                quality++;
                                polish_num = 0;
                            }
                        }
                        polishVO = EquipManager.Instance.GetEquipPolish(goods["type"] + "_" + quality);
                    }
                    
                    if (type == 1)
                    {//材料打磨                    
                        // Cost is the product of the star multiplier and the quality cost, cut to
                        // an int. For example, 2 × 5 needs 10 of polishVO.material. CheckMaterial
                        // returning 0 aborts before anything is spent.
                        int goods_num = intval(starConfig.material_num * polishVO.material_num);
                        int oid = CheckMaterial(polishVO.material, goods_num);
                        if (oid == 0)
                        {
                            RETURN_DATA["error"] = L("POLISH_GOODS_ERROR2");
                            SaveLog("ATCION_POLISH_EQUIP_MATERIAL", "物品：" + goods["goods_name"] + "，失败：" + L("POLISH_GOODS_ERROR2"));
                            AddRandNum(goods, true);
                            return;
                        }
                        array_push(update, oid);
                        CostPlayerMaterial(polishVO.material, goods_num);
                    }
                    else
                    {
                        // Cash cost is built the same way from starConfig.cash and polishVO.cash,
                        // and is checked before it is taken.
                        int goods_cash = intval(starConfig.cash * polishVO.cash);
                        if (!CheckPlayerCash(goods_cash))
                        {
                            RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                            SaveLog("ATCION_POLISH_EQUIP_MATERIAL", "物品：" + goods["goods_name"] + "，失败：" + L("CASH_NOT_ENOUGH"));
                            AddRandNum(goods, true);
                            return;
                        }
                        CostPlayerCash(goods_cash);
                    }

                    // changeNum is how many weighted draws are made from the polish property pool.
                    // changeValue scales the rolled value of any property listed in
                    // starConfig.property.
                    int changeNum = starConfig.propety_num;
                    float changeValue = starConfig.provalue;
                    string[] t_arr = explode(",", starConfig.property);
                    List<string> base_erray = new List<string>();
                    foreach (string item in t_arr)
                    {
                        base_erray.Add(item);
                    }
                    string[] polish_arr = explode(",", polishVO.propeties);

                    string[] polish_arr_pro = explode(",", polishVO.propeties_pro);
                    List<string> my_arr = new List<string>();
                    // Each draw picks an index from the weights with get_rand and then blanks that
                    // weight before the next draw. An empty property name at the drawn index adds
                    // nothing, so fewer than changeNum properties can result.
                    for (int i = 0; i < changeNum; i++)
                    {
                        int rand = intval(get_rand(polish_arr_pro));
                        polish_arr_pro[rand] = string.Empty;
                        if (!empty(polish_arr[rand]))
                        {
                            array_push(my_arr, polish_arr[rand]);
                        }
                    }

                    List<string> my_arr_value = new List<string>();
                    foreach (string pro_item in my_arr)
                    {
                        // The value table is keyed "type_quality_property" and uses the quality
                        // stored on the item, which is not yet updated at this point. The value
                        // list and its weight list are read in parallel.
                        EquipPolishPropertiesVO part = EquipManager.Instance.GetEquipPolishPropertiesVO((goods["type"] + "_" + goods["quality"] + "_" + pro_item));
                        string[] property_value = explode(",", part.propeties_value);

                        string[] property_value_pro = explode(",", part.propeties_value_pro);
                        int rand = get_rand(property_value_pro);

                        // Properties named in the star config get the rolled value times
                        // changeValue, rounded up. For example, 7 × 1.5 gives 11. Other properties
                        // keep the raw rolled string.
                        if (base_erray.Contains(pro_item))
                        {
                            array_push(my_arr_value, UnityEngine.Mathf.Ceil(intval(property_value[rand]) * changeValue).ToString());
                        }
                        else
                        {
                            array_push(my_arr_value, property_value[rand]);
                        }
                    }
                    goods["new_polish_pro"] = string.Empty;
                    string first = string.Empty;
                    // Builds "name|value" pairs joined by commas, such as "attack|11,hit|5". The
                    // trailing comma is cut below, and no pairs gives an empty string.
                    for (int i = 0; i < my_arr.Count; i++)
                    {
                        if (!empty(my_arr[i]))
                        {
                            first = first + my_arr[i] + "|" + my_arr_value[i] + ",";
                        }
                    }
                    // The roll is only staged in new_polish_pro; it does not change stats until a
                    // type 3 call copies it into polish_pro and the attribute table.
                    goods["new_polish_pro"] = first.Length > 0 ? first.Substring(0, first.Length - 1) : string.Empty;
                    goods["polish_num"] = polish_num;
                    goods["quality"] = quality;
                    AddRandNum(goods, true);
                    M("goods").Save();
                    RETURN_DATA["goods"] = getPlayerGoodsList(update);
                    string[] p = new string[] { "damo", "damopinzhi|" + quality };
                    RETURN_DATA["task"] = CheckTask(p);
                    if (type == 1)
                    {
                        SaveLog("ATCION_POLISH_EQUIP_MATERIAL", goods["goods_name"] + ":" + goods["new_polish_pro"]);
                    }
                    else
                    {
                        SaveLog("ATCION_POLISH_EQUIP_CASH", goods["goods_name"] + ":" + goods["new_polish_pro"]);
                    }
                }
                else if (type == 3)
                {//属性替换
                    // Replacing deletes every goods_attribute row of this item with the polish
                    // type and then adds one row per staged "name|value" pair. Each stored
                    // fieldvalue is the value plus a fresh getRandnum amount, and that amount is
                    // also kept under RAND_NUM_NAME.
                    string[] pro_arr = explode(",", goods["new_polish_pro"]);
                    JsonData cond = new JsonData();
                    cond["gid"] = gid;
                    cond["type"] = intval(C("GOODS_ATT_POLISH"));
                    MData records = M("goods_attribute").where(cond).select();
                    for (int i = 0; i < records.Count; i++)
                    {
                        M("goods_attribute").Remove(records[i]);
                    }
                    foreach (string pro_item in pro_arr)
                    {
                        string[] pro_item_arr = explode("|", pro_item);
                        JsonData attribute = new JsonData();
                        int rand = getRandnum();
                        attribute["player_id"] = PLAYER_ID;
                        attribute["gid"] = gid;
                        attribute["type"] = C("GOODS_ATT_POLISH");
                        attribute["fieldname"] = pro_item_arr[0];
                        attribute["fieldvalue"] = intval(pro_item_arr[1]) + rand;
                        attribute[RAND_NUM_NAME] = rand;
                        M("goods_attribute").AddData(attribute);
                    }
                    M("goods_attribute").Save();
                    // The log records old and new polish strings before polish_pro is overwritten.
                    SaveLog("ATCION_REPLACE_EQUIP_PROP", goods["goods_name"] + ":" + goods["polish_pro"] + " TO " +
                         goods["new_polish_pro"]);
                    // The staged roll is cleared once it is committed.
                    goods["polish_pro"] = goods["new_polish_pro"];
                    goods["new_polish_pro"] = string.Empty;
                    AddRandNum(goods, true);
                    M("goods").Save();
                    if (intval(goods["location"]) == intval(C("ON_EQUIP")))
                    {
                        CalculatePlayer();
                    }
                    RETURN_DATA["goods"] = getPlayerGoodsList(update);
                }

                SendPlayerInfo();
            }
            else
            {
                RETURN_DATA["goods"] = new JsonData();
            }

        }
        /// <summary>
        /// 上镶嵌件
        /// </summary>
        /// <param name="data"></param>
        public void OnPartWeapon(Net.Command.ClientCMD.CCMD15301 data)
        {
            // holes is a "|"-separated list of four slots, each holding the goods row id of a
            // mounted part or 0. parts is a "|"-separated list of the mounted parts' goods_id
            // values. Both the weapon and the part must exist before anything changes.
            int gid = data.gid;
            int pid = data.pid;
            int hole_num = data.hole_num;
            JsonData goods = getPlayerGoodsInfo(gid);
            JsonData part = getPlayerGoodsInfo(pid);
            JsonData queryGoods = new JsonData();
            JsonData goods_list = new JsonData();
            if (!empty(goods["id"]) && !empty(part["id"]))
            {
                EquipHoleVO equipHoleVO = EquipManager.Instance.GetEquipHoleVO(hole_num + 1);
                // A weapon with no holes data starts with four empty slots.
                if (empty(goods["holes"]))
                {
                    goods["holes"] = "0|0|0|0";
                }
                string parts = goods["parts"].ToString();
                string[] holes = explode("|", goods["holes"]);
                int index = 0;
                string holesMsg = string.Empty;
                foreach (string hole in holes)
                {
                    // Only slot hole_num changes. Any part already there is deleted with
                    // delete_goods and its goods_id text is removed from parts. For example, holes
                    // "0|57|0|0" with hole_num 1 and pid 90 becomes "0|90|0|0".
                    if (index == hole_num)
                    {
                        if (intval(hole) != 0)
                        {
                            queryGoods.Clear();
                            queryGoods["id"] = hole;
                            JsonData tempInfo = M("goods").where(queryGoods).find();
                            delete_goods(intval(hole));
                            tempInfo["location"] = C("PART_ON_EQUIP");
                            goods_list.Add(tempInfo);
                            parts = parts.Replace(tempInfo["goods_id"].ToString(), string.Empty);
                            // Removing an id from the middle of parts leaves an empty field;
                            // collapsing "||" back to "|" repairs the separator.
                            parts = parts.Replace("||", "|");
                        }
                        holesMsg = holesMsg + pid + "|";
                    }
                    else
                    {
                        holesMsg = holesMsg + hole + "|";
                    }
                    index++;
                }
                // The new part's goods_id is appended, or becomes the whole string when parts is
                // empty.
                if (!empty(parts))
                {
                    parts = parts + "|" + part["goods_id"].ToString();
                    parts = parts.Replace("||", "|");
                }
                else
                {
                    parts = part["goods_id"].ToString();
                }

                goods["parts"] = parts;
                // Drops the trailing "|" added after the last slot.
                goods["holes"] = holesMsg.Substring(0, holesMsg.Length - 1);
                // The mounted part is marked PART_ON_EQUIP. The response lists the replaced part
                // (if any), the new part and the weapon.
                part["location"] = C("PART_ON_EQUIP");
                goods_list.Add(part);
                goods_list.Add(goods);
                if (intval(goods["location"]) == intval(C("ON_EQUIP")))
                {
                    CalculatePlayer();
                }
                M("goods").Save();
                RETURN_DATA["goods"] = goods_list;
                SendPlayerInfo();
                SaveLog("ATCION_PART_WEAPON", goods["goods_name"] + ":" + part["goods_name"]);
            }
        }

        /// <summary>
        /// 卸下武器镶嵌件
        /// </summary>
        /// <param name="data"></param>
        public void OnUnloadWeaponPart(Net.Command.ClientCMD.CCMD15301 data)
        {
            // The part row is fetched by id directly from the goods table. Taking a part out costs
            // gold from GetWeaponUnloadCost for the part's star, and the charge is made and sent
            // before the holes are edited.
            int gid = data.gid;
            int pid = data.pid;
            int hole_num = data.hole_num;
            JsonData goods = getPlayerGoodsInfo(gid);
            JsonData queryGoods = new JsonData();
            queryGoods["id"] = pid;
            JsonData tempInfo = M("goods").where(queryGoods).find();
            JsonData goods_list = new JsonData();
            if (!empty(goods["id"]) && !empty(tempInfo["id"]))
            {
                int price = BralaVio.FightCorpse.Common.EquipManager.Instance.GetWeaponUnloadCost(intval(tempInfo["star"]));
                if (!CheckPlayerGold(price))
                {
                    RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                    return;
                }
                else
                {
                    CostPlayerGold(price);
                    SendPlayerInfo();
                }
                // temp refers to the same row as goods, so the edits below change the weapon row
                // itself.
                JsonData temp = goods;
                string parts = goods["parts"].ToString();
                string[] holes = explode("|", goods["holes"]);
                int index = 0;
                string holesMsg = string.Empty;
                foreach (string hole in holes)
                {
                    if (index == hole_num)
                    {
                        // An occupied target slot becomes "0", the part goes back to the backpack,
                        // and its goods_id is removed from parts.
                        if (intval(hole) != 0)
                        {
                            tempInfo["location"] = intval(C("IN_BACKPACK"));
                            JsonData p = getPlayerGoodsInfo(intval(hole));
                            parts = parts.Replace(p["goods_id"].ToString(), string.Empty);
                            parts = parts.Replace("||", "|");
                            holesMsg = holesMsg + "0|";
                        }
                    }
                    else
                    {
                        holesMsg = holesMsg + hole + "|";
                    }
                    index++;
                }
                parts = parts.Replace("||", "|");
                temp["parts"] = parts;
                temp["holes"] = holesMsg.Substring(0, holesMsg.Length - 1);
                // Both rows are read again after editing so the response carries their current
                // state.
                goods = getPlayerGoodsInfo(gid);
                tempInfo = getPlayerGoodsInfo(pid);
                goods_list.Add(tempInfo);
                goods_list.Add(goods);
                M("goods").Save();
                if (goods["location"].ToString() == C("ON_EQUIP"))
                {
                    CalculatePlayer();
                }

            }
            // Runs on every path that gets past the gold check, so the response and log are
            // written even when the weapon or part was missing.
            RETURN_DATA["goods"] = goods_list;
            SaveLog("ATCION_UNPART_WEAPON", goods["goods_name"]+":"+tempInfo["goods_name"]);
        }

        /// <summary>
        /// 出售物品
        /// </summary>
        /// <param name="data"></param>
        public void OnSaleGoods(Net.Command.CCMD15306 data)
        {
            // goodsIdList and goodsNumList are read in parallel: item id i sells goodsNumList[i]
            // pieces.
            List<int> update = new List<int>();
            int totalPrice = 0;
            string names = string.Empty;
            for (int i = 0; i < data.goodsIdList.Count; i++)
            {
                JsonData goods = getPlayerGoodsInfo(data.goodsIdList[i]);
                if (!empty(goods))
                {
                    // The remaining num never drops below the row's RAND_NUM_NAME value, which
                    // caps the sale at the usable count. For example, num 10, field 3, selling 8
                    // leaves 3 and sells 7, earning 7 × sell_price.
                    int num = intval(goods["num"]) - intval(data.goodsNumList[i]);
                    int randNum = intval(goods[RAND_NUM_NAME]);
                    if (num - randNum < 0)
                    {
                        num = randNum;
                    }
                    int soldNum = intval(goods["num"]) - num;
                    goods["num"] = num;
                    totalPrice += intval(goods["sell_price"]) * soldNum;
                    array_push(update, data.goodsIdList[i]);
                    names = names + goods["goods_name"] + ";";
                }
            }
            // Gold is added directly to PLAYER_INFO with no cap, and the player and goods tables
            // are saved together.
            PLAYER_INFO["gold"] = totalPrice + intval(PLAYER_INFO["gold"]);
            M("player").Save();
            M("goods").Save();
            RETURN_DATA["info"] = L("SALE_GOODS_SUCCESS");
            RETURN_DATA["goods"]=getPlayerGoodsList(update);
            SendPlayerInfo();
            SaveLog("ATCION_SALE_GOODS", "物品：" + names + ",<br>获得金币：" + totalPrice);

        }
        /// <summary>
        /// 装备装好     分解
        /// </summary>
        /// <param name="data"></param>
       public void OnDecomGoods(Net.Command.CCMD15306 data)
       {
           // Each listed item gives up one piece for one weighted material reward. Rows that run
           // out are collected in remove and deleted only after the response list is built, so the
           // client still receives their final state.
           List<int> update = new List<int>();
           MData material = new MData();
           List<JsonData> remove = new List<JsonData>();
           string names = string.Empty;
           string matNames = string.Empty;
           for (int i = 0; i < data.goodsIdList.Count; i++)
           {
                JsonData goods = getPlayerGoodsInfo(data.goodsIdList[i]);
                if (goods != null&&goods.Count>0)
                {
                    // Star below 1 counts as 1. The decompose config is keyed "type_subtype_star".
                    // A missing config sets an error but the loop carries on with the other items.
                    int star = intval(goods["star"]);
                    if (star < 1)
                    {
                        star = 1;
                    }
                    EquipManager.Instance.ResetDeComposeEquipConfig();
                    DeComposeEquipVO vo = EquipManager.Instance.GetDeComposeEquipVO(goods["type"] + "_" + goods["subtype"] + "_" + star);
                    if (!empty(vo))
                    {
                        string[] pro_arr = explode(",", vo.pro);
                        // index picks one reward entry using the weights in vo.pro.
                        int index = get_rand(pro_arr);
                        int double_rate = 1;

                        // The reward doubles when the roll in 0 to PERCENT_BASE - 1 is at or below
                        // duoble_pro, so equality also counts as a win.
                        int rand = UnityEngine.Random.Range(0, intval(C("PERCENT_BASE")));
                        if (rand <= intval(vo.duoble_pro))
                        {
                            double_rate = 2;
                        }
                        string[] goods_arr = pro_arr = explode(",", vo.goods_id);
                        // A reward entry has the form "goods_id|count"; for example "301|2" gives
                        // two of item 301, or four when doubled.
                        string[] my_goods = explode("|", goods_arr[index]);
                        int goods_id = intval(my_goods[0]);
                        int goods_num = intval(my_goods[1]) * double_rate;

                        // One piece is consumed. If fewer than one usable piece would remain, num
                        // is set to the RAND_NUM_NAME value and the row is queued for removal.
                        int num = intval(goods["num"]) - 1;
                        int randNum = intval(goods[RAND_NUM_NAME]);
                        if (num - randNum < 1)
                        {
                            num = randNum;
                            remove.Add(goods);
                        }
                        goods["num"] = num;
                        array_push(update, data.goodsIdList[i]);
                        names = names + goods["goods_name"] + ";";
                        // The new material row's id is added to update so the client gets both the
                        // reduced source and the new stack.
                        int inId = give_goods(goods_id.ToString(), C("IN_BACKPACK"), goods_num, 0);
                        JsonData pair = new JsonData();
                        pair["id"] = goods_id;
                        pair["num"] = goods_num;
                        material.Add(pair);
                        array_push(update, inId);
                        GoodsBasic baseGoods=GoodsListManage.Instance.getBasicGood(goods_id);
                        matNames =matNames + baseGoods.goods_name+";";
                    }
                    else
                    {
                        RETURN_DATA["error"] = L("DECOMP_MATERIAL_ERROR0");
                    }
                }
           }
           // The table is saved only if at least one item was processed, but the task check and
           // log run in every case.
           if (update.Count > 0)
           {
               RETURN_DATA["info"] = L("DECOM_GOODS_SUCCESS");
               RETURN_DATA["material"] = material;
               RETURN_DATA["goods"] = getPlayerGoodsList(update);
               MData table = M("goods");
               foreach (JsonData data1 in remove)
               {
                   table.Remove(data1);
               }
               M("goods").Save();
           }
           string[] p = new string[] { "goods", "zhuangbeifenjie" };
           RETURN_DATA["task"] = CheckTask(p);
           SaveLog("ATCION_DECOMPOSE_GOODS", "<br>分解：" + names + ",<br>获得材料：" + matNames);
       }
       /// <summary>
       /// 装备物品合成
       /// </summary>
       /// <param name="data"></param>
       public void OnComposeGoods(Net.Command.CCMD15307 data)
       {
           // Combines vo.num pieces of this material per output. num is the number of outputs,
           // each costing vo.gold. For example, vo.num 3, num 2 and gold 100 need 6 usable pieces
           // and 200 gold, and give 2 of vo.compose_goods.
           int id = data.id;
           int num = data.num;           
           JsonData goods = getPlayerGoodsInfo(id);
           BralaVio.FightCorpse.Common.EquipManager.Instance.ResetMaterialComposeConfig();
           BralaVio.FightCorpse.VO.Material.MaterialComposeVO vo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMaterialComposeVO(intval(goods["goods_id"]));
           List<int> update = new List<int>();
           if (!empty(vo))
           {
               array_push(update, id);
               int randNum = intval(goods[RAND_NUM_NAME]);
               // Both the quantity and the gold are checked before gold is spent, so either
               // failure leaves everything unchanged.
               if (vo.num * num > intval(goods["num"]) - randNum)
               {//材料数量不足!
                   RETURN_DATA["error"] = L("MATERIAL_NOT_ENOUGH");
                   SaveLog("ATCION_COMPOSE_GOODS", "<br>失败：" + L("MATERIAL_NOT_ENOUGH"));
                   return;
               }
               int cost = vo.gold * num;
               if (!CheckPlayerGold(cost))
               {
                   RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                   SaveLog("ATCION_COMPOSE_GOODS", "<br>失败：" + L("GOLD_NOT_ENOUGH"));
                   return;
               }
               CostPlayerGold(cost);
               int num2 = intval(goods["num"]) - intval(vo.num * num);
               // The remaining num is kept at or above the RAND_NUM_NAME value; the row is not
               // removed even when no usable pieces are left.
               if (num2 - randNum < 0)
               {
                   num2 = randNum;
               }
               goods["num"] = num2;
               int inId = give_goods(vo.compose_goods.ToString(),C("IN_BACKPACK"),num,0);                
               string[] p = new string[] { "goods" };
               RETURN_DATA["task"] = CheckTask(p);
               array_push(update, inId);
               RETURN_DATA["info"] = L("COMPOSE_GOODS_SUCCESS");
               RETURN_DATA["goods"] = getPlayerGoodsList(update);
               string[] task = new string[] { "hecheng" };
               RETURN_DATA["task"] = CheckTask(task);
               M("goods").Save();
               SendPlayerInfo();
              SaveLog("ATCION_COMPOSE_GOODS", "物品：" + goods["goods_name"] + "(-" + intval(vo.num * num) + ")-->" + goods["goods_name"] + "(" + num + ")");
           }
       }
       /// <summary>
       /// 装备升星
       /// </summary>
       /// <param name="data"></param>
       public void OnUpEquipStar(Net.Command.CCMD15020 data)
       {
           // Raises the star by one, up to 5. The config is keyed "goods_id_currentstar", so a
           // 2-star item reads "goodsid_2". The one material cost is checked before it is spent.
           int gid = data.gid;
           JsonData goods = getPlayerGoodsInfo(gid);
           if (!empty(goods))
           {
               if (intval(goods["star"]) > 4)
               {//已经到最上星级
                   RETURN_DATA["error"] = L("IS_TOP_STAR");
                   SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goods["goods_name"] + "，失败：" + L("IS_TOP_STAR"));
                   return;
               }
               int new_star = intval(goods["star"]) + 1;
               EquipManager.Instance.ResetEquiStarConfig();
               EquiStarVO vo = EquipManager.Instance.GetEquiStarVO(goods["goods_id"] + "_" + goods["star"]);
               if (!empty(vo))
               {
                   List<int> update = new List<int>();
                   int material = vo.material;
                   int material_num = vo.material_num;
                   int matArrId = CheckMaterial(material, material_num);
                   if (matArrId == 0)
                   {
                       RETURN_DATA["error"] = L("GOODS_UPSTAR_NOT_ENOUGH");
                       SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goods["goods_name"] + "，失败：" + L("GOODS_UPSTAR_NOT_ENOUGH"));
                       return;
                   }
                   CostPlayerMaterial(material, material_num);
                   array_push(update, matArrId);
                   SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goods["goods_name"] + "，星级：" + goods["star"] + "->" + new_star);
                   goods["star"] = new_star;
                   AddRandNum(goods, false);
                   // attack, hit and crit are multiplied by the config factors and rounded up; for
                   // example, 40 × 1.1 becomes 45. The AddRandNum pair is wrapped around just
                   // these edits.
                   goods["attack"] = UnityEngine.Mathf.Ceil(intval(goods["attack"]) * vo.attack);
                   goods["hit"] = UnityEngine.Mathf.Ceil(intval(goods["hit"]) * vo.hit);
                   goods["crit"] = UnityEngine.Mathf.Ceil(intval(goods["crit"]) * vo.crit);
                   AddRandNum(goods, true);
                   // isUpStar marks the item as starred up, and AddTuJian receives the new star.
                   goods["isUpStar"] = 1;
                   M("goods").Save();
                   array_push(update, gid);
                   RETURN_DATA["info"] = L("GOODS_UPSTAR_SUCCESS");
                   RETURN_DATA["goods"] = getPlayerGoodsList(update);
                   AddTuJian(intval(goods["goods_id"]),intval(goods["star"]));
               }
           }
       }
       /// <summary>
       /// 请求试用装备
       /// </summary>
       /// <param name="data"></param>
       public void OnEquipTempEquipent(Net.Command.CCMD30011 data)
       {
           // Creates a trial weapon and, for weapons, trial skills and parts, recording each new
           // id in temp_object so OnUnEquipTempEquipent can find and remove them. prevId is read
           // from equipped rows with num 1 and stored in the weapon's record.
           JsonData cond = new JsonData();
           cond["location"] = C("ON_EQUIP");
           cond["num"] = 1;
           MData allGoods = M("goods").where(cond).select();
           int prevId = 0;
           for (int i = 0; i < allGoods.Count; i++)
           {
               JsonData good = allGoods[i];
               if (intval(good["type"]) == 1)
               {
                   prevId = intval(good["type"]);
               }
           }
           List<int> goodsList = new List<int>();
           // The item spec is "goods_id|star". The weapon's temp_object row uses type 0, parts use
           // type 1 and skills use type 2.
           int gid = give_goods(data.goods_id + "|" + data.star, C("IN_BACKPACK"), 1);
           GoodsBasic baseGoods = GoodsListManage.Instance.getBasicGood(data.goods_id);
           goodsList.Add(gid);
           JsonData insertData = new JsonData();
           insertData["id"] = gid;
           insertData["type"] = 0;
           insertData["prev_id"] = prevId;
           M("temp_object").AddData(insertData);
           if (baseGoods.type == 1)
           {
               List<int> partIdList = new List<int>();
               int partGid = 0;
               int skillId = 0;
               List<int> equipSkillList = data.skillIdList;
               List<int> skillIds = new List<int>();
               // skillIdList and partList are read in parallel. Each skill is added to the player
               // first, and its id is given to the matching part so the part carries that skill.
               for (int i = 0; i < equipSkillList.Count; i++)
               {
                   int skill = equipSkillList[i];
                   skillId = addPlayerSkill(PLAYER_ID, skill, 1, 0);
                   array_push(skillIds, skillId);
                   partGid = give_goods(data.partList[i] + "|" + data.star, C("IN_BACKPACK"), 1, skillId);
                   partIdList.Add(partGid);
                   goodsList.Add(partGid);
                   insertData = new JsonData();
                   insertData["id"] = skillId;
                   insertData["type"] = 2;
                   insertData["prev_id"] = 0;
                   M("temp_object").AddData(insertData);
                   insertData = new JsonData();
                   insertData["id"] = partGid;
                   insertData["type"] = 1;
                   insertData["prev_id"] = 0;
                   M("temp_object").AddData(insertData);
               }
               // Parts fill holes 0, 1, 2 in order through the normal mounting handler, which also
               // writes its own RETURN_DATA["goods"].
               int index = 0;
               foreach (int partIdParam in partIdList)
               {
                   BrateLix.Net.Command.ClientCMD.CCMD15301 cmd15301 = new BrateLix.Net.Command.ClientCMD.CCMD15301();
                   cmd15301.gid = gid;
                   cmd15301.pid = partIdParam;
                   cmd15301.hole_num = index;
                   index++;
                   OnPartWeapon(cmd15301);
               }
               if (skillIds.Count > 0)
               {
                   M("skill").Save();
               }
           }

           // Equipping goes through EquipGoods, which swaps out the current item in the same slot
           // and fills RETURN_DATA with its equip answer.
           BrateLix.Net.Command.CCMD15030 cmd15030 = new BrateLix.Net.Command.CCMD15030();
           cmd15030.gid = gid;
           EquipGoods(cmd15030);


           // Setting "goods" last replaces the lists written by the nested OnPartWeapon and
           // EquipGoods calls with every created row. temp_object is saved after everything else.
           RETURN_DATA["goods"] = getPlayerGoodsList(goodsList);
           M("temp_object").Save();

       }
       /// <summary>
       /// 请求卸下装备
       /// </summary>
       /// <param name="data"></param>
       public void OnUnEquipTempEquipent(Net.Command.CCMD30012 data)
       {
           // gid is the item to put back on, and EquipGoods moves the trial item out of the slot.
           // ugid is the trial item, which is deleted along with every part id in its holes.
           BrateLix.Net.Command.CCMD15030 cmd15030 = new BrateLix.Net.Command.CCMD15030();
           cmd15030.gid =data.gid;
           EquipGoods(cmd15030);


           List<int> goodsList = new List<int>();
           int gid = data.ugid;
           goodsList.Add(gid);
           JsonData goods = getPlayerGoodsInfo(gid);
           string[] part = explode('|', goods["holes"].ToString());
           foreach (string id in part)
           {
               if (intval(id) != 0)
               {
                   goodsList.Add(intval(id));
               }
           }
           // The response is built before the rows are removed, so the client receives their last
           // state.
           RETURN_DATA["goods"] = getPlayerGoodsList(goodsList);
           {
               MData ins = M("goods");
               foreach (int id in goodsList)
               {
                   JsonData info = getPlayerGoodsInfo(id);
                   // Rows are marked DELETE before removal, and the goods table is saved once
                   // after the loop.
                   info["location"] = C("DELETE");
                   ins.Remove(info);
               }
               ins.Save();
           }
       }

        /// <summary>
        /// 使用道具
        /// </summary>
        /// <param name="data"></param>
        public void OnUseDaoJu(Net.Command.CCMD15030 data)
        {
            // data.equip is the number of pieces to use. The request fails without changes when
            // fewer usable pieces remain than that.
            JsonData goods = getPlayerGoodsInfo(data.gid);
            if (goods != null)
            {               
                int equip_num = data.equip;
                int randNum = intval(goods[RAND_NUM_NAME]);
                int goodsNum = intval(goods["num"]) - equip_num;
                if (goodsNum - randNum < 0)
                {
                    RETURN_DATA["error"] = L("UPGRADE_NOT_ENOUGH");
                    return;
                }
                goods["num"] = goodsNum;
                // Subtype 14 items convert their energy field into player exp. Level before and
                // after are returned. new_energy subtracts PLAYER_RAND_NUM from the stored energy.
                if (intval(goods["subtype"]) == 14)
                {
                    int energy = intval(goods["energy"]);

                    RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                    RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                    PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + energy;
                    CheckPlayerLevelUp(PLAYER_INFO);
                    RETURN_DATA["new_level"] = PLAYER_LEVEL;
                    RETURN_DATA["new_energy"] = intval(PLAYER_INFO["energy"])-PLAYER_RAND_NUM;
                    SendPlayerInfo();
                    M("player").Save();
                }

                List<int> delArry = new List<int>();
                array_push(delArry, data.gid);
                RETURN_DATA["goods"] = getPlayerGoodsList(delArry);
                // The row is deleted once its usable count reaches exactly zero; otherwise only
                // the reduced num is saved.
                if (goodsNum - randNum == 0)
                {
                    M("goods").Remove(goods);
                }
                M("goods").Save();
            }
            else
            {
                RETURN_DATA["error"] = L("UPGRADE_NOT_ENOUGH");
            }


        }
    
    /// <summary>
    /// 展示选中武器镶嵌装备的试用攻击并返回试用攻击的数据
    /// </summary>
    /// <param name="goods_id">试用物品id</param>
    /// <returns></returns>
    public Net.Command.SCMD30012 MakeTryWeapon(int goods_id)
    {
        // Builds a trial offer from the weapon's part list. Only parts of subtype 0, 1 or 3 that
        // appear in bet goods config 1 qualify, with one part per subtype. A weighted skill is
        // picked for each part. An unknown goods_id returns the command with only goods_id set.
        GoodsBasic vo = GoodsListManage.Instance.getBasicGood(goods_id);
        Net.Command.SCMD30012 cmd = new BrateLix.Net.Command.SCMD30012();
        cmd.goods_id = goods_id;
        List<int> skillList = new List<int>();
        BetGoodsConfigVo config = BetGoodsConfig.Instance.GetBetGoodsConfig(1);
        Dictionary<int,BetGoodsVo> temp = config.goodsList;
        List<int> subtypes = new List<int>();
        if (vo != null)
        {
            foreach (PartVO info in vo.parts)
            {
                // Once three parts are listed the loop stops, so at most three parts and skills
                // are offered.
                if (cmd.partList.Count > 2)
                {
                    break;
                }
                GoodsBasic infoPart = GoodsListManage.Instance.getBasicGood(info.goods_id);
                if (infoPart.subtype == 0 || infoPart.subtype == 1 || infoPart.subtype == 3)
                {
                    if (temp.ContainsKey(info.goods_id) && !subtypes.Contains(infoPart.subtype))
                    {
                        cmd.partList.Add(info.goods_id);
                        subtypes.Add(infoPart.subtype);
                        int skill = 0;
                        BetGoodsVo goodsInfo = temp[info.goods_id];
                        // skill and skillpro are parallel comma lists of skill ids and weights,
                        // parsed with int.Parse, which throws on any non-numeric entry.
                        string[] skillproArr = explode(',', goodsInfo.skillpro);
                        string[] skillArr = explode(',', goodsInfo.skill);


                        List<int> tempArr = new List<int>();
                        List<int> skillsPro = new List<int>();
                        for (int j = 0; j < skillproArr.Length; j++)
                        {
                            skill = int.Parse(skillproArr[j]);
                            skillsPro.Add(skill);

                            skill = int.Parse(skillArr[j]);
                            tempArr.Add(skill);

                        }
                        // Skills already chosen for earlier parts are removed together with their
                        // weights, and j steps back after each removal. For example, skills
                        // 11,12,13 with weights 50,30,20 and 12 already taken leaves 11,13 with
                        // 50,20.
                        for (int j = 0; j < tempArr.Count; j++)
                        {
                            if (skillList.Contains(tempArr[j]))
                            {
                                skillsPro.RemoveAt(j);
                                tempArr.RemoveAt(j);
                                j--;
                            }
                        }
                        // get_rand returns an index into the remaining weights, which is then
                        // mapped to its skill id.
                        skill = get_rand(skillsPro);
                        skill = intval(tempArr[skill]);
                        skillList.Add(skill);
                    }
                 
                }
                // The skill list is attached after every part entry, so the returned command
                // always carries the skills picked so far.
                cmd.skillIdList = skillList;
                
            }
        }
       
        return cmd;
    }
    }

}
