/*
 * Manages the monthly check-in calendar and its rewards. HandleCMD sends command S61000 to
 * DoCheckIn and then serializes RETURN_DATA. GetDialyCheckInfo builds the current month's calendar
 * from the DialyCheckManager config, compares it with the player's player_dialycheck records and
 * marks each day as unsigned, next to claim or signed. DoCheckIn accepts only the day marked next
 * to claim and refuses a second check-in on the same calendar day. It grants the reward scaled by
 * a VIP multiplier, stores the record, and returns the reward with a refreshed calendar.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.DialyCheck;
using BralaVio.FightCorpse.VO.Role;
using BrateLix.Common;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Net.Command.ClientCMD;

namespace BrateLix.Local
{
    public class DialyCheckModel : BaseModle
    {
        public DialyCheckModel()
        {
        }

        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd) 
            {
                case (int)CMD.S61000:
                    DoCheckIn((CCMD61000)data);
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }
		

        /// <summary>
        /// 获取玩家的签到信息
        /// </summary>
        public JsonData GetDialyCheckInfo()
        {
            int currYear = DateTime.Now.Year;//将要读取的年份
            int currMonth = DateTime.Now.Month;//将要读取的月份
            int toDay = DateTime.Now.Day;//当天的日期
            //遍历所有月签到数据
            MData dialyCheckList = new MData();
            foreach (BasicDialyCheckVO vo in DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                if (vo.year == currYear && vo.month == currMonth)
                {
                    //格式化物品信息
                    JsonData item = new JsonData();
                    item["year"] = currYear;
                    item["month"] = currMonth;
                    item["day"] = vo.day;

                    // vo.goods must hold "id|count": the part before the first '|' is the reward
                    // id and the next part its amount.
                    string[] goodStr = explode("|", vo.goods);
                    item["goods"] = goodStr[0];
                    item["num"] = goodStr[1];
                    // The id joins year, month and day as digits with no separator or padding. The
                    // status loop and DoCheckIn rebuild it the same way, so all three must stay in
                    // step.
                    item["id"] = string.Empty + item["year"] + item["month"] + item["day"];
                    dialyCheckList.Add(item);
                }
            }

            //玩家签到信息和状态
            JsonData where = new JsonData();
            where["year"] = currYear;
            where["month"] = currMonth;
            MData data = M("player_dialycheck").where(where).select();
            //已签到日期映射表(从签到表获取)
            //用于快速查找获取签到状态
            List<string> signedDateMap = new List<string>();
            //已签到的天数
            int signedDay = data.Count;
            bool checkedByToday = false;
            for (int i = 0; i < data.Count; i++)
            {
                JsonData signItem = data[i];
                //记录已签到数据，用于判断状态
                this.array_push(signedDateMap, string.Empty + signItem["year"] + signItem["month"] + signItem["day"]);
                //判断当天是否已经签到
                if (intval(signItem["check_time"]) == toDay)
                {
                    checkedByToday = true;
                }
            }

            //遍历当月数据，给每个签到数据标记出签到状态
            //状态0未签到，1：待签到，2：已签到
            int count = 0;
            // count is the entry's position and includes signed entries, so the unsigned entry
            // whose position equals signedDay becomes claimable. Example: with 3 records and none
            // made today, an unsigned entry at index 3 gets status 1. If today is already signed,
            // no entry gets status 1.
            for (int i = 0; i < dialyCheckList.Count; i++)
            {
                JsonData item = dialyCheckList[i];
                string checkStr = string.Empty + item["year"] + item["month"] + item["day"];
                if (signedDateMap.Contains(checkStr))
                {
                    item["status"] = 2;
                }
                else
                {
                    //当天没有签到时，下一个待签日期标记为状态1
                    if (!checkedByToday && count == signedDay)
                    {
                        item["status"] = 1;
                    }
                    else
                    {                        
                        item["status"] = 0;
                    }
                }
                count++;
            }

            //签到数据转成JSON格式
            JsonData dialycheckJson = new JsonData();
            // totalday is the number of this month's check-in records.
            dialycheckJson["totalday"] = signedDay;//当月签到
            dialycheckJson["month"] = currMonth;
            dialycheckJson["list"] = dialyCheckList;
            return dialycheckJson;
        }

        /// <summary>
        /// 玩家签到操作
        /// </summary>
        /// <param name="data">Data.</param>
        public void DoCheckIn(CCMD61000 data)
        {
            string id = data.id.ToString();
            //默认为空
            JsonData dialycheckItem = null;

            foreach (BasicDialyCheckVO vo in DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                string checkStr = string.Empty + vo.year + vo.month + vo.day;
                // Only an entry in the current month can match; if several match, the last one
                // found is used.
                if (checkStr == id && vo.year == DateTime.Now.Year && vo.month == DateTime.Now.Month)
                {
                    dialycheckItem = new JsonData();
                    dialycheckItem["year"] = vo.year;
                    dialycheckItem["month"] = vo.month;
                    dialycheckItem["day"] = vo.day;
                    string[] goodStr = explode("|", vo.goods);
                    dialycheckItem["goods"] = goodStr[0];
                    dialycheckItem["num"] = goodStr[1];
                    dialycheckItem["id"] = checkStr;
                }
            }

            int currYear = DateTime.Now.Year;//将要读取的年份
            int currMonth = DateTime.Now.Month;//将要读取的月份
            int toDay = DateTime.Now.Day;//当天的日期
            //玩家当天的签到
            MData data2 = M("player_dialycheck");
            // This loop takes the model without a where filter and tests year, month and
            // check_time in code.
            for (int i = 0; i < data2.Count; i++)
            {
                JsonData item = data2[i];
                if (intval(item["year"]) == currYear && intval(item["month"]) == currMonth && intval(item["check_time"]) == toDay)
                {
                    RETURN_DATA["error"] = L("DIALY_CHECK_ERROR1");
                    return;
                }
            }

            //只能领取当月状态为待签到(1)的日期
            bool claimable = false;
            // Reuses the status rules of GetDialyCheckInfo, so only the single entry marked 1 can
            // be claimed. Skipping ahead and signing an earlier missed day are both refused.
            JsonData checkList = GetDialyCheckInfo()["list"];
            for (int i = 0; i < checkList.Count; i++)
            {
                JsonData checkItem = checkList[i];
                if (checkItem["id"].ToString() == id && intval(checkItem["status"]) == 1)
                {
                    claimable = true;
                    break;
                }
            }
            if (dialycheckItem == null || !claimable)
            {
                RETURN_DATA["error"] = L("DIALY_CHECK_ERROR1");
                return;
            }

            int multiple = 1;//默认签到奖励倍数
            //判断玩家是否需要增加签到奖励
            int vip = intval(PLAYER_INFO["vip"]);
            VIPVO vipVO = EquipManager.Instance.GetVIPVO(vip); 
            if (vipVO != null)
            {
                // dailycheck is a percentage rounded up: 150 gives ceil(1.5) = 2, 100 gives 1, and
                // 0 gives 0, which makes the granted amount 0. With no VIP entry the multiplier
                // stays 1.
                multiple = Mathf.CeilToInt(multiple * (vipVO.dailycheck / 100f));
            }

            int goods = intval(dialycheckItem["goods"]);//签到物品
            int num = intval(dialycheckItem["num"]) * multiple;//签到数量
            List<int> goodsIDList = new List<int>();
            //获取物品奖励信息(物品信息JSON格式字符串)
            MData getGoodsInfo = new MData();
            JsonData dataItem = null;
            GoodsBasic goodsBasic = null;
            // Ids above 10 are items. 1 to 4 are gold, cash, energy and love added straight to
            // PLAYER_INFO, and energy and love add nothing to getGoodsInfo. Ids 0 and 5 to 10
            // grant nothing, but the check-in is still recorded.
            if (goods > 10)
            {
                //物品类物品(普通物品、装备、刻印)
                goodsBasic = GoodsListManage.Instance.getBasicGood(intval(goods));
                // Materials skip the space check. On failure the method returns before any reward
                // or record is written.
                if (!CheckIsMaterial(goodsBasic.type, goodsBasic.subtype) && !CheckPlayerBackPack(num))
                {
                    //背包不足
                    RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                    return;
                }
                int goodsUID = give_goods(goods.ToString(), C("IN_BACKPACK"), num);
                this.array_push(goodsIDList, goodsUID);
                dataItem = new JsonData();
                dataItem["goods_id"] = goods;
                dataItem["num"] = num;
                getGoodsInfo.Add(dataItem);
            }
            else if (goods == 1)
            {
                //金币
                PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + num;
                dataItem = new JsonData();
                dataItem["goods_id"] = C("GOODS_GOLD");
                dataItem["num"] = num;
                getGoodsInfo.Add(dataItem);
            }
            else if (goods == 2)
            {
                //钻石
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + num;
                dataItem = new JsonData();
                dataItem["goods_id"] = C("GOODS_CASH");
                dataItem["num"] = num;
                getGoodsInfo.Add(dataItem);
            }
            else if (goods == 3)
            {
                //精力
                PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + num;
            }
            else if (goods == 4)
            {
                //友情值
                PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + num;
            }

            //添加签到记录
            JsonData insertData = new JsonData();
            insertData["player_id"] = PLAYER_ID;
            insertData["year"] = dialycheckItem["year"];
            insertData["month"] = dialycheckItem["month"];
            insertData["day"] = dialycheckItem["day"];
            // The next same-day test reads check_time, while year, month and day identify the
            // config entry claimed.
            insertData["check_time"] = toDay;
            M("player_dialycheck").AddData(insertData);
            MData data1 = M("player_dialycheck");
            data1.Save();
            //返回领取的物品信息
            RETURN_DATA["gotGoods"] = getGoodsInfo;
            //返回玩家签到数据
            RETURN_DATA["dialycheck"] = GetDialyCheckInfo();
            // The goods list and task check run only when an item went to the backpack.
            if (goodsIDList.Count > 0)
            {
                //将物品返回客户端
                RETURN_DATA["goods"] = getPlayerGoodsList(goodsIDList); //刷新玩家物品列表
                //刷新玩家任务列表
                string[] taskFlags = new string[] { "goods" };
                RETURN_DATA["task"] = CheckTask(taskFlags);
            }
            //同步玩家数据
            SendPlayerInfo();
            M("player").Save();
            //记录日志
            SaveLog("ACTION_DIALY_CHECK", getGoodsInfo);
        }
    }
}
