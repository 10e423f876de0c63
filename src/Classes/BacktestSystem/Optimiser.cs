using DalraTra.Classes.BacktestSystem;
using DalraTra.Classes.ValueObjects;
using System;
using System.Collections.Generic;

namespace DalraTra.Classes.BacktestSystem {
    /// <summary>
    /// Loads historical bars for the requested symbols and timeframes before optimisation runs.
    /// </summary>
    class Optimiser {
        BarData _barData = new BarData();
        List<String> _threadStatus = new List<string>();
        bool _initialised = false;
        bool _initialising = false;
        DateTime _dataStartDate;
        DateTime _startDate;
        DateTime _endDate;

        public List<string> threadStatus { get => this._threadStatus; }

        public Optimiser() {
            // The handler is attached once here, so later Reset and Load calls on the same BarData
            // reuse it.
            this._barData.OnComplete += OnBarDataComplete;
        }

        /// <summary>
        /// Calls made while _initialising is set are ignored, so a second request cannot restart a
        /// load already in progress.
        /// </summary>
        public void Initialise(string[] symbols, int[] timeFrames, DateTime startDate, DateTime endDate) {
            if (!this._initialising) {
                this._initialising = true;
                this._initialised = false;
                this._startDate = startDate;
                this._endDate = endDate;
                // Data is requested from twelve months before startDate, so bars earlier than the
                // test period are available.
                this._dataStartDate = this._startDate.AddMonths(-12);

                this._barData.Reset();
                this._barData.Load(symbols, timeFrames, this._dataStartDate, this._endDate);
            }
        }

        void OnBarDataComplete() {
        }
    }
}
