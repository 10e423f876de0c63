/*
 * Lets the user set up and run MT4 optimisations from settings kept in the shared Model settings
 * object. InitForm fills each control from those settings. After that, any control change makes
 * Setting_Changed write every setting back and re-sort the results grid. Start creates a
 * HelperMT4Optimisation: its progress events copy the growing results into _results and rebind the
 * grid, and its completion event takes the final list and frees the form for another run.
 * Selecting a result shows its orders below, and its parameters can be saved as a .set file.
 */
using System.Reflection;
using DalraTra.Classes;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using DalraTra.PopupWindows;

namespace DalraTra.Views
{
    /// <summary>
    /// The MT4 optimiser: each control writes its setting when changed; Start runs
    /// HelperMT4Optimisation and lists its results, sorted as chosen, with the selected result's
    /// orders below.
    /// </summary>
    public class MT4Tester : Form
    {
        /// <summary>
        /// The shared Model singleton, so settings written here are the same instance any other
        /// reader of Model.GetInstance sees.
        /// </summary>
        private Model _model = Model.GetInstance();
        /// <summary>
        /// One manager for the form's lifetime: Initialise and the EA Settings popup both use this
        /// instance.
        /// </summary>
        private MT4Manager _mt4Manager = new MT4Manager();
        /// <summary>
        /// Set only while an optimisation runs. Start refuses to begin while it is non-null, and
        /// HelperComplete sets it back to null.
        /// </summary>
        private HelperMT4Optimisation? _helper;
        /// <summary>
        /// A copy of the helper's results, replaced as a whole rather than changed in place, which
        /// ShowResults sorts into a new list for the grid.
        /// </summary>
        private List<ObjMT4Result> _results = new List<ObjMT4Result>();
        /// <summary>
        /// False while InitForm fills the controls, because setting DataSource and SelectedItem
        /// fires the change events, and those must not write half-filled values back to the
        /// settings.
        /// </summary>
        private bool _initialised = false;

        private Panel settingsPanel;
        private SplitContainer resultsSplit;
        private ComboBox cmbExpertAdvisor;
        private ComboBox cmbSymbol;
        private ComboBox cmbTimeFrame;
        private DateTimePicker dtStart;
        private DateTimePicker dtEnd;
        private ComboBox cmbOptimisationType;
        private ComboBox cmbCPUCores;
        private ComboBox cmbAccountBalance;
        private ComboBox cmbSpread;
        private ComboBox cmbModel;
        private CheckBox chkHideMT4;
        private CheckBox chkRandomOrder;
        private CheckBox chkDiscardBadResults;
        private ComboBox cmbResultsSort;
        private Button btnInitialise;
        private Button btnEASettings;
        private Button btnStart;
        private Button btnStop;
        private Button btnExportSet;
        private ProgressBar progressBar;
        private Label lblProgress;
        private DataGridView grdResults;
        private DataGridView grdOrders;

        public MT4Tester()
        {
            InitializeComponent();
            InitForm();
        }

