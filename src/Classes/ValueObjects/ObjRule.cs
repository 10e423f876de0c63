/*
 * Models one rule in a tree of rules that belongs to a strategy action. Each rule has a type, two
 * input ids, a list of typed properties and a list of child rules. The type decides which default
 * properties exist, and InitialiseProperties rebuilds them when called through SetType or Update.
 * GetSaveObject turns a rule into an ExpandoObject tree and Load rebuilds it from JSON, each
 * recursing into the child rules; Clone and GetRuleByID walk the same tree.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Dynamic;
using DalraTra.Classes.Utils;
using System.ComponentModel;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjRule
    {
        private Guid _id;
        private string _name;
        private string _type;
        private Guid _inputID;
        private Guid _input2ID;
        private ObjStrategyAction _parentAction;
        private BindingList<ObjRuleProperty> _properties = new BindingList<ObjRuleProperty>();
        private BindingList<ObjRule> _rules = new BindingList<ObjRule>();

        /// <summary>
        /// Starts with fresh ids and type LOGIC_AND, which matches no case in InitialiseProperties,
        /// so a new rule has no properties.
        /// </summary>
        public ObjRule(ObjStrategyAction parentAction)
        {
            id = Guid.NewGuid();
            inputID = Guid.NewGuid();
            input2ID = Guid.NewGuid();
            this.SetType("LOGIC_AND");
            name = "New Rule";
            this.parentAction = parentAction;
        }

        public Guid id
        {
            get => _id;
            set => _id = value;
        }

        public string label
        {
            get
            {
                // For example, type VALUE_EQUAL and name New Rule give "RULE[VALUE_EQUAL] New
                // Rule".
                return "RULE[" + type + "] " + name;
            }
        }

        public string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Setting type here leaves properties as they are; SetType also rebuilds them for the new
        /// type.
        /// </summary>
        public string type
        {
            get => _type;
            set => _type = value;
        }

        public void SetType(string type)
        {
            this.type = type;
            this.InitialiseProperties();
        }

        public Guid inputID
        {
            get => _inputID;
            set => _inputID = value;
        }

        public Guid input2ID
        {
            get => _input2ID;
            set => _input2ID = value;
        }

        public ObjStrategyAction parentAction
        {
            get => _parentAction;
            set => _parentAction = value;
        }

        public BindingList<ObjRuleProperty> properties
        {
            get => _properties;
            set => _properties = value;
        }

        public BindingList<ObjRule> rules
        {
            get => _rules;
            set => _rules = value;
        }

        /// <summary>
        /// Depth-first search below this rule: each child is tested, then its own subtree is
        /// searched before the next child. This rule itself is never tested, and null is returned
        /// when nothing matches. The id is compared with Guid.ToString() output, so it must be in
        /// that lowercase hyphenated form.
        /// </summary>
        public ObjRule? GetRuleByID(string id)
        {
            ObjRule? rule = null;

            for (int i = 0; i < _rules.Count; i++)
            {
                if (_rules[i].id.ToString() == id)
                {
                    rule = _rules[i];
                    break;
                }                


                rule = _rules[i].GetRuleByID(id);
                if (rule != null)
                {
                    break;
                }
            }

            return rule;
        }

        /// <summary>
        /// Removes only the first direct child whose id matches; grandchildren are not searched, so
        /// a deeper rule gives false.
        /// </summary>
        public bool DeleteObject(string id)
        {
            bool deleted = false;

            for (int i = 0; i < rules.Count; i++)
            {
                if (rules[i].id.ToString() == id)
                {
                    this.rules.RemoveAt(i);
                    deleted = true; break;
                }
            }

            return deleted;
        }

        /// <summary>
        /// Ids are stored as strings, and children and properties as nested save objects, so the
        /// result mirrors the rule tree.
        /// </summary>
        public dynamic GetSaveObject()
        {
            dynamic saveObj = new ExpandoObject();
            saveObj.id = this.id.ToString();
            saveObj.name = this.name;
            saveObj.type = this.type;
            saveObj.inputID = this.inputID.ToString();
            saveObj.input2ID = this.input2ID.ToString();

            // Get Rules

            saveObj.rules = new ExpandoObject[this._rules.Count];

            for (int i = 0; i < this._rules.Count; i++)
            {
                saveObj.rules[i] = this._rules[i].GetSaveObject();
            }

            // Get Rule Properties

            saveObj.properties = new ExpandoObject[this._properties.Count];

            for (int i = 0; i < this._properties.Count; i++)
            {
                saveObj.properties[i] = this._properties[i].GetSaveObject();
            }


            return saveObj;
        }

        /// <summary>
        /// Takes the values of another rule, but not its child rules or parent. Properties are
        /// rebuilt as defaults for the new type and then filled by position, so value must not hold
        /// more properties than that type's defaults, or the indexer throws.
        /// </summary>
        public void Update(ObjRule value)
        {
            this.id = value.id;
            this.name = value.name;
            this.type = value.type;
            this.inputID = Guid.Parse(value.inputID.ToString());
            this.input2ID = Guid.Parse(value.input2ID.ToString());
            this.InitialiseProperties();

            for (int i = 0; i < value.properties.Count; i++)
            {
                this.properties[i].value = value.properties[i].value;
            }
        }

        /// <summary>
        /// Deep copy under a new parent: children are cloned recursively with the same parent, and
        /// ids are kept, so clone and source share them. The type is set without SetType, and the
        /// constructor left properties empty, so the copied properties are not doubled.
        /// </summary>
        public ObjRule Clone(ObjStrategyAction parent)
        {
            ObjRule clone = new ObjRule(parent);
            clone.id = this.id;
            clone.name = this.name;
            clone.type = this.type;
            clone.inputID = Guid.Parse(this.inputID.ToString());
            clone.input2ID = Guid.Parse(this.input2ID.ToString());

            for (int i = 0; i < this._rules.Count; i++)
            {
                clone.rules.Add(this._rules[i].Clone(parent));
            }

            for (int i = 0; i < this._properties.Count; i++)
            {
                clone.properties.Add(this._properties[i].Clone());
            }

            return clone;
        }

        /// <summary>
        /// Loaded children are appended to any existing rules and take this rule's parentAction, so
        /// set parentAction before calling. An unreadable input id is replaced with a new Guid
        /// instead of failing, while an unreadable id is not caught.
        /// </summary>
        public void Load(JsonElement json)
        {
            id = Guid.Parse(GeneralUtils.GetJsonString(json, "id"));
            name = GeneralUtils.GetJsonString(json, "name");
            type = GeneralUtils.GetJsonString(json, "type");

            try
            {
                inputID = Guid.Parse(GeneralUtils.GetJsonString(json, "inputID"));
            }
            catch (Exception)
            {
                inputID = Guid.NewGuid();
            }

            try
            {
                input2ID = Guid.Parse(GeneralUtils.GetJsonString(json, "input2ID"));
            }
            catch (Exception)
            {
                input2ID = Guid.NewGuid();
            }

            var children = GeneralUtils.GetJsonChildren(json, "rules");

            for (int j = 0; j < children.Count(); j++)
            {
                ObjRule rule = new ObjRule(this.parentAction);
                rule.Load(children[j]);
                this.rules.Add(rule);
            }

            children = GeneralUtils.GetJsonChildren(json, "properties");

            // Unlike child rules, properties are replaced rather than appended.
            this.properties.Clear();

            for (int j = 0; j < children.Count(); j++)
            {
                // The empty type makes the setter store the 0 as is; Load then sets the real type
                // and value.
                ObjRuleProperty property = new ObjRuleProperty("", "", 0);
                property.Load(children[j]);
                this.properties.Add(property);
            }
        }

        /// <summary>
        /// The five comparison types get a Use Input 2 flag defaulting to NO and an INT Value
        /// defaulting to 0; every other type, such as LOGIC_AND, gets none.
        /// </summary>
        public void InitialiseProperties()
        {
            this.properties.Clear();

            switch (this.type)
            {
                case "VALUE_EQUAL_GREATER_THAN":
                case "VALUE_EQUAL_LESS_THAN":
                case "VALUE_GREATER_THAN":
                case "VALUE_LESS_THAN":
                case "VALUE_EQUAL":
                    this.properties.Add(new ObjRuleProperty("Use Input 2", "YES_NO", "NO"));
                    this.properties.Add(new ObjRuleProperty("Value", "INT", 0));
                    break;
            }
        }
    }
}
