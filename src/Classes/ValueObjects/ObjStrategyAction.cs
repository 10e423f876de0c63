/*
 * Represents one strategy action: a GUID id, a name, a type string, a list of rules and a list of
 * typed properties whose defaults depend on the type. SetType, the constructor and Update rebuild
 * the property list through InitialiseProperties. Assigning the type property alone leaves the
 * property list as it is. GetSaveObject turns the action into a tree of ExpandoObjects, Load reads
 * it back from a JsonElement, and Clone builds a copy with cloned rules and properties.
 * DeleteObject and GetRuleByID search the rules in order and hand the search down to each rule's
 * own method before moving to the next.
 */
using System;
using System.Dynamic;
using System.Text.Json;
using DalraTra.Classes.Utils;
using System.ComponentModel;
using System.Linq;

namespace DalraTra.Classes.ValueObjects;

public class ObjStrategyAction {
	#region Properties

	private string _name;
	private string _type;
	private Guid   _id;

	private BindingList<ObjRule> _rules = new();

	private BindingList<ObjStrategyActionProperty> _properties = new();
	#endregion

	/// <summary>
	/// Each new action gets a fresh id and starts with the default properties of its type.
	/// </summary>
	public ObjStrategyAction(string type) {
		id = Guid.NewGuid();

		SetType(type);
	}

	#region Property accessors

	/// <summary>
	/// For example, type "TIME_AVERAGING" and name "A" give "ACTION[TIME_AVERAGING] A".
	/// </summary>
	public string label => $"ACTION[{_type}] {_name}";

	public string name {
		get => _name;
		set => _name = value;
	}

	public string type {
		get => _type;
		set => _type = value;
	}

	public void SetType(string type) {
		this.type = type;
		InitialiseProperties();
	} // SetType

	public Guid id {
		get => _id;
		set => _id = value;
	}

	public BindingList<ObjRule> rules {
		get => _rules;
		set => _rules = value;
	}

	public BindingList<ObjStrategyActionProperty> properties {
		get => _properties;
		set => _properties = value;
	}
	#endregion

	#region Methods

	public bool AddRule(ObjRule rule) {
		var addedOK = false;

		if (RuleIsValid(rule)) {
			rules.Add(rule);
			addedOK = true;
		} // if

		return addedOK;
	} // AddRule

	public bool RuleIsValid(ObjRule rule) {
		return true;
	} // RuleIsValid

	/// <summary>
	/// Children are written in list order, and an empty list gives an empty array; unlike a
	/// property's save object, the id is stored as text.
	/// </summary>
	public dynamic GetSaveObject() {
		dynamic saveObj = new ExpandoObject();

		saveObj.id   = id.ToString();
		saveObj.name = name;
		saveObj.type = type;
		saveObj.rules = new ExpandoObject[_rules.Count];
		for (var i = 0; i < _rules.Count; i++) {
			saveObj.rules[i] = _rules[i].GetSaveObject();
		} // for

		saveObj.properties = new ExpandoObject[_properties.Count];
		for (var i = 0; i < _properties.Count; i++) {
			saveObj.properties[i] = _properties[i].GetSaveObject();
		} // for

		return saveObj;
	} // GetSaveObject

	public ObjStrategyAction Clone() {
		// The copy keeps this action's id, so both share one identity.
		var cloned = new ObjStrategyAction(type) {
			id   = id,
			name = name
		};
		// The constructor gave the copy the type's default properties; they are replaced by copies
		// of this action's own.
		cloned.properties.Clear();

		for (var ruleIndex = 0; ruleIndex < _rules.Count; ruleIndex++) {
			// Each rule's Clone receives the copy, just as Load passes this action when it creates
			// a rule.
			cloned.rules.Add(_rules[ruleIndex].Clone(cloned));
		} // for

		for (var propertyIndex = 0; propertyIndex < _properties.Count; propertyIndex++) {
			cloned.properties.Add(_properties[propertyIndex].Clone());
		} // for

		return cloned;
	} // Clone

	public void Update(ObjStrategyAction value) {
		id   = value.id;
		name = value.name;
		type = value.type;
		// Properties are rebuilt from the new type's defaults, then values are copied by position
		// for as many properties as both lists hold.
		InitialiseProperties();

		// Values pass through the target property's setter, so they are converted to that
		// property's type; if the source has two properties and the new type defines one, only the
		// first is copied.
		for (var i = 0; i < value.properties.Count && i < properties.Count; i++) {
			properties[i].value = value.properties[i].value;
		} // for
	} // Update

	public void InitialiseProperties() {
		properties.Clear();
		// Any type other than these two leaves the list empty.
		switch (type) {
			case "TIME_AVERAGING":
				properties.Add(new("Maximum Position Count", "INT", 3));
				break;
			case "PRICE_AVERAGING":
				properties.Add(new("Maximum Position Count", "INT", 3));
				break;
		}
	} // InitialiseProperties

	/// <summary>
	/// Matches by the id's string form. A rule is checked itself, then searched inside, before the
	/// next rule. The search stops at the first hit and returns false for an empty list or no
	/// match.
	/// </summary>
	public bool DeleteObject(string id) {
		var deleted = false;

		for (var index = 0; index < rules.Count; index++) {
			if (rules[index].id.ToString() == id) {
				rules.RemoveAt(index);
				
				deleted = true;
				break;
			} // if

			deleted = rules[index].DeleteObject(id);
			if (deleted) break;
		} // for

		return deleted;
	} // DeleteObject

	public void Load(JsonElement json) {
		// Guid.Parse throws if the stored id is not valid GUID text.
		id   = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
		name = GeneralUtils.GetJsonString(json, "name");
		// The type is set without SetType, so no defaults are built; the properties come from the
		// JSON instead.
		type = GeneralUtils.GetJsonString(json, "type");
		
		var rulesData = GeneralUtils.GetJsonChildren(json, "rules");
		for (var index = 0; index < rulesData.Count(); index++) {
			ObjRule rule = new(this);
			rule.Load(rulesData[index]);
			rules.Add(rule);
		} // for
		
		var propertiesData = GeneralUtils.GetJsonChildren(json, "properties");
		properties.Clear();
		for (var index = 0; index < propertiesData.Count(); index++) {
			// The placeholder values are overwritten: Load sets the type before the value, so the
			// value is converted using the stored type.
			ObjStrategyActionProperty property = new("", "", 0);
			property.Load(propertiesData[index]);
			properties.Add(property);
		} // for
	} // Load

	/// <summary>
	/// Searches the same way as DeleteObject and returns null when no rule or nested rule matches.
	/// </summary>
	public ObjRule GetRuleByID(string id) {
		ObjRule rule = null;
		
		for (var index = 0; index < _rules.Count; index++) {
			if (_rules[index].id.ToString() == id) {
				rule = _rules[index];
				break;
			} // if

			rule = _rules[index].GetRuleByID(id);
			if (rule != null) break;
		} // for
		
		return rule;
	} // GetRuleByID
	#endregion
} // ObjStrategyAction
