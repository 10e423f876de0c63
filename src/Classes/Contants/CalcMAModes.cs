/*
 * Defines the three moving-average mode names as string constants, also gathered in the static
 * types list.
 */
using System.Collections.Generic;

#nullable disable

namespace DalraTra.Classes.Contants
{
    public class CalcMAModes
    {
        public CalcMAModes() { }

        public static List<string> types = new List<string> { EMA, SMA, LWMA };

        public const string EMA = "EMA";
        public const string SMA = "SMA";
        public const string LWMA = "LWMA";
    }
}
