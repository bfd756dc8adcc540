/*
 * Handles the draw command: HandleCMD sends command S15300 to BetGoods and then serializes the
 * shared RETURN_DATA table as its reply. BetGoods looks up the draw config for the requested type
 * and checks backpack space and the chosen payment, which is a currency when costtype is 0 and one
 * material item otherwise. A failed check stores a localized message in RETURN_DATA["error"]. Only
 * while that error stays empty does it charge the player, roll goods and star ranks by weight,
 * grant the items, broadcast notices for high-star results, run task checks, then push and save
 * player data and log the action.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using BralaVio.FightCorpse.Clients;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BrateLix.Common;
using BrateLix.Local.BackPack;
using BrateLix.Local.DB;
using BrateLix.Local.Task;
using BrateLix.Net.Command;
using BrateLix.Net.Command.ClientCMD;
using BrateLix.Scene.Chat;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Local
{
    public class BetModel : BaseModle
    {
        public BetModel()
        {
        }
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd) {
                case (int)CMD.S15300:
                    BetGoods((CCMD15300)data);
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        public void BetGoods(CCMD15300 data)
        {
            // num is the number of draws: data.num of 1 gives one draw, and any other value, such
            // as 0 or 5, gives ten.
            int num = 0;
            int type = data.type;
            int num2 = data.num;
            int costtype = data.costtype;
            if (num2 == 1) {
                num = 1;
            } else {
                num = 10;
            }
            // If no config exists for this type, nothing below runs and the error entry is not
            // reset.
            BetGoodsConfigVo config = BralaVio.FightCorpse.Configs.BetGoodsConfig.Instance.GetBetGoodsConfig(type);
            if (config != null) {
                // list gathers ids for the reply and the log: the spent material id, if any, then
                // the uid of each granted item.
                List<int> list = new List<int>();
                List<int> skill_id_list = new List<int>();
                // Cleared first so each check below can mark a failure by setting it, and the
                // later empty() test can see that all checks passed.
                RETURN_DATA["error"] = string.Empty;
                string params_str = string.Empty;
                int cost = 0;
                // cost follows the same num2 test as num, so one draw costs cost1 and ten draws
                // cost cost2.
                if (num2 == 1) {
                    cost = config.cost1;
                    params_str = "单次抽;";
                } else {
                    cost = config.cost2;
                    params_str = "十连抽;";
                }
                // A full backpack is reported before payment is checked. Types 0, 1 and 2 pay with
                // gold, cash and love when costtype is 0, and otherwise with one unit of a
                // configured material. Other type values go through with no payment check.
                if (!CheckPlayerBackPack(num)) {
                    RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                } else if (type == 0) {
                    if (costtype == 0) {
                        if (!CheckPlayerGold(cost)) {
                            RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                        }
                    } else {
                        // CheckMaterial returns 0 when the material is lacking, otherwise an id
                        // that is added to list so the spent material shows in the returned goods.
                        int bailialPiece_id = CheckMaterial(intval(C("BET_MATERIAL1")),1);
                        if(bailialPiece_id==0){
                            RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                        } else {
                            this.array_push(list, bailialPiece_id);
                        }
                    }
                } else if (type == 1) {
                    if (costtype == 0) {
                        if (!CheckPlayerCash(cost)) {
                            RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                        }
                    } else {
                        int jiaSanPiece_id = CheckMaterial(intval(C("BET_MATERIAL2")), 1);
                        if (jiaSanPiece_id == 0) {
                            RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                        } else {
                            this.array_push(list, jiaSanPiece_id);
                        }
                    }
                } else if (type == 2) {
                    if (costtype == 0) {
                        if (!CheckPlayerLove(cost)) {
                            RETURN_DATA["error"] = L("LOVE_NOT_ENOUGH");
                        }
                    } else {
                        int bailialPiece_id = CheckMaterial(intval(C("BET_MATERIAL1")), 1);
                        if (bailialPiece_id == 0) {
                            RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                        } else {
                            this.array_push(list, bailialPiece_id);
                        }
                    }
                }
                // Costs are taken only when no check above set an error, so a rejected request is
                // not charged.
                if (empty(RETURN_DATA["error"])) {
                    // stars and starpro are parallel comma-separated lists: the index drawn from
                    // starPros picks the star at the same position.
                    string[] stars = explode(',', config.star);
                    string[] starPros = explode(',', config.starpro);
                    if (type == 0) {
                        if (costtype == 0) {
                            CostPlayerGold(cost);
                            params_str = params_str + "金币抽卡;";
                        } else {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), 1);
                            params_str = params_str + "金币材料抽卡;";
                        }
                    } else if (type == 1) {
                        if (costtype == 0) {
                            CostPlayerCash(cost);
                            params_str = params_str + "钻石抽卡;";
                        } else {
                            CostPlayerMaterial(intval(C("BET_MATERIAL2")), 1);
                            params_str = params_str + "钻石材料抽卡;";
                        }
                    } else if (type == 2) {
                        if (costtype == 0) {
                            CostPlayerLove(cost);
                            params_str = params_str + "友情值抽卡;";
                        } else {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), 1);
                            params_str = params_str + "友情值材料抽卡;";
                        }
                    }
                    // The pool is flattened into parallel lists so that an index drawn from
                    // goodsPros maps to the goods id at the same position.
                    Dictionary<int, BetGoodsVo> goodsList = config.goodsList;
                    List<int> goodsIds = new List<int>();
                    List<int> goodsPros = new List<int>();
                    List<string> skills = new List<string>();
                    List<string> skillPros = new List<string>();
                    foreach (BetGoodsVo betGoods in goodsList.Values) {
                        goodsIds.Add(betGoods.goods_id);
                        goodsPros.Add(intval(betGoods.probability));
                        skills.Add(betGoods.skill);
                        skillPros.Add(betGoods.skillpro);
                    }
                    // Goods and star are rolled separately for each draw and passed to give_goods
                    // as "goodsId|star". For example, goods 3005 with star 4 becomes "3005|4".
                    for (int i = 0; i < num; i++) {
                        int rand_key = get_rand(goodsPros);
                        int goods_id = goodsIds[rand_key];
                        int skill_id = 0;
                        rand_key = get_rand(starPros);
                        string star = stars[rand_key];
                        int goodsUID = give_goods(goods_id.ToString() + "|" + star, C("IN_BACKPACK"), 1, skill_id);
                        this.array_push(list, goodsUID);
                        
                    }
                    if (skill_id_list.Count > 0) {
                        M("skill").Save();
                    }
                    MData gotGoods = getPlayerGoodsList(list);
                    for (int j = 0; j < gotGoods.Count; j++) {
                        JsonData data3 = gotGoods[j];
                        // Only stars strictly above NOTICE_MIN_STAR are announced: with a
                        // threshold of 4, a 5-star item sends a notice and a 4-star item does not.
                        // In the template, #1, #2 and #3 become the nickname, the star and the
                        // goods name.
                        if (intval(data3["star"]) > intval(C("NOTICE_MIN_STAR"))) {
                            string content = L("NOTICE_BET_GOODS");
                            content = content.Replace("#1", PLAYER_INFO["nickname"].ToString());
                            content = content.Replace("#2", data3["star"].ToString());
                            content = content.Replace("#3", data3["goods_name"].ToString());
                            string goodsJson = data3.ToJson();
                            ChatManager.Instance.SendBetNotice(content, goodsJson);
                        }
                    }
                    RETURN_DATA["goods"] = gotGoods;
                    RETURN_DATA["skills"] = getPlayerSkillList(skill_id_list);
                    // Ten draws add the shilianchou flag. Both branches send "chouka|" plus the
                    // draw count, e.g. "chouka|10".
                    if (num == 10) {
                        string[] taskFlags = new string[]{"goods", "shilianchou", "chouka|" + num};
                        RETURN_DATA["task"] = CheckTask(taskFlags);
                    } else {
                        string[] taskFlags = new string[] { "goods", "chouka|" + num };
                        RETURN_DATA["task"] = CheckTask(taskFlags);
                    }
                    SendPlayerInfo();
                    M("player").Save();
                    SaveLog("ATCION_BET_GOODS", params_str, list);
                }
            }
        }
    }
}
