/*
 * Plain container for one symbol's description: its id, descriptive text, category and the numeric
 * trading properties passed to the constructor, all held as public fields.
 */
using DalraTra.Classes.Model;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjSymbolDesc
    {
        public string id;
        public string desc;
        public string category;
        public double multiplier;
        public double point;
        public int digits;
        public double lotSize;
        public int profitMode;
        public int swapType;
        public int marginCalcMode;


        /// <summary>
        /// Copies each argument into the field of the same name, with no validation or conversion.
        /// </summary>
        public ObjSymbolDesc(string id, string desc, string category, double multiplier, double point, int digits, double lotSize, int profitMode, int swapType, int marginCalcMode)
        {
            this.id = id;
            this.desc = desc;
            this.category = category;
            this.multiplier = multiplier;
            this.point = point;
            this.digits = digits;
            this.lotSize = lotSize;
            this.profitMode = profitMode;
            this.swapType = swapType;
            this.marginCalcMode = marginCalcMode;
        }
    }
}
