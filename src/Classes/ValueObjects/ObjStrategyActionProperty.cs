/*
 * Holds one named setting of an action, with a GUID id, a type string and a value. The value
 * setter converts input according to the type, so the type must be set first, as the constructor,
 * Clone and Load all do.
 */
using System;
using System.Dynamic;
using System.Text.Json;
using DalraTra.Classes.Utils;

namespace DalraTra.Classes.ValueObjects;

public class ObjStrategyActionProperty {
	#region Properties

	private Guid   _id;
	private string _name;
	private string _type;
	private object _value;
	#endregion

	public ObjStrategyActionProperty(string name, string type, object defaultValue) {
		id = Guid.NewGuid();

		this.name = name;
		this.type = type;
		value     = defaultValue;
	} // ObjStrategyActionProperty

	#region Property accessors

	public Guid id {
		get => _id;
		set => _id = value;
	}

	public string name {
		get => _name;
		set => _name = value;
	}

	public string type {
		get => _type;
		set => _type = value;
	}

	public object value {
		get => _value;
		// DOUBLE and INT parse the value's ToString text, so an INT given "5" stores
		// StringToInt("5"). Those two types and STRING keep the previous value on null. Any other
		// type stores the input as given, null included.
		set {
			switch (type) {
				case "DOUBLE":
					_value = value != null ? ConvertUtils.StringToDouble(value.ToString()) : _value;
					break;
				case "INT":
					_value = value != null ? ConvertUtils.StringToInt(value.ToString()) : _value;
					break;
				case "STRING":
					_value = value != null ? value : _value;
					break;
				default:
					_value = value;
					break;
			} // switch
		}
	}
	#endregion

	public ObjStrategyActionProperty Clone() {
		// The 0 is replaced by the initializer, which sets the value through the setter using the
		// copied type.
		return new(name, type, 0) {
			id    = id,
			value = value
		};
	} // Clone

	public dynamic GetSaveObject() {
		dynamic saveObj = new ExpandoObject();

		saveObj.id    = id;
		saveObj.name  = name;
		saveObj.type  = type;
		saveObj.value = value;

		return saveObj;
	} // GetSaveObject

	public void Load(JsonElement json) {
		id   = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
		name = GeneralUtils.GetJsonString(json, "name");
		type = GeneralUtils.GetJsonString(json, "type");
		
		value = GeneralUtils.GetJsonObject(json, "value");
	} // Load
} // ObjStrategyActionProperty
