/*
 * Drives the Settings view of the shared Model on its UI thread and checks what SettingsManager
 * keeps. Controls are found by name and their protected OnLeave or OnClick are raised by
 * reflection. Run answers the folder picker an action opens and captures the message box it shows,
 * finding both among the open forms and reading their private fields. A new SettingsManager stands
 * for a restart. Each test puts back the settings it changes, since every test shares one Model.
 */
using System.Reflection;
using DalraTra.Classes;
using DalraTra.Classes.Model;
using DalraTra.Views;

namespace DalraTra.Tests
{
    [Collection("Model")]
    public class PreferencesTests
    {
        /// <summary>
        /// xUnit builds the class anew for each test, so the constructor recreates the empty
        /// Program Files (x86) here and resets WINEPREFIX to it every time.
        /// </summary>
        private static readonly string Wine = Path.Combine(ModelFixture.Home, "wine");
        private readonly Model _model;

        public PreferencesTests(ModelFixture fixture)
        {
            _model = fixture.Model;
            // A Wine-style prefix with an empty Program Files (x86): no MT4 install, no message.
            Directory.CreateDirectory(Path.Combine(Wine, "drive_c", "Program Files (x86)"));
            Environment.SetEnvironmentVariable("WINEPREFIX", Wine);
        }

        [Fact]
        public void PreferencesShowTheSettingsAndKeepEachChangeAfterARestart()
        {
            // The settings file is copied first. The finally block writes it back, reloads it and
            // recomputes tick values, undoing every change below.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DalraTra", "Settings.json");
            string saved = File.ReadAllText(file);
            // Read before the account currency changes, to show the change recomputes EURUSD's
            // tick value.
            double tickValue = _model.history.GetSymbolByName("EURUSD").tickValue;
            // Pointing WINEPREFIX at a folder that does not exist makes ShowPreferences report the
            // missing Program Files folder. Clearing viewSettings lets the view it makes be read
            // back below.
            Environment.SetEnvironmentVariable("WINEPREFIX", Path.Combine(ModelFixture.Home, "none"));
            _model.viewSettings = null;

            Assert.Equal("'C:\\Program Files (x86)' not found, please make sure you have MT4 installed.", Run(() => _model.window.ShowPreferences()));
            Settings view = _model.viewSettings;
            // Defaults shown: the data folder, DST NONE, GMT+0, USD, commission 5.00 (500
            // hundredths) and no MT4 path.
            Assert.Equal(new[] { ModelFixture.DataFolder, "NONE", "GMT+0", "USD", "5.00", "" }, Ui(() => new[] { "txtDataFolder", "cmbDST", "cmbGMT", "cmbAccountCurrency", "txtCommission", "cmbMT4" }.Select(n => Find(view, n).Text).ToArray()));
            try
            {
                // As the restart check below shows, DST index 2 stores European and GMT index 7
                // stores -5. Each login box gets its own name as text, so a field saved to the
                // wrong setting shows in the assertion. Commission 7.5 is stored as 750
                // hundredths.
                Ui(() =>
                {
                    ((ComboBox)Find(view, "cmbDST")).SelectedIndex = 2;
                    ((ComboBox)Find(view, "cmbGMT")).SelectedIndex = 7;
                    ((ComboBox)Find(view, "cmbAccountCurrency")).SelectedItem = "EUR";
                    ((CheckBox)Find(view, "chkOptimiserSkipDataUpdate")).Checked = true;
                    foreach (string name in new[] { "AccountNumber1", "Password1", "Server1", "AccountNumber2", "Password2", "Server2", "AccountNumber3", "Password3", "Server3" })
                    {
                        Leave(Find(view, "txtMT4" + name), name);
                    }
                    return Leave(Find(view, "txtCommission"), "7.5");
                });

                SettingsManager restarted = new SettingsManager();
                Assert.Equal(new object[] { "European", -5, "EUR", 750, true }, new object[] { restarted.dayLightSavings, restarted.gmtOffset, restarted.accountCurrency, restarted.accountCommission, restarted.optimiserSkipDataUpdate });
                Assert.Equal(new[] { "AccountNumber1", "Password1", "Server1", "AccountNumber2", "Password2", "Server2", "AccountNumber3", "Password3", "Server3" }, new[] { restarted.mt4Login1Account, restarted.mt4Login1Password, restarted.mt4Login1Server, restarted.mt4Login2Account, restarted.mt4Login2Password, restarted.mt4Login2Server, restarted.mt4Login3Account, restarted.mt4Login3Password, restarted.mt4Login3Server });
                Assert.NotEqual(tickValue, _model.history.GetSymbolByName("EURUSD").tickValue);
            }
            finally
            {
                File.WriteAllText(file, saved);
                _model.settings.load();
                _model.history.UpdateTickValues();
            }
        }

