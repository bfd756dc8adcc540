/*
 * Loads task configuration from a protobuf file, keyed by task id, and keeps the player's current
 * tasks, keyed by player task id. UpdateTask merges server entries by shallow-copying the config
 * entry and overwriting its progress fields, and removes entries whose state is awarded.
 * GetTaskAward sends a claim request for a task as command 15608 through the base manager.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Task
{
    /// <summary>
    /// 任务配置（task.txt）与玩家任务
    /// </summary>
    public class TaskManager : BaseManager
    {
        /// <summary>任务完成、可领奖</summary>
        public const int TASK_FINISH = 2;
        /// <summary>奖励已领取</summary>
        public const int TASK_AWARD = 3;

        private static readonly TaskManager _instance = new TaskManager();
        public static TaskManager Instance { get { return _instance; } }

        private Dictionary<int, TaskVO> _taskDic = new Dictionary<int, TaskVO>();

        /// <summary>玩家当前任务，玩家任务 id 为键</summary>
        public Dictionary<int, TaskVO> playerTaskDic = new Dictionary<int, TaskVO>();

        /// <summary>初始化配置数据</summary>
        public void InitData()
        {
            using (Stream fs = LocalDataManager.Instance.LoadProtoBufFile("task.txt"))
            {
                _taskDic = Serializer.Deserialize<Dictionary<int, TaskVO>>(fs);
            }
        }

        /// <summary>任务配置，task_id 为键</summary>
        public Dictionary<int, TaskVO> TaskDic { get { return _taskDic; } }

        public TaskVO GetTaskVO(int task_id)
        {
            TaskVO vo;
            _taskDic.TryGetValue(task_id, out vo);
            return vo;
        }

        /// <summary>
        /// 服务器下发的玩家任务：以配置为底写入进度和状态，已领奖的移除
        /// </summary>
        public void UpdateTask(List<TaskVO> list)
        {
            foreach (TaskVO item in list)
            {
                // State 3 means the reward was claimed, so the entry is removed; removing an id
                // that is not present does nothing.
                if (item.state == TASK_AWARD)
                {
                    playerTaskDic.Remove(item.id);
                    continue;
                }
                TaskVO config = GetTaskVO(item.task_id);
                // MemberwiseClone, called by reflection, makes a shallow copy of the config entry
                // so the shared config object is not overwritten; string fields still point to the
                // same instances. Without a config entry, the server item itself is stored.
                TaskVO vo = config == null ? item : (TaskVO)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(config, null);
                vo.id = item.id;
                vo.task_id = item.task_id;
                vo.num = item.num;
                vo.total_num = item.total_num;
                vo.state = item.state;
                // The server award replaces the config award only when it is non-empty; otherwise
                // the copied config award stays.
                if (!string.IsNullOrEmpty(item.award))
                    vo.award = item.award;
                playerTaskDic[item.id] = vo;
            }
        }

        /// <summary>领取任务奖励</summary>
        public void GetTaskAward(int id)
        {
            CCMD15608 data = new CCMD15608();
            // The id argument is written into the message's task_id field and sent as command
            // 15608.
            data.task_id = id;
            SendDataToServer(15608, data);
        }
    }
}
