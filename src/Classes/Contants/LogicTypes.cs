/*
 * String codes AND and OR, exposed as static fields of an internal class.
 */
namespace DalraTra.Classes.Contants
{
    class LogicTypes
    {
        public static string AND = "AND";
        public static string OR = "OR";
    }
}
