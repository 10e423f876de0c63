/*
 * Describes one configurable indicator calculation: a type string, a name, an input buffer number
 * and a list of typed properties whose defaults depend on the type. SetType and
 * InitialiseProperties rebuild the property list, Clone and Update copy settings between
 * instances, and GetSaveObject and Load turn the object into an ExpandoObject tree and back from
 * JSON. CalcNext computes one value per call from a data series and appends it to the first output
 * buffer, which GetBuffer exposes. The constructor creates no buffers, so CalcNext writes to
 * buffers[0] only after InitialiseBuffers has run, as Load does.
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Text.Json;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjCalc
    {
        #region Private Vars
        private Guid _id;
        private string _name;
        private string _type;
        private int _inputBuffer;
        private BindingList<ObjCalcProperty> _properties = new BindingList<ObjCalcProperty>();
        private List<ObjCalcBuffer> _buffers = new List<ObjCalcBuffer>();
        #endregion

        /// <summary>
        /// A new calculation gets a fresh id and the moving-average defaults (Period 30, Shift 0,
        /// Mode EMA), but an empty buffer list.
        /// </summary>
        public ObjCalc()
        {
            id = Guid.NewGuid();
            SetType("MOVING_AVERAGE");
            name = "New Calc";
        }

        #region Public Properties
        public Guid id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Read-only display text built from type and name, e.g. type MOVING_AVERAGE and name New
        /// Calc give "CALC[MOVING_AVERAGE] New Calc".
        /// </summary>
        public string label
        {
            get { return "CALC[" + this._type + "] " + this._name; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int inputBuffer
        {
            get { return _inputBuffer; }
            set { _inputBuffer = value; }
        }

        public BindingList<ObjCalcProperty> properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
        
        public List<ObjCalcBuffer> buffers
        {
            get {  return _buffers; }
            set { _buffers = value; }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Changing the type through this method discards all current property values and replaces
        /// them with that type's defaults; assigning the type property directly leaves the
        /// properties untouched.
        /// </summary>
        public void SetType(string type)
        {
            this.type = type;
            InitialiseProperties();
        }
   
        /// <summary>
        /// Deep-copies each property but keeps the same id, so the copy is identified as the same
        /// calculation; buffers are not copied and the clone starts with an empty buffer list.
        /// </summary>
        public ObjCalc Clone()
        {
            ObjCalc clone = new ObjCalc();

            clone.id = this.id;
            clone.name = this.name;
            clone.type = this.type;
            clone.inputBuffer = this.inputBuffer;
            // The clone's constructor already filled default moving-average properties, which must
            // be removed before the copies are added.
            clone.properties.Clear();
            for (int i = 0; i < _properties.Count; i++)
            {
                clone.properties.Add(_properties[i].Clone());
            }

            return clone;
        }

        public void Update(ObjCalc value)
        {
            this.id = value.id;
            this.name = value.name;
            this.type = value.type;
            this.inputBuffer = value.inputBuffer;
            // Values are copied by position onto the defaults rebuilt for the new type, so value
            // must list its properties in the same order as InitialiseProperties creates them, and
            // no more of them, or the indexing below fails.
            InitialiseProperties();
            for (int i = 0; i < value.properties.Count; i++)
            {
                this.properties[i].value = value.properties[i].value;
            }
        }

        /// <summary>
        /// Builds an ExpandoObject holding the calculation fields plus one nested save object per
        /// property, the same shape Load reads back.
        /// </summary>
        public Object GetSaveObject()
        {
            dynamic obj = new ExpandoObject();
   
            obj.id = this.id;
            obj.name = this.name;
            obj.type = this.type;
            obj.inputBuffer = this.inputBuffer;
            obj.properties = new ExpandoObject[_properties.Count];
            for (int i = 0; i < _properties.Count; i++)
            {
                obj.properties[i] = _properties[i].GetSaveObject();
            }

            return obj;
        }

        /// <summary>
        /// Properties come from the JSON rather than InitialiseProperties, so a saved Period of 50
        /// survives instead of reverting to 30. An id that is not a valid Guid makes Guid.Parse
        /// throw.
        /// </summary>
        public void Load(JsonElement json)
        {
            this.id = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
            this.name = GeneralUtils.GetJsonString(json, "name");
            this.type = GeneralUtils.GetJsonString(json, "type");
            this.inputBuffer = GeneralUtils.GetJsonInt(json, "inputBuffer");
            List<JsonElement> childs = GeneralUtils.GetJsonChildren(json, "properties");
            this.properties.Clear();
            for (int i = 0; i < childs.Count();i++)
            {
                // The placeholder name, type and value are all overwritten by prop.Load.
                ObjCalcProperty prop = new ObjCalcProperty("", "", 0);
                prop.Load(childs[i]);
                this.properties.Add(prop);
            }
            InitialiseBuffers();
        }

        /// <summary>
        /// Empties the values stored in each buffer but keeps the buffer objects themselves.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                buffers[i].buffer.Clear();
            }
        }

        /// <summary>
        /// Empties the values in any existing buffers, then appends count new buffers after them.
        /// </summary>
        public void InitialiseBuffers()
        {
            int count = 1;
            Clear();
            for (int i = 0; i < count; i++)
            {
                buffers.Add(new ObjCalcBuffer());
            }
        }

        /// <summary>
        /// Computes the next output from the end of data, shifted back by Shift; inputValue is not
        /// read. The result stays 0.0 when no branch assigns it, and only the SMA branch appends to
        /// buffers[0].
        /// </summary>
        public double CalcNext(double inputValue, List<double> data)
        {
            ///RETURNING DOUBLE VALUE
            double newValue = 0.0;

            switch (this.type)
            {
                case "MOVING_AVERAGE":
                    if (GetPropertyString("Mode") == "SMA")
                    {
                        int maPeriod = GetPropertyInt("Period");
                        int maShift = GetPropertyInt("Shift");
                        double maTotal = 0.0;
                        int maTotalCount = 0;
                        // With data [1,2,3,4,5], Period 3 and Shift 1, indexes 3, 2 and 1 are
                        // read, giving (4+3+2)/3 = 3.
                        for (int i = 0; i < maPeriod; i++)
                        {
                            int maIdx = data.Count - 1;
                            maIdx = maIdx - i - maShift;
                            // Negative indexes are excluded, so near the start of the series fewer
                            // than Period values are averaged.
                            if (maIdx >= 0)
                            {
                                maTotal += data[maIdx];
                                maTotalCount++;
                            }
                        }
                        newValue = 0;
                        // With data [10,20], Period 3 and Shift 0, index -1 is skipped and the
                        // result is (20+10)/2 = 15; an empty series or a Period of 0 leaves the
                        // count at 0 and the result at 0.
                        if(maTotalCount>0)
                        {
                            newValue = maTotal / maTotalCount;
                        }

                        this.buffers[0].buffer.Add(newValue);
                    }
                    break;
                case "RSI":
                    break;
                case "PSAR":
                    break;
                case "RMI":
                    break;
                case "MACD":
                    break;
                case "ATR":
                    break;
                case "FRACTALS":
                    break;
            }

            return newValue;
        }

        /// <summary>
        /// An index at or past the buffer count falls back to the first buffer.
        /// </summary>
        public List<double> GetBuffer(int buffer)
        {
            if(buffer<buffers.Count)
            {
                return buffers[buffer].buffer;
            }
            return buffers[0].buffer;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Clears the list first, so it ends up holding only the defaults for the current type; an
        /// unrecognised type or FRACTALS leaves it empty.
        /// </summary>
        public void InitialiseProperties()
        {
            properties.Clear();

            switch (this.type)
            {
                case "RSI":
                    properties.Add(new ObjCalcProperty("Period", "INT", 14));
                    break;
                case "MOVING_AVERAGE":
                    {
                        properties.Add(new ObjCalcProperty("Period", "INT", 30));
                        properties.Add(new ObjCalcProperty("Shift", "INT", 0));
                        // MA_MODE is not one of the types ObjCalcProperty converts, so the string
                        // is stored as given and GetPropertyString can cast it back.
                        properties.Add(new ObjCalcProperty("Mode", "MA_MODE", "EMA"));
                    }
                    break;
                case "PSAR":
                    properties.Add(new ObjCalcProperty("Step", "DOUBLE", 0.01));
                    properties.Add(new ObjCalcProperty("Maximum", "DOUBLE", 0.1));
                    break;
                case "RMI":
                    properties.Add(new ObjCalcProperty("Period", "INT", 14));
                    break;
                case "MACD":
                    properties.Add(new ObjCalcProperty("Fast EMA", "INT", 12));
                    properties.Add(new ObjCalcProperty("Slow EMA", "INT", 26));
                    properties.Add(new ObjCalcProperty("MACD SMA", "INT", 9));
                    break;
                case "ATR":
                    properties.Add(new ObjCalcProperty("Period", "INT", 14));
                    break;
                case "FRACTALS":
                    break;
            }
        }

        /// <summary>
        /// The getters scan every property without stopping, so if a name repeats the last match
        /// wins; a missing name yields 0, 0.0 or an empty string. The unboxing cast throws
        /// InvalidCastException if the stored value is not of the requested type.
        /// </summary>
        public double GetPropertyDouble(string property)
        {
            double value = 0.0;
            for (int i = 0; i < properties.Count; i++)
            {
                if (properties[i].name == property)
                {
                    value = (double)properties[i].value;
                }
            }
            return value;
        }

        public int GetPropertyInt(string property)
        {
            int value = 0;
            for (int i = 0; i < properties.Count; i++)
            {
                if (properties[i].name == property)
                {
                    value = (int)properties[i].value;
                }
            }
            return value;
        }

        public string GetPropertyString(string property)
        {
            string value = "";
            for (int i = 0; i < properties.Count; i++)
            {
                if (properties[i].name == property)
                {
                    value = (string)properties[i].value;
                }
            }
            return value;
        }
        #endregion
    }
}
