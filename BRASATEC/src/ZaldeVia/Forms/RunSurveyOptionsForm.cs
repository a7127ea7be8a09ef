/*
 * Lets the user edit a RunSurveyOptions object in a dialog before a survey test run. Load copies
 * the options into the check boxes and the number box, then posts a second step that fills the
 * question list and selects the saved question. The Test Survey button runs Verify, and only if it
 * passes does Save write every control back into the same object and set DialogResult to OK.
 * Cancel returns without writing anything. The m_bIgnoreEvents flag links the posted list step to
 * the combo box handler so that loading does not change the saved check state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ssClasses = BRASATEC.ZaldeVia.Classes;
using ssComponents = BRASATEC.ZaldeVia.Components;
using ssApplication = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton;
using ssQuestionManager = BRASATEC.ZaldeVia.Classes.QuestionManager;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// A fixed dialog with no control box, so it closes only through its two buttons: Enter goes to
    /// AcceptButton (Test Survey) and Escape goes to CancelButton.
    /// </summary>
    public class RunSurveyOptionsForm
	: Form
	{

        public RunSurveyOptionsForm()
		{


			//'This call is required by the Windows Form Designer.
			InitializeComponent();
            // The topic key that the HelpRequested handler passes to the help provider when F1 is
            // pressed.
            this.HelpContextId = "HID_WEB_LOCALSERVER";
		}


        /// <summary>
        /// Must be set before the form is shown, because Load reads it and Save writes back to it.
        /// </summary>
        public ssClasses.RunSurveyOptions SurveyOptions { get; set; }

        /// <summary>
        /// This is true only while Load's posted step assigns SelectedIndex; the combo box handler
        /// reads it to skip syncing the check box.
        /// </summary>
        private bool m_bIgnoreEvents = false;

        public String HelpContextId { get; set; }

 



        /// <summary>
        /// Copies every control value into SurveyOptions, whether or not that option's check box is
        /// ticked. The respondent number is stored as the box's text, not parsed.
        /// </summary>
        void Save()
        {
            // No selection is stored as an empty string.
            this.SurveyOptions.SkipToQuestion = (this.cboSkipQuestion.SelectedItem ?? "").ToString();
            this.SurveyOptions.UseSkipToQuestion = this.chkSkipQuestion.Checked;
            this.SurveyOptions.ShowQuestionName = this.chkShowQuestionNames.Checked;
            this.SurveyOptions.ShowVariableName = this.chkShowVariableNames.Checked;
            this.SurveyOptions.UseInternalRespondent = this.chkUseInternalRespondent.Checked;
            this.SurveyOptions.InternalRespondentNumber = this.txtInternalRespondent.Text;
            this.SurveyOptions.RemoveSkipLogic = this.chkRemoveSkip.Checked;
            this.SurveyOptions.RemoveRandomization = this.chkRemoveRandomization.Checked;
            this.SurveyOptions.RemoveTerminate = this.chkRemoveTerminate.Checked;

        }

        /// <summary>
        /// Stops at the first failing check, moving focus to the control at fault, so the user can
        /// correct it while the dialog stays open.
        /// </summary>
        private bool Verify()
        {
            // Index 0 is the blank entry Load adds first, so a checked box with no question chosen
            // is rejected.
            if (this.chkSkipQuestion.Checked && this.cboSkipQuestion.SelectedIndex <= 0)
            {
                this.cboSkipQuestion.Focus();
                System.Windows.Forms.MessageBox.Show("Please select a \"Skip To Question\".", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            // Accepted respondent numbers run from 1 to 999,999,999 (0.999999999e9).
            if (this.chkUseInternalRespondent.Checked && !this.txtInternalRespondent.VerifyBetween(this.chkUseInternalRespondent.Text, 1, 0.999999999e9))
            {
                this.txtInternalRespondent.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on every SelectedIndexChanged, including the one raised when Load's posted step
        /// selects the saved question.
        /// </summary>
        private void chkSkipQuestion_DropDownIndexChanged(Object sender, EventArgs e)
        {
            // The flag stops Load's selection of the saved question from overwriting the saved
            // check state. Otherwise the blank item unchecks the box and any question checks it.
            if (!this.m_bIgnoreEvents)
            {
                this.chkSkipQuestion.Checked = (this.cboSkipQuestion.SelectedIndex != 0);
            }
        }

        private void chkUseInternalRespondent_CheckStateChanged(Object sender, EventArgs e)
        {
            // This toggles rather than copies Checked, so it relies on Enabled already matching
            // the box.
            this.txtInternalRespondent.Enabled = !this.txtInternalRespondent.Enabled;
        }

        /// <summary>
        /// If Verify fails, nothing is written and the form stays open. If it passes, setting
        /// DialogResult closes a form shown with ShowDialog and reports OK to the caller.
        /// </summary>
        private void cmdRunSurveyButton_Click(Object sender, EventArgs e)
        {
            if (this.Verify())
            {
                this.Save();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void RunSurveyOptionsForm_Load(Object sender, EventArgs e)
        {
            // This runs after Load returns, so the check boxes below are set first and the list
            // fills afterwards.
            this.cboSkipQuestion.BeginInvoke(new Action(() =>
            {
                // The question names come from the current study through the listener registered
                // under the name QuestionManager.
                var Listener = (ssQuestionManager)ssApplication.EventManager.GetListener("QuestionManager");
                this.cboSkipQuestion.Items.Add("");
                // The blank entry added just before keeps index 0, so the question names start at
                // index 1.
                this.cboSkipQuestion.Items.AddRange(Listener.GetQuestionNamesWithLoopSuffixes(ssApplication.Study).ToArray());
                this.m_bIgnoreEvents = true;
                // IndexOf gives -1 when the saved question is no longer listed, which leaves
                // nothing selected.
                this.cboSkipQuestion.SelectedIndex = this.cboSkipQuestion.Items.IndexOf(this.SurveyOptions.SkipToQuestion);
                m_bIgnoreEvents = false;
            }));


            // The check state comes from the saved flag, not from whether a question is selected,
            // so a checked box can sit next to the blank entry until Verify rejects it.
            this.chkSkipQuestion.Checked = this.SurveyOptions.UseSkipToQuestion;
            this.chkShowQuestionNames.Checked = this.SurveyOptions.ShowQuestionName;
            this.chkShowVariableNames.Checked = this.SurveyOptions.ShowVariableName;
            this.chkUseInternalRespondent.Checked = this.SurveyOptions.UseInternalRespondent;
            // This must follow the Checked assignment, which may already have flipped Enabled
            // through the toggle handler.
            this.txtInternalRespondent.Enabled = this.SurveyOptions.UseInternalRespondent;
            this.chkRemoveSkip.Checked = this.SurveyOptions.RemoveSkipLogic;
            this.chkRemoveRandomization.Checked = this.SurveyOptions.RemoveRandomization;
            this.chkRemoveTerminate.Checked = this.SurveyOptions.RemoveTerminate;
            // The input restrictions are set before the saved number is loaded into the box.
            this.txtInternalRespondent.AllowNegative = false;
            this.txtInternalRespondent.AllowDecimal = false;
            this.txtInternalRespondent.AllowEmpty = false;
            this.txtInternalRespondent.Text = this.SurveyOptions.InternalRespondentNumber;
            // Each field is placed 5 pixels right of its auto-sized check box and shrunk by the
            // same shift, so its right edge stays put. With designer sizes, 8 + 104 + 5 = 117, and
            // the shift of -10 widens the list from 284 to 294, keeping the right edge at 411.
            int lngLeft = this.cboSkipQuestion.Left;
            this.cboSkipQuestion.Left = this.chkSkipQuestion.Right + 5;
            this.cboSkipQuestion.Width -= this.cboSkipQuestion.Left - lngLeft;
            lngLeft = this.txtInternalRespondent.Left;
            this.txtInternalRespondent.Left = this.chkUseInternalRespondent.Right + 5;
            this.txtInternalRespondent.Width -= this.txtInternalRespondent.Left - lngLeft;
        }

        private void RunSurveyOptionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The shared help provider shows the topic named by HelpContextId.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marks the request handled so it is not passed on to parent controls.
            hlpevent.Handled = true;
        }

        //Form overrides dispose to clean up the component list.
    [System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool Disposing)
		{

			// The container is disposed only on an explicit Dispose, where Disposing is true.
			// Finalizer-driven calls skip straight to the base class.
			if (Disposing)
				if (this.components != null)
					this.components.Dispose();
			base.Dispose(Disposing);

		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private System.Windows.Forms.ToolTip ToolTipMain;
        /// <summary>
        /// A custom numeric box whose restrictions and range check are applied in Load and Verify.
        /// </summary>
        private ssComponents.NumericTextBox txtInternalRespondent;
        private System.Windows.Forms.CheckBox chkRemoveRandomization;
        private System.Windows.Forms.CheckBox chkRemoveSkip;
        private System.Windows.Forms.CheckBox chkUseInternalRespondent;
        private System.Windows.Forms.CheckBox chkShowVariableNames;
        private System.Windows.Forms.CheckBox chkShowQuestionNames;
        /// <summary>
        /// The DropDownList style allows only listed items, so Save always stores either a listed
        /// question name or the blank entry.
        /// </summary>
        private System.Windows.Forms.ComboBox cboSkipQuestion;
        private System.Windows.Forms.CheckBox chkSkipQuestion;
        private System.Windows.Forms.Button cmdRunSurveyButton;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.CheckBox chkRemoveTerminate;
        private System.Windows.Forms.Label label1;
		/// <summary>
		/// Builds the layout and wires the events. The combo box's SelectedIndexChanged feeds the
		/// skip check box, the respondent box's CheckStateChanged toggles the number box, and Load
		/// and HelpRequested are hooked last. Tab order runs from the display check boxes through
		/// the skip controls, the removal options, the respondent number and then the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.txtInternalRespondent = new ssComponents.NumericTextBox();
			this.chkRemoveRandomization = new System.Windows.Forms.CheckBox();
			this.chkRemoveSkip = new System.Windows.Forms.CheckBox();
			this.chkUseInternalRespondent = new System.Windows.Forms.CheckBox();
			this.chkShowVariableNames = new System.Windows.Forms.CheckBox();
			this.chkShowQuestionNames = new System.Windows.Forms.CheckBox();
			this.cboSkipQuestion = new System.Windows.Forms.ComboBox();
			this.chkSkipQuestion = new System.Windows.Forms.CheckBox();
			this.cmdRunSurveyButton = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.chkRemoveTerminate = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtInternalRespondent
			// 
			this.txtInternalRespondent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																																							  | System.Windows.Forms.AnchorStyles.Right)));
			this.txtInternalRespondent.Location = new System.Drawing.Point(199, 196);
			this.txtInternalRespondent.Name = "txtInternalRespondent";
			this.txtInternalRespondent.Size = new System.Drawing.Size(212, 20);
			this.txtInternalRespondent.TabIndex = 8;
			this.txtInternalRespondent.Text = "0";
			// 
			// chkRemoveRandomization
			// 
			this.chkRemoveRandomization.AutoSize = true;
			this.chkRemoveRandomization.BackColor = System.Drawing.SystemColors.Control;
			this.chkRemoveRandomization.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRemoveRandomization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRemoveRandomization.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRemoveRandomization.Location = new System.Drawing.Point(8, 138);
			this.chkRemoveRandomization.Name = "chkRemoveRandomization";
			this.chkRemoveRandomization.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRemoveRandomization.Size = new System.Drawing.Size(280, 17);
			this.chkRemoveRandomization.TabIndex = 5;
			this.chkRemoveRandomization.Text = "Remove Randomization (excluding conjoint exercises)";
            this.chkRemoveRandomization.UseVisualStyleBackColor = true;
			// 
			// chkRemoveSkip
			// 
			this.chkRemoveSkip.AutoSize = true;
			this.chkRemoveSkip.BackColor = System.Drawing.SystemColors.Control;
			this.chkRemoveSkip.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkRemoveSkip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkRemoveSkip.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkRemoveSkip.Location = new System.Drawing.Point(8, 108);
			this.chkRemoveSkip.Name = "chkRemoveSkip";
			this.chkRemoveSkip.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkRemoveSkip.Size = new System.Drawing.Size(133, 17);
			this.chkRemoveSkip.TabIndex = 4;
			this.chkRemoveSkip.Text = "Remove All Skip Logic";
            this.chkRemoveSkip.UseVisualStyleBackColor = true;
			// 
			// chkUseInternalRespondent
			// 
			this.chkUseInternalRespondent.AutoSize = true;
			this.chkUseInternalRespondent.BackColor = System.Drawing.SystemColors.Control;
			this.chkUseInternalRespondent.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkUseInternalRespondent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkUseInternalRespondent.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkUseInternalRespondent.Location = new System.Drawing.Point(8, 198);
			this.chkUseInternalRespondent.Name = "chkUseInternalRespondent";
			this.chkUseInternalRespondent.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkUseInternalRespondent.Size = new System.Drawing.Size(184, 17);
			this.chkUseInternalRespondent.TabIndex = 7;
			this.chkUseInternalRespondent.Text = "Use Internal Respondent Number";
            this.chkUseInternalRespondent.UseVisualStyleBackColor = true;
			this.chkUseInternalRespondent.CheckStateChanged += new System.EventHandler(this.chkUseInternalRespondent_CheckStateChanged);
			// 
			// chkShowVariableNames
			// 
			this.chkShowVariableNames.AutoSize = true;
			this.chkShowVariableNames.BackColor = System.Drawing.SystemColors.Control;
			this.chkShowVariableNames.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkShowVariableNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkShowVariableNames.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkShowVariableNames.Location = new System.Drawing.Point(8, 48);
			this.chkShowVariableNames.Name = "chkShowVariableNames";
			this.chkShowVariableNames.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkShowVariableNames.Size = new System.Drawing.Size(130, 17);
			this.chkShowVariableNames.TabIndex = 1;
			this.chkShowVariableNames.Text = "Show Variable Names";
            this.chkShowVariableNames.UseVisualStyleBackColor = true;
			// 
			// chkShowQuestionNames
			// 
			this.chkShowQuestionNames.AutoSize = true;
			this.chkShowQuestionNames.BackColor = System.Drawing.SystemColors.Control;
			this.chkShowQuestionNames.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkShowQuestionNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkShowQuestionNames.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkShowQuestionNames.Location = new System.Drawing.Point(8, 16);
			this.chkShowQuestionNames.Name = "chkShowQuestionNames";
			this.chkShowQuestionNames.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkShowQuestionNames.Size = new System.Drawing.Size(134, 17);
			this.chkShowQuestionNames.TabIndex = 0;
			this.chkShowQuestionNames.Text = "Show Question Names";
            this.chkShowQuestionNames.UseVisualStyleBackColor = true;
			// 
			// cboSkipQuestion
			// 
			this.cboSkipQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                                                                                                          | System.Windows.Forms.AnchorStyles.Right)));
			this.cboSkipQuestion.BackColor = System.Drawing.SystemColors.Window;
			this.cboSkipQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboSkipQuestion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSkipQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboSkipQuestion.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboSkipQuestion.Location = new System.Drawing.Point(127, 78);
			this.cboSkipQuestion.Name = "cboSkipQuestion";
			this.cboSkipQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboSkipQuestion.Size = new System.Drawing.Size(284, 21);
			this.cboSkipQuestion.TabIndex = 3;
			this.cboSkipQuestion.SelectedIndexChanged += new System.EventHandler(this.chkSkipQuestion_DropDownIndexChanged);
			// 
			// chkSkipQuestion
			// 
			this.chkSkipQuestion.AutoSize = true;
			this.chkSkipQuestion.BackColor = System.Drawing.SystemColors.Control;
			this.chkSkipQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkSkipQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkSkipQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkSkipQuestion.Location = new System.Drawing.Point(8, 80);
			this.chkSkipQuestion.Name = "chkSkipQuestion";
			this.chkSkipQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkSkipQuestion.Size = new System.Drawing.Size(104, 17);
			this.chkSkipQuestion.TabIndex = 2;
			this.chkSkipQuestion.Text = "Skip to Question";
            this.chkSkipQuestion.UseVisualStyleBackColor = true;
			// 
			// cmdRunSurveyButton
			// 
			this.cmdRunSurveyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdRunSurveyButton.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRunSurveyButton.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRunSurveyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRunSurveyButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRunSurveyButton.Location = new System.Drawing.Point(212, 281);
			this.cmdRunSurveyButton.Name = "cmdRunSurveyButton";
			this.cmdRunSurveyButton.Size = new System.Drawing.Size(97, 25);
			this.cmdRunSurveyButton.TabIndex = 10;
			this.cmdRunSurveyButton.Text = "Test Survey";
            this.cmdRunSurveyButton.UseVisualStyleBackColor = true;
			this.cmdRunSurveyButton.Click += new System.EventHandler(this.cmdRunSurveyButton_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(322, 281);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 11;
			this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
			// 
			// chkRemoveTerminate
			// 
			this.chkRemoveTerminate.AutoSize = true;
			this.chkRemoveTerminate.Location = new System.Drawing.Point(8, 168);
			this.chkRemoveTerminate.Name = "chkRemoveTerminate";
			this.chkRemoveTerminate.Size = new System.Drawing.Size(198, 17);
			this.chkRemoveTerminate.TabIndex = 6;
			this.chkRemoveTerminate.Text = "Disable Terminate/Link Functionality";
            this.chkRemoveTerminate.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(28, 227);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(383, 51);
			this.label1.TabIndex = 0;
			this.label1.Text = "(Warning: Existing test data with same respondent number will be overwritten!)";
			// 
			// RunSurveyOptionsForm
			// 
			this.AcceptButton = this.cmdRunSurveyButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(423, 318);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkRemoveTerminate);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.txtInternalRespondent);
			this.Controls.Add(this.chkRemoveRandomization);
			this.Controls.Add(this.chkRemoveSkip);
			this.Controls.Add(this.chkUseInternalRespondent);
			this.Controls.Add(this.chkShowVariableNames);
			this.Controls.Add(this.chkShowQuestionNames);
			this.Controls.Add(this.cboSkipQuestion);
			this.Controls.Add(this.chkSkipQuestion);
			this.Controls.Add(this.cmdRunSurveyButton);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "RunSurveyOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Test Survey with Options";
			this.Load += new System.EventHandler(this.RunSurveyOptionsForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RunSurveyOptionsForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
    }
}
