/*
 * Runs the in-game shop. ShopGoods lists shop entries still under their purchase limit,
 * CashShopGoods lists the cash top-up entries, and BuyShopGoods handles the buy command. A
 * purchase checks backpack room and charges gold, honour or cash by the entry's type. It then
 * refills energy, queues the buy command on the network, or gives one item to the backpack.
 * Purchase counts per entry live in the shop_limit table: CheckBuyLimt reads them, and
 * BuyShopGoods increments them and returns a refreshed list.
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
using BrateLix.Scene.Shop.Vo;


namespace BrateLix.Local
{
    public class ShopModel : BaseModle
    {

        public ShopModel()
        {

        }

        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case NetCmdType.CCMD_SHOP_BUY:
                    BuyShopGoods((CCMD15019)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }

        public MData ShopGoods()
        {
            MData shop = new MData();
            foreach (ShopGoodsVo info in ShopManager.Instance.ShopGoodsVoDic.Values)
            {
                // Entries that have reached their limit are left out of the list.
                if (CheckBuyLimt(info))
                { 
                    JsonData obj = new JsonData();
                    obj["id"] = info.id;
                    obj["type"] = info.type;
                    obj["goods_id"] = info.goods_id;
                    obj["star"] = info.star;
                    obj["price"] = info.price;
                    obj["honour"] = info.honour;
                    obj["gold"] = info.gold;
                    obj["payid"] = info.payid;
                    obj["xs_price"] = info.xs_price;
                    // Sale start and end times are sent as 0 rather than read from the entry.
                    obj["xs_start_time"] = 0;
                    obj["xs_end_time"] = 0;
                    obj["limit_num"] = info.limit_num;
                    obj["limit_day"] = info.limit_day;
                    obj["isShow"] = info.isShow;

                    shop.Add(obj);
                }
            }

            return shop;
        }



        /// <summary>
        /// Entries with limit_num of 0 or less have no limit. Otherwise the shop_limit row with the
        /// same id holds the count bought, and no row means none bought. For example, a limit of 3
        /// with num 3 returns false.
        /// </summary>
        public bool CheckBuyLimt(ShopGoodsVo shopGoodsInfo)
        {
            if (shopGoodsInfo.limit_num > 0)
            {
                JsonData where = new JsonData();
                where["id"] = shopGoodsInfo.id;
                JsonData data = M("shop_limit").where(where).find();
                if (data != null && intval(data["num"]) >= shopGoodsInfo.limit_num)
                {
                    return false;
                }
            }

            return true;
        }

        public MData CashShopGoods()
        {
            MData shop = new MData();
            foreach (CashShopVO info in ShopManager.Instance.CashShopVODic.Values)
            {
                JsonData obj = new JsonData();
                obj["id"] = info.id;
                obj["cash"] = info.cash;
                obj["first_present"] = info.first_present;
                obj["present"] = info.present;
                obj["limitbuy"] = info.limitbuy;
                obj["recommond"] = info.recommond;
                obj["icon"] = info.icon;
                obj["dec"] = info.dec;
                // LitJson's JsonData takes int, long, double, bool and string values, so the price
                // is converted to double.
                obj["price"] = (double)info.price;
                obj["identifier"] = info.identifier;
                

                shop.Add(obj);
            }

            return shop;
        }

        public void BuyShopGoods(CCMD15019 data)
        {
            int id = data.id;
            ShopGoodsVo shopGoodsInfo = ShopManager.Instance.ShopGoodsVoDic[id];

            int type = shopGoodsInfo.type;
            int goodsId = shopGoodsInfo.goods_id;
            int star = shopGoodsInfo.star;
            List<int> backpackIds = new List<int>();

            string costInfo = string.Empty;
            // Goods ids above 10 need one free backpack space before anything is charged; lower
            // ids skip this check.
            if (goodsId > 10 && !CheckPlayerBackPack(1))
            {
                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                SaveLog("ATCION_SHOP_BUY", "失败：" + L("BACKPACK_IS_FULL"));
                return;
            }

            if (!empty(shopGoodsInfo))
            {

                int consume = 0;

                


                // Type 3 pays in gold, type 1 in honour and type 2 in cash, each deducting price
                // after its balance check. Any other type is charged nothing.
                if (type == 3)  // 金币
                {
                    consume = shopGoodsInfo.price;

                    if (!CheckPlayerGold(consume))
                    {
                        RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                        SaveLog("ATCION_SHOP_BUY", "失败：" + L("GOLD_NOT_ENOUGH"));
                        return;
                    }
                    costInfo = "金币:" + consume;
                    CostPlayerGold(consume);
                }

                if (type == 1)      // 声望
                {
                    consume = shopGoodsInfo.price;

                    if (!CheckPlayerHonour(consume))
                    {
                        RETURN_DATA["error"] = L("HONOUR_NOT_ENOUGH");
                        SaveLog("ATCION_SHOP_BUY", "失败：" + L("HONOUR_NOT_ENOUGH"));
                        return;
                    }
                    costInfo = "荣誉:" + consume;
                    CostPlayerHonour(consume);
                }
                else if (type == 2) // 钻石
                {
                    consume = shopGoodsInfo.price;

                    if (!CheckPlayerCash(consume))
                    {
                        RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                        SaveLog("ATCION_SHOP_BUY", "失败：" + L("CASH_NOT_ENOUGH"));
                        return;
                    }
                    costInfo = "钻石:" + consume;
                    CostPlayerCash(consume);
                }

                // Stars below 1 are raised to 1 for the item string.
                if (star < 1)
                {
                    star = 1;
                }
                // The energy goods id adds max_energy to current energy; for example, 30 with a
                // max of 100 becomes 130.
                if (goodsId == intval(C("ENERGY_GOODS_ID")))
                {
                    int energy = intval(PLAYER_INFO["energy"]);
                    energy += intval(PLAYER_INFO["max_energy"]);
                    PLAYER_INFO["energy"] = energy;
                    energy -= intval(PLAYER_INFO["energy"]);

                    RETURN_DATA["info"] = L("BUY_ENERGY_SUCCESS") + energy;
                }
                else if (goodsId == intval(C("AP_GOODS_ID")))
                {
                    // The AP goods id builds a new buy command with the same id and type and
                    // queues it on NetManager, after the local cost was charged.
                    CCMD15019 tempData=new CCMD15019();
                    tempData.type=type;
                    tempData.id= data.id;
                     NetManager.Instance.PushSendNetData(NetCmdType.CCMD_SHOP_BUY, tempData);
                }
                else
                {
                    GoodsBasic goods = GoodsListManage.Instance.getBasicGood(intval(goodsId));
                    // Non-material items must pass a one-space backpack check here; materials skip
                    // it.
                    if (!CheckIsMaterial(goods.type, goods.subtype) && !CheckPlayerBackPack(1))
                    {
                        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                        return;
                    }

                    // The item goes in as id|star with a count of one.
                    int backpackId = give_goods(goodsId.ToString() + "|" + star, C("IN_BACKPACK"), 1);
                    array_push(backpackIds, backpackId);


                    RETURN_DATA["goods"] = getPlayerGoodsList(backpackIds);
                    RETURN_DATA["info"] = L("BUY_GOODS_SUCCESS");
                }
                // Honour purchases report the rongyuduihuan task tag; all other types report
                // shangchenggoumai.
                if (type == 1)
                {
                    string[] task = { "goods", "rongyuduihuan" };
                    RETURN_DATA["task"] = CheckTask(task);
                }
                else
                {
                    string[] task = { "goods", "shangchenggoumai" };
                    RETURN_DATA["task"] = CheckTask(task);
                }

                // The purchase is logged and the player saved before the limit count is updated.
                SaveLog("ATCION_SHOP_BUY", "花费," + costInfo, backpackIds);
                SendPlayerInfo();
                M("player").Save();

                // For limited entries, the shop_limit row for this id is created with num 1 or
                // incremented. The refreshed ShopGoods list is then returned so an entry at its
                // limit drops out.
                if (shopGoodsInfo.limit_num > 0)
                {
                    JsonData where = new JsonData();
                    where["id"] = shopGoodsInfo.id;
                    JsonData data2 = M("shop_limit").where(where).find();
                    if (data2 == null)
                    {

                        JsonData insertLimt = new JsonData();
                        insertLimt["id"] = shopGoodsInfo.id;
                        insertLimt["num"] = 1;
                        M("shop_limit").AddData(insertLimt);
                    }
                    else
                    {
                        data2["num"] = intval(data2["num"]) + 1;
                    }
                    M("shop_limit").Save();

                    RETURN_DATA["shop"] = ShopGoods();
                }


            }
        }
    }
}
