/*
 * Lets the user edit a copy of a strategy input: its name, type, time frame and price type. Save
 * sets doUpdate, and the caller reads input back after closing. SetupForm must run first. It fills
 * the lists, selects the stored values and then sets _initialised so change handlers write into
 * the copy. The type decides the time-frame list. TIME uses named frames that
 * TimeFrameTypes.FromName maps back to a stored value, while TICK and RENKO list plain integers
 * that are stored as they are. Only TIME enables the price-type box.
 */
using DalraTra.Classes.ValueObjects;
using System;
using System.ComponentModel;
using DalraTra.Classes.Model;
using System.Windows.Forms;
using DalraTra.Classes.Contants;

namespace DalraTra.PopupWindows
{
    #region Class

    public class PopupWindowStrategyEditInput : Form
    {
        #region Constructor

        public PopupWindowStrategyEditInput()
        {
            InitializeComponent();
        }

        #endregion

        #region Public

        /// <summary>
        /// Works on a clone, so Cancel leaves the caller's input unchanged.
        /// </summary>
        public void SetupForm(ObjStrategyInput input)
        {
            _input = input.Clone();

            _bindingSourceTypes.DataSource = StrategyInputTypes.types;

            cmbType.DataSource = null;
            cmbType.DataSource = _bindingSourceTypes;
            cmbType.ValueMember = "label";

            cmbType.SelectedItem = StrategyInputTypes.GetFromID(_input.type);

            // price types
            _bindingSourcePriceTypes.DataSource = StrategyInputPriceTypes.types;

            cmbPriceType.DataSource = null;
            cmbPriceType.DataSource = _bindingSourcePriceTypes;
            cmbPriceType.ValueMember = "label";

            cmbPriceType.SelectedItem = StrategyInputPriceTypes.GetFromID(_input.priceType);

            // Price type is editable only for TIME inputs; cmbType_SelectedIndexChanged applies
            // the same rule when the type changes.
            if (_input.type != "TIME")
            {
                cmbPriceType.Enabled = false;
            }
            else
            {
                cmbPriceType.Enabled = true;
            }

            txtName.Text = _input.name;

            // Bound before filling, since PopulateTimeFrames writes into this binding source for
            // whichever type _input holds.
            cmbTimeFrame.DataSource = _bindingSourceTimeFrames;
            PopulateTimeFrames();

            // For TIME, the stored value goes through FromIdx to find the shown item. Other types
            // store the listed integer itself, so it is selected directly.
            if (_input.type == "TIME")
            {
                cmbTimeFrame.SelectedItem = TimeFrameTypes.FromIdx(_input.timeFrame);
            }
            else
            {
                cmbTimeFrame.SelectedItem = _input.timeFrame;
            }

            _initialised = true;
        }

