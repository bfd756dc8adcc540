/*
 * Keeps the player's unclaimed mail keyed by mail id and applies each server mail update to it:
 * claimed mail is removed, any other mail is added or replaced.
 */
using System.Collections.Generic;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Mail
{
    /// <summary>
    /// 邮件：未领取的邮件
    /// </summary>
    public class MailManager
    {
        /// <summary>已领取（服务器随领奖结果下发，客户端移除）</summary>
        public const int MAIL_AWAR = 2;

        private static readonly MailManager _instance = new MailManager();
        public static MailManager Instance { get { return _instance; } }

        /// <summary>邮件，邮件 id 为键</summary>
        public Dictionary<int, MailVO> mailList = new Dictionary<int, MailVO>();

        /// <summary>服务器下发的邮件：已领取的移除，其余加入或刷新</summary>
        public void UpdateMailList(SCMD59002 data)
        {
            foreach (MailVO vo in data.mailList)
            {
                // A claimed mail is removed even if it was never stored. For any other state the
                // server copy replaces the stored one, and when an id repeats in one update the
                // last entry wins.
                if (vo.state == MAIL_AWAR)
                    mailList.Remove(vo.id);
                else
                    mailList[vo.id] = vo;
            }
        }
    }
}
