namespace DalraTra.PopupWindows
{
    partial class PopupWindowMT4Settings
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
            this.eaSettingsGrid = new System.Windows.Forms.DataGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.lblOptCount = new System.Windows.Forms.Label();
            this.btnExportSet = new System.Windows.Forms.Button();
            this.btnLoadSet = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.eaSettingsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // eaSettingsGrid
            // 
            this.eaSettingsGrid.AllowUserToAddRows = false;
            this.eaSettingsGrid.AllowUserToDeleteRows = false;
            this.eaSettingsGrid.AllowUserToResizeColumns = false;
            this.eaSettingsGrid.AllowUserToResizeRows = false;
            this.eaSettingsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eaSettingsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.eaSettingsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eaSettingsGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.eaSettingsGrid.Location = new System.Drawing.Point(12, 12);
            this.eaSettingsGrid.MultiSelect = false;
            this.eaSettingsGrid.Name = "eaSettingsGrid";
            this.eaSettingsGrid.RowHeadersVisible = false;
            this.eaSettingsGrid.Size = new System.Drawing.Size(940, 507);
            this.eaSettingsGrid.TabIndex = 2;
            this.eaSettingsGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.eaSettingsGrid_CellBeginEdit);
            this.eaSettingsGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.eaSettingsGrid_CellDoubleClick);
            this.eaSettingsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.eaSettingsGrid_CellEndEdit);
            this.eaSettingsGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.eaSettingsGrid_CellEnter);
            this.eaSettingsGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.eaSettingsGrid_CellFormatting);
            this.eaSettingsGrid.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.eaSettingsGrid_CellLeave);
            this.eaSettingsGrid.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.eaSettingsGrid_CellValuePushed);
            this.eaSettingsGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.eaSettingsGrid_DataError);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(847, 525);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(736, 525);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(105, 24);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoad.Location = new System.Drawing.Point(12, 525);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(105, 24);
            this.btnLoad.TabIndex = 10;
            this.btnLoad.Text = "Load From MT4";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // lblOptCount
            // 
            this.lblOptCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOptCount.AutoSize = true;
            this.lblOptCount.Location = new System.Drawing.Point(237, 531);
            this.lblOptCount.Name = "lblOptCount";
            this.lblOptCount.Size = new System.Drawing.Size(98, 13);
            this.lblOptCount.TabIndex = 11;
            this.lblOptCount.Text = "Optimisation Count:";
            // 
            // btnExportSet
            // 
            this.btnExportSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportSet.Location = new System.Drawing.Point(625, 525);
            this.btnExportSet.Name = "btnExportSet";
            this.btnExportSet.Size = new System.Drawing.Size(105, 24);
            this.btnExportSet.TabIndex = 12;
            this.btnExportSet.Text = "Export .set";
            this.btnExportSet.UseVisualStyleBackColor = true;
            this.btnExportSet.Click += new System.EventHandler(this.btnExportSet_Click);
            // 
            // btnLoadSet
            // 
            this.btnLoadSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoadSet.Location = new System.Drawing.Point(123, 525);
            this.btnLoadSet.Name = "btnLoadSet";
            this.btnLoadSet.Size = new System.Drawing.Size(105, 24);
            this.btnLoadSet.TabIndex = 13;
            this.btnLoadSet.Text = "Load .set file";
            this.btnLoadSet.UseVisualStyleBackColor = true;
            this.btnLoadSet.Click += new System.EventHandler(this.btnLoadSet_Click);
            // 
            // PopupWindowMT4Settings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(964, 561);
            this.Controls.Add(this.btnLoadSet);
            this.Controls.Add(this.btnExportSet);
            this.Controls.Add(this.lblOptCount);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.eaSettingsGrid);
            this.MinimumSize = new System.Drawing.Size(980, 600);
            this.Name = "PopupWindowMT4Settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MT4 Opitmisation Settings";
            ((System.ComponentModel.ISupportInitialize)(this.eaSettingsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView eaSettingsGrid;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Label lblOptCount;
        private System.Windows.Forms.Button btnExportSet;
        private System.Windows.Forms.Button btnLoadSet;
    }
}
