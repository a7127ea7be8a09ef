/*
 * Edits an attribute manager's conditional relationships in a modal dialog. An upper grid shows
 * one row per relationship, and a lower table shows the text stored for each combination of levels
 * of the selected relationship's attributes. Selecting a row in the upper grid goes through
 * EnterNewRelationshipCell, which first writes the table back into the previously active
 * relationship with SaveCondRel and then rebuilds the table with UpdateTableGrid. The field
 * m_oActiveCondRel links the two grids, and list edits (add, delete, move, type change) update the
 * manager first and then redraw the affected grid rows. AttributeManager must be assigned before
 * the form loads, and OK runs Verify and saves the active table before closing.
 */
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using BRASATEC.Shared.CalvaVel.PerlWriter;
    using BRASATEC.Shared.CalvaVel.Abstractions;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Media;
    using System.Text;
    using System.Windows.Forms;
    using FarPoint.Win.Spread;
    using FarPoint.Win.Spread.CellType;
    using FarPoint.Win.Spread.Model;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using BRASATEC.LighthouseStudio.Core;
    using Desktop.Application.Abstractions;
    using Desktop.Wpf.Application;
    using Desktop.Wpf.Lighthouse.DialogService.Abstractions;
    using CbcDesignType = BRASATEC.Design.Cbc.Designer.Abstractions.CbcDesignType;
    using BRASATEC.ZaldeVia.Extensions;

    /// <summary>
    /// A form that also serves quick printing; its fields fall into services passed to the
    /// constructor, editing state (attribute manager, relationship list, active relationship) and
    /// designer-created controls.
    /// </summary>
    [SavesWindowStateInfo]
    public class ConditionalRelationships : Form, IQuickPrint
    {
        /// <summary>
        /// Shared by every table that UpdateTableGrid builds, for its last (text) column: single
        /// line and unlimited length, because multi-line text is collapsed with StringHelpers
        /// before it reaches a cell.
        /// </summary>
        private static readonly TextCellType lastColumnCellType = new TextCellType { MaxLength = int.MaxValue, Multiline = false, WordWrap = false };
        /// <summary>
        /// Cell type for the level-number columns of the table: whole numbers only, so SaveCondRel
        /// can int.Parse their text.
        /// </summary>
        private static readonly NumberCellType numericCellType = new NumberCellType { WordWrap = false, DecimalPlaces = 0 };

        /// <summary>
        /// Source of attribute labels, level counts and the relationship manager; it is assigned
        /// only through the AttributeManager property.
        /// </summary>
        private AttributeManager m_oAttMgr;
        /// <summary>
        /// The relationship whose table fpTable currently shows; null until a row is entered and
        /// again after the last relationship is deleted, which is why SaveCondRel and
        /// GetCellDescription return early on null.
        /// </summary>
        private ICondRel m_oActiveCondRel;
        /// <summary>
        /// The list that the upper grid mirrors row for row: grid row i shows m_oCondRels[i], so
        /// every insert, removal and move is applied to both at the same index.
        /// </summary>
        private ConditionalRelationshipManager m_oCondRels;

        private readonly IPreviewManager _previewManager;
        /// <summary>
        /// Shows the check-list, syntax editor and message dialogs; Show results are compared with
        /// true, so both false and null count as cancel.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly WritePerlSymbolTable _symbolTable;
        private readonly ICalvaVelConfiguration _configuration;
        private readonly IEventManager _eventManager;

        /// <summary>
        /// Container that owns the tooltip, released in Dispose.
        /// </summary>
        private IContainer components;
        private Button cmdCancel;
        private Button cmdOK;
        private SplitContainer splitContainer1;
        private GroupBox groupRelationships;
        private Button cmdMoveUp;
        private Button cmdMoveDown;
        private Button cmdQuickPrint;
        private Button cmdHelp;
        private Button cmdEditAttributeLabel;
        private Button cmdDeleteRow;
        private Button cmdAddRows;
        /// <summary>
        /// Upper grid, whose four columns are set up in Load: participating attributes (locked),
        /// relationship type combo, position combo and attribute label text.
        /// </summary>
        private FpSpread fpRelationships;
        private SheetView fpRelationships_Sheet1;
        private Button cmdAttVisibility;
        private ToolTip toolTip1;
        private GroupBox groupLevelInfo;
        private TextBox txtLevInfo;
        private GroupBox groupTable;
        /// <summary>
        /// Lower grid: one locked numeric column per participating attribute holding a level
        /// number, then one editable text column.
        /// </summary>
        private FpSpread fpTable;
        private SheetView fpTable_Sheet1;
        private Button cmdPaste;
        private Button cmdEditTableRow;
        private Button cmdCut;
        private Button cmdCopy;

        /// <summary>
        /// Only stores the services and builds the controls; Load reads m_oCondRels, so
        /// AttributeManager must be assigned before the form is shown.
        /// </summary>
        public ConditionalRelationships(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable, 
            ICalvaVelConfiguration configuration, IEventManager eventManager)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _eventManager = eventManager;

            InitializeComponent();
        }

        /// <summary>
        /// Setting the manager also caches its CondRelManager, so both come from the same object;
        /// the setter reads value.CondRelManager, so assigning null throws.
        /// </summary>
        public AttributeManager AttributeManager
        {
            get => m_oAttMgr;
            set
            {
                m_oAttMgr = value;
                m_oCondRels = m_oAttMgr.CondRelManager;
            }
        }
        
        /// <summary>
        /// Supplies the help topic id and the confirmation asked before edits that invalidate
        /// existing data; adding and deleting stop when WarnCondRelInvalidateData returns false.
        /// </summary>
        public ICondRelUIUser CondRelUIUser { get; set; }
        public string HelpContextId { get; set; }
        /// <summary>
        /// Used to count table rows, to decide which zero-level combinations get a table row, and,
        /// when it is a CbcExercise, to add design settings to QuickPrint.
        /// </summary>
        public IExercise Exercise { get; set; }
        
        /// <summary>
        /// Adds temporary keys to the caller's settings table, prints the relationship manager,
        /// then removes the same keys so the table ends as it started. Hashtable.Add throws on an
        /// existing key, so the table must not already hold any of these keys.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 1);
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, m_oAttMgr);

            // Only a CbcExercise adds the four design keys; the same cast result decides the
            // removal below, so every added key is removed again.
            var cbcExercise = Exercise as CbcExercise;
            if (cbcExercise != null)
            {
                // True when the alternative-specific rules hold at least one attribute rule.
                dictSettings.Add("IsCBCAltSpec", cbcExercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0);
                dictSettings.Add("IsCBCPartialProfile", cbcExercise.DesignType == CbcDesignType.PartialProfile);
                dictSettings.Add("CBCPartialProfileStartIdx", cbcExercise.CBCDesignParams.PartialProfileFirstAttribute);
                dictSettings.Add("CBCPartialProfileEndIdx", cbcExercise.CBCDesignParams.PartialProfileLastAttribute);
            }

            ((IPrintStudy)m_oCondRels).PrintToFile(oFile, dictSettings, true);

            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);

            if (cbcExercise != null)
            {
                dictSettings.Remove("IsCBCAltSpec");
                dictSettings.Remove("IsCBCPartialProfile");
                dictSettings.Remove("CBCPartialProfileStartIdx");
                dictSettings.Remove("CBCPartialProfileEndIdx");
            }
        }

        /// <summary>
        /// Lets the user pick attributes, refuses a pick that contains an attribute with no levels,
        /// and inserts a new display-type relationship just below the active row of the upper grid.
        /// </summary>
        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            if (!CondRelUIUser.WarnCondRelInvalidateData())
            {
                return;
            }

            // Labels are listed in attribute order, so checkbox index i is attribute index i.
            var attributes = new List<string>();
            for (var iAttIdx = 0; iAttIdx <= m_oAttMgr.Count - 1; iAttIdx++)
            {
                attributes.Add(m_oAttMgr[iAttIdx].FriendlyLabelOrDisplayTextIfNone);
            }

            var model = new global::LighthouseStudio.Core.ViewModels.CheckBoxListViewModel("Place a check in the box next to the attributes you would like included in the conditional relationship.", "Attributes to Include", "Attribute", attributes, null);
            var window = new global::LighthouseStudio.Core.WPF.Views.CheckBoxListWindow { DataContext = model };
            var showResult = _dialogService.Show(window, true);
            if (showResult == true)
            {
                // The selected indices are attribute indices because of the list built above; an
                // empty selection changes nothing.
                var tempAttIndices = model.SelectedItemIndices.ToList();

                if (tempAttIndices.Count > 0)
                {
                    // One attribute with zero levels aborts the whole insert after a message;
                    // nothing has been changed by then.
                    for (var j = 0; j < tempAttIndices.Count; j++)
                    {
                        if (m_oAttMgr[tempAttIndices[j]].LevelCount == 0)
                        {
                            _dialogService.Present($"Attribute \"{m_oAttMgr[tempAttIndices[j]].FriendlyLabelOrDisplayTextIfNone}\" does not have any levels defined.  Please define levels for this attribute before using it in a conditional relationship.", "Lighthouse Studio");

                            return;
                        }
                    }

                    // ActiveRowIndex is -1 when no row is active (the designer sets it so), giving
                    // insert index 0; otherwise the new row goes right after the active one, so
                    // active row 2 gives index 3.
                    var iInsertIdx = fpRelationships_Sheet1.ActiveRowIndex + 1;
                    try
                    {
                        // A new relationship always starts as a display type: InitializeTable
                        // takes the chosen attribute indices, and GetNumConditionalTextRows is
                        // called with the manager and exercise before the relationship is stored.
                        var oCondRel = new ConditionalDisplay();
                        oCondRel.CondRelTable.InitializeTable(tempAttIndices);
                        oCondRel.GetNumConditionalTextRows(m_oAttMgr, Exercise);

                        // The manager insert comes before the grid insert because
                        // InsertCondRelInRelationshipsGrid selects the row, and selection reads
                        // m_oCondRels at that index.
                        m_oCondRels.Insert(iInsertIdx, oCondRel);
                        InsertCondRelInRelationshipsGrid(iInsertIdx, oCondRel, true);
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building or inserting is shown to the user as an
                        // error message.
                        _dialogService.Present(ex.Message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Shows every attribute with the visible ones pre-checked and, on acceptance, rebuilds
        /// InvisibleAttributes as the unchecked indices. Example: with 4 attributes and attribute 1
        /// invisible, the list opens with 0, 2 and 3 checked; unchecking 3 and accepting stores 1
        /// and 3.
        /// </summary>
        private void cmdAttVisibility_Click(object sender, EventArgs e)
        {
            var attributeNames = m_oAttMgr.Select(t => t.FriendlyLabelOrDisplayTextIfNone).ToList();
            // The set gives fast membership tests while the pre-checked list is built.
            var invisibleAttributeSet = new HashSet<int>(m_oCondRels.InvisibleAttributes);
            var selectedIndices = new List<int>();

            for (var i = 0; i < attributeNames.Count; i++)
            {
                if (!invisibleAttributeSet.Contains(i))
                {
                    selectedIndices.Add(i);
                }
            }

            var model = new global::LighthouseStudio.Core.ViewModels.CheckBoxListViewModel("Checked attributes are visible in the questionnaire.  Uncheck any attributes that should not be visible.",
                "Attribute Visibility", "Attribute", attributeNames, selectedIndices);
            var window = new global::LighthouseStudio.Core.WPF.Views.CheckBoxListWindow {DataContext = model};
            var showResult = _dialogService.Show(window, true);
            if (showResult == true)
            {
                selectedIndices = model.SelectedItemIndices.ToList();

                // The list is cleared and refilled in one ascending pass, so it holds no
                // duplicates; cancelling leaves it untouched.
                m_oCondRels.InvisibleAttributes.Clear();
                for (var i = 0; i < attributeNames.Count; i++)
                {
                    if (!selectedIndices.Exists(v => v == i))
                    {
                        m_oCondRels.InvisibleAttributes.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Clipboard actions are allowed only when the first selection starts in the last (text)
        /// column, so the locked level columns are not cut; any other case beeps.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if ((fpTable_Sheet1.GetSelections().Length == 0) ||
                (fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1))
            {
                SystemSounds.Beep.Play();

                return;
            }
            fpTable_Sheet1.ClipboardCut();
        }

        /// <summary>
        /// Same last-column rule as cut, so copied text matches what paste accepts.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if ((fpTable_Sheet1.GetSelections().Length == 0) || (fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1))
            {
                SystemSounds.Beep.Play();

                return;
            }

            fpTable_Sheet1.ClipboardCopy();
        }

        /// <summary>
        /// Asks for confirmation, then for the data-invalidation warning, and removes the
        /// relationship from the manager and the grid at the same index.
        /// </summary>
        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                _dialogService.Present("Please select a conditional relationship to delete.", "Lighthouse Studio");

                return;
            }

            // Only an explicit No result stops the deletion at this step.
            if (_dialogService.Present("Would you like to delete the selected conditional relationship?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) != UserInteractionResult.No)
            {
                if (!CondRelUIUser.WarnCondRelInvalidateData())
                {
                    return;
                }

                var rowIdx = fpRelationships_Sheet1.ActiveCell.Row.Index;

                m_oCondRels.RemoveAt(rowIdx);
                fpRelationships_Sheet1.RemoveRows(rowIdx, 1);
                // After the last row is removed, the table and level text are emptied and the
                // active relationship is cleared, so SaveCondRel will not write into the deleted
                // relationship.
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
                    // Keeps the selection on the row that took the deleted one's place, or on the
                    // new last row. Example: with 3 rows, deleting index 2 leaves 2 rows, so index
                    // 1 is selected.
                    if (rowIdx >= fpRelationships_Sheet1.RowCount)
                    {
                        rowIdx = fpRelationships_Sheet1.RowCount - 1;
                    }
                    SelectRowInRelationshipGrid(rowIdx);
                }
            }
        }

        private void cmdEditAttributeLabel_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            var cell = fpRelationships_Sheet1.Cells[fpRelationships_Sheet1.ActiveCell.Row.Index, 3];
            // Column 3 is locked for replace-attribute and price rows by
            // UpdateCondRelInRelationshipsGrid, and that lock is what marks the label as not
            // applicable.
            if (cell.Locked)
            {
                _dialogService.Present("Attribute Labels do not apply to this conditional relationship.", "Lighthouse Studio");
                return;
            }

            // The cell holds a single-line form; it is expanded for editing and collapsed again on
            // save, while the relationship keeps the multi-line text.
            var syntaxEditor = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService) {EditText = StringHelpers.SingleToMultiLine(cell.Text), Language = LanguageSyntaxSingletons.HtmlLanguage};
            using (var dlg = syntaxEditor)
            {
                var showResult = _dialogService.Show(dlg, true);
                if (showResult == true)
                {
                    if (dlg.Modified)
                    {
                        cell.Text = StringHelpers.MultiToSingleLine(dlg.EditText);
                        // Written to m_oActiveCondRel, which entering a cell of the upper grid
                        // sets to that row's relationship.
                        m_oActiveCondRel.AttributeLabel = dlg.EditText;
                    }
                }
            }

            // Returns focus to the upper grid after the modal editor closes.
            fpRelationships.Focus();
        }

        /// <summary>
        /// Edits the text column of the active table row, whichever column the active cell is in;
        /// the result goes only into the grid and reaches the relationship when SaveCondRel next
        /// runs.
        /// </summary>
        private void cmdEditTableRow_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.ActiveCell == null)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            var cell = fpTable_Sheet1.Cells[fpTable_Sheet1.ActiveCell.Row.Index, fpTable_Sheet1.ColumnCount - 1];

            var syntaxEditor = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService) {EditText = StringHelpers.SingleToMultiLine(cell.Text), Language = LanguageSyntaxSingletons.HtmlLanguage};
            using (var dlg = syntaxEditor)
            {
                var showResult = _dialogService.Show(dlg, true);
                if (showResult == true)
                {
                    if (dlg.Modified)
                    {
                        cell.Text = StringHelpers.MultiToSingleLine(dlg.EditText);
                    }
                }
            }
            fpTable.Focus();
        }

        /// <summary>
        /// Swaps the relationship with the one above it in the manager, then swaps the row values
        /// in the grid and redraws both rows; row 0 and no active cell only beep.
        /// </summary>
        private void cmdMoveUp_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                System.Media.SystemSounds.Beep.Play();

                return;
            }

            var iRow = fpRelationships_Sheet1.ActiveCell.Row.Index;
            if (iRow == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            m_oCondRels.MoveUp(iRow);

            ((DefaultSheetDataModel)fpRelationships_Sheet1.Models.Data).Swap(iRow, 0, iRow - 1, 0, 1, 4);
            // The data-model swap above exchanged only the values of columns 0 to 3, so these
            // calls rebuild the combo lists, values and locks of both rows from the relationships
            // now at those indices.
            UpdateCondRelInRelationshipsGrid(iRow, m_oCondRels[iRow]);
            UpdateCondRelInRelationshipsGrid(iRow - 1, m_oCondRels[iRow - 1]);
            // When the moved relationship was the active one, EnterNewRelationshipCell finds it
            // unchanged at the new row and keeps the table as it is.
            SelectRowInRelationshipGrid(iRow - 1);
        }

        /// <summary>
        /// Mirror of cmdMoveUp_Click; the last row beeps instead of moving.
        /// </summary>
        private void cmdMoveDown_Click(object sender, EventArgs e)
        {
            if (fpRelationships_Sheet1.ActiveCell == null)
            {
                SystemSounds.Beep.Play();

                return;
            }

            var iRow = fpRelationships_Sheet1.ActiveCell.Row.Index;
            if (iRow == fpRelationships_Sheet1.RowCount - 1)
            {
                SystemSounds.Beep.Play();

                return;
            }
            m_oCondRels.MoveDown(iRow);

            ((DefaultSheetDataModel)fpRelationships_Sheet1.Models.Data).Swap(iRow, 0, iRow + 1, 0, 1, 4);
            UpdateCondRelInRelationshipsGrid(iRow, m_oCondRels[iRow]);
            UpdateCondRelInRelationshipsGrid(iRow + 1, m_oCondRels[iRow + 1]);
            SelectRowInRelationshipGrid(iRow + 1);
        }

        /// <summary>
        /// Configures both grids in code and then fills the upper grid from the relationship
        /// manager, selecting only the first row so the table is built once.
        /// </summary>
        private void ConditionalRelationships_Load(object sender, EventArgs e)
        {
            // F2 and Enter are bound in both input-map modes, so they apply whether the grid
            // itself or an editor inside it has focus.
            var tableMap1 = fpTable.GetInputMap(InputMapMode.WhenFocused);
            tableMap1.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            tableMap1.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            var tableMap2 = fpTable.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            tableMap2.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            tableMap2.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            fpRelationships.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
            fpRelationships.TextTipPolicy = TextTipPolicy.Floating;
            fpRelationships_Sheet1.AllowTableCorner = true;
            fpRelationships_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();
            fpRelationships_Sheet1.SheetCorner.ColumnCount = 1;
            fpRelationships_Sheet1.SheetCorner.Cells[0, 0].Text = "#";
            fpRelationships_Sheet1.SheetCorner.Columns[0].Resizable = true;
            fpRelationships_Sheet1.SheetCorner.Columns[0].Width = 35;
            fpRelationships_Sheet1.SheetCorner.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Center;
            fpRelationships_Sheet1.SheetCorner.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
            EnhancedColumnHeaderRenderer textRenderer = new EnhancedColumnHeaderRenderer {WordWrap = false};
            fpRelationships_Sheet1.ColumnHeader.DefaultStyle.Renderer = textRenderer;
            // Column indexes 0 to 3 set here are the ones hard-coded in
            // UpdateCondRelInRelationshipsGrid, fpRelationships_ComboSelChange and
            // fpRelationships_EditChange (3 is the label).
            fpRelationships_Sheet1.ColumnCount = 4;
            fpRelationships_Sheet1.Columns[0].Label = "Participating Attributes";
            fpRelationships_Sheet1.Columns[0].Width = 130;
            fpRelationships_Sheet1.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
            // Column 0 is computed from the relationship's attributes, so it is never editable.
            fpRelationships_Sheet1.Columns[0].Locked = true;
            fpRelationships_Sheet1.Columns[1].Label = "Type of Relationship";
            fpRelationships_Sheet1.Columns[1].Width = 170;
            fpRelationships_Sheet1.Columns[1].VerticalAlignment = CellVerticalAlignment.Center;
            fpRelationships_Sheet1.Columns[2].Label = "Position in Concept";
            fpRelationships_Sheet1.Columns[2].Width = 170;
            fpRelationships_Sheet1.Columns[2].VerticalAlignment = CellVerticalAlignment.Center;
            fpRelationships_Sheet1.Columns[3].Label = "Attribute Label (optional)";
            fpRelationships_Sheet1.Columns[3].Width = 220;
            fpRelationships_Sheet1.Columns[3].VerticalAlignment = CellVerticalAlignment.Center;
            fpRelationships_Sheet1.Columns[3].CellType = new TextCellType {Multiline = false, WordWrap = false, MaxLength = int.MaxValue};
            fpRelationships_Sheet1.RowHeaderVisible = true;
            fpRelationships.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpRelationships.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            // Single-cell selection keeps exactly one relationship row active at a time.
            fpRelationships_Sheet1.SelectionPolicy = SelectionPolicy.Single;
            fpRelationships_Sheet1.SelectionUnit = SelectionUnit.Cell;
            fpTable.ClipboardOptions = ClipboardOptions.NoHeaders;
            fpTable.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
            fpTable.TextTipPolicy = TextTipPolicy.Floating;
            fpTable.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpTable.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpTable.AllowCellOverflow = false;
            fpTable_Sheet1.AutoCalculation = false;
            fpTable_Sheet1.AutoUpdateNotes = false;
            // Range selection lets several text cells be selected together for the clipboard
            // buttons.
            fpTable_Sheet1.SelectionPolicy = SelectionPolicy.Range;
            fpTable_Sheet1.SelectionUnit = SelectionUnit.Cell;
            fpTable_Sheet1.AllowTableCorner = true;
            fpTable_Sheet1.SheetCorner.ColumnCount = 0;
            fpTable_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();
            // The table starts with no columns; UpdateTableGrid sizes it once a relationship is
            // entered.
            fpTable_Sheet1.ColumnCount = 0;
            // Row i is inserted at index i, so grid order matches manager order; only i == 0 is
            // selected, which builds the table for the first relationship, and with no
            // relationships the table stays empty.
            for (var i = 0; i < m_oCondRels.Count; i++)
            {
                var bInitialSelection = i == 0;
                InsertCondRelInRelationshipsGrid(i, m_oCondRels[i], bInitialSelection);
            }
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(CondRelUIUser.HelpId);
        }

        /// <summary>
        /// F1 opens the same topic as the help button; Handled keeps the event from passing on to
        /// parent controls.
        /// </summary>
        private void ConditionalRelationships_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(CondRelUIUser.HelpId);

            hlpevent.Handled = true;
        }

        /// <summary>
        /// Verify checks all relationships first; the active table is saved and DialogResult set
        /// only when every rule passes, otherwise the form stays open.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }
            SaveCondRel();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Also refuses when the table has no rows, then applies the same last-column rule as cut
        /// and copy.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            if (fpTable_Sheet1.Rows.Count == 0)
            {
                SystemSounds.Beep.Play();

                return;
            }
            if ((fpTable_Sheet1.GetSelections().Length == 0) ||
                (fpTable_Sheet1.GetSelections()[0].Column != fpTable_Sheet1.ColumnCount - 1))
            {
                SystemSounds.Beep.Play();

                return;
            }
            fpTable_Sheet1.ClipboardPaste();
        }

        /// <summary>
        /// Saves the active table first, so the printout includes edits that are still held only in
        /// the grid.
        /// </summary>
        private void cmdQuickPrint_Click(object sender, EventArgs e)
        {
            SaveCondRel();

            ZaldeVia.Classes.GlobalVariablesSingleton.Study.QuickPrint("Conditional Relationships", this);
        }

        /// <summary>
        /// Applies a combo change in the upper grid. In column 1, item 0 is display and item k (k ≥
        /// 1) is price on the relationship's k-th attribute; in column 2, items 0 and 1 are top and
        /// bottom and item k ≥ 2 replaces the (k − 2)-th attribute. A type switch builds a new
        /// relationship object that takes over the old table and stores it at the same row.
        /// </summary>
        private void fpRelationships_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            // A null combo value means no item is chosen, so there is nothing to apply.
            if (fpRelationships_Sheet1.Cells[e.Row, e.Column].Value == null)
            {
                return;
            }
            // The combo cells use EditorValue.Index, so the value is the item's position, not its
            // text.
            int iVal = (int) fpRelationships_Sheet1.Cells[e.Row, e.Column].Value;

            switch (e.Column)
            {
                case 1:
                    //Changed Type of Relationship
                    if (iVal == 0)
                    {
                        // Choosing display on a row that is already display changes nothing.
                        if (m_oActiveCondRel.RelationshipType != ConditionalRelationshipType.Price)
                        {
                            break;
                        }
                        var oCondPrice = m_oActiveCondRel as ConditionalPrice;
                        // Only the table is carried over to the new display relationship; no other
                        // setting of the price relationship is copied.
                        var oCondDisplay = new ConditionalDisplay() { CondRelTable = oCondPrice.CondRelTable };

                        m_oCondRels[e.Row] = oCondDisplay;
                        m_oActiveCondRel = oCondDisplay;

                        UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                    }
                    else
                    {
                        // Here iVal ≥ 1: a display row becomes a price row on the (iVal − 1)-th
                        // participating attribute. Example: on attributes 3 and 5 (zero-based),
                        // item 2 gives GetAttributeIndex(1), which is attribute 5.
                        if (m_oActiveCondRel.RelationshipType != ConditionalRelationshipType.Price)
                        {
                            if (m_oActiveCondRel.RelationshipType != ConditionalRelationshipType.Display)
                            {
                                break;
                            }
                            var oCondPrice = m_oActiveCondRel as ConditionalDisplay;
                            var oCondDisplay = new ConditionalPrice() { CondRelTable = oCondPrice.CondRelTable, PriceAttribute = oCondPrice.GetAttributeIndex(iVal - 1) };

                            m_oCondRels[e.Row] = oCondDisplay;
                            m_oActiveCondRel = oCondDisplay;

                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                        }
                        else //only price attribute has changed
                        {
                            // Already a price row, so only the price attribute changes and the
                            // object stays the same.
                            var oCondPrice = m_oActiveCondRel as ConditionalPrice;
                            oCondPrice.PriceAttribute = oCondPrice.GetAttributeIndex(iVal - 1);

                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                        }
                        break;
                    }
                    break;

                // The position combo exists only on display rows, because price rows reset column
                // 2 to locked plain text, so this case treats the active relationship as a
                // ConditionalDisplay.
                case 2:
                    //Changed Position in Concept
                    var oCondDisplay2 = m_oActiveCondRel as ConditionalDisplay;

                    switch (iVal)
                    {
                        case 0:
                            //Top
                            oCondDisplay2.DisplayPosition = ConditionalTextPosition.Top;
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;

                        case 1:
                            //Bottom
                            oCondDisplay2.DisplayPosition = ConditionalTextPosition.Bottom;
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;

                        default:
                            //Replace attribute
                            oCondDisplay2.DisplayPosition = ConditionalTextPosition.Attribute;
                            // Items from index 2 list the participating attributes in order, so
                            // item 3 replaces GetAttributeIndex(1); the label is cleared because
                            // replace rows lock the label column.
                            oCondDisplay2.ReplacedAttributeIdx = oCondDisplay2.GetAttributeIndex(iVal - 2);
                            oCondDisplay2.AttributeLabel = "";
                            UpdateCondRelInRelationshipsGrid(e.Row, m_oActiveCondRel);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Every keystroke in the label column is copied straight into the active relationship, so
        /// labels need no separate save step.
        /// </summary>
        private void fpRelationships_EditChange(object sender, EditorNotifyEventArgs e)
        {
            if (e.Column == 3)
            {
                //Attribute Label
                m_oActiveCondRel.AttributeLabel = e.EditingControl.Text;
            }
        }

        /// <summary>
        /// Entering any cell of the upper grid makes that row's relationship active and rebuilds
        /// the table when the row has changed.
        /// </summary>
        private void fpRelationships_EnterCell(object sender, EnterCellEventArgs e)
        {
            EnterNewRelationshipCell();
        }

        /// <summary>
        /// Keeps the level-information box in step with the table row being entered.
        /// </summary>
        private void fpTable_EnterCell(object sender, EnterCellEventArgs e)
        {
            UpdateLevelInformation(e.Row);
        }

        /// <summary>
        /// Delete empties the active cell unless it is locked, so level numbers stay intact;
        /// Ctrl+C, Ctrl+V and Ctrl+X go through the button handlers, so the last-column rule also
        /// covers keyboard use.
        /// </summary>
        private void fpTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (fpTable_Sheet1.ActiveCell != null && !fpTable_Sheet1.ActiveCell.Locked)
                {
                    fpTable_Sheet1.ActiveCell.Value = "";
                }
            }

            if (!e.Control)
            {
                return;
            }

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

        /// <summary>
        /// Tips show the same description that the level-information box uses.
        /// </summary>
        private void fpTable_TextTipFetch(object sender, TextTipFetchEventArgs e)
        {
            e.TipText = GetCellDescription(e.Row, e.Column, e.RowHeader, e.ColumnHeader);
            e.ShowTip = true;
        }

        private void ClearTableSelection()
        {
            if (fpTable_Sheet1.SelectionCount == 0)
            {
                fpTable_Sheet1.SetValue(fpTable_Sheet1.ActiveRow.Index, fpTable_Sheet1.ActiveColumn.Index, "");
            }
            else
            {
                for (var i = 0; i < fpTable_Sheet1.SelectionCount; i++)
                {
                    var oRange = fpTable_Sheet1.GetSelection(i);
                    fpTable_Sheet1.ClearRange(oRange.Row, 0, oRange.RowCount, 1, true);
                }
            }
        }

        /// <summary>
        /// Compares by reference and does nothing while the active row still holds the active
        /// relationship. Otherwise it saves the table into the old relationship before switching,
        /// because UpdateTableGrid clears the grid and doing these steps the other way round would
        /// lose the edits.
        /// </summary>
        private void EnterNewRelationshipCell()
        {
            if (m_oCondRels[fpRelationships_Sheet1.ActiveRowIndex] == m_oActiveCondRel)
            {
                return;
            }

            SaveCondRel();
            m_oActiveCondRel = m_oCondRels[fpRelationships_Sheet1.ActiveRowIndex];
            UpdateTableGrid();
        }

        /// <summary>
        /// Describes one table cell. A level column gives "A{attribute}, L{level}:  " and the
        /// level's label, or "N / A" for level 0; the text column gives the cell text, or an empty
        /// string when it is null. Example: column 1 of a relationship on attributes 2 and 6
        /// (zero-based) with value 3 gives "A7, L3:  " and the label of level index 2.
        /// </summary>
        private string GetCellDescription(int iRow, int iCol, bool bRowHeader, bool bColumnHeader)
        {
            if (m_oActiveCondRel == null)
            {
                return "";
            }
            string sDesc;
            if (iCol != fpTable_Sheet1.ColumnCount - 1)
            {
                var iAttIdx = m_oActiveCondRel.GetAttributeIndex(iCol);
                // Level numbers in the table are one-based with 0 meaning not applicable, hence
                // GetLevel(iLevNum - 1) below.
                var iLevNum = Convert.ToInt32(fpTable_Sheet1.Cells[iRow, iCol].Value.ToString());

                sDesc = $"A{iAttIdx + 1}, L{iLevNum}:  ";
                if (iLevNum == 0)
                {
                    sDesc += "N / A";
                }
                else
                {
                    sDesc += m_oAttMgr[iAttIdx].GetLevel(iLevNum - 1).FriendlyLabelOrDisplayTextIfNone;
                }
            }
            else
            {
                if (fpTable_Sheet1.Cells[iRow, iCol].Value == null)
                {
                    sDesc = "";
                }
                else
                {
                    sDesc = fpTable_Sheet1.Cells[iRow, iCol].Value.ToString();
                }
            }
            return sDesc;
        }

        /// <summary>
        /// Adds an empty row, selects it when asked, then fills it; selecting before filling works
        /// because the manager already holds the relationship at this index.
        /// </summary>
        private void InsertCondRelInRelationshipsGrid(int iInsertIdx, ICondRel oCondRel, bool bSelect)
        {
            fpRelationships_Sheet1.AddRows(iInsertIdx, 1);

            if (bSelect)
            {
                SelectRowInRelationshipGrid(iInsertIdx);
            }

            UpdateCondRelInRelationshipsGrid(iInsertIdx, oCondRel);
        }

        /// <summary>
        /// Rebuilds one row of the upper grid from a relationship: the attribute list, the type
        /// combo, and either the position combo and label for display rows or locked read-only
        /// cells for price rows.
        /// </summary>
        private void UpdateCondRelInRelationshipsGrid(int iIdx, ICondRel oCondRel)
        {
            var sAtts = "";
            var sAttLabels = "";

            // Builds one-based numbers and labels side by side; attribute indices 0 and 2 give "1,
            // 3 (" followed by both labels and ")".
            for (var i = 0; i < oCondRel.AttributeCount; i++)
            {
                if (i != 0)
                {
                    sAtts += ", ";
                    sAttLabels += ", ";
                }
                sAtts += (oCondRel.GetAttributeIndex(i) + 1);
                sAttLabels += m_oAttMgr[oCondRel.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
            }
            fpRelationships_Sheet1.Cells[iIdx, 0].Value = sAtts + " (" + sAttLabels + ")";

            // One more item than attributes: index 0 is display and index i + 1 is price on the
            // i-th attribute, matching how fpRelationships_ComboSelChange decodes the value.
            var items1 = new string[oCondRel.AttributeCount + 1];
            items1[0] = "Conditional Display";
            for (var i = 0; i < oCondRel.AttributeCount; i++)
            {
                items1[i + 1] = "Conditional Price - " + 
                    m_oAttMgr[oCondRel.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
            }
            var type1 = new ComboBoxCellType { Items = items1, EditorValue = EditorValue.Index };
            fpRelationships_Sheet1.Cells[iIdx, 1].CellType = type1;

            switch (oCondRel.RelationshipType)
            {
                case ConditionalRelationshipType.Display:

                    fpRelationships_Sheet1.Cells[iIdx, 1].Value = 0;

                    var oCondRel2 = oCondRel as ConditionalDisplay;
                    // Two fixed items and then one replace item per attribute, so a replace
                    // position is shown as 2 plus the attribute's position in the relationship.
                    var items2 = new string[oCondRel2.AttributeCount + 2];
                    items2[0] = "Top";
                    items2[1] = "Bottom";
                    for (var i = 0; i < oCondRel2.AttributeCount; i++)
                    {
                        items2[i + 2] = "Replace " + 
                            m_oAttMgr[oCondRel2.GetAttributeIndex(i)].FriendlyLabelOrDisplayTextIfNone;
                    }
                    var type2 = new ComboBoxCellType { Items = items2, EditorValue = EditorValue.Index };
                    fpRelationships_Sheet1.Cells[iIdx, 2].CellType = type2;

                    switch (oCondRel2.DisplayPosition)
                    {
                        case ConditionalTextPosition.Top:
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 0;
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();
                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = StringHelpers.MultiToSingleLine(oCondRel2.AttributeLabel);
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 3].ResetBackColor();
                            break;

                        case ConditionalTextPosition.Bottom:
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 1;
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();
                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = StringHelpers.MultiToSingleLine(oCondRel2.AttributeLabel);
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 3].ResetBackColor();
                            break;

                        case ConditionalTextPosition.Attribute:
                            // FindAttPosition turns the replaced attribute index back into the
                            // position that GetAttributeIndex takes, so the combo shows the
                            // matching replace item.
                            fpRelationships_Sheet1.Cells[iIdx, 2].Value = 2 + oCondRel2.FindAttPosition(oCondRel2.ReplacedAttributeIdx);
                            fpRelationships_Sheet1.Cells[iIdx, 2].Locked = false;
                            fpRelationships_Sheet1.Cells[iIdx, 2].ResetBackColor();

                            // Replace rows have no label: the cell is emptied, locked and greyed,
                            // and cmdEditAttributeLabel_Click reads that lock.
                            fpRelationships_Sheet1.Cells[iIdx, 3].Value = "";
                            fpRelationships_Sheet1.Cells[iIdx, 3].Locked = true;
                            fpRelationships_Sheet1.Cells[iIdx, 3].BackColor = SystemColors.Control;
                            break;
                    }
                    break;

                case ConditionalRelationshipType.Price:
                    var oCondPrice2 = oCondRel as ConditionalPrice;
                    // Same encoding as the type list: 1 plus the price attribute's position in the
                    // relationship.
                    fpRelationships_Sheet1.Cells[iIdx, 1].Value = 1 + oCondPrice2.FindAttPosition(oCondPrice2.PriceAttribute);
                    // ResetCellType removes any position combo left from when the row was a
                    // display row; column 2 then shows the attribute that the price replaces as
                    // locked plain text.
                    fpRelationships_Sheet1.Cells[iIdx, 2].ResetCellType();
                    fpRelationships_Sheet1.Cells[iIdx, 2].Value = "Replace " + 
                        m_oAttMgr[oCondPrice2.ReplacedAttributeIdx].FriendlyLabelOrDisplayTextIfNone;
                    fpRelationships_Sheet1.Cells[iIdx, 2].Locked = true;
                    fpRelationships_Sheet1.Cells[iIdx, 2].BackColor = SystemColors.Control;
                    fpRelationships_Sheet1.Cells[iIdx, 3].Locked = true;
                    fpRelationships_Sheet1.Cells[iIdx, 3].BackColor = SystemColors.Control;
                    break;
            }
        }

        /// <summary>
        /// Writes the table back into the active relationship: every existing text is first set to
        /// empty, then each row's level numbers are parsed into a tuple and stored with that row's
        /// text. Combinations that got no table row therefore end with empty text.
        /// </summary>
        private void SaveCondRel()
        {
            if (m_oActiveCondRel == null)
            {
                return;
            }

            ClearCondRels();

            var oTuple = new IntegerTuple();
            // One slot per participating attribute, all zero, overwritten for each row below.
            oTuple.AddRange(new int[m_oActiveCondRel.AttributeCount]);
            for (var iRow = 0; iRow < fpTable_Sheet1.RowCount; iRow++)
            {
                for (var iAtt = 0; iAtt < fpTable_Sheet1.ColumnCount - 1; iAtt++)
                {
                    // The level columns hold whole numbers, so Parse reads them; the text column
                    // at index AttributeCount is not part of the tuple.
                    oTuple[iAtt] = int.Parse(fpTable_Sheet1.Cells[iRow, iAtt].Text);
                }
                // The single-line cell text is expanded back to multi-line before storing,
                // reversing the collapse in UpdateTableGrid.
                m_oActiveCondRel.SetConditionalText(oTuple, StringHelpers.SingleToMultiLine(fpTable_Sheet1.Cells[iRow, m_oActiveCondRel.AttributeCount].Text));
            }
        }

        /// <summary>
        /// Walks every combination that the text iterator yields for the manager's level counts and
        /// sets each one's text to empty.
        /// </summary>
        private void ClearCondRels()
        {
            m_oActiveCondRel.InitializeTextIterator(AttributeManager.LevelCounts);
            var oTuple = new IntegerTuple();
            var sText = "";
            while (m_oActiveCondRel.GetNextText(ref oTuple, ref sText))
            {
                m_oActiveCondRel.SetConditionalText(oTuple, "");
            }
        }

        /// <summary>
        /// Makes cell (index, 0) active, scrolls it into view, and calls EnterNewRelationshipCell
        /// directly so the table follows; if EnterCell also fires, the repeated call finds the same
        /// relationship and does nothing.
        /// </summary>
        private void SelectRowInRelationshipGrid(int iIndex)
        {
            fpRelationships_Sheet1.SetActiveCell(iIndex, 0, true);
            fpRelationships.ShowActiveCell(VerticalPosition.Bottom, HorizontalPosition.Right);
            EnterNewRelationshipCell();
        }

        /// <summary>
        /// Lists one description line per level column of the given table row, despite the
        /// parameter's name; a negative row leaves the box empty.
        /// </summary>
        private void UpdateLevelInformation(int iCondRelIdx)
        {
            var sb = new StringBuilder();

            if (iCondRelIdx >= 0)
            {
                var rowIdx = iCondRelIdx;
                for (var i = 0; i < m_oActiveCondRel.AttributeCount; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(Environment.NewLine);
                    }
                    sb.Append(GetCellDescription(rowIdx, i, true, false));
                }
            }

            txtLevInfo.Text = "";
            txtLevInfo.AppendText(sb.ToString());
        }

        /// <summary>
        /// Rebuilds the table for the active relationship: clears it, sets the row count from
        /// GetNumConditionalTextRows, adds one numeric column per attribute and the text column,
        /// and fills rows from the text iterator. It ends by selecting the first text cell and
        /// refreshing the level box.
        /// </summary>
        private void UpdateTableGrid()
        {
            var tableMap1 = fpTable.GetInputMap(InputMapMode.WhenFocused);
            tableMap1.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            var tableMap2 = fpTable.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            tableMap2.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            // Clearing columns and rows first drops the previous relationship's cells, cell types
            // and locks.
            fpTable_Sheet1.ColumnCount = 0;
            fpTable_Sheet1.RowCount = 0;
            fpTable_Sheet1.RowCount = m_oActiveCondRel.GetNumConditionalTextRows(m_oAttMgr, Exercise);

            // With zero rows the table stays empty and no columns are added.
            if (fpTable_Sheet1.RowCount == 0)
            {
                return;
            }

            fpTable.SuspendLayout();

            fpTable_Sheet1.ColumnCount = m_oActiveCondRel.AttributeCount;
            for (var i = 0; i < m_oActiveCondRel.AttributeCount; i++)
            {
                var iAttIdx = m_oActiveCondRel.GetAttributeIndex(i);

                fpTable_Sheet1.Columns[i].CellType = numericCellType;
                fpTable_Sheet1.ColumnHeader.Cells[0, i].Text = "Att " + (iAttIdx + 1);
            }
            fpTable_Sheet1.RowHeaderVisible = false;


            // The extra column at index AttributeCount holds the text, headed by the relationship
            // type.
            fpTable_Sheet1.ColumnCount = m_oActiveCondRel.AttributeCount + 1;
            fpTable_Sheet1.Columns[m_oActiveCondRel.AttributeCount].CellType = lastColumnCellType;
            if (m_oActiveCondRel.RelationshipType == ConditionalRelationshipType.Display)
            {
                fpTable_Sheet1.ColumnHeader.Cells[0, m_oActiveCondRel.AttributeCount].Text = "Display";
            }
            else
            {
                fpTable_Sheet1.ColumnHeader.Cells[0, m_oActiveCondRel.AttributeCount].Text = "Price";
            }

            fpTable_Sheet1.Columns[m_oActiveCondRel.AttributeCount].VerticalAlignment = CellVerticalAlignment.Center;

            var iRow = 0;
            m_oActiveCondRel.InitializeTextIterator(m_oAttMgr.LevelCounts);
            IntegerTuple tuple = null;
            var conditionalText = "";
            while (m_oActiveCondRel.GetNextText(ref tuple, ref conditionalText))
            {
                var bRowNAAltSpec = false;
                var naSet = new HashSet<int>();
                // Collects the positions whose level is 0, meaning not applicable.
                for (var i = 0; i < tuple.Count; i++)
                {
                    if (tuple[i] == 0)
                    {
                        naSet.Add(i);
                    }
                }

                for (var iAtt = 0; iAtt < m_oActiveCondRel.AttributeCount; iAtt++)
                {
                    // A zero level is allowed only for attributes that the exercise reports as
                    // alternative-specific or partial-profile; any other zero drops the whole
                    // combination. The row index is not advanced then, so the next combination
                    // writes over the partly filled cells. Example: tuple (0, 2) with the first
                    // attribute not so reported keeps no row.
                    if (naSet.Contains(iAtt) 
                        && !Exercise.IsAltSpecOrPartialProfileAttribute(m_oActiveCondRel.GetAttributeIndex(iAtt)))
                    {
                        bRowNAAltSpec = true;
                        break;
                    }
                    else
                    {
                        fpTable_Sheet1.Cells[iRow, iAtt].Text = tuple[iAtt].ToString();
                        fpTable_Sheet1.Cells[iRow, iAtt].Locked = true;
                        fpTable_Sheet1.Cells[iRow, iAtt].BackColor = SystemColors.Control;
                    }
                }

                // Only kept rows get their text and advance the counter, so table rows follow the
                // iterator order with skipped combinations left out.
                if (!bRowNAAltSpec)
                {
                    fpTable_Sheet1.Cells[iRow, m_oActiveCondRel.AttributeCount].Value = StringHelpers.MultiToSingleLine(conditionalText);
                    fpTable_Sheet1.Columns[m_oActiveCondRel.AttributeCount].Width = 300;
                    iRow++;
                }
            }

            // Starts the user in the text column of the first row.
            fpTable_Sheet1.SetActiveCell(0, m_oActiveCondRel.AttributeCount);
            fpTable.ShowActiveCell(VerticalPosition.Bottom, HorizontalPosition.Right);

            fpTable.ResumeLayout();

            // Row 0 matches the active cell set above.
            UpdateLevelInformation(0);
        }


        /// <summary>
        /// Checks three rules across all relationships and stops at the first failure with a
        /// message: at most one price relationship, each attribute replaced by at most one
        /// relationship, and each invisible attribute used by some relationship but replaced by
        /// none.
        /// </summary>
        private bool Verify()
        {
            //rule for conditional price
            var iLastCondPrice = -1;
            // Remembers the last price row, so a second one fails; price rows at 1 and 4 report
            // "#2 and #5".
            for (var i = 0; i < m_oCondRels.Count; i++)
            {
                if (m_oCondRels[i].RelationshipType == ConditionalRelationshipType.Price)
                {
                    if (iLastCondPrice != -1)
                    {
                        // Selects the first of the two clashing rows so its table is shown while
                        // the message is up.
                        fpRelationships.Focus();
                        fpRelationships_Sheet1.SetActiveCell(iLastCondPrice, 0);
                        fpRelationships.ShowActiveCell(VerticalPosition.Bottom, HorizontalPosition.Right);
                        EnterNewRelationshipCell();
                        var sMessage =
                            $"Conditional Relationship #{iLastCondPrice + 1} and #{i + 1} are both set as Conditional Price.  Only one conditional price is allowed.";
                        _dialogService.Present(sMessage, "Lighthouse Studio");

                        return false;
                    }
                    iLastCondPrice = i;
                }
            }

            //rule for each attribute being replaced only once
            for (var iAtt = 0; iAtt < m_oAttMgr.Count; iAtt++)
            {
                // Reset for every attribute, so each attribute is checked against every
                // relationship on its own.
                var iLastReplaced = -1;
                for (var iCondRel = 0; iCondRel < m_oCondRels.Count; iCondRel++)
                {
                    if (!m_oCondRels[iCondRel].IsAttributeBeingReplaced(iAtt))
                    {
                        continue;
                    }
                    if (iLastReplaced != -1)
                    {
                        fpRelationships.Focus();
                        fpRelationships_Sheet1.SetActiveCell(iLastReplaced, 0);
                        fpRelationships.ShowActiveCell(VerticalPosition.Bottom, HorizontalPosition.Right);
                        EnterNewRelationshipCell();
                        var sMessage =
                            $"Conditional Relationship #{iLastReplaced + 1} and #{iCondRel + 1} are both set to replace the text of Attribute #{iAtt + 1}.  The replaced attributes must be unique.";
                        _dialogService.Present(sMessage, "Lighthouse Studio");

                        return false;
                    }
                    iLastReplaced = iCondRel;
                }
            }

            //rule for invisible attribute
            foreach (var att in m_oCondRels.InvisibleAttributes)
            {
                // Becomes true once some relationship contains the attribute; if it stays false,
                // the attribute is invisible without being used, which fails below.
                var bIsInvalid = false;
                for (var i = 0; i < m_oCondRels.Count; i++)
                {
                    var oCondRel = m_oCondRels[i];
                    if (oCondRel.GetContainsAttribute(att))
                    {
                        bIsInvalid = true;
                        // An invisible attribute that a relationship replaces fails at once, with
                        // focus moved to the visibility button.
                        if (oCondRel.IsAttributeBeingReplaced(att))
                        {
                            cmdAttVisibility.Focus();
                            var sMessage =
                                $"The Attribute Visibility settings indicate Attribute {att + 1} is not visible.  The text of this attribute will be replaced by Conditional Display {i + 1}.  Replaced attributes must be visible.  Please change the Attribute Visibility for Attribute {att + 1}.";
                            _dialogService.Present(sMessage, "Lighthouse Studio");

                            return false;
                        }
                    }
                }
                if (!bIsInvalid)
                {
                    cmdAttVisibility.Focus();
                    var sMessage =
                        $"The Attribute Visibility settings indicate Attribute {att + 1} is not visible.  However, this attribute is not involved in a conditional display.  Please change the Attribute Visibility for Attribute {att + 1}.";
                    _dialogService.Present(sMessage, "Lighthouse Studio");

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Releases the designer container, which owns the tooltip, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls, wires their handlers, and places the relationship
        /// group above the table and level-information groups in a horizontal split container.
        /// Cancel closes through its DialogResult without Verify or SaveCondRel, and the grid
        /// columns are left empty here for Load and UpdateTableGrid to set up.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ConditionalRelationships));
            cmdAttVisibility = new Button();
            cmdQuickPrint = new Button();
            cmdHelp = new Button();
            cmdCancel = new Button();
            cmdOK = new Button();
            splitContainer1 = new SplitContainer();
            groupRelationships = new GroupBox();
            fpRelationships = new FpSpread();
            fpRelationships_Sheet1 = new SheetView();
            cmdDeleteRow = new Button();
            cmdAddRows = new Button();
            cmdMoveUp = new Button();
            cmdMoveDown = new Button();
            cmdEditAttributeLabel = new Button();
            groupLevelInfo = new GroupBox();
            txtLevInfo = new TextBox();
            groupTable = new GroupBox();
            fpTable = new FpSpread();
            fpTable_Sheet1 = new SheetView();
            cmdPaste = new Button();
            cmdEditTableRow = new Button();
            cmdCut = new Button();
            cmdCopy = new Button();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            groupRelationships.SuspendLayout();
            ((ISupportInitialize)fpRelationships).BeginInit();
            ((ISupportInitialize)fpRelationships_Sheet1).BeginInit();
            groupLevelInfo.SuspendLayout();
            groupTable.SuspendLayout();
            ((ISupportInitialize)fpTable).BeginInit();
            ((ISupportInitialize)fpTable_Sheet1).BeginInit();
            SuspendLayout();
            // 
            // cmdAttVisibility
            // 
            cmdAttVisibility.Anchor = AnchorStyles.Bottom;
            cmdAttVisibility.Location = new Point(309, 533);
            cmdAttVisibility.Name = "cmdAttVisibility";
            cmdAttVisibility.Size = new Size(147, 25);
            cmdAttVisibility.TabIndex = 2;
            cmdAttVisibility.Text = "Attribute Visibility...";
            cmdAttVisibility.UseVisualStyleBackColor = true;
            cmdAttVisibility.Click += cmdAttVisibility_Click;
            // 
            // cmdQuickPrint
            // 
            cmdQuickPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdQuickPrint.BackColor = SystemColors.Control;
            cmdQuickPrint.Cursor = Cursors.Default;
            cmdQuickPrint.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdQuickPrint.ForeColor = SystemColors.ControlText;
            cmdQuickPrint.Image = global::LighthouseStudio.Core.Properties.Resources.printer_16;
            cmdQuickPrint.Location = new Point(37, 533);
            cmdQuickPrint.Name = "cmdQuickPrint";
            cmdQuickPrint.RightToLeft = RightToLeft.No;
            cmdQuickPrint.Size = new Size(25, 25);
            cmdQuickPrint.TabIndex = 1;
            cmdQuickPrint.TextAlign = ContentAlignment.BottomCenter;
            cmdQuickPrint.UseVisualStyleBackColor = true;
            cmdQuickPrint.Click += cmdQuickPrint_Click;
            // 
            // cmdHelp
            // 
            cmdHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdHelp.BackColor = SystemColors.Control;
            cmdHelp.Cursor = Cursors.Default;
            cmdHelp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdHelp.ForeColor = SystemColors.ControlText;
            cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            cmdHelp.Location = new Point(5, 533);
            cmdHelp.Name = "cmdHelp";
            cmdHelp.RightToLeft = RightToLeft.No;
            cmdHelp.Size = new Size(25, 25);
            cmdHelp.TabIndex = 0;
            cmdHelp.TextAlign = ContentAlignment.BottomCenter;
            cmdHelp.UseVisualStyleBackColor = true;
            cmdHelp.Click += cmdHelp_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.BackColor = SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = SystemColors.ControlText;
            cmdCancel.Location = new Point(755, 533);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new Size(89, 25);
            cmdCancel.TabIndex = 4;
            cmdCancel.Text = "Cancel";
            cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.BackColor = SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdOK.ForeColor = SystemColors.ControlText;
            cmdOK.Location = new Point(660, 533);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new Size(89, 25);
            cmdOK.TabIndex = 3;
            cmdOK.Text = "OK";
            cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.BackColor = Color.DarkGray;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitContainer1.Panel1.BackColor = SystemColors.Control;
            splitContainer1.Panel1.Controls.Add(groupRelationships);
            splitContainer1.Panel2.BackColor = SystemColors.Control;
            splitContainer1.Panel2.Controls.Add(groupLevelInfo);
            splitContainer1.Panel2.Controls.Add(groupTable);
            splitContainer1.Size = new Size(851, 527);
            splitContainer1.SplitterDistance = 154;
            splitContainer1.TabIndex = 0;
            // 
            // groupRelationships
            // 
            groupRelationships.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupRelationships.Controls.Add(fpRelationships);
            groupRelationships.Controls.Add(cmdDeleteRow);
            groupRelationships.Controls.Add(cmdAddRows);
            groupRelationships.Controls.Add(cmdMoveUp);
            groupRelationships.Controls.Add(cmdMoveDown);
            groupRelationships.Controls.Add(cmdEditAttributeLabel);
            groupRelationships.Location = new Point(4, 2);
            groupRelationships.Name = "groupRelationships";
            groupRelationships.Size = new Size(840, 149);
            groupRelationships.TabIndex = 0;
            groupRelationships.TabStop = false;
            groupRelationships.Text = "Relationships";
            // 
            // fpRelationships
            // 
            fpRelationships.AccessibleDescription = "";
            fpRelationships.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fpRelationships.ClipboardOptions = ClipboardOptions.NoHeaders;
            fpRelationships.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            fpRelationships.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpRelationships.Location = new Point(11, 19);
            fpRelationships.Name = "fpRelationships";
            fpRelationships.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            fpRelationships.Sheets.AddRange(new SheetView[] { fpRelationships_Sheet1 });
            fpRelationships.Size = new Size(745, 122);
            fpRelationships.TabIndex = 0;
            fpRelationships.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpRelationships.EnterCell += fpRelationships_EnterCell;
            fpRelationships.ComboSelChange += fpRelationships_ComboSelChange;
            fpRelationships.EditChange += fpRelationships_EditChange;
            fpRelationships.SetActiveViewport(0, -1, -1);
            // 
            // fpRelationships_Sheet1
            // 
            fpRelationships_Sheet1.Reset();
            fpRelationships_Sheet1.SheetName = "Sheet1";
            fpRelationships_Sheet1.ReferenceStyle = ReferenceStyle.R1C1;
            fpRelationships_Sheet1.ColumnCount = 0;
            fpRelationships_Sheet1.RowCount = 0;
            fpRelationships_Sheet1.ActiveColumnIndex = -1;
            fpRelationships_Sheet1.ActiveRowIndex = -1;
            fpRelationships_Sheet1.ReferenceStyle = ReferenceStyle.A1;
            // 
            // cmdDeleteRow
            // 
            cmdDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdDeleteRow.BackColor = SystemColors.Control;
            cmdDeleteRow.Cursor = Cursors.Default;
            cmdDeleteRow.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdDeleteRow.ForeColor = SystemColors.ControlText;
            cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            cmdDeleteRow.Location = new Point(762, 58);
            cmdDeleteRow.Name = "cmdDeleteRow";
            cmdDeleteRow.RightToLeft = RightToLeft.No;
            cmdDeleteRow.Size = new Size(33, 33);
            cmdDeleteRow.TabIndex = 3;
            cmdDeleteRow.TextAlign = ContentAlignment.BottomCenter;
            toolTip1.SetToolTip(cmdDeleteRow, "Delete selected relationship");
            cmdDeleteRow.UseVisualStyleBackColor = true;
            cmdDeleteRow.Click += cmdDeleteRow_Click;
            // 
            // cmdAddRows
            // 
            cmdAddRows.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdAddRows.BackColor = SystemColors.Control;
            cmdAddRows.Cursor = Cursors.Default;
            cmdAddRows.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdAddRows.ForeColor = SystemColors.ControlText;
            cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            cmdAddRows.Location = new Point(762, 19);
            cmdAddRows.Name = "cmdAddRows";
            cmdAddRows.RightToLeft = RightToLeft.No;
            cmdAddRows.Size = new Size(33, 33);
            cmdAddRows.TabIndex = 1;
            cmdAddRows.TextAlign = ContentAlignment.BottomCenter;
            toolTip1.SetToolTip(cmdAddRows, "Insert new relationship");
            cmdAddRows.UseVisualStyleBackColor = true;
            cmdAddRows.Click += cmdAddRows_Click;
            // 
            // cmdMoveUp
            // 
            cmdMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdMoveUp.BackColor = SystemColors.Control;
            cmdMoveUp.Cursor = Cursors.Default;
            cmdMoveUp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdMoveUp.ForeColor = SystemColors.ControlText;
            cmdMoveUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            cmdMoveUp.Location = new Point(801, 19);
            cmdMoveUp.Name = "cmdMoveUp";
            cmdMoveUp.RightToLeft = RightToLeft.No;
            cmdMoveUp.Size = new Size(33, 33);
            cmdMoveUp.TabIndex = 2;
            cmdMoveUp.TextAlign = ContentAlignment.BottomCenter;
            cmdMoveUp.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdMoveUp, "Move selected relationship up");
            cmdMoveUp.UseVisualStyleBackColor = true;
            cmdMoveUp.Click += cmdMoveUp_Click;
            // 
            // cmdMoveDown
            // 
            cmdMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdMoveDown.BackColor = SystemColors.Control;
            cmdMoveDown.Cursor = Cursors.Default;
            cmdMoveDown.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdMoveDown.ForeColor = SystemColors.ControlText;
            cmdMoveDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            cmdMoveDown.Location = new Point(801, 58);
            cmdMoveDown.Name = "cmdMoveDown";
            cmdMoveDown.RightToLeft = RightToLeft.No;
            cmdMoveDown.Size = new Size(33, 33);
            cmdMoveDown.TabIndex = 4;
            cmdMoveDown.TextAlign = ContentAlignment.BottomCenter;
            cmdMoveDown.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdMoveDown, "Move selected relationship down");
            cmdMoveDown.UseVisualStyleBackColor = true;
            cmdMoveDown.Click += cmdMoveDown_Click;
            // 
            // cmdEditAttributeLabel
            // 
            cmdEditAttributeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdEditAttributeLabel.BackColor = SystemColors.Control;
            cmdEditAttributeLabel.Cursor = Cursors.Default;
            cmdEditAttributeLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdEditAttributeLabel.ForeColor = SystemColors.ControlText;
            cmdEditAttributeLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            cmdEditAttributeLabel.Location = new Point(762, 97);
            cmdEditAttributeLabel.Name = "cmdEditAttributeLabel";
            cmdEditAttributeLabel.RightToLeft = RightToLeft.No;
            cmdEditAttributeLabel.Size = new Size(33, 33);
            cmdEditAttributeLabel.TabIndex = 5;
            cmdEditAttributeLabel.TextAlign = ContentAlignment.BottomCenter;
            cmdEditAttributeLabel.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdEditAttributeLabel, "Edit attribute label");
            cmdEditAttributeLabel.UseVisualStyleBackColor = true;
            cmdEditAttributeLabel.Click += cmdEditAttributeLabel_Click;
            // 
            // groupLevelInfo
            // 
            groupLevelInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupLevelInfo.Controls.Add(txtLevInfo);
            groupLevelInfo.Location = new Point(4, 287);
            groupLevelInfo.Name = "groupLevelInfo";
            groupLevelInfo.Size = new Size(840, 79);
            groupLevelInfo.TabIndex = 2;
            groupLevelInfo.TabStop = false;
            groupLevelInfo.Text = "Level Information for Selected Table Row";
            // 
            // txtLevInfo
            // 
            txtLevInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtLevInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtLevInfo.Location = new Point(6, 14);
            txtLevInfo.Multiline = true;
            txtLevInfo.Name = "txtLevInfo";
            txtLevInfo.ReadOnly = true;
            txtLevInfo.ScrollBars = ScrollBars.Both;
            txtLevInfo.Size = new Size(827, 59);
            txtLevInfo.TabIndex = 0;
            // 
            // groupTable
            // 
            groupTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupTable.Controls.Add(fpTable);
            groupTable.Controls.Add(cmdPaste);
            groupTable.Controls.Add(cmdEditTableRow);
            groupTable.Controls.Add(cmdCut);
            groupTable.Controls.Add(cmdCopy);
            groupTable.Location = new Point(5, 3);
            groupTable.Name = "groupTable";
            groupTable.Size = new Size(840, 278);
            groupTable.TabIndex = 1;
            groupTable.TabStop = false;
            groupTable.Text = "Table for Selected Relationship";
            // 
            // fpTable
            // 
            fpTable.AccessibleDescription = "";
            fpTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fpTable.ClipboardOptions = ClipboardOptions.NoHeaders;
            fpTable.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            fpTable.EditModeReplace = true;
            fpTable.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpTable.Location = new Point(7, 19);
            fpTable.Name = "fpTable";
            fpTable.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            fpTable.SelectionBlockOptions = SelectionBlockOptions.Cells | SelectionBlockOptions.Columns;
            fpTable.Sheets.AddRange(new SheetView[] { fpTable_Sheet1 });
            fpTable.Size = new Size(749, 253);
            fpTable.TabIndex = 0;
            fpTable.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpTable.EnterCell += fpTable_EnterCell;
            fpTable.TextTipFetch += fpTable_TextTipFetch;
            fpTable.KeyDown += fpTable_KeyDown;
            fpTable.SetActiveViewport(0, -1, -1);
            // 
            // fpTable_Sheet1
            // 
            fpTable_Sheet1.Reset();
            fpTable_Sheet1.SheetName = "Sheet1";
            fpTable_Sheet1.ReferenceStyle = ReferenceStyle.R1C1;
            fpTable_Sheet1.ColumnCount = 0;
            fpTable_Sheet1.RowCount = 0;
            fpTable_Sheet1.ActiveColumnIndex = -1;
            fpTable_Sheet1.ActiveRowIndex = -1;
            fpTable_Sheet1.ReferenceStyle = ReferenceStyle.A1;
            // 
            // cmdPaste
            // 
            cmdPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdPaste.BackColor = SystemColors.Control;
            cmdPaste.Cursor = Cursors.Default;
            cmdPaste.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdPaste.ForeColor = SystemColors.ControlText;
            cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            cmdPaste.Location = new Point(762, 158);
            cmdPaste.Name = "cmdPaste";
            cmdPaste.RightToLeft = RightToLeft.No;
            cmdPaste.Size = new Size(33, 33);
            cmdPaste.TabIndex = 4;
            cmdPaste.TextAlign = ContentAlignment.BottomCenter;
            cmdPaste.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdPaste, "Paste selected rows");
            cmdPaste.UseVisualStyleBackColor = true;
            cmdPaste.Click += cmdPaste_Click;
            // 
            // cmdEditTableRow
            // 
            cmdEditTableRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdEditTableRow.BackColor = SystemColors.Control;
            cmdEditTableRow.Cursor = Cursors.Default;
            cmdEditTableRow.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdEditTableRow.ForeColor = SystemColors.ControlText;
            cmdEditTableRow.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            cmdEditTableRow.Location = new Point(762, 19);
            cmdEditTableRow.Name = "cmdEditTableRow";
            cmdEditTableRow.RightToLeft = RightToLeft.No;
            cmdEditTableRow.Size = new Size(33, 33);
            cmdEditTableRow.TabIndex = 1;
            cmdEditTableRow.TextAlign = ContentAlignment.BottomCenter;
            cmdEditTableRow.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdEditTableRow, "Edit text");
            cmdEditTableRow.UseVisualStyleBackColor = true;
            cmdEditTableRow.Click += cmdEditTableRow_Click;
            // 
            // cmdCut
            // 
            cmdCut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCut.BackColor = SystemColors.Control;
            cmdCut.Cursor = Cursors.Default;
            cmdCut.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCut.ForeColor = SystemColors.ControlText;
            cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            cmdCut.Location = new Point(762, 80);
            cmdCut.Name = "cmdCut";
            cmdCut.RightToLeft = RightToLeft.No;
            cmdCut.Size = new Size(33, 33);
            cmdCut.TabIndex = 2;
            cmdCut.TextAlign = ContentAlignment.BottomCenter;
            cmdCut.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdCut, "Cut selected rows");
            cmdCut.UseVisualStyleBackColor = true;
            cmdCut.Click += cmdCut_Click;
            // 
            // cmdCopy
            // 
            cmdCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdCopy.BackColor = SystemColors.Control;
            cmdCopy.Cursor = Cursors.Default;
            cmdCopy.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCopy.ForeColor = SystemColors.ControlText;
            cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            cmdCopy.Location = new Point(762, 119);
            cmdCopy.Name = "cmdCopy";
            cmdCopy.RightToLeft = RightToLeft.No;
            cmdCopy.Size = new Size(33, 33);
            cmdCopy.TabIndex = 3;
            cmdCopy.TextAlign = ContentAlignment.BottomCenter;
            cmdCopy.TextImageRelation = TextImageRelation.ImageAboveText;
            toolTip1.SetToolTip(cmdCopy, "Copy selected rows");
            cmdCopy.UseVisualStyleBackColor = true;
            cmdCopy.Click += cmdCopy_Click;
            // 
            // ConditionalRelationships
            // 
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new Size(859, 571);
            ControlBox = false;
            Controls.Add(cmdAttVisibility);
            Controls.Add(splitContainer1);
            Controls.Add(cmdQuickPrint);
            Controls.Add(cmdCancel);
            Controls.Add(cmdHelp);
            Controls.Add(cmdOK);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(867, 579);
            Name = "ConditionalRelationships";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Conditional Relationships";
            Load += ConditionalRelationships_Load;
            HelpRequested += ConditionalRelationships_HelpRequested;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            groupRelationships.ResumeLayout(false);
            ((ISupportInitialize)fpRelationships).EndInit();
            ((ISupportInitialize)fpRelationships_Sheet1).EndInit();
            groupLevelInfo.ResumeLayout(false);
            groupLevelInfo.PerformLayout();
            groupTable.ResumeLayout(false);
            ((ISupportInitialize)fpTable).EndInit();
            ((ISupportInitialize)fpTable_Sheet1).EndInit();
            ResumeLayout(false);
        }
    }
}
