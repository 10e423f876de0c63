/*
 * Lets the user edit a copy of a calc object: its type, name, input buffer and a grid of its
 * properties. Save marks the edit, and the caller reads calc and doUpdate after the form closes.
 * SetupForm must run first. It fills the combo boxes and binds the grid, then sets _initialised so
 * the change handlers start writing into the copy. Grid styling waits for a one-shot 250 ms timer,
 * whose callback is sent to the model window's thread before CompleteSetupGrid runs. The same
 * deferred path runs again whenever a type change calls SetupGrid.
 */
using DalraTra.Classes.ValueObjects;
using System;
using System.ComponentModel;
using DalraTra.Classes.Model;
using DalraTra.Classes.Contants;
using System.Windows.Forms;

namespace DalraTra.PopupWindows
{
    #region Class

    public class PopupWindowStrategyEditCalc : Form
    {
        #region Constructor

        public PopupWindowStrategyEditCalc()
        {
            InitializeComponent();
            // Delay in milliseconds between binding the grid and styling its columns in
            // CompleteSetupGrid.
            _delay.Interval = 250;
        }

        #endregion

        #region Public

        /// <summary>
        /// Works on a clone, so Cancel leaves the caller's object unchanged. Handlers fired while
        /// data sources are assigned here do nothing, because _initialised is only set at the end.
        /// </summary>
        public void SetupForm(ObjCalc calc)
        {
            _calc = calc.Clone();

            _bindingSourceTypes.DataSource = CalcTypes.types;

            cmbType.DataSource = null;
            cmbType.DataSource = _bindingSourceTypes;
            cmbType.ValueMember = "label";

            cmbType.SelectedItem = CalcTypes.GetFromID(_calc.type);

            txtName.Text = _calc.name;

            // setup input buffer on communal indicators which dont specify their own
            for (int i = 0; i < 4; i++)
            {
                // Offers buffers 0 to 3. Each item equals its position, so
                // cmbInputBuffer_SelectedIndexChanged can store SelectedIndex directly.
                _bindingSourceInputBuffers.Add(i);
            }

            cmbInputBuffer.DataSource = _bindingSourceInputBuffers;
            cmbInputBuffer.SelectedItem = _calc.inputBuffer;

            // setup selected strategy properties
            _bindingSourceSettings.DataSource = _calc.properties;

            gridSettings.DataSource = null;
            gridSettings.DataSource = _bindingSourceSettings;
            // Column and cell changes are left to the timer rather than applied right after
            // binding.
            SetupGrid();

            _initialised = true;
        }

        /// <summary>
        /// Returns the working copy, which also holds edits made before Cancel; doUpdate tells the
        /// caller whether to use it.
        /// </summary>
        public ObjCalc calc
        {
            get
            {
                return _calc;
            }
        }

        public bool doUpdate
        {
            get
            {
                return _doUpdate;
            }
        }

        #endregion

        #region Private 

        private void SetupGrid()
        {
            _delay.Elapsed += OnDelayComplete;
            // AutoReset is true, but OnDelayComplete disables the timer and unhooks itself on its
            // first tick, so each SetupGrid call styles the grid once.
            _delay.AutoReset = true;
            _delay.Enabled = true;
        }

        /// <summary>
        /// No synchronizing object is set, so this runs on a timer thread and the grid work goes
        /// through Invoke on the model's window. It is skipped when that window is gone or
        /// disposed, or the model is exiting.
        /// </summary>
        private void OnDelayComplete(Object source, System.Timers.ElapsedEventArgs e)
        {
            _delay.Enabled = false;
            _delay.Elapsed -= OnDelayComplete;

            if (_model.window != null && !_model.window.IsDisposed && !_model.exit)
            {
                if (_model.window.InvokeRequired == true)
                {
                    _model.window.Invoke(new Action(() =>
                    {
                        CompleteSetupGrid();
                    }));
                }
                else
                {
                    CompleteSetupGrid();
                }
            }
        }

        private void CompleteSetupGrid()
        {
            // Toggling ReadOnly and ending on false leaves the grid editable before the per-column
            // settings below decide which columns accept input.
            gridSettings.ReadOnly = true;
            gridSettings.ReadOnly = false;
            gridSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            gridSettings.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            for (int i = 0; i < gridSettings.Columns.Count; i++)
            {
                // Headers default to the upper-cased bound property name, e.g. a column bound to
                // "value" shows "VALUE". Only the value column stays editable, and type and id are
                // hidden.
                gridSettings.Columns[i].HeaderText = gridSettings.Columns[i].DataPropertyName.ToUpper();

                switch (gridSettings.Columns[i].DataPropertyName)
                {
                    case "type":
                        gridSettings.Columns[i].Visible = false;
                        break;
                    case "name":
                        gridSettings.Columns[i].HeaderText = "NAME";
                        gridSettings.Columns[i].ReadOnly = true;
                        break;
                    case "value":
                        gridSettings.Columns[i].ReadOnly = false;
                        break;
                    case "id":
                        gridSettings.Columns[i].Visible = false;
                        break;
                    default:
                        gridSettings.Columns[i].ReadOnly = true;
                        break;
                }
            }

            // input fields need to be comboboxes
            for (int i = 0; i < _calc.properties.Count; i++)
            {
                // Grid rows follow _calc.properties by index, so row i shows property i. MA_MODE
                // rows get a drop-down of CalcMAModes.types in cell 3, which is taken here as the
                // value column.
                if (_calc.properties[i].type == "MA_MODE")
                {
                    DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
                    // The value is read before the cell is replaced so it can be written back into
                    // the new combo cell.
                    object stored = _calc.properties[i].value;

                    gridSettings.Rows[i].Cells[3] = comboCell;                    
                    comboCell.DataSource = null;
                    comboCell.DataSource = CalcMAModes.types;

                    gridSettings.Rows[i].Cells[3].Value = stored;                   
                }
            } 
        }

