/*
 * Edits the conditional relationships held by an attribute manager through two Spread grids. The
 * top grid has one row per relationship: its participating attributes, a type combo (display, or
 * price on one attribute), a position combo and an attribute label. The bottom grid shows the
 * active relationship's level combinations, each with one text cell. m_oActiveCondRel links the
 * two grids: whenever another relationship row becomes active, the bottom grid is written back
 * into the old relationship by SaveCondRel and rebuilt for the new one by UpdateTableGrid.
 * AttributeManager must be set before the form loads, because Load fills the top grid from the
 * manager it provides. OK saves only after Verify passes, and window and column sizes are kept
 * between sessions.
 */
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using System.Diagnostics;
using System.Media;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;
using Infragistics.Windows.DockManager;
using System.Data;
using System.Collections;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.LighthouseStudio.Modules;

using WPF.Core;
using ZalmeRex.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Implements IQuickPrint so that the print settings form, which cmdQuickPrint_Click gives this
    /// form, can call QuickPrint to print the relationships with this dialog's attribute manager.
    /// </summary>
    public class ConditionalRelationships : Form, IQuickPrint
    {
        /// <summary>
        /// Section name for the stored window size and the prefix of every column-width key below,
        /// combined as section + "." + key.
        /// </summary>
        private const string m_strSection = "Cond_Relationship_Dialog";
        private const string m_strNumberWidthKey = "NumberWidth";
        private const string m_strPartAttsWidthKey = "PartAttsWidth";
        private const string m_strTypeWidthKey = "TypeWidth";
        private const string m_strPositionWidthKey = "PositionWidth";
        private const string m_strAttLabelWidthKey = "AttLabelWidth"; 
        /// <summary>
        /// Key under which the split container's splitter distance, the height of the relationship
        /// pane, is stored.
        /// </summary>
        private const string m_strRelHeightKey = "RelHeight";

        #region Private Properties

        /// <summary>
        /// Shared by every instance and assigned to the last column of fpTable on each rebuild:
        /// single-line text with no practical length limit. MultiToSingleLine flattens the
        /// multi-line relationship text before it goes into this column.
        /// </summary>
        private static readonly TextCellType lastColumnCellType = new TextCellType()
        {
            MaxLength = int.MaxValue,
            Multiline = false,
            WordWrap = false,
        };

        /// <summary>
        /// Shows level numbers in fpTable as whole numbers; SaveCondRel later parses these cells
        /// back with Int32.Parse.
        /// </summary>
        private static readonly NumberCellType numericCellType = new NumberCellType()
        {
            WordWrap = false,
            DecimalPlaces = 0,
        };

        /// <summary>
        /// Source of attribute labels, level labels and level counts; assigned only through the
        /// AttributeManager property so m_oCondRels stays in step.
        /// </summary>
        private AttributeManager m_oAttMgr;
        /// <summary>
        /// Relationship whose texts fpTable currently shows; null before the first selection and
        /// after the last row is deleted. A type change replaces this reference with a new object
        /// at the same manager index.
        /// </summary>
        private ICondRel m_oActiveCondRel;
        /// <summary>
        /// Relationship collection; the relationship at index i is always shown in row i of
        /// fpRelationships, so every insert, remove and move updates both at the same index.
        /// </summary>
        private ConditionalRelationshipManager m_oCondRels;

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting this also caches the manager's CondRelManager, so assigning a new manager
        /// switches the relationship collection the dialog edits. A null value throws at the
        /// dereference.
        /// </summary>
        public AttributeManager AttributeManager
        {
            get { return m_oAttMgr; }
            set
            {
                m_oAttMgr = value;
                m_oCondRels = m_oAttMgr.CondRelManager;
            }
        }
        /// <summary>
        /// Asked before edits that invalidate data (adding or deleting a relationship) and supplies
        /// the help topic id.
        /// </summary>
        public ICondRelUIUser CondRelUIUser { get; set; }

        public string HelpContextId { get; set; }

        /// <summary>
        /// Supplies the number of table rows per relationship and decides which attributes may show
        /// level 0. When it is a CbcExercise, QuickPrint also passes its design settings.
        /// </summary>
        public IExercise Exercise { get; set; }

        #endregion

        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// Both services are kept only to be passed on: the dialog service for custom message
        /// boxes, and both to the print settings form.
        /// </summary>
        public ConditionalRelationships(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        /// <summary>
        /// Adds this dialog's keys to the caller's settings table, has the relationship manager
        /// print through IPrintStudy, then removes the keys so the table is as the caller gave it.
        /// Hashtable.Add throws if a key already exists, so the caller must not hold these keys
        /// when calling. The removals run only after PrintToFile returns.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 1);
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, m_oAttMgr);

            CbcExercise oCbcExercise = Exercise as CbcExercise;
            if (oCbcExercise != null)
            {
                // True when the exercise has any alternative-specific attribute rules; the partial
                // profile entries give the first and last attribute of the partial profile range.
                dictSettings.Add("IsCBCAltSpec", oCbcExercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0);
                dictSettings.Add("IsCBCPartialProfile", oCbcExercise.DesignType == ECbcDesignType.Enum.PARTIAL_PROFILE);
                dictSettings.Add("CBCPartialProfileStartIdx", oCbcExercise.CBCDesignParams.PartialProfileFirstAtt);
                dictSettings.Add("CBCPartialProfileEndIdx", oCbcExercise.CBCDesignParams.PartialProfileLastAtt);
            }

            ((IPrintStudy)m_oCondRels).PrintToFile(oFile, dictSettings, true);

            // Removed in the same set added above, and the CBC keys are removed only when they
            // were added.
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);

            if (oCbcExercise != null)
            {
                dictSettings.Remove("IsCBCAltSpec");
                dictSettings.Remove("IsCBCPartialProfile");
                dictSettings.Remove("CBCPartialProfileStartIdx");
                dictSettings.Remove("CBCPartialProfileEndIdx");
            }
        }

        #region Events

        #region Table Cell Commands

        /// <summary>
        /// Clipboard actions are allowed only when the first selection starts in the last column,
        /// the text column; the level columns are locked and describe the combination. With no
        /// table rows the button only beeps. Only the first selection is checked.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.Rows.Count == 0)
            {
                SystemSounds.Beep.Play();
            }
            else if (fpTable_Sheet1.GetSelections().Length == 0 ||
                     fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1)
            {
                SystemSounds.Beep.Play();
            }
            else
                fpTable_Sheet1.ClipboardPaste();
        }

        /// <summary>
        /// Same column rule as paste: the cut goes ahead only when the first selection starts in
        /// the text column, otherwise it beeps.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.GetSelections().Length == 0 ||
                     fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1)
            {
                SystemSounds.Beep.Play();
            }
            else
                fpTable_Sheet1.ClipboardCut();
        }

        /// <summary>
        /// Copy follows the same rule, so level numbers never reach the clipboard through this
        /// button or Ctrl+C.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.GetSelections().Length == 0 ||
                     fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1)
            {
                SystemSounds.Beep.Play();
            }
            else
                fpTable_Sheet1.ClipboardCopy();
        }

        /// <summary>
        /// Delete empties the active cell only when it is unlocked, which in this table means the
        /// text column. Ctrl+C, Ctrl+V and Ctrl+X go through the button handlers so that the
        /// keyboard keeps the same text-column rule, and are marked handled.
        /// </summary>
        private void fpTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && fpTable_Sheet1.ActiveCell != null && !fpTable_Sheet1.ActiveCell.Locked)
            {
                fpTable_Sheet1.ActiveCell.Value = "";
            }

            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                        cmdCopy_Click(sender, new EventArgs());
                        e.Handled = true;
                        break;
                    case Keys.V:
                        cmdPaste_Click(sender, new EventArgs());
                        e.Handled = true;
                        break;
                    case Keys.X:
                        cmdCut_Click(sender, new EventArgs());
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Always edits the text column of the active row, whichever column is active. The stored
        /// single-line form is expanded for the syntax editor and flattened again on return. The
        /// cell changes only when the editor returns OK and reports a modification. Focus goes back
        /// to the table afterwards.
        /// </summary>
        private void cmdEditTableRow_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.ActiveCell == null)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Cell oCell = fpTable_Sheet1.Cells[fpTable_Sheet1.ActiveCell.Row.Index, fpTable_Sheet1.ColumnCount - 1];

            using (SyntaxEditorForm frmSyntaxEditor = new SyntaxEditorForm())
            {
                frmSyntaxEditor.EditText = StringHelpers.SingleToMultiLine(oCell.Text);
                frmSyntaxEditor.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (JintMethods.ShowDialog(frmSyntaxEditor, null) == DialogResult.OK && frmSyntaxEditor.Modified)
                {
                    oCell.Text = StringHelpers.MultiToSingleLine(frmSyntaxEditor.EditText);
                }
            }
            fpTable.Focus();
        }

        /// <summary>
        /// Tooltips use the same text as the level information box, so level cells show the
        /// attribute and level label and the text cell shows its full text.
        /// </summary>
        private void fpTable_TextTipFetch(object sender, TextTipFetchEventArgs e)
        {
            e.TipText = GetCellDescription(e.Row, e.Column, e.RowHeader, e.ColumnHeader);
            e.ShowTip = true;
        }

        /// <summary>
        /// Refreshes the level information box for the row being entered, so it always describes
        /// the current table row.
        /// </summary>
        private void fpTable_EnterCell(object sender, EnterCellEventArgs e)
        {
            UpdateLevelInformation(e.Row);
        }

        #endregion Table Cell Commands

        #region Relationship Cell Commands

        /// <summary>
        /// Adds a conditional display built on the attributes chosen in a checklist. It stops at
        /// once if CondRelUIUser declines the data-invalidation warning, and it rejects the whole
        /// choice at the first chosen attribute that has no levels.
        /// </summary>
        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            if (!CondRelUIUser.WarnCondRelInvalidateData())
                return;

            List<string> lstAttrTitles = new List<string>();

            // Checklist item i is attribute i, so checked indices are attribute indices.
            for (int i = 0; i < m_oAttMgr.Count; i++)
            {
                lstAttrTitles.Add(m_oAttMgr[i].FriendlyLabelOrDisplayTextIfNone);
            }

            // Launch the dialog box and do processing if user hit OK
            using (dlgCheckListBox frmChkListBox = new dlgCheckListBox()
            {
                Items = lstAttrTitles,
                CheckedItemIdxs = new List<int>(),

                Instructions = "Place a check in the box next to the attributes you " +
                                                     @"would like included in the conditional relationship.",
                Text = "Attributes to Include"
            })
            {
                if (DialogResult.OK == frmChkListBox.ShowDialog(this))
                {
                    // Get the indices of the items that the user selected
                    List<int> alRelAtts = frmChkListBox.CheckedItemIdxs;

                    // Closing with OK and nothing checked adds nothing.
                    if (alRelAtts.Count > 0)
                    {
                        // Check if any attribute cannot be inserted
                        bool bAllAttrCanBeInserted = true;
                        for (int j = 0; j < alRelAtts.Count; j++)
                        {
                            if (m_oAttMgr[alRelAtts[j]].LevelCount == 0)
                            {
                                MessageBox.Show("Attribute \"" + m_oAttMgr[alRelAtts[j]].FriendlyLabelOrDisplayTextIfNone +
                                                "\" does not have any levels defined.  Please define levels for this " +
                                                "attribute before using it in a conditional relationship.",
                                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                bAllAttrCanBeInserted = false;
                                break;
                            }
                        }
                        if (bAllAttrCanBeInserted)
                        {
                            // New relationships go just below the active row. ActiveRowIndex is -1
                            // when no row is active, so the first one lands at index 0; with row 2
                            // active it lands at 3.
                            int iInsertIdx = fpRelationships_Sheet1.ActiveRowIndex + 1;
                            try
                            {
                                ConditionalDisplay oNewCondDisplay = new ConditionalDisplay();

                                // The table is built from a copy of the checked attribute indices,
                                // and the result of GetNumConditionalTextRows is not kept here.
                                oNewCondDisplay.CondRelTable.InitializeTable(frmChkListBox.CheckedItemIdxs.ToList());
                                oNewCondDisplay.GetNumConditionalTextRows(m_oAttMgr, Exercise);
                                // The manager insert must come first, because inserting the grid
                                // row selects it, and the selection path reads m_oCondRels at that
                                // row index to find the new active relationship.
                                m_oCondRels.Insert(oNewCondDisplay, iInsertIdx);
                                InsertCondRelInRelationshipsGrid(iInsertIdx, oNewCondDisplay, true);
                            }
                            catch (Exception ex)
                            {
                                // Any exception from building or inserting the relationship is
                                // shown as a warning and the dialog stays open.
                                CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, ex.Message, MessageBoxIcon.Warning, "OK");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each keystroke in the label column straight into the active relationship. This
        /// relies on EnterCell having made the edited row's relationship the active one.
        /// </summary>
        private void fpRelationships_EditChange(object sender, EditorNotifyEventArgs e)
        {
            // when the conditional display/price title is changed
            if (e.Column == 3)
            {
                m_oActiveCondRel.AttributeLabel = e.EditingControl.Text;
            }
        }

        /// <summary>
        /// Handles both combo columns. EditorValue.Index makes the cell value the item index, which
        /// is why it can be cast to int.
        /// </summary>
        private void fpRelationships_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            // Happens when the cell becomes unselected and updates
            if (fpRelationships_Sheet1.Cells[e.Row, e.Column].Value == null)
                return;

            int iSelectedIdx = (int)fpRelationships_Sheet1.Cells[e.Row, e.Column].Value;

            switch (e.Column)
            {
                // Type combo items are [Conditional Display, Conditional Price on each
                // participating attribute]. Index 0 means display. Index k means price on
                // participant k-1: with participants A3 and A5, index 2 gives
                // GetAttributeIndex(1), which is A5's index.
                case 1:
                    if (iSelectedIdx == 0)
                    {
                        // The Conditional Relationship is further defined as a Conditional Display
                        if (m_oActiveCondRel.RelationshipType != EConditionalRelationshipType.Enum.PRICE)
                        {
                            // Already a display, so the relationship is left unchanged.
                            return;
                        }
                        // Turning a price into a display creates a new object that shares the same
                        // CondRelTable, so the entered texts carry over. The new object replaces
                        // the old one in the manager and as the active reference, so later edits
                        // reach it; its position and label take the new object's values.
                        ConditionalDisplay oNewCondDisplay = new ConditionalDisplay()
                        {
                            CondRelTable = ((ConditionalPrice)m_oActiveCondRel).CondRelTable
                        };
                        m_oCondRels[e.Row] = oNewCondDisplay;
                        m_oActiveCondRel = oNewCondDisplay;
                        UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                    }
                    else
                    {
                        // The Conditional Relationship is further defined as a Conditional Price
                        switch (m_oActiveCondRel.RelationshipType)
                        {
                            // Already a price, so only the priced attribute changes.
                            case EConditionalRelationshipType.Enum.PRICE:
                                ((ConditionalPrice)m_oActiveCondRel).PriceAttribute =
                                    ((ConditionalPrice)m_oActiveCondRel).GetAttributeIndex(iSelectedIdx - 1);
                                UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                                break;
                            case EConditionalRelationshipType.Enum.DISPLAY:
                                ConditionalDisplay oCondDisplay =
                                    m_oActiveCondRel as ConditionalDisplay;

                                // A display becomes a price as a new object that shares the
                                // display's table, with the chosen participant as its price
                                // attribute.
                                ConditionalPrice oNewCondPrice = new ConditionalPrice()
                                {
                                    CondRelTable = oCondDisplay.CondRelTable,
                                    PriceAttribute = oCondDisplay.GetAttributeIndex(iSelectedIdx - 1),
                                };
                                m_oCondRels[e.Row] = oNewCondPrice;
                                m_oActiveCondRel = oNewCondPrice;
                                UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                                break;
                        }
                    }
                    break;
                // Only display rows get a combo here, because price rows lock this cell, so the
                // cast holds. Items are [Top, Bottom, Replace each participant]. Index 3, for
                // example, replaces GetAttributeIndex(1).
                case 2:
                    ConditionalDisplay oCondDisp =
                        (ConditionalDisplay) m_oActiveCondRel;
                    switch (iSelectedIdx)
                    {
                        case 0:
                            oCondDisp.DisplayPosition = EConditionalTextPosition.Enum.TOP;
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;
                        case 1:
                            oCondDisp.DisplayPosition = EConditionalTextPosition.Enum.BOTTOM;
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;
                        default:
                            oCondDisp.DisplayPosition = EConditionalTextPosition.Enum.ATTRIBUTE;
                            oCondDisp.ReplacedAttributeIdx =
                                oCondDisp.GetAttributeIndex(iSelectedIdx - 2);

                            // A replacing display has no attribute label; the refresh below also
                            // empties and locks the label cell.
                            oCondDisp.AttributeLabel = "";
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Entering any cell of the relationship grid makes that row's relationship active and
        /// loads its table if it changed.
        /// </summary>
        private void fpRelationships_EnterCell(object sender, EnterCellEventArgs e)
        {
            EnterNewRelationshipCell();
        }

        /// <summary>
        /// Edits the label of the active row in the syntax editor. The cell is locked for price
        /// relationships and for displays that replace an attribute, and for those the edit is
        /// refused with a message.
        /// </summary>
        private void cmdEditAttributeLabel_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Cell oCell = fpRelationships_Sheet1.Cells[fpRelationships_Sheet1.ActiveCell.Row.Index, 3];

            if (oCell.Locked)
            {
                MessageBox.Show("Attribute Labels do not apply to this conditional relationship.",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (SyntaxEditorForm frmSyntaxEditor = new SyntaxEditorForm())
            {
                frmSyntaxEditor.EditText = StringHelpers.SingleToMultiLine(oCell.Text);
                frmSyntaxEditor.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (JintMethods.ShowDialog(frmSyntaxEditor, null) == DialogResult.OK && frmSyntaxEditor.Modified)
                {
                    // The grid cell keeps the single-line form for display, while the relationship
                    // gets the editor's multi-line text.
                    oCell.Text = StringHelpers.MultiToSingleLine(frmSyntaxEditor.EditText);
                    m_oActiveCondRel.AttributeLabel = frmSyntaxEditor.EditText;
                }
            }
            fpRelationships.Focus();
        }

        /// <summary>
        /// Edits InvisibleAttributes through a checklist in which checked means visible. With four
        /// attributes and {1} invisible, the list opens with 0, 2 and 3 checked.
        /// </summary>
        private void cmdAttVisibility_Click(object sender, EventArgs e)
        {
            List<string> lstAttrTitles = m_oAttMgr.Select(t => t.FriendlyLabelOrDisplayTextIfNone).ToList();

            var hsetInvisibleAttrs = new HashSet<int>(m_oCondRels.InvisibleAttributes);

            List<int> lstCheckedAttr = new List<int>();
            for (int i = 0; i < lstAttrTitles.Count; i++)
            {
                if (false == hsetInvisibleAttrs.Contains(i))
                {
                    lstCheckedAttr.Add(i);
                }
            }

            using (dlgCheckListBox frmChkListBox = new dlgCheckListBox()
            {
                Items = lstAttrTitles,
                CheckedItemIdxs = lstCheckedAttr,

                Instructions =
                    "Checked attributes are visible in the questionnaire.  Uncheck any attributes that should not be visible.",
                Text = "Attribute Visibility",
            })
            {
                frmChkListBox.ShowDialog(this);

                if (DialogResult.OK == frmChkListBox.DialogResult)
                {
                    lstCheckedAttr = frmChkListBox.CheckedItemIdxs;

                    // On OK the invisible set is rebuilt as the complement of the checked items;
                    // Cancel leaves it as it was.
                    m_oCondRels.InvisibleAttributes.Clear();
                    for (int i = 0; i < lstAttrTitles.Count; i++)
                    {
                        if (!lstCheckedAttr.Exists(v => v == i))
                        {
                            m_oCondRels.InvisibleAttributes.Add(i);
                        }
                    }
                }
            }
        }

        // Deletes the relationship row in the grid and deletes it in the Relationship Manager.
        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                MessageBox.Show("Please select a conditional relationship to delete.",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show("Would you like to delete the selected conditional relationship?",
                "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            if (!CondRelUIUser.WarnCondRelInvalidateData())
            {
                return;
            }
            
            // Removes from the manager and the grid at the same index, which keeps row i matched
            // to relationship i.
            int iIndex = fpRelationships_Sheet1.ActiveCell.Row.Index;
            m_oCondRels.Remove(iIndex);
            fpRelationships_Sheet1.RemoveRows(iIndex, 1);
            // With no relationships left, the table, its corner and the level text are emptied.
            // m_oActiveCondRel is cleared so that SaveCondRel and GetCellDescription do nothing.
            if (fpRelationships_Sheet1.RowCount == 0)
            {
                fpTable_Sheet1.SheetCorner.ColumnCount = 0;
                fpTable_Sheet1.ColumnCount = 0;
                fpTable_Sheet1.RowCount = 0;
                txtLevInfo.Text = "";
                m_oActiveCondRel = null;
            }
            else
            {
                // Selects the row that took the deleted one's place, or the new last row: deleting
                // index 2 of three rows selects index 1. The selection loads that relationship's
                // table.
                if (iIndex >= fpRelationships_Sheet1.RowCount)
                {
                    iIndex = fpRelationships_Sheet1.RowCount - 1;
                }
                SelectRowInRelationshipGrid(iIndex);
            }
        }

        // Moves the selected relationship's row in the grid DOWN one and moves it in the Relationship Manager.
        private void cmdMoveDown_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                // The last row cannot move down, so it beeps instead.
                int iIndex = fpRelationships_Sheet1.ActiveCell.Row.Index;
                if (iIndex == fpRelationships_Sheet1.RowCount - 1)
                {
                    SystemSounds.Beep.Play();
                }
                else
                {
                    // Swap exchanges only cell data, so both rows are then rewritten to bring
                    // combo items, locks and colours in line with the relationships now at those
                    // indices. The active relationship object is unchanged, so the selection that
                    // follows finds the same reference and does not reload the table.
                    m_oCondRels.MoveDown(iIndex);
                    ((DefaultSheetDataModel)fpRelationships_Sheet1.Models.Data).Swap(iIndex, 0, iIndex + 1, 0, 1,fpRelationships_Sheet1.ColumnCount);
                    UpdateCondRelInRelationshipsGrid(iIndex, m_oCondRels[iIndex]);
                    UpdateCondRelInRelationshipsGrid(iIndex + 1, m_oCondRels[iIndex + 1]);
                    SelectRowInRelationshipGrid(iIndex + 1);
                }
            }
        }

        // Moves the selected relationship's row in the grid UP one and moves it in the Relationship Manager.
        private void cmdMoveUp_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                // The first row cannot move up, so it beeps instead.
                int iIndex = fpRelationships_Sheet1.ActiveCell.Row.Index;
                if (iIndex == 0)
                {
                    SystemSounds.Beep.Play();
                }
                else
                {
                    // Mirrors moving down: the manager moves first, the swapped data rows are
                    // rewritten, and the moved row stays selected without reloading its table.
                    m_oCondRels.MoveUp(iIndex);
                    ((DefaultSheetDataModel)fpRelationships_Sheet1.Models.Data).Swap(iIndex, 0, iIndex - 1, 0, 1,fpRelationships_Sheet1.ColumnCount);
                    UpdateCondRelInRelationshipsGrid(iIndex, m_oCondRels[iIndex]);
                    UpdateCondRelInRelationshipsGrid(iIndex - 1, m_oCondRels[iIndex - 1]);
                    SelectRowInRelationshipGrid(iIndex - 1);
                }
            }
        }

        #endregion Relationship Cell Commands

        #region Dialog Buttons

        /// <summary>
        /// Maps F2 to start editing and Enter to move to the next row in both focus modes. It then
        /// lays out the four-column relationship grid and the initially empty table grid, adds one
        /// row per relationship, and finally applies the stored sizes.
        /// </summary>
        private void ConditionalRelationships_Load(object sender, EventArgs e)
        {
            // change the F2 key to start editing
            var im = fpTable.GetInputMap(InputMapMode.WhenFocused);
            im.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);

            // change the Enter key to go to the next row
            im.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            var im2 = fpTable.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            im2.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            im2.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);


            fpRelationships.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
            fpRelationships.TextTipPolicy = TextTipPolicy.Fixed;

            #region Properties
            fpRelationships_Sheet1.AllowTableCorner = true;

            
            // Shows "#" in the corner above the row-number column of the relationship grid.
            fpRelationships_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();
            fpRelationships_Sheet1.SheetCorner.ColumnCount = 1;
            fpRelationships_Sheet1.SheetCorner.Cells[0, 0].Text = "#";
            fpRelationships_Sheet1.SheetCorner.Columns[0].Resizable = true;
            fpRelationships_Sheet1.SheetCorner.Columns[0].Width = 35;
            fpRelationships_Sheet1.SheetCorner.Columns[0].HorizontalAlignment =
                CellHorizontalAlignment.Center;
            fpRelationships_Sheet1.SheetCorner.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
            fpRelationships_Sheet1.ColumnHeader.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer() { WordWrap = false };

// Number of Columns
            fpRelationships_Sheet1.ColumnCount = 4;
//      Participating Attributes
            fpRelationships_Sheet1.Columns[0].Label = "Participating Attributes";
            fpRelationships_Sheet1.Columns[0].Width = 130;
            fpRelationships_Sheet1.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
            // Participating attributes are set when the relationship is created and are only
            // displayed, so the column is locked.
            fpRelationships_Sheet1.Columns[0].Locked = true;

//      Attributes' Type of Relationship Combobox
            fpRelationships_Sheet1.Columns[1].Label = "Type of Relationship";
            fpRelationships_Sheet1.Columns[1].Width = 170;
            fpRelationships_Sheet1.Columns[1].VerticalAlignment = CellVerticalAlignment.Center;

            //      Attributes' Position in Concept Combobox
            fpRelationships_Sheet1.Columns[2].Label = "Position in Concept";
            fpRelationships_Sheet1.Columns[2].Width = 170;
            fpRelationships_Sheet1.Columns[2].VerticalAlignment = CellVerticalAlignment.Center;

//      Attribute Label Text Box
            fpRelationships_Sheet1.Columns[3].Label = "Attribute Label (optional)";
            fpRelationships_Sheet1.Columns[3].Width = 220;
            fpRelationships_Sheet1.Columns[3].VerticalAlignment = CellVerticalAlignment.Center;
            // Labels may be long, but the cell shows them on one line; multi-line labels are
            // flattened before they are shown.
            fpRelationships_Sheet1.Columns[3].CellType = new TextCellType()
            {
                MaxLength = int.MaxValue,
                Multiline = false,
                WordWrap = false,
            };

            fpRelationships_Sheet1.RowHeaderVisible = true;

            fpRelationships.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpRelationships.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;


            // Single-cell selection keeps exactly one relationship row active for the table below.
            fpRelationships_Sheet1.SelectionPolicy = SelectionPolicy.Single;
            fpRelationships_Sheet1.SelectionUnit = SelectionUnit.Cell;

            #endregion

            #region Properties
            // Copies exclude headers, so the clipboard carries only cell text.
            fpTable.ClipboardOptions = ClipboardOptions.NoHeaders;

            fpTable.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
            fpTable.TextTipPolicy = TextTipPolicy.Fixed;

            fpTable.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpTable.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;

            // This setting causes contents of one cell to overflow/hide cells in the same row.
            fpTable.AllowCellOverflow = false;

            // Disable automatic calculations and disable updating notes when Insert rows/columns
            // or Delete rows/columns, or Copy and Paste operations are performed on a sheet with
            // formulas. This improves performance greatly.
            fpTable_Sheet1.AutoCalculation = false;
            fpTable_Sheet1.AutoUpdateNotes = false;

            // Range selection lets several text cells be copied, cut or pasted at once.
            fpTable_Sheet1.SelectionPolicy = SelectionPolicy.Range;
            fpTable_Sheet1.SelectionUnit = SelectionUnit.Cell;

            fpTable_Sheet1.AllowTableCorner = true;
            fpTable_Sheet1.SheetCorner.ColumnCount = 0;
            fpTable_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();

            // The table has no columns until UpdateTableGrid sizes it for the active relationship.
            fpTable_Sheet1.ColumnCount = 0;

            #endregion

            // Only row 0 is selected, which loads its table. At that point m_oActiveCondRel is
            // still null, so SaveCondRel writes nothing back.
            for (int i = 0; i < m_oCondRels.Count; i++)
            {
                bool bActive = (i == 0);
                InsertCondRelInRelationshipsGrid(i, m_oCondRels[i], bActive);
            }

            // Runs after the column setup above, so stored widths replace the defaults set there.
            LoadWinProperties();
        }

        /// <summary>
        /// Verify must pass first; then the table grid is written into the active relationship
        /// before DialogResult OK closes the dialog.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if(!Verify())
                return;
            SaveCondRel();
            DialogResult = DialogResult.OK;
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic whose id CondRelUIUser supplies.
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(CondRelUIUser.HelpId);
        }

        private void ConditionalRelationships_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(CondRelUIUser.HelpId);
            // Marking F1 help handled stops the request from going further.
            hlpevent.Handled = true;
        }

        private void ConditionalRelationships_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Sizes are saved whichever button closes the form.
            SaveWinProperties();
        }

        private void cmdQuickPrint_Click(object sender, EventArgs e)
        {
            // Saves the table grid first so that the printout includes texts typed since the last
            // change of relationship.
            SaveCondRel();

            
            var oPrintStudyDialog = new PrintStudySettingsForm(_dialogService, _licenseManager);
            oPrintStudyDialog.QuickPrint("Conditional Relationships",
                                            GlobalVariablesSingleton.Study,
                                            this);
            oPrintStudyDialog.Close();
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Empties the active cell when nothing is selected; otherwise clears column 0 of every row
        /// in each selection.
        /// </summary>
        private void ClearTableSelection()
        {
            if (fpTable_Sheet1.SelectionCount == 0)
            {
                fpTable_Sheet1.SetValue(fpTable_Sheet1.ActiveRow.Index, fpTable_Sheet1.ActiveColumn.Index, "");
            }
            else
            {
                for (int i = 0; i < fpTable_Sheet1.SelectionCount; i++)
                {
                    CellRange rngSel = fpTable_Sheet1.GetSelection(i);
                    fpTable_Sheet1.ClearRange(rngSel.Row, 0, rngSel.RowCount, 1, true);
                }
            }
        }

        /// <summary>
        /// Reacts only when the active row's relationship is a different object from
        /// m_oActiveCondRel. Moving between cells of the same row therefore neither saves nor
        /// rebuilds. ActiveRowIndex must be a valid index into m_oCondRels.
        /// </summary>
        private void EnterNewRelationshipCell()
        {
            if (m_oCondRels[fpRelationships_Sheet1.ActiveRowIndex] != m_oActiveCondRel)
            {
                SaveCondRel();
                m_oActiveCondRel = m_oCondRels[fpRelationships_Sheet1.ActiveRowIndex];
                UpdateTableGrid();
            }
        }

        /// <summary>
        /// For a level column, the result is the attribute number, the level number and the level
        /// label, where level 0 shows "N / A" and level n uses level n-1. For example, a cell
        /// holding 3 in a column for attribute index 2 gives "A3, L3:  " and the label of that
        /// attribute's third level. For the text column, the result is the cell text.
        /// </summary>
        private string GetCellDescription(int iRow, int iCol, bool bRowHeader, bool bColumnHeader)
        {
            if (m_oActiveCondRel == null) return "";

            string strDescription = "";
            if (iCol != fpTable_Sheet1.ColumnCount - 1)
            {
                int iAttrIdx = m_oActiveCondRel.GetAttributeIndex(iCol);
                int iLevelIdx = Convert.ToInt32(fpTable_Sheet1.Cells[iRow, iCol].Value.ToString());
                strDescription = "A" + (iAttrIdx + 1) + ", " + "L" +
                                 iLevelIdx + ":  ";
                strDescription += (iLevelIdx == 0) ? "N / A" :
                                    m_oAttMgr[iAttrIdx].GetLevel(iLevelIdx - 1).FriendlyLabelOrDisplayTextIfNone;
            }
            else if (fpTable_Sheet1.Cells[iRow, iCol].Value != null)
            {
                strDescription = fpTable_Sheet1.Cells[iRow, iCol].Value.ToString();
            }
            return strDescription;
        }

        #region Relationship Grid Logic

        /// <summary>
        /// Adds the grid row, optionally selects it (which loads its table), then fills its cells
        /// from the relationship.
        /// </summary>
        private void InsertCondRelInRelationshipsGrid(int iInsertIdx, ICondRel oCondRel, bool bSelect)
        {
            fpRelationships_Sheet1.AddRows(
                    iInsertIdx,
                    1);

            // Select the cell
            if (bSelect)
                SelectRowInRelationshipGrid(iInsertIdx);
            UpdateCondRelInRelationshipsGrid(iInsertIdx, oCondRel);
        }

        /// <summary>
        /// Rewrites every cell of one relationship row, including cell types and locks, so it is
        /// safe to call after any change to the relationship or its position.
        /// </summary>
        private void UpdateCondRelInRelationshipsGrid(int iIdx, ICondRel oCondRel)
        {
            #region Attributes
            string strAttrIds = "";
            string strAttrNames = "";
            for (int i = 0; i < oCondRel.AttributeCount; i++)
            {
                if (i != 0)
                {
                    strAttrIds += ", ";
                    strAttrNames += ", ";
                }
                strAttrIds += (oCondRel.GetAttributeIndex(i) + 1);
                strAttrNames += m_oAttMgr[oCondRel.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
            }
            // Attribute numbers are 1-based for display: participants at indices 0 and 2 give "1,
            // 3 (first name, third name)".
            fpRelationships_Sheet1.Cells[iIdx, 0].Value = (strAttrIds + " (" + strAttrNames + ")");
            #endregion
            #region Type of Relationship
            string[] aAttrItems = new string[oCondRel.AttributeCount + 1];
            aAttrItems[0] = "Conditional Display";
            for (int i = 0; i < oCondRel.AttributeCount; i++)
            {
                aAttrItems[i + 1] = "Conditional Price - " + m_oAttMgr[oCondRel.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
            }
            ComboBoxCellType oComboBoxType = new ComboBoxCellType()
            {
                Items = aAttrItems,
                EditorValue = EditorValue.Index
            };

            fpRelationships_Sheet1.Cells[iIdx, 1].CellType = oComboBoxType;
            // Chooses the type combo item and fills the position and label columns for that
            // relationship type.
            switch (oCondRel.RelationshipType)
            {
                case EConditionalRelationshipType.Enum.DISPLAY:
                    fpRelationships_Sheet1.Cells[iIdx, 1].Value = 0;

                    #endregion
                    #region Position in Concept
                    ConditionalDisplay oCondDisplay =
                        oCondRel as ConditionalDisplay;

                    string[] aTypeItems = new string[oCondDisplay.AttributeCount + 2];
                    aTypeItems[0] = "Top";
                    aTypeItems[1] = "Bottom";
                    for (int i = 0; i < oCondDisplay.AttributeCount; i++)
                    {
                        aTypeItems[i + 2] = "Replace " + m_oAttMgr[oCondDisplay.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
                    }
                    oComboBoxType = new ComboBoxCellType()
                    {
                        Items = aTypeItems,
                        EditorValue = EditorValue.Index
                    };
                    fpRelationships_Sheet1.Cells[iIdx, 2].CellType = oComboBoxType;
                    switch (oCondDisplay.DisplayPosition)
                    {
                        case EConditionalTextPosition.Enum.TOP:
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 0;
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();

                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = StringHelpers.MultiToSingleLine(oCondDisplay.AttributeLabel);
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 3].ResetBackColor();

                            break;
                        case EConditionalTextPosition.Enum.BOTTOM:
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 1;
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();

                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = StringHelpers.MultiToSingleLine(oCondDisplay.AttributeLabel);
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 3].ResetBackColor();

                            break;
                        case EConditionalTextPosition.Enum.ATTRIBUTE:
                            // Item 0 is Top and item 1 is Bottom, so the replaced attribute's
                            // position among the participants is offset by 2; replacing the second
                            // participant selects item 3.
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 2 + oCondDisplay.FindAttPosition(oCondDisplay.ReplacedAttributeIdx);
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();

                            // Replacing an attribute takes the place of its label, so the label
                            // cell is emptied, locked and greyed.
                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = "";
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = true;
                            fpRelationships_Sheet1.Cells[iIdx, 3].BackColor = SystemColors.Control;
                            break;
                    }
                    #endregion
                    break;
                case EConditionalRelationshipType.Enum.PRICE:
                    ConditionalPrice oCondPrice =
                       oCondRel as ConditionalPrice;
                    // Item 0 is Display, so the price attribute's participant position is offset
                    // by 1.
                    fpRelationships_Sheet1.Cells[iIdx, 1].Value = 1 + oCondPrice.FindAttPosition(oCondPrice.PriceAttribute);
                    // Price rows have no position choice: the combo is removed and the cell shows
                    // the attribute the price replaces, locked and greyed like the label cell.
                    fpRelationships_Sheet1.Cells[iIdx, 2].ResetCellType();
                    fpRelationships_Sheet1.Cells[iIdx, 2].Value = "Replace " + m_oAttMgr[oCondPrice.ReplacedAttributeIdx].FriendlyLabelOrDisplayTextIfNone;
                    fpRelationships_Sheet1.Cells[iIdx, 2].Locked = true;
                    fpRelationships_Sheet1.Cells[iIdx, 2].BackColor = SystemColors.Control;
                    fpRelationships_Sheet1.Cells[iIdx, 3].Locked = true;
                    fpRelationships_Sheet1.Cells[iIdx, 3].BackColor = SystemColors.Control;
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Writes fpTable back into the active relationship. All texts are cleared first, then each
        /// table row's level numbers are parsed into a tuple and its text is stored in multi-line
        /// form. Combinations with no table row end with empty text. The level cells must hold
        /// integer text, which UpdateTableGrid writes.
        /// </summary>
        private void SaveCondRel()
        {
            if (m_oActiveCondRel != null)
            {
                ClearCondRels();

                CTuple oLevRange = new CTuple();
                oLevRange.Initialize(m_oActiveCondRel.AttributeCount);
                for (int curTableRow = 0; curTableRow < fpTable_Sheet1.RowCount; curTableRow++)
                {
                    for (int i = 0; i < fpTable_Sheet1.ColumnCount - 1; i++)
                    {
                        oLevRange[i] = Int32.Parse(fpTable_Sheet1.Cells[curTableRow, i].Text);
                    }
                    // The text column's index equals AttributeCount, the same cell as ColumnCount
                    // - 1 in the loop above.
                    m_oActiveCondRel.SetConditionalText(oLevRange, StringHelpers.SingleToMultiLine(fpTable_Sheet1.Cells[curTableRow, m_oActiveCondRel.AttributeCount].Text));
                }

            }
        }

        /// <summary>
        /// Walks every level combination of the active relationship through its text iterator,
        /// using the manager's level counts, and sets each text to empty.
        /// </summary>
        private void ClearCondRels()
        {
            // Clear every level in the cond_rel
            m_oActiveCondRel.InitializeTextIterator(AttributeManager.LevelCounts);
            CTuple aLevels = new CTuple();
            string strText = "";
            while (m_oActiveCondRel.GetNextText(ref aLevels, ref strText))
            {
                m_oActiveCondRel.SetConditionalText(
                    aLevels,
                    "");
            }
        }

        /// <summary>
        /// Activates column 0 of the row and scrolls it into view. EnterNewRelationshipCell is
        /// called directly so the table follows this selection made from code.
        /// </summary>
        private void SelectRowInRelationshipGrid(int iIndex)
        {
            fpRelationships_Sheet1.SetActiveCell(iIndex, 0, true);
            fpRelationships.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
            EnterNewRelationshipCell();
        }

        /// <summary>
        /// Builds one line per level column of the given table row, using the same text as the
        /// tooltips. A negative row leaves the box empty. Requires an active relationship.
        /// </summary>
        private void UpdateLevelInformation(int iCondRelIdx)
        {
            StringBuilder sb = new StringBuilder();
            if (iCondRelIdx >= 0)
            {
                int iRowIdx = iCondRelIdx;

                for (int i = 0; i < m_oActiveCondRel.AttributeCount; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(Environment.NewLine);
                    }
                    sb.Append(GetCellDescription(iRowIdx, i, true, false));
                }
            }
            txtLevInfo.Text = "";
            txtLevInfo.AppendText(sb.ToString());
        }

        #endregion Relationship Grid

        #region Table Grid

        /// <summary>
        /// Rebuilds fpTable for the active relationship: one numeric, locked level column per
        /// participant, a text column headed Display or Price, and one row per level combination
        /// that GetNextText yields and the filter below keeps.
        /// </summary>
        private void UpdateTableGrid()
        {
            var im = fpTable.GetInputMap(InputMapMode.WhenFocused);
            im.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);
            var im2 = fpTable.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            im2.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            // Clearing columns and rows first drops the previous relationship's headers, cell
            // types and values.
            fpTable_Sheet1.ColumnCount = 0;
            fpTable_Sheet1.RowCount = 0;

            fpTable_Sheet1.RowCount = m_oActiveCondRel.GetNumConditionalTextRows(m_oAttMgr, Exercise);

            // No rows means no columns either, and the table stays empty.
            if (fpTable_Sheet1.RowCount == 0)
                return;

            fpTable.SuspendLayout();

            fpTable_Sheet1.ColumnCount = m_oActiveCondRel.AttributeCount;

            for (int i = 0; i < m_oActiveCondRel.AttributeCount; i++)
            {
                int iAttrIdx = m_oActiveCondRel.GetAttributeIndex(i);
                fpTable_Sheet1.Columns[i].CellType = numericCellType;
                fpTable_Sheet1.ColumnHeader.Cells[0, i].Text = "Att " + (iAttrIdx + 1).ToString();
            }

            fpTable_Sheet1.RowHeaderVisible = false;
            // Adds the text column after the level columns, so its index is AttributeCount.
            fpTable_Sheet1.ColumnCount = m_oActiveCondRel.AttributeCount + 1;

            
            fpTable_Sheet1.Columns[m_oActiveCondRel.AttributeCount].CellType = lastColumnCellType;

            switch (m_oActiveCondRel.RelationshipType)
            {
                case EConditionalRelationshipType.Enum.DISPLAY:
                    fpTable_Sheet1.ColumnHeader.Cells[0, m_oActiveCondRel.AttributeCount].Text = "Display";
                    break;
                case EConditionalRelationshipType.Enum.PRICE:
                    fpTable_Sheet1.ColumnHeader.Cells[0, m_oActiveCondRel.AttributeCount].Text = "Price";
                    break;
            }
            fpTable_Sheet1.Columns[m_oActiveCondRel.AttributeCount].VerticalAlignment = CellVerticalAlignment.Center;
            // set each cell's value for the table on the right

            int row = 0;
            m_oActiveCondRel.InitializeTextIterator(m_oAttMgr.LevelCounts);
            CTuple lastCTupleLevels = null;
            string strLastText = "";

            while (m_oActiveCondRel.GetNextText(ref lastCTupleLevels, ref strLastText))
            {
                // Collects the positions of participants at level 0 in this combination.
                HashSet<int> hash = new HashSet<int>();
                for (int k = 0; k < lastCTupleLevels.Count; k++)
                {
                    if (lastCTupleLevels[k] == 0)
                    {
                        hash.Add(k);
                    }
                }

                bool bAllowSaveRowInTable = true;
                int j = 0;
                for (; j < m_oActiveCondRel.AttributeCount; j++)
                {
                    // A combination with a level-0 participant is kept only when that attribute is
                    // alternative-specific or partial profile for the exercise. For participants
                    // (A2, A4) and levels (0, 3), the row is kept only if A2 is one of these.
                    if (hash.Contains(j)
                        && false == Exercise.IsAltSpecOrPartialProfileAttribute(
                               m_oActiveCondRel.GetAttributeIndex(j)))
                    {
                        bAllowSaveRowInTable = false;
                        break;
                    }
                    fpTable_Sheet1.Cells[row, j].Text = lastCTupleLevels[j].ToString();
                    fpTable_Sheet1.Cells[row, j].Locked = true;
                    fpTable_Sheet1.Cells[row, j].BackColor = SystemColors.Control;
                }
                if (bAllowSaveRowInTable)
                {
                    // After the full loop, j equals AttributeCount, so the text lands in the text
                    // column.
                    fpTable_Sheet1.Cells[row, j].Value = StringHelpers.MultiToSingleLine(strLastText);

                    // Widen the conditional text column
                    fpTable_Sheet1.Columns[j].Width = 300;

                    // The row index advances only for kept combinations. Level cells written
                    // before a skip are overwritten by the next kept combination.
                    row++;
                }
            }

            // Starts on the text cell of the first row, then shows its level information.
            fpTable_Sheet1.SetActiveCell(0, m_oActiveCondRel.AttributeCount);
            fpTable.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
            fpTable.ResumeLayout();
            UpdateLevelInformation(0);
        }

        #endregion Table Grid

        /// <summary>
        /// Enforces three rules before saving. At most one relationship may be a price. Each
        /// attribute may be replaced by at most one relationship. Each invisible attribute must
        /// take part in some relationship and be replaced by none. The first broken rule shows a
        /// message and returns false.
        /// </summary>
        private bool Verify()
        {
            int iSetCondPriceIdx = -1;
            // At the end of this for loop, all the conditional prices represented are only set once
            for (int curRelIdx = 0; curRelIdx < m_oCondRels.Count; curRelIdx++)
            {
                if (m_oCondRels[curRelIdx].RelationshipType == EConditionalRelationshipType.Enum.PRICE)
                {
                    if (iSetCondPriceIdx != -1)
                    {
                        fpRelationships.Focus();
                        // Selects the earlier conflicting row and loads its table before the
                        // message; with prices in rows 1 and 3, row 1 is selected and both numbers
                        // appear in the message.
                        fpRelationships_Sheet1.SetActiveCell(iSetCondPriceIdx, 0);
                        fpRelationships.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
                        EnterNewRelationshipCell();
                        MessageBox.Show("Conditional Relationship #" + (iSetCondPriceIdx + 1) + " and #" +
                            (curRelIdx + 1) + " are both set as Conditional Price.  Only one conditional price is allowed.",
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    else
                    {
                        iSetCondPriceIdx = curRelIdx;
                    }
                }
            }

            // At the end of this for loop, all the attributes replaced are only represented once
            for (int curAttrIdx = 0; curAttrIdx < m_oAttMgr.Count; curAttrIdx++)
            {
                // Reset for each attribute, so only two relationships replacing the same attribute
                // conflict.
                int iSetAttrIdx = -1;
                for (int curConRelIdx = 0; curConRelIdx < m_oCondRels.Count; curConRelIdx++)
                {
                    if (m_oCondRels[curConRelIdx].IsAttributeBeingReplaced(curAttrIdx))
                    {
                        if (iSetAttrIdx != -1)
                        {
                            fpRelationships.Focus();
                            fpRelationships_Sheet1.SetActiveCell(iSetAttrIdx, 0);
                            fpRelationships.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
                            EnterNewRelationshipCell();
                            MessageBox.Show("Conditional Relationship #" + (iSetAttrIdx + 1) + " and #" +
                                (curConRelIdx + 1) + " are both set to replace the text of Attribute #" +
                                (curAttrIdx + 1) + ".  The replaced attributes must be unique.",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        else
                        {
                            iSetAttrIdx = curConRelIdx;
                        }
                    }
                }
            }

            // At the end of this for loop, all the invisible attributes are represented not being replaced by a conditional replace.
            foreach (int invisibleAtt in m_oCondRels.InvisibleAttributes)
            {
                // Set when any relationship includes the invisible attribute; if none does, the
                // second message is shown.
                bool conRelContainsAtt = false;
                for (int curConRelIdx = 0; curConRelIdx < m_oCondRels.Count; curConRelIdx++)
                {
                    ICondRel iCondRel = m_oCondRels[curConRelIdx];
                    if (iCondRel.GetContainsAttribute(invisibleAtt))
                    {
                        conRelContainsAtt = true;
                        if (iCondRel.IsAttributeBeingReplaced(invisibleAtt))
                        {
                            cmdAttVisibility.Focus();
                            MessageBox.Show("The Attribute Visibility settings indicate Attribute " + (invisibleAtt + 1) + " is not visible.  The text " +
                            "of this attribute will be replaced by Conditional Display " + (curConRelIdx + 1) + ".  Replaced attributes must be visible.  " +
                            "Please change the Attribute Visibility for Attribute " + (invisibleAtt + 1) + ".",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }                        
                    }
                }
                if (!conRelContainsAtt)
                {
                    cmdAttVisibility.Focus();
                    MessageBox.Show("The Attribute Visibility settings indicate Attribute " + (invisibleAtt + 1) + " is not visible.  However, " + 
                        "this attribute is not involved in a conditional display.  Please change the Attribute Visibility for Attribute " + (invisibleAtt + 1) + ".",
                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }


        #region load/save window properties
        /// <summary>
        /// Restores the stored width and height; int.MinValue means nothing was stored, and the
        /// stored position is ignored in favour of centring on the parent. Column widths and the
        /// splitter distance fall back to the defaults used in Load and the designer.
        /// </summary>
        private void LoadWinProperties()
        {
            int iTopDummy, iLeftDummy, iHeight, iWidth;

            GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(
                m_strSection,
                out iTopDummy, out iLeftDummy, out iHeight, out iWidth,
                false);

            if (iWidth != int.MinValue)
                this.Width = iWidth;

            if (iHeight != int.MinValue)
                this.Height = iHeight;

            this.CenterToParent();

            fpRelationships_Sheet1.SheetCorner.Columns[0].Width = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strNumberWidthKey, 35F);
            fpRelationships_Sheet1.Columns[0].Width = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strPartAttsWidthKey, 130F);
            fpRelationships_Sheet1.Columns[1].Width = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strTypeWidthKey, 170F);
            fpRelationships_Sheet1.Columns[2].Width = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strPositionWidthKey, 170F);
            fpRelationships_Sheet1.Columns[3].Width = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strAttLabelWidthKey, 220F);

            splitContainer1.SplitterDistance = GlobalVariablesSingleton.FormSettings.GetSetting(m_strSection + "." + m_strRelHeightKey, 154);

        }

        /// <summary>
        /// Reloads the settings store, sets the column widths and splitter distance, then saves the
        /// window size and position under the same section.
        /// </summary>
        private void SaveWinProperties()
        {
            GlobalVariablesSingleton.FormSettings.Load();

            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strNumberWidthKey, fpRelationships_Sheet1.SheetCorner.Columns[0].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strPartAttsWidthKey, fpRelationships_Sheet1.Columns[0].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strTypeWidthKey, fpRelationships_Sheet1.Columns[1].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strPositionWidthKey, fpRelationships_Sheet1.Columns[2].Width);
            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strAttLabelWidthKey, fpRelationships_Sheet1.Columns[3].Width);

            GlobalVariablesSingleton.FormSettings.SetSetting(m_strSection + "." + m_strRelHeightKey, splitContainer1.SplitterDistance);

            GlobalVariablesSingleton.FormSettingsHelper.SaveWindowSettings(
                m_strSection,
                Top, Left, Height, Width,
                false);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupRelationships;
        public System.Windows.Forms.Button cmdMoveUp;
        public System.Windows.Forms.Button cmdMoveDown;
        private System.Windows.Forms.Button cmdQuickPrint;
        private System.Windows.Forms.Button cmdHelp;
        public System.Windows.Forms.Button cmdEditAttributeLabel;
        private System.Windows.Forms.Button cmdDeleteRow;
        private System.Windows.Forms.Button cmdAddRows;
        /// <summary>
        /// Relationship grid; each row is one relationship of m_oCondRels at the same index.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpRelationships;
        private FarPoint.Win.Spread.SheetView fpRelationships_Sheet1;
        private System.Windows.Forms.Button cmdAttVisibility;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupLevelInfo;
        private System.Windows.Forms.TextBox txtLevInfo;
        private System.Windows.Forms.GroupBox groupTable;
        /// <summary>
        /// Table grid for the active relationship: locked level columns followed by one editable
        /// text column.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpTable;
        private FarPoint.Win.Spread.SheetView fpTable_Sheet1;
        public System.Windows.Forms.Button cmdPaste;
        public System.Windows.Forms.Button cmdEditTableRow;
        public System.Windows.Forms.Button cmdCut;
        public System.Windows.Forms.Button cmdCopy;

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, then the form
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the event handlers. Cancel has no click handler: its
        /// DialogResult and the form's CancelButton close the dialog without saving the table. The
        /// control box is hidden, so the buttons or Escape close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConditionalRelationships));
            this.cmdAttVisibility = new System.Windows.Forms.Button();
            this.cmdQuickPrint = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupRelationships = new System.Windows.Forms.GroupBox();
            this.fpRelationships = new FarPoint.Win.Spread.FpSpread();
            this.fpRelationships_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdAddRows = new System.Windows.Forms.Button();
            this.cmdMoveUp = new System.Windows.Forms.Button();
            this.cmdMoveDown = new System.Windows.Forms.Button();
            this.cmdEditAttributeLabel = new System.Windows.Forms.Button();
            this.groupLevelInfo = new System.Windows.Forms.GroupBox();
            this.txtLevInfo = new System.Windows.Forms.TextBox();
            this.groupTable = new System.Windows.Forms.GroupBox();
            this.fpTable = new FarPoint.Win.Spread.FpSpread();
            this.fpTable_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdEditTableRow = new System.Windows.Forms.Button();
            this.cmdCut = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupRelationships.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpRelationships)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpRelationships_Sheet1)).BeginInit();
            this.groupLevelInfo.SuspendLayout();
            this.groupTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpTable_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAttVisibility
            // 
            this.cmdAttVisibility.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmdAttVisibility.Location = new System.Drawing.Point(309, 533);
            this.cmdAttVisibility.Name = "cmdAttVisibility";
            this.cmdAttVisibility.Size = new System.Drawing.Size(147, 25);
            this.cmdAttVisibility.TabIndex = 2;
            this.cmdAttVisibility.Text = "Attribute Visibility...";
            this.cmdAttVisibility.UseVisualStyleBackColor = true;
            this.cmdAttVisibility.Click += new System.EventHandler(this.cmdAttVisibility_Click);
            // 
            // cmdQuickPrint
            // 
            this.cmdQuickPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdQuickPrint.BackColor = System.Drawing.SystemColors.Control;
            this.cmdQuickPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdQuickPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdQuickPrint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_16;
            this.cmdQuickPrint.Location = new System.Drawing.Point(37, 533);
            this.cmdQuickPrint.Name = "cmdQuickPrint";
            this.cmdQuickPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdQuickPrint.Size = new System.Drawing.Size(25, 25);
            this.cmdQuickPrint.TabIndex = 1;
            this.cmdQuickPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdQuickPrint.UseVisualStyleBackColor = true;
            this.cmdQuickPrint.Click += new System.EventHandler(this.cmdQuickPrint_Click);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(5, 533);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 0;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(755, 533);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(660, 533);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.Color.DarkGray;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel1.Controls.Add(this.groupRelationships);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel2.Controls.Add(this.groupLevelInfo);
            this.splitContainer1.Panel2.Controls.Add(this.groupTable);
            this.splitContainer1.Size = new System.Drawing.Size(851, 527);
            this.splitContainer1.SplitterDistance = 154;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupRelationships
            // 
            this.groupRelationships.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRelationships.Controls.Add(this.fpRelationships);
            this.groupRelationships.Controls.Add(this.cmdDeleteRow);
            this.groupRelationships.Controls.Add(this.cmdAddRows);
            this.groupRelationships.Controls.Add(this.cmdMoveUp);
            this.groupRelationships.Controls.Add(this.cmdMoveDown);
            this.groupRelationships.Controls.Add(this.cmdEditAttributeLabel);
            this.groupRelationships.Location = new System.Drawing.Point(4, 2);
            this.groupRelationships.Name = "groupRelationships";
            this.groupRelationships.Size = new System.Drawing.Size(840, 149);
            this.groupRelationships.TabIndex = 0;
            this.groupRelationships.TabStop = false;
            this.groupRelationships.Text = "Relationships";
            // 
            // fpRelationships
            // 
            this.fpRelationships.AccessibleDescription = "";
            this.fpRelationships.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpRelationships.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpRelationships.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpRelationships.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpRelationships.Location = new System.Drawing.Point(11, 19);
            this.fpRelationships.Name = "fpRelationships";
            this.fpRelationships.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpRelationships.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpRelationships_Sheet1});
            this.fpRelationships.Size = new System.Drawing.Size(745, 122);
            this.fpRelationships.TabIndex = 0;
            this.fpRelationships.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpRelationships.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpRelationships_EnterCell);
            this.fpRelationships.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpRelationships_ComboSelChange);
            this.fpRelationships.EditChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpRelationships_EditChange);
            this.fpRelationships.SetActiveViewport(0, -1, -1);
            // 
            // fpRelationships_Sheet1
            // 
            this.fpRelationships_Sheet1.Reset();
            this.fpRelationships_Sheet1.SheetName = "Sheet1";
            this.fpRelationships_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpRelationships_Sheet1.ColumnCount = 0;
            this.fpRelationships_Sheet1.RowCount = 0;
            this.fpRelationships_Sheet1.ActiveColumnIndex = -1;
            this.fpRelationships_Sheet1.ActiveRowIndex = -1;
            this.fpRelationships_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(762, 58);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 3;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.cmdDeleteRow, "Delete selected relationship");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdAddRows
            // 
            this.cmdAddRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddRows.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddRows.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdAddRows.Location = new System.Drawing.Point(762, 19);
            this.cmdAddRows.Name = "cmdAddRows";
            this.cmdAddRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddRows.Size = new System.Drawing.Size(33, 33);
            this.cmdAddRows.TabIndex = 1;
            this.cmdAddRows.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.cmdAddRows, "Insert new relationship");
            this.cmdAddRows.UseVisualStyleBackColor = true;
            this.cmdAddRows.Click += new System.EventHandler(this.cmdAddRows_Click);
            // 
            // cmdMoveUp
            // 
            this.cmdMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this.cmdMoveUp.Location = new System.Drawing.Point(801, 19);
            this.cmdMoveUp.Name = "cmdMoveUp";
            this.cmdMoveUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveUp.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveUp.TabIndex = 2;
            this.cmdMoveUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMoveUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdMoveUp, "Move selected relationship up");
            this.cmdMoveUp.UseVisualStyleBackColor = true;
            this.cmdMoveUp.Click += new System.EventHandler(this.cmdMoveUp_Click);
            // 
            // cmdMoveDown
            // 
            this.cmdMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveDown.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdMoveDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdMoveDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this.cmdMoveDown.Location = new System.Drawing.Point(801, 58);
            this.cmdMoveDown.Name = "cmdMoveDown";
            this.cmdMoveDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdMoveDown.Size = new System.Drawing.Size(33, 33);
            this.cmdMoveDown.TabIndex = 4;
            this.cmdMoveDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdMoveDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdMoveDown, "Move selected relationship down");
            this.cmdMoveDown.UseVisualStyleBackColor = true;
            this.cmdMoveDown.Click += new System.EventHandler(this.cmdMoveDown_Click);
            // 
            // cmdEditAttributeLabel
            // 
            this.cmdEditAttributeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEditAttributeLabel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditAttributeLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditAttributeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditAttributeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditAttributeLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditAttributeLabel.Location = new System.Drawing.Point(762, 97);
            this.cmdEditAttributeLabel.Name = "cmdEditAttributeLabel";
            this.cmdEditAttributeLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditAttributeLabel.Size = new System.Drawing.Size(33, 33);
            this.cmdEditAttributeLabel.TabIndex = 5;
            this.cmdEditAttributeLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditAttributeLabel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdEditAttributeLabel, "Edit attribute label");
            this.cmdEditAttributeLabel.UseVisualStyleBackColor = true;
            this.cmdEditAttributeLabel.Click += new System.EventHandler(this.cmdEditAttributeLabel_Click);
            // 
            // groupLevelInfo
            // 
            this.groupLevelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLevelInfo.Controls.Add(this.txtLevInfo);
            this.groupLevelInfo.Location = new System.Drawing.Point(4, 287);
            this.groupLevelInfo.Name = "groupLevelInfo";
            this.groupLevelInfo.Size = new System.Drawing.Size(840, 79);
            this.groupLevelInfo.TabIndex = 2;
            this.groupLevelInfo.TabStop = false;
            this.groupLevelInfo.Text = "Level Information for Selected Table Row";
            // 
            // txtLevInfo
            // 
            this.txtLevInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLevInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLevInfo.Location = new System.Drawing.Point(6, 14);
            this.txtLevInfo.Multiline = true;
            this.txtLevInfo.Name = "txtLevInfo";
            this.txtLevInfo.ReadOnly = true;
            this.txtLevInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLevInfo.Size = new System.Drawing.Size(827, 59);
            this.txtLevInfo.TabIndex = 0;
            // 
            // groupTable
            // 
            this.groupTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupTable.Controls.Add(this.fpTable);
            this.groupTable.Controls.Add(this.cmdPaste);
            this.groupTable.Controls.Add(this.cmdEditTableRow);
            this.groupTable.Controls.Add(this.cmdCut);
            this.groupTable.Controls.Add(this.cmdCopy);
            this.groupTable.Location = new System.Drawing.Point(5, 3);
            this.groupTable.Name = "groupTable";
            this.groupTable.Size = new System.Drawing.Size(840, 278);
            this.groupTable.TabIndex = 1;
            this.groupTable.TabStop = false;
            this.groupTable.Text = "Table for Selected Relationship";
            // 
            // fpTable
            // 
            this.fpTable.AccessibleDescription = "";
            this.fpTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpTable.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpTable.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpTable.EditModeReplace = true;
            this.fpTable.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpTable.Location = new System.Drawing.Point(7, 19);
            this.fpTable.Name = "fpTable";
            this.fpTable.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpTable.SelectionBlockOptions = ((FarPoint.Win.Spread.SelectionBlockOptions)((FarPoint.Win.Spread.SelectionBlockOptions.Cells | FarPoint.Win.Spread.SelectionBlockOptions.Rows)));
            this.fpTable.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpTable_Sheet1});
            this.fpTable.Size = new System.Drawing.Size(749, 253);
            this.fpTable.TabIndex = 0;
            this.fpTable.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpTable.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpTable_EnterCell);
            this.fpTable.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.fpTable_TextTipFetch);
            this.fpTable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpTable_KeyDown);
            this.fpTable.SetActiveViewport(0, -1, -1);
            // 
            // fpTable_Sheet1
            // 
            this.fpTable_Sheet1.Reset();
            this.fpTable_Sheet1.SheetName = "Sheet1";
            this.fpTable_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpTable_Sheet1.ColumnCount = 0;
            this.fpTable_Sheet1.RowCount = 0;
            this.fpTable_Sheet1.ActiveColumnIndex = -1;
            this.fpTable_Sheet1.ActiveRowIndex = -1;
            this.fpTable_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(762, 158);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 4;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPaste.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdPaste, "Paste selected rows");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdEditTableRow
            // 
            this.cmdEditTableRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdEditTableRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditTableRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditTableRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditTableRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditTableRow.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditTableRow.Location = new System.Drawing.Point(762, 19);
            this.cmdEditTableRow.Name = "cmdEditTableRow";
            this.cmdEditTableRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditTableRow.Size = new System.Drawing.Size(33, 33);
            this.cmdEditTableRow.TabIndex = 1;
            this.cmdEditTableRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditTableRow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdEditTableRow, "Edit text");
            this.cmdEditTableRow.UseVisualStyleBackColor = true;
            this.cmdEditTableRow.Click += new System.EventHandler(this.cmdEditTableRow_Click);
            // 
            // cmdCut
            // 
            this.cmdCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(762, 80);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 2;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCut.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdCut, "Cut selected rows");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(762, 119);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 3;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.cmdCopy, "Copy selected rows");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // ConditionalRelationships
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(859, 571);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAttVisibility);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdQuickPrint);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(867, 579);
            this.Name = "ConditionalRelationships";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Conditional Relationships";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConditionalRelationships_FormClosed);
            this.Load += new System.EventHandler(this.ConditionalRelationships_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConditionalRelationships_HelpRequested);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupRelationships.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpRelationships)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpRelationships_Sheet1)).EndInit();
            this.groupLevelInfo.ResumeLayout(false);
            this.groupLevelInfo.PerformLayout();
            this.groupTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpTable_Sheet1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
       
    }
}
