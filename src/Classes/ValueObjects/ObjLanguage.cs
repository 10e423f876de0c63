/*
 * Pairs a language id with a display label looked up once, at construction, from the shared
 * model's translations.
 */
using DalraTra.Classes.Utils;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjLanguage
    {
        string _id;
        public string id {
            get { return _id; }
            set { _id = value; }
        }

        string _label;
        public string label {
            get { return _label; }
            set { _label = value; }
        }

        Model.Model _model = Model.Model.GetInstance();

        public ObjLanguage(string id)
        {
            this.id = id;
            this.label = _model.translations.GetTranslation(id);
        }
    }
}
