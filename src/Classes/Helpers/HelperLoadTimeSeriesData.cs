/*
 * Builds OHLC bar series for one symbol and a set of timeframes from hourly binary tick files
 * stored in one folder per day. Execute resets the shared state, creates one output series per
 * timeframe, and either starts ProcessData on worker threads or runs it inline. Each ProcessData
 * call walks the days from start to end and takes the days whose counter maps to its thread index.
 * It folds every tick into its own per-timeframe accumulators and appends each finished bar to the
 * shared series under _dataLock. The last worker to finish sorts every series by time, reports 100
 * percent and calls Complete, after which GetData hands out a series by timeframe.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Helpers.ValueObjects;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperLoadTimeSeriesData : HelperBase
    {
        private System.Threading.Thread? _thread = null;
        /// <summary>
        /// Holds the threads started by a threaded Execute; the last worker to finish nulls the
        /// entries and clears the list, so it is empty again once a run completes.
        /// </summary>
        private List<System.Threading.Thread> _threads = new();
        /// <summary>
        /// Number of workers splitting the days. It is the divisor of the day-to-worker mapping and
        /// the count the completion check waits for, so it must not change while a run is in
        /// progress.
        /// </summary>
        private int _threadCount = 4;
        /// <summary>
        /// Counts the workers that reached the end of their day loop. It is changed only under
        /// _threadCompleteCountLock, so exactly one worker sees it reach _threadCount and runs the
        /// completion block.
        /// </summary>
        private int _threadCompleteCount = 0;
        private object _threadCompleteCountLock = new();
        /// <summary>
        /// Guards every append to the shared series lists and the final sort of them, since several
        /// workers write into the same lists.
        /// </summary>
        private object _dataLock = new();
        private object _progressLock = new();


        #region "Vars"
        private int _progress = 0;
        /// <summary>
        /// Last progress percentage of each worker, indexed by thread index; only the first
        /// _threadCount slots are read, which leaves room for up to 128 workers.
        /// </summary>
        private int[] _threadProgress = new int[128];
        /// <summary>
        /// One output series per requested timeframe, rebuilt by each Execute; workers read the
        /// timeframes from it but keep their bars in progress in their own list.
        /// </summary>
        private List<LoadTimeSeriesItem> _dataItems = new();

        private ObjHistorySymbol _symbol = null!;
        /// <summary>
        /// Largest requested timeframe value; it starts at 1, so an empty timeframe list leaves it
        /// at 1.
        /// </summary>
        private int _maxTf = 0;
        private DateTime _startDate = DateTime.MinValue;
        /// <summary>
        /// Exclusive end of the day loop, one day past the requested end date.
        /// </summary>
        private DateTime _endDate = DateTime.MaxValue;
        /// <summary>
        /// Common start day for all workers; each worker copies it and then advances its copy on
        /// its own.
        /// </summary>
        private DateTime _currentDate = DateTime.MinValue;
        private int _offset = 0;
        #endregion

        /// <summary>
        /// Returns the live list of the first item with this timeframe, or null if that timeframe
        /// was not requested. While workers are running, the list can still be growing.
        /// </summary>
        public List<ObjTimeSeriesBar>? GetData(int tf)
        {
            var item = GetItem(_dataItems, tf);
            if(item != null)
            {
                return item.data;
            }
            return null;
        }

        /// <summary>
        /// Asks each item to clear its data but keeps the items in the list, so the timeframes stay
        /// registered until the next Execute rebuilds the list.
        /// </summary>
        public void ClearData()
        {
            for (int i = 0; i < _dataItems.Count; i++)
            {
                _dataItems[i].ClearData();
            }
        }

        /// <summary>
        /// Sets up a run and starts it. With threaded true it returns as soon as the workers are
        /// started, and the caller learns of the end through Complete; otherwise ProcessData(0)
        /// runs on the calling thread. Duplicate values in tfs create duplicate items, but GetItem
        /// finds only the first, so the extra items stay empty.
        /// </summary>
        public void Execute(ObjHistorySymbol symbol, List<int> tfs, DateTime startDate, DateTime endDate, int offsetHours, bool threaded = true)
        {
            _offset = offsetHours;
            // Resetting the completion count lets the last worker of this run recognise that it is
            // last.
            _threadCompleteCount = 0;
            _progress = 0;
            _symbol = symbol;
            _maxTf = 1;
            _dataItems.Clear();
            for (int i = 0; i < tfs.Count; i++)
            {
                if (_maxTf < tfs[i])
                {
                    _maxTf = tfs[i];
                }
                _dataItems.Add(new LoadTimeSeriesItem(tfs[i]));
            }
            _startDate = startDate;
            // Dates in 1950 or earlier, such as DateTime.MinValue, are kept as given, since
            // stepping back one day from MinValue would throw. Later dates start one day early.
            if (_startDate.Year > 1950)
            {
                _startDate = startDate.AddDays(-1);
            }
            // Ends the loop one day later so the requested end day itself is processed: an end of
            // 10 March at midnight gives an exclusive end of 11 March.
            _endDate = endDate.AddDays(1);
            _currentDate = new DateTime(_startDate.Ticks);
            if (_maxTf > TimeFrameTypes.H1)
            {
                _threadCount = 1;
            }
            else
            {
                _threadCount = Math.Min(4, Environment.ProcessorCount);
            }
            _threadCount = 1;
            // Zeroes the progress slots of the workers about to run, so values left from a
            // previous run don't affect the reported minimum.
            for(int i = 0; i < _threadCount; i++)
            {
                _threadProgress[i] = 0;
            }

            if (threaded)
            {
                for (int i = 0; i < _threadCount; i++)
                {
                    // Copies the loop index so each lambda captures its own value; a lambda
                    // capturing i directly could see a later index by the time the thread runs.
                    int tIdx = i;
                    var t = new System.Threading.Thread(() => ProcessData(tIdx));
                    _threads.Add(t);
                    t.Start();
                }
            } else
            {
                ProcessData(0);
            }
        }

        /// <summary>
        /// Linear search that returns the first item whose timeframe matches, or null when none
        /// does.
        /// </summary>
        private LoadTimeSeriesItem? GetItem(List<LoadTimeSeriesItem> list, int tf)
        {
            LoadTimeSeriesItem? val = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].tf == tf)
                {
                    val = list[i];
                    break;
                }
            }
            return val;
        }

        /// <summary>
        /// Worker body that replays the days assigned to threadIdx and turns their ticks into bars.
        /// The accumulators in temp belong to this call alone, so open, high, low, close and the
        /// volumes need no lock; only appends to the shared series are locked.
        /// </summary>
        public void ProcessData(int threadIdx)
        {
            long dayCounter = 0;

            //temp static vars for performance
            List<LoadTimeSeriesItem> temp = new();
            for (int i = 0; i < _dataItems.Count; i++)
            {
                temp.Add(new LoadTimeSeriesItem(_dataItems[i].tf));
            }

            // This worker's own date cursor, so advancing it does not touch the other workers.
            DateTime currentDate = new DateTime(_currentDate.Ticks);
            // Aligns the first bar start of the H4, D1, W1 and MN timeframes. Timeframes of H1 or
            // less instead get their bar start from each file's hour when the file's first record
            // is read.
            for (int i = 0; i < temp.Count; i++)
            {
                switch (temp[i].tf)
                {
                    case TimeFrameTypes.H4: //Needs to be set to start of day
                        {
                            temp[i].barTime = new DateTime(currentDate.Ticks);
                            break;
                        }
                    case TimeFrameTypes.D1: //Needs to be set to start of day
                        {
                            temp[i].barTime = new DateTime(currentDate.Ticks);
                            break;
                        }
                    case TimeFrameTypes.W1: //Needs to be set to Monday
                        {
                            var testDate = new DateTime(currentDate.Ticks);
                            // Moves back to the Monday on or before the date; Sunday, which is 0,
                            // goes back six days. For example, Wednesday 3 gives -2 days.
                            testDate = testDate.AddDays(-(((int)testDate.DayOfWeek + 6) % 7));
                            temp[i].barTime = new DateTime(testDate.Ticks);
                            break;
                        }
                    case TimeFrameTypes.MN: //Needs to be set to first day of the month
                        {
                            var testDate = new DateTime(currentDate.Ticks);
                            // Steps back Day minus one days: for example, the 17th goes back 16
                            // days to the 1st.
                            testDate = testDate.AddDays(-testDate.Day+ 1);
                            temp[i].barTime = new DateTime(testDate.Ticks);
                            break;
                        }
                }
            }
            // Walks one calendar day per pass until the exclusive end and steps over Saturdays at
            // the bottom of the loop.
            while (currentDate < _endDate)
            {
                dayCounter++;
                // An exit request returns before the completion block, so this worker never adds
                // to the completion count and Complete is not called.
                if(_model.exit)
                {
                    return;
                }
                // Skips the progress update when the range has zero length, which would otherwise
                // divide by zero.
                if ((_endDate.Ticks - _startDate.Ticks) > 0)
                {
                    lock (_progressLock) //prevent concurrency issues with setting progress bars etc.
                    {
                        // Gives the percentage of the whole range this worker has reached. With a
                        // ten-day range and the cursor five days past the start, 100 divided by 10
                        // days and multiplied by 5 days gives 50.
                        _threadProgress[threadIdx] = (int)Math.Round(((100.0 / ((_endDate.Ticks) - (_startDate.Ticks))) * (currentDate.Ticks - _startDate.Ticks)));
                        int progress = 100;
                        //show min progress of all threads
                        for (int i = 0; i < _threadCount; i++)
                        {
                            if(_threadProgress[i] < progress)
                            {
                                progress = _threadProgress[i];
                            }
                        }
                        Progress(progress, "");
                    }
                }

                // dayCounter is already 1 on the first day. With two workers, the first day goes
                // to worker 1 and the second day to worker 0; with one worker, every day matches
                // index 0.
                if (dayCounter % _threadCount == threadIdx) //split the days between the threads
                {
                    int year = currentDate.Year;
                    string yearPath = year.ToString();
                    string monthPath = currentDate.Month.ToString().PadLeft(2, '0');
                    string dayPath = currentDate.Day.ToString().PadLeft(2, '0');
                    // Builds the folder as dataFolder\history\<symbol>\yyyy\MM\dd, so 5 March 2021
                    // gives ...\2021\03\05. Days without a folder add nothing.
                    string datePath = _model.settings.dataFolder + @"\history\" + _symbol.name + @"\" + yearPath + @"\" + monthPath + @"\" + dayPath;
                    if (System.IO.Directory.Exists(datePath))
                    {

                        var files = System.IO.Directory.GetFiles(datePath);
                        // When the file names begin with a two-digit hour, sorting the paths puts
                        // the hourly files in ascending hour order. The bar logic depends on this
                        // because bar starts only move forward.
                        Array.Sort(files);
                        for (int i = 0; i < files.Length; i++)
                        {
                            string filename = System.IO.Path.GetFileName(files[i]);

                            if (filename.Contains("_ticks"))
                            {
                                // Takes the file's hour from the first two characters of its name;
                                // Convert.ToInt32 throws if they are not digits.
                                int hour = Convert.ToInt32(filename.Substring(0, 2));
                                var hoursDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, hour, 0, 0);

                                // At the start of each file, timeframes of H1 or less forget their
                                // previous bar, so no filler bars bridge the gap since the last
                                // file. They are also flagged to reset their bar start on the
                                // first record.
                                for (int j = 0; j < temp.Count; j++)
                                {
                                    if (temp[j].tf <= TimeFrameTypes.H1)
                                    {
                                        temp[j].lastBar = null;
                                        temp[j].fileStart = true;
                                    }
                                }


                                // Reads the whole file into memory and parses fixed-layout records
                                // from it; both streams are disposed when this file's block ends.
                                using var mem = new MemoryStream(System.IO.File.ReadAllBytes(files[i]));
                                using var reader = new BinaryReader(mem);
                                while (reader.BaseStream.Position < reader.BaseStream.Length)
                                {
                                    // Each record starts with an offset in milliseconds from the
                                    // file's hour.
                                    int milliseconds = BinaryUtils.ReadInt32(reader);
                                    var currentTime = hoursDate.AddMilliseconds(milliseconds);
                                    //adjust bar times for gmt
                                    int adjust = 0;
                                    // The shift is the configured GMT offset in hours, plus one
                                    // more hour when IsDST reports daylight saving for the
                                    // unshifted tick time.
                                    if (_model.settings.gmtOffset != 0)
                                    {
                                        adjust = _model.settings.gmtOffset;
                                    }
                                    if (_model.settings.dayLightSavings != DayLightSavingTypes.NONE)
                                    {
                                        if (GeneralUtils.IsDST(currentTime, _model.settings.dayLightSavings))
                                        {
                                            adjust += 1;
                                        }
                                    }
                                    for (int j = 0; j < temp.Count; j++)
                                    {
                                        if (temp[j].fileStart)
                                        {
                                            temp[j].H1AddedBar = false;
                                            temp[j].fileStart = false;
                                            // Resets the bar start to the file's hour, shifted
                                            // like the ticks. This applies only to timeframes of an
                                            // hour or less, as fileStart stays false for the others.
                                            temp[j].barTime = new DateTime(hoursDate.Ticks).AddHours(adjust);
                                            temp[j].hasTicks = false;
                                        }
                                    }
                                    // Shifts the tick only after the reset above, so the tick and
                                    // the reset bar start carry the same offset.
                                    currentTime = currentTime.AddHours(adjust);

                                    for (int j = 0; j < temp.Count; j++)
                                    {
                                        // A tick at or past NextBarTime() closes the current bar.
                                        // If that bar had no tick, its start jumps to the tick's
                                        // period instead: a 15-minute bar at 10:00 with a first
                                        // tick at 10:47 moves by floor(47/15)*15 = 45 minutes to
                                        // 10:45, and a monthly bar moves to the 1st of the tick's
                                        // month.
                                        if (currentTime >= temp[j].NextBarTime())
                                        {
                                            //bar has finished

                                            if (temp[j].open != 0)
                                            {
                                                // A zero open means the bar saw no tick, so only
                                                // bars with at least one tick are emitted. The
                                                // emitted bar is kept as lastBar to seed the filler
                                                // bars below.
                                                temp[j].lastBar = new ObjTimeSeriesBar(new DateTime(temp[j].barTime.Ticks), temp[j].open, temp[j].close, temp[j].high, temp[j].low, temp[j].bidVolTot, temp[j].askVolTot);

                                                var series = GetItem(_dataItems, temp[j].tf);
                                                if (series != null)
                                                {
                                                    // Records that H1 emitted a bar during this file, so
                                                    // the end-of-file flush does not add a second H1 bar
                                                    // for it.
                                                    if (temp[j].tf == TimeFrameTypes.H1)
                                                    {
                                                        temp[j].H1AddedBar = true;
                                                    }
                                                    lock(_dataLock) { 
                                                        series.data.Add(temp[j].lastBar);
                                                    }
                                                }

                                                // Moves the bar start to the next period after
                                                // emitting.
                                                temp[j].barTime = temp[j].NextBarTime();

                                            }
                                            else
                                            {
                                                // No tick yet since the bar start (a late first tick): the bar moves to the tick
                                                temp[j].barTime = temp[j].tf == TimeFrameTypes.MN ? new DateTime(currentTime.Year, currentTime.Month, 1) : temp[j].barTime.AddMinutes(Math.Floor((currentTime - temp[j].barTime).TotalMinutes / temp[j].tf) * temp[j].tf);
                                            }

                                            //do some extrapolation


                                            int safety = 500;
                                            // Emits flat bars at the last close with zero volume
                                            // for each whole period the tick skipped. For example,
                                            // if a 5-minute bar starting at 10:00 is closed by a
                                            // tick at 10:21, filler bars are added at 10:05, 10:10
                                            // and 10:15, and the tick lands in the 10:20 bar.
                                            while ((currentTime > temp[j].NextBarTime()) && (temp[j].lastBar != null))
                                            {
                                                // Caps the filler at 500 bars per closed bar. When
                                                // the cap is hit, the rest of the gap stays unfilled
                                                // and the day, hour, tick time and bar start are
                                                // logged below.
                                                safety--;
                                                if (safety < 0)
                                                {
                                                    break;
                                                }
                                                var series = GetItem(_dataItems, temp[j].tf);
                                                if (series != null)
                                                {
                                                    lock (_dataLock)
                                                    {
                                                        series.data.Add(new ObjTimeSeriesBar(new DateTime(temp[j].barTime.Ticks), temp[j].lastBar.Close, temp[j].lastBar.Close, temp[j].lastBar.Close, temp[j].lastBar.Close, 0, 0));
                                                    }
                                                }
                                                temp[j].barTime = temp[j].NextBarTime();
                                            }

                                            if (safety < 0)
                                            {
                                                ErrorLog.LogError(year.ToString() + "-" + currentDate.Month.ToString() + "-" + currentDate.Day.ToString() + "-" + hour.ToString(), currentTime.ToString(), temp[j].barTime.ToString());
                                            }

                                            // Clears the accumulators for the new bar; zero is the
                                            // empty marker that the open, high and low updates
                                            // test for.
                                            temp[j].open = 0;
                                            temp[j].close = 0;
                                            temp[j].high = 0;
                                            temp[j].low = 0;
                                            temp[j].bidVolTot = 0;
                                            temp[j].askVolTot = 0;
                                            temp[j].hasTicks = false;
                                        }
                                    }

                                    // A record cut short at the end of the file stops the reading.
                                    // The bar-closing step above has already run for that record's
                                    // time.
                                    if (reader.BaseStream.Position >= reader.BaseStream.Length)
                                    {
                                        break;
                                    }
                                    // Prices are stored as unsigned integers and scaled by the
                                    // symbol's point size and multiplier.
                                    double ask = (BinaryUtils.ReadUInt32(reader) * _symbol.point * _symbol.multiplier);

                                    if (reader.BaseStream.Position >= reader.BaseStream.Length)
                                    {
                                        break;
                                    }
                                    double bid = (BinaryUtils.ReadUInt32(reader) * _symbol.point * _symbol.multiplier);

                                    if (reader.BaseStream.Position >= reader.BaseStream.Length)
                                    {
                                        break;
                                    }
                                    double askVol = BinaryUtils.ReadSingle32(reader);

                                    if (reader.BaseStream.Position >= reader.BaseStream.Length)
                                    {
                                        break;
                                    }
                                    double bidVol = BinaryUtils.ReadSingle32(reader);

                                    // Rounds the scaled prices to the precision of the point size:
                                    // two decimals for 0.01, three for 0.001, and five for any
                                    // other value.
                                    if(_symbol.point == 0.01)
                                    {
                                        ask = Math.Round(ask, 2, MidpointRounding.AwayFromZero);
                                        bid = Math.Round(bid, 2, MidpointRounding.AwayFromZero);
                                    }
                                    else if (_symbol.point == 0.001)
                                    {
                                        ask = Math.Round(ask, 3, MidpointRounding.AwayFromZero);
                                        bid = Math.Round(bid, 3, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        ask = Math.Round(ask, 5, MidpointRounding.AwayFromZero);
                                        bid = Math.Round(bid, 5, MidpointRounding.AwayFromZero);
                                    }
                                    // Every timeframe builds its bar from the bid only, and both
                                    // volumes accumulate. Because zero marks an empty open, high
                                    // or low, a bid of exactly zero leaves the bar looking empty.
                                    for (int j = 0; j < temp.Count; j++)
                                    {
                                        temp[j].askVolTot += askVol;
                                        temp[j].bidVolTot += bidVol;
                                        if (temp[j].high == 0 || bid > temp[j].high)
                                        {
                                            temp[j].high = bid;
                                        }
                                        if (temp[j].low == 0 || bid < temp[j].low)
                                        {
                                            temp[j].low = bid;
                                        }
                                        if (temp[j].open == 0)
                                        {
                                            temp[j].open = bid;
                                        }
                                        temp[j].close = bid;
                                    }
                                }
                                // At the end of each file, flushes the open bar of every timeframe
                                // of H1 or less as a possibly partial bar, because the next file
                                // resets its bar start. Higher timeframes carry their bar on into
                                // the next file.
                                for (int j = 0; j < temp.Count; j++)
                                {
                                    if (temp[j].open != 0)
                                    {
                                        if (temp[j].tf <= TimeFrameTypes.H1)
                                        {
                                            var series = GetItem(_dataItems, temp[j].tf);
                                            if (series != null)
                                            {
                                                bool addBar = true;
                                                // H1 skips this flush when it already emitted a bar
                                                // within this file, which keeps one file from
                                                // producing two H1 bars.
                                                if (temp[j].tf == TimeFrameTypes.H1)
                                                {
                                                    addBar = !temp[j].H1AddedBar;
                                                }
                                                if (addBar)
                                                {
                                                    lock (_dataLock)
                                                    {
                                                        series.data.Add(new ObjTimeSeriesBar(new DateTime(temp[j].barTime.Ticks), temp[j].open, temp[j].close, temp[j].high, temp[j].low, temp[j].bidVolTot, temp[j].askVolTot));
                                                    }
                                                }
                                            }
                                            temp[j].open = 0;
                                            temp[j].close = 0;
                                            temp[j].high = 0;
                                            temp[j].low = 0;
                                            temp[j].bidVolTot = 0;
                                            temp[j].askVolTot = 0;
                                        }
                                    }
                                }
                            }//end if filename contains _ticks
                        }//end loop files in day folder
                    }//end if directory exists
                }//end dayCounter%threadCount
                // Advances one day and steps over Saturday, so Friday is followed by Sunday; a
                // start date that is itself a Saturday is still processed.
                currentDate = currentDate.AddDays(1);
                if (currentDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    currentDate = currentDate.AddDays(1);
                }
            }//end while loop

            //all threads complete
            lock (_threadCompleteCountLock)
            {
                // The increment and the comparison happen under one lock, so exactly one worker
                // runs the completion block.
                _threadCompleteCount++;
                //if I am the last thread to complete
                if (_threadCompleteCount == _threadCount)
                {
                    lock (_dataLock)
                    {
                        //Needs ordering to remove duplicates
                        for (int i = 0; i < temp.Count; i++)
                        {
                            var series = GetItem(_dataItems, temp[i].tf);
                            if (series != null)
                            {
                                // Workers append whole days in whatever order they finish, and
                                // sorting by Time restores chronological order. OrderBy builds a
                                // new list in which equal times keep their order, so a list taken
                                // from GetData earlier is no longer the stored series.
                                series.data = series.data.OrderBy(o => o.Time).ToList();
                            }
                        }
                    }
                    // Progress and Complete run after the sort and inside the lock, so a caller
                    // reacting to Complete sees the sorted series.
                    Progress(100, "");
                    Complete();
                    // Drops the references to the finished threads, so the next threaded Execute
                    // starts with an empty list.
                    if (_threads.Count > 0)
                    {
                        for (int x = 0; x < _threads.Count; x++)
                        {
                            if (x < _threads.Count)
                            {
                                _threads[x] = null;
                            }
                        }
                        _threads.Clear();
                    }

                }
            }
        } //end method
    } //end class
} //end namespace
