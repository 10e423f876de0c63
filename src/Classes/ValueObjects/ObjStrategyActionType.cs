/*
 * Pairs an action type id with a display label that is looked up in the shared model's
 * translations each time it is read.
 */
using DalraTra.Classes.Model;

namespace DalraTra.Classes.ValueObjects;

public class ObjStrategyActionType {
	#region Properties

	private string _id;
	private string _label;

	private Model.Model _model = Model.Model.GetInstance();
	#endregion

	#region Property accessors

	public string id {
		get => _id;
		set => _id = value;
	}

	public string label {
		get => _model.translations.GetTranslation(id);
		set => _label = value;
	}
	#endregion

	#region Constructor

	public ObjStrategyActionType(string id) {
		this.id = id;
	} // ObjStrategyActionType
	#endregion
} // ObjStrategyActionType
