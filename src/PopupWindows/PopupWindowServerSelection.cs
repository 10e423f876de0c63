using DalraTra.Classes.Helpers;

namespace DalraTra.PopupWindows
{
    /// <summary>
    /// Lists the servers the MT4 terminal at the MT4 path is connected to; GetValue gives the one
    /// selected, or "" when the window was closed without Select.
    /// </summary>
    public class PopupWindowServerSelection : Form
    {
        private Label lblStatus;
        private ListBox lstServers;
        private Button btnSelect;
        private HelperGetMT4Servers _helper = new HelperGetMT4Servers();
        private Classes.Model.Model _model = Classes.Model.Model.GetInstance();

        public PopupWindowServerSelection()
        {
            InitializeComponent();
        }

        public string GetValue()
        {
            return DialogResult == DialogResult.OK ? lstServers.Text : "";
        }

        private void PopupWindowServerSelection_Load(object sender, EventArgs e)
        {
            _helper.OnComplete += () => lstServers.Items.AddRange(_helper.GetServers().ToArray());
            _helper.Execute(_model.settings.mt4Path, lblStatus);
        }

        private void InitializeComponent()
        {
            lblStatus = new Label();
            lstServers = new ListBox();
            btnSelect = new Button();
            SuspendLayout();
            // 
            // lblStatus
            // 
            lblStatus.Location = new Point(12, 12);
            lblStatus.Size = new Size(360, 23);
            // 
            // lstServers
            // 
            lstServers.Location = new Point(12, 40);
            lstServers.Size = new Size(360, 134);
            // 
            // btnSelect
            // 
            btnSelect.DialogResult = DialogResult.OK;
            btnSelect.Location = new Point(297, 182);
            btnSelect.Size = new Size(75, 25);
            btnSelect.Text = "Select";
            // 
            // PopupWindowServerSelection
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 217);
            Controls.Add(lblStatus);
            Controls.Add(lstServers);
            Controls.Add(btnSelect);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Select Server IP & Port";
            Load += new EventHandler(PopupWindowServerSelection_Load);
            ResumeLayout(false);
        }
    }
}
