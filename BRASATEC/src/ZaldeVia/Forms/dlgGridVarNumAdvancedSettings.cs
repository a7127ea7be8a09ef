/*
 * Edits one optional value, the width of a numeric input box, for one variable or for several at
 * once. The caller sets InputBoxWidth, InputBoxWidthMEVStatus and MultiEdit before showing the
 * form. Load fills the box and txtInputBoxWidth_Change records any edit. cmdOK_Click validates,
 * and writes the text and a CHANGED status back only when the box was edited, so after OK the
 * caller reads both properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Advanced settings of a numeric grid variable: the optional input box width, edited like the
    /// width of ConstantSumAdvancedSettingsForm (multi-edit aware).
    /// </summary>
    public class dlgGridVarNumAdvancedSettings : Form, IJintControlProviderForm
    {
        private string m_strInputBoxWidth = "";
        private Modules.EMultiEditValueStatus.Enum m_enumInputBoxWidthMEVStatus;
        /// <summary>
        /// Becomes true only after the user edits the box. It decides whether OK writes the width
        /// back and, in multi-edit mode, whether the width is checked.
        /// </summary>
        private bool m_bChangedInputBoxWidth;
        private bool m_bMultiEdit;

        private GroupBox fraInputBoxWidth;
        private Label lblInputBoxWidth;
        private Label lblInputBoxWidthUnits;
        private BRASATEC.ZaldeVia.Controls.ScriptTextBox txtInputBoxWidth;
        private Button cmdOK;
        private Button cmdCancel;

        public dlgGridVarNumAdvancedSettings()
        {
            InitializeComponent();
        }

        public string InputBoxWidth
        {
            get { return m_strInputBoxWidth; }
            set { m_strInputBoxWidth = value; }
        }

        public Modules.EMultiEditValueStatus.Enum InputBoxWidthMEVStatus
        {
            get { return m_enumInputBoxWidthMEVStatus; }
            set { m_enumInputBoxWidthMEVStatus = value; }
        }

        /// <summary>
        /// This property is write-only and stays false unless set; while it is false, every OK
        /// checks the width.
        /// </summary>
        public bool MultiEdit
        {
            set { m_bMultiEdit = value; }
        }

        public string HelpContextId { get; set; }

        private void dlgGridVarNumAdvancedSettings_Load(object sender, EventArgs e)
        {
            // Overwrites any help id a caller set before the form loads.
            this.HelpContextId = "HID_WEB_GRID_EDIT_VARS";
            // The width is optional, so an empty box must pass. UNDEFINED (mixed values in a
            // multi-edit) shows a blank box.
            txtInputBoxWidth.AllowEmpty = true;
            txtInputBoxWidth.Text = m_enumInputBoxWidthMEVStatus == Modules.EMultiEditValueStatus.Enum.UNDEFINED ? "" : m_strInputBoxWidth;
            // Filling the box raises its Change handler, so the flag is cleared afterwards.
            m_bChangedInputBoxWidth = false;
        }

        private void txtInputBoxWidth_Change(object sender, EventArgs e)
        {
            m_bChangedInputBoxWidth = true;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // In multi-edit mode an untouched width is neither checked nor written back.
            if ((!m_bMultiEdit || m_bChangedInputBoxWidth) && !txtInputBoxWidth.VerifyGreaterThan(lblInputBoxWidth.Text, 0.0))
            {
                // A failed check keeps the dialog open with focus on the box and writes nothing
                // back.
                txtInputBoxWidth.Focus();
                return;
            }
            // Example: in a multi-edit with mixed values the box opens blank. OK without typing
            // skips the check and keeps UNDEFINED. Typing 12 is checked and returns CHANGED with a
            // width of 12.
            if (m_bChangedInputBoxWidth)
            {
                m_enumInputBoxWidthMEVStatus = Modules.EMultiEditValueStatus.Enum.CHANGED;
                m_strInputBoxWidth = txtInputBoxWidth.Text;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Leaves every field as given, so the caller's width and status stand.
            this.DialogResult = DialogResult.Cancel;
        }

        private void dlgGridVarNumAdvancedSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marking the event handled stops it from being passed on to the parent control.
            hlpevent.Handled = true;
        }

        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormGridNumericAdvancedSettings");
            // The text box is exposed through its edit button, not as a text field.
            yield return new JintWinFormsButton(txtInputBoxWidth.cmdEdit, "ButtonEditWidth");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.fraInputBoxWidth = new GroupBox();
            this.lblInputBoxWidth = new Label();
            this.lblInputBoxWidthUnits = new Label();
            this.txtInputBoxWidth = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.fraInputBoxWidth.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraInputBoxWidth
            // 
            this.fraInputBoxWidth.Controls.Add(this.lblInputBoxWidth);
            this.fraInputBoxWidth.Controls.Add(this.txtInputBoxWidth);
            this.fraInputBoxWidth.Controls.Add(this.lblInputBoxWidthUnits);
            this.fraInputBoxWidth.Location = new System.Drawing.Point(8, 8);
            this.fraInputBoxWidth.Name = "fraInputBoxWidth";
            this.fraInputBoxWidth.Size = new System.Drawing.Size(385, 64);
            this.fraInputBoxWidth.TabIndex = 0;
            this.fraInputBoxWidth.TabStop = false;
            this.fraInputBoxWidth.Text = "Input Box Width (optional)";
            // 
            // lblInputBoxWidth
            // 
            this.lblInputBoxWidth.Location = new System.Drawing.Point(72, 28);
            this.lblInputBoxWidth.Name = "lblInputBoxWidth";
            this.lblInputBoxWidth.Size = new System.Drawing.Size(105, 17);
            this.lblInputBoxWidth.TabIndex = 0;
            this.lblInputBoxWidth.Text = "Input Box Width";
            this.lblInputBoxWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtInputBoxWidth
            // 
            this.txtInputBoxWidth.AllowDecimal = false;
            this.txtInputBoxWidth.HtmlToolbar = false;
            this.txtInputBoxWidth.Location = new System.Drawing.Point(184, 24);
            this.txtInputBoxWidth.Name = "txtInputBoxWidth";
            this.txtInputBoxWidth.Numeric = false;
            this.txtInputBoxWidth.Size = new System.Drawing.Size(105, 25);
            this.txtInputBoxWidth.TabIndex = 1;
            this.txtInputBoxWidth.Change += new EventHandler(this.txtInputBoxWidth_Change);
            // 
            // lblInputBoxWidthUnits
            // 
            this.lblInputBoxWidthUnits.AutoSize = true;
            this.lblInputBoxWidthUnits.Location = new System.Drawing.Point(296, 28);
            this.lblInputBoxWidthUnits.Name = "lblInputBoxWidthUnits";
            this.lblInputBoxWidthUnits.TabIndex = 2;
            this.lblInputBoxWidthUnits.Text = "(characters)";
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(208, 80);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(304, 80);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // dlgGridVarNumAdvancedSettings
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(401, 113);
            this.Controls.Add(this.fraInputBoxWidth);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgGridVarNumAdvancedSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Numeric Advanced Settings";
            this.Load += new EventHandler(this.dlgGridVarNumAdvancedSettings_Load);
            this.HelpRequested += new HelpEventHandler(this.dlgGridVarNumAdvancedSettings_HelpRequested);
            this.fraInputBoxWidth.ResumeLayout(false);
            this.fraInputBoxWidth.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
