/*
 * A dropdown list identified by id, holding label/value options with linear lookups from a stored
 * value to its label or its position.
 */
using System.Collections.Generic;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjEADropDown
    {
        #region Public Vars
        public string id;
        public List<ObjEADropDownValue> values = new List<ObjEADropDownValue>();
        #endregion

        public ObjEADropDown(string id)
        {
            this.id = id;
        }

        #region Public Functions
        /// <summary>
        /// The first option whose value equals key wins; no match returns an empty string.
        /// </summary>
        public string GetLabel(string key)
        {
            string lbl = "";

            for (int i = 0; i < values.Count; i++)
            {
                if (values[i].value == key)
                {
                    lbl = values[i].label;
                    break;
                }
            }

            return lbl;
        }

        /// <summary>
        /// Returns -1 when no option matches, so callers can detect an unknown key.
        /// </summary>
        public int GetValueIdx(string key)
        {
            int idx = -1;
            for (int i = 0; i < values.Count; i++)
            {
                if (values[i].value == key)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }
        #endregion
    }
}
