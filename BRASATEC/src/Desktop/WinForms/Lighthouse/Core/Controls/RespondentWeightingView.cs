/*
 * Lets the user either pick an existing respondent weight or define a new one by category, and
 * shows the result in a two-column grid. In variable mode, the weight-variable list holds numeric
 * project columns filtered by question category. Choosing one fills the grid with read-only values
 * per respondent or, for a stored categorical weight, with its editable category values. In
 * categories mode, the user picks a category source and a new name, then types one weight per
 * category. Initialize must run first: it fills both lists and sets the respondent-number column
 * and initial selection while _ignoreEvents holds the handlers back, then builds the grid once.
 * Verify checks the input, and WeightField, SegmentVariable and ChosenCategory read the outcome
 * back from the controls and the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using static BRASATEC.ZaldeVia.Classes.ExportSymbol;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    /// <summary>
    /// State from Initialize (project, data info, used names, respondent-number column) is shared
    /// by the handlers. Each handler that replaces the grid's data source follows it with the
    /// resize handler, so the column widths match the new columns.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [ExcludeFromCodeCoverage]
    public class RespondentWeightingView : UserControl {
        // ----
        // fields
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Respondent-number column passed to Initialize. While it is null, the weight-variable
        /// handler returns without building anything, so the constructor's empty table stays in
        /// place.
        /// </summary>
        private DataColumn _respondentNumberDataColumn;
        /// <summary>
        /// Maps column names to their data info. It is used to find a column's owner and to tell
        /// whether a chosen variable is a stored categorical weight.
        /// </summary>
        private Dictionary<string, DataInfo> _dataInfoDictionary;
        /// <summary>
        /// Set of existing names, seeded from the data info keys. It is used both to mangle the
        /// default new-weight name and to reject a taken name in Verify.
        /// </summary>
        private HashSet<string> _usedNames;
        /// <summary>
        /// While true, both combo handlers return at once. Initialize and the WeightField setter
        /// raise it so that changing selections from code does not rebuild the grid mid-way.
        /// </summary>
        private bool _ignoreEvents;

        // ----
        // constructors
        public RespondentWeightingView() {
            // The controls and their handlers exist only after this call, so the grid setup below
            // must follow it.
            this.InitializeComponent();
            // F2 starts editing and Enter moves down a row, both when the grid has focus and when
            // a child editor has it.
            this._weightsSpread.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
            var inputMap1 = this._weightsSpread.GetInputMap(InputMapMode.WhenFocused);
            inputMap1.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            inputMap1.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            var inputMap2 = this._weightsSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            inputMap2.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            inputMap2.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            // Start with a two-column table so that UpdateTable can read Columns[1] before
            // Initialize runs.
            var oEmptyTable = new DataTable();
            oEmptyTable.Columns.Add("Category", typeof(string));
            oEmptyTable.Columns.Add("Weight", typeof(double));
            this._weightsSpread_Sheet.DataSource = oEmptyTable;
            // The empty table's Weight column is not read-only, so UpdateTable leaves that column
            // unshaded and gives it the numeric cell type.
            this.UpdateTable();
        }

        // ----
        // properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn WeightField {
            // In categories mode no existing column is chosen, so a detached column is made from
            // the name box instead.
            get {
                if (this._weightByVariableRadioButton.Checked) {
                    // Index 0 is the "<None>" string and -1 means nothing is selected, so only
                    // indices from 1 up name a real column.
                    if (this._weightVariablesComboBox.SelectedIndex > 0) {
                        return (this._weightVariablesComboBox.SelectedItem as ComboBoxDataColumn).Column;
                    }
                    return null;
                }
                // The returned column is new and not attached to any table; its name is the
                // trimmed text.
                return new DataColumn(this._newWeightNameTextBox.Text.Trim(), typeof(double));
            }
            set {
                // Save and restore the caller's flag so that, when Initialize calls this setter
                // with events suppressed, they stay suppressed until Initialize finishes.
                bool bIgnore = this._ignoreEvents;
                this._ignoreEvents = true;
                // Setting a weight always switches to variable mode. If that changes the check
                // state, the radio handler runs RefreshUI and resets the category Tag, but its
                // grid rebuild is skipped while _ignoreEvents is set.
                this._weightByVariableRadioButton.Checked = true;
                // Example: with items "<None>", A and B, a value named B is at position 1 among
                // the columns and is selected at combo index 2. A null value selects "<None>".
                if (value == null) {
                    this._weightVariablesComboBox.SelectedIndex = 0;
                } else {
                    // Add 1 because index 0 holds the "<None>" string. OfType skips that string,
                    // so positions among ComboBoxDataColumn items are one lower than combo
                    // indices.
                    this._weightVariablesComboBox.SelectedIndex = this._weightVariablesComboBox.Items.OfType<ComboBoxDataColumn>().IndexOf(
                        c => c.Column.ColumnName == value.ColumnName) + 1;
                }
                this._ignoreEvents = false;
                this._ignoreEvents = bIgnore;
                // Rebuild the grid for the new selection. This returns early while _ignoreEvents
                // is set, and Initialize then triggers it once itself.
                this.WeightVariablesComboBox_SelectedIndexChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Returns the weight variable to save. In variable mode that is the chosen stored
        /// categorical weight, with its categories updated from the grid, and null for any other
        /// choice. In categories mode it is a new weight segment variable built from the name box
        /// and the grid rows.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SegmentVariable SegmentVariable {
            get {
                SegmentVariable oNewBeingWeightVar = null;
                if (this._weightByVariableRadioButton.Checked) {
                    // Nothing chosen, or "<None>", means there is no categorical weight to return.
                    if (this._weightVariablesComboBox.SelectedIndex <= 0) {
                        return null;
                    }
                    var oSelectedItem = (ComboBoxDataColumn) this._weightVariablesComboBox.SelectedItem;
                    // Items without value labels are plain per-respondent variables, which have no
                    // categories to write back.
                    if (oSelectedItem.ValueLabels == null) {
                        return null;
                    }
                    // A column missing from the dictionary, or one whose owner is not a segment
                    // variable, skips this block and reaches the final return with the variable
                    // still null.
                    if (this._dataInfoDictionary != null && this._dataInfoDictionary.TryGetValue(oSelectedItem.Column.ColumnName, out DataInfo oInfo)) {
                        if (oInfo.Owner != null && (oInfo.Owner.Category == global::LighthouseStudio.Core.Abstractions.DataCategory.SegmentVariable)) {
                            oNewBeingWeightVar = (SegmentVariable) oInfo.Owner;
                            // A segment variable that is not flagged as a weight gives null, even
                            // though it has labels.
                            if (oNewBeingWeightVar.IsWeight) {
                                // Grid rows are written back into Categories by index, in place on
                                // the owner object. Row i must therefore line up with
                                // Categories[i], as it does when the table came from
                                // PrepareCategoricalTable for this variable.
                                for (int i = 0; i < this._weightsSpread_Sheet.RowCount; i++) {
                                    oNewBeingWeightVar.Categories[i] = new KeyValuePair<string, ValueType>(oNewBeingWeightVar.Categories[i].Key,
                                        this._weightsSpread_Sheet.GetCellValue(i, 1).ToDouble());
                                }
                                return oNewBeingWeightVar;
                            }
                            return null;
                        }
                    }
                } else {
                    // Rows in this mode come only from the categories handler, which also stores
                    // the applied index in the Tag that ChosenCategory reads.
                    var vaoLabels = this.ChosenCategory.ValueLabels;
                    // The new variable is double-typed, flagged as a weight and named by the
                    // trimmed text box. It starts with no categories until the loop below adds one
                    // per grid row.
                    oNewBeingWeightVar = new SegmentVariable {
                        DataType = typeof(double),
                        Name = this._newWeightNameTextBox.Text.Trim(),
                        IsWeight = true
                    };
                    // Row i takes its label from ValueLabels[i] of the chosen source. This holds
                    // because the grid was built from those labels in the same order.
                    for (int i = 0; i < this._weightsSpread_Sheet.RowCount; i++) {
                        oNewBeingWeightVar.Categories.Add(new KeyValuePair<string, ValueType>(vaoLabels[i].Label,
                            this._weightsSpread_Sheet.GetCellValue(i, 1).ToDouble()));
                    }
                }
                // Categories mode reaches this with the new variable. Variable mode reaches it
                // with null when no segment-variable owner was found.
                return oNewBeingWeightVar;
            }
        }
        /// <summary>
        /// Returns the category source item last applied in categories mode, and null in variable
        /// mode.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComboBoxDataColumn ChosenCategory {
            get {
                if (this._weightByVariableRadioButton.Checked) {
                    return null;
                }
                // Tag, not SelectedIndex, holds the category source in use, because the handler
                // resets SelectedIndex to -1 after each pick. Initialize and the mode switch set
                // Tag to -1.
                int nVariableIndex = (int) this._categoriesComboBox.Tag;
                return (ComboBoxDataColumn) this._categoriesComboBox.Items[nVariableIndex];
            }
        }

        // ----
        // methods
        public void Initialize(ILighthouseProject lighthouseProject, DataColumn oRespNum, DataColumn oWeight, List<DataColumn> oDataColumns, Dictionary<string, DataInfo> oDataInfo) {
            // ----
            void AddGridItem(DataInfo oInfo) {
                // Adds one grid-question column. Numeric, constant-sum and ranking variables
                // become plain weight items, and radio or combo select variables become items in
                // both lists, with value labels. Other variable types add nothing.
                var oGrid = (GridQuestion) oInfo.Owner;
                // The column belongs to one grid variable, numbered after _r in its name when the
                // variables are rows and after _c when they are columns; only that variable is
                // listed.
                var oVariableMatch = Regex.Match(oInfo.DBInfo.ColumnName.Substring(oGrid.Name.Length),
                    (oGrid.VariableDir == GridQuestionVariableDirection.Rows ? "_r" : "_c") + @"(\d+)");
                // The loop visits every variable but acts only on the one whose 1-based number
                // matched. Example: grid "Q5" and column "Q5_r3" leave "_r3", the regex captures
                // 3, and only Variables[2] is handled.
                for (int i = 0; i < oGrid.Variables.Count; i++) {
                    // With no match, every index is skipped and the column is not listed at all.
                    if (!oVariableMatch.Success || int.Parse(oVariableMatch.Groups[1].Value) != i + 1) {
                        continue;
                    }
                    var oVariableType = oGrid.Variables[i].VariableType;
                    switch (oVariableType) {
                    case GridVariableInputType.Numeric:
                    case GridVariableInputType.CONSTANT_SUM:
                    case GridVariableInputType.Ranking: {
                        // Offered as a plain weight with no value labels, so this column never
                        // becomes a category source.
                        var oColumn1 = new ComboBoxDataColumn(oInfo.DBInfo);
                        this._weightVariablesComboBox.Items.Add(oColumn1);
                        break;
                    }
                    case GridVariableInputType.Select: {
                        var oSelect = (GridVariableSelect) oGrid.Variables[i];
                        PredefinedList oAnswersList;
                        PredefinedList oOtherList;
                        // In row direction the row list supplies the answers and the column list
                        // is the other list. Column direction swaps the two.
                        if (oGrid.VariableDir == GridQuestionVariableDirection.Rows) {
                            oAnswersList = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(oGrid.RowListName);
                            oOtherList = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(oGrid.ColListName);
                        } else {
                            oAnswersList = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(oGrid.ColListName);
                            oOtherList = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(oGrid.RowListName);
                        }
                        // With no other list, the count passed on is 0.
                        int nOtherCount = oOtherList == null ? 0 : oOtherList.Count;
                        // Only radio and combo select variables are listed. Other select types add
                        // nothing.
                        switch (oSelect.SelectType) {
                        case SelectQuestionInputType.RADIO:
                        case SelectQuestionInputType.COMBO:
                            var oSymList = new List<UploadSymbol>();
                            // oSymList is handed in to be filled, and the lines below read its
                            // first entry.
                            oSelect.LoadUploadSymbols(this._lighthouseProject, null, oSymList, SymbolUsageContext.Export, oGrid, i,
                                oAnswersList, oOtherList, nOtherCount, "");
                            var oColumn2 = new ComboBoxDataColumn(oInfo.DBInfo);
                            this._weightVariablesComboBox.Items.Add(oColumn2);
                            // Value labels come from the first upload symbol only.
                            oColumn2.ValueLabels = oSymList[0].ToValueLabels(new EmptyCreateExportSymbols(), null, oSymList[0].ToExportSymbolArgs);
                            // The same item object sits in both lists, so the value labels set
                            // once serve both.
                            this._categoriesComboBox.Items.Add(oColumn2);
                            break;
                        }
                        break;
                    }
                    }
                }
            }
            // ----
            this._lighthouseProject = lighthouseProject;
            // Suppress the selection handlers while both lists are refilled. Without this, each
            // Items change could rebuild the grid from half-filled lists.
            this._ignoreEvents = true;
            this._dataInfoDictionary = oDataInfo;
            // Compare names case-insensitively, so "weight" collides with an existing "Weight".
            this._usedNames = new HashSet<string>(this._dataInfoDictionary.Keys, StringComparer.OrdinalIgnoreCase);
            var oValidNumericTypes = new HashSet<Type> { typeof(int), typeof(long), typeof(double), typeof(float) };
            //----
            this._weightVariablesComboBox.BeginUpdate();
            // Index 0 is always the "<None>" string. The WeightField setter, the handlers and
            // Verify rely on real columns starting at index 1.
            this._weightVariablesComboBox.Items.Clear();
            this._weightVariablesComboBox.Items.Add("<None>");
            //----
            this._categoriesComboBox.BeginUpdate();
            // The categories list has no placeholder, so its indices match the Tag values stored
            // by the categories handler.
            this._categoriesComboBox.Items.Clear();
            var oComparer = new NaturalStringComparer();
            // Natural ordering lists Q2 before Q10.
            foreach (var oColumn in oDataColumns.OrderBy(c => c.ColumnName, oComparer)) {
                // Only int, long, double and float columns are offered, in either list. A
                // categorical column of any other type never appears.
                if (!oValidNumericTypes.Contains(oColumn.DataType)) {
                    continue;
                }
                // Columns with an owner are routed by the owner's category, and categories not
                // named in the switch add nothing.
                if (oDataInfo.TryGetValue(oColumn.ColumnName, out DataInfo oInfo) && oInfo.Owner != null) {
                    switch (oInfo.Owner.Category) {
                    // Text, MaxDiff, ACBC and constructed-list columns are never offered, even
                    // when numeric.
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatText:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatTextArea:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.MaxDiff:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.MaxDiffSystem:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcByo:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcScreening:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcMustHave:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcUnacceptable:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcChoiceTask:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcCalibration:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.AcbcSystem:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.ConstructedList: {
                        break;
                    }
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.SegmentVariable: {
                        var oSegVar = (SegmentVariable) oInfo.Owner;
                        var oNewItem = new ComboBoxDataColumn(oColumn);
                        // A segment variable that is already a weight is offered only as a weight,
                        // carrying its stored category values. It is not offered as a category
                        // source.
                        if (oSegVar.IsWeight) {
                            // Each stored pair becomes a label with its key as the text and its
                            // stored value as the value. PrepareCategoricalTable shows these
                            // values when the weight is edited.
                            oNewItem.ValueLabels = oSegVar.Categories.Select(pair => new ValueLabel { Label = pair.Key, Value = pair.Value }).ToList();
                        } else {
                            oNewItem.ValueLabels = oInfo.Owner.GetValueLabels(this._lighthouseProject, oColumn.ColumnName);
                            this._categoriesComboBox.Items.Add(oNewItem);
                        }
                        // Both kinds of segment variable are offered as weights.
                        this._weightVariablesComboBox.Items.Add(oNewItem);
                        break;
                    }
                    // Quota columns are offered in both lists, with their value labels.
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.Quota: {
                        var oNewItem = new ComboBoxDataColumn(oColumn) {
                            ValueLabels = oInfo.Owner.GetValueLabels(this._lighthouseProject, oColumn.ColumnName)
                        };
                        this._weightVariablesComboBox.Items.Add(oNewItem);
                        this._categoriesComboBox.Items.Add(oNewItem);
                        break;
                    }
                    // Select questions are offered only as radio or combo. Other select types add
                    // nothing.
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.Select: {
                        var oSel = (SelectQuestion) oInfo.Owner;
                        switch (oSel.SelectType) {
                        case SelectQuestionInputType.RADIO:
                        case SelectQuestionInputType.COMBO: {
                            var oNewItem = new ComboBoxDataColumn(oColumn) {
                                ValueLabels = oInfo.Owner.GetValueLabels(this._lighthouseProject, oColumn.ColumnName)
                            };
                            this._weightVariablesComboBox.Items.Add(oNewItem);
                            this._categoriesComboBox.Items.Add(oNewItem);
                            break;
                        }
                        }
                        break;
                    }
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.SemanticDifferential: {
                        var oSemDiff = (SemanticDiffQuestion) oInfo.Owner;
                        var oNewItem = new ComboBoxDataColumn(oColumn);
                        this._weightVariablesComboBox.Items.Add(oNewItem);
                        // A semantic differential with custom scale values can still be chosen as
                        // a weight, but it gets no value labels and is not offered as a category
                        // source.
                        if (!oSemDiff.CustomScalePointValues) {
                            oNewItem.ValueLabels = oInfo.Owner.GetValueLabels(this._lighthouseProject, oColumn.ColumnName);
                            this._categoriesComboBox.Items.Add(oNewItem);
                        }
                        break;
                    }
                    // Grid columns are filtered per variable, so only the matching grid variable's
                    // type decides whether the column is listed.
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.Grid: {
                        AddGridItem(oInfo);
                        break;
                    }
                    // These numeric categories become plain per-respondent weights without value
                    // labels, so they never serve as category sources.
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.Numeric:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatNumeric:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.Ranking:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.ConstantSum: {
                        var oColumn2 = new ComboBoxDataColumn(oColumn);
                        this._weightVariablesComboBox.Items.Add(oColumn2);
                        break;
                    }
                    // these can take on certain 'Sawtooth Standard' returns (REFUSED, etc.); where default is valid
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatComboBox:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatHidden:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.FreeFormatRadio:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.LinkVariable:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.RespondentIdentifier:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.MergedField:
                    case global::LighthouseStudio.Core.Abstractions.DataCategory.MergedVariable: {
                        // These categories are offered as weights only when their legacy type is
                        // Integer or Numeric.
                        switch (oInfo.DataType) {
                        case LegacyDataType.Integer:
                        case LegacyDataType.Numeric: {
                            var oColumn2 = new ComboBoxDataColumn(oColumn);
                            this._weightVariablesComboBox.Items.Add(oColumn2);
                            break;
                        }
                        }
                        break;
                    }
                    }
                } else {
                    // A numeric column with no data info, or without an owner, is listed as a
                    // plain weight variable.
                    this._weightVariablesComboBox.Items.Add(new ComboBoxDataColumn(oColumn));
                }
            }
            // Each EndUpdate pairs with a BeginUpdate above, so each list repaints once after it
            // is refilled.
            this._weightVariablesComboBox.EndUpdate();
            this._categoriesComboBox.EndUpdate();
            // -1 marks that no category source has been applied yet.
            this._categoriesComboBox.Tag = -1;
            // With _ignoreEvents still set, clearing the selection does not reach the categories
            // handler's work.
            this._categoriesComboBox.SelectedIndex = -1;
            // Must be set before the final handler call below, which does nothing while this
            // column is null.
            this._respondentNumberDataColumn = oRespNum;
            // Selects the given weight, or "<None>" for null. The setter's own handler call
            // returns early because events are still suppressed.
            this.WeightField = oWeight;
            // The default name is derived from "NewWeight" so that it avoids every name in the
            // data info dictionary.
            this._newWeightNameTextBox.Text = ProjectExtensions.MangleName("NewWeight", this._usedNames);
            // Variable mode is the starting mode whatever weight was passed.
            this._weightByVariableRadioButton.Checked = true;
            this._ignoreEvents = false;
            // Build the grid once, now that both lists and the selection are final.
            this.WeightVariablesComboBox_SelectedIndexChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Returns false after showing a message and moving focus to the control at fault. In
        /// variable mode, only a stored categorical weight's values are checked. Categories mode
        /// needs at least one row, a number in each row and a valid, unused name.
        /// </summary>
        public bool Verify() {
            // ----
            bool VerifyWeightValues() {
                if (this._weightByVariableRadioButton.Checked) {
                    //user chose a variable to act as the weight
                    if (this._weightVariablesComboBox.SelectedIndex < 1) {
                        // Nothing chosen, or "<None>", passes. WeightField then gives null.
                        return true;
                    }
                    var oSelectedItem = (ComboBoxDataColumn) this._weightVariablesComboBox.SelectedItem;
                    if (oSelectedItem.ValueLabels == null) {
                        return true;
                    }
                    DataColumn oData = oSelectedItem.Column;
                    var bCategoricalWeight = false;
                    // This is the same owner test the weight-variable handler uses, so the check
                    // covers exactly the grids that handler built with PrepareCategoricalTable.
                    if (this._dataInfoDictionary.TryGetValue(oData.ColumnName, out DataInfo oInfo)) {
                        if (oInfo != null) {
                            if (oInfo.Owner.Category == global::LighthouseStudio.Core.Abstractions.DataCategory.SegmentVariable) {
                                bCategoricalWeight = ((SegmentVariable) oInfo.Owner).IsWeight;
                            }
                        }
                    }
                    // Only stored categorical weights have editable values. Per-respondent values
                    // are not checked here.
                    if (!bCategoricalWeight) {
                        return true;
                    }
                } else {
                    //user entered values for categories to create weights
                    if (this._weightsSpread_Sheet.RowCount == 0) {
                        ((IUserInteraction) LighthouseApplicationSingleton.Instance.DialogService).Present("Please choose categories to assign weights.",
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                        // Focus moves to the source list so the user can pick categories.
                        this._categoriesComboBox.Focus();
                        return false;
                    }
                }
                // Every row must hold a number. The cell regex alone lets blanks through.
                for (int i = 0; i < this._weightsSpread_Sheet.Rows.Count; i++) {
                    if (!NumericHelpers.IsDouble(this._weightsSpread_Sheet.GetCellValue(i, 1))) {
                        ((IUserInteraction) LighthouseApplicationSingleton.Instance.DialogService).Present("Value not specified.",
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                        // Selects the first failing weight cell and scrolls it into view before
                        // returning.
                        this._weightsSpread_Sheet.ActiveRowIndex = i;
                        this._weightsSpread_Sheet.ActiveColumnIndex = 1;
                        this._weightsSpread.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                        return false;
                    }
                }
                return true;
            }
            // ----
            bool VerifyWeightName() {
                // The trimmed text is checked as a question name, and the message produced on
                // failure is shown as is.
                if (!this._lighthouseProject.NameManager.Validate(this._newWeightNameTextBox.Text.Trim(), NameType.Question,
                        out string sErrorMessage, false)) {
                    ((IUserInteraction) LighthouseApplicationSingleton.Instance.DialogService).Present(sErrorMessage, "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Information, null);
                    this._newWeightNameTextBox.Focus();
                    return false;
                }
                // The set ignores case, so "newweight" is rejected when "NewWeight" exists.
                if (this._usedNames.Contains(this._newWeightNameTextBox.Text.Trim())) {
                    ((IUserInteraction) LighthouseApplicationSingleton.Instance.DialogService).Present("The name is already in use by another variable.",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                    this._newWeightNameTextBox.Focus();
                    return false;
                }
                return true;
            }
            // ----
            bool bVerified = VerifyWeightValues();
            // The new name is checked only in categories mode, and only after the values pass, so
            // at most one message is shown.
            return this._weightByVariableRadioButton.Checked ? bVerified : bVerified && VerifyWeightName();
        }

        // ----
        // [Respondent Weighting view] MAIN Control Events
        private void RespondentWeightingView_Resize(object a, EventArgs e) {
            // Split the width evenly between the two columns, leaving room for the scrollbar and a
            // margin. Example: 500 wide with a 17-pixel scrollbar gives (500-17-10)>>1 = 236 each.
            int n = ((this.Width - SystemInformation.VerticalScrollBarWidth - 10) >> 1);
            // Below this the control is too narrow to size columns usefully, so the widths are
            // left unchanged.
            if (n > 10) {
                this._weightsSpread_Sheet.Columns[0].Width = n;
                this._weightsSpread_Sheet.Columns[1].Width = n;
            }
        }

        // ----
        // [Respondent Weighting view] red-Buttons
        private void WeightByVariableRadioButton_CheckedChanged(object a, EventArgs e) {
            // Fires both when this radio is checked and when it is unchecked, so it also runs when
            // the user switches to categories mode.
            this.RefreshUI();
            // Switching mode forgets any category source that was applied.
            this._categoriesComboBox.Tag = -1;
            // Rebuilds the grid from the current weight-variable selection. During Initialize it
            // returns early while _ignoreEvents is set.
            this.WeightVariablesComboBox_SelectedIndexChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Rebuilds the grid for the chosen weight variable. Index -1 or 0 gives an empty, disabled
        /// grid. A stored categorical weight gives its editable category table, and any other
        /// variable gives a read-only table of respondent number and value. Returns early while
        /// events are suppressed, in design mode, or before Initialize has set the
        /// respondent-number column.
        /// </summary>
        private void WeightVariablesComboBox_SelectedIndexChanged(object a, EventArgs e) {
            // ----
            DataTable PrepareWeightTable(ComboBoxDataColumn oSelectedItem) {
                // Reads every respondent from the project and adds one row per respondent, in the
                // order they are returned, keyed by respondent number.
                DataColumn oData = oSelectedItem.Column;
                var oTable = new DataTable();
                // When the respondent number itself is chosen as the weight, both grid columns
                // show the same number for each respondent.
                if (oData.ColumnName == this._respondentNumberDataColumn.ColumnName) {
                    oTable.Columns.Add(this._respondentNumberDataColumn.ColumnName, this._respondentNumberDataColumn.DataType);
                    oTable.Columns.Add("Weight", this._respondentNumberDataColumn.DataType);
                    foreach (ZaldeVia.Data.RespondentRecord r in this._lighthouseProject.DataManager.GetRespondents()) {
                        object n = r[this._respondentNumberDataColumn.ColumnName];
                        oTable.Rows.Add(new[] { n, n });
                    }
                    // Per-respondent values are display only; only categorical weights are
                    // editable.
                    oTable.Columns[0].ReadOnly = true;
                    oTable.Columns[1].ReadOnly = true;
                } else {
                    oTable.Columns.Add(this._respondentNumberDataColumn.Clone());
                    oTable.Columns.Add(oData.Clone());
                    // The weight column is based on the chosen column, then renamed Weight in both
                    // name and caption for display.
                    oTable.Columns[1].ColumnName = "Weight";
                    oTable.Columns[1].Caption = "Weight";
                    foreach (ZaldeVia.Data.RespondentRecord r in this._lighthouseProject.DataManager.GetRespondents()) {
                        object n = r[this._respondentNumberDataColumn.ColumnName];
                        object v = r[oData.ColumnName];
                        string sVal = v?.ToString();
                        // A null or empty value becomes DBNull, so the cell shows blank instead of
                        // an empty string.
                        oTable.Rows.Add(new[] { n, String.IsNullOrEmpty(sVal) ? DBNull.Value : v });
                    }
                    oTable.Columns[0].ReadOnly = true;
                    oTable.Columns[1].ReadOnly = true;
                }
                return oTable;
            }
            // ----
            if (this._ignoreEvents || this.DesignMode || this._respondentNumberDataColumn == null) {
                return;
            }
            switch (this._weightVariablesComboBox.SelectedIndex) {
            case -1:
            case 0: {
                // The empty table keeps the respondent-number name, so its header matches the
                // per-respondent view.
                var oEmptyTable = new DataTable();
                oEmptyTable.Columns.Add(this._respondentNumberDataColumn.ColumnName, typeof(string));
                oEmptyTable.Columns.Add("Weight", typeof(double));
                this._weightsSpread_Sheet.DataSource = oEmptyTable;
                // Disabled so that nothing can be typed while no weight is chosen.
                this._weightsSpread.Enabled = false;
                break;
            }
            default: {
                // Only "<None>" is present, so show the empty disabled grid.
                if (this._weightVariablesComboBox.Items.Count < 2) {
                    goto case -1;
                }
                this._weightsSpread.Enabled = true;
                var oSelected = (ComboBoxDataColumn) this._weightVariablesComboBox.SelectedItem;
                DataColumn oData = oSelected.Column;
                var bCategoricalWeight = false;
                if (this._dataInfoDictionary.TryGetValue(oData.ColumnName, out DataInfo oInfo)) {
                    if (oInfo != null) {
                        if (oInfo.Owner.Category == global::LighthouseStudio.Core.Abstractions.DataCategory.SegmentVariable) {
                            bCategoricalWeight = ((SegmentVariable) oInfo.Owner).IsWeight;
                        }
                    }
                }
                // A stored categorical weight shows its category values for editing. Any other
                // variable shows read-only values per respondent.
                this._weightsSpread_Sheet.DataSource = bCategoricalWeight ? PrepareCategoricalTable(oSelected, true) : PrepareWeightTable(oSelected);
                break;
            }
            }
            // Reapply the cell type and shading, because the new data source may differ in which
            // columns are read-only.
            this.UpdateTable();
            // Recomputes the column widths for the new columns.
            this.RespondentWeightingView_Resize(this, EventArgs.Empty);
        }
        /// <summary>
        /// Fires on each change of the categories radio's check state and replaces the grid with an
        /// empty, enabled Category/Weight table. Rows appear only after a source is picked from the
        /// categories list.
        /// </summary>
        private void WeightsByCategoriesRadioButton_CheckedChanged(object a, EventArgs e) {
            this.RefreshUI();
            var oEmptyTable = new DataTable();
            oEmptyTable.Columns.Add("Category", typeof(string));
            oEmptyTable.Columns.Add("Weight", typeof(double));
            this._weightsSpread_Sheet.DataSource = oEmptyTable;
            this._weightsSpread.Enabled = true;
            this.RespondentWeightingView_Resize(this, EventArgs.Empty);
        }

        // ----
        // [Respondent Weighting view] Drop-downs
        private void CategoriesComboBox_SelectedIndexChanged(object a, EventArgs e) {
            // ----
            if (this._ignoreEvents || this._categoriesComboBox.SelectedIndex < 0) {
                // Also reached by the -1 reset at the end of this handler, so that reset does not
                // rebuild the grid a second time.
                return;
            }
            // Builds one row per label of the picked source, each starting at weight 1.0 because
            // bUpdate is false.
            var oCategorical = PrepareCategoricalTable((ComboBoxDataColumn) this._categoriesComboBox.SelectedItem, false);
            // The current source is the grid's table: either the empty category table or one built
            // by an earlier pick.
            var oCurrent = (DataTable) this._weightsSpread_Sheet.DataSource;
            // Weights carry over by row position, not by label. When switching from a 3-category
            // source to a 5-category one, rows 0 to 2 keep their values and rows 3 and 4 keep the
            // default 1.0.
            for (int i = 0, l = Math.Min(oCategorical.Rows.Count, oCurrent.Rows.Count); i < l; i++) {
                oCategorical.Rows[i][1] = oCurrent.Rows[i][1];
            }
            this._weightsSpread_Sheet.DataSource = oCategorical;
            this._categoriesComboBox.Tag = this._categoriesComboBox.SelectedIndex;
            // Reset the selection so that picking the same source again still raises
            // SelectedIndexChanged. Tag keeps the applied index, and ChosenCategory reads the
            // source from Tag.
            this._categoriesComboBox.SelectedIndex = -1;
            // The new table's weight column is editable, so UpdateTable removes its shading and
            // applies the numeric cell type.
            this.UpdateTable();
            this.RespondentWeightingView_Resize(this, EventArgs.Empty);
        }

        // ----
        // [Respondent Weighting view] other Events
        private void WeightsSpread_KeyDown(object a, KeyEventArgs e) {
            // Only a plain Delete with no modifier keys clears cells. Cleared cells become blank
            // rather than zero.
            if (e.KeyData == Keys.Delete) {
                foreach (FarPoint.Win.Spread.Model.CellRange r in this._weightsSpread_Sheet.GetSelections()) {
                    // Delete clears only weight cells. A selection confined to the category column
                    // is ignored.
                    if (r.Column != 0 || r.ColumnCount != 1) {
                        // A RowCount of -1 means whole columns are selected, so every row is
                        // cleared.
                        if (r.RowCount == -1) {
                            for (int i = 0; i < this._weightsSpread_Sheet.RowCount; i++) {
                                this._weightsSpread_Sheet.SetValue(i, 1, null);
                            }
                        } else {
                            // A partial selection clears rows r.Row through r.Row+RowCount-1.
                            // Example: Row 2 with RowCount 3 clears rows 2, 3 and 4.
                            for (int i = 0; i < r.RowCount; i++) {
                                this._weightsSpread_Sheet.SetValue(i + r.Row, 1, null);
                            }
                        }
                    }
                }
            }
        }

        // ----
        // helper methods ...
        private static DataTable PrepareCategoricalTable(ComboBoxDataColumn oSelectedItem, bool bUpdate) {
            // Builds the Category/Weight table, one row per value label in label order. The
            // SegmentVariable getter relies on that order when it maps rows back by index.
            var oTable = new DataTable();
            var vaoLabels = oSelectedItem.ValueLabels;
            oTable.Columns.Add("Category", typeof(string));
            oTable.Columns.Add("Weight", typeof(double));
            // BeginLoadData and EndLoadData bracket the row adds, suspending notifications, index
            // upkeep and constraints while the rows load.
            oTable.BeginLoadData();
            foreach (ValueLabel l in vaoLabels) {
                // Stored values are shown when editing an existing weight. A fresh assignment
                // starts every category at 1.0.
                oTable.Rows.Add(l.Label, bUpdate ? l.Value : 1d);
            }
            // Only the weight column is editable. UpdateTable shades or unshades it from this
            // flag.
            oTable.Columns[0].ReadOnly = true;
            oTable.Columns[1].ReadOnly = false;
            oTable.EndLoadData();
            return oTable;
        }
        /// <summary>
        /// Enables the controls of the active mode: the weight-variable list in variable mode, and
        /// the categories label and list plus the new-name label and box in categories mode.
        /// </summary>
        private void RefreshUI() {
            this._weightVariablesComboBox.Enabled = this._weightByVariableRadioButton.Checked;
            this._categoriesLabel.Enabled = this._weightByCategoriesRadioButton.Checked;
            this._categoriesComboBox.Enabled = this._weightByCategoriesRadioButton.Checked;
            this._newWeightNameLabel.Enabled = this._weightByCategoriesRadioButton.Checked;
            this._newWeightNameTextBox.Enabled = this._weightByCategoriesRadioButton.Checked;
            // The grid is active in categories mode, or when a real weight variable is chosen.
            this._weightsSpread.Enabled = (this._weightByCategoriesRadioButton.Checked || this._weightVariablesComboBox.SelectedIndex > 0);
        }
        /// <summary>
        /// Reapplies the weight column's regex cell type, and the column shading and alignment, to
        /// whatever table is the sheet's current data source. That table must have at least two
        /// columns, since its second column's ReadOnly flag decides the shading.
        /// </summary>
        private void UpdateTable() {
            var oWeightTable = (DataTable) this._weightsSpread_Sheet.DataSource;
            var oDoubleColumnType = new RegularExpressionCellType();
            Column oWeightCol = this._weightsSpread_Sheet.Columns[1];
            // Weight cells accept an optional minus sign, up to 9 integer digits and an optional
            // dot with up to 15 decimals: "-12.5" and "3." pass, "1e3" and "1,5" do not. The empty
            // string also passes, so blank cells must still be caught by Verify.
            oDoubleColumnType.RegularExpression = "^-?\\d{0,9}(?>\\.\\d{0,15})?$";
            oDoubleColumnType.EnableSubEditor = false;
            oWeightCol.CellType = oDoubleColumnType;
            this._weightsSpread_Sheet.Columns[0].BackColor = SystemColors.ButtonFace;
            this._weightsSpread_Sheet.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;
            // Read-only weight columns get the same shading as the category column.
            if (oWeightTable.Columns[1].ReadOnly) {
                this._weightsSpread_Sheet.Columns[1].BackColor = SystemColors.ButtonFace;
            } else {
                this._weightsSpread_Sheet.Columns[1].ResetBackColor();
            }
            this._weightsSpread_Sheet.Columns[1].VerticalAlignment = CellVerticalAlignment.Center;
        }

        //---
        public class ComboBoxDataColumn {
            /// <summary>
            /// Wraps a project column for the combo lists. ValueLabels stays null unless Initialize
            /// sets it, and null marks a plain per-respondent variable.
            /// </summary>
            public ComboBoxDataColumn(DataColumn column) {
                this.Column = column;
            }
            public DataColumn Column {
                get;
            }
            /// <summary>
            /// Category labels and values. Set only for items that can serve as a category source
            /// or that are stored weights, or for custom-scale semantic differentials, which get
            /// none.
            /// </summary>
            public IList<ValueLabel> ValueLabels {
                get;
                set;
            }
            /// <summary>
            /// The lists display each item by its column name.
            /// </summary>
            public override string ToString() {
                return this.Column.ColumnName;
            }
        }
        #region Designer generated code
        /// <summary>
        /// Designer container disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox _weightVariablesComboBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.RadioButton _weightByVariableRadioButton;
        private System.Windows.Forms.RadioButton _weightByCategoriesRadioButton;
        private System.Windows.Forms.TextBox _newWeightNameTextBox;
        private System.Windows.Forms.ComboBox _categoriesComboBox;
        /// <summary>
        /// The grid control and its single sheet. Data sources, cell types, widths and colors are
        /// all set on the sheet.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread _weightsSpread;
        private FarPoint.Win.Spread.SheetView _weightsSpread_Sheet;
        private System.Windows.Forms.Label _categoriesLabel;
        private System.Windows.Forms.Label _newWeightNameLabel;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        /// <summary>
        /// Disposes the designer container when disposing explicitly. Child controls are disposed
        /// by base.Dispose through the control collection.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the controls and lays them out in a two-column, five-row table. The rows hold
        /// the variable radio and list, the categories radio, the name label and box, and the
        /// categories label and list; the grid spans both columns and takes the remaining height.
        /// It also wires the change, key and resize handlers. The sheet starts with two columns and
        /// five rows until the constructor sets its data source.
        /// </summary>
        private void InitializeComponent() {
            this._weightVariablesComboBox = new System.Windows.Forms.ComboBox();
            this._weightByVariableRadioButton = new System.Windows.Forms.RadioButton();
            this._weightByCategoriesRadioButton = new System.Windows.Forms.RadioButton();
            this._newWeightNameTextBox = new System.Windows.Forms.TextBox();
            this._categoriesComboBox = new System.Windows.Forms.ComboBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._weightsSpread = new FarPoint.Win.Spread.FpSpread();
            this._weightsSpread_Sheet = new FarPoint.Win.Spread.SheetView();
            this._categoriesLabel = new System.Windows.Forms.Label();
            this._newWeightNameLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._weightsSpread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._weightsSpread_Sheet)).BeginInit();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _weightVariablesComboBox
            // 
            this._weightVariablesComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._weightVariablesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._weightVariablesComboBox.FormattingEnabled = true;
            this._weightVariablesComboBox.Location = new System.Drawing.Point(168, 3);
            this._weightVariablesComboBox.Name = "_weightVariablesComboBox";
            this._weightVariablesComboBox.Size = new System.Drawing.Size(329, 21);
            this._weightVariablesComboBox.TabIndex = 1;
            this._weightVariablesComboBox.SelectedIndexChanged += new System.EventHandler(this.WeightVariablesComboBox_SelectedIndexChanged);
            // 
            // _weightByVariableRadioButton
            // 
            this._weightByVariableRadioButton.AutoSize = true;
            this._weightByVariableRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._weightByVariableRadioButton.Location = new System.Drawing.Point(3, 3);
            this._weightByVariableRadioButton.Name = "_weightByVariableRadioButton";
            this._weightByVariableRadioButton.Size = new System.Drawing.Size(159, 21);
            this._weightByVariableRadioButton.TabIndex = 0;
            this._weightByVariableRadioButton.TabStop = true;
            this._weightByVariableRadioButton.Text = "Weight by variable values";
            this._weightByVariableRadioButton.UseVisualStyleBackColor = true;
            this._weightByVariableRadioButton.CheckedChanged += new System.EventHandler(this.WeightByVariableRadioButton_CheckedChanged);
            // 
            // _weightByCategoriesRadioButton
            // 
            this._weightByCategoriesRadioButton.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._weightByCategoriesRadioButton, 2);
            this._weightByCategoriesRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._weightByCategoriesRadioButton.Location = new System.Drawing.Point(3, 30);
            this._weightByCategoriesRadioButton.Name = "_weightByCategoriesRadioButton";
            this._weightByCategoriesRadioButton.Size = new System.Drawing.Size(494, 17);
            this._weightByCategoriesRadioButton.TabIndex = 2;
            this._weightByCategoriesRadioButton.TabStop = true;
            this._weightByCategoriesRadioButton.Text = "Assign weights to categories";
            this._weightByCategoriesRadioButton.UseVisualStyleBackColor = true;
            this._weightByCategoriesRadioButton.CheckedChanged += new System.EventHandler(this.WeightsByCategoriesRadioButton_CheckedChanged);
            // 
            // _newWeightNameTextBox
            // 
            this._newWeightNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._newWeightNameTextBox.Location = new System.Drawing.Point(168, 53);
            this._newWeightNameTextBox.Name = "_newWeightNameTextBox";
            this._newWeightNameTextBox.Size = new System.Drawing.Size(329, 20);
            this._newWeightNameTextBox.TabIndex = 4;
            // 
            // _categoriesComboBox
            // 
            this._categoriesComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoriesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._categoriesComboBox.FormattingEnabled = true;
            this._categoriesComboBox.Location = new System.Drawing.Point(168, 79);
            this._categoriesComboBox.MaxDropDownItems = 50;
            this._categoriesComboBox.Name = "_categoriesComboBox";
            this._categoriesComboBox.Size = new System.Drawing.Size(329, 21);
            this._categoriesComboBox.TabIndex = 6;
            this._categoriesComboBox.SelectedIndexChanged += new System.EventHandler(this.CategoriesComboBox_SelectedIndexChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "RespNum";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 200;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 250;
            // 
            // _weightsSpread
            // 
            this._weightsSpread.AccessibleDescription = "fpWeights, Sheet, Row 0, Column 0, ";
            this._weightsSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this._mainTableLayoutPanel.SetColumnSpan(this._weightsSpread, 2);
            this._weightsSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this._weightsSpread.Dock = System.Windows.Forms.DockStyle.Fill;
            this._weightsSpread.EditModeReplace = true;
            this._weightsSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this._weightsSpread.Location = new System.Drawing.Point(3, 106);
            this._weightsSpread.Name = "_weightsSpread";
            this._weightsSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this._weightsSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this._weightsSpread_Sheet});
            this._weightsSpread.Size = new System.Drawing.Size(494, 191);
            this._weightsSpread.TabIndex = 7;
            this._weightsSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this._weightsSpread.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeightsSpread_KeyDown);
            // 
            // _weightsSpread_Sheet
            // 
            this._weightsSpread_Sheet.Reset();
            this._weightsSpread_Sheet.SheetName = "Sheet";
            // Formulas and custom names must be loaded with R1C1 reference style
            this._weightsSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this._weightsSpread_Sheet.ColumnCount = 2;
            this._weightsSpread_Sheet.RowCount = 5;
            this._weightsSpread_Sheet.RowHeader.Visible = false;
            this._weightsSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // _categoriesLabel
            // 
            this._categoriesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoriesLabel.Location = new System.Drawing.Point(3, 76);
            this._categoriesLabel.Name = "_categoriesLabel";
            this._categoriesLabel.Size = new System.Drawing.Size(159, 27);
            this._categoriesLabel.TabIndex = 5;
            this._categoriesLabel.Text = "Use categories from";
            this._categoriesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _newWeightNameLabel
            // 
            this._newWeightNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._newWeightNameLabel.Location = new System.Drawing.Point(3, 50);
            this._newWeightNameLabel.Name = "_newWeightNameLabel";
            this._newWeightNameLabel.Size = new System.Drawing.Size(159, 26);
            this._newWeightNameLabel.TabIndex = 3;
            this._newWeightNameLabel.Text = "New weight name";
            this._newWeightNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._weightByVariableRadioButton, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._weightsSpread, 0, 4);
            this._mainTableLayoutPanel.Controls.Add(this._categoriesLabel, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._categoriesComboBox, 1, 3);
            this._mainTableLayoutPanel.Controls.Add(this._newWeightNameLabel, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._weightVariablesComboBox, 1, 0);
            this._mainTableLayoutPanel.Controls.Add(this._weightByCategoriesRadioButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._newWeightNameTextBox, 1, 2);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 5;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(500, 300);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // RespondentWeightingView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "RespondentWeightingView";
            this.Size = new System.Drawing.Size(500, 300);
            this.Resize += new System.EventHandler(this.RespondentWeightingView_Resize);
            ((System.ComponentModel.ISupportInitialize)(this._weightsSpread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._weightsSpread_Sheet)).EndInit();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
