/*
 * Validates and edits the ACBC exercise settings screen, and handles its events. Two checks, one
 * for level lists and one for prices under Test Design, scan the attribute grid and the
 * level-price data and stop at the first problem; each selects the relevant tab and shows a
 * message through the shared dialog service. The conditional display handlers keep the Exercise's
 * CondRelManager and the lvCondDisplay list view in step: each add, move or edit changes the
 * manager first and then redraws the affected rows. QuickPrint places temporary entries in a
 * settings table, prints the conditional relationships and then removes those entries.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LighthouseStudio.Core.Classes.Scripting;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Views;
using LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        #region Exercise Methods

        /// <summary>
        /// Returns true when every attribute row either has a list chosen or is the summed price
        /// attribute. When the selected attribute list is constructed, the check runs against its
        /// parent list, and levels that the parent marks as exclusive may go without a list.
        /// </summary>
        private bool VerifyLevelLists()
        {
            // Each row ANDs its result into bValid, and the loop condition stops at the first row
            // that fails.
            var bValid = true;

            // Finds the list entry whose name matches the text shown in the attribute list combo.
            var lstInfo = ListManager.FirstOrDefault(x => x.Name == cboAttributeList.SelectedItem.ToString());
            // Only a constructed list allows the exclusive-level exemption, so this starts out
            // false.
            bool bExclusiveListsOk = false;
            if (lstInfo.ListType == QListType.Constructed)
            {
                bExclusiveListsOk = true;
                // Row i is matched to item i of the parent list, so the exclusive flag tested
                // below comes from the parent and not from the constructed list.
                lstInfo = ListManager.GetParentListByNameOrDefault(lstInfo.Name);
            }

            for (var i = 0; i < dgvAttributes.RowCount && bValid; i++)
            {
                // The list-levels combo value is an index into its item list; the summed-price
                // entry and the entries below 2 are not actual lists.
                var listComboIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, i]).Value;
                // The summed price row needs no list, so it passes without any further test.
                if (listComboIdx != (int)AcbcAttributeType.SummedPrice)
                {
                    // Check for exclusive lists first
                    if (bExclusiveListsOk && ((PredefinedList)lstInfo)[i].IsExclusive)
                    {
                        continue;
                    }

                    // Index 2 or higher means a real list is chosen. For example, a value of 3
                    // gives 1 >= 0 and the row passes, while 1 gives -1 and makes bValid false.
                    bValid &= (listComboIdx - 2) >= 0;
                }
            }

            if (!bValid)
            {
                // Switches to the Attributes tab so that the message appears beside the grid that
                // needs fixing.
                _tabSettings.SelectedIndex = (int)AcbcExerciseSettingsViewTabs.Attributes;

                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "All levels must have a selected list or " + "be assigned as the summed price.",
                    "Lighthouse Studio",
                    Desktop.Application.Abstractions.UserInteractionOption.OK,
                    Desktop.Application.Abstractions.UserInteractionIcon.None, null);
            }

            return bValid;
        }

        /// <summary>
        /// Returns false at the first price input that holds CalvaVel script, because Test Design
        /// needs fixed values. The whole check is skipped and returns true when no attribute is the
        /// summed pricing attribute, since prices are then not used.
        /// </summary>
        private bool VerifyPriceForTestDesign()
        {
            // SelSummedPricingAttIdx returns -1 when no row is the summed pricing attribute.
            if (SelSummedPricingAttIdx() > -1)
            {
                // Check Settings tab
                var tabSettingsVariables = new List<KeyValuePair<ScriptTextBox, string>>
                {
                    new KeyValuePair<ScriptTextBox, string>(ctlBasePrice, lblBasePrice.Text),
                    new KeyValuePair<ScriptTextBox, string>(ctlPriceVariationAbove, "Price Variation Above"),
                    new KeyValuePair<ScriptTextBox, string>(ctlPriceVariationBelow, "Price Variation Below"),
                    new KeyValuePair<ScriptTextBox, string>(ctlPriceRounding, lblPriceRounding.Text),
                    new KeyValuePair<ScriptTextBox, string>(ctlAddToRounded, "Add To Rounded Price")
                };
                // The unacceptable-price label is checked only when that option is on, because
                // otherwise it is not used.
                if (chkUsePriceInUnacceptables.Checked)
                {
                    tabSettingsVariables.Add(new KeyValuePair<ScriptTextBox, string>(ctlPriceUnacceptableLabel, lblPriceUnacceptableLabel.Text));
                }

                tabSettingsVariables.Add(new KeyValuePair<ScriptTextBox, string>(ctlCurrencySymbol, lblCurrencySymbol.Text));
                tabSettingsVariables.Add(new KeyValuePair<ScriptTextBox, string>(ctlThousandsSeparator, lblThousandsSeparator.Text));
                // The decimal separator and decimal count are checked only when decimals are
                // shown.
                if (chkShowDecimals.Checked)
                {
                    tabSettingsVariables.Add(new KeyValuePair<ScriptTextBox, string>(ctlDecimalSeparator, lblDecimalSeparator.Text));
                    tabSettingsVariables.Add(new KeyValuePair<ScriptTextBox, string>(ctlNumDecimals, lblNumDecimals.Text));
                }
                foreach (var kvp in tabSettingsVariables)
                {
                    // The first scripted field found ends the check. The Settings tab is shown,
                    // the message names the field by its label text, and focus moves to that
                    // field.
                    if (kvp.Key.IsScript())
                    {
                        _tabSettings.SelectTab((int)AcbcExerciseSettingsViewTabs.Settings);
                        BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                            kvp.Value + " is not allowed to contain CalvaVel for Test Design.  A fixed " +
                            "value must be entered in order to use Test Design.",
                            "Lighthouse Studio",
                            Desktop.Application.Abstractions.UserInteractionOption.OK,
                            Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                        kvp.Key.Focus();
                        return false;
                    }
                }

                // Check Attributes tab
                for (var i = 0; i < dgvAttributes.RowCount; i++)
                {
                    // Level prices are checked only for rows that have a real list, using the same
                    // value-minus-2 test as VerifyLevelLists.
                    if (((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, i]).Value - 2) >= 0) // Has a valid list
                    {
                        // m_colLevelPrices is indexed by attribute row, and each entry holds one
                        // price string per level.
                        var levelPrices = m_colLevelPrices[i];
                        for (var j = 0; j < levelPrices.Count; j++)
                        {
                            // Check all levels that have a value in the grid
                            if (levelPrices[j] != ""
                                && (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, i]).Value == (int)ComboBoxEditPriceColumnAcbcOptions.FullPrice
                                && levelPrices[j].IsTaggedScript())
                            {
                                // Open the Settings tab and select the proper levels
                                _tabSettings.SelectTab((int)AcbcExerciseSettingsViewTabs.Settings);
                                // Selecting attribute i in cboLevelPrices loads its prices into
                                // dgvLevelPrices before the cell in column 1, row j is made
                                // current.
                                cboLevelPrices.SelectedIndex = i;
                                dgvLevelPrices.CurrentCell = dgvLevelPrices[1, j];
                                dgvLevelPrices.FirstDisplayedScrollingRowIndex = dgvAttributes[ListLevelsColumn, j].ColumnIndex;
                                // The message numbers from 1, so i = 0 and j = 2 appear as
                                // "Attribute 1 Level 3".
                                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                                    string.Format(
                                        "Attribute {0} Level {1} is not allowed to contain CalvaVel for Test Design.  A fixed value must be entered in order to use Test Design.",
                                        i + 1, j + 1),
                                    "Lighthouse Studio",
                                    Desktop.Application.Abstractions.UserInteractionOption.OK,
                                    Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                                return false;
                            }
                        }
                    }
                }

                // Check Price Adjustments tab
                for (var i = 0; i < Exercise.AttributeListManager.PriceAdjustments.Count; i++)
                {
                    // Checks each price adjustment in list order and stops at the first tagged
                    // script; the message numbers it from 1.
                    if (Exercise.AttributeListManager.PriceAdjustments[i].Price.IsTaggedScript())
                    {
                        _tabSettings.SelectTab((int)AcbcExerciseSettingsViewTabs.Settings);
                        BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(
                                "Price adjustment {0} is not allowed to contain CalvaVel for Test Design.  A fixed value must be entered in order to use Test Design.",
                                i + 1),
                            "Lighthouse Studio",
                            Desktop.Application.Abstractions.UserInteractionOption.OK,
                            Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region IQuickPrint

        /// <summary>
        /// Prints the conditional relationships through CondRelManager's IPrintSurvey.PrintToFile.
        /// The header size, an attribute manager built from the current UI state and the ACBC
        /// attribute list manager are added to dictSettings before the call and removed after it.
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
        {
            var args = new Dictionary<string, object>();
            // The project is passed to the printer in a separate argument dictionary under the key
            // "ILighthouseProject".
            args["ILighthouseProject"] = _lighthouseProject;

            // Hashtable.Add throws when the key already exists, so these three entries must be
            // absent on entry; removing them afterwards lets the next call add them again.
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 1);
            // CreateAttributeManagerFromUI builds the manager from the current grid, so the
            // printout shows edits that have not been saved yet.
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, CreateAttributeManagerFromUI());
            dictSettings.Add("ACBCAttributeListManager", Exercise.AttributeListManager);

            ((IPrintSurvey)Exercise.AttributeListManager.CondRelManager).PrintToFile(oFile, args, true, ref dictSettings);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);
            dictSettings.Remove("ACBCAttributeListManager");
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Raised through OnHelpChanged; the null-conditional call means nothing happens when there
        /// are no subscribers.
        /// </summary>
        public event EventHandler<AcbcHelpChangedEventArgs> HelpChanged;

        protected virtual void OnHelpChanged(AcbcHelpChangedEventArgs e)
        {
            HelpChanged?.Invoke(this, e);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Reloads the level-price grid only when a different attribute is picked. An
        /// m_lLevelPricesAttIdx of -1 means no attribute is loaded yet, so any selection reloads.
        /// </summary>
        private void cboLevelPrices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_lLevelPricesAttIdx != -1 && cboLevelPrices.SelectedIndex == m_lLevelPricesAttIdx)
            {
                return;
            }

            ChangeLevelPrices();
        }

        /// <summary>
        /// Skips ChangeAttributeList when the combo item is the same object already tracked in
        /// m_oCurAttListComboItem. A null tracked item always allows the change.
        /// </summary>
        private void cboAttributeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_oCurAttListComboItem != null && m_oCurAttListComboItem == cboAttributeList.SelectedItem)
            {
                return;
            }

            ChangeAttributeList();
        }

        /// <summary>
        /// Stores the settings first so that the refresh that follows reads the new position.
        /// </summary>
        private void cboCondDisplayAfterByoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCondDisplaySettings();
            RefreshCondDisplayAfterByoUI();
        }

        private void cboCondDisplayByoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCondDisplaySettings();
            RefreshCondDisplayInByoUI();
        }

        private void cboCondDisplayReplaceAttribute_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCondDisplaySettings();
        }

        /// <summary>
        /// m_bRefreshingCondDisplay is set while the UI is filled in by code. Ignoring the event
        /// then keeps the settings from being saved back while the screen is still partly loaded.
        /// </summary>
        private void chkCondDisplayAfterByo_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_bRefreshingCondDisplay)
            {
                return;
            }

            SaveCondDisplaySettings();
            RefreshCondDisplayAfterByoUI();
        }

        private void chkCondDisplayInByo_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_bRefreshingCondDisplay)
            {
                return;
            }

            SaveCondDisplaySettings();
            RefreshCondDisplayInByoUI();
        }

        /// <summary>
        /// Besides enabling the related controls, this keeps the summed pricing row's IncludeRules
        /// cell opposite to the checkbox: checked writes 0 and unchecked writes 1. The grid is left
        /// alone when there is no summed pricing attribute (-1).
        /// </summary>
        private void chkUsePriceInUnacceptables_CheckStateChanged(object sender, EventArgs e)
        {
            EnablePriceInUnacceptables(chkUsePriceInUnacceptables.Checked);

            var lAttIdx = SelSummedPricingAttIdx();
            if (lAttIdx != -1)
            {
                dgvAttributes[IncludeRulesColumn, lAttIdx].Value = chkUsePriceInUnacceptables.Checked == false ? 1 : 0;
            }
        }

        private void chkShowDecimals_CheckStateChanged(object sender, EventArgs e)
        {
            EnableShowDecimals(chkShowDecimals.Checked);
        }

        /// <summary>
        /// Asks the user to pick attributes and creates a new conditional display for them. It is
        /// inserted after the last selected list item, or at the end when nothing is selected, and
        /// then the table editor is opened for it.
        /// </summary>
        private void cmdCondDisplayAdd_Click(object sender, EventArgs e)
        {
            var oAttMgr = CreateAttributeManagerFromUI();

            var lstAttributeNames = new List<string>();
            // The names are listed in attribute manager order, so the indices the dialog returns
            // also index oAttMgr and the grid rows.
            for (var i = 0; i <= oAttMgr.Count - 1; i++)
            {
                lstAttributeNames.Add(oAttMgr[i].DisplayText);
            }

            CheckBoxListViewModel dataContext = new CheckBoxListViewModel("Place a check in the box next to the attributes you would like included in the conditional display.",
                "Attributes to Include",
                "Attribute", lstAttributeNames, null);
            CheckBoxListWindow checkBoxListWindow = new CheckBoxListWindow();
            checkBoxListWindow.DataContext = dataContext;
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(checkBoxListWindow, true);

            // Show returns a nullable result, so only an explicit true counts as confirmation.
            if (result == true)
            {
                List<int> selectedIndices = dataContext.SelectedItemIndices.ToList();

                if (selectedIndices.Count > 0)
                {
                    for (var i = 0; i < selectedIndices.Count; i++)
                    {
                        // If any chosen attribute has no levels, the whole add is cancelled. The
                        // message says whether it is the summed pricing attribute, which also has
                        // no levels, or just an attribute with no levels defined.
                        if (oAttMgr[selectedIndices[i]].Count == 0)
                        {
                            if ((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, selectedIndices[i]]).Value == (int)AcbcAttributeType.SummedPrice)
                            {
                                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                                    "Attribute \"" + oAttMgr[selectedIndices[i]].DisplayText + "\" is the Summed Pricing Attribute.  The Summed Pricing Attribute cannot be used in conditional display.",
                                    "Lighthouse Studio",
                                    Desktop.Application.Abstractions.UserInteractionOption.OK,
                                    Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                            }
                            else
                            {
                                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                                    "Attribute \"" + oAttMgr[selectedIndices[i]].DisplayText + "\" does not have any levels defined.  Please define levels for this attribute before using it in conditional display.",
                                    "Lighthouse Studio",
                                    Desktop.Application.Abstractions.UserInteractionOption.OK,
                                    Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                            }

                            return;
                        }
                    }

                    var selectedIndexCollection =
                        lvCondDisplay.SelectedIndices;

                    int iInsertloc;
                    // Inserts right after the last selected item. With items 1 and 3 selected,
                    // iInsertloc is 4.
                    if (selectedIndexCollection.Count > 0)
                        iInsertloc = selectedIndexCollection[
                            selectedIndexCollection.Count - 1] + 1;
                    else
                        iInsertloc =
                            Exercise.AttributeListManager.CondRelManager.Count;

                    // Earlier selections are cleared so that the new row is the only one selected
                    // when the edit-table handler runs below, since that handler acts only on
                    // exactly one selection.
                    if (selectedIndexCollection.Count > 0)
                        for (var i = 0;
                                i < selectedIndexCollection.Count;
                                i++)
                            lvCondDisplay.Items[selectedIndexCollection
                                [i]].Selected = false;

                    var newCondRel = new ConditionalDisplayAcbc(
                            Exercise.AlternativeSpecificManager) { AttributeManager = oAttMgr };

                    // The new relationship's table is built over the chosen attribute indices.
                    newCondRel.CondRelTable.InitializeTable(selectedIndices);

                    // The manager and the list view get the item at the same index, which keeps
                    // the list rows aligned with CondRelManager entries.
                    Exercise.AttributeListManager.CondRelManager.Insert(
                        iInsertloc, newCondRel);

                    InsertCondDisplayInList(iInsertloc, newCondRel);

                    lvCondDisplay.Items[iInsertloc].Selected = true;

                    // Every row from the insertion point onward is redrawn, because the items
                    // after it have all moved down by one position.
                    for (var i = iInsertloc; i < lvCondDisplay.Items.Count; i++)
                    {
                        UpdateCondDisplayInList(i, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[i]);
                    }

                    UpdateCondDisplaySettings();

                    // Open the conditional relationship table
                    cmdCondDisplayEditTable_Click(cmdCondDisplayEditTable, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Lets the user choose which attributes stay visible after the BYO. The manager stores the
        /// invisible ones, so the dialog is given the complement and the result is turned back into
        /// a complement.
        /// </summary>
        private void cmdCondDisplayAttVisibility_Click(object sender, EventArgs e)
        {
            var strAttNames = new List<string>();
            for (var i = 0; i < dgvAttributes.RowCount; i++)
            {
                // Blank names are added as empty strings so that list index i still matches grid
                // row i.
                if (dgvAttributes[AttributesColumn, i].Value != null)
                {
                    strAttNames.Add((string)dgvAttributes[AttributesColumn, i].Value);
                }
                else // Needed for blank names
                {
                    strAttNames.Add("");
                }
            }

            // Get the current visible items
            var htInvisAtts = new Hashtable();
            var iaInvisAtts = Exercise.AttributeListManager.CondRelManager.InvisibleAttributes;
            foreach (var iInvisAtt in iaInvisAtts)
                htInvisAtts.Add(iInvisAtt, null);
            var iaVisAtts = new List<int>();
            // Any attribute index not listed as invisible starts out checked.
            for (var i = 0; i < strAttNames.Count; i++)
            {
                if (!htInvisAtts.ContainsKey(i))
                {
                    iaVisAtts.Add(i);
                }
            }

            var checkBoxListViewModel = new CheckBoxListViewModel("Checked attributes are visible after the BYO.  Uncheck any attributes that you do not want visible after the BYO.",
                "Attribute Visibility",
                "Attribute", strAttNames, iaVisAtts);
            CheckBoxListWindow checkBoxListWindow = new CheckBoxListWindow();
            checkBoxListWindow.DataContext = checkBoxListViewModel;
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(checkBoxListWindow, true);
            if (result == true)
            {
                iaVisAtts = checkBoxListViewModel.SelectedItemIndices.ToList();

                // The invisible list is rebuilt from scratch as every index the user left
                // unchecked. With 4 attributes and 0 and 2 checked, it becomes 1 and 3.
                Exercise.AttributeListManager.CondRelManager.InvisibleAttributes.Clear();
                for (var i = 0; i < strAttNames.Count; i++)
                {
                    if (iaVisAtts.Exists(v => v == i) == false)
                        Exercise.AttributeListManager.CondRelManager.InvisibleAttributes.Add(i);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, in singular or plural wording, before deleting the selected
        /// conditional displays. Only a Cancel result stops the deletion.
        /// </summary>
        private void cmdCondDisplayDelete_Click(object sender, EventArgs e)
        {
            // Starts as OK so that only a Cancel answer from one of the prompts below prevents the
            // delete.
            BRASATEC.Desktop.Application.Abstractions.UserInteractionResult dlgRes =
                BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.OK;

            var selectedIndexCollection =
                lvCondDisplay.SelectedIndices;

            if (selectedIndexCollection.Count < 1)
            {
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more items to delete.",
                    "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK,
                    Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                return;
            }

            if (selectedIndexCollection.Count == 1)
            {
                dlgRes = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Delete the selected item?",
                    "Lighthouse Studio",
                    Desktop.Application.Abstractions.UserInteractionOption.OKCancel,
                    Desktop.Application.Abstractions.UserInteractionIcon.Question, null);
            }
            else if (selectedIndexCollection.Count > 1)
            {
                dlgRes = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Delete all {0} selected items?", selectedIndexCollection.Count),
                    "Lighthouse Studio",
                    Desktop.Application.Abstractions.UserInteractionOption.OKCancel,
                    Desktop.Application.Abstractions.UserInteractionIcon.Question, null);
            }

            if (dlgRes == Desktop.Application.Abstractions.UserInteractionResult.Cancel)
            {
                return;
            }

            DeleteSelectedCondDisplay();
        }

        /// <summary>
        /// Opens the table editor only when exactly one conditional display is selected; any other
        /// selection count does nothing.
        /// </summary>
        private void cmdCondDisplayEditTable_Click(object sender, EventArgs e)
        {
            var selectedIndexCollection =
                lvCondDisplay.SelectedIndices;

            if (selectedIndexCollection.Count == 1)
            {
                //	Need to save the attribute settings incase there are new constructed labels.
                Save();
                // The attributes tab is reloaded after saving, so the attribute manager built next
                // reflects the saved labels.
                LoadAttributesTab();

                var oAttMgr = CreateAttributeManagerFromUI();
                // The editor works on a clone, so its changes reach CondRelManager only when the
                // form returns true.
                var oCondRel = Exercise.AttributeListManager
                    .CondRelManager[selectedIndexCollection[0]].Clone();

                for (var i = 0; i < oCondRel.AttributeCount; i++)
                {
                    // GetAttributeIndex maps the relationship's attribute i to its row in the
                    // attribute manager, where the level count is checked.
                    var iAttIdx = oCondRel.GetAttributeIndex(i);
                    if (oAttMgr[iAttIdx].Count == 0) // No levels
                    {
                        BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "Attribute \"" + oAttMgr[iAttIdx].DisplayText + "\" does not have any levels defined or is the Summed Pricing Attribute.  Please define levels for this attribute before editing the conditional display.  The Summed Pricing Attribute cannot be used in conditional display.",
                            "Lighthouse Studio",
                            Desktop.Application.Abstractions.UserInteractionOption.OK,
                            Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                        return;
                    }
                }

                var tableForm = new AcbcEditConditionalRelationshipTableForm();

                tableForm.Initialize(_lighthouseProject, oAttMgr, Exercise, oCondRel);

                if (BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(tableForm, true) == true)
                {
                    Exercise.AttributeListManager
                        .CondRelManager[selectedIndexCollection[0]] =
                        tableForm.ConditionalRelationship;
                }
            }
        }

        /// <summary>
        /// Moves each selected conditional display one place down, beeping and doing nothing when
        /// nothing is selected or the last item is selected.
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

            // The indices are copied first because changing Selected inside the loop changes
            // lvCondDisplay.SelectedIndices.
            var selectedIndices = new int[
                lvCondDisplay.SelectedIndices.Count];
            lvCondDisplay.SelectedIndices.CopyTo(selectedIndices, 0);

            // Walks the selection from the back. With items 2 and 3 selected, 3 moves to 4 before
            // 2 moves to 3, so the block keeps its order; going from the front would swap 2 with 3
            // and undo the move.
            for (var i = selectedIndices.Length - 1; i >= 0; i--)
            {
                var iOldIdx = selectedIndices[i];

                Exercise.AttributeListManager.CondRelManager.MoveDown(
                    iOldIdx);

                // Both swapped positions are redrawn, and the selection follows the item to its
                // new place.
                UpdateCondDisplayInList(iOldIdx,
                    (ConditionalDisplayAcbc)
                    Exercise.AttributeListManager.CondRelManager[iOldIdx]);
                UpdateCondDisplayInList(iOldIdx + 1,
                    (ConditionalDisplayAcbc)Exercise.AttributeListManager
                        .CondRelManager[iOldIdx + 1]);

                lvCondDisplay.Items[iOldIdx].Selected = false;
                lvCondDisplay.Items[iOldIdx + 1].Selected = true;
                lvCondDisplay.Items[iOldIdx + 1].Focused = true;
            }
        }

        /// <summary>
        /// Moves each selected item one place up, beeping and doing nothing when nothing is
        /// selected or the first item is selected.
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

            var selectedIndices = new int[
                lvCondDisplay.SelectedIndices.Count];
            lvCondDisplay.SelectedIndices.CopyTo(selectedIndices, 0);

            // Walks the selection in the order SelectedIndices gave it. For a block such as 2 and
            // 3, moving 2 up first frees index 2 for item 3, so the block keeps its order.
            foreach (var i in selectedIndices)
            {
                Exercise.AttributeListManager.CondRelManager.MoveUp(
                    i);

                UpdateCondDisplayInList(i - 1,
                    (ConditionalDisplayAcbc)
                    Exercise.AttributeListManager.CondRelManager[i - 1]);
                UpdateCondDisplayInList(i,
                    (ConditionalDisplayAcbc)
                    Exercise.AttributeListManager.CondRelManager[i]);

                lvCondDisplay.Items[i - 1].Selected = true;
                lvCondDisplay.Items[i - 1].Focused = true;
                lvCondDisplay.Items[i].Selected = false;
            }
        }

        private void cmdCondDisplayQuickPrint_Click(object sender, EventArgs e)
        {
            // The project's QuickPrint gets this control as its IQuickPrint source, so it ends in
            // the QuickPrint method above.
            _lighthouseProject.QuickPrint("Conditional Relationships", this, null, null);
        }

        /// <summary>
        /// Edits the current level-price cell in an HTML syntax editor and writes the text back
        /// only when the editor returns true.
        /// </summary>
        private void cmdEditLevelPricesText_Click(object sender, EventArgs e)
        {
            // Column 0 is excluded, so only cells from column 1 onward, where the prices are held,
            // can be edited here.
            if (dgvLevelPrices.CurrentCell.RowIndex >= 0 && dgvLevelPrices.CurrentCell.ColumnIndex > 0)
            {
                var editorForm = new SyntaxEditorForm(_lighthouseProject, BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService) { EditText = dgvLevelPrices.CurrentCell.Value as string, Language = LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = false, HelpContextId = HelpContextId };
                if (BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(editorForm, true) == true)
                {
                    dgvLevelPrices.CurrentCell.Value = editorForm.EditText;
                }

                dgvLevelPrices.Focus();
            }
            else
            {
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a price to edit.", "Lighthouse Studio",
                    Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None, null);
            }
        }

        /// <summary>
        /// The price adjustments form gets a clone of the current adjustments and an attribute
        /// manager built from the UI. The exercise's collection is replaced only when the form
        /// returns true.
        /// </summary>
        private void cmdPriceAdjustments_Click(object sender, EventArgs e)
        {
            // Show the price adjustment form
            var priceAdjustmentsForm = new AcbcPriceAdjustmentsForm();
            priceAdjustmentsForm.Initialize(_lighthouseProject, CreateAttributeManagerFromUI(), Exercise.AttributeListManager.PriceAdjustments.Clone());
            if (BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Show(priceAdjustmentsForm, true) == true)
            {
                Exercise.AttributeListManager.PriceAdjustments =
                    priceAdjustmentsForm.PriceAdjustments;
            }
        }

        /// <summary>
        /// Each conditional display text or size change is saved right away, with no refresh of the
        /// UI.
        /// </summary>
        private void ctlCondDisplayAttributeLabel_Change(object sender,
            EventArgs e)
        {
            SaveCondDisplaySettings();
        }

        private void ctlCondDisplayByoDefaultText_Change(object sender,
            EventArgs e)
        {
            SaveCondDisplaySettings();
        }

        private void ctlCondDisplayByoHeight_Change(object sender,
            EventArgs e)
        {
            SaveCondDisplaySettings();
        }

        private void ctlCondDisplayByoWidth_Change(object sender, EventArgs e)
        {
            SaveCondDisplaySettings();
        }

        #endregion
    }
}
