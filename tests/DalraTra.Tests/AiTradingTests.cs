/*
 * Drives the AI Trading view end to end. The fixture opens the view through the main window and
 * closes its licence message. It then pulls the view's private model manager out by reflection, so
 * each test can wait for the manager's preparation and talk to it over loopback TCP. Frame builds
 * each message and Receive reads one back: a JSON command whose data is Base64, with the whole
 * JSON Base64-encoded again and ended by '|'. All tests share one manager through the class
 * fixture, so a test that shuts it down or resets it must leave it prepared again; this is why
 * every test begins with Ready. Model processes and socket states are read from /proc, so the
 * checks need Linux.
 */
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalraTra.Classes.Model;
using DalraTra.Classes.PythonModel;
using DalraTra.Views;
using Newtonsoft.Json;

namespace DalraTra.Tests
{
    /// <summary>
    /// Opens View > AI Trading as the menu does, waits for and closes the licence message the view shows
    /// (the licence stand-in refuses), and keeps the view's PythonModelManager, which prepares the
    /// model environment behind the gate; experts are played over 127.0.0.1:57812 and 57813.
    /// </summary>
    public class AiTradingFixture
    {
        /// <summary>
        /// Taken from the view rather than built anew, so the tests act on the instance the view
        /// itself created.
        /// </summary>
        internal PythonModelManager Manager;

        public AiTradingFixture()
        {
            Model model = Model.GetInstance();
            // The window needs a created handle before BeginInvoke can post to its thread, and 180
            // seconds leaves time for the model's start-up load.
            ModelFixture.WaitFor(() => model.loaded && model.window != null && model.window.IsHandleCreated, 180);
            // Posted with BeginInvoke so the fixture thread stays free to poll for the licence
            // message while the view shows it.
            model.window.BeginInvoke(new Action(() => model.window.ShowNNTrading()));
            Form box = null;
            // box is assigned inside the predicate, so the form that was found is still held once
            // the wait ends.
            ModelFixture.WaitFor(() => (box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Text == "Licence Restriction")) != null, 60);
            // Close has to run on the form's own thread, hence Invoke.
            box.Invoke(new Action(box.Close));
            // If the private _modelManager field is renamed, GetField returns null and GetValue
            // throws here.
            Manager = (PythonModelManager)typeof(NeuralNetworkTrading).GetField("_modelManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model.viewNNTrading);
        }
    }

    /// <summary>
    /// Being in the "Model" collection keeps these tests from running in parallel with the other
    /// tests that use the singleton Model.
    /// </summary>
    [Collection("Model")]
    public class AiTradingTests : IClassFixture<AiTradingFixture>
    {
        private readonly AiTradingFixture _ai;

        public AiTradingTests(AiTradingFixture ai)
        {
            _ai = ai;
        }

        [Fact]
        public void UnlicensedViewShowsItsLicenceMessageAndNoneOfThePreparation()
        {
            Ready();
            Model model = Model.GetInstance();
            // The licence flag stays false and the view's progress bar stays at 0, even though the
            // manager itself reaches Initialised.
            Assert.False(model.license.Aitrading);
            Assert.Equal(0, ((ProgressBar)model.viewNNTrading.Controls.Find("progressBar1", true)[0]).Value);
        }

