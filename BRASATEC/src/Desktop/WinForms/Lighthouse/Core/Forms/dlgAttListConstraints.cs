/*
 * A modal dialog that edits ranking constraints for the levels of one attribute at a time. For the
 * summed-price attribute it edits only a sign constraint. The caller sets AttListIndex, AttNames,
 * Exercise, ExerciseAna and DataInfo before showing it. Load fills the combos, and selecting the
 * first attribute raises the change handler, which switches the visible controls and copies the
 * stored constraints into the grid. Each later attribute switch verifies and saves the attribute
 * being left, and OK does the same for the one still shown. Edits are written straight into the
 * CAttListMemberAna objects held by ExerciseAna.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using LighthouseStudio.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public class dlgAttListConstraints : Form
	{
		/// <summary>
		/// Used only to fetch the "ListManager" listener when a level list has to be resolved.
		/// </summary>
		private readonly IEventManager _eventManager;

		/// <summary>
		/// Shows the validation and usage messages; its result is ignored everywhere.
		/// </summary>
		private readonly IDialogService _dialogService;

		/// <summary>
		/// True only while VerifyCurConstraints sets the attribute combo back itself.
		/// </summary>
		private bool m_bManualAttributeChange;

		/// <summary>
		/// Names of numeric and integer questions, built in QuestionSymbolsToUI during Load;
		/// VerifyCurConstraints treats them as valid cell values.
		/// </summary>
		private HashSet<string> m_dictQuestionSymbols;

		/// <summary>
		/// Position in cboAttribute whose data the grid currently holds; every GetAttListIndex call
		/// depends on it.
		/// </summary>
		private int m_lCurAttributeComboIndex;

		/// <summary>
		/// Attribute-list index of the summed-price attribute, or -1 from FindIndex when there is
		/// none, so no real list index matches it.
		/// </summary>
		private int m_lSummedPricingAttListIndex;

		private BRASATEC.ZaldeVia.Classes.AcbcExercise m_oExercise;

		private IContainer components;

		private Label _lblAttribute_0;

		private ComboBox cboQuestionSymbol;

		private Button cmdQuestionSymbolAdd;

		private Button cmdOK;

		private Button cmdCancel;

		private ComboBox cboAttribute;

		private Label lblQuestionSymbol;

		private ToolTip ToolTipMain;

		private ComboBox cboSummedPriceConstraint;

		private Label lblSummedPriceConstraint;

		private DataGridView fpConstraints;

		private Button cmdAddPreferenceGroup;

		private Button cmdRemovePreferenceGroup;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

		private Label lblApplyToColumn;

		private Button cmdFillBestToWorst;

		private Button cmdFillWorstToBest;

		private DataGridViewTextBoxColumn Level;

		private DataGridViewTextBoxColumn RelativePreference;

		/// <summary>
		/// One-element array filled by InitializelblAttribute after the controls exist.
		/// </summary>
		private Label[] lblAttribute = new Label[1];

		/// <summary>
		/// Parallel to AttNames: entry i is the attribute-list index for combo item i.
		/// </summary>
		public List<int> AttListIndex { private get; set; }

		/// <summary>
		/// Combo captions in display order; their count sets how many attributes can be chosen.
		/// </summary>
		public List<string> AttNames { private get; set; }


		/// <summary>
		/// Must be assigned before the dialog loads, because Load and every handler compare against
		/// the cached summed-price index; the setter dereferences the value at once.
		/// </summary>
		public BRASATEC.ZaldeVia.Classes.AcbcExercise Exercise
		{
			get
			{
				return m_oExercise;
			}
			set
			{
				m_oExercise = value;
				// Cached so that every later comparison against the summed-price attribute is one
				// integer check; it is refreshed whenever the exercise is replaced.
				m_lSummedPricingAttListIndex = m_oExercise.AttributeListManager.Attributes.FindIndex(a => a.AttributeType == AcbcAttributeType.SummedPrice);
			}
		}

		/// <summary>
		/// Supplies the CAttListMemberAna per attribute that ConstraintsToUI reads and
		/// SaveCurConstraints overwrites in place.
		/// </summary>
		public AcbcExerciseAna ExerciseAna { get; set; }

		/// <summary>
		/// Keyed by question name; only entries with a numeric or integer data type are used.
		/// </summary>
		public Dictionary<string, DataInfo> DataInfo { get; set; }

		/// <summary>
		/// Overwritten in Load, so a value set by the caller before showing is replaced.
		/// </summary>
		public string HelpContextId { get; set; }

		/// <summary>
		/// Only builds the controls; the data properties are read no earlier than Load, so they may
		/// be set after construction.
		/// </summary>
		public dlgAttListConstraints(IEventManager eventManager, IDialogService dialogService)
		{
			_eventManager = eventManager;
			_dialogService = dialogService;
			InitializeComponent();
			// Runs after InitializeComponent because it stores the label that method creates.
			InitializelblAttribute();
		}

		private void cboAttribute_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips the event raised when verification forces the combo back to the attribute that
			// failed.
			if (m_bManualAttributeChange)
			{
				return;
			}
			if (cboAttribute.SelectedIndex == m_lCurAttributeComboIndex)
			{
				return;
			}
			// Index -1 means no attribute has been shown yet (set on load), so there is nothing to
			// verify or save on the first selection.
			if (m_lCurAttributeComboIndex > -1)
			{
				// A failed check leaves m_lCurAttributeComboIndex unchanged and keeps the grid
				// showing the attribute that failed.
				if (!VerifyCurConstraints())
				{
					return;
				}
				SaveCurConstraints();
			}
			// Must be updated before ShowPriceUI and ConstraintsToUI, because both read the
			// attribute through GetAttListIndex.
			m_lCurAttributeComboIndex = cboAttribute.SelectedIndex;
			ShowPriceUI();
			ConstraintsToUI();
		}

		/// <summary>
		/// On a failed check the dialog stays open with the bad cell made current; setting
		/// DialogResult closes the modal form.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (!Verify())
			{
				return;
			}
			Save();
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void cmdQuestionSymbolAdd_Click(object sender, EventArgs e)
		{
			// Beeps unless a question is chosen and the first selected cell is outside the
			// read-only Level column.
			if (cboQuestionSymbol.SelectedIndex == -1 || fpConstraints.SelectedCells.Count == 0 || fpConstraints.SelectedCells[0].ColumnIndex == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// Writes the question name into each selected cell, replacing whatever was there.
			foreach (DataGridViewCell cell in fpConstraints.SelectedCells)
			{
				fpConstraints[cell.ColumnIndex, cell.RowIndex].Value = cboQuestionSymbol.Text;
			}
			fpConstraints.Focus();
		}

		/// <summary>
		/// Order matters: the price combo items and question set must exist before
		/// AttributeNamesToUI triggers the first grid build.
		/// </summary>
		private void dlgAttListConstraints_Load(object sender, EventArgs e)
		{
			HelpContextId = "UtilityConstraintsIncluding";
			m_lCurAttributeComboIndex = -1;
			// This item order must match the index mapping used in ConstraintsToUI and
			// SaveCurConstraints: 0 none, 1 positive, 2 negative.
			cboSummedPriceConstraint.Items.Add("No constraint");
			cboSummedPriceConstraint.Items.Add("Constrain positive");
			cboSummedPriceConstraint.Items.Add("Constrain negative");
			QuestionSymbolsToUI();
			// Setting SelectedIndex to 0 here raises the change handler, which builds the first
			// grid; it therefore has to run after the question symbols are loaded.
			AttributeNamesToUI();
			fpConstraints.ClearSelection();
			// The summed-price view hides the grid, so a preselected cell is only useful for other
			// attributes.
			if (GetAttListIndex() != m_lSummedPricingAttListIndex && fpConstraints.RowCount > 0)
			{
				fpConstraints.Rows[0].Cells[1].Selected = true;
			}
		}

		/// <summary>
		/// Delete is handled only when no cell editor is open, so inside an editor it stays a
		/// normal text deletion; cells are blanked, never rows removed.
		/// </summary>
		private void fpConstraint_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && fpConstraints.CurrentCell != null && !fpConstraints.CurrentCell.IsInEditMode)
			{
				// A single selected cell is cleared through CurrentCell; a multi-cell selection
				// clears every selected cell.
				if (fpConstraints.SelectedCells.Count == 1)
				{
					fpConstraints.CurrentCell.Value = "";
					return;
				}
				foreach (DataGridViewCell c in fpConstraints.SelectedCells)
				{
					c.Value = "";
				}
			}
		}

		/// <summary>
		/// F1 opens the topic named by HelpContextId, and marking it handled stops the event from
		/// being passed on.
		/// </summary>
		private void dlgAttListConstraints_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Cloning column 1 gives the new set the same column type and width as the first set.
		/// </summary>
		private void cmdAddPreferenceGroup_Click(object sender, EventArgs e)
		{
			fpConstraints.Columns[1].HeaderText = "Relative Preference Set 1";
			// Taken before the clone is added, so with two columns now the new column is titled
			// "Set 2".
			string headerText = "Relative Preference Set " + fpConstraints.ColumnCount.ToString();
			fpConstraints.Columns.Add((DataGridViewColumn)fpConstraints.Columns[1].Clone());
			fpConstraints.Columns[fpConstraints.ColumnCount - 1].HeaderText = headerText;
			fpConstraints.Columns[fpConstraints.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
		}

		private void cmdRemovePreferenceGroup_Click(object sender, EventArgs e)
		{
			// With nothing selected the removal loop runs zero times, so only this message appears
			// and the header check below still runs.
			if (fpConstraints.SelectedCells.Count == 0)
			{
				_dialogService.Present("Please select any cell in the column to remove a relative preference group column.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
			}
			// Iterates backwards with a bounds check because removing a column also removes its
			// selected cells, which shrinks SelectedCells while the loop is running.
			for (int i = fpConstraints.SelectedCells.Count - 1; i >= 0; i--)
			{
				if (i >= fpConstraints.SelectedCells.Count)
				{
					continue;
				}
				DataGridViewCell curCell = fpConstraints.SelectedCells[i];
				// Column 0 holds the levels and column 1 is the last set, which must stay.
				if (curCell.ColumnIndex < 2)
				{
					_dialogService.Present("You cannot delete the first or second column.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
					break;
				}
				// Removing by the cell's column index means several selected cells in one column
				// remove it once; the bounds check above skips cells that vanished with it.
				fpConstraints.Columns.RemoveAt(curCell.ColumnIndex);
			}
			// With only one set left, it goes back to the unnumbered title.
			if (fpConstraints.Columns.Count == 2)
			{
				fpConstraints.Columns[1].HeaderText = "Relative Preference";
			}
		}

		private void cmdFillBestToWorst_Click(object sender, EventArgs e)
		{
			// Passes when at least one non-Level cell could be involved; if Level is selected with
			// others, FillColumn skips column 0 itself.
			if (fpConstraints.SelectedCells.Count < 1 || (fpConstraints.SelectedCells.Count == 1 && fpConstraints.SelectedCells[0].ColumnIndex == 0))
			{
				SystemSounds.Beep.Play();
				return;
			}
			// Starting at the row count makes the first row the highest rank: with 3 rows the
			// column becomes 3, 2, 1.
			FillColumn(fpConstraints.RowCount, true);
		}

		/// <summary>
		/// Numbers each distinct selected column except Level, using every row and not only the
		/// selected cells. Best to worst with 4 rows writes 4,3,2,1; worst to best writes 1,2,3,4.
		/// The HashSet makes sure each column is filled only once.
		/// </summary>
		private void FillColumn(int startCounter, bool bDown)
		{
			int rowCount = fpConstraints.RowCount;
			int rankValue = startCounter;
			HashSet<int> filledColumns = new HashSet<int>();
			foreach (DataGridViewCell selectedCell in fpConstraints.SelectedCells)
			{
				if (selectedCell.ColumnIndex != 0 && filledColumns.Add(selectedCell.ColumnIndex))
				{
					rankValue = startCounter;
					for (int i = 0; i < rowCount; i++)
					{
						fpConstraints[selectedCell.ColumnIndex, i].Value = ((!bDown) ? (rankValue++) : (rankValue--));
					}
				}
			}
		}

		/// <summary>
		/// Starts at 1 and counts up, so the first row gets the lowest rank: with 3 rows, 1, 2, 3.
		/// </summary>
		private void cmdFillWorstToBest_Click(object sender, EventArgs e)
		{
			if (fpConstraints.SelectedCells.Count < 1 || (fpConstraints.SelectedCells.Count == 1 && fpConstraints.SelectedCells[0].ColumnIndex == 0))
			{
				SystemSounds.Beep.Play();
				return;
			}
			FillColumn(1, false);
		}

		/// <summary>
		/// Combo order follows AttNames, which is what GetAttListIndex relies on to map back
		/// through AttListIndex.
		/// </summary>
		private void AttributeNamesToUI()
		{
			for (int i = 0; i < AttNames.Count; i++)
			{
				cboAttribute.Items.Add(AttNames[i]);
			}
			if (cboAttribute.Items.Count > 0)
			{
				cboAttribute.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Columns are kept, only rows are cleared, and the question picker is hidden since there
		/// is nothing to reference.
		/// </summary>
		private void ConstraintsGridNoRows()
		{
			fpConstraints.RowCount = 0;
			ShowQuestionSymbol(bShow: false);
		}

		/// <summary>
		/// Sizes the grid to the parent list: one row per level and one column per preference set
		/// after the Level column. Stored lists are trimmed or padded with blanks to the level
		/// count, so a list of 5 with 3 levels loses its last 2 entries.
		/// </summary>
		private void ConstraintsGridUI(CAttListMemberAna oListMemAna, PredefinedList oPList)
		{
			fpConstraints.RowCount = oPList.Count;
			// With no stored sets, one blank set is created so the grid always shows at least one
			// preference column.
			if (oListMemAna.LevelConstraints.Count == 0)
			{
				// The blank set is sized from Values.Count, but the loop below trims or pads it to
				// the parent list count anyway.
				List<string> blankConstraintSet = new List<string>();
				blankConstraintSet.Fill("", oListMemAna.Values.Count);
				oListMemAna.LevelConstraints.Add(blankConstraintSet);
			}
			// One column per stored set plus the Level column; setting ColumnCount drops or adds
			// columns to match.
			fpConstraints.ColumnCount = oListMemAna.LevelConstraints.Count + 1;
			for (int i = 0; i < oListMemAna.LevelConstraints.Count; i++)
			{
				List<string> constraintSet = oListMemAna.LevelConstraints[i];
				if (constraintSet.Count > oPList.Count)
				{
					constraintSet.RemoveRange(oPList.Count, constraintSet.Count - oPList.Count);
				}
				else
				{
					string[] padding = new string[oPList.Count - constraintSet.Count];
					for (int j = 0; j < padding.Length; j++)
					{
						padding[j] = "";
					}
					constraintSet.AddRange(padding);
				}
				for (int k = 0; k < oPList.Count; k++)
				{
					fpConstraints.Rows[k].HeaderCell.Value = k + 1;
					// The Level column shows each parent-list item's label, so row k lines up with
					// entry k of every set.
					fpConstraints[0, k].Value = oPList[k].FriendlyLabelOrDisplayTextIfNone;
					fpConstraints.Columns[0].ReadOnly = true;
					fpConstraints[i + 1, k].Value = constraintSet[k];
					// A lone set is titled "Relative Preference"; with several sets each column is
					// numbered, so columns 1..3 become Sets 1..3.
					fpConstraints.Columns[i + 1].HeaderText = (fpConstraints.ColumnCount == 2) ? "Relative Preference" : ("Relative Preference Set " + (i + 1).ToString());
					fpConstraints.Columns[i + 1].SortMode = DataGridViewColumnSortMode.NotSortable;
				}
			}
		}

		/// <summary>
		/// Loads the current attribute's stored data into whichever UI ShowPriceUI has just made
		/// visible.
		/// </summary>
		private void ConstraintsToUI()
		{
			int attListIndex = GetAttListIndex();
			CAttListMemberAna attListMemberAna = ExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(attListIndex);
			// For every attribute except summed price, a level list that cannot be found, or that
			// has no parent list, leaves the grid empty and hides the question picker.
			if (attListIndex != m_lSummedPricingAttListIndex)
			{
				string levelListName = m_oExercise.AttributeListManager.Attributes[attListIndex].LevelListName;
				ListManager listManager = (ListManager)_eventManager.GetListener("ListManager");
				if (listManager.GetListByName(levelListName) != null)
				{
					PredefinedList parentList = listManager.GetParentListByNameOrDefault(levelListName);
					if (parentList != null)
					{
						ConstraintsGridUI(attListMemberAna, parentList);
					}
					else
					{
						ConstraintsGridNoRows();
					}
				}
				else
				{
					ConstraintsGridNoRows();
				}
				return;
			}
			// Maps the stored sign to the combo order set in Load; any other value leaves the
			// combo selection unchanged.
			switch (attListMemberAna.PriceConstraint)
			{
			case EPriceConstraint.Enum.NONE:
				cboSummedPriceConstraint.SelectedIndex = 0;
				break;
			case EPriceConstraint.Enum.POSITIVE:
				cboSummedPriceConstraint.SelectedIndex = 1;
				break;
			case EPriceConstraint.Enum.NEGATIVE:
				cboSummedPriceConstraint.SelectedIndex = 2;
				break;
			}
		}

		private int GetAttListIndex()
		{
			// Maps a position in cboAttribute to an attribute-list index. AttListIndex must line
			// up one-to-one with AttNames, and the combo index must already be set.
			return AttListIndex[m_lCurAttributeComboIndex];
		}

		private void QuestionSymbolsToUI()
		{
			// Only numeric and integer questions are offered and accepted as preference
			// references.
			List<string> numericQuestionNames = DataInfo.Where((KeyValuePair<string, DataInfo> v) => v.Value.DataType == LegacyDataType.Numeric || v.Value.DataType == LegacyDataType.Integer).Select((KeyValuePair<string, DataInfo> v) => v.Key).ToList();
			m_dictQuestionSymbols = new HashSet<string>();
			foreach (string questionName in numericQuestionNames)
			{
				cboQuestionSymbol.Items.Add(questionName);
				m_dictQuestionSymbols.Add(questionName);
			}
			if (cboQuestionSymbol.Items.Count > 0)
			{
				cboQuestionSymbol.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Only the attribute still shown needs saving here; the others were saved as the user
		/// switched away from them.
		/// </summary>
		private void Save()
		{
			SaveCurConstraints();
		}

		/// <summary>
		/// Replaces the stored constraints completely instead of merging. Summed price keeps only a
		/// sign and no level lists; other attributes reset the sign to NONE and store one trimmed
		/// list per preference column.
		/// </summary>
		private void SaveCurConstraints()
		{
			int attListIndex = GetAttListIndex();
			CAttListMemberAna attListMemberAna = ExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(attListIndex);
			if (attListIndex == m_lSummedPricingAttListIndex)
			{
				attListMemberAna.LevelConstraints.Clear();
				switch (cboSummedPriceConstraint.SelectedIndex)
				{
				case 0:
					attListMemberAna.PriceConstraint = EPriceConstraint.Enum.NONE;
					break;
				case 1:
					attListMemberAna.PriceConstraint = EPriceConstraint.Enum.POSITIVE;
					break;
				case 2:
					attListMemberAna.PriceConstraint = EPriceConstraint.Enum.NEGATIVE;
					break;
				}
				return;
			}
			attListMemberAna.PriceConstraint = EPriceConstraint.Enum.NONE;
			attListMemberAna.LevelConstraints.Clear();
			// Starts at column 1 to skip Level; each column becomes one list with one trimmed
			// entry per row, blanks kept as empty strings.
			for (int i = 1; i < fpConstraints.ColumnCount; i++)
			{
				List<string> constraintSet = new List<string>();
				for (int j = 0; j < fpConstraints.RowCount; j++)
				{
					string cellValue = fpConstraints.GetCellValue(j, i, true);
					cellValue = cellValue.Trim();
					constraintSet.Add(cellValue);
				}
				attListMemberAna.LevelConstraints.Add(constraintSet);
			}
		}

		/// <summary>
		/// Summed price shows only the sign combo; every other attribute shows the grid, its column
		/// and fill buttons, and the question picker.
		/// </summary>
		private void ShowPriceUI()
		{
			bool isSummedPrice = GetAttListIndex() == m_lSummedPricingAttListIndex;
			lblSummedPriceConstraint.Visible = isSummedPrice;
			cboSummedPriceConstraint.Visible = isSummedPrice;
			cmdAddPreferenceGroup.Visible = !isSummedPrice;
			cmdRemovePreferenceGroup.Visible = !isSummedPrice;
			lblApplyToColumn.Visible = !isSummedPrice;
			cmdFillBestToWorst.Visible = !isSummedPrice;
			cmdFillWorstToBest.Visible = !isSummedPrice;
			fpConstraints.Visible = !isSummedPrice;
			ShowQuestionSymbol(!isSummedPrice);
		}

		/// <summary>
		/// Shared by ShowPriceUI and ConstraintsGridNoRows so the three picker controls always
		/// change visibility together.
		/// </summary>
		private void ShowQuestionSymbol(bool bShow)
		{
			lblQuestionSymbol.Visible = bShow;
			cboQuestionSymbol.Visible = bShow;
			cmdQuestionSymbolAdd.Visible = bShow;
		}

		/// <summary>
		/// Only the current attribute is checked, since the others already passed when the user
		/// switched away from them.
		/// </summary>
		private bool Verify()
		{
			return VerifyCurConstraints();
		}

		/// <summary>
		/// Checks every preference cell of the current non-price attribute; each trimmed value must
		/// be blank, a number, or a listed numeric question. Cells are written back trimmed, so the
		/// grid matches what gets saved.
		/// </summary>
		private bool VerifyCurConstraints()
		{
			string cellValue = "";
			// Summed price is chosen from a fixed list, so there is nothing free-form to check.
			if (GetAttListIndex() == m_lSummedPricingAttListIndex)
			{
				return true;
			}
			for (int i = 0; i < fpConstraints.RowCount; i++)
			{
				for (int j = 1; j < fpConstraints.ColumnCount; j++)
				{
					cellValue = fpConstraints.GetCellValue(i, j, true);
					cellValue = cellValue.Trim();
					fpConstraints[j, i].Value = cellValue;
					// For example " 2.5 " is trimmed to "2.5" and passes as a number, while "abc"
					// passes only if it is one of the listed numeric questions.
					if (cellValue.Length > 0 && !NumericHelpers.IsDouble(cellValue) && !m_dictQuestionSymbols.Contains(cellValue))
					{
						// Re-selecting the attribute that failed must not re-enter the change
						// handler, or it would verify and save again; the flag suppresses that one
						// event.
						m_bManualAttributeChange = true;
						cboAttribute.SelectedIndex = m_lCurAttributeComboIndex;
						m_bManualAttributeChange = false;
						// Making the failing cell current shows the user which value to correct.
						fpConstraints.CurrentCell = fpConstraints[j, i];
						_dialogService.Present("The Relative Preference must be either a number, a question, or blank.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Disposes the component container, which owns the tooltip, and then lets the base form
		/// dispose its controls.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Builds and lays out the controls and wires every event handler; the initial preference
		/// header text is replaced once ConstraintsGridUI runs.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ToolTipMain = new ToolTip(components);
			cmdQuestionSymbolAdd = new Button();
			cmdAddPreferenceGroup = new Button();
			cmdRemovePreferenceGroup = new Button();
			cboQuestionSymbol = new ComboBox();
			cmdOK = new Button();
			cmdCancel = new Button();
			cboAttribute = new ComboBox();
			cboSummedPriceConstraint = new ComboBox();
			lblSummedPriceConstraint = new Label();
			lblQuestionSymbol = new Label();
			_lblAttribute_0 = new Label();
			fpConstraints = new DataGridView();
			Level = new DataGridViewTextBoxColumn();
			RelativePreference = new DataGridViewTextBoxColumn();
			lblApplyToColumn = new Label();
			cmdFillBestToWorst = new Button();
			cmdFillWorstToBest = new Button();
			dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			((ISupportInitialize)fpConstraints).BeginInit();
			SuspendLayout();
			// 
			// cmdQuestionSymbolAdd
			// 
			cmdQuestionSymbolAdd.BackColor = SystemColors.Control;
			cmdQuestionSymbolAdd.Cursor = Cursors.Default;
			cmdQuestionSymbolAdd.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdQuestionSymbolAdd.ForeColor = SystemColors.ControlText;
			cmdQuestionSymbolAdd.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_add_16;
			cmdQuestionSymbolAdd.Location = new Point(608, 325);
			cmdQuestionSymbolAdd.Name = "cmdQuestionSymbolAdd";
			cmdQuestionSymbolAdd.RightToLeft = RightToLeft.No;
			cmdQuestionSymbolAdd.Size = new Size(25, 24);
			cmdQuestionSymbolAdd.TabIndex = 7;
			cmdQuestionSymbolAdd.TextAlign = ContentAlignment.BottomCenter;
			ToolTipMain.SetToolTip(cmdQuestionSymbolAdd, "Insert the referenced question into the constructed list instructions");
			cmdQuestionSymbolAdd.UseVisualStyleBackColor = true;
			cmdQuestionSymbolAdd.Click += cmdQuestionSymbolAdd_Click;
			// 
			// cmdAddPreferenceGroup
			// 
			cmdAddPreferenceGroup.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
			cmdAddPreferenceGroup.Location = new Point(638, 50);
			cmdAddPreferenceGroup.Name = "cmdAddPreferenceGroup";
			cmdAddPreferenceGroup.Size = new Size(32, 32);
			cmdAddPreferenceGroup.TabIndex = 10;
			ToolTipMain.SetToolTip(cmdAddPreferenceGroup, "Add Relative Preference Set");
			cmdAddPreferenceGroup.UseVisualStyleBackColor = true;
			cmdAddPreferenceGroup.Click += cmdAddPreferenceGroup_Click;
			// 
			// cmdRemovePreferenceGroup
			// 
			cmdRemovePreferenceGroup.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_delete_24;
			cmdRemovePreferenceGroup.Location = new Point(638, 88);
			cmdRemovePreferenceGroup.Name = "cmdRemovePreferenceGroup";
			cmdRemovePreferenceGroup.Size = new Size(32, 32);
			cmdRemovePreferenceGroup.TabIndex = 11;
			ToolTipMain.SetToolTip(cmdRemovePreferenceGroup, "Delete Relative Preference Set");
			cmdRemovePreferenceGroup.UseVisualStyleBackColor = true;
			cmdRemovePreferenceGroup.Click += cmdRemovePreferenceGroup_Click;
			// 
			// cboQuestionSymbol
			// 
			cboQuestionSymbol.BackColor = SystemColors.Window;
			cboQuestionSymbol.Cursor = Cursors.Default;
			cboQuestionSymbol.DropDownStyle = ComboBoxStyle.DropDownList;
			cboQuestionSymbol.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cboQuestionSymbol.ForeColor = SystemColors.WindowText;
			cboQuestionSymbol.Location = new Point(375, 327);
			cboQuestionSymbol.Name = "cboQuestionSymbol";
			cboQuestionSymbol.RightToLeft = RightToLeft.No;
			cboQuestionSymbol.Size = new Size(225, 21);
			cboQuestionSymbol.TabIndex = 6;
			// 
			// cmdOK
			// 
			cmdOK.BackColor = SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdOK.ForeColor = SystemColors.ControlText;
			cmdOK.Location = new Point(480, 368);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(89, 25);
			cmdOK.TabIndex = 8;
			cmdOK.Text = "&OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += cmdOK_Click;
			// 
			// cmdCancel
			// 
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdCancel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point(576, 368);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(89, 25);
			cmdCancel.TabIndex = 9;
			cmdCancel.Text = "&Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			// 
			// cboAttribute
			// 
			cboAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
			cboAttribute.Location = new Point(88, 19);
			cboAttribute.MaxDropDownItems = 30;
			cboAttribute.Name = "cboAttribute";
			cboAttribute.Size = new Size(177, 21);
			cboAttribute.TabIndex = 1;
			cboAttribute.SelectedIndexChanged += cboAttribute_SelectedIndexChanged;
			// 
			// cboSummedPriceConstraint
			// 
			cboSummedPriceConstraint.BackColor = SystemColors.Window;
			cboSummedPriceConstraint.Cursor = Cursors.Default;
			cboSummedPriceConstraint.DropDownStyle = ComboBoxStyle.DropDownList;
			cboSummedPriceConstraint.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cboSummedPriceConstraint.ForeColor = SystemColors.WindowText;
			cboSummedPriceConstraint.Location = new Point(88, 48);
			cboSummedPriceConstraint.Name = "cboSummedPriceConstraint";
			cboSummedPriceConstraint.RightToLeft = RightToLeft.No;
			cboSummedPriceConstraint.Size = new Size(225, 21);
			cboSummedPriceConstraint.TabIndex = 4;
			// 
			// lblSummedPriceConstraint
			// 
			lblSummedPriceConstraint.BackColor = SystemColors.Control;
			lblSummedPriceConstraint.Cursor = Cursors.Default;
			lblSummedPriceConstraint.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblSummedPriceConstraint.ForeColor = SystemColors.ControlText;
			lblSummedPriceConstraint.Location = new Point(8, 50);
			lblSummedPriceConstraint.Name = "lblSummedPriceConstraint";
			lblSummedPriceConstraint.RightToLeft = RightToLeft.No;
			lblSummedPriceConstraint.Size = new Size(73, 17);
			lblSummedPriceConstraint.TabIndex = 3;
			lblSummedPriceConstraint.Text = "Summed Price";
			lblSummedPriceConstraint.TextAlign = ContentAlignment.TopRight;
			// 
			// lblQuestionSymbol
			// 
			lblQuestionSymbol.BackColor = SystemColors.Control;
			lblQuestionSymbol.Cursor = Cursors.Default;
			lblQuestionSymbol.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblQuestionSymbol.ForeColor = SystemColors.ControlText;
			lblQuestionSymbol.Location = new Point(240, 330);
			lblQuestionSymbol.Name = "lblQuestionSymbol";
			lblQuestionSymbol.RightToLeft = RightToLeft.No;
			lblQuestionSymbol.Size = new Size(129, 15);
			lblQuestionSymbol.TabIndex = 5;
			lblQuestionSymbol.Text = "Question quick reference";
			lblQuestionSymbol.TextAlign = ContentAlignment.TopRight;
			// 
			// _lblAttribute_0
			// 
			_lblAttribute_0.BackColor = SystemColors.Control;
			_lblAttribute_0.Cursor = Cursors.Default;
			_lblAttribute_0.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			_lblAttribute_0.ForeColor = SystemColors.ControlText;
			_lblAttribute_0.Location = new Point(16, 21);
			_lblAttribute_0.Name = "_lblAttribute_0";
			_lblAttribute_0.RightToLeft = RightToLeft.No;
			_lblAttribute_0.Size = new Size(65, 17);
			_lblAttribute_0.TabIndex = 0;
			_lblAttribute_0.Text = "Attribute";
			_lblAttribute_0.TextAlign = ContentAlignment.TopRight;
			// 
			// fpConstraints
			// 
			fpConstraints.AllowUserToAddRows = false;
			fpConstraints.AllowUserToDeleteRows = false;
			fpConstraints.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			fpConstraints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			fpConstraints.Columns.AddRange(new DataGridViewColumn[] { Level, RelativePreference });
			fpConstraints.Location = new Point(8, 48);
			fpConstraints.Name = "fpConstraints";
			fpConstraints.RowHeadersVisible = false;
			fpConstraints.RowHeadersWidth = 31;
			fpConstraints.SelectionMode = DataGridViewSelectionMode.CellSelect;
			fpConstraints.Size = new Size(624, 273);
			fpConstraints.TabIndex = 2;
			fpConstraints.KeyDown += fpConstraint_KeyDown;
			// 
			// Level
			// 
			Level.Frozen = true;
			Level.HeaderText = "Level";
			Level.Name = "Level";
			Level.SortMode = DataGridViewColumnSortMode.NotSortable;
			Level.Width = 150;
			// 
			// RelativePreference
			// 
			RelativePreference.HeaderText = "Relative Preference Group 1";
			RelativePreference.Name = "RelativePreference";
			RelativePreference.SortMode = DataGridViewColumnSortMode.NotSortable;
			RelativePreference.Width = 150;
			// 
			// lblApplyToColumn
			// 
			lblApplyToColumn.AutoSize = true;
			lblApplyToColumn.Location = new Point(337, 21);
			lblApplyToColumn.Name = "lblApplyToColumn";
			lblApplyToColumn.Size = new Size(91, 13);
			lblApplyToColumn.TabIndex = 12;
			lblApplyToColumn.Text = "Apply to selected:";
			// 
			// cmdFillBestToWorst
			// 
			cmdFillBestToWorst.Location = new Point(434, 16);
			cmdFillBestToWorst.Name = "cmdFillBestToWorst";
			cmdFillBestToWorst.Size = new Size(96, 23);
			cmdFillBestToWorst.TabIndex = 13;
			cmdFillBestToWorst.Text = "Best to Worst";
			cmdFillBestToWorst.UseVisualStyleBackColor = true;
			cmdFillBestToWorst.Click += cmdFillBestToWorst_Click;
			// 
			// cmdFillWorstToBest
			// 
			cmdFillWorstToBest.Location = new Point(537, 16);
			cmdFillWorstToBest.Name = "cmdFillWorstToBest";
			cmdFillWorstToBest.Size = new Size(96, 23);
			cmdFillWorstToBest.TabIndex = 14;
			cmdFillWorstToBest.Text = "Worst to Best";
			cmdFillWorstToBest.UseVisualStyleBackColor = true;
			cmdFillWorstToBest.Click += cmdFillWorstToBest_Click;
			// 
			// dataGridViewTextBoxColumn1
			// 
			dataGridViewTextBoxColumn1.Frozen = true;
			dataGridViewTextBoxColumn1.HeaderText = "Level";
			dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn1.Width = 300;
			// 
			// dataGridViewTextBoxColumn2
			// 
			dataGridViewTextBoxColumn2.HeaderText = "Relative Preference Group 1";
			dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn2.Width = 314;
			// 
			// dlgAttListConstraints
			// 
			AcceptButton = cmdOK;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new Size(675, 403);
			ControlBox = false;
			Controls.Add(cmdFillWorstToBest);
			Controls.Add(cmdFillBestToWorst);
			Controls.Add(lblApplyToColumn);
			Controls.Add(cmdRemovePreferenceGroup);
			Controls.Add(cmdAddPreferenceGroup);
			Controls.Add(fpConstraints);
			Controls.Add(cboQuestionSymbol);
			Controls.Add(cmdQuestionSymbolAdd);
			Controls.Add(cmdOK);
			Controls.Add(cmdCancel);
			Controls.Add(cboAttribute);
			Controls.Add(cboSummedPriceConstraint);
			Controls.Add(lblSummedPriceConstraint);
			Controls.Add(lblQuestionSymbol);
			Controls.Add(_lblAttribute_0);
			Cursor = Cursors.Default;
			Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "dlgAttListConstraints";
			RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Constraints";
			Load += dlgAttListConstraints_Load;
			HelpRequested += dlgAttListConstraints_HelpRequested;
			((ISupportInitialize)fpConstraints).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Stores the designer-created attribute label as element 0 of lblAttribute.
		/// </summary>
		private void InitializelblAttribute()
		{
			lblAttribute[0] = _lblAttribute_0;
		}
	}
}
