/*
 * A modal editor for a Prohibition, shown as a grid with one row per attribute from the
 * AttributeManager and one column per concept. Each cell is a dropdown whose index 0 is blank and
 * whose index n stands for level n-1. The caller sets AttMgr, MaxConcepts and Prohib before
 * showing the form, because Load reads all three to build the grid and fill it from the
 * prohibition's iterator. The radio buttons and the concept-count dropdown add or drop columns
 * through SetNumConcepts. OK runs Verify and then Save, which rewrites the same Prohibition object
 * in place.
 */
using FarPoint.Win.Spread.CellType;
using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Forms {
    public class dlgEditProhibition : System.Windows.Forms.Form {
        private string m_strDialogCaption = "Edit Prohibition";
        /// <summary>
        /// Upper bound for the concept-count dropdown; below 2 the dropdown stays empty and the
        /// within/between controls are hidden.
        /// </summary>
        private int m_lMaxConcepts;
        private AttributeManager m_oAttMgr;
        /// <summary>
        /// Save clears and refills this same object, so the caller's reference sees the edits once
        /// OK succeeds.
        /// </summary>
        private Prohibition m_oProhib;
        /// <summary>
        /// True while Load sets Checked and SelectedIndex, so the change handlers do not call
        /// SetNumConcepts before the grid columns exist.
        /// </summary>
        private bool m_bIgnoreEvents;

        public dlgEditProhibition() {
            InitializeComponent();
        }

        protected override void Dispose(bool Disposing) {
            if (Disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }


        public AttributeManager AttMgr {
            set {
                m_oAttMgr = value;
            }
        }

        public string DialogCaption {
            set {
                m_strDialogCaption = value;
            }
        }

        public int MaxConcepts {
            set {
                m_lMaxConcepts = value;
            }
        }

        public Prohibition Prohib {
            get { return m_oProhib; }
            set { m_oProhib = value; }
        }

        public string HelpContextId { get; set; }

        private void cboNumConcepts_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (m_bIgnoreEvents) {
                return;
            }

            // Dropdown items start at "2 Concepts", so index 0 means 2 columns and index 1 means
            // 3.
            SetNumConcepts(cboNumConcepts.SelectedIndex + 2);
        }

        private void cmdOK_Click(object sender, System.EventArgs e) {
            if (!Verify())
                return;

            // Reached only after Verify passes; on failure the dialog stays open with no
            // DialogResult set.
            Save();

            DialogResult = DialogResult.OK;
        }

        private void dlgEditProhibition_Load(object sender, System.EventArgs e) {
            int lLev = 0;
            int lAtt = 0;
            int lConcept = 0;
            // A count of 0 or 1 is treated as within-concept; 0 is raised to 1 below so the grid
            // always has at least one column.
            int lNumConcepts = m_oProhib.GetNumConcepts();

            m_bIgnoreEvents = true;
            //S1921
            Text = m_strDialogCaption;

            // Load the drop down
            for (int i = 2; i <= m_lMaxConcepts; i++) {
                // Item i-2 holds the text for i concepts, which is the mapping the "+ 2" and "- 2"
                // index arithmetic elsewhere relies on.
                cboNumConcepts.Items.Add(i + " Concepts");
            }
            if (lNumConcepts <= 1) {
                // The list is empty when MaxConcepts is below 2, so the selection is set only if
                // an item exists.
                if (cboNumConcepts.Items.Count > 0)
                    cboNumConcepts.SelectedIndex = 0;
                optWithinConcept.Checked = true;
                cboNumConcepts.Enabled = false;
                if (lNumConcepts == 0)
                    lNumConcepts = 1;
            } else {
                optBetweenConcept.Checked = true;
                cboNumConcepts.SelectedIndex = (lNumConcepts - 2);
            }

            // Initialize all the concepts.
            fpProhib_Sheet.Columns.Clear();
            fpProhib_Sheet.ColumnCount = lNumConcepts;
            for (int i = 0; i < lNumConcepts; i++) {
                // A placeholder cell type; InitializeConcept replaces it with a per-cell dropdown
                // listing that row's levels.
                fpProhib_Sheet.Columns[i].CellType = new ComboBoxCellType();
            }
            fpProhib_Sheet.RowCount = m_oAttMgr.Count;
            for (int i = 0; i < lNumConcepts; i++) {
                InitializeConcept(i);
            }

            // If only one concept allowed, hide controls.
            if (m_lMaxConcepts < 2) {
                optWithinConcept.Visible = false;
                optBetweenConcept.Visible = false;
                cboNumConcepts.Visible = false;
                imgNumConceptsTip.Visible = false;
            }

            // Show current prohibition.
            m_oProhib.InitializeIterator();
            // Each step yields a (concept, attribute, level) triple, and the level is stored plus
            // one because index 0 is the blank entry, e.g. level 0 shows as combo index 1.
            while (m_oProhib.GetNext(ref lConcept, ref lAtt, ref lLev)) {
                fpProhib_Sheet.SetValue(lAtt, lConcept, lLev + 1);
            }

            //S1120 - need these settings or the tool tip is too delayed.
            fpProhib.TextTipDelay = 0;
            fpProhib.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;

            RepaintGrid();
            m_bIgnoreEvents = false;
        }

        private void fpProhib_TextTipFetch(object sender, FarPoint.Win.Spread.TextTipFetchEventArgs e) {
            e.ShowTip = true;
            // Grid rows correspond one-to-one with AttMgr entries, so the row index is used
            // directly as the attribute index.
            e.TipText = "Attribute: " + m_oAttMgr[e.Row].DisplayText;
        }

        private void imgNumConceptsTip_Click(object sender, System.EventArgs e) {
            // using block always disposes the dialog when done
            using (frmTip dlgForm = new frmTip()) {
                dlgForm.TipText = "You may have a between-concept prohibition involving up to the number of concepts defined in the study.";
                BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(dlgForm, null);
            }
        }

        private void optBetweenConcept_CheckedChanged(object sender, System.EventArgs e) {
            if (m_bIgnoreEvents)
                return;

            if (optBetweenConcept.Checked) {
                cboNumConcepts.Enabled = true;
                // Rebuilds the grid to the count already chosen in the dropdown.
                SetNumConcepts(cboNumConcepts.SelectedIndex + 2);
            }
        }

        private void optWithinConcept_CheckedChanged(object sender, System.EventArgs e) {
            if (m_bIgnoreEvents)
                return;

            if (optWithinConcept.Checked) {
                cboNumConcepts.Enabled = false;
                // Collapses the grid to one column; SetNumConcepts may ask first and undo the
                // switch if columns with data would be dropped.
                SetNumConcepts(1);
            }
        }

        private void dlgEditProhibition_HelpRequested(object sender, HelpEventArgs hlpevent) {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);

            // A value of "true" will not bring up help file.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Sets every cell back to index 0 (blank) in all columns, not only those about to be
        /// removed, then restores the active cell.
        /// </summary>
        private void ClearConceptData() {
            int lSavedActiveRow = 0, lSavedActiveCol = 0;

            if ((fpProhib_Sheet.RowCount > 0) && (fpProhib_Sheet.ColumnCount > 0)) {
                lSavedActiveRow = fpProhib_Sheet.ActiveRowIndex;
                lSavedActiveCol = fpProhib_Sheet.ActiveColumnIndex;

                for (int iRow = 0; iRow < fpProhib_Sheet.RowCount; iRow++) {
                    for (int iCol = 0; iCol < fpProhib_Sheet.ColumnCount; iCol++) {
                        fpProhib_Sheet.Cells[iRow, iCol].Value = 0;
                    }
                }
                fpProhib_Sheet.SetActiveCell(lSavedActiveRow, lSavedActiveCol);
            }
        }

        /// <summary>
        /// Reports whether any row in the given column holds a level, meaning a combo index of 1 or
        /// more.
        /// </summary>
        private bool ConceptHasData(int lConcept) {
            int lSavedActiveRow = 0, lSavedActiveCol = 0;
            bool bHasData = false;

            lSavedActiveRow = fpProhib_Sheet.ActiveRowIndex;
            lSavedActiveCol = fpProhib_Sheet.ActiveColumnIndex;
            for (int iRow = 0; iRow < fpProhib_Sheet.RowCount; iRow++) {
                if (((int)fpProhib_Sheet.Cells[iRow, lConcept].Value) - 1 >= 0) {
                    bHasData = true;
                    break;
                }
            }
            fpProhib_Sheet.SetActiveCell(lSavedActiveRow, lSavedActiveCol);
            return bHasData;
        }

        /// <summary>
        /// Builds the dropdown for each attribute row of one column: a blank entry followed by that
        /// attribute's level labels. EditorValue.Index makes the cell value the integer position,
        /// which is what the casts to int elsewhere read. The column is reset to blank.
        /// </summary>
        private void InitializeConcept(int lConcept) {
            int lSavedActiveRow = -1, lSavedActiveCol = -1;

            if (fpProhib_Sheet.ActiveCell != null) {
                lSavedActiveRow = fpProhib_Sheet.ActiveRowIndex;
                lSavedActiveCol = fpProhib_Sheet.ActiveColumnIndex;
            }

            fpProhib_Sheet.ColumnHeader.Cells[0, lConcept].Text = "Concept";

            for (int iRow = 0; iRow < m_oAttMgr.Count; iRow++) {
                ComboBoxCellType oCombo = new ComboBoxCellType();
                System.Collections.Generic.List<string> strValsList = new System.Collections.Generic.List<string>();

                strValsList.Add(""); // Blank

                for (int iLev = 0; iLev < m_oAttMgr[iRow].LevelCount; iLev++) {
                    strValsList.Add(m_oAttMgr[iRow].GetLevel(iLev).FriendlyLabelOrDisplayTextIfNone);
                }

                oCombo.EditorValue = EditorValue.Index;
                oCombo.Items = strValsList.ToArray();

                fpProhib_Sheet.Cells[iRow, lConcept].CellType = oCombo;
                fpProhib_Sheet.Cells[iRow, lConcept].VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
                fpProhib_Sheet.Cells[iRow, lConcept].Value = 0;
            }
            if (fpProhib_Sheet.ActiveCell != null) {
                fpProhib_Sheet.SetActiveCell(lSavedActiveRow, lSavedActiveCol);
            }
        }

        private void Save() {
            // The prohibition is rebuilt from scratch. AddAttLev receives no concept index; calls
            // are made column by column, so all of concept 0's attributes come before those of
            // concept 1.
            m_oProhib.Clear();

            for (int lConcept = 0; lConcept < fpProhib_Sheet.ColumnCount; lConcept++) {
                for (int lAtt = 0; lAtt < fpProhib_Sheet.RowCount; lAtt++) {

                    if (((int)fpProhib_Sheet.Cells[lAtt, lConcept].Value) - 1 >= 0) {
                        m_oProhib.AddAttLev(lAtt, ((int)fpProhib_Sheet.Cells[lAtt, lConcept].Value) - 1);
                    }
                }
            }
        }

        // Adds or drops columns as needed
        private void SetNumConcepts(int lNumConcepts) {
            bool bHasData = false;
            int lSavedMaxCol = 0;
            bool bIncreasing = false;

            // Shrinking path: ask first if any of the columns to be removed holds data.
            if (lNumConcepts < fpProhib_Sheet.ColumnCount) {

                // if we are deleting a column, check each one to see if it has data.
                // warn if any data will be lost in the check.
                bHasData = false;
                for (int i = lNumConcepts; i < fpProhib_Sheet.ColumnCount; i++) {
                    if (ConceptHasData(i)) {
                        bHasData = true;
                        break;
                    }
                }
                // clear any data before resizing...

                if (bHasData) {
                    // On No, the controls are reset to match the current column count and the
                    // method returns. The re-fired change handlers then call SetNumConcepts with a
                    // count equal to ColumnCount, which only repaints.
                    if (System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show("Warning: Decreasing the number of concepts will delete ALL the data in the prohibition. If you would like to keep this data, click 'No' and make changes on the Advanced Prohibitions tab.\n\nAre you sure you want to continue and delete ALL the data in this prohibition?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
                        // user did not want to lose data...
                        if (fpProhib_Sheet.ColumnCount >= 2) {
                            optBetweenConcept.Checked = true;
                        }
                        // Index from 0, not 1.
                        cboNumConcepts.SelectedIndex = (fpProhib_Sheet.ColumnCount - 2);
                        return;
                    } else {
                        // Wipes every column, matching the warning that all data is deleted.
                        ClearConceptData();
                    }
                }

                fpProhib_Sheet.ColumnCount = lNumConcepts;
            } else if (lNumConcepts > fpProhib_Sheet.ColumnCount) {
                // if we are increasing the number of columns, wait until we have a location
                // to expand, then do so and remember to update the newly created columns
                lSavedMaxCol = fpProhib_Sheet.ColumnCount;
                bIncreasing = true;
            }

            if (bIncreasing) {
                fpProhib_Sheet.ColumnCount = lNumConcepts;
                for (int i = lSavedMaxCol; i < lNumConcepts; i++) {
                    InitializeConcept(i);
                }
            }
            RepaintGrid();
        }

        /// <summary>
        /// Checks that each row is either blank in every column or filled in every column, using
        /// column 0 as the reference. For example, with 3 concepts and a row set in columns 0 and 1
        /// but blank in 2, that row is selected and the message is shown. It then counts rows
        /// filled in column 0: within-concept needs at least two attributes, and between-concept
        /// needs at least one row.
        /// </summary>
        private bool Verify() {
            bool bRowIsSpecified = false;
            int lNumConcepts = 0;

            // Check that every row either is completed or is empty.
            for (int r = 0; r < fpProhib_Sheet.RowCount; r++) {
                bRowIsSpecified = ((int)fpProhib_Sheet.Cells[r, 0].Value) - 1 >= 0;
                for (int lConcept = 0; lConcept < fpProhib_Sheet.ColumnCount; lConcept++) {
                    if ((((int)fpProhib_Sheet.Cells[r, lConcept].Value) - 1 >= 0) != bRowIsSpecified) {
                        fpProhib_Sheet.ClearSelection();
                        fpProhib_Sheet.SetActiveCell(r, 0);
                        fpProhib_Sheet.AddSelection(r, 0, 1, fpProhib_Sheet.ColumnCount);

                        MessageBox.Show("Row " + (r + 1) + " is partially specified.  All rows must be either fully specified or blank.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }

            // Check that there is at least one row with values.
            lNumConcepts = 0;
            for (int iRow = 0; iRow < fpProhib_Sheet.RowCount; iRow++) {
                if (((int)fpProhib_Sheet.Cells[iRow, 0].Value) - 1 >= 0) {
                    lNumConcepts++;
                }
            }

            if (optWithinConcept.Checked) {
                if (lNumConcepts < 2) {
                    MessageBox.Show("A within-concept prohibition must involve at least two attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            } else {
                if (lNumConcepts < 1) {
                    MessageBox.Show("Please specify a prohibition.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        private void RepaintGrid() {
            int lWidth;

            // Splits the grid width, less 70, evenly across the columns with a minimum of 70 each,
            // e.g. (497-70)/2 = 213 for 2 columns, while 7 columns give 61, which is raised to 70.
            lWidth = (fpProhib.Width - 70) / fpProhib_Sheet.ColumnCount;
            lWidth = Math.Max(70, lWidth);

            for (int col = 0; col < fpProhib_Sheet.ColumnCount; col++) {
                fpProhib_Sheet.Columns[col].Width = lWidth;
            }
        }

        /// <summary>
        /// Designer layout and event wiring. cmdCancel carries DialogResult.Cancel and is the
        /// form's CancelButton, so Cancel or Esc closes the form without Verify or Save.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.optWithinConcept = new System.Windows.Forms.RadioButton();
            this.optBetweenConcept = new System.Windows.Forms.RadioButton();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cboNumConcepts = new System.Windows.Forms.ComboBox();
            this.imgNumConceptsTip = new System.Windows.Forms.PictureBox();
            this.fpProhib = new FarPoint.Win.Spread.FpSpread();
            this.fpProhib_Sheet = new FarPoint.Win.Spread.SheetView();
            ((System.ComponentModel.ISupportInitialize)(this.imgNumConceptsTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // optWithinConcept
            // 
            this.optWithinConcept.BackColor = System.Drawing.SystemColors.Control;
            this.optWithinConcept.Cursor = System.Windows.Forms.Cursors.Default;
            this.optWithinConcept.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optWithinConcept.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optWithinConcept.Location = new System.Drawing.Point(16, 16);
            this.optWithinConcept.Name = "optWithinConcept";
            this.optWithinConcept.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optWithinConcept.Size = new System.Drawing.Size(177, 17);
            this.optWithinConcept.TabIndex = 0;
            this.optWithinConcept.TabStop = true;
            this.optWithinConcept.Text = "Within-Concept";
            this.optWithinConcept.UseVisualStyleBackColor = true;
            this.optWithinConcept.CheckedChanged += new System.EventHandler(this.optWithinConcept_CheckedChanged);
            // 
            // optBetweenConcept
            // 
            this.optBetweenConcept.AutoSize = true;
            this.optBetweenConcept.BackColor = System.Drawing.SystemColors.Control;
            this.optBetweenConcept.Cursor = System.Windows.Forms.Cursors.Default;
            this.optBetweenConcept.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optBetweenConcept.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optBetweenConcept.Location = new System.Drawing.Point(16, 40);
            this.optBetweenConcept.Name = "optBetweenConcept";
            this.optBetweenConcept.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optBetweenConcept.Size = new System.Drawing.Size(110, 17);
            this.optBetweenConcept.TabIndex = 1;
            this.optBetweenConcept.TabStop = true;
            this.optBetweenConcept.Text = "Between-Concept";
            this.optBetweenConcept.UseVisualStyleBackColor = true;
            this.optBetweenConcept.CheckedChanged += new System.EventHandler(this.optBetweenConcept_CheckedChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(424, 448);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(320, 448);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cboNumConcepts
            // 
            this.cboNumConcepts.BackColor = System.Drawing.SystemColors.Window;
            this.cboNumConcepts.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboNumConcepts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNumConcepts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNumConcepts.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboNumConcepts.Location = new System.Drawing.Point(128, 38);
            this.cboNumConcepts.Name = "cboNumConcepts";
            this.cboNumConcepts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboNumConcepts.Size = new System.Drawing.Size(97, 21);
            this.cboNumConcepts.TabIndex = 2;
            this.cboNumConcepts.SelectedIndexChanged += new System.EventHandler(this.cboNumConcepts_SelectedIndexChanged);
            // 
            // imgNumConceptsTip
            // 
            this.imgNumConceptsTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgNumConceptsTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_24;
            this.imgNumConceptsTip.Location = new System.Drawing.Point(232, 36);
            this.imgNumConceptsTip.Name = "imgNumConceptsTip";
            this.imgNumConceptsTip.Size = new System.Drawing.Size(28, 28);
            this.imgNumConceptsTip.TabIndex = 6;
            this.imgNumConceptsTip.TabStop = false;
            this.imgNumConceptsTip.Click += new System.EventHandler(this.imgNumConceptsTip_Click);
            // 
            // fpProhib
            // 
            this.fpProhib.AccessibleDescription = "fpProhib, Sheet1, Row 0, Column 0, ";
            this.fpProhib.AllowUserZoom = false;
            this.fpProhib.CellNoteIndicatorVisible = false;
            this.fpProhib.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpProhib.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpProhib.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpProhib.Location = new System.Drawing.Point(16, 64);
            this.fpProhib.Name = "fpProhib";
            this.fpProhib.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpProhib.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
        this.fpProhib_Sheet});
            this.fpProhib.Size = new System.Drawing.Size(497, 369);
            this.fpProhib.TabIndex = 3;
            this.fpProhib.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.fpProhib_TextTipFetch);
            // 
            // fpProhib_Sheet
            // 
            this.fpProhib_Sheet.Reset();
            this.fpProhib_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpProhib_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpProhib_Sheet.AllowNoteEdit = false;
            this.fpProhib_Sheet.AutoCalculation = false;
            this.fpProhib_Sheet.AutoGenerateColumns = false;
            this.fpProhib_Sheet.AutoSortFrozenRows = false;
            this.fpProhib_Sheet.AutoSortTrailingFrozenRows = false;
            this.fpProhib_Sheet.AutoUpdateNotes = false;
            this.fpProhib_Sheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            this.fpProhib_Sheet.DataAutoCellTypes = false;
            this.fpProhib_Sheet.DataAutoHeadings = false;
            this.fpProhib_Sheet.DataAutoSizeColumns = false;
            this.fpProhib_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // dlgEditProhibition
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(530, 484);
            this.ControlBox = false;
            this.Controls.Add(this.fpProhib);
            this.Controls.Add(this.optWithinConcept);
            this.Controls.Add(this.optBetweenConcept);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboNumConcepts);
            this.Controls.Add(this.imgNumConceptsTip);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgEditProhibition";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Prohibition";
            this.Load += new System.EventHandler(this.dlgEditProhibition_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgEditProhibition_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.imgNumConceptsTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProhib_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.RadioButton optWithinConcept;
        private System.Windows.Forms.RadioButton optBetweenConcept;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.ComboBox cboNumConcepts;
        private System.Windows.Forms.PictureBox imgNumConceptsTip;
        private FarPoint.Win.Spread.FpSpread fpProhib;
        /// <summary>
        /// The single sheet of fpProhib; all grid reads and writes go through it.
        /// </summary>
        private FarPoint.Win.Spread.SheetView fpProhib_Sheet;
    }
}
