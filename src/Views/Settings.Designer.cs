namespace DalraTra.Views
{
    partial class Settings
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            tableLayoutPanel1 = new TableLayoutPanel();
            groupBox2 = new GroupBox();
            btnSelectServer1 = new Button();
            txtMT4Server3 = new TextBox();
            label13 = new Label();
            txtMT4Password3 = new TextBox();
            label14 = new Label();
            txtMT4AccountNumber3 = new TextBox();
            label15 = new Label();
            txtMT4Server2 = new TextBox();
            label10 = new Label();
            txtMT4Password2 = new TextBox();
            label11 = new Label();
            txtMT4AccountNumber2 = new TextBox();
            label12 = new Label();
            txtMT4Server1 = new TextBox();
            label9 = new Label();
            txtMT4Password1 = new TextBox();
            label8 = new Label();
            txtMT4AccountNumber1 = new TextBox();
            label7 = new Label();
            groupBox1 = new GroupBox();
            label16 = new Label();
            chkOptimiserSkipDataUpdate = new CheckBox();
            btnSelectMT4 = new Button();
            txtCommission = new TextBox();
            label6 = new Label();
            label5 = new Label();
            cmbAccountCurrency = new ComboBox();
            label4 = new Label();
            cmbMT4 = new ComboBox();
            label3 = new Label();
            cmbGMT = new ComboBox();
            label2 = new Label();
            cmbDST = new ComboBox();
            txtDataFolder = new TextBox();
            label1 = new Label();
            btnSelectServer2 = new Button();
            btnSelectServer3 = new Button();
            tableLayoutPanel1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(groupBox2, 0, 0);
            tableLayoutPanel1.Controls.Add(groupBox1, 0, 0);
            tableLayoutPanel1.Location = new Point(15, 12);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(1893, 1056);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(btnSelectServer3);
            groupBox2.Controls.Add(btnSelectServer2);
            groupBox2.Controls.Add(btnSelectServer1);
            groupBox2.Controls.Add(txtMT4Server3);
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(txtMT4Password3);
            groupBox2.Controls.Add(label14);
            groupBox2.Controls.Add(txtMT4AccountNumber3);
            groupBox2.Controls.Add(label15);
            groupBox2.Controls.Add(txtMT4Server2);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(txtMT4Password2);
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(txtMT4AccountNumber2);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(txtMT4Server1);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(txtMT4Password1);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(txtMT4AccountNumber1);
            groupBox2.Controls.Add(label7);
            groupBox2.Location = new Point(949, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(941, 1050);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Application Settings";
            // 
            // btnSelectServer1
            // 
            btnSelectServer1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectServer1.Location = new Point(814, 125);
            btnSelectServer1.Name = "btnSelectServer1";
            btnSelectServer1.Size = new Size(121, 22);
            btnSelectServer1.TabIndex = 33;
            btnSelectServer1.Text = "Select Server IP & Port";
            btnSelectServer1.UseVisualStyleBackColor = true;
            btnSelectServer1.Click += btnSelectServer1_Click;
            // 
            // txtMT4Server3
            // 
            txtMT4Server3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Server3.Location = new Point(6, 363);
            txtMT4Server3.Name = "txtMT4Server3";
            txtMT4Server3.Size = new Size(802, 23);
            txtMT4Server3.TabIndex = 29;
            txtMT4Server3.Leave += txtMT4Server3_Leave;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(6, 347);
            label13.Name = "label13";
            label13.Size = new Size(113, 15);
            label13.TabIndex = 28;
            label13.Text = "MT4 Demo Server 3:";
            // 
            // txtMT4Password3
            // 
            txtMT4Password3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Password3.Location = new Point(6, 323);
            txtMT4Password3.Name = "txtMT4Password3";
            txtMT4Password3.Size = new Size(929, 23);
            txtMT4Password3.TabIndex = 27;
            txtMT4Password3.Leave += txtMT4Password3_Leave;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(6, 307);
            label14.Name = "label14";
            label14.Size = new Size(131, 15);
            label14.TabIndex = 26;
            label14.Text = "MT4 Demo Password 3:";
            // 
            // txtMT4AccountNumber3
            // 
            txtMT4AccountNumber3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4AccountNumber3.Location = new Point(6, 283);
            txtMT4AccountNumber3.Name = "txtMT4AccountNumber3";
            txtMT4AccountNumber3.Size = new Size(929, 23);
            txtMT4AccountNumber3.TabIndex = 25;
            txtMT4AccountNumber3.Leave += txtMT4AccountNumber3_Leave;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(6, 267);
            label15.Name = "label15";
            label15.Size = new Size(173, 15);
            label15.TabIndex = 24;
            label15.Text = "MT4 Demo Account Number 3:";
            // 
            // txtMT4Server2
            // 
            txtMT4Server2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Server2.Location = new Point(6, 243);
            txtMT4Server2.Name = "txtMT4Server2";
            txtMT4Server2.Size = new Size(802, 23);
            txtMT4Server2.TabIndex = 23;
            txtMT4Server2.Leave += txtMT4Server2_Leave;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(6, 227);
            label10.Name = "label10";
            label10.Size = new Size(113, 15);
            label10.TabIndex = 22;
            label10.Text = "MT4 Demo Server 2:";
            // 
            // txtMT4Password2
            // 
            txtMT4Password2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Password2.Location = new Point(6, 203);
            txtMT4Password2.Name = "txtMT4Password2";
            txtMT4Password2.Size = new Size(929, 23);
            txtMT4Password2.TabIndex = 21;
            txtMT4Password2.Leave += txtMT4Password2_Leave;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(6, 187);
            label11.Name = "label11";
            label11.Size = new Size(131, 15);
            label11.TabIndex = 20;
            label11.Text = "MT4 Demo Password 2:";
            // 
            // txtMT4AccountNumber2
            // 
            txtMT4AccountNumber2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4AccountNumber2.Location = new Point(6, 163);
            txtMT4AccountNumber2.Name = "txtMT4AccountNumber2";
            txtMT4AccountNumber2.Size = new Size(929, 23);
            txtMT4AccountNumber2.TabIndex = 19;
            txtMT4AccountNumber2.Leave += txtMT4AccountNumber2_Leave;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(6, 147);
            label12.Name = "label12";
            label12.Size = new Size(173, 15);
            label12.TabIndex = 18;
            label12.Text = "MT4 Demo Account Number 2:";
            // 
            // txtMT4Server1
            // 
            txtMT4Server1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Server1.Location = new Point(6, 123);
            txtMT4Server1.Name = "txtMT4Server1";
            txtMT4Server1.Size = new Size(802, 23);
            txtMT4Server1.TabIndex = 17;
            txtMT4Server1.Leave += txtMT4Server1_Leave;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(6, 107);
            label9.Name = "label9";
            label9.Size = new Size(113, 15);
            label9.TabIndex = 16;
            label9.Text = "MT4 Demo Server 1:";
            // 
            // txtMT4Password1
            // 
            txtMT4Password1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4Password1.Location = new Point(6, 83);
            txtMT4Password1.Name = "txtMT4Password1";
            txtMT4Password1.Size = new Size(929, 23);
            txtMT4Password1.TabIndex = 15;
            txtMT4Password1.Leave += txtMT4Password1_Leave;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(6, 67);
            label8.Name = "label8";
            label8.Size = new Size(131, 15);
            label8.TabIndex = 14;
            label8.Text = "MT4 Demo Password 1:";
            // 
            // txtMT4AccountNumber1
            // 
            txtMT4AccountNumber1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMT4AccountNumber1.Location = new Point(6, 43);
            txtMT4AccountNumber1.Name = "txtMT4AccountNumber1";
            txtMT4AccountNumber1.Size = new Size(929, 23);
            txtMT4AccountNumber1.TabIndex = 13;
            txtMT4AccountNumber1.Leave += txtMT4AccountNumber1_Leave;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(6, 27);
            label7.Name = "label7";
            label7.Size = new Size(173, 15);
            label7.TabIndex = 12;
            label7.Text = "MT4 Demo Account Number 1:";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(label16);
            groupBox1.Controls.Add(chkOptimiserSkipDataUpdate);
            groupBox1.Controls.Add(btnSelectMT4);
            groupBox1.Controls.Add(txtCommission);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(cmbAccountCurrency);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(cmbMT4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(cmbGMT);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(cmbDST);
            groupBox1.Controls.Add(txtDataFolder);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(940, 1050);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Application Settings";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(3, 273);
            label16.Name = "label16";
            label16.Size = new Size(155, 15);
            label16.TabIndex = 34;
            label16.Text = "Optimiser Skip Data Update:";
            // 
            // chkOptimiserSkipDataUpdate
            // 
            chkOptimiserSkipDataUpdate.AutoSize = true;
            chkOptimiserSkipDataUpdate.Location = new Point(8, 294);
            chkOptimiserSkipDataUpdate.Name = "chkOptimiserSkipDataUpdate";
            chkOptimiserSkipDataUpdate.Size = new Size(15, 14);
            chkOptimiserSkipDataUpdate.TabIndex = 33;
            chkOptimiserSkipDataUpdate.UseVisualStyleBackColor = true;
            chkOptimiserSkipDataUpdate.CheckedChanged += chkOptimiserSkipDataUpdate_CheckedChanged;
            // 
            // btnSelectMT4
            // 
            btnSelectMT4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectMT4.Location = new Point(859, 165);
            btnSelectMT4.Name = "btnSelectMT4";
            btnSelectMT4.Size = new Size(75, 22);
            btnSelectMT4.TabIndex = 32;
            btnSelectMT4.Text = "Select";
            btnSelectMT4.UseVisualStyleBackColor = true;
            btnSelectMT4.Click += btnSelectMT4_Click;
            // 
            // txtCommission
            // 
            txtCommission.Location = new Point(6, 247);
            txtCommission.Name = "txtCommission";
            txtCommission.Size = new Size(159, 23);
            txtCommission.TabIndex = 13;
            txtCommission.Leave += txtCommission_Leave;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(3, 232);
            label6.Name = "label6";
            label6.Size = new Size(165, 15);
            label6.TabIndex = 12;
            label6.Text = "Account Commission Per Lot:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(3, 190);
            label5.Name = "label5";
            label5.Size = new Size(106, 15);
            label5.TabIndex = 11;
            label5.Text = "Account Currency:";
            // 
            // cmbAccountCurrency
            // 
            cmbAccountCurrency.FormattingEnabled = true;
            cmbAccountCurrency.Location = new Point(6, 206);
            cmbAccountCurrency.Name = "cmbAccountCurrency";
            cmbAccountCurrency.Size = new Size(159, 23);
            cmbAccountCurrency.TabIndex = 10;
            cmbAccountCurrency.SelectedIndexChanged += cmbAccountCurrency_SelectedIndexChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 149);
            label4.Name = "label4";
            label4.Size = new Size(61, 15);
            label4.TabIndex = 9;
            label4.Text = "MT4 Path:";
            // 
            // cmbMT4
            // 
            cmbMT4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbMT4.FormattingEnabled = true;
            cmbMT4.Location = new Point(6, 165);
            cmbMT4.Name = "cmbMT4";
            cmbMT4.Size = new Size(847, 23);
            cmbMT4.TabIndex = 8;
            cmbMT4.SelectedIndexChanged += cmbMT4_SelectedIndexChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 108);
            label3.Name = "label3";
            label3.Size = new Size(71, 15);
            label3.TabIndex = 7;
            label3.Text = "GMT Offset:";
            // 
            // cmbGMT
            // 
            cmbGMT.FormattingEnabled = true;
            cmbGMT.Location = new Point(6, 124);
            cmbGMT.Name = "cmbGMT";
            cmbGMT.Size = new Size(159, 23);
            cmbGMT.TabIndex = 6;
            cmbGMT.SelectedIndexChanged += cmbGMT_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 67);
            label2.Name = "label2";
            label2.Size = new Size(127, 15);
            label2.TabIndex = 5;
            label2.Text = "Daylight Savings Time:";
            // 
            // cmbDST
            // 
            cmbDST.FormattingEnabled = true;
            cmbDST.Location = new Point(6, 83);
            cmbDST.Name = "cmbDST";
            cmbDST.Size = new Size(159, 23);
            cmbDST.TabIndex = 4;
            cmbDST.SelectedIndexChanged += cmbDST_SelectedIndexChanged;
            // 
            // txtDataFolder
            // 
            txtDataFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDataFolder.Location = new Point(6, 43);
            txtDataFolder.Name = "txtDataFolder";
            txtDataFolder.ReadOnly = true;
            txtDataFolder.Size = new Size(928, 23);
            txtDataFolder.TabIndex = 3;
            txtDataFolder.Click += txtDataFolder_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 27);
            label1.Name = "label1";
            label1.Size = new Size(70, 15);
            label1.TabIndex = 2;
            label1.Text = "Data Folder:";
            // 
            // btnSelectServer2
            // 
            btnSelectServer2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectServer2.Location = new Point(814, 244);
            btnSelectServer2.Name = "btnSelectServer2";
            btnSelectServer2.Size = new Size(121, 22);
            btnSelectServer2.TabIndex = 34;
            btnSelectServer2.Text = "Select Server IP & Port";
            btnSelectServer2.UseVisualStyleBackColor = true;
            btnSelectServer2.Click += btnSelectServer2_Click;
            // 
            // btnSelectServer3
            // 
            btnSelectServer3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectServer3.Location = new Point(814, 364);
            btnSelectServer3.Name = "btnSelectServer3";
            btnSelectServer3.Size = new Size(121, 22);
            btnSelectServer3.TabIndex = 35;
            btnSelectServer3.Text = "Select Server IP & Port";
            btnSelectServer3.UseVisualStyleBackColor = true;
            btnSelectServer3.Click += btnSelectServer3_Click;
            // 
            // Settings
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1920, 1080);
            ControlBox = false;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Settings";
            Text = "Strategy";
            tableLayoutPanel1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBox1;
        private TextBox txtDataFolder;
        private Label label1;
        private Label label3;
        private ComboBox cmbGMT;
        private Label label2;
        private ComboBox cmbDST;
        private Label label4;
        private ComboBox cmbMT4;
        private Label label5;
        private ComboBox cmbAccountCurrency;
        private TextBox txtCommission;
        private Label label6;
        private GroupBox groupBox2;
        private TextBox txtMT4Server2;
        private Label label10;
        private TextBox txtMT4Password2;
        private Label label11;
        private TextBox txtMT4AccountNumber2;
        private Label label12;
        private Label label9;
        private TextBox txtMT4Password1;
        private Label label8;
        private TextBox txtMT4AccountNumber1;
        private Label label7;
        private TextBox txtMT4Server3;
        private Label label13;
        private TextBox txtMT4Password3;
        private Label label14;
        private TextBox txtMT4AccountNumber3;
        private Label label15;
        private TextBox txtMT4Server1;
        private Button btnSelectMT4;
        private Label label16;
        private CheckBox chkOptimiserSkipDataUpdate;
        private Button btnSelectServer1;
        private Button btnSelectServer3;
        private Button btnSelectServer2;
    }
}