        private void InitForm()
        {
            GeneralUtils.DoubleBufferedGrid(grdResults, true);
            GeneralUtils.DoubleBufferedGrid(grdOrders, true);

            // Lists the .ex4 file names in the Experts folder under the data path derived from the
            // MT4 install path.
            cmbExpertAdvisor.DataSource = GeneralUtils.GetFilesInFolder(GeneralUtils.GetDataPathForMT4(_model.settings.mt4Path) + @"\MQL4\Experts", "*.ex4").Select(f => Path.GetFileName(f)).ToList();
            // A null stored name keeps whatever item the binding selected first.
            cmbExpertAdvisor.SelectedItem = _model.settings.mt4TesterExpertAdvisor ?? cmbExpertAdvisor.SelectedItem;

            cmbSymbol.DataSource = _model.history.symbols;
            cmbSymbol.DisplayMember = "name";
            // When the name lookup gives null, the symbol the binding selected first stays
            // selected.
            cmbSymbol.SelectedItem = _model.history.GetSymbolByName(_model.settings.mt4TesterSymbol) ?? cmbSymbol.SelectedItem;

            cmbTimeFrame.DataSource = new List<string> { "M1", "M5", "M15", "M30", "H1", "H4", "D1" };
            // The setting goes through FromIdx here and is written back with FromName in
            // Setting_Changed, so both must agree on these seven names.
            cmbTimeFrame.SelectedItem = TimeFrameTypes.FromIdx(_model.settings.mt4TesterTimeFrame);

            // Dates are stored as "yyyy-MM-dd", as in the History view.
            dtStart.Value = DateTime.ParseExact(_model.settings.mt4TesterStartDate, "yyyy-MM-dd", null);
            // ParseExact throws a FormatException if a stored date is not in exactly this form.
            dtEnd.Value = DateTime.ParseExact(_model.settings.mt4TesterEndDate, "yyyy-MM-dd", null);

            cmbOptimisationType.DataSource = OptimisationTypes.types;
            cmbOptimisationType.DisplayMember = "label";
            cmbOptimisationType.SelectedItem = OptimisationTypes.GetType(_model.settings.mt4TesterOptimisationType) ?? cmbOptimisationType.SelectedItem;

            cmbCPUCores.DataSource = Enumerable.Range(1, Environment.ProcessorCount).ToList();
            // Clamps the stored core count to the list's range: 16 on an 8-core machine selects 8,
            // and 0 selects 1.
            cmbCPUCores.SelectedItem = Math.Max(1, Math.Min(Environment.ProcessorCount, _model.settings.mt4TesterCPUCores));
            // Writes the clamped value back here, because Setting_Changed is still suppressed
            // during InitForm.
            _model.settings.mt4TesterCPUCores = (int)cmbCPUCores.SelectedItem!;

            // Union adds a stored balance that is not a preset, so SelectedItem can find it. For
            // example, 2500 gives six entries ending in 2500, while 10000 leaves the five presets
            // as they are.
            cmbAccountBalance.DataSource = new List<int> { 1000, 5000, 10000, 50000, 100000 }.Union(new[] { _model.settings.mt4AccountBalance }).ToList();
            cmbAccountBalance.SelectedItem = _model.settings.mt4AccountBalance;

            // Spreads from 0 to 50 inclusive.
            cmbSpread.DataSource = Enumerable.Range(0, 51).ToList();
            cmbSpread.SelectedItem = _model.settings.mt4Spread;

            cmbModel.DataSource = MT4ModelTypes.modelTypes;
            cmbModel.DisplayMember = "label";
            cmbModel.SelectedItem = MT4ModelTypes.GetType(_model.settings.mt4ModelType) ?? cmbModel.SelectedItem;

            chkHideMT4.Checked = _model.settings.mt4HideMT4;
            chkRandomOrder.Checked = _model.settings.mt4RandomOrder;
            chkDiscardBadResults.Checked = _model.settings.mt4DiscardBadResults;

            // Each name must match a double property of ObjMT4Result, ignoring case, because
            // ShowResults finds the sort property by this name.
            cmbResultsSort.DataSource = new List<string> { "QUALITY", "PROFIT", "SHARPERATIO" };
            cmbResultsSort.SelectedItem = _model.settings.mt4TesterSort;

            // Only from here on do change events write settings.
            _initialised = true;
        }

        private void Setting_Changed(object? sender, EventArgs e)
        {
            if (!_initialised)
            {
                return;
            }
            // Every setting is rewritten from every control, whichever one changed. A null
            // selection in a combo that is cast to int or dereferenced would throw.
            _model.settings.mt4TesterExpertAdvisor = (string)cmbExpertAdvisor.SelectedItem!;
            _model.settings.mt4TesterSymbol = ((ObjHistorySymbol)cmbSymbol.SelectedItem!).name;
            _model.settings.mt4TesterTimeFrame = TimeFrameTypes.FromName((string)cmbTimeFrame.SelectedItem!);
            _model.settings.mt4TesterStartDate = dtStart.Value.ToString("yyyy-MM-dd");
            _model.settings.mt4TesterEndDate = dtEnd.Value.ToString("yyyy-MM-dd");
            _model.settings.mt4TesterOptimisationType = ((ObjOptimisationType)cmbOptimisationType.SelectedItem!).id;
            _model.settings.mt4TesterCPUCores = (int)cmbCPUCores.SelectedItem!;
            _model.settings.mt4AccountBalance = (int)cmbAccountBalance.SelectedItem!;
            _model.settings.mt4Spread = (int)cmbSpread.SelectedItem!;
            _model.settings.mt4ModelType = ((ObjMT4ModelType)cmbModel.SelectedItem!).id;
            _model.settings.mt4HideMT4 = chkHideMT4.Checked;
            _model.settings.mt4RandomOrder = chkRandomOrder.Checked;
            _model.settings.mt4DiscardBadResults = chkDiscardBadResults.Checked;
            _model.settings.mt4TesterSort = (string)cmbResultsSort.SelectedItem!;
            // Rebinds the grid so a new sort choice takes effect at once.
            ShowResults();
        }

