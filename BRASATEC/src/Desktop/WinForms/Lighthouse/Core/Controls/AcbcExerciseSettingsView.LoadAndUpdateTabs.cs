/*
 * Loads an exercise's attribute, pricing, conditional-display and merged-row settings into the
 * controls of this settings view, and writes some edits back to the exercise.
 * LoadAttributeListCombo fills the attribute-list combo and snapshots its item names into
 * m_oListsInComboOrder. That snapshot later supplies the level-list choices in the grid, offset by
 * two fixed entries, and maps saved list names back to combo indices, so it must run before
 * LoadAttributesTab or UpdateAttributesGrid. In each grid row, the List-of-Levels value decides
 * whether the other setting cells are locked. The conditional-display list view mirrors
 * CondRelManager index by index, and m_bRefreshingCondDisplay keeps SaveCondDisplaySettings idle
 * while UpdateCondDisplaySettings pushes model values into the controls.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
   public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
   {
      #region Fields

      /// <summary>
      /// Item texts of the attribute-list combo, in the combo's own order. The entry at index k is
      /// offered in the grid's List-of-Levels column as choice 2 + k.
      /// </summary>
      List<string> m_oListsInComboOrder;
      /// <summary>
      /// The combo item whose name matches the exercise's attribute list name, ignoring case, or
      /// null if none matched. It is used to preselect the list and to decide which list sizes the
      /// attribute grid.
      /// </summary>
      object m_oCurAttListComboItem;
      /// <summary>
      /// Index into m_colLevelPrices of the attribute whose prices dgvLevelPrices currently shows.
      /// A value of -1 means none, and SaveLevelPricesGrid then returns without writing.
      /// </summary>
      int m_lLevelPricesAttIdx = -1;
      /// <summary>
      /// One list of price strings per attribute slot, with one string per level row. An empty
      /// string stands for a blank price cell.
      /// </summary>
      List<List<string>> m_colLevelPrices = new List<List<string>>();
      /// <summary>
      /// Set to true while UpdateCondDisplaySettings copies an entry into the controls. Any
      /// SaveCondDisplaySettings call made in that time returns at once, so half-loaded control
      /// values are never written back to the entry.
      /// </summary>
      bool m_bRefreshingCondDisplay;

      #endregion

      #region Private Methods

      /// <summary>
      /// This method is used to initialize columns in the attribute grid.</summary>
      /// <param name="dgv">An reference to the data grid</param> 
      /// <param name="lCol">Column to initialize</param>
      /// <param name="iValue">Value to set for current row.</param> 
      private void InitializeColumn(DataGridView dgv, int lCol, int iValue)
      {
         // Only cells whose Value is still null receive the default. Values already loaded or
         // chosen by the user therefore survive when the grid is rebuilt. The values are combo
         // choice indices, so 0 selects the first choice.
         for (int lRow = 0; lRow < dgv.RowCount; lRow++)
         {
            var cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[lCol, lRow];

            // update cell, if not already initialized
            if (cell.Value == null)
            {
               cell.Value = iValue;
            }
         }
      }

      /// <summary>
      /// Builds the six fixed columns of the attribute grid. Elsewhere cells are addressed through
      /// column constants such as AttributesColumn and ListLevelsColumn, so the order of the Add
      /// calls must match those constants. The combo choices are not set here; UpdateAttributesGrid
      /// fills each column's template once a level list is known.
      /// </summary>
      private void InitializeAttributesGrid()
      {
         dgvAttributes.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
         dgvAttributes.AllowUserToAddRows = false;
         dgvAttributes.AllowUserToDeleteRows = false;
         // EditOnEnter opens the cell editor as soon as a cell gets focus, so a combo choice can
         // be changed without first starting edit mode.
         dgvAttributes.EditMode = DataGridViewEditMode.EditOnEnter;

         //Attribute text cell - identifies which attribute is in the row.  Must be the first column in the grid.
         DataGridViewColumn textColumn = new DataGridViewTextBoxColumn()
         {
            CellTemplate = new DataGridViewTextBoxCell(),
            HeaderText = "Attribute",
            ReadOnly = true,
            DefaultCellStyle = { BackColor = SystemColors.ButtonFace },
            Width = 184,
            SortMode = DataGridViewColumnSortMode.NotSortable
         };
         dgvAttributes.Columns.Add(textColumn);

         //List element - lists all available attributes lists and indicates which attribute list the attribute belongs to.
         //Must be the second column in the grid.
         var comboBoxColumn = new DataGridViewIndexableComboBoxColumn
         {
            HeaderText = "List of Levels",
            Width = 184,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
         };
         dgvAttributes.Columns.Add(comboBoxColumn);

         //Sequence Order Column
         comboBoxColumn = new DataGridViewIndexableComboBoxColumn
         {
            HeaderText = "Sequence Order",
            Width = 92,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
         };
         dgvAttributes.Columns.Add(comboBoxColumn);

         //Preference Order Column
         comboBoxColumn = new DataGridViewIndexableComboBoxColumn
         {
            HeaderText = "Preference Order",
            Width = 92,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
         };
         dgvAttributes.Columns.Add(comboBoxColumn);

         //Include In BYO Setting Column
         comboBoxColumn = new DataGridViewIndexableComboBoxColumn
         {
            HeaderText = "Include In BYO",
            Width = 92,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
         };
         dgvAttributes.Columns.Add(comboBoxColumn);

         //Include In Must Haves and Unacceptables Setting Column
         comboBoxColumn = new DataGridViewIndexableComboBoxColumn
         {
            HeaderText = "Include In Must Haves and Unacceptables",
            Width = 92,
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
         };
         dgvAttributes.Columns.Add(comboBoxColumn);

         // Disable grid until attribute list is actually selected
         dgvAttributes.RowCount = 0;
         // The grid starts empty and disabled. UpdateAttributesGrid sizes and enables it only
         // after the selected list resolves to a parent list.
         dgvAttributes.Enabled = false;
      }

      /// <summary>
      /// Adds the two currency-position choices in the order CurrencySymbolPositionToComboIdx must
      /// map to, then builds the two-column level-prices grid. Column 0 shows the level read-only.
      /// Column 1 holds the editable price text that SaveLevelPricesGrid reads back by index 1.
      /// </summary>
      private void InitializePricingTab()
      {
         cboCurrencySymbolPosition.Items.Add("Before Price");
         cboCurrencySymbolPosition.Items.Add("After Price");

         dgvLevelPrices.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
         dgvLevelPrices.AllowUserToAddRows = false;
         dgvLevelPrices.AllowUserToDeleteRows = false;
         // With ColumnHeaderSelect a click on a column header selects that whole column, for
         // example every price in column 1 at once.
         dgvLevelPrices.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

         //Level text cell - identifies which level is in the row.  Must be the first column in the grid.
         DataGridViewColumn textColumn = new DataGridViewTextBoxColumn()
         {
            CellTemplate = new DataGridViewTextBoxCell(),
            HeaderText = "Level",
            ReadOnly = true,
            DefaultCellStyle = { BackColor = SystemColors.ButtonFace },
            Width = 400,
            SortMode = DataGridViewColumnSortMode.NotSortable
         };
         dgvLevelPrices.Columns.Add(textColumn);

         //Component prices column.
         //Must be the second column in the grid.
         textColumn = new DataGridViewTextBoxColumn()
         {
            CellTemplate = new DataGridViewTextBoxCell(),
            HeaderText = "Component Prices",
            Width = 100,
            SortMode = DataGridViewColumnSortMode.NotSortable
         };
         dgvLevelPrices.Columns.Add(textColumn);

         // Disable grid until attribute list is actually selected
         dgvLevelPrices.RowCount = 0;
         // The edit-as-text button starts disabled together with the empty prices grid.
         cmdEditLevelPricesText.Enabled = false;
      }

      /// <summary>
      /// Inserts one list-view row for a conditional display entry at position lIndex. Column 0
      /// holds the 1-based entry number. Column 1 holds the 1-based attribute numbers of its table,
      /// joined by ", ". Column 2 holds the in-BYO position text, or is empty. Column 3 holds the
      /// after-BYO position text. UpdateCondDisplayInList rewrites the same four texts in place, so
      /// both methods must keep the same format.
      /// </summary>
      private void InsertCondDisplayInList(int lIndex, ConditionalDisplayAcbc oCondDisplay)
      {
         ListViewItem oListItem = lvCondDisplay.Items.Insert(lIndex, (lIndex + 1).ToString());
         var strAttribute = "";
         for (int lIdx = 0; lIdx < oCondDisplay.CondRelTable.AttributeCount; lIdx++)
         {
            if (lIdx != 0)
            {
               strAttribute = strAttribute + ", ";
            }
            // The +1 turns a zero-based attribute index into the row number shown in the attribute
            // grid's row headers. For example, table attributes 0 and 3 give "1, 4".
            strAttribute = strAttribute + (oCondDisplay.CondRelTable.GetAttributeIndex(lIdx) + 1);
         }
         oListItem.SubItems.Add(strAttribute);
         var strByo = "";
         if (oCondDisplay.DisplayInByo)
         {
            strByo = CondDisplayPositionToString(oCondDisplay.DisplayInByoPosition);
         }
         oListItem.SubItems.Add(strByo);
         var strAfter = "";
         if (oCondDisplay.DisplayAfterByo)
         {
            strAfter = CondDisplayPositionToString(oCondDisplay.DisplayAfterByoPosition);
            // The replaced attribute's number is appended only for the Attribute position when an
            // index is set (0 or more). For example, ReplacedAttributeIdx 2 gives the position
            // text followed by " 3"; an index of -1 leaves the position text alone.
            if (oCondDisplay.DisplayAfterByoPosition == ConditionalTextPosition.Attribute && oCondDisplay.ReplacedAttributeIdx >= 0)
            {
               strAfter = strAfter + " " + (oCondDisplay.ReplacedAttributeIdx + 1);
            }
         }
         oListItem.SubItems.Add(strAfter);
      }

      /// <summary>
      /// Returns the position of the name in the remembered combo order using exact, case-sensitive
      /// comparison, or -1 when the name is absent. The result still needs the +2 offset before it
      /// can be used as a grid choice. LoadAttributeListCombo must have run first, because until
      /// then the list is null.
      /// </summary>
      private int LevelListNameToComboIdx(string strLevelListName)
      {
         return m_oListsInComboOrder.FindIndex(x => x == strLevelListName);
      }

      /// <summary>
      /// Adds every list from ListManager to the combo through AddItemToAttributeListCombo. Along
      /// the way it remembers the item whose name equals the exercise's attribute list name,
      /// ignoring case; if several names match, the last one wins. The name snapshot is read back
      /// from cboAttributeList.Items after all the adds, so it follows the combo's actual item
      /// order.
      /// </summary>
      private void LoadAttributeListCombo()
      {
         // Cleared first so that, when no list matches, nothing stays preselected from an earlier
         // load.
         m_oCurAttListComboItem = null;
         for (int lIdx = 0; lIdx < ListManager.Count; lIdx++)
         {
            BRASATEC.ZaldeVia.Interfaces.IQList oList = ListManager[lIdx];
            object oItem = AddItemToAttributeListCombo(oList.Name, oList.ListType);
            if (string.Compare(oList.Name, Exercise.AttributeListManager.AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
            {
               m_oCurAttListComboItem = oItem;
            }
         }

         // remember list of attribute lists in original order
         m_oListsInComboOrder = new List<string>();
         foreach (var name in cboAttributeList.Items)
         {
            m_oListsInComboOrder.Add(name.ToString());
         }
      }

      /// <summary>
      /// Preselects the saved attribute list and rebuilds the grid rows, then writes each exercise
      /// attribute's stored settings into the grid row with the same index. The grid must therefore
      /// hold at least as many rows as there are attributes. It needs LoadAttributeListCombo to
      /// have run, because both the grid choices and the name lookups use m_oListsInComboOrder.
      /// </summary>
      private void LoadAttributesTab()
      {
         if (m_oCurAttListComboItem != null)
         {
            cboAttributeList.SelectedItem = m_oCurAttListComboItem;
         }
         UpdateAttributesGrid();

         //  Load the component settings now.
         for (int lIdx = 0; lIdx < Exercise.AttributeListManager.Attributes.Count; lIdx++)
         {
            IAcbcAttribute oAcbcAttribute = Exercise.AttributeListManager.Attributes[lIdx];
            switch (oAcbcAttribute.AttributeType)
            {
               // Normal attributes copy all five settings. In both include columns, true is stored
               // as 0 ("Yes") and false as 1 ("No"), matching the choice order set up in
               // UpdateAttributesGrid.
               case AcbcAttributeType.Normal:
                  var oAcbcAttr = (AcbcAttribute)oAcbcAttribute;
                  // Grid value = 2 + position in the remembered list order, because choices 0 and
                  // 1 are the blank entry and the summed-pricing entry. For example, the third
                  // remembered list (k = 2) gives 4. A name not found there falls back to 0, the
                  // blank choice.
                  int lListComboIdx = LevelListNameToComboIdx(oAcbcAttr.LevelListName);
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lIdx]).Value = lListComboIdx >= 0 ? 2 + lListComboIdx : 0;
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[SequenceOrderColumn, lIdx]).Value = SequenceOrderToComboIdx(oAcbcAttr.SequenceOrder);
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[PreferenceOrderColumn, lIdx]).Value = PreferenceOrderToComboIdx(oAcbcAttr.PreferenceOrder);
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, lIdx]).Value = oAcbcAttr.IncludeInByo ? 0 : 1;
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeRulesColumn, lIdx]).Value = oAcbcAttr.IncludeInMustHavesUnacceptables ? 0 : 1;
                  break;
               // A summed-price attribute gets choice 1 and a tooltip on its rules cell. Its other
               // cells are reset and locked afterwards by UpdateAttributeSettingsAllRows.
               case AcbcAttributeType.SummedPrice:
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lIdx]).Value = 1;
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeRulesColumn, lIdx]).ToolTipText = SummedPriceCellTip;
                  break;
               // Any other attribute type, such as Placeholder, shows the blank choice.
               default:
                  ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lIdx]).Value = 0;
                  break;
            }
         }

         // This must run after every List-of-Levels value is written, because locking depends on
         // those values. It also overwrites the locked cells. The summed-price row's rules cell
         // takes whatever state chkUsePriceInUnacceptables has at this moment.
         UpdateAttributeSettingsAllRows();
         UpdateCurLevelComboNumAtts();
         UpdateCurByoComboNumAtts();
         UpdateCurMustHaveUnacceptablesComboNumAtts();
      }

      /// <summary>
      /// Clears and refills the after-BYO position combo, so repeated loads don't duplicate items.
      /// Item order must agree with CondDisplayComboIdxToAfterByoPosition and
      /// CondDisplayAfterByoPositionToComboIdx; here index 2 is Attribute.
      /// </summary>
      private void LoadCondDisplayAfterByoLocationCombo()
      {
         cboCondDisplayAfterByoPosition.Items.Clear();
         cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Top));
         cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Bottom));
         cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Attribute));
      }

      /// <summary>
      /// Clears and refills the in-BYO position combo with five positions, whose order the matching
      /// index conversions rely on. Attribute is not offered here, while Left, Right and Custom
      /// are.
      /// </summary>
      private void LoadCondDisplayByoLocationCombo()
      {
         cboCondDisplayByoPosition.Items.Clear();
         cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Top));
         cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Bottom));
         cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Left));
         cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Right));
         cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(ConditionalTextPosition.Custom));
      }

      /// <summary>
      /// Both combos are filled before UpdateCondDisplay runs, because loading an entry sets their
      /// SelectedIndex.
      /// </summary>
      private void LoadCondDisplayTab()
      {
         LoadCondDisplayByoLocationCombo();
         LoadCondDisplayAfterByoLocationCombo();
         UpdateCondDisplay();
      }

      /// <summary>
      /// Hands the merged-rows control the selected list's entry labels, or null when no parent
      /// list matches. It also passes whether any list is selected, the indices of all placeholder
      /// attributes, and the summed-pricing attribute's index. That index is -1 when there is none,
      /// or the last one if several exist.
      /// </summary>
      private void LoadMergedRowsTab()
      {
         // When nothing is selected, SelectedItem is null, so the flag passed below becomes false
         // and the lookup finds no list.
         var cboSelectedItem = (string)cboAttributeList.SelectedItem;
         var levelList = ListManager.GetParentListByNameOrDefault(cboSelectedItem);

         int summedPricingAtt = -1;
         List<int> placeholderAttributes = new List<int>();
         for (int attIdx = 0; attIdx < Exercise.AttributeListManager.Attributes.Count; attIdx++)
         {
            var acbcAttribute = Exercise.AttributeListManager.Attributes[attIdx];
            if (acbcAttribute.AttributeType == AcbcAttributeType.Placeholder)
            {
               placeholderAttributes.Add(attIdx);
            }
            else if (acbcAttribute.AttributeType == AcbcAttributeType.SummedPrice)
            {
               summedPricingAtt = attIdx;
            }
         }

         mergedRowsControl.Initialize(_lighthouseProject, Exercise, !string.IsNullOrEmpty(cboSelectedItem), MergedRowsMessage, levelList?.Select(v => v.GetInternalLabelOrDisplayText()), placeholderAttributes, summedPricingAtt);
      }

      /// <summary>
      /// Copies the summed-pricing settings into their controls. The currency position is set
      /// through CurrencySymbolPositionToComboIdx, which relies on the item order from
      /// InitializePricingTab. The last step enables the summed-pricing controls only if some
      /// attribute row holds choice 1, so the attribute grid must already be loaded.
      /// </summary>
      private void LoadPricingTab()
      {
         AcbcSummedPricing oPricing = Exercise.AttributeListManager.SummedPricing;
         ctlBasePrice.Text = oPricing.BasePrice;
         ctlPriceVariationAbove.Text = oPricing.PriceVariationAbove;
         ctlPriceVariationBelow.Text = oPricing.PriceVariationBelow;
         ctlPriceRounding.Text = oPricing.PriceRounding;
         ctlAddToRounded.Text = oPricing.AddToRounded;
         ctlPriceUnacceptableBegin.Text = oPricing.PriceUnacceptableBegin.ToString();
         ctlPriceUnacceptableLabel.Text = oPricing.PriceUnacceptableLabel;
         ctlCurrencySymbol.Text = oPricing.CurrencySymbol;
         cboCurrencySymbolPosition.SelectedIndex = CurrencySymbolPositionToComboIdx(oPricing.CurrencySymbolPosition);
         ctlThousandsSeparator.Text = oPricing.ThousandsSeparator;
         chkShowDecimals.Checked = oPricing.ShowDecimals;
         ctlDecimalSeparator.Text = oPricing.DecimalSeparator;
         ctlNumDecimals.Text = oPricing.NumDecimals;
         chkUsePriceInUnacceptables.Checked = oPricing.UsePriceInUnacceptables;
         ctlPriceUnacceptableBegin.Text = oPricing.PriceUnacceptableBegin.ToString();
         ctlPriceUnacceptableLabel.Text = oPricing.PriceUnacceptableLabel;
         UpdateLevelPricesCombo();

         // enable/disable summed pricing stuff based on whether summed pricing attribute is selected
         EnableSummedPricing(SelSummedPricingAttIdx() > -1);
      }

      /// <summary>
      /// Maps a rank order to its Preference Order choice: None to 0, WorstToBest to 1, BestToWorst
      /// to 2. These match the choice list "None", "Worst to Best", "Best to Worst" built in
      /// UpdateAttributesGrid. Any other value gives -1.
      /// </summary>
      private static int PreferenceOrderToComboIdx(AttributeRankOrder enumOrder)
      {
         switch (enumOrder)
         {
            case AttributeRankOrder.None:
               return 0;
            case AttributeRankOrder.WorstToBest:
               return 1;
            case AttributeRankOrder.BestToWorst:
               return 2;
            default:
               return -1;
         }
      }

      /// <summary>
      /// All after-BYO controls follow the checkbox. The Attribute position shows the
      /// replace-attribute combo, and every other position shows the label text box instead, so at
      /// most one of the two pairs is visible.
      /// </summary>
      private void RefreshCondDisplayAfterByoUI()
      {
         bool bVisible = chkCondDisplayAfterByo.Checked;
         lblCondDisplayAfterByoPosition.Visible = bVisible;
         cboCondDisplayAfterByoPosition.Visible = bVisible;
         var position = CondDisplayComboIdxToAfterByoPosition(cboCondDisplayAfterByoPosition.SelectedIndex);
         if (position == ConditionalTextPosition.Attribute)
         {
            lblCondDisplayReplaceAttribute.Visible = bVisible;
            cboCondDisplayReplaceAttribute.Visible = bVisible;
            lblCondDisplayAttributeLabel.Visible = false;
            ctlCondDisplayAttributeLabel.Visible = false;
         }
         else
         {
            lblCondDisplayReplaceAttribute.Visible = false;
            cboCondDisplayReplaceAttribute.Visible = false;
            lblCondDisplayAttributeLabel.Visible = bVisible;
            ctlCondDisplayAttributeLabel.Visible = bVisible;
         }
      }

      /// <summary>
      /// Every in-BYO detail control, including its labels and pixel captions, follows the single
      /// checkbox.
      /// </summary>
      private void RefreshCondDisplayInByoUI()
      {
         bool bVisible = chkCondDisplayInByo.Checked;
         lblCondDisplayByoPosition.Visible = bVisible;
         cboCondDisplayByoPosition.Visible = bVisible;
         lblCondDisplayByoWidth.Visible = bVisible;
         ctlCondDisplayByoWidth.Visible = bVisible;
         lblCondDisplayByoWidthPixels.Visible = bVisible;
         lblCondDisplayByoHeight.Visible = bVisible;
         ctlCondDisplayByoHeight.Visible = bVisible;
         lblCondDisplayByoHeightPixels.Visible = bVisible;
         lblCondDisplayByoDefaultText.Visible = bVisible;
         ctlCondDisplayByoDefaultText.Visible = bVisible;
      }

      /// <summary>
      /// Replaces the stored prices of the attribute at m_lLevelPricesAttIdx with column 1 of the
      /// grid. Each row contributes its trimmed text, or "" when the cell is null, so the stored
      /// list length always equals the grid's row count. For example, cells " 10 " and null give
      /// ["10", ""]. Grid edits reach m_colLevelPrices only through this method.
      /// </summary>
      private void SaveLevelPricesGrid()
      {
         if (m_lLevelPricesAttIdx == -1)
         {
            return;  // nothing to save
         }
         List<string> colLevelPrices = m_colLevelPrices[m_lLevelPricesAttIdx];
         colLevelPrices.Clear();
         for (int lLevel = 0; lLevel < dgvLevelPrices.RowCount; lLevel++)
         {
            if (dgvLevelPrices[1, lLevel].Value != null)
            {
               var price = dgvLevelPrices[1, lLevel].Value.ToString();
               price = price.Trim();
               colLevelPrices.Add(price);
            }
            else
            {
               colLevelPrices.Add("");
            }
         }
      }

      /// <summary>
      /// Writes the controls back into the entry selected in the list view and refreshes that
      /// entry's row. It does nothing while a refresh is running, or unless exactly one row is
      /// selected. List-view index i maps to CondRelManager entry i, the order UpdateCondDisplay
      /// builds.
      /// </summary>
      private void SaveCondDisplaySettings()
      {
         if (m_bRefreshingCondDisplay)
         {
            return;
         }

         ListView.SelectedIndexCollection oSelectedIndices = lvCondDisplay.SelectedIndices;
         if (oSelectedIndices.Count == 1)
         {
            var oSettings = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[oSelectedIndices[0]];
            oSettings.DisplayInByo = chkCondDisplayInByo.Checked;
            oSettings.DisplayInByoPosition = CondDisplayComboIdxToByoPosition(cboCondDisplayByoPosition.SelectedIndex);
            // An empty width or height box is stored as -1. UpdateCondDisplaySettings turns that
            // marker back into an empty box.
            if (ctlCondDisplayByoWidth.Text != "")
            {
               oSettings.ByoWidth = Convert.ToInt32(ctlCondDisplayByoWidth.Value);
            }
            else
            {
               oSettings.ByoWidth = -1;
            }
            if (ctlCondDisplayByoHeight.Text != "")
            {
               oSettings.ByoHeight = Convert.ToInt32(ctlCondDisplayByoHeight.Value);
            }
            else
            {
               oSettings.ByoHeight = -1;
            }
            oSettings.ByoDefaultText = ctlCondDisplayByoDefaultText.Text;
            oSettings.DisplayAfterByo = chkCondDisplayAfterByo.Checked;
            oSettings.DisplayAfterByoPosition = CondDisplayComboIdxToAfterByoPosition(cboCondDisplayAfterByoPosition.SelectedIndex);
            // The helper receives the entry itself, which by this point already carries the newly
            // set display positions.
            oSettings.ReplacedAttributeIdx = CondDisplayComboIdxToReplacedAttributeIdx(oSettings);
            oSettings.AttributeLabel = ctlCondDisplayAttributeLabel.Text;
            UpdateCondDisplayInList(oSelectedIndices[0], oSettings);
         }
      }

      /// <summary>
      /// Scans rows from the top and returns the first row whose List-of-Levels choice is 1, the
      /// summed-pricing entry. It returns -1 when no row has that choice or the grid has no rows.
      /// </summary>
      private int SelSummedPricingAttIdx()
      {
         for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
         {
            var attributeType = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lRow]).Value; // 0 for "", 1 for "<Summed Pricing Attribute>"
            if (attributeType == 1)
            {
               return lRow;
            }
         }
         return -1;
      }

      /// <summary>
      /// Maps a purchase-intent order to its Sequence Order choice: None to 0, LOW_TO_HIGH to 1,
      /// HIGH_TO_LOW to 2. These match "None", "Low to High", "High to Low" in
      /// UpdateAttributesGrid. Any other value gives -1.
      /// </summary>
      private static int SequenceOrderToComboIdx(AcbcPurchaseIntentOrder enumOrder)
      {
         switch (enumOrder)
         {
            case AcbcPurchaseIntentOrder.None:
               return 0;
            case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
               return 1;
            case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
               return 2;
            default:
               return -1;
         }
      }

      private void UpdateAttributeSettingsAllRows()
      {
         for (int lRow = 0; lRow < dgvAttributes.RowCount; lRow++)
         {
            UpdateAttributeSettingsForRow(lRow);
         }
      }

      /// <summary>
      /// Updates the cells for attributes belonging to a given list.
      /// Filters out Sequence and Preference Order, Include In BYO, and Include In Must Haves and Unacceptables.
      /// </summary>
      private void UpdateAttributeSettingsForRow(int iRow)
      {
         // Choices 0 (blank) and 1 (summed pricing) reset the four setting cells to choice 0, make
         // them read-only and grey them. Any level-list choice (2 or more) unlocks the cells and
         // restores the window background, while keeping their current values.
         var cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, iRow];

         if ((int)cell.Value < 2) // Index 0 and 1 are <Empty> and Summed Pricing Attribute, which means no settable component parameters.
         {
            var attType = (int)cell.Value;
            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[SequenceOrderColumn, iRow];
            cell.Value = 0;
            cell.ReadOnly = true;
            cell.Style.BackColor = SystemColors.ButtonFace;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[PreferenceOrderColumn, iRow];
            cell.Value = 0;
            cell.ReadOnly = true;
            cell.Style.BackColor = SystemColors.ButtonFace;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, iRow];
            cell.Value = 0;
            cell.ReadOnly = true;
            cell.Style.BackColor = SystemColors.ButtonFace;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeRulesColumn, iRow];
            // For a summed-price row, the rules cell mirrors chkUsePriceInUnacceptables: checked
            // gives 0 ("Yes"), unchecked gives 1 ("No"). A blank row gets 0 and loses its tooltip.
            if (attType == 1) // is "<Summed Pricing Attribute>" Atribute, not "<Empty>"
            {
               cell.Value = chkUsePriceInUnacceptables.Checked ? 0 : 1;
               cell.ToolTipText = SummedPriceCellTip;
            }
            else
            {
               cell.Value = 0;
               cell.ToolTipText = "";
            }

            cell.ReadOnly = true;
            cell.Style.BackColor = SystemColors.ButtonFace;
         }
         else
         {
            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[SequenceOrderColumn, iRow];
            cell.ReadOnly = false;
            cell.Style.BackColor = SystemColors.Window;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[PreferenceOrderColumn, iRow];
            cell.ReadOnly = false;
            cell.Style.BackColor = SystemColors.Window;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, iRow];
            cell.ReadOnly = false;
            cell.Style.BackColor = SystemColors.Window;

            cell = (DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeRulesColumn, iRow];
            cell.ReadOnly = false;
            cell.Style.BackColor = SystemColors.Window;
            cell.ToolTipText = "";
         }
      }

      /// <summary>
      /// Resolves the remembered combo item to its parent list and gives the grid one row per
      /// entry, numbered 1..n in the row headers, with each entry's label in the first column. It
      /// then loads the choice lists into the column templates and fills only still-empty cells
      /// with defaults. If there is no item or no list, the grid is emptied and disabled.
      /// </summary>
      private void UpdateAttributesGrid()
      {
         bool bEnabled = false;
         if (m_oCurAttListComboItem != null)
         {
            var levelList = ListManager.GetParentListByNameOrDefault(m_oCurAttListComboItem.ToString());
            if (levelList != null)
            {
               bEnabled = true;
               dgvAttributes.Enabled = true;
               // Setting RowCount adds or removes rows at the end only, so values in rows that
               // remain are kept and then protected by InitializeColumn's null check.
               dgvAttributes.RowCount = levelList.Count;
               if (levelList.Count > 0)
               {
                  for (int i = 0; i < levelList.Count; i++)
                  {
                     // update the row header with its row number
                     dgvAttributes.Rows[i].HeaderCell.Value = (i + 1).ToString();

                     // update the first column to indicate which attribute is in the row
                     dgvAttributes[AttributesColumn, i].Value = levelList[i].GetInternalLabelOrDisplayText();
                  }

                  dgvAttributes.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;

                  // add choices to column id 1 (Attribute list)
                  var listOfLevels = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[ListLevelsColumn].CellTemplate;
                  listOfLevels.Items.Clear();
                  // These two leading choices create the offset of 2 that LoadAttributesTab and
                  // UpdateAttributeSettingsForRow rely on for level lists.
                  var choices = new List<string> { " ", "<Summed Pricing Attribute>" }; // Empty and Summed Pricing Attribute
                  choices.AddRange(m_oListsInComboOrder);
                  listOfLevels.AddIndexableRange(choices.ToArray());
                  listOfLevels.MaxDropDownItems = ComboBoxMaxDrop;

                  // add choices to column id for Sequence Order
                  var sequenceOrder = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[SequenceOrderColumn].CellTemplate;
                  sequenceOrder.Items.Clear();
                  sequenceOrder.AddIndexableRange(new[] {
                     "None",
                     "Low to High",
                     "High to Low"
                  });

                  // add choices to column id for Preference Order
                  var preferenceOrder = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[PreferenceOrderColumn].CellTemplate;
                  preferenceOrder.Items.Clear();
                  preferenceOrder.AddIndexableRange(new[] {
                     "None",
                     "Worst to Best",
                     "Best to Worst"
                  });

                  // add choices to column id for Include In Byo
                  var includeInByo = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[IncludeBYOColumn].CellTemplate;
                  includeInByo.Items.Clear();
                  includeInByo.AddIndexableRange(new[] {
                     "Yes",
                     "No"
                  });

                  // add choices to column for Include in Must Haves and Unacceptable
                  var includeInMustHavesUnacceptables = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[IncludeRulesColumn].CellTemplate;
                  includeInMustHavesUnacceptables.Items.Clear();
                  includeInMustHavesUnacceptables.AddIndexableRange(new[] {
                     "Yes",
                     "No"
                  });

                  // set defaults for cells not yet initialized
                  InitializeColumn(dgvAttributes, ListLevelsColumn, 0);
                  InitializeColumn(dgvAttributes, SequenceOrderColumn, SequenceOrderToComboIdx(AcbcPurchaseIntentOrder.None));
                  InitializeColumn(dgvAttributes, PreferenceOrderColumn, PreferenceOrderToComboIdx(AttributeRankOrder.None));
                  InitializeColumn(dgvAttributes, IncludeBYOColumn, 0);
                  InitializeColumn(dgvAttributes, IncludeRulesColumn, 0);
               }

               // Runs whenever the list resolves, even when the list has no entries.
               UpdateCurMustHaveUnacceptablesComboNumAtts();
            }
         }

         if (!bEnabled)
         {
            // disable grid since no attribute list is selected
            dgvAttributes.RowCount = 0;
            dgvAttributes.Enabled = false;
         }
      }

      /// <summary>
      /// Rebuilds the list view from CondRelManager, one row per entry in the same order, so row
      /// index and entry index stay equal. It then selects the first row, if any, and loads the
      /// settings for the current selection.
      /// </summary>
      private void UpdateCondDisplay()
      {
         lvCondDisplay.Items.Clear();
         for (int lIdx = 0; lIdx < Exercise.AttributeListManager.CondRelManager.Count; lIdx++)
         {
            InsertCondDisplayInList(lIdx, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[lIdx]);
         }
         if (lvCondDisplay.Items.Count > 0)
         {
            lvCondDisplay.Items[0].Selected = true;
         }
         UpdateCondDisplaySettings();
      }

      /// <summary>
      /// Rewrites the texts of the existing row at lIdx in the same format InsertCondDisplayInList
      /// uses. The row must already carry the three subitems that method adds.
      /// </summary>
      private void UpdateCondDisplayInList(int lIdx, ConditionalDisplayAcbc oCondDisplay)
      {
         ListViewItem oListItem = lvCondDisplay.Items[lIdx];
         oListItem.Text = (lIdx + 1).ToString();
         var subItemText = new StringBuilder();
         for (int lAttIdx = 0; lAttIdx < oCondDisplay.CondRelTable.AttributeCount; lAttIdx++)
         {
            if (lAttIdx != 0)
            {
               subItemText.Append(", ");
            }
            subItemText.Append(oCondDisplay.CondRelTable.GetAttributeIndex(lAttIdx) + 1);
         }
         oListItem.SubItems[1].Text = subItemText.ToString();
         subItemText = new StringBuilder("");
         if (oCondDisplay.DisplayInByo)
         {
            subItemText = new StringBuilder(CondDisplayPositionToString(oCondDisplay.DisplayInByoPosition));
         }
         oListItem.SubItems[2].Text = subItemText.ToString();
         subItemText = new StringBuilder("");
         if (oCondDisplay.DisplayAfterByo)
         {
            subItemText = new StringBuilder(CondDisplayPositionToString(oCondDisplay.DisplayAfterByoPosition));
            if (oCondDisplay.DisplayAfterByoPosition == ConditionalTextPosition.Attribute && oCondDisplay.ReplacedAttributeIdx >= 0)
            {
               subItemText.Append(" " + (oCondDisplay.ReplacedAttributeIdx + 1));
            }
         }
         oListItem.SubItems[3].Text = subItemText.ToString();
      }

      /// <summary>
      /// Raises the refresh flag for the whole method, so control changes made here are not saved
      /// back. It counts the selected rows and, only when exactly one is selected, shows the
      /// settings frame and loads that entry. A negative width or height appears as an empty box.
      /// </summary>
      private void UpdateCondDisplaySettings()
      {
         m_bRefreshingCondDisplay = true;

         int lSelectedIdx = -1;
         int lSelIdxCount = 0;
         foreach (ListViewItem oItem in lvCondDisplay.Items)
         {
            if (oItem.Selected)
            {
               lSelIdxCount++;
               lSelectedIdx = oItem.Index;
            }
         }

         if (lSelIdxCount == 1)
         {
            fraCondDisplaySettings.Visible = true;
            var oSettings = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[lSelectedIdx];
            chkCondDisplayInByo.Checked = oSettings.DisplayInByo;
            cboCondDisplayByoPosition.SelectedIndex = CondDisplayByoPositionToComboIdx(oSettings.DisplayInByoPosition);
            if (oSettings.ByoWidth >= 0)
            {
               ctlCondDisplayByoWidth.Value = oSettings.ByoWidth;
            }
            else
            {
               ctlCondDisplayByoWidth.Text = "";
            }
            if (oSettings.ByoHeight >= 0)
            {
               ctlCondDisplayByoHeight.Value = oSettings.ByoHeight;
            }
            else
            {
               ctlCondDisplayByoHeight.Text = "";
            }
            ctlCondDisplayByoDefaultText.Text = oSettings.ByoDefaultText;
            RefreshCondDisplayInByoUI();

            chkCondDisplayAfterByo.Checked = oSettings.DisplayAfterByo;
            cboCondDisplayAfterByoPosition.SelectedIndex = CondDisplayAfterByoPositionToComboIdx(oSettings.DisplayAfterByoPosition);
            // Refilled with the first-column labels of the entry's table attributes, in table
            // order, so a position in this combo equals a position in the table. The selection
            // uses FindAttPosition of the replaced index, or 0 when the replaced index is -1.
            cboCondDisplayReplaceAttribute.Items.Clear();
            for (int lIdx = 0; lIdx < oSettings.CondRelTable.AttributeCount; lIdx++)
            {
               cboCondDisplayReplaceAttribute.Items.Add(dgvAttributes[AttributesColumn, oSettings.CondRelTable.GetAttributeIndex(lIdx)].Value);
            }
            cboCondDisplayReplaceAttribute.SelectedIndex = oSettings.ReplacedAttributeIdx > -1 ? oSettings.CondRelTable.FindAttPosition(oSettings.ReplacedAttributeIdx) : 0;
            ctlCondDisplayAttributeLabel.Text = oSettings.AttributeLabel;
            RefreshCondDisplayAfterByoUI();
         }
         else
         {
            fraCondDisplaySettings.Visible = false;
         }

         m_bRefreshingCondDisplay = false;
      }

      /// <summary>
      /// Counts the entries in the named parent list, using 0 when no list matches, and passes that
      /// count to RemoveAttributeAndGreater. For example, a list with five entries passes 5, which
      /// is the first index past its last attribute.
      /// </summary>
      private void UpdateAlternativeSpecificForNewAttributeList(string listName)
      {
         int attributeCount = ListManager.GetParentListByNameOrDefault(listName)?.Count ?? 0;

         Exercise.AlternativeSpecificManager.RemoveAttributeAndGreater(attributeCount);
      }
      #endregion
   }
}
