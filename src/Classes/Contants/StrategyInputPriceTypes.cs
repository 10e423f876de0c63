/*
 * Lists seven strategy input price ids and resolves an id string back to its list entry. Each id
 * equals its constant's name.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class StrategyInputPriceTypes
    {
       
            /// <summary>
            /// Built from the consts below. Being compile-time constants, they are already set when
            /// this static initializer runs, which would not hold for later-declared non-const
            /// static fields.
            /// </summary>
            public static List<ObjStrategyInputPriceType> types = new List<ObjStrategyInputPriceType>() {

                  new ObjStrategyInputPriceType(CLOSE_PRICE),
                 new ObjStrategyInputPriceType(OPEN_PRICE),
                  new ObjStrategyInputPriceType(HIGH_PRICE),
                    new ObjStrategyInputPriceType(LOW_PRICE),
                 new ObjStrategyInputPriceType(MEDIAN_PRICE),
                 new ObjStrategyInputPriceType(TYPICAL_PRICE),
                 new ObjStrategyInputPriceType(WEIGHTED_CLOSE),

                   };

        public const string CLOSE_PRICE = "CLOSE_PRICE";
        public const string OPEN_PRICE = "OPEN_PRICE";
        public const string HIGH_PRICE = "HIGH_PRICE";
        public const string LOW_PRICE = "LOW_PRICE";
        public const string MEDIAN_PRICE = "MEDIAN_PRICE";
        public const string TYPICAL_PRICE = "TYPICAL_PRICE";
        public const string WEIGHTED_CLOSE = "WEIGHTED_CLOSE";


        /// <summary>
        /// Returns the first entry with an equal id, or null for an unknown id. For example,
        /// "MEDIAN_PRICE" gives the fifth entry.
        /// </summary>
        public static ObjStrategyInputPriceType? GetFromID(string id)
        {
            ObjStrategyInputPriceType result = null;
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
