/*
 * Lists daylight-saving rule names as static strings and gathers them in the types array, with
 * NONE first.
 */
#nullable disable

namespace DalraTra.Classes.Contants
{
    public class DayLightSavingTypes
    {
        public DayLightSavingTypes() { }

        public static string NONE = "NONE";
        public static string US = "US";
        public static string EU = "European";

        

        public static string RU = "Russian";

        public static string AU = "Australian";

        /// <summary>
        /// Static initializers run in text order, so the array copies the strings above;
        /// reassigning one of those fields later leaves the array unchanged.
        /// </summary>
        static public string[] types = new string[] { NONE,
                                                       US,
                                                       EU,
                                                       RU,
                                                       AU
                                                     };



    }
}
