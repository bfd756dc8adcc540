/*
 * Keeps the player's task rows in the "player_task" table in step with the TaskManager definitions
 * and serves the task commands. InitTask seeds a new player with the tasks that have no
 * prerequisite. ResetTask runs at the start of every GetAllTaskInfo call: it drops expired daily
 * rows, recreates the daily set, unlocks follow-up tasks whose prerequisite is past TASK_FINISH,
 * and then lets CheckTaskBefore mark tasks that the current goods, skills or map stars already
 * satisfy. HandleCMD routes the award and read commands, and each handler writes its reply into
 * the shared RETURN_DATA table, which HandleCMD serializes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Globalization;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;

namespace BrateLix.Local
{
    public class TaskModel : BaseModle
    {
        public TaskModel()
        {

        }

        /// <summary>
        /// Dispatches by command number. 15607 is accepted but does nothing, and an unknown number
        /// falls through, so in both cases the reply is whatever RETURN_DATA already holds.
        /// </summary>
        public override string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                case 15607:
                    break;
                case 15608:
                    GetTaskAward((CCMD15608)data);
                    break;
                case 15609:
                    ReadTask((CCMD15609)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// Seeds the list with every definition whose beforetask is 0. Type 1 tasks get an end_time
        /// of today at 00:00:01, so the next day's ResetTask finds them expired. The rest keep
        /// end_time 0 from MakeNewTask and never expire. All rows are added before the single Save
        /// at the end.
        /// </summary>
        public void InitTask()
        {
            Dictionary<int, TaskVO> allTaskDic = TaskManager.Instance.TaskDic;
            List<TaskVO> allTask = new List<TaskVO>();

            foreach (TaskVO item in allTaskDic.Values)
            {
                if (item.beforetask == 0) allTask.Add(item);
            }

            // Pins the clock to 00:00:01 of the current day: any moment on a given day yields that
            // same day's 00:00:01.
            string date = string.Format("{0:yyyy-MM-dd 00:00:01}", DateTime.Now);
            string[] formats = { "yyyy-MM-dd HH:mm:ss" };
            DateTime dateTime = DateTime.ParseExact(date, formats, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.AllowInnerWhite);
            long end_time = time(dateTime);

            foreach (TaskVO task in allTask)
            {
                JsonData jd = MakeNewTask(task);
                if (task.type == 1)
                {
                    jd["end_time"] = end_time;
                    jd["state"] = intval(C("TASK_READ"));
                }
                else
                {
                    jd["state"] = C("TASK_NEW");
                }
                jd["num"] = 0;
                M("player_task").AddData(jd);
            }

            M("player_task").Save();
        }

        public JsonData GetAllTaskInfo()
        {
            return GetAllTaskInfo(null);
        }

        /// <summary>
        /// Runs ResetTask first so the list reflects expiry and unlocks. It then returns the given
        /// row, if any, at the front, followed by every row not yet in TASK_AWARD. GetTaskAward
        /// passes the just-claimed task here, so that task is still reported once even though its
        /// TASK_AWARD state keeps it out of the loop.
        /// </summary>
        public MData GetAllTaskInfo(JsonData taskInfo)
        {
            ResetTask();
            MData tasks = new MData();
            if (taskInfo != null)
            {
                tasks.AddData(taskInfo);
            }
            MData task_list = M("player_task");
            for (int i = 0; i < task_list.Count; i++)
            {
                JsonData task = task_list[i];
                if (intval(task["state"]) != intval(C("TASK_AWARD")))
                {
                    tasks.AddData(task_list[i]);
                }
            }
            return tasks;
        }

        /// <summary>
        /// Builds a fresh row from a definition. The condition string is split on "|", its first
        /// segment becomes op, and total_num is taken from the segment that holds the target count
        /// for that op. For example "kill|a|5" gives total_num "5", and a goods condition takes its
        /// sixth segment. An op not listed keeps total_num 0. Callers overwrite state and end_time
        /// as needed.
        /// </summary>
        private JsonData MakeNewTask(TaskVO task)
        {
            JsonData data = new JsonData();
            data["id"] = GetAutoId("player_task");
            data["player_id"] = PLAYER_ID;
            data["task_id"] = task.task_id;
            data["end_time"] = 0;
            data["state"] = intval(C("TASK_READ"));
            data["num"] = 0;
            data["total_num"] = 0;
            string[] condition = explode("|", task.condition);
            data["op"] = condition[0];
            switch (condition[0])
            {
                case "guanka":
                case "qianghua":
                case "jineng":
                case "chouka":
                case "youqingzhi":
                case "jingjichang":
                case "wuxiantiaozhan":
                case "damo":
                case "nenglitisheng":
                case "haoyouzhandou":
                case "jingjichangliansheng":
                case "hecheng":
                case "shangchenggoumai":
                case "rongyuduihuan":
                case "jinengdengji":
                case "wanmeitongguan":
                case "shilianchou":
                case "haoyourenshu":
                case "qianghuadengji":
                case "zhuangbeifenjie":
                    data["total_num"] = condition[1];
                    break;
                case "wanchengquyu":
                    data["total_num"] = "1";
                    break;
                case "damopinzhi":
                    data["total_num"] = "1";
                    break;
                case "goods":
                    data["total_num"] = condition[5];
                    break;
                case "kill":
                    // A kill condition with fewer than three segments has no count, so the task id
                    // is logged and total_num stays 0.
                    if (condition.Length > 2)
                    {
                        data["total_num"] = condition[2];
                    }
                    else
                    {
                        UnityEngine.Debug.Log("task_id:" + task.task_id);
                        data["total_num"] = 0;
                    }
                    break;
                case "paiming":
                    data["total_num"] = 1;
                    break;
            }
            data["award"] = task.award;
            data["condition"] = task.condition;

            return data;
        }

        /// <summary>
        /// Brings the list up to date in three passes: expire daily rows, recreate the daily set if
        /// any expired, then add follow-up tasks whose prerequisite is done. CheckTaskBefore runs
        /// only when one of these passes added or removed a row.
        /// </summary>
        public void ResetTask()
        {
            // Today's midnight is the cut-off. A daily row created yesterday carries yesterday's
            // 00:00:01 and is removed. One created today carries today's 00:00:01, which is later
            // than this value, so it stays.
            long now = unix_time("{0:yyyy-MM-dd 00:00:00}", DateTime.Now);
            bool reset = false;
            bool reset_daily = false;
            MData task_list = M("player_task");
            for (int i = 0; i < task_list.Count; i++)
            {
                JsonData task = task_list[i];
                long end_time = intval(task["end_time"]);
                if (end_time > 0 && end_time < now)
                {
                    ((IList)task_list).RemoveAt(i);
                    // Stepping i back after RemoveAt keeps the row that slid into position i from
                    // being skipped.
                    i--;
                    reset_daily = true;
                    reset = true;
                }
            }

            Dictionary<int, TaskVO> allTaskDic = TaskManager.Instance.TaskDic;
            List<TaskVO> dailyTask = new List<TaskVO>();
            // The daily set is rebuilt only when at least one expired row was removed. Every type
            // 1 definition is then added again, not just the ones that expired.
            if (reset_daily)
            {
                foreach (TaskVO item in allTaskDic.Values)
                {
                    if (item.type == 1)
                    {
                        dailyTask.Add(item);
                    }
                }
                long end_time = unix_time("{0:yyyy-MM-dd 00:00:01}", DateTime.Now);
                foreach (TaskVO task in dailyTask)
                {
                    JsonData jd = MakeNewTask(task);
                    jd["end_time"] = end_time;
                    jd["state"] = intval(C("TASK_READ"));
                    M("player_task").AddData(jd);
                    reset = true;
                }
            }
            // The held ids and the finished ids are collected after the daily rebuild. A
            // definition is unlocked only when its id is not held yet, which prevents duplicates,
            // and its beforetask is among the rows whose state is above TASK_FINISH.
            List<int> have = new List<int>();
            for (int i = 0; i < task_list.Count; i++)
            {
                JsonData task = task_list[i];
                array_push(have, intval(task["task_id"]));
            }
            List<int> finish = new List<int>();
            for (int i = 0; i < task_list.Count; i++)
            {
                JsonData task = task_list[i];
                if (intval(task["state"]) > intval(C("TASK_FINISH")))
                {
                    array_push(finish, intval(task["task_id"]));
                }
            }
            // dailyTask is reused to hold the unlocked follow-up definitions. They start in
            // TASK_NEW with the end_time of 0 set by MakeNewTask.
            dailyTask.Clear();
            foreach (TaskVO task in allTaskDic.Values)
            {
                if (!have.Contains(task.task_id) && finish.Contains(task.beforetask))
                {
                    dailyTask.Add(task);
                }
            }
            foreach (TaskVO task in dailyTask)
            {
                JsonData jd = MakeNewTask(task);
                jd["state"] = intval(C("TASK_NEW"));
                M("player_task").AddData(jd);
                reset = true;
            }
            // ResetTask itself does not save the rows it adds. CheckTaskBefore calls Save only
            // when it marks some task finished.
            if (reset)
            {
                CheckTaskBefore();
            }
        }

        /// <summary>
        /// Checks every row below TASK_FINISH against the current goods, skill and map tables and
        /// marks a satisfied task TASK_FINISH. The condition is read from the TaskManager
        /// definition rather than from the copy stored on the row. The table is saved once at the
        /// end, and only if some task was marked finished.
        /// </summary>
        private void CheckTaskBefore()
        {
            MData tasks = M("player_task");
            List<JsonData> waitTasks = new List<JsonData>();
            for (int i = 0; i < tasks.Count; i++)
            {
                JsonData task = tasks[i];
                if (intval(task["state"]) < intval(C("TASK_FINISH")))
                {
                    waitTasks.Add(task);
                }
            }
            bool saved = false;
            MData data = null;
            foreach (JsonData task in waitTasks)
            {
                TaskVO info = TaskManager.Instance.GetTaskVO(intval(task["task_id"]));
                string[] condition = explode("|", info.condition);
                JsonData save_ids = new JsonData();
                save_ids["state"] = task["state"];
                switch (condition[0])
                {
                    case "damopinzhi":
                        data = M("goods");
                        for (int i = 0; i < data.Count; i++)
                        {
                            JsonData goods = data[i];
                            if (intval(goods["quality"]) >= intval(condition[1]))
                            {
                                task["num"] = 1;
                                task["state"] = C("TASK_FINISH");
                                saved = true;
                                // Leaves only the scan loop, since one qualifying row is enough.
                                // The break that follows then leaves the switch.
                                break;
                            }
                        }
                        break;
                    case "jinengdengji":
                        data = M("palyer_skill");
                        for (int i = 0; i < data.Count; i++)
                        {
                            JsonData skill = data[i];
                            if (intval(skill["acttype"]) == intval(condition[1]) && intval(skill["level"]) >= intval(condition[2]))
                            {
                                task["num"] = 1;
                                task["state"] = C("TASK_FINISH");
                                saved = true;
                                break;
                            }
                        }
                        break;
                    case "wanmeitongguan":
                        data = M("player_map");
                        for (int i = 0; i < data.Count; i++)
                        {
                            JsonData city = data[i];
                            if (intval(city["city_id"]) == intval(condition[1]))
                            {
                                if (intval(city["star_1"]) >= 3 && intval(city["star_2"]) >= 3 && intval(city["star_3"]) >= 3)
                                {
                                    task["num"] = 1;
                                    task["state"] = C("TASK_FINISH");
                                    saved = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case "goods":
                        //"goods|type|subtype|goodsid|star|num"
                        JsonData wheres = new JsonData();
                        // The filter narrows by what the condition supplies: type and subtype when
                        // both are positive, type alone when subtype is 0, otherwise the specific
                        // goods_id. Star is added in every case. For example "goods|2|0|0|3|5"
                        // filters on type 2 and star 3, and the task finishes once at least 5
                        // matching goods exist.
                        if (intval(condition[1]) > 0 && intval(condition[2]) > 0)
                        {
                            wheres["type"] = condition[1];
                            wheres["subtype"] = condition[2];
                            wheres["star"] = condition[4];
                        }
                        else if (intval(condition[1]) > 0 && intval(condition[2]) == 0)
                        {
                            wheres["type"] = condition[1];
                            wheres["star"] = condition[4];
                        }
                        else
                        {
                            wheres["goods_id"] = condition[3];
                            wheres["star"] = condition[4];
                        }

                        if (intval(condition[4]) == 0) wheres["star"] = null;
                        MData goodsList = M("goods").where(wheres).select();
                        // num records the current count even when the target is not reached, so
                        // progress shows on unfinished tasks.
                        task["num"] = goodsList.Count;
                        if (goodsList.Count >= intval(condition[5]))
                        {
                            task["state"] = C("TASK_FINISH");
                            saved = true;
                        }
                        break;
                    case "qianghuadengji":
                        data = M("goods");
                        for (int i = 0; i < data.Count; i++)
                        {
                            JsonData goods = data[i];
                            // Here the level threshold is the first segment, and type and subtype
                            // are the second and third, which is a different order from the goods
                            // condition.
                            if (intval(goods["type"]) == intval(condition[2]) && intval(goods["subtype"]) == intval(condition[3]) && intval(goods["level"]) >= intval(condition[1]))
                            {
                                task["num"] = 1;
                                task["state"] = C("TASK_FINISH");
                                saved = true;
                                break;
                            }
                        }
                        break;
                    case "haoyourenshu":
                        break;
                }
            }
            if (saved)
            {
                M("player_task").Save();
            }
        }

        /// <summary>
        /// Matches on the row's own id, not on task_id, and sets each listed row to TASK_READ
        /// whatever its current state. The table is saved even when nothing matched.
        /// </summary>
        public void ReadTask(CCMD15609 data)
        {
            List<int> task_ids = data.task_ids;
            MData tasks = M("player_task");

            for (int i = 0; i < tasks.Count; i++)
            {
                JsonData task = tasks[i];
                if (task_ids.Contains(intval(task["id"])))
                {
                    task["state"] = C("TASK_READ");
                }
            }
            M("player_task").Save();
        }

        /// <summary>
        /// Claims the rewards of one finished row. The command's task_id is matched against the row
        /// id; a row not in TASK_FINISH is not found, so nothing changes and no reply fields are
        /// set. Award strings are comma-separated entries of "|"-separated parts. For example
        /// "cash|100,goods|2001|3" grants 100 cash and three of goods 2001 at level "0".
        /// </summary>
        public void GetTaskAward(CCMD15608 data)
        {
            try
            {
                int task_id = data.task_id;
                MData gotGoods = new BrateLix.Local.DB.MData();
                JsonData goods;

                JsonData where = new JsonData();
                where["id"] = task_id;
                where["state"] = C("TASK_FINISH");

                JsonData task = M("player_task").where(where).find();
                if (task != null)
                {
                    // This first pass checks space for every non-material goods award before
                    // anything is granted, so a full backpack aborts the claim up front. The count
                    // is taken from the last segment, which fits both goods forms.
                    string[] awards = explode(",", task["award"]);
                    foreach (string item in awards)
                    {
                        string[] award = explode("|", item);
                        if (award[0] == "goods")
                        {
                            GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(intval(award[1]));
                            if (!CheckIsMaterial(goodsBasic.type, goodsBasic.subtype) && !CheckPlayerBackPack(intval(award[award.Length - 1])))
                            {
                                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                                return;
                            }
                        }
                    }
                    foreach (string item in awards)
                    {
                        string[] award = explode("|", item);
                        if (award[0] == "cash")
                        {
                            PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + intval(award[1]);

                            goods = new JsonData();
                            goods["goods_id"] = C("GOODS_CASH");
                            goods["num"] = award[1];
                            gotGoods.Add(goods);
                        }
                        else if (award[0] == "exp")
                        {
                            // The old level and energy are captured before the exp is added, so
                            // the reply can show the change made by CheckPlayerLevelUp.
                            int exp = intval(award[1]);
                            RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                            RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                            PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + exp;
                            goods = new JsonData();
                            goods["goods_id"] = C("GOODS_EXP");
                            goods["num"] = award[1];
                            CheckPlayerLevelUp(PLAYER_INFO);
                            RETURN_DATA["new_level"] = PLAYER_LEVEL;
                            RETURN_DATA["new_energy"] = intval(PLAYER_INFO["energy"]) - PLAYER_RAND_NUM;
                        }
                        else if (award[0] == "gold")
                        {
                            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + intval(award[1]);
                            goods = new JsonData();
                            goods["goods_id"] = C("GOODS_GOLD");
                            goods["num"] = award[1];
                            gotGoods.Add(goods);
                        }
                        else if (award[0] == "goods")
                        {
                            string goodsId = "";
                            string goodsLevel = "";
                            string goodsNum = "";
                            // A goods award has either four segments (id, level, count) or three
                            // (id, count). In the three-segment form the level defaults to "0".
                            if (award.Length == 4)
                            {
                                goodsId = award[1];
                                goodsLevel = award[2];
                                goodsNum = award[3];
                            }
                            else
                            {
                                goodsId = award[1];
                                goodsLevel = "0";
                                goodsNum = award[2];
                            }
                            GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(intval(goodsId));
                            int type = goodsBasic.type;
                            int subType = goodsBasic.subtype;
                            if (!CheckIsMaterial(type, subType) && !CheckPlayerBackPack(intval(goodsNum)))
                            {
                                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                                return;
                            }
                            goods = new JsonData();
                            goods["goods_id"] = goodsId;
                            goods["num"] = goodsNum;
                            gotGoods.Add(goods);
                            // The goods are given as "id|level" into the backpack, and the
                            // returned id is used to fetch the new entry for the reply. With
                            // several goods awards, each one replaces RETURN_DATA["goods"].
                            int id = give_goods(goodsId + "|" + goodsLevel, C("IN_BACKPACK"), intval(goodsNum), 0);
                            List<int> ids = new List<int>();
                            array_push(ids, id);
                            RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                        }
                        task["state"] = C("TASK_AWARD");
                    }
                    // The reply carries the granted items and the refreshed task list with this
                    // row first. The player info is pushed to the client before the player and
                    // task tables are saved.
                    RETURN_DATA["gotGoods"] = gotGoods;
                    RETURN_DATA["task"] = GetAllTaskInfo(task);
                    SendPlayerInfo();
                    M("player").Save();
                    M("player_task").Save();
                    //LOG
                    TaskVO vo = TaskManager.Instance.GetTaskVO(intval(task["task_id"]));
                    SaveLog("ACTION_TASK_GET_AWARD", "任务：" + vo.title, gotGoods);
                }
            }
            catch (Exception e)
            {
                // Any exception is only logged by its message, and the reply is whatever
                // RETURN_DATA holds at that point.
                UnityEngine.Debug.Log(e.Message);
            }
        }

    }
}
