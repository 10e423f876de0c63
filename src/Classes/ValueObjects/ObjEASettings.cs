/*
 * Holds a list of parameters as settings; the list stays null until assigned, since neither the
 * field nor the constructor creates one.
 */
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjEASettings
    {
        #region Private vars
        private List<ObjParameter> _settings;
        #endregion

        #region Public Properties
        public List<ObjParameter> settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
        #endregion

        public ObjEASettings() { }
    }
}
