/*
 * A modal dialog for editing two text values, ErrorUnder and ErrorOver, which set how far below
 * and above the total of a constant-sum question an answer may be. The caller sets these
 * properties and AllowDecimals before showing the dialog. On Load, the values are copied into two
 * ScriptTextBox fields that are initialized against the project. On OK, Verify checks the two
 * boxes in order, and only if both pass does Save copy their text back into the properties. Cancel
 * closes the dialog without writing anything back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public class CbcConstantSumAdvancedSettingsForm: Form
    {
        private readonly ILighthouseProject _lighthouseProject;
        
        public string ErrorOver { get; set; } = "";

        public string ErrorUnder { get; set; } = "";

        public CbcConstantSumAdvancedSettingsForm(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            InitializeComponent();
        }

        public bool AllowDecimals { get; set; }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel and makes it the form's
            // CancelButton, so Escape closes the dialog the same way.
            DialogResult = DialogResult.Cancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // When Verify fails, DialogResult is not set, so the dialog stays open on the focused
            // box and the properties keep their earlier values.
            if (!Verify()) return;
            Save();
            DialogResult = DialogResult.OK;
        }

        private void Form_Initialize()
        {
            DialogResult = DialogResult.Cancel;
        }

        private void dlgCbcConstantSumAdvancedSettings_Load(object sender, EventArgs e)
        {
            // This runs at Load rather than in the constructor, so values assigned to ErrorUnder
            // and ErrorOver after construction are the ones shown.
            txtErrorUnder.Initialize(_lighthouseProject, false, false, false, false, false);
            txtErrorUnder.Text = ErrorUnder;

            txtErrorOver.Initialize(_lighthouseProject, false, false, false, false, false);
            txtErrorOver.Text = ErrorOver;
        }

        private void Save()
        {
            ErrorUnder = txtErrorUnder.Text;
            ErrorOver = txtErrorOver.Text;
        }

        private bool Verify()
        {
            // AllowDecimal is applied just before checking, overriding the designer's false, so
            // decimals are accepted only when AllowDecimals is true at the time OK is pressed.
            txtErrorUnder.AllowDecimal = AllowDecimals;
            if (!txtErrorUnder.VerifyGreaterThanOrEqual(lblErrorUnder.Text, 0))
            {
                txtErrorUnder.Focus();
                return false;
            }

            txtErrorOver.AllowDecimal = AllowDecimals;
            if (!txtErrorOver.VerifyGreaterThanOrEqual(lblErrorOver.Text, 0))
            {
                txtErrorOver.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// This private constructor leaves _lighthouseProject null, and it is the only path that
        /// fills the label array.
        /// </summary>
        private CbcConstantSumAdvancedSettingsForm()
        {
            InitializeComponent();
            InitializelblErrorRangeInstructions();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (!(components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;

        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private ScriptTextBox txtErrorOver;
        private ScriptTextBox txtErrorUnder;
        /// <summary>
        /// Holds the two instruction labels by index and is filled only by
        /// InitializelblErrorRangeInstructions.
        /// </summary>
        private Label[] lblErrorRangeInstructions = new Label[2];
        private System.Windows.Forms.Label _lblErrorRangeInstructions_0;
        private System.Windows.Forms.Label lblErrorUnder;
        private System.Windows.Forms.Label lblErrorOver;
        private System.Windows.Forms.Label _lblErrorRangeInstructions_1;
        private System.Windows.Forms.GroupBox fraErrorRange;

        [DebuggerStepThrough()]private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CbcConstantSumAdvancedSettingsForm));
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdOK = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            fraErrorRange = new System.Windows.Forms.GroupBox();
            txtErrorOver = new ScriptTextBox();
            txtErrorUnder = new ScriptTextBox();
            _lblErrorRangeInstructions_0 = new System.Windows.Forms.Label();
            lblErrorUnder = new System.Windows.Forms.Label();
            lblErrorOver = new System.Windows.Forms.Label();
            _lblErrorRangeInstructions_1 = new System.Windows.Forms.Label();
            fraErrorRange.SuspendLayout();
            SuspendLayout();
            // 
            // cmdOK
            // 
            cmdOK.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(208, 259);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 2;
            cmdOK.Text = "OK";
            cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(304, 259);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "Cancel";
            cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // fraErrorRange
            // 
            fraErrorRange.Controls.Add(txtErrorOver);
            fraErrorRange.Controls.Add(txtErrorUnder);
            fraErrorRange.Controls.Add(_lblErrorRangeInstructions_0);
            fraErrorRange.Controls.Add(lblErrorUnder);
            fraErrorRange.Controls.Add(lblErrorOver);
            fraErrorRange.Controls.Add(_lblErrorRangeInstructions_1);
            fraErrorRange.Location = new System.Drawing.Point(8, 8);
            fraErrorRange.Name = "fraErrorRange";
            fraErrorRange.Size = new System.Drawing.Size(385, 241);
            fraErrorRange.TabIndex = 0;
            fraErrorRange.TabStop = false;
            fraErrorRange.Text = "Allowable Input Range";
            // 
            // txtErrorOver
            // 
            txtErrorOver.AllowDecimal = false;
            txtErrorOver.AllowEmpty = false;
            txtErrorOver.AllowNegative = true;
            txtErrorOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtErrorOver.HtmlToolbar = false;
            txtErrorOver.Location = new System.Drawing.Point(208, 196);
            txtErrorOver.Name = "txtErrorOver";
            txtErrorOver.Numeric = false;
            txtErrorOver.Size = new System.Drawing.Size(161, 25);
            txtErrorOver.TabIndex = 6;
            // 
            // txtErrorUnder
            // 
            txtErrorUnder.AllowDecimal = false;
            txtErrorUnder.AllowEmpty = false;
            txtErrorUnder.AllowNegative = true;
            txtErrorUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtErrorUnder.HtmlToolbar = false;
            txtErrorUnder.Location = new System.Drawing.Point(208, 156);
            txtErrorUnder.Name = "txtErrorUnder";
            txtErrorUnder.Numeric = false;
            txtErrorUnder.Size = new System.Drawing.Size(161, 25);
            txtErrorUnder.TabIndex = 4;
            // 
            // _lblErrorRangeInstructions_0
            // 
            _lblErrorRangeInstructions_0.BackColor = System.Drawing.SystemColors.Control;
            _lblErrorRangeInstructions_0.Cursor = System.Windows.Forms.Cursors.Default;
            _lblErrorRangeInstructions_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblErrorRangeInstructions_0.ForeColor = System.Drawing.SystemColors.ControlText;
            _lblErrorRangeInstructions_0.Location = new System.Drawing.Point(16, 24);
            _lblErrorRangeInstructions_0.Name = "_lblErrorRangeInstructions_0";
            _lblErrorRangeInstructions_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _lblErrorRangeInstructions_0.Size = new System.Drawing.Size(353, 41);
            _lblErrorRangeInstructions_0.TabIndex = 1;
            _lblErrorRangeInstructions_0.Text = "If you would like to allow your respondents to enter values that add up to a value close to the Total value of the Constant Sum question but not the exact value you may specify the range below.";
            // 
            // lblErrorUnder
            // 
            lblErrorUnder.BackColor = System.Drawing.SystemColors.Control;
            lblErrorUnder.Cursor = System.Windows.Forms.Cursors.Default;
            lblErrorUnder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblErrorUnder.ForeColor = System.Drawing.SystemColors.ControlText;
            lblErrorUnder.Location = new System.Drawing.Point(12, 161);
            lblErrorUnder.Name = "lblErrorUnder";
            lblErrorUnder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblErrorUnder.Size = new System.Drawing.Size(193, 17);
            lblErrorUnder.TabIndex = 3;
            lblErrorUnder.Text = "Amount below the Total Value Allowable";
            lblErrorUnder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblErrorOver
            // 
            lblErrorOver.BackColor = System.Drawing.SystemColors.Control;
            lblErrorOver.Cursor = System.Windows.Forms.Cursors.Default;
            lblErrorOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblErrorOver.ForeColor = System.Drawing.SystemColors.ControlText;
            lblErrorOver.Location = new System.Drawing.Point(12, 201);
            lblErrorOver.Name = "lblErrorOver";
            lblErrorOver.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblErrorOver.Size = new System.Drawing.Size(193, 17);
            lblErrorOver.TabIndex = 5;
            lblErrorOver.Text = "Amount above the Total Value Allowable";
            lblErrorOver.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblErrorRangeInstructions_1
            // 
            _lblErrorRangeInstructions_1.BackColor = System.Drawing.SystemColors.Control;
            _lblErrorRangeInstructions_1.Cursor = System.Windows.Forms.Cursors.Default;
            _lblErrorRangeInstructions_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblErrorRangeInstructions_1.ForeColor = System.Drawing.SystemColors.ControlText;
            _lblErrorRangeInstructions_1.Location = new System.Drawing.Point(16, 72);
            _lblErrorRangeInstructions_1.Name = "_lblErrorRangeInstructions_1";
            _lblErrorRangeInstructions_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _lblErrorRangeInstructions_1.Size = new System.Drawing.Size(353, 81);
            _lblErrorRangeInstructions_1.TabIndex = 2;
            _lblErrorRangeInstructions_1.Text = resources.GetString("_lblErrorRangeInstructions_1.Text");
            // 
            // CbcConstantSumAdvancedSettingsForm
            // 
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(401, 292);
            ControlBox = false;
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            Controls.Add(fraErrorRange);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgCbcConstantSumAdvancedSettings";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "CBC Constant Sum Advanced Settings";
            Load += dlgCbcConstantSumAdvancedSettings_Load;
            fraErrorRange.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void InitializelblErrorRangeInstructions()
        {
            // Index 0 is the short instruction label at the top of the group, and index 1 is the
            // longer one whose text comes from resources.
            lblErrorRangeInstructions[0] = _lblErrorRangeInstructions_0;
            lblErrorRangeInstructions[1] = _lblErrorRangeInstructions_1;
        }
    }
}
