/*
 * Static helpers for equipment display and player stats, all reached through the EquipManager,
 * GoodsListManage, SceneManager and LanguageManager singletons. They cover several jobs: toggling
 * star icons under a UI transform, and turning ten-thousandths values into percent text. They also
 * build an EquipVO for a goods type id with star enhancement applied, and open the WeaponTip
 * window for it. MakeValueChangeDiff compares two player snapshots by summing each stat's base
 * field with its attributeVo counterpart. RetPlayerProperty adds or removes one equipment's own
 * stats, socket stats and polish stats on a PlayerBaseVo, so calling it with isAdd true and then
 * false for the same equipment reverses the int fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene;
using BrateLix.Scene.VO.Player;


namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// Holds only static members and keeps no state between calls; every lookup goes through the
    /// singleton managers at call time.
    /// </summary>
    public class EquipUtils
    {
        /// <summary>
        /// Has no fields to set up; the static methods can be called without an instance.
        /// </summary>
        public EquipUtils()
        {

        }

        //星级显示
        public static void ShowStar(Transform trans, EquipVO item)
        {
            // Stars appear only when the item exists, has a positive star and isEquip() is true;
            // any other case, including a null item, goes to the overload with 0, which hides the
            // whole Star container.
            if (item != null && item.star > 0 && item.isEquip())
            {
                ShowStar(trans, item.star);
            }
            else
            {
                ShowStar(trans, 0);
            }
        }

        //星级显示
        public static void ShowStar(Transform trans, int star)
        {
            // Expects a child named "Star" holding Star1 to Star5; when "Star" is absent the call
            // does nothing.
            Transform starTrans = trans.FindChild("Star");
            if (starTrans == null)
            {
                return;
            }
            if (star > 0)
            {
                starTrans.gameObject.SetActive(true);
                // Walks Star1 to Star5 and shows those whose index is at most star, so star 3
                // shows Star1-Star3 and hides Star4-Star5, while any star of 5 or more shows all
                // five.
                for (int i = 1; i < 6; i++)
                {
                    if (i > star)
                    {
                        // Each Star{i} child is looked up by path and used directly, so all five
                        // must exist under "Star" once star is positive.
                        trans.FindChild("Star/Star" + i).gameObject.SetActive(false);
                    }
                    else
                    {
                        trans.FindChild("Star/Star" + i).gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                starTrans.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Formats one stored value, either as a plain integer or, when isPercent is set, as a
        /// percentage of a ten-thousandths amount.
        /// </summary>
        public static string MakeEquipPropertyValue(int num, bool isPercent)
        {
            string valueStr = string.Empty;
            if (isPercent)
            {
                // num is in ten-thousandths, so 250 becomes 100*250/10000 = 2.5 and the text
                // "2.5%"; 100*num is multiplied in int before the float division.
                float value = 100*num / 10000f;
                valueStr = value + "%";
            }
            else
            {
                // Non-percent values are written as the integer itself, for example 35 becomes
                // "35".
                valueStr = num + string.Empty;
            }

            return valueStr;
        }

        /// <summary>
        /// Builds "min" or "min-max" text; a max of zero or below is treated as having no upper
        /// bound and leaves only the min.
        /// </summary>
        public static string MakeEquipBasicPropertyValue(int min, int max, bool isPercent)
        {
            string valueStr = string.Empty;
            if (isPercent)
            {
                // Same ten-thousandths rule as MakeEquipPropertyValue, so min 500 becomes "5%".
                float value = 100*min / 10000f;
                valueStr = value + "%";
            }
            else
            {
                valueStr = min + string.Empty;
            }

            // With min 500, max 800 and isPercent the result is "5%-8%"; without isPercent, min 10
            // and max 20 give "10-20".
            if (max > 0)
            {
                if (isPercent)
                {
                    float value = 100*max / 10000f;
                    valueStr = valueStr + "-" + value + "%";
                }
                else
                {
                    valueStr = valueStr + "-" + max;
                }
            }

            return valueStr;
        }

        /// <summary>
        /// Builds the equipment with CalculateEquipProperties for the given star and opens its tip,
        /// which ShowGoodsTips skips if the build yields null.
        /// </summary>
        public static void ShowGoodsTipsByGoodsId(int goods_id, int star)
        {
            EquipVO vo = CalculateEquipProperties(goods_id, star);
            ShowGoodsTips(vo);
        }

        public static void ShowGoodsTipsByGoodsId(int goods_id)
        {
            // Defaults the star level to 1.
            ShowGoodsTipsByGoodsId(goods_id, 1);
        }

        /// <summary>
        /// 显示Tips
        /// </summary>
        /// <param name="gid"></param>
        public static void ShowGoodsTips(int gid)
        {
            // Looks up equipment by its own id rather than a goods type id; a failed lookup
            // reaches ShowGoodsTips as null, which shows nothing.
            EquipVO equipVo = EquipManager.Instance.GetEquipById(gid);
            ShowGoodsTips(equipVo);
        }

        public static void ShowGoodsTips(EquipVO item)
        {
            if (item != null)
            {
                // Opens the "WeaponTip" window in the current scene and relies on that window
                // carrying a WeaponTip component.
                WeaponTip weapon=SceneManager.Instance.CurrentSence.ShowWindow("WeaponTip").GetComponent<WeaponTip>();
                // viewOnly is set before ShowTipMsg so the tip is shown in read-only mode with the
                // shop layout type.
                weapon.viewOnly=true;
                weapon.ShowTipMsg(item,WeaponTip.TYPE_IN_SHOP);
 
            }
        }

        //显示基础属性
        public static void ShowGoodsBasicTips(int goods_id)
        {
            // Defaults the star level to 1.
            ShowGoodsBasicTips(goods_id, 1);
        }

        public static void ShowGoodsBasicTips(int goods_id, int star)
        {
            // goods_id must resolve to equipment here, because the result is written to at once
            // without a null check.
            EquipVO equipVo = CalculateEquipProperties(goods_id, star);

            // Flags the VO as basic info and sets the star before initProperties runs again, so
            // the rebuilt properties use these values before the tip is shown.
            equipVo.isBasicInfo = true;
            equipVo.star = star;
            equipVo.initProperties();
            ShowGoodsTips(equipVo);
        }


        //计算装备强化后基础属性
        public static EquipVO CalculateEquipProperties(int goods_id, int star)
        {
            // An existing GoodsInfo for the id is converted as it is in the else branch, where the
            // star argument is not used; only a GoodsInfo newly made from the type id gets the
            // star and the enhancement bonus.
            GoodsInfo goodsInfo = GoodsListManage.Instance.getOneTypeGoods(goods_id);
            EquipVO equipVo = null;
            if (goodsInfo == null)
            {
                goodsInfo = GoodsListManage.Instance.MakeGoodsInfoByTypeId(goods_id);
                if (goodsInfo != null)
                {
                    goodsInfo.star = star;
                    // The VO returned here is used for its type with no null check, so
                    // GetEquipByGoodsInfo must succeed for any GoodsInfo made from the type id.
                    equipVo = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);

                    // Enhancement data is keyed by type and star joined with an underscore, so
                    // type 1 at star 3 looks up "1_3"; a missing entry leaves the stats
                    // unenhanced.
                    EquipPolishStarVO polishStarVo = EquipManager.Instance.GetEquipPolishStar(equipVo.type + "_" + star);
                    //强化属性
                    if (polishStarVo != null)
                    {

                        // property is a comma-separated list of stat names and provalue is the
                        // fraction each listed stat grows by; names not handled in the switch
                        // below are ignored, and a name listed twice is applied twice,
                        // compounding.
                        string[] pros = polishStarVo.property.Split(',');
                        float value = polishStarVo.provalue;
                        foreach (string pro in pros)
                        {
                            //装备9个部位属性
                            switch (pro)
                            {
                                case "attack":
                                    // The bonus is rounded up, so attack 101 with provalue 0.15
                                    // gives 15.15, rounded to 16, for a total of 117; a stat at 0
                                    // stays 0.
                                    equipVo.attack += Mathf.CeilToInt(equipVo.attack*value);
                                    break;
                                case "hit":
                                    equipVo.hit += Mathf.CeilToInt(equipVo.hit*value);
                                    break;
                                case "crit":
                                    equipVo.crit += Mathf.CeilToInt(equipVo.crit*value);
                                    break;
                                case "att_distan":
                                    equipVo.att_distan += Mathf.CeilToInt(equipVo.att_distan*value);
                                    break;
                                case "weapon_speed":
                                    equipVo.weapon_speed += Mathf.CeilToInt(equipVo.weapon_speed*value);
                                    break;
                                case "bullet_num":
                                    equipVo.bullet_num += Mathf.CeilToInt(equipVo.bullet_num*value);
                                    break;
                                case "hp":
                                    equipVo.hp += Mathf.CeilToInt(equipVo.hp*value);
                                    break;
                                case "def":
                                    equipVo.def += Mathf.CeilToInt(equipVo.def*value);
                                    break;
                                case "dodge":
                                    equipVo.dodge += Mathf.CeilToInt(equipVo.dodge*value);
                                    break;
                                case "ten":
                                    equipVo.ten += Mathf.CeilToInt(equipVo.ten*value);
                                    break;
                                case "crit_hurt":
                                    equipVo.crit_hurt += Mathf.CeilToInt(equipVo.crit_hurt*value);
                                    break;
                                case "penetration":
                                    equipVo.penetration += Mathf.CeilToInt(equipVo.penetration*value);
                                    break;
                            }

                        }
                    }
                }
            }
            else
            {
                // The owned goods is converted directly, with whatever star and stats it already
                // has.
                equipVo = EquipManager.Instance.GetEquipByGoodsInfo(goodsInfo);
            }
            return equipVo;
        }

        /// <summary>
        /// 数值差值计算
        /// </summary>
        /// <param name="playerBaseVo1"></param>
        /// <param name="playerBaseVo2"></param>
        /// <param name="valueType">值类型大于0增加（值类型），小于0减少（词条类型）</param>
        public static Dictionary<string, string> MakeValueChangeDiff(PlayerBaseVo playerBaseVo1,
                                                                     PlayerBaseVo playerBaseVo2, bool valueType)
        {
            // Each stat is compared as base plus attributeVo, first snapshot minus second, and
            // keyed by its localized label. valueType true keeps only gains and false keeps only
            // losses, so a stat that did not change is never listed. crit_hurt and the
            // attack-speed entry are shown as percentages. Attack speed is 60 divided by the
            // weapon_speed difference, so a difference of 20 gives 3 and "300%". An equal
            // weapon_speed makes the divisor 0, and float division then gives positive infinity,
            // which passes the gain check. Two labels that translate to the same text would
            // collide in Dictionary.Add.
            Dictionary<string, string> carryValue = new Dictionary<string, string>();

            //攻击力
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL21"),
                           playerBaseVo1.attack + playerBaseVo1.attributeVo.attack -
                           (playerBaseVo2.attack + playerBaseVo2.attributeVo.attack), carryValue, false, valueType);

            //最大HP
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL22"),
                           playerBaseVo1.hp + playerBaseVo1.attributeVo.hp -
                           (playerBaseVo2.hp + playerBaseVo2.attributeVo.hp), carryValue, false, valueType);

            //暴击值
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL26"),
                           playerBaseVo1.crit + playerBaseVo1.attributeVo.crit -
                           (playerBaseVo2.crit + playerBaseVo2.attributeVo.crit), carryValue, false, valueType);

            //暴击伤害
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL32"),
                           playerBaseVo1.crit_hurt + playerBaseVo1.attributeVo.crit_hurt -
                           (playerBaseVo2.crit_hurt + playerBaseVo2.attributeVo.crit_hurt), carryValue, true, valueType);

            //子弹数量
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL30"),
                           playerBaseVo1.bullet_num + playerBaseVo1.attributeVo.bullet_num -
                           (playerBaseVo2.bullet_num + playerBaseVo2.attributeVo.bullet_num), carryValue, false,
                           valueType);

            //攻击速度
            AddchangeValue(LanguageManager.Instance.GetValueByKey("SHE_SHU"),
                           60 /
                           ((float)playerBaseVo1.weapon_speed + playerBaseVo1.attributeVo.weapon_speed -
                            ((float)playerBaseVo2.weapon_speed + playerBaseVo2.attributeVo.weapon_speed)), carryValue,
                           true,
                           valueType);

            //防御力
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL23"),
                           playerBaseVo1.def + playerBaseVo1.attributeVo.def -
                           (playerBaseVo2.def + playerBaseVo2.attributeVo.def), carryValue, false, valueType);

            //命中值
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL24"),
                           playerBaseVo1.hit + playerBaseVo1.attributeVo.hit -
                           (playerBaseVo2.hit + playerBaseVo2.attributeVo.hit), carryValue, false, valueType);

            //闪避
            AddchangeValue(LanguageManager.Instance.GetValueByKey("LABEL25"),
                           playerBaseVo1.dodge + playerBaseVo1.attributeVo.dodge -
                           (playerBaseVo2.dodge + playerBaseVo2.attributeVo.dodge), carryValue, false, valueType);

            // Empty when no stat moved in the requested direction.
            return carryValue;
        }

        //valueType类型大于0增加（值类型），小于0减少（词条类型）
        private static void AddchangeValue(string name, float value, Dictionary<string, string> dic,
                                           bool isPercentValue, bool valueType)
        {
            // valueType true admits only values above 0 and false only values below 0, so 0 is
            // never added; percent values are scaled by 100, so -0.1 is stored as "-10%".
            if (valueType)
            {
                if (value > 0)
                {
                    if (!isPercentValue)
                    {
                        // Add throws if the name is already in the dictionary, so each label must
                        // be passed only once per dictionary.
                        dic.Add(name, value.ToString());
                    }
                    else
                    {
                        value = 100*value;
                        dic.Add(name, value + "%");
                    }
                }
            }
            else
            {
                if (value < 0)
                {
                    if (!isPercentValue)
                    {
                        dic.Add(name, value.ToString());
                    }
                    else
                    {
                        value = 100*value;
                        dic.Add(name, value + "%");
                    }
                }
            }
        }

        /// <summary>
        /// 加穿装备属性
        /// </summary>
        /// <param name="playerBaseVo"></param>
        /// <param name="equipVO"></param>
        /// <param name="isAdd"></param>
        public static void RetPlayerProperty(PlayerBaseVo playerBaseVo, EquipVO equipVO, bool isAdd)
        {
            //是否加成
            int isAddValue = 1;
            // A single sign factor drives every field below, so removal subtracts exactly the int
            // amounts that addition added.
            if (!isAdd)
            {
                isAddValue = -1;
            }
            // Flat stats come straight from the equipment's base fields, unscaled.
            playerBaseVo.hp += isAddValue*equipVO.hp;
            playerBaseVo.def += isAddValue*equipVO.def;
            playerBaseVo.hit += isAddValue*equipVO.hit;
            playerBaseVo.dodge += isAddValue*equipVO.dodge;
            playerBaseVo.crit += isAddValue*equipVO.crit;
            playerBaseVo.ten += isAddValue*equipVO.ten;
            playerBaseVo.speed += isAddValue*equipVO.speed;
            playerBaseVo.attack += isAddValue*equipVO.attack;
            playerBaseVo.weapon_speed += isAddValue*equipVO.weapon_speed;
            playerBaseVo.att_distan += isAddValue*equipVO.att_distan;
            // penetration is stored in ten-thousandths, so 500 adds 0.05; the sign is multiplied
            // in before the float division.
            playerBaseVo.penetration += (isAddValue*equipVO.penetration/10000f);
            playerBaseVo.ant_penetration += isAddValue*equipVO.ant_penetration;
            playerBaseVo.bullet_num += isAddValue*equipVO.bullet_num;
            playerBaseVo.reload_speed += isAddValue*equipVO.reload_speed;
            //新增加3d属性，如果值为5个万分点，表示加成万分之5
            playerBaseVo.crit_hurt += (isAddValue*equipVO.crit_hurt/10000f);
            playerBaseVo.exp_get += (isAddValue*equipVO.exp_per/10000f);
            playerBaseVo.euip_drop += (isAddValue*equipVO.euip_drop/10000f);
            playerBaseVo.glod_get += (isAddValue*equipVO.glod_get/10000f);
            playerBaseVo.skill_cd += (isAddValue*equipVO.skill_cd/10000f);
            playerBaseVo.skill_effct_delay += (isAddValue*equipVO.skill_effct_delay/10000f);
            playerBaseVo.skill_tigger += (isAddValue*equipVO.skill_tigger/10000f);
            playerBaseVo.skill_effect_anti += (isAddValue*equipVO.skill_effect_anti/10000f);

            // The six anti fields use the same sign and ten-thousandths scaling as the lines
            // above.
            playerBaseVo.tjbq_anti += (isAddValue*equipVO.tjbq_anti/10000f);
            playerBaseVo.wxcfq_anti += (isAddValue*equipVO.wxcfq_anti/10000f);
            playerBaseVo.sdq_anti += (isAddValue*equipVO.sdq_anti/10000f);
            playerBaseVo.jjbq_anti += (isAddValue*equipVO.jjbq_anti/10000f);
            playerBaseVo.cfq_anti += (isAddValue*equipVO.cfq_anti/10000f);
            playerBaseVo.qjq_anti += (isAddValue*equipVO.qjq_anti/10000f);

            // These part ids are copied from the equipment whatever isAdd is, so removing
            // equipment still leaves its ids on the player.
            playerBaseVo.gunBodyId = equipVO.gunBodyId;
            playerBaseVo.mufflerId = equipVO.mufflerId;
            playerBaseVo.cartridgeId = equipVO.cartridgeId;
            playerBaseVo.buttstockId = equipVO.buttstockId;
            playerBaseVo.saggingId = equipVO.saggingId;
            playerBaseVo.finderAdapterId = equipVO.finderAdapterId;
            playerBaseVo.guardTimberId = equipVO.guardTimberId;

            //装备钻石属性
            if (equipVO.type == 1)
            {
                //钻石属性，真实属性还需要除以10000
                foreach (GoodsInfo vo in equipVO.holes)
                {
                    // Only type 1 equipment has its holes read here; empty socket slots are null
                    // and are skipped. Socket stats go into attributeVo, not the base fields, and
                    // MakeValueChangeDiff reads both.
                    if (vo == null)
                    {
                        continue;
                    }
                    //基础属性直加，额外属性按万比
                    playerBaseVo.attributeVo.hp = playerBaseVo.attributeVo.hp + isAddValue*vo.hp;
                    // Whole-number socket stats are added as they are, like hp on the line above.
                    playerBaseVo.attributeVo.def = playerBaseVo.attributeVo.def + isAddValue*vo.def;
                    playerBaseVo.attributeVo.hit = playerBaseVo.attributeVo.hit + isAddValue*vo.hit;
                    playerBaseVo.attributeVo.dodge = playerBaseVo.attributeVo.dodge + isAddValue*vo.dodge;
                    playerBaseVo.attributeVo.crit = playerBaseVo.attributeVo.crit + isAddValue*vo.crit;
                    playerBaseVo.attributeVo.ten = playerBaseVo.attributeVo.ten + isAddValue*vo.ten;
                    playerBaseVo.attributeVo.speed = playerBaseVo.attributeVo.speed + isAddValue*vo.speed;
                    playerBaseVo.attributeVo.attack = playerBaseVo.attributeVo.attack + isAddValue*vo.attack;
                    playerBaseVo.attributeVo.weapon_speed = playerBaseVo.attributeVo.weapon_speed +
                                                            isAddValue*vo.weapon_speed;
                    playerBaseVo.attributeVo.att_distan = playerBaseVo.attributeVo.att_distan +
                                                          isAddValue*vo.att_distan;
                    // Socket penetration is in ten-thousandths like the equipment's own value, so
                    // 300 adds 0.03.
                    playerBaseVo.attributeVo.penetration = playerBaseVo.attributeVo.penetration + isAddValue*vo.penetration/10000f;
                    playerBaseVo.attributeVo.ant_penetration = playerBaseVo.attributeVo.ant_penetration +
                                                               isAddValue*vo.ant_penetration;
                    playerBaseVo.attributeVo.bullet_num = playerBaseVo.attributeVo.bullet_num +
                                                          isAddValue*vo.bullet_num;
                    playerBaseVo.attributeVo.reload_speed = playerBaseVo.attributeVo.reload_speed +
                                                            isAddValue*vo.reload_speed;
                    // crit_hurt through skill_effect_anti from sockets are all divided by 10000
                    // before being added.
                    playerBaseVo.attributeVo.crit_hurt = playerBaseVo.attributeVo.crit_hurt + isAddValue*vo.crit_hurt/10000f;
                    playerBaseVo.attributeVo.exp_get = playerBaseVo.attributeVo.exp_get + isAddValue*vo.exp_get/10000f;
                    playerBaseVo.attributeVo.euip_drop = playerBaseVo.attributeVo.euip_drop + isAddValue*vo.euip_drop/10000f;
                    playerBaseVo.attributeVo.glod_get = playerBaseVo.attributeVo.glod_get + isAddValue*vo.glod_get/10000f;
                    playerBaseVo.attributeVo.skill_cd = playerBaseVo.attributeVo.skill_cd + isAddValue*vo.skill_cd/10000f;
                    playerBaseVo.attributeVo.skill_effct_delay = playerBaseVo.attributeVo.skill_effct_delay +
                                                                 isAddValue*vo.skill_effct_delay/10000f;
                    playerBaseVo.attributeVo.skill_tigger = playerBaseVo.attributeVo.skill_tigger +
                                                            isAddValue*vo.skill_tigger/10000f;
                    playerBaseVo.attributeVo.skill_effect_anti = playerBaseVo.attributeVo.skill_effect_anti +
                                                                 isAddValue*vo.skill_effect_anti/10000f;


                    // The six socket anti fields use the same ten-thousandths scaling as the
                    // equipment's own anti fields.
                    playerBaseVo.attributeVo.tjbq_anti = playerBaseVo.attributeVo.tjbq_anti + (isAddValue * vo.tjbq_anti / 10000f);
                    playerBaseVo.attributeVo.wxcfq_anti = playerBaseVo.attributeVo.wxcfq_anti + (isAddValue * vo.wxcfq_anti / 10000f);
                    playerBaseVo.attributeVo.sdq_anti = playerBaseVo.attributeVo.sdq_anti + (isAddValue * vo.sdq_anti / 10000f);
                    playerBaseVo.attributeVo.jjbq_anti = playerBaseVo.attributeVo.jjbq_anti + (isAddValue * vo.jjbq_anti / 10000f);
                    playerBaseVo.attributeVo.cfq_anti = playerBaseVo.attributeVo.cfq_anti + (isAddValue * vo.cfq_anti / 10000f);
                    playerBaseVo.attributeVo.qjq_anti = playerBaseVo.attributeVo.qjq_anti + (isAddValue * vo.qjq_anti / 10000f);
                }
            }

            //强化属性
            GoodsInfo goodInfo = GoodsListManage.Instance.getGoodsInfo(equipVO.id);
            // Polish bonuses come from the GoodsInfo registered under the equipment's id; if there
            // is none, no polish stats are applied.
            if (goodInfo != null)
            {
                string polishPro = goodInfo.polishPro;
                // An empty polishPro means no polish bonuses.
                if (polishPro != string.Empty)
                {
                    //polishPro  xxx|1000,hitrate|2000
                    string[] polishPros = polishPro.Split(',');
                    // Entries are "name|value" pairs separated by commas, for example
                    // "attack|1000,hp|2000".
                    foreach (string str in polishPros)
                    {
                        string[] pros = str.Split('|');
                        // An entry without a '|' separator is skipped.
                        if (pros.Length > 1)
                        {

                            // The value must be an integer string; int.Parse throws
                            // FormatException on anything else.
                            int value = int.Parse(pros[1]);
                            // Plain stat names add the raw value; crit_hurt, penetration and the
                            // gain rates divide it by 10000. Names with the t_ prefix turn
                            // ten-thousandths into whole points, rounded up. Unknown names are
                            // ignored.
                            switch (pros[0])
                            {
                                case "attack":
                                    playerBaseVo.attributeVo.attack = playerBaseVo.attributeVo.attack + isAddValue*value;
                                    break;
                                case "hp":
                                    playerBaseVo.attributeVo.hp = playerBaseVo.attributeVo.hp + isAddValue*value;
                                    break;
                                case "def":
                                    playerBaseVo.attributeVo.def = playerBaseVo.attributeVo.def + isAddValue*value;
                                    break;
                                case "hit":
                                    playerBaseVo.attributeVo.hit = playerBaseVo.attributeVo.hit + isAddValue*value;
                                    break;
                                case "dodge":
                                    playerBaseVo.attributeVo.dodge = playerBaseVo.attributeVo.dodge + isAddValue*value;
                                    break;
                                case "crit":
                                    playerBaseVo.attributeVo.crit = playerBaseVo.attributeVo.crit + isAddValue*value;
                                    break;
                                case "ten":
                                    playerBaseVo.attributeVo.ten = playerBaseVo.attributeVo.ten + isAddValue*value;
                                    break;
                                case "crit_hurt":
                                    // 2500 adds 0.25 crit_hurt.
                                    playerBaseVo.attributeVo.crit_hurt = playerBaseVo.attributeVo.crit_hurt +
                                                                         isAddValue*(value/10000f);
                                    break;
                                case "penetration":
                                    playerBaseVo.attributeVo.penetration = playerBaseVo.attributeVo.penetration +
                                                                           isAddValue*(value/10000f);
                                    break;
                                case "bullet_num":
                                    playerBaseVo.attributeVo.bullet_num = playerBaseVo.attributeVo.bullet_num +
                                                                          isAddValue*value;
                                    break;
                                case "weapon_speed":
                                    playerBaseVo.attributeVo.weapon_speed = playerBaseVo.attributeVo.weapon_speed +
                                                                            isAddValue*value;
                                    break;
                                case "t_hp":
                                    // The rounding happens before the sign is applied, so t_hp
                                    // 15000 gives 1.5, rounded to 2, and t_hp 5000 gives 1;
                                    // removal subtracts the same whole amount.
                                    playerBaseVo.attributeVo.hp = playerBaseVo.attributeVo.hp +
                                                                  isAddValue*Mathf.CeilToInt(value/10000f);
                                    break;
                                case "t_def":
                                    playerBaseVo.attributeVo.def = playerBaseVo.attributeVo.def +
                                                                   isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_hit":
                                    playerBaseVo.attributeVo.hit = playerBaseVo.attributeVo.hit +
                                                                   isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_dodge":
                                    playerBaseVo.attributeVo.dodge = playerBaseVo.attributeVo.dodge +
                                                                     isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_crit":
                                    playerBaseVo.attributeVo.crit = playerBaseVo.attributeVo.crit +
                                                                    isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_ten":
                                    playerBaseVo.attributeVo.ten = playerBaseVo.attributeVo.ten +
                                                                   isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_attack":
                                    playerBaseVo.attributeVo.attack = playerBaseVo.attributeVo.attack +
                                                                      isAddValue*Mathf.CeilToInt(value / 10000f);
                                    break;
                                case "t_weapon_speed":
                                    playerBaseVo.attributeVo.weapon_speed = playerBaseVo.attributeVo.weapon_speed +
                                                                            isAddValue*Mathf.CeilToInt(value/10000f);
                                    break;
                                case "t_bullet_num":
                                    playerBaseVo.attributeVo.bullet_num = playerBaseVo.attributeVo.bullet_num +
                                                                          isAddValue*Mathf.CeilToInt(value/10000f);
                                    break;
                                case "exp_get":
                                    // exp_get, euip_drop and glod_get polish values are
                                    // ten-thousandths rates, so 1000 adds 0.1.
                                    playerBaseVo.attributeVo.exp_get = playerBaseVo.attributeVo.exp_get +
                                                                       isAddValue*(value/10000f);
                                    break;
                                case "euip_drop":
                                    playerBaseVo.attributeVo.euip_drop = playerBaseVo.attributeVo.euip_drop +
                                                                         isAddValue*(value/10000f);
                                    break;
                                case "glod_get":
                                    playerBaseVo.attributeVo.glod_get = playerBaseVo.attributeVo.glod_get +
                                                                        isAddValue*(value/10000f);
                                    break;
                            }
                        }
                    }
                }
            }
      
        }

    }
}
