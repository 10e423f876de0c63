/*
 * Defines four string constants, STRING, INT, DOUBLE and MA_MODE, each equal to its own name.
 */
#nullable disable

namespace DalraTra.Classes.Contants
{
    public class CalcPropertyTypes
    {
        public CalcPropertyTypes() { }

        public const string STRING = "STRING";
        public const string INT = "INT";
        public const string DOUBLE = "DOUBLE";
        public const string MA_MODE = "MA_MODE";
    }
}
