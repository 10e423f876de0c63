/*
 * Runs two helper tasks, tester initialisation and EA parameter ini generation, with at most one
 * of each kind running at a time, and passes their completion to listeners on the window's thread.
 * Initialise and GetEASettings start a helper only when none of that kind is active. Their
 * completion handlers unsubscribe, clear the field and call the relay methods. The relays invoke
 * the event through _model.window when called off its thread, and skip it when there are no
 * subscribers, the window is missing or disposed, or the application is exiting.
 * RequiresInitialisation compares the core count and path of the last successful run with the
 * current settings.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.Helpers;
using System.Windows.Forms;
using DalraTra.Classes.Model;

namespace DalraTra.Classes
{
    public class MT4Manager
    {
        internal delegate void InitialisationCompleteHandler();
        internal delegate void GetEASettingsCompleteHandler();

        internal event InitialisationCompleteHandler? OnInitialisationComplete;
        internal event GetEASettingsCompleteHandler? OnGetEASettingsComplete;

        private Model.Model _model = Model.Model.GetInstance();
        /// <summary>
        /// Core count of the last successful initialisation; 0 until one succeeds.
        /// </summary>
        private int _initialisedCPUs = 0;
        private HelperMT4Initialise? _helperInitialise;
        private HelperMT4GenEAParamIni? _helperGenParamIni;
        /// <summary>
        /// mt4Path of the last successful initialisation.
        /// </summary>
        private string _initialisedMT4 = "";

        public MT4Manager()
        {

        }

        public void Initialise()
        {
            // A run already in progress wins, and this call is ignored.
            if (_helperInitialise != null)
            {
                return;
            }

            _helperInitialise = new HelperMT4Initialise();
            _helperInitialise.OnComplete += HelperInitialiseCompleteHandler;
            _helperInitialise.Execute(_model.settings.mt4TesterCPUCores, _model.settings.mt4Path, _model.settings.dataFolder);
        }

        /// <summary>
        /// After a successful run with 4 cores, setting 2 cores gives false, while setting 8 cores
        /// or changing mt4Path gives true.
        /// </summary>
        public bool RequiresInitialisation()
        {
            // if hasn't be initialised previously, or CPU's have changed
            if (_initialisedCPUs == 0 || _initialisedCPUs < _model.settings.mt4TesterCPUCores || _initialisedMT4 != _model.settings.mt4Path)
            {
                return true;
            }
            return false;
        }

        private void HelperInitialiseCompleteHandler()
        {
            // The outcome is stored in settings. On failure the error is shown and the recorded
            // cores and path are left as they were.
            _model.settings.mt4TesterRequiresInitialisation = !_helperInitialise.WasSuccessful();

            if (_model.settings.mt4TesterRequiresInitialisation == true)
            {
                MessageBox.Show(_helperInitialise.GetError(), "Error");
            }
            else
            {
                _initialisedCPUs = _model.settings.mt4TesterCPUCores;
                _initialisedMT4 = _model.settings.mt4Path;
            }

            _helperInitialise.OnComplete -= HelperInitialiseCompleteHandler;
            // Clearing the field lets a later Initialise call start a new run.
            _helperInitialise = null;

            InitialisationComplete();
        }

        internal void InitialisationComplete()
        {
            if (OnInitialisationComplete != null && _model.window != null && _model.window.IsDisposed == false && _model.exit == false)
            {
                if (_model.window.InvokeRequired)
                {
                    // Control.Invoke blocks until the window's thread has run the handlers; the
                    // empty array matches the parameterless delegate.
                    _model.window.Invoke(OnInitialisationComplete, new object[] { });
                }
                else
                {
                    OnInitialisationComplete.Invoke();
                }
            }
        }

        public void GetEASettings(string ea)
        {
            // While a generation is running, further requests, including ones for a different EA,
            // are dropped.
            if (_helperGenParamIni == null)
            {
                _helperGenParamIni = new HelperMT4GenEAParamIni();
                _helperGenParamIni.OnComplete += HelperGenEAParamIniCompleteHandler;

                _helperGenParamIni.Execute(ea, _model.settings.mt4Path, _model.settings.dataFolder);
            }
        }

        private void HelperGenEAParamIniCompleteHandler()
        {
            _helperGenParamIni.OnComplete -= HelperGenEAParamIniCompleteHandler;
            // Clearing the field lets the next GetEASettings call start a new generation.
            _helperGenParamIni = null;

            GetEASettingsComplete();
        }

        internal void GetEASettingsComplete()
        {
            if (OnGetEASettingsComplete != null && _model.window != null && _model.window.IsDisposed == false && _model.exit == false)
            {
                if (_model.window.InvokeRequired)
                {
                    _model.window.Invoke(OnGetEASettingsComplete, new object[] { });
                }
                else
                {
                    OnGetEASettingsComplete.Invoke();
                }
            }
        }
    }

}
