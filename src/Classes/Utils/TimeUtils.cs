/*
 * Converts between Unix seconds and DateTime, with both directions measured from the UTC epoch,
 * and derives calendar fields from Unix time in UTC.
 */
namespace DalraTra.Classes.Utils
{
    using System;
    using System.Security.Cryptography;

    public class TimeUtils
    {
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // For example, 86400 gives exactly one day after the epoch, in UTC.
            return epoch.AddSeconds(unixTime);
        }

        public static long ToUnixTime(DateTime time)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // DateTime subtraction ignores Kind, so the input must already be UTC. Floor rounds
            // down, so 1.9 s gives 1 and −0.5 s gives −1.
            return Convert.ToInt64(Math.Floor((time - epoch).TotalSeconds));
        }

        public static double ToUnixTimeDouble(DateTime time)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (time - epoch).TotalSeconds;
        }

        public static DayOfWeek UnixDayOfWeek(long unixTime)
        {
            // Unix time 0 falls on a Thursday.
            DateTime time = TimeUtils.FromUnixTime(unixTime);
            return time.DayOfWeek;
        }

        public static int UnixDayOfMonth(long unixTime)
        {
            DateTime time = TimeUtils.FromUnixTime(unixTime);
            return time.Day;
        }
    }
}
