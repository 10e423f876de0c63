/*
 * Lets the user edit one EA's input parameters in a grid and save them through the shared model.
 * SetupForm takes a stored parameter list for the EA path if the model has one. Otherwise it asks
 * MT4Manager to generate the settings and, on OnGetEASettingsComplete, reads the resulting .ini,
 * overlays any stored values by key and binds the list. While a value, start or stop cell is being
 * edited, the grid handlers swap it for a combo box when the parameter's key has a drop-down list,
 * and swap it back afterwards. Formatting shows drop-down labels in place of raw values. The
 * handlers read _ea and _settings, which SetupForm sets.
 */
using DalraTra.Classes;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DalraTra.PopupWindows
{
    public partial class PopupWindowMT4Settings : Form
    {
        /// <summary>
        /// Shared model: its mt4EASettings loads and saves parameter lists keyed by the EA path in
        /// _ea, and its settings supply the dataFolder where the generated .ini is looked for.
        /// </summary>
        private Model _model = Model.GetInstance();
        /// <summary>
        /// EA file path. Path.GetFileName of it keys the drop-down lookup and the optimisation
        /// count, and that name minus its last four characters names the .ini file.
        /// </summary>
        private string _ea;
        /// <summary>
        /// Supplied by SetupForm; this form subscribes to its OnGetEASettingsComplete event around
        /// each GetEASettings request.
        /// </summary>
        private MT4Manager _mt4Manager;
        private HelperMT4GenEAParamIni _helperMT4GenEAParamIni = new HelperMT4GenEAParamIni();
        /// <summary>
        /// Rows bound to the grid. Cell edits write into these objects' properties through data
        /// binding, so Save persists whatever the grid currently shows. Null until SetupForm or
        /// GetEASettingsComplete fills it.
        /// </summary>
        private BindingList<ObjParameter> _settings;

        public PopupWindowMT4Settings()
        {
            // Creates the designer controls; binding is left to SetupGrid, which runs again from
            // the Load handler so headers, removals and widths apply to the columns the grid holds
            // once it is shown.
            InitializeComponent();
            // Mono builds the grid's columns again when the form is first shown
            Load += (s, e) => SetupGrid();
        }

        /// <summary>
        /// A stored list always wins over asking MT4; only when LoadSettings returns null does the
        /// grid stay unbound until GetEASettingsComplete runs.
        /// </summary>
        public void SetupForm(string ea, MT4Manager mt4Manager)
        {
            _ea = ea;
            _mt4Manager = mt4Manager;
            
            _settings = _model.mt4EASettings.LoadSettings(_ea);
            
            if (_settings != null)
            {
                SetupGrid();
            }
            else
            {
                // Subscribing before the request means a completion raised during GetEASettings
                // itself is still handled.
                _mt4Manager.OnGetEASettingsComplete += GetEASettingsComplete;
                _mt4Manager.GetEASettings(_ea);
            }
        }

        /// <summary>
        /// Rebuilds _settings from the .ini that MT4 produced, keeping stored values where they are
        /// valid for the parameter's type.
        /// </summary>
        private void GetEASettingsComplete()
        {
            // Unsubscribing first means each request handles exactly one completion, even though
            // btnLoad_Click subscribes again for every click.
            _mt4Manager.OnGetEASettingsComplete -= GetEASettingsComplete;
            
            // Example: _ea "C:\ea\Trend.ex4" gives "Trend.ex4", then "Trend", then dataFolder +
            // "\settings\Trend.ini".
            string file = Path.GetFileName(_ea);
            file = file.Substring(0, file.Length-4);
            string iniFile = _model.settings.dataFolder + "\\settings\\" + file + ".ini";
            
            // With no .ini the form closes and _settings keeps whatever it held before.
            if (!File.Exists(iniFile))
            {
                MessageBox.Show("Unable to get settings for EA, please check the EA functions in the MT4 Tester.", "Error");
                this.Close();
                return;
            }
                
            // The .ini decides which keys exist: stored entries whose key is not in it are
            // dropped, and .ini keys with no stored entry keep their .ini values.
            _settings = GeneralUtils.GetMT4Parameters(iniFile);
            
            // overlay settings from file
            BindingList<ObjParameter> sets = _model.mt4EASettings.LoadSettings(_ea);
            List<ObjParameter> fileSettings = new List<ObjParameter>();
            if (sets != null)
            {
                fileSettings = sets.ToList<ObjParameter>();
            }

            if (fileSettings.Count > 0)
            {
                for (int i = 0; i < _settings.Count; i++)
                {
                    // Matching is by key, so the order of stored entries does not matter.
                    ObjParameter set = ObjParameter.GetFromKey(fileSettings, _settings[i].key);
                    if (set != null)
                    {
                        // The optimise flag is copied for every matched key, whatever its type;
                        // types other than STRING, DECIMAL and INT get only this flag.
                        _settings[i].optimise = set.optimise;

                        // Strings are copied as they are, while DECIMAL and INT fields are copied
                        // one at a time and only when they parse as that kind of number, so a
                        // stored "abc" on an INT row leaves the .ini value in place.
                        if (_settings[i].type == ParameterTypes.STRING)
                        {
                            _settings[i].value = set.value;
                            _settings[i].start = set.start;
                            _settings[i].step = set.step;
                            _settings[i].stop = set.stop;
                        }
                        else if (_settings[i].type == ParameterTypes.DECIMAL)
                        {
                            if (GeneralUtils.IsDecimalNumber(set.value))
                            {
                                _settings[i].value = set.value;
                            }
                            if (GeneralUtils.IsDecimalNumber(set.start))
                            {
                                _settings[i].start = set.start;
                            }
                            if (GeneralUtils.IsDecimalNumber(set.step))
                            {
                                _settings[i].step = set.step;
                            }
                            if (GeneralUtils.IsDecimalNumber(set.stop))
                            {
                                _settings[i].stop = set.stop;
                            }
                        }
                        else if (_settings[i].type == ParameterTypes.INT)
                        {
                            if (GeneralUtils.IsNumber(set.value))
                            {
                                _settings[i].value = set.value;
                            }
                            if (GeneralUtils.IsNumber(set.start))
                            {
                                _settings[i].start = set.start;
                            }
                            if (GeneralUtils.IsNumber(set.step))
                            {
                                _settings[i].step = set.step;
                            }
                            if (GeneralUtils.IsNumber(set.stop))
                            {
                                _settings[i].stop = set.stop;
                            }
                        }
                    }
                    // Validate runs on every row, matched or not, once the overlay is done.
                    _settings[i].Validate();
                }
            }
            else 
            {
                // With nothing stored, the .ini list is saved unchanged, so the next SetupForm for
                // this EA takes the stored path without asking MT4.
                _model.mt4EASettings.SaveSettings(_ea, _settings.ToList<ObjParameter>());
            }
            
            // Binds the rebuilt list; SetupGrid also refreshes the optimisation count.
            SetupGrid();
        }

        /// <summary>
        /// Binds _settings to the grid and shapes the generated columns. Called after every change
        /// that replaces or overlays the list.
        /// </summary>
        private void SetupGrid()
        {
            GeneralUtils.DoubleBufferedGrid(eaSettingsGrid, true);
            
            // Clearing the source first forces the columns to be generated again, even when
            // _settings is the same list instance as before.
            eaSettingsGrid.DataSource = null;
            eaSettingsGrid.DataSource = _settings;

            eaSettingsGrid.ForeColor = SystemColors.ControlText;
            
            eaSettingsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            
            // Columns.Count is read on every pass because the "type" case removes a column inside
            // the loop.
            for (int i = 0;i < eaSettingsGrid.Columns.Count; i++)
            {
                // set column names

                eaSettingsGrid.Columns[i].HeaderText = eaSettingsGrid.Columns[i].DataPropertyName.ToUpper();
                
                // Headers come from property names, upper-cased. "type" is not shown but still read
                // from the bound object by the edit and format handlers. Its column is removed, not
                // hidden: Mono counts hidden columns when it scrolls a cell into view, and scrolled
                // the first columns away.
                switch(eaSettingsGrid.Columns[i].DataPropertyName)
                {
                    case "type":
                        // The post-decrement makes the next pass revisit the same index, which now
                        // holds the following column. Example: key, type, value: at i = 1 "type"
                        // goes, i drops to 0, the loop moves to 1 and reaches "value".
                        eaSettingsGrid.Columns.RemoveAt(i--);
                        break;
                    case "key":
                        // Read-only because keys are what stored settings and .set files are
                        // matched by.
                        eaSettingsGrid.Columns[i].HeaderText = "INPUT";
                        eaSettingsGrid.Columns[i].ReadOnly = true;
                        break;
                    case "optimise":
                        eaSettingsGrid.Columns[i].ReadOnly = false;
                        eaSettingsGrid.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        // Fixed width for the checkbox column while the others share the rest of
                        // the width.
                        eaSettingsGrid.Columns[i].Width = 80;
                        break;
                    case "dValue":
                        // Unlike "type", this column stays in the grid, only hidden.
                        eaSettingsGrid.Columns[i].Visible = false;
                        break;
                    default:
                        // Every other bound column is editable, including value, start, step and
                        // stop.
                        eaSettingsGrid.Columns[i].ReadOnly = false;
                        break;
                }
            }
            
            UpdateOptimisationCount();
        }

        /// <summary>
        /// Returns the first drop-down whose id equals the key exactly (case-sensitive), or null
        /// when none matches.
        /// </summary>
        private ObjEADropDown GetDropDown(List<ObjEADropDown> dropDowns, string key)
        {
            for (int i = 0; i < dropDowns.Count; i++)
            {
                if (dropDowns[i].id == key)
                {
                    return dropDowns[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Asks MT4 for a fresh list. GetEASettingsComplete replaces _settings with .ini values
        /// plus stored values, so grid edits that were never saved are lost.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            _mt4Manager.OnGetEASettingsComplete += GetEASettingsComplete;
            _mt4Manager.GetEASettings(_ea);
        }

        /// <summary>
        /// Persists the current rows, grid edits included, then closes. With no list it just
        /// closes.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                _model.mt4EASettings.SaveSettings(_ea, _settings.ToList<ObjParameter>());
            }
            this.Close();
        }

        /// <summary>
        /// Closes without calling SaveSettings.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// Recomputes the label from the current rows and the EA's file name. It runs after grid
		/// setup and after every cell edit.
		/// </summary>
		private void UpdateOptimisationCount()
		{
			if (_settings != null)
			{
				long count = 0;
                string file = Path.GetFileName(_ea);
				count = ObjParameter.GetOptimisationCount(_settings.ToList<ObjParameter>(), file);
				lblOptCount.Text = "Optimisation Count: " + count.ToString();
			}
		}

        /// <summary>
        /// Writes the current rows to a .set file the user picks.
        /// </summary>
        private void btnExportSet_Click(object sender, System.EventArgs e)
        {
            if (_settings != null)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Save .set";
                sfd.InitialDirectory = @"c:\";
                sfd.Filter = "MT4 Reports (*.set)|*.set";
                sfd.FilterIndex = 1;
                sfd.RestoreDirectory = true;

                string saveFile = "";
                if (sfd.ShowDialog() == DialogResult.OK)
                {   
                    saveFile = sfd.FileName;
                    // The extension check ignores case, so "run.SET" is kept and "run" becomes
                    // "run.set".
                    if (saveFile.Substring(saveFile.Length-4, 4).ToLower() != ".set")
                    {
                        saveFile = saveFile + ".set";
                    }
                    GeneralUtils.SaveSetFile(saveFile, _settings.ToList<ObjParameter>());
                }
            }
            else
            {
                // Shown only when no parameter list has been loaded yet.
                MessageBox.Show("Please select a result to export the .set file.");
            }
        }

        /// <summary>
        /// Overlays a .set file on the current rows using the same rules as GetEASettingsComplete,
        /// except that .set keys not already in _settings are ignored. Nothing is saved until the
        /// user presses Save.
        /// </summary>
        private void btnLoadSet_Click(object sender, EventArgs e)
        {
            if (_settings != null)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Open .set File";
                ofd.InitialDirectory = @"c:\";
                ofd.Filter = "MT4 settings (*.set)|*.set";
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;

                string setFile = "";
                if (ofd.ShowDialog() == DialogResult.OK)
                {   
                    setFile = ofd.FileName;
                    if (setFile.Substring(setFile.Length-4, 4).ToLower() != ".set")
                    {
                        setFile = setFile + ".set";
                    }
                    
                    // .set files are parsed by the same routine as the generated .ini.
                    BindingList<ObjParameter> sets =  GeneralUtils.GetMT4Parameters(setFile);
                    
                    // overlay settings from file
                    List<ObjParameter> fileSettings = new List<ObjParameter>();
                    if (sets != null)
                    {
                        fileSettings = sets.ToList<ObjParameter>();
                    }

                    // An empty or unreadable file leaves the rows unchanged, but the grid is still
                    // rebound below.
                    if (fileSettings.Count > 0)
                    {
                        for (int i = 0; i < _settings.Count; i++)
                        {
                            ObjParameter set = ObjParameter.GetFromKey(fileSettings, _settings[i].key);
                            if (set != null)
                            {
                                _settings[i].optimise = set.optimise;

                                if (_settings[i].type == ParameterTypes.STRING)
                                {
                                    _settings[i].value = set.value;
                                    _settings[i].start = set.start;
                                    _settings[i].step = set.step;
                                    _settings[i].stop = set.stop;
                                }
                                else if (_settings[i].type == ParameterTypes.DECIMAL)
                                {
                                    if (GeneralUtils.IsDecimalNumber(set.value))
                                    {
                                        _settings[i].value = set.value;
                                    }
                                    if (GeneralUtils.IsDecimalNumber(set.start))
                                    {
                                        _settings[i].start = set.start;
                                    }
                                    if (GeneralUtils.IsDecimalNumber(set.step))
                                    {
                                        _settings[i].step = set.step;
                                    }
                                    if (GeneralUtils.IsDecimalNumber(set.stop))
                                    {
                                        _settings[i].stop = set.stop;
                                    }
                                }
                                else if (_settings[i].type == ParameterTypes.INT)
                                {
                                    if (GeneralUtils.IsNumber(set.value))
                                    {
                                        _settings[i].value = set.value;
                                    }
                                    if (GeneralUtils.IsNumber(set.start))
                                    {
                                        _settings[i].start = set.start;
                                    }
                                    if (GeneralUtils.IsNumber(set.step))
                                    {
                                        _settings[i].step = set.step;
                                    }
                                    if (GeneralUtils.IsNumber(set.stop))
                                    {
                                        _settings[i].stop = set.stop;
                                    }
                                }
                            }
                            // Every row is validated, matched or not, as in GetEASettingsComplete.
                            _settings[i].Validate();
                        }
                    }
                    
                    // The list instance is unchanged, so rebinding only refreshes the displayed
                    // values, columns and count.
                    SetupGrid();
                }
            }
        }

        private void eaSettingsGrid_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void eaSettingsGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// The grid is set to EditOnEnter, so entering a cell starts editing it; a value, start or
        /// stop cell whose key has a drop-down becomes a combo box just before that.
        /// </summary>
        private void eaSettingsGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (e.RowIndex < _settings.Count)
                {
                    // Drop-downs are fetched again on every cell entry, keyed by the EA file name
                    // without its directory.
                    List<ObjEADropDown> dropDowns = EADropDownData.GetDropDowns(Path.GetFileName(_ea));
                    List<string> keys = ObjParameter.GetKeyList(_settings.ToList<ObjParameter>());

                    // The default lists are built only when the EA has no drop-downs at all, so an
                    // EA with any custom drop-down gets no default timeframe list.
                    if (dropDowns.Count == 0)
                    {
                        // create default timeframe
                        for (int i = 0; i < keys.Count; i++)
                        {
                            // Every key containing "timeframe" in any case gets its own list, with
                            // each label paired with the string value stored in the parameter.
                            if (keys[i] != null && keys[i].ToLower().Contains("timeframe"))
                            {
                                ObjEADropDown timeframes = new ObjEADropDown(keys[i]);
                                timeframes.values.Add(new ObjEADropDownValue("M1", "1"));
                                timeframes.values.Add(new ObjEADropDownValue("M5", "5"));
                                timeframes.values.Add(new ObjEADropDownValue("M15", "15"));
                                timeframes.values.Add(new ObjEADropDownValue("M30", "30"));
                                timeframes.values.Add(new ObjEADropDownValue("H1", "60"));
                                timeframes.values.Add(new ObjEADropDownValue("H4", "240"));
                                timeframes.values.Add(new ObjEADropDownValue("D1", "1440"));
                                timeframes.values.Add(new ObjEADropDownValue("W1", "10080"));
                                timeframes.values.Add(new ObjEADropDownValue("MN1", "43200"));
                                dropDowns.Add(timeframes);
                            }
                        }
                    }
                    
                    if (dropDowns.Count > 0)
                    {
                        if (eaSettingsGrid.Columns[e.ColumnIndex].Name == "value" ||
                            eaSettingsGrid.Columns[e.ColumnIndex].Name == "start" ||
                            eaSettingsGrid.Columns[e.ColumnIndex].Name == "stop")
                        {
                            ObjParameter parameter = _settings[e.RowIndex];
                            ObjEADropDown dropDown = GetDropDown(dropDowns, parameter.key);
                            if (dropDown != null)
                            {
                                DataGridViewComboBoxCell comboBox = new DataGridViewComboBoxCell();
                                // The combo's ValueMember and ValueType follow the parameter type,
                                // so an INT row's combo holds ints and a DECIMAL row's holds
                                // doubles. CellBeginEdit converts the stored string to the same
                                // type so it matches an item.
                                switch (parameter.type)
                                {
                                    case "INT":
                                        comboBox.ValueMember = "valueInt";
                                        comboBox.ValueType = typeof(int);
                                        break;
                                    case "DECIMAL":
                                        comboBox.ValueMember = "valueDouble";
                                        comboBox.ValueType = typeof(double);
                                        break;
                                    default:
                                        comboBox.ValueMember = "value";
                                        comboBox.ValueType = typeof(string);
                                        break;
                                }
                                
                                comboBox.DisplayMember = "label";
                                comboBox.DataSource = dropDown.values;
                                // Assigning a new cell object replaces only this row and column;
                                // CellEndEdit swaps it back to a text box.
                                eaSettingsGrid[e.ColumnIndex, e.RowIndex] = comboBox;
                            }
                        }
                    }
                }
            }
        }

        private void eaSettingsGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {

        }

        /// <summary>
        /// Restores a plain text cell once a combo edit ends, so a combo exists only while its cell
        /// is being edited. The count is refreshed after every edit, combo or not.
        /// </summary>
        private void eaSettingsGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && e.RowIndex < _settings.Count)
            {
                if (eaSettingsGrid[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell)
                {
                    DataGridViewTextBoxCell textBox = new DataGridViewTextBoxCell();
                    eaSettingsGrid[e.ColumnIndex, e.RowIndex] = textBox;
                }
            }
            UpdateOptimisationCount();
        }

        private void eaSettingsGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Selects the combo item that matches the row's own stored field instead of the displayed
        /// label.
        /// </summary>
        private void eaSettingsGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && e.RowIndex < _settings.Count)
            {
                if (eaSettingsGrid[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell)
                {
                    // work around for bug where value displaying for combobox is displayed and not the 
                    // underlying value used

                    DataGridViewComboBoxCell comboBox = eaSettingsGrid[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
                    ObjParameter parameter = _settings[e.RowIndex];
                    
                    string fieldValue = parameter.value;
                    // The start and stop columns read their own fields; every other column uses
                    // value.
                    if (eaSettingsGrid.Columns[e.ColumnIndex].Name == "start")
                    {
                        fieldValue = parameter.start;
                    }
                    if (eaSettingsGrid.Columns[e.ColumnIndex].Name == "stop")
                    {
                        fieldValue = parameter.stop;
                    }
                    
                    // The string is converted to the combo's ValueType. For example, a start of
                    // "15" on an INT row goes through ConvertUtils.StringToInt before it is
                    // assigned.
                    switch (parameter.type)
                    {
                        case "INT":
                            comboBox.Value = ConvertUtils.StringToInt(fieldValue);
                            break;
                        case "DECIMAL":
                            comboBox.Value = ConvertUtils.StringToDouble(fieldValue);
                            break;
                        default:
                            comboBox.Value = fieldValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the drop-down lookup from CellEnter on every formatting pass, so text cells also
        /// show labels.
        /// </summary>
        private void eaSettingsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // get display value for combox
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (e.RowIndex < _settings.Count)
                {
                    List<ObjEADropDown> dropDowns = EADropDownData.GetDropDowns(Path.GetFileName(_ea));
                    List<string> keys = ObjParameter.GetKeyList(_settings.ToList<ObjParameter>());

                    // The same default timeframe lists as in CellEnter, so display and editing
                    // offer the same choices.
                    if (dropDowns.Count == 0)
                    {
                        // create default timeframe
                        for (int i = 0; i < keys.Count; i++)
                        {
                            if (keys[i] != null && keys[i].ToLower().Contains("timeframe"))
                            {
                                ObjEADropDown timeframes = new ObjEADropDown(keys[i]);
                                timeframes.values.Add(new ObjEADropDownValue("M1", "1"));
                                timeframes.values.Add(new ObjEADropDownValue("M5", "5"));
                                timeframes.values.Add(new ObjEADropDownValue("M15", "15"));
                                timeframes.values.Add(new ObjEADropDownValue("M30", "30"));
                                timeframes.values.Add(new ObjEADropDownValue("H1", "60"));
                                timeframes.values.Add(new ObjEADropDownValue("H4", "240"));
                                timeframes.values.Add(new ObjEADropDownValue("D1", "1440"));
                                timeframes.values.Add(new ObjEADropDownValue("W1", "10080"));
                                timeframes.values.Add(new ObjEADropDownValue("MN1", "43200"));
                                dropDowns.Add(timeframes);
                            }
                        }
                    }
                    
                    if (dropDowns.Count > 0)
                    {
                        ObjParameter parameter = _settings[e.RowIndex];
                        ObjEADropDown dropDown = GetDropDown(dropDowns, parameter.key);
                        if (dropDown != null)
                        {
                            // format cell for display only
                            if (eaSettingsGrid.Columns[e.ColumnIndex].Name == "value" ||
                                eaSettingsGrid.Columns[e.ColumnIndex].Name == "start" ||
                                eaSettingsGrid.Columns[e.ColumnIndex].Name == "stop")
                            {
                                // Only the displayed text changes: the bound property keeps its
                                // raw value, and values with no label (GetLabel returns "") are
                                // shown as they are.
                                if (e.Value != null)
                                {
                                    string cellValue = e.Value.ToString();
                                    string label = dropDown.GetLabel(cellValue);
                                    if (label != "")
                                    {
                                        e.Value = label;
                                    }
                                }
                            }
                        }
                    }
                }   
            }
        }
    }
}
