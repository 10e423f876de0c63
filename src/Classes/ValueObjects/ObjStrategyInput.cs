/*
 * Holds one strategy input: its identity, type, price type and time frame, the calculations
 * attached to it, and lists of values and times. Calculations are copied with ObjCalc.Clone in
 * Clone and Update, saved through each calc's GetSaveObject and rebuilt from JSON with
 * ObjCalc.Load. They are looked up or removed by the string form of their id. The values and times
 * lists take no part in copying, saving or loading.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjStrategyInput
    {
        private Guid _id;
        private string _name;
        private string _type;
        private string _priceType;
        private int _timeFrame;
        private List<double> _values = new List<double>();
        private List<DateTime> _times = new List<DateTime>();

        private List<ObjCalc> _calcs = new List<ObjCalc>();

        public ObjStrategyInput()
        {
            // Every new instance gets a fresh id, which Load and Clone then overwrite with the
            // stored one.
            id = Guid.NewGuid();
        }

        public Guid id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string label
        {
            get
            {
                // Only the TIME type adds the price type to the label; for example name N, type X
                // and time frame 5 give "INPUT[X - 5]  - N".
                if (_type != "TIME")
                    return "INPUT[" + _type + " - " + _timeFrame + "]  - " + _name;
                else
                    return "INPUT[" + _type + " - " + _timeFrame + " - " + _priceType + "]  - " + _name;
            }
        }

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string priceType
        {
            get
            {
                return _priceType;
            }
            set
            {
                _priceType = value;
            }
        }

        public int timeFrame
        {
            get
            {
                return _timeFrame;
            }
            set
            {
                _timeFrame = value;
            }
        }

        public List<double> values
        {
            get
            {
                return _values;
            }
            set
            {
                _values = value;
            }
        }

        public List<DateTime> times
        {
            get
            {
                return _times;
            }
            set
            {
                _times = value;
            }
        }

        public List<ObjCalc> calcs
        {
            get
            {
                return _calcs;
            }
            set
            {
                _calcs = value;
            }
        }

        public ObjStrategyInput Clone()
        {
            ObjStrategyInput clone = new ObjStrategyInput();
            // The clone keeps the source id rather than the one its constructor made, and its
            // values and times lists start empty.
            clone.id = id; 
            clone.name = name; 
            clone.type = type; 
            clone.priceType = priceType;
            clone.timeFrame = timeFrame;

            for (int i = 0; i < _calcs.Count; i++)
            {
                clone.calcs.Add(_calcs[i].Clone());
            }

            return clone;
        }

        public void Update(ObjStrategyInput value)
        {
            id = value.id;
            name = value.name;
            type = value.type;
            priceType = value.priceType;
            timeFrame = value.timeFrame;

            // Existing calcs are dropped and replaced by clones, so later edits to value's calcs
            // do not reach this object; values and times stay as they were.
            calcs.Clear();

            for (int i = 0; i < value.calcs.Count; i++)
            {
                calcs.Add(value.calcs[i].Clone());
            }
        }

        public bool DeleteObject(string id)
        {
            bool deleted = false;

            // Removes only the first calc whose id string equals id, and returns false if none
            // matches.
            for(int i=0; i< calcs.Count; i++)
            {
                if (calcs[i].id.ToString() == id)
                {
                    calcs.RemoveAt(i);
                    deleted = true;
                    break;
                }
            }

            return deleted;
        }

        public dynamic GetSaveObject()
        {
            dynamic save = new System.Dynamic.ExpandoObject();

            save.id = this.id;
            save.name = this.name;
            save.type = this.type;
            save.priceType = this.priceType;
            save.timeFrame = this.timeFrame;
            // Only identity, settings and calcs go into the save object; values and times are not
            // written.
            save.calcs = new System.Dynamic.ExpandoObject[calcs.Count];

            for(int i=0; i < calcs.Count; i++)
            {
                save.calcs[i] = calcs[i].GetSaveObject();
            }

            return save;
        }

        public void Load(JsonElement json)
        {            
            // Guid.Parse throws if the stored id is not a valid GUID.
            id = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
            name = GeneralUtils.GetJsonString(json, "name");
            type = GeneralUtils.GetJsonString(json, "type");
            priceType = GeneralUtils.GetJsonString(json, "priceType");
            timeFrame = GeneralUtils.GetJsonInt(json, "timeFrame");

            List<JsonElement> calcsData = GeneralUtils.GetJsonChildren(json, "calcs");

            // Loaded calcs are appended, so any calcs already in the list stay and come before
            // them.
            for (int i = 0; i < calcsData.Count(); i++)
            {
                ObjCalc calc = new ObjCalc();
                calc.Load(calcsData[i]);

                this.calcs.Add(calc);
            }
        }


        /// <summary>
        /// Returns the first calc whose id string equals id, or null when none does.
        /// </summary>
        public ObjCalc GetCalcByID(string id)
        {
            ObjCalc calc = null;

            for(int i=0; i<_calcs.Count; i++)
            {
                if(_calcs[i].id.ToString() == id)
                {
                    calc = _calcs[i];
                    break;
                }
            }

            return calc;
        }
    }
}
