/*
 * Names a strategy-input type by id and gets its display text from the translations held by the
 * shared Model instance.
 */
using DalraTra.Classes.Model;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjStrategyInputType
    {
        Model.Model _model = Model.Model.GetInstance();
        private string _id;
        private string _label;

        public string id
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
                // Each read translates id afresh through the model's translations.
                return _model.translations.GetTranslation(id);
            }

            set
            {
                _label = value;
            }
        }

        public ObjStrategyInputType(string id)
        {
            this.id = id;
        }
    }
}
