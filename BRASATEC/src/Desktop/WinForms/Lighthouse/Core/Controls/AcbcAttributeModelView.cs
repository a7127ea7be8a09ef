/*
 * Edits how each attribute of an ACBC exercise is coded for one analysis model, in two linked
 * grids: the left grid has one row per attribute with a coding drop-down, and the right grid shows
 * the levels, level values or price values for the active row. Initialize must run first, because
 * it builds the row-order lists that map grid rows to attribute list indexes, and every other
 * method relies on them. Leaving a row or changing its coding runs the same cycle each time:
 * verify the right grid, write it back into the model, then redraw the grid for the new row or
 * coding. Verify and Save flush the active row the same way before they check the model or return
 * it.
 */
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AnalysisType = BRASATEC.ZaldeVia.Classes.AnalysisType;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

/// <summary>
/// A user control that holds an AcbcExerciseAnalysisModel and edits it in place through the grids,
/// the missing-level controls and the constraint and interaction settings.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class AcbcAttributeModelView : System.Windows.Forms.UserControl
{
    private AcbcExercise _exercise;
    private AcbcExerciseAnalysisModel _analysisModel;
    private Dictionary<string,DataInfo> _dataInfoDictionary;
    private ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Set to true only when the analysis type is AcbcHb; when false, the interaction controls stay
    /// hidden and are never loaded from the model.
    /// </summary>
    private bool _allowInteractions;
    /// <summary>
    /// True while the level panel shows the missing-level and unavailable-value controls.
    /// UIToAttLevInfo writes those controls back, and VerifyAttLevInfoUI checks them, only while
    /// this flag is set.
    /// </summary>
    private bool _editingLevelList;
    /// <summary>
    /// Entry i is the attribute list index shown in grid row i, kept parallel with
    /// _attNamesInRowOrder; the two can differ because non-attribute list members are skipped.
    /// </summary>
    private List<int> _attListIndexInRowOrder;
    private List<string> _attNamesInRowOrder;
    /// <summary>
    /// Filled by DeterminePriceLevelValues and used only in the hint note on the price-values grid.
    /// </summary>
    private double _lowValue;
    private double _highValue;
    private IContainer components;
    private FpSpread _levelInfoSpread;
    private SheetView _levelInfoSheet;
    private FpSpread _attributeInfoSpread;
    private SheetView _attributeInfoSheet;
    private System.Windows.Forms.ComboBox _missingLevelsComboBox;
    private System.Windows.Forms.Label _unavailableUtilityLabel;
    private System.Windows.Forms.Label _missingLevelsLabel;
    private System.Windows.Forms.GroupBox _otherSettingsGroupBox;
    private System.Windows.Forms.CheckBox _useConstraintsCheckBox;
    private System.Windows.Forms.Button _editConstraintsButton;
    private System.Windows.Forms.CheckBox _useInteractionsCheckBox;
    private System.Windows.Forms.Button _editInteractionsButton;
    private System.Windows.Forms.Label _constraintsStatusLabel;
    private System.Windows.Forms.Label _interactionsStatusLabel;
    private BRASATEC.Desktop.WinForms.Core.NumericTextBox _unavailableUtilityTextBox;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    private System.Windows.Forms.GroupBox _attributeInfoGroupBox;
    private System.Windows.Forms.GroupBox _levelInfoGroupBox;
    private System.Windows.Forms.TableLayoutPanel _levelInfoTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _missingLevelsTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _unavailableUtilityTableLayoutPanel;
    /// <summary>
    /// Remembered level-grid column widths, so that a width the user set survives SetMaxLevCols
    /// dropping and re-adding columns.
    /// </summary>
    private float _col1Width = 150F;
    private float _col2Width = 150F;
    /// <summary>
    /// Both stay -1 when there is no summed-price attribute. The first is a list index and the
    /// second is a grid row; if several summed-price attributes exist, the last one found wins.
    /// </summary>
    private int _summedPricingAttListIndex = -1;
    private int _summedPricingRow = -1;

    public AcbcAttributeModelView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The call order matters. DiscoverAttributes builds the row lists and fills in any missing
    /// model entries, InitAttInfoTab sizes the grid and assigns the combo cell types, and only then
    /// can AttInfoTabToUI write combo indexes.
    /// </summary>
    public void Initialize(AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel, Dictionary<string, DataInfo> dataInfoDictionary, ILighthouseProject lighthouseProject)
    {
        _exercise = exercise;
        _analysisModel = analysisModel;
        _dataInfoDictionary = dataInfoDictionary;
        _lighthouseProject = lighthouseProject;

        // The constraint and interaction settings are hidden for interaction-search analyses.
        _otherSettingsGroupBox.Visible = _analysisModel.AnalysisType != AnalysisType.AcbcInteractionSearch;

        DiscoverAttributes();
        InitAttInfoTab();
        AttInfoTabToUI();
        _exercise.DeterminePriceLevelValues(out _lowValue, out _highValue);
        // Shows the first attribute's levels. This is skipped when there are no attributes,
        // because row 0 would not exist.
        if (_attListIndexInRowOrder.Count > 0)
            LevInfoToUI(0);
    }

    /// <summary>
    /// Restores the defaults that IsModified compares against. The summed-price row goes back to
    /// Linear and the other rows to Part-worth, the missing-level option returns to its default
    /// value, and the shared unavailable value returns to -10. Stored level values are not cleared.
    /// The model's constraint and interaction flags are not changed here either; only the
    /// checkboxes are cleared, and Save copies them into the model later.
    /// </summary>
    public void Reset()
    {
        for (int attInx = 0; attInx < _attributeInfoSheet.RowCount; attInx++)
        {
            var attribute = GetAttListMemberAna(_attListIndexInRowOrder[attInx]);
            attribute.Coding = attInx == _summedPricingRow ? AttributeCodingMethod.Linear : AttributeCodingMethod.PartWorth;
            attribute.MissingLevels = default(AcbcOmittedLevelOption);
            // The unavailable value is one shared setting, not a per-attribute one, so setting it
            // on every pass has the same effect as setting it once.
            _analysisModel.AnalysisAttributeListManager.UnavailablePartWorthValue = -10.0;
        }

        AttInfoTabToUI();
        // MissingLevelsToListIndex falls back to index 0 for any value it does not list, so this
        // selects either the mapped item or the first item.
        _missingLevelsComboBox.SelectedIndex = MissingLevelsToListIndex(default(AcbcOmittedLevelOption));
        _unavailableUtilityTextBox.Text = "-10";
        _useConstraintsCheckBox.Checked = _useInteractionsCheckBox.Checked = false;
    }

    /// <summary>
    /// Reports whether the settings differ from what Reset produces. Combo index 0 is the reset
    /// coding on both kinds of row, which is Linear for the price row and Part-worth for the
    /// others, so any non-zero index counts as a change.
    /// </summary>
    public bool IsModified()
    {
        for (int attInx = 0; attInx < _attributeInfoSheet.RowCount; attInx++)
        {
            // The coding cell holds the combo index as an integer because of EditorValue.Index, so
            // it is parsed back here.
            if (int.Parse(_attributeInfoSheet.Cells[attInx, 1].Value.ToString()) != 0)
                return true;
        }

        if (_useConstraintsCheckBox.Checked || _useInteractionsCheckBox.Checked)
            return true;

        if (Convert.ToDouble(_unavailableUtilityTextBox.Value) != -10)
            return true;

        // The stored option per attribute counts as a change unless it is WorstLevelsOmitted with
        // the shared value still at -10. This check only runs while the missing-levels combo has a
        // selection. Note that AttributeList is indexed here by grid row position, not by list
        // index.
        for (int attInx = 0; attInx < _attributeInfoSheet.RowCount; attInx++)
        {
            if (_missingLevelsComboBox.SelectedIndex != -1)
            {
                if (_analysisModel.AnalysisAttributeListManager.AttributeList[attInx].MissingLevels != default(AcbcOmittedLevelOption))
                {
                    if (_analysisModel.AnalysisAttributeListManager.AttributeList[attInx].MissingLevels != AcbcOmittedLevelOption.WorstLevelsOmitted || _analysisModel.AnalysisAttributeListManager.UnavailablePartWorthValue != -10)
                        return true;
                }
            }
        }

        // Applies the same test to what the combo and text box currently show, which may not have
        // been written back yet.
        if (_missingLevelsComboBox.SelectedIndex != -1 && (ListIndexToMissingLevels(_missingLevelsComboBox.SelectedIndex) != AcbcOmittedLevelOption.WorstLevelsOmitted || Convert.ToDouble(_unavailableUtilityTextBox.Value) != -10))
            return true;

        return false;
    }

    /// <summary>
    /// Checks the active row's grid first, then writes it into the model, and only then validates
    /// every attribute from the model. Any failure shows a message and returns false. If nothing
    /// was written back, the model still holds its earlier values.
    /// </summary>
    public bool Verify()
    {
        // Works on an attribute list index, not a grid row. Any linear, log-linear or piecewise
        // price coding, and a Linear coding on any other attribute, needs at least two distinct
        // values. For example, values 10, 20, 20 give 2 distinct values out of 3, so the "unique"
        // message is shown.
        bool ValidateAttribute(int att)
        {
            var dAttrib = GetAttListMemberAna(att);

            if (_exercise.AttributeListManager.Attributes[att].AttributeType is AcbcAttributeType.SummedPrice)
            {
                var codingMethod = dAttrib.Coding;

                if (codingMethod == AttributeCodingMethod.Linear || codingMethod == AttributeCodingMethod.LogLinear || codingMethod == AttributeCodingMethod.Piecewise)
                {
                    if (dAttrib.Values.Count < 2)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter at least two price values.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return false;
                    }

                    if (dAttrib.Values.Distinct().Count() != dAttrib.Values.Count)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter unique price values.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return false;
                    }
                }
            }
            else if (dAttrib.Coding == AttributeCodingMethod.Linear)
            {
                if (dAttrib.Values.Count < 2)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter at least two level values for '" + _exercise.AttributeListManager.Attributes[att].LevelListName + "'.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
                }

                if (dAttrib.Values.Distinct().Count() != dAttrib.Values.Count)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter unique level values for '" + _exercise.AttributeListManager.Attributes[att].LevelListName + "'.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
                }
            }

            return true;
        }

        bool allValid = true;

        if (_attributeInfoSheet.ActiveCell != null)
            allValid = VerifyAttLevInfoUI(_attributeInfoSheet.ActiveCell.Row.Index);

        if (allValid)
        {
            // The active row is flushed so that the model-level checks below see the values that
            // were just edited.
            if (_attributeInfoSheet.ActiveCell != null)
                UIToAttLevInfo(_attributeInfoSheet.ActiveCell.Row.Index);

            //Possible price values
            for (int attInx = 0; attInx < _attListIndexInRowOrder.Count; attInx++)
            {
                if (!ValidateAttribute(_attListIndexInRowOrder[attInx]))
                    return false;
            }
        }

        return allValid;
    }

    /// <summary>
    /// Performs no validation of its own; it flushes the active row's grid and copies the checkbox
    /// states into the model. The returned object can be a different instance from the one passed
    /// to Initialize, because EditConstraintsButton_Click replaces _analysisModel.
    /// </summary>
    public AcbcExerciseAnalysisModel Save()
    {
        if (_attributeInfoSheet.ActiveCell != null)
            UIToAttLevInfo(_attributeInfoSheet.ActiveCell.Row.Index);

        _analysisModel.AnalysisAttributeListManager.UseConstraints = _useConstraintsCheckBox.Checked;
        _analysisModel.AnalysisAttributeListManager.UseInteractions = _useInteractionsCheckBox.Checked;

        return _analysisModel;
    }

    /// <summary>
    /// Walks the exercise's parent attribute list in order and keeps only the members that
    /// IsAttribute accepts, so row numbers and list indexes can diverge. For example, list members
    /// 0, 2 and 3 become rows 0, 1 and 2. If no parent list is found, both lists stay empty and the
    /// grid has no rows.
    /// </summary>
    private void DiscoverAttributes()
    {
        var parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.AttributeListManager.AttributeListName);

        _attNamesInRowOrder = [];
        _attListIndexInRowOrder = [];

        _summedPricingRow = -1;
        _summedPricingAttListIndex = -1;

        if (parentList != null)
        {
            for (int attListIdx = 0; attListIdx < parentList.Count; attListIdx++)
            {
                if (_exercise.AttributeListManager.IsAttribute(attListIdx))
                {
                    _attNamesInRowOrder.Add(parentList[attListIdx].GetInternalLabelOrDisplayText());
                    _attListIndexInRowOrder.Add(attListIdx);

                    if (_exercise.AttributeListManager.Attributes[attListIdx].AttributeType == AcbcAttributeType.SummedPrice)
                    {
                        _summedPricingRow = _attNamesInRowOrder.Count - 1;
                        _summedPricingAttListIndex = attListIdx;
                    }
                }
            }
        }

        // Makes sure every row has a model entry, which GetAttListMemberAna and the rest of the
        // class rely on. Entries are only ever added here; model entries for list indexes that are
        // no longer shown are left untouched.
        for (int ii = 0; ii < _attListIndexInRowOrder.Count; ii++)
        {
            int lAttListIndex = _attListIndexInRowOrder[ii];
            var oAttListMemberAna = _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lAttListIndex);
            // This can happen if someone changes a constructed list and adds an attribute
            if (oAttListMemberAna == null)
            {
                // New entries default to Part-worth, or to Linear for the summed-price attribute,
                // matching the coding that Reset applies.
                oAttListMemberAna = new AcbcConstructedConjointAttribute
                {
                    AttributeListIndex = lAttListIndex,
                    Coding = AttributeCodingMethod.PartWorth
                };

                if (lAttListIndex == _summedPricingAttListIndex)
                    oAttListMemberAna.Coding = AttributeCodingMethod.Linear;

                _analysisModel.AnalysisAttributeListManager.AttributeList.Add(oAttListMemberAna);
            }
        }
    }

    private void InitAttInfoTab()
    {
        // Sets up the attribute grid: attribute names in a locked column 0, and the coding
        // drop-down in column 1.
        _attributeInfoSheet.RowCount = _attNamesInRowOrder.Count;
        _attributeInfoSheet.ColumnCount = 2;

        _attributeInfoSpread.ClipboardOptions = ClipboardOptions.NoHeaders;
        _attributeInfoSpread.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
        _attributeInfoSpread.TextTipPolicy = TextTipPolicy.Floating;
        _attributeInfoSpread.TextTipDelay = 0;
        _attributeInfoSpread.SelectionBlockOptions = SelectionBlockOptions.None;
        _attributeInfoSheet.LockBackColor = System.Drawing.SystemColors.Control;
        _attributeInfoSheet.AllowTableCorner = false;
        // Return moves to the next row instead of staying on the cell. The mapping is added for
        // both focus modes so it works whether the grid or one of its editors has focus.
        _attributeInfoSpread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);
        _attributeInfoSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);

        _attributeInfoSheet.Columns[0].Label = "Attribute";
        _attributeInfoSheet.Columns[0].Width = 150F;
        for (int attInx = 0; attInx < _attributeInfoSheet.RowCount; attInx++)
        {
            _attributeInfoSheet.SetText(attInx, 0, _attNamesInRowOrder[attInx]);
        }

        _attributeInfoSheet.Columns[0].Locked = true;
        // Protect makes the Locked flag take effect, so the attribute names cannot be edited.
        _attributeInfoSheet.Protect = true;

        _attributeInfoSheet.Columns[1].Label = "Coding";
        _attributeInfoSheet.Columns[1].Width = 100.0F;

        // EditorValue.Index stores the selected item's position rather than its text.
        // UIToAttributeCodingMethod and AttributeCodingMethodToUI convert between these positions
        // and coding methods.
        var attributeInfoCodingComboBoxCellType = new ComboBoxCellType { Items = ["Part-worth", "Linear", "Excluded"], EditorValue = EditorValue.Index };
        _attributeInfoSheet.Columns[1].CellType = attributeInfoCodingComboBoxCellType;
        if (_summedPricingRow != -1)
        {
            // The summed-price row gets its own item list, so index 0 means Linear on this row but
            // Part-worth on every other row.
            var summedPricingCodingComboBoxCellType = new ComboBoxCellType { Items = ["Linear", "Log-Linear", "Piecewise", "Excluded"], EditorValue = EditorValue.Index };
            _attributeInfoSheet.Cells[_summedPricingRow, 1].CellType = summedPricingCodingComboBoxCellType;
        }

        // Level information
        _levelInfoSheet.RowCount = 0;
        // The level grid starts empty; LevInfoToUI builds its columns and rows for whichever
        // attribute is shown.
        _levelInfoSheet.ColumnCount = 0;

        _levelInfoSpread.ClipboardOptions = ClipboardOptions.NoHeaders;
        _levelInfoSpread.EditModeReplace = true;
        _levelInfoSpread.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
        _levelInfoSpread.TextTipPolicy = TextTipPolicy.Floating;
        _levelInfoSpread.TextTipDelay = 0;
        _levelInfoSheet.LockBackColor = System.Drawing.SystemColors.Control;
        _levelInfoSheet.AllowTableCorner = false;
        _levelInfoSheet.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Range;
        _levelInfoSpread.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);
        _levelInfoSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);

        // The item order must match ListIndexToMissingLevels and MissingLevelsToListIndex, which
        // map positions 0 to 2 onto the three options.
        _missingLevelsComboBox.Items.Add("Inferior to Included Levels");
        _missingLevelsComboBox.Items.Add("Unavailable (Zero Probability of Choice)");
        _missingLevelsComboBox.Items.Add("Missing at Random (Imputed from Population Information)");

        _unavailableUtilityTextBox.AllowDecimal = true;
        _unavailableUtilityTextBox.AllowNegative = true;

        if (_analysisModel.AnalysisType == AnalysisType.AcbcHb)
            _allowInteractions = true;

        if (!_allowInteractions)
        {
            _useInteractionsCheckBox.Visible = false;
            _editInteractionsButton.Visible = false;
            _interactionsStatusLabel.Visible = false;
            // With the interaction row hidden, the group box's height is cut to the top of that
            // row so no empty space is left.
            _otherSettingsGroupBox.ClientSize = new System.Drawing.Size(_otherSettingsGroupBox.ClientSize.Width, _editInteractionsButton.Top);
        }
    }

    /// <summary>
    /// Pushes the model into the controls: the coding index for each row, the shared unavailable
    /// value, the level grid for the active row, and the two checkboxes.
    /// </summary>
    private void AttInfoTabToUI()
    {
        for (int ii = 0; ii < _attributeInfoSheet.RowCount; ii++)
        {
            var oAttListMemberAna = GetAttListMemberAna(_attListIndexInRowOrder[ii]);
            AttributeCodingMethodToUI(ii, oAttListMemberAna.Coding);
        }

        _unavailableUtilityTextBox.Value = _analysisModel.AnalysisAttributeListManager.UnavailablePartWorthValue;

        if (_attributeInfoSheet.ActiveCell != null && _attributeInfoSheet.ActiveCell.Row.Index >= 0)
        {
            LevInfoToUI(_attributeInfoSheet.ActiveCell.Row.Index);
        }

        _useConstraintsCheckBox.Checked = _analysisModel.AnalysisAttributeListManager.UseConstraints;
        // The handler is also called directly because CheckStateChanged does not fire when Checked
        // is set to the value it already has, which would leave the Edit button's enabled state
        // out of sync.
        UseConstraintsCheckBox_CheckStateChanged(_useConstraintsCheckBox, new EventArgs());
        UpdateConstraintStatus();

        if (_allowInteractions)
        {
            _useInteractionsCheckBox.Checked = _analysisModel.AnalysisAttributeListManager.UseInteractions;
            UseInteractionsCheckBox_CheckStateChanged(_useInteractionsCheckBox, new EventArgs());
            UpdateInteractionStatus();
        }
    }

    /// <summary>
    /// Returns the model entry for an attribute list index, or null if there is none;
    /// DiscoverAttributes adds an entry for each grid row.
    /// </summary>
    private AcbcConstructedConjointAttribute GetAttListMemberAna(int lAttListIndex)
    {
        return _analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lAttListIndex);
    }

    /// <summary>
    /// Chooses the level-panel layout from the coding currently shown in the combo, not from the
    /// model. An Excluded attribute gets an empty panel, the summed-price row gets the price list,
    /// and any other row gets its level list, with missing-level controls only for lists that are
    /// not Predefined. A level list that cannot be found by name also leaves the panel empty.
    /// </summary>
    private void LevInfoToUI(int lAttRow)
    {
        // Indicates that no update necessary
        if (UIToAttributeCodingMethod(lAttRow) == AttributeCodingMethod.Excluded)
        {
            LevInfoNoUI();
            return;
        }

        int lAttListIdx = _attListIndexInRowOrder[lAttRow];
        if (lAttRow == _summedPricingRow)
        {
            LevInfoPriceUI(lAttListIdx);
        }
        else
        {
            string strLevListName = _exercise.AttributeListManager.Attributes[lAttListIdx].LevelListName;
            var oQList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strLevListName);

            // If there is no list available, make sure to clear the form
            if (oQList != null)
            {
                var oPList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(strLevListName);
                if (oPList != null)
                {
                    // Predefined lists get no missing-level controls. Constructed lists get them.
                    if (oQList.ListType == QListType.Predefined)
                        LevInfoListUI(lAttListIdx, false, oPList);
                    else
                        LevInfoListUI(lAttListIdx, true, oPList);
                }
                else
                {
                    LevInfoNoUI();
                }
            }
            else
            {
                LevInfoNoUI();
            }
        }
    }

    /// <summary>
    /// Lists the levels in a locked column. For Linear coding it adds an editable Value column and
    /// resizes the stored values to the level count, so each row has a value. For example, with 4
    /// levels and stored values 5 and 7, the values become 5, 7, 3, 4, because padding uses 1-based
    /// positions; with 2 levels and stored values 5, 7, 9, the list is cut to 5 and 7. This changes
    /// the model as soon as the grid is drawn.
    /// </summary>
    private void LevInfoListUI(int lAttListIdx, bool bCList, PredefinedList oPList)
    {
        VisibleLevInfoCListControls(bCList);
        _levelInfoSpread.SuspendLayout();
        var oAttListMemberAna = GetAttListMemberAna(lAttListIdx);
        bool bVal = oAttListMemberAna.Coding == AttributeCodingMethod.Linear;
        if (!bVal)
        {
            SetMaxLevCols(1);
            _levelInfoSheet.Columns[0].Label = "Level";
        }
        else
        {
            SetMaxLevCols(2);
            _levelInfoSheet.Columns[0].Label = "Level";
            _levelInfoSheet.Columns[1].Label = "Value";
            _levelInfoSheet.Columns[1].HorizontalAlignment = CellHorizontalAlignment.Left;

            if (oAttListMemberAna.Values.Count < oPList.Count)
            {
                for (int nn = oAttListMemberAna.Values.Count; nn < oPList.Count; nn++)
                    oAttListMemberAna.Values.Add(nn + 1);
            }
            else if (oAttListMemberAna.Values.Count > oPList.Count)
            {
                oAttListMemberAna.Values = [.. oAttListMemberAna.Values.Take(oPList.Count)];
            }
        }

        _levelInfoSheet.RowCount = oPList.Count;
        // Clears the price-default hint that LevInfoPriceUI puts on cell 0,0, because the same
        // sheet is reused for both layouts.
        _levelInfoSheet.Cells[0,0].Note = "";
        for (int ii = 0; ii < oPList.Count; ii++)
        {
            var oCell = _levelInfoSheet.Cells[ii, 0];
            oCell.Locked = true;
            oCell.Value = oPList[ii].GetInternalLabelOrDisplayText();

            if (bVal)
            {
                var oCell2 = _levelInfoSheet.Cells[ii, 1];
                oCell2.Locked = false;
                oCell2.Value = oAttListMemberAna.Values[ii].ToFriendlyString(15);
            }
        }

        // Only constructed lists show the missing-levels combo, so it is only loaded for them.
        if (bCList)
            _missingLevelsComboBox.SelectedIndex = MissingLevelsToListIndex(oAttListMemberAna.MissingLevels);

        _levelInfoSpread.ResumeLayout();
    }

    /// <summary>
    /// Shows an empty level panel with no rows, no columns and no missing-level controls.
    /// </summary>
    private void LevInfoNoUI()
    {
        VisibleLevInfoCListControls(false);

        _levelInfoSheet.RowCount = 0;
        SetMaxLevCols(0);
    }

    /// <summary>
    /// Shows a fixed 30 editable rows, so at most 30 price values can be entered. Stored values
    /// fill the rows from the top and the remaining rows stay blank. Because writing back replaces
    /// the whole list with what is shown, any stored values past the 30th are dropped.
    /// </summary>
    private void LevInfoPriceUI(int lAttListIdx)
    {
        VisibleLevInfoCListControls(false);
        _levelInfoSpread.SuspendLayout();
        SetMaxLevCols(1);
        _levelInfoSheet.Columns[0].Label = "Price Values";
        _levelInfoSheet.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Left;

        _levelInfoSheet.RowCount = 30;
        var oAttListMemberAna = GetAttListMemberAna(lAttListIdx);
        for (int ii = 0; ii < _levelInfoSheet.RowCount; ii++)
        {
            var oCell = _levelInfoSheet.Cells[ii, 0];
            oCell.Locked = false;
            oCell.Value = ii < oAttListMemberAna.Values.Count ? oAttListMemberAna.Values[ii].ToFriendlyString(15) : "";
        }

        // The note shows the low and high price values that Initialize got from the exercise, as a
        // hint for what to enter.
        _levelInfoSheet.Cells[0,0].Note = "Default price values: " + _lowValue.ToFriendlyString(15) + " and " + _highValue.ToFriendlyString(15);
        _levelInfoSpread.ResumeLayout();
    }

    /// <summary>
    /// The missing-level controls can only be shown for AcbcHb analyses; any other type forces them
    /// off. The flag records whether these controls are live, and the grid is made taller or
    /// shorter to take up the space they leave.
    /// </summary>
    private void VisibleLevInfoCListControls(bool bVisible)
    {
        if (_analysisModel.AnalysisType != AnalysisType.AcbcHb)
            bVisible = false;

        _editingLevelList = bVisible;

        _missingLevelsLabel.Visible = bVisible;
        _missingLevelsComboBox.Visible = bVisible;

        _unavailableUtilityLabel.Visible = bVisible;
        _unavailableUtilityTextBox.Visible = bVisible;

        _levelInfoSpread.Height = bVisible ? 275 : _attributeInfoSpread.Height;
    }

    /// <summary>
    /// Maps a combo position to an option. Position -1, meaning no selection, or any other position
    /// outside 0 to 2, throws ArgumentOutOfRangeException.
    /// </summary>
    private static AcbcOmittedLevelOption ListIndexToMissingLevels(int index)
    {
        return index switch
        {
            0 => AcbcOmittedLevelOption.WorstLevelsOmitted,
            1 => AcbcOmittedLevelOption.NotAvailableOmitted,
            2 => AcbcOmittedLevelOption.LevelsOmitted,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

    }
    /// <summary>
    /// The inverse of ListIndexToMissingLevels, except that any option it does not list maps to 0
    /// instead of throwing.
    /// </summary>
    private static int MissingLevelsToListIndex(AcbcOmittedLevelOption option)
    {
        return option switch
        {
            AcbcOmittedLevelOption.WorstLevelsOmitted => 0,
            AcbcOmittedLevelOption.NotAvailableOmitted => 1,
            AcbcOmittedLevelOption.LevelsOmitted => 2,
            _ => 0
        };
    }

    /// <summary>
    /// Reads the level grid into the model using the coding stored in the model, which is the
    /// coding the grid was drawn for, and only afterwards takes the new coding from the combo. For
    /// example, when a row changes from Part-worth to Linear, the old coding needs no values, so
    /// only the coding changes; the next LevInfoToUI then fills in default values.
    /// </summary>
    private void UIToAttLevInfo(int lAttRow)
    {
        int lAttListIdx, ii, guiListIndex;

        /****************************************
        ** Determine level UI index information
        ****************************************/
        lAttListIdx = _attListIndexInRowOrder[lAttRow];
        var oAttListMemberAna = GetAttListMemberAna(lAttListIdx);
        if (lAttRow == _summedPricingRow)
        {
            if (oAttListMemberAna.Coding == AttributeCodingMethod.Linear || oAttListMemberAna.Coding == AttributeCodingMethod.LogLinear || oAttListMemberAna.Coding == AttributeCodingMethod.Piecewise)
            {
                // Price values are read from the top down to the first blank cell.
                // VerifyAttLevInfoUI has already rejected gaps between values, so this reads every
                // entered value.
                oAttListMemberAna.Values.Clear();
                for (guiListIndex = 0; guiListIndex < _levelInfoSheet.RowCount; guiListIndex++)
                {
                    string strText = _levelInfoSheet.GetCellValue(guiListIndex, 0);
                    if (strText == "")
                        break;
                    oAttListMemberAna.Values.Add(strText.ToDouble());
                }
            }
        }
        else if (oAttListMemberAna.Coding == AttributeCodingMethod.Linear)
        {
            // Linear values are read from column 1, one for each level row. Blank cells are not
            // skipped here because verification requires every level to have a value.
            oAttListMemberAna.Values.Clear();
            for (ii = 0; ii < _levelInfoSheet.RowCount; ii++)
            {
                string strText = _levelInfoSheet.GetCellValue(ii, 1);
                oAttListMemberAna.Values.Add(strText.ToDouble());
            }
        }

        oAttListMemberAna.Coding = UIToAttributeCodingMethod(lAttRow);
        // The missing-level option and the shared unavailable value are only written while their
        // controls are shown, so hidden controls never overwrite the model.
        if (_editingLevelList)
        {
            oAttListMemberAna.MissingLevels = ListIndexToMissingLevels(_missingLevelsComboBox.SelectedIndex);
            _analysisModel.AnalysisAttributeListManager.UnavailablePartWorthValue = Convert.ToDouble(_unavailableUtilityTextBox.Value);
        }
    }

    /// <summary>
    /// Converts the combo index in column 1 into a coding method, using the price list on the
    /// summed-price row. For example, index 1 is LogLinear on the price row but Linear on other
    /// rows. An index with no mapping yields PartWorth.
    /// </summary>
    private AttributeCodingMethod UIToAttributeCodingMethod(int lAttRow)
    {
        var type = int.Parse(_attributeInfoSheet.GetCellValue(lAttRow, 1));

        var method = AttributeCodingMethod.PartWorth;
        //Summed Pricing
        if (lAttRow == _summedPricingRow)
        {
            method = type switch
            {
                0 => AttributeCodingMethod.Linear,
                1 => AttributeCodingMethod.LogLinear,
                2 => AttributeCodingMethod.Piecewise,
                3 => AttributeCodingMethod.Excluded,
                _ => method
            };
        }
        //Normal
        else
        {
            switch (type)
            {
                case 0:
                    method = AttributeCodingMethod.PartWorth;
                    break;
                case 1:
                    method = AttributeCodingMethod.Linear;
                    break;
                case 2:
                    method = AttributeCodingMethod.Excluded;
                    break;
            }
        }

        return method;
    }

    /// <summary>
    /// The inverse of UIToAttributeCodingMethod. A coding with no item in the row's list shows as
    /// index 0, which is Linear on the price row and Part-worth elsewhere.
    /// </summary>
    private void AttributeCodingMethodToUI(int lRow, AttributeCodingMethod attributeCoding)
    {
        int i;

        //Pricing
        if (lRow == _summedPricingRow)
        {
            i = attributeCoding switch
            {
                AttributeCodingMethod.Linear => 0,
                AttributeCodingMethod.LogLinear => 1,
                AttributeCodingMethod.Piecewise => 2,
                AttributeCodingMethod.Excluded => 3,
                _ => 0
            };
        }
        //Normal
        else
        {
            switch (attributeCoding)
            {
                case AttributeCodingMethod.PartWorth:
                    i = 0;
                    break;
                case AttributeCodingMethod.Linear:
                    i = 1;
                    break;
                case AttributeCodingMethod.Excluded:
                    i = 2;
                    break;
                default:
                    i = 0;
                    break;
            }
        }

        _attributeInfoSheet.Cells[lRow, 1].Value = i;
    }

    /// <summary>
    /// The count comes from GetNumConstraints, and the message uses singular wording only when the
    /// count is exactly 1.
    /// </summary>
    private void UpdateConstraintStatus()
    {
        int lNumConstraints = GetNumConstraints();
        _constraintsStatusLabel.Text = lNumConstraints == 1 ? "There are constraints on 1 attribute." : string.Format("There are constraints on {0} attributes.", lNumConstraints);
    }

    private void UpdateInteractionStatus()
    {
        int lNumInteractions = _analysisModel.AnalysisAttributeListManager.Interactions.Count;
        _interactionsStatusLabel.Text = lNumInteractions == 1 ? "There is 1 interaction." : string.Format("There are {0} interactions.", lNumInteractions);
    }

    /// <summary>
    /// Checks the level grid against the coding stored in the model, the same coding UIToAttLevInfo
    /// uses, so anything that passes here can be read back. Price values must start with at least
    /// two entries, leave no gaps, lie within ±999,999,999, and rise strictly. For example, 10, 20,
    /// blank, 30 fails at the fourth row, and 10, 10 fails at the second. On the first failure the
    /// offending cell gets focus, a message is shown, and false is returned.
    /// </summary>
    private bool VerifyAttLevInfoUI(int lAttRow)
    {
        bool bBlankEncountered = false;
        // Starting at double.MinValue means the first price value always passes the
        // increasing-order check.
        double dLastValue = double.MinValue;
        string strText;
        int lAttListIdx = _attListIndexInRowOrder[lAttRow];
        var oAttListMemberAna = GetAttListMemberAna(lAttListIdx);
        var oValidator = new NumericValidator
        {
            AllowDecimal = true,
            AllowEmpty = false,
            AllowNegative = true,
            AllowScript = false
        };

        //Special verification for pricing equations
        if (lAttRow == _summedPricingRow)
        {
            var codingMethod = oAttListMemberAna.Coding;

            if (codingMethod == AttributeCodingMethod.Linear || codingMethod == AttributeCodingMethod.LogLinear || codingMethod == AttributeCodingMethod.Piecewise)
            {
                for (int ii = 0; ii < _levelInfoSheet.RowCount; ii++)
                {
                    strText = _levelInfoSheet.GetCellValue(ii, 0);

                    if (strText == "")
                    {
                        // A blank in either of the first two rows means fewer than two prices were
                        // entered.
                        if (ii == 0 || ii == 1)
                        {
                            _levelInfoSheet.SetActiveCell(ii, 0);
                            _levelInfoSpread.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter at least two price values.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                            return false;
                        }

                        // Later blanks are allowed only if every row after them is also blank.
                        bBlankEncountered = true;
                    }
                    else
                    {
                        if (bBlankEncountered)
                        {
                            _levelInfoSheet.SetActiveCell(ii, 0);
                            _levelInfoSpread.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("No empty spaces are allowed between price values.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                            return false;
                        }

                        oValidator.Text = strText;
                        oValidator.Description = "Price Value";
                        if (!oValidator.VerifyBetween(-999999999.0, 999999999.0))
                        {
                            _levelInfoSheet.SetActiveCell(ii, 0);
                            _levelInfoSpread.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present(oValidator.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                            return false;
                        }

                        double dValue = strText.ToDouble();
                        if (dValue <= dLastValue)
                        {
                            _levelInfoSheet.SetActiveCell(ii, 0);
                            _levelInfoSpread.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Each price value must be greater than the previous price value.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                            return false;
                        }

                        dLastValue = dValue;
                    }
                }
            }
        }
        //Otherwise, general number verification
        else if (oAttListMemberAna.Coding == AttributeCodingMethod.Linear)
        {
            // For Linear coding every level value is required, because AllowEmpty is false, and
            // each must lie within the same ±999,999,999 range.
            for (int ii = 0; ii < _levelInfoSheet.RowCount; ii++)
            {
                strText = _levelInfoSheet.GetCellValue(ii, 1);
                oValidator.Text = strText;
                oValidator.Description = "Level Value";
                if (!oValidator.VerifyBetween(-999999999.0, 999999999.0))
                {
                    _levelInfoSheet.SetActiveCell(ii, 1);
                    _levelInfoSpread.Focus();
                    LighthouseApplicationSingleton.Instance.DialogService.Present(oValidator.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
                }
            }
        }

        //Constant index verification
        if (_editingLevelList)
        {
            // The shared unavailable value is limited to ±999, and it is only checked while its
            // text box is shown.
            oValidator.Text = _unavailableUtilityTextBox.Text;
            oValidator.Description = _unavailableUtilityLabel.Text;
            if (!oValidator.VerifyBetween(-999, 999))
            {
                _unavailableUtilityTextBox.Focus();
                LighthouseApplicationSingleton.Instance.DialogService.Present(oValidator.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Changing the column count can drop and recreate columns, so widths are saved before the
    /// change and put back after it.
    /// </summary>
    private void SetMaxLevCols(int lMaxCols)
    {
        SaveLevColWidths();
        _levelInfoSheet.ColumnCount = lMaxCols;
        RestoreLevColWidths();
    }

    /// <summary>
    /// Only the columns that currently exist are saved. Going from 2 columns to 1 keeps the second
    /// width for later, and going from 0 columns saves nothing.
    /// </summary>
    private void SaveLevColWidths()
    {
        if (_levelInfoSheet.ColumnCount >= 1)
            _col1Width = _levelInfoSheet.Columns[0].Width;

        if (_levelInfoSheet.ColumnCount == 2)
            _col2Width = _levelInfoSheet.Columns[1].Width;
    }

    private void RestoreLevColWidths()
    {
        if (_levelInfoSheet.ColumnCount >= 1)
            _levelInfoSheet.Columns[0].Width = _col1Width;

        if (_levelInfoSheet.ColumnCount == 2)
            _levelInfoSheet.Columns[1].Width = _col2Width;
    }

    #region //Event Handlers

    /// <summary>
    /// Runs only when the active row changes; moving between columns in the same row does nothing.
    /// If the old row's levels fail verification, the move is cancelled and focus goes to the level
    /// grid. Otherwise the old row is written back and the new row's levels are drawn.
    /// </summary>
    private void AttInfo_LeaveCell(object sender, LeaveCellEventArgs e)
    {
        if (e.Row != e.NewRow)
        {
            if (!VerifyAttLevInfoUI(e.Row))
            {
                _levelInfoSpread.Focus();
                e.Cancel = true;
            }
            else
            {
                UIToAttLevInfo(e.Row);
                LevInfoToUI(e.NewRow);
            }
        }
    }

    /// <summary>
    /// Verifies the level grid as it was drawn for the previous coding, because the model has not
    /// been updated yet. On failure, the combo goes back to the model's coding. On success, the old
    /// grid is saved, the new coding is stored, and the panel is redrawn for it.
    /// </summary>
    private void AttInfo_ComboSelChange(object sender, EditorNotifyEventArgs e)
    {
        if (!VerifyAttLevInfoUI(e.Row))
        {
            int lAttListIdx = _attListIndexInRowOrder[e.Row];
            var oAttListMemberAna = GetAttListMemberAna(lAttListIdx);
            AttributeCodingMethodToUI(e.Row, oAttListMemberAna.Coding);
            _levelInfoSpread.Focus();
        }
        else
        {
            UIToAttLevInfo(e.Row);
            LevInfoToUI(e.Row);
        }
    }

    /// <summary>
    /// Counts constrained attributes, not individual constraints. The summed-price attribute counts
    /// when it has any price constraint other than None, and any other attribute counts when at
    /// least one level-constraint string is non-empty. For example, [["",""],["","x"]] counts as 1,
    /// while an empty LevelConstraints counts as 0.
    /// </summary>
    private int GetNumConstraints()
    {
        int lNumConstrainedAtts = 0;
        for (int ii = 0; ii < _attListIndexInRowOrder.Count; ii++)
        {
            int lAttListIndex = _attListIndexInRowOrder[ii];
            var oAttListMemberAna = GetAttListMemberAna(lAttListIndex);

            if (lAttListIndex == _summedPricingAttListIndex)
            {
                if (oAttListMemberAna.PriceConstraint != AcbcPriceConstraint.None)
                    lNumConstrainedAtts += 1;
            }
            else
            {
                bool bAllBlank = oAttListMemberAna.LevelConstraints.All(v => v.All(x => x == ""));
                if (!bAllBlank)
                    lNumConstrainedAtts += 1;
            }
        }

        return lNumConstrainedAtts;
    }

    /// <summary>
    /// Delete, pressed outside edit mode, blanks every unlocked cell in the selected range, so
    /// level names stay but values are cleared. Both selection queries always run because of the
    /// non-short-circuit &amp;, and both must report a selection before anything is cleared.
    /// </summary>
    private void LevInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (!_levelInfoSpread.EditMode && e.KeyCode == System.Windows.Forms.Keys.Delete)
        {
            if (_levelInfoSheet.GetSelectedRows(out int startSelRow, out int selRowSpan) & _levelInfoSheet.GetSelectedColumns(out int startSelColumn, out int selColumnSpan))
            {
                for (int row = startSelRow; row < startSelRow + selRowSpan; row++)
                {
                    for (int col = startSelColumn; col < startSelColumn + selColumnSpan; col++)
                    {
                        var cell = _levelInfoSheet.Cells[row, col];
                        if (!cell.Locked)
                            cell.Value = "";
                    }
                }
                // Marks the key as handled so the grid's own Delete handling does not also run.
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// The Edit button and the status text are usable only while constraints are switched on.
    /// </summary>
    private void UseConstraintsCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
        _editConstraintsButton.Enabled = _useConstraintsCheckBox.Checked;
        _constraintsStatusLabel.Enabled = _useConstraintsCheckBox.Checked;
    }

    /// <summary>
    /// The dialog works on a clone of the model, and _analysisModel is replaced only when the
    /// dialog returns true, so a cancelled dialog leaves the current settings unchanged.
    /// </summary>
    private void EditConstraintsButton_Click(object sender, EventArgs e)
    {
        var dialog = new AcbcContraintsForm();
        dialog.Initialize(_lighthouseProject, _exercise, _analysisModel.Clone(), _attNamesInRowOrder, _attListIndexInRowOrder, _dataInfoDictionary);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) == true)
        {
            // Constraints are stored here, not the actual generator, so there is no need to modify the generator
            _analysisModel = dialog.AnalysisModel;
            UpdateConstraintStatus();
        }
    }

    private void UseInteractionsCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
        _editInteractionsButton.Enabled = _useInteractionsCheckBox.Checked;
        _interactionsStatusLabel.Enabled = _useInteractionsCheckBox.Checked;
    }

    /// <summary>
    /// The dialog receives the model's live Interactions collection rather than a copy, and the
    /// status text is refreshed whatever the dialog returns.
    /// </summary>
    private void EditInteractionsButton_Click(object sender, EventArgs e)
    {
        var dialog = new AcbcInteractionsForm();

        dialog.Initialize(_attNamesInRowOrder, _attListIndexInRowOrder, _analysisModel.AnalysisAttributeListManager.Interactions);

        LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true);

        UpdateInteractionStatus();
    }

    #endregion

    /// <summary>
    /// Disposes the designer's components container along with the control.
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
    /// Builds the control layout. The attribute grid and the settings group sit in one table; the
    /// level grid and the two missing-level rows sit in another. This method also hooks up every
    /// event handler. The unavailable value box starts at "0" with at most 9 characters, and
    /// AttInfoTabToUI later overwrites it with the model's value.
    /// </summary>
    private void InitializeComponent()
    {
        _levelInfoSpread = new FpSpread();
        _levelInfoSheet = new SheetView();
        _attributeInfoSpread = new FpSpread();
        _attributeInfoSheet = new SheetView();
        _missingLevelsComboBox = new System.Windows.Forms.ComboBox();
        _unavailableUtilityLabel = new System.Windows.Forms.Label();
        _missingLevelsLabel = new System.Windows.Forms.Label();
        _otherSettingsGroupBox = new System.Windows.Forms.GroupBox();
        _useConstraintsCheckBox = new System.Windows.Forms.CheckBox();
        _editConstraintsButton = new System.Windows.Forms.Button();
        _useInteractionsCheckBox = new System.Windows.Forms.CheckBox();
        _editInteractionsButton = new System.Windows.Forms.Button();
        _constraintsStatusLabel = new System.Windows.Forms.Label();
        _interactionsStatusLabel = new System.Windows.Forms.Label();
        _unavailableUtilityTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
        _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _attributeInfoGroupBox = new System.Windows.Forms.GroupBox();
        _levelInfoGroupBox = new System.Windows.Forms.GroupBox();
        _levelInfoTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _missingLevelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _unavailableUtilityTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        ((ISupportInitialize)_levelInfoSpread).BeginInit();
        ((ISupportInitialize)_levelInfoSheet).BeginInit();
        ((ISupportInitialize)_attributeInfoSpread).BeginInit();
        ((ISupportInitialize)_attributeInfoSheet).BeginInit();
        _otherSettingsGroupBox.SuspendLayout();
        _mainTableLayoutPanel.SuspendLayout();
        _attributeInfoGroupBox.SuspendLayout();
        _levelInfoGroupBox.SuspendLayout();
        _levelInfoTableLayoutPanel.SuspendLayout();
        _missingLevelsTableLayoutPanel.SuspendLayout();
        _unavailableUtilityTableLayoutPanel.SuspendLayout();
        SuspendLayout();
        //
        // _levelInfoSpread
        //
        _levelInfoSpread.AccessibleDescription = "";
        _levelInfoSpread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
        _levelInfoSpread.Dock = System.Windows.Forms.DockStyle.Fill;
        _levelInfoSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
        _levelInfoSpread.Location = new System.Drawing.Point(3, 3);
        _levelInfoSpread.Name = "_levelInfoSpread";
        _levelInfoSpread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
        _levelInfoSpread.Sheets.AddRange(new SheetView[] { _levelInfoSheet });
        _levelInfoSpread.Size = new System.Drawing.Size(462, 304);
        _levelInfoSpread.TabIndex = 0;
        _levelInfoSpread.TextTipPolicy = TextTipPolicy.Floating;
        _levelInfoSpread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
        _levelInfoSpread.KeyDown += new System.Windows.Forms.KeyEventHandler(LevInfo_KeyDown);
        //
        // _levelInfoSheet
        //
        _levelInfoSheet.Reset();
        _levelInfoSheet.SheetName = "Sheet1";
        //
        // _attributeInfoSpread
        //
        _attributeInfoSpread.AccessibleDescription = "";
        _attributeInfoSpread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
        _attributeInfoSpread.Dock = System.Windows.Forms.DockStyle.Fill;
        _attributeInfoSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
        _attributeInfoSpread.Location = new System.Drawing.Point(3, 16);
        _attributeInfoSpread.Name = "_attributeInfoSpread";
        _attributeInfoSpread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
        _attributeInfoSpread.Sheets.AddRange(new SheetView[] { _attributeInfoSheet });
        _attributeInfoSpread.Size = new System.Drawing.Size(308, 375);
        _attributeInfoSpread.TabIndex = 0;
        _attributeInfoSpread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
        _attributeInfoSpread.LeaveCell += new LeaveCellEventHandler(AttInfo_LeaveCell);
        _attributeInfoSpread.ComboSelChange += new EditorNotifyEventHandler(AttInfo_ComboSelChange);
        //
        // _attributeInfoSheet
        //
        _attributeInfoSheet.Reset();
        _attributeInfoSheet.SheetName = "Sheet1";
        //
        // _missingLevelsComboBox
        //
        _missingLevelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        _missingLevelsComboBox.DropDownWidth = 300;
        _missingLevelsComboBox.Location = new System.Drawing.Point(269, 3);
        _missingLevelsComboBox.Name = "_missingLevelsComboBox";
        _missingLevelsComboBox.Size = new System.Drawing.Size(190, 21);
        _missingLevelsComboBox.TabIndex = 1;
        //
        // _unavailableUtilityLabel
        //
        _unavailableUtilityLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        _unavailableUtilityLabel.AutoSize = true;
        _unavailableUtilityLabel.Location = new System.Drawing.Point(91, 6);
        _unavailableUtilityLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
        _unavailableUtilityLabel.Name = "_unavailableUtilityLabel";
        _unavailableUtilityLabel.Size = new System.Drawing.Size(272, 13);
        _unavailableUtilityLabel.TabIndex = 0;
        _unavailableUtilityLabel.Text = "\"Unavailable\" Part-Worth Value (shared for all attributes)";
        _unavailableUtilityLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // _missingLevelsLabel
        //
        _missingLevelsLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        _missingLevelsLabel.AutoSize = true;
        _missingLevelsLabel.Location = new System.Drawing.Point(187, 6);
        _missingLevelsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
        _missingLevelsLabel.Name = "_missingLevelsLabel";
        _missingLevelsLabel.Size = new System.Drawing.Size(76, 13);
        _missingLevelsLabel.TabIndex = 0;
        _missingLevelsLabel.Text = "Missing Levels";
        _missingLevelsLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // _otherSettingsGroupBox
        //
        _otherSettingsGroupBox.AutoSize = true;
        _mainTableLayoutPanel.SetColumnSpan(_otherSettingsGroupBox, 2);
        _otherSettingsGroupBox.Controls.Add(_useConstraintsCheckBox);
        _otherSettingsGroupBox.Controls.Add(_editConstraintsButton);
        _otherSettingsGroupBox.Controls.Add(_useInteractionsCheckBox);
        _otherSettingsGroupBox.Controls.Add(_editInteractionsButton);
        _otherSettingsGroupBox.Controls.Add(_constraintsStatusLabel);
        _otherSettingsGroupBox.Controls.Add(_interactionsStatusLabel);
        _otherSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _otherSettingsGroupBox.Location = new System.Drawing.Point(3, 403);
        _otherSettingsGroupBox.Name = "_otherSettingsGroupBox";
        _otherSettingsGroupBox.Size = new System.Drawing.Size(794, 94);
        _otherSettingsGroupBox.TabIndex = 2;
        _otherSettingsGroupBox.TabStop = false;
        _otherSettingsGroupBox.Text = "Other Attribute Settings";
        //
        // _useConstraintsCheckBox
        //
        _useConstraintsCheckBox.AutoSize = true;
        _useConstraintsCheckBox.Location = new System.Drawing.Point(19, 24);
        _useConstraintsCheckBox.Name = "_useConstraintsCheckBox";
        _useConstraintsCheckBox.Size = new System.Drawing.Size(100, 17);
        _useConstraintsCheckBox.TabIndex = 0;
        _useConstraintsCheckBox.Text = "Use Constraints";
        _useConstraintsCheckBox.UseVisualStyleBackColor = false;
        _useConstraintsCheckBox.CheckStateChanged += new EventHandler(UseConstraintsCheckBox_CheckStateChanged);
        //
        // _editConstraintsButton
        //
        _editConstraintsButton.Location = new System.Drawing.Point(128, 19);
        _editConstraintsButton.Name = "_editConstraintsButton";
        _editConstraintsButton.Size = new System.Drawing.Size(81, 25);
        _editConstraintsButton.TabIndex = 1;
        _editConstraintsButton.Text = "Edit...";
        _editConstraintsButton.UseVisualStyleBackColor = true;
        _editConstraintsButton.Click += new EventHandler(EditConstraintsButton_Click);
        //
        // _useInteractionsCheckBox
        //
        _useInteractionsCheckBox.AutoSize = true;
        _useInteractionsCheckBox.Location = new System.Drawing.Point(19, 55);
        _useInteractionsCheckBox.Name = "_useInteractionsCheckBox";
        _useInteractionsCheckBox.Size = new System.Drawing.Size(103, 17);
        _useInteractionsCheckBox.TabIndex = 3;
        _useInteractionsCheckBox.Text = "Use Interactions";
        _useInteractionsCheckBox.UseVisualStyleBackColor = false;
        _useInteractionsCheckBox.CheckStateChanged += new EventHandler(UseInteractionsCheckBox_CheckStateChanged);
        //
        // _editInteractionsButton
        //
        _editInteractionsButton.Location = new System.Drawing.Point(128, 50);
        _editInteractionsButton.Name = "_editInteractionsButton";
        _editInteractionsButton.Size = new System.Drawing.Size(81, 25);
        _editInteractionsButton.TabIndex = 4;
        _editInteractionsButton.Text = "Edit...";
        _editInteractionsButton.UseVisualStyleBackColor = true;
        _editInteractionsButton.Click += new EventHandler(EditInteractionsButton_Click);
        //
        // _constraintsStatusLabel
        //
        _constraintsStatusLabel.AutoSize = true;
        _constraintsStatusLabel.Location = new System.Drawing.Point(215, 25);
        _constraintsStatusLabel.Name = "_constraintsStatusLabel";
        _constraintsStatusLabel.Size = new System.Drawing.Size(37, 13);
        _constraintsStatusLabel.TabIndex = 2;
        _constraintsStatusLabel.Text = "Status";
        //
        // _interactionsStatusLabel
        //
        _interactionsStatusLabel.AutoSize = true;
        _interactionsStatusLabel.Location = new System.Drawing.Point(215, 56);
        _interactionsStatusLabel.Name = "_interactionsStatusLabel";
        _interactionsStatusLabel.Size = new System.Drawing.Size(37, 13);
        _interactionsStatusLabel.TabIndex = 5;
        _interactionsStatusLabel.Text = "Status";
        //
        // _unavailableUtilityTextBox
        //
        _unavailableUtilityTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        _unavailableUtilityTextBox.Location = new System.Drawing.Point(369, 3);
        _unavailableUtilityTextBox.MaxLength = 9;
        _unavailableUtilityTextBox.Name = "_unavailableUtilityTextBox";
        _unavailableUtilityTextBox.Size = new System.Drawing.Size(90, 20);
        _unavailableUtilityTextBox.TabIndex = 1;
        _unavailableUtilityTextBox.Text = "0";
        _unavailableUtilityTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        //
        // _mainTableLayoutPanel
        //
        _mainTableLayoutPanel.ColumnCount = 2;
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
        _mainTableLayoutPanel.Controls.Add(_otherSettingsGroupBox, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_attributeInfoGroupBox, 0, 0);
        _mainTableLayoutPanel.Controls.Add(_levelInfoGroupBox, 1, 0);
        _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.RowCount = 2;
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.Size = new System.Drawing.Size(800, 500);
        _mainTableLayoutPanel.TabIndex = 0;
        //
        // _attributeInfoGroupBox
        //
        _attributeInfoGroupBox.AutoSize = true;
        _attributeInfoGroupBox.Controls.Add(_attributeInfoSpread);
        _attributeInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _attributeInfoGroupBox.Location = new System.Drawing.Point(3, 3);
        _attributeInfoGroupBox.Name = "_attributeInfoGroupBox";
        _attributeInfoGroupBox.Size = new System.Drawing.Size(314, 394);
        _attributeInfoGroupBox.TabIndex = 0;
        _attributeInfoGroupBox.TabStop = false;
        _attributeInfoGroupBox.Text = "Attribute Information";
        //
        // _levelInfoGroupBox
        //
        _levelInfoGroupBox.AutoSize = true;
        _levelInfoGroupBox.Controls.Add(_levelInfoTableLayoutPanel);
        _levelInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _levelInfoGroupBox.Location = new System.Drawing.Point(323, 3);
        _levelInfoGroupBox.Name = "_levelInfoGroupBox";
        _levelInfoGroupBox.Size = new System.Drawing.Size(474, 394);
        _levelInfoGroupBox.TabIndex = 1;
        _levelInfoGroupBox.TabStop = false;
        _levelInfoGroupBox.Text = "Level Information";
        //
        // _levelInfoTableLayoutPanel
        //
        _levelInfoTableLayoutPanel.ColumnCount = 1;
        _levelInfoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _levelInfoTableLayoutPanel.Controls.Add(_levelInfoSpread, 0, 0);
        _levelInfoTableLayoutPanel.Controls.Add(_missingLevelsTableLayoutPanel, 0, 1);
        _levelInfoTableLayoutPanel.Controls.Add(_unavailableUtilityTableLayoutPanel, 0, 2);
        _levelInfoTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _levelInfoTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
        _levelInfoTableLayoutPanel.Name = "_levelInfoTableLayoutPanel";
        _levelInfoTableLayoutPanel.RowCount = 3;
        _levelInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _levelInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _levelInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _levelInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _levelInfoTableLayoutPanel.Size = new System.Drawing.Size(468, 375);
        _levelInfoTableLayoutPanel.TabIndex = 0;
        //
        // _missingLevelsTableLayoutPanel
        //
        _missingLevelsTableLayoutPanel.AutoSize = true;
        _missingLevelsTableLayoutPanel.ColumnCount = 2;
        _missingLevelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _missingLevelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _missingLevelsTableLayoutPanel.Controls.Add(_missingLevelsComboBox, 1, 0);
        _missingLevelsTableLayoutPanel.Controls.Add(_missingLevelsLabel, 0, 0);
        _missingLevelsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _missingLevelsTableLayoutPanel.Location = new System.Drawing.Point(3, 313);
        _missingLevelsTableLayoutPanel.Name = "_missingLevelsTableLayoutPanel";
        _missingLevelsTableLayoutPanel.RowCount = 1;
        _missingLevelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _missingLevelsTableLayoutPanel.Size = new System.Drawing.Size(462, 27);
        _missingLevelsTableLayoutPanel.TabIndex = 1;
        //
        // _unavailableUtilityTableLayoutPanel
        //
        _unavailableUtilityTableLayoutPanel.AutoSize = true;
        _unavailableUtilityTableLayoutPanel.ColumnCount = 2;
        _unavailableUtilityTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _unavailableUtilityTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _unavailableUtilityTableLayoutPanel.Controls.Add(_unavailableUtilityTextBox, 1, 0);
        _unavailableUtilityTableLayoutPanel.Controls.Add(_unavailableUtilityLabel, 0, 0);
        _unavailableUtilityTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _unavailableUtilityTableLayoutPanel.Location = new System.Drawing.Point(3, 346);
        _unavailableUtilityTableLayoutPanel.Name = "_unavailableUtilityTableLayoutPanel";
        _unavailableUtilityTableLayoutPanel.RowCount = 1;
        _unavailableUtilityTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _unavailableUtilityTableLayoutPanel.Size = new System.Drawing.Size(462, 26);
        _unavailableUtilityTableLayoutPanel.TabIndex = 2;
        //
        // AcbcAttributeModelView
        //
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        Controls.Add(_mainTableLayoutPanel);
        Name = "AcbcAttributeModelView";
        Size = new System.Drawing.Size(800, 500);
        ((ISupportInitialize)_levelInfoSpread).EndInit();
        ((ISupportInitialize)_levelInfoSheet).EndInit();
        ((ISupportInitialize)_attributeInfoSpread).EndInit();
        ((ISupportInitialize)_attributeInfoSheet).EndInit();
        _otherSettingsGroupBox.ResumeLayout(false);
        _otherSettingsGroupBox.PerformLayout();
        _mainTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.PerformLayout();
        _attributeInfoGroupBox.ResumeLayout(false);
        _levelInfoGroupBox.ResumeLayout(false);
        _levelInfoTableLayoutPanel.ResumeLayout(false);
        _levelInfoTableLayoutPanel.PerformLayout();
        _missingLevelsTableLayoutPanel.ResumeLayout(false);
        _missingLevelsTableLayoutPanel.PerformLayout();
        _unavailableUtilityTableLayoutPanel.ResumeLayout(false);
        _unavailableUtilityTableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}
