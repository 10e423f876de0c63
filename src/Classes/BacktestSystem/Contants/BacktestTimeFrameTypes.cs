/*
 * Maps timeframe names to minute counts and back through two parallel arrays searched linearly; M2
 * has a constant but no array entry, so it converts in neither direction.
 */
namespace DalraTra.Classes.BacktestSystem.Contants {
    public class BacktestTimeFrameTypes {
        public const int M1 = 1;
        public const int M2 = 2;
        public const int M5 = 5;
        public const int M15 = 15;
        public const int M30 = 30;
        public const int H1 = 60;
        public const int H4 = 240;
        public const int D1 = 1440;
        public const int W1 = 10080;
        public const int MN = 40320;

        // Lit of timeframe names.
        public static string[] timeframes = { "M1", "M5", "M15", "M30", "H1", "H4", "D1", "W1", "MN" };
        /// <summary>
        /// Must stay aligned with timeframes position by position, since both lookups use the index
        /// found in one array to read the other.
        /// </summary>
        public static int[] timeframeIdx = { M1, M5, M15, M30, H1, H4, D1, W1, MN };

        /// <summary>
        /// Returns the name at the first matching count, e.g. 240 gives "H4"; an unlisted count
        /// gives an empty string.
        /// </summary>
        public static string FromIdx(int idx) {
            for (int i=0; i<timeframeIdx.Length; i++) {
                if (timeframeIdx[i] == idx)
                    return timeframes[i];
            }

            return "";
        }
        /// <summary>
        /// Exact, case-sensitive match, so "h1" returns -1 just like an unknown name.
        /// </summary>
        public static int FromName(string name) {
            for (int i = 0; i < timeframes.Length; i++) {
                if (timeframes[i] == name)
                    return timeframeIdx[i];
            }

            return -1;
        }
    }
}
