/*
 * Collects the bars of one symbol and time frame between two dates, either on a background thread
 * or synchronously inside the constructor. DoWork first starts a tick download when the symbol's
 * data ends before the requested end. It then walks the range day by day, taking each day from the
 * TimeSeriesCache or, for non-tick time frames, building it with HelperLoadTimeSeriesData. Bars
 * build up in one list that GetData returns, and in threaded mode Complete then raises OnComplete
 * on the window's thread.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Data;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using System;
using System.Collections.Generic;
using System.Threading;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjTimeSeriesCacheJob
    {
        Model.Model _model = Model.Model.GetInstance();
        HelperLoadTimeSeriesData _helper = new HelperLoadTimeSeriesData();
        List<ObjTimeSeriesBar> _data = new List<ObjTimeSeriesBar>();

        public Guid id;

        public ObjHistorySymbol symbol;
        public string tf;
        public DateTime start;
        public DateTime end;
        public DateTime processedTo;
        public bool complete = false;
        private Thread _thread;

        private TimeSeriesCache _cache;
        private bool _threaded;

        internal delegate void CompleteHandler(ObjTimeSeriesCacheJob job);
        internal event CompleteHandler OnComplete;

        public ObjTimeSeriesCacheJob(TimeSeriesCache cache, ObjHistorySymbol symbol, string tf, DateTime start, DateTime end, bool threaded = true)
        {
            _threaded = threaded;
            _cache = cache;
            this.symbol = symbol;
            this.tf = tf;
            this.start = start;
            this.end = end;
            // processedTo starts at midnight of the start day, so the whole first day is read.
            this.processedTo = new DateTime(this.start.Year, this.start.Month, this.start.Day);

            this.id = Guid.NewGuid();

            if (threaded)
            {
                _thread = new Thread(() => { DoWork(); });
                _thread.Start();
            }
            else
            {
                // When run synchronously, the data is ready once the constructor returns, and
                // Complete is not called.
                DoWork();
            }
        }

        private void DoWork()
        {
            if (symbol.end < end)
            {
                // Primeiro devemos baixar os dados para terminar o alimentador
                HelperTickDownload download = new HelperTickDownload();

                download.Execute(0, symbol, start, end, false);                 
            }

            // Because processedTo is always a midnight, the day containing end is included even
            // when end has a time of day.
            while (processedTo <= end)
            {
                var bars = _cache.GetCacheData(symbol.name, processedTo, tf);
                
                // Tick time frames have no fallback, so a tick day missing from the cache adds no
                // bars.
                if(bars == null && !tf.StartsWith("TICK"))
                {
                    // Agora devemos carregar os ticks referentes aos demais time frames
                    HelperLoadTimeSeriesData importer = new HelperLoadTimeSeriesData();
                                      
                    List<int> tfs = new List<int>();
                    tfs.Add(TimeFrameTypes.FromName(tf));

                    // Loads exactly one day, from processedTo to the next midnight, for the single
                    // time frame requested.
                    importer.Execute(symbol, tfs, processedTo, processedTo.AddDays(1), _model.settings.gmtOffset, false);

                    bars = importer.GetData(TimeFrameTypes.FromName(tf));
                }
                

                if(bars != null)
                {
                    for (int i = 0; i < bars.Count; i++)
                    {
                        _data.Add(bars[i]);
                    }
                }

                // Friday jumps two days to Sunday and skips Saturday, while other days advance by
                // one, giving Friday, Sunday, Monday and so on.
                if(processedTo.DayOfWeek == DayOfWeek.Friday)
                {
                    processedTo = processedTo.AddDays(2);
                }
                else
                {
                    processedTo = processedTo.AddDays(1);
                }
              
            }

            if (_threaded)
            {
                this.Complete();
            }
        }

        internal void Complete()
        {
            // Nothing is raised without a subscriber or a live window, or while the model is
            // exiting; Invoke runs the handler on the window's thread and blocks the worker until
            // it returns.
            if(OnComplete != null && _model.window != null && !_model.window.IsDisposed && _model.exit == false)
            {
                if (_model.window.InvokeRequired)
                {
                    object[] arr = new object[] { this };
                    _model.window.Invoke(OnComplete, arr);
                }
                else
                {
                    OnComplete(this);
                }
            }            
        }

        public List<ObjTimeSeriesBar> GetData()
        {
            // Returns the same list the job fills, not a copy.
            return _data;
        }
    }
}
