/*
 * Computes the sample standard deviation of a series, dividing by n − 1.
 */
namespace DalraTra.Classes.Utils
{
    using System;
    using System.Linq;

    public class MathUtils
    {
        /// <summary>
        /// For example, {1,2,3} has mean 2 and squared deviations summing to 2; 2/2 = 1, so the
        /// result is 1.
        /// </summary>
        public static double StandardDeviation(double[] returns)
        {
            double avg = returns.Average();
            return Math.Sqrt(returns.Select(val => (val - avg) * (val - avg)).Sum() / (returns.Length - 1));
        }      
    }
}
