/*
 * Keeps the shared model instance, a thread, an MT4 result and a list of price bars, and exposes
 * only the result through a read-only property.
 */
using System.Collections.Generic;
using System.Threading;
using DalraTra.Classes.Model;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperReloadMT4Report : HelperBase
    {
        //PRIVATE VARIABLES
        private Model.Model _model = Model.Model.GetInstance();
        private Thread _thread;
        private ObjMT4Result _result;
        private List<ObjTimeSeriesBar> _priceData;

        //PUBLIC VARIABLES
        public ObjMT4Result result
        {
            get { return _result; }
        }
    }
}
