/*
 * Defines the calculation type identifiers as string constants and wraps each one in an
 * ObjCalcType in the static types list, which GetFromID searches by id. Because the identifiers
 * are consts, the list initializer sees their values even though it appears above them.
 */
using System.Collections.Generic;

#nullable disable

namespace DalraTra.Classes.Contants
{
    public class CalcTypes
    {

        public CalcTypes ()
        {
            
        }

        /// <summary>
        /// Static data class for the calculation types
        /// </summary>
        public static List< ValueObjects.ObjCalcType> types = new List<ValueObjects.ObjCalcType>
        {
            new ValueObjects.ObjCalcType( RSI),
            new ValueObjects.ObjCalcType(MOVING_AVERAGE),
            new ValueObjects.ObjCalcType(PSAR),
            new ValueObjects.ObjCalcType(RMI),
            new ValueObjects.ObjCalcType(MACD),
            new ValueObjects.ObjCalcType(ATR),
            new ValueObjects.ObjCalcType(FRACTALS)
        };

        public const string RSI = "RSI";
        public const string MOVING_AVERAGE = "MOVING_AVERAGE";
        public const string PSAR = "PSAR";

        public const string RMI = "RMI";
        public const string MACD = "MACD";
        public const string ATR = "ATR";
        public const string FRACTALS = "FRACTALS";


        /// <summary>
        /// Linear scan with case-sensitive string equality that returns the first entry whose id
        /// matches, or null when none does, so callers must handle an unknown identifier.
        /// </summary>
        static public ValueObjects.ObjCalcType? GetFromID(string id)
        {
            ValueObjects.ObjCalcType? ret = null;
            for (int i = 0; i < types.Count; i++)
            {
                if ( types[i].id == id)
                {
                    ret = types[i];
                    break;
                }
            }
            return ret;
        }

    }
}