        private void btnInitialise_Click(object sender, EventArgs e)
        {
            // Stays disabled until InitialisationComplete re-enables it.
            btnInitialise.Enabled = false;
            lblProgress.Text = "INITIALISING MT4";
            // Subscribes before Initialise so the completion is not missed. The handler
            // unsubscribes itself, so repeated clicks do not stack handlers.
            _mt4Manager.OnInitialisationComplete += InitialisationComplete;
            _mt4Manager.Initialise();
        }

        private void InitialisationComplete()
        {
            _mt4Manager.OnInitialisationComplete -= InitialisationComplete;
            btnInitialise.Enabled = true;
            // The event carries no result, so success is read from the settings flag.
            lblProgress.Text = _model.settings.mt4TesterRequiresInitialisation ? "INITIALISATION FAILED" : "INITIALISED";
        }

        private void btnEASettings_Click(object sender, EventArgs e)
        {
            // The same check Start makes: both refuse while the flag still asks for
            // initialisation.
            if (_model.settings.mt4TesterRequiresInitialisation)
            {
                MessageBox.Show("Please initialise MT4 first.");
                return;
            }
            if (cmbExpertAdvisor.SelectedItem != null)
            {
                PopupWindowMT4Settings popup = new PopupWindowMT4Settings();
                // The popup gets the form's own manager instance.
                popup.SetupForm((string)cmbExpertAdvisor.SelectedItem, _mt4Manager);
                popup.ShowDialog();
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Also ignores the click while a run is in progress (_helper set).
            if (cmbExpertAdvisor.SelectedItem == null || cmbSymbol.SelectedItem == null || _helper != null)
            {
                return;
            }
            if (_model.settings.mt4TesterRequiresInitialisation)
            {
                MessageBox.Show("Please initialise MT4 first.");
                return;
            }
            // Empties the grid before the first progress event arrives.
            _results = new List<ObjMT4Result>();
            ShowResults();
            btnStart.Enabled = false;
            _helper = new HelperMT4Optimisation();
            _helper.OnProgress += HelperProgress;
            _helper.OnComplete += HelperComplete;
            _helper.Execute((string)cmbExpertAdvisor.SelectedItem, (ObjHistorySymbol)cmbSymbol.SelectedItem, TimeFrameTypes.FromName((string)cmbTimeFrame.SelectedItem!), dtStart.Value, dtEnd.Value);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _helper?.Stop();
        }

        private void HelperProgress(double progress, string text)
        {
            // Clamps before the cast because ProgressBar rejects values outside its range: 101.5
            // shows 100, and -2 shows 0.
            progressBar.Value = (int)Math.Max(0, Math.Min(100, progress));
            lblProgress.Text = text;
            // Rebinds only when the count changed, so progress events that bring no new results do
            // not redraw the grid.
            if (_helper!.results.Count != _results.Count)
            {
                lock (_helper._lock)
                {
                    // Takes the copy under the helper's _lock, and the grid is then fed from this
                    // copy, not the helper's own list.
                    _results = _helper.results.ToList();
                }
                ShowResults();
            }
        }

        private void HelperComplete()
        {
            // Each Start creates a new helper, so the old one's handlers are removed here.
            _helper!.OnProgress -= HelperProgress;
            _helper.OnComplete -= HelperComplete;
            _results = _helper.results.ToList();
            // Clearing the helper is what lets Start begin another run.
            _helper = null;
            ShowResults();
            // A run is called complete only if the last progress reached 100. A stop at 63 shows
            // the last progress text plus " STOPPED".
            lblProgress.Text += progressBar.Value == 100 ? " COMPLETE" : " STOPPED";
            btnStart.Enabled = true;
        }

        /// <summary>
        /// Shows the results, best first by the chosen figure; only their "Str" columns and the
        /// inputs (param).
        /// </summary>
        private void ShowResults()
        {
            // Finds the sort property by the stored name, case-insensitively, so "PROFIT" matches
            // a property named profit. A name with no such property leaves sort null, and GetValue
            // then throws.
            PropertyInfo sort = typeof(ObjMT4Result).GetProperty(_model.settings.mt4TesterSort, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)!;
            // The (double) cast unboxes, so the property must be a double; the largest value comes
            // first.
            grdResults.DataSource = _results.OrderByDescending(r => (double)sort.GetValue(r)).ToList();
            // The other columns are removed, not hidden: Mono's sideways scroll counts hidden
            // columns' widths, so it could not reach the last ones.
            for (int i = grdResults.Columns.Count - 1; i >= 0; i--)
            {
                if (!grdResults.Columns[i].DataPropertyName.EndsWith("Str") && grdResults.Columns[i].DataPropertyName != "param")
                {
                    grdResults.Columns.RemoveAt(i);
                    continue;
                }
                // For example, a column bound to profitStr is headed PROFIT.
                grdResults.Columns[i].HeaderText = grdResults.Columns[i].DataPropertyName.Replace("Str", "").ToUpper();
            }
            // The inputs next to the ID: Mono cannot scroll a last column wider than the space left
            // fully into view.
            grdResults.Columns["param"].DisplayIndex = 1;
        }

        /// <summary>The selected result: Mono selects a row by its header without making it current.</summary>
        private ObjMT4Result? SelectedResult()
        {
            // Null when no row is selected. MultiSelect is off, so there is at most one row.
            return grdResults.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault()?.DataBoundItem as ObjMT4Result;
        }

        private void grdResults_SelectionChanged(object? sender, EventArgs e)
        {
            ObjMT4Result? result = SelectedResult();
            // Expand is called before orders is read. With no selection, a null DataSource empties
            // the orders grid.
            result?.Expand();
            grdOrders.DataSource = result?.orders;
        }

        private void btnExportSet_Click(object sender, EventArgs e)
        {
            ObjMT4Result? result = SelectedResult();
            if (result != null)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Save .set";
                sfd.Filter = "MT4 settings (*.set)|*.set";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Expand is called here as well, before parameters is read, since a result may
                    // be exported without having been selected through the grid event.
                    result.Expand();
                    GeneralUtils.SaveSetFile(sfd.FileName, result.parameters);
                }
            }
            else
            {
                MessageBox.Show("Please select a result to export the .set file.");
            }
        }

