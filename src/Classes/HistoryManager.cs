/*
 * Builds the history symbol list from SymbolTypes and initialises the symbols one after another,
 * reading each one's date range from folders laid out as
 * dataFolder\history\<symbol>\<year>\<month>\<day>. The constructor creates the base folder and
 * runs Initialise on a new thread. Initialise fills the list and calls LoadNextSymbol, which hands
 * the next unused name to InitialiseSymbol. InitialiseSymbol scans the folders, then calls
 * symbol.init() with SymbolInitialised subscribed. SymbolInitialised sets the name mapping, raises
 * the model's loadedPercent and calls LoadNextSymbol again, so the chain is driven by callbacks
 * until every symbol is counted. Mappings live in settings.symbolMappings as "name>mapped" pairs
 * joined by "|".
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.Helpers;
using System.ComponentModel;
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Model;

namespace DalraTra.Classes
{
    public class HistoryManager
    {
        /// <summary>
        /// Cleared and refilled by Initialise on the background thread.
        /// </summary>
        public BindingList<ObjHistorySymbol> symbols = new BindingList<ObjHistorySymbol>();
        private Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// Index of the last symbol handed out. It starts at -1 so the first increment gives 0.
        /// </summary>
        private int _initSymbolIdx = -1;
        private bool _initialised = false;
        /// <summary>
        /// Completed symbols so far; it drives both loadedPercent and the initialised flag.
        /// </summary>
        private int _initialisedCnt = 0;
        /// <summary>
        /// Set once under _initLock and never cleared, so Initialise does its work at most once per
        /// instance and later calls return at once.
        /// </summary>
        private bool _initialising = false;
        private Thread? _initThread = null;
        private object _initLock = new object();
        private object _symbolLock = new object();
        /// <summary>
        /// Names already handed to InitialiseSymbol. A later symbol with the same name is skipped.
        /// </summary>
        private List<string> _initialisedSymbols = new List<string>();

        public bool initialised
        {
            get { return _initialised; }
        }

        public HistoryManager()
        {
            CreateBaseFolder();

            _initThread = new Thread(() =>
            {
                Initialise();
            });
            _initThread.Start();
        }

        public void Initialise()
        {
            bool doExit = false;

            lock (_initLock)
            {
                if (_initialising == true) 
                {
                    doExit = true;
                } 
                else
                {
                    _initialising = true;
                }
            }

            if (doExit == true)
            {
                return;
            }

            Thread.Sleep(3000);

            symbols.Clear();
            for (int i = 0; i < SymbolTypes.symbols.Count; i++)
            {
                ObjHistorySymbol symbol = new ObjHistorySymbol(SymbolTypes.symbols[i]);
                symbols.Add(symbol);
            }

            LoadNextSymbol();
        }

        private void LoadNextSymbol()
        {
            ObjHistorySymbol symbol = null;

            lock (_symbolLock)
            {
                // Advances past names already used. Running off the end leaves symbol null, and no
                // further symbol is started.
                while (symbol == null)
                {
                    _initSymbolIdx++;

                    if (_initSymbolIdx >= symbols.Count)
                    {
                        break;
                    }

                    if (_initialisedSymbols.IndexOf(symbols[_initSymbolIdx].name) == -1)
                    {
                        // can only use one symbol per data folder
                        _initialisedSymbols.Add(symbols[_initSymbolIdx].name);

                        Console.WriteLine("INIT SYMBOL: " + symbols[_initSymbolIdx].name);
                        symbol = symbols[_initSymbolIdx];
                    }
                }
            }

            if (symbol != null)
            {
                InitialiseSymbol(symbol);
            }
        }

        /// <summary>
        /// For "EURUSD&gt;EURUSD.m|GBPUSD&gt;GBPUSD", the symbol "GBPUSD" gives "GBPUSD". Entries
        /// without '&gt;' are ignored. If a name appears twice, the last pair wins. Only the text
        /// between the first and second '&gt;' is kept, and "" is returned when no pair matches.
        /// </summary>
        private string GetSymbolMapping(string symbol)
        {
            string mapping = "";

            string[] mappings = _model.settings.symbolMappings.Split('|');
            for (int i = 0; i < mappings.Length; i++)
            {
                string[] pair = mappings[i].Split('>');
                if (pair.Length >= 2)
                {
                    if (pair[0] == symbol)
                    {
                        mapping = pair[1];
                    }
                }
            }

            return mapping;
        }

        /// <summary>
        /// Replaces the first pair for the symbol in place, or appends one. '&gt;' and '|' are
        /// removed from the value so it cannot break the format. With "A&gt;x", setting B to y
        /// gives "A&gt;x|B&gt;y". With an empty setting, Split yields [""], the join leaves data
        /// empty, and the result is just "B&gt;y". Entries without '&gt;' are kept as they are.
        /// </summary>
        private void SetSymbolMapping(string symbol, string value)
        {
            string[] mappings = _model.settings.symbolMappings.Split('|');
            bool found = false;
            for (int i = 0; i < mappings.Length; i++)
            {
                string[] pair = mappings[i].Split('>');
                if (pair.Length >= 2)
                {
                    if (pair[0] == symbol)
                    {
                        mappings[i] = GeneralUtils.Trim(symbol + ">" + value.Replace(">", "").Replace("|", ""));
                        found = true;
                        break;
                    }
                }
            }

            string data = "";
            for (int i = 0; i < mappings.Length; i++)
            {
                if (data.Length != 0)
                {
                    data += "|";
                }
                data += mappings[i];
            }

            if (found == false)
            {
                if (data.Length != 0)
                {
                    data += "|";
                }
                data += GeneralUtils.Trim(symbol + ">" + value.Replace(">", "").Replace("|", ""));
            }

            _model.settings.symbolMappings = data;
        }

        private string GetBaseFolder()
        {
            return _model.settings.dataFolder + "\\history";
        }

        /// <summary>
        /// A creation failure is ignored here; InitialiseSymbol checks for each symbol's folder
        /// again.
        /// </summary>
        private void CreateBaseFolder()
        {
            string folder = GetBaseFolder();

            if (Directory.Exists(folder) == false)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception)
                {
                    //ignore
                }
            }
        }

        public void InitialiseSymbol(ObjHistorySymbol symbol)
        {
            bool hadFiles = true;
            string folder = GetBaseFolder() + "\\" + symbol.name;
            if (Directory.Exists(folder) == false)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception)
                {
                    //ignore
                }
            }

            // If the symbol folder still cannot be created, the symbol is counted as initialised
            // without calling init(), so the chain moves on to the next symbol.
            if (Directory.Exists(folder) == false)
            {
                SymbolInitialised(symbol);
                return;
            }

            // The folders are sorted as strings. Month and day folders must be zero-padded for
            // this to match numeric order; otherwise "10" sorts before "2".
            string[] years = Directory.GetDirectories(folder);

            // sort out dates
            Array.Sort(years);

            int startYear = -1;
            int endYear = -1;
            int startMonth = -1;
            int startDay = -1;
            int endMonth = -1;
            int endDay = -1;
            bool done = false;

            // The first pass looks for the earliest day folder that holds at least one file,
            // scanning years, then months, then days from oldest. Every subfolder name must parse
            // as an integer, because Convert.ToInt32 throws on any other name and nothing here
            // catches it.
            for (int i = 0; i < years.Length; i++)
            {
                string yearStr = Path.GetFileName(years[i]);
                int yearInt = Convert.ToInt32(yearStr);
                // Only years 1951 to 2999 are accepted; folders outside that range are skipped.
                if (yearInt > 1950 && yearInt < 3000)
                {
                    startYear = yearInt;
                    // startYear is set as soon as a valid year is seen, even if that year has no
                    // files. It is used only when done becomes true.
                    string[] months = Directory.GetDirectories(folder + "\\" + startYear.ToString());

                    // sort out dates
                    Array.Sort(months);

                    for (int j = 0; j < months.Length; j++)
                    {
                        string monthStr = Path.GetFileName(months[j]);
                        int monthInt = Convert.ToInt32(monthStr);
                        if (monthInt >= 1 && monthInt <= 12)
                        {
                            string[] days = Directory.GetDirectories(folder + "\\" + startYear.ToString() + "\\" + monthStr);

                            // sort out dates
                            Array.Sort(days);

                            for (int k = 0; k < days.Length; k++)
                            {
                                string dayStr = Path.GetFileName(days[k]);
                                int dayInt = Convert.ToInt32(dayStr);
                                if (dayInt >= 1 && dayInt <= 31)
                                {
                                    string[] files = Directory.GetFiles(folder + "\\" + startYear.ToString() + "\\" + monthStr + "\\" + dayStr);

                                    if (files.Length > 0)
                                    {
                                        startMonth = monthInt;
                                        startDay = dayInt;
                                        done = true;
                                        break;
                                    }
                                }
                            }

                            if (done == true)
                            {
                                //found
                                break;
                            }
                        }
                    }
                }

                if (done == true)
                {
                    break;
                }
            }

            // symbol.start changes only when a day with files was found; otherwise it keeps its
            // current value.
            if (done == true)
            {
                symbol.start = new DateTime(startYear, startMonth, startDay);
            }

            // The second pass mirrors the first from the newest folders and reuses done. Both
            // passes scan the same folders, so either both find a day with files or neither does.
            done = false;
            for (int i = years.Length - 1; i >= 0; i--)
            {
                string yearStr = Path.GetFileName(years[i]);
                int yearInt = Convert.ToInt32(yearStr);
                if (yearInt > 1950 && yearInt < 3000)
                {
                    endYear = yearInt;
                    string[] months = Directory.GetDirectories(folder + "\\" + endYear.ToString());

                    // sort out dates
                    Array.Sort(months);

                    for (int j = months.Length - 1; j >= 0; j--)
                    {
                        string monthStr = Path.GetFileName(months[j]);
                        int monthInt = Convert.ToInt32(monthStr);
                        if (monthInt >= 1 && monthInt <= 12)
                        {
                            string[] days = Directory.GetDirectories(folder + "\\" + endYear.ToString() + "\\" + monthStr);

                            // sort out dates
                            Array.Sort(days);

                            for (int k = days.Length - 1; k >= 0; k--)
                            {
                                string dayStr = Path.GetFileName(days[k]);
                                int dayInt = Convert.ToInt32(dayStr);
                                if (dayInt >= 1 && dayInt <= 31)
                                {
                                    string[] files = Directory.GetFiles(folder + "\\" + endYear.ToString() + "\\" + monthStr + "\\" +dayStr);

                                    if (files.Length > 0)
                                    {
                                        endMonth = monthInt;
                                        endDay = dayInt;
                                        done = true;
                                        break;
                                    }
                                }
                            }

                            if (done == true)
                            {
                                //found
                                break;
                            }
                        }
                    }
                }

                if (done == true)
                {
                    break;
                }
            }
            if (done == true)
            {
                symbol.end = new DateTime(endYear, endMonth, endDay);
            }

            DateTime start = symbol.start, end = symbol.end;

            if (hadFiles == true && done == true)
            {
                // Ticks ÷ 10,000 gives milliseconds, and the further divisions give days, rounded.
                // End and start 30 days apart give 30, and a single day folder gives 0.
                symbol.days = (int)Math.Round((end.Ticks - start.Ticks) / 10000.0 / 1000.0 / 60.0 / 60.0 / 24.0);
            }

            // The handler is subscribed before init() so an event raised before init() returns is
            // not missed. SymbolInitialised unsubscribes it.
            symbol.OnInitialised += SymbolInitialised;
            symbol.init();
        }

        public void SaveSymbolMapping(ObjHistorySymbol symbol)
        {
            SetSymbolMapping(symbol.name, symbol.nameMapping);
        }

        private void SymbolInitialised(ObjHistorySymbol symbol)
        {
            symbol.nameMapping = GetSymbolMapping(symbol.name);

            // A symbol without a stored mapping is mapped to its own name, and that mapping is
            // saved to settings.
            if (symbol.nameMapping == "")
            {
                symbol.nameMapping = symbol.name;
                SetSymbolMapping(symbol.name, symbol.nameMapping);
            }

            symbol.OnInitialised -= SymbolInitialised;

            _initialisedCnt++;
            // With 20 symbols, the fifth completion gives (100.0 / 20) × 5 = 25. The cast
            // truncates, and loadedPercent is only ever raised here.
            int percent = (int)((100.0 / symbols.Count) * _initialisedCnt);
            if (_model.loadedPercent < percent)
            {
                _model.loadedPercent = percent;
            }

            // The last completion sets initialised and ends the chain; any other completion starts
            // the next symbol.
            if (_initialisedCnt >= symbols.Count)
            {
                _initialised = true;
                return;
            }

            LoadNextSymbol();
        }

        public void DownloadSymbol(DateTime startDate, bool overwrite, ObjHistorySymbol symbol)
        {
            // Nothing is started while the symbol is already downloading.
            if (symbol.downloading == false)
            {
                HelperTickDownload dl = new HelperTickDownload();
                // need to be a day behind becaue 00:00 server time end of "today"
                DateTime end = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                // Called at any time of day, this gives midnight at the start of the previous day.
                end = end.AddDays(-1);
                dl.Execute(_model.license.identifier.Length != 36 ? 1 : 8, symbol, startDate, end, true);
            }
        }

        public ObjHistorySymbol GetSymbolByName(string name)
        {
            for (int i = 0; i < symbols.Count; i++)
            {
                // Matches either the symbol's own name or its mapped name; the first match in list
                // order wins.
                if (symbols[i].name == name || symbols[i].nameMapping == name)
                {
                    return symbols[i];
                }
            }

            return null;
        }

        public double GetTickValue(ObjHistorySymbol symbol)
        {
            double value = 0;

            double lotSize = symbol.lotSize;
            string base_currency = _model.settings.accountCurrency;
            string symbolBase = symbol.name.Substring(0, 3);

            return value;
        }

        /// <summary>
        /// Each value comes from the symbol's own GetTickValue, not from the manager method above.
        /// </summary>
        public void UpdateTickValues()
        {
            foreach (ObjHistorySymbol symbol in symbols)
            {
                symbol.tickValue = symbol.GetTickValue();
            }
        }
    }
}
