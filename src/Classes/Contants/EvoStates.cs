/*
 * Integer codes for two search states: RANDOM_SEARCH is 0 and EVO_SEARCH is 1.
 */
namespace DalraTra.Classes.Contants
{
    public class EvoStates
    {
        public static int RANDOM_SEARCH = 0;
        public static int EVO_SEARCH = 1;
    }
}
