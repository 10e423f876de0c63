/*
 * Keeps the application's settings in one ObjSettings object backed by a JSON file in the roaming
 * application-data folder. The constructor makes sure the folder exists and calls load. load
 * either reads the file and patches fields that are missing or unset, or builds a complete default
 * set and writes it out. Each property getter reads straight from _settings, and each setter
 * stores the value and calls save, which serialises the whole object and overwrites the file. When
 * a save fails, the error is logged and shown in a message box, not thrown.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Utils;
using System.Text.Json;

namespace DalraTra.Classes
{
    internal class SettingsManager
    {
        Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// Assigned only by load, which replaces it wholesale. Every property reads and writes this
        /// one instance, so load must run before any property is used, which the constructor does.
        /// </summary>
        internal ObjSettings _settings;
        /// <summary>
        /// Built with Windows backslash separators; the settings file lives in a DalraTra subfolder
        /// of the roaming application-data folder.
        /// </summary>
        string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra";
        /// <summary>
        /// Joined to _path with a backslash, the same way in load and in save.
        /// </summary>
        string _file = "Settings.json";

        /// <summary>
        /// Like every setter below, assigning rewrites the whole settings file at once, so setting
        /// several properties in a row writes the file once per assignment. If an existing file
        /// lacks the key, this and mt4ReportSort fall back to QUALITY.
        /// </summary>
        public string mt4TesterSort
        {
            get
            {
                return _settings.mt4TesterSort;
            }
            set
            {
                _settings.mt4TesterSort = value;
                save();
            }
        }

        public string mt4ReportSort
        {
            get
            {
                return _settings.mt4ReportSort;
            }
            set
            {
                _settings.mt4ReportSort = value;
                save();
            }
        }

        /// <summary>
        /// Holds a GUID string. When load finds none it assigns through this property, so that
        /// default is written to disk at once, while the other patched defaults reach the file only
        /// on the next save.
        /// </summary>
        public string identifier
        {
            get
            {
                return _settings.identifier;
            }
            set
            {
                _settings.identifier = value;
                save();
            }
        }

        public string mt4Path
        {
            get
            {
                return _settings.mt4Path;
            }
            set
            {
                _settings.mt4Path = value;
                save();
            }
        }

        /// <summary>
        /// Login1 to Login3 each hold an account, password and server string. load gives none of
        /// them a fallback, so they keep whatever deserialisation or ObjSettings leaves in them.
        /// </summary>
        public string mt4Login1Account
        {
            get
            {
                return _settings.mt4Login1Account;
            }
            set
            {
                _settings.mt4Login1Account = value;
                save();
            }
        }

        public string mt4Login1Password
        {
            get
            {
                return _settings.mt4Login1Password;
            }
            set
            {
                _settings.mt4Login1Password = value;
                save();
            }
        }

        public string mt4Login1Server
        {
            get
            {
                return _settings.mt4Login1Server;
            }
            set
            {
                _settings.mt4Login1Server = value;
                save();
            }
        }

        public string mt4Login2Account
        {
            get
            {
                return _settings.mt4Login2Account;
            }
            set
            {
                _settings.mt4Login2Account = value;
                save();
            }
        }

        public string mt4Login2Password
        {
            get
            {
                return _settings.mt4Login2Password;
            }
            set
            {
                _settings.mt4Login2Password = value;
                save();
            }
        }

        public string mt4Login2Server
        {
            get
            {
                return _settings.mt4Login2Server;
            }
            set
            {
                _settings.mt4Login2Server = value;
                save();
            }
        }

        public string mt4Login3Account
        {
            get
            {
                return _settings.mt4Login3Account;
            }
            set
            {
                _settings.mt4Login3Account = value;
                save();
            }
        }

        public string mt4Login3Password
        {
            get
            {
                return _settings.mt4Login3Password;
            }
            set
            {
                _settings.mt4Login3Password = value;
                save();
            }
        }

        public string mt4Login3Server
        {
            get
            {
                return _settings.mt4Login3Server;
            }
            set
            {
                _settings.mt4Login3Server = value;
                save();
            }
        }

        /// <summary>
        /// A fresh settings file sets this to C:\DalraTra; load adds no fallback when it reads an
        /// existing file.
        /// </summary>
        public string dataFolder
        {
            get
            {
                return _settings.dataFolder;
            }
            set
            {
                _settings.dataFolder = value;
                save();
            }
        }

        /// <summary>
        /// Dates are kept as year-month-day strings, and load fills a missing one with yesterday's
        /// date in that form.
        /// </summary>
        public string downloadStartDate
        {
            get
            {
                return _settings.downloadStartDate;
            }
            set
            {
                _settings.downloadStartDate = value;
                save();
            }
        }

        /// <summary>
        /// Holds a DayLightSavingTypes value. When load finds it null it also resets gmtOffset to
        /// 0, so the two fall back together.
        /// </summary>
        public string dayLightSavings
        {
            get
            {
                return _settings.dayLightSavings;
            }
            set
            {
                _settings.dayLightSavings = value;
                save();
            }
        }

        /// <summary>
        /// Stored as a whole number; it has no fallback of its own and is reset only alongside a
        /// null dayLightSavings.
        /// </summary>
        public int gmtOffset
        {
            get
            {
                return _settings.gmtOffset;
            }
            set
            {
                _settings.gmtOffset = value;
                save();
            }
        }

        public string exportStartDate
        {
            get
            {
                return _settings.exportStartDate;
            }
            set
            {
                _settings.exportStartDate = value;
                save();
            }
        }

        public string exportEndDate
        {
            get
            {
                return _settings.exportEndDate;
            }
            set
            {
                _settings.exportEndDate = value;
                save();
            }
        }

        /// <summary>
        /// The nine export flags M1 to MN are plain booleans with no fallback in load, so they keep
        /// whatever deserialisation leaves in them.
        /// </summary>
        public bool exportM1
        {
            get
            {
                return _settings.exportM1;
            }
            set
            {
                _settings.exportM1 = value;
                save();
            }
        }

        public bool exportM5
        {
            get
            {
                return _settings.exportM5;
            }
            set
            {
                _settings.exportM5 = value;
                save();
            }
        }

        public bool exportM15
        {
            get
            {
                return _settings.exportM15;
            }
            set
            {
                _settings.exportM15 = value;
                save();
            }
        }

        public bool exportM30
        {
            get
            {
                return _settings.exportM30;
            }
            set
            {
                _settings.exportM30 = value;
                save();
            }
        }

        public bool exportH1
        {
            get
            {
                return _settings.exportH1;
            }
            set
            {
                _settings.exportH1 = value;
                save();
            }
        }

        public bool exportH4
        {
            get
            {
                return _settings.exportH4;
            }
            set
            {
                _settings.exportH4 = value;
                save();
            }
        }

        public bool exportD1
        {
            get
            {
                return _settings.exportD1;
            }
            set
            {
                _settings.exportD1 = value;
                save();
            }
        }

        public bool exportW1
        {
            get
            {
                return _settings.exportW1;
            }
            set
            {
                _settings.exportW1 = value;
                save();
            }
        }

        public bool exportMN
        {
            get
            {
                return _settings.exportMN;
            }
            set
            {
                _settings.exportMN = value;
                save();
            }
        }

        /// <summary>
        /// Start and end dates both fall back to yesterday when null, as do the download and export
        /// dates.
        /// </summary>
        public string mt4TesterStartDate
        {
            get
            {
                return _settings.mt4TesterStartDate;
            }
            set
            {
                _settings.mt4TesterStartDate = value;
                save();
            }
        }

        public string mt4TesterEndDate
        {
            get
            {
                return _settings.mt4TesterEndDate;
            }
            set
            {
                _settings.mt4TesterEndDate = value;
                save();
            }
        }

        /// <summary>
        /// Falls back to EURUSD when null, the same value a fresh file uses.
        /// </summary>
        public string mt4TesterSymbol
        {
            get
            {
                return _settings.mt4TesterSymbol;
            }
            set
            {
                _settings.mt4TesterSymbol = value;
                save();
            }
        }

        /// <summary>
        /// Holds an int from TimeFrameTypes. load treats 0 as unset and replaces it with
        /// TimeFrameTypes.M5, so a stored 0 never survives a reload.
        /// </summary>
        public int mt4TesterTimeFrame
        {
            get
            {
                return _settings.mt4TesterTimeFrame;
            }
            set
            {
                _settings.mt4TesterTimeFrame = value;
                save();
            }
        }

        /// <summary>
        /// Set to TWO_STAGE_25_75 only in a fresh file; load adds no fallback for it.
        /// </summary>
        public string mt4TesterOptimisationType
        {
            get
            {
                return _settings.mt4TesterOptimisationType;
            }
            set
            {
                _settings.mt4TesterOptimisationType = value;
                save();
            }
        }

        public string mt4TesterExpertAdvisor
        {
            get
            {
                return _settings.mt4TesterExpertAdvisor;
            }
            set
            {
                _settings.mt4TesterExpertAdvisor = value;
                save();
            }
        }

        /// <summary>
        /// Neither core count gets a default, in load or in a fresh file.
        /// </summary>
        public int mt4TesterCPUCores
        {
            get
            {
                return _settings.mt4TesterCPUCores;
            }
            set
            {
                _settings.mt4TesterCPUCores = value;
                save();
            }
        }

        public int mt4TesterInitialisationCPUCores
        {
            get
            {
                return _settings.mt4TesterInitialisationCPUCores;
            }
            set
            {
                _settings.mt4TesterInitialisationCPUCores = value;
                save();
            }
        }

        /// <summary>
        /// True in a fresh file. load does not check for this key, so an existing file without it
        /// keeps the deserialised value.
        /// </summary>
        public bool mt4TesterRequiresInitialisation
        {
            get
            {
                return _settings.mt4TesterRequiresInitialisation;
            }
            set
            {
                _settings.mt4TesterRequiresInitialisation = value;
                save();
            }
        }

        /// <summary>
        /// Falls back to USD when null, matching a fresh file.
        /// </summary>
        public string accountCurrency
        {
            get
            {
                return _settings.accountCurrency;
            }
            set
            {
                _settings.accountCurrency = value;
                save();
            }
        }

        /// <summary>
        /// load treats 0 as unset: a stored 0 comes back as 500 here and as 10000 for
        /// mt4AccountBalance, so neither zero survives a restart.
        /// </summary>
        public int accountMargin
        {
            get
            {
                return _settings.accountMargin;
            }
            set
            {
                _settings.accountMargin = value;
                save();
            }
        }

        public int mt4AccountBalance
        {
            get
            {
                return _settings.mt4AccountBalance;
            }
            set
            {
                _settings.mt4AccountBalance = value;
                save();
            }
        }

        /// <summary>
        /// A fresh file uses MT4ModelTypes.TICK; load has no fallback for it.
        /// </summary>
        public int mt4ModelType
        {
            get
            {
                return _settings.mt4ModelType;
            }
            set
            {
                _settings.mt4ModelType = value;
                save();
            }
        }

        public int mt4Spread
        {
            get
            {
                return _settings.mt4Spread;
            }
            set
            {
                _settings.mt4Spread = value;
                save();
            }
        }

        /// <summary>
        /// Defaults to true in a fresh file and also when an existing file lacks the key, which
        /// load finds by searching the raw JSON text.
        /// </summary>
        public bool mt4HideMT4
        {
            get
            {
                return _settings.mt4HideMT4;
            }
            set
            {
                _settings.mt4HideMT4 = value;
                save();
            }
        }

        public bool mt4AllPairs
        {
            get
            {
                return _settings.mt4AllPairs;
            }
            set
            {
                _settings.mt4AllPairs = value;
                save();
            }
        }

        /// <summary>
        /// Falls back to Languages.EN when null, as in a fresh file.
        /// </summary>
        public string language
        {
            get
            {
                return _settings.language;
            }
            set
            {
                _settings.language = value;
                save();
            }
        }

        /// <summary>
        /// A fresh file starts at 500. load applies no fallback, so an existing file without the
        /// key keeps the deserialised value.
        /// </summary>
        public int accountCommission
        {
            get
            {
                return _settings.accountCommission;
            }
            set
            {
                _settings.accountCommission = value;
                save();
            }
        }

        /// <summary>
        /// Kept as a single string; load turns a null into an empty string, as it does for
        /// symbolMappings.
        /// </summary>
        public string mt4Paths
        {
            get
            {
                return _settings.mt4Paths;
            }
            set
            {
                _settings.mt4Paths = value;
                save();
            }
        }

        public string symbolMappings
        {
            get
            {
                return _settings.symbolMappings;
            }
            set
            {
                _settings.symbolMappings = value;
                save();
            }
        }

        /// <summary>
        /// False when the key is absent, the same as in a fresh file; mt4RandomOrder and
        /// optimiserSkipDataUpdate follow the same rule.
        /// </summary>
        public bool mt4DiscardBadResults
        {
            get
            {
                return _settings.mt4DiscardBadResults;
            }
            set
            {
                _settings.mt4DiscardBadResults = value;
                save();
            }
        }

        public bool mt4RandomOrder
        {
            get
            {
                return _settings.mt4RandomOrder;
            }
            set
            {
                _settings.mt4RandomOrder = value;
                save();
            }
        }

        /// <summary>
        /// When load finds no mt4Evo key it turns this on and also forces mt4RandomOrder off, which
        /// overrides any random-order value read from the same file.
        /// </summary>
        public bool mt4Evo
        {
            get
            {
                return _settings.mt4Evo;
            }
            set
            {
                _settings.mt4Evo = value;
                save();
            }
        }

        /// <summary>
        /// Defaults to 100 when the key is absent.
        /// </summary>
        public int mt4EvoCnt
        {
            get
            {
                return _settings.mt4EvoCnt;
            }
            set
            {
                _settings.mt4EvoCnt = value;
                save();
            }
        }

        /// <summary>
        /// Set to an empty string when the key is absent and in a fresh file.
        /// </summary>
        public string testerCurrentFile
        {
            get
            {
                return _settings.testerCurrentFile;
            }
            set
            {
                _settings.testerCurrentFile = value;
                save();
            }
        }

        public bool optimiserSkipDataUpdate
        {
            get
            {
                return _settings.optimiserSkipDataUpdate;
            }
            set
            {
                _settings.optimiserSkipDataUpdate = value;
                save();
            }
        }

        /// <summary>
        /// The folder is created before load because load writes the default file at once when none
        /// exists; CreateDirectory does nothing if the folder is already there.
        /// </summary>
        public SettingsManager()
        {
            Directory.CreateDirectory(_path);

            load();
        }

        public void load()
        {
            // Month and day are zero-padded, so month 3 and day 7 give year-03-07; this one string
            // feeds every date default below.
            DateTime today = DateTime.Now;
            today = today.AddDays(-1);
            string yesterday = today.Year.ToString() + "-" + today.Month.ToString().PadLeft(2, '0') + "-" + today.Day.ToString().PadLeft(2, '0');

            // Defaults patched in this branch stay in memory and reach the file only when a
            // setter, or the identifier fallback, calls save.
            if (File.Exists(_path + "\\" + _file))
            {
                string json = File.ReadAllText(_path + "\\" + _file);

                _settings = JsonSerializer.Deserialize<ObjSettings>(json);

                // A null here means the file gave no usable value, and it is replaced with
                // yesterday, as are the four other date fields below.
                if (_settings.downloadStartDate == null)
                {
                    _settings.downloadStartDate = yesterday;
                }

                if(_settings.dayLightSavings == null)
                {
                    _settings.dayLightSavings = DayLightSavingTypes.NONE;
                    _settings.gmtOffset = 0;
                }

                if (_settings.exportStartDate == null)
                {
                    _settings.exportStartDate = yesterday;
                }

                if (_settings.exportEndDate == null)
                {
                    _settings.exportEndDate = yesterday;
                }

                if (_settings.mt4TesterStartDate == null)
                {
                    _settings.mt4TesterStartDate = yesterday;
                }

                if (_settings.mt4TesterEndDate == null)
                {
                    _settings.mt4TesterEndDate = yesterday;
                }

                if (_settings.mt4TesterSymbol == null)
                {
                    _settings.mt4TesterSymbol = "EURUSD";
                }

                // An int cannot be null, so 0 stands for unset here and for accountMargin and
                // mt4AccountBalance.
                if (_settings.mt4TesterTimeFrame == 0)
                {
                    _settings.mt4TesterTimeFrame = TimeFrameTypes.M5;
                }

                if(_settings.accountCurrency == null)
                {
                    _settings.accountCurrency = "USD";
                }

                if (_settings.accountMargin == 0)
                {
                    _settings.accountMargin = 500;
                }

                if (_settings.mt4AccountBalance == 0)
                {
                    _settings.mt4AccountBalance = 10000;
                }

                if (_settings.mt4Spread == 0)
                {
                    _settings.mt4Spread = 0;
                }

                if (_settings.language == null)
                {
                    _settings.language = Languages.EN;
                }

                // A bool has no unset value, because a missing key and a stored false look the
                // same once deserialised. So bool defaults are chosen by whether the key name
                // appears anywhere in the raw JSON text.
                if (!json.Contains("mt4HideMT4"))
                {
                    _settings.mt4HideMT4 = true;
                }

                if (_settings.identifier == null)
                {
                    // Assigned through the property, not the field, so save runs and the new GUID
                    // is on disk before load returns.
                    identifier = Guid.NewGuid().ToString();
                }

                if (_settings.mt4Paths == null)
                {
                    _settings.mt4Paths = "";
                }

                if (_settings.symbolMappings == null)
                {
                    _settings.symbolMappings = "";
                }

                if (!json.Contains("mt4DiscardBadResults"))
                {
                    _settings.mt4DiscardBadResults = false;
                }

                if (!json.Contains("mt4RandomOrder"))
                {
                    _settings.mt4RandomOrder = false;
                }

                if (!json.Contains("mt4Evo"))
                {
                    _settings.mt4Evo = true;
                    _settings.mt4RandomOrder = false;
                }

                if (!json.Contains("mt4EvoCnt"))
                {
                    _settings.mt4EvoCnt = 100;
                }

                if (!json.Contains("mt4TesterSort"))
                {
                    _settings.mt4TesterSort = "QUALITY";
                }

                if (!json.Contains("mt4ReportSort"))
                {
                    _settings.mt4ReportSort = "QUALITY";
                }

                if (!json.Contains("testerCurrentFile"))
                {
                    _settings.testerCurrentFile = "";
                }

                if (!json.Contains("optimiserSkipDataUpdate"))
                {
                    _settings.optimiserSkipDataUpdate = false;
                }
            }
            else
            {
                // Fresh defaults cover more fields than the patch branch, for example
                // accountCommission 500, mt4Spread 1 and MT4ModelTypes.TICK.
                _settings = new ObjSettings();
                _settings.identifier = Guid.NewGuid().ToString();
                _settings.dataFolder = "C:\\DalraTra";
                _settings.downloadStartDate = yesterday;
                _settings.gmtOffset = 0;
                _settings.dayLightSavings = DayLightSavingTypes.NONE;
                _settings.exportStartDate = yesterday;
                _settings.exportEndDate = yesterday;
                _settings.mt4TesterStartDate = yesterday;
                _settings.mt4TesterEndDate = yesterday;
                _settings.mt4TesterSymbol = "EURUSD";
                _settings.mt4TesterTimeFrame = TimeFrameTypes.M5;
                _settings.mt4TesterRequiresInitialisation = true;
                _settings.accountCurrency = "USD";
                _settings.accountMargin = 500;
                _settings.mt4AccountBalance = 10000;
                _settings.accountCommission = 500;
                _settings.mt4ModelType = MT4ModelTypes.TICK;
                _settings.mt4TesterOptimisationType = OptimisationTypes.TWO_STAGE_25_75;
                _settings.mt4Spread = 1;
                _settings.language = Languages.EN;
                _settings.mt4HideMT4 = true;
                _settings.mt4Paths = "";
                _settings.symbolMappings = "";
                _settings.mt4DiscardBadResults = false;
                _settings.mt4RandomOrder = false;
                _settings.mt4Evo = true;
                _settings.mt4EvoCnt = 100;
                _settings.mt4TesterSort = "QUALITY";
                _settings.mt4ReportSort = "QUALITY";
                _settings.testerCurrentFile = "";
                _settings.optimiserSkipDataUpdate = false;
                // Because this writes at once, the next start takes the file branch and keeps the
                // same identifier.
                save();
            }
        }

        /// <summary>
        /// Serialises the entire _settings object on every call, so a change to one property
        /// rewrites every field, including values load patched only in memory.
        /// </summary>
        public void save()
        {
            string json = JsonSerializer.Serialize(_settings);

            try
            {
                File.WriteAllText(_path + "\\" + _file, json);

                // Successful saves are also recorded through ErrorLog.LogError, tagged
                // SETTINGS_SAVE with the file path.
                ErrorLog.LogError("Settings saved", "SETTINGS_SAVE", _path + "\\" + _file);
            }
            catch(Exception e)
            {
                // A write failure is logged, shown to the user in a message box and swallowed. The
                // in-memory values stay as set, so callers carry on with settings that are not on
                // disk.
                ErrorLog.LogError("Settings save failed - " + e.Message, "SETTINGS_SAVE_FAILED", _path + "\\" + _file);
                System.Windows.Forms.MessageBox.Show("Save settings failed - " + e.Message);
            }
        }
    }
}
