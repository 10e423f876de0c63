/*
 * Runs MT4 setup and an expert's settings popup through the shared Model, using the terminal under
 * stubs/mt4. Install walks up from the test binaries until it finds that terminal. Initialise
 * fills the login settings and runs the terminal once so its data folder exists, then starts the
 * static MT4Manager and polls until both initialisation flags clear. One test runs Initialise
 * twice and checks the folder links it leaves. Another calls HelperMT4Initialise directly with
 * inputs that must fail. The last opens the settings popup twice on the window's UI thread to show
 * saved inputs survive reopening.
 */
using System.Diagnostics;
using DalraTra.Classes;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using DalraTra.PopupWindows;

namespace DalraTra.Tests
{
    /// <summary>
    /// MT4 initialisation and an expert's settings against the terminal stand-in
    /// (stubs/mt4/terminal.exe, built by stubs/setup.sh), run once by hand first as a user runs MT4.
    /// </summary>
    [Collection("Model")]
    public class MT4Tests
    {
        /// <summary>
        /// Static, so every test in the class shares one manager and whatever initialisation state
        /// it keeps between tests.
        /// </summary>
        private static readonly MT4Manager Manager = new MT4Manager();
        private readonly ModelFixture _fixture;

        public MT4Tests(ModelFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Starts at the test binary folder and moves up one parent per pass until
        /// stubs/mt4/terminal.exe lies beneath it. TrimEnd drops a trailing '/' so that
        /// GetDirectoryName returns the parent, not the same folder again. If no ancestor holds the
        /// file, dir becomes null at the root and Path.Combine throws ArgumentNullException.
        /// </summary>
        internal static string Install()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "mt4", "terminal.exe")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "stubs", "mt4");
        }

        private void Initialise()
        {
            // This is the Model's own settings object, so these values are the ones
            // Manager.Initialise runs with. The test below expects thread1 and thread2, matching
            // the two cores set here.
            var settings = _fixture.Model.settings;
            settings.mt4Path = Install();
            settings.mt4TesterCPUCores = 2;
            settings.mt4Login1Account = "1001";
            settings.mt4Login1Password = "pw";
            settings.mt4Login1Server = "StandIn-Demo";
            // Without a test the terminal stays running, as MT4 does, until killed.
            Process terminal = Process.Start(Path.Combine(settings.mt4Path, "terminal.exe"));
            // An empty path means the terminal has not yet created its data folder. Killing it
            // only after the path appears leaves a data folder to copy.
            ModelFixture.WaitFor(() => GeneralUtils.GetDataPathForMT4(settings.mt4Path) != "", 30);
            terminal.Kill();
            // The flag is raised before Initialise and must be cleared again before the wait ends.
            // This way the wait ends on this run's initialisation, not on a state left by an
            // earlier test.
            settings.mt4TesterRequiresInitialisation = true;
            Manager.Initialise();
            ModelFixture.WaitFor(() => !settings.mt4TesterRequiresInitialisation && !Manager.RequiresInitialisation(), 120);
        }

        [Fact]
        public void InitialiseMakesLoggedInThreadCopiesLinkedToSharedFoldersAndCanRunAgain()
        {
            Initialise();
            // A second run deletes each copy's data folder, links included, and must leave the
            // shared folders the links led to.
            Initialise();

            // The expert file must sit in the shared folder. Each threadN copy must hold its own
            // terminal.exe, the login's server and junctions for MQL4, tester/history and
            // tester/files inside its data path.
            string data = ModelFixture.DataFolder;
            Assert.True(File.Exists(Path.Combine(data, "shared", "MQL4", "Experts", "SampleEA.ex4")));
            for (int i = 1; i <= 2; i++)
            {
                string thread = Path.Combine(data, "threads", "thread" + i);
                // The copy's data path is found from its folder, the same way as for the install
                // itself.
                string threadData = GeneralUtils.GetDataPathForMT4(thread);
                Assert.True(File.Exists(Path.Combine(thread, "terminal.exe")));
                Assert.Equal("StandIn-Demo", GeneralUtils.GetAccountServerMT4(thread));
                Assert.True(JunctionPoint.Exists(Path.Combine(threadData, "MQL4")));
                Assert.True(JunctionPoint.Exists(Path.Combine(threadData, "tester", "history")));
                Assert.True(JunctionPoint.Exists(Path.Combine(threadData, "tester", "files")));
            }
        }

        [Fact]
        public void InitialiseReportsATerminalThatNeverRanOrADataFolderItCannotMake()
        {
            // The terminal folder passed below was never run. It is paired first with the real
            // data folder and then with a path that is an ordinary file, which cannot become a
            // folder; both runs must fail with a non-empty error.
            string file = Path.Combine(ModelFixture.Home, "a-file");
            File.WriteAllText(file, "");
            foreach (string data in new[] { ModelFixture.DataFolder, file })
            {
                var helper = new HelperMT4Initialise();
                helper.Execute(1, Path.Combine(ModelFixture.Home, "never-run"), data);
                // Execute returns before the work ends, so complete is polled for up to 30 seconds
                // before the result is read.
                ModelFixture.WaitFor(() => helper.complete, 30);

                Assert.False(helper.WasSuccessful());
                Assert.NotEqual("", helper.GetError());
            }
        }

        [Fact]
        public void SettingsPopupListsTheExpertsInputsAndKeepsThemThroughReopeningAndSaving()
        {
            Initialise();
            var window = _fixture.Model.window;
            // Set up, then shown, as the optimiser view opens it.
            Func<PopupWindowMT4Settings> open = () => (PopupWindowMT4Settings)window.Invoke(new Func<PopupWindowMT4Settings>(() =>
            {
                var popup = new PopupWindowMT4Settings();
                popup.SetupForm("SampleEA.ex4", Manager);
                popup.Show();
                return popup;
            }));
            // Searching all children reaches the grid inside nested containers; [0] takes the
            // first control with that name.
            Func<PopupWindowMT4Settings, DataGridView> grid = p => (DataGridView)p.Controls.Find("eaSettingsGrid", true)[0];
            // A click in one cell, then in another.
            Action<DataGridView> click = g =>
            {
                // Changing CurrentCell ends editing in the cell it leaves, so both saves below
                // follow the same cell moves before btnSave.
                g.CurrentCell = g.Rows[2].Cells["value"];
                g.CurrentCell = g.Rows[4].Cells["stop"];
            };
            // Joins each stored parameter of the expert as key, value, start, step, stop and
            // optimise, with ';' between parameters. Two saves therefore match only if every field
            // matches.
            Func<string> saved = () => string.Join(";", _fixture.Model.mt4EASettings.LoadSettings("SampleEA.ex4").Select(p => p.key + p.value + p.start + p.step + p.stop + p.optimise));

            var first = open();
            // Rows fill after the popup is shown, so the count is read on the UI thread through
            // Invoke and polled for up to 60 seconds.
            ModelFixture.WaitFor(() => (int)window.Invoke(new Func<int>(() => grid(first).Rows.Count)) > 0, 60);
            window.Invoke(new Action(() =>
            {
                Assert.Equal(new[] { "Lots", "StopLoss", "TakeProfit", "FastMA", "SlowMA" },
                    grid(first).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["key"].Value));
                // Row 3 is FastMA in the order asserted above (Lots 0, StopLoss 1, TakeProfit 2,
                // FastMA 3, SlowMA 4); its value becomes 7.
                grid(first).Rows[3].Cells["value"].Value = "7";
                click(grid(first));
                ((Button)first.Controls.Find("btnSave", true)[0]).PerformClick();
            }));
            string before = saved();

            var second = open();
            window.Invoke(new Action(() =>
            {
                // Only visible columns count, taken in DisplayIndex order, so this checks the
                // order the user sees.
                Assert.Equal(new[] { "OPTIMISE", "INPUT", "VALUE", "START", "STEP", "STOP" },
                    grid(second).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
                // FastMA keeps the 7 saved by the first popup, and Lots is shown with eight
                // decimals.
                Assert.Equal("7", grid(second).Rows[3].Cells["value"].Value);
                Assert.Equal("0.10000000", grid(second).Rows[0].Cells["value"].Value);
                click(grid(second));
                ((Button)second.Controls.Find("btnSave", true)[0]).PerformClick();
            }));
            // Saving the reopened popup without edits must store the identical string. Lots
            // followed by 0.10000000 shows the key and value joined as stored.
            Assert.Equal(before, saved());
            Assert.Contains("Lots0.10000000", before);
        }
    }
}
