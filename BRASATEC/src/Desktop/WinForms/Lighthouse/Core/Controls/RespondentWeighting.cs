/*
 * A WinForms user control for choosing respondent weights. The user either picks an existing
 * variable whose values serve as weights, or picks a categorical variable and types a weight for
 * each of its categories under a new weight name. Initialize fills both combo boxes, filtering the
 * supplied columns by data type and by the category of their DataInfo owner. Selection handlers
 * then rebuild the DataTable bound to the spread sheet, and callers read WeightField or
 * SegmentVariable and call Verify. m_bIgnoreEvents silences the handlers while the control changes
 * selections itself. m_oDataInfo and m_oUsedNames are only set by Initialize, and the verify and
 * read paths depend on them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	public class RespondentWeighting : UserControl
	{
        /// <summary>
        /// Combo item wrapping a data column; ToString supplies the shown text. ValueLabels stays
        /// null for purely numeric columns, which SegmentVariable and VerifyWeightValues read as
        /// having no categories to weight.
        /// </summary>
        public class ComboBoxDataColumn
        {
            public DataColumn Column { get; }
            public IList<ExportSymbol.ValueLabel> ValueLabels { get; set; }
            public ComboBoxDataColumn(DataColumn column) => Column = column;
            public override string ToString() => Column.ColumnName;
        }
        /// <summary>
        /// Subscribers attach straight to the combo's own event, so unlike the internal handler
        /// they are not silenced by m_bIgnoreEvents and also fire on programmatic selection
        /// changes.
        /// </summary>
        [Browsable(true)]
        public event EventHandler WeightSelectedIndexChanged
        {
            add { cboWeightVariables.SelectedIndexChanged += value; }
            remove { cboWeightVariables.SelectedIndexChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn WeightField
		{
			// In variable mode, index 0 is the "<None>" placeholder and yields null. In categories
			// mode a new, unattached double column is returned, named by the trimmed text, so "
			// Wgt1 " gives "Wgt1".
			get =>
				optWeights.Checked
					? cboWeightVariables.SelectedIndex > 0
						? ((ComboBoxDataColumn) cboWeightVariables.SelectedItem).Column
						: null
					: new DataColumn(txtNewWeight.Text.Trim(), typeof(Double));
			set
			{
                // The old flag is kept so that a call made from Initialize, which already set the
                // flag, leaves it set.
                bool bOldIgnoreEvents = m_bIgnoreEvents;
                m_bIgnoreEvents = true;
                optWeights.Checked = true;
                if (value == null)
                    cboWeightVariables.SelectedIndex = 0;
                else
                    cboWeightVariables.SelectedIndex = cboWeightVariables.Items.OfType<ComboBoxDataColumn>().IndexOf(c => c.Column.ColumnName == value.ColumnName) + 1;
                // Do not fire `cboWeightVariables_SelectedIndexChanged` - it resets everything
                m_bIgnoreEvents = false;
				m_bIgnoreEvents = bOldIgnoreEvents;
                // Rebuilds the table directly. During Initialize the handler returns at its guard,
                // and the table is built by Initialize's closing call instead.
                cboWeightVariables_SelectedIndexChanged(null, null);
			}
		}
		/// <summary>
		/// Respondent-number column; it is the key column of per-respondent tables, and the
		/// selection handler does nothing until it is set.
		/// </summary>
		private DataColumn m_oRespNumField;
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn RespNumField { set { m_oRespNumField = value; cboWeightVariables_SelectedIndexChanged(null, null); } }
		/// <summary>
		/// Per-column metadata keyed by column name, as handed to Initialize.
		/// </summary>
		private Dictionary<string, DataInfo> m_oDataInfo;
		/// <summary>
		/// Every name in m_oDataInfo, compared case-insensitively; a new weight name must not be
		/// one of them.
		/// </summary>
		private HashSet<string> m_oUsedNames;

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SegmentVariable SegmentVariable
		{
			// In variable mode, returns null unless the selection is an existing weight segment
			// variable with value labels. That object is then changed in place: the sheet's
			// weights are written into its categories by row position. In categories mode a new
			// weight variable is built instead.
			get
			{
                if (optWeights.Checked)
				{
                    if (cboWeightVariables.SelectedIndex <= 0)
                        return null;
                    ComboBoxDataColumn o = (ComboBoxDataColumn)cboWeightVariables.SelectedItem;
                    if (o.ValueLabels == null)
                        return null;
                    if (m_oDataInfo != null && m_oDataInfo.TryGetValue(o.Column.ColumnName, out var value) && value.Owner!=null && value.Owner.Category == DataCategory.SegmentVariable)
						{
							SegmentVariable result = (SegmentVariable) value.Owner;
                            if (result.IsWeight)
                            {
                                // Sheet rows line up with Categories because
                                // PrepareCategoricalTable built them from value labels taken in
                                // order from the same Categories list.
                                for (int j = 0; j < fpWeights_Sheet.RowCount; j++)
                                    result.Categories[j] = new KeyValuePair<string, ValueType>(
                                        result.Categories[j].Key,
                                        NumericHelpers.StringToDouble(fpWeights_Sheet.GetCellValue(j, 1), false)
                                    );
                                return result;
                            }
                            return null;
						}
				}
				else
				{
					// Rows were made from these same labels, so the indexes match. Categories Male
					// and Female with weights 0.8 and 1.2 give [("Male",0.8),("Female",1.2)].
					IList<ExportSymbol.ValueLabel> vls = this.ChosenCategory.ValueLabels;
					SegmentVariable result = new SegmentVariable {
						DataType = typeof(Double),
						Name = this.txtNewWeight.Text.Trim(),
						IsWeight = true
					};
					for (int i = 0; i < fpWeights_Sheet.RowCount; i++)
						result.Categories.Add(new KeyValuePair<string, ValueType>(
							vls[i].Label,
							NumericHelpers.StringToDouble(fpWeights_Sheet.GetCellValue(i, 1), false)
						));
					return result;
				}
				// Reached when the selected column has no DataInfo, no owner, or an owner that is
				// not a segment variable.
				return null;
			}
		}

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComboBoxDataColumn ChosenCategory {
            get {
                if (optWeights.Checked)
                    return null;
                // Tag holds the index saved by cboCategories_SelectedIndexChanged, because that
                // handler clears the combo's own selection after each pick; -1 means nothing
                // chosen yet.
                int idxCategory = (int) cboCategories.Tag;
                return (ComboBoxDataColumn) cboCategories.Items[idxCategory];
            }
        }


		/// <summary>
		/// Set while the control changes selections itself, so that both combo handlers skip their
		/// table rebuilds.
		/// </summary>
		private Boolean m_bIgnoreEvents = false;
        private readonly DataManager _dataManager;
		private readonly IEventManager _eventManager;
        private readonly IDialogService _dialogService;


		/// <summary>
		/// After the designer setup, the constructor aligns the inputs after their labels, maps F2
		/// and Return for editing, and binds an empty Category/Weight table.
		/// </summary>
		public RespondentWeighting(DataManager dataManager, IEventManager eventManager, IDialogService dialogService)
		{
            _dataManager = dataManager;
            _eventManager = eventManager;
            _dialogService = dialogService;
			InitializeComponent();

            // Re-align controls
            cboWeightVariables.Left = optWeights.Right + 5;
            // Stretches the combo to the control's right edge.
            cboWeightVariables.Width = Width - cboWeightVariables.Left;
            txtNewWeight.Left = lblNewWeight.Right + 5;
            txtNewWeight.Width = Width - txtNewWeight.Left;
            cboCategories.Left = lblCategories.Right + 5;
            // Both inputs start after labels of equal width, so they share one width.
            cboCategories.Width = txtNewWeight.Width;

            // Spread
            InputMap oInputMap = fpWeights.GetInputMap(InputMapMode.WhenFocused);
            oInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            oInputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            // The same keys are mapped for when a cell editor inside the spread has the focus.
            oInputMap = fpWeights.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            oInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            oInputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            // Tweaks
            DataTable oTable = new DataTable();
			oTable.Columns.Add("Category", typeof(String));
			oTable.Columns.Add("Weight", typeof(Double));
			fpWeights_Sheet.DataSource = oTable;
			// UpdateTable reads column 1 of the bound table, so a table has to be bound first.
			UpdateTable();
        }

		/// <summary>
		/// Values are checked first, and the name only in categories mode, where a new variable
		/// would be created; &amp;&amp; stops at the first failure, so at most one error dialog is
		/// shown.
		/// </summary>
		public Boolean Verify(IWin32Window parent) =>
			this.VerifyWeightValues(parent) && (
				this.optWeights.Checked ||
				VerifyWeightName(parent)
			);

		/// <summary>
		/// In variable mode only an existing weight segment variable with value labels is checked;
		/// every other choice passes because its sheet is read-only data. Categories mode needs at
		/// least one row. Then each weight cell must parse as a double.
		/// </summary>
		private bool VerifyWeightValues(IWin32Window parent)
		{
            Boolean bValid = false;
            if (optWeights.Checked)
            {
                if (cboWeightVariables.SelectedIndex < 1) return true;

                ComboBoxDataColumn oList = (ComboBoxDataColumn)cboWeightVariables.SelectedItem;
                if (oList.ValueLabels == null) return true;
                DataColumn oField = oList.Column;
                // m_oDataInfo is used without a null check, so Initialize must have run.
                if (!m_oDataInfo.TryGetValue(oField.ColumnName, out DataInfo oInfo))
                    oInfo = null;
                if (oInfo != null && oInfo.Owner.Category == DataCategory.SegmentVariable)
                    bValid = ((SegmentVariable)oInfo.Owner).IsWeight;

                if (!bValid) return true;
            }
            else
            {
                //check there are categories here.
                if (fpWeights_Sheet.RowCount == 0)
                {
                    _dialogService.Present(
                        "Please choose categories to assign weights.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Error
                    );
                    cboCategories.Focus();
                    return false;
                }
            }

            // Verify weight values
            for (int i = 0; i < fpWeights_Sheet.Rows.Count; ++i)
            {
                if (!NumericHelpers.IsDouble(fpWeights_Sheet.GetCellValue(i, 1), false))
                {
                    _dialogService.Present(
                        "Value not specified.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Error
                    );
                    fpWeights_Sheet.ActiveRowIndex = i;
                    fpWeights_Sheet.ActiveColumnIndex = 1;
                    fpWeights.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                    return false;
                }
            }

		    return true;
		}

		/// <summary>
		/// Checks the trimmed name against the NameManager rules for a question name, then against
		/// existing names ignoring case, so "weight" is refused when "Weight" exists. Each failure
		/// shows a dialog and refocuses the text box.
		/// </summary>
		private bool VerifyWeightName(IWin32Window parent)
		{
            // Verify legal name
			string strErrMsg = "";
			NameManager oNameManager = (NameManager)_eventManager.GetListener("NameManager");
			if (!oNameManager.Verify(txtNewWeight.Text.Trim(), NameType.Question, out strErrMsg))
            {
                _dialogService.Present(
                    strErrMsg,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error
                );
                txtNewWeight.Focus();
                return false;
            }
            // Verify not used
            if (m_oUsedNames.Contains(txtNewWeight.Text.Trim()))
            {
                _dialogService.Present(
                    "The name is already in use by another variable.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error
                );
                txtNewWeight.Focus();
                return false;
            }
            return true;
		}

		/// <summary>
		/// Runs with events ignored throughout. Only int, long, double and float columns are kept.
		/// Columns without DataInfo or owner are offered as weight variables only.
		/// cboWeightVariables starts with "&lt;None&gt;", while cboCategories has no placeholder.
		/// </summary>
		public void Initialize(DataColumn oRespNum, DataColumn oWeight, List<DataColumn> oDataColumns, Dictionary<string, DataInfo> oDataInfo)
		{
            m_bIgnoreEvents = true;
            m_oDataInfo = oDataInfo;
			// Built from all DataInfo keys, so the generated default name avoids every known
			// column.
			m_oUsedNames = new HashSet<string>(oDataInfo.Keys, StringComparer.OrdinalIgnoreCase);
			HashSet<Type> oAllowedTypes = new HashSet<Type> { typeof(int), typeof(Int64), typeof(Double), typeof(float) };

			// Add data columns to list
			cboWeightVariables.BeginUpdate();
			cboWeightVariables.Items.Clear();
			cboWeightVariables.Items.Add("<None>");

			cboCategories.BeginUpdate();
			cboCategories.Items.Clear();
			NaturalStringComparer oComparer = new NaturalStringComparer();
			foreach (DataColumn oColumn in oDataColumns.OrderBy(c => c.ColumnName, oComparer))
			{
				if (!oAllowedTypes.Contains(oColumn.DataType)) continue;
				// Inside the switch, continue drops the column and break keeps whatever was added.
				if (oDataInfo.TryGetValue(oColumn.ColumnName, out DataInfo oInfo) && oInfo.Owner != null)
				{
					switch (oInfo.Owner.Category)
					{
						case DataCategory.FreeFormatText:
						case DataCategory.FreeFormatTextArea:
						case DataCategory.MaxDiff:
						case DataCategory.MaxDiffSystem:
						case DataCategory.AcbcByo:
						case DataCategory.AcbcScreening:
						case DataCategory.AcbcMustHave:
						case DataCategory.AcbcUnacceptable:
						case DataCategory.AcbcChoiceTask:
						case DataCategory.AcbcCalibration:
						case DataCategory.AcbcSystem:
						case DataCategory.ConstructedList: continue;
						case DataCategory.SegmentVariable:
							SegmentVariable oSegVariable = (SegmentVariable) oInfo.Owner;
                            ComboBoxDataColumn cbDataColumn = new ComboBoxDataColumn(oColumn);
							// A weight variable's labels pair each stored category with its
							// weight, and it is offered only as a weight source. Other segment
							// variables are offered in both combos.
							if (oSegVariable.IsWeight)
							{
								cbDataColumn.ValueLabels = oSegVariable.Categories.Select(pair => new ExportSymbol.ValueLabel { Label = pair.Key, Value = pair.Value }).ToList();
							}
							else
							{
								cbDataColumn.ValueLabels = oInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, oColumn.ColumnName);
								cboCategories.Items.Add(cbDataColumn);
							}
							cboWeightVariables.Items.Add(cbDataColumn);
                            break;
                        // Quota columns carry value labels and appear in both lists.
                        case DataCategory.Quota:
                            ComboBoxDataColumn quotaColumn = new ComboBoxDataColumn(oColumn)
                            {
                                ValueLabels = oInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, oColumn.ColumnName)
                            };
                            cboWeightVariables.Items.Add(quotaColumn);
                            cboCategories.Items.Add(quotaColumn);
                            break;
						case DataCategory.Select:
							SelectQuestionInputType eType = ((SelectQuestion) oInfo.Owner).SelectType;
							if (eType != SelectQuestionInputType.RADIO &&
								eType != SelectQuestionInputType.COMBO)
								continue;                                   // Must be a categorical select
							ComboBoxDataColumn cbDataColumn2 = new ComboBoxDataColumn(oColumn)
                            {
                                ValueLabels = oInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, oColumn.ColumnName)
                            };
							cboWeightVariables.Items.Add(cbDataColumn2);
							cboCategories.Items.Add(cbDataColumn2);
                            break;
						// Always offered as a weight variable, but custom scale point values keep
						// it out of the category list and leave it without value labels.
						case DataCategory.SemanticDifferential:
							SemanticDiffQuestion oSDQuestion = (SemanticDiffQuestion) oInfo.Owner;
							ComboBoxDataColumn cbDataColumn1 = new ComboBoxDataColumn(oColumn);
							cboWeightVariables.Items.Add(cbDataColumn1);
							if (oSDQuestion.CustomScalePointValues) continue;
							cbDataColumn1.ValueLabels = oInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, oColumn.ColumnName);
							cboCategories.Items.Add(cbDataColumn1);
                            break;
						// Each grid column is judged by the single grid variable it belongs to;
						// AddGridItem may add nothing.
						case DataCategory.Grid:
							AddGridItem(oInfo);
                            break;
						// Numeric kinds are weight sources only, with no categories.
						case DataCategory.Numeric:
						case DataCategory.FreeFormatNumeric:
						case DataCategory.Ranking:
						case DataCategory.ConstantSum:
							cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));
                            break;
						case DataCategory.FreeFormatComboBox:
						case DataCategory.FreeFormatHidden:
						case DataCategory.FreeFormatRadio:
						case DataCategory.LinkVariable:
						case DataCategory.RespondentIdentifier:
						case DataCategory.MergedField:
						case DataCategory.MergedVariable:
							// These kinds count only when their legacy type is integer or numeric.
							LegacyDataType eDataType = oInfo.DataType;
							if (eDataType != LegacyDataType.Integer && eDataType != LegacyDataType.Numeric)
                                continue;
							cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));
                            break;
                        default: // Explit exclusion
							break;
					}
				}
				else
					cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));
			}
			cboWeightVariables.EndUpdate();
			cboCategories.EndUpdate();
			// -1 marks that no category source has been picked.
			cboCategories.Tag = -1;
			cboCategories.SelectedIndex = -1;

			// Both setters call the selection handler, which returns early here because the flag
			// is still set.
			RespNumField = oRespNum;
			WeightField = oWeight;
			txtNewWeight.Text = NamingHelpers.MangleName("NewWeight", m_oUsedNames);
			optWeights.Checked = true;
            m_bIgnoreEvents = false;
            // The one real table build for the initial state, once the flag is cleared.
            cboWeightVariables_SelectedIndexChanged(cboWeightVariables, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the column only if the grid variable named in its suffix has a numeric kind, or is
        /// a radio or combo select. Example: question "G1" by rows, column "G1_r3_c2": the suffix
        /// "_r3_c2" matches "_r3", so only i = 2 is handled.
        /// </summary>
        private void AddGridItem(DataInfo oInfo)
        {
            GridQuestion oQuestion = (GridQuestion)oInfo.Owner;
            // The column belongs to one grid variable, numbered after _r in its name when the
            // variables are rows and after _c when they are columns; only that variable is listed.
            Match oVariableMatch = Regex.Match(oInfo.DBInfo.ColumnName.Substring(oQuestion.Name.Length),
                (oQuestion.VariableDir == GridQuestionVariableDirection.Rows ? "_r" : "_c") + @"(\d+)");
            for (Int32 i = 0; i < oQuestion.Variables.Count; ++i)
            {
                if (!oVariableMatch.Success || Int32.Parse(oVariableMatch.Groups[1].Value) != i + 1)
                    continue;
                GridVariableInputType eType = oQuestion.Variables[i].VariableType;
                switch (eType)
                {
                    case GridVariableInputType.Numeric:
                    case GridVariableInputType.CONSTANT_SUM:
                    case GridVariableInputType.Ranking:
                        // Numeric grid variables are weight sources only.
                        ComboBoxDataColumn cbDataColumn = new ComboBoxDataColumn(oInfo.DBInfo);
                        cboWeightVariables.Items.Add(cbDataColumn);
                        break;
                    case GridVariableInputType.Select:
                        GridVariableSelect oVariable = (GridVariableSelect)oQuestion.Variables[i];
	                    ListManager listManager = (ListManager) _eventManager.GetListener("ListManager");
	                    PredefinedList oGridSplitList;
	                    PredefinedList oSelectList;
	                    // The list along the variable direction splits the grid, and the other
	                    // list supplies the answer codes; which is which swaps with the direction.
	                    if (oQuestion.VariableDir == GridQuestionVariableDirection.Rows)
	                    {
		                    oGridSplitList = listManager.GetParentListByNameOrDefault(oQuestion.RowListName);
		                    oSelectList = listManager.GetParentListByNameOrDefault(oQuestion.ColListName);
	                    }
	                    else
	                    {
		                    oGridSplitList = listManager.GetParentListByNameOrDefault(oQuestion.ColListName);
		                    oSelectList = listManager.GetParentListByNameOrDefault(oQuestion.RowListName);
	                    }
						// A missing select list gives zero codes.
						Int32 iNumCodes = oSelectList?.Count ?? 0;

						SelectQuestionInputType eSelectType = oVariable.SelectType;
						if (eSelectType == SelectQuestionInputType.RADIO ||
	                        eSelectType == SelectQuestionInputType.COMBO)
						{
							List<UploadSymbol> symbols = new List<UploadSymbol>();
							oVariable.LoadUploadSymbols(GlobalVariablesSingleton.Study, null, symbols, SymbolUsageContext.Export, oQuestion, i, oGridSplitList, oSelectList, iNumCodes, "");
							ComboBoxDataColumn cbDataColumn1 = new ComboBoxDataColumn(oInfo.DBInfo);
							cboWeightVariables.Items.Add(cbDataColumn1);
							// The first loaded symbol supplies the value labels that make this
							// column usable as a category source.
							cbDataColumn1.ValueLabels = symbols[0].ToValueLabels(new EmptyCreateExportSymbols(), null, symbols[0].ToExportSymbolArgs);
							cboCategories.Items.Add(cbDataColumn1);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Builds a two-column, read-only table of one row per respondent: the respondent number,
		/// and the chosen variable's value as "Weight". When the chosen column is the respondent
		/// number itself, both columns show that number.
		/// </summary>
		private DataTable PrepareWeightTable(ComboBoxDataColumn oSelectedItem)
		{
            DataColumn oCol = oSelectedItem.Column;
            DataTable oTable = new DataTable();

			if (oCol.ColumnName == m_oRespNumField.ColumnName)
			{
				oTable.Columns.Add(m_oRespNumField.ColumnName, m_oRespNumField.DataType);
				oTable.Columns.Add("Weight", m_oRespNumField.DataType);
				foreach (RespondentRecord oRec in _dataManager.Respondents)
				{
					Object oRespNum = oRec[m_oRespNumField.ColumnName];
					oTable.Rows.Add(oRespNum, oRespNum);
				}
				oTable.Columns[0].ReadOnly = true;
				oTable.Columns[1].ReadOnly = true;
			}
			else
			{
				// Clones keep each column's data type, and the copy of the value column is renamed
				// to "Weight".
				oTable.Columns.Add(m_oRespNumField.Clone());
				oTable.Columns.Add(oCol.Clone());
				oTable.Columns[1].ColumnName = "Weight";
				oTable.Columns[1].Caption = "Weight";
				foreach (RespondentRecord oRec in _dataManager.Respondents)
				{
					Object oRespNum = oRec[m_oRespNumField.ColumnName];
					Object oWeight = oRec[oCol.ColumnName];
					string strWeight = oWeight?.ToString();
					// Null or empty values become DBNull, so respondent 17 with a blank value
					// gives the row (17, DBNull).
					oTable.Rows.Add(oRespNum, string.IsNullOrEmpty(strWeight) ? DBNull.Value : oWeight);
				}
				oTable.Columns[0].ReadOnly = true;
				oTable.Columns[1].ReadOnly = true;
			}
			return oTable;
		}

		/// <summary>
		/// One row per value label, in label order. bUpdate true copies each label's stored value
		/// (the existing weights); false puts 1.0 in every row. Only the Weight column is editable.
		/// </summary>
		private static DataTable PrepareCategoricalTable(ComboBoxDataColumn oSelectedItem, bool bUpdate)
		{
            IList<ExportSymbol.ValueLabel> oValLabels = oSelectedItem.ValueLabels;

			DataTable oTable = new DataTable();
			oTable.Columns.Add("Category", typeof(string));
			oTable.Columns.Add("Weight", typeof(double));

			// Load mode holds back notifications and constraint checks while the rows are added.
			oTable.BeginLoadData();
			foreach (ExportSymbol.ValueLabel oValLabel in oValLabels)
			{
				oTable.Rows.Add(oValLabel.Label, bUpdate ? oValLabel.Value : 1d);
			}
			oTable.Columns[0].ReadOnly = true;
			oTable.Columns[1].ReadOnly = false;
			oTable.EndLoadData();

			return oTable;
		}

		/// <summary>
		/// The grid is enabled in categories mode, or in variable mode once a real variable (index
		/// above 0) is selected.
		/// </summary>
		private void RefreshUI()
		{
			cboWeightVariables.Enabled = optWeights.Checked;

			lblCategories.Enabled = optCategories.Checked;
			cboCategories.Enabled = optCategories.Checked;
			lblNewWeight.Enabled = optCategories.Checked;
			txtNewWeight.Enabled = optCategories.Checked;
			fpWeights.Enabled = optCategories.Checked || cboWeightVariables.SelectedIndex > 0;
		}

		/// <summary>
		/// Restyles the bound table's columns. Weight input must match an optional minus, up to 9
		/// integer digits and up to 15 decimals, so "-12.5" fits and "1e3" does not. Column 0 is
		/// always greyed, and column 1 only when read-only.
		/// </summary>
		private void UpdateTable()
		{
            DataTable oTable = (DataTable)fpWeights_Sheet.DataSource;
            Column oCol = fpWeights_Sheet.Columns[1];
            FarPoint.Win.Spread.CellType.RegularExpressionCellType oCellType = new FarPoint.Win.Spread.CellType.RegularExpressionCellType();
            oCellType.RegularExpression = @"^-?\d{0,9}(?>\.\d{0,15})?$";
            oCellType.EnableSubEditor = false;
            oCol.CellType = oCellType;
            fpWeights_Sheet.Columns[0].BackColor = SystemColors.ButtonFace;
            fpWeights_Sheet.Columns[0].VerticalAlignment = CellVerticalAlignment.General;
			if (oTable.Columns[1].ReadOnly)
                fpWeights_Sheet.Columns[1].BackColor = SystemColors.ButtonFace;
            else
                fpWeights_Sheet.Columns[1].ResetBackColor();
            fpWeights_Sheet.Columns[1].VerticalAlignment = CellVerticalAlignment.General;
		}

		#region Event Handlers

		private void RespondentWeighting_Resize(object sender, EventArgs e)
		{
			// Splits the width minus scroll bar and margin between the two columns; width 449 with
			// a 17-pixel bar gives (449-17-10)>>1 = 211 each.
			int iWidth = (Width - SystemInformation.VerticalScrollBarWidth - 10) >> 1;
			if (iWidth > 10)
			{
				fpWeights_Sheet.Columns[0].Width = iWidth;
				fpWeights_Sheet.Columns[1].Width = iWidth;
			}
        }

		/// <summary>
		/// Clearing the remembered category means a new pick is needed after switching back; the
		/// weight-variable table is then rebuilt.
		/// </summary>
		private void optWeights_CheckedChanged(object sender, EventArgs e)
		{
            RefreshUI();
			cboCategories.Tag = -1;
            cboWeightVariables_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// Categories mode starts with an empty Category/Weight table; rows only appear once a
		/// category source is picked.
		/// </summary>
		private void optCategories_CheckedChanged(object sender, EventArgs e)
		{
			RefreshUI();
            DataTable oTable = new DataTable();
			oTable.Columns.Add("Category", typeof(String));
			oTable.Columns.Add("Weight", typeof(Double));
			fpWeights_Sheet.DataSource = oTable;
			fpWeights.Enabled = true;
			RespondentWeighting_Resize(sender, e);
		}

        /// <summary>
        /// Skips while events are ignored, in the designer, or before the respondent field is set.
        /// "&lt;None&gt;" gives an empty, disabled table. A weight segment variable shows its
        /// editable categories with stored weights. Any other variable shows its read-only values
        /// per respondent.
        /// </summary>
        private void cboWeightVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents || DesignMode || m_oRespNumField == null)
                return;

	        if (cboWeightVariables.SelectedIndex <= 0 || cboWeightVariables.Items.Count < 2)
	        {
		        // Disable weight table
		        DataTable oEmptyTable = new DataTable();
		        oEmptyTable.Columns.Add(m_oRespNumField.ColumnName, typeof(string));
		        oEmptyTable.Columns.Add("Weight", typeof(double));
		        fpWeights_Sheet.DataSource = oEmptyTable;
		        fpWeights.Enabled = false;
	        }
	        else
	        {
		        fpWeights.Enabled = true;

		        // Prepare table presented in spread (or use what is already there)
		        ComboBoxDataColumn oItem = (ComboBoxDataColumn) cboWeightVariables.SelectedItem;
		        DataColumn oField = oItem.Column;
		        Boolean bIsWeightField = false;
		        // dataInfo is null for columns that have no metadata, which leaves them treated as
		        // plain value columns.
		        if (m_oDataInfo.TryGetValue(oField.ColumnName, out DataInfo dataInfo) && dataInfo?.Owner != null)
		        {
			        if (dataInfo.Owner.Category == DataCategory.SegmentVariable)
				        bIsWeightField = ((SegmentVariable)dataInfo.Owner).IsWeight;
		        }
		        fpWeights_Sheet.DataSource = bIsWeightField ? PrepareCategoricalTable(oItem, true) : PrepareWeightTable(oItem);
	        }
	        UpdateTable();
	        RespondentWeighting_Resize(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the picked source's category rows with 1.0 weights, then keeps already typed
        /// weights by row position up to the shorter table. Old weights 2, 3, 4 over a two-category
        /// source become 2, 3.
        /// </summary>
        private void cboCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents || cboCategories.SelectedIndex < 0) return;

			// Presume weight items have never been opened
			DataTable oTable = PrepareCategoricalTable((ComboBoxDataColumn)cboCategories.SelectedItem, bUpdate: false);
			DataTable oOldTbl = (DataTable) fpWeights_Sheet.DataSource;

			// Proceed with the copy
			for (int i = 0, n = Math.Min(oTable.Rows.Count, oOldTbl.Rows.Count); i < n; ++i)
			{
				oTable.Rows[i][1] = oOldTbl.Rows[i][1];
			}
			fpWeights_Sheet.DataSource = oTable;
			// The pick is kept in Tag for ChosenCategory. Resetting the index to -1 raises this
			// handler again, which returns at the guard.
			cboCategories.Tag = cboCategories.SelectedIndex;
			cboCategories.SelectedIndex = -1;
            UpdateTable();
			RespondentWeighting_Resize(sender, e);
		}

		/// <summary>
		/// Delete clears the weight cells of each selected region's rows. A selection lying only in
		/// column 0 is ignored, and a RowCount of -1 is handled as covering every row.
		/// </summary>
		private void fpWeights_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Delete) return;
			foreach (CellRange oRegion in fpWeights_Sheet.GetSelections())
			{
				if (oRegion.Column == 0 && oRegion.ColumnCount == 1) continue;
				if (oRegion.RowCount == -1)
					for (int i = 0, n = fpWeights_Sheet.RowCount; i < n; ++i)
						fpWeights_Sheet.SetValue(i, 1, null);
				else
					for (int i = 0; i < oRegion.RowCount; ++i)
						fpWeights_Sheet.SetValue(i + oRegion.Row, 1, null);
			}
		}

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private ComboBox cboWeightVariables;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private RadioButton optWeights;
        private RadioButton optCategories;
        private TextBox txtNewWeight;
        private ComboBox cboCategories;
		private FpSpread fpWeights;
        private SheetView fpWeights_Sheet;
        private System.Windows.Forms.Label lblCategories;
        private System.Windows.Forms.Label lblNewWeight;

		/// <summary>
		/// Creates the controls and wires the handlers. The sheet's 2 columns and 5 rows are
		/// replaced when the constructor binds a table.
		/// </summary>
		private void InitializeComponent()
		{
            this.cboWeightVariables = new System.Windows.Forms.ComboBox();
            this.optWeights = new System.Windows.Forms.RadioButton();
            this.optCategories = new System.Windows.Forms.RadioButton();
            this.txtNewWeight = new System.Windows.Forms.TextBox();
            this.cboCategories = new System.Windows.Forms.ComboBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fpWeights = new FarPoint.Win.Spread.FpSpread();
            this.fpWeights_Sheet = new FarPoint.Win.Spread.SheetView();
            this.lblCategories = new System.Windows.Forms.Label();
            this.lblNewWeight = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.fpWeights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpWeights_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // cboWeightVariables
            // 
            this.cboWeightVariables.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cboWeightVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWeightVariables.FormattingEnabled = true;
            this.cboWeightVariables.Location = new System.Drawing.Point(156, 0);
            this.cboWeightVariables.Name = "cboWeightVariables";
            this.cboWeightVariables.Size = new System.Drawing.Size(293, 21);
            this.cboWeightVariables.TabIndex = 0;
            this.cboWeightVariables.SelectedIndexChanged += new System.EventHandler(this.cboWeightVariables_SelectedIndexChanged);
            // 
            // optWeights
            // 
            this.optWeights.AutoSize = true;
            this.optWeights.Location = new System.Drawing.Point(3, 2);
            this.optWeights.Name = "optWeights";
            this.optWeights.Size = new System.Drawing.Size(147, 17);
            this.optWeights.TabIndex = 3;
            this.optWeights.TabStop = true;
            this.optWeights.Text = "Weight by variable values";
            this.optWeights.UseVisualStyleBackColor = true;
            this.optWeights.CheckedChanged += new System.EventHandler(this.optWeights_CheckedChanged);
            // 
            // optCategories
            // 
            this.optCategories.AutoSize = true;
            this.optCategories.Location = new System.Drawing.Point(3, 37);
            this.optCategories.Name = "optCategories";
            this.optCategories.Size = new System.Drawing.Size(159, 17);
            this.optCategories.TabIndex = 4;
            this.optCategories.TabStop = true;
            this.optCategories.Text = "Assign weights to categories";
            this.optCategories.UseVisualStyleBackColor = true;
            this.optCategories.CheckedChanged += new System.EventHandler(this.optCategories_CheckedChanged);
            // 
            // txtNewWeight
            // 
            this.txtNewWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtNewWeight.Location = new System.Drawing.Point(168, 62);
            this.txtNewWeight.Name = "txtNewWeight";
            this.txtNewWeight.Size = new System.Drawing.Size(281, 20);
            this.txtNewWeight.TabIndex = 5;
            // 
            // cboCategories
            // 
            this.cboCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cboCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCategories.FormattingEnabled = true;
            this.cboCategories.Location = new System.Drawing.Point(168, 93);
            this.cboCategories.MaxDropDownItems = 50;
            this.cboCategories.Name = "cboCategories";
            this.cboCategories.Size = new System.Drawing.Size(281, 21);
            this.cboCategories.TabIndex = 6;
            this.cboCategories.SelectedIndexChanged += new System.EventHandler(this.cboCategories_SelectedIndexChanged);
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
            // fpWeights
            // 
            this.fpWeights.AccessibleDescription = "fpWeights, Sheet, Row 0, Column 0, ";
            this.fpWeights.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpWeights.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpWeights.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpWeights.EditModeReplace = true;
            this.fpWeights.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpWeights.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
            this.fpWeights.Location = new System.Drawing.Point(0, 122);
            this.fpWeights.Name = "fpWeights";
            this.fpWeights.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpWeights.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpWeights_Sheet});
            this.fpWeights.Size = new System.Drawing.Size(449, 259);
            this.fpWeights.TabIndex = 7;
            this.fpWeights.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpWeights.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpWeights_KeyDown);
            // 
            // fpWeights_Sheet
            // 
            this.fpWeights_Sheet.Reset();
            this.fpWeights_Sheet.SheetName = "Sheet";
            this.fpWeights_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpWeights_Sheet.ColumnCount = 2;
            this.fpWeights_Sheet.RowCount = 5;
            this.fpWeights_Sheet.RowHeader.Visible = false;
            this.fpWeights_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblCategories
            // 
            this.lblCategories.Location = new System.Drawing.Point(3, 93);
            this.lblCategories.Name = "lblCategories";
            this.lblCategories.Size = new System.Drawing.Size(159, 21);
            this.lblCategories.TabIndex = 8;
            this.lblCategories.Text = "Use categories from";
            this.lblCategories.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNewWeight
            // 
            this.lblNewWeight.Location = new System.Drawing.Point(3, 62);
            this.lblNewWeight.Name = "lblNewWeight";
            this.lblNewWeight.Size = new System.Drawing.Size(159, 21);
            this.lblNewWeight.TabIndex = 9;
            this.lblNewWeight.Text = "New weight name";
            this.lblNewWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RespondentWeighting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblNewWeight);
            this.Controls.Add(this.lblCategories);
            this.Controls.Add(this.fpWeights);
            this.Controls.Add(this.cboCategories);
            this.Controls.Add(this.txtNewWeight);
            this.Controls.Add(this.optCategories);
            this.Controls.Add(this.optWeights);
            this.Controls.Add(this.cboWeightVariables);
            this.Name = "RespondentWeighting";
            this.Size = new System.Drawing.Size(449, 381);
            this.Resize += new System.EventHandler(this.RespondentWeighting_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.fpWeights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpWeights_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
