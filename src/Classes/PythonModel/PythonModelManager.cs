/*
 * Prepares a local Python environment and loader script, then accepts loopback TCP connections
 * from model processes and from their slave connections. Outside development mode a background
 * thread asks the update service for a version. When the stored version differs it downloads
 * requirements, builds a venv and pip-installs them, then downloads the loader script. Each step
 * reports through _progress, _initialised and _initialiseError, which the update thread polls
 * before it starts listening and raises InitCompleted. Once listening, two accept loops append new
 * connections to _links and _slaves. Two 250 ms loops under _linkListsLock then attach waiting
 * slaves to matching links and retire older duplicate links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.Net;

namespace DalraTra.Classes.PythonModel
{
    /// <summary>
    /// Runs up to five background threads: the update thread, two accept loops, the slave-matching
    /// loop and the link-merging loop; all but the update thread stop when _model.exit becomes
    /// true.
    /// </summary>
    internal class PythonModelManager
    {
        /// <summary>
        /// Copied from _model.aiDev at construction and handed to every PythonModelLink created by
        /// the accept loop.
        /// </summary>
        private bool _debug;

        /// <summary>
        /// Always ends with a directory separator, so file paths are built by plain concatenation
        /// such as _path + "pversion.txt".
        /// </summary>
        private string _path;

        /// <summary>
        /// Incremented before each new connection, so the first link gets id 1 and the first slave
        /// id 1; each counter is changed only by its own accept thread.
        /// </summary>
        private int _idCounter = 0;
        private int _slaveIdCounter = 0;

        /// <summary>
        /// Listens only on loopback at _port with a 120 second accept timeout; the slave listener
        /// below does the same on _slavePort.
        /// </summary>
        private TcpListenerWithTimeout? _tcpListener;
        private Thread? _listenThread;

        private TcpListenerWithTimeout? _slaveTcpListener;
        private Thread? _slaveListenThread;

        private Thread? _slavesThread;
        private Thread? _linksThread;

        /// <summary>
        /// Set true when the script download completes, or at once in development mode; StartUpdate
        /// waits for this or _initialiseError.
        /// </summary>
        private bool _initialised = false;
        public bool Initialised { get { return _initialised; } }

        /// <summary>
        /// Set by any failing step together with _initialiseErrorMsg and ends StartUpdate's wait;
        /// Reset clears it but not the message.
        /// </summary>
        private bool _initialiseError = false;
        public bool InitialiseError { get { return _initialiseError; } }
        public string InitialiseErrorMsg { get { return _initialiseErrorMsg; } }
        public event EventHandler? InitCompleted;

        private Thread? _updateThread;
        /// <summary>
        /// Moves through 25 (version reply received), 50 (requirements downloaded), 75 (venv
        /// created), 90 (pip finished) and 100 (script downloaded); failures put it back to 0.
        /// </summary>
        private int _progress = 0;
        public int Progress { get { return _progress; } }

        /// <summary>
        /// Version reported by the service; written to pversion.txt only after a successful
        /// install.
        /// </summary>
        private int _installingPVersion = 0;
        private int _installingVersion = 0;

        /// <summary>
        /// Set before the listeners are built, so a second call to StartListening returns at once
        /// and never binds the ports twice.
        /// </summary>
        private bool _listening = false;

        /// <summary>
        /// Base address of the update service; each request picks its action through the act query
        /// parameter: pversion, rdownload or download.
        /// </summary>
        private string _url = "https://www.models-update.example/evoaiws/prod/python.php";

        /// <summary>
        /// Every add, remove and scan of these two lists in the merge loops, accept loops,
        /// GetModelStatus and ShutdownModel holds _linkListsLock.
        /// </summary>
        private List<PythonModelLink> _links = new List<PythonModelLink>();
        private List<PythonModelSlaveLink> _slaves = new List<PythonModelSlaveLink>();
        private object _linkListsLock = new object();

        /// <summary>
        /// Shared model supplying the development flag, the data folder, the identifier header
        /// value and the exit flag polled by every loop.
        /// </summary>
        internal Model.Model _model = Model.Model.GetInstance();

        private int _port = 57812;
        private int _slavePort = 57813;

        /// <summary>
        /// Basic-auth token built in StartUpdate and reused by the later downloads, so those
        /// downloads must follow StartUpdate.
        /// </summary>
        private string _creds = "";

        private string _initialiseErrorMsg = "";

        /// <summary>
        /// Separate downloaders keep requirements and script events apart; each gets its handlers
        /// removed and re-added before use, so repeated updates after Reset never stack duplicate
        /// subscriptions.
        /// </summary>
        private FileDownloader _requirementsDownloader = new FileDownloader();

        private FileDownloader _scriptDownloader = new FileDownloader();

        public PythonModelManager()
        {
            string? path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            _debug = _model.aiDev;

            _path = Path.Combine(_model.settings.dataFolder, "model_loader") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(_path)) { Directory.CreateDirectory(_path); }

            // Development mode copies model_loader.py from a fixed local path and listens at once;
            // no update thread runs, so InitCompleted is not raised on this path.
            if (_model.aiDev)
            {
                GeneralUtils.CopyFile(@"E:\Python\DalraTraModelLoader\model_loader.py", _path + "model_loader.py");
                StartListening();
                _initialised = true;
            }
            else
            {
                // The update runs on its own thread so the constructor returns immediately;
                // callers watch Progress and InitCompleted.
                _updateThread = new Thread(StartUpdate);
                _updateThread.Start();
            }
        }

        /// <summary>
        /// Deleting the whole folder also removes pversion.txt and the venv, so the next update
        /// always downloads and reinstalls requirements. _listening stays true, so existing
        /// listeners keep running and the later StartListening call returns early.
        /// </summary>
        public void Reset()
        {
            if (Directory.Exists(_path)) { GeneralUtils.DeleteFolder(_path);  }
            if (!Directory.Exists(_path)) { Directory.CreateDirectory(_path); }

            _initialised = false;
            _progress = 0;
            _initialiseError = false;

            _updateThread = new Thread(StartUpdate);
            _updateThread.Start();
        }

        /// <summary>
        /// Blocks the update thread for the whole chain: version query, optional requirements
        /// install, script download, then listening and the InitCompleted event.
        /// </summary>
        private void StartUpdate()
        {
            _progress = 0;

            using WebClient wClient = new WebClient();

            string url = _url + "?act=pversion";

            _creds = Convert.ToBase64String(Encoding.ASCII.GetBytes("API_USER:API_PASSWORD"));

            wClient.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", _creds);
            wClient.Headers["Identifier"] = _model.settings.identifier;

            byte[]? response = null;

            // Retries forever at 5 second intervals on WebException; each failure is logged before
            // the next attempt.
            bool ok = false;
            while (!ok)
            {
                try
                {
                    response = wClient.DownloadData(url);
                    ok = true;
                }
                catch (WebException e)
                {
                    string err = e.Message;
                    if (e.InnerException != null) { err = e.InnerException.Message; }
                    ErrorLog.LogError(e.StackTrace, "PythonModelManager::StartUpdate:WebClient Error", err);
                    Thread.Sleep(5000);
                }
            }

            // A null or empty reply is treated the same as an unavailable service.
            if(response != null && response.Length>0)
            {
                _progress = 25;

                string json = BinaryUtils.BytesToString(response);

                var jsonDict = new Dictionary<string, JsonElement>();

                bool success = false;
                try
                {
                    var options = new JsonSerializerOptions()
                    {
                    };

                    jsonDict = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json, options);
                    success = true;
                }
                catch (Exception e)
                {
                    string err = e.Message;
                    if (e.InnerException != null) { err = e.InnerException.Message; }

                    ErrorLog.LogError(json, "CurrencyExchange::DoUpdateRates:JSON Error", err);
                    _initialiseError = true;
                    _initialiseErrorMsg = "Python update service not available at the moment, please try again.";
                }

                if (success)
                {
                    // A reply without a whole-number version counts as version 0, the service's
                    // own "not available" answer.
                    JsonElement versionJson;
                    if (jsonDict == null || !jsonDict.TryGetValue("version", out versionJson) || versionJson.ValueKind != JsonValueKind.Number || !versionJson.TryGetInt32(out _installingPVersion)) { _installingPVersion = 0; }
                    Boolean download = false;

                    // pversion.txt holds the last successfully installed version as plain text.
                    string versionFile = _path + "pversion.txt";

                    // Example: service reports 7 and the file holds "7", so the script download
                    // starts straight away. If the file holds "6", something unparsable, or is
                    // missing, requirements are downloaded first. A version of 0 sets the error,
                    // which ends the wait loop below.
                    if (_installingPVersion == 0)
                    {
                        _initialiseError = true;
                        _initialiseErrorMsg = "Python update service not available at the moment, please try again.";
                    }
                    else if (File.Exists(versionFile))
                    {
                        int installedVersion = 0;
                        if (int.TryParse(File.ReadAllText(versionFile), out installedVersion))
                        {
                            if (installedVersion != _installingPVersion) { download = true; }
                        }
                        else
                        {
                            download = true;
                        }
                    }
                    else
                    {
                        download = true;
                    }

                    if (download)
                    {
                        // Same Basic credentials and Identifier header as the version query.
                        Dictionary<string, string> headers = new Dictionary<string, string>();
                        headers.Add("Authorization", string.Format("Basic {0}", _creds));
                        headers.Add("Identifier", _model.settings.identifier);

                        url = _url + "?act=rdownload";

                        _requirementsDownloader.DownloadCompleted -= OnDownloadCompleted;
                        _requirementsDownloader.DownloadFailed -= OnDownloadFailed;
                        _requirementsDownloader.DownloadProgressChanged -= OnDownloadProgressChanged;
                        _requirementsDownloader.DownloadCompleted += OnDownloadCompleted;
                        _requirementsDownloader.DownloadFailed += OnDownloadFailed;
                        _requirementsDownloader.DownloadProgressChanged += OnDownloadProgressChanged;
                        // Returns before the download finishes; the chain continues in
                        // OnDownloadCompleted or OnDownloadFailed while this thread waits in the
                        // loop below.
                        _requirementsDownloader.DownloadFileAsync(url, _path + "requirements.txt", headers);
                    }
                    else { DownloadScript(); }
                }
            }
            else
            {
                _initialiseError = true;
                _initialiseErrorMsg = "Python update service not available at the moment, please try again.";
            }

            // Polls every 250 ms until a download handler sets either flag. InitCompleted fires on
            // failure too, so subscribers must check InitialiseError.
            while (!_initialised && !_initialiseError)
            {
                Thread.Sleep(250);
            }

            if (!_initialiseError) { StartListening(); }
            OnInitCompleted(EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the venv "python_embeded" from scratch when requirements.txt exists: remove the
        /// old folder, run "python -m venv", then pip-install with the venv's own interpreter. If
        /// the file is absent it moves straight to the script without writing a version.
        /// </summary>
        private void OnDownloadCompleted(object? sender, EventArgs e)
        {
            _progress = 50;

            string requirementsFile = _path + "requirements.txt";

            if (File.Exists(requirementsFile))
            {
                // Install

                string env = _path + "python_embeded";

                if (Directory.Exists(env))
                {
                    try
                    {
                        Directory.Delete(env, true);
                    }
                    catch (IOException) { }
                }

                ProcessStartInfo venvStartInfo = new ProcessStartInfo();
                // Depends on a "python" executable found on PATH; if none starts, the
                // Win32Exception is caught, venvProcess stays null and the install counts as
                // failed.
                venvStartInfo.FileName = "python";
                venvStartInfo.Arguments = "-m venv \"" + env + "\"";
                venvStartInfo.UseShellExecute = false;
                venvStartInfo.RedirectStandardOutput = false;
                venvStartInfo.RedirectStandardError = false;
                venvStartInfo.CreateNoWindow = false;
                bool installed = false;
                Process venvProcess = null;
                try { venvProcess = Process.Start(venvStartInfo); } catch (System.ComponentModel.Win32Exception) { }
                if (venvProcess != null)
                {
                    venvProcess.WaitForExit();

                    // The venv step is judged only by the folder existing after the process exits,
                    // not by its exit code.
                    if (Directory.Exists(env))
                    {
                        _progress = 75;

                        // Windows venvs put the interpreter in Scripts\python.exe, others in
                        // bin/python; the separator character picks which.
                        string pythonExe = _path + (Path.DirectorySeparatorChar == '\\' ? "python_embeded\\Scripts\\python.exe" : "python_embeded/bin/python");
                        ProcessStartInfo pipStartInfo = new ProcessStartInfo();
                        pipStartInfo.FileName = pythonExe;
                        pipStartInfo.Arguments = "-m pip install -r \"" + requirementsFile + "\" -v";
                        pipStartInfo.UseShellExecute = false;
                        pipStartInfo.RedirectStandardOutput = false;
                        pipStartInfo.RedirectStandardError = false;
                        pipStartInfo.CreateNoWindow = false;
                        pipStartInfo.WorkingDirectory = _path;

                        Process pipProcess = Process.Start(pipStartInfo);
                        if (pipProcess != null)
                        {
                            pipProcess.WaitForExit();
                            // Only pip exit code 0 counts as installed; any other code leads to
                            // the failure branch below.
                            installed = pipProcess.ExitCode == 0;

                            _progress = 90;
                        }
                    }
                }

                // The version is kept only for a complete install, so a failed one is redone next
                // time.
                if (!installed)
                {
                    _initialiseError = true;
                    _initialiseErrorMsg = "Python install failed. Please try again later.";
                    _progress = 0;
                    return;
                }
                File.WriteAllText(_path + "pversion.txt", _installingPVersion.ToString());
            }

            // Reached when requirements.txt is missing or the install succeeded; the script
            // download is the last step before _initialised.
            DownloadScript();
        }

        /// <summary>
        /// Saves to model_loader.min.py, not the model_loader.py used in development mode;
        /// completion is what sets _initialised.
        /// </summary>
        private void DownloadScript()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Authorization", string.Format("Basic {0}", _creds));
            headers.Add("Identifier", _model.settings.identifier);

            string url = _url + "?act=download";

            _scriptDownloader.DownloadCompleted -= OnDownloadScriptCompleted;
            _scriptDownloader.DownloadFailed -= OnDownloadScriptFailed;
            _scriptDownloader.DownloadCompleted += OnDownloadScriptCompleted;
            _scriptDownloader.DownloadFailed += OnDownloadScriptFailed;
            _scriptDownloader.DownloadFileAsync(url, _path + "model_loader.min.py", headers);
        }

        private void OnDownloadScriptFailed(object? sender, FileDownloaderDownloadFailedEventArgs e)
        {
            _initialiseError = true;
            _initialiseErrorMsg = "Python script download failed. Please try again later.";
            _progress = 0;
        }
        /// <summary>
        /// Final success step: ends StartUpdate's wait so it can start listening.
        /// </summary>
        private void OnDownloadScriptCompleted(object? sender, EventArgs e)
        {
                _initialised = true;
                _progress = 100;
        }

        private void OnDownloadFailed(object? sender, FileDownloaderDownloadFailedEventArgs e)
        {
            _initialiseError = true;
            _initialiseErrorMsg = "Python download failed. Please try again later.";
            _progress = 0;
        }

        /// <summary>
        /// Byte progress is ignored; Progress only moves at the fixed step values.
        /// </summary>
        private void OnDownloadProgressChanged(object? sender, FileDownloaderDownloadProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// A SocketException while building either listener marks the error and skips starting the
        /// two merge threads; the accept threads can still fail later when they call Start.
        /// </summary>
        private void StartListening()
        {
            if(_listening) { return; }

            _listening = true;

            try
            {
                _tcpListener = new TcpListenerWithTimeout(IPAddress.Loopback, _port, TimeSpan.FromSeconds(120));
                _listenThread = new Thread(new ThreadStart(ListenForClients));
                _listenThread.Start();

                _slaveTcpListener = new TcpListenerWithTimeout(IPAddress.Loopback, _slavePort, TimeSpan.FromSeconds(120));
                _slaveListenThread = new Thread(new ThreadStart(ListenForSlaves));
                _slaveListenThread.Start();
            }
            catch (SocketException e)
            {
                _initialiseError = true;
                _initialiseErrorMsg = "Socket listen failed. Please try again later.";
                _progress = 0;
                return;
            }

            _slavesThread = new Thread(new ThreadStart(SlavesThread));
            _slavesThread.Start();

            _linksThread = new Thread(new ThreadStart(LinksThread));
            _linksThread.Start();
        }

        /// <summary>
        /// Each pass finds the first link that has a later link with the same Model, Account and
        /// Magic and a non-null InitialiseCommand. The earlier link's slaves move to the later one,
        /// and the earlier link is shut down and removed. Only one link is removed per pass, so
        /// three copies need two passes. Example: [A, B, A2] with A and A2 matching gives [B, A2]
        /// with A's slaves on A2.
        /// </summary>
        private async void LinksThread()
        {
            while (!_model.exit)
            {
                lock (_linkListsLock)
                {
                    bool remove = false;
                    for(int i = 0; i < _links.Count; i++)
                    {
                        PythonModelLink link = _links[i];

                        for (int j = _links.Count-1; j > i; j--)
                        {
                            PythonModelLink laterLink = _links[j];
                            if(laterLink.Model==link.Model && 
                                laterLink.Account==link.Account && 
                                laterLink.Magic==link.Magic && 
                                laterLink.InitialiseCommand != null)
                            {
                                List<PythonModelSlaveLink> slaves = link.GetSlaves();
                                for(int s = 0; s < slaves.Count; s++)
                                {
                                    laterLink.AddSlave(slaves[s]);
                                }
                                link.Shutdown();
                                _links.RemoveAt(i);
                                remove = true;
                                break;
                            }
                        }
                        if(remove) { break; }
                    }
                }

                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Walks slaves backwards so RemoveAt(i) never shifts an index still to be visited. An
        /// initialised slave is added to every initialised link with the same Model and Account and
        /// a non-null InitialiseCommand. One slave matching two links joins both. A slave is
        /// removed only once it joined at least one link; otherwise it is retried every 250 ms.
        /// </summary>
        private async void SlavesThread()
        {
            while (!_model.exit)
            {
                lock (_linkListsLock)
                {
                    for (int i = _slaves.Count - 1; i >= 0; i--)
                    {
                        PythonModelSlaveLink pmslave = _slaves[i];
                        if (pmslave.Init)
                        {
                            bool added = false;
                            for (int j = 0; j < _links.Count; j++)
                            {
                                PythonModelLink pmodel = _links[j];
                                if (pmodel.Init && pmodel.Model == pmslave.Model && pmodel.Account == pmslave.Account && pmodel.InitialiseCommand != null)
                                {
                                    pmodel.AddSlave(pmslave);
                                    added = true;
                                }
                            }
                            if (added) { _slaves.RemoveAt(i); }
                        }
                    }
                }

                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Accept waits at most 120 seconds; the TimeoutException is swallowed so the exit flag is
        /// rechecked at least that often, and the listener stops after exit.
        /// </summary>
        private async void ListenForClients()
        {
            try
            {
                _tcpListener.Start();
            }
            catch(SocketException e)
            {
                _initialiseError = true;
                _initialiseErrorMsg = "Socket listen failed. Please try again later.";
                _progress = 0;
                return;
            }

            while (!_model.exit)
            {
                try
                {
                    TcpClient tcpClient = await _tcpListener.AcceptTcpClientWithTimeoutAsync();
                    tcpClient.NoDelay = true;

                    _idCounter++;
                    PythonModelLink pmodel = new PythonModelLink(_idCounter, _debug, tcpClient, _path);
                    lock (_linkListsLock) { _links.Add(pmodel); }
                }
                catch (TimeoutException) { }
            }

            _tcpListener.Stop();
        }

        /// <summary>
        /// Same accept loop as ListenForClients, but on the slave port and producing
        /// PythonModelSlaveLink entries for SlavesThread to match.
        /// </summary>
        private async void ListenForSlaves()
        {
            try
            {
                _slaveTcpListener.Start();
            }
            catch (SocketException e)
            {
                _initialiseError = true;
                _initialiseErrorMsg = "Socket listen failed. Please try again later.";
                _progress = 0;
                return;
            }

            while (!_model.exit)
            {
                try
                {
                    TcpClient tcpClient = await _slaveTcpListener.AcceptTcpClientWithTimeoutAsync();
                    tcpClient.NoDelay = true;

                    _slaveIdCounter++;
                    PythonModelSlaveLink pslave = new PythonModelSlaveLink(_slaveIdCounter, tcpClient);
                    lock (_linkListsLock) { _slaves.Add(pslave); }
                }
                catch (TimeoutException) { }
            }

            _slaveTcpListener.Stop();
        }

        protected virtual void OnInitCompleted(EventArgs e)
        {
            InitCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Counts every accepted link, including ones that have not finished their own
        /// initialisation.
        /// </summary>
        public bool HasModels()
        {
            return _links.Count > 0;
        }

        /// <summary>
        /// Each label is prefixed with its current list position, e.g. "[0]label". That position is
        /// what ShutdownModel expects, but positions shift whenever any link is removed.
        /// </summary>
        public List<String> GetModelStatus()
        {
            List<String> list = new List<String>();
            lock (_linkListsLock)
            {
                for (int i = 0; i < _links.Count; i++)
                {
                    list.Add("[" + i.ToString() + "]" + _links[i].Label);
                }
            }
            return list;
        }

        /// <summary>
        /// An index at or beyond the list length is ignored; a valid one shuts the link down before
        /// removing it.
        /// </summary>
        public void ShutdownModel(int idx)
        {
            lock (_linkListsLock)
            {
                if (idx < _links.Count)
                {
                    _links[idx].Shutdown();
                    _links.RemoveAt(idx);
                }
            }
        }
    }
}
