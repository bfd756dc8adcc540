namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 副本难度（对应关卡的 status_1、status_2、status_3）
    /// </summary>
    public class FuBenManager
    {
        /// <summary>简单</summary>
        public const int EASY = 1;
        /// <summary>普通</summary>
        public const int NORMAL = 2;
        /// <summary>地狱</summary>
        public const int HELL = 3;
    }
}
