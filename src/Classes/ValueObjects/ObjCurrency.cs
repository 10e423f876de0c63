/*
 * Plain holder pairing a currency code with a rate; it has no logic, and both fields start unset
 * (null and 0).
 */
namespace DalraTra.Classes.ValueObjects
{
    public class ObjCurrency
    {
        #region Private Vars
        private string _code;
        private double _rate;
        #endregion

        #region Public Properties
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        public double rate
        {
            get { return _rate; }
            set { _rate = value; }
        }
        #endregion

        public ObjCurrency() { }
    }
}
