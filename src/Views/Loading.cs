using System.ComponentModel;

namespace DalraTra.Views
{
    /// <summary>
    /// Shown while the model starts; its bar follows the model's loadedPercent until the main
    /// window closes it.
    /// </summary>
    public class Loading : Form
    {
        private IContainer? components = null;
        private Label lblLoading;
        private ProgressBar progressBar;
        private System.Windows.Forms.Timer timer;
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public Loading()
        {
            InitializeComponent();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            progressBar.Value = Math.Max(0, Math.Min(100, _model.loadedPercent));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            lblLoading = new Label();
            progressBar = new ProgressBar();
            timer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // lblLoading
            // 
            lblLoading.Location = new Point(12, 20);
            lblLoading.Size = new Size(376, 23);
            lblLoading.Text = "DalraTra is loading...";
            lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // progressBar
            // 
            progressBar.Location = new Point(12, 55);
            progressBar.Size = new Size(376, 23);
            // 
            // timer
            // 
            timer.Interval = 250;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            // 
            // Loading
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 100);
            Controls.Add(lblLoading);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "DalraTra";
            ResumeLayout(false);
        }
    }
}