        [Fact]
        public void PreparedManagerServesAnExpertWithPredictionsCopiedToAFollower()
        {
            Ready();
            Assert.Equal(100, _ai.Manager.Progress);
            // After preparation, the embedded interpreter is expected under model_loader in the
            // data folder.
            Assert.True(File.Exists(Path.Combine(ModelFixture.DataFolder, "model_loader", "python_embeded", "bin", "python")));

            using TcpClient expert = Expert(57812, "0:XAUUSD:7:1001");
            // The reply carries PythonModels.getModel of the first initialise field, 0 here. The
            // follower on the second port sends the same first, second and fourth fields but 0 as
            // its third.
            Assert.Equal("INITIALISED " + PythonModels.getModel(0), Receive(expert));
            using TcpClient follower = Expert(57813, "0:XAUUSD:0:1001");
            Assert.Equal("INITIALISED " + PythonModels.getModel(0), Receive(follower));

            // A rising window must give a prediction above its last value, 1.1020. A falling
            // window must give one below 1.1000.
            Write(expert, Frame("WINDOW_DATA", "1.1000,1.1004,1.1009,1.1013,1.1020"));
            string up = Receive(expert);
            Write(expert, Frame("WINDOW_DATA", "1.1020,1.1013,1.1009,1.1004,1.1000"));
            string down = Receive(expert);
            Assert.True(Prediction(up) > 1.1020 && Prediction(down) < 1.1000, up + " / " + down);
            // The follower gets each expert reply verbatim and in order, without sending any
            // window data of its own.
            Assert.Equal(up, Receive(follower));
            Assert.Equal(down, Receive(follower));
        }

        [Fact]
        public void ShutdownEndsEveryModelProcessAndLinkThenReinitialiseRedoesThePreparation()
        {
            Ready();
            using TcpClient expert = Expert(57812, "2:XAUUSD:7:1002");
            Assert.Equal("INITIALISED " + PythonModels.getModel(2), Receive(expert));
            Assert.NotEqual(0, ModelProcesses());

            // ShutdownModel(0) is repeated until HasModels is false, so every model is ended, not
            // only this test's.
            while (_ai.Manager.HasModels())
            {
                _ai.Manager.ShutdownModel(0);
            }
            // A null from Receive means the stream ended, so shutdown is expected to close the
            // link's socket as well.
            Assert.Null(Receive(expert));
            // Processes exit asynchronously, so the count is polled for up to 10 seconds.
            ModelFixture.WaitFor(() => ModelProcesses() == 0, 10);

            // Reset clears Initialised at once. Ready then waits for the preparation to run again,
            // and pversion.txt must be present after it succeeds.
            _ai.Manager.Reset();
            Assert.False(_ai.Manager.Initialised);
            Ready();
            Assert.Equal(100, _ai.Manager.Progress);
            Assert.True(File.Exists(Path.Combine(ModelFixture.DataFolder, "model_loader", "pversion.txt")));
        }

        [Fact]
        public void FramesSplitAcrossWritesOrJoinedInOneAreEachAnswered()
        {
            Ready();
            using TcpClient expert = Connect(57812);
            string init = Frame("INITIALISE", "3:XAUUSD:7:1003");
            // The INITIALISE frame is sent as two writes 200 ms apart. The server must hold the
            // partial frame until its '|' arrives.
            Write(expert, init.Substring(0, 10));
            Thread.Sleep(200);
            Write(expert, init.Substring(10));
            Assert.Equal("INITIALISED " + PythonModels.getModel(3), Receive(expert));

            Write(expert, Frame("WINDOW_DATA", "2,3,5"));
            string alone = Receive(expert);
            // Thirty frames go out in a single write, and each one must get its own reply.
            Write(expert, string.Concat(Enumerable.Range(0, 30).Select(i => Frame("WINDOW_DATA", i + ",3,5"))));
            List<string> joined = Enumerable.Range(0, 30).Select(i => Receive(expert)).ToList();
            // Frame 2 carries "2,3,5", the same data as the lone frame, so equal replies also show
            // that replies keep their order.
            Assert.Equal(alone, joined[2]);
            Assert.All(joined, r => Assert.StartsWith("PREDICT_COMPLETE ", r));
        }

