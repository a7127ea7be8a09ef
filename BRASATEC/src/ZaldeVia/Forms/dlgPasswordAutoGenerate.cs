/*
 * Collects the settings used to auto-generate passwords and keeps them between sessions under a
 * single settings section. On Load the stored values fill both the public properties and the
 * controls. OK runs Verify, then Save, which writes the control values to storage and copies them
 * into the properties before the dialog closes with OK. Cancel and Esc leave the properties as
 * they were loaded. F1 shows the help topic held in HelpContextId, and GetControls exposes the
 * form and its input controls to scripts under fixed names.
 */
using BRASATEC.ZaldeVia.Classes;
using AldeTix.Wcf.Classes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ToolTip = System.Windows.Forms.ToolTip;
using CheckBox = System.Windows.Forms.CheckBox;
using Button = System.Windows.Forms.Button;
using TextBox = System.Windows.Forms.TextBox;
using Label = System.Windows.Forms.Label;
using Application = BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Components;
using System.ComponentModel;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Dialog that collects the settings for automatic password generation, remembers them between
    /// sessions and exposes its controls to scripts by fixed names.
    /// </summary>
    public class dlgPasswordAutoGenerate : System.Windows.Forms.Form, IJintControlProviderForm
    {
        /// <summary>
        /// Each stored key is this section, a dot and one of the key names below, for example
        /// "Password_Auto_Generate.NumRows".
        /// </summary>
        private const string m_strSection = "Password_Auto_Generate";
        private const string m_strNumRowsKey = "NumRows";
        private const string m_strNumCharsKey = "NumChars";
        private const string m_strUseLettersKey = "UseLetters";
        private const string m_strUseNumbersKey = "UseNumbers";
        private const string m_strExcludeKey = "Exclude";
        private const string m_strHelpId = "HID_WEB_PASSWORDSADD";

        /// <summary>
        /// Owns the ToolTip, so the tooltip is released when Dispose disposes this container.
        /// </summary>
        private IContainer components;
        private ToolTip ToolTipMain;
        private CheckBox chkUseNumbers;
        private CheckBox chkUseLetters;
        private Button cmdOK;
        private Button cmdCancel;
        private TextBox txtExclude;
        /// <summary>
        /// The two count boxes are NumericTextBox controls, which provide TextAsLong and
        /// VerifyBetween; the other text box is a plain TextBox.
        /// </summary>
        private NumericTextBox txtNumRows;
        private NumericTextBox txtNumChars;
        private Label lblExclude;
        private Label lblNumChars;
        private Label lblNumRows;

        /// <summary>
        /// These values are filled from stored settings on load and replaced with the entered
        /// values only after a successful OK.
        /// </summary>
        public int NumChars { get; private set; }
        /// <summary>
        /// Starts as an empty string rather than null, so a caller that reads Exclude before Load
        /// runs gets "".
        /// </summary>
        public string Exclude { get; private set; } = "";
        public int NumRows { get; private set; }
        public bool UseLetters { get; private set; }
        public bool UseNumbers { get; private set; }
        public string HelpContextId { get; set; }

        public dlgPasswordAutoGenerate()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Tab order runs rows, characters, letters, numbers, exclude, OK, Cancel. Because
        /// ControlBox is off, the window has no close button, so Cancel or Esc through CancelButton
        /// is the way to dismiss it. Load and HelpRequested are attached at the end of this method.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ToolTipMain = new ToolTip(components);
            chkUseNumbers = new CheckBox();
            chkUseLetters = new CheckBox();
            cmdOK = new Button();
            cmdCancel = new Button();
            txtExclude = new TextBox();
            txtNumRows = new NumericTextBox();
            txtNumChars = new NumericTextBox();
            lblExclude = new Label();
            lblNumChars = new Label();
            lblNumRows = new Label();
            SuspendLayout();
            //
            // chkUseNumbers
            //
            chkUseNumbers.BackColor = System.Drawing.SystemColors.Control;
            chkUseNumbers.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkUseNumbers.Cursor = Cursors.Default;
            chkUseNumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkUseNumbers.ForeColor = System.Drawing.SystemColors.ControlText;
            chkUseNumbers.Location = new System.Drawing.Point(50, 120);
            chkUseNumbers.Name = "chkUseNumbers";
            chkUseNumbers.RightToLeft = RightToLeft.No;
            chkUseNumbers.Size = new System.Drawing.Size(133, 17);
            chkUseNumbers.TabIndex = 3;
            chkUseNumbers.Text = "Use Numbers";
            chkUseNumbers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkUseNumbers.UseVisualStyleBackColor = true;
            //
            // chkUseLetters
            //
            chkUseLetters.BackColor = System.Drawing.SystemColors.Control;
            chkUseLetters.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkUseLetters.Cursor = Cursors.Default;
            chkUseLetters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkUseLetters.ForeColor = System.Drawing.SystemColors.ControlText;
            chkUseLetters.Location = new System.Drawing.Point(50, 88);
            chkUseLetters.Name = "chkUseLetters";
            chkUseLetters.RightToLeft = RightToLeft.No;
            chkUseLetters.Size = new System.Drawing.Size(133, 17);
            chkUseLetters.TabIndex = 2;
            chkUseLetters.Text = "Use Letters";
            chkUseLetters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkUseLetters.UseVisualStyleBackColor = true;
            //
            // cmdOK
            //
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(392, 200);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(81, 25);
            cmdOK.TabIndex = 5;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new EventHandler(cmdOK_Click);
            //
            // cmdCancel
            //
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(480, 200);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(81, 25);
            cmdCancel.TabIndex = 6;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            //
            // txtExclude
            //
            txtExclude.AcceptsReturn = true;
            txtExclude.BackColor = System.Drawing.SystemColors.Window;
            txtExclude.Cursor = Cursors.IBeam;
            txtExclude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtExclude.ForeColor = System.Drawing.SystemColors.WindowText;
            txtExclude.Location = new System.Drawing.Point(170, 151);
            txtExclude.MaxLength = 0;
            txtExclude.Name = "txtExclude";
            txtExclude.RightToLeft = RightToLeft.No;
            txtExclude.Size = new System.Drawing.Size(385, 20);
            txtExclude.TabIndex = 4;
            //
            // txtNumRows
            //
            txtNumRows.Location = new System.Drawing.Point(170, 23);
            txtNumRows.MaxLength = 6;
            txtNumRows.Name = "txtNumRows";
            txtNumRows.Size = new System.Drawing.Size(57, 20);
            txtNumRows.TabIndex = 0;
            txtNumRows.Text = "0";
            //
            // txtNumChars
            //
            txtNumChars.Location = new System.Drawing.Point(170, 55);
            txtNumChars.MaxLength = 3;
            txtNumChars.Name = "txtNumChars";
            txtNumChars.Size = new System.Drawing.Size(33, 20);
            txtNumChars.TabIndex = 1;
            txtNumChars.Text = "0";
            //
            // lblExclude
            //
            lblExclude.BackColor = System.Drawing.SystemColors.Control;
            lblExclude.Cursor = Cursors.Default;
            lblExclude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblExclude.ForeColor = System.Drawing.SystemColors.ControlText;
            lblExclude.Location = new System.Drawing.Point(14, 152);
            lblExclude.Name = "lblExclude";
            lblExclude.RightToLeft = RightToLeft.No;
            lblExclude.Size = new System.Drawing.Size(150, 17);
            lblExclude.TabIndex = 6;
            lblExclude.Text = "Exclude";
            lblExclude.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblNumChars
            //
            lblNumChars.BackColor = System.Drawing.SystemColors.Control;
            lblNumChars.Cursor = Cursors.Default;
            lblNumChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumChars.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumChars.Location = new System.Drawing.Point(14, 56);
            lblNumChars.Name = "lblNumChars";
            lblNumChars.RightToLeft = RightToLeft.No;
            lblNumChars.Size = new System.Drawing.Size(150, 17);
            lblNumChars.TabIndex = 2;
            lblNumChars.Text = "Number of Characters";
            lblNumChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblNumRows
            //
            lblNumRows.BackColor = System.Drawing.SystemColors.Control;
            lblNumRows.Cursor = Cursors.Default;
            lblNumRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumRows.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumRows.Location = new System.Drawing.Point(14, 24);
            lblNumRows.Name = "lblNumRows";
            lblNumRows.RightToLeft = RightToLeft.No;
            lblNumRows.Size = new System.Drawing.Size(150, 17);
            lblNumRows.TabIndex = 0;
            lblNumRows.Text = "Number of Rows to Generate";
            lblNumRows.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // dlgPasswordAutoGenerate
            //
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(570, 234);
            ControlBox = false;
            Controls.Add(chkUseNumbers);
            Controls.Add(chkUseLetters);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            Controls.Add(txtExclude);
            Controls.Add(txtNumRows);
            Controls.Add(txtNumChars);
            Controls.Add(lblExclude);
            Controls.Add(lblNumChars);
            Controls.Add(lblNumRows);
            Cursor = Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "dlgPasswordAutoGenerate";
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Auto Generate Passwords";
            Load += new EventHandler(dlgPasswordAutoGenerate_Load);
            HelpRequested += new HelpEventHandler(dlgPasswordAutoGenerate_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog without saving anything.
            DialogResult = DialogResult.Cancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // A failed check returns without setting DialogResult, so the dialog stays open with
            // focus on the field at fault. Enter also arrives here because cmdOK is the
            // AcceptButton.
            if (!Verify())
            {
                return;
            }
            Save();
            // Runs only after Save, so a caller that sees OK can read the properties.
            DialogResult = DialogResult.OK;
        }

        private void dlgPasswordAutoGenerate_Load(object sender, EventArgs e)
        {
            // Any HelpContextId a caller sets before showing the dialog is replaced here on every
            // Load.
            HelpContextId = m_strHelpId;

            // Key prefix plus name matches the keys Save writes, so a value saved on OK comes back
            // here next time. With nothing stored, both character sets start checked and the
            // length starts at 6.
            UseLetters = GlobalVariablesSingleton.FormSettings.GetSetting<bool>(m_strSection + "." + m_strUseLettersKey, true);
            UseNumbers = GlobalVariablesSingleton.FormSettings.GetSetting<bool>(m_strSection + "." + m_strUseNumbersKey, true);
            NumChars = GlobalVariablesSingleton.FormSettings.GetSetting<int>(m_strSection + "." + m_strNumCharsKey, 6);
            // The default of -1 means a first run shows an empty row count, so the user must type
            // one before Verify accepts it.
            NumRows = GlobalVariablesSingleton.FormSettings.GetSetting<int>(m_strSection + "." + m_strNumRowsKey, -1);
            Exclude = GlobalVariablesSingleton.FormSettings.GetSetting<string>(m_strSection + "." + m_strExcludeKey, "IO01");

            chkUseLetters.Checked = UseLetters;

            chkUseNumbers.Checked = UseNumbers;

            // A stored count of zero or less is shown as an empty box rather than a number that
            // Verify would reject.
            if (NumChars > 0)
            {
                txtNumChars.TextAsLong = NumChars;
            }
            else
            {
                txtNumChars.Text = "";
            }

            // The same rule applies to the row count.
            if (NumRows > 0)
            {
                txtNumRows.TextAsLong = NumRows;
            }
            else
            {
                txtNumRows.Text = "";
            }

            // Unlike the counts, the exclude text is shown as stored, including an empty string.
            txtExclude.Text = Exclude;

            return;
        }

        private void dlgPasswordAutoGenerate_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Uses whatever HelpContextId holds when F1 is pressed, which is normally the id set
            // on Load.
            global::BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the request handled stops it from reaching the parent form's help handler.
            hlpevent.Handled = true;
        }

        private void Save()
        {
            // Reloads the stored settings before writing, so the values set here are saved on top
            // of the current stored state.
            GlobalVariablesSingleton.FormSettings.Load();

            // Each property takes the same checkbox value that was just written, so storage and
            // properties agree.
            GlobalVariablesSingleton.FormSettings.SetSetting<bool>(m_strSection + "." + m_strUseLettersKey, chkUseLetters.Checked);
            UseLetters = chkUseLetters.Checked;
            GlobalVariablesSingleton.FormSettings.SetSetting<bool>(m_strSection + "." + m_strUseNumbersKey, chkUseNumbers.Checked);
            UseNumbers = chkUseNumbers.Checked;
            // The stored values come from the text boxes, which Verify has already limited to
            // their valid ranges.
            GlobalVariablesSingleton.FormSettings.SetSetting<int>(m_strSection + "." + m_strNumCharsKey, txtNumChars.TextAsLong);
            GlobalVariablesSingleton.FormSettings.SetSetting<int>(m_strSection + "." + m_strNumRowsKey, txtNumRows.TextAsLong);
            GlobalVariablesSingleton.FormSettings.SetSetting<string>(m_strSection + "." + m_strExcludeKey, txtExclude.Text);

            // The properties are updated only here, so after Cancel they still hold the values
            // read on Load.
            NumChars = txtNumChars.TextAsLong;
            NumRows = txtNumRows.TextAsLong;
            Exclude = txtExclude.Text;

            // Settings are written to storage only once, after every value has been set.
            GlobalVariablesSingleton.FormSettings.Save();
            return;
        }

        /// <summary>
        /// Returns true only when all three checks pass. They run in order, so when several inputs
        /// are wrong only the first one is reported and focused.
        /// </summary>
        private bool Verify()
        {
            // These bounds fit the box lengths: 999999 is the largest six-digit value and 255 fits
            // in three digits.
            if (!txtNumRows.VerifyBetween(lblNumRows.Text, 1, 999999))
            {
                txtNumRows.Focus();
                return false;
            }
            // Reached only when the row count is valid; a length of 0 or 256 fails here.
            if (!txtNumChars.VerifyBetween(lblNumChars.Text, 1, 255))
            {
                txtNumChars.Focus();
                return false;
            }
            // At least one character set must be chosen, or there would be no characters to build
            // passwords from.
            if (!chkUseLetters.Checked && !chkUseNumbers.Checked)
            {
                // The message is built from the checkbox captions, so changing their Text also
                // changes this prompt.
                JintMethods.ShowMessageBox(this, "Please check '" + chkUseLetters.Text + "' and/or '" + chkUseNumbers.Text + "'.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                chkUseLetters.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scripts find controls by these names, so renaming one breaks any script that uses it.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // Yields eight entries: the form, the two count boxes, both checkboxes, the exclude
            // box and both buttons. The labels are not exposed.
            yield return new JintWinFormsForm(this, "FormAutoGeneratePasswords");
            yield return new JintWinFormsTextBox(txtNumRows, "TextBoxNumberOfRows");
            yield return new JintWinFormsTextBox(txtNumChars, "TextBoxNumberOfCharacters");
            yield return new JintWinFormsCheckBox(chkUseLetters, "CheckBoxUseLetters");
            yield return new JintWinFormsCheckBox(chkUseNumbers, "CheckBoxUseNumbers");
            yield return new JintWinFormsTextBox(txtExclude, "TextBoxExclude");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        /// <summary>
        /// The explicit interface members forward to the Form methods so scripts can open the
        /// dialog, with or without an owner window.
        /// </summary>
        System.Windows.Forms.DialogResult IJintControlProviderForm.ShowDialog()
        {
            // Both overloads call Form.ShowDialog, so Load, Verify and Save behave the same
            // whether a script or other code opens the dialog.
            return ShowDialog();
        }

        System.Windows.Forms.DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the Form's Name, "dlgPasswordAutoGenerate" as set in InitializeComponent, not
        /// the script name "FormAutoGeneratePasswords" yielded by GetControls.
        /// </summary>
        string IJintControlProvider.Name => Name;
    }
}
