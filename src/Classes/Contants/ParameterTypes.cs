/*
 * Parameter value kinds INT, DECIMAL and STRING, as static string fields.
 */
namespace DalraTra.Classes.Contants
{
    public class ParameterTypes
    {
        public static string INT = "INT";
        public static string DECIMAL = "DECIMAL";
        public static string STRING = "STRING";
    }
}
