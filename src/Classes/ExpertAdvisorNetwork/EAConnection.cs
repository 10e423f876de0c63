/*
 * Declares an empty connection class with only a default constructor.
 */
namespace DalraTra.Classes.ExpertAdvisorNetwork
{
    class EAConnection
    {
        public EAConnection()
        {
        }
    }
}
