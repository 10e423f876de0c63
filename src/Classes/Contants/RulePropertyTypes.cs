/*
 * String codes for rule property kinds: STRING, INT, DOUBLE and YES_NO.
 */
namespace DalraTra.Classes.Contants
{
    public class RulePropertyTypes
    {
        public const string STRING = "STRING";
        public const string INT = "INT";
        public const string DOUBLE = "DOUBLE";

        public const string YES_NO = "YES_NO";
    }
}
