/*
 * One named, typed setting of a calculation, such as a period or a mode, with its own id. The
 * value setter converts incoming values according to the type string, so type must be set before
 * value; the constructor and Load both assign type first. GetSaveObject and Load mirror each other
 * for saving to and restoring from JSON.
 */
using System;
using System.Dynamic;
using System.Text.Json;
using System.Text.Json.Nodes;
using DalraTra.Classes.Utils;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjCalcProperty
    {
        private Guid _id;
        private string _name;
        private string _type;
        private Object _value;

        /// <summary>
        /// For example ("Period", "INT", 30) stores the result of ConvertUtils.StringToInt applied
        /// to "30".
        /// </summary>
        public ObjCalcProperty(string name, string type, Object defaultValue)
        {
            this.id = Guid.NewGuid();
            this.name = name;
            this.type = type;
            this.value = defaultValue;
        }

        #region Public Properties
        public Guid id
        {
            get { return _id; }
            set { _id = value; }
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

        public Object value
        {
            get { return this._value; }
            // For DOUBLE, INT and STRING a null assignment is ignored and the previous value
            // stays; any other type string stores the value unchanged, null included.
            set
            {
                switch (this.type)
                {
                    case "DOUBLE":
                        if(value is not null)
                        {
                            // Any incoming object is converted through its string form, so 30 and
                            // "30" take the same path.
                            this._value = ConvertUtils.StringToDouble(value.ToString());
                        }
                        break;
                    case "INT":
                        if (value is not null)
                        {
                            this._value = ConvertUtils.StringToInt(value.ToString());
                        }
                        break;
                    case "STRING":
                        if (value is not null)
                        {
                            this._value = value;
                        }
                        break;
                    default:
                        this._value = value;
                        break;
                }             
            }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Created with null as the initial value and then overwritten, and it keeps the source id.
        /// </summary>
        public ObjCalcProperty Clone()
        {
            ObjCalcProperty clone = new ObjCalcProperty(this.name, this.type, null);

            clone.id = this.id;
            clone.value = this.value;

            return clone;
        }

        public Object GetSaveObject()
        {
            dynamic obj = new ExpandoObject();

            obj.id = this.id;
            obj.name = this.name;
            obj.type = this.type;
            obj.value = this.value;

            return obj;
        }

        public void Load(JsonElement json)
        {
            this.id = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
            this.name = GeneralUtils.GetJsonString(json, "name");
            // Type is read before value so the setter converts the loaded value by the loaded
            // type.
            this.type = GeneralUtils.GetJsonString(json, "type");
            this.value = GeneralUtils.GetJsonObject(json, "value");
        }
        #endregion
    }
}