        /// <summary>
        /// Builds the form in code: settings in three columns on a top-docked panel, one row of
        /// buttons, the progress bar, and a horizontal split with results above and orders below.
        /// Combo boxes and check boxes get Setting_Changed through their Add helpers, and the date
        /// pickers get it directly. The split is added before the panel so that the panel docks
        /// first and the Fill split takes only the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            settingsPanel = new Panel();
            resultsSplit = new SplitContainer();
            grdResults = new DataGridView();
            grdOrders = new DataGridView();
            progressBar = new ProgressBar();
            lblProgress = new Label();
            SuspendLayout();

            // Settings: three columns of label and control.
            AddLabel("Expert", 10, 10);
            cmbExpertAdvisor = AddComboBox(100, 10);
            AddLabel("Symbol", 10, 37);
            cmbSymbol = AddComboBox(100, 37);
            AddLabel("Time frame", 10, 64);
            cmbTimeFrame = AddComboBox(100, 64);
            AddLabel("Start", 10, 91);
            dtStart = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(100, 91), Size = new Size(200, 23) };
            dtStart.ValueChanged += Setting_Changed;
            AddLabel("End", 10, 118);
            dtEnd = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(100, 118), Size = new Size(200, 23) };
            dtEnd.ValueChanged += Setting_Changed;
            AddLabel("Optimisation", 320, 10);
            cmbOptimisationType = AddComboBox(420, 10);
            AddLabel("CPU cores", 320, 37);
            cmbCPUCores = AddComboBox(420, 37);
            AddLabel("Deposit", 320, 64);
            cmbAccountBalance = AddComboBox(420, 64);
            AddLabel("Spread", 320, 91);
            cmbSpread = AddComboBox(420, 91);
            AddLabel("Model", 320, 118);
            cmbModel = AddComboBox(420, 118);
            chkHideMT4 = AddCheckBox("Hide MT4", 10);
            chkRandomOrder = AddCheckBox("Random order", 37);
            chkDiscardBadResults = AddCheckBox("Discard bad results", 64);
            AddLabel("Sort results", 640, 91);
            cmbResultsSort = AddComboBox(740, 91);
            settingsPanel.Controls.AddRange(new Control[] { dtStart, dtEnd });

            btnInitialise = AddButton("Initialise", 10, btnInitialise_Click);
            btnEASettings = AddButton("EA Settings", 120, btnEASettings_Click);
            btnStart = AddButton("Start", 230, btnStart_Click);
            btnStop = AddButton("Stop", 340, btnStop_Click);
            btnExportSet = AddButton("Export .set", 450, btnExportSet_Click);

            progressBar.Location = new Point(10, 180);
            progressBar.Size = new Size(530, 23);
            lblProgress.Location = new Point(550, 183);
            lblProgress.Size = new Size(500, 20);
            settingsPanel.Controls.AddRange(new Control[] { progressBar, lblProgress });
            settingsPanel.Dock = DockStyle.Top;
            settingsPanel.Height = 212;

            grdResults.Dock = DockStyle.Fill;
            grdResults.ReadOnly = true;
            grdResults.AllowUserToAddRows = false;
            grdResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdResults.MultiSelect = false;
            grdResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            grdResults.SelectionChanged += grdResults_SelectionChanged;
            grdOrders.Dock = DockStyle.Fill;
            grdOrders.ReadOnly = true;
            grdOrders.AllowUserToAddRows = false;
            grdOrders.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            resultsSplit.Dock = DockStyle.Fill;
            resultsSplit.Orientation = Orientation.Horizontal;
            resultsSplit.Panel1.Controls.Add(grdResults);
            resultsSplit.Panel2.Controls.Add(grdOrders);

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1200, 800);
            Controls.Add(resultsSplit);
            Controls.Add(settingsPanel);
            Text = "Optimiser";
            ResumeLayout(false);
        }

        private void AddLabel(string text, int x, int y)
        {
            // Placed 3 pixels below the row's y so the text sits level with the 23-pixel control
            // beside it.
            settingsPanel.Controls.Add(new Label { Text = text, Location = new Point(x, y + 3), Size = new Size(90, 20) });
        }

        private ComboBox AddComboBox(int x, int y)
        {
            // DropDownList allows only list items, so each selection has the type the casts in
            // Setting_Changed expect.
            ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(x, y), Size = new Size(200, 23) };
            comboBox.SelectedIndexChanged += Setting_Changed;
            settingsPanel.Controls.Add(comboBox);
            return comboBox;
        }

        private CheckBox AddCheckBox(string text, int y)
        {
            // All check boxes sit in the third column at x 640.
            CheckBox checkBox = new CheckBox { Text = text, Location = new Point(640, y), Size = new Size(200, 23) };
            checkBox.CheckedChanged += Setting_Changed;
            settingsPanel.Controls.Add(checkBox);
            return checkBox;
        }

        private Button AddButton(string text, int x, EventHandler click)
        {
            // All buttons share one row at y 148, above the progress bar.
            Button button = new Button { Text = text, Location = new Point(x, 148), Size = new Size(100, 25) };
            button.Click += click;
            settingsPanel.Controls.Add(button);
            return button;
        }
    }
}
