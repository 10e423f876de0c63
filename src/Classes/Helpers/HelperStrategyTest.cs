/*
 * Holds a strategy field and the shared model instance; SetDates, SetInputs and Execute have empty
 * bodies, so calling them has no effect.
 */
using System.Text.Json.Serialization;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperStrategyTest : HelperBase
    {
        //VARIABLES
        private ObjStrategy _strategy;
        private Model.Model _model = Model.Model.GetInstance();

        //--
        //--
        public void SetDates()
        {
        }

        //--
        //--
        public void SetInputs()
        {
        }

        //--
        //--
        public void Execute()
        {
        }
    }
}
