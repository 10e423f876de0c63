/*
 * Lists three strategy input ids, TIME, TICK and RENKO, and resolves an id string to its entry.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class StrategyInputTypes
    {
       
            /// <summary>
            /// The list order puts TIME first, unlike the declaration order below, and this list
            /// order is what enumerating callers see.
            /// </summary>
            public static List<ObjStrategyInputType> types = new List<ObjStrategyInputType>() {

                    new ObjStrategyInputType(TIME),
                    new ObjStrategyInputType(TICK),
                    new ObjStrategyInputType(RENKO),
                   

                   };

        public const string TICK = "TICK";
        public const string RENKO = "RENKO";
        public const string TIME = "TIME";


        /// <summary>
        /// Same first-match linear scan; unknown ids return null.
        /// </summary>
        public static ObjStrategyInputType? GetFromID(string id)
        {
            ObjStrategyInputType result = null;
            for (int i = 0; i < types.Count; i++)
            {
                if (types[i].id == id)
                {
                    result = types[i];
                    break;
                }
            }
            return result;
        }
    }
   
}
