/*
 * Symbol category names, plus a property that lists all seven.
 */
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class SymbolCategories
    {

        public static string FOREX_MAJOR = "FOREX MAJOR";
        public static string FOREX_MINOR = "FOREX MINOR";
        public static string FOREX_EXOTIC = "FOREX EXOTIC";
        public static string CRYPTO = "CRYPTO";
        public static string INDICE = "INDEX";
        public static string METAL = "METAL";
        public static string ENERGY = "ENERGY";
        /// <summary>
        /// Expression-bodied, so every read builds a new list, in field-name order, from the
        /// current field values. Edits to a returned list are not kept. INDICE holds "INDEX".
        /// </summary>
        public static List<string> categories => new List<string>() { CRYPTO, ENERGY, FOREX_EXOTIC, FOREX_MAJOR,FOREX_MINOR,INDICE,METAL };
    }
}
