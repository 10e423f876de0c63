/*
 * Shows a start page with the fixed title DalraTra and the version from the shared Model
 * singleton, which the constructor sets once. Dispose also releases the component container.
 */
using System.ComponentModel;

namespace DalraTra.Views
{
    /// <summary>
    /// The Start tab: the product name and version.
    /// </summary>
    public class StartScreen : Form
    {
        private IContainer? components = null;
        private Label lblTitle;
        private Label lblVersion;
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public StartScreen()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + _model.version;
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
            lblTitle = new Label();
            lblVersion = new Label();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Bold);
            lblTitle.Location = new Point(20, 20);
            lblTitle.Size = new Size(600, 45);
            lblTitle.Text = "DalraTra";
            // 
            // lblVersion
            // 
            lblVersion.Location = new Point(24, 70);
            lblVersion.Size = new Size(600, 23);
            // 
            // StartScreen
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(lblTitle);
            Controls.Add(lblVersion);
            Text = "Start";
            ResumeLayout(false);
        }
    }
}
