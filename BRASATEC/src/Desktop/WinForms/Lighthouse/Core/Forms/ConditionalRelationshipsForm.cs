/*
 * Edits the conditional relationships held in AttributeManager.CondRelManager through two linked
 * grids: the upper grid has one row per relationship, in list order, and the lower grid shows the
 * conditional-text table of the active relationship. Initialize must be called after construction
 * and before the form is shown, because it stores the project, exercise, attribute manager and UI
 * configuration, sets up both grids and fills the upper one. Selecting a relationship row goes
 * through EnterNewRelationshipCell, which uses SaveCondRel to write the lower grid back into the
 * previous _activeCondRel and then rebuilds the table with UpdateTableGrid. OK runs Verify, then
 * saves and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Views;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  public partial class ConditionalRelationshipsForm : Form, IQuickPrint
  {
    /// <summary>
    /// Shared cell type for the last table column, which holds the conditional text. It is
    /// single-line with no length cap, so multi-line text is shown flattened by MultiToSingleLine
    /// and restored by SingleToMultiLine in SaveCondRel.
    /// </summary>
    private static readonly TextCellType _lastColumnCellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = false, WordWrap = false };
    /// <summary>
    /// Shared cell type for the attribute-level columns. Whole numbers only, because SaveCondRel
    /// reads these cells back with Int32.Parse.
    /// </summary>
    private static readonly NumberCellType _numericCellType = new NumberCellType() { WordWrap = false, DecimalPlaces = 0 };

    private ILighthouseProject _lighthouseProject;
    private IExercise _exercise;
    /// <summary>
    /// Supplies the help topic id and the WarnCondRelInvalidateData check that gates both adding
    /// and deleting relationships.
    /// </summary>
    private IConditionalRelationshipsUIConfiguration _conditionalRelationshipsUIConfiguration;
    /// <summary>
    /// The relationship whose table fills the lower grid. Table edits live only in the grid until
    /// SaveCondRel copies them here. It is null before any row is selected and after the last
    /// relationship is deleted, and SaveCondRel skips its work while it is null.
    /// </summary>
    private ICondRel _activeCondRel;

    /// <summary>
    /// Holds the attributes and level labels used for display, and the CondRelManager list. Row i
    /// of the upper grid must always match CondRelManager[i], and every add, delete and move below
    /// keeps the two in step.
    /// </summary>
    public AttributeManager AttributeManager { get; private set; }

    public ConditionalRelationshipsForm()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Every argument must be set before any handler runs, because the handlers use these fields
    /// without null checks.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, IExercise exercise, AttributeManager attributeManager, IConditionalRelationshipsUIConfiguration conditionalRelationshipsUIConfiguration)
    {
      _lighthouseProject = lighthouseProject;
      _exercise = exercise;
      AttributeManager = attributeManager;
      _conditionalRelationshipsUIConfiguration = conditionalRelationshipsUIConfiguration;

      // Enter key moves to next row in the table grid
      InputMap inputMap = _tableSpread.GetInputMap(InputMapMode.WhenFocused);
      // F2 starts editing and Enter moves down one row. The same keys are mapped in both focus
      // modes, so they behave the same whether the grid itself or its cell editor has focus.
      inputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
      inputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

      InputMap inputMap1 = _tableSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused);
      inputMap1.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
      inputMap1.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

      // Relationships Grid
      _relationshipsSpread.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
      _relationshipsSpread.TextTipPolicy = TextTipPolicy.Fixed;
      _relationshipsSpread_Sheet1.AllowTableCorner = true;

      // The sheet corner shows a "#" caption above the row-number headers.
      _relationshipsSpread_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();
      _relationshipsSpread_Sheet1.SheetCorner.ColumnCount = 1;
      _relationshipsSpread_Sheet1.SheetCorner.Cells[0, 0].Text = "#";
      _relationshipsSpread_Sheet1.SheetCorner.Columns[0].Resizable = true;
      _relationshipsSpread_Sheet1.SheetCorner.Columns[0].Width = 35.0f;
      _relationshipsSpread_Sheet1.SheetCorner.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Center;
      _relationshipsSpread_Sheet1.SheetCorner.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;

      _relationshipsSpread_Sheet1.ColumnHeader.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer() { WordWrap = false };
      // The four columns are the participating attributes (locked), the type combo, the position
      // combo and the optional label. RelationshipsSpread_ComboSelChange and
      // RelationshipsSpread_EditChange pick their action by these column indices (1, 2 and 3).
      _relationshipsSpread_Sheet1.ColumnCount = 4;

      _relationshipsSpread_Sheet1.Columns[0].Label = "Participating Attributes";
      _relationshipsSpread_Sheet1.Columns[0].Width = 130.0f;
      _relationshipsSpread_Sheet1.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
      _relationshipsSpread_Sheet1.Columns[0].Locked = true;

      _relationshipsSpread_Sheet1.Columns[1].Label = "Type of Relationship";
      _relationshipsSpread_Sheet1.Columns[1].Width = 170.0f;
      _relationshipsSpread_Sheet1.Columns[1].VerticalAlignment = CellVerticalAlignment.Center;

      _relationshipsSpread_Sheet1.Columns[2].Label = "Position in Concept";
      _relationshipsSpread_Sheet1.Columns[2].Width = 170.0f;
      _relationshipsSpread_Sheet1.Columns[2].VerticalAlignment = CellVerticalAlignment.Center;

      _relationshipsSpread_Sheet1.Columns[3].Label = "Attribute Label (optional)";
      _relationshipsSpread_Sheet1.Columns[3].Width = 220.0f;
      _relationshipsSpread_Sheet1.Columns[3].VerticalAlignment = CellVerticalAlignment.Center;
      // The label cell is single-line. EditRelationshipButton_Click edits the full multi-line text
      // and stores only a flattened copy in the cell.
      _relationshipsSpread_Sheet1.Columns[3].CellType = new TextCellType() { MaxLength = Int32.MaxValue, Multiline = false, WordWrap = false }; 

      _relationshipsSpread_Sheet1.RowHeaderVisible = true;
      _relationshipsSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.Never;
      _relationshipsSpread.VerticalScrollBarPolicy = ScrollBarPolicy.Never;
      // Single cell selection means one active row, and every relationship button reads that row
      // through ActiveCell.
      _relationshipsSpread_Sheet1.SelectionPolicy = SelectionPolicy.Single;
      _relationshipsSpread_Sheet1.SelectionUnit = SelectionUnit.Cell;

      // Table Grid
      _tableSpread.ClipboardOptions = ClipboardOptions.NoHeaders;
      _tableSpread.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
      _tableSpread.TextTipPolicy = TextTipPolicy.Fixed;

      // set some presentation properties
      _tableSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.Never;
      _tableSpread.VerticalScrollBarPolicy = ScrollBarPolicy.Never;
      _tableSpread.AllowCellOverflow = false;

      _tableSpread_Sheet1.AutoCalculation = false;
      _tableSpread_Sheet1.AutoUpdateNotes = false;
      // Range selection lets cut, copy and paste act on blocks of text cells. Those handlers check
      // only that the first selection block starts in the last column.
      _tableSpread_Sheet1.SelectionPolicy = SelectionPolicy.Range;
      _tableSpread_Sheet1.SelectionUnit = SelectionUnit.Cell;
      _tableSpread_Sheet1.AllowTableCorner = true;

      // The table starts with no columns. UpdateTableGrid builds the real columns once a
      // relationship becomes active.
      _tableSpread_Sheet1.SheetCorner.ColumnCount = 0;
      _tableSpread_Sheet1.SheetCorner.DefaultStyle.Renderer = new EnhancedColumnHeaderRenderer();
      _tableSpread_Sheet1.ColumnCount = 0;

      // Relationships are inserted in list order so grid rows match list indices. Only row 0 is
      // selected, which runs EnterNewRelationshipCell and builds the table for the first
      // relationship. With an empty list no row is selected and _activeCondRel stays null.
      for (int i = 0; i < AttributeManager.CondRelManager.Count; i++)
      {
        bool bSelect = (i == 0);
        InsertCondRelInRelationshipsGrid(i, AttributeManager.CondRelManager[i], bSelect);
      }
    }

    #region IQuickPrint Members

    /// <summary>
    /// Adds temporary keys to the caller's dictSettings, has CondRelManager print itself, and then
    /// removes those keys again. Because Hashtable.Add throws when a key is already present, this
    /// removal is what lets the same dictionary be used for a later print.
    /// </summary>
    public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, System.Collections.Hashtable dictSettings)
    {
      Dictionary<string, object> props = new Dictionary<string, object>();
      props.Add("ILighthouseProject", _lighthouseProject);

      dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 1);  // table header prints last
      dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttributeManager);

      // Update Alt-Spec & Partial Profile settings
      CbcExercise cbc = _exercise as CbcExercise;
      if (cbc != null)
      {
        // True when at least one alternative-specific attribute rule exists.
        dictSettings.Add("IsCBCAltSpec", (cbc.AlternativeSpecificManager.Rules.AttributeRules.Count > 0));
        dictSettings.Add("IsCBCPartialProfile", (cbc.DesignType == CbcDesignType.PartialProfile));
        dictSettings.Add("CBCPartialProfileStartIdx", cbc.CBCDesignParams.PartialProfileFirstAttribute);
        dictSettings.Add("CBCPartialProfileEndIdx", cbc.CBCDesignParams.PartialProfileLastAttribute);
      }

      ((IPrintSurvey)AttributeManager.CondRelManager).PrintToFile(oFile, props, true, ref dictSettings);

      // The keys added above are removed after printing, so dictSettings leaves this method
      // holding the same keys it came in with.
      dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
      dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);

      // Remove Alt-Spec & Partial Profile settings
      if (cbc != null)
      {
        dictSettings.Remove("IsCBCAltSpec");
        dictSettings.Remove("IsCBCPartialProfile");
        dictSettings.Remove("CBCPartialProfileStartIdx");
        dictSettings.Remove("CBCPartialProfileEndIdx");
      }
    }

    #endregion

    private void ConditionalRelationships_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Pressing F1 goes to the same help topic as the help button. Setting Handled stops any
      // further help processing.
      this.HelpButton_Click(sender, hlpevent);
      hlpevent.Handled = true;
    }

    #region Relationships
    
    // Event-Handling Methods

    private void RelationshipsSpread_ComboSelChange(object a, EditorNotifyEventArgs e)
    {
      // A combo cell with no selection has a null value, so there is nothing to apply.
      if (_relationshipsSpread_Sheet1.Cells[e.Row, e.Column].Value == null)
      {
        return;
      }

      // The combos use EditorValue.ItemIndex, so the cell value is the selected item's index as an
      // int.
      int iComboVal = (int)_relationshipsSpread_Sheet1.Cells[e.Row, e.Column].Value;

      // Column 1 is the type combo. Item 0 means Conditional Display, and item k>0 means
      // Conditional Price on the relationship's (k-1)th attribute, matching the sType array built
      // in UpdateCondRelInRelationshipsGrid.
      switch (e.Column)
      {
        case 1:
          if (iComboVal == 0)
          {
            // Price to Display replaces the list entry with a new ConditionalDisplay that shares
            // the same CondRelTable, so the table's text carries over. Choosing Display on a row
            // that is already Display changes nothing.
            if (_activeCondRel.RelationshipType == ConditionalRelationshipType.Price)
            {
              ConditionalPrice oCondPrice = _activeCondRel as ConditionalPrice;
              ConditionalDisplay oCondDisp = new ConditionalDisplay();
              oCondDisp.CondRelTable = oCondPrice.CondRelTable;
              AttributeManager.CondRelManager[e.Row] = oCondDisp;

              // _activeCondRel must follow the replacement. Otherwise EnterNewRelationshipCell
              // would not recognize the new list entry as active, and later saves would go into
              // the discarded object.
              _activeCondRel = oCondDisp;
              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
            }
          }
          else
          {
            if (_activeCondRel.RelationshipType == ConditionalRelationshipType.Price)
            {
              ConditionalPrice oCondPrice = _activeCondRel as ConditionalPrice;
              // Price to Price keeps the object and only changes the priced attribute. For
              // example, combo item 2 selects the relationship's second attribute, at position 1.
              oCondPrice.PriceAttribute = oCondPrice.GetAttributeIndex(iComboVal - 1);

              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
            }
            else if (_activeCondRel.RelationshipType == ConditionalRelationshipType.Display)
            {
              ConditionalDisplay oCondDisp = _activeCondRel as ConditionalDisplay;
              // Display to Price builds a new ConditionalPrice around the same table. The display
              // position and label are not carried over.
              ConditionalPrice oCondPrice = new ConditionalPrice();
              oCondPrice.CondRelTable = oCondDisp.CondRelTable;
              oCondPrice.PriceAttribute = oCondDisp.GetAttributeIndex(iComboVal - 1);

              AttributeManager.CondRelManager[e.Row] = oCondPrice;

              _activeCondRel = oCondPrice;
              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
            }
          }
          break;
        // Column 2 is the position combo: 0 is Top, 1 is Bottom, and k≥2 replaces the
        // relationship's (k-2)th attribute. For example, with a relationship over attributes 3 and
        // 5 (1-based), item 3 selects position 1, which is attribute 5.
        case 2:
          // For Price rows, UpdateCondRelInRelationshipsGrid locks this cell and makes it plain
          // text with no combo.
          ConditionalDisplay oDispRel = _activeCondRel as ConditionalDisplay;

          switch (iComboVal)
          {
            case 0:
              oDispRel.DisplayPosition = ConditionalTextPosition.Top;
              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
              break;
            case 1:
              oDispRel.DisplayPosition = ConditionalTextPosition.Bottom;
              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
              break;
            default:
              oDispRel.DisplayPosition = ConditionalTextPosition.Attribute;
              oDispRel.ReplacedAttributeIdx = oDispRel.GetAttributeIndex(iComboVal - 2);
              // The label is cleared because UpdateCondRelInRelationshipsGrid locks the label cell
              // when an attribute is replaced.
              oDispRel.AttributeLabel = string.Empty;

              UpdateCondRelInRelationshipsGrid(e.Row, _activeCondRel);
              break;
          }
          break;
      }
    }

    private void RelationshipsSpread_EditChange(object a, EditorNotifyEventArgs e)
    {
      // Column 3 is the label. Each change in the editor is written straight into the active
      // relationship, which EnterCell has already made the one for this row.
      if (e.Column == 3)
      {
        _activeCondRel.AttributeLabel = e.EditingControl.Text;
      }
    }

    
    /// <summary>
    /// Moving between cells of the same row reaches the early return in EnterNewRelationshipCell,
    /// so the table is not rebuilt.
    /// </summary>
    private void RelationshipsSpread_EnterCell(object a, EnterCellEventArgs e)
    {
      // Entering a new cell will select the new condrel
      EnterNewRelationshipCell();
    }

    private void AddRelationshipButton_Click(object a, EventArgs e)
    {
      // The add goes ahead only when WarnCondRelInvalidateData returns true. A false result leaves
      // everything unchanged.
      if(!_conditionalRelationshipsUIConfiguration.WarnCondRelInvalidateData)           
        return;// continue on

      // Names are listed by attribute index, so the checked item indices are direct
      // AttributeManager indices.
      List<string> attrNames = new List<string>();
      for (int i = 0; i <= AttributeManager.Count - 1; ++i)
      {
        attrNames.Add(AttributeManager[i].GetInternalLabelOrDisplayText());
      }

      //Prompt for a list of attributes to include in the conditional relationship
      CheckBoxListViewModel checkBoxListViewModel = new CheckBoxListViewModel("Place a check in the box next to the attributes you would like included in the conditional relationship.",
                                                                                      "Attributes to Include", "Attribute", attrNames, null);

      var win = new CheckBoxListWindow() { DataContext = checkBoxListViewModel };
      // GetValueOrDefault treats a null dialog result the same as a cancel.
      if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true).GetValueOrDefault())
      {
        List<int> attributeIndices = checkBoxListViewModel.SelectedItemIndices.ToList();

        if (attributeIndices.Count > 0)
        {
          foreach (var attrIndex in attributeIndices)
          {
            var attr = AttributeManager[attrIndex];
            // An attribute with zero levels stops the whole add before anything is inserted.
            if (attr.Count == 0)
            {
              string message = "Attribute \"" + attr.GetInternalLabelOrDisplayText() + "\" does not have any levels defined.";
              message += "  Please define levels for this attribute before using it in a conditional relationship.";
              LighthouseApplicationSingleton.Instance.DialogService.Present(message);
              return;
            }
          }

          // The new relationship goes below the active row. With no active row, ActiveRowIndex is
          // -1, so it is inserted at index 0.
          int iInsertIdx = _relationshipsSpread_Sheet1.ActiveRowIndex + 1;

          try
          {
            // New relationships always start as Conditional Display over the checked attributes.
            ConditionalDisplay oCondRel = new ConditionalDisplay();
            oCondRel.CondRelTable.InitializeTable(attributeIndices);
            // The returned row count is discarded here. UpdateTableGrid calls this again when the
            // new row is selected.
            oCondRel.GetNumConditionalTextRows(AttributeManager, _exercise);

            // The list insert must come first, because InsertCondRelInRelationshipsGrid selects
            // the row, and that selection reads CondRelManager[iInsertIdx].
            AttributeManager.CondRelManager.Insert(iInsertIdx, oCondRel);
            InsertCondRelInRelationshipsGrid(iInsertIdx, oCondRel, true);
          }
          catch (Exception ex)
          {
            // Any exception from building or inserting the relationship is shown as an error
            // dialog instead of propagating.
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
          }
        }
      }

    }

    private void DeleteRelationshipButton_Click(object a, EventArgs e)
    {
      // Deleting needs an active cell, because its row decides which relationship is removed.
      if (_relationshipsSpread_Sheet1.ActiveCell == null)
      {
        string message = "Please select a conditional relationship to delete.";
        LighthouseApplicationSingleton.Instance.DialogService.Present(message);
        return;
      }
      else
      {
        var response = LighthouseApplicationSingleton.Instance.DialogService.Present("Would you like to delete the selected conditional relationship?",
                                                                                      "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
        if (response == BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.No)
          return;//no delete
      }

      // This check comes after the user confirms. A false result leaves the relationship in place.
      if(!_conditionalRelationshipsUIConfiguration.WarnCondRelInvalidateData)           
        return;// continue on

      int iIndex = _relationshipsSpread_Sheet1.ActiveCell.Row.Index;

      // The list entry and the grid row are removed at the same index to keep them aligned.
      AttributeManager.CondRelManager.RemoveAt(iIndex);
      _relationshipsSpread_Sheet1.RemoveRows(iIndex, 1);

      // Once the last relationship is gone, the table grid and level text are emptied and
      // _activeCondRel is cleared, so later saves do nothing.
      if (_relationshipsSpread_Sheet1.RowCount == 0)
      {
        _tableSpread_Sheet1.SheetCorner.ColumnCount = 0;
        _tableSpread_Sheet1.ColumnCount = 0;
        _tableSpread_Sheet1.RowCount = 0;
        _levelInfoTextBox.Text = string.Empty;
        _activeCondRel = null;
      }
      else
      {
        // Deleting the bottom row moves the selection up. For example, with 3 rows, deleting index
        // 2 leaves RowCount 2, so index 1 is selected. The deleted relationship is still
        // _activeCondRel, so the newly selected row is always treated as a change and the table is
        // rebuilt.
        if (iIndex >= _relationshipsSpread_Sheet1.RowCount)
        {
          iIndex = _relationshipsSpread_Sheet1.RowCount - 1;
        }
        SelectRowInRelationshipGrid(iIndex);
      }
    }

    private void EditRelationshipButton_Click(object a, EventArgs e)
    {
      if (_relationshipsSpread_Sheet1.ActiveCell == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      // The label cell of the active row is edited whichever column is active.
      Cell curCell = _relationshipsSpread_Sheet1.Cells[_relationshipsSpread_Sheet1.ActiveCell.Row.Index, 3];

      // UpdateCondRelInRelationshipsGrid locks the label for Price rows and for Display rows that
      // replace an attribute.
      if (curCell.Locked)
      {
        string message = "Attribute Labels do not apply to this conditional relationship.";
        LighthouseApplicationSingleton.Instance.DialogService.Present(message);
        return;
      }

      SyntaxEditorForm editor = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = curCell.Text.SingleToMultiLine(), Language = BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageSyntaxSingletons.HtmlLanguage };
      if (LighthouseApplicationSingleton.Instance.DialogService.Show(editor, true).GetValueOrDefault())
      {
        // The cell gets the flattened text, while the relationship keeps the full multi-line text
        // from the editor.
        curCell.Text = editor.EditText.MultiToSingleLine();
        _activeCondRel.AttributeLabel = editor.EditText; 
      }

      // Focus goes back to the grid whether or not the editor was confirmed.
      _relationshipsSpread.Focus();
    }

    private void MoveUpButton_Click(object a, EventArgs e)
    {
      if (_relationshipsSpread_Sheet1.ActiveCell == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      int iIndex = _relationshipsSpread_Sheet1.ActiveCell.Row.Index;

      // The top row cannot move up.
      if (iIndex == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      // The list entry is moved, then only the cell values of the two rows are swapped across all
      // columns. Per-cell combo types, locks and colours stay in place, so both rows are rebuilt
      // below.
      AttributeManager.CondRelManager.MoveUp(iIndex);
      ((DefaultSheetDataModel)_relationshipsSpread_Sheet1.Models.Data).Swap(iIndex, 0, iIndex - 1, 0, 1, _relationshipsSpread_Sheet1.ColumnCount);

      UpdateCondRelInRelationshipsGrid(iIndex, AttributeManager.CondRelManager[iIndex]);
      UpdateCondRelInRelationshipsGrid(iIndex - 1, AttributeManager.CondRelManager[iIndex - 1]);

      // The moved relationship is still _activeCondRel, so selecting its new row hits the early
      // return in EnterNewRelationshipCell and the table is not rebuilt.
      SelectRowInRelationshipGrid(iIndex - 1);
    }

    private void MoveDownButton_Click(object a, EventArgs e)
    {
      if (_relationshipsSpread_Sheet1.ActiveCell == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      int iIndex = _relationshipsSpread_Sheet1.ActiveCell.Row.Index;

      // The bottom row cannot move down. The rest mirrors MoveUpButton_Click with the index
      // shifted by +1.
      if (iIndex == _relationshipsSpread_Sheet1.RowCount - 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      AttributeManager.CondRelManager.MoveDown(iIndex);
      ((DefaultSheetDataModel)_relationshipsSpread_Sheet1.Models.Data).Swap(iIndex, 0, iIndex + 1, 0, 1, _relationshipsSpread_Sheet1.ColumnCount);

      UpdateCondRelInRelationshipsGrid(iIndex, AttributeManager.CondRelManager[iIndex]);
      UpdateCondRelInRelationshipsGrid(iIndex + 1, AttributeManager.CondRelManager[iIndex + 1]);

      SelectRowInRelationshipGrid(iIndex + 1);
    }
    
    #endregion

    #region Table
    
    // Event-Handling Methods

    private void TableSpread_EnterCell(object a, EnterCellEventArgs e)
    {
      // Refreshes the level text box for the table row just entered.
      UpdateLevelInformation(e.Row);
    }

    private void TableSpread_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        // Delete clears only unlocked cells. UpdateTableGrid locks all level columns, so in
        // practice only the text column can be cleared.
        if (_tableSpread_Sheet1.ActiveCell != null && !_tableSpread_Sheet1.ActiveCell.Locked)
        {
          _tableSpread_Sheet1.ActiveCell.Value = string.Empty;
        }
      }
      else if (e.Control)
      {
        // Ctrl+C, Ctrl+V and Ctrl+X go through the button handlers so they get the same
        // last-column check. Setting Handled stops the grid's own clipboard handling.
        switch (e.KeyCode)
        {
          case Keys.C:
            this.CopyButton_Click(sender, System.EventArgs.Empty);
            e.Handled = true;
            break;
          case Keys.V:
            this.PasteButton_Click(sender, System.EventArgs.Empty);
            e.Handled = true;
            break;
          case Keys.X:
            this.CutButton_Click(sender, System.EventArgs.Empty);
            e.Handled = true;
            break;
        }
      }
    }
    
    private void TableSpread_TextTipFetch(object a, TextTipFetchEventArgs e)
    {
      // The tooltip is either the level description or the full text, as built by
      // GetCellDescription.
      e.TipText = GetCellDescription(e.Row, e.Column);
      e.ShowTip = true;
    }

    private void EditTableRowButton_Click(object a, EventArgs e)
    {
      if (_tableSpread_Sheet1.ActiveCell == null)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      // Always edits the text column of the active row, even when a level cell is active.
      Cell curCell = _tableSpread_Sheet1.Cells[_tableSpread_Sheet1.ActiveCell.Row.Index, _tableSpread_Sheet1.ColumnCount - 1];

      SyntaxEditorForm editor = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = curCell.Text.SingleToMultiLine(), Language = BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageSyntaxSingletons.HtmlLanguage };
      if (LighthouseApplicationSingleton.Instance.DialogService.Show(editor, true).GetValueOrDefault())
      {
        curCell.Text = editor.EditText.MultiToSingleLine();
      }

      _tableSpread.Focus();
    }

    private void CutButton_Click(object a, EventArgs e)
    {
      // Cutting is allowed only when the first selection block starts in the text column, which
      // keeps the locked level numbers off the clipboard.
      if (_tableSpread_Sheet1.GetSelections().Length == 0 || _tableSpread_Sheet1.GetSelections()[0].Column != _tableSpread_Sheet1.ColumnCount - 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      _tableSpread_Sheet1.ClipboardCut();
    }

    private void CopyButton_Click(object a, EventArgs e)
    {
      if (_tableSpread_Sheet1.GetSelections().Length == 0 || _tableSpread_Sheet1.GetSelections()[0].Column != _tableSpread_Sheet1.ColumnCount - 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      _tableSpread_Sheet1.ClipboardCopy();
    }

    private void PasteButton_Click(object a, EventArgs e)
    {
      // An empty table has no rows to paste into.
      if (_tableSpread_Sheet1.Rows.Count == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      if (_tableSpread_Sheet1.GetSelections().Length == 0 || _tableSpread_Sheet1.GetSelections()[0].Column != _tableSpread_Sheet1.ColumnCount - 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      _tableSpread_Sheet1.ClipboardPaste();
    }

    #endregion

    // Button-Click Event-Handling Methods

    private void HelpButton_Click(object a, EventArgs e)
    {
      BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_conditionalRelationshipsUIConfiguration.HelpId);
    }

    private void PrintButton_Click(object a, EventArgs e)
    {
      // Saves pending table edits first, so the printout includes text typed into the grid but not
      // yet saved.
      this.SaveCondRel();
      _lighthouseProject.QuickPrint("Conditional Relationships", this);
    }

    private void AttributeVisibilityButton_Click(object a, EventArgs e)
    {
      List<string> attrNames = new List<string>(AttributeManager.Select(t => t.GetInternalLabelOrDisplayText()));
      // Attributes not in this set start out checked, so checked means visible.
      HashSet<int> invisibleAttrIndices = new HashSet<int>(AttributeManager.CondRelManager.InvisibleAttributes);

      List<int> initCheckedItems = new List<int>();
      for (int i = 0; i < attrNames.Count; ++i)
      {
        if (!invisibleAttrIndices.Contains(i))
          initCheckedItems.Add(i);
      }

      //Prompt for a list of visible attributes
      CheckBoxListViewModel checkBoxListViewModel = new CheckBoxListViewModel("Checked attributes are visible in the questionnaire.  Uncheck any attributes that should not be visible.",
                                                                                      "Attribute Visibility", "Attribute", attrNames, initCheckedItems);

      var win = new CheckBoxListWindow() { DataContext = checkBoxListViewModel };
      if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true).GetValueOrDefault())
      {
        List<int> visibleAttrIndices = checkBoxListViewModel.SelectedItemIndices.ToList();

        // The invisible list is rebuilt as the complement of the checked items. For example, with
        // 4 attributes and 0 and 2 checked, attributes 1 and 3 become invisible. Cancelling leaves
        // the list unchanged. Verify checks these settings on OK.
        AttributeManager.CondRelManager.InvisibleAttributes.Clear();
        for (int i = 0; i < attrNames.Count; ++i)
        {
          if (!visibleAttrIndices.Exists(v => v == i))
          {
            AttributeManager.CondRelManager.InvisibleAttributes.Add(i);
          }
        }
      }
    }

    private void OkButton_Click(object a, EventArgs e)
    {
      // On a failed check nothing is saved and the form stays open.
      if (!this.Verify())
      {
        return;
      }

      this.SaveCondRel();
      this.DialogResult = DialogResult.OK;
    }

    // Helper Methods

    private void EnterNewRelationshipCell()
    { 
      // The reference comparison makes a repeat entry into the active relationship's row a no-op,
      // so its table is neither saved nor rebuilt. ActiveRowIndex must point to an existing list
      // entry here.
      if (AttributeManager.CondRelManager[_relationshipsSpread_Sheet1.ActiveRowIndex] == _activeCondRel)
      {
        return;
      }
      
      // Saving before switching writes the grid into the old relationship, since the grid is about
      // to be rebuilt for a new one.
      this.SaveCondRel();

      _activeCondRel = AttributeManager.CondRelManager[_relationshipsSpread_Sheet1.ActiveRowIndex];
      this.UpdateTableGrid();
    }

    private string GetCellDescription(int row, int column)
    {
      if (_activeCondRel == null)
      {
        return string.Empty;
      }

      string cellDescription = string.Empty;

      // Every column except the last holds a level number. For example, if column 0 maps to
      // attribute index 2 and the cell holds 3, the result is "A3, L3:  " followed by that
      // attribute's third level label. Level 0 gives "N / A".
      if (column != _tableSpread_Sheet1.ColumnCount - 1)
      {
        int attIdx = _activeCondRel.GetAttributeIndex(column);
        int lvlIdx = Convert.ToInt32(_tableSpread_Sheet1.Cells[row, column].Value.ToString());

        cellDescription = string.Format("A{0}, L{1}:  ", attIdx + 1, lvlIdx);
        // Level numbers are 1-based, with 0 meaning not applicable, hence the lvlIdx - 1 index
        // into the attribute's levels.
        cellDescription += (lvlIdx == 0 ? "N / A" : AttributeManager[attIdx][lvlIdx - 1].GetInternalLabelOrDisplayText());
      }
      else
      {
        // The text column returns its own flattened text, or empty when the cell has no value.
        if (_tableSpread_Sheet1.Cells[row, column].Value != null)
        {
          cellDescription = _tableSpread_Sheet1.Cells[row, column].Value.ToString();
        }
      }

      return cellDescription;
    }

    private void InsertCondRelInRelationshipsGrid(int iInsertIdx, ICondRel oCondRel, bool bSelect)
    {
      // The caller must already have placed oCondRel at iInsertIdx in CondRelManager, because
      // selecting the row looks it up there. The cells are filled after the selection.
      _relationshipsSpread_Sheet1.AddRows(iInsertIdx, 1);

      if (bSelect)
      {
        SelectRowInRelationshipGrid(iInsertIdx);
      }

      UpdateCondRelInRelationshipsGrid(iInsertIdx, oCondRel);
    }

    private void UpdateCondRelInRelationshipsGrid(int iIdx, ICondRel oCondRel)
    {
      string sAttIdxs = string.Empty, sAttNames = string.Empty;

      // Builds the attribute summary with 1-based indices. For example, attribute indices 0 and 3
      // named Color and Size give "1, 4 (Color, Size)".
      for (int i = 0; i < oCondRel.AttributeCount; i++)
      {
        if (i != 0)
        {
          sAttIdxs += ", ";
          sAttNames += ", ";
        }
        sAttIdxs += (oCondRel.GetAttributeIndex(i) + 1).ToString();
        sAttNames += AttributeManager[oCondRel.GetAttributeIndex(i)].GetInternalLabelOrDisplayText();
      }

      _relationshipsSpread_Sheet1.Cells[iIdx, 0].Value = sAttIdxs + " (" + sAttNames + ")";

      // There are AttributeCount + 1 type items: Display first, then one Price entry per attribute
      // in relationship order. RelationshipsSpread_ComboSelChange relies on this order.
      string[] sType = new string[oCondRel.AttributeCount + 1];
      sType[0] = "Conditional Display";

      for (int i = 0; i < oCondRel.AttributeCount; i++)
      {
        sType[i + 1] = "Conditional Price - " + AttributeManager[oCondRel.GetAttributeIndex(i)].GetInternalLabelOrDisplayText();
      }

      ComboBoxCellType oTypeCombo = new ComboBoxCellType();
      oTypeCombo.Items = sType;
      oTypeCombo.EditorValue = EditorValue.ItemIndex;

      // Each row gets its own combo because the item list depends on that row's attributes.
      _relationshipsSpread_Sheet1.Cells[iIdx, 1].CellType = oTypeCombo;

      switch (oCondRel.RelationshipType)
      {
        case ConditionalRelationshipType.Price:
          ConditionalPrice oPriceRel = oCondRel as ConditionalPrice;

          // The Price item index is 1 plus the priced attribute's position within the
          // relationship.
          _relationshipsSpread_Sheet1.Cells[iIdx, 1].Value = 1 + oPriceRel.FindAttPosition(oPriceRel.PriceAttribute);

          // For Price rows the position cell goes back to plain text naming the replaced
          // attribute, and both it and the label are locked and greyed so they cannot be edited.
          _relationshipsSpread_Sheet1.Cells[iIdx, 2].ResetCellType();
          _relationshipsSpread_Sheet1.Cells[iIdx, 2].Value = "Replace " + AttributeManager[oPriceRel.ReplacedAttributeIdx].GetInternalLabelOrDisplayText();
          _relationshipsSpread_Sheet1.Cells[iIdx, 2].Locked = true;
          _relationshipsSpread_Sheet1.Cells[iIdx, 2].BackColor = System.Drawing.SystemColors.Control;

          _relationshipsSpread_Sheet1.Cells[iIdx, 3].Locked = true;
          _relationshipsSpread_Sheet1.Cells[iIdx, 3].BackColor = System.Drawing.SystemColors.Control;
          break;

        case ConditionalRelationshipType.Display:
          ConditionalDisplay oDisplayRel = oCondRel as ConditionalDisplay;
          _relationshipsSpread_Sheet1.Cells[iIdx, 1].Value = 0;

          // Position items are Top, Bottom, then one Replace entry per attribute, giving
          // AttributeCount + 2 items.
          string[] sPos = new string[oDisplayRel.AttributeCount + 2];
          sPos[0] = "Top";
          sPos[1] = "Bottom";

          for (int i = 0; i < oDisplayRel.AttributeCount; i++)
          {
            sPos[i + 2] = "Replace " + AttributeManager[oDisplayRel.GetAttributeIndex(i)].GetInternalLabelOrDisplayText();
          }

          ComboBoxCellType oPosCombo = new ComboBoxCellType();
          oPosCombo.Items = sPos;
          oPosCombo.EditorValue = EditorValue.ItemIndex;

          _relationshipsSpread_Sheet1.Cells[iIdx, 2].CellType = oPosCombo;

          switch (oDisplayRel.DisplayPosition)
          {
            case ConditionalTextPosition.Top:
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Value = 0;
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Locked = false;
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].ResetBackColor();

              // The label is shown flattened onto one line. The relationship keeps the multi-line
              // text.
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Value = oDisplayRel.AttributeLabel.MultiToSingleLine();
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Locked = false;
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].ResetBackColor();
              break;
            case ConditionalTextPosition.Bottom:
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Value = 1;
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Locked = false;
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].ResetBackColor();

              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Value = oDisplayRel.AttributeLabel.MultiToSingleLine();
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Locked = false;
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].ResetBackColor();
              break;
            case ConditionalTextPosition.Attribute:
              // The Replace item index is 2 plus the replaced attribute's position within the
              // relationship.
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Value = 2 + oDisplayRel.FindAttPosition(oDisplayRel.ReplacedAttributeIdx);
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].Locked = false;
              _relationshipsSpread_Sheet1.Cells[iIdx, 2].ResetBackColor();

              // When an attribute is replaced the label does not apply, so it is blanked, locked
              // and greyed.
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Value = string.Empty;
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].Locked = true;
              _relationshipsSpread_Sheet1.Cells[iIdx, 3].BackColor = System.Drawing.SystemColors.Control;
              break;
          }
          break;
      }
    }

    private void SaveCondRel()
    {
      // With no active relationship there is nothing to write back.
      if (_activeCondRel != null)
      {
        // Every combination's text is cleared first, then the grid rows are written back.
        // Combinations that UpdateTableGrid did not show have no grid row, so their text stays
        // empty.
        this.ClearCondRels();

        for (int i = 0; i < _tableSpread_Sheet1.RowCount; i++)
        {
          IntegerTuple oCondRelTuple = new IntegerTuple();

          for (int j = 0; j < _tableSpread_Sheet1.ColumnCount - 1; j++)
          {
            // Level columns are 0 through ColumnCount - 2 and hold integer text written by
            // UpdateTableGrid.
            oCondRelTuple.Add(Int32.Parse(_tableSpread_Sheet1.Cells[i, j].Text));
          }

          // Column AttributeCount is the text column, because the grid was built for this same
          // relationship. The text is stored multi-line.
          _activeCondRel.SetConditionalText(oCondRelTuple, _tableSpread_Sheet1.Cells[i, _activeCondRel.AttributeCount].Text.SingleToMultiLine());
        }
      }
    }
    
    private void ClearCondRels()
    {
      // The iterator walks every level combination of the relationship's attributes, using the
      // manager's level counts.
      _activeCondRel.InitializeTextIterator(AttributeManager.GetLevelCounts());

      IntegerTuple iterTuple = new IntegerTuple();
      string sCondRelText = string.Empty;

      while (_activeCondRel.GetNextText(ref iterTuple, ref sCondRelText))
      {
        _activeCondRel.SetConditionalText(iterTuple, string.Empty);
      }
    }

    private void SelectRowInRelationshipGrid(int iIndex)
    {
      // Selecting a row in code does not rely on the grid's EnterCell event.
      // EnterNewRelationshipCell is called directly below, and its guard makes a repeated call
      // harmless.
      _relationshipsSpread_Sheet1.SetActiveCell(iIndex, 0, true);
      _relationshipsSpread.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
      this.EnterNewRelationshipCell();
    }

    private void UpdateLevelInformation(int iCondRelIdx)
    {
      StringBuilder oBuilder = new StringBuilder();

      // A negative row leaves the builder empty, so the box is cleared.
      if (iCondRelIdx >= 0)
      {
        int iRelIdx = iCondRelIdx;

        // One line per attribute column of the table row, separated by "\n", each built by
        // GetCellDescription.
        for (int i = 0; i < _activeCondRel.AttributeCount; i++)
        {
          if (i > 0)
          {
            oBuilder.Append("\n");
          }
          oBuilder.Append(this.GetCellDescription(iRelIdx, i));
        }
      }

      _levelInfoTextBox.Text = string.Empty;
      _levelInfoTextBox.AppendText(oBuilder.ToString());
    }

    private void UpdateTableGrid()
    {
      // Re-applies the Enter-moves-down mapping each time the table is rebuilt.
      _tableSpread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
      _tableSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

      // Shrinking to zero first drops the old cells, types, locks and colours before the new size
      // is set.
      _tableSpread_Sheet1.ColumnCount = 0;
      _tableSpread_Sheet1.RowCount = 0;

      // When the relationship reports zero rows the table stays empty and the level text is not
      // refreshed.
      _tableSpread_Sheet1.RowCount = _activeCondRel.GetNumConditionalTextRows(AttributeManager, _exercise);

      if (_tableSpread_Sheet1.RowCount == 0)
      {
        return;
      }

      _tableSpread.SuspendLayout();

      // The columns are first sized for the level columns, labelled "Att n" with 1-based attribute
      // numbers, and then extended by one for the text column.
      _tableSpread_Sheet1.ColumnCount = _activeCondRel.AttributeCount;

      for (int i = 0; i < _activeCondRel.AttributeCount; i++)
      {
        int iAttributeIndex = _activeCondRel.GetAttributeIndex(i);

        _tableSpread_Sheet1.Columns[i].CellType = _numericCellType;

        _tableSpread_Sheet1.ColumnHeader.Cells[0, i].Text = "Att " + (iAttributeIndex + 1).ToString();
      }

      _tableSpread_Sheet1.RowHeaderVisible = false;
      _tableSpread_Sheet1.ColumnCount = _activeCondRel.AttributeCount + 1;

      _tableSpread_Sheet1.Columns[_activeCondRel.AttributeCount].CellType = _lastColumnCellType;
      if (_activeCondRel.RelationshipType == ConditionalRelationshipType.Display)
      {
        _tableSpread_Sheet1.ColumnHeader.Cells[0, _activeCondRel.AttributeCount].Text = "Display";
      }
      else
      {
        _tableSpread_Sheet1.ColumnHeader.Cells[0, _activeCondRel.AttributeCount].Text = "Price";
      }
      _tableSpread_Sheet1.Columns[_activeCondRel.AttributeCount].VerticalAlignment = CellVerticalAlignment.Center;

      int iRow = 0;

      _activeCondRel.InitializeTextIterator(AttributeManager.GetLevelCounts());

      IntegerTuple iterTuple = null;
      string sCondRelText = string.Empty;
      // Walks every level combination in iterator order. A tuple entry of 0 means the attribute is
      // N/A for that combination.
      while (_activeCondRel.GetNextText(ref iterTuple, ref sCondRelText))
      {
        HashSet<int> iterTupleNAAttIndices = new HashSet<int>();        // tuple positions whose level is N/A
        for (int i = 0; i < iterTuple.Count; i++)
        {
          if (iterTuple[i] == 0)
            iterTupleNAAttIndices.Add(i);
        }
        bool showTupleRow = true;

        int attCount;
        for (attCount = 0; attCount < _activeCondRel.AttributeCount; attCount++)
        {
          int condRelAttIndex = _activeCondRel.GetAttributeIndex(attCount);

          // A combination with an N/A level is shown only if each N/A attribute is
          // alternative-specific or in the partial profile for this exercise. When a row is
          // skipped, iRow does not advance, so the next shown combination overwrites cells written
          // before the break.
          if (iterTupleNAAttIndices.Contains(attCount) && !_exercise.IsAltSpecOrPartialProfileAttribute(condRelAttIndex))
          {
            showTupleRow = false;
            break;
          }

          _tableSpread_Sheet1.Cells[iRow, attCount].Text = iterTuple[attCount].ToString();
          _tableSpread_Sheet1.Cells[iRow, attCount].Locked = true;
          _tableSpread_Sheet1.Cells[iRow, attCount].BackColor = System.Drawing.SystemColors.Control;
        }

        if (showTupleRow)
        {
          // After the full loop attCount equals AttributeCount, so this writes the text column.
          _tableSpread_Sheet1.Cells[iRow, attCount].Value = sCondRelText.MultiToSingleLine();
          _tableSpread_Sheet1.Columns[attCount].Width = 300.0f;
          iRow++;
        }
      }

      // Starts on the text cell of the first row and shows its level information.
      _tableSpread_Sheet1.SetActiveCell(0, _activeCondRel.AttributeCount);
      _tableSpread.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);

      _tableSpread.ResumeLayout();
      this.UpdateLevelInformation(0);
    }

    /// <summary>
    /// Returns false if condrel verification fails (ConditionalText not applied)
    /// </summary>
    private bool Verify()
    {
      // Runs three checks in order, and the first failure selects the offending relationship or
      // button, shows a message and returns false. Check one: at most one Price relationship. For
      // example, Price on rows 2 and 5 reports "#2 and #5" and selects row 2.
      int iPriceCondRel = -1;

      for (int i = 0; i < AttributeManager.CondRelManager.Count; i++)
      {
        if (AttributeManager.CondRelManager[i].RelationshipType == ConditionalRelationshipType.Price)
        {
          if (iPriceCondRel != -1)
          {
            _relationshipsSpread.Focus();
            _relationshipsSpread_Sheet1.SetActiveCell(iPriceCondRel, 0);
            _relationshipsSpread.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
            // Selecting through EnterNewRelationshipCell also saves the table currently shown.
            this.EnterNewRelationshipCell();

            string message = string.Format("Conditional Relationship #{0} and #{1} are both set as Conditional Price.  Only one conditional price is allowed.", iPriceCondRel + 1, i + 1);
            LighthouseApplicationSingleton.Instance.DialogService.Present(message);

            return false;
          }

          iPriceCondRel = i;
        }
      }

      // Check two: each attribute index may be replaced by at most one relationship. The earlier
      // of the two relationships found is the one selected.
      for (int i = 0; i < AttributeManager.Count; i++)
      {
        int iReplacedAttCondRel = -1;

        for (int j = 0; j < AttributeManager.CondRelManager.Count; j++)
        {
          if (AttributeManager.CondRelManager[j].IsAttributeBeingReplaced(i))
          {
            if (iReplacedAttCondRel != -1)
            {
              _relationshipsSpread.Focus();
              _relationshipsSpread_Sheet1.SetActiveCell(iReplacedAttCondRel, 0);
              _relationshipsSpread.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
              this.EnterNewRelationshipCell();

              string message = string.Format("Conditional Relationship #{0} and #{1} are both set to replace the text of Attribute #{2}.  The replaced attributes must be unique.", iReplacedAttCondRel + 1, j + 1, i + 1);
              LighthouseApplicationSingleton.Instance.DialogService.Present(message);

              return false;
            }

            iReplacedAttCondRel = j;
          }
        }
      }

      // Check three: each invisible attribute must belong to at least one relationship, and no
      // relationship may replace it. Either failure points the user to the Attribute Visibility
      // button.
      foreach (var iInvisibleAttIndex in AttributeManager.CondRelManager.InvisibleAttributes)
      {
        bool bAttVisuallyReplacedByConditionalDisplay = false;
        for (int j = 0; j < AttributeManager.CondRelManager.Count; j++)
        {
          ICondRel oCondRel = AttributeManager.CondRelManager[j];

          if (oCondRel.GetContainsAttribute(iInvisibleAttIndex))
          {
            bAttVisuallyReplacedByConditionalDisplay = true;

            if (oCondRel.IsAttributeBeingReplaced(iInvisibleAttIndex))
            {
              _attributeVisibilityButton.Focus();

              string message = string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.", iInvisibleAttIndex + 1);
              message += string.Format("  The text of this attribute will be replaced by Conditional Display {0}.  Replaced attributes must be visible.", j + 1);
              message += string.Format("  Please change the Attribute Visibility for Attribute {0}.", iInvisibleAttIndex + 1);

              LighthouseApplicationSingleton.Instance.DialogService.Present(message);
              return false;
            }
          }
        }

        if (!bAttVisuallyReplacedByConditionalDisplay)
        {
          _attributeVisibilityButton.Focus();

          string message = string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.", iInvisibleAttIndex + 1);
          message += string.Format("  However, this attribute is not involved in a conditional display.");
          message += string.Format("  Please change the Attribute Visibility for Attribute {0}.", iInvisibleAttIndex + 1);

          LighthouseApplicationSingleton.Instance.DialogService.Present(message);
          return false;
        }
      }

      // All three checks passed.
      return true;
    }

  }
}
