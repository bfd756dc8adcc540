/*
 * Singleton relay for one event: other code assigns OnDOver, and Run invokes it, doing nothing
 * when nothing is assigned.
 */
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// 掉落奖励窗口关闭事件
    /// </summary>
    public class DOverDelegate
    {
        private static readonly DOverDelegate instance = new DOverDelegate();
        public static DOverDelegate Instance { get { return instance; } }

        public DelegateEvent OnDOver;

        /// <summary>
        /// 执行关闭事件
        /// </summary>
        public void Run()
        {
            if (OnDOver != null)
            {
                OnDOver();
            }
        }
    }
}
