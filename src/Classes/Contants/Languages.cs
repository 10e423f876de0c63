/*
 * Holds the language code EN and a shared list whose only entry wraps that code.
 */
using DalraTra.Classes.ValueObjects;
using System.Collections.Generic;

namespace DalraTra.Classes.Contants
{
    public class Languages
    {
        public const string EN = "EN";
        public static List<ObjLanguage> languages = new List<ObjLanguage>() { new ObjLanguage(EN) };
    }
}
