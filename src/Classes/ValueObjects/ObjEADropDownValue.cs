/*
 * One dropdown option whose value is kept as a string; the int and double views convert on every
 * read and write.
 */
using DalraTra.Classes.Utils;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjEADropDownValue
    {
        #region Private Vars
        private string _label;
        private string _value;
        #endregion

        #region Public Properties
        public string label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Reading parses the stored text with ConvertUtils; writing stores the number's ToString
        /// form, e.g. setting 14 stores "14".
        /// </summary>
        public int valueInt
        {
            get { return ConvertUtils.StringToInt(_value); }
            set { this.value = value.ToString(); }
        }

        /// <summary>
        /// Same as valueInt, but double.ToString uses the current culture, so the stored decimal
        /// separator can vary.
        /// </summary>
        public double valueDouble
        {
            get { return ConvertUtils.StringToDouble(_value); }
            set { this.value = value.ToString(); }
        }
        #endregion

        public ObjEADropDownValue(string label, string value)
        {
            this.label = label;
            this.value = value;
        }
    }
}
