/*
 * Draws integers from one Random shared by every caller.
 */
namespace DalraTra.Classes.Utils
{
    using System;

    public class RandomUtils
    {
        private static System.Random _rnd = new System.Random();
             
        /// <summary>
        /// The max is exclusive, so GetRandomInt(1, 6) returns 1 to 5.
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return _rnd.Next(min, max); 
        }
    }
}
