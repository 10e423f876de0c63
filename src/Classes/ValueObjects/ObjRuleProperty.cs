/*
 * Holds one named, typed setting of a rule, whose value setter converts its input according to
 * type. The type must be set before the value, which the constructor, Load and Clone all do.
 * GetSaveObject and Load give its JSON form.
 */
using System;
using System.Dynamic;
using System.Text.Json;
using DalraTra.Classes.Utils;

namespace DalraTra.Classes.ValueObjects
{
	public class ObjRuleProperty
	{
        private Guid _id;
        private string _name;
        private string _type;
        private object? _value;

        public ObjRuleProperty(string name, string type, object? defaultValue)
        {
            this.id = Guid.NewGuid();
            this.name = name;
            this.type = type;
            this.value = defaultValue;
        }

        public Guid id
        {
            get => _id;
            set => _id = value;
        }

        public string name
        {
            get => _name;
            set => _name = value;
        }

        public string type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// DOUBLE and INT values are converted from their string form through ConvertUtils. For
        /// DOUBLE, INT and STRING a null is ignored and the old value kept, while any other type,
        /// including the empty one, stores the value unchanged, null too.
        /// </summary>
        public object? value
        {
            get => _value;
            set
            {
                switch (this.type)
                {
                    case "DOUBLE":
                        if (value != null)
                        {
                            this._value = ConvertUtils.StringToDouble(value.ToString());
                        }
                        break;
                    case "INT":
                        if (value != null)
                        {
                            this._value = ConvertUtils.StringToInt(value.ToString());
                        }
                        break;
                    case "STRING":
                        if (value != null)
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

        public ObjRuleProperty Clone()
        {
            // The initializer runs after the constructor, so type is already set when value passes
            // through the setter; the 0 is overwritten.
            return new ObjRuleProperty(this.name, this.type, 0) {
                id = this.id,
                value = this.value
            };
        }

        public dynamic GetSaveObject()
        {
            dynamic json = new ExpandoObject();
            // The id stays a Guid here, whereas ObjRule saves its ids as strings.
            json.id = this.id;
            json.name = this.name;
            json.type = this.type;
            json.value = this.value;

            return json;
        }

        public void Load(JsonElement json)
        {
            // Type is read before value so that the setter converts by the loaded type.
            id = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
            name = GeneralUtils.GetJsonString(json, "name");
            type = GeneralUtils.GetJsonString(json, "type");
            this.value = GeneralUtils.GetJsonObject(json, "value");
            this.value = this.value;
        }
    }
}
