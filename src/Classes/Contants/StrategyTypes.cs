/*
 * Internal class that exposes the strategy type codes AI and FIXED_RULE as static strings.
 */
namespace DalraTra.Classes.Contants
{
    class StrategyTypes
    {
      
        public static string AI = "AI";
        public static string FIXED_RULE = "FIXED_RULE";
    }
}
