/*
 * Declares a launcher with a private thread field and an Execute method whose empty body does
 * nothing when called.
 */
using System.Threading;
using DalraTra.Classes.Model;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperMT4TesterLauncher : HelperBase
    {
        //PRIVATE VARIABLES
        private Thread _thread;

        //--
        //--
        public void Execute()
        {
        }
    }
}
