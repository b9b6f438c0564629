/*
 * Converts between DateTime values and Unix-epoch numbers, and works out date ranges around a
 * query time. GetTime and ConvertDateTimeInt both count from 1970-01-01 converted to local time. A
 * millisecond count from ConvertDateTimeInt, passed to GetTime as text, therefore gives back the
 * same moment. GetTimeStamp instead counts from the UTC epoch using the current UTC clock.
 */
using System;

namespace  RalteTec.Common
{
    public class DateTimeHelper
    {
        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <returns>The time.</returns>
        /// <param name="timeStamp">Time stamp.</param>
        public static DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending four zeros multiplies the value by 10,000, which turns milliseconds into
            // ticks: "1500" becomes 15,000,000 ticks, or 1.5 seconds. Text that does not parse
            // gives 0, so the result is the epoch itself.
            long lTime = (timeStamp + "0000").ToLong();
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        public static long ConvertDateTimeInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Convert.ToInt64 rounds the fractional millisecond total to a whole number.
            return Convert.ToInt64((time - startTime).TotalMilliseconds);
        }

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <returns>The time stamp.</returns>
        /// <param name="inSeconds">If set to <c>true</c> inSeconds.</param>
        public static string GetTimeStamp(bool inSeconds = true)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            string ret = string.Empty;
            if (inSeconds)
            {
                // Returns seconds by default and milliseconds when inSeconds is false, each
                // rounded to a whole number.
                ret = Convert.ToInt64(ts.TotalSeconds).ToString();
            }
            else
            {
                ret = Convert.ToInt64(ts.TotalMilliseconds).ToString();
            }
            return ret;
        }

        public static DateTime[] TimeSlot(DateTime queryTime, int type)
        {
            // A type outside 1–5 leaves both start and end equal to queryTime.
            var timeSlot = new DateTime[] { queryTime, queryTime };
            //当天
            if (1 == type)
            {
                var indexTime = queryTime.ToString("yyyy-MM-dd") + " 00:00:00";
                // The range runs from midnight to the next midnight. The date goes through text
                // that is parsed back with the current culture.
                timeSlot[0] = Convert.ToDateTime(indexTime);
                timeSlot[1] = timeSlot[0].AddDays(1);
            }
            //本周
            else if (2 == type)
            {
                // The mapping makes Monday 1 and Sunday 7. For a Wednesday at 10:00 the index is
                // 3, so it steps back 2 days to Monday 10:00 and ends on Sunday 10:00, keeping the
                // time of day.
                var indexTime = queryTime.AddDays(1 - Convert.ToInt32(((((int)queryTime.DayOfWeek + 6) % 7) + 1).ToString("d")));
                var indexEndTime = indexTime.AddDays(6);
                timeSlot[0] = indexTime;
                timeSlot[1] = indexEndTime;
            }
            //本月
            else if (3 == type)
            {
                var indexTime = queryTime.AddDays(1 - queryTime.Day);
                var indexEndTime = indexTime.AddMonths(1).AddDays(-1);
                timeSlot[0] = indexTime;
                timeSlot[1] = indexEndTime;
            }
            //本季度
            else if (4 == type)
            {
                // Steps back (Month-1)%3 months and then to day 1. For 20 August that gives 20
                // July, then 1 July, and the range ends 30 September.
                var indexTime = queryTime.AddMonths(0 - ((queryTime.Month - 1) % 3)).AddDays(1 - queryTime.Day);
                var indexEndTime = indexTime.AddMonths(3).AddDays(-1);
                timeSlot[0] = indexTime;
                timeSlot[1] = indexEndTime;
            }
            //本年
            else if (5 == type)
            {
                var indexTime = new DateTime(queryTime.Year, 1, 1);
                var indexEndTime = new DateTime(queryTime.Year, 12, 31);
                timeSlot[0] = indexTime;
                timeSlot[1] = indexEndTime;
            }

            return timeSlot;
        }
    }
}
