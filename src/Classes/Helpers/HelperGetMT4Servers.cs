/*
 * Finds the remote servers an MT4 terminal is connected to by reading the system's IPv4 TCP table.
 * Execute clears the last results and runs FindServers on a new thread. That thread resolves the
 * terminal path, starts the terminal minimised if no process with its name is running, then polls
 * once a second for up to 20 seconds. Each poll lists established connections owned by those
 * processes and stops once two or more are seen and confirmed. The list is then stored, a terminal
 * started here is killed, and Complete is called; status text reaches the label through Invoke.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DalraTra.Classes.Helpers {
    public class HelperGetMT4Servers : HelperBase {
        private Thread? _thread = null;
        private Label _statusLabel;
        private string _mt4Path = "";
        /// <summary>
        /// Replaced as a whole at the end of discovery, so GetServers gives the final list only
        /// once the discovery thread has finished.
        /// </summary>
        private List<string> _servers = new List<string>();
        /// <summary>
        /// Set only when this helper started the terminal, so a terminal the user already had open
        /// is left running.
        /// </summary>
        private bool launchedMT4 = false;

        public List<string> GetServers() {
            return _servers;
        }

        public void Execute(string mt4Path, Label statusLabel) {
            _statusLabel = statusLabel;
            _servers.Clear();
            _mt4Path = mt4Path;
            launchedMT4 = false;

            _thread = new Thread(() => { FindServers(); });
            _thread.Start();
        }

        private void FindServers() {
            UpdateStatus("Starting MT4 server discovery...");

            // Check if a folder was specified instead of the terminal's executable path
            if (Directory.Exists(_mt4Path)) {
                string candidate = Path.Combine(_mt4Path, "terminal.exe");
                if (File.Exists(candidate)) {
                    UpdateStatus("Found terminal executable at: " + candidate);
                    _mt4Path = candidate;
                }
                else {
                    ShowError("Terminal executable not found in folder: " + _mt4Path);
                    Complete();
                    return;
                }
            }

            // Extract the executable name without extension (typically "terminal")
            string terminalName = Path.GetFileNameWithoutExtension(_mt4Path);
            // Processes are matched by name only, so any running process with the same executable
            // name counts as the terminal.
            Process[] mt4Processes = Process.GetProcessesByName(terminalName);
            if (mt4Processes.Length == 0) {
                UpdateStatus("MT4 terminal is not running. Launching it minimised...");
                try {
                    // Launch MT4 terminal minimised using WindowStyle.Minimized.
                    ProcessStartInfo startInfo = new ProcessStartInfo {
                        FileName = _mt4Path,
                        WindowStyle = ProcessWindowStyle.Minimized
                    };
                    Process.Start(startInfo);
                    launchedMT4 = true;
                    UpdateStatus("MT4 terminal launched.");
                }
                catch (Exception ex) {
                    ShowError("Failed to start MT4 terminal: " + ex.Message);
                    Complete();
                    return;
                }
            }

            // At most 20 polls, one second apart.
            int maxWaitMilliseconds = 20000; // maximum wait time: 20 seconds
            int pollInterval = 1000;          // poll every 1 second
            int elapsed = 0;
            List<string> results = new List<string>();

            UpdateStatus("Polling for active server connections...");
            // Poll until at least two server results are found
            while (elapsed < maxWaitMilliseconds) {
                mt4Processes = Process.GetProcessesByName(terminalName);
                // If the terminal has gone, the loop ends and the results from the previous poll
                // are kept.
                if (mt4Processes.Length == 0) {
                    ShowError("MT4 terminal closed unexpectedly.");
                    break;
                }
                HashSet<int> mt4ProcessIds = new HashSet<int>();
                foreach (var proc in mt4Processes) {
                    mt4ProcessIds.Add(proc.Id);
                }

                // Get the established connections of the terminal process
                results = GetServerIPs(mt4ProcessIds);
                // After the one-second wait the count is read again and the loop ends even if it
                // has dropped below two.
                if (results.Count >= 2) {
                    UpdateStatus("Two or more server results found. Waiting 1 second to verify...");
                    // Wait one extra second then re-check to ensure a steady connection state
                    Thread.Sleep(1000);
                    results = GetServerIPs(mt4ProcessIds);
                    UpdateStatus($"Verified: {results.Count} server(s) found.");
                    break;
                }
                else {
                    UpdateStatus($"Polling... {elapsed / 1000}s elapsed, found {results.Count} server(s).");
                }
                Thread.Sleep(pollInterval);
                elapsed += pollInterval;
            }

            // On timeout this is the last poll's list, which can hold fewer than two entries or
            // none.
            _servers = results;
            UpdateStatus($"Server discovery completed. Found {_servers.Count} server(s).");

            if (launchedMT4) {
                UpdateStatus("Closing MT4 terminal (launched by this helper)...");
                try {
                    // Every process with the terminal's name is killed, not only the one started
                    // above, and each is waited on until it exits.
                    mt4Processes = Process.GetProcessesByName(terminalName);
                    foreach (var proc in mt4Processes) {
                        proc.Kill();
                        // Wait for the process to exit
                        proc.WaitForExit();
                    }
                    UpdateStatus("MT4 terminal closed.");
                }
                catch (Exception ex) {
                    ShowError("Failed to close MT4 terminal: " + ex.Message);
                }
            }

            Complete();
        }




        /// <summary>
        /// Retrieves connection server addresses for the given process IDs.
        /// </summary>
       private List<string> GetServerIPs(HashSet<int> mt4ProcessIds) {
            List<string> ips = new List<string>();
            foreach (var row in GetAllTcpConnections()) {
                // Only established connections owned by one of the given process IDs are kept;
                // several connections to the same server each add an entry, so duplicates can
                // occur.
                if (mt4ProcessIds.Contains((int)row.owningPid) && row.state == MIB_TCP_STATE_ESTAB) {
                    // The raw remote address from the table is passed straight to IPAddress and
                    // the port is byte-swapped, giving entries such as "address:port".
                    IPAddress remoteAddress = new IPAddress(row.remoteAddr);
                    int remotePort = ConvertPort(row.remotePort);
                    string serverInfo = $"{remoteAddress}:{remotePort}";
                    ips.Add(serverInfo);
                }
            }
            return ips;
        }
        /// <summary>
        /// The table holds the port in network byte order in the low 16 bits; swapping the two
        /// bytes gives the host value, e.g. 0xBB01 becomes 0x01BB, which is 443.
        /// </summary>
        private int ConvertPort(uint port) {
            return (int)(((port & 0xFF) << 8) | ((port >> 8) & 0xFF));
        }
        /// <summary>
        /// Updates the status label in a thread-safe manner.
        /// </summary>
        private void UpdateStatus(string message) {
            // Text changes only when called off the UI thread, through Invoke; a call made on the
            // UI thread leaves the label as it was.
            if (_statusLabel != null && !_statusLabel.IsDisposed && _statusLabel.InvokeRequired) {
                _statusLabel.Invoke(new Action(() => {
                    _statusLabel.Text = message;
                }));
            }
        }

        /// <summary>
        /// Displays an error message.
        /// </summary>
        private void ShowError(string errorMessage) {
            if (_statusLabel != null && !_statusLabel.IsDisposed && _statusLabel.InvokeRequired) {
                _statusLabel.Invoke(new Action(() => {
                    _statusLabel.Text = errorMessage;
                }));
            }
            // The message box is shown on the calling thread and blocks it until dismissed, so
            // discovery pauses while an error is on screen.
            MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region P/Invoke and Structures

        /// <summary>
        /// Only IPv4 connections are listed; IPv6 connections are not included.
        /// </summary>
        private const int AF_INET = 2;
        private const uint MIB_TCP_STATE_ESTAB = 5;

        /// <summary>
        /// Uses the usual two-call pattern: the first call with no buffer only reports the size
        /// needed, and the second fills the buffer. A non-zero result from the second call, for
        /// instance if the table grew in between, gives an empty list.
        /// </summary>
        private List<MIB_TCPROW_OWNER_PID> GetAllTcpConnections() {
            List<MIB_TCPROW_OWNER_PID> connections = new List<MIB_TCPROW_OWNER_PID>();
            int bufferSize = 0;
            // Call once to get required buffer size.
            GetExtendedTcpTable(IntPtr.Zero, ref bufferSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL);
            IntPtr tcpTablePtr = Marshal.AllocHGlobal(bufferSize);
            try {
                uint result = GetExtendedTcpTable(tcpTablePtr, ref bufferSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL);
                if (result != 0) {
                    return connections;
                }
                int numEntries = Marshal.ReadInt32(tcpTablePtr);
                // The buffer starts with a 32-bit row count, so the rows begin four bytes in and
                // follow each other at the struct's size.
                IntPtr rowPtr = new IntPtr(tcpTablePtr.ToInt64() + 4);
                int rowSize = Marshal.SizeOf(typeof(MIB_TCPROW_OWNER_PID));
                for (int i = 0; i < numEntries; i++) {
                    MIB_TCPROW_OWNER_PID row = (MIB_TCPROW_OWNER_PID)Marshal.PtrToStructure(rowPtr, typeof(MIB_TCPROW_OWNER_PID));
                    connections.Add(row);
                    rowPtr = new IntPtr(rowPtr.ToInt64() + rowSize);
                }
            }
            finally {
                Marshal.FreeHGlobal(tcpTablePtr);
            }
            return connections;
        }

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern uint GetExtendedTcpTable(IntPtr pTcpTable,
                                                         ref int dwOutBufLen,
                                                         bool sort,
                                                         int ipVersion,
                                                         TCP_TABLE_CLASS tableClass,
                                                         uint reserved = 0);

        // Enum for TCP table classes
        private enum TCP_TABLE_CLASS {
            /// <summary>
            /// Member order sets the native values 0 to 8, so members must not be reordered; only
            /// TCP_TABLE_OWNER_PID_ALL, value 5, is used.
            /// </summary>
            TCP_TABLE_BASIC_LISTENER,
            TCP_TABLE_BASIC_CONNECTIONS,
            TCP_TABLE_BASIC_ALL,
            TCP_TABLE_OWNER_PID_LISTENER,
            TCP_TABLE_OWNER_PID_CONNECTIONS,
            TCP_TABLE_OWNER_PID_ALL,
            TCP_TABLE_OWNER_MODULE_LISTENER,
            TCP_TABLE_OWNER_MODULE_CONNECTIONS,
            TCP_TABLE_OWNER_MODULE_ALL
        }

        // Row of the TCP table with the owning process ID
        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCPROW_OWNER_PID {
            /// <summary>
            /// Six sequential 32-bit fields, 24 bytes, in the native row's order;
            /// GetAllTcpConnections steps through the buffer by this size.
            /// </summary>
            public uint state;
            public uint localAddr;
            public uint localPort;
            public uint remoteAddr;
            public uint remotePort;
            public uint owningPid;
        }
        #endregion
    }
}
