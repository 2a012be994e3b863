/*
 * Reports the current UTC time and the local zone's UTC offset as text.
 */
using System;

namespace Core
{
    internal class Time : BaseCore
    {
        public static DateTime UTC_Time;
        /// <summary>
        /// Set once, when the type is first used, so TimeOffset gives the offset at that moment,
        /// not at the time of the call.
        /// </summary>
        public static DateTime LocalTimeClient = GetLocalTime_datetime();

        public static DateTime UTC()
        {
            UTC_Time = GetLocalTime_datetime().ToUniversalTime();
            return UTC_Time;
        }

        public Time(CoreForm aCoreForm) : base(aCoreForm)
        {
        }

        public static string TimeOffset()
        {
            // TimeSpan text looks like "05:30:00", with a leading minus west of UTC.
            string a = TimeZoneInfo.Local.GetUtcOffset(LocalTimeClient).ToString();
            return a;
        }
    }
}
