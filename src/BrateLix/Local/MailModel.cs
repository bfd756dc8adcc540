/*
 * Pays out mail awards for the mail-award command. HandleCMD routes that command to
 * GetMailGoodsAward, which picks unclaimed mails: all of them for id -1, or the one matching the
 * id. It parses each mail's award string into currency increases or backpack items, with optional
 * new skills, then marks those mails claimed. It saves the mail, player and skill tables only
 * after the whole payout. Results and errors go into the shared RETURN_DATA table, which HandleCMD
 * serializes after the handler returns. GetAllMail and GetNewMail are plain queries on the mail
 * table.
 */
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


namespace BrateLix.Local
{
    public class MailModel : BaseModle
    {

        public MailModel()
        {

        }

        /// <summary>
        /// Only the mail goods award command has a handler. Any other cmd still returns whatever
        /// RETURN_DATA holds, serialized.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {

            switch (cmd)
            {
                case NetCmdType.CCMD_GET_MAIL_GOODSAWARD:
                    GetMailGoodsAward((CCMD61001)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }

        public MData GetAllMail()
        {
            return M("mail").select();
        }

        public MData GetNewMail()
        {
            JsonData where = new JsonData();
            where["state"] = C("MAIL_NEW");
            return M("mail").where(where).select();
        }

        public void GetMailGoodsAward(CCMD61001 data)
        {
            int mailId = data.id;
            MData goodsList = new MData();
            MData mailList = M("mail");
            // An id of -1 claims every unclaimed mail; any other id targets a single mail.
            if (mailId == -1)
            {
                for (int i = 0; i < mailList.Count; i++)
                {
                    JsonData mail = mailList[i];
                    // A mail is unclaimed when its state, compared as an integer, differs from
                    // MAIL_AWAR, so any other state qualifies.
                    if (intval(mail["state"]) != intval(C("MAIL_AWAR")))
                    {
                        goodsList.Add(mail);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mailList.Count; i++)
                {
                    JsonData mail = mailList[i];

                    // Both the id and the unclaimed state must match. An already claimed or
                    // unknown id leaves goodsList empty, so nothing is paid and the response
                    // carries an empty mail list.
                    if (intval(mail["id"]) == mailId && intval(mail["state"]) != intval(C("MAIL_AWAR")))
                    {
                        goodsList.Add(mail);
                    }
                }
            }

            // backpackIds and skillIds collect the rows created during payout so their full
            // records can be returned. goodsInfo is the summary of what was granted.
            List<int> backpackIds = new List<int>();
            List<int> skillIds = new List<int>();
            MData goodsInfo = new MData();
            JsonData data3 = null;

            for (int i = 0; i < goodsList.Count; i++)
            {
                JsonData mail = goodsList[i];
                // Mails with an empty award stay in goodsList but are not marked claimed, since
                // the state update sits inside this block.
                if (!empty(mail["award"]))
                {
                    string[] divStr = explode("|", mail["award"]);
                    int goodsId = intval(divStr[0]);

                    int goodsNum = intval(divStr[1]);
                    // A count that parses to zero is raised to one, so "1|0" still gives one gold.
                    if (goodsNum == 0)
                    {
                        goodsNum = 1;
                    }
                    // Ids 1 to 4 are gold, cash, energy and love. They are added straight onto
                    // PLAYER_INFO and reported under their GOODS_* constants instead of the
                    // numeric id.
                    if (goodsId == 1)
                    {
                        PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + goodsNum;

                        data3 = new JsonData();
                        data3["goods_id"] = C("GOODS_GOLD");
                        data3["num"] = goodsNum;
                        goodsInfo.Add(data3);

                    }
                    else if (goodsId == 2)
                    {
                        PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + goodsNum;

                        data3 = new JsonData();
                        data3["goods_id"] = C("GOODS_CASH");
                        data3["num"] = goodsNum;
                        goodsInfo.Add(data3);
                    }
                    else if (goodsId == 3)
                    {
                        PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + goodsNum;

                        data3 = new JsonData();
                        data3["goods_id"] = C("GOODS_POWER");
                        data3["num"] = goodsNum;
                        goodsInfo.Add(data3);
                    }
                    else if (goodsId == 4)
                    {
						PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + goodsNum;

                        data3 = new JsonData();
                        data3["goods_id"] = C("GOODS_LOVE");
                        data3["num"] = goodsNum;
                        goodsInfo.Add(data3);
                    }
                    else
                    {
                        // For item awards the second field is the star and the third is the count.
                        // For example, "1001|3|2" yields two items of star 3.
                        goodsNum = intval(divStr[2]);
                        int star = intval(divStr[1]);
                        if (goodsNum == 0)
                        {
                            goodsNum = 1;
                        }
                        //  物品
                        GoodsBasic goods = GoodsListManage.Instance.getBasicGood(intval(goodsId));
                        // Materials skip the space check; other items must pass
                        // CheckPlayerBackPack for the whole count.
                        if (!CheckIsMaterial(goods.type, goods.subtype) && !CheckPlayerBackPack(goodsNum))
                        {
                            // If nothing has been granted yet, the call ends with a backpack-full
                            // error before any table is saved or marked.
                            if (goodsInfo.Count == 0)
                            {
                                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                                return;
                            }
                            // Drops this mail and every later one from goodsList, so the returned
                            // mail list keeps only the entries before the one that did not fit.
                            while (goodsList.Count > i)
                            {
                                goodsList.Remove(goodsList[i]);
                            }
                            // The break leaves the remaining mails in their unclaimed state, so
                            // they can be claimed on a later call.
                            break;
                        }

                        data3 = new JsonData();
                        data3["goods_id"] = goodsId;
                        data3["num"] = goodsNum;
                        goodsInfo.Add(data3);


                        long skill = intval(mail["skill"]);
                        // Items are given one at a time, so a count of 2 makes two give_goods
                        // calls. When the mail has a skill, each copy gets its own new level-1
                        // skill row, whose id is passed to give_goods.
                        for (int j = 0; j < goodsNum; j++)
                        {
                            int skillId = 0;
                            if (skill != 0)
                            {
                                skillId = addPlayerSkill(PLAYER_ID, (int)skill, 1, 0);
                                array_push<int>(skillIds, skillId);
                            }

                            int backpackId = give_goods(goodsId + "|" + star, C("IN_BACKPACK"), 1, skillId);
                            // Only positive backpack ids are kept for the returned goods list.
                            if (backpackId > 0)
                            {
                                array_push<int>(backpackIds, backpackId);
                            }
                        }
                    }

                    // Setting the claimed state with a claim time is what keeps this mail from
                    // being paid again.
                    mail["state"] = C("MAIL_AWAR");
                    mail["gottime"] = time();
                    mailList.Remove(mail);
                }
            }



            // Saves happen only after the loop, so the early backpack-full return leaves stored
            // tables unchanged. The skill table is saved only when skills were created.
            M("mail").Save();
            M("player").Save();
            if (skillIds.Count > 0)
            {
                M("skill").Save();
            }

            string[] task = { "goods" };
            RETURN_DATA["task"] = CheckTask(task);

            // The success text is set only when items reached the backpack; claims of currency
            // alone return no info text.
            if (backpackIds.Count > 0)
            {
                RETURN_DATA["goods"] = getPlayerGoodsList(backpackIds);
                RETURN_DATA["info"] = L("MAIL_GET_GOODS_SUCCESS");
            }

            if (skillIds.Count > 0)
            {
                RETURN_DATA["skills"] = getPlayerSkillList(skillIds);
            }

            // The returned mail list is goodsList, trimmed if the payout stopped early.
            RETURN_DATA["mail"] = goodsList;
            // 玩家基本信息
            SendPlayerInfo();
            RETURN_DATA["gotGoods"] = goodsInfo;
            SaveLog("ACTION_MAIL_GET_AWARD", goodsInfo);
        }

    }
}
