/*
 * Runs a modal dialog where the user types one question per attribute into a single-column grid.
 * The caller sets AttLabels and Questions before showing it. On load, the grid gets one row per
 * label and each cell is filled from Questions by row index. Edit opens a syntax editor on the
 * current row, and Verify checks every cell as a numeric expression. OK rejects bad numeric
 * entries, then rebuilds Questions from the non-empty cells and closes with DialogResult.OK.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    public class AcaImportancesSpecifyQuestionsForm : Form, IJintControlProviderForm
    {
        /// <summary>
        /// Sets the row count and row header text in Load, so it must be assigned before the form
        /// loads.
        /// </summary>
        private List<string> m_astrAttLabels;

        /// <summary>
        /// Created in Load but only read by the Verify button, so the symbol table is looked up on
        /// the first check, not when the dialog opens.
        /// </summary>
        private Lazy<SymbolTables> m_oSymbolTables;

        private IContainer components;
        private ToolTip ToolTipMain;
        private Button cmdEdit;
        private Button cmdVerify;
        private Button cmdCancel;
        private Button cmdOK;
        private DataGridView dgvQuestions;

        public List<string> AttLabels
        {
            set
            {
                this.m_astrAttLabels = value;
            }
        }

        /// <summary>
        /// Keyed by zero-based row index: Load reads it and Save replaces its contents.
        /// </summary>
        public IndexStringDictionary Questions { get; set; }

        public string HelpContextId { get; set; }

        public AcaImportancesSpecifyQuestionsForm()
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

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            using (SyntaxEditorForm oEditor = new SyntaxEditorForm()
            {
                HtmlToolBar = false,
                Language = GlobalVariablesSingleton.HtmlLanguage
            })
            {
                // The editor always works on column 0 of the current row, so the edited text is
                // written back into the question cell.
                if (dgvQuestions.CurrentCell.ColumnIndex != 0)
                    dgvQuestions.CurrentCell = dgvQuestions[0, dgvQuestions.CurrentRow.Index];

                if (dgvQuestions.CurrentCell.Value != null)
                    oEditor.EditText = (string)dgvQuestions.CurrentCell.Value;

                // The cell is only updated when the editor returns OK; cancelling leaves the cell
                // as it was.
                if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(oEditor, this) == DialogResult.OK)
                {
                    dgvQuestions.CurrentCell.Value = oEditor.EditText;
                }
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
                return;

            Save();

            DialogResult = DialogResult.OK;
        }

        private void cmdVerify_Click(object sender, EventArgs e)
        {
            var oResults = new VerifyResultCollection();

            // Empty cells are checked as an empty string. The prefix names the row from 1, so row
            // 0 reports as "Attribute 1 - ...".
            for (int i = 0; i < dgvQuestions.RowCount; i++)
            {
                var strQ = "";
                if (dgvQuestions[0, i].Value != null)
                    strQ = dgvQuestions[0, i].Value.ToString();
                ScriptMethods.VerifyNumericExpression(strQ, m_oSymbolTables.Value, oResults, "Attribute " + (i + 1) + " - ");
            }
            // Errors are numbered from 1 and separated by blank lines; with no errors a success
            // message is shown instead.
            if (oResults.Count > 0)
            {
                using (var oDlgResults = new dlgVerifyLog())
                {
                    Shared.IVerifyResultsLog iLog = oDlgResults;
                    iLog.AppendVerifyMessage("");
                    for (int i = 0; i < oResults.Count; i++)
                    {
                        iLog.AppendVerifyMessage((i + 1) + ". " + oResults[i].ErrorMessage);
                        iLog.AppendVerifyMessage("");
                    }
                    oDlgResults.ShowDialog();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }            
        }

        private void dlgImpSpecifyQuestions_Load(object sender, EventArgs e)
        {
            // Uses the active symbol table if there is one, otherwise a new authoring table.
            this.m_oSymbolTables = new Lazy<SymbolTables>(() => SymbolTables.ActiveSymbolTable ?? new SymbolTables(SymbolTables.SymbolTypes.AUTHORING));

            this.HelpContextId = "CustomizingtheImportanceQ";

            this.dgvQuestions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;


            dgvQuestions.TopLeftHeaderCell.Value = "Attribute";
            DataGridViewColumn column = new DataGridViewTextBoxColumn();
            column.HeaderText = "Question";
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvQuestions.Columns.Add(column);
            // One row per label, with headers such as "1. Price" for the label at index 0.
            dgvQuestions.RowCount = this.m_astrAttLabels.Count;
            for (int i = 0; i < this.m_astrAttLabels.Count; i++)
            {
                dgvQuestions.Rows[i].HeaderCell.Value = (i + 1) + ". " + this.m_astrAttLabels[i];
            }
            // Only indices present in Questions are filled; the other cells stay null.
            for (int i = 0; i < this.m_astrAttLabels.Count; i++)
            {
                if (this.Questions.Exists(i))
                {
                    dgvQuestions[0, i].Value = this.Questions[i];
                }
            }

            dgvQuestions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            // Row headers size to the widest label but are capped at a quarter of the grid width,
            // and the question column gets at least three quarters. For example, a 517-pixel grid
            // gives a 129-pixel cap and a column of at least 387 pixels.
            dgvQuestions.RowHeadersWidth = Math.Min(dgvQuestions.RowHeadersWidth, (int)(dgvQuestions.Width * .25));
            dgvQuestions.AutoResizeColumn(0);
            dgvQuestions.Columns[0].Width = Math.Max(dgvQuestions.Columns[0].Width, (int)(dgvQuestions.Width * .75));
        }

        private void dlgImpSpecifyQuestions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            hlpevent.Handled = true;
        }

        private void Save()
        {
            // Clearing first means a cell the user emptied drops its question. Indices stay
            // aligned with rows, so skipped rows leave gaps in the keys.
            this.Questions.RemoveAll();
            for (int i = 0; i < dgvQuestions.Rows.Count; i++)
            {
                string question = (string)dgvQuestions[0, i].Value;
                if (!string.IsNullOrEmpty(question))
                {
                    this.Questions.Add(i, question);
                }
            }
        }

        private bool Verify()
        {
            // Only cells that parse as a number are checked here; other text passes and is left to
            // the Verify button. A trimmed entry longer than 9 characters, such as "1234567890",
            // is rejected, as is any value of zero or less, such as "0" or "-2". Checking stops at
            // the first failing row, which is selected and given focus.
            for (int i = 0; i < dgvQuestions.RowCount; i++)
            {
                string entry = (string)dgvQuestions[0, i].Value;
                double value;
                if (!string.IsNullOrEmpty(entry) && NumericHelpers.IsDouble(entry, out value, false))
                {
                    if (entry.Trim().Length > 9)
                    {
                        dgvQuestions.CurrentCell = dgvQuestions[0, i];
                        MessageBox.Show(string.Format(GlobalStrings.STR_NUMBER_TOO_LONG, "attribute " + (i + 1)), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        dgvQuestions.Focus();
                        return false;
                    }
                    if (value <= 0.0)
                    {
                        dgvQuestions.CurrentCell = dgvQuestions[0, i];
                        MessageBox.Show("The numeric value for attribute " + (i + 1) + " must be greater than zero.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        dgvQuestions.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Yields the form and its controls, each under a fixed name, in this order.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormAcaSpecifyQuestions");
            yield return new JintWinFormsDataGridView(dgvQuestions, "DataGridQuestions");
            yield return new JintWinFormsButton(cmdEdit, "ButtonEdit");
            yield return new JintWinFormsButton(cmdVerify, "ButtonVerify");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AcaImportancesSpecifyQuestionsForm));
            this.ToolTipMain = new ToolTip(this.components);
            this.cmdEdit = new Button();
            this.cmdVerify = new Button();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.dgvQuestions = new DataGridView();
            ((ISupportInitialize)this.dgvQuestions).BeginInit();
            this.SuspendLayout();
            // 
            // cmdEdit
            // 
            this.cmdEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdEdit.BackColor = SystemColors.Control;
            this.cmdEdit.Cursor = Cursors.Default;
            this.cmdEdit.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdEdit.ForeColor = SystemColors.ControlText;
            this.cmdEdit.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEdit.Location = new Point(536, 112);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.RightToLeft = RightToLeft.No;
            this.cmdEdit.Size = new Size(33, 33);
            this.cmdEdit.TabIndex = 1;
            this.cmdEdit.TextAlign = ContentAlignment.BottomCenter;
            this.cmdEdit.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdEdit, "Edit Selected Question");
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.Click += new EventHandler(this.cmdEdit_Click);
            // 
            // cmdVerify
            // 
            this.cmdVerify.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdVerify.BackColor = SystemColors.Control;
            this.cmdVerify.Cursor = Cursors.Default;
            this.cmdVerify.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdVerify.ForeColor = SystemColors.ControlText;
            this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerify.Location = new Point(536, 160);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.RightToLeft = RightToLeft.No;
            this.cmdVerify.Size = new Size(33, 33);
            this.cmdVerify.TabIndex = 2;
            this.cmdVerify.TextAlign = ContentAlignment.BottomCenter;
            this.cmdVerify.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdVerify, "Check for Errors");
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new EventHandler(this.cmdVerify_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.BackColor = SystemColors.Control;
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Location = new Point(480, 376);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.BackColor = SystemColors.Control;
            this.cmdOK.Cursor = Cursors.Default;
            this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdOK.ForeColor = SystemColors.ControlText;
            this.cmdOK.Location = new Point(376, 376);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // dgvQuestions
            // 
            this.dgvQuestions.AllowUserToAddRows = false;
            this.dgvQuestions.AllowUserToDeleteRows = false;
            this.dgvQuestions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvQuestions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuestions.Location = new Point(13, 13);
            this.dgvQuestions.Name = "dgvQuestions";
            this.dgvQuestions.Size = new Size(517, 357);
            this.dgvQuestions.TabIndex = 0;
            // 
            // AcaImportancesSpecifyQuestionsForm
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(585, 431);
            this.ControlBox = false;
            this.Controls.Add(this.dgvQuestions);
            this.Controls.Add(this.cmdEdit);
            this.Controls.Add(this.cmdVerify);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(593, 447);
            this.Name = "AcaImportancesSpecifyQuestionsForm";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Specify Questions";
            this.Load += new EventHandler(this.dlgImpSpecifyQuestions_Load);
            this.HelpRequested += new HelpEventHandler(this.dlgImpSpecifyQuestions_HelpRequested);
            ((ISupportInitialize)this.dgvQuestions).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit interface members forward to the Form methods and property of the same
        /// name.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }
        string IJintControlProvider.Name => Name;
    }
}
