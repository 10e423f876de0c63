namespace DalraTra.PopupWindows
{
    /// <summary>
    /// Takes the licence e-mail and key and activates them through the model's LicenseManager.
    /// </summary>
    public class PopupWindowLicense : Form
    {
        private Label lblEmail;
        private Label lblKey;
        private Label lblResult;
        private TextBox txtEmail;
        private TextBox txtKey;
        private Button btnActivate;
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public PopupWindowLicense()
        {
            InitializeComponent();
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            _model.license.Activate(txtEmail.Text, txtKey.Text);
            lblResult.Text = _model.license.identifier.Length == 36 ? "Licence activated." : "Licence refused.";
        }

        private void InitializeComponent()
        {
            lblEmail = new Label();
            lblKey = new Label();
            lblResult = new Label();
            txtEmail = new TextBox();
            txtKey = new TextBox();
            btnActivate = new Button();
            SuspendLayout();
            // 
            // lblEmail
            // 
            lblEmail.Location = new Point(12, 15);
            lblEmail.Size = new Size(60, 23);
            lblEmail.Text = "E-mail";
            // 
            // txtEmail
            // 
            txtEmail.Location = new Point(80, 12);
            txtEmail.Size = new Size(300, 23);
            // 
            // lblKey
            // 
            lblKey.Location = new Point(12, 45);
            lblKey.Size = new Size(60, 23);
            lblKey.Text = "Key";
            // 
            // txtKey
            // 
            txtKey.Location = new Point(80, 42);
            txtKey.Size = new Size(300, 23);
            // 
            // btnActivate
            // 
            btnActivate.Location = new Point(80, 75);
            btnActivate.Size = new Size(100, 25);
            btnActivate.Text = "Activate";
            btnActivate.Click += new EventHandler(btnActivate_Click);
            // 
            // lblResult
            // 
            lblResult.Location = new Point(190, 79);
            lblResult.Size = new Size(190, 23);
            // 
            // PopupWindowLicense
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 115);
            Controls.Add(lblEmail);
            Controls.Add(txtEmail);
            Controls.Add(lblKey);
            Controls.Add(txtKey);
            Controls.Add(btnActivate);
            Controls.Add(lblResult);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "License";
            ResumeLayout(false);
        }
    }
}
