/*
 * Maps a numeric id to a fixed model name string through a switch. Ids 0 to 132 each have a name
 * and any other id yields an empty string. Names with the same leading text sit in consecutive id
 * ranges, ordered inside each range by their last number.
 */
using DalraTra.Classes.PythonModel;

namespace DalraTra.Classes.PythonModel
{
    /// <summary>
    /// Holds no state; the only member is a static lookup, so it is never instantiated for use.
    /// </summary>
    internal class PythonModels
    {
        /// <summary>
        /// Returns only the bare name with no folder or file extension; combining it into a path is
        /// up to the caller.
        /// </summary>
        public static string getModel(int id)
        {
            // Stays empty when no case matches, so getModel(-1) and getModel(133) both return "".
            string p = "";

            switch (id)
            {
                // Ids 0 to 5 are the only names carrying trailing SL and TP segments; inside this
                // range the next-to-last number ascends, 47400 then 85600 for the first two.
                case 0: p = "LSTM1_128N_3L_XAUUSD_M5_17_47400_SL300_TP600"; break;
                case 1: p = "LSTM1_128N_3L_XAUUSD_M5_17_85600_SL300_TP600"; break;
                case 2: p = "LSTM1_128N_3L_XAUUSD_M5_20_67200_SL400_TP600"; break;
                case 3: p = "LSTM1_128N_3L_XAUUSD_M5_20_75350_SL400_TP600"; break;
                case 4: p = "LSTM1_128N_3L_XAUUSD_M5_20_75400_SL400_TP600"; break;
                case 5: p = "LSTM1_128N_3L_XAUUSD_M5_20_91400_SL400_TP600"; break;
                // Ids 6 to 19 share the text before the last segment, with that segment rising
                // from 11000 to 193600.
                case 6: p = "LSTM2_128N_3L_USDJPY_M5_35_11000"; break;
                case 7: p = "LSTM2_128N_3L_USDJPY_M5_35_12800"; break;
                case 8: p = "LSTM2_128N_3L_USDJPY_M5_35_26200"; break;
                case 9: p = "LSTM2_128N_3L_USDJPY_M5_35_69200"; break;
                // Order follows the number, not text: id 10 ("107000") comes after id 9 ("69200")
                // though "107000" sorts first as a string.
                case 10: p = "LSTM2_128N_3L_USDJPY_M5_35_107000"; break;
                case 11: p = "LSTM2_128N_3L_USDJPY_M5_35_109400"; break;
                case 12: p = "LSTM2_128N_3L_USDJPY_M5_35_125600"; break;
                case 13: p = "LSTM2_128N_3L_USDJPY_M5_35_133000"; break;
                case 14: p = "LSTM2_128N_3L_USDJPY_M5_35_138200"; break;
                case 15: p = "LSTM2_128N_3L_USDJPY_M5_35_146400"; break;
                case 16: p = "LSTM2_128N_3L_USDJPY_M5_35_154400"; break;
                case 17: p = "LSTM2_128N_3L_USDJPY_M5_35_162800"; break;
                case 18: p = "LSTM2_128N_3L_USDJPY_M5_35_192000"; break;
                case 19: p = "LSTM2_128N_3L_USDJPY_M5_35_193600"; break;
                // Ids 20 to 39 share the same leading text up to "_36_", with the last segment
                // rising from 60800 to 165200.
                case 20: p = "LSTM2_128N_3L_USDJPY_M5_36_60800"; break;
                case 21: p = "LSTM2_128N_3L_USDJPY_M5_36_66600"; break;
                case 22: p = "LSTM2_128N_3L_USDJPY_M5_36_67400"; break;
                case 23: p = "LSTM2_128N_3L_USDJPY_M5_36_68600"; break;
                case 24: p = "LSTM2_128N_3L_USDJPY_M5_36_78200"; break;
                case 25: p = "LSTM2_128N_3L_USDJPY_M5_36_78800"; break;
                case 26: p = "LSTM2_128N_3L_USDJPY_M5_36_95800"; break;
                case 27: p = "LSTM2_128N_3L_USDJPY_M5_36_97400"; break;
                case 28: p = "LSTM2_128N_3L_USDJPY_M5_36_98200"; break;
                case 29: p = "LSTM2_128N_3L_USDJPY_M5_36_98400"; break;
                case 30: p = "LSTM2_128N_3L_USDJPY_M5_36_102600"; break;
                case 31: p = "LSTM2_128N_3L_USDJPY_M5_36_106400"; break;
                case 32: p = "LSTM2_128N_3L_USDJPY_M5_36_119400"; break;
                case 33: p = "LSTM2_128N_3L_USDJPY_M5_36_135000"; break;
                case 34: p = "LSTM2_128N_3L_USDJPY_M5_36_136400"; break;
                case 35: p = "LSTM2_128N_3L_USDJPY_M5_36_137200"; break;
                case 36: p = "LSTM2_128N_3L_USDJPY_M5_36_142400"; break;
                case 37: p = "LSTM2_128N_3L_USDJPY_M5_36_148600"; break;
                case 38: p = "LSTM2_128N_3L_USDJPY_M5_36_161800"; break;
                case 39: p = "LSTM2_128N_3L_USDJPY_M5_36_165200"; break;
                // Ids 40 to 63 share one leading text, with the last segment rising from 2200 to
                // 181000.
                case 40: p = "DENSE2_128N_3L_USDJPY_M5_37_2200"; break;
                case 41: p = "DENSE2_128N_3L_USDJPY_M5_37_19000"; break;
                case 42: p = "DENSE2_128N_3L_USDJPY_M5_37_20400"; break;
                case 43: p = "DENSE2_128N_3L_USDJPY_M5_37_21000"; break;
                case 44: p = "DENSE2_128N_3L_USDJPY_M5_37_24400"; break;
                case 45: p = "DENSE2_128N_3L_USDJPY_M5_37_43000"; break;
                case 46: p = "DENSE2_128N_3L_USDJPY_M5_37_43400"; break;
                case 47: p = "DENSE2_128N_3L_USDJPY_M5_37_44400"; break;
                case 48: p = "DENSE2_128N_3L_USDJPY_M5_37_44600"; break;
                case 49: p = "DENSE2_128N_3L_USDJPY_M5_37_45800"; break;
                case 50: p = "DENSE2_128N_3L_USDJPY_M5_37_46400"; break;
                case 51: p = "DENSE2_128N_3L_USDJPY_M5_37_46800"; break;
                case 52: p = "DENSE2_128N_3L_USDJPY_M5_37_47200"; break;
                case 53: p = "DENSE2_128N_3L_USDJPY_M5_37_52000"; break;
                case 54: p = "DENSE2_128N_3L_USDJPY_M5_37_66400"; break;
                case 55: p = "DENSE2_128N_3L_USDJPY_M5_37_71200"; break;
                case 56: p = "DENSE2_128N_3L_USDJPY_M5_37_95200"; break;
                case 57: p = "DENSE2_128N_3L_USDJPY_M5_37_113800"; break;
                case 58: p = "DENSE2_128N_3L_USDJPY_M5_37_118600"; break;
                case 59: p = "DENSE2_128N_3L_USDJPY_M5_37_122600"; break;
                case 60: p = "DENSE2_128N_3L_USDJPY_M5_37_160200"; break;
                case 61: p = "DENSE2_128N_3L_USDJPY_M5_37_180200"; break;
                case 62: p = "DENSE2_128N_3L_USDJPY_M5_37_180600"; break;
                case 63: p = "DENSE2_128N_3L_USDJPY_M5_37_181000"; break;
                // Ids 64 to 76 share one leading text, with the last segment rising from 36600 to
                // 95400.
                case 64: p = "DENSE2_256N_4L_USDJPY_M5_38_36600"; break;
                case 65: p = "DENSE2_256N_4L_USDJPY_M5_38_45400"; break;
                case 66: p = "DENSE2_256N_4L_USDJPY_M5_38_46800"; break;
                case 67: p = "DENSE2_256N_4L_USDJPY_M5_38_48400"; break;
                case 68: p = "DENSE2_256N_4L_USDJPY_M5_38_48800"; break;
                case 69: p = "DENSE2_256N_4L_USDJPY_M5_38_49000"; break;
                case 70: p = "DENSE2_256N_4L_USDJPY_M5_38_49200"; break;
                case 71: p = "DENSE2_256N_4L_USDJPY_M5_38_49800"; break;
                case 72: p = "DENSE2_256N_4L_USDJPY_M5_38_50600"; break;
                case 73: p = "DENSE2_256N_4L_USDJPY_M5_38_51000"; break;
                case 74: p = "DENSE2_256N_4L_USDJPY_M5_38_60400"; break;
                case 75: p = "DENSE2_256N_4L_USDJPY_M5_38_62800"; break;
                case 76: p = "DENSE2_256N_4L_USDJPY_M5_38_95400"; break;
                // Ids 77 to 101 share one leading text, with the last segment rising from 6400 to
                // 189000.
                case 77: p = "LSTM2_128N_3L_GBPUSD_M5_42_6400"; break;
                case 78: p = "LSTM2_128N_3L_GBPUSD_M5_42_9800"; break;
                case 79: p = "LSTM2_128N_3L_GBPUSD_M5_42_12400"; break;
                case 80: p = "LSTM2_128N_3L_GBPUSD_M5_42_12600"; break;
                case 81: p = "LSTM2_128N_3L_GBPUSD_M5_42_13000"; break;
                case 82: p = "LSTM2_128N_3L_GBPUSD_M5_42_13600"; break;
                case 83: p = "LSTM2_128N_3L_GBPUSD_M5_42_13800"; break;
                case 84: p = "LSTM2_128N_3L_GBPUSD_M5_42_52800"; break;
                case 85: p = "LSTM2_128N_3L_GBPUSD_M5_42_59800"; break;
                case 86: p = "LSTM2_128N_3L_GBPUSD_M5_42_88200"; break;
                case 87: p = "LSTM2_128N_3L_GBPUSD_M5_42_92800"; break;
                case 88: p = "LSTM2_128N_3L_GBPUSD_M5_42_98600"; break;
                case 89: p = "LSTM2_128N_3L_GBPUSD_M5_42_121800"; break;
                case 90: p = "LSTM2_128N_3L_GBPUSD_M5_42_122000"; break;
                case 91: p = "LSTM2_128N_3L_GBPUSD_M5_42_132400"; break;
                case 92: p = "LSTM2_128N_3L_GBPUSD_M5_42_139200"; break;
                case 93: p = "LSTM2_128N_3L_GBPUSD_M5_42_144600"; break;
                case 94: p = "LSTM2_128N_3L_GBPUSD_M5_42_145400"; break;
                case 95: p = "LSTM2_128N_3L_GBPUSD_M5_42_145800"; break;
                case 96: p = "LSTM2_128N_3L_GBPUSD_M5_42_163400"; break;
                case 97: p = "LSTM2_128N_3L_GBPUSD_M5_42_164400"; break;
                case 98: p = "LSTM2_128N_3L_GBPUSD_M5_42_170600"; break;
                case 99: p = "LSTM2_128N_3L_GBPUSD_M5_42_175000"; break;
                case 100: p = "LSTM2_128N_3L_GBPUSD_M5_42_185400"; break;
                case 101: p = "LSTM2_128N_3L_GBPUSD_M5_42_189000"; break;
                // Ids 102 to 116 share the same leading text up to "_43_", with the last segment
                // rising from 7000 to 166200.
                case 102: p = "LSTM2_128N_3L_GBPUSD_M5_43_7000"; break;
                case 103: p = "LSTM2_128N_3L_GBPUSD_M5_43_9800"; break;
                case 104: p = "LSTM2_128N_3L_GBPUSD_M5_43_19000"; break;
                case 105: p = "LSTM2_128N_3L_GBPUSD_M5_43_31000"; break;
                case 106: p = "LSTM2_128N_3L_GBPUSD_M5_43_43600"; break;
                case 107: p = "LSTM2_128N_3L_GBPUSD_M5_43_73000"; break;
                case 108: p = "LSTM2_128N_3L_GBPUSD_M5_43_95400"; break;
                case 109: p = "LSTM2_128N_3L_GBPUSD_M5_43_112000"; break;
                case 110: p = "LSTM2_128N_3L_GBPUSD_M5_43_118000"; break;
                case 111: p = "LSTM2_128N_3L_GBPUSD_M5_43_118200"; break;
                case 112: p = "LSTM2_128N_3L_GBPUSD_M5_43_125400"; break;
                case 113: p = "LSTM2_128N_3L_GBPUSD_M5_43_136000"; break;
                case 114: p = "LSTM2_128N_3L_GBPUSD_M5_43_137000"; break;
                case 115: p = "LSTM2_128N_3L_GBPUSD_M5_43_149600"; break;
                case 116: p = "LSTM2_128N_3L_GBPUSD_M5_43_166200"; break;
                // Ids 117 to 132 share one leading text, with the last segment rising from 1400 to
                // 115400.
                case 117: p = "DENSE2_256N_4L_GBPUSD_M5_44_1400"; break;
                case 118: p = "DENSE2_256N_4L_GBPUSD_M5_44_2000"; break;
                case 119: p = "DENSE2_256N_4L_GBPUSD_M5_44_16400"; break;
                case 120: p = "DENSE2_256N_4L_GBPUSD_M5_44_29000"; break;
                case 121: p = "DENSE2_256N_4L_GBPUSD_M5_44_34600"; break;
                case 122: p = "DENSE2_256N_4L_GBPUSD_M5_44_40000"; break;
                case 123: p = "DENSE2_256N_4L_GBPUSD_M5_44_61800"; break;
                case 124: p = "DENSE2_256N_4L_GBPUSD_M5_44_62200"; break;
                case 125: p = "DENSE2_256N_4L_GBPUSD_M5_44_83400"; break;
                case 126: p = "DENSE2_256N_4L_GBPUSD_M5_44_90400"; break;
                case 127: p = "DENSE2_256N_4L_GBPUSD_M5_44_92400"; break;
                case 128: p = "DENSE2_256N_4L_GBPUSD_M5_44_93800"; break;
                case 129: p = "DENSE2_256N_4L_GBPUSD_M5_44_94800"; break;
                case 130: p = "DENSE2_256N_4L_GBPUSD_M5_44_95000"; break;
                case 131: p = "DENSE2_256N_4L_GBPUSD_M5_44_114400"; break;
                // Highest id; ids run without gaps from 0, so a new name appended here would take
                // 133 to keep the range contiguous.
                case 132: p = "DENSE2_256N_4L_GBPUSD_M5_44_115400"; break;
            }

            // A single return point; every matched case only assigns p and breaks.
            return p;
        }
    }
}
