namespace DalraTra.PopupWindows
{
    /// <summary>
    /// The product name and the running version.
    /// </summary>
    public class PopupWindowAbout : Form
    {
        private Label lblAbout;
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public PopupWindowAbout()
        {
            InitializeComponent();
            lblAbout.Text = "DalraTra\nVersion " + _model.version;
        }

        private void InitializeComponent()
        {
            lblAbout = new Label();
            SuspendLayout();
            // 
            // lblAbout
            // 
            lblAbout.Location = new Point(12, 12);
            lblAbout.Size = new Size(276, 46);
            // 
            // PopupWindowAbout
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(300, 70);
            Controls.Add(lblAbout);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "About";
            ResumeLayout(false);
        }
    }
}
