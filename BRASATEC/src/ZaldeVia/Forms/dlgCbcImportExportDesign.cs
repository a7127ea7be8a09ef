/*
 * A modal dialog that lets the user start either an import or an export of a design, with checkbox
 * options for each. The caller sets the option properties, then shows the dialog. Load copies
 * those properties into the checkboxes. The Import or Export button calls Save to copy every
 * checkbox back into the properties, raises its own flag and closes. Cancel closes without saving,
 * so both flags stay false. GetControls exposes each control paired with a fixed string name.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    public class dlgCbcImportExportDesign : Form, AldeTix.Wcf.Interfaces.IJintControlProviderForm, AldeTix.Wcf.Interfaces.IJintControlProvider
    {
        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing)
        {
            // Disposing the container also disposes ToolTipMain, because it was created with this
            // container.
            if (Disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(Disposing);
        }

        // Required by the Windows Form Designer
        private IContainer components;
        public ToolTip ToolTipMain;
        public Button cmdCancel;
        public Button cmdHelp;
        public CheckBox chkExportFixed;
        public CheckBox chkExportRandom;
        public Button cmdExportDesign;
        public GroupBox fraExportDesign;
        public CheckBox chkImportIgnoreFirstRow;
        public Button cmdImportDesign;
        public CheckBox chkImportFixed;
        public CheckBox chkImportRandom;
        public Label lblImportNote;
        public GroupBox fraImportDesign;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.fraExportDesign = new System.Windows.Forms.GroupBox();
            this.chkExportFixed = new System.Windows.Forms.CheckBox();
            this.chkExportRandom = new System.Windows.Forms.CheckBox();
            this.cmdExportDesign = new System.Windows.Forms.Button();
            this.fraImportDesign = new System.Windows.Forms.GroupBox();
            this.chkImportIgnoreFirstRow = new System.Windows.Forms.CheckBox();
            this.cmdImportDesign = new System.Windows.Forms.Button();
            this.chkImportFixed = new System.Windows.Forms.CheckBox();
            this.chkImportRandom = new System.Windows.Forms.CheckBox();
            this.lblImportNote = new System.Windows.Forms.Label();
            this.fraExportDesign.SuspendLayout();
            this.fraImportDesign.SuspendLayout();
            this.SuspendLayout();
            //
            //cmdHelp
            //
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new Point(8, 296);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new Size(25, 25);
            this.cmdHelp.TabIndex = 2;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new EventHandler(cmdHelp_Click);
            //
            //cmdCancel
            //
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new Point(384, 296);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new Size(81, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(cmdCancel_Click);
            //
            //fraExportDesign
            //
            this.fraExportDesign.Controls.Add(this.chkExportFixed);
            this.fraExportDesign.Controls.Add(this.chkExportRandom);
            this.fraExportDesign.Controls.Add(this.cmdExportDesign);
            this.fraExportDesign.Location = new Point(8, 168);
            this.fraExportDesign.Name = "fraExportDesign";
            this.fraExportDesign.Size = new Size(457, 113);
            this.fraExportDesign.TabIndex = 1;
            this.fraExportDesign.TabStop = false;
            this.fraExportDesign.Text = "Export Design";
            //
            //chkExportFixed
            //
            this.chkExportFixed.BackColor = System.Drawing.SystemColors.Control;
            this.chkExportFixed.Checked = true;
            this.chkExportFixed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExportFixed.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkExportFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.chkExportFixed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkExportFixed.Location = new Point(16, 80);
            this.chkExportFixed.Name = "chkExportFixed";
            this.chkExportFixed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkExportFixed.Size = new Size(289, 17);
            this.chkExportFixed.TabIndex = 2;
            this.chkExportFixed.Text = "Export Fixed Tasks";
            this.chkExportFixed.UseVisualStyleBackColor = true;
            //
            //chkExportRandom
            //
            this.chkExportRandom.BackColor = System.Drawing.SystemColors.Control;
            this.chkExportRandom.Checked = true;
            this.chkExportRandom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExportRandom.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkExportRandom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.chkExportRandom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkExportRandom.Location = new Point(16, 56);
            this.chkExportRandom.Name = "chkExportRandom";
            this.chkExportRandom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkExportRandom.Size = new Size(289, 17);
            this.chkExportRandom.TabIndex = 1;
            this.chkExportRandom.Text = "Export Random Tasks";
            this.chkExportRandom.UseVisualStyleBackColor = true;
            //
            //cmdExportDesign
            //
            this.cmdExportDesign.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExportDesign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdExportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdExportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdExportDesign.Location = new Point(16, 24);
            this.cmdExportDesign.Name = "cmdExportDesign";
            this.cmdExportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdExportDesign.Size = new Size(113, 25);
            this.cmdExportDesign.TabIndex = 0;
            this.cmdExportDesign.Text = "Export Design";
            this.cmdExportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdExportDesign.UseVisualStyleBackColor = true;
            this.cmdExportDesign.Click += new EventHandler(cmdExportDesign_Click);
            //
            //fraImportDesign
            //
            this.fraImportDesign.Controls.Add(this.chkImportIgnoreFirstRow);
            this.fraImportDesign.Controls.Add(this.cmdImportDesign);
            this.fraImportDesign.Controls.Add(this.chkImportFixed);
            this.fraImportDesign.Controls.Add(this.chkImportRandom);
            this.fraImportDesign.Controls.Add(this.lblImportNote);
            this.fraImportDesign.Location = new Point(8, 8);
            this.fraImportDesign.Name = "fraImportDesign";
            this.fraImportDesign.Size = new Size(457, 153);
            this.fraImportDesign.TabIndex = 0;
            this.fraImportDesign.TabStop = false;
            this.fraImportDesign.Text = "Import Design";
            //
            //chkImportIgnoreFirstRow
            //
            this.chkImportIgnoreFirstRow.BackColor = System.Drawing.SystemColors.Control;
            this.chkImportIgnoreFirstRow.Checked = true;
            this.chkImportIgnoreFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImportIgnoreFirstRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkImportIgnoreFirstRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.chkImportIgnoreFirstRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkImportIgnoreFirstRow.Location = new Point(16, 56);
            this.chkImportIgnoreFirstRow.Name = "chkImportIgnoreFirstRow";
            this.chkImportIgnoreFirstRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkImportIgnoreFirstRow.Size = new Size(391, 17);
            this.chkImportIgnoreFirstRow.TabIndex = 2;
            this.chkImportIgnoreFirstRow.Text = "First row contains column headers (these will be ignored)";
            this.chkImportIgnoreFirstRow.UseVisualStyleBackColor = true;
            //
            //cmdImportDesign
            //
            this.cmdImportDesign.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportDesign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdImportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImportDesign.Location = new Point(16, 24);
            this.cmdImportDesign.Name = "cmdImportDesign";
            this.cmdImportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImportDesign.Size = new Size(113, 25);
            this.cmdImportDesign.TabIndex = 1;
            this.cmdImportDesign.Text = "Import Design";
            this.cmdImportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImportDesign.UseVisualStyleBackColor = true;
            this.cmdImportDesign.Click += new EventHandler(cmdImportDesign_Click);
            //
            //chkImportFixed
            //
            this.chkImportFixed.BackColor = System.Drawing.SystemColors.Control;
            this.chkImportFixed.Checked = true;
            this.chkImportFixed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImportFixed.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkImportFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.chkImportFixed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkImportFixed.Location = new Point(16, 104);
            this.chkImportFixed.Name = "chkImportFixed";
            this.chkImportFixed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkImportFixed.Size = new Size(289, 17);
            this.chkImportFixed.TabIndex = 4;
            this.chkImportFixed.Text = "Import Fixed Tasks";
            this.chkImportFixed.UseVisualStyleBackColor = true;
            //
            //chkImportRandom
            //
            this.chkImportRandom.BackColor = System.Drawing.SystemColors.Control;
            this.chkImportRandom.Checked = true;
            this.chkImportRandom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImportRandom.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkImportRandom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.chkImportRandom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkImportRandom.Location = new Point(16, 80);
            this.chkImportRandom.Name = "chkImportRandom";
            this.chkImportRandom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkImportRandom.Size = new Size(289, 17);
            this.chkImportRandom.TabIndex = 3;
            this.chkImportRandom.Text = "Import Random Tasks";
            this.chkImportRandom.UseVisualStyleBackColor = true;
            //
            //lblImportNote
            //
            this.lblImportNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblImportNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblImportNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.lblImportNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblImportNote.Location = new Point(16, 128);
            this.lblImportNote.Name = "lblImportNote";
            this.lblImportNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblImportNote.Size = new Size(436, 17);
            this.lblImportNote.TabIndex = 5;
            this.lblImportNote.Text = "Note: Most users will not import a design, but will use those generated by the CBC designer.";
            //
            //dlgCbcImportExportDesign
            //
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new Size(474, 331);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.fraExportDesign);
            this.Controls.Add(this.fraImportDesign);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgCbcImportExportDesign";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import / Export CBC Design";
            this.Load += new EventHandler(dlgCbcImportExportDesign_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(dlgCbcImportExportDesign_HelpRequested);
            this.fraExportDesign.ResumeLayout(false);
            this.fraImportDesign.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Load always overwrites this value, so a value set before showing the dialog is replaced.
        /// </summary>
        public string? HelpContextId { get; set; }

        /// <summary>
        /// Only the two action buttons set Import or Export to true. Load clears both, so each
        /// showing starts with neither flag set.
        /// </summary>
        public bool Export { get; private set; }
        public bool ExportFixedTasks { get; set; }
        public bool ExportRandomTasks { get; set; }
        public bool Import { get; private set; }
        public bool ImportFixedTasks { get; set; }
        public bool ImportIgnoreFirstRow { get; set; }
        public bool ImportRandomTasks { get; set; }

        /// <summary>
        /// Save is not called here, so the option properties keep the values the caller passed in.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// Save runs before Close so that, once ShowDialog returns, the caller can read both the
        /// chosen options and the Import flag.
        /// </summary>
        private void cmdImportDesign_Click(object sender, EventArgs e)
        {
            Save();
            Import = true;
            Close();
        }

        private void cmdExportDesign_Click(object sender, EventArgs e)
        {
            Save();
            Export = true;
            Close();
        }

        /// <summary>
        /// Load runs after the caller has set the properties, so those values replace the
        /// designer's Checked = true defaults. For example, an option property left at false from
        /// the constructor shows as unchecked.
        /// </summary>
        private void dlgCbcImportExportDesign_Load(object sender, EventArgs e)
        {
            Export = false;
            Import = false;

            HelpContextId = "HID_WEB_CBC_EXPORTING";
            chkImportIgnoreFirstRow.Checked = ImportIgnoreFirstRow;
            chkImportFixed.Checked = ImportFixedTasks;
            chkImportRandom.Checked = ImportRandomTasks;
            chkExportFixed.Checked = ExportFixedTasks;
            chkExportRandom.Checked = ExportRandomTasks;
        }

        /// <summary>
        /// All five options are copied whichever button was pressed, so an export also updates the
        /// import options.
        /// </summary>
        private void Save()
        {
            ImportIgnoreFirstRow = chkImportIgnoreFirstRow.Checked;
            ImportRandomTasks = chkImportRandom.Checked;
            ImportFixedTasks = chkImportFixed.Checked;

            ExportRandomTasks = chkExportRandom.Checked;
            ExportFixedTasks = chkExportFixed.Checked;
        }

        /// <summary>
        /// Setting Handled stops the F1 request from being passed on to the parent control.
        /// </summary>
        private void dlgCbcImportExportDesign_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The properties are set before InitializeComponent, which is safe because their setters
        /// do not touch any control.
        /// </summary>
        public dlgCbcImportExportDesign()
        {
            ImportRandomTasks = false;
            ImportIgnoreFirstRow = false;
            ImportFixedTasks = false;
            Import = false;

            ExportRandomTasks = false;
            ExportFixedTasks = false;
            Export = false;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// This is a lazy iterator that yields ten wrappers. Each enumeration creates new wrapper
        /// objects around the same controls.
        /// </summary>
        public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormImportExportCbcDesign");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdImportDesign, "ButtonImport");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkImportIgnoreFirstRow, "CheckboxFirstRow");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkImportRandom, "CheckboxImportRandom");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkImportFixed, "CheckboxImportFixed");

            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdExportDesign, "ButtonExport");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkExportRandom, "CheckboxExportRandom");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkExportFixed, "CheckboxExportFixed");

            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdHelp, "ButtonHelp");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCancel, "ButtonCancel");
        }
        /// <summary>
        /// These explicit interface members forward to Form.ShowDialog, so callers through the
        /// interface get the same modal behaviour.
        /// </summary>
        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, which InitializeComponent sets to "dlgCbcImportExportDesign".
        /// </summary>
        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name => this.Name;
    }
}
