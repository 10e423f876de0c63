/*
 * Keeps one symbol's price bars for one time frame in memory. InitialiseData clamps the requested
 * range to the symbol's available range, subscribes to the load helper's OnComplete event and
 * starts a load. OnCompleteHandler stores the helper's bars in _data, clears Busy, sets
 * Initialised and raises OnDataAvailable. The three GetData overloads then return slices of _data,
 * by date range, by bar count up to a date, or by bar count at an offset from the newest bar, each
 * oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable


namespace DalraTra.Classes.Data
{
    /// <summary>
    /// Class providing in-memory time series price data for the given symbol and time frame
    /// </summary>
    public class TimeSeriesData
    {
        #region Public Fields

        /// <summary>
        /// Supplies settings.gmtOffset, which is passed to every load request.
        /// </summary>
        private Model.Model _model = Model.Model.GetInstance();

        public System.Collections.ObjectModel.ObservableCollection<ValueObjects.ObjTimeSeriesBar> data = new System.Collections.ObjectModel.ObservableCollection<ValueObjects.ObjTimeSeriesBar>();
        #endregion

        #region Private Fields
        /// <summary>
        /// Bars from the latest completed load; the GetData overloads walk it from the end and stop
        /// at the first bar outside the range, so they rely on ascending Time order.
        /// </summary>
        private List<ValueObjects.ObjTimeSeriesBar> _data = new List<ValueObjects.ObjTimeSeriesBar>();
        private Helpers.HelperLoadTimeSeriesData _helper = new Helpers.HelperLoadTimeSeriesData();
        /// <summary>
        /// While true, InitialiseData does nothing, so a request made during a load is dropped, not
        /// queued; only OnCompleteHandler clears it.
        /// </summary>
        private bool _busy = false;
        private bool _initialised = false;
        private DateTime _start;
        private DateTime _end;
        private ValueObjects.ObjHistorySymbol _symbol;
        private int _timeFrame;

        private bool _loadAll;
        #endregion

        #region Delegates and Event

        internal delegate void DataHandler();
        internal event DataHandler? OnDataAvailable;

        #endregion

        #region Public Properties

        public bool Busy
        { get { return _busy; } }

        public bool Initialised
        { get { return _initialised; } }

        public ValueObjects.ObjHistorySymbol Symbol
        { get { return _symbol; } }

        public int TimeFrame
        { get { return _timeFrame; } }


        #endregion

        #region Public Methods

        public void InitialiseData (ValueObjects.ObjHistorySymbol symbol, int tf, DateTime start, DateTime end)
        {
            if (!_busy)
            {
                // Reset the flags (and the data reference)
                _busy = true;
                _initialised= false;
                data = null;

                // Store parameters
                _symbol = symbol;
                _timeFrame = tf;

                // Start a background worker thread to load the data, 
                _helper.OnComplete += OnCompleteHandler;

                // A start earlier than the symbol's first available time becomes that time, and
                // the end below is clamped to the symbol's last time the same way.
                if (start >= _symbol.start)
                {
                    _start = start;
                }
                else
                {
                    _start = new DateTime( _symbol.start.Ticks);
                }
                
                if (end <= _symbol.end)
                {
                    _end = end;
                }
                else
                {
                    _end = new DateTime(_symbol.end.Ticks);
                }
                _helper.Execute(_symbol, new List<int> { _timeFrame }, _start, _end, _model.settings.gmtOffset,true);
            }
        }


        /// <summary>
        /// Called by the data load helper upon completion
        /// </summary>
        private void OnCompleteHandler()
        {
            if (!_initialised)
            {
                // _loadAll is never set, so the single-pass branch below is the one that runs.
                if (_loadAll)
                {
                    // First pass keeps the later chunk, requests the symbol's start up to the day
                    // before _start, and moves _start back so the next completion takes the else
                    // branch.
                    if (_start > _symbol.start)
                    {
                        _data = _helper.GetData(_timeFrame);

                        // Need to start again calling the loader to get the earlier chunk of data
                        _helper.Execute(_symbol, new List<int> { _timeFrame }, new DateTime(_symbol.start.Ticks), _start.AddDays(-1), _model.settings.gmtOffset, true);
          
                        _start = new DateTime( _symbol.start.Ticks);
                    }
                    else
                    {
                        // The earlier chunk comes first, so the saved later bars are appended
                        // after it to keep _data in time order.
                        List<ValueObjects.ObjTimeSeriesBar> list = _helper.GetData(_timeFrame);

                        foreach (ValueObjects.ObjTimeSeriesBar rec in _data)
                        {
                            list.Add(rec);
                        }
                        _data = list;

                        _initialised = true;
                        _busy = false;

                        // Remove the event handler
                        _helper.OnComplete -= OnCompleteHandler;
                    }

                }
                else
                {
                    _data = _helper.GetData(_timeFrame);
                    _initialised = true;
                    _busy = false;

                    // Remove the event handler
                    _helper.OnComplete -= OnCompleteHandler;
                }
            }

            // Raised after every completion, including the first of two passes, so subscribers can
            // check Initialised to know whether the data is complete.
            if (OnDataAvailable != null)
            {
                OnDataAvailable();
            }
        }

        /// <summary>
        /// Returns bars with startdate &lt;= Time &lt; enddate + 1 day, so an enddate at midnight
        /// covers that whole day; empty when nothing falls in the range.
        /// </summary>
        public List<ValueObjects.ObjTimeSeriesBar> GetData(DateTime startdate, DateTime enddate)
        {
            List<ValueObjects.ObjTimeSeriesBar> list = new List<ValueObjects.ObjTimeSeriesBar>();

            int i = _data.Count - 1;
            bool inProcess = false;

            while (i >= 0)
            {
                ValueObjects.ObjTimeSeriesBar rec = _data[i];

                if (!inProcess)
                {
                    // The first bar under the upper bound may already precede startdate; then
                    // nothing is added and every older bar fails the start test as well.
                    if (rec.Time < enddate.AddDays(1))
                    {
                        inProcess = true;
                        if (rec.Time >= startdate) list.Add(rec);
                    }
                }
                else
                {
                    if (rec.Time >= startdate)
                    {
                        list.Add(rec);
                    }
                    else
                    {
                        break;      // Break out of the loop as no more records need to be added
                    }
                }

                i--;
            }

            list.Reverse();

            return list;
        }

        /// <summary>
        /// Returns up to bars bars ending at the newest bar with Time &lt;= enddate, with no extra
        /// day added; bars = 3 gives that bar and the two before it. The anchor bar is added before
        /// the count is checked, so bars of zero or less still yields one bar.
        /// </summary>
        public List<ValueObjects.ObjTimeSeriesBar> GetData(int bars, DateTime enddate)
        {
            List<ValueObjects.ObjTimeSeriesBar> list = new List<ValueObjects.ObjTimeSeriesBar>();

            int i = _data.Count - 1;
            bool inProcess = false;

            while (i >= 0)
            {
                ValueObjects.ObjTimeSeriesBar rec = _data[i];

                if (!inProcess)
                {
                    if (rec.Time <= enddate)
                    {
                        inProcess = true;
                        list.Add(rec);
                    }
                }
                else
                {
                    if (list.Count < bars)
                    {
                        list.Add(rec);
                    }
                    else
                    {
                        break;      // Break out of the loop as no more records need to be added
                    }
                }

                i--;
            }

            list.Reverse();

            return list;
        }

        /// <summary>
        /// bar counts back from the newest: with 10 bars loaded, bar = 2 and bars = 3 start at
        /// index 7 and return indices 5 to 7; bar of at least the bar count returns an empty list.
        /// </summary>
        public List<ValueObjects.ObjTimeSeriesBar> GetData(int bars, int bar)
        {
            List<ValueObjects.ObjTimeSeriesBar> list = new List<ValueObjects.ObjTimeSeriesBar>();

            int i = _data.Count - (1+ bar);
         

            while (i >= 0)
            {
                ValueObjects.ObjTimeSeriesBar rec = _data[i];

                if (list.Count < bars)
                {
                    list.Add(rec);
                }
                else
                {
                    break;      // Break out of the loop as no more records need to be added
                }


                i--;
            }

            list.Reverse();

            return list;
        }
        #endregion
    }


}
