/*
 * Internal table with two model ids, Tick as 0 and M1 Control Point as 1, plus a linear lookup by
 * id.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    class ModelTypes
    {
        public const int TICK = 0;
        public const int M1_CONTROL = 1;

        public static List<ObjModelType> modelTypes = new List<ObjModelType>() {  new ObjModelType(TICK, "Tick"),

                                                            new ObjModelType(M1_CONTROL, "M1 Control Point")};

        /// <summary>
        /// Returns the first match or null, so GetType(2) yields null here even though
        /// MT4ModelTypes defines 2 as Open.
        /// </summary>
        public static ObjModelType? GetType(int id)
        {
            for (int i = 0; i < modelTypes.Count; i++)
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