        /// <summary>
        /// Rebuilds the time-frame list from _input.type, so the type must be set before calling.
        /// TICK gives 1, then 5 to 200 in steps of 5 (40 items), then 300 to 4000 in steps of 100
        /// (38 items), 79 in all. RENKO gives the 40 items from 5 to 200. Any other type leaves the
        /// list empty.
        /// </summary>
        private void PopulateTimeFrames()
        {
            _bindingSourceTimeFrames.Clear();

            switch (_input.type)
            {
                case "TIME":
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M1));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M5));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M15));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.M30));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.H1));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.H4));
                    _bindingSourceTimeFrames.Add(TimeFrameTypes.FromIdx(TimeFrameTypes.D1));
                    break;
                case "TICK":
                    _bindingSourceTimeFrames.Add(1);
                    for (int i = 5; i <= 200; i += 5)
                    {
                        _bindingSourceTimeFrames.Add(i);
                    }
                    for (int i = 300; i <= 4000; i += 100)
                    {
                        _bindingSourceTimeFrames.Add(i);
                    }
                    break;
                case "RENKO":
                    for (int i = 5; i <= 200; i += 5)
                    {
                        _bindingSourceTimeFrames.Add(i);
                    }
                    break;
                default:
                    break;
            }
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                ObjStrategyInputType type = (ObjStrategyInputType)cmbType.SelectedItem;
                if (type != null)
                {
                    bool typeChanged = false;
                    if (_input.type != type.id)
                    {
                        typeChanged = true;
                    }

                    // Stored before PopulateTimeFrames and the index reset. Both the list contents
                    // and the time-frame handler's choice between FromName and an integer cast
                    // read _input.type.
                    _input.type = type.id;

                    if (_input.type != "TIME")
                    {
                        cmbPriceType.Enabled = false;
                    }
                    else
                    {
                        cmbPriceType.Enabled = true;
                    }

                    if (typeChanged == true)
                    {
                        PopulateTimeFrames();
                        // Selects the first entry, e.g. 1 for TICK or 5 for RENKO, which raises
                        // cmbTimeFrame_SelectedIndexChanged and stores it in _input.
                        cmbTimeFrame.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// TIME items are names converted back through FromName; items for other types are integers
        /// cast directly.
        /// </summary>
        private void cmbTimeFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                if (_input.type == "TIME")
                {
                    if (cmbTimeFrame.SelectedItem != null)
                    {
                        _input.timeFrame = TimeFrameTypes.FromName((string)cmbTimeFrame.SelectedItem);
                    }
                }
                else
                {
                    if (cmbTimeFrame.SelectedItem != null)
                    {
                        _input.timeFrame = (int)cmbTimeFrame.SelectedItem;
                    }
                    else
                    {
                        // With no selection, a non-TIME input falls back to a time frame of 1.
                        _input.timeFrame = 1; // using tick "1"
                    }
                }
            }
        }

        /// <summary>
        /// The name is copied only when the text box loses focus.
        /// </summary>
        private void txtName_Leave(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                _input.name = txtName.Text;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The caller reads doUpdate after the form closes to decide whether to keep input.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            _doUpdate = true;
            Close();
        }

        /// <summary>
        /// Stores the chosen price type id; the box itself is enabled only for TIME inputs.
        /// </summary>
        private void cmbPriceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initialised == true)
            {
                ObjStrategyInputPriceType type = (ObjStrategyInputPriceType)cmbPriceType.SelectedItem;
                if (type != null)
                {
                    _input.priceType = type.id;
                }
            }
        }

        #endregion 

        #region Fields

        private ObjStrategyInput _input;
        private Model _model = Model.GetInstance();
        private BindingSource _bindingSourceTimeFrames = new BindingSource();
        private BindingSource _bindingSourceTypes = new BindingSource();
        private BindingSource _bindingSourcePriceTypes = new BindingSource();
        /// <summary>
        /// False until SetupForm finishes, so selections made while the combos are filled are not
        /// written into _input.
        /// </summary>
        private bool _initialised;
        private bool _doUpdate;

        #endregion
 
        #region Getters

        /// <summary>
        /// Returns the working copy, which also holds edits made before Cancel; doUpdate tells the
        /// caller whether to use it.
        /// </summary>
        public ObjStrategyInput input
        {
            get
            {
                return _input;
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

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            cmbTimeFrame = new System.Windows.Forms.ComboBox();
            txtName = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            cmbType = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            cmbPriceType = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.Location = new System.Drawing.Point(260, 262);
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
            btnSave.Location = new System.Drawing.Point(149, 262);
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
            label3.Location = new System.Drawing.Point(14, 107);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(65, 13);
            label3.TabIndex = 14;
            label3.Text = "Time Frame:";
            // 
            // cmbTimeFrame
            // 
            cmbTimeFrame.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbTimeFrame.FormattingEnabled = true;
            cmbTimeFrame.Location = new System.Drawing.Point(12, 123);
            cmbTimeFrame.Name = "cmbTimeFrame";
            cmbTimeFrame.Size = new System.Drawing.Size(353, 21);
            cmbTimeFrame.TabIndex = 13;
            cmbTimeFrame.SelectedIndexChanged += cmbTimeFrame_SelectedIndexChanged;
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
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(14, 157);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(61, 13);
            label2.TabIndex = 20;
            label2.Text = "Price Type:";
            // 
            // cmbPriceType
            // 
            cmbPriceType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmbPriceType.FormattingEnabled = true;
            cmbPriceType.Location = new System.Drawing.Point(12, 173);
            cmbPriceType.Name = "cmbPriceType";
            cmbPriceType.Size = new System.Drawing.Size(353, 21);
            cmbPriceType.TabIndex = 19;
            cmbPriceType.SelectedIndexChanged += cmbPriceType_SelectedIndexChanged;
            // 
            // PopupWindowStrategyEditInput
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(377, 298);
            Controls.Add(label2);
            Controls.Add(cmbPriceType);
            Controls.Add(label1);
            Controls.Add(cmbType);
            Controls.Add(txtName);
            Controls.Add(label6);
            Controls.Add(label3);
            Controls.Add(cmbTimeFrame);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MinimumSize = new System.Drawing.Size(393, 337);
            Name = "PopupWindowStrategyEditInput";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Edit Strategy Input";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Children

        private Button btnCancel;
        private Button btnSave;
        private Label label3;
        private ComboBox cmbTimeFrame;
        private TextBox txtName;
        private Label label6;
        private Label label1;
        private ComboBox cmbType;
        private Label label2;
        private ComboBox cmbPriceType;

        #endregion

        #region Components

        private IContainer components;

        #endregion

        #endregion

        #endregion
    }

    #endregion
}
