/*
 * Loads the ACBC exercise's settings into the editor's tabs (attributes grid, summed pricing,
 * conditional display, merged rows) and refreshes those controls as the user edits them.
 * InitializeAttributesGrid and InitializePricingTab build the grid columns once.
 * LoadAttributeListCombo must run before LoadAttributesTab, because it sets m_oCurAttListComboItem
 * and m_oListsInComboOrder, and UpdateAttributesGrid uses both to pick the list and fill the combo
 * items. In the List of Levels column the combo index stands for the attribute's kind: 0 is blank,
 * 1 is summed pricing, and 2 or more is a level list. Rows of the conditional-display list view
 * match CondRelManager entries by index. While UpdateCondDisplaySettings fills the controls it
 * sets m_bRefreshingCondDisplay, and SaveCondDisplaySettings returns at once while that flag is
 * set.
 */
namespace BRASATEC.ZaldeVia.Controls
{
    using BRASATEC.ZaldeVia.Classes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public partial class AcbcSettings :
        UserControl,
        Interfaces.IQuickPrint
    {
        // The columns of the attributes grid, in the order InitializeAttributesGrid adds them.
        private enum AcbcAttributeColumn { Label, ListOfLevels, SequenceOrder, PreferenceOrder, IncludeInByo, IncludeInMustHavesUnacceptables }

        /// <summary>
        /// Integer forms of the enum columns. COL_ATTRIBUTE_TYPE is the List of Levels column,
        /// because the combo index there decides whether a row is blank, summed pricing or a
        /// level-list attribute.
        /// </summary>
        private const int COL_ATTRIBUTE_TYPE = (int)AcbcAttributeColumn.ListOfLevels;
        private const int COL_SEQUENCE_ORDER = (int)AcbcAttributeColumn.SequenceOrder;
        private const int COL_PREFERENCE_ORDER = (int)AcbcAttributeColumn.PreferenceOrder;
        private const int COL_INCLUDE_IN_BYO = (int)AcbcAttributeColumn.IncludeInByo;
        private const int COL_INCLUDE_IN_UNACCEPTABLES = (int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables;

        // The component-price column of the level prices grid (column 0 holds the level).
        private const int COL_LEVEL_PRICE = 1;

        /// <summary>
        /// Adds six columns in the same order as AcbcAttributeColumn. Later code reaches every cell
        /// as dgvAttributes[(int)AcbcAttributeColumn.X, row], so adding, removing or reordering a
        /// column here without changing the enum would make those lookups hit the wrong column. The
        /// combo columns get no items here; UpdateAttributesGrid fills their cell templates.
        /// </summary>
        private void InitializeAttributesGrid()
        {
            // Cells are copied without headers, so a copied block pastes as plain values.
            dgvAttributes.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dgvAttributes.AllowUserToAddRows = false;
            dgvAttributes.AllowUserToDeleteRows = false;
            // EditOnEnter starts editing as soon as a cell gets focus, so a combo cell can be
            // opened with one click instead of two.
            dgvAttributes.EditMode = DataGridViewEditMode.EditOnEnter;

            {
                var column = new DataGridViewTextBoxColumn()
                {
                    CellTemplate = new DataGridViewTextBoxCell(),
                    HeaderText = "Attribute",
                    ReadOnly = true,
                    Width = 184,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                };
                // The read-only label column is shaded ButtonFace. UpdateAttributeSettingsForRow
                // uses the same colour for locked combo cells, so every non-editable cell in the
                // grid looks alike.
                column.DefaultCellStyle.BackColor = SystemColors.ButtonFace;
                dgvAttributes.Columns.Add(column);
            }

            {
                // Each combo cell stores an int item index as its Value; the rest of this file
                // casts cell values to int. DisplayStyle Nothing draws the cell without a
                // drop-down button.
                var column = new DataGridViewIndexableComboBoxColumn()
                {
                    HeaderText = "List of Levels",
                    Width = 184,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
                };
                dgvAttributes.Columns.Add(column);
            }

            {
                var column = new DataGridViewIndexableComboBoxColumn()
                {
                    HeaderText = "Sequence Order",
                    Width = 92,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
                };
                dgvAttributes.Columns.Add(column);
            }

            {
                var column = new DataGridViewIndexableComboBoxColumn()
                {
                    HeaderText = "Preference Order",
                    Width = 92,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
                };
                dgvAttributes.Columns.Add(column);
            }

            {
                var column = new DataGridViewIndexableComboBoxColumn()
                {
                    HeaderText = "Include In BYO",
                    Width = 92,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
                };
                dgvAttributes.Columns.Add(column);
            }

            {
                var column = new DataGridViewIndexableComboBoxColumn()
                {
                    HeaderText = "Include In Must Haves and Unacceptables",
                    Width = 92,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing
                };
                dgvAttributes.Columns.Add(column);
            }

            // The grid stays empty and disabled until UpdateAttributesGrid finds a selected
            // attribute list to build rows from.
            dgvAttributes.RowCount = 0;
            dgvAttributes.Enabled = false;
        }

        /// <summary>
        /// The currency-position combo gets "Before Price" at index 0 and "After Price" at index 1.
        /// CurrencySymbolPositionToComboIdx must return indices in this order.
        /// </summary>
        private void InitializePricingTab()
        {
            cboCurrencySymbolPosition.Items.Add("Before Price");
            cboCurrencySymbolPosition.Items.Add("After Price");

            dgvLevelPrices.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dgvLevelPrices.AllowUserToAddRows = false;
            dgvLevelPrices.AllowUserToDeleteRows = false;
            // ColumnHeaderSelect lets a click on the Component Prices header select the whole
            // column, so all prices can be copied or pasted at once.
            dgvLevelPrices.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            {
                var column = new DataGridViewTextBoxColumn()
                {
                    CellTemplate = new DataGridViewTextBoxCell(),
                    HeaderText = "Level",
                    ReadOnly = true,
                    Width = 400,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                };
                column.DefaultCellStyle.BackColor = SystemColors.ButtonFace;
                dgvLevelPrices.Columns.Add(column);
            }
            {
                // This column sits at index 1 (COL_LEVEL_PRICE) and is the only editable one.
                // SaveLevelPricesGrid reads prices back from it.
                var column = new DataGridViewTextBoxColumn()
                {
                    CellTemplate = new DataGridViewTextBoxCell(),
                    HeaderText = "Component Prices",
                    Width = 100,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                };
                dgvLevelPrices.Columns.Add(column);
            }

            // No attribute's prices are loaded yet, so the grid starts empty and its edit-text
            // button starts disabled.
            dgvLevelPrices.RowCount = 0;
            cmdEditLevelPricesText.Enabled = false;
        }

        /// <summary>
        /// Inserts a list row for one conditional display at lIndex. The row's text is the 1-based
        /// row number, followed by exactly three subitems: attribute numbers, in-BYO position, and
        /// after-BYO position. UpdateCondDisplayInList later overwrites SubItems[1] to [3] in
        /// place, so both methods must keep this layout and formatting in step.
        /// </summary>
        private void InsertCondDisplayInList(int lIndex, BRASATEC.ZaldeVia.Classes.ConditionalDisplayAcbc oCondDisplay)
        {
            string strCombined = "";

            System.Windows.Forms.ListViewItem oItem =
                lvCondDisplay.Items.Insert(lIndex, (lIndex + 1).ToString());

            // Joins the table's attribute indices as 1-based numbers. For example, indices 0 and 3
            // give "1, 4"; a table with no attributes gives an empty string.
            for (int jj = 0; jj < oCondDisplay.CondRelTable.AttributeCount; jj++)
            {
                if (jj != 0)
                {
                    strCombined += ", ";
                }

                // Adding an int to a string appends its decimal text, so index 2 appends "3".
                strCombined += oCondDisplay.CondRelTable.GetAttributeIndex(jj) + 1;
            }

            oItem.SubItems.Add(strCombined);

            // The subitem is added even when the display is off, as an empty string, so every row
            // always has the full set of subitems.
            strCombined = "";
            if (oCondDisplay.DisplayInByo)
            {
                strCombined = CondDisplayPositionToString(oCondDisplay.DisplayInByoPosition);
            }

            oItem.SubItems.Add(strCombined);

            strCombined = "";
            if (oCondDisplay.DisplayAfterByo)
            {
                strCombined = CondDisplayPositionToString(oCondDisplay.DisplayAfterByoPosition);

                // Only the Attribute position names a replaced attribute, and only when its index
                // is 0 or more. For example, ReplacedAttributeIdx 2 appends " 3" to the position
                // text.
                if (oCondDisplay.DisplayAfterByoPosition == Modules.ConditionalTextPosition.Attribute && oCondDisplay.ReplacedAttributeIdx >= 0)
                {
                    strCombined += " " + (oCondDisplay.ReplacedAttributeIdx + 1);
                }
            }

            oItem.SubItems.Add(strCombined);
        }

        /// <summary>
        /// Returns the zero-based position of the name in m_oListsInComboOrder, or -1 if it is
        /// absent. The match uses exact string equality. Callers add 2 to the result to get past
        /// the blank and summed-pricing entries of the List of Levels combo.
        /// </summary>
        private int LevelListNameToComboIdx(string strLevelListName)
        {
            return m_oListsInComboOrder.FindIndex(x => x.Equals(strLevelListName));
        }

        /// <summary>
        /// Fills the attribute-list combo from ListManager and remembers which item matches the
        /// exercise's current attribute list. If none matches, m_oCurAttListComboItem stays null.
        /// The names are then copied from the combo's own Items after all additions, so
        /// m_oListsInComboOrder follows the combo's order. UpdateAttributesGrid and
        /// LevelListNameToComboIdx depend on that order.
        /// </summary>
        private void LoadAttributeListCombo()
        {
            // load list of parent lists
            m_oCurAttListComboItem = null;

            for (int ii = 0; ii < ListManager.Count; ii++)
            {
                var oParentList = ListManager[ii];

                object oSelItem = AddItemToAttributeListCombo(oParentList.Name, oParentList.ListType);

                // The match ignores case. If several lists match, the last one wins because the
                // loop keeps overwriting the field.
                if (string.Compare(oParentList.Name, Exercise.AttributeListManager.AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    m_oCurAttListComboItem = oSelItem;
                }
            }

            m_oListsInComboOrder = new List<string>();
            foreach (var item in cboAttributeList.ComboBox.Items)
            {
                m_oListsInComboOrder.Add(item.ToString());
            }
        }

        /// <summary>
        /// Order matters here. First the combo selection is set, then UpdateAttributesGrid rebuilds
        /// rows from the selected list, then row ii is filled from exercise attribute ii. After
        /// that, UpdateAttributeSettingsAllRows locks non-list rows, and the caches snapshot the
        /// final combo indices.
        /// </summary>
        private void LoadAttributesTab()
        {
            // set level list combo
            if (m_oCurAttListComboItem != null)
            {
                cboAttributeList.ComboBox.SelectedItem = m_oCurAttListComboItem;
            }

            UpdateAttributesGrid();

            for (int ii = 0; ii < Exercise.AttributeListManager.Attributes.Count; ii++)
            {
                var oAttrInGeneralMgr = Exercise.AttributeListManager.Attributes[ii];

                // set which level list to use
                var type = oAttrInGeneralMgr.AttributeType;
                // Normal attributes set all five combos. SummedPrice sets only List of Levels
                // index 1 plus a tooltip. Any other type, such as Placeholder, gets the blank
                // entry 0.
                switch (type)
                {
                    case Modules.AcbcAttributeType.Normal:
                        {
                            var acbcAttribute = (BRASATEC.ZaldeVia.Classes.AcbcAttribute)oAttrInGeneralMgr;

                            // move select index over by 2 to account for the blank and summed pricing entries in the list
                            int lListComboIdx = LevelListNameToComboIdx(acbcAttribute.LevelListName);
                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.ListOfLevels, ii]).Value = lListComboIdx >= 0 ? 2 + lListComboIdx : 0;
                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.SequenceOrder, ii]).Value =  SequenceOrderToComboIdx(acbcAttribute.SequenceOrder);

                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.PreferenceOrder, ii]).Value = PreferenceOrderToComboIdx(acbcAttribute.PreferenceOrder);

                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInByo, ii]).Value = Modules.EYesNo.BooleanToYesNoOption(acbcAttribute.IncludeInByo);

                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, ii]).Value = Modules.EYesNo.BooleanToYesNoOption(acbcAttribute.IncludeInMustHavesUnacceptables);
                            break;
                        }
                    case Modules.AcbcAttributeType.SummedPrice:
                        {
                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.ListOfLevels, ii]).Value = 1;
                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, ii]).ToolTipText =
                                SummedPriceCellTip;
                            break;
                        }
                    default:
                        {
                            ((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.ListOfLevels, ii]).Value = 0;

                            break;
                        }
                }
            }

            // This must run after the loop above. For rows with index below 2 it overwrites the
            // other four combos with 0 and locks them. For the summed-pricing row, it copies the
            // current state of chkUsePriceInUnacceptables into the must-have cell.
            UpdateAttributeSettingsAllRows();
            // Snapshots the now-final combo indices into per-row caches, so later edits can be
            // compared with the values loaded here.
            UpdateCurLevelComboNumAtts();
            UpdateCurByoComboNumAtts();
            UpdateCurMustHaveUnacceptablesComboNumAtts();
        }

        /// <summary>
        /// Fills Top, Bottom and Attribute at indices 0, 1 and 2.
        /// CondDisplayComboIdxToAfterByoPosition and CondDisplayAfterByoPositionToComboIdx must use
        /// the same order. Clearing first keeps repeated loads from duplicating items.
        /// </summary>
        private void LoadCondDisplayAfterByoLocationCombo()
        {
            cboCondDisplayAfterByoPosition.Items.Clear();

            cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Top));
            cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Bottom));
            cboCondDisplayAfterByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Attribute));
        }

        /// <summary>
        /// Fills five positions at indices 0 to 4: Top, Bottom, Left, Right, Custom. The
        /// conversions between index and BYO position must follow this order.
        /// </summary>
        private void LoadCondDisplayByoLocationCombo()
        {
            cboCondDisplayByoPosition.Items.Clear();

            cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Top));
            cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Bottom));
            cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Left));
            cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Right));
            cboCondDisplayByoPosition.Items.Add(CondDisplayPositionToString(Modules.ConditionalTextPosition.Custom));
        }

        /// <summary>
        /// The combos are filled first so that UpdateCondDisplay, through
        /// UpdateCondDisplaySettings, can set SelectedIndex on combos that already contain their
        /// items.
        /// </summary>
        private void LoadCondDisplayTab()
        {
            LoadCondDisplayByoLocationCombo();
            LoadCondDisplayAfterByoLocationCombo();
            UpdateCondDisplay();
        }

        /// <summary>
        /// Collects the indices of all placeholder attributes and of the summed-price attribute,
        /// and hands them to mergedRowsControl. If several summed-price attributes exist, the last
        /// one's index is kept; if there is none, the value stays -1.
        /// </summary>
        private void LoadMergedRowsTab()
        {
            // SelectedItem is null when nothing is selected, so the "has list" argument becomes
            // false. If no parent list has that name, the labels argument is null.
            var selectedAttributeList = (string)cboAttributeList.ComboBox.SelectedItem;
            var selectedAttributeListPredefined = ListManager.GetParentListByName((string)cboAttributeList.ComboBox.SelectedItem);

            int summedPriceIndex = -1;
            var placeholderIndices = new List<int>();
            for(var i = 0; i < Exercise.AttributeListManager.Attributes.Count; i++)
            {
                var attribute = Exercise.AttributeListManager.Attributes[i];

                if(attribute.AttributeType == Modules.AcbcAttributeType.Placeholder)
                {
                    placeholderIndices.Add(i);
                }
                else if(attribute.AttributeType == Modules.AcbcAttributeType.SummedPrice)
                {
                    summedPriceIndex = i;
                }
            }

            // The labels are passed as a deferred LINQ query, so they are read from the predefined
            // list only when mergedRowsControl enumerates them.
            mergedRowsControl.Initialize(GlobalVariablesSingleton.Study,
                Exercise,
                !string.IsNullOrEmpty(selectedAttributeList),
                m_strMergedRowsMessage,
                selectedAttributeListPredefined == null
                ? null
                : from v in selectedAttributeListPredefined select v.FriendlyLabelOrDisplayTextIfNone,
                placeholderIndices,
                summedPriceIndex);
        }

        /// <summary>
        /// Copies every SummedPricing field into its control, then refreshes the level-prices
        /// combo. The summed-pricing controls are enabled only if some grid row currently has List
        /// of Levels index 1, so the attributes grid must already be loaded for that check to find
        /// the row.
        /// </summary>
        private void LoadPricingTab()
        {
            var summedPricing = Exercise.AttributeListManager.SummedPricing;

            // set all fields
            ctlBasePrice.Text = summedPricing.BasePrice;
            ctlPriceVariationAbove.Text = summedPricing.PriceVariationAbove;
            ctlPriceVariationBelow.Text = summedPricing.PriceVariationBelow;
            ctlPriceRounding.Text = summedPricing.PriceRounding;
            ctlAddToRounded.Text = summedPricing.AddToRounded;
            ctlPriceUnacceptableBegin.Text = summedPricing.PriceUnacceptableBegin.ToString();
            ctlPriceUnacceptableLabel.Text = summedPricing.PriceUnacceptableLabel;
            ctlCurrencySymbol.Text = summedPricing.CurrencySymbol;

            // CurrencySymbolPositionToComboIdx maps the stored position to the two items added in
            // InitializePricingTab.
            cboCurrencySymbolPosition.SelectedIndex = CurrencySymbolPositionToComboIdx(summedPricing.CurrencySymbolPosition);

            ctlThousandsSeparator.Text = summedPricing.ThousandsSeparator;
            chkShowDecimals.Checked = summedPricing.ShowDecimals;
            ctlDecimalSeparator.Text = summedPricing.DecimalSeparator;
            ctlNumDecimals.Text = summedPricing.NumDecimals;

            chkUsePriceInUnacceptables.Checked = summedPricing.UsePriceInUnacceptables;

            ctlPriceUnacceptableBegin.Text = summedPricing.PriceUnacceptableBegin.ToString();
            ctlPriceUnacceptableLabel.Text = summedPricing.PriceUnacceptableLabel;

            UpdateLevelPricesCombo();

            EnableSummedPricing(SelSummedPricingAttIdx() > -1);
        }

        /// <summary>
        /// Maps to the item order "None", "Worst to Best", "Best to Worst" that
        /// UpdateAttributesGrid gives the Preference Order combo. A value outside these three
        /// returns -1.
        /// </summary>
        private static int PreferenceOrderToComboIdx(BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder enumOrder)
        {
            switch (enumOrder)
            {
                case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None:
                    return 0;
                case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.WorstToBest:
                    return 1;
                case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// When after-BYO display is off, all its controls are hidden. When it is on, the Attribute
        /// position shows the replace-attribute combo and hides the label box; any other position
        /// does the reverse. The method reads the position combo's current SelectedIndex, so
        /// callers must set that index before calling it.
        /// </summary>
        private void RefreshCondDisplayAfterByoUI()
        {
            bool bInByo = chkCondDisplayAfterByo.Checked;
            lblCondDisplayAfterByoPosition.Visible = bInByo;
            cboCondDisplayAfterByoPosition.Visible = bInByo;

            var enumCondDisplayAfterByoPosition = CondDisplayComboIdxToAfterByoPosition(cboCondDisplayAfterByoPosition.SelectedIndex);

            if (enumCondDisplayAfterByoPosition == Modules.ConditionalTextPosition.Attribute)
            {
                lblCondDisplayReplaceAttribute.Visible = bInByo;
                cboCondDisplayReplaceAttribute.Visible = bInByo;
                lblCondDisplayAttributeLabel.Visible = false;
                ctlCondDisplayAttributeLabel.Visible = false;
            }
            else
            {
                lblCondDisplayReplaceAttribute.Visible = false;
                cboCondDisplayReplaceAttribute.Visible = false;
                lblCondDisplayAttributeLabel.Visible = bInByo;
                ctlCondDisplayAttributeLabel.Visible = bInByo;
            }
        }

        /// <summary>
        /// Shows or hides all ten in-BYO controls together, following the checkbox.
        /// </summary>
        private void RefreshCondDisplayInByoUI()
        {
            bool bInByo = chkCondDisplayInByo.Checked;
            lblCondDisplayByoPosition.Visible = bInByo;
            cboCondDisplayByoPosition.Visible = bInByo;
            lblCondDisplayByoWidth.Visible = bInByo;
            ctlCondDisplayByoWidth.Visible = bInByo;
            lblCondDisplayByoWidthPixels.Visible = bInByo;
            lblCondDisplayByoHeight.Visible = bInByo;
            ctlCondDisplayByoHeight.Visible = bInByo;
            lblCondDisplayByoHeightPixels.Visible = bInByo;
            lblCondDisplayByoDefaultText.Visible = bInByo;
            ctlCondDisplayByoDefaultText.Visible = bInByo;
        }

        /// <summary>
        /// Writes column COL_LEVEL_PRICE back into the price list of attribute
        /// m_lLevelPricesAttIdx. An index of -1 means no attribute's prices are loaded, so the
        /// method does nothing. The existing list is cleared and refilled rather than replaced, so
        /// anything else holding that list sees the new values.
        /// </summary>
        private void SaveLevelPricesGrid()
        {
            if (m_lLevelPricesAttIdx == -1)
            {
                return;
            }

            var levelPrices = (List<string>)m_colLevelPrices[m_lLevelPricesAttIdx];

            levelPrices.Clear();
            // One entry is written per row, in row order, so entry i stays the price of level i.
            // For example, " 12.5 " is stored as "12.5", and an empty cell is stored as "".
            for (int ii = 0; ii < dgvLevelPrices.RowCount; ii++)
            {
                if (dgvLevelPrices[COL_LEVEL_PRICE, ii].Value != null)
                {
                    string strPrice = dgvLevelPrices[COL_LEVEL_PRICE, ii].Value.ToString();
                    strPrice = strPrice.Trim();

                    levelPrices.Add(strPrice);
                }
                else
                {
                    levelPrices.Add("");
                }
            }
        }

        /// <summary>
        /// Copies the panel's controls back into the selected conditional display, then redraws its
        /// list row. It does nothing while UpdateCondDisplaySettings is filling the controls, which
        /// keeps half-loaded values from being saved, and it also does nothing unless exactly one
        /// row is selected. The selected row's index is used directly as the CondRelManager index.
        /// </summary>
        private void SaveCondDisplaySettings()
        {
            if (m_bRefreshingCondDisplay)
            {
                return;
            }

            var idxSelItems = lvCondDisplay.SelectedIndices;
            if (idxSelItems.Count == 1)
            {
                var oCondDisplay = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[idxSelItems[0]];

                oCondDisplay.DisplayInByo = chkCondDisplayInByo.Checked;

                oCondDisplay.DisplayInByoPosition = CondDisplayComboIdxToByoPosition(cboCondDisplayByoPosition.SelectedIndex);

                // A blank width or height is stored as -1. UpdateCondDisplaySettings turns any
                // negative value back into blank text, so the two stay symmetrical.
                if (ctlCondDisplayByoWidth.Text != "")
                {
                    oCondDisplay.ByoWidth = ctlCondDisplayByoWidth.TextAsLong;
                }
                else
                {
                    oCondDisplay.ByoWidth = -1;
                }

                if (ctlCondDisplayByoHeight.Text != "")
                {
                    oCondDisplay.ByoHeight = ctlCondDisplayByoHeight.TextAsLong;
                }
                else
                {
                    oCondDisplay.ByoHeight = -1;
                }

                oCondDisplay.ByoDefaultText = ctlCondDisplayByoDefaultText.Text;

                oCondDisplay.DisplayAfterByo = chkCondDisplayAfterByo.Checked;
                oCondDisplay.DisplayAfterByoPosition = CondDisplayComboIdxToAfterByoPosition(cboCondDisplayAfterByoPosition.SelectedIndex);
                oCondDisplay.ReplacedAttributeIdx = CondDisplayComboIdxToReplacedAttributeIdx(oCondDisplay);
                oCondDisplay.AttributeLabel = ctlCondDisplayAttributeLabel.Text;

                // update item in list
                UpdateCondDisplayInList(idxSelItems[0], oCondDisplay);
            }
        }

        /// <summary>
        /// Returns the first grid row whose List of Levels index is 1, meaning summed pricing, or
        /// -1 if no row has it.
        /// </summary>
        private int SelSummedPricingAttIdx()
        {
            for (int ii = 0; ii < dgvAttributes.RowCount; ii++)
            {
                if ((int)((DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.ListOfLevels, ii]).Value == 1)
                {
                    return ii;
                }
            }

            return -1;
        }

        /// <summary>
        /// Maps to the item order "None", "Low to High", "High to Low" of the Sequence Order combo.
        /// Any other value returns -1.
        /// </summary>
        private static int SequenceOrderToComboIdx(Modules.AcbcPurchaseIntentOrder enumOrder)
        {
            switch (enumOrder)
            {
                case Modules.AcbcPurchaseIntentOrder.None:
                    return 0;
                case Modules.AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                    return 1;
                case Modules.AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                    return 2;
                default:
                    return -1;
            }
        }

        private void UpdateAttributeSettingsAllRows()
        {
            for (int ii = 0; ii < dgvAttributes.RowCount; ii++)
            {
                UpdateAttributeSettingsForRow(ii);
            }
        }

        /// <summary>
        /// A row whose List of Levels index is below 2 (blank or summed pricing) has its other four
        /// combos reset to 0, made read-only and greyed. The summed-pricing row is the exception
        /// for the must-have cell, which mirrors chkUsePriceInUnacceptables and carries a tooltip.
        /// A row with a level list has those cells unlocked and white; their values are kept and
        /// the tooltip is cleared.
        /// </summary>
        private void UpdateAttributeSettingsForRow(int iRow)
        {
            var oComboCell =
                (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.ListOfLevels, iRow];

            if ((int)oComboCell.Value < 2)
            {
                // The index is saved here because oComboCell is reused below for other columns,
                // and the must-have branch still needs this value.
                int iCurValue = (int)oComboCell.Value;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.SequenceOrder, iRow];
                oComboCell.Value = 0;
                oComboCell.ReadOnly = true;
                oComboCell.Style.BackColor = SystemColors.ButtonFace;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.PreferenceOrder, iRow];
                oComboCell.Value = 0;
                oComboCell.ReadOnly = true;
                oComboCell.Style.BackColor = SystemColors.ButtonFace;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInByo, iRow];
                oComboCell.Value = 0;
                oComboCell.ReadOnly = true;
                oComboCell.Style.BackColor = SystemColors.ButtonFace;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, iRow];
                // For example, a summed-pricing row with the checkbox ticked gets
                // BooleanToYesNoOption(true). A blank row gets 0 and no tooltip.
                if (iCurValue == 1)
                {
                    oComboCell.Value = Modules.EYesNo.BooleanToYesNoOption(chkUsePriceInUnacceptables.Checked);
                    oComboCell.ToolTipText = SummedPriceCellTip;
                }
                else
                {
                    oComboCell.Value = 0;
                    oComboCell.ToolTipText = "";
                }
                oComboCell.ReadOnly = true;
                oComboCell.Style.BackColor = SystemColors.ButtonFace;
            }
            else
            {
                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.SequenceOrder, iRow];
                oComboCell.ReadOnly = false;
                oComboCell.Style.BackColor = SystemColors.Window;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.PreferenceOrder, iRow];
                oComboCell.ReadOnly = false;
                oComboCell.Style.BackColor = SystemColors.Window;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInByo, iRow];
                oComboCell.ReadOnly = false;
                oComboCell.Style.BackColor = SystemColors.Window;

                oComboCell = (DataGridViewIndexableComboBoxCell)dgvAttributes[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, iRow];
                oComboCell.ReadOnly = false;
                oComboCell.Style.BackColor = SystemColors.Window;
                oComboCell.ToolTipText = "";
            }
        }

        /// <summary>
        /// Looks up the selected list by the combo item's text. If it is found, the grid is sized
        /// to the list, the row numbers and labels are filled, and each combo column's cell
        /// template is refilled. If nothing is selected or no list has that name, the grid ends up
        /// empty and disabled.
        /// </summary>
        private void UpdateAttributesGrid()
        {
            bool bOK = false;

            if (m_oCurAttListComboItem != null)
            {
                var attributeList = ListManager.GetParentListByName(m_oCurAttListComboItem.ToString());

                if (attributeList != null)
                {
                    bOK = true;
                    dgvAttributes.Enabled = true;

                    // The row count equals the parent list's length, so row ii stands for
                    // attribute ii of that list.
                    dgvAttributes.RowCount = attributeList.Count;

                    // set the row number for each row
                    if (attributeList.Count > 0)
                    {
                        for (int ii = 0; ii < attributeList.Count; ii++)
                        {
                            dgvAttributes.Rows[ii].HeaderCell.Value = (ii + 1).ToString();

                            dgvAttributes[(int)AcbcAttributeColumn.Label, ii].Value = attributeList[ii].FriendlyLabelOrDisplayTextIfNone;
                        }

                        dgvAttributes.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;

                        // now use this row count for the rest of the combo boxes
                        //   list of levels combo
                        //     refresh list of levels combo to have any new combos (if user changes combo, it resets to first item in the list)
                        var oMyComboCell =
                            (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[(int)AcbcAttributeColumn.ListOfLevels].CellTemplate;
                        oMyComboCell.Items.Clear();

                        // The two fixed entries take indices 0 and 1, and the lists start at 2.
                        // For example, with lists "A" and "B", " " is 0, "<Summed Pricing
                        // Attribute>" is 1, "A" is 2 and "B" is 3. LoadAttributesTab's "+ 2" and
                        // the "< 2" test in UpdateAttributeSettingsForRow both depend on this.
                        var lstCombos = new List<string> { " ", "<Summed Pricing Attribute>" };
                        lstCombos.AddRange(m_oListsInComboOrder);
                        oMyComboCell.AddIndexableRange(lstCombos.ToArray());

                        oMyComboCell.MaxDropDownItems = ComboBoxMaxDrop;

                        //     sequence order combo
                        var oDgvSeqOrderCell =
                            (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[(int)AcbcAttributeColumn.SequenceOrder].CellTemplate;
                        oDgvSeqOrderCell.Items.Clear();
                        // Item order must match SequenceOrderToComboIdx.
                        oDgvSeqOrderCell.AddIndexableRange(new[] { "None", "Low to High", "High to Low" });

                        //     apriori preference order combo
                        var oDgvPrefOrderCell =
                            (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[(int)AcbcAttributeColumn.PreferenceOrder].CellTemplate;
                        oDgvPrefOrderCell.Items.Clear();
                        // Item order must match PreferenceOrderToComboIdx.
                        oDgvPrefOrderCell.AddIndexableRange(new[] { "None", "Worst to Best", "Best to Worst" });

                        //     include in byo combo
                        var oDgvIncludeInByoCell =
                            (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[(int)AcbcAttributeColumn.IncludeInByo].CellTemplate;
                        oDgvIncludeInByoCell.Items.Clear();
                        oDgvIncludeInByoCell.AddIndexableRange(new[] { "Yes", "No" });

                        //     include in must have / unacceptable combo
                        var oDgvIncludeInMustHaveUnacceptable =
                            (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables].CellTemplate;
                        oDgvIncludeInMustHaveUnacceptable.Items.Clear();
                        oDgvIncludeInMustHaveUnacceptable.AddIndexableRange(new[] { "Yes", "No" });

                        // after combo setup, update these combo box columns with widths and which combo item to highlight

                        //     init combo 1, attribute list
                        InitializeColumn(dgvAttributes, (int)AcbcAttributeColumn.ListOfLevels, 0);

                        //     init combo 2, sequence order
                        InitializeColumn(dgvAttributes, (int)AcbcAttributeColumn.SequenceOrder, SequenceOrderToComboIdx(Modules.AcbcPurchaseIntentOrder.None));

                        //     init combo 3, preference order
                        InitializeColumn(dgvAttributes, (int)AcbcAttributeColumn.PreferenceOrder, PreferenceOrderToComboIdx(BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None));

                        //     init combo 4, include in byo
                        InitializeColumn(dgvAttributes, (int)AcbcAttributeColumn.IncludeInByo, Modules.EYesNo.BooleanToYesNoOption(true));

                        //     init combo 5, include in must haves and unacceptables
                        InitializeColumn(dgvAttributes, (int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, Modules.EYesNo.BooleanToYesNoOption(true));
                    }

                    //  initialize caches and IDs for combo boxes so onChanged can be detected properly
                    UpdateCurMustHaveUnacceptablesComboNumAtts();
                }
            }

            if (!bOK)
            {
                dgvAttributes.RowCount = 0;
                dgvAttributes.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the list view from CondRelManager, so list row ii always stands for entry ii.
        /// If there is at least one entry, the first row is selected so the settings panel has
        /// something to show. The panel is then refreshed.
        /// </summary>
        private void UpdateCondDisplay()
        {
            lvCondDisplay.Items.Clear();

            for (int ii = 0; ii < Exercise.AttributeListManager.CondRelManager.Count; ii++)
            {
                InsertCondDisplayInList(ii, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[ii]);
            }

            if (lvCondDisplay.Items.Count > 0)
            {
                lvCondDisplay.Items[0].Selected = true;
            }

            UpdateCondDisplaySettings();
        }

        /// <summary>
        /// Rewrites an existing row in place with the same format InsertCondDisplayInList uses. It
        /// expects SubItems[1] to [3] to exist, which that method guarantees.
        /// </summary>
        private void UpdateCondDisplayInList(int lIdx, BRASATEC.ZaldeVia.Classes.ConditionalDisplayAcbc oCondDisplay)
        {
            StringBuilder strCombined = new StringBuilder("");

            var oItem = lvCondDisplay.Items[lIdx];

            oItem.Text = (lIdx + 1).ToString();

            for (int jj = 0; jj < oCondDisplay.CondRelTable.AttributeCount; jj++)
            {
                if (jj != 0)
                {
                    strCombined.Append(", ");
                }

                strCombined.Append((oCondDisplay.CondRelTable.GetAttributeIndex(jj) + 1).ToString());
            }

            oItem.SubItems[1].Text = strCombined.ToString();

            strCombined = new StringBuilder("");
            if (oCondDisplay.DisplayInByo)
            {
                strCombined = new StringBuilder(CondDisplayPositionToString(oCondDisplay.DisplayInByoPosition));
            }

            oItem.SubItems[2].Text = strCombined.ToString();

            strCombined = new StringBuilder("");
            if (oCondDisplay.DisplayAfterByo)
            {
                strCombined = new StringBuilder(CondDisplayPositionToString(oCondDisplay.DisplayAfterByoPosition));

                if (oCondDisplay.DisplayAfterByoPosition ==
                    Modules.ConditionalTextPosition.Attribute && oCondDisplay.ReplacedAttributeIdx >= 0)
                {
                    strCombined.Append(" " + (oCondDisplay.ReplacedAttributeIdx + 1));
                }
            }

            oItem.SubItems[3].Text = strCombined.ToString();
        }

        /// <summary>
        /// Shows and fills the settings panel only when exactly one row is selected; otherwise the
        /// panel is hidden. The refreshing flag stays set while controls are assigned, so
        /// SaveCondDisplaySettings returns at once during the fill.
        /// </summary>
        private void UpdateCondDisplaySettings()
        {
            m_bRefreshingCondDisplay = true;

            int iNumSelected = 0;
            int lItemIdx = -1;

            foreach (System.Windows.Forms.ListViewItem oItem in lvCondDisplay.Items)
            {
                if (oItem.Selected)
                {
                    iNumSelected += 1;
                    lItemIdx = oItem.Index;
                }
            }

            if (iNumSelected == 1)
            {
                fraCondDisplaySettings.Visible = true;
                var oCondDisplay = (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[lItemIdx];
                chkCondDisplayInByo.Checked = oCondDisplay.DisplayInByo;
                cboCondDisplayByoPosition.SelectedIndex = CondDisplayByoPositionToComboIdx(oCondDisplay.DisplayInByoPosition);

                // A negative width or height means "not set" and is shown as blank text.
                if (oCondDisplay.ByoWidth >= 0)
                {
                    ctlCondDisplayByoWidth.TextAsLong = oCondDisplay.ByoWidth;
                }
                else
                {
                    ctlCondDisplayByoWidth.Text = "";
                }

                if (oCondDisplay.ByoHeight >= 0)
                {
                    ctlCondDisplayByoHeight.TextAsLong = oCondDisplay.ByoHeight;
                }
                else
                {
                    ctlCondDisplayByoHeight.Text = "";
                }

                ctlCondDisplayByoDefaultText.Text = oCondDisplay.ByoDefaultText;

                // Visibility is refreshed only after the checkbox is set, because
                // RefreshCondDisplayInByoUI reads it.
                RefreshCondDisplayInByoUI();

                chkCondDisplayAfterByo.Checked = oCondDisplay.DisplayAfterByo;
                cboCondDisplayAfterByoPosition.SelectedIndex = CondDisplayAfterByoPositionToComboIdx(oCondDisplay.DisplayAfterByoPosition);
                cboCondDisplayReplaceAttribute.Items.Clear();

                // The replace-attribute combo lists the grid labels of the table's attributes, in
                // table order. Each attribute index is used as a grid row, so the grid must
                // already hold rows for those indices.
                for (int jj = 0; jj < oCondDisplay.CondRelTable.AttributeCount; jj++)
                {
                    cboCondDisplayReplaceAttribute.Items.Add(dgvAttributes[(int)AcbcAttributeColumn.Label, oCondDisplay.CondRelTable.GetAttributeIndex(jj)].Value);
                }

                // If no attribute is being replaced (-1), the first entry is selected. Otherwise
                // the entry chosen is the one FindAttPosition returns for the stored attribute
                // index.
                cboCondDisplayReplaceAttribute.SelectedIndex = oCondDisplay.ReplacedAttributeIdx > -1 ? oCondDisplay.CondRelTable.FindAttPosition(oCondDisplay.ReplacedAttributeIdx) : 0;

                ctlCondDisplayAttributeLabel.Text = oCondDisplay.AttributeLabel;

                RefreshCondDisplayAfterByoUI();
            }
            else
            {
                fraCondDisplaySettings.Visible = false;
            }

            m_bRefreshingCondDisplay = false;
        }

        /// <summary>
        /// Removes the alternative specific attributes that lie beyond the size of the given attribute list.
        /// </summary>
        /// <param name="listName">The name of the new attribute list.</param>
        private void UpdateAlternativeSpecificForNewAttributeList(string listName)
        {
            // If no list has this name, the count is 0.
            var count = ListManager.GetParentListByName(listName)?.Count ?? 0;
            Exercise.AlternativeSpecificManager.RemoveAttributeAndGreater(count);
        }

        /// <summary>
        /// Updates the number of levels for one attribute, or removes it if it no longer has a level list.
        /// </summary>
        /// <param name="attribute">The index of the attribute.</param>
        /// <param name="hadLevelList">If the attribute had a level list before.</param>
        /// <param name="hasLevelList">If the attribute has a level list now.</param>
        /// <param name="listName">The name of the list, or empty string if there is no level list.</param>
        private void UpdateAlternativeSpecificForNewLevelList(int attribute, bool hadLevelList, bool hasLevelList, string listName)
        {
            // Nothing happens unless the attribute had a level list before; gaining a list for the
            // first time changes nothing here. If it still has a list, its level count is reset to
            // that list's size. If it lost its list, the attribute is removed.
            if(hadLevelList)
            {
                if(hasLevelList)
                {
                    // If no list has this name, the count is 0.
                    var count = ListManager.GetParentListByName(listName)?.Count ?? 0;
                    Exercise.AlternativeSpecificManager
                        .SetLevelCount(attribute, count);
                }
                else
                {
                    Exercise.AlternativeSpecificManager.RemoveAttributes(new List<int> { attribute }, false);
                }
            }
        }

        /// <summary>
        /// Caches each row's Include In BYO combo index, in row order. Clearing first makes the
        /// cache's length equal the current row count.
        /// </summary>
        private void UpdateCurByoComboNumAtts()
        {
            m_oCurByoComboIdx.Clear();

            for (int ii = 0; ii < dgvAttributes.RowCount; ii++)
            {
                m_oCurByoComboIdx.Add((int)dgvAttributes[(int)AcbcAttributeColumn.IncludeInByo, ii].Value);
            }
        }

        /// <summary>
        /// Caches each row's must-have and unacceptables combo index, in row order, after clearing
        /// the old values.
        /// </summary>
        private void UpdateCurMustHaveUnacceptablesComboNumAtts()
        {
            m_oCurMustHaveUnacceptablesComboIdx.Clear();

            for (int ii = 0; ii < dgvAttributes.RowCount; ii++)
            {
                m_oCurMustHaveUnacceptablesComboIdx.Add((int)dgvAttributes[(int)AcbcAttributeColumn.IncludeInMustHavesUnacceptables, ii].Value);
            }
        }
    }
}
