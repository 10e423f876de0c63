/*
 * Declares an empty StrategyTester class with only a parameterless constructor.
 */
namespace DalraTra.Classes
{
    public class StrategyTester
    {
        public StrategyTester()
        { }
    }
}
