/*
 * Loads an MT4 report, fetches price data covering its trades and computes the result, as a chain
 * of asynchronous steps. The report is parsed first; with a symbol and at least one order, the
 * earliest open and latest close set a date range, widened by a day on each side. Ticks are
 * downloaded for that range, M5 bars are then loaded, and the result is computed on a new thread
 * before Complete is called. Progress runs 0 to 50 during the download and 50 to 100 during
 * loading.
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperLoadMT4Report : HelperBase {
        private Thread? _thread = null;
        private string _reportFile = "";
        private Model.Model _model = Model.Model.GetInstance();
        private ObjMT4Result _result;
        public ObjMT4Result result { get { return _result; } }
        private List<ObjTimeSeriesBar> _priceData;
        private HelperLoadTimeSeriesData? _loadTimeSeriesHelper = null;
        private HelperTickDownload _downloadHelper = null;
        private DateTime _start;
        private DateTime _end;

        public void Execute(string reportFile) {
            _reportFile = reportFile;
            _thread = new Thread(() => { LoadReport(); });
            _thread.Start();
        }

        private void LoadReport() {
            // The parsed report is read into _result, which also serves as the public result.
            _result = GeneralUtils.GetResultsFromReportString(GeneralUtils.ReadFileData(_reportFile), null);

            // A report without a symbol or without orders skips price loading and completes
            // straight away.
            if(_result.symbol != null && _result.orders.Count > 0) {
                _start = _result.orders[0].openTime;
                _end = _result.orders[0].closeTime;
                foreach(var item in _result.orders) {
                    if(item.openTime.Ticks < _start.Ticks)
                        _start = item.openTime;

                    if(item.closeTime.Ticks > _end.Ticks)
                        _end = item.closeTime;
                }

                _downloadHelper = new HelperTickDownload();
                _downloadHelper.OnComplete += DownloadComplete;
                _downloadHelper.OnProgress += DownloadProgress;
                // Truncates both ends to midnight and widens by one day; e.g. trades from 5 March
                // 14:00 to 10 March 09:00 give 4 March to 11 March.
                _start = new DateTime(_start.Year, _start.Month, _start.Day);
                _end = new DateTime(_end.Year, _end.Month, _end.Day);
                _start = _start.AddDays(-1);
                _end = _end.AddDays(1);
                _downloadHelper.Execute(5, result.symbol, _start, _end, true);
                
                // Returns without Complete; DownloadComplete continues the chain and Complete is
                // reached at the end of LoadCalcResult.
                return;
            }

            Complete();
        }

        private void DownloadProgress(double progress, string text) {
            // Maps download progress into the first half; e.g. 40 becomes 20.
            Progress(progress * 0.5, "DOWNLOADING PRICE DATA");
        }

        private void DownloadComplete() {
            // Unsubscribes before dropping the reference so no further events from this download
            // reach the handlers.
            _downloadHelper.OnComplete -= DownloadComplete;
            _downloadHelper.OnProgress -= DownloadProgress;
            _downloadHelper = null;

            _loadTimeSeriesHelper = new HelperLoadTimeSeriesData();
            _loadTimeSeriesHelper.OnComplete += TimeSeriesLoadComplete;
            _loadTimeSeriesHelper.OnProgress += TimeSeriesLoadProgress;
            _loadTimeSeriesHelper.Execute(_result.symbol, new List<int>() { TimeFrameTypes.M5 }, _start, _end, _model.settings.gmtOffset, true);
        }

        private void TimeSeriesLoadProgress(double progress, string text) {
            // Maps loading progress into the second half; e.g. 60 becomes 80.
            Progress(50 + (progress * 0.5), "LOADING PRICE DATA");
        }

        private void TimeSeriesLoadComplete() {
            _loadTimeSeriesHelper.OnComplete -= TimeSeriesLoadComplete;
            _loadTimeSeriesHelper.OnProgress -= TimeSeriesLoadProgress;

            // Only M5 bars were requested, so only that timeframe is read back.
            _priceData = _loadTimeSeriesHelper.GetData(TimeFrameTypes.M5);
            _loadTimeSeriesHelper = null;

            // The calculation runs on its own thread rather than inside the load helper's
            // completion callback.
            _thread = new Thread(() => { LoadCalcResult(); });
            _thread.Start();
        }

        private void LoadCalcResult() {
            // The widened end date, one day after the last close, is passed as the end of the
            // calculation.
            _result.CalcResult(_priceData, _result.symbol.tickValue, _result.initialBalance, _model.settings.accountMargin, _model.settings.accountCommission, _end);
            Complete();
        }
    }
}
