/*
 * Turns stored hourly tick files for one symbol into per-timeframe MT4 bar and tick output, one
 * ExportMT4Item per requested timeframe. Execute builds every item first and stops at the first
 * failed one. It then starts one thread per item, and each thread walks the whole date range,
 * reading the same files on its own. Each tick is shifted by the GMT offset and daylight saving,
 * rounded by the symbol's point, and either opens a new bar or updates the current one. The
 * threads share only the symbol status, the progress value and the finished-thread count, all
 * changed under _lock, and the last thread to finish calls Complete.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Helpers.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperExportMT4 : HelperBase {
        /// <summary>
        /// Overwritten on each pass of the start loop in Execute, so after it runs this holds only
        /// the last thread started.
        /// </summary>
        private Thread? _thread = null;
        /// <summary>
        /// One item per requested timeframe, in the order of _timeFrames; a thread's index is its
        /// position in this list, so items must not be added or removed while threads run.
        /// </summary>
        private List<ExportMT4Item> _items = new List<ExportMT4Item>();
        private ObjHistorySymbol _symbol;
        public ObjHistorySymbol symbol { get { return _symbol; } }
        private DateTime _startDate;
        private DateTime _endDate;
        private DateTime _currentDate;
        private string _historyFolder;
        private List<int> _timeFrames;
        private bool _exportHst;
        private List<string> _hstFolder;
        private string _server = "";
        /// <summary>
        /// When above zero, each tick is also checked against the item's second timeframe
        /// (timeFrameSym), and that timeframe's tick group is written at each of its boundaries.
        /// </summary>
        private int _mode;
        /// <summary>
        /// Counts finished threads; when it reaches _items.Count the whole export is done.
        /// </summary>
        private int _completeCnt = 0;
        /// <summary>
        /// Highest percentage reported so far by any thread; it only rises, so a slower thread
        /// cannot move the shown progress backwards.
        /// </summary>
        private int _progress = 0;
        
        /// <summary>
        /// Call once per instance: _items is never cleared, so a second call would append a second
        /// set of items.
        /// </summary>
        public void Execute(ObjHistorySymbol symbol, DateTime startDate, DateTime endDate, string historyFolder, List<int> timeFrames, 
            bool exportHst, List<string> hstFolder, string server, int mode) {
            _symbol = symbol;
            _startDate = startDate;
            //Add a date to the start date to ensure ticks are available only for the specified start date
            if(_startDate.Year > 1950) {
                // Dates in 1950 or earlier are used as given; this also avoids the exception that
                // subtracting a day from DateTime.MinValue would raise.
                _startDate = startDate.AddDays(-1);
            }
            _mode = mode;
            // ProcessData loops while the date is at or before _endDate, so the last day read is
            // endDate plus one; e.g. an end of 10 March reads files up to and including 11 March.
            _endDate = endDate.AddDays(1);
            _currentDate = new DateTime(_startDate.Ticks);
            _historyFolder = historyFolder;
            _timeFrames = timeFrames;
            _server = server;
            _exportHst = exportHst;  
            _hstFolder = hstFolder;

            //Setup bar files for writting
            for(var i = 0; i < _timeFrames.Count; i++) {
                ExportMT4Item item = new ExportMT4Item(_symbol, _timeFrames[i], _historyFolder, _exportHst, _hstFolder, _server, _symbol.tickValue, _mode);
                // A failed item stops the export before any thread starts, so Complete is called
                // here directly and the completion count is never used.
                if(item.exportFailed) {
                    lock(_lock) {
                        _symbol.status = "EXPORT FAILED - CLOSE MT4";
                    }
                    Complete();
                    return;
                }
                _items.Add(item);
            }

            _progress = 0;
            _completeCnt = 0;
            for(var i = 0; i < _items.Count; i++) {
                // The for loop has a single i, so the lambda needs its own copy; capturing i
                // directly could let a thread see the value after the loop moved on.
                var tIdx = i;
                var currentDate = new DateTime(_currentDate.Ticks);
                _thread = new Thread(() => { ProcessData(tIdx, currentDate); });
                _thread.Start();
            }
        }

        /// <summary>
        /// Runs on its own thread for the item at threadIdx and only changes that item, so items
        /// need no locking; shared status and progress are changed only under _lock.
        /// </summary>
        private void ProcessData(int threadIdx, DateTime currentDate) {
            int hour, idx;
            DateTime dateTime = new();
            double ask = 0, bid = 0;
            double localTickVal;
            FixedSizeList<double> recentClose = new FixedSizeList<double>(10);
            int dayCount = 0;

            while(currentDate <= _endDate) {
                // On exit the thread returns at once, so its final bar is not written and it is
                // never counted toward completion.
                if(_model.exit) return;

                dayCount++; 
                var year = currentDate.Year.ToString();
                var month = currentDate.Month.ToString().PadLeft(2, '0');
                var day = currentDate.Day.ToString().PadLeft(2, '0');
                // Day folders follow dataFolder\history\<symbol name>\yyyy\MM\dd; a missing folder
                // just means no ticks for that day.
                var folder = _model.settings.dataFolder + "\\history\\" + _symbol.name + "\\" + year + "\\" + month + "\\" + day;
               
                //Get progress
                if(dayCount % 15 == 0) {
                    lock(_lock) {
                        // Position of the current day within the widened range, as a whole
                        // percent; e.g. a range of 40 days with the current day 10 days past the
                        // start gives 100 / 40 × 10 = 25.
                        double progress = (int)Math.Round(100.0 / (_endDate.Ticks - _startDate.Ticks) * (currentDate.Ticks - _startDate.Ticks));
                        if(_progress < progress) {
                            _progress = (int)progress;
                            _symbol.status = "EXPORTING " + _progress + "%";
                        }
                    }
                }

                if(Directory.Exists(folder)) {
                    var files = Directory.GetFiles(folder);
                    // Tick file names start with a two-digit hour, so sorting the names puts the
                    // hours in time order, which bar building relies on.
                    Array.Sort(files);
                    for(idx = 0; idx < files.Length; idx++) {
                        var fileName = Path.GetFileName(files[idx]);
                        if(fileName.Contains("_ticks")) {
                            hour = Convert.ToInt32(fileName.Substring(0, 2));
                            var fileDateTime = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, hour, 0, 0);
                            using(MemoryStream ms = new MemoryStream(File.ReadAllBytes(files[idx]))) {
                                using(BinaryReader br = new BinaryReader(ms)) {
                                    // Each record holds, in order, an Int32 millisecond offset
                                    // from the file's hour, ask and bid as UInt32 raw prices, then
                                    // ask and bid volumes as singles; a record cut short stops the
                                    // file at the first missing field.
                                    while(br.BaseStream.Position < br.BaseStream.Length) {
                                        var millis = BinaryUtils.ReadInt32(br);
                                        dateTime = fileDateTime.AddMilliseconds(millis);
                                        // The GMT offset is added first, and daylight saving is
                                        // then tested on the shifted time, adding one more hour
                                        // when it applies.
                                        if(_model.settings.gmtOffset != 0)
                                            dateTime = dateTime.AddHours(_model.settings.gmtOffset);
                                        if(_model.settings.dayLightSavings != DayLightSavingTypes.NONE && GeneralUtils.IsDST(dateTime, _model.settings.dayLightSavings))
                                            dateTime = dateTime.AddHours(1);

                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        // Raw price times point times multiplier; e.g. a raw
                                        // 123456 with point 0.00001 and multiplier 1 gives
                                        // 1.23456.
                                        ask = BinaryUtils.ReadUInt32(br) * _symbol.point * _symbol.multiplier;
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        bid = BinaryUtils.ReadUInt32(br) * _symbol.point * _symbol.multiplier;
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        var askVolume = (long)BinaryUtils.ReadSingle32(br);
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        var bidVolume = (long)BinaryUtils.ReadSingle32(br);

                                        localTickVal = bid;
                                        // Two decimals for a point of exactly 0.01, three for
                                        // exactly 0.001, five for any other point.
                                        if(_symbol.point == 0.01) {
                                            ask = Math.Round(ask, 2, MidpointRounding.AwayFromZero);
                                            bid = Math.Round(bid, 2, MidpointRounding.AwayFromZero);
                                        }
                                        else if(_symbol.point == 0.001) {
                                            ask = Math.Round(ask, 3, MidpointRounding.AwayFromZero);
                                            bid = Math.Round(bid, 3, MidpointRounding.AwayFromZero);
                                        }
                                        else {
                                            ask = Math.Round(ask, 5, MidpointRounding.AwayFromZero);
                                            bid = Math.Round(bid, 5, MidpointRounding.AwayFromZero);
                                        }

                                        recentClose.Add(bid);

                                        var time = TimeUtils.ToUnixTime(dateTime);
                                        var i = threadIdx;
                                        // Floors the Unix time to the start of its period, using
                                        // decimal so the division is exact; e.g. time 1000000 with
                                        // a 300-second period gives 3333 × 300 = 999900.
                                        long barTime = (long)Math.Floor((decimal)time / _items[i].periodSeconds) * _items[i].periodSeconds;
                                        long symBarTime = (long)Math.Floor((decimal)time / _items[i].symPeriodSeconds) * _items[i].symPeriodSeconds;
                                        var newBar = false;
                                        var symNewBar = false;
                                        // Up to D1 a bar changes whenever the floored time
                                        // changes. W1 opens a bar once at least one period has
                                        // passed since the last bar start, then moves the start to
                                        // midnight and back to the Monday. MN opens on the first
                                        // tick, or when the day of month is below 5 and more than
                                        // 864000 seconds (10 days) have passed, then moves back to
                                        // day 1.
                                        if(_items[i].timeFrame <= TimeFrameTypes.D1) {
                                            if(_items[i].lastBarTime != barTime)
                                                newBar = true;
                                        }
                                        else if(_items[i].timeFrame == TimeFrameTypes.W1) {
                                            if((time - _items[i].lastBarTime) >= _items[i].periodSeconds) {
                                                newBar = true;
                                                barTime = time;
                                                barTime -= barTime % 86400;
                                                while(TimeUtils.UnixDayOfWeek(barTime) != DayOfWeek.Monday) {
                                                    barTime -= 86400;
                                                }
                                            }
                                        }
                                        else if(_items[i].timeFrame == TimeFrameTypes.MN) {
                                            if(_items[i].lastBarTime == 0) newBar = true;
                                            if(TimeUtils.UnixDayOfMonth(time) < 5 && (time - _items[i].lastBarTime) > 864000) newBar = true;
                                            if(newBar) {
                                                barTime = time;
                                                barTime -= barTime % 86400;
                                                while(TimeUtils.UnixDayOfMonth(barTime) != 1) {
                                                    barTime -= 86400;
                                                }
                                            }
                                        }

                                        if(_mode > 0) {
                                            // Same boundary rules as the bar timeframe, applied to
                                            // the second timeframe and its own last start time.
                                            if(_items[i].timeFrameSym <= TimeFrameTypes.D1) {
                                                if(_items[i].lastBarTimeSym != symBarTime)
                                                    symNewBar = true;
                                            }
                                            else if(_items[i].timeFrameSym == TimeFrameTypes.W1) {
                                                if((time - _items[i].lastBarTimeSym) >= _items[i].symPeriodSeconds) {
                                                    symNewBar = true;
                                                    symBarTime = time;
                                                    symBarTime -= symBarTime % 86400;
                                                    while(TimeUtils.UnixDayOfWeek(symBarTime) != DayOfWeek.Monday) {
                                                        symBarTime -= 86400;
                                                    }
                                                }
                                            }
                                            else if(_items[i].timeFrameSym == TimeFrameTypes.MN) {
                                                if(_items[i].lastBarTimeSym == 0) symNewBar = true;
                                                if(TimeUtils.UnixDayOfMonth(time) < 5 && (time - _items[i].lastBarTimeSym) > 864000) symNewBar = true;
                                                if(symNewBar) {
                                                    symBarTime = time;
                                                    symBarTime -= symBarTime % 86400;
                                                    while(TimeUtils.UnixDayOfMonth(symBarTime) != 1) {
                                                        symBarTime -= 86400;
                                                    }
                                                }
                                            }                                            
                                        }

                                        if(symNewBar) {
                                            // The finished group is written before lastBarTimeSym
                                            // moves on, so it still carries the previous start
                                            // time.
                                            _items[i].WriteSymBarTicks();
                                            _items[i].lastBarTimeSym = symBarTime;
                                        }

                                        if(newBar) {
                                            // The current bar is written only if one was opened;
                                            // the first tick of the item has nothing to close.
                                            if(_items[i].bars > 0) {
                                                _items[i].WriteBar();
                                                if(_items[i].timeFrame == TimeFrameTypes.M1) {
                                                    // For M1, gaps of two to four minutes are filled
                                                    // with flat bars at the last close and zero volume;
                                                    // e.g. bars at 10:00 then 10:03 give diff 3, so bars
                                                    // for 10:01 and 10:02 are written. Gaps of five
                                                    // minutes or more stay empty.
                                                    var diff = (barTime - _items[i].lastBarTime) / _items[i].periodSeconds;
                                                    if(diff > 1 && diff < 5) {
                                                        var tb = _items[i].lastBarTime;
                                                        _items[i].lastLow = _items[i].lastClose;
                                                        _items[i].lastHigh = _items[i].lastClose;
                                                        _items[i].lastOpen = _items[i].lastClose;
                                                        _items[i].lastVolume = 0;
                                                        for(var j = 1; j < diff; j++) {
                                                            _items[i].lastBarTime = tb + j * _items[i].periodSeconds;
                                                            _items[i].WriteBar();
                                                            _items[i].bars++;
                                                        }
                                                    }
                                                }
                                            }

                                            //New bar
                                            _items[i].lastBarTime = barTime;
                                            // A new bar opens on the tick's bid, not on the
                                            // ask read before it from the record.
                                            _items[i].lastOpen = bid;
                                            _items[i].lastLow = bid;
                                            _items[i].lastHigh = bid;
                                            _items[i].lastClose = bid;
                                            // A new bar never has zero volume; with no volume in
                                            // the record it counts as 1.
                                            if(askVolume + bidVolume > 0)
                                                _items[i].lastVolume = askVolume + bidVolume;
                                            else
                                                _items[i].lastVolume = 1;
                                            _items[i].bars++;
                                        }
                                        else {
                                            // Later ticks in the bar extend the range and move the
                                            // close using the bid only; the ask does not affect
                                            // bars.
                                            if(_items[i].lastLow > bid) _items[i].lastLow = bid;
                                            if(_items[i].lastHigh < bid) _items[i].lastHigh = bid;
                                            _items[i].lastClose = bid;

                                            _items[i].curVolume = askVolume + bidVolume;
                                            _items[i].lastVolume += _items[i].curVolume;
                                        }

                                        // Zero marks that no tick has been written yet, so the
                                        // first tick's time is kept and the end time follows every
                                        // tick.
                                        if(_items[i].startTickTime == 0) {
                                            _items[i].startTickTime = time;
                                        }
                                        _items[i].endTickTime = time;
                                        _items[i].WriteTick();
                                    }
                                }
                            }
                        }                        
                    }
                }

                currentDate = currentDate.AddDays(1);
                // The day after a Friday becomes Sunday, so Saturday folders are never read; a
                // start date that is itself a Saturday is still read once.
                if(currentDate.DayOfWeek == DayOfWeek.Saturday) {
                    currentDate = currentDate.AddDays(1);
                }
            }

            // After the last day, the open group and the open bar are flushed before the item is
            // closed.
            if(_mode > 0)
                _items[threadIdx].WriteSymBarTicks();

            _items[threadIdx].WriteBar();
            _items[threadIdx].Complete();

            // Every thread counts itself under the lock, so only the last one to finish sets the
            // final status and calls Complete.
            lock(_lock) {
                _completeCnt++;
                if(_completeCnt == _items.Count) {
                    _symbol.status = "EXPORT COMPLETE";
                    Complete();
                }
            }
        }

        private void WriteFXTHeader(int timeFrame) {
            
        }
    }
}
