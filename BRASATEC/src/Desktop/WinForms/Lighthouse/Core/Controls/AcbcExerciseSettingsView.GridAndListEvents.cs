/*
 * Handles user edits on the ACBC exercise settings view. These cover the attribute grid combos,
 * the conditional-display list, tab switches, level-price grid keys and the effects dialog. On a
 * level-list combo change it may ask the user, then deletes runs and simulations and trims
 * per-level pricing and conditional data for dropped levels. It then refreshes the pricing,
 * conditional display, alternative-specific and prohibitions views in turn. The per-row arrays
 * m_oCurLevelComboIdx and m_oCurByoComboIdx hold the last committed selection. The handler
 * compares each new combo index against them, and they are updated only after a change is
 * accepted.
 */
#region Usings
using FarPoint.Win.Spread;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using Prohibition = BRASATEC.ZaldeVia.Classes.Prohibition;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml.Linq;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using ContextMenu = System.Windows.Forms.ContextMenu;
using BRASATEC.Desktop.WinForms.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using System.Dynamic;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// ExerciseOptions UI
	/// </summary>
	public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
	{
		#region Handlers


		/// <summary>
		/// Validate the selections before committing them to the ListView 
		/// </summary>
		private async void dgvAttributes_Combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Read once, before any dialog or deletion, so both columns decide on the run state as
			// it was when the change began.
			var hasRuns = _lighthouseProject.DataManager.HasRunsForExercise(Exercise.Name);
			var oCell = (DataGridViewIndexableComboBoxCell)((DataGridViewComboBoxEditingControl)sender)
				.EditingControlDataGridView.CurrentCell;
			int iRow = oCell.RowIndex;
			// Grid rows map one-to-one to attributes, so the row index doubles as the attribute
			// index for the per-row arrays and the manager calls.
			int iAttIdx = iRow;
			// The new choice comes from the editing control; the cell value still holds the
			// previous index at this point.
			int iNewComboIdx = ((DataGridViewComboBoxEditingControl)sender).SelectedIndex;
			switch (oCell.ColumnIndex)
			{
				case ListLevelsColumn:
				{
					// Combo indices below 2 do not name a level list here; an index of 2 or more
					// maps to ComboIdxToLevelListName(index - 2), so index 4 selects the list at
					// position 2.
					int nCurComboIdx = m_oCurLevelComboIdx[iAttIdx];

					// The event can fire without a real change, so a repeated index does nothing
					// and no warning or deletion happens.
					if (iNewComboIdx == nCurComboIdx)
					{
						return;
					}

					// Runs are deleted even when the warning is skipped because the context-menu
					// option is not Prompt; the option only controls whether the user is asked.
					if (hasRuns || nCurComboIdx >= 2)
					{
						if (_levelListOption == ContextMenuLevelListOption.Prompt)
						{
							string strMsg =
								"Warning: Changing a List of Levels may cause loss or invalidation of information relating to Levels, Pricing, Alternative-Specific, Prohibitions, Conditional Display, and Merged Rows." +
								(hasRuns ? "  Existing analysis runs for this exercise will also be deleted." : "") +
								"\n\nAre you sure you want to continue and change the Level List?";
							UserInteractionResult dlgResult = LighthouseApplicationSingleton.Instance.DialogService.Present(
									strMsg,
									"Lighthouse Studio",
									UserInteractionOption.YesNo, UserInteractionIcon.Warning);
							if (dlgResult == UserInteractionResult.No)
							{
								// Declining leaves oCell.Value unchanged, so RefreshEdit puts the
								// editor back to the previously committed selection.
								oCell.DataGridView.RefreshEdit();
								return;
							}
						}

						// These awaits resume on the UI thread, so the grid updates and dialogs
						// below stay on it.
						await _lighthouseProject.DataManager.DeleteRunsForExercise(Exercise.Name);
						await _lighthouseProject.DataManager.DeleteSimulations(Exercise.Name);

						// Stays 0 when the old selection was not a list or its parent list is not
						// found, which means no levels are trimmed.
						int nPrevLevels = 0;
						if(nCurComboIdx >= 2)
						{
							var prevLevListName = ComboIdxToLevelListName(nCurComboIdx - 2);
							var prevLevelList = ListManager.GetParentListByNameOrDefault(prevLevListName);
							if (prevLevelList != null)
							{
								nPrevLevels = prevLevelList.Count;
							}
						}

						int nNewLevels = 0;
						if (iNewComboIdx >= 2)
						{
							var newLevListName = ComboIdxToLevelListName(iNewComboIdx - 2);
							var newLevelList = ListManager.GetParentListByNameOrDefault(newLevListName);
							if (newLevelList != null)
							{
								nNewLevels = newLevelList.Count;
							}
						}

						// Only a shrinking list trims data; for example, going from 5 to 3 levels
						// calls HandleRemoveLev for level 4 and then level 3, from the last index
						// downward.
						if (nNewLevels < nPrevLevels)
						{
							// Remove the levels beyond the new level count
							for (int nLevIdx = (nPrevLevels - 1); nLevIdx >= nNewLevels; nLevIdx--)
							{
								Exercise.AttributeListManager.PriceAdjustments.HandleRemoveLev(iAttIdx, nLevIdx);
								Exercise.AttributeListManager.CondRelManager.HandleRemoveLev(iAttIdx, nLevIdx);
							}
						}
					}

					// The new index is committed only after confirmation and cleanup, so a
					// declined change leaves the array and the cell on the old value.
					m_oCurLevelComboIdx[iAttIdx] = iNewComboIdx;
					oCell.Value = iNewComboIdx;

					UpdateAttributeSettingsForRow(iRow);

					// Reloads the stored BYO index from the cell after the row update, so the next
					// Include In BYO change is compared against what the cell now shows.
					m_oCurByoComboIdx[iAttIdx] = (int)dgvAttributes[IncludeBYOColumn, iRow].Value;

					// The pricing grid is saved before its level count and contents are rebuilt
					// for the new list.
					SaveLevelPricesGrid();
					UpdateLevelPricesNumLevs(iRow);
					UpdateLevelPricesGrid();

					UpdateCondDisplay();

					// Passes whether the old and new selections were real lists (index above 1),
					// plus the name the combo now shows.
					UpdateAlternativeSpecificForNewLevelList(iAttIdx, (nCurComboIdx > 1), (iNewComboIdx > 1), (string)dgvAttributes[ListLevelsColumn, iRow].EditedFormattedValue);

					UpdateProhibitionsControlAttributeManager();

					// Check if the new list has "exclusive" list items in the "global" list
					if (iNewComboIdx >= 2)
					{
						string strNewLevList = ComboIdxToLevelListName(iNewComboIdx - 2);
						// The list found by name is checked for being constructed; the exclusive
						// flag is read from its parent list.
						var iqList = ListManager.FirstOrDefault(x => x.Name == strNewLevList);
						if (iqList != null && iqList.ListType is QListType.Constructed)
						{
							PredefinedList parentConstruct = ListManager.GetParentListByNameOrDefault(strNewLevList);
							if (parentConstruct != null && parentConstruct.HasExclusiveListItem)
							{
								string strMsg = "Notice: This constructed list has a member marked \"Exclusive\" in the parent list.  The list member will not be included as a level in analysis, even though it is seen while authoring Pricing, Alternative-Specific, Prohibitions, Conditional Display, and Merged Rows.  Please ensure the \"Exclusive\" list member is at the end of the parent list and is removed (using constructed list instructions) from the constructed list.";
								LighthouseApplicationSingleton.Instance.DialogService.Present(
										strMsg,
										"Lighthouse Studio",
										UserInteractionOption.OK, UserInteractionIcon.Info);
							}
						}
					}

					break;
				}
				case IncludeBYOColumn:
				{
					// Unlike the level-list column, this branch only prompts and deletes when runs
					// already exist.
					int curByoIdx = m_oCurByoComboIdx[iAttIdx];

					if (iNewComboIdx == curByoIdx)
					{
						return;
					}

					if (hasRuns)
					{
						if (_levelListOption == ContextMenuLevelListOption.Prompt)
						{
							string strMsg =
								"Warning: Changing the Include In BYO setting will cause loss of ACBC analysis settings and Cho export settings." +
								(hasRuns ? "  Existing analysis runs for this exercise will also be deleted." : "") +
								"\n\nAre you sure you want to continue and change the Include In BYO setting?";
							UserInteractionResult dlgResult = LighthouseApplicationSingleton.Instance.DialogService.Present(
								strMsg,
								"Lighthouse Studio",
								UserInteractionOption.YesNo, UserInteractionIcon.Warning);
							if (dlgResult == UserInteractionResult.No)
							{
								oCell.DataGridView.RefreshEdit();
								return;
							}
						}

						await _lighthouseProject.DataManager.DeleteRunsForExercise(Exercise.Name).ConfigureAwait(false);
						await _lighthouseProject.DataManager.DeleteSimulations(Exercise.Name).ConfigureAwait(false);
					}

					// Only the tracking array is updated here; the grid keeps the combo's value in
					// the cell.
					m_oCurByoComboIdx[iAttIdx] = iNewComboIdx;
					break;
				}
			}
		}

		private void lvCondDisplay_Click(object sender, EventArgs e)
		{
			// Each click refreshes the conditional-display settings from the current selection.
			UpdateCondDisplaySettings();
		}

		private void lvCondDisplay_DblClick(object sender, EventArgs e)
		{
			//if double-clicked, simulate a single-click on the Edit button
			if (lvCondDisplay.SelectedIndices.Count == 1)
			{
				// Acts only when exactly one row is selected, so the Edit handler always gets a
				// single table to open.
				cmdCondDisplayEditTable_Click(cmdCondDisplayEditTable, new EventArgs());
			}
		}

		private void lvCondDisplay_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				//simulate a click on the delete button
				if (cmdCondDisplayDelete.Enabled)
				{
					// Checking Enabled makes the Delete key follow the same availability rules as
					// the button.
					cmdCondDisplayDelete_Click(cmdCondDisplayDelete, EventArgs.Empty);
				}
			}
		}

		private void lvCondDisplay_LostFocus(object sender, EventArgs e)
		{
			//if nothing selected, then reset the display
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_MouseMove(object sender, MouseEventArgs e)
		{
			//if nothing selected, then reset the display
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_MouseUp(object sender, MouseEventArgs e)
		{
			//if nothing selected, then reset the display
			if (lvCondDisplay.SelectedIndices.Count == 0)
			{
				UpdateCondDisplaySettings();
			}
		}

		private void lvCondDisplay_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only non-empty selections refresh here; clearing the selection is handled by the
			// focus and mouse handlers.
			if (lvCondDisplay.SelectedIndices.Count != 0)
			{
				UpdateCondDisplaySettings();
			}
		}


		#endregion

		#region Private Methods

		/// <summary>
		/// Returns true only when the text parses as a number equal to zero: "0" or "0.0" give
		/// true, while "", whitespace, "abc" or "30" give false.
		/// </summary>
		private static bool TextValueNotBlankZero(string text)
		{
			var returnValue = !string.IsNullOrWhiteSpace(text);

			if (returnValue)
			{
				if (double.TryParse(text, out var value))
					returnValue = (value == 0);
				else
					returnValue = false;
			}

			return returnValue;
		}

		private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			//if the user has switched away from the level prices tab
			//then save the changes made to the prices:
			if (m_iLastTabIdx == PricingTabIdx)
			{
				SaveLevelPricesGrid();

				//Also, if they are keeping price adj = 0, tell them they will not be able to estimate price sensitivity.
				if ((SelSummedPricingAttIdx() > -1) && (TextValueNotBlankZero(ctlPriceVariationBelow.Text)) && (TextValueNotBlankZero(ctlPriceVariationAbove.Text)))
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(
							"Warning: You have not specified any random variation for summed price!  You will NOT be able to estimate price sensitivity for your study.  The negative utilities for the level-based prices you have specified will be confounded with the preferences for the levels they are associated with.  \n\nWe recommend varying price by at least +30% to -30% to avoid problems in price estimation.  Add this random variation in the \"Vary prices from ___ above to ____ % below summed price\" fields.",
							"Lighthouse Studio",
							UserInteractionOption.OK, UserInteractionIcon.Info);
				}
			}

			m_iLastTabIdx = _tabSettings.SelectedIndex;
			switch (_tabSettings.SelectedIndex)
			{
				case AttributesTabIdx:
					{
						HelpContextId = "acbc-attributes-tab";
						break;
					}
				case PricingTabIdx:
					{
						HelpContextId = "acbc-pricing-tab";
						bool hasSummedPricing = (SelSummedPricingAttIdx() > -1);
						EnableSummedPricing(hasSummedPricing);
						// The grid is saved again on entering the tab, before the level-prices
						// combo is refreshed.
						SaveLevelPricesGrid();
						UpdateLevelPricesCombo();
						break;
					}
				case ProhibitionsTabIdx:
					{
						HelpContextId = "acbc-prohibitions-tab";
						break;
					}
				case DesignTabIdx:
					{
						HelpContextId = "acbc-designs";
						break;
					}
				case QSettingsTabIdx:
					{
						HelpContextId = "acbc-shared-question-settings";
						break;
					}
				case CondDisplayTabIdx:
					{
						HelpContextId = "acbc-conditional-display";
						LoadCondDisplayTab();
						break;
					}
				case MergedRowsTabIdx:
					{
						HelpContextId = "merged-rows";

						//Make sure settings are saved before refresh
						Save();

						LoadMergedRowsTab();
						break;
					}
			}
		}


		private void dgvLevelPrices_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys are handled only outside edit mode, so Delete, Back and Ctrl shortcuts inside a
			// cell editor keep their normal text behavior.
			if (dgvLevelPrices.CurrentCell != null && !dgvLevelPrices.CurrentCell.IsInEditMode)
			{
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					foreach (DataGridViewCell cell in dgvLevelPrices.SelectedCells)
					{
						if (cell.ColumnIndex == 1)//only allow deleting for level pricing columns
							cell.Value = "";
					}

					//In this case, also take to edit mode
					if (e.KeyCode == Keys.Back)
						dgvLevelPrices.BeginEdit(false);

					// Marking the key handled stops the grid from also processing Delete or Back.
					e.Handled = true;
				}
				else if (e.Control == true)
				{
					switch (e.KeyCode)
					{
						case Keys.C:
							dgvLevelPrices.ClipboardCopy();
							e.Handled = true;
							break;

						case Keys.X:
							dgvLevelPrices.ClipboardCut();
							e.Handled = true;
							break;

						case Keys.V:
							// Pasting is anchored at the current cell's row and column.
							dgvLevelPrices.ClipboardPaste(dgvLevelPrices.CurrentCell.RowIndex, dgvLevelPrices.CurrentCell.ColumnIndex);
							e.Handled = true;
							break;
					}
				}
			}
		}


		private void dgvAttributes_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// An exact type match is required, so only plain combo editors get the context menu
			// and the change handler.
			if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
			{
				DataGridViewComboBoxEditingControl comboControl = (DataGridViewComboBoxEditingControl)e.Control;
				comboControl.ContextMenuStrip = _attributesContextMenuStrip;
				// This event fires each time editing starts and the grid can reuse its editing
				// control, so each handler is removed before being added; otherwise it would run
				// several times per change.
				_attributesContextMenuStrip.Opening -= mnuAttributes_Opening;
				_attributesContextMenuStrip.Opening += mnuAttributes_Opening;
				comboControl.SelectedIndexChanged -= dgvAttributes_Combo_SelectedIndexChanged;
				comboControl.SelectedIndexChanged += dgvAttributes_Combo_SelectedIndexChanged;
			}
		}


		// Bring up the dialog for specifying actual effects
		private void cmdSpecifyEffects_Click(object sender, EventArgs e)
		{
			// Get the comboItem for the selected item in the level list combo
			if (m_oCurAttListComboItem == null)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					"A list must be selected to specify the attributes.",
					"Lighthouse Studio",
					UserInteractionOption.OK, UserInteractionIcon.Info);
				return;
			}

			// The combo item's ToString() is used as the list name for the lookup.
			string strLevList = m_oCurAttListComboItem.ToString();

			var parent = ListManager.GetParentListByNameOrDefault(strLevList);
			if (parent == null)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					"No parent is defined for the specified attribute list.",
					"Lighthouse Studio",
					UserInteractionOption.OK, UserInteractionIcon.Info);
				return;
			}

			// Null entries are rejected here because building the labels below reads a property of
			// every entry.
			if (parent.Any(l => l == null))
			{
				// The message depends on whether the selected list is itself the parent or a list
				// derived from it.
				if (parent.Name == strLevList)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"The attribute list contains a null value.",
						"Lighthouse Studio",
						UserInteractionOption.OK, UserInteractionIcon.Info);
				}
				else
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"The attribute parent list contains a null value.",
						"Lighthouse Studio",
						UserInteractionOption.OK, UserInteractionIcon.Info);
				}

				return;
			}

			var effectsWindow = new EffectsWindow();
			var viewModel = new EffectsViewModel(HelpContextId, parent.Select(l => l.FriendlyLabelOrDisplayTextIfNone)
				.ToArray(), Exercise.TestDesignSettings.Effects.Clone());
			effectsWindow.DataContext = viewModel;
			var result = LighthouseApplicationSingleton.Instance.DialogService.Show(effectsWindow, true);

			// A false or null result leaves the exercise's effects as they were.
			if (result == true)
			{
				Exercise.TestDesignSettings.Effects = viewModel.Effects;
			}
		}


		#endregion
	}
}
