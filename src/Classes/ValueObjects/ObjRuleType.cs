/*
 * Pairs a rule type id with a display label, looked up by that id in the shared model's
 * translations.
 */
using DalraTra.Classes.Model;

namespace DalraTra.Classes.ValueObjects
{
	public class ObjRuleType
	{
		private string _id;
		private string _label;

		private Model.Model _model = Model.Model.GetInstance();

		public ObjRuleType(string id)
		{
			this.id = id;
		}

		public string id
		{
			get => _id;
			set => _id = value;
		}

		public string label
		{
			get => _model.translations.GetTranslation(this.id);
			set => _label = value;
		}
	}
}