        [Fact]
        public void DataFolderPickerRefusesAPathWithSpaces()
        {
            string chosen = Path.Combine(ModelFixture.Home, "data2");
            Settings view = Ui(() => new Settings());
            try
            {
                // A path ending in a space-separated " x" is refused, the message quotes it and
                // the stored data folder is unchanged. The plain path then passes without a
                // message and is both saved and shown.
                Assert.Equal("No spaces are allowed in the data path.\"" + chosen + " x\"", Run(() => Leave(Find(view, "txtDataFolder"), null, "OnClick"), chosen + " x"));
                Assert.Equal(ModelFixture.DataFolder, new SettingsManager().dataFolder);
                Assert.Equal("", Run(() => Leave(Find(view, "txtDataFolder"), null, "OnClick"), chosen));
                Assert.Equal(chosen, new SettingsManager().dataFolder);
                Assert.Equal(chosen, Ui(() => Find(view, "txtDataFolder").Text));
            }
            finally
            {
                // Setting the live settings back restores the data folder the other tests use.
                _model.settings.dataFolder = ModelFixture.DataFolder;
            }
        }

        /// <summary>
        /// Commission is kept in hundredths. For example, 7.999 is stored as 799 and shown as 7.99,
        /// and 7 is stored as 700 and shown as 7.00. Text not kept, such as 7,5 or an eleven-digit
        /// number, leaves the stored 500 and shows it as 5.00.
        /// </summary>
        [Theory]
        [InlineData("1.15", 115, "1.15")]
        [InlineData("7", 700, "7.00")]
        [InlineData("7.999", 799, "7.99")]
        [InlineData("7,5", 500, "5.00")]
        [InlineData("99999999999", 500, "5.00")]
        public void CommissionTextIsKeptInHundredthsOrReplacedByTheStoredValue(string text, int stored, string shown)
        {
            int saved = _model.settings.accountCommission;
            // 500 is the value the rejected inputs must fall back to; the real value is put back
            // before asserting.
            _model.settings.accountCommission = 500;
            Settings view = Ui(() => new Settings());

            string after = Ui(() => Leave(Find(view, "txtCommission"), text));
            // A new SettingsManager shows what was saved, not just what the view holds.
            int kept = new SettingsManager().accountCommission;
            _model.settings.accountCommission = saved;

            Assert.Equal(new object[] { shown, stored }, new object[] { after, kept });
        }

        [Fact]
        public void MT4SelectTakesOnlyAFolderHoldingTerminalExe()
        {
            // The folder starts without terminal.exe and is refused. An empty terminal.exe written
            // into it is then enough to be accepted, saved and listed in a new view's cmbMT4.
            string install = Path.Combine(ModelFixture.Home, "mt4-select");
            Directory.CreateDirectory(install);
            string path = _model.settings.mt4Path, paths = _model.settings.mt4Paths;
            Settings view = Ui(() => new Settings());
            try
            {
                Assert.Equal("MT4 not found, terminal.exe missing.", Run(() => Leave(Find(view, "btnSelectMT4"), null, "OnClick"), install));
                File.WriteAllText(Path.Combine(install, "terminal.exe"), "");
                Assert.Equal("", Run(() => Leave(Find(view, "btnSelectMT4"), null, "OnClick"), install));
                Assert.Equal(install, new SettingsManager().mt4Path);
                Assert.Equal(install, Ui(() => Find(new Settings(), "cmbMT4").Text));
            }
            finally
            {
                // Both the chosen path and the list of paths are put back.
                _model.settings.mt4Path = path;
                _model.settings.mt4Paths = paths;
            }
        }

        /// <summary>
        /// Searches nested controls and takes the first match; a missing name throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static Control Find(Form view, string name) => view.Controls.Find(name, true)[0];

        /// <summary>
        /// Invoke blocks until f has run on the window's thread and hands back its result.
        /// </summary>
        private static T Ui<T>(Func<T> f) => (T)Model.GetInstance().window.Invoke(f);

        /// <summary>
        /// Sets the control's text, if given, and raises its Leave (or other) event; returns the text after.
        /// </summary>
        private static string Leave(Control control, string? text, string on = "OnLeave")
        {
            if (text != null) control.Text = text;
            // OnLeave and OnClick are protected members of Control. Calling them raises the
            // handlers the view attached, as leaving the field or clicking would.
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
            return control.Text;
        }

        /// <summary>
        /// Runs action on the UI thread, answers the folder picker it opens with path, and returns
        /// the text of the message box it then shows (closing it), or "", once the action is done.
        /// </summary>
        private static string Run(Action action, string? path = null)
        {
            // BeginInvoke lets the action block on the UI thread in a dialog while this thread
            // answers that dialog.
            IAsyncResult done = Model.GetInstance().window.BeginInvoke(action);
            if (path != null)
            {
                // The picker is the newest DialogForm, and its private owner field holds the
                // FolderBrowserDialog. Setting SelectedPath and then DialogResult OK closes it as
                // if chosen.
                Ui(() => { Form picker = Dialog("DialogForm"); ((FolderBrowserDialog)Field(picker, "owner")).SelectedPath = path; return picker.DialogResult = DialogResult.OK; });
            }
            string text = "";
            while (!done.IsCompleted)
            {
                // Each pass closes the newest message box, if any, and reads its private
                // msgbox_text. With no box open the result is null and ?? keeps the last text
                // seen, so "" means none appeared.
                text = Ui(() => { Form box = Dialog("MessageBoxForm"); box?.Close(); return (string)(box == null ? null : Field(box, "msgbox_text")); }) ?? text;
            }
            return text;
        }

        /// <summary>
        /// Matches forms by runtime type name; LastOrDefault gives the newest or null.
        /// </summary>
        private static Form Dialog(string type) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == type);

        private static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }
}
