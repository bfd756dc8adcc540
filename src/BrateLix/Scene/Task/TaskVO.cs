using ProtoBuf;

namespace BrateLix.Scene.Task {

    /// <summary>
    /// 任务配置（task.txt）与玩家的任务进度
    /// </summary>
    [ProtoContract]
    public class TaskVO {
        [ProtoMember(1)]
        public int task_id;
        [ProtoMember(2)]
        public string title = string.Empty;
        [ProtoMember(3)]
        public string desc = string.Empty;
        [ProtoMember(4)]
        public int type;//1 日常任务
        [ProtoMember(5)]
        public string condition = string.Empty;//完成条件 op|参数...
        [ProtoMember(6)]
        public string award = string.Empty;//奖励 goods_id|num,...
        [ProtoMember(7)]
        public int beforetask;//前置任务
        [ProtoMember(8)]
        public int total_num;

        public int id;//玩家任务 id
        public int num;//当前进度
        public int state;//TaskState
    }

    /// <summary>
    /// 任务状态（TaskVO.state）
    /// </summary>
    public class TaskState {
        public const int TASK_NEW = 0;//新任务
        public const int TASK_READ = 1;//已查看，进行中
        public const int TASK_FINISH = 2;//已完成未领奖
        public const int TASK_AWARD = 3;//已领奖
    }
}
