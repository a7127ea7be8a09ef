/*
 * Shows a dialog comparing two respondents that share the same internal respondent number, and
 * records which duplicate-handling action the user picks. The caller sets DiffTable,
 * RespondentNumber and optionally Action before the form loads. On load, the form binds the table
 * to the grid, colours rows whose hidden fourth column is false, places the grid under the warning
 * text and preselects the option that matches the incoming Action. Continue turns the chosen
 * option and the apply-to-all checkbox into a single Action value, while Quit sets QUIT, so Action
 * carries the result once the form closes.
 */
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    public class DuplicateRespondentsForm : BRASATECMemoryForm
    {
        #region Declarations
        private IContainer components = null;
        private CheckBox ckApplyAll;
        private Button btQuit;
        private PictureBox picExclamation;
        private Label lblDuplicateWarning1;
        private Label lblDuplicateWarning2;
        private RadioButton optOverwrite;
        private RadioButton optAccumulate;
        private RadioButton optCombine;
        private RadioButton optSkip;
        private Button btApply;
        private FpSpread dgvDuplicates;
        private SheetView dgvDuplicates_Sheet;
        #endregion

        #region Properties
        /// <summary>
        /// Needs at least four columns, with a bool in column 3 on every row; the load handler
        /// casts that value directly.
        /// </summary>
        public BaseSheetDataModel DiffTable { get; set; }
        public Int64 RespondentNumber { get; set; }
        /// <summary>
        /// Serves as both input and output. UNDEFINED and QUIT match no case in the load switch, so
        /// they leave every option unticked.
        /// </summary>
        public EDuplicateRespondentAction.Enum Action { get; set; }
        #endregion

        #region Constructors and Destructors
        public DuplicateRespondentsForm()
        {
            InitializeComponent();

            this.RespondentNumber = 0;
            // Set after InitializeComponent, so a caller that never assigns Action opens the form
            // with nothing preselected.
            this.Action = EDuplicateRespondentAction.Enum.UNDEFINED;
        }
        #endregion

        private void DuplicateRespondentsForm_Load(object sender, EventArgs e)
        {
            SystemSounds.Beep.Play();
            this.lblDuplicateWarning1.Text = string.Format("The respondent that is about to be accumulated has the same internal respondent number as another respondent that has already been accumulated (sys_RespNum = {0} for both respondents)." + Environment.NewLine + Environment.NewLine + "The data differences between the two respondents have been marked in red.", this.RespondentNumber);

            // Add data to spreadsheet
            this.dgvDuplicates_Sheet.Models.Data = this.DiffTable;

            // Add headers
            this.dgvDuplicates_Sheet.Columns[0].Label = "Field";
            this.dgvDuplicates_Sheet.Columns[1].Label = "Current";
            this.dgvDuplicates_Sheet.Columns[2].Label = "New";

            // Do not need to see the "Equal" column
            this.dgvDuplicates_Sheet.Columns[3].Visible = false;

            // Set alignment of the displayed columns
            Column column = this.dgvDuplicates_Sheet.Columns[0, 2];
            // The two-index indexer selects columns 0 through 2 as one range, so both alignments
            // reach all three visible columns.
            column.VerticalAlignment = CellVerticalAlignment.Bottom;
            column.HorizontalAlignment = CellHorizontalAlignment.Center;

            // Change colors of mismatched cells
            for (int index = 0; index < this.DiffTable.RowCount; index++)
            {
                // False means the current and new values differ; only the two value cells turn
                // red, not the field name.
                if (!(bool)this.DiffTable.GetValue(index, 3))
                {
                    Cell cell = this.dgvDuplicates_Sheet.Cells[index, 1];
                    cell.BackColor = Color.Red;
                    cell.ForeColor = Color.White;
                    cell = this.dgvDuplicates_Sheet.Cells[index, 2];
                    cell.BackColor = Color.Red;
                    cell.ForeColor = Color.White;
                }
            }

            // Adjust location and height of spreadsheet
            int oldTop = this.dgvDuplicates.Location.Y;
            // With the designer values, the icon ends at 60 and the label at 118, so the grid's
            // top moves from 121 to 123.
            this.dgvDuplicates.Location = new Point(this.dgvDuplicates.Location.X, Math.Max(this.picExclamation.Bottom + 5, this.lblDuplicateWarning1.Bottom + 5));
            // Grows by the absolute shift: with the numbers above, the height goes from 205 to
            // 207.
            this.dgvDuplicates.Height += Math.Abs(this.dgvDuplicates.Location.Y - oldTop);

            // Adjust column widths so that they're equal
            int columnWidth = (this.dgvDuplicates.Width - 25) / 3;
            this.dgvDuplicates_Sheet.Columns[0].Width = columnWidth;
            this.dgvDuplicates_Sheet.Columns[1].Width = columnWidth;
            this.dgvDuplicates_Sheet.Columns[2].Width = columnWidth;

            // Restore checkbox and option settings from last time the form was opened (if set in properties)
            switch (this.Action)
            {
                // Each _ALL value also ticks the apply-all checkbox; the plain value only selects
                // its option.
                case EDuplicateRespondentAction.Enum.COMBINE:
                    this.optCombine.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.COMBINE_ALL:
                    this.optCombine.Checked = true;
                    this.ckApplyAll.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.OVERWRITE:
                    this.optOverwrite.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.OVERWRITE_ALL:
                    this.optOverwrite.Checked = true;
                    this.ckApplyAll.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.ACCUMULATE:
                    this.optAccumulate.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.ACCUMULATE_ALL:
                    this.optAccumulate.Checked = true;
                    this.ckApplyAll.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.SKIP:
                    this.optSkip.Checked = true;
                    break;
                case EDuplicateRespondentAction.Enum.SKIP_ALL:
                    this.optSkip.Checked = true;
                    this.ckApplyAll.Checked = true;
                    break;
            }
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            // Action changes only if an option is ticked, so with none ticked it keeps its value
            // from load, and only UNDEFINED keeps the form open.
            if (this.optOverwrite.Checked)
            {
                this.Action = this.ckApplyAll.Checked ? EDuplicateRespondentAction.Enum.OVERWRITE_ALL : EDuplicateRespondentAction.Enum.OVERWRITE;
            }
            else if (this.optAccumulate.Checked)
            {
                this.Action = this.ckApplyAll.Checked ? EDuplicateRespondentAction.Enum.ACCUMULATE_ALL : EDuplicateRespondentAction.Enum.ACCUMULATE;
            }
            else if (this.optCombine.Checked)
            {
                this.Action = this.ckApplyAll.Checked ? EDuplicateRespondentAction.Enum.COMBINE_ALL : EDuplicateRespondentAction.Enum.COMBINE;
            }
            else if (this.optSkip.Checked)
            {
                this.Action = this.ckApplyAll.Checked ? EDuplicateRespondentAction.Enum.SKIP_ALL : EDuplicateRespondentAction.Enum.SKIP;
            }

            if (this.Action == EDuplicateRespondentAction.Enum.UNDEFINED)
            {
                MessageBox.Show("Please select an action to perform.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.Close();
            }
        }

        private void btQuit_Click(object sender, EventArgs e)
        {
            // Set whatever option is ticked, so the caller sees QUIT rather than a half-made
            // choice.
            this.Action = EDuplicateRespondentAction.Enum.QUIT;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing in this class adds to components, so it stays null here and only the base
            // disposal runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is anchored on all four sides, so it grows with the form while the options and
        /// buttons stay pinned to the bottom. The sheet starts with no rows or columns until load
        /// binds DiffTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.picExclamation = new System.Windows.Forms.PictureBox();
            this.lblDuplicateWarning1 = new System.Windows.Forms.Label();
            this.lblDuplicateWarning2 = new System.Windows.Forms.Label();
            this.ckApplyAll = new System.Windows.Forms.CheckBox();
            this.btQuit = new System.Windows.Forms.Button();
            this.optOverwrite = new System.Windows.Forms.RadioButton();
            this.optAccumulate = new System.Windows.Forms.RadioButton();
            this.optCombine = new System.Windows.Forms.RadioButton();
            this.optSkip = new System.Windows.Forms.RadioButton();
            this.btApply = new System.Windows.Forms.Button();
            this.dgvDuplicates = new FarPoint.Win.Spread.FpSpread();
            this.dgvDuplicates_Sheet = new FarPoint.Win.Spread.SheetView();
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDuplicates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDuplicates_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // picExclamation
            // 
            this.picExclamation.BackColor = System.Drawing.SystemColors.Control;
            this.picExclamation.Cursor = System.Windows.Forms.Cursors.Default;
            this.picExclamation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picExclamation.Image = global::LighthouseStudio.Core.Properties.Resources.warning_48;
            this.picExclamation.Location = new System.Drawing.Point(12, 12);
            this.picExclamation.Name = "picExclamation";
            this.picExclamation.Size = new System.Drawing.Size(48, 48);
            this.picExclamation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picExclamation.TabIndex = 1;
            this.picExclamation.TabStop = false;
            // 
            // lblDuplicateWarning1
            // 
            this.lblDuplicateWarning1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDuplicateWarning1.BackColor = System.Drawing.SystemColors.Control;
            this.lblDuplicateWarning1.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDuplicateWarning1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDuplicateWarning1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDuplicateWarning1.Location = new System.Drawing.Point(78, 12);
            this.lblDuplicateWarning1.Name = "lblDuplicateWarning1";
            this.lblDuplicateWarning1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDuplicateWarning1.Size = new System.Drawing.Size(500, 106);
            this.lblDuplicateWarning1.TabIndex = 0;
            this.lblDuplicateWarning1.Text = "Text";
            // 
            // lblDuplicateWarning2
            // 
            this.lblDuplicateWarning2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDuplicateWarning2.AutoSize = true;
            this.lblDuplicateWarning2.BackColor = System.Drawing.SystemColors.Control;
            this.lblDuplicateWarning2.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDuplicateWarning2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDuplicateWarning2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDuplicateWarning2.Location = new System.Drawing.Point(12, 338);
            this.lblDuplicateWarning2.Name = "lblDuplicateWarning2";
            this.lblDuplicateWarning2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDuplicateWarning2.Size = new System.Drawing.Size(267, 13);
            this.lblDuplicateWarning2.TabIndex = 1;
            this.lblDuplicateWarning2.Text = "What action would you like to take for this respondent?";
            // 
            // ckApplyAll
            // 
            this.ckApplyAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ckApplyAll.AutoSize = true;
            this.ckApplyAll.Location = new System.Drawing.Point(12, 487);
            this.ckApplyAll.Name = "ckApplyAll";
            this.ckApplyAll.Size = new System.Drawing.Size(262, 17);
            this.ckApplyAll.TabIndex = 5;
            this.ckApplyAll.Text = "Apply the same action to all duplicate respondents";
            this.ckApplyAll.UseVisualStyleBackColor = true;
            // 
            // btQuit
            // 
            this.btQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btQuit.Location = new System.Drawing.Point(503, 483);
            this.btQuit.Name = "btQuit";
            this.btQuit.Size = new System.Drawing.Size(75, 23);
            this.btQuit.TabIndex = 7;
            this.btQuit.Text = "Quit";
            this.btQuit.UseVisualStyleBackColor = true;
            this.btQuit.Click += new System.EventHandler(this.btQuit_Click);
            // 
            // optOverwrite
            // 
            this.optOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.optOverwrite.AutoSize = true;
            this.optOverwrite.Location = new System.Drawing.Point(12, 362);
            this.optOverwrite.Name = "optOverwrite";
            this.optOverwrite.Size = new System.Drawing.Size(313, 17);
            this.optOverwrite.TabIndex = 1;
            this.optOverwrite.TabStop = true;
            this.optOverwrite.Text = "Overwrite existing respondent data with new respondent data";
            this.optOverwrite.UseVisualStyleBackColor = true;
            // 
            // optAccumulate
            // 
            this.optAccumulate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.optAccumulate.AutoSize = true;
            this.optAccumulate.Location = new System.Drawing.Point(12, 393);
            this.optAccumulate.Name = "optAccumulate";
            this.optAccumulate.Size = new System.Drawing.Size(276, 17);
            this.optAccumulate.TabIndex = 2;
            this.optAccumulate.TabStop = true;
            this.optAccumulate.Text = "Accumulate respondent with new respondent number";
            this.optAccumulate.UseVisualStyleBackColor = true;
            // 
            // optCombine
            // 
            this.optCombine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.optCombine.AutoSize = true;
            this.optCombine.Location = new System.Drawing.Point(12, 424);
            this.optCombine.Name = "optCombine";
            this.optCombine.Size = new System.Drawing.Size(309, 17);
            this.optCombine.TabIndex = 3;
            this.optCombine.TabStop = true;
            this.optCombine.Text = "Combine existing respondent data with new respondent data";
            this.optCombine.UseVisualStyleBackColor = true;
            // 
            // optSkip
            // 
            this.optSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.optSkip.AutoSize = true;
            this.optSkip.Location = new System.Drawing.Point(12, 455);
            this.optSkip.Name = "optSkip";
            this.optSkip.Size = new System.Drawing.Size(121, 17);
            this.optSkip.TabIndex = 4;
            this.optSkip.TabStop = true;
            this.optSkip.Text = "Skip this respondent";
            this.optSkip.UseVisualStyleBackColor = true;
            // 
            // btApply
            // 
            this.btApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btApply.Location = new System.Drawing.Point(419, 483);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(74, 23);
            this.btApply.TabIndex = 6;
            this.btApply.Text = "Continue";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // dgvDuplicates
            // 
            this.dgvDuplicates.AccessibleDescription = "dgvDuplicates, Sheet";
            this.dgvDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvDuplicates.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.dgvDuplicates.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.dgvDuplicates.Location = new System.Drawing.Point(12, 121);
            this.dgvDuplicates.Name = "dgvDuplicates";
            this.dgvDuplicates.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.dgvDuplicates.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.dgvDuplicates_Sheet});
            this.dgvDuplicates.Size = new System.Drawing.Size(566, 205);
            this.dgvDuplicates.TabIndex = 8;
            this.dgvDuplicates.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.dgvDuplicates.InterfaceRenderer = GlobalMethods.ValletecInterfaceRenderer;
            // 
            // dgvDuplicates_Sheet
            // 
            this.dgvDuplicates_Sheet.Reset();
            this.dgvDuplicates_Sheet.SheetName = "Sheet";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.dgvDuplicates_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.dgvDuplicates_Sheet.ColumnCount = 0;
            this.dgvDuplicates_Sheet.RowCount = 0;
            this.dgvDuplicates_Sheet.ActiveColumnIndex = -1;
            this.dgvDuplicates_Sheet.ActiveRowIndex = -1;
            this.dgvDuplicates_Sheet.RowHeader.Visible = false;
            this.dgvDuplicates_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // DuplicateRespondentsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(595, 522);
            this.ControlBox = false;
            this.Controls.Add(this.dgvDuplicates);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.optSkip);
            this.Controls.Add(this.optCombine);
            this.Controls.Add(this.optAccumulate);
            this.Controls.Add(this.optOverwrite);
            this.Controls.Add(this.btQuit);
            this.Controls.Add(this.ckApplyAll);
            this.Controls.Add(this.lblDuplicateWarning2);
            this.Controls.Add(this.lblDuplicateWarning1);
            this.Controls.Add(this.picExclamation);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(603, 556);
            this.Name = "DuplicateRespondentsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Duplicate Respondents";
            this.Load += new System.EventHandler(this.DuplicateRespondentsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDuplicates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDuplicates_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
