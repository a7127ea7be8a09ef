/*
 * Checks every tab of the ACBC exercise settings view before the settings are accepted, returning
 * false at the first failure and true only when all checks pass. The checks cover, in order, the
 * attribute grid, the pricing fields and per-level prices, prohibitions, the screening and choice
 * design counts, and the conditional displays. Each failure switches to the tab that holds the bad
 * value and focuses its control. Most failures then show a dialog, while the field controls' own
 * Verify calls are left to report their own problems. One flag, set while scanning the attribute
 * grid, records whether any attribute is included in the BYO question, and both the
 * price-adjustment check and the BYO tournament check read it later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
	{
		#region Public Methods

		/// <summary>
		/// Runs the checks in tab order and stops at the first failure, so the user is taken to the
		/// earliest problem only. Nothing in the settings is changed apart from the selected tab,
		/// focus and list selection.
		/// </summary>
		public bool Verify()
		{
			int row;
			// i, j and k are scratch values reused with different meanings in each section, so
			// check what each one holds at the point you read it.
			int i, j, k;
			int attRefIdx;
			int maxNumProdsIntoChoiceSets;
			string message;
			NumericValidator nVal;
			ConditionalRelationshipManager condRelManager;
			ConditionalDisplayAcbc cd;
			IQList curList = null;
			// While the attribute grid is scanned this means at least one attribute is included in
			// the BYO. The attribute-visibility loop at the end reuses it for a different purpose.
			bool boolOk = false;

			// Runs the tab-change handler for the current tab before any grid or field value is
			// read.
			tabSettings_SelectedIndexChanged(_tabSettings, EventArgs.Empty);

			//  make sure a list was selected
			if (cboAttributeList.SelectedIndex == -1)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("Please choose a List of Attributes.", "Lighthouse Studio", UserInteractionOption.OK);
				cboAttributeList.Focus();
				return false;
			}

			//  verify the attribute tab
			bool summedPriceAttFound = false;
			// Finds the list whose name matches the chosen combo text. A constructed list is
			// swapped for its parent, and only the fact that it was constructed is used
			// afterwards.
			curList = ListManager.FirstOrDefault(x => x.Name == cboAttributeList.SelectedItem.ToString());
			bool curListIsConstructed = false;
			if (curList.ListType == QListType.Constructed)
			{
				curListIsConstructed = true;
				curList = ListManager.GetParentListByNameOrDefault(curList.Name);
			}
			// Each grid row is one attribute. The ListLevelsColumn combo index is read as follows:
			// 1 marks the summed pricing attribute, and 2 or more picks a level list at offset
			// index minus 2.
			for (row = 0; row < dgvAttributes.RowCount; row++)
			{
				attRefIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, row]).Value;
				switch (attRefIdx)
				{
					case 1: // Price attribute
						if (summedPriceAttFound)
						{
							//  error, too many summed prices defined
							_tabSettings.SelectTab(AttributesTabIdx);
							dgvAttributes.CurrentCell = dgvAttributes[ListLevelsColumn, row];
							dgvAttributes.Focus();
							LighthouseApplicationSingleton.Instance.DialogService.Present("Only one attribute may be marked as a \"Summed Pricing Attribute\".", "Lighthouse Studio", UserInteractionOption.OK);
							return false;
						}
						summedPriceAttFound = true;
						break;
					default: // other attributes
						// A combo index of 0 here means the attribute is included in the BYO. The
						// price-adjustment message below treats a non-zero value as 'No'.
						if ((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, row]).Value == 0) //  include in BYO flag
						{
							// When the attribute list is constructed, a row whose level-list index
							// is 0 does not count as a BYO attribute.
							if (attRefIdx != 0 || !curListIsConstructed)
							{
								boolOk = true;
							}
						}
						break;
				}
				// Converts the combo index into a level-list offset. For example, index 5 gives i
				// = 3, while 0 and 1 give negative offsets, so the ordering check is skipped for
				// those rows.
				i = attRefIdx - 2;
				if (i >= 0)
				{
					attRefIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[PreferenceOrderColumn, row]).Value;
					// A preference order may be set only if the row also has a sequence order. The
					// row and cell with the problem are focused before the dialog names the level
					// list.
					if (attRefIdx.LegacyIndexToAttributeRankOrder() != AttributeRankOrder.None)
					{
						// validate that sequence order is not "none" when preference order is specified
						attRefIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[SequenceOrderColumn, row]).Value;
						if (ComboIdxToSequenceOrder(attRefIdx) == AcbcPurchaseIntentOrder.None)
						{
							_tabSettings.SelectTab(AttributesTabIdx);
							dgvAttributes.CurrentCell = dgvAttributes[SequenceOrderColumn, row];
							dgvAttributes.Focus();
							string strListName = ComboIdxToLevelListName(i);
							LighthouseApplicationSingleton.Instance.DialogService.Present($"Level List '{strListName}': Preference Order cannot be specified when the Sequence Order is set to 'None'.", "Lighthouse Studio", UserInteractionOption.OK);
							return false;
						}
					}
				}
			}

			//  verify the Pricing tab
			if (SelSummedPricingAttIdx() > -1)
			{
				// The pricing fields are checked only when a summed pricing attribute has been
				// selected. Without one, the whole pricing tab is skipped, including the level
				// prices and the price adjustments.
				if (!ctlBasePrice.Verify(lblBasePrice.Text))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlBasePrice.Focus();
					return false;
				}

				if (!ctlPriceVariationAbove.Verify("Price Variation Above"))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlPriceVariationAbove.Focus();
					return false;
				}
				if (!ctlPriceVariationBelow.Verify("Price Variation Below"))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlPriceVariationBelow.Focus();
					return false;
				}
				if (!ctlPriceRounding.Verify(lblPriceRounding.Text))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlPriceRounding.Focus();
					return false;
				}
				if (!ctlAddToRounded.Verify("Add To Rounded Price"))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlAddToRounded.Focus();
					return false;
				}

				// The unacceptable-price start and label must be valid only when prices take part
				// in unacceptables.
				if (chkUsePriceInUnacceptables.Checked == true)
				{
					if (!ctlPriceUnacceptableBegin.VerifyIsNumeric(lblPriceUnacceptableBegin.Text))
					{
						_tabSettings.SelectTab(PricingTabIdx);
						ctlPriceUnacceptableBegin.Focus();
						return false;
					}
					if (!ctlPriceUnacceptableLabel.Verify(lblPriceUnacceptableLabel.Text))
					{
						_tabSettings.SelectTab(PricingTabIdx);
						ctlPriceUnacceptableLabel.Focus();
						return false;
					}
				}

				if (!ctlCurrencySymbol.Verify(lblCurrencySymbol.Text))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlCurrencySymbol.Focus();
					return false;
				}
				if (!ctlThousandsSeparator.Verify(lblThousandsSeparator.Text))
				{
					_tabSettings.SelectTab(PricingTabIdx);
					ctlThousandsSeparator.Focus();
					return false;
				}

				// The decimal separator and a count of 0 to 10 decimals are needed only when
				// decimals are shown.
				if (chkShowDecimals.Checked == true)
				{
					if (!ctlDecimalSeparator.Verify(lblDecimalSeparator.Text))
					{
						_tabSettings.SelectTab(PricingTabIdx);
						ctlDecimalSeparator.Focus();
						return false;
					}

					if (!ctlNumDecimals.VerifyBetween(lblNumDecimals.Text, 0, 10))
					{
						_tabSettings.SelectTab(PricingTabIdx);
						ctlNumDecimals.Focus();
						return false;
					}
				}

				// 'verify all prices in the price tab
				for (row = 0; row < dgvAttributes.RowCount; row++)
				{
					// Rows with a level list carry per-level price strings in m_colLevelPrices,
					// indexed by the row number.
					i = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, row]).Value - 2;
					if (i >= 0)
					{
						//  Return Value was an attribute, so process the prices
						j = row;
						// Prices may be empty, decimal, negative or script. Empty entries are
						// skipped anyway, so only non-empty text goes through Verify.
						nVal = new NumericValidator() { AllowDecimal = true, AllowEmpty = true, AllowNegative = true, AllowScript = true };
						List<string> levelPrices = m_colLevelPrices[j];
						// i is reused here as the level index within the row's price list.
						for (i = 0; i < levelPrices.Count; i++)
						{
							if (levelPrices[i] != "")
							{
								nVal.Description = string.Format("Attribute {0} Level {1}", j + 1, i + 1);
								nVal.Text = levelPrices[i];
								if (!nVal.Verify())
								{
									_tabSettings.SelectTab(PricingTabIdx);
									// Shows the failing row's prices in the level-price grid and
									// puts the cursor in column 1 of the bad level before the
									// error appears.
									cboLevelPrices.SelectedIndex = j;
									dgvLevelPrices.CurrentCell = dgvLevelPrices[1, i];
									dgvLevelPrices.Focus();
									LighthouseApplicationSingleton.Instance.DialogService.Present(nVal.LastError, "Lighthouse Studio", UserInteractionOption.OK);
									return false;
								}
							}
						}
					}
				}

				// check if attribute creeps into BYO but includeinbyo is false
				if (boolOk)
				{
					// This runs only if some attribute is in the BYO. It rejects price adjustments
					// that involve an attribute excluded from the BYO, using the row number as the
					// attribute index.
					for (row = 0; row < dgvAttributes.RowCount; row++)
					{
						i = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, row]).Value - 2;
						if (i >= 0)
						{
							j = row;
							if ((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, row]).Value != 0) //  include in BYO flag
							{
								if (Exercise.AttributeListManager.PriceAdjustments.UsesAtt(j))
								{
									_tabSettings.SelectTab(PricingTabIdx);
									cmdPriceAdjustments.Focus();
									LighthouseApplicationSingleton.Instance.DialogService.Present($"Attribute {j + 1} cannot be involved in Price Adjustments because Include in BYO is set to 'No' for that attribute.  Please remove the price adjustments involving the attribute.", "Lighthouse Studio", UserInteractionOption.OK);
									return false;
								}
							}
						}
					}
				}
			}

			//  verify the Prohibitions tab
			if (!ctlProhibitions.Verify(false))
			{
				// No dialog is raised here, so any message comes from the prohibitions control's
				// own Verify.
				_tabSettings.SelectTab(ProhibitionsTabIdx);
				ctlProhibitions.Focus();
				return false;
			}

			//  verify the Exercise Screen tab
			if (!txtNumScreeners.VerifyBetween(lblNumScreeners.Text, 0, 500))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumScreeners.Focus();
				return false;
			}

			// From here on i holds the number of screener tasks, which the unacceptable, must-have
			// and choice-set limits below depend on.
			i = Convert.ToInt32(txtNumScreeners.Value);

			if (!txtNumConceptsPerScreeningTask.VerifyBetween(lblNumConceptsPerScreeningTask.Text, 0, 12))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumConceptsPerScreeningTask.Focus();
				return false;
			}

			// j holds the number of concepts per screening task until it is overwritten by the
			// maximum number of products.
			j = Convert.ToInt32(txtNumConceptsPerScreeningTask.Value);

			if (!txtMinAttsToVary.VerifyBetween(lblMinAttsToVary.Text, 0, 100))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtMinAttsToVary.Focus();
				return false;
			}

			// The lower bound for the maximum attributes to vary is the minimum, but never below
			// 1. For example, a minimum of 3 allows a maximum of 3 to 100, and a minimum of 0
			// allows 1 to 100.
			k = Math.Max(Convert.ToInt32(txtMinAttsToVary.Value), 1);

			if (!txtMaxAttsToVary.VerifyBetween(lblMaxAttsToVary.Text, k, 100))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtMaxAttsToVary.Focus();
				return false;
			}

			// check if there are unacceptables but no exercise screen,
			// if so, complain
			if (!txtNumUnacceptables.VerifyBetween(lblNumUnacceptables.Text, 0, 500))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumUnacceptables.Focus();
				return false;
			}

			// Without any screener tasks there is nothing to derive unacceptables from, so their
			// count must be zero.
			if (i == 0 && Convert.ToInt32(txtNumUnacceptables.Value) != 0)
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumUnacceptables.Focus();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The value for \"{lblNumUnacceptables.Text}\" must be 0 when \"{lblNumScreeners.Text}\" is 0.", "Lighthouse Studio", UserInteractionOption.OK);
				return false;
			}

			if (!txtNumMustHaves.VerifyBetween(lblNumMustHaves.Text, 0, 500))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumMustHaves.Focus();
				return false;
			}

			if (i == 0 && Convert.ToInt32(txtNumMustHaves.Value) != 0)
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumMustHaves.Focus();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The value for \"{lblNumMustHaves.Text}\" must be 0 when \"{lblNumScreeners.Text}\" is 0.", "Lighthouse Studio", UserInteractionOption.OK);
				return false;
			}

			//  verify Choice Settings tab
			if (!txtNumConceptsPerChoiceTask.VerifyBetween(lblNumConceptsPerChoiceTask.Text, 2, 3))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumConceptsPerChoiceTask.Focus();
				return false;
			}

			// k now holds the concepts per choice task, which is 2 or 3 and is the smallest
			// non-zero maximum of products allowed into choice sets.
			k = Convert.ToInt32(txtNumConceptsPerChoiceTask.Value);

			nVal = new NumericValidator() { Text = txtMaxProdsIntoChoiceSets.Text };

			// The cap on products brought into choice sets is screener tasks times concepts per
			// screening task, for example 8 × 4 = 32. If either count is 0, the cap falls back to
			// 500.
			if (i == 0 || j == 0)
			{
				maxNumProdsIntoChoiceSets = 500;
			}
			else
			{
				maxNumProdsIntoChoiceSets = j * i;
			}

			if (!nVal.VerifyLessThanOrEqual(maxNumProdsIntoChoiceSets))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtMaxProdsIntoChoiceSets.Focus();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The value for \"{lblMaxProdsIntoChoiceSets.Text}\" must be less than or equal to {maxNumProdsIntoChoiceSets} (\"{lblNumScreeners.Text}\" times \"{lblNumConceptsPerChoiceTask.Text}\").", "Lighthouse Studio", UserInteractionOption.OK);
				return false;
			}

			// A value that is under the cap must also be either 0 or between the concepts per
			// choice task and 500.
			if (!nVal.VerifyZeroOrBetween(k, 500))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtMaxProdsIntoChoiceSets.Focus();
				LighthouseApplicationSingleton.Instance.DialogService.Present(nVal.LastError, "Lighthouse Studio", UserInteractionOption.OK);
				return false;
			}

			// j now holds the maximum number of products into choice sets, which the calibration
			// check depends on.
			j = Convert.ToInt32(txtMaxProdsIntoChoiceSets.Value);

			if (!txtNumCalibs.VerifyZeroOrBetween(lblNumCalibs.Text, 4, 10))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumCalibs.Focus();
				return false;
			}

			//  Do checks.
			if (j == 0 && Convert.ToInt32(txtNumCalibs.Value) != 0)
			{
				// Calibration concepts are allowed only when products are carried into choice
				// sets.
				txtNumCalibs.Focus();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The value for \"{lblNumCalibs.Text}\" must be 0 when \"{lblMaxProdsIntoChoiceSets.Text}\" is 0.", "Lighthouse Studio", UserInteractionOption.OK);
				return false;
			}

			if (!txtNumResps.VerifyGreaterThanOrEqual(lblNumTestResps.Text, 0))
			{
				_tabSettings.SelectTab(DesignTabIdx);
				txtNumResps.Focus();
				return false;
			}

			if (cboAttributeList.SelectedIndex != -1)
			{
				if (!boolOk) // no attribute has been included in the BYO
				{
					// The BYO tournament option cannot be used when the attribute scan found no
					// attribute included in the BYO.
					if (chkIncludeBYOTournament.Checked == true)
					{
						_tabSettings.SelectTab(DesignTabIdx);
						chkIncludeBYOTournament.Focus();
						LighthouseApplicationSingleton.Instance.DialogService.Present("The BYO cannot be included in the tournament if no BYO question has been asked.  Either specify that the BYO should not be included in the tournament or go to the Attributes tab to specify that at least one attribute should be included in the BYO question.", "Lighthouse Studio", UserInteractionOption.OK);
						return false;
					}
				}
			}

			//  verify Conditional Displays tab

			//  verify that no two conditional displays are replacing the same attribute
			//  i is what is replaced att
			//  j is a counter
			for (j = 0; j < Exercise.AttributeListManager.CondRelManager.Count; j++)
			{
				// Compares every pair of post-BYO displays placed at an attribute, so that each
				// replaced attribute is replaced by at most one display. For example, displays #2
				// and #5 both replacing index 3 are reported as #2 and #5 replacing Attribute #4.
				cd = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[j];
				if ((cd.DisplayAfterByo) && (cd.DisplayAfterByoPosition == ConditionalTextPosition.Attribute))
				{
					i = cd.ReplacedAttributeIdx;
					// i keeps the outer display's replaced attribute, because cd is reassigned for
					// each later display.
					for (k = j + 1; k < Exercise.AttributeListManager.CondRelManager.Count; k++)
					{
						cd = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[k];
						if ((cd.DisplayAfterByo) && (cd.DisplayAfterByoPosition == ConditionalTextPosition.Attribute) && (cd.ReplacedAttributeIdx == i))
						{
							_tabSettings.SelectTab(CondDisplayTabIdx);
							lvCondDisplay.SelectedItems.Clear();
							// Selects both conflicting displays in the list and refreshes the
							// settings panel before showing the message.
							lvCondDisplay.Items[j].Selected = true;
							lvCondDisplay.Items[k].Selected = true;
							UpdateCondDisplaySettings();
							lvCondDisplay.Focus();
							message = string.Format("Conditional Display #{0} and #{1} are both set to replace the text of Attribute #{2}.  The replaced attributes must be unique.", j + 1, k + 1, i + 1);
							LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK);
							return false;
						}
					}
				}
			}

			//  verify that no attribute may be invisible if it is later replaced by a
			//  Conditional Display
			condRelManager = Exercise.AttributeListManager.CondRelManager;
			// Every invisible attribute must appear in at least one post-BYO conditional display,
			// and no such display may replace it.
			foreach (int invisibleAttIdx in condRelManager.InvisibleAttributes)
			{
				i = invisibleAttIdx;
				// boolOk is reset for each invisible attribute and now means that some post-BYO
				// display contains it.
				boolOk = false;
				for (j = 0; j < condRelManager.Count; j++)
				{
					cd = (ConditionalDisplayAcbc)condRelManager[j];
					if (cd.DisplayAfterByo)
					{
						if (cd.GetContainsAttribute(i))
						{
							boolOk = true;
							// A replaced attribute has to stay visible, so this fails even when
							// the attribute is correctly part of a display.
							if (cd.IsAttributeBeingReplaced(i))
							{
								_tabSettings.SelectTab(CondDisplayTabIdx);
								cmdCondDisplayAttVisibility.Focus();
								message = string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.  The text of this attribute will be replaced by Conditional Display {1}.  Replaced attributes must be visible.  Please change the Attribute Visibility for Attribute {2}.", i + 1, j + 1, i + 1);
								LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK);
								return false;
							}
						}
					}
				}
				// An invisible attribute that no post-BYO display uses would never be shown, so it
				// is rejected.
				if (!boolOk)
				{
					_tabSettings.SelectTab(CondDisplayTabIdx);
					cmdCondDisplayAttVisibility.Focus();
					message = string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.  However, this attribute is not involved in a conditional display after the BYO.  Please change the Attribute Visibility for Attribute {1}.", i + 1, i + 1);
					LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK);
					return false;
				}
			}

			// This is reached only when every check above has passed.
			return true;
		}

		#endregion Public Methods
	}
}
