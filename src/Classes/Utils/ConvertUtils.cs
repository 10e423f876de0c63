/*
 * Parses numeric strings with fixed cultures and returns zero instead of throwing, plus a helper
 * that casts objects to strings. The newer methods use TryParse with explicit number styles, and
 * the Old variants wrap Convert calls in try/catch.
 */
using System;
using System.Globalization;

namespace DalraTra.Classes.Utils
{
    public class ConvertUtils
    {
        private static CultureInfo _enUsCulture = new CultureInfo("en-US");

        /// <summary>
        /// NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding spaces
        /// but no group separators, so "1.5e3" gives 1500 and "1,234.5" gives 0.
        /// </summary>
        public static double StringToDouble(string val)
        {
            if (double.TryParse(val, NumberStyles.Float, _enUsCulture, out double res))
                return res;

            return 0;
        }

        public static int StringToInt(string val)
        {
            int res = 0;
            // Only a sign and thousands separators are allowed, so "1,234" gives 1234 while "1.0"
            // or " 5" give 0.
            Int32.TryParse(val, NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out res);

            return res;
        }

        public static long StringToLong(string val)
        {
            long res = 0;
            Int64.TryParse(val, NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out res);

            return res;
        }

        public static double StringToDoubleOld(string val)
        {
            double ret = 0;
            try
            {
                ret = Convert.ToDouble(val, new CultureInfo("en-US"));
            }
            catch (Exception)
            {
                ret = 0;
            }

            return ret;
        }

        public static int StringToIntOld(string val)
        {
            int ret = 0;
            try
            {
                ret = Convert.ToInt32(val, new CultureInfo("en-US"));
            }
            catch (Exception)
            {
                ret = 0;
            }

            return ret;
        }        

        public static string ObjectToString(object val)
        {
            string ret = "";
            try
            {
                // A null val casts to null and is returned as null, not as an empty string; a
                // non-string throws InvalidCastException and yields "".
                ret = (string)val;
            }
            catch (Exception)
            {
                ret = "";
            }

            return ret;

        }
    }
}