        /// <summary>
        /// Acts only when the type id really changes. SetType is then called with the new id, and
        /// SetupGrid re-arms the timer so the grid is styled again.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                ObjCalcType type = (ObjCalcType)cmbType.SelectedItem;
                if (type != null)
                {
                    bool typeChanged = false;
                    if (_calc.type != type.id)
                    {
                        typeChanged = true;
                    }

                    _calc.type = type.id;
                    if (typeChanged == true)
                    {
                        _calc.SetType(_calc.type);
                        SetupGrid();
                    }
                }
            }
        }

        /// <summary>
        /// The name is copied into the working copy only when the text box loses focus.
        /// </summary>
        private void txtName_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _calc.name = txtName.Text;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The caller checks doUpdate after the form closes to decide whether to take calc.
            _doUpdate = true;
            Close();
        }

        private void cmbInputBuffer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _calc.inputBuffer = cmbInputBuffer.SelectedIndex;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Working copy made in SetupForm; every handler edits this object, not the one passed in.
        /// </summary>
        private DalraTra.Classes.ValueObjects.ObjCalc _calc;
        private Model _model = Model.GetInstance();
        private BindingSource _bindingSourceTypes = new BindingSource();
        private BindingSource _bindingSourceSettings = new BindingSource();
        private BindingSource _bindingSourceInputBuffers = new BindingSource(); 
        /// <summary>
        /// False until SetupForm finishes; every change handler checks it before writing.
        /// </summary>
        private bool _initialised;
        private bool _doUpdate;
        private System.Timers.Timer _delay = new System.Timers.Timer();

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The timer is disposed together with the form.
                _delay.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        #region Private

        #region InitializeComponent

        private void InitializeComponent()
        {
            btnCancel = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            cmbType = new System.Windows.Forms.ComboBox();
            gridSettings = new System.Windows.Forms.DataGridView();
            label2 = new System.Windows.Forms.Label();
            cmbInputBuffer = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)gridSettings).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.Location = new System.Drawing.Point(260, 337);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(105, 24);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSave.Location = new System.Drawing.Point(149, 337);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(105, 24);
            btnSave.TabIndex = 9;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 153);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(57, 13);
            label3.TabIndex = 14;
            label3.Text = "Properties:";
            // 
            // txtName
            // 
            txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtName.Location = new System.Drawing.Point(12, 29);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(353, 20);
            txtName.TabIndex = 16;
            txtName.Leave += txtName_Leave;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(12, 13);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(38, 13);
            label6.TabIndex = 15;
            label6.Text = "Name:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(14, 58);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(34, 13);
            label1.TabIndex = 18;
            label1.Text = "Type:";
            // 
            // cmbType
            // 
            cmbType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbType.FormattingEnabled = true;
            cmbType.Location = new System.Drawing.Point(12, 74);
            cmbType.Name = "cmbType";
            cmbType.Size = new System.Drawing.Size(353, 21);
            cmbType.TabIndex = 17;
            cmbType.SelectedIndexChanged += cmbType_SelectedIndexChanged;
            // 
            // gridSettings
            // 
            gridSettings.AllowUserToAddRows = false;
            gridSettings.AllowUserToDeleteRows = false;
            gridSettings.AllowUserToResizeColumns = false;
            gridSettings.AllowUserToResizeRows = false;
            gridSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridSettings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            gridSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridSettings.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            gridSettings.Location = new System.Drawing.Point(12, 169);
            gridSettings.MultiSelect = false;
            gridSettings.Name = "gridSettings";
            gridSettings.RowHeadersVisible = false;
            gridSettings.Size = new System.Drawing.Size(353, 162);
            gridSettings.TabIndex = 19;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(14, 103);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 13);
            label2.TabIndex = 21;
            label2.Text = "Input Buffer:";
            // 
            // cmbInputBuffer
            // 
            cmbInputBuffer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbInputBuffer.FormattingEnabled = true;
            cmbInputBuffer.Location = new System.Drawing.Point(12, 119);
            cmbInputBuffer.Name = "cmbInputBuffer";
            cmbInputBuffer.Size = new System.Drawing.Size(353, 21);
            cmbInputBuffer.TabIndex = 20;
            cmbInputBuffer.SelectedIndexChanged += cmbInputBuffer_SelectedIndexChanged;
            // 
            // PopupWindowStrategyEditCalc
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(377, 373);
            Controls.Add(label2);
            Controls.Add(cmbInputBuffer);
            Controls.Add(gridSettings);
            Controls.Add(label1);
            Controls.Add(cmbType);
            Controls.Add(txtName);
            Controls.Add(label6);
            Controls.Add(label3);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MinimumSize = new System.Drawing.Size(393, 337);
            Name = "PopupWindowStrategyEditCalc";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Edit Strategy Calc";
            ((System.ComponentModel.ISupportInitialize)gridSettings).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Children

        private Button btnCancel;
        private Button btnSave;
        private Label label3;
        private TextBox txtName;
        private Label label6;
        private Label label1;
        private ComboBox cmbType;
        private DataGridView gridSettings;
        private Label label2;
        private ComboBox cmbInputBuffer;

        #endregion

        #region Components

        private IContainer components;

        #endregion

        #endregion

        #endregion
    }

    #endregion
}
