/*
 * Lists seven rule-type ids, two LOGIC_ ids and five VALUE_ comparison ids, and resolves an id
 * string to its entry.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class RuleTypes
    {
        /// <summary>
        /// The list uses constants declared further down. This works only because they are const
        /// and fixed at compile time; later-declared static or static readonly fields would still
        /// be null when this initializer runs.
        /// </summary>
        public static List<ObjRuleType> types = new List<ObjRuleType>() {

            new ObjRuleType(LOGIC_AND),
            new ObjRuleType(LOGIC_OR),
            new ObjRuleType(VALUE_GREATER_THAN),
            new ObjRuleType(VALUE_LESS_THAN),
            new ObjRuleType(VALUE_EQUAL_GREATER_THAN),
            new ObjRuleType(VALUE_EQUAL_LESS_THAN),
            new ObjRuleType(VALUE_EQUAL),
        };

        public const string LOGIC_AND = "LOGIC_AND";
        public const string LOGIC_OR = "LOGIC_OR";
        public const string VALUE_GREATER_THAN = "VALUE_GREATER_THAN";
        public const string VALUE_LESS_THAN = "VALUE_LESS_THAN";
        public const string VALUE_EQUAL_GREATER_THAN = "VALUE_EQUAL_GREATER_THAN";
        public const string VALUE_EQUAL_LESS_THAN = "VALUE_EQUAL_LESS_THAN";
        public const string VALUE_EQUAL = "VALUE_EQUAL";


        /// <summary>
        /// Scans the list and stops at the first match; an unknown id leaves result null.
        /// </summary>
        public static ObjRuleType? GetFromID(string id)
        {
            ObjRuleType result = null;
            for (int i = 0; i < types.Count; i++)
            {
                if (types[i].id == id)
                {
                    result = types[i];
                    break;
                }
            }
            return result;
        }


    }
}
