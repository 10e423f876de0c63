/*
 * Defines six optimisation-type ids and a list pairing each id with a display label, and GetType
 * resolves an id string back to its entry. Each label spells out its stage split, and the
 * percentages in every label sum to 100, for example 20+60+20 and 25+75. The labels are only text
 * here; nothing in this class computes a split from them.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class OptimisationTypes
    {
        public const string ONE_STAGE_100 = "ONE_STAGE_100";
        public const string TWO_STAGE_80_20 = "TWO_STAGE_80_20";
        public const string TWO_STAGE_60_40 = "TWO_STAGE_60_40";
        public const string TWO_STAGE_25_75 = "TWO_STAGE_25_75";
        public const string THREE_STAGE_20_60_20 = "THREE_STAGE_20_60_20";
        public const string THREE_STAGE_40_40_20 = "THREE_STAGE_40_40_20";


        /// <summary>
        /// Callers iterating the list see the types in this order. A new type needs both a constant
        /// above and an entry here for GetType to find it.
        /// </summary>
        public static List<ObjOptimisationType> types = new List<ObjOptimisationType>(){ new ObjOptimisationType(ONE_STAGE_100, "ONE STAGE 100%"),
                                                                                         new ObjOptimisationType(TWO_STAGE_80_20, "TWO STAGE 80/20%"),
                                                                                         new ObjOptimisationType(TWO_STAGE_60_40, "TWO STAGE 60/40%"),
                                                                                         new ObjOptimisationType(TWO_STAGE_25_75, "TWO STAGE 25/75%"),
                                                                                         new ObjOptimisationType(THREE_STAGE_20_60_20, "THREE STAGE 20/60/20%"),
                                                                                         new ObjOptimisationType(THREE_STAGE_40_40_20, "THREE STAGE 40/40/20%"),

        };


        /// <summary>
        /// Needs an exact id match: "TWO_STAGE_60_40" returns the 60/40 entry, and any string not
        /// in the list returns null.
        /// </summary>
        public static ObjOptimisationType? GetType(string id)
        {

            for (int i = 0; i < types.Count; i++)
            {
                if (types[i].id == id)
                {
                    return types[i];
                }
            }
            return null;
        }
    }
}
