namespace BrateLix.Scene.VO {

    /// <summary>
    /// 怪物技能
    /// </summary>
    public class MstSkillVO {
        /// <summary>
        /// A skill id plus its level. Both are 0 until assigned.
        /// </summary>
        public int id;
        public int level;
    }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public class NPCType {
        /// <summary>
        /// 普通怪
        /// </summary>
        public const int Type0 = 0;
        /// <summary>
        /// boss怪
        /// </summary>
        public const int Type1 = 1;
        /// <summary>
        /// NPC
        /// </summary>
        public const int Type2 = 2;
        /// <summary>
        /// 任务怪
        /// </summary>
        public const int Type3 = 3;
    }
}
