/*
 * Holds one tradable symbol's descriptive settings and live figures (price, tick value, download
 * status), and every setter hands its change to NotifyPropertyChanged for the bound UI. The
 * constructor copies fields from an ObjSymbolDesc. init() then loads H1 bars through
 * HelperLoadTimeSeriesData, and initComplete derives current and tickValue from those bars and the
 * model's currency exchange, sets initialised and raises OnInitialised. UpdateDownloaded rewrites
 * status with a rolling 15-second transfer speed. The Model singleton is shared state, supplying
 * the window, settings and currencyExchange used throughout.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;
using DalraTra.Classes.Contants;

namespace DalraTra.Classes.ValueObjects
{
    public class ObjHistorySymbol : System.ComponentModel.INotifyPropertyChanged
    {
        internal delegate void InitialisedHandler(ObjHistorySymbol symbol);
        internal event InitialisedHandler OnInitialised;
        private string _name;
        private string _nameMapping;
        private string _desc;
        private string _category;
        private int _days;
        private DateTime _start;
        private DateTime _end;
        private string _status;
        private double _point;
        private int _digits;
        private double _lotSize;
        private int _profitMode;
        private int _swapType;
        private int _marginCalcMode;
        private double _multiplier;
        private double _current;
        private double _tickValue;
        private bool _downloading;
        private bool _initialised;
        private double _downloadPercent = 0;
        private Model.Model _model = Model.Model.GetInstance();
        private Classes.Helpers.HelperLoadTimeSeriesData _loadHelper;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Does nothing when there is no window, no subscriber, a disposed window or a model that
		/// is exiting. From another thread it blocks on Invoke so handlers run on the window's
		/// thread, and any exception from that call is caught and dropped; on the window's own
		/// thread it calls the handlers directly.
		/// </summary>
		private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
            if (_model.window != null && PropertyChanged != null && !_model.window.IsDisposed && !_model.exit)
            {
                if (_model.window.InvokeRequired)
                {
                    object[] pList = { this, new System.ComponentModel.PropertyChangedEventArgs(propertyName) };
                    try {
                        _model.window.Invoke(PropertyChanged, pList);

                    }
                    catch (Exception) {
                    }
                }
                else {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        public string name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.NotifyPropertyChanged("name");
            }
        }
        public string nameMapping
        {
            get { return this._nameMapping; }
            set
            {
                this._nameMapping = value;
                this.NotifyPropertyChanged("nameMapping");
            }
        }
        public string desc
        {
            get { return this._desc; }
            set
            {
                this._desc = value;
                this.NotifyPropertyChanged("desc");
            }
        }
        /// <summary>
        /// Recomputed on every read and never raised through NotifyPropertyChanged, so changing
        /// name or desc does not announce label by itself.
        /// </summary>
        public string label { get { return this._name + " - " + this._desc; } }
        public string category
        {
            get { return this._category; }
            set
            {
                this._category = value;
                this.NotifyPropertyChanged("category");
            }
        }
        public int days
        {
            get { return this._days; }
            set
            {
                this._days = value;
                this.NotifyPropertyChanged("days");
            }
        }
        public DateTime start
        {
            get { return this._start; }
            set
            {
                this._start = value;
                this.NotifyPropertyChanged("start");
            }
        }
        public DateTime end
        {
            get { return this._end; }
            set
            {
                this._end = value;
                this.NotifyPropertyChanged("end");
            }
        }
        public string status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.NotifyPropertyChanged("status");
            }
        }
        public double point
        {
            get { return this._point; }
            set
            {
                this._point = value;
                this.NotifyPropertyChanged("point");
            }
        }
        public int digits
        {
            get { return this._digits; }
            set
            {
                this._digits = value;
                this.NotifyPropertyChanged("digits");
            }
        }
        public double lotSize
        {
            get { return this._lotSize; }
            set
            {
                this._lotSize = value;
                this.NotifyPropertyChanged("lotSize");
            }
        }
        public int profitMode
        {
            get { return this._profitMode; }
            set
            {
                this._profitMode = value;
                this.NotifyPropertyChanged("profitMode");
            }
        }
        public int swapType
        {
            get { return this._swapType; }
            set
            {
                this._swapType = value;
                this.NotifyPropertyChanged("swapType");
            }
        }
        public int marginCalcMode
        {
            get { return this._marginCalcMode; }
            set
            {
                this._marginCalcMode = value;
                this.NotifyPropertyChanged("marginCalcMode");
            }
        }
        public double multiplier
        {
            get { return this._multiplier; }
            set
            {
                this._multiplier = value;
                this.NotifyPropertyChanged("multiplier");
            }
        }
        public double current
        {
            get { return this._current; }
            set
            {
                this._current = value;
                this.NotifyPropertyChanged("current");
            }
        }
        /// <summary>
        /// Shows current with as many decimals as digits for values 1 to 5; any other value,
        /// including 0 or 6, falls to five decimals. For example, digits 3 and current 1.23456 give
        /// "1.235". The decimal separator follows the current culture.
        /// </summary>
        public string currentStr
        {
            get
            {
                switch (this._digits)
                {
                    case 1: return this._current.ToString("0.0");
                    case 2: return this._current.ToString("0.00");
                    case 3: return this._current.ToString("0.000");
                    case 4: return this._current.ToString("0.0000");
                    case 5: return this._current.ToString("0.00000");
                    default:return this._current.ToString("0.00000");

                }
                }
        }
        public double tickValue
        {
            get { return this._tickValue; }
            set
            {
                this._tickValue = value;
                this.NotifyPropertyChanged("tickValue");
            }
        }
        /// <summary>
        /// Always five decimals; like currentStr it has no notification of its own.
        /// </summary>
        public string tickValueStr
        {
            get
            {
                return this._tickValue.ToString("0.00000");
            }
        }
        public bool downloading
        {
            get { return this._downloading; }
            set
            {
                this._downloading = value;
                this.NotifyPropertyChanged("downloading");
            }
        }
        /// <summary>
        /// Read-only; only initComplete sets the backing field, to true.
        /// </summary>
        public bool initialised
        {
            get { return this._initialised; }
        }

        /// <summary>
        /// Taken by UpdateDownloaded around _downloadPercent, _downloadItems and the status update.
        /// </summary>
        private object _downloadItemLock = new object();
        /// <summary>
        /// Recent download samples; UpdateDownloaded drops any whose date is more than 15 seconds
        /// before now.
        /// </summary>
        private List<Helpers.ValueObjects.DownloadItem> _downloadItems = new List<Helpers.ValueObjects.DownloadItem>();
        /// <summary>
        /// Zeroes the percent high-water mark and empties the sample window so a new download
        /// starts its speed from nothing.
        /// </summary>
        public void ResetDownloaded() {
            _downloadPercent = 0;
            _downloadItems.Clear();
        }
        /// <summary>
        /// _downloadPercent only ever rises, yet status shows the percent passed in. The speed is
        /// the sum of sample sizes in the last 15 seconds divided by 15 and by 1024·1024. If the
        /// sizes are in bytes, samples totalling 31,457,280 give 31457280 / 15 / 1048576 = 2.0
        /// MB/s. Because the divisor is always 15, the figure reads low until 15 seconds of samples
        /// exist.
        /// </summary>
        public void UpdateDownloaded(double downloadedDataSize, double percent) {
            lock (_downloadItemLock ) {
                if (_downloadPercent < percent) {
                    _downloadPercent = percent;
                }
                _downloadItems.Add(new Helpers.ValueObjects.DownloadItem(downloadedDataSize));
                // Walks backwards so RemoveAt does not shift entries that have not been checked
                // yet.
                for (int ii = _downloadItems.Count-1; ii >= 0; ii--) {
                    if (_downloadItems[ii].date < DateTime.Now.AddSeconds(-15)) {
                        _downloadItems.RemoveAt(ii);
                    }
                }
                double totalSize = 0;
                for (int ii = 0; ii < _downloadItems.Count; ii++) {
                    totalSize += _downloadItems[ii].size;
                }
                double speed = totalSize/ 15d/1024d/1024d;
                // Set through the property while the lock is held, so a cross-thread call waits
                // here for the window thread to finish the notification.
                status = "DOWNLOADING " + percent.ToString("0.0") + "% - " + speed.ToString("0.0") +" MB/s";

            }
        }
        /// <summary>
        /// Each assignment goes through a setter and so may notify. nameMapping, days, start, end,
        /// current and tickValue keep their defaults until set elsewhere or by init.
        /// </summary>
        public ObjHistorySymbol(ObjSymbolDesc desc)
        {
            this.name = desc.id;
            this.status = "";
            this.category = desc.category;
            this.desc = desc.desc;
            this.multiplier = desc.multiplier;
            this.point = desc.point;
            this.digits = desc.digits;
            this.lotSize = desc.lotSize;
            this.profitMode = desc.profitMode;
            this.swapType = desc.swapType;
            this.marginCalcMode = desc.marginCalcMode;
        }
        /// <summary>
        /// Subscribes initComplete before Execute so the load's completion reaches it. The range is
        /// a single H1 day with from equal to to. A default end (zero ticks) is passed through
        /// unchanged. A Saturday end is requested as the preceding Friday, while Sunday is not
        /// adjusted.
        /// </summary>
        public void init()
        {
            this._loadHelper = new Helpers.HelperLoadTimeSeriesData();
            this._loadHelper.OnComplete += new Helpers.HelperBase.CompleteHandler(this.initComplete);
            if (this.end.Ticks == 0)
            {
                this._loadHelper.Execute(this, new List<int> { TimeFrameTypes.H1 }, this.end, this.end, _model.settings.gmtOffset, true);
            }
            else
            {
                // Copies only the ticks, so the Kind of end is not carried over.
                DateTime time = new DateTime(this.end.Ticks);

                if (time.DayOfWeek == DayOfWeek.Saturday)
                {
                    time = time.AddDays(-1);
                }
                this._loadHelper.Execute(this, new List<int> { TimeFrameTypes.H1 }, time, time, _model.settings.gmtOffset, true);
            }
        }
        /// <summary>
        /// Removing a freshly built delegate works because delegates compare by target and method.
        /// The last bar's close becomes current unless the pair rate is nonzero, which overrides
        /// it. tickValue is then computed from that price, the bar data is cleared and
        /// OnInitialised is raised. When there are subscribers this path reads _model.window
        /// without a null check.
        /// </summary>
        private void initComplete()
        {
            this._loadHelper.OnComplete -= new Helpers.HelperBase.CompleteHandler(this.initComplete);
            List<ObjTimeSeriesBar> bars = this._loadHelper.GetData(TimeFrameTypes.H1);
            if (bars.Count > 0)
            {
                this.current = bars[bars.Count - 1].Close;
            }

            // Needs a name of at least six characters, or Substring throws. Here the quote
            // currency is always characters 3 to 5, while GetTickValue uses the last three letters
            // for longer names.
            string currS = this.name.Substring(0, 3);
            string currE = this.name.Substring(3, 3);
            double rate = _model.currencyExchange.GetConversion(currS, currE, 1);
            if (rate != 0) {
                this.current = rate;
            }
            // Must follow the current assignments above, because GetTickValue falls back to
            // current when no pair rate exists.
            this.tickValue = this.GetTickValue();
            this._initialised = true;

            this._loadHelper.ClearData();
            if (this.OnInitialised != null)
            {
                if (_model.window.InvokeRequired)
                {
                    object[] pList = { this };
                    _model.window.Invoke(this.OnInitialised, pList);
                    return;
                }
                this.OnInitialised(this);
            }


        }
        /// <summary>
        /// Returns the value of a one-point move on lotSize units, first in the quote currency and
        /// then converted to the account currency when possible. For example, lotSize 100000, point
        /// 0.00001 and price 1.1 give about 1.0 in the quote currency.
        /// </summary>
        public double GetTickValue()
        {
            double value = 0;
            if (name == "DEUIDXEUR") {
                value = 0;
            }
            double pl = this.lotSize; 
            string accCurr = _model.settings.accountCurrency;
            string currS = this.name.Substring(0, 3);
            string currE = this.name.Substring(3, 3);
            // For longer names the quote currency is the last three letters, e.g. "DEUIDXEUR"
            // gives EUR, while the base stays the first three.
            if (this.name.Length > 6)
            {
                currE = this.name.Substring(this.name.Length - 3);
            }
            double price = this.current;
            // A zero return is treated as no rate, leaving current as the price.
            double rate = _model.currencyExchange.GetConversion(currS, currE, 1);
            if (rate != 0)
            {
                price = rate;
            }
            // Taken as a difference of two products rather than pl * point, so floating-point
            // rounding can leave tiny residues such as 0.99999999.
            value = pl * (price + this.point) - pl * price;
            if (currE != accCurr)
            {
                double converted = _model.currencyExchange.GetConversion(currE, accCurr, value);
                // When the account currency is the base currency, dividing by the price converts
                // instead. For example, EURUSD with an EUR account, value 1.0 and price 1.1 gives about
                // 0.909.
                if (converted == 0 && accCurr == currS)
                {
                    converted = value / price;
                }
                // If both the direct conversion and the base-currency division yield zero, the
                // value stays in the quote currency.
                if (converted != 0)
                {
                    value = converted;
                }
            }
            return value;
        }
    }
}
