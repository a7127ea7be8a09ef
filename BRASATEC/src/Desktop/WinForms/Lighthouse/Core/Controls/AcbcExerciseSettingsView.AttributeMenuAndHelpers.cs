/*
 * Handles part of the settings control for an ACBC exercise: a right-click menu on the attributes
 * grid that sets one level-list choice across many rows, the switch to another attribute list and
 * the cleanup it starts, the dialog for alternative-specific rules, and converters between
 * combo-box positions and enum values. Each menu is built per column from that column's combo
 * template, and each item writes its value into the chosen rows through the grid's own edit cycle.
 * The menu strip and the _levelListOption field are shared between these handlers. The strip is
 * rebuilt on each right-click, cleared after each apply, and refilled by the Opening handler if it
 * opens empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        #region Events

        /// <summary>
        /// Shows help text when the field gets focus: a fixed message when there are no screener
        /// tasks, otherwise MustHavesHelpText filled with the screener text and the screener count
        /// minus 4, floored at 0 (6 screeners gives 2, 3 gives 0).
        /// </summary>
        private void txtNumMustHaves_Enter(object sender, EventArgs e)
        {
            if (Convert.ToInt32(txtNumScreeners.Value) == 0)
                lblDesignHelp.Text = "No must haves will be included because the number of screener tasks is 0.";
            else
                lblDesignHelp.Text = string.Format(MustHavesHelpText, txtNumScreeners.Text,
                    Math.Max(Convert.ToInt32(txtNumScreeners.Value) - 4, 0));
        }

        /// <summary>
        /// Refills the strip from the current selection when it opens with no items, which is its
        /// state after a previous apply cleared it.
        /// </summary>
        private void mnuAttributes_Opening(object sender, CancelEventArgs e)
        {
            if (_attributesContextMenuStrip.Items.Count == 0)
            {
                // Seeding the set with 0 keeps column 0 from ever getting a submenu, and
                // HashSet.Add returning false on a repeat gives each remaining column one submenu
                // however many of its cells are selected.
                var columns = new HashSet<int> { 0 };
                foreach (DataGridViewCell cell in dgvAttributes.SelectedCells)
                {
                    if (columns.Add(cell.ColumnIndex))
                    {
                        // The row query is a lambda, so the selection is read when a menu item is
                        // clicked, not when the menu is built.
                        var menu = BuildAttributeSubMenu(cell.ColumnIndex,
                            () => from c in dgvAttributes.SelectedCells.Cast<DataGridViewCell>()
                                select c.RowIndex);
                        _attributesContextMenuStrip.Items.Add(menu);
                    }
                }
            }
        }

        /// <summary>
        /// Right-click rebuilds the strip from scratch. A cell hit gives one submenu per distinct
        /// selected column other than 0, each applying to the rows of every selected cell. A header
        /// hit gives one submenu that applies to every row in the grid.
        /// </summary>
        private void dgvAttributes_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _attributesContextMenuStrip.Items.Clear();
                var info = dgvAttributes.HitTest(e.X, e.Y);
                switch (info.Type)
                {
                    case DataGridViewHitTestType.Cell:
                    {
                        var columns = new HashSet<int> { 0 };
                        foreach (DataGridViewCell cell in dgvAttributes.SelectedCells)
                        {
                            if (columns.Add(cell.ColumnIndex))
                            {
                                var menu = BuildAttributeSubMenu(cell.ColumnIndex,
                                    () => from c in dgvAttributes.SelectedCells.Cast<DataGridViewCell>()
                                        select c.RowIndex);
                                _attributesContextMenuStrip.Items.Add(menu);
                            }
                        }

                        _attributesContextMenuStrip.Show(dgvAttributes, e.Location,
                            ToolStripDropDownDirection.BelowRight);
                    }
                        break;
                    case DataGridViewHitTestType.ColumnHeader:
                    {
                        // A header click on column 0 shows no menu.
                        if (info.ColumnIndex == 0)
                            break;
                        var menu = BuildAttributeSubMenu(info.ColumnIndex,
                            () => from r in dgvAttributes.Rows.Cast<DataGridViewRow>()
                                select r.Index);
                        _attributesContextMenuStrip.Items.Add(menu);
                        _attributesContextMenuStrip.Show(dgvAttributes, e.Location,
                            ToolStripDropDownDirection.BelowRight);
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies one combo value to a column across the given rows, using the same edit cycle as
        /// a user (current cell, BeginEdit, set SelectedIndex, EndEdit), so the grid's normal edit
        /// handlers run for each row. The item's int is used both as the combo index and as the
        /// value expected in the cell afterward.
        /// </summary>
        private void mnuAttributesSubMenu_Click(int column, int value, IEnumerable<int> rows)
        {
            var current = dgvAttributes.CurrentCell;
            // The first row that is changed runs with Prompt, so the edit handlers can ask the
            // user once.
            _levelListOption = ContextMenuLevelListOption.Prompt;
            try
            {
                foreach (var i in rows)
                {
                    // Read-only cells are skipped and do not stop the loop.
                    if (!dgvAttributes[column, i].ReadOnly)
                    {
                        dgvAttributes.CurrentCell = dgvAttributes[column, i];
                        dgvAttributes.BeginEdit(false);
                        // This cast requires the column to use combo-box cells, which
                        // BuildAttributeSubMenu also assumes.
                        var combo = (DataGridViewComboBoxEditingControl)dgvAttributes.EditingControl;
                        combo.SelectedIndex = value;
                        dgvAttributes.EndEdit();
                        // If the committed value differs from the one requested, the loop stops
                        // and the remaining rows stay as they were.
                        if ((int)dgvAttributes[column, i].Value != value)
                            break;
                        // After one row has taken the value, later rows run with Ignore, so the
                        // choice made on the first row is not asked again.
                        _levelListOption = ContextMenuLevelListOption.Ignore;
                    }
                }
            }
            finally
            {
                // Runs even if an edit throws: Prompt is restored for ordinary edits, the strip is
                // emptied so the next opening rebuilds it from the current selection, and the
                // user's current cell is put back.
                _levelListOption = ContextMenuLevelListOption.Prompt;
                _attributesContextMenuStrip.Items.Clear();
                dgvAttributes.CurrentCell = current;
            }
        }

        /// <summary>
        /// Saves the grid into the attribute list manager first, so the attribute table built next
        /// reflects it. The rules are turned into a view model, shown in a modal WPF window, and
        /// written back only when the window returns true and the view model reports changes.
        /// </summary>
        private void AltSpecRulesButton_Click(object sender, EventArgs e)
        {
            SaveAttributeListManager();
            IAttributeTable table = Exercise.ToAttributeModel(true);
            // The index is captured before filtering, so the result holds positions in the full
            // attribute list: types [Normal, other, Normal, other] yield 1 and 3.
            var specialAttributeIndices = Exercise.AttributeListManager.Attributes
                .Select((a, i) => new { Type = a.AttributeType, Index = i })
                .Where(o => o.Type != AcbcAttributeType.Normal).Select(o => o.Index);
            var vm = Exercise.AlternativeSpecificManager.Rules.ToViewModel(table, null, specialAttributeIndices);
            var intlVM = new global::LighthouseStudio.Core.ViewModels.Acbc.AcbcAltSpecRulesViewModel(vm, () =>
            {
                // The form edits clones of both managers, so cancelling leaves the exercise
                // untouched; the clones replace the originals only when the dialog returns true.
                var attListForm = new BRASATEC.ZaldeVia.Forms.ACBCAltSpecMissingLevelTextForm
                {
                    AttributeListManager = Exercise.AttributeListManager.Clone(),
                    ListManager = (BRASATEC.ZaldeVia.Classes.ListManager)ListManager.Clone()
                };
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(attListForm, true);
                if (result == true)
                {
                    Exercise.AttributeListManager = attListForm.AttributeListManager;
                    ListManager = attListForm.ListManager;
                }
            });
            var rulesWindow = new global::LighthouseStudio.Core.WPF.Views.Acbc.AcbcAltSpecRulesWindow { DataContext = intlVM };
            var rulesResult = LighthouseApplicationSingleton.Instance.DialogService.Show(rulesWindow, true);
            // The null-conditional check keeps a null view model from throwing, and unchanged
            // rules are not rebuilt.
            if (rulesResult == true && vm?.IsDirty == true)
            {
                Exercise.AlternativeSpecificManager.Rules = vm.ToModel(Exercise.AttributeInfo);
            }
        }
        #endregion

        #region Methods - Instance

        /// <summary>
        /// Builds a "Set &lt;header&gt; To" menu with one item per entry in the column's
        /// cell-template combo, each entry being a KeyValuePair of display text and int value.
        /// Blank or whitespace text is shown as "&lt;Blank&gt;". Because item is declared inside
        /// the loop body, each click handler captures its own entry together with the column and
        /// the row query.
        /// </summary>
        private ToolStripMenuItem BuildAttributeSubMenu(int column, Func<IEnumerable<int>> func)
        {
            var mnuAttributes =
                new ToolStripMenuItem("Set " + dgvAttributes.Columns[column].HeaderText + " To");
            var combo = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[column].CellTemplate;

            for (var i = 0; i < combo.Items.Count; i++)
            {
                var item = (KeyValuePair<string, int>)combo.Items[i];
                var displayOption = item.Key;
                if (String.IsNullOrWhiteSpace(displayOption)) displayOption = "<Blank>";
                mnuAttributes.DropDownItems.Add(new ToolStripMenuItem(displayOption, null, delegate
                { mnuAttributesSubMenu_Click(column, item.Value, func()); }));
            }

            return mnuAttributes;
        }

        /// <summary>
        /// Adds a list name to the attribute-list combo, labelled by list type; any type other than
        /// Constructed is labelled "predefined". Returns the item object that was stored at the
        /// index Add reports.
        /// </summary>
        private object AddItemToAttributeListCombo(string strListName, QListType enumListType)
        {
            var listType = String.Empty;
            switch (enumListType)
            {
                case QListType.Predefined:
                    listType = "predefined";
                    break;
                case QListType.Constructed:
                    listType = "constructed";
                    break;
                default:
                    listType = "predefined";
                    break;
            }

            var lIdx = cboAttributeList.Add(strListName, listType);
            return cboAttributeList.Items[lIdx];
        }

        /// <summary>
        /// When runs exist or a list was already chosen, asks for confirmation first; Cancel puts
        /// the previous selection back and changes nothing. Choosing the first list with no runs
        /// skips the prompt and goes straight to the refreshes.
        /// </summary>
        private void ChangeAttributeList()
        {
            var hasRuns = _lighthouseProject.DataManager.HasRunsForExercise(Exercise.Name);
            if (hasRuns || m_oCurAttListComboItem != null)
            {
                var strMsg = "Warning: Changing the List of Attributes may cause loss or invalidation of " +
                             "information relating to Attributes, Levels, Pricing, Prohibitions, Conditional Display, " +
                             "and Merged Rows." + (hasRuns
                                 ? "  Existing analysis runs for this exercise will also be deleted."
                                 : "") + "\n\nAre you sure you want to continue and change the Attribute List?";
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    strMsg, "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Warning);
                if (result == UserInteractionResult.Cancel)
                {
                    cboAttributeList.SelectedItem = m_oCurAttListComboItem;
                    return;
                }

                // The deletion of runs and simulations is started without being awaited, so the
                // steps below proceed without waiting for it. It is started on every confirmed
                // change, whether or not hasRuns was true.
                Task.Run(async () =>
                {
                    await _lighthouseProject.DataManager.DeleteRunsForExercise(Exercise.Name).ConfigureAwait(false);
                    await _lighthouseProject.DataManager.DeleteSimulations(Exercise.Name).ConfigureAwait(false);
                });

                var iCurAttributeCount = 0;
                var oParentList = m_oCurAttListComboItem == null
                    ? null
                    : ListManager.GetParentListByNameOrDefault(m_oCurAttListComboItem.ToString());
                if (oParentList != null) iCurAttributeCount = oParentList.Count;
                var iNewAttributeCount = 0;
                oParentList = ListManager.GetParentListByNameOrDefault(cboAttributeList.SelectedItem.ToString());
                if (oParentList != null) iNewAttributeCount = oParentList.Count;
                // When the new list has fewer attributes, the dropped indices are removed from
                // price adjustments and conditional relations from the highest down: going from 5
                // to 3 removes 4, then 3, so each removal sees lower indices unchanged.
                if (iNewAttributeCount < iCurAttributeCount)
                    for (var attIdx = iCurAttributeCount - 1; attIdx >= iNewAttributeCount; attIdx--)
                    {
                        Exercise.AttributeListManager.PriceAdjustments.HandleRemoveAtt(attIdx);
                        Exercise.AttributeListManager.CondRelManager.HandleRemoveAtt(attIdx);
                    }
            }

            // Records the new selection before the refresh calls, so they all read the new list.
            m_oCurAttListComboItem = cboAttributeList.SelectedItem;
            UpdateAttributesGrid();
            UpdateAttributeSettingsAllRows();
            UpdateCurLevelComboNumAtts();
            UpdateCurByoComboNumAtts();
            SaveLevelPricesGrid();
            UpdateLevelPricesNumAtts();
            UpdateLevelPricesCombo();
            UpdateCondDisplay();
            UpdateAlternativeSpecificForNewAttributeList((string)m_oCurAttListComboItem);
            UpdateProhibitionsControlAttributeManager();
        }

        private void ChangeLevelPrices()
        {
            // Saving runs while m_lLevelPricesAttIdx still holds the attribute being left; only
            // after that does the index move to the new selection and the grid reload.
            SaveLevelPricesGrid();
            m_lLevelPricesAttIdx = cboLevelPrices.SelectedIndex;
            UpdateLevelPricesGrid();
        }

        private static AcbcCurrencySymbolPosition ComboIdxToCurrencySymbolPosition(int lIdx)
        {
            // Index 0 means Before; every other index, including out-of-range values, means After.
            return lIdx == 0 ? AcbcCurrencySymbolPosition.Before : AcbcCurrencySymbolPosition.After;
        }

        private string ComboIdxToLevelListName(int lIndex)
        {
            // m_oListsInComboOrder must match the combo's item order, because a combo position is
            // used directly as an index into it.
            return m_oListsInComboOrder[lIndex];
        }

        private static AcbcPurchaseIntentOrder ComboIdxToSequenceOrder(int lIdx)
        {
            // Positions 1 and 2 give the two orderings; 0 and any other value give None.
            switch (lIdx)
            {
                case 0: return AcbcPurchaseIntentOrder.None;
                case 1: return AcbcPurchaseIntentOrder.LOW_TO_HIGH;
                case 2: return AcbcPurchaseIntentOrder.HIGH_TO_LOW;
                default: return AcbcPurchaseIntentOrder.None;
            }
        }

        /// <summary>
        /// The after-BYO combo has three positions (Top, Bottom, Attribute). Any other position
        /// maps to 0, so a Left value read back through CondDisplayComboIdxToAfterByoPosition
        /// becomes Top.
        /// </summary>
        private static int CondDisplayAfterByoPositionToComboIdx(ConditionalTextPosition enumValue)
        {
            switch (enumValue)
            {
                case ConditionalTextPosition.Top: return 0;
                case ConditionalTextPosition.Bottom: return 1;
                case ConditionalTextPosition.Attribute: return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// The BYO combo has five positions in the order Top, Bottom, Left, Right, Custom.
        /// Attribute is not among them and maps to 0.
        /// </summary>
        private static int CondDisplayByoPositionToComboIdx(ConditionalTextPosition enumValue)
        {
            switch (enumValue)
            {
                case ConditionalTextPosition.Top: return 0;
                case ConditionalTextPosition.Bottom: return 1;
                case ConditionalTextPosition.Left: return 2;
                case ConditionalTextPosition.Right: return 3;
                case ConditionalTextPosition.Custom: return 4;
                default: return 0;
            }
        }

        /// <summary>
        /// The inverse of CondDisplayAfterByoPositionToComboIdx; unknown positions fall back to
        /// Top.
        /// </summary>
        private static ConditionalTextPosition CondDisplayComboIdxToAfterByoPosition(int lValue)
        {
            switch (lValue)
            {
                case 0: return ConditionalTextPosition.Top;
                case 1: return ConditionalTextPosition.Bottom;
                case 2: return ConditionalTextPosition.Attribute;
                default: return ConditionalTextPosition.Top;
            }
        }

        /// <summary>
        /// The inverse of CondDisplayByoPositionToComboIdx; unknown positions fall back to Top.
        /// </summary>
        private static ConditionalTextPosition CondDisplayComboIdxToByoPosition(int lValue)
        {
            switch (lValue)
            {
                case 0: return ConditionalTextPosition.Top;
                case 1: return ConditionalTextPosition.Bottom;
                case 2: return ConditionalTextPosition.Left;
                case 3: return ConditionalTextPosition.Right;
                case 4: return ConditionalTextPosition.Custom;
                default: return ConditionalTextPosition.Top;
            }
        }

        private int CondDisplayComboIdxToReplacedAttributeIdx(ConditionalDisplayAcbc oCondDisp)
        {
            // The replace-attribute combo lists only the attributes in the condition's table, so
            // its position is translated through that table into an attribute index.
            return oCondDisp.CondRelTable.GetAttributeIndex(cboCondDisplayReplaceAttribute.SelectedIndex);
        }

        /// <summary>
        /// Used for the list's display text: Attribute reads "Replace Attribute", and an unknown
        /// value gives an empty string.
        /// </summary>
        private static string CondDisplayPositionToString(ConditionalTextPosition enumValue)
        {
            switch (enumValue)
            {
                case ConditionalTextPosition.Attribute: return "Replace Attribute";
                case ConditionalTextPosition.Bottom: return "Bottom";
                case ConditionalTextPosition.Custom: return "Custom";
                case ConditionalTextPosition.Left: return "Left";
                case ConditionalTextPosition.Right: return "Right";
                case ConditionalTextPosition.Top: return "Top";
                default: return "";
            }
        }

        private static int CurrencySymbolPositionToComboIdx(AcbcCurrencySymbolPosition enumPosition)
        {
            switch (enumPosition)
            {
                case AcbcCurrencySymbolPosition.Before: return 0;
                case AcbcCurrencySymbolPosition.After: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// Builds a fresh AttributeManager from the selected attribute list and the level-list
        /// column: grid row i is read for list item i. The cell value minus 2 is the position in
        /// m_oListsInComboOrder, so value 4 picks position 2. Values below 2 leave that attribute
        /// with no levels, and no selected list gives an empty manager.
        /// </summary>
        private AttributeManager CreateAttributeManagerFromUI()
        {
            var oAttributeManager = new AttributeManager();
            if (m_oCurAttListComboItem != null)
            {
                var oParentList = ListManager.GetParentListByNameOrDefault(m_oCurAttListComboItem.ToString());
                if (oParentList != null)
                {
                    for (var i = 0; i < oParentList.Count; i++)
                    {
                        var oListAtt = new LhsConjointAttribute
                        {
                            DisplayText = oParentList[i].GetInternalLabelOrDisplayText()
                        };
                        var lIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, i]).Value - 2;
                        if (lIdx >= 0)
                        {
                            var oLevelList = ListManager.GetParentListByNameOrDefault(ComboIdxToLevelListName(lIdx));
                            if (oLevelList != null)
                                foreach (var oItem in oLevelList)
                                {
                                    var oLevelAtt = new LhsConjointLevel
                                    {
                                        DisplayText = oItem.GetInternalLabelOrDisplayText()
                                    };
                                    oListAtt.Add(oLevelAtt);
                                }
                        }

                        oAttributeManager.Add(oListAtt);
                    }
                }
            }

            return oAttributeManager;
        }

        private void DeleteSelectedCondDisplay()
        {
            // Nothing to do without a selection; the early return also keeps selectedIndices[0]
            // below from being read on an empty array.
            if (lvCondDisplay.SelectedIndices.Count < 1) return;
            var selectedIndices = new int[lvCondDisplay.SelectedIndices.Count];
            // The indices are copied because removing list items changes SelectedIndices.
            lvCondDisplay.SelectedIndices.CopyTo(selectedIndices, 0);
            // Removes from the highest index down, so the lower indices still point at the right
            // rows; model and view are removed together so their positions stay aligned. Selected
            // 1 and 3 removes 3, then 1.
            for (var i = selectedIndices.Length - 1; i >= 0; i--)
            {
                Exercise.AttributeListManager.CondRelManager.RemoveAt(selectedIndices[i]);
                lvCondDisplay.Items.RemoveAt(selectedIndices[i]);
            }

            // The rows from the first removed position onward have shifted, so each is redrawn
            // from the model. This relies on SelectedIndices being ascending, which makes
            // selectedIndices[0] the lowest index.
            for (var i = selectedIndices[0]; i < lvCondDisplay.Items.Count; i++)
                UpdateCondDisplayInList(i, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[i]);

            UpdateCondDisplaySettings();
        }

        private void EnablePriceInUnacceptables(bool bEnabled)
        {
            lblPriceUnacceptableBegin.Enabled = bEnabled;
            ctlPriceUnacceptableBegin.Enabled = bEnabled;
            lblPriceUnacceptableLabel.Enabled = bEnabled;
            ctlPriceUnacceptableLabel.Enabled = bEnabled;
        }

        private void EnableShowDecimals(bool bEnabled)
        {
            lblDecimalSeparator.Enabled = bEnabled;
            ctlDecimalSeparator.Enabled = bEnabled;
            lblNumDecimals.Enabled = bEnabled;
            ctlNumDecimals.Enabled = bEnabled;
        }

        /// <summary>
        /// With summed pricing off, only the note is shown. With it on, the price frames appear and
        /// each dependent group is enabled only if its own checkbox is also set.
        /// </summary>
        private void EnableSummedPricing(bool bEnabled)
        {
            lblPricingNote.Visible = !bEnabled;
            fraPrice.Visible = bEnabled;
            fraPriceDisplay.Visible = bEnabled;
            fraPriceLevelPrices.Visible = bEnabled;
            fraPriceUnacceptables.Visible = bEnabled;
            EnablePriceInUnacceptables(bEnabled && chkUsePriceInUnacceptables.Checked);
            EnableShowDecimals(bEnabled && chkShowDecimals.Checked);
            // The level-prices text editor also needs at least one row in the prices grid.
            cmdEditLevelPricesText.Enabled = bEnabled && dgvLevelPrices.RowCount > 0;
        }
        #endregion
    }
}
