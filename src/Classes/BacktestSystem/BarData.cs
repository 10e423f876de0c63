/*
 * Fetches history for a list of symbols in three passes run one after another: a download per
 * symbol, then a load of bar series for every requested time frame, then a load of ticks. Each
 * pass hands one symbol to a helper and moves on only when that helper's completion event comes
 * back, using one shared index that is reset to -1 between passes. Results gather in a list
 * holding one symbol-data object per name, which survives across loads until Reset. The last step
 * sets the complete flag and raises OnComplete on the window's thread.
 */
using System;
using System.Collections.Generic;
using DalraTra.Classes.BacktestSystem.ValueObjects;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using DalraTra.Classes.SymbolsHistory;

namespace DalraTra.Classes.BacktestSystem
{
    internal class BarData
    {
        #region Delegates
        internal delegate void CompleteHandler();
        #endregion

        #region Events
        internal event CompleteHandler OnComplete;
        #endregion

        #region Members
        /// <summary>
        /// The shared model supplies the symbol lookup, the GMT offset setting, the exit flag and
        /// the window used to marshal OnComplete.
        /// </summary>
        internal Model.Model _model = Model.Model.GetInstance();
        private HelperTickDownload _downloadHelper = new HelperTickDownload();
        private HelperLoadTimeSeriesData _loadHelper = new HelperLoadTimeSeriesData();
        private HelperLoadTickData _loadTickHelper = new HelperLoadTickData();
        /// <summary>
        /// Filled by the load handlers across passes and across Load calls; only Reset replaces it.
        /// </summary>
        private List<ObjSymbolData> _data = new List<ObjSymbolData>();
        private bool _complete = false;
        private string[] _symbols;
        private int[] _timeFrames;
        /// <summary>
        /// Starts at -1 because each Next method increments before reading, so the first symbol of
        /// every pass is index 0.
        /// </summary>
        private int _symbolLoadIdx = -1;
        private DateTime _startDate;
        private DateTime _endDate;
        #endregion

        #region Properties
        public bool complete { get { return _complete; } }
        #endregion

        #region Constructor
        public BarData()
        {
            // Subscribed once here, so each helper's completion drives its pass forward for every
            // later Load as well.
            _downloadHelper.OnComplete += OnDownloadComplete;
            _loadHelper.OnComplete += OnLoadComplete;
            _loadTickHelper.OnComplete += OnLoadTickComplete;
        }
        #endregion

        #region Methods
        public void Reset()
        {
            // Only the gathered data is dropped; the complete flag keeps its last value.
            _data = new List<ObjSymbolData>();
        }
        /// <summary>
        /// The symbol array is kept by reference, so it must not be changed until OnComplete fires.
        /// An empty array runs straight through all three passes and completes at once. The
        /// complete flag is cleared until this load has finished.
        /// </summary>
        public void Load(string[] symbols, int[] timeFrames, DateTime startDate, DateTime endDate)
        {
            _complete = false;
            _symbols = symbols;
            _timeFrames = timeFrames;
            _startDate = startDate;
            _endDate = endDate;

            _symbolLoadIdx = -1;
            DownloadNextSymbol();

        }

        private void DownloadNextSymbol()
        {
            _symbolLoadIdx++;
            if (_symbolLoadIdx < _symbols.Length)
            {
                // The pass advances only through OnDownloadComplete, which calls back into this
                // method for the next index.
                _downloadHelper.Execute(1, _model.history.GetSymbolByName(_symbols[_symbolLoadIdx]), _startDate, _endDate, true);

            }
            else
            {
                // With two symbols the index runs 0, 1, then reaches 2, falls to -1 here, and the
                // bar pass begins at 0.
                _symbolLoadIdx = -1;
                LoadNextSymbol();
            }
        }

        private void OnDownloadComplete()
        {
            DownloadNextSymbol();
        }

        private void LoadNextSymbol()
        {
            _symbolLoadIdx++;
            
            if (_symbolLoadIdx < _symbols.Length)
            {
                // The helper receives a fresh list copied from the time-frame array, together with
                // the GMT offset from settings.
                _loadHelper.Execute(_model.history.GetSymbolByName(_symbols[_symbolLoadIdx]), new List<int>(_timeFrames), _startDate, _endDate,
                    _model.settings.gmtOffset, true);
            }
            else
            {
                _symbolLoadIdx = -1;
                LoadTickNextSymbol();
            }
        }

        private void LoadTickNextSymbol()
        {
            _symbolLoadIdx++;

            if (_symbolLoadIdx < _symbols.Length)
            {
                _loadTickHelper.Execute(_model.history.GetSymbolByName(_symbols[_symbolLoadIdx]), _startDate, _endDate);
            }
            else
            {
                Complete();
            }
        }

        private void OnLoadTickComplete()
        {
            // The index still names the symbol whose ticks just loaded, because it moves only when
            // the next Execute is issued.
            ObjSymbolData symbolData = GetSymbolData(_symbols[_symbolLoadIdx]);
            // A symbol missing from the list gets a new entry here; on a repeat Load its existing
            // entry is found and loaded into again.
            if (symbolData == null)
            {
                symbolData = new ObjSymbolData(_symbols[_symbolLoadIdx]);
                _data.Add(symbolData);
            }
            symbolData.LoadTickData(_loadTickHelper.GetData());

            LoadTickNextSymbol();
        }

        private void OnLoadComplete()
        {
            ObjSymbolData symbolData = GetSymbolData(_symbols[_symbolLoadIdx]);
            if (symbolData == null)
            {
                symbolData = new ObjSymbolData(_symbols[_symbolLoadIdx]);
                _data.Add(symbolData);
            }
            // One series is stored per requested time frame, so frames {5, 60} store two series
            // for the symbol.
            for (int a = 0; a < _timeFrames.Length; a++)
            {
                symbolData.LoadBarData(_timeFrames[a], _loadHelper.GetData(_timeFrames[a]));
            }

            LoadNextSymbol();
        }

        /// <summary>
        /// Linear search by exact name that returns the first match, or null when none exists.
        /// </summary>
        private ObjSymbolData GetSymbolData(string name)
        {
            int a;
            ObjSymbolData result = null;
            for (a = 0; a < _data.Count; a++)
            {
                if (_data[a].name == name)
                {
                    result = _data[a];
                    break;
                }
            }
            return result;
        }

        internal void Complete()
        {
            _complete = true;
            // The flag is set even when no handler can run, so callers can still poll complete;
            // the event is skipped without a subscriber, without a live window, or during exit.
            if (OnComplete != null && _model.window != null && !_model.window.IsDisposed
                && !_model.exit)
            {
                if (_model.window.InvokeRequired)
                {
                    // Invoke runs the handler on the window's own thread and waits for it to
                    // finish.
                    _model.window.Invoke(OnComplete);
                }
                else
                {
                    OnComplete();
                }
            }
        }
        #endregion

    }
}
