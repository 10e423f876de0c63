/*
 * Shows the state of the Python-backed AI system and lets the user shut down models or
 * reinitialise. When the form is shown and the shared model's licence allows AI trading, two
 * worker threads start. One polls the model manager's initialisation progress every 100 ms and
 * pushes it to a label and progress bar. The other refreshes the bound model list every 500 ms
 * until the shared exit flag is set. Both threads do their UI work through Invoke, and the
 * Reinitialise button stays disabled until progress reaches 100.
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.PythonModel;
using System.ComponentModel;

namespace DalraTra.Views
{
    public class NeuralNetworkTrading : Form
    {
        /// <summary>
        /// Shared singleton: its licence decides whether the threads start, and its exit flag ends
        /// the status loop.
        /// </summary>
        internal Model _model = Model.GetInstance();

        /// <summary>
        /// List positions from GetModelStatus are passed back to ShutdownModel as indices, so the
        /// bound list must keep the manager's order.
        /// </summary>
        private PythonModelManager _modelManager = new PythonModelManager();
        private Thread? _initThread;
        private bool _initialised = false;
        /// <summary>
        /// Written on the init thread and read by UpdateProgress through a synchronous Invoke, so
        /// each write happens before the read it feeds.
        /// </summary>
        private string _progressText = "";
        private int _progress = 0;
        Thread? _modelStatusThread;
        /// <summary>
        /// Bound as the list box's data source, so it is edited in place on the UI thread rather
        /// than replaced.
        /// </summary>
        BindingList<string> _modelStatus = new BindingList<string>();
        object _modelStatusLock = new object();

        public NeuralNetworkTrading()
        {
            InitializeComponent();
            // Bound before any status thread starts, so the first poll already shows in the list.
            aiModels.DataSource = _modelStatus;

            // The threads start on Shown, not in the constructor, so the window handle that Invoke
            // needs already exists.
            Shown += FormShown;
        }

        private void FormShown(object? sender, EventArgs e)
        {
            // Re-enabled only by UpdateProgress at 100; without a licence it stays disabled.
            btnReinitialise.Enabled = false;

            if (_model.license.Aitrading)
            {
                _initThread = new Thread(new ThreadStart(InitThread));
                _initThread.Start();

                _modelStatusThread = new Thread(new ThreadStart(ModelStatusThread));
                _modelStatusThread.Start();
            }
            else
            {
                string? message = "You do not have an active AI Trading licence, please purchase a AI Trading licence to unlock.";
                string? caption = "Licence Restriction";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, caption, buttons);
            }
        }

        /// <summary>
        /// Any exception from Invoke, such as after the form is disposed, is swallowed and polling
        /// carries on until the exit flag is set.
        /// </summary>
        private void ModelStatusThread()
        {
            while (!_model.exit)
            {
                try
                {
                    Invoke(new System.Action(() => { UpdateModelStatus(); }));
                }
                catch (Exception)
                {
                    // Ignore
                }

                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Runs on the UI thread and merges the manager's list into the bound one: it overwrites
        /// shared positions, appends extras and trims the surplus. For example, 3 shown entries and
        /// 2 returned gives two overwritten entries and the third removed.
        /// </summary>
        private void UpdateModelStatus()
        {
            List<string> models = _modelManager.GetModelStatus();

            lock (_modelStatusLock)
            {
                for (int i = 0; i < models.Count; i++)
                {
                    if (_modelStatus.Count < (i + 1))
                    {
                        _modelStatus.Add(models[i]);
                    }
                    else
                    {
                        _modelStatus[i] = models[i];
                    }
                }

                while (_modelStatus.Count > models.Count)
                {
                    _modelStatus.RemoveAt(_modelStatus.Count - 1);
                }

                // Repaints entries whose text was replaced at an unchanged position.
                aiModels.Refresh();
            }
        }

        /// <summary>
        /// Pushes progress to the UI only when the value changes, and stops once the manager
        /// reports an error or success. On error it shows the message from this worker thread and
        /// returns, leaving the bar and the button as they were.
        /// </summary>
        private void InitThread()
        {
            bool initPython = false;
            while (!initPython)
            {
                Thread.Sleep(100);

                int progress = _modelManager.Progress;
                if (_progress != progress)
                {
                    _progress = progress;
                    _progressText = "Initialising Python...";

                    // Invoke throws once the form is disposed; the progress then has no view to show.
                    try { Invoke(new System.Action(() => { UpdateProgress(); })); }
                    catch (InvalidOperationException) { }
                }

                if (_modelManager.InitialiseError || _modelManager.Initialised)
                {
                    initPython = true;
                }
            }

            if (_modelManager.InitialiseError)
            {
                string? message = _modelManager.InitialiseErrorMsg;
                string? caption = "Error";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, caption, buttons);

                return;
            }

            // Setting 100 makes UpdateProgress enable Reinitialise.
            _initialised = true;
            _progress = 100;
            _progressText = "Initialised";

            try { Invoke(new System.Action(() => { UpdateProgress(); })); }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// ProgressBar keeps its default range of 0 to 100 here, so _progress outside that range
        /// would throw on assignment.
        /// </summary>
        private void UpdateProgress()
        {
            lblProgress.Text = _progressText;
            progressBar1.Value = _progress;

            if (_progress == 100)
            {
                btnReinitialise.Enabled = true;
            }
        }

        private void btnShutdownModel_Click(object? sender, EventArgs e)
        {
            // -1 means nothing is selected, so the manager gets no index.
            if (aiModels.SelectedIndex != -1)
            {
                _modelManager.ShutdownModel(aiModels.SelectedIndex);
            }
        }

        private void aiModels_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (aiModels.SelectedIndex != -1)
            {
                txtModel.Text = aiModels.SelectedItem.ToString();
            }
            else
            {
                txtModel.Text = "";
            }
        }

        /// <summary>
        /// Refused while any model exists. Otherwise it restarts only if the manager reports it is
        /// initialised, resetting it and starting a fresh init thread after blocking the UI thread
        /// for 250 ms.
        /// </summary>
        private void btnReinitialise_Click(object? sender, EventArgs e)
        {
            if (_modelManager.HasModels())
            {
                string? message = "Please shutdown all models before reinitialising.";
                string? caption = "Error";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, caption, buttons);
            }
            else
            {
                if (_modelManager.Initialised)
                {
                    _modelManager.Reset();
                    Thread.Sleep(250);

                    _initThread = new Thread(new ThreadStart(InitThread));
                    _initThread.Start();
                }
            }
        }

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the list selection and both button click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox3 = new GroupBox();
            groupBox5 = new GroupBox();
            btnShutdownModel = new Button();
            txtModel = new TextBox();
            label6 = new Label();
            groupBox4 = new GroupBox();
            aiModels = new ListBox();
            lblProgress = new Label();
            progressBar1 = new ProgressBar();
            groupBox2 = new GroupBox();
            btnReinitialise = new Button();
            groupBox3.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox3
            // 
            groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox3.Controls.Add(groupBox5);
            groupBox3.Controls.Add(groupBox4);
            groupBox3.Controls.Add(lblProgress);
            groupBox3.Controls.Add(progressBar1);
            groupBox3.Location = new Point(12, 95);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(2687, 934);
            groupBox3.TabIndex = 3;
            groupBox3.TabStop = false;
            groupBox3.Text = "AI System Status";
            // 
            // groupBox5
            // 
            groupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox5.Controls.Add(btnShutdownModel);
            groupBox5.Controls.Add(txtModel);
            groupBox5.Controls.Add(label6);
            groupBox5.Location = new Point(409, 73);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(2272, 855);
            groupBox5.TabIndex = 15;
            groupBox5.TabStop = false;
            groupBox5.Text = "Info";
            // 
            // btnShutdownModel
            // 
            btnShutdownModel.Location = new Point(6, 64);
            btnShutdownModel.Name = "btnShutdownModel";
            btnShutdownModel.Size = new Size(105, 24);
            btnShutdownModel.TabIndex = 16;
            btnShutdownModel.Text = "Shutdown";
            btnShutdownModel.UseVisualStyleBackColor = true;
            btnShutdownModel.Click += btnShutdownModel_Click;
            // 
            // txtModel
            // 
            txtModel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtModel.Location = new Point(6, 35);
            txtModel.Name = "txtModel";
            txtModel.ReadOnly = true;
            txtModel.Size = new Size(2260, 23);
            txtModel.TabIndex = 15;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(6, 19);
            label6.Name = "label6";
            label6.Size = new Size(44, 15);
            label6.TabIndex = 14;
            label6.Text = "Model:";
            // 
            // groupBox4
            // 
            groupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            groupBox4.Controls.Add(aiModels);
            groupBox4.Location = new Point(10, 66);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(392, 855);
            groupBox4.TabIndex = 14;
            groupBox4.TabStop = false;
            groupBox4.Text = "AI Models";
            // 
            // aiModels
            // 
            aiModels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            aiModels.FormattingEnabled = true;
            aiModels.ItemHeight = 15;
            aiModels.Location = new Point(6, 14);
            aiModels.Name = "aiModels";
            aiModels.Size = new Size(371, 829);
            aiModels.TabIndex = 30;
            aiModels.SelectedIndexChanged += aiModels_SelectedIndexChanged;
            // 
            // lblProgress
            // 
            lblProgress.AutoSize = true;
            lblProgress.Location = new Point(7, 20);
            lblProgress.Name = "lblProgress";
            lblProgress.Size = new Size(55, 15);
            lblProgress.TabIndex = 11;
            lblProgress.Text = "Progress:";
            // 
            // progressBar1
            // 
            progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Location = new Point(10, 37);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(2670, 23);
            progressBar1.TabIndex = 0;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            groupBox2.Controls.Add(btnReinitialise);
            groupBox2.Location = new Point(2581, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(118, 77);
            groupBox2.TabIndex = 4;
            groupBox2.TabStop = false;
            groupBox2.Text = "Functions";
            // 
            // btnReinitialise
            // 
            btnReinitialise.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnReinitialise.Location = new Point(6, 15);
            btnReinitialise.Name = "btnReinitialise";
            btnReinitialise.Size = new Size(105, 24);
            btnReinitialise.TabIndex = 8;
            btnReinitialise.Text = "Reinitialise";
            btnReinitialise.UseVisualStyleBackColor = true;
            btnReinitialise.Click += btnReinitialise_Click;
            // 
            // NeuralNetworkTrading
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(2711, 1041);
            Controls.Add(groupBox2);
            Controls.Add(groupBox3);
            Name = "NeuralNetworkTrading";
            Text = "NeuralNetworkTrading";
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Left null in this form, so Dispose skips it.
        /// </summary>
        private IContainer? components = null;
        private Label label23;
        private ComboBox cmbEvoCnt;
        private Label label7;
        private CheckBox chkEvolution;
        private Label label21;
        private CheckBox chkDiscardBadResults;
        private Label label19;
        private CheckBox chkRandomOrder;
        private Label label17;
        private CheckBox chkMN1;
        private CheckBox chkW1;
        private CheckBox chkD1;
        private CheckBox chkH4;
        private CheckBox chkH1;
        private CheckBox chkM30;
        private CheckBox chkM15;
        private CheckBox chkM5;
        private CheckBox chkM1;
        private Label label15;
        private CheckBox chkHideMT4;
        private Label label11;
        private ComboBox cmbModel;
        private Label label13;
        private ComboBox cmbSpread;
        private Label label8;
        private ComboBox cmbAccountBalance;
        private Label lblCPUCores;
        private ComboBox cmbCPUCores;
        private Label label6;
        private ComboBox cmbOptimisationType;
        private Label label4;
        private ComboBox cmbExpertAdvisor;
        private Label label5;
        private DateTimePicker dtEnd;
        private Label label3;
        private ComboBox cmbTimeFrame;
        private Label label1;
        private DateTimePicker dtStart;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private ListBox aiModels;
        private ComboBox cmbResultsSort;
        private Button btnViewReport;
        private Button btnUpdateChart;
        private CheckBox chkAutoUpdateChart;
        private Button btnExportSet;
        private Label lblProgress;
        private ProgressBar progressBar1;
        private GroupBox groupBox2;
        private Button btnReinitialise;
        private GroupBox groupBox5;
        private Button btnShutdownModel;
        private TextBox txtModel;
    }
}
