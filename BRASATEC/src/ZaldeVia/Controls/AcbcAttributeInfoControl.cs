/*
 * Edits the per-attribute analysis settings of an exercise. The left grid lists one row per
 * attribute with a coding combo, and the right grid shows either that attribute's level values, a
 * free list of price values, or nothing. The constructor first builds the row-order lists and
 * makes sure each attribute has an analysis entry, then lays out both grids and draws them from
 * m_oExerciseAna, which is the shared state every method reads and writes. Grid edits reach
 * m_oExerciseAna only through UIToAttLevInfo, which runs after VerifyAttLevInfoUI passes when the
 * user leaves an attribute row or changes its coding, and again in Save. Save writes back the
 * active row without checking it, so Verify is the check to run before it.
 */
#nullable disable

namespace BRASATEC.ZaldeVia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Forms;
    using BRASATEC.ZaldeVia.Modules;

    /// <summary>
    /// Summary description for AttributeInfoControl.
    /// </summary>
    public class AcbcAttributeInfoControl : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Becomes true only in InitAttInfoTab, and only for ACBC_HB. While false, the interaction
        /// controls are hidden and AttInfoTabToUI never loads the stored interaction settings into
        /// them.
        /// </summary>
        private bool m_bAllowInteractions;

        /// <summary>
        /// Mirrors whether the missing-level controls are visible, as set last by
        /// VisibleLevInfoCListControls. VerifyAttLevInfoUI and UIToAttLevInfo check or save those
        /// controls only while it is true, so a hidden combo is never written into an attribute.
        /// </summary>
        private bool m_bEditingCLevList;

        /// <summary>
        /// Decides which optional controls are offered. ACBC_HB enables interactions and the
        /// missing-level controls, and ACBC_INTERACTION_SEARCH hides the whole frame with the
        /// constraint and interaction settings.
        /// </summary>
        private readonly AnalysisSettingsEnum m_enumSettingsType;

        /// <summary>
        /// Maps each attribute-grid row to its index in the attribute list. If only list entries 0,
        /// 2 and 3 are attributes, this holds [0, 2, 3], so grid row 1 edits list entry 2. It runs
        /// parallel to m_oAttNamesInRowOrder, and both are rebuilt together by DiscoverAttributes.
        /// </summary>
        private List<int> m_oAttListIndexInRowOrder;

        /// <summary>
        /// Display names in the same row order. They fill the name column and are passed to both
        /// editing dialogs.
        /// </summary>
        private List<string> m_oAttNamesInRowOrder;

        /// <summary>
        /// Not readonly because the constraints dialog can replace it with its edited clone. Save
        /// returns whatever object this holds at that point.
        /// </summary>
        private CAcbcExerciseAna m_oExerciseAna;

        /// <summary>
        /// Supplies the attribute list, each attribute's type and level list name, and the default
        /// price values.
        /// </summary>
        private readonly AcbcExercise m_oExercise;

        /// <summary>
        /// Set once in the constructor through an out argument, which readonly allows there. It is
        /// used only in the note that the price view puts on its first cell.
        /// </summary>
        private readonly double m_dLowValue;

        private readonly double m_dHighValue;

        #region IDesignComponentEssentials

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Right-hand grid. Its column count changes with the view: none when nothing is shown, one
        /// for Part-worth levels or price values, two for Linear levels with a Value column.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpLevInfo;
        private FarPoint.Win.Spread.SheetView fpLevInfo_Sheet1;
        /// <summary>
        /// Left-hand grid. Column 0 holds the locked attribute name, and column 1 holds the coding
        /// as a combo item index rather than text.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpAttInfo;
        private FarPoint.Win.Spread.SheetView fpAttInfo_Sheet1;
        private System.Windows.Forms.ComboBox cboMissingLevels;
        private System.Windows.Forms.Label lblUnavailablePartWorthValue;
        private System.Windows.Forms.Label lblMissingLevels;
        private System.Windows.Forms.Label lblAttInfo;
        private System.Windows.Forms.Label lblLevelInfo;
        private System.Windows.Forms.Label lblSharedSetting;
        private System.Windows.Forms.GroupBox fraOtherAttSettings;
        private System.Windows.Forms.CheckBox chkUseConstraints;
        private System.Windows.Forms.Button cmdEditConstraints;
        private System.Windows.Forms.CheckBox chkUseInteractions;
        private System.Windows.Forms.Button cmdEditInteractions;
        private System.Windows.Forms.Label lblConstraintsStatus;
        private System.Windows.Forms.Label lblInteractionsStatus;
        /// <summary>
        /// Shows the unavailable part-worth value, which is one value shared by all attributes and
        /// not stored per attribute.
        /// </summary>
        private BRASATEC.ZaldeVia.Components.NumericTextBox txtUnavailablePartWorthValue;

        #endregion IDesignComponentEssentials

        /// <summary>
        /// The remembered widths start at 150 and are updated each time the level grid changes its
        /// column count, so they follow the user's resizing.
        /// </summary>
        private float m_fCol1Width = 150;

        private float m_fCol2Width = 150;

        /// <summary>
        /// -1 means the exercise has no summed-price attribute. This is a position in the attribute
        /// list, while m_lSummedPricingRow below is the grid row. With row order [0, 2, 3] and the
        /// price at list index 3, this is 3 and the row is 2.
        /// </summary>
        private int m_lSummedPricingAttListIndex = -1;

        /// <summary>
        /// Compared against grid rows throughout to switch to the price coding choices, the price
        /// view and the price validation rules.
        /// </summary>
        private int m_lSummedPricingRow = -1;

        /// <summary>
        /// Passed unchanged to the constraints dialog and not read anywhere else in this control.
        /// </summary>
        private readonly Dictionary<string, DataInfo> m_oDataInfo;

        #endregion Member Variables

        #region Event Handlers

        public AcbcAttributeInfoControl(AcbcExercise oExercise, CAcbcExerciseAna oExerciseAna, AnalysisSettingsEnum oType, Dictionary<string, DataInfo> oDataInfo)
        {
            // The designer controls must exist before any step below sets them up or fills them.
            this.InitializeComponent();

            this.m_oExercise = oExercise;
            this.m_oExerciseAna = oExerciseAna;
            this.m_enumSettingsType = oType;
            this.m_oDataInfo = oDataInfo;

            // Only the frame is hidden. AttInfoTabToUI still sets its check boxes, and Save still
            // copies them into the settings.
            if (oType == AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH)
            {
                this.fraOtherAttSettings.Visible = false;
            }

            // DiscoverAttributes must run before InitAttInfoTab, which sizes the attribute grid
            // from the row-order lists. It also adds a default analysis entry for every attribute,
            // so later lookups through GetAttListMemberAna find one.
            this.DiscoverAttributes();
            this.InitAttInfoTab();

            this.AttInfoTabToUI();
            // The price values must be known before LevInfoToUI runs, because the price grid puts
            // them in the note on its first cell; rendering row 0 here also refreshes anything
            // AttInfoTabToUI drew before they were set.
            this.m_oExercise.DeterminePriceLevelValues(out this.m_dLowValue, out this.m_dHighValue);
            // With no attributes there is no row 0, and indexing the row-order lists would fail,
            // so the level grid is left as InitAttInfoTab built it.
            if (this.m_oAttListIndexInRowOrder.Count > 0)
                this.LevInfoToUI(0);
        }

        /// <summary>
        /// Keeps the Edit button and the status label enabled only while the box is checked.
        /// UseConstraints in the settings is not written until Save.
        /// </summary>
        private void chkUseConstraints_CheckStateChanged(Object sender, EventArgs e)
        {
            this.cmdEditConstraints.Enabled = this.chkUseConstraints.Checked;
            this.lblConstraintsStatus.Enabled = this.chkUseConstraints.Checked;
        }

        /// <summary>
        /// Same as the constraints handler, for the interactions row of controls.
        /// </summary>
        private void chkUseInteractions_CheckStateChanged(Object sender, EventArgs e)
        {
            this.cmdEditInteractions.Enabled = this.chkUseInteractions.Checked;
            this.lblInteractionsStatus.Enabled = this.chkUseInteractions.Checked;
        }

        private void cmdEditConstraints_Click(Object sender, EventArgs e)
        {
            using (dlgAttListConstraints oDlg = new dlgAttListConstraints {
                AttNames = this.m_oAttNamesInRowOrder, AttListIndex = this.m_oAttListIndexInRowOrder, Exercise = this.m_oExercise, ExerciseAna = (CAcbcExerciseAna)this.m_oExerciseAna.Clone(), DataInfo = this.m_oDataInfo
            })
            {
                if (oDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog edits a clone, so Cancel leaves the current settings untouched.
                    // Only OK replaces the whole analysis object with the edited copy.
                    this.m_oExerciseAna = oDlg.ExerciseAna;
                    // The label is recounted from the newly adopted object, so it shows the
                    // dialog's edits rather than the previous settings.
                    this.UpdateConstraintStatus();
                }
            }
        }

        private void cmdEditInteractions_Click(Object sender, EventArgs e)
        {
            // The interactions dialog gets the live collection rather than a copy, so its edits
            // apply whatever the dialog result is. The status is refreshed on every close for that
            // reason.
            using (dlgInteractions oDlg = new dlgInteractions {
                AttNames = this.m_oAttNamesInRowOrder, AttListIndex = this.m_oAttListIndexInRowOrder, Interactions = this.m_oExerciseAna.AttListAnaManager.Interactions
            })
            {
                oDlg.ShowDialog(this);
                this.UpdateInteractionStatus();
            }
        }

        private void fpAttInfo_ComboSelChange(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            // The combo has already changed when this fires. If the level grid fails validation,
            // the coding cell is put back to the stored coding, the user is sent to the bad cell,
            // and the grid keeps the values it was checked against.
            if (!this.VerifyAttLevInfoUI(e.Row))
            {
                // Row to list index, so the stored coding of this attribute can be looked up.
                int lAttListIdx = this.m_oAttListIndexInRowOrder[e.Row];
                // Writes the stored coding's combo index back into the cell, which undoes the
                // user's pick on screen.
                this.UtilityCodingToUI(e.Row, this.GetAttListMemberAna(lAttListIdx).Coding);
                this.fpLevInfo.Focus();
            }
            else
            {
                // Values are read out under the stored coding, which matches the layout of the
                // grid on screen, before the new coding is taken from the combo. The grid is then
                // rebuilt for the new coding.
                this.UIToAttLevInfo(e.Row);
                // UIToAttLevInfo has just stored the new coding, and LevInfoListUI picks its
                // columns from the stored coding, so this order is what makes the grid match the
                // new choice.
                this.LevInfoToUI(e.Row);
            }
        }

        /// <summary>
        /// e.Row is the row being left and e.NewRow the row being entered in the attribute grid.
        /// </summary>
        private void fpAttInfo_LeaveCell(Object sender, FarPoint.Win.Spread.LeaveCellEventArgs e)
        {
            // Only a move to another attribute row commits or validates. Cancelling the move keeps
            // the user on the invalid row until it is corrected.
            if (e.Row != e.NewRow)
            {
                if (!this.VerifyAttLevInfoUI(e.Row))
                {
                    this.fpLevInfo.Focus();
                    e.Cancel = true;
                }
                else
                {
                    // The old row is committed before the new one is drawn, because drawing the
                    // new row replaces the level grid contents.
                    this.UIToAttLevInfo(e.Row);
                    this.LevInfoToUI(e.NewRow);
                }
            }
        }

        private void fpLevInfo_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete clears only unlocked cells, so level names and other locked cells survive a
            // range delete. It does nothing while a cell is being edited, so Delete then acts on
            // the text.
            if (!this.fpLevInfo.EditMode && e.KeyCode == Keys.Delete)
            {
                int lStartRow;
                int lRowCount;
                bool bRowsSelected = this.fpLevInfo_Sheet1.GetSelectedRows(out lStartRow, out lRowCount);

                int lStartCol;
                int lColCount;
                bool bColsSelected = this.fpLevInfo_Sheet1.GetSelectedColumns(out lStartCol, out lColCount);

                // Both a row range and a column range must be selected; otherwise the key passes
                // through unhandled.
                if (bRowsSelected == true && bColsSelected == true)
                {
                    // The loops cover the selected block row by row. With Range selection in
                    // InitAttInfoTab the user can select a block of several cells.
                    for (int lRowLoop = lStartRow; lRowLoop < lStartRow + lRowCount; lRowLoop++)
                    {
                        for (int lColLoop = lStartCol; lColLoop < lStartCol + lColCount; lColLoop++)
                        {
                            FarPoint.Win.Spread.Cell fpCell = this.fpLevInfo_Sheet1.Cells[lRowLoop, lColLoop];
                            if (fpCell.Locked == false)
                            {
                                // A cleared cell holds an empty string. Price validation treats it
                                // as a blank, while a cleared Linear value fails validation
                                // because AllowEmpty is false.
                                fpCell.Value = "";
                            }
                        }
                    }

                    // Marks the key handled so the grid does not act on Delete as well.
                    e.Handled = true;
                }
            }
        }

        #endregion Event Handlers

        #region Non-Event Methods

        /// <summary>
        /// Looks up the analysis entry by attribute list index, not by grid row. For any index in
        /// m_oAttListIndexInRowOrder an entry exists after DiscoverAttributes, but the lookup can
        /// return null for other indexes, as the null check there shows.
        /// </summary>
        private CAttListMemberAna GetAttListMemberAna(int lAttListIndex)
        {
            return this.m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttListIndex);
        }

        /// <summary>
        /// Requested visibility is only a wish: callers pass true for non-custom level lists, and
        /// the settings type can still turn it off.
        /// </summary>
        private void VisibleLevInfoCListControls(Boolean bVisible)
        {
            // The missing-level controls exist only for ACBC_HB. For any other settings type they
            // stay hidden and m_bEditingCLevList stays false, so their values are never read or
            // checked.
            if (this.m_enumSettingsType != AnalysisSettingsEnum.ACBC_HB)
            {
                bVisible = false;
            }

            // Set from the final visibility, after the ACBC_HB check, so the flag never claims
            // controls that are hidden.
            this.m_bEditingCLevList = bVisible;

            this.lblMissingLevels.Visible = bVisible;
            this.cboMissingLevels.Visible = bVisible;
            this.lblUnavailablePartWorthValue.Visible = bVisible;
            this.txtUnavailablePartWorthValue.Visible = bVisible;
            this.lblSharedSetting.Visible = bVisible;

            // With the missing-level controls showing, the level grid shrinks to 275 to leave room
            // for them; otherwise it matches the attribute grid height.
            this.fpLevInfo.Height = (bVisible == true) ? 275 : this.fpAttInfo.Height;
        }

        /// <summary>
        /// Fills the two row-order lists and the summed-price markers, then makes sure every listed
        /// attribute has an analysis entry in m_oExerciseAna.
        /// </summary>
        private void DiscoverAttributes()
        {
            // The list manager is fetched from the global event manager by name and cast. The
            // attribute list is found by the exercise's attribute list name, and if none is found
            // no rows are created.
            PredefinedList oAttributeList = ((ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager")).GetParentListByName(this.m_oExercise.AttributeListManager.AttributeListName);

            this.m_oAttNamesInRowOrder = new List<string>();
            this.m_oAttListIndexInRowOrder = new List<int>();
            // Reset to -1, meaning no summed-price row, before rescanning.
            this.m_lSummedPricingRow = -1;
            this.m_lSummedPricingAttListIndex = -1;

            if (oAttributeList != null)
            {
                // Scans every list entry in order and keeps only those the attribute list manager
                // reports as attributes, so grid rows follow list order with gaps removed.
                for (int i = 0; i < oAttributeList.Count; i++)
                {
                    if (this.m_oExercise.AttributeListManager.IsAttribute(i) == true)
                    {
                        this.m_oAttNamesInRowOrder.Add(oAttributeList[i].FriendlyLabelOrDisplayTextIfNone);
                        this.m_oAttListIndexInRowOrder.Add(i);

                        if (this.m_oExercise.AttributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.SUMMED_PRICE)
                        {
                            // Only the last summed-price attribute found is recorded. Its row gets
                            // the price coding choices and the price-value grid.
                            this.m_lSummedPricingRow = this.m_oAttNamesInRowOrder.Count - 1;
                            this.m_lSummedPricingAttListIndex = i;
                        }
                    }
                }
            }

            // The second pass works only on the collected attributes. Existing entries are left
            // untouched, so stored codings and values survive opening the control.
            for (int i = 0; i < this.m_oAttListIndexInRowOrder.Count; i++)
            {
                int lAttListIndexLoop = this.m_oAttListIndexInRowOrder[i];
                CAttListMemberAna oAttListAnaLoop = this.m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttListIndexLoop);

                if (oAttListAnaLoop == null)
                {
                    // New entries start as Part-worth with no values. LevInfoListUI pads the
                    // values later if Linear is chosen.
                    oAttListAnaLoop = new CAttListMemberAna {
                        AttributeListIndex = lAttListIndexLoop, Coding = EUtilityCodingMethod.Enum.PART_WORTH
                    };

                    // A new summed-price entry defaults to Linear, because its coding list has no
                    // Part-worth.
                    if (lAttListIndexLoop == this.m_lSummedPricingAttListIndex)
                    {
                        oAttListAnaLoop.Coding = EUtilityCodingMethod.Enum.LINEAR;
                    }

                    this.m_oExerciseAna.AttListAnaManager.AttListMemberAna.Add(oAttListAnaLoop);
                }
            }
        }

        /// <summary>
        /// Draws the whole left side and the frame settings from m_oExerciseAna. The grid row count
        /// comes from InitAttInfoTab, so that must run first. Reset calls this again to redraw
        /// after restoring defaults.
        /// </summary>
        private void AttInfoTabToUI()
        {
            for (int i = 0; i < this.fpAttInfo_Sheet1.RowCount; i++)
            {
                int lAttListIndex = this.m_oAttListIndexInRowOrder[i];
                CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIndex);
                // Each row's combo is set from its stored coding, so the screen starts in step
                // with the settings.
                this.UtilityCodingToUI(i, oAttListAna.Coding);
            }

            // The shared unavailable value is shown whatever attribute is active. Its controls may
            // still be hidden.
            this.txtUnavailablePartWorthValue.TextAsDouble = this.m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue;

            // The active cell may be missing or have a negative row before any selection. In that
            // case no level view is drawn here.
            if ((this.fpAttInfo_Sheet1.ActiveCell != null) && (this.fpAttInfo_Sheet1.ActiveCell.Row.Index >= 0))
            {
                this.LevInfoToUI(this.fpAttInfo_Sheet1.ActiveCell.Row.Index);
            }

            // Loaded from the settings. Reset later overrides the box, and only Save writes it
            // back.
            this.chkUseConstraints.Checked = this.m_oExerciseAna.AttListAnaManager.UseConstraints;
            // Setting Checked may not raise CheckStateChanged when the value is unchanged. Calling
            // the handler directly keeps the Edit button and status label in step.
            this.chkUseConstraints_CheckStateChanged(this.chkUseConstraints, new EventArgs());
            this.UpdateConstraintStatus();

            // Interaction settings are loaded only when interactions are allowed, which
            // InitAttInfoTab decides.
            if (this.m_bAllowInteractions)
            {
                this.chkUseInteractions.Checked = this.m_oExerciseAna.AttListAnaManager.UseInteractions;
                this.chkUseInteractions_CheckStateChanged(this.chkUseInteractions, new EventArgs());
                this.UpdateInteractionStatus();
            }
        }

        private void InitAttInfoTab()
        {
            // Init the attribute columns.

            this.fpAttInfo_Sheet1.RowCount = this.m_oAttNamesInRowOrder.Count;
            this.fpAttInfo_Sheet1.ColumnCount = 2;
            // Sets the clipboard options to the enum's zero value.
            this.fpAttInfo.ClipboardOptions = (FarPoint.Win.Spread.ClipboardOptions)0;
            this.fpAttInfo.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.fpAttInfo.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            this.fpAttInfo.TextTipDelay = 0;
            this.fpAttInfo.SelectionBlockOptions = FarPoint.Win.Spread.SelectionBlockOptions.None;
            this.fpAttInfo_Sheet1.LockBackColor = SystemColors.Control;
            this.fpAttInfo_Sheet1.AllowTableCorner = false;

            // Enter moves to the next row in both focus modes. In the attribute grid that fires
            // LeaveCell, which validates and commits the row just left.
            this.fpAttInfo.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused).Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);
            this.fpAttInfo.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused).Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);

            this.fpAttInfo_Sheet1.Columns[0].Label = "Attribute";
            this.fpAttInfo_Sheet1.Columns[0].Width = 150;
            
            // Row i shows the name whose list index is in m_oAttListIndexInRowOrder[i].
            for (int i = 0; i < this.fpAttInfo_Sheet1.RowCount; i++)
            {
                this.fpAttInfo_Sheet1.SetText(i, 0, this.m_oAttNamesInRowOrder[i]);
            }

            this.fpAttInfo_Sheet1.Columns[0].Locked = true;
            // Protect makes the locked name column read-only, leaving only the coding column
            // editable.
            this.fpAttInfo_Sheet1.Protect = true;

            this.fpAttInfo_Sheet1.Columns[1].Label = "Coding";
            this.fpAttInfo_Sheet1.Columns[1].Width = 100;

            var oAttributeCodingEnum = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            oAttributeCodingEnum.Items = new string[] { "Part-worth", "Linear", "Excluded" };
            // The cell stores the item index, not the text. UIToUtilityCoding and
            // UtilityCodingToUI map these indexes in this exact item order: 0 Part-worth, 1
            // Linear, 2 Excluded.
            oAttributeCodingEnum.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
            var oLocalComboBoxCellType = oAttributeCodingEnum;

            // Every row gets the three-item combo first. The summed-price row is then given its
            // own cell type below, which takes precedence for that one cell.
            this.fpAttInfo_Sheet1.Columns[1].CellType = oLocalComboBoxCellType;

            if (this.m_lSummedPricingRow != -1)
            {
                var oSummedCodingEnum = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
                // The summed-price row uses its own order: 0 Linear, 1 Log-Linear, 2 Piecewise, 3
                // Excluded. The mappings in UIToUtilityCoding and UtilityCodingToUI depend on this
                // order.
                oSummedCodingEnum.Items = new string[] { "Linear", "Log-Linear", "Piecewise", "Excluded" };
                oSummedCodingEnum.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
                var oSummedComboBoxCellType = oSummedCodingEnum;

                // Only the one cell is changed, so the rest of column 1 keeps the standard
                // choices.
                this.fpAttInfo_Sheet1.Cells[this.m_lSummedPricingRow, 1].CellType = oSummedComboBoxCellType;
            }

            // Init the level columns.

            this.fpLevInfo_Sheet1.RowCount = 0;
            // The level grid starts empty. LevInfoToUI sets its columns and rows for whichever
            // attribute is shown.
            this.fpLevInfo_Sheet1.ColumnCount = 0;
            this.fpLevInfo.ClipboardOptions = (FarPoint.Win.Spread.ClipboardOptions)0;
            // Typing into a cell replaces its content instead of appending to it.
            this.fpLevInfo.EditModeReplace = true;
            this.fpLevInfo.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.fpLevInfo.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            this.fpLevInfo.TextTipDelay = 0;
            this.fpLevInfo_Sheet1.LockBackColor = SystemColors.Control;
            this.fpLevInfo_Sheet1.AllowTableCorner = false;
            // Range selection lets the user select a block of cells, which the Delete handler then
            // clears.
            this.fpLevInfo_Sheet1.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Range;

            this.fpLevInfo.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused).Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);
            this.fpLevInfo.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused).Put(new FarPoint.Win.Spread.Keystroke(Keys.Return, Keys.None), FarPoint.Win.Spread.SpreadActions.MoveToNextRow);

            // Item order must match ListIndexToMissingLevels and MissingLevelsToListIndex: 0
            // Inferior, 1 Unavailable, 2 Missing.
            this.cboMissingLevels.Items.Add("Inferior to Included Levels");
            this.cboMissingLevels.Items.Add("Unavailable (Zero Probability of Choice)");
            this.cboMissingLevels.Items.Add("Missing at Random (Imputed from Population Information)");

            // The unavailable value may be a negative decimal. Its range is enforced in
            // VerifyAttLevInfoUI, not here.
            this.txtUnavailablePartWorthValue.AllowDecimal = true;
            this.txtUnavailablePartWorthValue.AllowNegative = true;

            // Interactions are offered only for ACBC_HB.
            if (this.m_enumSettingsType == AnalysisSettingsEnum.ACBC_HB)
            {
                this.m_bAllowInteractions = true;
            }

            // Without interactions the checkbox, its Edit button and its status label are hidden,
            // and the frame height is trimmed.
            if (!this.m_bAllowInteractions)
            {
                this.chkUseInteractions.Visible = false;
                this.cmdEditInteractions.Visible = false;
                this.lblInteractionsStatus.Visible = false;
                // The frame is cut off at the top of the hidden interactions button, so the empty
                // row of controls takes no space.
                this.fraOtherAttSettings.ClientSize = new Size(this.fraOtherAttSettings.ClientSize.Width, this.cmdEditInteractions.Top);
            }
        }

        /// <summary>
        /// Chooses and draws one of three level views for an attribute row: nothing, the level
        /// list, or the price list.
        /// </summary>
        private void LevInfoToUI(int lAttRow)
        {
            // The coding is taken from the combo on screen, not the stored entry, so the grid
            // matches what the user just picked.
            EUtilityCodingMethod.Enum enumCoding = this.UIToUtilityCoding(lAttRow);

            // No UI if attribute is excluded.

            if (enumCoding == EUtilityCodingMethod.Enum.EXCLUDED)
            {
                this.LevInfoNoUI();
                return;
            }

            // List UIs.

            int lAttListIndex = this.m_oAttListIndexInRowOrder[lAttRow];

            // The summed-price row always gets the free-form price list, whatever its level list
            // holds.
            if (lAttRow == this.m_lSummedPricingRow)
            {
                this.LevInfoPriceUI(lAttListIndex);
            }
            else
            {
                // Non-price attributes draw their rows from the level list named on the attribute.
                // If that list or its parent list cannot be found, the grid is cleared instead.
                string strLevelListName = this.m_oExercise.AttributeListManager.Attributes[lAttListIndex].LevelListName;
                ListManager oListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");

                Interfaces.IList oLevelList = oListManager.GetListByName(strLevelListName);

                if (oLevelList != null)
                {
                    PredefinedList oPredefinedList = oListManager.GetParentListByName(strLevelListName);

                    if (oPredefinedList != null)
                    {
                        // Only non-custom level lists get the missing-level controls, and even
                        // then only under ACBC_HB.
                        if (oLevelList.ListType == ListTypeEnum.CustomList)
                        {
                            this.LevInfoListUI(lAttListIndex, false, oPredefinedList);
                        }
                        else
                        {
                            this.LevInfoListUI(lAttListIndex, true, oPredefinedList);
                        }
                    }
                    else
                    {
                        this.LevInfoNoUI();
                    }
                }
                else
                {
                    this.LevInfoNoUI();
                }
            }
        }

        /// <summary>
        /// Builds the level view with one row per level of the given list. It takes Linear or not
        /// from the stored coding, so callers store a changed coding before calling this.
        /// </summary>
        private void LevInfoListUI(int lAttListIdx, bool bCList, PredefinedList oPList)
        {
            this.VisibleLevInfoCListControls(bCList);

            // Init.

            this.fpLevInfo.SuspendLayout();

            CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIdx);
            // Linear needs a Value column for each level, and any other coding shows level names
            // only.
            bool bLinearCoding = oAttListAna.Coding == EUtilityCodingMethod.Enum.LINEAR;

            if (!bLinearCoding)
            {
                // One column for Part-worth: names only, nothing to edit.
                this.SetMaxLevCols(1);

                this.fpLevInfo_Sheet1.Columns[0].Label = "Level";
    
            }
            else
            {
                // Two columns: the locked level name and the editable value.
                this.SetMaxLevCols(2);

                this.fpLevInfo_Sheet1.Columns[0].Label = "Level";
                this.fpLevInfo_Sheet1.Columns[1].Label = "Value";
                this.fpLevInfo_Sheet1.Columns[1].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;

                // The value list is brought to exactly one value per level. Missing values default
                // to the 1-based level position: 3 stored values and 5 levels add 4 and 5. Extra
                // values are cut off.
                if (oAttListAna.Values.Count < oPList.Count)
                {
                    for (int i = oAttListAna.Values.Count; i < oPList.Count; i++)
                    {
                        oAttListAna.Values.Add(i + 1);
                    }
                }
                else if (oAttListAna.Values.Count > oPList.Count)
                {
                    // Extra values beyond the level count are dropped from the stored entry, not
                    // only from the view.
                    oAttListAna.Values.SetSize(oPList.Count);
                }
            }

            // Rows.

            this.fpLevInfo_Sheet1.RowCount = oPList.Count;
            // Clears the default-price note that the price view leaves on this cell.
            this.fpLevInfo_Sheet1.Cells[0, 0].Note = "";

            for (int i = 0; i < oPList.Count; i++)
            {
                FarPoint.Win.Spread.Cell fpCell = this.fpLevInfo_Sheet1.Cells[i, 0];
                // Locked name cells cannot be edited and are skipped by the Delete handler.
                fpCell.Locked = true;
                fpCell.Value = oPList[i].FriendlyLabelOrDisplayTextIfNone;

                if (bLinearCoding)
                {
                    fpCell = this.fpLevInfo_Sheet1.Cells[i, 1];
                    fpCell.Locked = false;
                    // Values are shown with up to 15 digits, so a round trip through the grid
                    // keeps full precision.
                    fpCell.Value = oAttListAna.Values[i].ToFloatingPointString(15);
                }
            }

            if (bCList)
            {
                // Shows the attribute's own missing-level choice. An unset choice appears as the
                // first item.
                this.cboMissingLevels.SelectedIndex = MissingLevelsToListIndex(oAttListAna.MissingLevels);
            }

            this.fpLevInfo.ResumeLayout();
        }

        /// <summary>
        /// Clears the level grid to no rows and no columns, and hides the missing-level controls.
        /// That also clears m_bEditingCLevList, so none of those values are checked or saved for
        /// this attribute.
        /// </summary>
        private void LevInfoNoUI()
        {
            this.VisibleLevInfoCListControls(false);
            this.fpLevInfo_Sheet1.RowCount = 0;
            this.SetMaxLevCols(0);
        }

        /// <summary>
        /// Shows the summed-price attribute's prices in one free-entry column, with stored values
        /// first and blank cells after them.
        /// </summary>
        private void LevInfoPriceUI(int lAttListIdx)
        {
            // The missing-level controls are never offered on the price row.
            this.VisibleLevInfoCListControls(false);
            this.fpLevInfo.SuspendLayout();
            this.SetMaxLevCols(1);
            this.fpLevInfo_Sheet1.Columns[0].Label = "Price Values";
            this.fpLevInfo_Sheet1.Columns[0].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            // The price view always shows 30 rows, so at most 30 price values can be seen or
            // saved; stored values beyond 30 are not shown.
            this.fpLevInfo_Sheet1.RowCount = 30;
            CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIdx);

            for (int i = 0; i < this.fpLevInfo_Sheet1.RowCount; i++)
            {
                FarPoint.Win.Spread.Cell fpCell = this.fpLevInfo_Sheet1.Cells[i, 0];
                fpCell.Locked = false;
                // Rows past the stored values are left blank, so the user can add prices at the
                // end.
                fpCell.Value = (i < oAttListAna.Values.Count) ? oAttListAna.Values[i].ToFloatingPointString(15) : "";
            }

            // The default low and high price values appear only as a note on the first cell and
            // are not entered into the grid.
            this.fpLevInfo_Sheet1.Cells[0, 0].Note = "Default price values: " + this.m_dLowValue.ToFloatingPointString(15) + " and " + this.m_dHighValue.ToFloatingPointString(15);
            this.fpLevInfo.ResumeLayout();
        }

        /// <summary>
        /// Any index other than 1 or 2, including -1 for no selection, maps to INFERIOR.
        /// </summary>
        private static EMissingLevels.Enum ListIndexToMissingLevels(int lValue)
        {
            EMissingLevels.Enum enumMissingLevels = EMissingLevels.Enum.INFERIOR;

            switch (lValue)
            {
                case 0:
                    enumMissingLevels = EMissingLevels.Enum.INFERIOR;
                    break;

                case 1:
                    enumMissingLevels = EMissingLevels.Enum.UNAVAILABLE;
                    break;

                case 2:
                    enumMissingLevels = EMissingLevels.Enum.MISSING;
                    break;
            };

            return enumMissingLevels;
        }

        /// <summary>
        /// UNDEFINED and INFERIOR both map to index 0, so an unset value shows as Inferior.
        /// </summary>
        private static int MissingLevelsToListIndex(EMissingLevels.Enum enumValue)
        {
            int lIdx = 0;

            switch (enumValue)
            {
                case EMissingLevels.Enum.UNAVAILABLE:
                    lIdx = 1;
                    break;

                case EMissingLevels.Enum.MISSING:
                    lIdx = 2;
                    break;
            };

            return lIdx;
        }

        /// <summary>
        /// Copies the level grid of one attribute row into its analysis entry, then stores the
        /// coding chosen in the combo. It reads the grid in the layout of the stored coding, so it
        /// must run before that coding changes.
        /// </summary>
        private void UIToAttLevInfo(int lAttRow)
        {
            string strValue;
            int lAttListIdx = this.m_oAttListIndexInRowOrder[lAttRow];
            CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIdx);

            // The price row reads column 0 of the price view, and other rows read column 1 of the
            // level view.
            if (lAttRow == this.m_lSummedPricingRow)
            {
                switch (oAttListAna.Coding)
                {
                    case EUtilityCodingMethod.Enum.LINEAR:
                    case EUtilityCodingMethod.Enum.LOG_LINEAR:
                    case EUtilityCodingMethod.Enum.PIECEWISE:
                        // Price values are rebuilt from the top of the grid and stop at the first
                        // blank cell; VerifyAttLevInfoUI has already ruled out gaps. Under
                        // Excluded coding the stored values are left alone.
                        oAttListAna.Values.RemoveAll();

                        for (int i = 0; i < this.fpLevInfo_Sheet1.RowCount; i++)
                        {
                            strValue = this.fpLevInfo_Sheet1.GetCellValue(i, 0, true);

                            if (strValue == "")
                            {
                                break;
                            }

                            // Each non-blank cell is converted to a double and appended in grid
                            // order, so the stored prices keep the order shown.
                            oAttListAna.Values.Add(NumericHelpers.StringToDouble(strValue, false));
                        }
                        break;
                }
            }
            else
            {
                // Only Linear keeps per-level values. Under Part-worth or Excluded the stored
                // values are left as they were.
                if (oAttListAna.Coding == EUtilityCodingMethod.Enum.LINEAR)
                {
                    oAttListAna.Values.RemoveAll();

                    // Linear values are read from every level row, one per level, into the Value
                    // column.
                    for (int i = 0; i < this.fpLevInfo_Sheet1.RowCount; i++)
                    {
                        strValue = this.fpLevInfo_Sheet1.GetCellValue(i, 1, true);
                        oAttListAna.Values.Add(NumericHelpers.StringToDouble(strValue, false));
                    }
                }
            }

            // The coding is updated only after the values are read, because the reads above must
            // follow the layout that was on screen.
            oAttListAna.Coding = this.UIToUtilityCoding(lAttRow);

            // The missing-level choice and the unavailable value are saved only while those
            // controls are in use. The unavailable value is shared by all attributes, not kept per
            // attribute.
            if (this.m_bEditingCLevList)
            {
                // Saved onto the attribute that was being edited. The unavailable value below goes
                // to the shared setting.
                oAttListAna.MissingLevels = ListIndexToMissingLevels(this.cboMissingLevels.SelectedIndex);
                this.m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue = this.txtUnavailablePartWorthValue.TextAsDouble;
            }
        }

        /// <summary>
        /// Turns the combo index in the coding cell into a coding, using the price row's item list
        /// on that row. An index with no case, such as 3 on a normal row, leaves UNDEFINED.
        /// </summary>
        private EUtilityCodingMethod.Enum UIToUtilityCoding(int lAttRow)
        {
            var enumCoding = EUtilityCodingMethod.Enum.UNDEFINED;
            // The coding cell holds a combo index as text; an empty or non-numeric cell makes
            // int.Parse throw.
            int lCodingIndex = int.Parse(this.fpAttInfo_Sheet1.GetCellValue(lAttRow, 1, true));
            
            if (lAttRow == this.m_lSummedPricingRow)
            {
                switch (lCodingIndex)
                {
                    case 0:
                        enumCoding = EUtilityCodingMethod.Enum.LINEAR;
                        break;

                    case 1:
                        enumCoding = EUtilityCodingMethod.Enum.LOG_LINEAR;
                        break;

                    case 2:
                        enumCoding = EUtilityCodingMethod.Enum.PIECEWISE;
                        break;

                    case 3:
                        enumCoding = EUtilityCodingMethod.Enum.EXCLUDED;
                        break;
                };
            }
            else
            {
                switch (lCodingIndex)
                {
                    case 0:
                        enumCoding = EUtilityCodingMethod.Enum.PART_WORTH;
                        break;

                    case 1:
                        enumCoding = EUtilityCodingMethod.Enum.LINEAR;
                        break;

                    case 2:
                        enumCoding = EUtilityCodingMethod.Enum.EXCLUDED;
                        break;
                };
            }

            return enumCoding;
        }

        /// <summary>
        /// The reverse of UIToUtilityCoding: it writes the combo index for a coding into the row's
        /// coding cell.
        /// </summary>
        private void UtilityCodingToUI(int lRow, EUtilityCodingMethod.Enum enumCoding)
        {
            int value;
            
            if (lRow == this.m_lSummedPricingRow)
            {
                // Any coding without a price position, including Part-worth, shows as Linear
                // (index 0) on the summed-price row.
                value = 0;
                switch (enumCoding)
                {
                    case EUtilityCodingMethod.Enum.LOG_LINEAR:
                        value = 1;
                        break;

                    case EUtilityCodingMethod.Enum.PIECEWISE:
                        value = 2;
                        break;

                    case EUtilityCodingMethod.Enum.EXCLUDED:
                        value = 3;
                        break;
                };
            }
            else
            {
                switch (enumCoding)
                {
                    case EUtilityCodingMethod.Enum.EXCLUDED:
                        value = 2;
                        break;

                    case EUtilityCodingMethod.Enum.LINEAR:
                        value = 1;
                        break;
                    // Any coding that is not Linear or Excluded, including UNDEFINED, shows as
                    // Part-worth.
                    default:
                        value = 0;
                        break;
                };
            }

            // The cell stores the index, matching EditorValue.Index, so the combo shows the item
            // at that position.
            this.fpAttInfo_Sheet1.Cells[lRow, 1].Value = value;
        }

        private void UpdateConstraintStatus()
        {
            // See GetNumConstraints for what is counted.
            int lNumConstraints = this.GetNumConstraints();

            // The count is of attributes with a constraint, not of constraints.
            this.lblConstraintsStatus.Text = (lNumConstraints == 1) ? "There are constraints on 1 attribute." : String.Format("There are constraints on {0} attributes.", lNumConstraints);
        }

        private void UpdateInteractionStatus()
        {
            // Uses the singular text only for exactly one interaction. Zero reads as "There are 0
            // interactions."
            this.lblInteractionsStatus.Text = (this.m_oExerciseAna.AttListAnaManager.Interactions.Count == 1) ? "There is 1 interaction." : String.Format("There are {0} interactions.", this.m_oExerciseAna.AttListAnaManager.Interactions.Count);
        }

        /// <summary>
        /// Checks the level grid of one attribute row before it is committed. The first failure
        /// moves focus to the bad cell or box, shows a warning and returns false, and nothing is
        /// stored.
        /// </summary>
        private bool VerifyAttLevInfoUI(int lAttRow)
        {
            bool bHitBlank = false;
            // MinValue lets the first price pass. After that each value must be strictly greater:
            // 10, 20, 30 passes; 10, 10 fails.
            double dLastValue = double.MinValue;

            int lAttListIdx = this.m_oAttListIndexInRowOrder[lAttRow];
            CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIdx);
            // AllowEmpty is false, so a blank linear level value fails here.
            NumericValidator objNumericValidator = new NumericValidator { AllowDecimal = true, AllowEmpty = false, AllowNegative = true, AllowScript = false };

            if (lAttRow == this.m_lSummedPricingRow)
            {
                // Validation follows the stored coding, which matches the grid on screen, not a
                // coding just picked in the combo.
                if ((oAttListAna.Coding == EUtilityCodingMethod.Enum.LINEAR) || (oAttListAna.Coding == EUtilityCodingMethod.Enum.LOG_LINEAR) || (oAttListAna.Coding == EUtilityCodingMethod.Enum.PIECEWISE))
                {
                    // All rows of the price view are scanned. For 10, 20, blank, 40 the blank sets
                    // bHitBlank and row 3 then fails the gap check.
                    for (int i = 0; i < this.fpLevInfo_Sheet1.RowCount; i++)
                    {
                        string strValue = this.fpLevInfo_Sheet1.GetCellValue(i, 0, true);

                        if (strValue == "")
                        {
                            // The first two price cells must be filled, so at least two prices are
                            // always given.
                            if ((i == 0) || (i == 1))
                            {
                                // Two blank boxes at the top, just get out of here.
                                this.fpLevInfo_Sheet1.SetActiveCell(i, 0);
                                this.fpLevInfo.Focus();
                                MessageBox.Show("Please enter at least two price values.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }

                            // Blanks are allowed only as a trailing run; any value after a blank
                            // is rejected below.
                            bHitBlank = true;
                        }
                        else
                        {
                            if (bHitBlank)
                            {
                                // Unexpected, previous one should have been blank but wasn't.
                                this.fpLevInfo_Sheet1.SetActiveCell(i, 0);
                                this.fpLevInfo.Focus();
                                MessageBox.Show("No empty spaces are allowed between price values.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                            else
                            {
                                objNumericValidator.Text = strValue;
                                objNumericValidator.Description = "Price Value";

                                // Each price must lie between -999999999 and 999999999.
                                if (objNumericValidator.VerifyBetween(-999999999, 999999999) == false)
                                {
                                    this.fpLevInfo_Sheet1.SetActiveCell(i, 0);
                                    this.fpLevInfo.Focus();
                                    MessageBox.Show(objNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return false;
                                }
                                else
                                {
                                    double dValue = NumericHelpers.StringToDouble(strValue, false);

                                    // Uses <=, so a repeated price fails as well as a falling one.
                                    if (dValue <= dLastValue)
                                    {
                                        this.fpLevInfo_Sheet1.SetActiveCell(i, 0);
                                        this.fpLevInfo.Focus();
                                        MessageBox.Show("Each price value must be greater than the previous price value.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return false;
                                    }

                                    dLastValue = dValue;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (oAttListAna.Coding == EUtilityCodingMethod.Enum.LINEAR)
                {
                    // Every level row is checked, since each level must have a Linear value.
                    for (int i = 0; i < this.fpLevInfo_Sheet1.RowCount; i++)
                    {
                        string strValue = this.fpLevInfo_Sheet1.GetCellValue(i, 1, true);
                        objNumericValidator.Text = strValue;
                        objNumericValidator.Description = "Level Value";

                        if (objNumericValidator.VerifyBetween(-999999999, 999999999) == false)
                        {
                            this.fpLevInfo_Sheet1.SetActiveCell(i, 1);
                            this.fpLevInfo.Focus();
                            MessageBox.Show(objNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
            }

            // Checked only while the missing-level controls are in use. The range here is much
            // narrower than for level values.
            if (this.m_bEditingCLevList)
            {
                objNumericValidator.Text = this.txtUnavailablePartWorthValue.Text;
                objNumericValidator.Description = this.lblUnavailablePartWorthValue.Text;

                // The unavailable part-worth must lie between -999 and 999.
                if (objNumericValidator.VerifyBetween(-999, 999) == false)
                {
                    this.txtUnavailablePartWorthValue.Focus();
                    MessageBox.Show(objNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Changing ColumnCount can rebuild the columns, so widths are carried across by the saved
        /// fields.
        /// </summary>
        private void SetMaxLevCols(int lMaxCols)
        {
            // Widths are saved before the column count changes and put back afterwards, so the
            // user's column sizes carry over between attributes.
            this.SaveLevColWidths();
            
            fpLevInfo_Sheet1.ColumnCount = lMaxCols;

            this.RestoreLevColWidths();
        }

        /// <summary>
        /// With one column only the first width is taken, and the second keeps its last two-column
        /// value. So a Part-worth attribute between two Linear ones does not lose the Value column
        /// width.
        /// </summary>
        private void SaveLevColWidths()
        {
            if (this.fpLevInfo_Sheet1.ColumnCount >= 1)
            {
                this.m_fCol1Width = this.fpLevInfo_Sheet1.Columns[0].Width;
            }

            // The second width is tracked only when exactly two columns exist.
            if (this.fpLevInfo_Sheet1.ColumnCount == 2)
            {
                this.m_fCol2Width = this.fpLevInfo_Sheet1.Columns[1].Width;
            }
        }

        private void RestoreLevColWidths()
        {
            // Applied only to columns that now exist, so with zero columns nothing is set.
            if (this.fpLevInfo_Sheet1.ColumnCount >= 1)
            {
                this.fpLevInfo_Sheet1.Columns[0].Width = this.m_fCol1Width;
            }

            if (this.fpLevInfo_Sheet1.ColumnCount == 2)
            {
                this.fpLevInfo_Sheet1.Columns[1].Width = this.m_fCol2Width;
            }
        }

        /// <summary>
        /// Counts attributes that have any constraint, for the status label.
        /// </summary>
        private int GetNumConstraints()
        {
            int lNumConstraints = 0;

            for (int i = 0; i < this.m_oAttListIndexInRowOrder.Count; i++)
            {
                int lAttListIndex = this.m_oAttListIndexInRowOrder[i];
                CAttListMemberAna oAttListAna = this.GetAttListMemberAna(lAttListIndex);

                // The summed-price attribute counts once if it has any price constraint. Any other
                // attribute counts once if any level constraint holds a non-empty string.
                if (lAttListIndex == this.m_lSummedPricingAttListIndex)
                {
                    if (oAttListAna.PriceConstraint != EPriceConstraint.Enum.NONE)
                    {
                        lNumConstraints++;
                    }
                }
                else
                {
                    // An empty set of level constraints counts as none, because All is true on an
                    // empty sequence. For [["",""],["","x"]] the inner All is false for the second
                    // set, so the attribute counts once.
                    if (oAttListAna.LevelConstraints.All(v => 
                        v.All(x => x == "")
                        ) == false)
                    {
                        lNumConstraints++;
                    }
                }
            }

            return lNumConstraints;
        }

        #endregion Non-Event Methods

        #region External Methods

        /// <summary>
        /// Reports whether anything differs from the defaults that Reset sets: coding index 0, no
        /// constraints or interactions, Inferior missing levels, and an unavailable value of -10.
        /// </summary>
        internal bool IsModified()
        {
            for (int i = 0; i < this.fpAttInfo_Sheet1.RowCount; i++)
            {
                // Index 0 is the default for every row: Part-worth, or Linear on the summed-price
                // row.
                if (int.Parse(this.fpAttInfo_Sheet1.Cells[i, 1].Value.ToString()) != 0)
                {
                    return true;
                }
            }

            // Either box being checked counts as a change, whether or not any constraints or
            // interactions exist.
            if (this.chkUseConstraints.Checked || this.chkUseInteractions.Checked)
            {
                return true;
            }

            if (this.txtUnavailablePartWorthValue.TextAsDouble != -10d)
            {
                return true;
            }

            // Looks at stored entries by position i in AttListMemberAna, not through
            // m_oAttListIndexInRowOrder, and only while the missing-level combo has a selection.
            for (int i = 0; i < this.fpAttInfo_Sheet1.RowCount; i++)
            {
                if ((this.cboMissingLevels.SelectedIndex != -1) && (this.m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].MissingLevels != EMissingLevels.Enum.UNDEFINED))
                {
                    if ((this.m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].MissingLevels != EMissingLevels.Enum.INFERIOR) || (this.m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue != -10d))
                    {
                        return true;
                    }
                }
            }

            // The combo on screen shows only the active attribute's choice. Any choice other than
            // Inferior, or a changed unavailable value, counts as a change.
            if (this.cboMissingLevels.SelectedIndex != -1)
            {
                if ((ListIndexToMissingLevels(this.cboMissingLevels.SelectedIndex) != EMissingLevels.Enum.INFERIOR) || this.txtUnavailablePartWorthValue.TextAsDouble != -10d)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Puts back the default codings, the missing-level choice and the unavailable value of
        /// -10, redraws the grid, and clears both check boxes.
        /// </summary>
        internal void Reset()
        {
            for (int i = 0; i < this.fpAttInfo_Sheet1.RowCount; i++)
            {
                CAttListMemberAna oAttListAna = this.GetAttListMemberAna(this.m_oAttListIndexInRowOrder[i]);
                // The price row's default is Linear because its combo has no Part-worth. Both
                // defaults map to combo index 0, which IsModified relies on.
                oAttListAna.Coding = i == this.m_lSummedPricingRow ? EUtilityCodingMethod.Enum.LINEAR : EUtilityCodingMethod.Enum.PART_WORTH;
                oAttListAna.MissingLevels = EMissingLevels.Enum.UNDEFINED;
                // The shared value is the same for all attributes, so setting it in each pass only
                // repeats the same assignment.
                this.m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue = -10d;
            }

            // This also reloads the check boxes from the stored flags, which Reset does not
            // change, so they are cleared only after this call.
            this.AttInfoTabToUI();

            // UNDEFINED maps to index 0, so the combo shows Inferior.
            this.cboMissingLevels.SelectedIndex = MissingLevelsToListIndex(EMissingLevels.Enum.UNDEFINED);
            // Set directly because AttInfoTabToUI may show the value before the level view hides
            // or shows its box.
            this.txtUnavailablePartWorthValue.Text = "-10";

            // Clearing a box raises CheckStateChanged when its value changes, which disables the
            // matching Edit button and status label. The stored flags change only at Save.
            this.chkUseConstraints.Checked = this.chkUseInteractions.Checked = false;
        }

        internal bool Verify()
        {
            // Only the active attribute row is checked here; rows the user has left were already
            // checked when leaving them.
            if (this.fpAttInfo_Sheet1.ActiveCell != null)
            {
                // The active row's grid is the only one not yet validated, because every other row
                // was checked when the user left it.
                return this.VerifyAttLevInfoUI(this.fpAttInfo_Sheet1.ActiveCell.Row.Index);
            }

            return true;
        }

        internal CAcbcExerciseAna Save()
        {
            // Writes the active row's level grid back first, because it is otherwise stored only
            // when the user leaves the row.
            if (this.fpAttInfo_Sheet1.ActiveCell != null)
            {
                this.UIToAttLevInfo(this.fpAttInfo_Sheet1.ActiveCell.Row.Index);
            }

            // The check boxes are copied into the settings only when saving; they are not written
            // when toggled.
            this.m_oExerciseAna.AttListAnaManager.UseConstraints = this.chkUseConstraints.Checked;
            this.m_oExerciseAna.AttListAnaManager.UseInteractions = this.chkUseInteractions.Checked;

            // Returns the object held by this control, which after an OK in the constraints dialog
            // is that dialog's edited clone.
            return this.m_oExerciseAna;
        }

        #endregion External Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing from code, not when called
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The base call disposes the child controls, including both grids and the frame.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls, and wires grid and button events to this class's
        /// handlers. LeaveCell, ComboSelChange and KeyDown are the only routes from the grids into
        /// the commit and validation logic. Layout is suspended and the grids kept in BeginInit
        /// until all properties are set. VisibleLevInfoCListControls later overrides the level
        /// grid's height from here.
        /// </summary>
        private void InitializeComponent()
        {
            this.fpLevInfo = new FarPoint.Win.Spread.FpSpread();
            this.fpLevInfo_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.fpAttInfo = new FarPoint.Win.Spread.FpSpread();
            this.fpAttInfo_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.cboMissingLevels = new System.Windows.Forms.ComboBox();
            this.lblUnavailablePartWorthValue = new System.Windows.Forms.Label();
            this.lblMissingLevels = new System.Windows.Forms.Label();
            this.lblAttInfo = new System.Windows.Forms.Label();
            this.lblLevelInfo = new System.Windows.Forms.Label();
            this.lblSharedSetting = new System.Windows.Forms.Label();
            this.fraOtherAttSettings = new System.Windows.Forms.GroupBox();
            this.chkUseConstraints = new System.Windows.Forms.CheckBox();
            this.cmdEditConstraints = new System.Windows.Forms.Button();
            this.chkUseInteractions = new System.Windows.Forms.CheckBox();
            this.cmdEditInteractions = new System.Windows.Forms.Button();
            this.lblConstraintsStatus = new System.Windows.Forms.Label();
            this.lblInteractionsStatus = new System.Windows.Forms.Label();
            this.txtUnavailablePartWorthValue = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.fpLevInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpLevInfo_Sheet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAttInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAttInfo_Sheet1)).BeginInit();
            this.fraOtherAttSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // fpLevInfo
            // 
            this.fpLevInfo.AccessibleDescription = "";
            this.fpLevInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fpLevInfo.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
            this.fpLevInfo.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpLevInfo.Location = new System.Drawing.Point(233, 22);
            this.fpLevInfo.Name = "fpLevInfo";
            this.fpLevInfo.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
            this.fpLevInfo.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpLevInfo_Sheet1});
            this.fpLevInfo.Size = new System.Drawing.Size(356, 286);
            this.fpLevInfo.TabIndex = 21;
            this.fpLevInfo.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            this.fpLevInfo.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpLevInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpLevInfo_KeyDown);
            this.fpLevInfo.InterfaceRenderer = GlobalMethods.SawtoothInterfaceRenderer; 
            // 
            // fpLevInfo_Sheet1
            // 
            this.fpLevInfo_Sheet1.Reset();
            this.fpLevInfo_Sheet1.SheetName = "Sheet1";
            // 
            // fpAttInfo
            // 
            this.fpAttInfo.AccessibleDescription = "";
            this.fpAttInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fpAttInfo.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
            this.fpAttInfo.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpAttInfo.Location = new System.Drawing.Point(0, 22);
            this.fpAttInfo.Name = "fpAttInfo";
            this.fpAttInfo.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
            this.fpAttInfo.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpAttInfo_Sheet1});
            this.fpAttInfo.Size = new System.Drawing.Size(227, 370);
            this.fpAttInfo.TabIndex = 20;
            this.fpAttInfo.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpAttInfo.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.fpAttInfo_LeaveCell);
            this.fpAttInfo.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpAttInfo_ComboSelChange);
            this.fpAttInfo.InterfaceRenderer = GlobalMethods.SawtoothInterfaceRenderer; 
            // 
            // fpAttInfo_Sheet1
            // 
            this.fpAttInfo_Sheet1.Reset();
            this.fpAttInfo_Sheet1.SheetName = "Sheet1";
            // 
            // cboMissingLevels
            // 
            this.cboMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMissingLevels.BackColor = System.Drawing.SystemColors.Window;
            this.cboMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboMissingLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMissingLevels.DropDownWidth = 300;
            this.cboMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMissingLevels.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboMissingLevels.Location = new System.Drawing.Point(399, 314);
            this.cboMissingLevels.Name = "cboMissingLevels";
            this.cboMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboMissingLevels.Size = new System.Drawing.Size(190, 21);
            this.cboMissingLevels.TabIndex = 13;
            // 
            // lblUnavailablePartWorthValue
            // 
            this.lblUnavailablePartWorthValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnavailablePartWorthValue.BackColor = System.Drawing.SystemColors.Control;
            this.lblUnavailablePartWorthValue.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblUnavailablePartWorthValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnavailablePartWorthValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnavailablePartWorthValue.Location = new System.Drawing.Point(236, 348);
            this.lblUnavailablePartWorthValue.Name = "lblUnavailablePartWorthValue";
            this.lblUnavailablePartWorthValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblUnavailablePartWorthValue.Size = new System.Drawing.Size(257, 17);
            this.lblUnavailablePartWorthValue.TabIndex = 17;
            this.lblUnavailablePartWorthValue.Text = "\"Unavailable\" Part-Worth Value";
            this.lblUnavailablePartWorthValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMissingLevels
            // 
            this.lblMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMissingLevels.BackColor = System.Drawing.SystemColors.Control;
            this.lblMissingLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMissingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMissingLevels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMissingLevels.Location = new System.Drawing.Point(239, 316);
            this.lblMissingLevels.Name = "lblMissingLevels";
            this.lblMissingLevels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMissingLevels.Size = new System.Drawing.Size(156, 17);
            this.lblMissingLevels.TabIndex = 16;
            this.lblMissingLevels.Text = "Missing Levels";
            this.lblMissingLevels.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAttInfo
            // 
            this.lblAttInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAttInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttInfo.Location = new System.Drawing.Point(0, 3);
            this.lblAttInfo.Name = "lblAttInfo";
            this.lblAttInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttInfo.Size = new System.Drawing.Size(227, 17);
            this.lblAttInfo.TabIndex = 12;
            this.lblAttInfo.Text = "Attribute Information";
            // 
            // lblLevelInfo
            // 
            this.lblLevelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLevelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevelInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevelInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevelInfo.Location = new System.Drawing.Point(233, 3);
            this.lblLevelInfo.Name = "lblLevelInfo";
            this.lblLevelInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLevelInfo.Size = new System.Drawing.Size(303, 17);
            this.lblLevelInfo.TabIndex = 14;
            this.lblLevelInfo.Text = "Level Information";
            // 
            // lblSharedSetting
            // 
            this.lblSharedSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSharedSetting.BackColor = System.Drawing.SystemColors.Control;
            this.lblSharedSetting.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSharedSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSharedSetting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSharedSetting.Location = new System.Drawing.Point(499, 375);
            this.lblSharedSetting.Name = "lblSharedSetting";
            this.lblSharedSetting.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSharedSetting.Size = new System.Drawing.Size(108, 17);
            this.lblSharedSetting.TabIndex = 18;
            this.lblSharedSetting.Text = "(shared setting)";
            // 
            // fraOtherAttSettings
            // 
            this.fraOtherAttSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fraOtherAttSettings.Controls.Add(this.chkUseConstraints);
            this.fraOtherAttSettings.Controls.Add(this.cmdEditConstraints);
            this.fraOtherAttSettings.Controls.Add(this.chkUseInteractions);
            this.fraOtherAttSettings.Controls.Add(this.cmdEditInteractions);
            this.fraOtherAttSettings.Controls.Add(this.lblConstraintsStatus);
            this.fraOtherAttSettings.Controls.Add(this.lblInteractionsStatus);
            this.fraOtherAttSettings.Location = new System.Drawing.Point(0, 398);
            this.fraOtherAttSettings.Name = "fraOtherAttSettings";
            this.fraOtherAttSettings.Size = new System.Drawing.Size(589, 88);
            this.fraOtherAttSettings.TabIndex = 19;
            this.fraOtherAttSettings.TabStop = false;
            this.fraOtherAttSettings.Text = "Other Attribute Settings";
            // 
            // chkUseConstraints
            // 
            this.chkUseConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseConstraints.Location = new System.Drawing.Point(9, 19);
            this.chkUseConstraints.Name = "chkUseConstraints";
            this.chkUseConstraints.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkUseConstraints.Size = new System.Drawing.Size(112, 25);
            this.chkUseConstraints.TabIndex = 0;
            this.chkUseConstraints.Text = "Use Constraints";
            this.chkUseConstraints.UseVisualStyleBackColor = false;
            this.chkUseConstraints.CheckStateChanged += new System.EventHandler(this.chkUseConstraints_CheckStateChanged);
            // 
            // cmdEditConstraints
            // 
            this.cmdEditConstraints.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditConstraints.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditConstraints.Location = new System.Drawing.Point(128, 19);
            this.cmdEditConstraints.Name = "cmdEditConstraints";
            this.cmdEditConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditConstraints.Size = new System.Drawing.Size(81, 25);
            this.cmdEditConstraints.TabIndex = 1;
            this.cmdEditConstraints.Text = "Edit...";
            this.cmdEditConstraints.UseVisualStyleBackColor = true;
            this.cmdEditConstraints.Click += new System.EventHandler(this.cmdEditConstraints_Click);
            // 
            // chkUseInteractions
            // 
            this.chkUseInteractions.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseInteractions.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseInteractions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseInteractions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseInteractions.Location = new System.Drawing.Point(6, 50);
            this.chkUseInteractions.Name = "chkUseInteractions";
            this.chkUseInteractions.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkUseInteractions.Size = new System.Drawing.Size(115, 25);
            this.chkUseInteractions.TabIndex = 3;
            this.chkUseInteractions.Text = "Use Interactions";
            this.chkUseInteractions.UseVisualStyleBackColor = false;
            this.chkUseInteractions.CheckStateChanged += new System.EventHandler(this.chkUseInteractions_CheckStateChanged);
            // 
            // cmdEditInteractions
            // 
            this.cmdEditInteractions.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditInteractions.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditInteractions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditInteractions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditInteractions.Location = new System.Drawing.Point(128, 50);
            this.cmdEditInteractions.Name = "cmdEditInteractions";
            this.cmdEditInteractions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditInteractions.Size = new System.Drawing.Size(81, 25);
            this.cmdEditInteractions.TabIndex = 4;
            this.cmdEditInteractions.Text = "Edit...";
            this.cmdEditInteractions.UseVisualStyleBackColor = true;
            this.cmdEditInteractions.Click += new System.EventHandler(this.cmdEditInteractions_Click);
            // 
            // lblConstraintsStatus
            // 
            this.lblConstraintsStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblConstraintsStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblConstraintsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstraintsStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblConstraintsStatus.Location = new System.Drawing.Point(215, 25);
            this.lblConstraintsStatus.Name = "lblConstraintsStatus";
            this.lblConstraintsStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConstraintsStatus.Size = new System.Drawing.Size(293, 17);
            this.lblConstraintsStatus.TabIndex = 2;
            this.lblConstraintsStatus.Text = "Status";
            // 
            // lblInteractionsStatus
            // 
            this.lblInteractionsStatus.BackColor = System.Drawing.SystemColors.Control;
            this.lblInteractionsStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblInteractionsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInteractionsStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInteractionsStatus.Location = new System.Drawing.Point(215, 56);
            this.lblInteractionsStatus.Name = "lblInteractionsStatus";
            this.lblInteractionsStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblInteractionsStatus.Size = new System.Drawing.Size(319, 17);
            this.lblInteractionsStatus.TabIndex = 5;
            this.lblInteractionsStatus.Text = "Status";
            // 
            // txtUnavailablePartWorthValue
            // 
            this.txtUnavailablePartWorthValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUnavailablePartWorthValue.Location = new System.Drawing.Point(499, 345);
            this.txtUnavailablePartWorthValue.MaxLength = 9;
            this.txtUnavailablePartWorthValue.Name = "txtUnavailablePartWorthValue";
            this.txtUnavailablePartWorthValue.Size = new System.Drawing.Size(90, 20);
            this.txtUnavailablePartWorthValue.TabIndex = 15;
            this.txtUnavailablePartWorthValue.Text = "0";
            // 
            // AcbcAttributeInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fpLevInfo);
            this.Controls.Add(this.fpAttInfo);
            this.Controls.Add(this.cboMissingLevels);
            this.Controls.Add(this.lblUnavailablePartWorthValue);
            this.Controls.Add(this.lblMissingLevels);
            this.Controls.Add(this.lblAttInfo);
            this.Controls.Add(this.lblSharedSetting);
            this.Controls.Add(this.lblLevelInfo);
            this.Controls.Add(this.fraOtherAttSettings);
            this.Controls.Add(this.txtUnavailablePartWorthValue);
            this.Name = "AcbcAttributeInfoControl";
            this.Size = new System.Drawing.Size(610, 497);
            ((System.ComponentModel.ISupportInitialize)(this.fpLevInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpLevInfo_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAttInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAttInfo_Sheet1)).EndInit();
            this.fraOtherAttSettings.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code
    }
}
