/*
 * Event handlers for an ACBC exercise settings control. They cover the conditional display list
 * (add, delete, reorder, edit a table, set attribute visibility), level price text, price
 * adjustments, effects, changes to the attribute grid's combo boxes, and tab switching. The items
 * in lvCondDisplay are kept index-aligned with Exercise.AttributeListManager.CondRelManager, so
 * every insert, move or replace touches both at the same index. The per-row arrays
 * m_oCurLevelComboIdx and m_oCurByoComboIdx remember each row's previous combo choice, and
 * m_iLastTabIdx remembers the tab being left, so its data is saved before the new tab loads.
 */
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class AcbcSettings : UserControl, IQuickPrint
	{
		#region General Events

		/// <summary>
		/// Builds an attribute manager from the grid and lists each attribute's display text in
		/// attribute order, so a checked index in the dialog is also an attribute index. The dialog
		/// opens with nothing checked, and the new entry is created only on OK with at least one
		/// attribute checked.
		/// </summary>
		private void cmdCondDisplayAdd_Click(object sender, System.EventArgs e)
		{
			AttributeManager oAttMgr = CreateAttributeManagerFromUI();
			List<string> items = new List<string>();
			for(int idx=0; idx<=oAttMgr.Count-1; idx++)
			{
				items.Add(oAttMgr[idx].DisplayText);
			}
			using(dlgCheckListBox checkListDialog = new dlgCheckListBox())
			{
				checkListDialog.Items = items;
				checkListDialog.CheckedItemIdxs = new List<int>();
				checkListDialog.Instructions = "Place a check in the box next to the attributes you would like included in the conditional display.";
				checkListDialog.Text = "Attributes to Include";
				if(DialogResult.OK == checkListDialog.ShowDialog(this))
				{
					var includeIdxs = checkListDialog.CheckedItemIdxs;
					if (includeIdxs.Count > 0)
					{
						for (int idx = 0; idx < includeIdxs.Count; idx++)
						{
							// Any checked attribute with zero levels cancels the whole addition.
							// The first such attribute stops the check, and nothing is inserted.
							if (oAttMgr[includeIdxs[idx]].LevelCount == 0)
							{
								// ACBC Exercise might include a fixed price attribute (see CBC as fixed attributes concept)...
								if ((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, includeIdxs[idx]]).Value == 1)
								{
									MessageBox.Show("Attribute \"" + oAttMgr[includeIdxs[idx]].DisplayText + "\" is the Summed Pricing Attribute.  The Summed Pricing Attribute cannot be used in conditional display.",
										   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									return;
								}
								MessageBox.Show("Attribute \"" + oAttMgr[includeIdxs[idx]].DisplayText + "\" does not have any levels defined.  Please define levels for this attribute before using it in conditional display.",
											   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return;
							}
						}

						// The insert position is one past the last entry in SelectedIndices. If
						// the selection lists 1 then 3, the new entry goes to index 4.
						int insertIdx;
						ListView.SelectedIndexCollection selectedIdxs = lvCondDisplay.SelectedIndices;
						if (selectedIdxs.Count > 0)
						{
							insertIdx = selectedIdxs[selectedIdxs.Count - 1] + 1;
						}
						else
						{
							// With nothing selected, the entry is appended after the last
							// conditional display.
							insertIdx = Exercise.AttributeListManager.CondRelManager.Count;
						}
						if (selectedIdxs.Count > 0)
						{
							for (int idx = 0; idx < selectedIdxs.Count; idx++)
							{
								lvCondDisplay.Items[selectedIdxs[idx]].Selected = false;
							}
						}

						ConditionalDisplayAcbc newCondRel = new ConditionalDisplayAcbc(Exercise.AlternativeSpecificManager)
						{
							AttributeManager = oAttMgr,
						};
						// The table is initialized from the checked attribute indexes, which match
						// positions in oAttMgr.
						newCondRel.CondRelTable.InitializeTable(checkListDialog.CheckedItemIdxs.ToList());
						// The entry is inserted into the model and the ListView at the same index
						// to keep them aligned.
						Exercise.AttributeListManager.CondRelManager.Insert(insertIdx, newCondRel);
						InsertCondDisplayInList(insertIdx, newCondRel);
						lvCondDisplay.Items[insertIdx].Selected = true;
						// Entries from insertIdx onward moved down by one, so each of them is
						// redrawn from the model at its new position.
						for (int i = insertIdx; i < lvCondDisplay.Items.Count; i++)
						{
							UpdateCondDisplayInList(i, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[i]);
						}
						UpdateCondDisplaySettings();
						// Opens the table editor at once. That handler acts only when exactly one
						// item is selected, which the deselection above ensures.
						cmdCondDisplayEditTable_Click(cmdCondDisplayEditTable, EventArgs.Empty);
					}
				}
			}			
		}

		private void cmdCondDisplayAttVisibility_Click(object sender, EventArgs e)
		{
			// Builds one name per grid row, using "" for an empty cell, so list positions equal
			// row indexes.
			List<string> attNames = new List<string>();

			for(int row=0; row<dgvAttributes.RowCount; row++)
			{
				if(dgvAttributes[AttributesColumn, row].Value != null)
				{
					attNames.Add((string)dgvAttributes[AttributesColumn, row].Value);
				}
				else
				{
					attNames.Add("");
				}
			}

			// The Hashtable serves as a set of hidden attribute indexes. Hashtable.Add throws on a
			// repeated key, so InvisibleAttributes must not hold the same index twice.
			Hashtable invisibleAtts = new Hashtable();

			foreach(int attributeIndex in Exercise.AttributeListManager.CondRelManager.InvisibleAttributes)
			{
				invisibleAtts.Add(attributeIndex, null);
			}

			List<int> visibleIdxs = new List<int>();

			// Rows not in the hidden set start checked. With 4 rows and hidden {1}, rows 0, 2 and
			// 3 are checked.
			for(int i=0; i<attNames.Count; i++)
			{
				if(!invisibleAtts.ContainsKey(i))
				{
					visibleIdxs.Add(i);
				}
			}

			using(dlgCheckListBox checkListDialog = new dlgCheckListBox{
				 Items = attNames,
				 CheckedItemIdxs = visibleIdxs,
				 Instructions = "Checked attributes are visible after the BYO.  Uncheck any attributes that you do not want visible after the BYO.",
				 Text = "Attribute Visibility"
			})
				if(checkListDialog.ShowDialog(this) == DialogResult.OK)
				{
					visibleIdxs = checkListDialog.CheckedItemIdxs;

					// On OK the hidden list is rebuilt as the complement of the checked rows.
					// Checking 0 and 2 of 4 rows stores {1, 3}. Any stored index at or beyond the
					// row count is dropped.
					Exercise.AttributeListManager.CondRelManager.InvisibleAttributes.Clear();

					for(int attIdx=0; attIdx<attNames.Count; attIdx++)
					{
						if (!visibleIdxs.Exists(v => v == attIdx))
						{
							Exercise.AttributeListManager.CondRelManager.InvisibleAttributes.Add(attIdx);
						}
					}
				}
			}

		/// <summary>
		/// Deleting requires a selection and asks for confirmation worded for one or many items.
		/// Only an explicit No cancels; with a selection present, res is always set by one of the
		/// two prompts.
		/// </summary>
		private void cmdCondDisplayDelete_Click(object sender, EventArgs e)
		{
			DialogResult res = DialogResult.None;

			if(lvCondDisplay.SelectedIndices.Count < 1)
			{
				MessageBox.Show("Please select one or more items to delete.", "Lighthouse Studio", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			ListView.SelectedIndexCollection selectedIndices = lvCondDisplay.SelectedIndices;

			if(selectedIndices.Count == 1)
			{
				res = MessageBox.Show("Delete the selected item?", "Lighthouse Studio", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			else if(selectedIndices.Count > 1)
			{
				res = MessageBox.Show("Delete all " + selectedIndices.Count + " selected items?", "Lighthouse Studio", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}

			if(res == DialogResult.No)
			{
				return;
			}
			
			DeleteSelectedCondDisplay();
		}

		/// <summary>
		/// Works only when exactly one entry is selected; otherwise it does nothing. Save and
		/// LoadAttributesTab run before the attribute manager is built from the grid.
		/// </summary>
		private void cmdCondDisplayEditTable_Click(object sender, EventArgs e)
		{
			ListView.SelectedIndexCollection selectedIndices = lvCondDisplay.SelectedIndices;

			if(selectedIndices.Count == 1)
			{
				Save();
				LoadAttributesTab();
				AttributeManager oAttMgr = CreateAttributeManagerFromUI();
				// The dialog edits a clone, so Cancel leaves the stored relationship untouched. On
				// OK the result replaces the entry at the same index.
				ICondRel oCondRel = Exercise.AttributeListManager.CondRelManager[selectedIndices[0]].Clone();
				// Each attribute used by the relationship must have levels; the first one without
				// any aborts before the dialog opens.
				for(int attIdx=0; attIdx<oCondRel.AttributeCount; attIdx++)
				{
					int attributeIndex = oCondRel.GetAttributeIndex(attIdx);
					if (oAttMgr[attributeIndex].LevelCount == 0)
					{
						MessageBox.Show("Attribute \"" + oAttMgr[oCondRel.GetAttributeIndex(attIdx)].DisplayText +
									   "\" does not have any levels defined or is the Summed Pricing Attribute.  Please define levels for this attribute before editing the conditional display.  The Summed Pricing Attribute cannot be used in conditional display.",
									   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
				}

				using(var tableForm = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.AcbcEditConditionalRelationshipTableForm { 
					Text = "Edit Conditional Display Table",
				})
				{
					tableForm.Initialize(GlobalVariablesSingleton.Study, oAttMgr, Exercise, oCondRel);
					if (tableForm.ShowDialog(this) == DialogResult.OK)
					{
						Exercise.AttributeListManager.CondRelManager[selectedIndices[0]] = tableForm.ConditionalRelationship;
					}
				}
			}
		}

		/// <summary>
		/// Beeps and does nothing when there is no selection or the last item is selected, because
		/// that item cannot move further down.
		/// </summary>
		private void cmdCondDisplayMoveDown_Click(object sender, EventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}
			if (lvCondDisplay.Items[lvCondDisplay.Items.Count - 1].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			int[] idxs = new int[lvCondDisplay.SelectedIndices.Count];
			lvCondDisplay.SelectedIndices.CopyTo(idxs, 0);

			// Walks the selection from the highest index down so a moved item never lands on a
			// selected item that has not moved yet. For selection {2,3} of 5 items, 3 goes to 4
			// first, then 2 goes to 3. The selection and focus follow each moved item.
			for (int i = idxs.Length - 1; i >= 0; i--)
			{
				int selIdx = idxs[i];
				Exercise.AttributeListManager.CondRelManager.MoveDown(selIdx);
				UpdateCondDisplayInList(selIdx, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[selIdx]);
				UpdateCondDisplayInList(selIdx + 1, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[selIdx + 1]);
				lvCondDisplay.Items[selIdx].Selected = false;
				lvCondDisplay.Items[selIdx + 1].Selected = true;
				lvCondDisplay.Items[selIdx + 1].Focused = true;
			}
		}

		/// <summary>
		/// Beeps and stops when there is no selection or the first item is selected.
		/// </summary>
		private void cmdCondDisplayMoveUp_Click(object sender, EventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}
			if (lvCondDisplay.Items[0].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			int[] idxs = new int[lvCondDisplay.SelectedIndices.Count];
			lvCondDisplay.SelectedIndices.CopyTo(idxs, 0);
			// Walks the copied indexes in the order CopyTo gives them. For {1,2}, 1 moves to 0 and
			// then 2 moves to 1. Both swapped rows are redrawn from the model, and the selection
			// shifts up with each moved item.
			foreach(int selIdx in idxs)
			{
				Exercise.AttributeListManager.CondRelManager.MoveUp(selIdx);
				UpdateCondDisplayInList(selIdx-1, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[selIdx-1]);
				UpdateCondDisplayInList(selIdx, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[selIdx]);
				lvCondDisplay.Items[selIdx-1].Selected = true;
				lvCondDisplay.Items[selIdx-1].Focused = true;
				lvCondDisplay.Items[selIdx].Selected = false;
			}
		}

		private void cmdCondDisplayQuickPrint_Click(object sender, EventArgs e)
		{
			// Runs a quick print of the conditional relationships section, passing this control as
			// its IQuickPrint source, then closes the settings form.
			var printSettingsForm = new PrintStudySettingsForm(_dialogService, _licenseManager);

			printSettingsForm.QuickPrint("Conditional Relationships", GlobalVariablesSingleton.Study, this);
			printSettingsForm.Close();
		}

		private void cmdEditLevelPricesText_Click(object sender, EventArgs e)
		{
			// A price can be edited only when the current cell is in a valid row and is not in
			// column 0.
			if (dgvLevelPrices.CurrentCell != null && dgvLevelPrices.CurrentCell.RowIndex >= 0 && dgvLevelPrices.CurrentCell.ColumnIndex > 0)
			{
				using(SyntaxEditorForm editorForm = new SyntaxEditorForm {
					HtmlToolBar = false,
					EditText = (string)dgvLevelPrices.CurrentCell.Value,
					Language = GlobalVariablesSingleton.HtmlLanguage,
					HelpContextId = this.HelpContextId,
				})
				{
					// The grid cell is written only when the dialog returns OK and the editor
					// reports a change, so OK without edits leaves the cell untouched. Focus
					// returns to the grid either way.
					if (JintMethods.ShowDialog((IJintControlProviderForm)editorForm, this) == DialogResult.OK)
					{
						if (editorForm.Modified)
						{
							dgvLevelPrices.CurrentCell.Value = editorForm.EditText;
						}
					}
				}
				dgvLevelPrices.Focus();
			}
			else
			{
				MessageBox.Show("Please select a price to edit.", "Lighthouse Studio",
							   MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void cmdPriceAdjustments_Click(object sender, EventArgs e)
		{
			using (var dlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.AcbcPriceAdjustmentsForm())
			{
				// The dialog works on a clone of the price adjustments; only OK replaces the
				// exercise's copy.
				dlg.Initialize(GlobalVariablesSingleton.Study, CreateAttributeManagerFromUI(), Exercise.AttributeListManager.PriceAdjustments.Clone());
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Exercise.AttributeListManager.PriceAdjustments = dlg.PriceAdjustments;
				}
			}
		}

		#endregion

		#region Conditional Display Events


		/// <summary>
		/// Each of the four conditional display setting controls saves the settings as soon as its
		/// value changes.
		/// </summary>
		private void ctlCondDisplayAttributeLabel_Change(object sender, System.EventArgs e)
		{
			SaveCondDisplaySettings();
		}

		private void ctlCondDisplayByoDefaultText_Change(object sender, EventArgs e)
		{
			SaveCondDisplaySettings();
		}

		private void ctlCondDisplayByoHeight_Change(object sender, System.EventArgs e)
		{
			SaveCondDisplaySettings();
		}

		private void ctlCondDisplayByoWidth_Change(object sender, System.EventArgs e)
		{
			SaveCondDisplaySettings();
		}
		#endregion
		#region Attribute and Level List Events
		private void dgvAttributes_Combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Loads a respondents data table for the whole handler. The finally block disposes it
			// and clears the shared static field on every path, including the early returns.
			RespondentsDataTable.ActiveRespondentsDataTable = RespondentsDataTable.GetRespondentsDataTable(BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LicenseManager, this._dialogService);
			DataGridViewIndexableComboBoxCell cell = null;
			try
			{
				bool bHasAnyRuns = RespondentsDataTable.ActiveRespondentsDataTable.HasAnyRunsForExercise(Exercise.Name);
				// The sender is the combo editing control. Its grid's current cell gives the row
				// and column being edited.
				cell = ((DataGridViewIndexableComboBoxCell)((System.Windows.Forms.DataGridViewComboBoxEditingControl)sender).EditingControlDataGridView.CurrentCell);
				int row = cell.RowIndex;
				int newSelIdx = ((System.Windows.Forms.DataGridViewComboBoxEditingControl)sender).SelectedIndex;
				int col = cell.ColumnIndex;
				switch (col)
				{	// work differently based on column
					case ListLevelsColumn:
						// Attribute Level list column
						// Update the Specify Levels tab
						// Update the Level Prices tab
						// Also update other combo boxes that can't be active at the same time...
						// Assumes one and only one of the following lists is available at any time...list, text, lin. num., log. num., summed
						int iCurSelIdx = m_oCurLevelComboIdx[row];	// keeps track of the previously selected index based on rows
						// Selecting the index the row already has is ignored.
						if (newSelIdx == iCurSelIdx)
						{
							return;
						}
						// Prompt user when deleting an attribute's list with analysis runs...
						if (bHasAnyRuns || iCurSelIdx >= 2)
						{
							if (m_enumLevelListOption == ContextMenuLevelListOption.PROMPT)
							{
								string sExtraRunsMsg = "  Existing analysis runs for this exercise will also be deleted.";
								if (DialogResult.Yes != MessageBox.Show("Warning: Changing a List of " +
											   "Levels may cause loss or invalidation of information relating to Levels, " +
											   "Pricing, Alternative-Specific, Prohibitions, Conditional Display, and " +
											   "Merged Rows." + (bHasAnyRuns ? sExtraRunsMsg : "") + "\n\nAre you sure you want to continue and change the Level List?",
											   "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
								{
									// On No, the table is disposed and nulled here, so the finally
									// block skips it. RefreshEdit redraws the editor from the
									// unchanged cell, and the stored index is left as it was.
									RespondentsDataTable.ActiveRespondentsDataTable.Dispose();
									RespondentsDataTable.ActiveRespondentsDataTable = null;
									cell.DataGridView.RefreshEdit();
									return;
								}
							}
							// Delete attribute analysis data...
							RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilityRuns(Exercise.Name);
							RespondentsDataTable.ActiveRespondentsDataTable.DeleteSimulations(Exercise.Name, _dialogService);
							// Prior Price Adjustments and Conditional Display levels...
							int oldLevCnt = 0;
							if (iCurSelIdx >= 2)
							{
								string priorListName = ComboIdxToLevelListName(iCurSelIdx - 2);
								PredefinedList priorParentList = ListManager.GetParentListByName(priorListName);
								if (priorParentList != null)
								{
									oldLevCnt = priorParentList.Count;
								}
							}
							int newLevCnt = 0;
							if (newSelIdx >= 2)
							{
								string curListName = ComboIdxToLevelListName(newSelIdx - 2);
								PredefinedList curParentList = ListManager.GetParentListByName(curListName);
								if (curParentList != null)
								{
									newLevCnt = curParentList.Count;
								}
							}
							// When the new list has fewer levels, the surplus levels are removed
							// from price adjustments and conditional displays, highest first.
							// Going from 5 levels to 3 removes level 4, then level 3.
							if (newLevCnt < oldLevCnt)
							{	// reduced levels for the attribute...
								for (int lev = oldLevCnt - 1; lev >= newLevCnt; lev--)
								{
									Exercise.AttributeListManager.PriceAdjustments.HandleRemoveLev(row, lev);
									Exercise.AttributeListManager.CondRelManager.HandleRemoveLev(row, lev);
								}
							}
						}
						// The new index is recorded and written to the cell before the dependent
						// tabs are refreshed.
						m_oCurLevelComboIdx[row] = newSelIdx;
						cell.Value = newSelIdx;
						UpdateAttributeSettingsForRow(cell.RowIndex);   // update the specify level text boxes to be blank or some value... may enable/disable certain text box
						m_oCurByoComboIdx[row] = (int)dgvAttributes[IncludeBYOColumn, cell.RowIndex].Value;	// update on change of level list also
						// If changing attribute level, we might need to show a different level of the Level Price grid...
						SaveLevelPricesGrid();
						UpdateLevelPricesNumLevs(cell.RowIndex);	// specify attribute combo index to reset proper value...
						UpdateLevelPricesGrid();
						UpdateCondDisplay();
						// The two flags tell whether the old and new choices are named lists
						// (index above 1).
						UpdateAlternativeSpecificForNewLevelList(row, iCurSelIdx > 1, newSelIdx > 1, (string)dgvAttributes[ListLevelsColumn, row].EditedFormattedValue);
						// See if a notice is needed for Constructed List context
						if (newSelIdx >= 2)
						{
							string curListName = ComboIdxToLevelListName(newSelIdx - 2);
							BRASATEC.ZaldeVia.Interfaces.IQList curList = ListManager.GetListByName(curListName);
							if (curList != null && curList.ListType == QListType.Constructed)
							{
								PredefinedList curParentList = ListManager.GetParentListByName(curListName);
								if (curParentList != null && curParentList.HasExclusiveListItem)
								{
									MessageBox.Show("Notice: This constructed list has a member marked \"Exclusive\" in the parent list.  The list member will " +
												  "not be included as a level in analysis, even though it is seen while authoring Pricing, Alternative-Specific, Prohibitions, Conditional Display, and Merged Rows.  " +
												  "Please ensure the \"Exclusive\" list member is at the end of the parent list and is removed (using constructed list instructions) from the " +
												  "constructed list.",
												  "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								}
							}
						}
						break;
					case IncludeBYOColumn:
						// Include In BYO Combo...
						int iCurByoIdx = m_oCurByoComboIdx[row];  // keeps track of the previously selected index based on rows
						// The Include In BYO column uses its own per-row record and ignores a
						// re-selection of the same index.
						if (newSelIdx == iCurByoIdx)
						{
							return;
						}
						// Prompt user when changing a Include In BYO with analysis runs... only Title attribute can be set to Off
						if (bHasAnyRuns)
						{
							if (m_enumLevelListOption == ContextMenuLevelListOption.PROMPT)
							{
								string sExtraRunsMsg = "  Existing analysis runs for this exercise will also be deleted.";
								if (DialogResult.Yes != MessageBox.Show("Warning: Changing the Include In " +
											   "BYO setting will cause loss of ACBC analysis settings and Cho export settings." + (bHasAnyRuns ? sExtraRunsMsg : "") + "\n\nAre you sure you want to continue and change the Include In BYO setting?",
											   "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
								{
									cell.DataGridView.RefreshEdit();
									return;
								}
							}
							// Delete attribute analysis data...
							RespondentsDataTable.ActiveRespondentsDataTable.DeleteSimulations(Exercise.Name, this._dialogService);
							RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilityRuns(Exercise.Name);
						}
						m_oCurByoComboIdx[row] = newSelIdx;
						break;
				}

			}
			finally
			{
				if (RespondentsDataTable.ActiveRespondentsDataTable != null)
				{
					RespondentsDataTable.ActiveRespondentsDataTable.Dispose();
					RespondentsDataTable.ActiveRespondentsDataTable = null;
				}
			}
		}
		#endregion


		/// <summary>
		/// Clicking the list refreshes the settings controls for the current selection.
		/// </summary>
		private void lvCondDisplay_Click(object sender, EventArgs e)
		{
			UpdateCondDisplaySettings();
		}

		private void lvCondDisplay_DblClick(object sender, System.EventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count == 1)
			{
				// A double-click opens the table editor only when exactly one entry is selected.
				cmdCondDisplayEditTable_Click(cmdCondDisplayEditTable, new EventArgs());
			}
		}

		private void lvCondDisplay_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Delete key goes through the delete button handler, and only while that button is
			// enabled.
			if (e.KeyCode == Keys.Delete && cmdCondDisplayDelete.Enabled)
			{
				cmdCondDisplayDelete_Click(cmdCondDisplayDelete, EventArgs.Empty);
			}
		}

		private void lvCondDisplay_LostFocus(object sender, EventArgs e)
		{
			// LostFocus, MouseMove and MouseUp refresh the settings only when nothing is selected;
			// SelectedIndexChanged covers the selected case.
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_MouseMove(object sender, MouseEventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_MouseUp(object sender, MouseEventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lvCondDisplay.SelectedIndices.Count != 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void tabSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// first determine if the last selected tab's data needs saving...
			switch (m_iLastTabIdx)
			{
				case PricingTabIdx:		//Price Variation
					SaveLevelPricesGrid();
					// Warns when a summed pricing attribute is chosen and both variation fields
					// hold a number equal to zero. A blank field does not trigger the warning.
					if (SelSummedPricingAttIdx() > -1 && TextValueNotBlankZero(ctlPriceVariationBelow.Text) && TextValueNotBlankZero(ctlPriceVariationAbove.Text))
					{
						MessageBox.Show("Warning: You have not specified any random variation for summed price!  " +
									   "You will NOT be able to estimate price sensitivity for your study.  The negative " +
									   "utilities for the level-based prices you have specified will be confounded with the " +
									   "preferences for the levels they are associated with.  " +
									   "\n\nWe recommend varying price by at least +30% to -30% to avoid problems in price estimation.  Add this random variation in the " +
									   "\"Vary prices from ___ above to ____ % below summed price\" fields.",
									   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					break;
				case AltSpecTabIdx:		// Alternative-Specific
					SaveAltSpecTab();
					break;
				default:
					break;
			}

			// Recorded before the new tab loads, so the next switch saves this tab.
			m_iLastTabIdx = tabSettings.SelectedIndex;

			// Now load the new tab with applicable data...
			switch (tabSettings.SelectedIndex)
			{
				case AttributesTabIdx:     //Attributes
					this.HelpContextId = AttributesTabHelpId;
					break;
				// Summed pricing controls are enabled only when an attribute is selected for
				// summed pricing. The price grid is saved before its combo is refreshed.
				case PricingTabIdx:		//Price Variation
					this.HelpContextId = PricingTabHelpId;
					EnableSummedPricing(SelSummedPricingAttIdx() > -1);
					SaveLevelPricesGrid();
					UpdateLevelPricesCombo();
					break;
				case AltSpecTabIdx:		// Specify Effects
					this.HelpContextId = AltSpecHelpId;
					// The attribute list manager is saved first so the tab loads current attribute
					// data.
					SaveAttributeListManager();
					LoadAltSpecTab();
					break;
				case ProhibitionsTabIdx:		//Ban Bundles
					this.HelpContextId = ProhibitionsTabHelpId;
					ctlProhibitions.HelpContextId = ProhibitionsTabHelpId;
					// The prohibitions control gets a fresh attribute manager built from the grid
					// each time the tab opens.
					ctlProhibitions.AttributeManager = CreateAttributeManagerFromUI();
					break;
				case DesignTabIdx:		//Design
					this.HelpContextId = DesignTabHelpId;
					break;
				case QSettingsTabIdx:		// QSettingsTab
					this.HelpContextId = QSettingsTabHelpId;
					break;
				case CondDisplayTabIdx:		//Conditional Display
					this.HelpContextId = CondDisplayTabHelpId;
					LoadCondDisplayTab();
					break;
				case MergedRowsTabIdx:		// Merge Rows
					this.HelpContextId = MergedRowsTabHelpId;
					// Everything is saved before the merged rows tab loads.
					Save();
					LoadMergedRowsTab();
					break;
			}
		}

		/// <summary>
		/// Check that text box value is not empty or contains 0 for a numerical value validation.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool TextValueNotBlankZero(string text)
		{
			// Returns true only for non-blank text that parses to zero. For example, "0" and "0.0"
			// give true, while "", "30" and "abc" give false.
			bool bRetVal = !string.IsNullOrWhiteSpace(text);
			if (bRetVal)
			{
				double value;
				if (double.TryParse(text, out value))
				{
					bRetVal = (value == 0);
				}
				else
				{
					bRetVal = false;
				}
			}
			return bRetVal;
		}


		#region Level Prices Grid Events
		private void dgvLevelPrices_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys are handled here only when the current cell is not being edited; during editing
			// the cell editor gets them.
			if (dgvLevelPrices.CurrentCell != null && !dgvLevelPrices.CurrentCell.IsInEditMode)
			{
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					// Handle deletion of level rows...
					foreach (DataGridViewCell selCell in dgvLevelPrices.SelectedCells)
					{
						if (selCell.ColumnIndex == 1)
						{
							selCell.Value = "";
						}
					}
					if (e.KeyCode == Keys.Back)
					{
						// Backspace then opens the current cell for editing without selecting its
						// content.
						dgvLevelPrices.BeginEdit(false);
					}
					e.Handled = true;
				}
				else if (e.Control)
				{
					switch (e.KeyCode)
					{
						case Keys.C:
							BRASATEC.Desktop.WinForms.Lighthouse.Core.DataGridViewExtensions.ClipboardCopy(dgvLevelPrices); e.Handled = true; break;
						case Keys.X:
							BRASATEC.Desktop.WinForms.Lighthouse.Core.DataGridViewExtensions.ClipboardCut(dgvLevelPrices); e.Handled = true; break;
						case Keys.V:
							// Paste starts at the current cell's row and column.
							BRASATEC.Desktop.WinForms.Lighthouse.Core.DataGridViewExtensions.ClipboardPaste(dgvLevelPrices,
									dgvLevelPrices.CurrentCell.RowIndex, dgvLevelPrices.CurrentCell.ColumnIndex);
							e.Handled = true;
							break;
					}
				}
			}
		}
		#endregion
		#region ATTRIBUTES TAB Events
		private void dgvAttributes_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Compares the exact type, so only the standard combo editing control gets the menu
			// and handler.
			if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
			{
				DataGridViewComboBoxEditingControl control = (DataGridViewComboBoxEditingControl)e.Control;
				control.ContextMenuStrip = mnuAttributes;
				// The grid reuses its editing control, so each handler is removed before it is
				// added again. This keeps it at one subscription no matter how often editing
				// starts.
				mnuAttributes.Opening -= mnuAttributes_Opening;
				mnuAttributes.Opening += mnuAttributes_Opening;
				control.SelectedIndexChanged -= dgvAttributes_Combo_SelectedIndexChanged;
				control.SelectedIndexChanged += dgvAttributes_Combo_SelectedIndexChanged;
			}
		}
		#endregion

		private void cmdSpecifyEffects_Click(object sender, EventArgs e)
		{
			// Effects need a selected attribute list that has a parent list with no null members.
			if (this.m_oCurAttListComboItem == null)
			{
				MessageBox.Show("A list must be selected to specify the attributes.",
							   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			string listName = this.m_oCurAttListComboItem.ToString();
			PredefinedList curParentList = ListManager.GetParentListByName(listName);
			if (curParentList == null)
			{
				MessageBox.Show("No parent is defined for the specified attribute list.",
							   "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (curParentList.Any(l => l == null))
			{
				// The message names the list itself when it is its own parent list, and the parent
				// list otherwise.
				var msg = (curParentList.Name == listName) ? "The attribute list contains a null value." : "The attribute parent list contains a null value.";
				MessageBox.Show(msg, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			using (var dlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.EffectsForm())
			{
				// The dialog receives each parent item's friendly label and a clone of the current
				// effects. Only OK replaces the exercise's effects.
				dlg.Initialize(BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService, HelpContextId,
					curParentList.Select(l => l.FriendlyLabelOrDisplayTextIfNone).ToList(), Exercise.TestDesignSettings.Effects.Clone());
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Exercise.TestDesignSettings.Effects = dlg.GetEffects();
				}
			}
		}

	}
}
