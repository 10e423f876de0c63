/*
 * Reads the stored hourly tick files for one symbol into an in-memory list of time, ask and bid,
 * on a background thread. Execute resets the list, widens the range by a day before the start and
 * sets an end limit one day past the given end, then starts ProcessData. ProcessData walks the
 * days up to but not including that limit, skipping Saturdays. It shifts each tick by the GMT
 * offset plus an hour when daylight saving applies, rounds prices by the symbol's point and calls
 * Complete once all days are read.
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    public class HelperLoadTickData : HelperBase {
        private Thread? _thread = null;
        /// <summary>
        /// Filled by the background thread, so GetData gives the full list only after Complete.
        /// </summary>
        private List<ObjTick> _ticks = new List<ObjTick>();
        private DateTime _startDate;
        private DateTime _endDate;
        private DateTime _currentDate;
        private int _offset;
        private ObjHistorySymbol _symbol;

        public List<ObjTick> GetData() { return _ticks; }
        
        public void Execute(ObjHistorySymbol symbol, DateTime startDate, DateTime endDate) {
            _symbol = symbol;
            _ticks.Clear();
            _startDate = startDate;
            
            //Add a date to the start date to ensure ticks are available only for the specified start date
            if(_startDate.Year > 1950) {
                // Dates in 1950 or earlier are used as given; this also avoids the exception that
                // subtracting a day from DateTime.MinValue would raise.
                _startDate = startDate.AddDays(-1);
            }
            
            _endDate = endDate.AddDays(1);
            _currentDate = new DateTime(_startDate.Ticks);
            _thread = new Thread(() => { ProcessData(); });
            _thread.Start();
        }

        public void ProcessData() {
            Int64 cntr = 0;
            DateTime currentDate = new DateTime(_currentDate.Ticks);
            DateTime endDate = new DateTime(_endDate.Ticks);
            int offset = 0;
            Console.WriteLine("DATA LOAD START - " + _symbol.name);
            DateTime tickTime;
            // The limit is endDate plus one, so the last day read is the given end; e.g. Execute
            // with 1 March to 3 March reads 28 February through 3 March.
            while(currentDate < endDate) {
                cntr++; 
                // On exit the method returns at once and Complete is never called.
                if(_model.exit) return;
                var year = currentDate.Year.ToString();
                var month = currentDate.Month.ToString().PadLeft(2, '0');
                var day = currentDate.Day.ToString().PadLeft(2, '0');
                var folder = _model.settings.dataFolder + "\\history\\" + _symbol.name + "\\" + year + "\\" + month + "\\" + day;
                if(Directory.Exists(folder)) {
                    var files = Directory.GetFiles(folder);
                    Array.Sort(files);
                    for(var i = 0; i < files.Length; i++) {
                        var fileName = Path.GetFileName(files[i]);
                        if(fileName.Contains("_ticks")) {
                            // File names start with a two-digit hour, and sorting puts them in
                            // time order, so ticks are added in time order.
                            int hour = Convert.ToInt32(fileName.Substring(0, 2));
                            DateTime dateTime = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, hour, 0, 0);
                            using(MemoryStream ms = new MemoryStream(File.ReadAllBytes(files[i]))) {
                                using(BinaryReader br = new BinaryReader(ms)) {
                                    while(br.BaseStream.Position < br.BaseStream.Length) {
                                        var millis = BinaryUtils.ReadInt32(br);
                                        tickTime = dateTime.AddMilliseconds(millis);
                                        // The offset is rebuilt for every tick, since daylight
                                        // saving can differ from one tick to the next.
                                        offset = 0;
                                        if(_model.settings.gmtOffset != 0) {
                                            offset = _model.settings.gmtOffset;
                                        }

                                        //Daylight saving
                                        if(_model.settings.dayLightSavings != DayLightSavingTypes.NONE && GeneralUtils.IsDST(tickTime, _model.settings.dayLightSavings)) {
                                            offset += 1;
                                        }

                                        tickTime = tickTime.AddHours(offset);

                                        // Each record holds an Int32 millisecond offset, ask and
                                        // bid as UInt32 raw prices, then two volumes; a record cut
                                        // short ends the file at the first missing field.
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        var ask = BinaryUtils.ReadUInt32(br) * _symbol.point * _symbol.multiplier;
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        var bid = BinaryUtils.ReadUInt32(br) * _symbol.point * _symbol.multiplier;
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        // The volumes are read only to move the stream to the next
                                        // record; they are not stored.
                                        var askVolume = (int)BinaryUtils.ReadSingle32(br);
                                        if(br.BaseStream.Position >= br.BaseStream.Length) break;
                                        var bidVolume = (int)BinaryUtils.ReadSingle32(br);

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

                                        _ticks.Add(new ObjTick(tickTime, ask, bid));
                                    }
                                }
                            }

                        }
                    }
                }

                currentDate = currentDate.AddDays(1);
                // The day after a Friday becomes Sunday, so Saturday folders are never read; a
                // start that is itself a Saturday is still read once.
                if(currentDate.DayOfWeek == DayOfWeek.Saturday) {
                    currentDate = currentDate.AddDays(1);
                }
            }
            Console.WriteLine("DATA LOAD COMPLETE - " + _symbol.name);
            Complete();
        }
    }
}
