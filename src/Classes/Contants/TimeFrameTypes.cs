/*
 * Maps time-frame labels to their length in minutes through two parallel arrays matched by
 * position, repeats those minute counts as named constants, and converts in either direction with
 * a linear search that returns the first match.
 */
namespace DalraTra.Classes.Contants
{
    public class TimeFrameTypes
    {
        /// <summary>
        /// Must keep the same length and order as timeframeIdx, since position 4 pairs "H1" with
        /// 60.
        /// </summary>
        public static string[] timeframes = new string[]
        {
            "M1",
            "M5",
            "M15",
            "M30",
            "H1",
            "H4",
            "D1",
            "W1",
            "MN"
        };

        public static int[] timeframeIdx = new int[]
        {
            1,
            5,
            15,
            30,
            60,
            240,
            1440,
            10080,
            43200
        };

        public const int M1 = 1;
        public const int M5 = 5;
        public const int M15 = 15;
        public const int M30 = 30;
        public const int H1 = 60;
        public const int H4 = 240;
        public const int D1 = 1440;
        public const int W1 = 10080;
        public const int MN = 43200;

        #region Methods
        public static string FromIdx(int idx)
        {
            for (int a = 0; a < timeframeIdx.Length; a++)
            {
                if (timeframeIdx[a] == idx)
                {
                    return timeframes[a];
                }
            }
            // A minute count with no label, such as 120, yields an empty string.
            return "";
        }

        public static int FromName(string name)
        {
            for (int a = 0; a < timeframes.Length; a++)
            {
                if (timeframes[a] == name)
                {
                    return timeframeIdx[a];
                }
            }

            // Matching is exact and case-sensitive, so FromName("H4") gives 240 while "h4" gives
            // -1.
            return -1;
        }
        #endregion
    }
}
