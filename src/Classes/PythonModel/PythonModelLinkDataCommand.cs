/*
 * One message exchanged between the client, this link and Python: a command name, a text payload
 * and an error flag.
 */
namespace DalraTra.Classes.PythonModel
{
    internal class PythonModelLinkDataCommand
    {
        public string command;

        public string data;

        public bool error;
    }
}
