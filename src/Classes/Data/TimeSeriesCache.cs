/*
 * Hands out requests for a symbol's bars over a range of days as jobs, each identified by a Guid.
 * When a threaded job completes, OnDataAvailable is raised on the window's thread. Bars already
 * cached are looked up by symbol, day and timeframe through GetCacheData.
 */
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Data
{
    public class TimeSeriesCache
    {
        private Model.Model _model = Model.Model.GetInstance();

        private List<ObjTimeSeriesCacheJob> _jobs = new();
        private List<ObjTimeSeriesCacheSymbol> _symbols = new();
        private object _symbolLock = new();

        internal delegate void DataHandler(ObjTimeSeriesCacheJob job);
        internal event DataHandler OnDataAvailable;

        public TimeSeriesCache()
        {
        }

        public ObjTimeSeriesCacheJob GetJob(Guid jobId)
        {
            for(int i = 0; i < _jobs.Count; i++)
            {
                if(_jobs[i].id == jobId)
                {
                    return _jobs[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Start and end are cut to midnight, so an end at 14:30 keeps its day but loses its time.
        /// Only threaded jobs are stored and watched; a non-threaded job's id is still returned,
        /// but GetJob will not find it.
        /// </summary>
        public Guid GetData(ObjHistorySymbol symbol, string tf, DateTime start, DateTime end, bool threaded = true)
        {
            start = new(start.Year, start.Month, start.Day);
            end = new(end.Year, end.Month, end.Day);

            ObjTimeSeriesCacheJob job = new(this, symbol, tf, start, end, threaded);
            
            if(threaded)
            {
                job.OnComplete += new ObjTimeSeriesCacheJob.CompleteHandler(JobCompleteHandler);
                _jobs.Add(job);
            }

            return job.id;
        }
        
        /// <summary>
        /// Unsubscribing first means the handler runs once per job. The event is dropped when no
        /// one listens, when the window is missing or disposed, or when the model is exiting;
        /// otherwise Invoke moves the call onto the window's thread.
        /// </summary>
        private void JobCompleteHandler(ObjTimeSeriesCacheJob job)
        {
            job.OnComplete -= JobCompleteHandler;

            if(OnDataAvailable != null && _model.window != null && !_model.window.IsDisposed && !_model.exit)
            {
                if(_model.window.InvokeRequired)
                {
                    object[] parameters = { job };
                    _model.window.Invoke(OnDataAvailable, parameters);
                }
                else
                {
                    OnDataAvailable(job);
                }
            }
        }

        /// <summary>
        /// Returns null when either the symbol or that day is not cached.
        /// </summary>
        public List<ObjTimeSeriesBar> GetCacheData(string symbol, DateTime day, string tf)
        {
            List<ObjTimeSeriesBar> output = null;
            ObjTimeSeriesCacheSymbol cacheSymbol = GetSymbolByName(symbol);

            if(cacheSymbol != null)
            {
                ObjTimeSeriesCacheDay cacheDay = cacheSymbol.GetDay(day, tf);

                if (cacheDay != null)
                {
                    output = cacheDay.bars;
                }
            }

            return output;
        }

        private ObjTimeSeriesCacheSymbol? GetSymbolByName(string name)
        {
            for(int i = 0; i < _symbols.Count; i++)
            {
                if(_symbols[i].symbol == name)
                {
                    return _symbols[i];
                }
            }

            return null;
        }
    }
}
