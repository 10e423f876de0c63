using DalraTra.Classes.Utils;
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Text;

namespace DalraTra.Classes.PythonModel
{
    // Class to handle single link to the python model processor clients
    internal class PythonModelSlaveLink
    {
        // Internal declarations
        internal DalraTra.Classes.Model.Model _model = DalraTra.Classes.Model.Model.GetInstance();
        /// <summary>
        /// Identifies this link to its owner; it is set once in the constructor and not otherwise
        /// read by this class.
        /// </summary>
        private int _id;
        private TcpClient? _tcpClient;
        private NetworkStream? _clientStream;
        private Thread? _tcpClientThread;
        private object _tcpLock = new object();
        private string? _dataModel;
        private string? _dataSymbol;
        private long _dataMagic;
        private long _dataAccount;
        /// <summary>
        /// Becomes true only after a well-formed INITIALISE message; Model, Symbol, Magic and
        /// Account hold no data before then.
        /// </summary>
        private bool _init;
        public bool Assigned;
        private bool _exit;

        // Properties
        public string? Model
        {
            get { return _dataModel; }
        }
        public string? Symbol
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
        public bool Init
        {
            get { return _init; }
        }

        // Constructor
        public PythonModelSlaveLink(int id, TcpClient tcpClient)
        {
            _id = id;
            _tcpClient = tcpClient;
            _clientStream = tcpClient.GetStream();
            // Each link owns one reader thread, started as soon as the link is built, so the
            // TcpClient must already be connected when it is passed in.
            _tcpClientThread = new Thread(() => TCPClientThread());
            _tcpClientThread.Start();
        }

        // Client thread (for reading data sent from the client)
        public void TCPClientThread()
        {
            byte[] buffer = new byte[4096];
            int bytesRead;
            string data = "";

            // Keep looping
            while (!(_model.exit || _exit))
            {
                // Process reads
                bytesRead = 0;
                // Reads and writes share one lock so a send never interleaves with a read on the
                // same stream; DataAvailable is checked first so the lock is never held through a
                // blocking Read.
                lock (_tcpLock)
                {
                    if (_clientStream!.DataAvailable) bytesRead = _clientStream.Read(buffer, 0, buffer.Length);
                    // Readable with nothing to read: the client has closed its connection
                    else if (_tcpClient!.Client.Poll(0, SelectMode.SelectRead) && _tcpClient.Client.Available == 0) _exit = true;
                }
                if (bytesRead == 0)
                {
                    // No data, sleep for 3ms (333Hz)
                    Thread.Sleep(3);
                }
                else
                {
                    // Process read data into JSON and action local commands
                    string str = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                    // Trimming each chunk drops whitespace around chunk boundaries; this holds up
                    // because base64 payloads never contain spaces.
                    data += str.Trim();

                    // Test for end of data (messages are terminated with | which we remove later)
                    if (data.EndsWith("|"))
                    {
                        // Strip off termination character
                        data = data.TrimEnd('|');

                        // Break into an array of messages
                        List<string> messages = data.Split('|').ToList<string>();
                        // One buffer can carry several messages, e.g. "QQ==|Qg==|" splits into
                        // two; a chunk that ends partway through a message is kept in data until a
                        // later read ends with '|'.
                        for (int i = 0; i < messages.Count; i++)
                        {
                            string message = messages[i];
                            message = message.TrimEnd('|');

                            // Make sure message is not empty
                            if (message != "")
                            {
                                // Test if data received is valid JSON
                                PythonModelLinkDataCommand? dataCommand = null;
                                // Both the whole message and its data field are base64-encoded
                                // UTF-8; a malformed message is skipped.
                                try
                                {
                                    dataCommand = JsonConvert.DeserializeObject<PythonModelLinkDataCommand>(Encoding.UTF8.GetString(Convert.FromBase64String(message)));
                                    if (dataCommand != null && dataCommand.data != null) dataCommand.data = Encoding.UTF8.GetString(Convert.FromBase64String(dataCommand.data));
                                }
                                catch (FormatException) { dataCommand = null; }
                                catch (JsonException) { dataCommand = null; }
                                if (dataCommand != null)
                                {
                                    DoTCPCommand(dataCommand);
                                }
                            }
                        }
                        // Cleared only once a complete batch has been handled, so partial messages
                        // build up across reads.
                        data = "";
                    }

                    // Give up rest of processing time
                    Thread.Sleep(3);
                }
            }

            // Close client
            _tcpClient.Close();
        }

        // Process incomming TCP commands
        private void DoTCPCommand(PythonModelLinkDataCommand dataCommand)
        {
            // Intialise command, upon success sets this slave as active
            if (dataCommand.command == "INITIALISE") commandInitialise(dataCommand);
        }

        #region Command processors
        private void commandInitialise(PythonModelLinkDataCommand dataCommand)
        {
            // Split server initialisation information
            string[] data = dataCommand.data!.Split(':');
            // The payload is "model:symbol:magic:account"; any other number of fields is ignored
            // and the link stays uninitialised.
            if (data.Length == 4)
            {
                // Initialise and set state to active
                _dataModel = PythonModels.getModel(ConvertUtils.StringToInt(data[0]));
                _dataSymbol = data[1];
                _dataMagic = ConvertUtils.StringToLong(data[2]);
                _dataAccount = ConvertUtils.StringToLong(data[3]);
                _init = true;
            }
        }
        #endregion

        // Method to send JSON data to client
        public void SendCommandToClient(PythonModelLinkDataCommand dataCommand)
        {
            if (_tcpClient == null)
            {
                // Client not assigned, exit with no action
                return;
            }

            if (!_tcpClient.Connected)
            {
                // Client is not connected, exit with no action
                return;
            }

            try
            {
                // Send packet and flush client stream for immediate send delivery
                lock (_tcpLock)
                {
                    // _clientStream is set in the constructor, before the reader thread starts.
                    if (_clientStream!.CanWrite)
                    {
                        string packet = CompileCommand(dataCommand);
                        // ASCII is enough because CompileCommand returns base64 text plus '|'.
                        byte[] bytes = Encoding.ASCII.GetBytes(packet);
                        _clientStream.Write(bytes, 0, bytes.Length);
                        _clientStream.Flush();
                    }
                }
            }
            catch (IOException ex)
            {
                ErrorLog.LogError(ex.Message, "PythonModelSlaveLink::SendCommandToClient:Error IOException", ex.InnerException != null ? ex.InnerException.Message : "");
            }
            catch (Exception ex)
            {
                ErrorLog.LogError(ex.Message, "PythonModelSlaveLink::SendCommandToClient:Error Exception", ex.InnerException != null ? ex.InnerException.Message : "");
            }
        }

        // Compile a command for sending
        private string CompileCommand(PythonModelLinkDataCommand dataCommand)
        {
            // Precompile data
            string? data = Convert.ToBase64String(Encoding.UTF8.GetBytes(dataCommand.data!));

            // Compile to TCP format adding section separator '|' character (is inefficient as multiple conversions but simplifies segmentation)
            string? packet = JsonConvert.SerializeObject(new
            {
                command = dataCommand.command,
                data = data,
                error = dataCommand.error
            });

            // Print results to console
            Console.WriteLine("JSON: " + packet);

            // The JSON is base64-encoded again so '|' can only appear as the terminator, matching
            // the split on the receive side.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(packet)) + "|";
        }
    }
}
