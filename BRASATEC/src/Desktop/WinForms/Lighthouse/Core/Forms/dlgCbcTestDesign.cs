/*
 * A modal dialog that edits a CbcTestDesignSettings object handed in by the caller. Load copies
 * the settings into two check boxes and two numeric boxes, and the advanced check box turns the
 * respondent, percent-none and effects controls on or off. Test validates the boxes, writes the
 * values back into the same Settings object and closes with OK. Attribute effects are edited in a
 * separate EffectsForm shown through the dialog service.
 */
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using System;
using System.Collections.Generic;
using System.Drawing;
using BRASATEC.ZaldeVia.Classes;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Edits the caller's Settings object in place. Settings must be assigned before the form
    /// loads, and NoneOption and AttLabels should be set too, because Load and the effects dialog
    /// read them.
    /// </summary>
    public class dlgCbcTestDesign : Form
    {
        #region Fields

        /// <summary>
        /// Shows the effects form and is passed to VerifyBetween so that range errors can be
        /// reported.
        /// </summary>
        private readonly IDialogService _dialogService;

        #endregion

        #region Properties

        /// <summary>
        /// Load overwrites this value, so anything a caller sets before the form is shown is
        /// replaced. The help handler reads it.
        /// </summary>
        public string HelpContextId { get; set; }
        public List<string> AttLabels { get; set; }
        public bool NoneOption { get; set; }
        public CbcTestDesignSettings Settings { get; set; }

        #endregion

        #region Constructors

        public dlgCbcTestDesign(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        #endregion

        #region Events

        #region Controls Events

        private void dlgCbcTestDesign_Load(object sender, EventArgs e)
        {
            HelpContextId = "HID_WEB_CBC_DESIGNS_6";
            chkShowLegacyReport.Checked = Settings.ShowLegacyReport;
            chkAdvancedTest.Checked = Settings.AdvancedTest;
            txtNumResps.TextAsLong = Settings.NumResps;
            txtPercentNone.TextAsLong = Settings.PercentNone;
            // Setting Checked raises CheckStateChanged only when the value actually changes, so
            // this call makes sure enabled states are right on first show.
            RefreshAdvancedUI();
        }

        private void chkAdvancedTest_CheckStateChanged(object sender, EventArgs e)
        {
            RefreshAdvancedUI();
        }

        private void cmdSpecifyEffects_Click(object sender, EventArgs e)
        {
            using (var frm = new EffectsForm())
            {
                // The effects form starts from the current AttributeEffects and labels, and the
                // using block disposes it once it closes.
                frm.Initialize(_dialogService, "HID_WEB_CBC_DESIGNS_6", AttLabels, Settings.AttributeEffects);
                // Any result other than true, including a cancel, leaves Settings.AttributeEffects
                // as it was.
                if (_dialogService.Show(frm, true) == true)
                {
                    // Effects are written to Settings as soon as that dialog confirms. Cancelling
                    // this dialog afterwards does not undo them.
                    Settings.AttributeEffects = frm.GetEffects();
                }
            }
        }

        private void cmdTest_Click(object sender, EventArgs e)
        {
            if (!Verify()) return;

            // Save runs only after Verify passes, because Save parses the text boxes with
            // int.Parse.
            Save();
            // Setting DialogResult closes the modal form. Because cmdTest is the AcceptButton,
            // pressing Enter takes this same verify-and-save path.
            DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // No Save here, so the settings keep their incoming values, apart from effects already
            // accepted.
            Close();
        }

        private void dlgCbcTestDesign_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops F1 help from being passed on to parent controls.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        #endregion

        #region Internal

        private void RefreshAdvancedUI()
        {
            // Example: with the box checked and NoneOption false, Respondents and Specify Effects
            // are enabled, but Percent None stays disabled.
            var enableAdvOptions = chkAdvancedTest.Checked;

            lblNumResps.Enabled = enableAdvOptions;
            txtNumResps.Enabled = enableAdvOptions;
            cmdSpecifyEffects.Enabled = enableAdvOptions;

            // Percent None is editable only when the advanced test is on and the design has a none
            // option.
            enableAdvOptions &= NoneOption;
            lblPercentNone.Enabled = enableAdvOptions;
            txtPercentNone.Enabled = enableAdvOptions;
        }

        private void Save()
        {
            Settings.ShowLegacyReport = chkShowLegacyReport.Checked;
            Settings.AdvancedTest = chkAdvancedTest.Checked;
            // With the advanced test off, NumResps and PercentNone keep their previous values.
            if (Settings.AdvancedTest)
            {
                // Respondents has passed VerifyBetween by this point, so its text is a number from
                // 1 to 9999.
                Settings.NumResps = int.Parse(txtNumResps.Text);
                Settings.PercentNone = int.Parse(txtPercentNone.Text);
            }
        }

        private bool Verify()
        {
            if (chkAdvancedTest.Checked)
            {
                // Respondents must be 1 to 9999, which matches the box's MaxLength of 4. Percent
                // None must be 1 to 99, which matches a MaxLength of 2.
                if (!txtNumResps.VerifyBetween(_dialogService, lblNumResps.Text, 1, 9999))
                {
                    // Focus goes back to the box that failed, and the form stays open with
                    // Settings untouched.
                    txtNumResps.Focus();
                    return false;
                }
                // Percent None is checked only when the design has a none option, which matches
                // when RefreshAdvancedUI enables that box.
                if (NoneOption && !txtPercentNone.VerifyBetween(_dialogService, lblPercentNone.Text, 1, 99))
                {
                    txtPercentNone.Focus();
                    return false;
                }
            }

            return true;
        }

        #region Designer


        protected override void Dispose(bool Disposing)
        {
            // Managed components such as the tooltip container are released only on an explicit
            // dispose, not from a finalizer.
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.Button cmdSpecifyEffects;
        private System.Windows.Forms.Button cmdTest;
        private System.Windows.Forms.Button cmdCancel;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox txtNumResps;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox txtPercentNone;
        private System.Windows.Forms.CheckBox chkAdvancedTest;
        private System.Windows.Forms.CheckBox chkShowLegacyReport;
        private System.Windows.Forms.Label lblPercentNone;
        private System.Windows.Forms.Label lblNumResps;
        private System.Windows.Forms.Label lblInstructions;
        /// <summary>
        /// Builds the layout and connects the Click, CheckStateChanged, Load and HelpRequested
        /// handlers. Both numeric boxes start at "0" until Load fills them. ControlBox is false, so
        /// there is no title-bar close button, and Cancel or Test is the way out.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdSpecifyEffects = new System.Windows.Forms.Button();
            cmdTest = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            chkAdvancedTest = new System.Windows.Forms.CheckBox();
            lblPercentNone = new System.Windows.Forms.Label();
            lblNumResps = new System.Windows.Forms.Label();
            lblInstructions = new System.Windows.Forms.Label();
            chkShowLegacyReport = new System.Windows.Forms.CheckBox();
            txtNumResps = new Controls.NumericTextBox();
            txtPercentNone = new Controls.NumericTextBox();
            SuspendLayout();
            //
            //cmdSpecifyEffects
            //
            cmdSpecifyEffects.BackColor = System.Drawing.SystemColors.Control;
            cmdSpecifyEffects.Cursor = System.Windows.Forms.Cursors.Default;
            cmdSpecifyEffects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            cmdSpecifyEffects.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdSpecifyEffects.Location = new System.Drawing.Point(83, 120);
            cmdSpecifyEffects.Name = "cmdSpecifyEffects";
            cmdSpecifyEffects.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdSpecifyEffects.Size = new System.Drawing.Size(105, 25);
            cmdSpecifyEffects.TabIndex = 4;
            cmdSpecifyEffects.Text = "Specify Effects...";
            cmdSpecifyEffects.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdSpecifyEffects.UseVisualStyleBackColor = true;
            cmdSpecifyEffects.Click += new System.EventHandler(cmdSpecifyEffects_Click);
            //
            //cmdTest
            //
            cmdTest.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            cmdTest.BackColor = System.Drawing.SystemColors.Control;
            cmdTest.Cursor = System.Windows.Forms.Cursors.Default;
            cmdTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            cmdTest.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdTest.Location = new System.Drawing.Point(290, 198);
            cmdTest.Name = "cmdTest";
            cmdTest.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdTest.Size = new System.Drawing.Size(89, 25);
            cmdTest.TabIndex = 6;
            cmdTest.Text = "Test";
            cmdTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdTest.UseVisualStyleBackColor = true;
            cmdTest.Click += new System.EventHandler(cmdTest_Click);
            //
            //cmdCancel
            //
            cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(386, 198);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 7;
            cmdCancel.Text = "Cancel";
            cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            //
            //chkAdvancedTest
            //
            chkAdvancedTest.BackColor = System.Drawing.SystemColors.Control;
            chkAdvancedTest.Cursor = System.Windows.Forms.Cursors.Default;
            chkAdvancedTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            chkAdvancedTest.ForeColor = System.Drawing.SystemColors.ControlText;
            chkAdvancedTest.Location = new System.Drawing.Point(19, 36);
            chkAdvancedTest.Name = "chkAdvancedTest";
            chkAdvancedTest.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkAdvancedTest.Size = new System.Drawing.Size(484, 29);
            chkAdvancedTest.TabIndex = 1;
            chkAdvancedTest.Text = "Advanced Test (Simulated Data, Logit Efficiency Test, and D-Efficiency)";
            chkAdvancedTest.UseVisualStyleBackColor = true;
            chkAdvancedTest.CheckStateChanged += new System.EventHandler(chkAdvancedTest_CheckStateChanged);
            //
            //lblPercentNone
            //
            lblPercentNone.BackColor = System.Drawing.SystemColors.Control;
            lblPercentNone.Cursor = System.Windows.Forms.Cursors.Default;
            lblPercentNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            lblPercentNone.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPercentNone.Location = new System.Drawing.Point(38, 98);
            lblPercentNone.Name = "lblPercentNone";
            lblPercentNone.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblPercentNone.Size = new System.Drawing.Size(96, 17);
            lblPercentNone.TabIndex = 0;
            lblPercentNone.Text = "Percent None";
            lblPercentNone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //lblNumResps
            //
            lblNumResps.BackColor = System.Drawing.SystemColors.Control;
            lblNumResps.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumResps.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            lblNumResps.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumResps.Location = new System.Drawing.Point(47, 74);
            lblNumResps.Name = "lblNumResps";
            lblNumResps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumResps.Size = new System.Drawing.Size(87, 17);
            lblNumResps.TabIndex = 0;
            lblNumResps.Text = "Respondents";
            lblNumResps.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //lblInstructions
            //
            lblInstructions.BackColor = System.Drawing.SystemColors.Control;
            lblInstructions.Cursor = System.Windows.Forms.Cursors.Default;
            lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            lblInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            lblInstructions.Location = new System.Drawing.Point(16, 16);
            lblInstructions.Name = "lblInstructions";
            lblInstructions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblInstructions.Size = new System.Drawing.Size(487, 17);
            lblInstructions.TabIndex = 0;
            lblInstructions.Text = "Test Design includes one-way and two-way frequencies.  Select additional reports below.";
            //
            //chkShowLegacyReport
            //
            chkShowLegacyReport.BackColor = System.Drawing.SystemColors.Control;
            chkShowLegacyReport.Cursor = System.Windows.Forms.Cursors.Default;
            chkShowLegacyReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            chkShowLegacyReport.ForeColor = System.Drawing.SystemColors.ControlText;
            chkShowLegacyReport.Location = new System.Drawing.Point(19, 163);
            chkShowLegacyReport.Name = "chkShowLegacyReport";
            chkShowLegacyReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkShowLegacyReport.Size = new System.Drawing.Size(361, 29);
            chkShowLegacyReport.TabIndex = 5;
            chkShowLegacyReport.Text = "Legacy OLS Efficiency Test";
            chkShowLegacyReport.UseVisualStyleBackColor = true;
            //
            //txtNumResps
            //
            txtNumResps.Location = new System.Drawing.Point(139, 71);
            txtNumResps.MaxLength = 4;
            txtNumResps.Name = "txtNumResps";
            txtNumResps.Size = new System.Drawing.Size(65, 20);
            txtNumResps.TabIndex = 2;
            txtNumResps.Text = "0";
            //
            //txtPercentNone
            //
            txtPercentNone.Location = new System.Drawing.Point(139, 95);
            txtPercentNone.MaxLength = 2;
            txtPercentNone.Name = "txtPercentNone";
            txtPercentNone.Size = new System.Drawing.Size(33, 20);
            txtPercentNone.TabIndex = 3;
            txtPercentNone.Text = "0";
            //
            //dlgCbcTestDesign
            //
            AcceptButton = cmdTest;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(487, 235);
            ControlBox = false;
            Controls.Add(chkShowLegacyReport);
            Controls.Add(cmdSpecifyEffects);
            Controls.Add(cmdTest);
            Controls.Add(cmdCancel);
            Controls.Add(txtNumResps);
            Controls.Add(chkAdvancedTest);
            Controls.Add(txtPercentNone);
            Controls.Add(lblPercentNone);
            Controls.Add(lblNumResps);
            Controls.Add(lblInstructions);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgCbcTestDesign";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Test Design";
            Load += new EventHandler(dlgCbcTestDesign_Load);
            HelpRequested += new HelpEventHandler(dlgCbcTestDesign_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
        #endregion
    }
}
