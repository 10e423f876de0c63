/*
 * Property value kinds for strategy actions: STRING, INT and DOUBLE.
 */
namespace DalraTra.Classes.Contants
{
    public class StrategyActionPropertyTypes
    {
        public const string STRING = "STRING";
        public const string INT = "INT";
        public const string DOUBLE = "DOUBLE";
    }
}
