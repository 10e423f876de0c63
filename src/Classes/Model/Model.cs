/*
 * Holds application-wide state as a lazily created singleton and brings it up in timed stages away
 * from the constructor's thread. A 250 ms System.Timers.Timer first runs init, which creates the
 * temp folder, picks the service location and builds the settings, currency, temp-clearing,
 * translation and cache objects. The timer is then rearmed to poll until currencyExchange reports
 * loaded and run init2. It is rearmed again to poll until the history, license and update managers
 * report initialised, and only then is loaded set and OnInitComplete raised on the main window's
 * thread. Each stage detaches its own Elapsed handler before the next is attached.
 */
using DalraTra.Classes.Data;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.ValueObjects;
using DalraTra.Views;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

namespace DalraTra.Classes.Model
{
    public class Model
    {
        // Properties
        internal bool debug = false;
        internal bool aiDev = false;

        /// <summary>
        /// Under the current user's roaming application data folder; init creates it.
        /// </summary>
        internal string tmpPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalraTra\Temp";
        internal string serviceLocation = "";

        // Main Model references
        internal HelperClearTemp? clearTemp;
        internal SettingsManager? settings;
        internal MT4EASettingsManager? mt4EASettings;
        internal NeuralNetworkTraining? viewNNTraining;
        internal Tester? viewTester;
        internal Settings? viewSettings;
        internal StartScreen? startScreen;
        internal History? viewHistory;
        internal NeuralNetworkTrading? viewNNTrading;
        internal MT4Tester? viewMT4Tester;
        internal MT4Reports? viewMT4Reports;
        internal HistoryManager? history;
        internal MainWindow? window;
        internal CurrencyExchange? currencyExchange;
        internal LicenseManager? license;
        internal bool loaded;
        internal int loadedPercent;
        internal bool exit;
        internal string version = "";
        internal string updateVersion = "";
        internal string updateURL = "";
        internal UpdateManager? updateManager;
        internal Translations? translations;
        internal TimeSeriesCache? cache;
        internal string? currentPath;

        // Events
        internal event eventRaiser? OnInitComplete;
        internal delegate void eventRaiser();

        // Init
        internal object lockObj = new object();
        internal List<ObjStrategy> openStrategies = new List<ObjStrategy>();

        // Singleton Instance
        private static Model? _instance = null;
        private static readonly object _modelLock = new object();

        // Timer
        private System.Timers.Timer _delay = new System.Timers.Timer();
        /// <summary>
        /// Guards the Enabled check in each stage handler so that, if Elapsed callbacks overlap on
        /// thread-pool threads, only the first to take the lock disables the timer and moves to the
        /// next stage.
        /// </summary>
        private readonly object _delayLock = new object();

        // Get Instance method
        public static Model GetInstance()
        {
            // Lock the instance to only allow one thread to access at a time
            lock (_modelLock)
            {
                // If the instance is null, create a new instance
                if (_instance == null)
                {
                    _instance = new Model();
                }
            }
            // After the first call, every caller gets the same instance.
            return _instance;
        }

        public Model()
        {
            var fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // Taken from the ProductVersion of the executing assembly's file.
            this.version = fileVersion.ProductVersion;

            _delay.Interval = 250;
            _delay.Elapsed += OnDelayComplete;
            _delay.AutoReset = true;
            // Starts stage one; with AutoReset the timer keeps firing every 250 ms until a handler
            // disables it.
            _delay.Enabled = true;
        }

        private void OnDelayComplete(Object? source, ElapsedEventArgs e)
        {
            lock (_delayLock)
            {
                if (!_delay.Enabled)
                {
                    //  Timer was already disabled
                    return;
                }
                _delay.Enabled = false;
                _delay.Elapsed -= OnDelayComplete;
            }
            // Init model
            init();
            // Rearms the timer for stage two once init has returned. Because init runs on the
            // timer thread after construction, helpers created there that call GetInstance, such
            // as HelperClearTemp, receive this already-assigned instance.
            _delay.Interval = 250;
            _delay.Elapsed += OnDelayComplete2;
            _delay.AutoReset = true;
            _delay.Enabled = true;
        }

        private void OnDelayComplete2(Object? source, ElapsedEventArgs e)
        {
            // Polled every 250 ms, and nothing happens until the currency exchange reports loaded;
            // init has set currencyExchange before this handler is attached.
            if (currencyExchange!.loaded)
            {
                lock (_delayLock)
                {
                    if (!_delay.Enabled)
                    {
                        //  Timer was already disabled
                        return;
                    }
                    _delay.Enabled = false;
                    _delay.Elapsed -= OnDelayComplete2;
                }
                // Init model stage 2
                init2();
            }
        }

        private void init()
        {
            Directory.CreateDirectory(tmpPath);
            if (debug)
            {
                serviceLocation = @"https://www.service.example/evoaiws/dev/";
            }
            else
            {
                serviceLocation = @"https://www.service.example/evoaiws/prod/";
            }

            // Create managers
            settings = new SettingsManager();
            mt4EASettings = new MT4EASettingsManager();
            currencyExchange = new CurrencyExchange();
            currencyExchange.Init();
            clearTemp = new HelperClearTemp();
            // The handler drops the model's reference to the helper once it finishes.
            clearTemp.OnComplete += tempClearComplete;
            // Execute starts the clearing thread and returns at once, so the remaining objects are
            // created while clearing runs.
            clearTemp.Execute();
            translations = new Translations();
            translations.Load();
            cache = new TimeSeriesCache();
        }

        private void tempClearComplete()
        {
            if (clearTemp != null)
            {
                clearTemp.OnComplete -= tempClearComplete;
                clearTemp = null;
            }
        }

        private void init2()
        {
            history = new HistoryManager();
            license = new LicenseManager();
            updateManager = new UpdateManager();

            _delay.Interval = 250;
            _delay.Elapsed += OnDelayComplete3;
            _delay.AutoReset = true;
            _delay.Enabled = true;
        }

        private void OnDelayComplete3(Object? source, ElapsedEventArgs e)
        {
            // Stage three waits for all three managers, each created in init2 before this handler
            // is attached.
            if (history!.initialised && license!.initialised && updateManager!.initialised)
            {
                lock (_delayLock)
                {
                    if (!_delay.Enabled)
                    {
                        //  Timer was already disabled
                        return;
                    }
                    _delay.Enabled = false;
                    _delay.Elapsed -= OnDelayComplete3;
                }

                // Flag as loaded
                loaded = true;

                // Trigger init complete event
                if (OnInitComplete != null)
                {
                    // window is dereferenced here, so it must already be set whenever
                    // OnInitComplete has a subscriber.
                    if (window!.InvokeRequired)
                    {
                        object[] myArg = new object[] { };
                        window.Invoke((MethodInvoker)delegate { OnInitComplete(); }, myArg);
                    }
                    else
                    {
                        OnInitComplete();
                    }
                }
            }
        }
    }
}
