/*
 * Pairs three integer model ids with display names and looks up an entry by id. The id constants
 * and the list must agree, because lookup matches the ids stored in the list, not the constants.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class MT4ModelTypes
    {
        public const int TICK = 0;
        public const int CONTROL = 1;
        public const int OPEN = 2;

        public static List<ObjMT4ModelType> modelTypes = new List<ObjMT4ModelType>() {  new ObjMT4ModelType(TICK, "Tick"),
                                                                                        new ObjMT4ModelType(CONTROL, "Control Point"),
                                                                                        new ObjMT4ModelType(OPEN, "Open"),};

        /// <summary>
        /// Linear scan that returns the first entry whose id matches. For example, GetType(1) gives
        /// the "Control Point" entry, and any id other than 0, 1 or 2 returns null.
        /// </summary>
        public static ObjMT4ModelType? GetType(int id) { 
            for(int i = 0; i < modelTypes.Count; i++)
            {
                if (modelTypes[i].id == id)
                {
                    return modelTypes[i];
                }
            }
            return null;
        }
    }
}
