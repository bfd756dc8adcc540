/*
 * Handles two purchase commands: cash top-ups and gift packs. Both look up their shop entry and
 * stop early when CheckTotalPay returns true for the price. OnPayMent credits cash, doubling it
 * when pay_log is still empty, and records the payment. It may also raise the VIP level. BuyLiBao
 * parses the pack's goods string and credits currencies and experience. It puts items in the
 * backpack, or in a system mail when the backpack is full, and applies extra effects for pack ids
 * 9 and 14. Both write into RETURN_DATA, save the player and send player info. HandleCMD then
 * serializes RETURN_DATA as the reply.
 */
using System;
using LitJson;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net.Command;
using BrateLix.Net;

using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.View.SystemOptionUI;
using BralaVio.FightCorpse.VO.LiBao;


namespace BrateLix.Local
{
    public class PayMentModel : BaseModle
    {

        public PayMentModel()
        {

        }
        public override string HandleCMD(int cmd, BaseCommand data)
        {

            switch (cmd)
            {
                case NetCmdType.CCMD_CASH_BUY:
                    OnPayMent((CCMD30000)data);
                    break;
                case NetCmdType.CCMD_LIBAO_BUY:
                    BuyLiBao((CCMD30007)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }

        private void OnPayMent(CCMD30000 data)
        {
            // The cash shop list is reset before the lookup. The loop acts on the first entry
            // whose id matches; an unknown id grants nothing but still sends player info.
            ShopManager.Instance.ResetCashShop();
            foreach (CashShopVO item in ShopManager.Instance.cashShopList)
            {
                if(item.id==data.id){
                    // A true result aborts with no cash, log or VIP change, and also skips
                    // SendPlayerInfo.
                    if (CheckTotalPay(item.price))
                    { 
                        return;
                    }
                    // Cash is the base amount plus the present. While pay_log has no rows, it is
                    // doubled; for example, 60 + 6 becomes 132.
                    int cash = item.cash + item.present;
                    MData payLog = M("pay_log");
                    if (payLog.Count < 1) {
                        cash *= 2;
                    }
                    
                    JsonData log = new JsonData();
                    log["id"] = data.id;
                    log["cash"] = cash;
                    // The log row is written and saved before the balance changes; its presence is
                    // what stops the doubling on later payments.
                    payLog.AddData(log);
                    M("pay_log").Save();
                    CheckOpenVip(item.price);

                    PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + cash;
                    // A security value of "vip" raises VIP by one, up to 5, in place of the pay
                    // message. At VIP 5 no info text is set. Cash is credited in either case.
                    if (data.security == "vip")
                    {
                        int vip = intval(PLAYER_INFO["vip"]);
                        if (vip < 5) {
                            vip++;
                            PLAYER_INFO["vip"] = vip;
                            CalculatePlayer();
                            string info = L("VIP_SUCCESS");
                            // The localized text holds a # placeholder that is replaced by the new
                            // VIP level.
                            info = info.Replace("#",vip.ToString());
                            RETURN_DATA["info"] = info;
                        }
                    }else{
				        RETURN_DATA["info"] = L("PAY_SUCCESS");
                    }
					M("player").Save();

                    SaveLog("ATCION_BUY_CASH", item.price + ";" + cash.ToString());

                    break;
                }
            }

            SendPlayerInfo();
        }
        private void BuyLiBao(CCMD30007 data)
        {
            // The pack list is reset before the pack is looked up by the command id.
            ShopManager.Instance.ResetLiBao();
            LiBaoVO item = ShopManager.Instance.GetLiBaoVO(data.id);
            if (CheckTotalPay(item.price))
            { 
                return;
            }
            List<int> backpackIds = new List<int>();
            MData goodsInfo = new MData();
            JsonData data3 = null;
            // The pack's goods field is a comma-separated list of id|count or id|count|star
            // entries. Currency entries are recognised by comparing the id text with the GOODS_*
            // constants.
            string[] goodsList = explode(",", item.goods);

            List<int> skillIds = new List<int>();
            foreach (string goodStr in goodsList)
            {
                string[] goods = explode("|", goodStr);
                // For currencies the count is added to PLAYER_INFO, and the count text is reported
                // unchanged in gotGoods.
                if (goods[0] == C("GOODS_GOLD"))
                {
                    PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + intval(goods[1]);

                    data3 = new JsonData();
                    data3["goods_id"] = C("GOODS_GOLD");
                    data3["num"] = goods[1];
                    goodsInfo.Add(data3);
                }
                else if (goods[0] == C("GOODS_CASH"))
                {
                    PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + intval(goods[1]);

                    data3 = new JsonData();
                    data3["goods_id"] = C("GOODS_CASH");
                    data3["num"] = goods[1];
                    goodsInfo.Add(data3);
                }
                else if (goods[0] == C("GOODS_POWER"))
                {
                    PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + intval(goods[1]);

                    data3 = new JsonData();
                    data3["goods_id"] = C("GOODS_POWER");
                    data3["num"] = goods[1];
                    goodsInfo.Add(data3);
                }
                else if (goods[0] == C("GOODS_LOVE"))
                {
                    PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + intval(goods[1]);

                    data3 = new JsonData();
                    data3["goods_id"] = C("GOODS_LOVE");
                    data3["num"] = goods[1];
                    goodsInfo.Add(data3);
                }
                else if (goods[0] == C("GOODS_EXP"))
                {
                    // Experience is added and CheckPlayerLevelUp is applied. The level and energy
                    // from before and after are returned, with the new energy reported minus
                    // PLAYER_RAND_NUM.
                    int add_exp = intval(goods[1]);
                    RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                    RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                    PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + add_exp;
                    data3 = new JsonData();
                    data3["goods_id"] = C("GOODS_EXP");
                    data3["num"] = goods[1];
                    CheckPlayerLevelUp(PLAYER_INFO);
                    RETURN_DATA["new_level"] =  PLAYER_LEVEL;
                    RETURN_DATA["new_energy"] = intval(PLAYER_INFO["energy"]) - PLAYER_RAND_NUM;
                }
                else
                {
                    // Entries with a single field are skipped. Two fields mean star 1; three
                    // fields carry the star last, so "5001|2|3" gives two items of star 3.
                    if (goods.Length > 1)
                    {
                        string goodsId = "";
                        string goodsNum = "";
                        string goodStar = "";
                        if (goods.Length == 3)
                        {
                            goodsId = goods[0];
                            goodsNum = goods[1];
                            goodStar = goods[2];
                        }
                        else
                        {
                            goodsId = goods[0];
                            goodsNum = goods[1];
                            goodStar = "1";
                        }
                        GoodsBasic goodsBsic = GoodsListManage.Instance.getBasicGood(intval(goodsId));
                        // Ids for which getBasicGood gives null are skipped and left out of
                        // gotGoods.
                        if (goodsBsic != null)
                        {
                            data3 = new JsonData();
                            data3["goods_id"] = goodsId;
                            data3["num"] = goodsNum;
                            goodsInfo.Add(data3);
                            
                            int type = goodsBsic.type;
                            int subtype = goodsBsic.subtype;
                            // A non-material item that does not fit is sent as a system mail. The
                            // new mail id is collected in backpackIds, which later feeds the mail
                            // query.
                            if (!CheckIsMaterial(type, subtype) && !CheckPlayerBackPack(intval(goodsNum)))
                            {
                                int mailId = PushGoodsInMail(intval(C("MAIL_TYPE_SYS")),L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), goodsId + "|"+goodStar, intval(goodsNum), "", "");
                                array_push(backpackIds, mailId);
                                RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
                            }
                            else
                            {
                                // Items that fit go to the backpack. Their ids are collected in
                                // skillIds, which later feeds the returned goods list.
                                int backpackId = give_goods(goodsId + "|"+goodStar, C("IN_BACKPACK"), intval(goodsNum));
                                array_push<int>(skillIds, backpackId);
                            }

                        }
                    }
                }
            }
            // Pack 9 raises the level by up to 20 steps, capped at 100. At level 90, for example,
            // lvAdd becomes 100 - 90 = 10 steps.
            if (item.id == 9)
            {
                int itemLv=intval(PLAYER_INFO[RAND_NUM_NAME]);
                int nowLv=PLAYER_LEVEL;
                int lvAdd=nowLv+20;
                if(lvAdd>100){
                    lvAdd=100;
                }
                lvAdd=lvAdd-nowLv;
                RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                // Each step reads the level table with the offset from RAND_NUM_NAME removed. It
                // then stores level and exp with that offset added, so exp becomes the offset when
                // it is positive, otherwise 0. Energy is refilled to max plus the offset when,
                // with the offset removed, it is below max.
                for (int i = 0; i < lvAdd; i++)
                {
                    PLAYER_INFO["level"] = intval(PLAYER_INFO["level"]) + 1;
                    MPlayerLevelAndExp playerLvAndExp = EquipManager.Instance.GetMPlayerLevelAndExp(intval(PLAYER_INFO["level"]) -itemLv);
                    PLAYER_INFO["max_energy"] = playerLvAndExp.energy;
                    PLAYER_INFO["level"] = playerLvAndExp.level + itemLv;
                    PLAYER_INFO["exp"] = 0;
                    if (intval(PLAYER_INFO["exp"]) < itemLv)
                    {
                        PLAYER_INFO["exp"] = itemLv;
                    }
                    PLAYER_INFO["exp_lim"] = playerLvAndExp.exp;

                    if(intval(PLAYER_INFO["energy"])-itemLv< intval(PLAYER_INFO["max_energy"])){
                        PLAYER_INFO["energy"] = intval(PLAYER_INFO["max_energy"])+itemLv;
                    }
                    RETURN_DATA["new_level"] = PLAYER_LEVEL;
                }
                // Derived player stats are recalculated once after all level steps.
                CalculatePlayer();
            }
            else if (item.id == 14)
            {
                // Pack 14 raises VIP by one, up to 5, with the same message as a VIP top-up.
                int vip = intval(PLAYER_INFO["vip"]);
                if (vip < 5)
                {
                    vip++;
                    PLAYER_INFO["vip"] = vip;
                    CalculatePlayer();
                    string info = L("VIP_SUCCESS");
                    info=info.Replace("#", vip.ToString());
                    RETURN_DATA["info"] = info;
                }
            }

            if (backpackIds.Count > 0)
            {
                // Returns the full mail rows created for items that did not fit.
                RETURN_DATA["mail"] = getListByIds("mail", "id", backpackIds);
            }

            if (skillIds.Count > 0)
            {
                RETURN_DATA["goods"] = getPlayerGoodsList(skillIds);
            }

            RETURN_DATA["gotGoods"] = goodsInfo;

            if (data.id == 1)
            {
                // Buying pack 1 sets the xslb flag on the player row.
                PLAYER_INFO["xslb"] = 1;
            }
            // CheckOpenVip is run with the pack price, and the player is saved once after all
            // grants.
            CheckOpenVip(item.price);
            M("player").Save();
            SendPlayerInfo();

            SaveLog("ATCION_BUY_LIBAO", item.price.ToString(), goodsInfo);
        }
    }
}
