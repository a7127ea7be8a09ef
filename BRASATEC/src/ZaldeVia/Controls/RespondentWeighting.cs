/*
 * A user control that produces respondent weights in one of two modes: pick an existing numeric
 * column whose per-respondent values serve as weights, or build a new weight variable by typing a
 * weight for each category of a categorical variable. Initialize fills both combo boxes from the
 * given columns and their DataInfo, then sets the respondent-number and weight fields. Each
 * selection or mode change rebinds the grid to a fresh two-column DataTable (label or respondent
 * number, weight), after which UpdateTable restyles it and the Resize handler splits its width.
 * m_bIgnoreEvents stops the internal handlers from rebuilding the grid during bulk changes. Verify
 * checks the grid and the new name before the result properties are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using SValueLabel = BRASATEC.ZaldeVia.Classes.ExportSymbol.SValueLabel;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class RespondentWeighting: UserControl
	{
		/// <summary>
		/// Combo box item that wraps a DataColumn; ToString supplies the text the list shows.
		/// ValueLabels holds the categories (label and value) that fill the grid in category mode
		/// or for weight segment variables, and stays null for plain numeric columns.
		/// </summary>
		public class ComboBoxDataColumn
		{
			public DataColumn Column { get; }
			public List<SValueLabel> ValueLabels { get; set; }
			
			public ComboBoxDataColumn(DataColumn column)
			{
				Column = column;
			}

			public override string ToString()
			{
				return Column.ColumnName;
			}
		}

		/// <summary>
		/// Respondent-number column; until it is set, the weight-variable handler does nothing, and
		/// PrepareWeightTable reads it for every row.
		/// </summary>
		DataColumn m_oRespNumField;
		/// <summary>
		/// Keyed by column name, as given to Initialize; read for owner categories and
		/// segment-variable checks.
		/// </summary>
		Dictionary<string, DataInfo> m_oDataInfo;
		/// <summary>
		/// Case-insensitive set of every existing column name, used to propose and check the new
		/// weight name.
		/// </summary>
		HashSet<string> m_oUsedNames;
		/// <summary>
		/// While true, the combo handlers return at once; external subscribers to
		/// WeightSelectedIndexChanged still fire.
		/// </summary>
		bool m_bIgnoreEvents;

		/// <summary>
		/// Subscriptions go straight to the weight combo, so handlers also fire when Initialize or
		/// the WeightField setter change SelectedIndex, even while m_bIgnoreEvents is set.
		/// </summary>
		[Browsable(true)] public event EventHandler WeightSelectedIndexChanged
		{
			add
			{
				cboWeightVariables.SelectedIndexChanged += value;
			}
			remove
			{
				cboWeightVariables.SelectedIndexChanged -= value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn WeightField
		{
			// In weight-variable mode, index 0 is "<None>" and yields null. In category mode a new
			// double column named from the trimmed name box is returned, not attached to any
			// table.
			get
			{
				if (optWeights.Checked)
				{
					if (cboWeightVariables.SelectedIndex > 0)
						return ((ComboBoxDataColumn)cboWeightVariables.SelectedItem).Column;
					else
						return null;
				}
				else
					return new DataColumn(txtNewWeight.Text.Trim(), typeof(double));
			}
			// Forces weight-variable mode and selects the item with the same column name. The +1
			// offsets the "<None>" string at item 0, which OfType skips: the third
			// ComboBoxDataColumn (position 2) is item 3.
			set
			{
				// The previous flag is kept so that, when called from Initialize with events
				// already suppressed, suppression lasts to the end of Initialize.
				bool bLast = m_bIgnoreEvents;
				m_bIgnoreEvents = true;

				optWeights.Checked = true;

				if (value == null)
					cboWeightVariables.SelectedIndex = 0;
				else
					cboWeightVariables.SelectedIndex = cboWeightVariables.Items.OfType<ComboBoxDataColumn>().IndexOf(c => c.Column.ColumnName == value.ColumnName) + 1;

				m_bIgnoreEvents = false;
				m_bIgnoreEvents = bLast;
				// Rebuilds the grid once directly; this is itself a no-op while the restored flag
				// is still true.
				cboWeightVariables_SelectedIndexChanged(null, null);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn RespNumField
		{
			// Write-only; a new respondent-number column changes the first grid column, so the
			// grid is rebuilt.
			set
			{
				m_oRespNumField = value;
				cboWeightVariables_SelectedIndexChanged(null, null);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SegmentVariable SegmentVariable
		{
			// Returns null in weight mode for "<None>", for columns without ValueLabels and for
			// segment variables that are not weights. A weight segment variable has its Categories
			// overwritten in place from grid column 1. In category mode a new weight segment
			// variable is built, one category per grid row.
			get
			{
				SegmentVariable segmentVariable = null;

				if (optWeights.Checked)
				{
					if (cboWeightVariables.SelectedIndex <= 0)
						return null;

					ComboBoxDataColumn oSelectedItem = (ComboBoxDataColumn)cboWeightVariables.SelectedItem;

					if (oSelectedItem.ValueLabels == null)
						return null;
					else
					{
						if (m_oDataInfo != null && m_oDataInfo.TryGetValue(oSelectedItem.Column.ColumnName, out DataInfo oDataInfo) && oDataInfo.Owner != null && oDataInfo.Owner.Category == EDataCategory.Enum.SEGMENT_VARIABLE)
						{
							segmentVariable = (SegmentVariable)oDataInfo.Owner;

							if (segmentVariable.IsWeight)
							{
								// Row i came from Categories[i] through PrepareCategoricalTable,
								// so keys are kept and only values are replaced; a new pair is
								// needed because a KeyValuePair cannot be changed.
								for (int iRow = 0; iRow < this.fpWeights_Sheet.RowCount; iRow++)
									segmentVariable.Categories[iRow] = new KeyValuePair<string, ValueType>(segmentVariable.Categories[iRow].Key, NumericHelpers.StringToDouble(fpWeights_Sheet.GetCellValue(iRow, 1)));

								return segmentVariable;
							}
							else
								return null;
						}
					}
				}
				else
				{
					// Needs a remembered category; the grid rows were made from this same list, so
					// row i pairs with label i.
					List<SValueLabel> oValueLabels = ChosenCategory.ValueLabels;

					segmentVariable = new SegmentVariable()
					{
						DataType = typeof(double),
						Name = txtNewWeight.Text.Trim(),
						IsWeight = true
					};

					for (int iRow = 0; iRow < this.fpWeights_Sheet.RowCount; iRow++)
						segmentVariable.Categories.Add(new KeyValuePair<string, ValueType>(oValueLabels[iRow].Label, NumericHelpers.StringToDouble(fpWeights_Sheet.GetCellValue(iRow, 1))));
				}

				return segmentVariable;
			}
		}

		/// <summary>
		/// Null in weight mode; otherwise the item at the index kept in Tag, because
		/// cboCategories_SelectedIndexChanged resets the combo's own SelectedIndex to -1 after each
		/// pick.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ComboBoxDataColumn ChosenCategory
		{
			get
			{
				if (optWeights.Checked)
					return null;
				else
				{
					int iIndex = (int)cboCategories.Tag;

					return (ComboBoxDataColumn)cboCategories.Items[iIndex];
				}
			}
		}

		public RespondentWeighting()
		{
			// Places each combo and text box 5 pixels right of its label and stretches it to the
			// control's right edge.
			InitializeComponent();

			cboWeightVariables.Left = optWeights.Right + 5;
			cboWeightVariables.Width = this.Width - cboWeightVariables.Left;

			txtNewWeight.Left = lblNewWeight.Right + 5;
			txtNewWeight.Width = this.Width - txtNewWeight.Left;

			cboCategories.Left = lblCategories.Right + 5;
			cboCategories.Width = txtNewWeight.Width;

			//Add "edit mode" shortcuts to fpWeights
			InputMap im = this.fpWeights.GetInputMap(InputMapMode.WhenFocused);
			im.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);	//begin editing with F2
			im.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);	//Default move action to Enterkey is right

			// The same keys are mapped for when a child of the grid, such as an open cell editor,
			// holds focus.
			im = this.fpWeights.GetInputMap(InputMapMode.WhenAncestorOfFocused);
			im.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);	//begin editing with F2
			im.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);	//Default move action to Enterkey is right

			// An empty two-column table is bound first so UpdateTable has a column 1 to style
			// before Initialize runs.
			DataTable oDT = new DataTable();
			oDT.Columns.Add("Category", typeof(string));
			oDT.Columns.Add("Weight", typeof(double));

			fpWeights_Sheet.DataSource = oDT;
			UpdateTable();
		}

		/// <summary>
		/// Values are always checked first, so a bad weight is reported before a bad name; the name
		/// is checked only in category mode.
		/// </summary>
		public bool Verify(IWin32Window parent)
		{
			bool bWeightsValued = VerifyWeightValues(parent);
			if (!optWeights.Checked)
				return bWeightsValued && VerifyWeightName(parent);
			else
				return bWeightsValued;
		}

		/// <summary>
		/// In weight mode only a weight segment variable's grid is checked; any other selection
		/// passes at once. In category mode an empty grid means no category has been picked. Then
		/// each row's weight must parse as a double, and the first failing cell is made active and
		/// scrolled into view.
		/// </summary>
		private bool VerifyWeightValues(IWin32Window parent)
		{
			if (optWeights.Checked)
			{
				if (cboWeightVariables.SelectedIndex < 1)
					return true;

				ComboBoxDataColumn oSelectedItem = (ComboBoxDataColumn)cboWeightVariables.SelectedItem;

				if (oSelectedItem.ValueLabels == null)
					return true;

				DataColumn oWeightField = oSelectedItem.Column;
				bool bIsSegmentVariable = false;

				if (m_oDataInfo.TryGetValue(oWeightField.ColumnName, out DataInfo oDataInfo) && oDataInfo != null && oDataInfo.Owner != null && oDataInfo.Owner.Category == EDataCategory.Enum.SEGMENT_VARIABLE)
					bIsSegmentVariable = ((SegmentVariable)oDataInfo.Owner).IsWeight;

				if (!bIsSegmentVariable)
					return true;
			}
			else if (fpWeights_Sheet.RowCount == 0)
			{
				MessageBox.Show(parent, "Please choose categories to assign weights.", "Lighthouse Studio", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				cboCategories.Focus();
				return false;
			}

			//Make sure that all weights entered are actually numbers!
			for (int iWeight = 0; iWeight < fpWeights_Sheet.Rows.Count; iWeight++)
			{
				if (!NumericHelpers.IsDouble(fpWeights_Sheet.GetCellValue(iWeight, 1)))
				{
					MessageBox.Show(parent, "Value not specified.", "Lighthouse Studio",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					fpWeights_Sheet.ActiveRowIndex = iWeight;
					fpWeights_Sheet.ActiveColumnIndex = 1;
					fpWeights.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Center);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// First the name manager's rules for a question name, which fill strErrorMsg; then a
		/// case-insensitive clash with any existing column name.
		/// </summary>
		private bool VerifyWeightName(IWin32Window parent)
		{
			var strErrorMsg = "";
			if (!((NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager")).Verify(txtNewWeight.Text.Trim(), ENameType.Enum.QUESTION, ref strErrorMsg))
			{
				MessageBox.Show(parent, strErrorMsg, "Lighthouse Studio", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtNewWeight.Focus();
				return false;
			}
			else if (m_oUsedNames.Contains(txtNewWeight.Text.Trim()))
			{
				MessageBox.Show(parent, "The name is already in use by another variable.", "Lighthouse Studio",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtNewWeight.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Must run before the control is used, since it sets m_oDataInfo and m_oUsedNames. With
		/// events suppressed it fills both lists, sets the two fields, proposes a name and selects
		/// weight mode, then rebuilds the grid once.
		/// </summary>
		public void Initialize(DataColumn oRespNum, DataColumn oWeight, List<DataColumn> oDataColumns, Dictionary<string, DataInfo> oDataInfo)
		{
			m_bIgnoreEvents = true;

			m_oDataInfo = oDataInfo;
			m_oUsedNames = new HashSet<string>(oDataInfo.Keys, StringComparer.OrdinalIgnoreCase);

			// Only these column types qualify; decimal, string or other columns are skipped.
			HashSet<Type> oNumericTypes = new HashSet<Type>()
			{
				typeof(int),
				typeof(long),
				typeof(double),
				typeof(float)
			};

			cboWeightVariables.BeginUpdate();
			cboWeightVariables.Items.Clear();
			// Item 0 is the only string item; every later item is a ComboBoxDataColumn, which the
			// casts of SelectedItem for index above 0 rely on.
			cboWeightVariables.Items.Add("<None>");

			cboCategories.BeginUpdate();
			cboCategories.Items.Clear();

			// Natural order, so a name like Q2 sorts before Q10.
			NaturalStringComparer oNaturalStringComparer = new NaturalStringComparer(false);


			foreach (DataColumn oColumn in oDataColumns.OrderBy(c => c.ColumnName, oNaturalStringComparer))
			{
				if (!oNumericTypes.Contains(oColumn.DataType))
					continue;

				if (oDataInfo.TryGetValue(oColumn.ColumnName, out DataInfo oInfo) && oInfo.Owner != null)
				{
					// Columns of these owner categories are never offered in either list.
					if (oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_TEXT
						|| oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_TEXTAREA
						|| oInfo.Owner.Category == EDataCategory.Enum.MAXDIFF
						|| oInfo.Owner.Category == EDataCategory.Enum.MAXDIFF_SYSTEM
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_BYO
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_SCREENING
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_MUST_HAVE
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_UNACCEPTABLE
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_CHOICE_TASK
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_CALIBRATION
						|| oInfo.Owner.Category == EDataCategory.Enum.ACBC_SYSTEM
						|| oInfo.Owner.Category == EDataCategory.Enum.CONSTRUCTED_LIST)
						continue;
					else if (oInfo.Owner.Category == EDataCategory.Enum.SEGMENT_VARIABLE)
					{
						SegmentVariable oSegment = (SegmentVariable)oInfo.Owner;
						ComboBoxDataColumn oComboBoxDataColumn = new ComboBoxDataColumn(oColumn);

						// A weight segment variable lists its own categories with their stored
						// weights and goes only in the weight list; other segment variables go in
						// both lists.
						if (oSegment.IsWeight)
							oComboBoxDataColumn.ValueLabels = oSegment.Categories.Select(pair => new SValueLabel() { Label = pair.Key, Value = pair.Value }).ToList();
						else
						{
							oComboBoxDataColumn.ValueLabels = oInfo.Owner.GetValueLabels(oColumn.ColumnName);
							cboCategories.Items.Add(oComboBoxDataColumn);
						}

						cboWeightVariables.Items.Add(oComboBoxDataColumn);
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.QUOTA)
					{
						ComboBoxDataColumn oComboBoxDataColumn = new ComboBoxDataColumn(oColumn);
						oComboBoxDataColumn.ValueLabels = oInfo.Owner.GetValueLabels(oColumn.ColumnName);

						cboWeightVariables.Items.Add(oComboBoxDataColumn);
						cboCategories.Items.Add(oComboBoxDataColumn);
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.SELECT)
					{
						SelectQuestion oSelect = (SelectQuestion)oInfo.Owner;
							
						// Only single-choice selects (radio or combo) have one category per
						// respondent, so only those are offered.
						if (oSelect.SelectType != ESelectQuestionType.Enum.RADIO
							&& oSelect.SelectType != ESelectQuestionType.Enum.COMBO)
							continue;

						ComboBoxDataColumn oComboBoxDataColumn = new ComboBoxDataColumn(oColumn);
						oComboBoxDataColumn.ValueLabels = oInfo.Owner.GetValueLabels(oColumn.ColumnName);
						cboWeightVariables.Items.Add(oComboBoxDataColumn);
						cboCategories.Items.Add(oComboBoxDataColumn);
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.SEMANTIC_DIFFERENTIAL)
					{
						SemanticDiffQuestion oSD = (SemanticDiffQuestion)oInfo.Owner;
						ComboBoxDataColumn oComboBoxDataColumn = new ComboBoxDataColumn(oColumn);

						// Added to the weight list before the check, so with custom scale point
						// values it stays there with null ValueLabels and is shown as a plain
						// per-respondent column.
						cboWeightVariables.Items.Add(oComboBoxDataColumn);

						if (oSD.CustomScalePointValues)
							continue;

						oComboBoxDataColumn.ValueLabels = oInfo.Owner.GetValueLabels(oColumn.ColumnName);

						cboCategories.Items.Add(oComboBoxDataColumn);
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.GRID)
					{
						AddGridItem(oInfo);
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.NUMERIC
						|| oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_NUMERIC
						|| oInfo.Owner.Category == EDataCategory.Enum.RANKING
						|| oInfo.Owner.Category == EDataCategory.Enum.CONSTANT_SUM)
					{
						cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));
						continue;
					}
					else if (oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_COMBO_BOX
						|| oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_HIDDEN
						|| oInfo.Owner.Category == EDataCategory.Enum.FREE_FORMAT_RADIO
						|| oInfo.Owner.Category == EDataCategory.Enum.PASS_IN_FIELD
						|| oInfo.Owner.Category == EDataCategory.Enum.PASSWORD_FIELD
						|| oInfo.Owner.Category == EDataCategory.Enum.MERGED_FIELD
						|| oInfo.Owner.Category == EDataCategory.Enum.MERGED_VARIABLE)
					{
						// Offered only when the stored data type is integer or double.
						if (oInfo.DataType == EDataType.Enum.INTEGER || oInfo.DataType == EDataType.Enum.DOUBLE)
							cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));

						continue;
					}

					// Any owner category not listed above is skipped.
					continue;
				}

				cboWeightVariables.Items.Add(new ComboBoxDataColumn(oColumn));
			}

			cboWeightVariables.EndUpdate();
			cboCategories.EndUpdate();

			// Tag -1 means no category chosen yet; ChosenCategory reads this value.
			cboCategories.Tag = -1;
			cboCategories.SelectedIndex = -1;

			this.RespNumField = oRespNum;
			this.WeightField = oWeight;

			// Proposes a default name built from "NewWeight" against the set of used names.
			txtNewWeight.Text = NamingHelpers.MangleName("NewWeight", m_oUsedNames);

			optWeights.Checked = true;
			m_bIgnoreEvents = false;

			// Events are enabled again, so this is the one rebuild that takes effect.
			cboWeightVariables_SelectedIndexChanged(cboWeightVariables, EventArgs.Empty);
		}

		/// <summary>
		/// Offers one grid column in the lists according to the type of the grid variable it
		/// belongs to; columns whose variable cannot be matched, or whose type is not handled, add
		/// nothing.
		/// </summary>
		private void AddGridItem(DataInfo oInfo)
		{
			GridQuestion oGrid = (GridQuestion)oInfo.Owner;

			// The column belongs to one grid variable, numbered after _r in its name when the
			// variables are rows and after _c when they are columns. One entry is added for that
			// variable, and it wraps the oInfo.DBInfo column.
			Match oVariableMatch = Regex.Match(oInfo.DBInfo.ColumnName.Substring(oGrid.Name.Length),
				(oGrid.VariableDir == EGridDirection.Enum.ROWS ? "_r" : "_c") + @"(\d+)");
			// Regex.Match takes the first match: a column "G1_r3_c2" of grid "G1" with row
			// variables yields 3, which pairs with variable index 2.
			for (var iVariable = 0; iVariable < oGrid.Variables.Count; iVariable++)
			{
				// Suffix numbers are 1-based while the loop index is 0-based.
				if (!oVariableMatch.Success || int.Parse(oVariableMatch.Groups[1].Value) != iVariable + 1)
					continue;
				switch (oGrid.Variables[iVariable].VariableType)
				{
				case EGridVariableType.Enum.NUMERIC:
				case EGridVariableType.Enum.CONSTANT_SUM:
				case EGridVariableType.Enum.RANKING:
					cboWeightVariables.Items.Add(new ComboBoxDataColumn(oInfo.DBInfo));
					return;
				case (EGridVariableType.Enum.SELECT):
					GridVariableSelect oGridVarSelect = (GridVariableSelect)oGrid.Variables[iVariable];

					ListManager ListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");

					PredefinedList oTopCats, oSideCats;

					// Which list is "top" and which is "side" swaps with the grid's variable
					// direction.
					if (oGrid.VariableDir == EGridDirection.Enum.ROWS)
					{
						oTopCats = ListManager.GetParentListByName(oGrid.RowListName);
						oSideCats = ListManager.GetParentListByName(oGrid.ColListName);
					}
					else
					{
						oTopCats = ListManager.GetParentListByName(oGrid.ColListName);
						oSideCats = ListManager.GetParentListByName(oGrid.RowListName);
					}

					// A missing side list counts as zero categories.
					int iSideCatsCount = oSideCats == null ? 0 : oSideCats.Count;

					if (oGridVarSelect.SelectType == ESelectQuestionType.Enum.RADIO
						|| oGridVarSelect.SelectType == ESelectQuestionType.Enum.COMBO)
					{
						List<UploadSymbol> oUploadSymbols = new List<UploadSymbol>();

						oGridVarSelect.LoadUploadSymbols(oUploadSymbols, new CoReportProgress(), ESymbolUse.Enum.EXPORT, oGrid, iVariable, oTopCats, oSideCats, iSideCatsCount, "");

						ComboBoxDataColumn oComboBoxDataColumn = new ComboBoxDataColumn(oInfo.DBInfo);
						cboWeightVariables.Items.Add(oComboBoxDataColumn);
						// Only the first loaded symbol's value labels are used for the categories.
						oComboBoxDataColumn.ValueLabels = oUploadSymbols[0].ValueLabels(new EmptyCreateExportSymbols(), null, oUploadSymbols[0].ToExportSymbolArgs);
						cboCategories.Items.Add(oComboBoxDataColumn);
						return;
					}

					break;
				}
			}
		}

		/// <summary>
		/// Builds a read-only table of respondent number and weight value for each active
		/// respondent. When the weight column is the respondent-number column itself, adding two
		/// clones with the same name would throw DuplicateNameException, so both columns are
		/// created by type and the number is repeated.
		/// </summary>
		DataTable PrepareWeightTable(ComboBoxDataColumn oSelectedItem)
		{
			DataColumn oWeightField = oSelectedItem.Column;
			DataTable oDataTable = new DataTable();

			// Grab respondent ID from active respondents, add to table
			// Find weight value
			// Add to table
			if (oWeightField.ColumnName == m_oRespNumField.ColumnName)
			{
				oDataTable.Columns.Add(m_oRespNumField.ColumnName, m_oRespNumField.DataType);
				oDataTable.Columns.Add("Weight", m_oRespNumField.DataType);

				foreach (RespondentRecord oRecord in RespondentsDataTable.ActiveRespondentsDataTable.Respondents)
				{
					var oRespNum = oRecord[m_oRespNumField.ColumnName];
					oDataTable.Rows.Add(oRespNum, oRespNum);
				}

				oDataTable.Columns[0].ReadOnly = true;
				oDataTable.Columns[1].ReadOnly = true;
			}
			else
			{
				// Clones are needed because a DataColumn can belong to only one DataTable; they
				// keep the source data types.
				oDataTable.Columns.Add(m_oRespNumField.Clone());
				oDataTable.Columns.Add(oWeightField.Clone()); //Copy!

				oDataTable.Columns[1].ColumnName = "Weight";
				oDataTable.Columns[1].Caption = "Weight";

				foreach (RespondentRecord oRecord in RespondentsDataTable.ActiveRespondentsDataTable.Respondents)
				{
					var oRespNum = oRecord[m_oRespNumField.ColumnName];
					var oWeight = oRecord[oWeightField.ColumnName];
					var oWeightString = oWeight != null ? oWeight.ToString() : null;
					// A null value, or one whose text is empty, is stored as DBNull so the grid
					// shows a blank cell.
					oDataTable.Rows.Add(oRespNum, string.IsNullOrEmpty(oWeightString) ? DBNull.Value : oWeight);
				}

				oDataTable.Columns[0].ReadOnly = true;
				oDataTable.Columns[1].ReadOnly = true;
			}

			return oDataTable;
		}

		/// <summary>
		/// One row per value label. With bUpdate the label's Value becomes the weight, showing
		/// stored weights; otherwise every weight starts at 1. Only the weight column is editable.
		/// </summary>
		static DataTable PrepareCategoricalTable(ComboBoxDataColumn oSelectedItem, bool bUpdate)
		{
			DataTable oDataTable = new DataTable();

			List<SValueLabel> oData = oSelectedItem.ValueLabels;

			oDataTable.Columns.Add("Category", typeof(string));
			oDataTable.Columns.Add("Weight", typeof(double));

			// Notifications, index maintenance and constraints are suspended while the rows load.
			oDataTable.BeginLoadData();

			foreach (SValueLabel oRow in oData)
				oDataTable.Rows.Add(oRow.Label, bUpdate ? oRow.Value : (object)1d);

			oDataTable.Columns[0].ReadOnly = true;
			oDataTable.Columns[1].ReadOnly = false;

			oDataTable.EndLoadData();

			return oDataTable;
		}

		void RefreshUI()
		{
			cboWeightVariables.Enabled = optWeights.Checked;

			lblCategories.Enabled = optCategories.Checked;
			cboCategories.Enabled = optCategories.Checked;
			lblNewWeight.Enabled = optCategories.Checked;
			txtNewWeight.Enabled = optCategories.Checked;

			// The grid is usable in category mode, or when a real weight variable rather than
			// "<None>" is selected.
			fpWeights.Enabled = optCategories.Checked || cboWeightVariables.SelectedIndex > 0;
		}

		/// <summary>
		/// Runs after each DataSource change to restyle both columns and to limit weight input to
		/// decimal text.
		/// </summary>
		void UpdateTable()
		{
			DataTable oDataTable = (DataTable)fpWeights_Sheet.DataSource;
			Column oColumn = fpWeights_Sheet.Columns[1];
			// Allows an optional minus, up to 9 integer digits and up to 15 decimals; "-12.5" is
			// accepted, while "1e3" and "1,5" are refused.
			oColumn.CellType = new RegularExpressionCellType()
			{
				RegularExpression = @"^-?\d{0,9}(?>\.\d{0,15})?$",
				EnableSubEditor = false
			};

			fpWeights_Sheet.Columns[0].BackColor = SystemColors.ButtonFace;
			fpWeights_Sheet.Columns[0].VerticalAlignment = CellVerticalAlignment.Center;

			//if the weight field is readonly, then all the weight fields are readonly, which we want to indicate visually
			if (oDataTable.Columns[1].ReadOnly)
				fpWeights_Sheet.Columns[1].BackColor = SystemColors.ButtonFace;
			else
				fpWeights_Sheet.Columns[1].ResetBackColor();
				
			fpWeights_Sheet.Columns[1].VerticalAlignment = CellVerticalAlignment.Center;
		}

		private void RespondentWeighting_Resize(object sender, EventArgs e)
		{
			// Each column gets half of what remains after the scroll bar and a 10-pixel margin; a
			// width of 449 with a 17-pixel bar gives (449-17-10)>>1 = 211.
			int iHalfColumnWidth = (this.Width - SystemInformation.VerticalScrollBarWidth - 10) >> 1;

			//user shrinking control so much that text is overlapping itself and not even readable.  lets just stop it cold
			if (iHalfColumnWidth <= 10)
				return;

			fpWeights_Sheet.Columns[0].Width = iHalfColumnWidth;
			fpWeights_Sheet.Columns[1].Width = iHalfColumnWidth;
		}

		/// <summary>
		/// RadioButton CheckedChanged fires on both checking and unchecking, so this runs on every
		/// mode switch; it forgets the chosen category and rebuilds the grid for weight mode.
		/// </summary>
		private void optWeights_CheckedChanged(object sender, EventArgs e)
		{
			this.RefreshUI();

			cboCategories.Tag = -1;

			cboWeightVariables_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// Category mode starts with an empty, enabled grid; rows appear only once a category
		/// source is picked.
		/// </summary>
		private void optCategories_CheckedChanged(object sender, EventArgs e)
		{
			this.RefreshUI();

			DataTable oDataTable = new DataTable();

			oDataTable.Columns.Add("Category", typeof(string));
			oDataTable.Columns.Add("Weight", typeof(double));

			fpWeights_Sheet.DataSource = oDataTable;
			fpWeights.Enabled = true;

			RespondentWeighting_Resize(sender, e);
		}

		/// <summary>
		/// Guarded so it does nothing while suppressed, in the designer, or before a
		/// respondent-number field is set. "&lt;None&gt;", or a list holding only "&lt;None&gt;",
		/// gives an empty, disabled grid. A weight segment variable gets the editable category
		/// table with its stored weights; any other column gets the read-only per-respondent table.
		/// </summary>
		private void cboWeightVariables_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.m_bIgnoreEvents || this.DesignMode || m_oRespNumField == null)
				return;

			if (cboWeightVariables.SelectedIndex <= 0 || cboWeightVariables.Items.Count < 2)
			{
				DataTable oDataTable = new DataTable();
				oDataTable.Columns.Add(m_oRespNumField.ColumnName, typeof(string));
				oDataTable.Columns.Add("Weight", typeof(double));
				fpWeights_Sheet.DataSource = oDataTable;
				fpWeights.Enabled = false;
			}
			else
			{
				fpWeights.Enabled = true;

				ComboBoxDataColumn oSelectedItem = (ComboBoxDataColumn)cboWeightVariables.SelectedItem;
				DataColumn oWeightField = oSelectedItem.Column;
				bool bIsSegmentVariable = false;

				if (m_oDataInfo.TryGetValue(oWeightField.ColumnName, out DataInfo oDataInfo) && oDataInfo != null && oDataInfo.Owner != null && oDataInfo.Owner.Category == EDataCategory.Enum.SEGMENT_VARIABLE)
					bIsSegmentVariable = ((SegmentVariable)oDataInfo.Owner).IsWeight;

				fpWeights_Sheet.DataSource = (bIsSegmentVariable) ? PrepareCategoricalTable(oSelectedItem, true) : PrepareWeightTable(oSelectedItem);
			}

			this.UpdateTable();
			this.RespondentWeighting_Resize(this, EventArgs.Empty);
		}

		/// <summary>
		/// Builds a fresh table with weight 1 per label, then copies old weights by row position
		/// over the shared rows: old weights 2, 3, 4 with a new source of 5 labels give 2, 3, 4, 1,
		/// 1.
		/// </summary>
		private void cboCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			if (cboCategories.SelectedIndex >= 0)
			{
				ComboBoxDataColumn oColumn = (ComboBoxDataColumn)cboCategories.SelectedItem;
				DataTable oMergedTable = PrepareCategoricalTable(oColumn, false);
				DataTable oOldTable = (DataTable)fpWeights_Sheet.DataSource;

				for (int i = 0, iMax = Math.Min(oMergedTable.Rows.Count, oOldTable.Rows.Count); i < iMax; i++)
					oMergedTable.Rows[i][1] = oOldTable.Rows[i][1];

				fpWeights_Sheet.DataSource = oMergedTable;

				// The pick is kept in Tag and the combo cleared, so choosing the same entry again
				// changes the index and reruns the merge. The inner event raised by setting -1
				// fails the check above and does nothing.
				cboCategories.Tag = cboCategories.SelectedIndex;
				cboCategories.SelectedIndex = -1;

				this.UpdateTable();
				this.RespondentWeighting_Resize(sender, e);
			}
		}

		/// <summary>
		/// Delete clears the weight cell (column 1) on every row of each selected range. A range
		/// covering only column 0 is skipped; any other range clears column 1 for its rows, and a
		/// RowCount of -1 is handled as all rows.
		/// </summary>
		private void fpWeights_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Delete)
			{
				ICollection<CellRange> selections = fpWeights_Sheet.GetSelections();

				foreach (CellRange oSelection in selections)
				{
					//Dont delete the first column!
					if (oSelection.Column == 0 && oSelection.ColumnCount == 1)
						continue;

					if (oSelection.RowCount == -1)
					{
						for (int iRow = 0; iRow < fpWeights_Sheet.RowCount; iRow++)
							fpWeights_Sheet.SetValue(iRow, 1, null);
					}
					else
					{
						for (int iRow = 0; iRow < oSelection.RowCount; iRow++)
							fpWeights_Sheet.SetValue((iRow + oSelection.Row), 1, null);
					}
				}
			}
		}
	}
}
