/*
 * Registers fifteen strategy action ids in one list and resolves an id string back to its entry.
 * Lookup compares against the string values, which for the first six differ from the constant
 * names; for example, ORDER_BUY holds "POSITION_BUY". Callers must pass the constant's value, not
 * its name.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class StrategyActionTypes
    {

        /// <summary>
        /// Entries use constants declared below, which is valid only because they are const;
        /// turning them into non-const static fields would put null ids into this list. Enumerating
        /// callers see the entries in this order.
        /// </summary>
        public static List<ObjStrategyActionType> types = new List<ObjStrategyActionType>() {

            new ObjStrategyActionType(ORDER_BUY),
            new ObjStrategyActionType(ORDER_SELL),

            new ObjStrategyActionType(ORDER_BUY_STOP),
            new ObjStrategyActionType(ORDER_SELL_STOP),

            new ObjStrategyActionType(ORDER_BUY_LIMIT),
            new ObjStrategyActionType(ORDER_SELL_LIMIT),


          

            new ObjStrategyActionType(ORDER_CLOSE_ALL_BUY),
            new ObjStrategyActionType(ORDER_CLOSE_ALL_SELL),
            new ObjStrategyActionType(ORDER_CLOSE_ALL_BUY_SELL),

            new ObjStrategyActionType(ORDER_CLOSE_ALL_BUY_ORDERS),
            new ObjStrategyActionType(ORDER_CLOSE_ALL_SELL_ORDERS),
            new ObjStrategyActionType(ORDER_CLOSE_ALL_ORDERS),

            new ObjStrategyActionType(TRAILING_STOP),
            new ObjStrategyActionType(PRICE_AVERAGING),
            new ObjStrategyActionType(TIME_AVERAGING)
        };

        /// <summary>
        /// The six opening actions keep ORDER_ names but POSITION_ values. So
        /// GetFromID("ORDER_BUY") returns null, while GetFromID(ORDER_BUY) finds the entry.
        /// </summary>
        public const string ORDER_BUY = "POSITION_BUY";
        public const string ORDER_SELL = "POSITION_SELL";

        public const string ORDER_BUY_STOP = "POSITION_BUY_STOP";
        public const string ORDER_SELL_STOP = "POSITION_SELL_STOP";

        public const string ORDER_BUY_LIMIT = "POSITION_BUY_LIMIT";
        public const string ORDER_SELL_LIMIT = "POSITION_SELL_LIMIT";

        public const string ORDER_CLOSE_ALL_BUY = "ORDER_CLOSE_ALL_BUY";
        public const string ORDER_CLOSE_ALL_SELL = "ORDER_CLOSE_ALL_SELL";
        public const string ORDER_CLOSE_ALL_BUY_SELL = "ORDER_CLOSE_ALL_BUY_SELL";

        public const string ORDER_CLOSE_ALL_BUY_ORDERS = "ORDER_CLOSE_ALL_BUY_ORDERS";
        public const string ORDER_CLOSE_ALL_SELL_ORDERS = "ORDER_CLOSE_ALL_SELL_ORDERS";
        public const string ORDER_CLOSE_ALL_ORDERS = "ORDER_CLOSE_ALL_ORDERS";

        public const string TRAILING_STOP = "TRAILING_STOP";

        public const string PRICE_AVERAGING = "PRICE_AVERAGING";
        public const string TIME_AVERAGING = "TIME_AVERAGING";

        /// <summary>
        /// Linear scan that ends at the first id match, or returns null when none matches.
        /// </summary>
        public static ObjStrategyActionType? GetFromID(string id)
        {
            ObjStrategyActionType result = null;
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
