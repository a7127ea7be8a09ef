/*
 * Edits the per-attribute analysis settings of an exercise. The left grid lists each attribute
 * with a coding combo. The right grid shows the levels, or the price values, of the attribute in
 * the active row. DiscoverAttributes maps grid rows to attribute-list indexes and makes sure each
 * attribute has an analysis member, and then both grids are built and filled from m_oExerciseAna.
 * When the user changes row or coding, the level grid is validated, written back into that member,
 * and redrawn for the new row or coding. Owners call Verify before Save, which commits the active
 * row and the constraint and interaction flags; IsModified and Reset compare against or restore
 * the default settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using ListManager = BRASATEC.ZaldeVia.Classes.ListManager;
using NumericValidator = BRASATEC.ZaldeVia.Classes.NumericValidator;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	///     Description of AcbcAttributeInfoControl.
	/// </summary>
	public class AcbcAttributeInfoControl : UserControl
	{
		/// <summary>
		/// Not read here; it is handed unchanged to the constraints dialog.
		/// </summary>
		private readonly Dictionary<string, DataInfo> m_oDataInfo;

		/// <summary>
		/// Set to true in InitAttInfoTab only for ACBC_HB. When false, the interaction controls are
		/// hidden and AttInfoTabToUI skips loading them.
		/// </summary>
		private bool m_bAllowInteractions;
		/// <summary>
		/// Mirrors whether the missing-level combo and unavailable part-worth box are shown. It
		/// gates both their validation in VerifyAttLevInfoUI and their saving in UIToAttLevInfo.
		/// </summary>
		private bool m_bEditingCLevList;
		private readonly AnalysisSettingsEnum m_enumSettingsType;
		private readonly BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService _dialogService;

		/// <summary>
		/// Remembered widths of the level grid's first two columns, so that SetMaxLevCols can
		/// restore them after the column count changes.
		/// </summary>
		private float m_fCol1Width = 150F;
		private float m_fCol2Width = 150F;
		private readonly BRASATEC.ZaldeVia.Interfaces.IEventManager _eventManager;
		/// <summary>
		/// Parallel to m_oAttNamesInRowOrder: entry r holds the attribute-list index shown in row r
		/// of the attribute grid. Every row-based lookup in this control goes through it.
		/// </summary>
		private List<int> m_oAttListIndexInRowOrder;
		private List<string> m_oAttNamesInRowOrder;
		/// <summary>
		/// Not readonly because a successful constraints dialog replaces it with the edited clone.
		/// </summary>
		private AcbcExerciseAna m_oExerciseAna;
		/// <summary>
		/// Both stay -1 when the exercise has no summed-price attribute. Row comparisons against -1
		/// then never match, so every row uses the ordinary coding list.
		/// </summary>
		private int m_lSummedPricingAttListIndex = -1;
		private int m_lSummedPricingRow = -1;
		private readonly AcbcExercise m_oExercise;
		private ComboBox cboMissingLevels;
		private System.ComponentModel.IContainer components;
		private FpSpread fpAttInfo;
		private SheetView fpAttInfo_Sheet1;
		private FpSpread fpLevInfo;
		private SheetView fpLevInfo_Sheet1;

		/// <summary>
		/// Default low and high price values, filled in the constructor and shown in the cell note
		/// of the price grid.
		/// </summary>
		private readonly double m_dLowValue;
		private readonly double m_dHighValue;
		private GroupBox fraOtherAttSettings;
		private Label lblAttInfo;
		private Button cmdEditConstraints;
		private CheckBox chkUseConstraints;
		private Label lblConstraintsStatus;
		private CheckBox chkUseInteractions;
		private Button cmdEditInteractions;
		private Label lblInteractionsStatus;
		private Label lblLevelInfo;
		private Label lblSharedSetting;
		private Label lblMissingLevels;
		private Label lblUnavailablePartWorthValue;
		private NumericTextBox txtUnavailablePartWorthValue;

		public AcbcAttributeInfoControl(AcbcExercise oExercise, AcbcExerciseAna oExerciseAna,
			AnalysisSettingsEnum oType, Dictionary<string, DataInfo> oDataInfo, BRASATEC.ZaldeVia.Interfaces.IEventManager eventManager, BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService)
        {
			// The collaborators and the exercise are stored before any setup runs, because
			// DiscoverAttributes and the level-grid code read them.
			_eventManager = eventManager;
			_dialogService = dialogService;

			m_oExercise = oExercise;
			m_oExerciseAna = oExerciseAna;
			m_enumSettingsType = oType;
			m_oDataInfo = oDataInfo;

			// THIS CALL IS REQUIRED BY THE DESIGNER.
			InitializeComponent();

			// ADD ANY INITIALIZATION AFTER THE INITIALIZECOMPONENT() CALL.
			if (oType == AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH)
				fraOtherAttSettings.Visible = false;

			// Discover the attributes to model in the exercise...
			DiscoverAttributes();

			// Initialize the Attribute Info tab...
			InitAttInfoTab();
			// DiscoverAttributes must run first: InitAttInfoTab sizes the grid from the discovered
			// names, and it also sets m_bAllowInteractions before AttInfoTabToUI reads it.
			AttInfoTabToUI();

			// Initialize the Level Info tab...
			oExercise.DeterminePriceLevelValues(out m_dLowValue, out m_dHighValue);
			// The price values are read out before the level grid is filled for row 0, because
			// LevInfoPriceUI shows them in its cell note. With no attributes the level grid is
			// left empty.
			if (m_oAttListIndexInRowOrder.Count > 0)
				LevInfoToUI(0);
		}

		// ********************************************************************
		//							Event Handling
		// ********************************************************************

		private void chkUseConstraints_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			// The edit button and status label follow the check box, so the constraints can only
			// be edited while they are switched on.
			cmdEditConstraints.Enabled = chkUseConstraints.Checked;
			lblConstraintsStatus.Enabled = chkUseConstraints.Checked;
		}

		private void chkUseInteractions_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			cmdEditInteractions.Enabled = chkUseInteractions.Checked;
			lblInteractionsStatus.Enabled = chkUseInteractions.Checked;
		}

		/// <summary>
		/// Works on a clone of the analysis settings, so a cancelled dialog leaves m_oExerciseAna
		/// untouched. On OK the whole object is replaced by the dialog's copy and the status label
		/// is recounted.
		/// </summary>
		private void cmdEditConstraints_Click(object eventSender, EventArgs eventArgs)
		{
			using (var frmDialog = new dlgAttListConstraints(_eventManager, _dialogService))
			{
				frmDialog.AttNames = m_oAttNamesInRowOrder;
				frmDialog.AttListIndex = m_oAttListIndexInRowOrder;
				frmDialog.Exercise = m_oExercise;
				frmDialog.ExerciseAna = (AcbcExerciseAna) m_oExerciseAna.Clone();

				frmDialog.DataInfo = m_oDataInfo;
				if (_dialogService.Show(frmDialog, true) == true)
				{
					m_oExerciseAna = frmDialog.ExerciseAna;
					UpdateConstraintStatus();
				}
			}
		}

		/// <summary>
		/// The interactions collection of the current settings is passed straight to the dialog.
		/// The status label is refreshed whatever the dialog returns.
		/// </summary>
		private void cmdEditInteractions_Click(object eventSender, EventArgs eventArgs)
		{
			using (var dlg = new AcbcInteractionsForm())
			{
				dlg.Initialize(m_oAttNamesInRowOrder, m_oAttListIndexInRowOrder, m_oExerciseAna.AttListAnaManager.Interactions);

				_dialogService.Show(dlg, true);

				UpdateInteractionStatus();
			}
		}

		private void fpAttInfo_ComboSelChange(object eventSender, EditorNotifyEventArgs eventArgs)
		{
			// Validation checks the level grid against the coding that is already saved. If it
			// fails, the combo is set back to that saved coding and focus moves to the level grid
			// so the user can fix the bad cell.
			if (VerifyAttLevInfoUI(eventArgs.Row) == false)
			{
				// Revert back to saved type...
				int lAttListIndex = m_oAttListIndexInRowOrder[eventArgs.Row];
				CAttListMemberAna oAttListMemberAna = GetAttListMemberAna(lAttListIndex);
				AttributeCodingMethodToUI(eventArgs.Row, oAttListMemberAna.Coding);

				// Make active in level info...
				fpLevInfo.Focus();
			}
			else
			{
				// Save off info on current attribute...
				UIToAttLevInfo(eventArgs.Row);

				// Update level information...
				LevInfoToUI(eventArgs.Row);
			}
		}

		private void fpAttInfo_LeaveCell(object sender, LeaveCellEventArgs eventArgs)
		{
			// Only a move to another row matters; moving across columns within a row leaves the
			// level grid as it is.
			if (eventArgs.Row != eventArgs.NewRow)
				if (VerifyAttLevInfoUI(eventArgs.Row) == false)
				{
					fpLevInfo.Focus();

					// Cancel the action
					eventArgs.Cancel = true;
				}
				else
				{
					// Save off info on current attribute...
					UIToAttLevInfo(eventArgs.Row);

					// Update level information...
					LevInfoToUI(eventArgs.NewRow);
				}
		}

		/// <summary>
		/// Outside edit mode, Delete blanks every unlocked cell in the selected block. Locked
		/// level-name cells are kept, and marking the key handled stops the grid's default
		/// handling.
		/// </summary>
		private void fpLevInfo_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete key handling...
			if (!fpLevInfo.EditMode && e.KeyCode == Keys.Delete)
				if (fpLevInfo_Sheet1.GetSelectedRows(out var lFirstRow, out var lNumRows) &&
				    fpLevInfo_Sheet1.GetSelectedColumns(out var lFirstCol, out var lNumCols))
				{
					for (var lRow = lFirstRow; lRow < lFirstRow + lNumRows; lRow++)
					for (var lCol = lFirstCol; lCol < lFirstCol + lNumCols; lCol++)
					{
						var oCell = fpLevInfo_Sheet1.Cells[lRow, lCol];
						if (oCell.Locked == false)
							oCell.Value = "";
					}

					e.Handled = true;
				}
		}

		// ********************************************************************
		//							Helper Functions
		// ********************************************************************

		private CAttListMemberAna GetAttListMemberAna(int lAttListIndex)
		{
			return m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttListIndex);
		}

		/// <summary>
		/// Passing true still hides the controls unless the settings type is ACBC_HB. The grid is
		/// cut to 275 high to make room for the missing-level controls; otherwise it matches the
		/// attribute grid's height.
		/// </summary>
		private void VisibleLevInfoCListControls(bool bVisible)
		{
			// No CList controls for CBC...
			if (m_enumSettingsType != AnalysisSettingsEnum.ACBC_HB)
				bVisible = false;

			// Set member vars...
			m_bEditingCLevList = bVisible;

			// Show/Hide the controls in the level information group box...
			lblMissingLevels.Visible = bVisible;
			cboMissingLevels.Visible = bVisible;
			lblUnavailablePartWorthValue.Visible = bVisible;
			txtUnavailablePartWorthValue.Visible = bVisible;
			lblSharedSetting.Visible = bVisible;
			fpLevInfo.Height = bVisible ? 275 : fpAttInfo.Height;
		}

		/// <summary>
		/// Rows follow the order of the parent level list, keeping only entries the attribute list
		/// manager reports as attributes. If several are summed-price attributes, the last one
		/// found becomes the price row. With no parent list found, both maps stay empty.
		/// </summary>
		private void DiscoverAttributes()
		{
			// Get the original level list for this exercise used in item generation...
			var oPList = ((ListManager) _eventManager.GetListener("ListManager"))
				.GetParentListByNameOrDefault(m_oExercise.AttributeListManager.AttributeListName);

			// Get names map...
			m_oAttNamesInRowOrder = new List<string>();
			m_oAttListIndexInRowOrder = new List<int>();
			m_lSummedPricingRow = -1;
			m_lSummedPricingAttListIndex = -1;

			// Need a list manager...
			if (oPList != null)
			{
				for (var lAttListIdx = 0; lAttListIdx < oPList.Count; lAttListIdx++)
					if (m_oExercise.AttributeListManager.IsAttribute(lAttListIdx))
					{
						m_oAttNamesInRowOrder.Add(oPList[lAttListIdx].FriendlyLabelOrDisplayTextIfNone);
						m_oAttListIndexInRowOrder.Add(lAttListIdx);

						if (m_oExercise.AttributeListManager.Attributes[lAttListIdx].AttributeType ==
						    AcbcAttributeType.SummedPrice)
						{
							m_lSummedPricingRow = m_oAttNamesInRowOrder.Count - 1;
							m_lSummedPricingAttListIndex = lAttListIdx;
						}
					}
			}

			// Now make sure there are appropriate acsList items...
			for (var lAttRow = 0; lAttRow < m_oAttListIndexInRowOrder.Count; lAttRow++)
			{
				var lAttListIdx = m_oAttListIndexInRowOrder[lAttRow];
				var oAlmAna = m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttListIdx);
				// Attributes without a saved analysis member get a new one so that later lookups
				// never return null. The default is Part-worth, or Linear for the summed-price
				// attribute; these are the same defaults Reset and IsModified treat as unchanged.
				if (oAlmAna == null)
				{
					// Ok to create...
					oAlmAna = new CAttListMemberAna();
					oAlmAna.AttributeListIndex = lAttListIdx;
					oAlmAna.Coding = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth;

					// If this is the pricing one, then set it to linear...
					if (lAttListIdx == m_lSummedPricingAttListIndex)
						oAlmAna.Coding = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear;

					m_oExerciseAna.AttListAnaManager.AttListMemberAna.Add(oAlmAna);
				}
			}
		}

		/// <summary>
		/// Copies the saved settings into the UI: each row's coding into its combo, the shared
		/// unavailable part-worth value, the level grid of the active row, and the constraint and
		/// interaction check boxes with their status labels.
		/// </summary>
		private void AttInfoTabToUI()
		{
			// Attribute coding information...
			for (var lAttRow = 0; lAttRow < fpAttInfo_Sheet1.RowCount; lAttRow++)
			{
				// Look up attribute member ana attribute...
				var oAttListMemberAna = GetAttListMemberAna(m_oAttListIndexInRowOrder[lAttRow]);
				AttributeCodingMethodToUI(lAttRow, oAttListMemberAna.Coding);
			}

			// Missing level information...
			txtUnavailablePartWorthValue.TextAsDouble = m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue;

			// LevInfoToUI is also called at the end of the constructor with row 0. With no
			// attributes that call is skipped.
			if (fpAttInfo_Sheet1.ActiveCell != null && fpAttInfo_Sheet1.ActiveCell.Row.Index >= 0)
				LevInfoToUI(fpAttInfo_Sheet1.ActiveCell.Row.Index);

			// Constraints...
			chkUseConstraints.Checked = m_oExerciseAna.AttListAnaManager.UseConstraints;
			// The handler is called directly because setting Checked to its current value raises
			// no event, and the button and label enable state must still match the box.
			chkUseConstraints_CheckStateChanged(chkUseConstraints, new EventArgs());
			UpdateConstraintStatus();

			// Interactions...
			if (m_bAllowInteractions)
			{
				chkUseInteractions.Checked = m_oExerciseAna.AttListAnaManager.UseInteractions;
				chkUseInteractions_CheckStateChanged(chkUseInteractions, new EventArgs());
				UpdateInteractionStatus();
			}
		}

		/// <summary>
		/// Configures both grids once. The attribute grid gets a locked name column and a coding
		/// combo column; the level grid starts empty and is rebuilt for each attribute.
		/// </summary>
		private void InitAttInfoTab()
		{
			// Setup Att Information control, add a column/row for each attribute, no column or row headers, no automatic cell translation...
			fpAttInfo_Sheet1.RowCount = m_oAttNamesInRowOrder.Count;
			fpAttInfo_Sheet1.ColumnCount = 2;
			fpAttInfo.ClipboardOptions = ClipboardOptions.NoHeaders;
			fpAttInfo.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
			fpAttInfo.TextTipPolicy = TextTipPolicy.Floating;
			fpAttInfo.TextTipDelay = 0;
			fpAttInfo.SelectionBlockOptions = SelectionBlockOptions.None;
			fpAttInfo_Sheet1.LockBackColor = SystemColors.Control;
			fpAttInfo_Sheet1.AllowTableCorner = false;
			// Return moves to the next row, both when the grid has focus and when one of its
			// editors does.
			fpAttInfo.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
			fpAttInfo.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

			// Setup first column = attribute name
			fpAttInfo_Sheet1.Columns[0].Label = "Attribute";
			fpAttInfo_Sheet1.Columns[0].Width = 150F;
			for (var lRow = 0; lRow < fpAttInfo_Sheet1.RowCount; lRow++)
				fpAttInfo_Sheet1.SetText(lRow, 0, m_oAttNamesInRowOrder[lRow]);

			fpAttInfo_Sheet1.Columns[0].Locked = true;
			// Protection together with the locked first column keeps attribute names read-only,
			// while the coding column stays editable.
			fpAttInfo_Sheet1.Protect = true;

			// Setup second column - coding
			fpAttInfo_Sheet1.Columns[1].Label = "Coding";
			fpAttInfo_Sheet1.Columns[1].Width = 100F;
			FarPoint.Win.Spread.CellType.ComboBoxCellType oCtCoding = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
			// The order of these items is the mapping used by UIToAttributeCodingMethod and
			// AttributeCodingMethodToUI: 0 Part-worth, 1 Linear, 2 Excluded. Reorder them only
			// together.
			oCtCoding.Items = new[] {"Part-worth", "Linear", "Excluded"};
			// With Index as the editor value, the cell holds the selected position rather than the
			// text, which is why the coding cell is read with int.Parse.
			oCtCoding.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
			fpAttInfo_Sheet1.Columns[1].CellType = oCtCoding;

			// Special handling for Summed Pricing attribute...
			if (m_lSummedPricingRow != -1)
			{
				var oCtCodingSP = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				// Only the summed-price row uses this list, mapped as 0 Linear, 1 Log-Linear, 2
				// Piecewise, 3 Excluded.
				oCtCodingSP.Items = new[] {"Linear", "Log-Linear", "Piecewise", "Excluded"};
				oCtCodingSP.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
				fpAttInfo_Sheet1.Cells[m_lSummedPricingRow, 1].CellType = oCtCodingSP;
			}

			// Setup Level Information control, columns will be changed dynamically, no row or column headers, no automatic cell translation...
			fpLevInfo_Sheet1.RowCount = 0;
			fpLevInfo_Sheet1.ColumnCount = 0;
			fpLevInfo.ClipboardOptions = ClipboardOptions.NoHeaders;
			fpLevInfo.EditModeReplace = true;
			fpLevInfo.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
			fpLevInfo.TextTipPolicy = TextTipPolicy.Floating;
			fpLevInfo.TextTipDelay = 0;
			fpLevInfo_Sheet1.LockBackColor = SystemColors.Control;
			fpLevInfo_Sheet1.AllowTableCorner = false;
			fpLevInfo_Sheet1.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.Range;
			fpLevInfo.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
			fpLevInfo.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

			// Setup the "Missing Levels" list control...
			cboMissingLevels.Items.Add("Inferior to Included Levels");
			cboMissingLevels.Items.Add("Unavailable (Zero Probability of Choice)");
			cboMissingLevels.Items.Add("Missing at Random (Imputed from Population Information)");

			// Setup a bunch of stuff...
			txtUnavailablePartWorthValue.AllowDecimal = true;
			txtUnavailablePartWorthValue.AllowNegative = true;

			// Allow interactions for HB only...
			if (m_enumSettingsType == AnalysisSettingsEnum.ACBC_HB) m_bAllowInteractions = true;

			// Interactions settings...
			if (!m_bAllowInteractions)
			{
				chkUseInteractions.Visible = false;
				cmdEditInteractions.Visible = false;
				lblInteractionsStatus.Visible = false;
				// With the interaction row hidden, the group box is shortened so that its client
				// area ends where the interactions button starts.
				fraOtherAttSettings.ClientSize = new Size(
					fraOtherAttSettings.ClientSize.Width, cmdEditInteractions.Top);
			}
		}

		/// <summary>
		/// Chooses the level view for a row. Excluded rows and lists that cannot be found get an
		/// empty grid. The summed-price row gets the price grid. A Predefined list is shown without
		/// the missing-level controls; any other list type is shown with them.
		/// </summary>
		private void LevInfoToUI(int lAttRow)
		{
			// If this att is excluded, don't disply...
			if (UIToAttributeCodingMethod(lAttRow) == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded)
			{
				LevInfoNoUI();
				return;
			}

			// Grab the attribute list index for this row...
			var lAttListIndex = m_oAttListIndexInRowOrder[lAttRow];

			// Summed price is a special case...
			if (lAttRow == m_lSummedPricingRow)
			{
				LevInfoPriceUI(lAttListIndex);
				return;
			}

			// Grab the level list name for the row...
			var strLevListName = m_oExercise.AttributeListManager.Attributes[lAttListIndex].LevelListName;

			// Need a list manager...
			var oListManager = (ListManager) _eventManager.GetListener("ListManager");

			// Get the attribute list...
			var oLevList = oListManager.GetListByName(strLevListName);
			if (oLevList != null)
			{
				// Now get the parent predefined list...
				var oPList = oListManager.GetParentListByNameOrDefault(strLevListName);
				if (oPList != null)
				{
					// Is this a clist?
					if (oLevList.ListType == QListType.Predefined)
						LevInfoListUI(lAttListIndex, false, oPList);
					else
						LevInfoListUI(lAttListIndex, true, oPList);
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

		/// <summary>
		/// Column 0 always shows the locked level names. A second, editable Value column is added
		/// only for Linear coding.
		/// </summary>
		private void LevInfoListUI(int lAttListIdx, bool bCList, PredefinedList oPList)
		{
			// Visibility...
			VisibleLevInfoCListControls(bCList);

			// No paint...
			fpLevInfo.SuspendLayout();

			// Look up coding...
			var oAlmAna = GetAttListMemberAna(lAttListIdx);
			var blnValues = oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear;

			// One or two columns...
			if (blnValues == false)
			{
				SetMaxLevCols(1);
				fpLevInfo_Sheet1.Columns[0].Label = "Level";
			}
			else
			{
				SetMaxLevCols(2);
				fpLevInfo_Sheet1.Columns[0].Label = "Level";
				fpLevInfo_Sheet1.Columns[1].Label = "Value";
				fpLevInfo_Sheet1.Columns[1].HorizontalAlignment = CellHorizontalAlignment.Left;

				// Make sure the numeric level values are equal to the level list...
				if (oAlmAna.Values.Count < oPList.Count)
					for (var lIndex = oAlmAna.Values.Count; lIndex < oPList.Count; lIndex++)
						oAlmAna.Values.Add(lIndex + 1);
				else if (oAlmAna.Values.Count > oPList.Count) oAlmAna.Values = oAlmAna.Values.Take(oPList.Count).ToList();
			}

			// Setup all rows...
			fpLevInfo_Sheet1.RowCount = oPList.Count;
			// Clears any price note left in the first cell by a previously shown price attribute.
			fpLevInfo_Sheet1.Cells[0, 0].Note = "";

			for (var lIndex = 0; lIndex < oPList.Count; lIndex++)
			{
				// First column is always list names...
				var oCell = fpLevInfo_Sheet1.Cells[lIndex, 0];
				oCell.Locked = true;
				oCell.Value = oPList[lIndex].FriendlyLabelOrDisplayTextIfNone;

				// Second element is a numeric value if avail...
				if (blnValues)
				{
					oCell = fpLevInfo_Sheet1.Cells[lIndex, 1];
					oCell.Locked = false;
					oCell.Value = oAlmAna.Values[lIndex].ToFriendlyString();
				}
			}

			// For CLists, handle the cboMissingLevels & txtUnavailablePartWorthValue...
			if (bCList) cboMissingLevels.SelectedIndex = MissingLevelsToListIndex(oAlmAna.MissingLevels);

			// Allow repaint...
			fpLevInfo.ResumeLayout();
		}

		private void LevInfoNoUI()
		{
			// Visibility...
			VisibleLevInfoCListControls(false);

			// Clear it out...
			fpLevInfo_Sheet1.RowCount = 0;
			SetMaxLevCols(0);
		}

		/// <summary>
		/// Shows a fixed 30 editable rows. Stored price values fill the top rows and the rest are
		/// blank, so at most 30 price values can be entered.
		/// </summary>
		private void LevInfoPriceUI(int lAttListIdx)
		{
			// Visibility...
			VisibleLevInfoCListControls(false);

			// No paint...
			fpLevInfo.SuspendLayout();

			// One columns...
			SetMaxLevCols(1);
			fpLevInfo_Sheet1.Columns[0].Label = "Price Values";
			fpLevInfo_Sheet1.Columns[0].HorizontalAlignment = CellHorizontalAlignment.Left;

			// Setup all rows...
			fpLevInfo_Sheet1.RowCount = 30;

			// Get the ana directly...
			var oAlmAna = GetAttListMemberAna(lAttListIdx);

			for (var lIndex = 0; lIndex < fpLevInfo_Sheet1.RowCount; lIndex++)
			{
				// First column is always list names...
				var oCell = fpLevInfo_Sheet1.Cells[lIndex, 0];
				oCell.Locked = false;
				oCell.Value = lIndex < oAlmAna.Values.Count ? oAlmAna.Values[lIndex].ToFriendlyString() : "";
			}

			// Cell note...
			fpLevInfo_Sheet1.Cells[0, 0].Note = "Default price values: " + m_dLowValue.ToFriendlyString() + " and " +
			                                    m_dHighValue.ToFriendlyString();

			// Allow repaint...
			fpLevInfo.ResumeLayout();
		}

		/// <summary>
		/// Any index other than 1 or 2 maps to INFERIOR, including -1 for an empty selection.
		/// </summary>
		private static EMissingLevels.Enum ListIndexToMissingLevels(int lValue)
		{
			switch (lValue)
			{
				case 0:
					return EMissingLevels.Enum.INFERIOR;
				case 1:
					return EMissingLevels.Enum.UNAVAILABLE;
				case 2:
					return EMissingLevels.Enum.MISSING;
				default:
					return EMissingLevels.Enum.INFERIOR;
			}
		}

		/// <summary>
		/// INFERIOR, UNDEFINED and any other value all map to position 0.
		/// </summary>
		private static int MissingLevelsToListIndex(EMissingLevels.Enum enumValue)
		{
			var lIndex = 0;

			switch (enumValue)
			{
				case EMissingLevels.Enum.UNAVAILABLE:
					lIndex = 1;
					break;
				case EMissingLevels.Enum.MISSING:
					lIndex = 2;
					break;
			}

			return lIndex;
		}

		/// <summary>
		/// Copies the level grid back into the row's analysis member. Price values are read
		/// top-down and stop at the first blank cell, since validation has already ruled out gaps.
		/// A Linear attribute reads every row of column 1. Values are read under the old coding
		/// before the new coding is stored.
		/// </summary>
		private void UIToAttLevInfo(int lAttRow)
		{
			// Assumes VerifyAttLevInfoUI has been called...
			string strValue;

			// Grab the attribute list index for this row...
			var lAttListIndex = m_oAttListIndexInRowOrder[lAttRow];

			// Look up the object...
			var oAlmAna = GetAttListMemberAna(lAttListIndex);

			// Special case for price...
			if (lAttRow == m_lSummedPricingRow)
			{
				// Attribute coding...
				var attributeCoding = oAlmAna.Coding;
				if (attributeCoding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear ||
				    attributeCoding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear ||
				    attributeCoding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise)
				{
					oAlmAna.Values.Clear();
					for (var lRow = 0; lRow < fpLevInfo_Sheet1.RowCount; lRow++)
					{
						strValue = fpLevInfo_Sheet1.GetCellValue(lRow, 0);
						if (strValue == "")
							break;

						oAlmAna.Values.Add(NumericHelpers.StringToDouble(strValue));
					}
				}
			}
			else if (oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear)
			{
				oAlmAna.Values.Clear();
				for (var lRow = 0; lRow < fpLevInfo_Sheet1.RowCount; lRow++)
				{
					strValue = fpLevInfo_Sheet1.GetCellValue(lRow, 1);
					oAlmAna.Values.Add(NumericHelpers.StringToDouble(strValue));
				}
			}

			// Coding...
			oAlmAna.Coding = UIToAttributeCodingMethod(lAttRow);

			// Additional missing levels fields...
			if (m_bEditingCLevList)
			{
				oAlmAna.MissingLevels = ListIndexToMissingLevels(cboMissingLevels.SelectedIndex);
				m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue = txtUnavailablePartWorthValue.TextAsDouble;
			}
		}

		/// <summary>
		/// Turns the combo position in column 1 into a coding method, using the price list on the
		/// summed-price row and the ordinary list elsewhere. For example, position 2 gives
		/// Piecewise on the price row but Excluded on any other row; unknown positions give
		/// Part-worth.
		/// </summary>
		private BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod UIToAttributeCodingMethod(int lAttRow)
		{
			var oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth;
			var lValue = int.Parse(fpAttInfo_Sheet1.GetCellValue(lAttRow, 1));
			if (lAttRow == m_lSummedPricingRow)
				switch (lValue)
				{
					case 0:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear;
						break;
					case 1:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear;
						break;
					case 2:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise;
						break;
					case 3:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded;
						break;
				}
			else
				switch (lValue)
				{
					case 0:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth;
						break;
					case 1:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear;
						break;
					case 2:
						oRetVal = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded;
						break;
				}

			return oRetVal;
		}

		/// <summary>
		/// The reverse of UIToAttributeCodingMethod. A coding not offered by the row's list falls
		/// back to position 0, which is Linear on the price row and Part-worth elsewhere.
		/// </summary>
		private void AttributeCodingMethodToUI(int lRow, BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod attributeCoding)
		{
			int lValue;

			if (lRow == m_lSummedPricingRow)
			{
				lValue = 0;
				switch (attributeCoding)
				{
					case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:
						lValue = 1;
						break;
					case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
						lValue = 2;
						break;
					case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:
						lValue = 3;
						break;
				}
			}
			else
			{
				lValue = 0;
				switch (attributeCoding)
				{
					case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
						lValue = 1;
						break;
					case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:
						lValue = 2;
						break;
				}
			}

			fpAttInfo_Sheet1.Cells[lRow, 1].Value = lValue;
		}

		private void UpdateConstraintStatus()
		{
			// Get a count of the number of variables that have constraints...
			var lCount = GetNumConstraints();

			// Set the label...
			lblConstraintsStatus.Text = lCount == 1
				? "There are constraints on 1 attribute."
				: string.Format("There are constraints on {0} attributes.", lCount);
		}

		/// <summary>
		/// Counts the interactions stored in the current settings and picks the singular or plural
		/// sentence.
		/// </summary>
		private void UpdateInteractionStatus()
		{
			var lCount = m_oExerciseAna.AttListAnaManager.Interactions.Count;

			lblInteractionsStatus.Text = lCount == 1
				? "There is 1 interaction."
				: string.Format("There are {0} interactions.", lCount);
		}

		/// <summary>
		///     True if UI OK.
		/// </summary>
		private bool VerifyAttLevInfoUI(int lAttRow)
		{
			bool bFoundEmpty = false;
			double dLastValue = double.MinValue;
			string strValue;

			// Grab the attribute list index for this row...
			var lAttListIndex = m_oAttListIndexInRowOrder[lAttRow];
			var oAlmAna = GetAttListMemberAna(lAttListIndex);
			var nvValidator = new NumericValidator();
			nvValidator.AllowDecimal = true;
			nvValidator.AllowEmpty = false;
			nvValidator.AllowNegative = true;
			nvValidator.AllowScript = false;

			// Special case for price...
			if (lAttRow == m_lSummedPricingRow)
			{
				if (oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear || oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear ||
				    oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise)
					for (var lRow = 0; lRow < fpLevInfo_Sheet1.RowCount; lRow++)
					{
						strValue = fpLevInfo_Sheet1.GetCellValue(lRow, 0);
						if (strValue == "")
						{
							// Should see at least two values unless this is last one...
							if (lRow == 0 || lRow == 1)
							{
								fpLevInfo_Sheet1.SetActiveCell(lRow, 0);
								fpLevInfo.Focus();
								_dialogService.Present("Please enter at least two price values.", "Lighthouse Studio", 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
								return false;
							}

							bFoundEmpty = true;
						}
						else
						{
							// Bail when encounter empty space...
							if (bFoundEmpty)
							{
								fpLevInfo_Sheet1.SetActiveCell(lRow, 0);
								fpLevInfo.Focus();
								_dialogService.Present("No empty spaces are allowed between price values.", "Lighthouse Studio", 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
								return false;
							}

							// Verify numeric entries and bounds...
							nvValidator.Text = strValue;
							nvValidator.Description = "Price Value";

							if (nvValidator.VerifyBetween(-999999999d, 999999999d) == false)
							{
								fpLevInfo_Sheet1.SetActiveCell(lRow, 0);
								fpLevInfo.Focus();
								_dialogService.Present(nvValidator.LastError, "Lighthouse Studio", 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
								return false;
							}

							// Verify that each element is increasing...
							var dValue = NumericHelpers.StringToDouble(strValue);
							if (dValue <= dLastValue)
							{
								fpLevInfo_Sheet1.SetActiveCell(lRow, 0);
								fpLevInfo.Focus();
								_dialogService.Present("Each price value must be greater than the previous price value.", "Lighthouse Studio", 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
									BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
								return false;
							}

							dLastValue = dValue;
						}
					}
			}
			else if (oAlmAna.Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear)

				// Make sure all remaining values are valid...
				for (var lRow = 0; lRow < fpLevInfo_Sheet1.RowCount; lRow++)
				{
					strValue = fpLevInfo_Sheet1.GetCellValue(lRow, 1);

					// Verify numeric entries and bounds...
					nvValidator.Text = strValue;
					nvValidator.Description = "Level Value";

					if (nvValidator.VerifyBetween(-999999999d, 999999999d) == false)
					{
						fpLevInfo_Sheet1.SetActiveCell(lRow, 1);
						fpLevInfo.Focus();
						_dialogService.Present(nvValidator.LastError, "Lighthouse Studio", 
							BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
							BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
						return false;
					}
				}

			// Also validate some fields for CLists...
			if (m_bEditingCLevList)
			{
				nvValidator.Text = txtUnavailablePartWorthValue.Text;
				nvValidator.Description = lblUnavailablePartWorthValue.Text;

				// The shared unavailable part-worth value is limited to ±999.
				if (nvValidator.VerifyBetween(-999.0d, 999.0d) == false)
				{
					txtUnavailablePartWorthValue.Focus();
					_dialogService.Present(nvValidator.LastError, "Lighthouse Studio", 
						BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK, 
						BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Exclamation);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Saves the widths before the column count changes and restores them after, so users'
		/// column widths carry over between attributes. The second width is kept even while only
		/// one column is shown.
		/// </summary>
		private void SetMaxLevCols(int lMaxCols)
		{
			// Save off column widths...
			SaveLevColWidths();

			// Resize
			fpLevInfo_Sheet1.ColumnCount = lMaxCols;

			// Restore column width...
			RestoreLevColWidths();
		}

		private void SaveLevColWidths()
		{
			if (fpLevInfo_Sheet1.ColumnCount >= 1) m_fCol1Width = fpLevInfo_Sheet1.Columns[0].Width;
			if (fpLevInfo_Sheet1.ColumnCount == 2) m_fCol2Width = fpLevInfo_Sheet1.Columns[1].Width;
		}

		private void RestoreLevColWidths()
		{
			if (fpLevInfo_Sheet1.ColumnCount >= 1) fpLevInfo_Sheet1.Columns[0].Width = m_fCol1Width;
			if (fpLevInfo_Sheet1.ColumnCount == 2) fpLevInfo_Sheet1.Columns[1].Width = m_fCol2Width;
		}

		/// <summary>
		/// The price attribute counts when it has any price constraint other than NONE. Any other
		/// attribute counts when at least one of its level-constraint strings is not empty, so an
		/// empty constraint collection does not count.
		/// </summary>
		private int GetNumConstraints()
        {
			int lCount = 0;

			// Loop through the att list...
			for (int lAttRow = 0; lAttRow < m_oAttListIndexInRowOrder.Count; lAttRow++)
			{
				// Grab the attribute list index for this row...
				int lAttListIndex = m_oAttListIndexInRowOrder[lAttRow];
				CAttListMemberAna oAlmAna = GetAttListMemberAna(lAttListIndex);

				// Special case for element constraint for price...
				if (lAttListIndex == m_lSummedPricingAttListIndex)
				{
					if (oAlmAna.PriceConstraint != EPriceConstraint.Enum.NONE)
						lCount++;
				}
				else
				{
					// As long as there is at least one non-empty element, there are constraints...
					if (oAlmAna.LevelConstraints.All(v => v.All(x => x == "")) == false)
						lCount++;
				}
			}

			return lCount;
        }

		/// <summary>
		/// Reports a change from the defaults that Reset writes: coding position 0 on every row,
		/// both check boxes clear, an unavailable part-worth value of -10, and missing levels
		/// inferior or not set.
		/// </summary>
		internal bool IsModified()
		{
			// Attribute coding...
			for (var lIndex = 0; lIndex < fpAttInfo_Sheet1.RowCount; lIndex++)
				if (int.Parse(fpAttInfo_Sheet1.Cells[lIndex, 1].Value.ToString()) != 0)
					return true;

			// Constraints & Interactions...
			if (chkUseConstraints.Checked || chkUseInteractions.Checked)
				return true;

			// Missing levels info...
			if (txtUnavailablePartWorthValue.TextAsDouble != -10.0d)
				return true;
			for (var lIndex = 0; lIndex < fpAttInfo_Sheet1.RowCount; lIndex++)
				if (cboMissingLevels.SelectedIndex != -1 && m_oExerciseAna.AttListAnaManager.AttListMemberAna[lIndex].MissingLevels != EMissingLevels.Enum.UNDEFINED)
					if (m_oExerciseAna.AttListAnaManager.AttListMemberAna[lIndex].MissingLevels != EMissingLevels.Enum.INFERIOR ||
					    m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue != -10.0d)
						return true;

			if (cboMissingLevels.SelectedIndex != -1)
				if (ListIndexToMissingLevels(cboMissingLevels.SelectedIndex) != EMissingLevels.Enum.INFERIOR ||
				    txtUnavailablePartWorthValue.TextAsDouble != -10.0d)
					return true;

			return false;
		}

		/// <summary>
		/// Restores the default codings, clears the missing-level setting on each member, and sets
		/// the shared unavailable value to -10, then redraws through AttInfoTabToUI. Clearing the
		/// check boxes also disables their edit buttons through the change handlers. Stored
		/// constraints and interactions are left in place; only their use flags are turned off.
		/// </summary>
		internal void Reset()
		{
			// Attribute coding...
			for (var lIndex = 0; lIndex < fpAttInfo_Sheet1.RowCount; lIndex++)
			{
				// Looks up the member by the row's attribute-list index and compares with the
				// summed-price row.
				var oAlmAna = GetAttListMemberAna(m_oAttListIndexInRowOrder[lIndex]);
				oAlmAna.Coding = lIndex == m_lSummedPricingRow
					? BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear
					: BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth;
				oAlmAna.MissingLevels =
					EMissingLevels.Enum.UNDEFINED;
				m_oExerciseAna.AttListAnaManager.UnavailPartWorthValue = -10.0d;
			}

			// Missing levels info...
			AttInfoTabToUI();
			cboMissingLevels.SelectedIndex = MissingLevelsToListIndex(EMissingLevels.Enum.UNDEFINED);
			txtUnavailablePartWorthValue.Text = "-10";

			// Constraints & Interactions...
			chkUseConstraints.Checked = chkUseInteractions.Checked = false;
		}

		internal bool Verify()
		{
			// With no active cell there is no level grid to check, so the result is true.
			return fpAttInfo_Sheet1.ActiveCell == null || VerifyAttLevInfoUI(fpAttInfo_Sheet1.ActiveCell.Row.Index);
		}

		/// <summary>
		/// Commits the active row's level grid and the two flags, then returns the settings object.
		/// After a confirmed constraints edit, that object is the dialog's copy, not the one passed
		/// to the constructor.
		/// </summary>
		internal AcbcExerciseAna Save()
		{
			if (fpAttInfo_Sheet1.ActiveCell != null)
				UIToAttLevInfo(fpAttInfo_Sheet1.ActiveCell.Row.Index);

			m_oExerciseAna.AttListAnaManager.UseConstraints = chkUseConstraints.Checked;
			m_oExerciseAna.AttListAnaManager.UseInteractions = chkUseInteractions.Checked;

			return m_oExerciseAna;
		}

		// ********************************************************************
		//						Dispose Override
		// ********************************************************************

		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only when called from Dispose, not from a
			// finalizer.
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child controls and wires their events. Layout is suspended, and the grids'
		/// BeginInit and EndInit bracket the setup, so everything is added before layout runs.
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
			this.txtUnavailablePartWorthValue = new NumericTextBox();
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
			this.fpLevInfo.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
			this.fpLevInfo.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpLevInfo.Location = new System.Drawing.Point(233, 22);
			this.fpLevInfo.Name = "fpLevInfo";
			this.fpLevInfo.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
			this.fpLevInfo.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {this.fpLevInfo_Sheet1});
			this.fpLevInfo.Size = new System.Drawing.Size(356, 286);
			this.fpLevInfo.TabIndex = 21;
			this.fpLevInfo.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
			this.fpLevInfo.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpLevInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpLevInfo_KeyDown);
			this.fpLevInfo.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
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
			this.fpAttInfo.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
			this.fpAttInfo.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpAttInfo.Location = new System.Drawing.Point(0, 22);
			this.fpAttInfo.Name = "fpAttInfo";
			this.fpAttInfo.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
			this.fpAttInfo.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {this.fpAttInfo_Sheet1});
			this.fpAttInfo.Size = new System.Drawing.Size(227, 370);
			this.fpAttInfo.TabIndex = 20;
			this.fpAttInfo.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpAttInfo.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.fpAttInfo_LeaveCell);
			this.fpAttInfo.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpAttInfo_ComboSelChange);
			this.fpAttInfo.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
			// 
			// fpAttInfo_Sheet1
			// 
			this.fpAttInfo_Sheet1.Reset();
			this.fpAttInfo_Sheet1.SheetName = "Sheet1";
			// 
			// cboMissingLevels
			// 
			this.cboMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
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
			this.lblUnavailablePartWorthValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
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
			this.lblMissingLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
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
			this.lblSharedSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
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
			this.txtUnavailablePartWorthValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) )));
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
	} // end class
} // end namespace
