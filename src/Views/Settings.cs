/*
 * A preferences form that loads values from the model's settings into its controls, then writes
 * each edit straight back into those settings. The constructor builds the controls and calls
 * initialiseValues, which fills the drop-down lists through binding sources, selects the stored
 * values and sets _initialised last. The combo box and text box handlers check that flag so that
 * the events raised while lists are bound and preselected do not write back into settings.
 * Changing the data folder or MT4 path also sets mt4TesterRequiresInitialisation, and a changed
 * account currency makes the history recompute its tick values.
 */
using DalraTra.Classes.Contants;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.PopupWindows;

namespace DalraTra.Views
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Stays false until initialiseValues finishes, because assigning DataSource, SelectedItem
        /// or SelectedIndex raises SelectedIndexChanged, and those handlers must not treat that as
        /// a user edit.
        /// </summary>
        private bool _initialised = false;
        /// <summary>
        /// Every read and write in this form goes through the settings of this model instance.
        /// </summary>
        private Model _model = Model.GetInstance();
        private BindingSource _bindingSourceDST = new BindingSource();
        private BindingSource _bindingSourceGMT = new BindingSource();
        private BindingSource _bindingSourceMT4Paths = new BindingSource();
        private BindingSource _bindingSourceAccountCurrency = new BindingSource();
        public Settings()
        {
            InitializeComponent();

            // Replaces the title that InitializeComponent sets.
            this.Text = "Preferences";

            initialiseValues();
        }

        private void initialiseValues()
        {
            txtDataFolder.Text = _model.settings.dataFolder;

            // When the folder is missing, only a message is shown and the MT4 list stays unbound;
            // the rest of initialisation still runs.
            if (GeneralUtils.ProgramFiles86Exists() == false)
            {
                MessageBox.Show("'C:\\Program Files (x86)' not found, please make sure you have MT4 installed.", "Error");
            }
            else
            {
                List<string> mt4Paths = GeneralUtils.GetMTPaths();

                // The extra path stored in mt4Paths is appended only when it is non-empty and
                // holds a terminal.exe.
                if (_model.settings.mt4Paths != "" && File.Exists(_model.settings.mt4Paths + "\\terminal.exe") == true)
                {
                    mt4Paths.Add(_model.settings.mt4Paths);
                }

                _bindingSourceMT4Paths.DataSource = mt4Paths;

                cmbMT4.DataSource = null;
                cmbMT4.DataSource = _bindingSourceMT4Paths;

                cmbMT4.SelectedItem = _model.settings.mt4Path ?? "";
            }

            // The commission is stored as an integer number of hundredths, so a stored 350 is
            // shown as MakeMoney(3.5).
            txtCommission.Text = GeneralUtils.MakeMoney(_model.settings.accountCommission * 0.01);

            for (int q = 0; q < DayLightSavingTypes.types.Length; q++)
            {
                _bindingSourceDST.Add(DayLightSavingTypes.types[q]);
            }

            cmbDST.DataSource = null;
            cmbDST.DataSource = _bindingSourceDST;

            // Builds 25 entries from GMT-12 to GMT+12, so an entry's index is its offset plus 12.
            // For example, q = -5 gives "GMT-5" at index 7, and q = 0 gives "GMT+0".
            for (int q = -12; q <= 12; q++)
            {
                string sign = "";

                if (q >= 0) { sign = "+"; }
                if (q < 0) { sign = "-"; }

                _bindingSourceGMT.Add("GMT" + sign + Math.Abs(q).ToString());
            }

            cmbGMT.DataSource = null;
            cmbGMT.DataSource = _bindingSourceGMT;

            // gmtOffset must lie in -12..12, or this assignment throws
            // ArgumentOutOfRangeException.
            cmbGMT.SelectedIndex = _model.settings.gmtOffset + 12;

            cmbDST.SelectedItem = _model.settings.dayLightSavings;

            List<string> currencies = _model.currencyExchange.GetCurrencies();

            currencies = currencies.OrderBy(q => q).ToList();

            // The list is sorted first, and IndexOf keeps a currency that appears twice from being
            // added twice.
            for (int q = 0; q < currencies.Count; q++)
            {
                if (_bindingSourceAccountCurrency.IndexOf(currencies[q]) == -1)
                {
                    _bindingSourceAccountCurrency.Add(currencies[q]);
                }
            }

            cmbAccountCurrency.DataSource = _bindingSourceAccountCurrency;

            cmbAccountCurrency.SelectedItem = _model.settings.accountCurrency;

            txtMT4AccountNumber1.Text = _model.settings.mt4Login1Account;
            txtMT4Password1.Text = _model.settings.mt4Login1Password;
            txtMT4Server1.Text = _model.settings.mt4Login1Server;

            txtMT4AccountNumber2.Text = _model.settings.mt4Login2Account;
            txtMT4Password2.Text = _model.settings.mt4Login2Password;
            txtMT4Server2.Text = _model.settings.mt4Login2Server;

            txtMT4AccountNumber3.Text = _model.settings.mt4Login3Account;
            txtMT4Password3.Text = _model.settings.mt4Login3Password;
            txtMT4Server3.Text = _model.settings.mt4Login3Server;

            chkOptimiserSkipDataUpdate.Checked = _model.settings.optimiserSkipDataUpdate;
            
            _initialised = true;
        }

        /// <summary>
        /// Paths that contain a space are rejected with a message and leave the setting unchanged.
        /// An accepted path also flags the tester for reinitialisation.
        /// </summary>
        private void txtDataFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();

            if (fb.ShowDialog() == DialogResult.OK)
            {
                string selectedPath = fb.SelectedPath;

                if (selectedPath.Contains(" ") == false)
                {
                    _model.settings.dataFolder = selectedPath;

                    txtDataFolder.Text = _model.settings.dataFolder;

                    _model.settings.mt4TesterRequiresInitialisation = true;
                }
                else
                {
                    MessageBox.Show("No spaces are allowed in the data path.\"" + selectedPath + "\"");
                }
            }
        }

        private void cmbDST_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDST.SelectedIndex > -1 && _initialised == true)
            {
                // The index maps straight back into DayLightSavingTypes.types because the binding
                // source was filled from that array in the same order.
                _model.settings.dayLightSavings = DayLightSavingTypes.types[cmbDST.SelectedIndex];
            }
        }

        private void cmbGMT_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbGMT.SelectedIndex > -1 && _initialised == true)
            {
                // Undoes the +12 shift used when the list was built, so index 7 is stored as -5.
                _model.settings.gmtOffset = cmbGMT.SelectedIndex - 12;
            }
        }

        private void cmbMT4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                // This also fires while btnSelectMT4_Click rebinds the list, which is why that
                // handler sets mt4Path again afterwards.
                _model.settings.mt4Path = (string)cmbMT4.SelectedItem!;
                _model.settings.mt4TesterRequiresInitialisation = true;
            }
        }

        private void cmbAccountCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbAccountCurrency.SelectedIndex > -1 && _initialised == true)
            {
                bool currencyChanged = false;

                // The comparison happens before the overwrite, so UpdateTickValues runs only when
                // the currency actually differs.
                if (_model.settings.accountCurrency != (string)cmbAccountCurrency.SelectedValue!)
                {
                    currencyChanged = true;
                }

                _model.settings.accountCurrency = (string)cmbAccountCurrency.SelectedValue!;

                if (currencyChanged == true)
                {
                    _model.history.UpdateTickValues();
                }
            }
        }

        private void txtCommission_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                try
                {
                    // Valid input is stored as whole hundredths with the fraction dropped. For
                    // example, "2.456" becomes 245.6, which is cast to 245 and then shown as
                    // MakeMoney(2.45). Invalid text keeps the old value, and so does a number too
                    // large for int, because the cast throws OverflowException and the catch
                    // handles it; in every case the box is refilled from the stored value.
                    if (GeneralUtils.IsDecimalNumber(txtCommission.Text) == true || GeneralUtils.IsNumber(txtCommission.Text) == true)
                    {
                        decimal value = Convert.ToDecimal(txtCommission.Text);

                        _model.settings.accountCommission = (int)(value * 100);

                        txtCommission.Text = GeneralUtils.MakeMoney(_model.settings.accountCommission * 0.01);
                    }
                    else
                    {
                        txtCommission.Text = GeneralUtils.MakeMoney(_model.settings.accountCommission * 0.01);
                    }
                }
                catch (Exception)
                {
                    txtCommission.Text = GeneralUtils.MakeMoney(_model.settings.accountCommission * 0.01);
                }
            }
        }

        private void txtMT4AccountNumber1_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                // The login fields are copied as plain text when focus leaves the box, with no
                // validation.
                _model.settings.mt4Login1Account = txtMT4AccountNumber1.Text;
            }
        }

        private void txtMT4Password1_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login1Password = txtMT4Password1.Text;
            }
        }

        private void txtMT4Server1_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login1Server = txtMT4Server1.Text;
            }
        }

        private void txtMT4AccountNumber2_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login2Account = txtMT4AccountNumber2.Text;
            }
        }

        private void txtMT4Password2_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login2Password = txtMT4Password2.Text;
            }
        }

        private void txtMT4Server2_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login2Server = txtMT4Server2.Text;
            }
        }

        private void txtMT4AccountNumber3_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login3Account = txtMT4AccountNumber3.Text;
            }
        }

        private void txtMT4Password3_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login3Password = txtMT4Password3.Text;
            }
        }

        private void txtMT4Server3_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _model.settings.mt4Login3Server = txtMT4Server3.Text;
            }
        }

        /// <summary>
        /// An empty result from the popup leaves both the text box and the setting unchanged. A
        /// chosen server is written to settings at once, without waiting for the box's Leave event.
        /// </summary>
        private void btnSelectServer1_Click(object sender, EventArgs e)
        {
            PopupWindowServerSelection frm = new PopupWindowServerSelection();

            frm.ShowDialog();

            string output = frm.GetValue();
            frm.Dispose();

            if (output != "" )
            {
                txtMT4Server1.Text = output;

                _model.settings.mt4Login1Server = output;
            }
        }

        private void btnSelectServer2_Click(object sender, EventArgs e)
        {
            PopupWindowServerSelection frm = new PopupWindowServerSelection();

            frm.ShowDialog();

            string output = frm.GetValue();
            frm.Dispose();

            if (output != "")
            {
                txtMT4Server2.Text = output;

                _model.settings.mt4Login2Server = output;
            }
        }

        private void btnSelectServer3_Click(object sender, EventArgs e)
        {
            PopupWindowServerSelection frm = new PopupWindowServerSelection();

            frm.ShowDialog();

            string output = frm.GetValue();
            frm.Dispose();

            if (output != "")
            {
                txtMT4Server3.Text = output;

                _model.settings.mt4Login3Server = output;
            }
        }

        /// <summary>
        /// The using block disposes the dialog. A cancelled dialog leaves selectedPath empty, so
        /// nothing changes.
        /// </summary>
        private void btnSelectMT4_Click(object sender, EventArgs e)
        {
            string selectedPath = "";

            using (FolderBrowserDialog fb = new FolderBrowserDialog())
            {
                if (fb.ShowDialog() == DialogResult.OK)
                {
                    selectedPath = fb.SelectedPath;
                }
            }

            if (selectedPath != "")
            {
                // The chosen folder is accepted only if it contains terminal.exe. It is then saved
                // as the extra path, and the list is rebuilt the same way initialiseValues builds
                // it.
                if (File.Exists(selectedPath + "\\terminal.exe") == true)
                {
                    // Both bindings are detached before the list is replaced and attached again
                    // once the new list is ready.
                    _bindingSourceMT4Paths.DataSource = null;
                    cmbMT4.DataSource = null;

                    _model.settings.mt4Paths = selectedPath;

                    List<string> mt4Paths = GeneralUtils.GetMTPaths();

                    if (_model.settings.mt4Paths != "" && File.Exists(_model.settings.mt4Paths + "\\terminal.exe") == true)
                    {
                        mt4Paths.Add(_model.settings.mt4Paths);
                    }

                    _bindingSourceMT4Paths.DataSource = mt4Paths;

                    cmbMT4.DataSource = _bindingSourceMT4Paths;

                    cmbMT4.SelectedItem = selectedPath ?? "";

                    // Set explicitly after the rebind, because the SelectedIndexChanged events
                    // raised during the rebind write mt4Path from whatever item the combo held at
                    // that moment.
                    _model.settings.mt4Path = selectedPath;
                }
                else
                {
                    MessageBox.Show("MT4 not found, terminal.exe missing.");
                }
            }
        }

        private void chkOptimiserSkipDataUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // This handler has no _initialised check. During initialisation the Checked assignment
            // only raises this event when the stored value is true, and it then writes back that
            // same value.
            _model.settings.optimiserSkipDataUpdate = chkOptimiserSkipDataUpdate.Checked;
        }
    }
}
