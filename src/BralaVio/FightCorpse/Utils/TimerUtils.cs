/*
 * Formats the time left until a target moment as two-digit fields joined by colons, picked by the
 * three flags. A moment already passed counts as zero, and all flags false gives an empty string.
 */
using System;

namespace BralaVio.FightCorpse.Utils
{
    public class TimerUtils
    {
        /// <summary>
        /// 现在到 time 的剩余时间，按所选的时、分、秒显示成 "00:00:00"（不显示时则分钟含小时）
        /// </summary>
        public static string GetIntervalTime(DateTime time, bool showHour, bool showMinute, bool showSecond)
        {
            TimeSpan span = time - DateTime.Now;
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }
            string str = string.Empty;
            if (showHour)
            {
                str = ((int)span.TotalHours).ToString("00");
            }
            if (showMinute)
            {
                // Without the hour field, minutes absorb the hours: 1 h 5 min left prints 65.
                int minute = showHour ? span.Minutes : (int)span.TotalMinutes;
                str += (str == string.Empty ? string.Empty : ":") + minute.ToString("00");
            }
            if (showSecond)
            {
                str += (str == string.Empty ? string.Empty : ":") + span.Seconds.ToString("00");
            }
            return str;
        }
    }
}
