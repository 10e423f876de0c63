using System.Reflection;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Views
{
    /// <summary>
    /// Loads MT4 strategy-tester reports, one HelperLoadMT4Report per file, and lists their
    /// recalculated results sorted by the mt4ReportSort setting; the selected result's orders show
    /// below.
    /// </summary>
    public class MT4Reports : Form
    {
        private Button btnLoad;
        private ProgressBar progressBar;
        private Label lblStatus;
        private DataGridView grdResults;
        private DataGridView grdOrders;
        private OpenFileDialog openFileDialog;
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();
        private List<ObjMT4Result> _results = new List<ObjMT4Result>();
        private Queue<string> _files = new Queue<string>();

        public MT4Reports()
        {
            InitializeComponent();
            string[] columns = { "symbolStr", "Symbol", "timeFrameStr", "Period", "initialBalanceStr", "Deposit", "profitStr", "Profit", "totalTradesStr", "Trades", "winPStr", "Win %", "drawDownStr", "Drawdown", "equityDrawDownStr", "Equity Drawdown", "qualityStr", "Quality", "sharpeRatioStr", "Sharpe", "avgMonthlyReturnStr", "Monthly %", "param", "Parameters" };
            for (int i = 0; i < columns.Length; i += 2)
            {
                grdResults.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = columns[i], HeaderText = columns[i + 1] });
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                bool idle = _files.Count == 0;
                foreach (string file in openFileDialog.FileNames)
                {
                    _files.Enqueue(file);
                }
                if (idle)
                {
                    LoadNext();
                }
            }
        }

        // One report at a time: two downloads of the same symbol's days would unpack into the
        // same folders at once.
        private void LoadNext()
        {
            HelperLoadMT4Report helper = new HelperLoadMT4Report();
            helper.OnProgress += LoadProgress;
            helper.OnComplete += () => LoadComplete(helper);
            helper.Execute(_files.Peek());
        }

        private void LoadProgress(double progress, string text)
        {
            progressBar.Value = (int)Math.Max(0, Math.Min(100, progress));
            lblStatus.Text = text;
        }

        private void LoadComplete(HelperLoadMT4Report helper)
        {
            _results.Add(helper.result);
            // The setting names a numeric property of the result, e.g. "QUALITY"; the best first.
            PropertyInfo sort = typeof(ObjMT4Result).GetProperty(_model.settings.mt4ReportSort, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            grdResults.DataSource = _results.OrderByDescending(r => Convert.ToDouble(sort.GetValue(r))).ToList();
            _files.Dequeue();
            if (_files.Count > 0)
            {
                LoadNext();
                return;
            }
            progressBar.Value = 100;
            lblStatus.Text = "LOADED";
        }

        private void grdResults_SelectionChanged(object sender, EventArgs e)
        {
            // Mono selects a row by its header without making it current.
            grdOrders.DataSource = (grdResults.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault()?.DataBoundItem as ObjMT4Result)?.orders;
        }

        private void InitializeComponent()
        {
            btnLoad = new Button();
            progressBar = new ProgressBar();
            lblStatus = new Label();
            grdResults = new DataGridView();
            grdOrders = new DataGridView();
            openFileDialog = new OpenFileDialog();
            SuspendLayout();
            // 
            // btnLoad
            // 
            btnLoad.Location = new Point(12, 12);
            btnLoad.Size = new Size(100, 25);
            btnLoad.Text = "Load";
            btnLoad.Click += new EventHandler(btnLoad_Click);
            // 
            // progressBar
            // 
            progressBar.Location = new Point(124, 12);
            progressBar.Size = new Size(300, 25);
            // 
            // lblStatus
            // 
            lblStatus.Location = new Point(436, 12);
            lblStatus.Size = new Size(300, 25);
            lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // grdResults
            // 
            grdResults.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grdResults.Location = new Point(12, 45);
            grdResults.Size = new Size(976, 300);
            grdResults.AutoGenerateColumns = false;
            grdResults.ReadOnly = true;
            grdResults.AllowUserToAddRows = false;
            grdResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdResults.MultiSelect = false;
            grdResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdResults.SelectionChanged += new EventHandler(grdResults_SelectionChanged);
            // 
            // grdOrders
            // 
            grdOrders.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdOrders.Location = new Point(12, 355);
            grdOrders.Size = new Size(976, 233);
            grdOrders.ReadOnly = true;
            grdOrders.AllowUserToAddRows = false;
            grdOrders.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "MT4 Reports (*.htm)|*.htm";
            openFileDialog.Multiselect = true;
            // 
            // MT4Reports
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1000, 600);
            Controls.Add(btnLoad);
            Controls.Add(progressBar);
            Controls.Add(lblStatus);
            Controls.Add(grdResults);
            Controls.Add(grdOrders);
            Text = "MT4 Reports";
            ResumeLayout(false);
        }
    }
}
