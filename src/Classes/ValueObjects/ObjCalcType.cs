/*
 * Pairs a calculation type id with a display label that is looked up from the model's translations
 * each time it is read.
 */
using DalraTra.Classes.Model;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjCalcType
    {
        #region Private Vars
        private string _id;
        private string _label;
        /// <summary>
        /// The model instance is fetched when the object is created and used for every later label
        /// read.
        /// </summary>
        private Model.Model _model = Model.Model.GetInstance();
        #endregion

        public ObjCalcType(string id)
        {
            this.id = id;
        }

        #region Public Properties
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string label
        {
            // Each read returns the translation of id, so the label follows the current
            // translations.
            get { return _model.translations.GetTranslation(this.id); }
            set { _label = value; }
        }
        #endregion
    }
}
