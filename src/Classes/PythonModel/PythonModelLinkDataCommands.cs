/*
 * Command names shared by the link and its clients.
 */
namespace DalraTra.Classes.PythonModel
{
    internal class PythonModelLinkDataCommands
    {
        public const string INITIALISE = "INITIALISE";
        public const string INITIALISED = "INITIALISED";
    }
}