        [Fact]
        public void InitialiseWithoutFourFieldsIsIgnoredAndUnknownCommandsGetNoAnswer()
        {
            Ready();
            using TcpClient expert = Connect(57812);
            // The first INITIALISE has only three fields and is dropped, so only model 5 is
            // initialised and answered.
            Write(expert, Frame("INITIALISE", "4:XAUUSD:7") + Frame("INITIALISE", "5:XAUUSD:7:1004"));
            Assert.Equal("INITIALISED " + PythonModels.getModel(5), Receive(expert));
            // PING gets no reply, so the next frame read must be the WINDOW_DATA answer.
            Write(expert, Frame("PING", "") + Frame("WINDOW_DATA", "1,2"));
            Assert.StartsWith("PREDICT_COMPLETE ", Receive(expert));
        }

        [Fact]
        public void MalformedFramesAreSkippedAndClosedLinksEndWithTheirSocketAndModelProcess()
        {
            Ready();
            int models;
            using (TcpClient expert = Connect(57812), follower = Connect(57813))
            {
                // Junk written ahead of a valid frame in the same write must be skipped without
                // losing the frame that follows.
                Write(expert, "!!!|ew==|" + Frame("INITIALISE", "6:XAUUSD:7:1006"));
                Assert.Equal("INITIALISED " + PythonModels.getModel(6), Receive(expert));
                Write(follower, "!!!|" + Frame("INITIALISE", "6:XAUUSD:0:1006"));
                Assert.Equal("INITIALISED " + PythonModels.getModel(6), Receive(follower));
                // Counted while both links are still open, to compare with the count after the
                // using block disposes them.
                models = ModelProcesses();
            }
            // no model process left for the link, and no socket of either port left half-closed (CLOSE_WAIT)
            ModelFixture.WaitFor(() => ModelProcesses() < models && !File.ReadLines("/proc/net/tcp").Any(l => System.Text.RegularExpressions.Regex.IsMatch(l, ":E1D[45] \\S+ 08 ")), 10);
        }

        [Fact]
        public void ALinkWhosePythonExitsBeforeConnectingIsClosed()
        {
            Ready();
            string script = Path.Combine(ModelFixture.DataFolder, "model_loader", "model_loader.min.py"), text = File.ReadAllText(script);
            // The loader script is replaced by one that reads a line of stdin and exits. The model
            // process therefore ends without connecting back, and the original text is restored in
            // finally.
            File.WriteAllText(script, "import sys\nsys.stdin.readline()\n");
            try
            {
                using TcpClient expert = Expert(57812, "7:XAUUSD:7:1007");
                // Null means the server closed the socket. A link left open would instead reach
                // the 60-second receive timeout and throw.
                Assert.Null(Receive(expert));
            }
            finally { File.WriteAllText(script, text); }
        }

