/*
 * Connects one TCP client to a Python child process that runs a trading model, relaying messages
 * in both directions. The constructor starts two threads. The first launches Python, passes it a
 * random loopback port on stdin, connects to that port and reads Python's replies. The second
 * reads the client's commands. Both directions use the same framing: JSON whose data field is
 * base64, base64-encoded again and ended by '|'. INITIALISE fetches and loads a model and is
 * answered with INITIALISED; WINDOW_DATA goes to Python, whose PREDICT_COMPLETE goes back to the
 * client and every slave. The _exit flag stops both loops.
 */
namespace DalraTra.Classes.PythonModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Net.Sockets;
    using System.Threading;
    using Newtonsoft.Json;
    using System.IO;
    using System.Diagnostics;
    using System.IO.Compression;
    using System.IO.Pipes;
    using DalraTra.Classes.Net;
    using DalraTra.Classes.Utils;

    internal class PythonModelLink
    {
        private int _id;

        /// <summary>
        /// When true, the model name is forced to "dev" and the download is skipped, so the model
        /// must already sit unpacked under the models folder.
        /// </summary>
        private bool _debug;

        private System.Threading.Thread _thread;

        /// <summary>
        /// Connection to the client that owns this link; TCPClientThread closes it when its loop
        /// ends.
        /// </summary>
        private TcpClient _tcpClient;

        private NetworkStream _clientStream;

        private Thread _tcpClientThread;

        /// <summary>
        /// Base folder for the interpreter, loader script and models; it is joined by plain
        /// concatenation, so it must end with a directory separator.
        /// </summary>
        private string _path;

        /// <summary>
        /// Passed as the command-line argument to model_loader.min.py outside dev mode.
        /// </summary>
        private int _gpu;

        private string _dataModel;

        private string _dataSymbol;

        private long _dataMagic;

        private long _dataAccount;

        /// <summary>
        /// Status text, overwritten at each stage of launch, download, load and prediction.
        /// </summary>
        private string _label = "";

        private string _url = "https://www.modelhost.example/evoaiws/prod/models.php";

        /// <summary>
        /// Shared singleton: its exit flag stops both loops, aiDev selects the dev launch, and
        /// settings.identifier is sent as a download header.
        /// </summary>
        internal DalraTra.Classes.Model.Model _model = DalraTra.Classes.Model.Model.GetInstance();

        private object _tcpLock = new object();

        private Process _pythonProcess;

        private bool _exit;

        /// <summary>
        /// Becomes true once Python reports a successful model load, and again after each
        /// prediction result.
        /// </summary>
        private bool _init;

        private string _pipeName = "";

        private NamedPipeClientStream _pipeClient;

        /// <summary>
        /// Loopback connection to the Python process on _pythonPort.
        /// </summary>
        private TcpClient _tcpClientPython = new TcpClient();

        /// <summary>
        /// Set once the loopback connection succeeds; SendCommandToPythonProcess waits on it.
        /// </summary>
        private bool _pythonInit;

        /// <summary>
        /// Written to Python's stdin as its first line so it knows where to listen.
        /// </summary>
        private int _pythonPort;

        private int _predictionCnt;

        /// <summary>
        /// A single stopwatch shared by all requests, so a new WINDOW_DATA restarts it before the
        /// previous prediction returns.
        /// </summary>
        private Stopwatch _predictionStopwatch;

        private Stopwatch _windowDataStopwatch;

        /// <summary>
        /// The INITIALISED reply, kept so AddSlave can replay it to slaves that join after the
        /// load.
        /// </summary>
        private PythonModelLinkDataCommand _initialiseCommand;

        private FileDownloader _fDownloader = new FileDownloader();

        /// <summary>
        /// Basic-auth value sent with every model download request.
        /// </summary>
        private string _creds = "";

        private object _slaveLock = new object();

        /// <summary>
        /// Links that get a copy of every command this link sends to its client; guarded by
        /// _slaveLock.
        /// </summary>
        private List<PythonModelSlaveLink> _slaves = new List<PythonModelSlaveLink>();

        /// <summary>
        /// Held while the process is created and started.
        /// </summary>
        private readonly object _pythonWriteLock = new object();

        private readonly object _pythonDataLock = new object();

        /// <summary>
        /// Fetched on the first send to Python and reused for all later sends.
        /// </summary>
        private NetworkStream _pythonStream;
        public string Label
        {
            get { return _label; }
        }

        public string Model
        {
            get { return _dataModel; }
        }

        public string Symbol
        {
            get { return _dataSymbol; }
        }

        public long Magic
        {
            get { return _dataMagic; }
        }

        public long Account
        {
            get { return _dataAccount; }
        }

        /// <summary>
        /// True after a successful load report from Python or after any prediction result.
        /// </summary>
        public bool Init
        {
            get { return _init; }
        }

        public PythonModelLinkDataCommand InitialiseCommand
        {
            get { return _initialiseCommand; }
        }

        /// <summary>
        /// Starts both threads at once, so Python launches while client commands are already being
        /// read. A WINDOW_DATA, or an INITIALISE in debug mode, that arrives before Python connects
        /// blocks the client thread in SendCommandToPythonProcess until the connection is made.
        /// </summary>
        public PythonModelLink(int id, bool debug, TcpClient tcpClient, string path)
        {
            _label = "Initialising Model";

            _creds = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("API_USER:API_PASSWORD"));

            _id = id;
            _debug = debug;
            _tcpClient = tcpClient;
            _path = path;

            Random rnd = new Random();
            // The upper bound of Next is exclusive, so the port is in 60000..64999.
            _pythonPort = rnd.Next(60000, 65000);

            _thread = new System.Threading.Thread(() => { LaunchThread(); });
            _thread.Start();

            // client stream 
            _tcpClientThread = new System.Threading.Thread(() => { TCPClientThread(); });
            _tcpClientThread.Start();
        }

        /// <summary>
        /// The cached INITIALISED is sent before the slave joins the list, under the same lock that
        /// SendCommandToClient takes to forward. A slave therefore gets it before any later
        /// forwarded result.
        /// </summary>
        public void AddSlave(PythonModelSlaveLink slave)
        {
            lock (_slaveLock)
            {
                slave.SendCommandToClient(_initialiseCommand);

                _slaves.Add(slave);
            }
        }

        /// <summary>
        /// Hands the slave list to the caller and drops this link's reference to it.
        /// </summary>
        public List<PythonModelSlaveLink> GetSlaves()
        {
            List<PythonModelSlaveLink> slaves = _slaves;
            _slaves = null;

            return slaves;
        }

        /// <summary>
        /// Runs on _thread for the lifetime of the Python process. It launches Python, connects
        /// back to it over loopback, then polls for '|'-framed replies and dispatches them to
        /// DoPythonCommand. It also kills the process once the app-wide or link exit flag is set.
        /// </summary>
        public void LaunchThread()
        {
            _label = "Launching Python";

            lock (_pythonWriteLock)
            {
                _pythonProcess = new Process();

                // Dev mode runs the system python on the plain script with argument 0 in a visible
                // window; otherwise the embedded interpreter is picked by the platform's path
                // separator.
                if (_model.aiDev)
                {
                    string file = _path + "model_loader.py";

                    _pythonProcess.StartInfo.FileName = "python";
                    _pythonProcess.StartInfo.Arguments = "\"" + file + "\" 0";
                }
                else
                {
                    _pythonProcess.StartInfo.FileName = _path + (Path.DirectorySeparatorChar == '\\' ? "python_embeded\\Scripts\\python.exe" : "python_embeded/bin/python");
                    _pythonProcess.StartInfo.Arguments = "model_loader.min.py " + _gpu.ToString();
                }

                _pythonProcess.StartInfo.WorkingDirectory = _path;
                _pythonProcess.StartInfo.UseShellExecute = false;
                _pythonProcess.StartInfo.CreateNoWindow = !_model.aiDev; // show window if in ai dev mode 
                _pythonProcess.StartInfo.RedirectStandardOutput = false;
                _pythonProcess.StartInfo.RedirectStandardError = false;
                // Stdin is redirected because the port is handed over through it.
                _pythonProcess.StartInfo.RedirectStandardInput = true;
                _pythonProcess.Start();
                _label = "Launched Python";
                if (_pythonProcess == null)
                {
                    return;
                }
            }

            string received = "";

            if (!_pythonProcess.HasExited)
            {
                _pythonProcess.StandardInput.WriteLine(_pythonPort.ToString());

                _label = "Connecting to Python";
                Boolean connected = false;
                // Retries every 500 ms until Python is listening; if the process dies first, the
                // link ends without ever setting _pythonInit.
                while (!connected)
                {
                    try
                    {
                        _tcpClientPython.Connect("127.0.0.1", _pythonPort);
                        _tcpClientPython.NoDelay = true;
                        connected = true;
                    }
                    catch (SocketException ex)
                    {
                        Thread.Sleep(500);
                    }

                    if (_pythonProcess.HasExited)
                    {
                        // The link is over without its Python process.
                        _exit = true;
                        return;
                    }
                }

                _pythonInit = true;

                while (!_pythonProcess.HasExited)
                {
                    if (_model.exit || _exit)
                    {
                        _pythonProcess.Kill();
                        break;
                    }

                    NetworkStream nwStream = _tcpClientPython.GetStream();

                    if(nwStream.DataAvailable)
                    {
                        // Each read takes what is available up to the socket's receive buffer size
                        // and appends it to the pending text.
                        byte[] buffer = new byte[_tcpClientPython.ReceiveBufferSize];
                        Int32 bytesRead = nwStream.Read(buffer, 0, buffer.Length);
                        String dataRead = Encoding.UTF8.GetString(buffer, 0, bytesRead);

                        if (dataRead.Length > 0)
                        {
                            received += dataRead;
                        }
                    }

                    // process our message
                    if (received != "")
                    {
                        // A message ends with '|'; partial reads build up in 'received' until it arrives,
                        // and one message is handled per pass.
                        int end = received.IndexOf('|');
                        if (end >= 0)
                        {
                            // The frame is decoded in two steps: base64 to JSON to a command, then
                            // the inner data field from base64 to text. For example, with received
                            // "X|Y", end is 1. The message "X" is handled and "Y" stays until its
                            // '|' arrives.
                            PythonModelLinkDataCommand data = JsonConvert.DeserializeObject<PythonModelLinkDataCommand>(Encoding.UTF8.GetString(Convert.FromBase64String(received.Substring(0, end))));

                            if (data != null)
                            {
                                if (data.data != null)
                                {
                                    data.data = Encoding.UTF8.GetString(Convert.FromBase64String(data.data));
                                }

                                DoPythonCommand(data);
                            }

                            received = received.Substring(end + 1);
                        }
                    }

                    // The 1 ms sleep stops the polling loop from spinning a core.
                    Thread.Sleep(1);
                }
            }

            // Reached when the process exits or is killed; setting _exit also releases any sender
            // waiting in SendCommandToPythonProcess and ends the client loop.
            _exit = true;
            _pythonProcess.Dispose();
        }

        /// <summary>
        /// Sends nothing if the process is missing or has exited. Write errors are logged and
        /// swallowed, so a failed command is not retried.
        /// </summary>
        public void SendCommandToPythonProcess(PythonModelLinkDataCommand command)
        {
            // Blocks the caller until the Python socket is connected, or the link is over.
            while(!_pythonInit && !_exit)
            {
                Thread.Sleep(250);
            }

            if(_pythonProcess != null)
            {
                if(!_pythonProcess.HasExited)
                {
                    try
                    {
                        if(_pythonStream == null)
                        {
                            _pythonStream = _tcpClientPython.GetStream();
                        }

                        // The frame is plain base64 plus '|', which is pure ASCII, so UTF8 gives
                        // the same bytes.
                        string cmd = CompileCommand(command);

                        byte[] dataSend = System.Text.Encoding.UTF8.GetBytes(cmd);
                        _pythonStream.Write(dataSend, 0, dataSend.Length);
                        _pythonStream.Flush();
                    }
                    catch(Exception ex)
                    {
                        ErrorLog.LogError(ex.StackTrace, "PythonModelLink::SendCommandToPythonProcess:Error", ex.InnerException != null ? ex.InnerException.Message : ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on _tcpClientThread. It gathers ASCII text from the client until the buffer ends in
        /// '|', splits it into commands and passes each decoded one to DoTCPCommand.
        /// </summary>
        public void TCPClientThread()
        {
            // get our stream 
            _clientStream = _tcpClient.GetStream();

            byte[] bytes = new byte[4096];
            int bytesRead;

            string received = "";

            // Polls with DataAvailable and a 1 ms sleep instead of a blocking Read, so the exit
            // flags are noticed; a socket that polls readable with nothing to read was closed by the
            // client.
            while (!_model.exit && !_exit)
            {
                bytesRead = 0;
                if (_clientStream.DataAvailable)
                {
                    bytesRead = _clientStream.Read(bytes, 0, bytes.Length);
                }
                else if (_tcpClient.Client.Poll(0, SelectMode.SelectRead) && _tcpClient.Client.Available == 0)
                {
                    _exit = true;
                }

                if (bytesRead == 0)
                {
                    Thread.Sleep(1);
                    continue;
                }

                string line = System.Text.Encoding.ASCII.GetString(bytes, 0, bytesRead);

                // Trim strips whitespace such as a trailing newline, so a client that sends
                // "...|\n" still ends the buffer with '|'.
                received += line.Trim();

                // Commands are processed only when the buffer ends exactly on a terminator. For
                // example, reads "AB|CD" then "EF|" give "AB|CDEF|", which splits into the two
                // commands "AB" and "CDEF".
                if (received.EndsWith("|"))
                {
                    // we may have multiple commands 
                    received = received.TrimEnd('|');

                    var lines = received.Split('|').ToList();

                    for (var l = 0; l < lines.Count; l++)
                    {
                        string message = lines[l];
                        message = message.TrimEnd('|');

                        if(message != "")
                        {
                            // A command that is not base64 JSON is skipped.
                            PythonModelLinkDataCommand data = null;
                            try
                            {
                                data = JsonConvert.DeserializeObject<PythonModelLinkDataCommand>(Encoding.UTF8.GetString(Convert.FromBase64String(message)));

                                if (data != null && data.data != null)
                                {
                                    data.data = Encoding.UTF8.GetString(Convert.FromBase64String(data.data));
                                }
                            }
                            catch (FormatException) { data = null; }
                            catch (JsonException) { data = null; }

                            if (data != null)
                            {
                                DoTCPCommand(data);
                            } 
                        }
                    }

                    // Every piece was complete, so nothing is carried over.
                    received = "";
                }

                Thread.Sleep(1);
            }

            _tcpClient.Close();
        }

        /// <summary>
        /// Writes the frame to this link's client, then forwards the same command to every slave
        /// even if that write failed. If the client is null or disconnected, the method returns
        /// early and the slaves get nothing.
        /// </summary>
        public void SendCommandToClient(PythonModelLinkDataCommand dataCommand)
        {
            if (_tcpClient == null)
            {
                return;
            }

            if (_tcpClient.Connected == false)
            {
                return;
            }

            try
            {
                if (_clientStream.CanWrite == true)
                {
                    string cmd = CompileCommand(dataCommand);
                    byte[] dataSend = System.Text.Encoding.ASCII.GetBytes(cmd);

                    _clientStream.Write(dataSend, 0, dataSend.Length);
                    _clientStream.Flush();
                }
            }
            catch (System.IO.IOException ioException)
            {
                var innerException = ioException.InnerException;

                ErrorLog.LogError(ioException.Message, "PythonModelLink::SendCommandToClient:Error IOException", ioException.InnerException != null ? ioException.InnerException.Message : "");
            }
            catch (Exception ex)
            {
                ErrorLog.LogError(ex.Message, "PythonModelLink::SendCommandToClient:Error Exception", ex.InnerException != null ? ex.InnerException.Message : "");
            }

            lock(_slaveLock)
            {
                for(int i=0; i<_slaves.Count; i++)
                {
                    _slaves[i].SendCommandToClient(dataCommand);
                }
            }
        }

        /// <summary>
        /// Handles replies from Python; any other command name is ignored.
        /// </summary>
        private void DoPythonCommand(PythonModelLinkDataCommand dataCommand)
        {
            switch (dataCommand.command)
            {
                case "LOAD_MODEL_COMPLETE":
                    {
                        commandLoadModelComplete(dataCommand);
                    }
                    break;

                case "PREDICT_COMPLETE":
                    {
                        _predictionCnt++;
                        // For example, the third result for model "abc" shows "abc Pr: 3".
                        _label = _dataModel + " Pr: " + _predictionCnt.ToString();
                        commandPredict(dataCommand);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only INITIALISE and WINDOW_DATA are acted on; other client commands are dropped.
        /// </summary>
        private void DoTCPCommand(PythonModelLinkDataCommand dataCommand)
        {
            switch (dataCommand.command)
            {
                case "INITIALISE":
                    {
                        commandInitialise(dataCommand);
                    }
                    break;

                case "WINDOW_DATA":
                    {
                        commandWindowData(dataCommand);
                    }
                    break;
            }
        }

        private void commandWindowData(PythonModelLinkDataCommand dataCommand)
        {
            // start our timing 
            _predictionStopwatch = Stopwatch.StartNew();

            // send our data off to our python model for processing 
            SendCommandToPythonProcess(dataCommand);
        }

        /// <summary>
        /// A failed load is logged and shown in the label, nothing is sent to the client, and _init
        /// stays false.
        /// </summary>
        private void commandLoadModelComplete(PythonModelLinkDataCommand dataCommand)
        {
            if (dataCommand.error)
            {
                // we failed to load the model!
                ErrorLog.LogError(dataCommand.data, "PythonModelLink::commandLoadModelComplete:Info", "LOAD MODEL FAILED");

                _label = "MODEL LOAD FAILED: " + _dataModel;

                return;
            }

            // all good, notify our client that our python model has been loaded - we are now initialised! 
            PythonModelLinkDataCommand cmd = new PythonModelLinkDataCommand()
            {
                error = dataCommand.error,
                data = dataCommand.data,
                command = PythonModelLinkDataCommands.INITIALISED
            };

            _initialiseCommand = cmd;

            SendCommandToClient(cmd);

            _init = true;
        }

        /// <summary>
        /// The result goes back to the client unchanged; its data was decoded on receipt and
        /// CompileCommand encodes it again.
        /// </summary>
        private void commandPredict(PythonModelLinkDataCommand dataCommand)
        {
            bool error = dataCommand.error;

            // stop our timing 
            _predictionStopwatch.Stop();
            long secs = _predictionStopwatch.ElapsedMilliseconds / 1000;

            // pass through our result to the client 
            SendCommandToClient(dataCommand);

            _init = true;
        }

        /// <summary>
        /// Expects data of the form "modelIndex:symbol:magic:account". For example,
        /// "3:EURUSD:1234:5678" gives PythonModels.getModel(3), symbol EURUSD, magic 1234 and
        /// account 5678. Any other number of fields is ignored without a reply.
        /// </summary>
        private void commandInitialise(PythonModelLinkDataCommand dataCommand)
        {
            // load initial numbers in 
            string[] args = dataCommand.data.Split(':');
            if (args.Length == 4)
            {
                _dataModel = PythonModels.getModel(ConvertUtils.StringToInt(args[0]));

                // overwrite model in debug mode
                if(_debug)
                {
                    _dataModel = "dev";
                }

                _label = "Initialising " + _dataModel;
                _dataSymbol = args[1];
                _dataMagic = ConvertUtils.StringToLong(args[2]);
                _dataAccount = ConvertUtils.StringToLong(args[3]);

                string modelPath = _path + "models";

                if (!Directory.Exists(modelPath))
                {
                    Directory.CreateDirectory(modelPath);
                }

                // Outside debug mode, the zip is downloaded asynchronously and the load continues
                // in OnModelDownloadCompleted; in debug mode the model is loaded at once.
                if (!_debug)
                {
                    Dictionary<string, string> extraHeaders = new Dictionary<string, string>
                    {
                        { "Authorization", string.Format("Basic {0}", _creds) },
                        { "Identifier", _model.settings.identifier }
                    };

                    string url = _url + "?act=download&model=" + _dataModel;
                    // Handlers are removed before being added, so a repeat INITIALISE fires completion
                    // once.
                    _fDownloader.DownloadCompleted -= OnModelDownloadCompleted;
                    _fDownloader.DownloadFailed -= OnModelDownloadFailed;
                    _fDownloader.DownloadCompleted += OnModelDownloadCompleted;
                    _fDownloader.DownloadFailed += OnModelDownloadFailed;
                    // The zip is saved as models\<model>.zip under _path, the same path
                    // OnModelDownloadCompleted looks for.
                    _fDownloader.DownloadFileAsync(url, _path + "models\\" + _dataModel + ".zip", extraHeaders);
                }
                else
                {
                    // load model 
                    LoadModel();
                }
            }
        }

        /// <summary>
        /// Replaces any earlier unpacked copy of the model with the new zip's contents, deletes the
        /// zip, then asks Python to load the model.
        /// </summary>
        private void OnModelDownloadCompleted(object sender, EventArgs e)
        {
            _label = "Download complete " + _dataModel;

            string target = _path + "models\\" + _dataModel + ".zip";

            if (File.Exists(target) == true)
            {
                string targetDir = _path + "models\\" + _dataModel;

                if (Directory.Exists(targetDir) == true)
                {
                    try
                    {
                        // The old folder is removed first because ZipFile.ExtractToDirectory
                        // throws when a file it would write already exists; a failed delete is
                        // ignored and surfaces as an extraction error instead.
                        Directory.Delete(targetDir, true);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                try
                {
                    ZipFile.ExtractToDirectory(target, targetDir);
                }
                catch (Exception ex)
                {
                    _label = "Model unzip failed " + _dataModel;
                    ErrorLog.LogError("Model unzip failed: " + (ex.InnerException != null ? ex.InnerException.Message : ex.Message), "PythonModelLink::OnModelDownloadCompleted:Info", target);
                    // After a failed extraction, Python is never asked to load, so the link stays
                    // uninitialised.
                    return;
                }

                try
                {
                    File.Delete(target);
                }
                catch(Exception ex)
                {

                }

                _label = "Model unzip complete " + _dataModel;

                // load model 
                LoadModel();
            }
            else
            {
                _label = "Download error zip file missing " + _dataModel;
                ErrorLog.LogError("Zip Missing", "PythonModelLink::OnModelDownloadCompleted:Info", target);
            }
        }

        private void OnModelDownloadFailed(object sender, FileDownloaderDownloadFailedEventArgs e)
        {
            // The previous label is logged as context before it is replaced.
            ErrorLog.LogError(e.Message, "PythonModelLink::OnModelDownloadFailed:Info", _label);
            _label = "Model download failed " + _dataModel;
        }

        /// <summary>
        /// Sends LOAD_MODEL with the JSON {"m":"&lt;model&gt;"}; for the debug model this is
        /// {"m":"dev"}. Python's reply arrives as LOAD_MODEL_COMPLETE.
        /// </summary>
        private void LoadModel()
        {
            _label = "Loading model " + _dataModel;

            PythonModelLinkDataCommand cmd = new PythonModelLinkDataCommand();
            cmd.command = "LOAD_MODEL";

            var modelArgs = new
            {
                m = _dataModel
            };

            cmd.data = JsonConvert.SerializeObject(modelArgs);

            SendCommandToPythonProcess(cmd);
        }

        /// <summary>
        /// Builds the wire frame. The data is base64-encoded, wrapped in JSON with the command name
        /// and error flag, and the JSON is base64-encoded again with '|' appended. The base64
        /// alphabet has no '|', so the terminator never occurs inside a frame.
        /// </summary>
        private string CompileCommand(PythonModelLinkDataCommand dataCommand)
        {
            string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(dataCommand.data));

            string str = JsonConvert.SerializeObject(new
            {
                command = dataCommand.command,
                data = b64,
                error = dataCommand.error
            });

            Console.WriteLine("JSON: " + str);

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str)) + "|";
        }

        /// <summary>
        /// Only raises the flag; both loops see it on their next pass, and the launch thread then
        /// kills Python.
        /// </summary>
        public void Shutdown()
        {
            _exit = true;
        }
    }
}
