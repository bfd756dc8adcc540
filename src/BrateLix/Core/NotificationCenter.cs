/*
 * Eagerly created singleton reached through Instance, with no other members.
 */
namespace BrateLix.Core
{
    /// <summary>
    /// 消息中心
    /// </summary>
    public class NotificationCenter
    {
        private static readonly NotificationCenter _instance = new NotificationCenter();
        public static NotificationCenter Instance { get { return _instance; } }
    }
}