        [Fact]
        public void PreparationThatFailsEndsInAnErrorAndKeepsNoVersion()
        {
            Ready();
            FieldInfo url = typeof(PythonModelManager).GetField("_url", BindingFlags.NonPublic | BindingFlags.Instance);
            // The manager's private _url and the PATH variable are saved, so finally can put both
            // back even if an assertion fails.
            string service = (string)url.GetValue(_ai.Manager), path = Environment.GetEnvironmentVariable("PATH");
            // An empty bin folder under Home is later made the whole PATH, so no python can be
            // found there.
            string bin = Directory.CreateDirectory(Path.Combine(ModelFixture.Home, "bin")).FullName;
            try
            {
                // a version reply without a version, one that is not JSON, no python, a python that fails
                foreach (string reply in new[] { "https://www.rates-service.example/evoaiws/prod/currencies.php", "https://www.updates.example/dalratra/update/version_msi.txt" })
                {
                    url.SetValue(_ai.Manager, reply);
                    // Each replaced URL answers with something other than a usable version reply,
                    // and every one must end in an error.
                    ResetFails();
                }
                url.SetValue(_ai.Manager, service);
                Environment.SetEnvironmentVariable("PATH", bin);
                ResetFails();
                // A python symlink to /bin/false is found on PATH but exits with failure.
                System.Diagnostics.Process.Start("/bin/ln", "-s /bin/false " + bin + "/python").WaitForExit();
                ResetFails();
            }
            finally
            {
                url.SetValue(_ai.Manager, service);
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // With URL and PATH restored, Reset prepares the manager again so later tests start
            // ready.
            _ai.Manager.Reset();
            Ready();
        }

        private void ResetFails()
        {
            _ai.Manager.Reset();
            // Waits for either outcome and then demands the error. pversion.txt must not survive a
            // failed preparation.
            ModelFixture.WaitFor(() => _ai.Manager.Initialised || _ai.Manager.InitialiseError, 60);
            Assert.True(_ai.Manager.InitialiseError);
            Assert.False(File.Exists(Path.Combine(ModelFixture.DataFolder, "model_loader", "pversion.txt")));
        }

        private void Ready()
        {
            // Every test starts here. The assertion message carries InitialiseErrorMsg, so a
            // failed preparation explains itself.
            ModelFixture.WaitFor(() => _ai.Manager.Initialised || _ai.Manager.InitialiseError, 180);
            Assert.False(_ai.Manager.InitialiseError, _ai.Manager.InitialiseErrorMsg);
        }

        /// <summary>Connects as an expert does, retrying while the listeners start after Initialised.</summary>
        private static TcpClient Connect(int port)
        {
            TcpClient client = null;
            // A refused connection throws SocketException, which is swallowed so that WaitFor
            // keeps retrying for up to 30 seconds.
            ModelFixture.WaitFor(() => { try { client = new TcpClient("127.0.0.1", port); } catch (SocketException) { } return client != null; }, 30);
            return client;
        }

        private static TcpClient Expert(int port, string initialise)
        {
            TcpClient client = Connect(port);
            // Only writes; the caller reads the INITIALISED reply itself.
            Write(client, Frame("INITIALISE", initialise));
            return client;
        }

        private static string Frame(string command, string data)
        {
            // The data is Base64 inside the JSON and the whole JSON is Base64 again. The frame
            // therefore holds only Base64 characters, which never include '|', so '|' can end it.
            string json = JsonConvert.SerializeObject(new PythonModelLinkDataCommand { command = command, data = Convert.ToBase64String(Encoding.UTF8.GetBytes(data)) });
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) + "|";
        }

        private static void Write(TcpClient client, string text)
        {
            // ASCII is enough, because Frame output is Base64 plus '|' and the junk strings
            // written by tests are ASCII too.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>The next frame as "COMMAND data", or null once the link has closed.</summary>
        private static string Receive(TcpClient client)
        {
            // With a 60-second timeout, a missing reply makes ReadByte throw instead of hanging
            // the test.
            client.ReceiveTimeout = 60000;
            StringBuilder frame = new StringBuilder();
            int b;
            while ((b = client.GetStream().ReadByte()) != '|')
            {
                // ReadByte returns -1 once the server has closed the stream, and that case is
                // reported as null.
                if (b < 0) return null;
                frame.Append((char)b);
            }
            PythonModelLinkDataCommand cmd = JsonConvert.DeserializeObject<PythonModelLinkDataCommand>(Encoding.UTF8.GetString(Convert.FromBase64String(frame.ToString())));
            return cmd.command + " " + Encoding.UTF8.GetString(Convert.FromBase64String(cmd.data));
        }

        private static double Prediction(string reply)
        {
            // Replies have the form "PREDICT_COMPLETE 1.1025", so the number is the second
            // space-separated token. It is parsed with the invariant culture so that '.' is the
            // decimal separator.
            return double.Parse(reply.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Processes started from the test's data folder (the model processes).</summary>
        private static int ModelProcesses()
        {
            int count = 0;
            foreach (string d in Directory.GetDirectories("/proc"))
            {
                // Every /proc entry's cmdline is searched for the data folder path. Entries that
                // have no cmdline, or whose process exits during the scan, throw IOException and
                // are skipped.
                try { if (File.ReadAllText(d + "/cmdline").Contains(ModelFixture.DataFolder)) count++; } catch (IOException) { }
            }
            return count;
        }
    }
}
