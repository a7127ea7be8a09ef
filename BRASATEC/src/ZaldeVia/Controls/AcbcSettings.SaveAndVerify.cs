/*
 * Builds a new attribute list manager for the exercise from the attribute grid and the pricing
 * controls, checks the inputs on every settings tab, and handles several combo box and checkbox
 * changes. The attribute grid's type column drives most of it: value 0 is a placeholder, 1 is the
 * summed price attribute, and 2 or more picks level list index value minus 2, while the level
 * prices in m_colLevelPrices are read by the same row index. Verify checks the tabs in a fixed
 * order and stops at the first failure; in most cases it switches to the relevant tab, focuses the
 * control and returns false. VerifyLevelLists and VerifyPriceForTestDesign are narrower checks
 * that follow a similar pattern. The save methods do no checking of their own. The change handlers
 * save conditional display settings before refreshing the UI that depends on them.
 */
using Prism.Events;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcSettings : UserControl, Interfaces.IQuickPrint
    {
        /// <summary>
        /// saves the Attribute List Manger
        /// </summary>
        private void SaveAttributeListManager()
        {
            // Starts from the object returned by Clone on the exercise's current manager, so
            // properties this method never sets keep whatever that call gave them. The name and
            // attribute list are then emptied, so the grid alone decides which attributes the new
            // manager holds and in what order.
            var oAmNew     = this.Exercise.AttributeListManager.Clone();
            String sName = "";
            oAmNew.AttributeListName        = "";
            oAmNew.Attributes.Clear();
            // When no attribute list is selected, the name stays empty rather than null.
            if (m_oCurAttListComboItem != null)  
            {
                sName = m_oCurAttListComboItem.ToString();
                oAmNew.AttributeListName    = sName;
            }

            //collect information from the grids
            for (int i = 0; i < this.dgvAttributes.RowCount; i++)
            {
                // Each type cell holds the selected combo index as a boxed int, so the cast fails
                // if a row's type cell has no value yet.
                DataGridViewIndexableComboBoxCell oCell     = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, i];
                int          iCmbVal     = (int)oCell.Value;
                AcbcListAttribute    oAttribute;                
                // Type value 0 gives a placeholder row; it carries no level list, orders or
                // prices.
                if (iCmbVal == 0) // placeholder attribute
                {
                    oAttribute                  = new AcbcListAttribute();
                    oAttribute.AttributeType    = AcbcAttributeType.Placeholder;
                    oAmNew.Attributes.Add(oAttribute);
                }
                else if (iCmbVal == 1)               // summed price attribute
                {
                    // Type value 1 marks the summed price attribute; its pricing settings are read
                    // from the pricing tab further down, not from the grid row.
                    oAttribute                  = new AcbcListAttribute();
                    oAttribute.AttributeType    = AcbcAttributeType.SummedPrice;
                    oAmNew.Attributes.Add(oAttribute);
                }
                else // multi use attribute (acbc)
                {
                    //variable initialization
                    int iLevelListIdx           = iCmbVal - 2;
                    // Type values from 2 upward map to level lists after the offset is removed.
                    // For example, a type value of 5 gives level list index 3, which
                    // ComboIdxToLevelListName turns into a list name.
                    AcbcAttribute        oAcbcAttribute  = new AcbcAttribute();
                    oAcbcAttribute.LevelListName = ComboIdxToLevelListName(iLevelListIdx);

                    //sequence order
                    oCell                       = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_SEQUENCE_ORDER, i];
                    // The same oCell and iCmbVal variables are reused for each column of the row,
                    // so from here on iCmbVal no longer holds the attribute type.
                    iCmbVal                     = (int)oCell.Value;
                    // The sequence order combo index is turned into the enum value through
                    // ComboIdxToSequenceOrder, so the combo's item order and that mapping must
                    // stay in step.
                    oAcbcAttribute.SequenceOrder     = ComboIdxToSequenceOrder(iCmbVal);
                    
                    //preference order
                    oCell                       = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_PREFERENCE_ORDER, i];
                    iCmbVal                     = (int)oCell.Value;
                    // Verify rejects a preference order other than None when the sequence order is
                    // None, so such a pair should not reach this point through the normal save
                    // path.
                    oAcbcAttribute.PreferenceOrder   = ComboIdxToPreferenceOrder(iCmbVal);                    
                    
                    //include in byo
                    oCell                       = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_INCLUDE_IN_BYO, i];
                    iCmbVal                     = (int)oCell.Value;
                    // The yes/no combo index is converted to a bool by EYesNo, which is the
                    // reverse of the BooleanToYesNoOption call used in the unacceptables checkbox
                    // handler.
                    oAcbcAttribute.IncludeInByo     = EYesNo.YesNoOptionToBoolean(iCmbVal);

                    //Include in Must Haves and Unacceptables
                    oCell                       = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_INCLUDE_IN_UNACCEPTABLES, i];
                    iCmbVal                     = (int)oCell.Value;
                    // This flag also serves as the per-row switch for Must Haves; the summed price
                    // row has its own unacceptables setting on the pricing tab.
                    oAcbcAttribute.IncludeInMustHavesUnacceptables = EYesNo.YesNoOptionToBoolean(iCmbVal);

                    //level
                    // Level prices are looked up by grid row index, so m_colLevelPrices must hold
                    // one entry per attribute row in the same order.
                    oAcbcAttribute.LevelPrices       = (List<String>)this.m_colLevelPrices[i];

                    // Attributes are added in grid row order, so attribute index i in the new
                    // manager matches grid row i.
                    oAmNew.Attributes.Add(oAcbcAttribute);
                }
            }

            // Carries MissingLevelText over from the old manager by position. It reads the old
            // manager before the assignment at the end of this method replaces it, and it relies
            // on row i still being the same attribute after the edit.
            for (int i = 0; i < oAmNew.Attributes.Count; i++)
            {
                // When the grid has more rows than the old manager had attributes, the extra new
                // attributes keep the MissingLevelText they were created with.
                if (i >= this.Exercise.AttributeListManager.Attributes.Count)
                {
                    break;
                }
                BaseAttribute baOldAtt = this.Exercise.AttributeListManager.Attributes[i] as BaseAttribute;
                // Old entries that are not BaseAttribute are skipped, and their new counterparts
                // keep the default text.
                if (baOldAtt != null)
                {
                    (oAmNew.Attributes[i] as BaseAttribute).MissingLevelText = baOldAtt.MissingLevelText;
                }
            }

            //handle summed pricing
            if (oAmNew.Attributes.Any(a => a.AttributeType == AcbcAttributeType.SummedPrice))
            {
                // These summed pricing fields are written only when some row is the summed price
                // attribute; otherwise this method leaves SummedPricing as it came from Clone.
                oAmNew.SummedPricing.BasePrice          = this.ctlBasePrice.Text;
                oAmNew.SummedPricing.PriceVariationAbove= this.ctlPriceVariationAbove.Text;
                oAmNew.SummedPricing.PriceVariationBelow= this.ctlPriceVariationBelow.Text;
                oAmNew.SummedPricing.PriceRounding      = this.ctlPriceRounding.Text;
                oAmNew.SummedPricing.AddToRounded       = this.ctlAddToRounded.Text;
                oAmNew.SummedPricing.UsePriceInUnacceptables= chkUsePriceInUnacceptables.Checked;
                // The unacceptable begin and label are stored only while the checkbox is on; with
                // it off, the earlier values on the clone are left in place. TextAsLong is safe to
                // read here because Verify checks that field for a numeric value under the same
                // condition.
                if (oAmNew.SummedPricing.UsePriceInUnacceptables)
                {
                    oAmNew.SummedPricing.PriceUnacceptableBegin = this.ctlPriceUnacceptableBegin.TextAsLong;
                    oAmNew.SummedPricing.PriceUnacceptableLabel = this.ctlPriceUnacceptableLabel.Text;
                }
                oAmNew.SummedPricing.CurrencySymbol     = this.ctlCurrencySymbol.Text;
                // The currency position is stored as the enum that
                // ComboIdxToCurrencySymbolPosition maps from the combo's SelectedIndex.
                oAmNew.SummedPricing.CurrencySymbolPosition = ComboIdxToCurrencySymbolPosition(this.cboCurrencySymbolPosition.SelectedIndex);
                oAmNew.SummedPricing.ThousandsSeparator = this.ctlThousandsSeparator.Text;
                oAmNew.SummedPricing.ShowDecimals       = this.chkShowDecimals.Checked;
                // As with the unacceptables fields, the decimal separator and count are written
                // only when decimals are shown.
                if (oAmNew.SummedPricing.ShowDecimals)
                {
                    oAmNew.SummedPricing.DecimalSeparator   = this.ctlDecimalSeparator.Text;
                    oAmNew.SummedPricing.NumDecimals        = this.ctlNumDecimals.Text;
                }
            }

            // The prohibition manager is taken from the prohibitions control's own attribute
            // manager and assigned as it is.
            oAmNew.Prohibitions = this.ctlProhibitions.AttributeManager.ProhibitionManager;

            // The exercise's manager is replaced only after the new one is complete. Code that
            // later reads this.Exercise.AttributeListManager sees the new object.
            this.Exercise.AttributeListManager      = oAmNew;
        }

        /// <summary>
        /// Saves the settings on the Alternative Specific Rules tab.
        /// </summary>
        private void SaveAltSpecTab()
        {
            // The rules grid's DataContext is cast directly to the rules view model, so a
            // DataContext of another type would throw here; a null one just skips the save.
            var rulesViewModel = (BRASATEC.Desktop.Wpf.AltSpecRules.AltSpecRulesViewModel)this.altSpecRulesGrid.DataContext;
            // Rules are written back only when the view model reports changes. ToModel receives
            // the exercise's AttributeInfo so that it can build the model rules.
            if (rulesViewModel != null && rulesViewModel.IsDirty)
            {
                this.Exercise.AlternativeSpecificManager.Rules = rulesViewModel.ToModel(this.Exercise.AttributeInfo);
            }
        }

        /// <summary>
        /// Verifies the values entered on the page.
        /// </summary>
        /// <returns></returns>
        public bool Verify()
        {
            //if the vfy was succesful then save state and exit otherwise just exit.
            tabSettings_SelectedIndexChanged(tabSettings, EventArgs.Empty);

            // Must come before anything that calls SelectedItem.ToString(), because with no
            // selection SelectedItem is null.
            if (cboAttributeList.ComboBox.SelectedIndex == -1)
            {
                MessageBox.Show("Please choose a List of Attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cboAttributeList.ComboBox.Focus();
                return false;
            }

            //check to see that at least one attribute list level is assigned as the summed pricing attribute
            bool bSummedPricingLevelAssigned    = false;
            // Looks up the selected list by name. A constructed list is swapped for its parent
            // list, and bIsConstructed records this for the BYO check below.
            Interfaces.IQList oList  = ListManager.GetListByName(cboAttributeList.ComboBox.SelectedItem.ToString());            
            bool bIsConstructed = false;
            if (oList.ListType == QListType.Constructed)
            {
                bIsConstructed = true;
                oList           = ListManager.GetParentListByName(oList.Name);
            }

            //check to see that any attribute that involves price adjust is included in the byo
            bool bOneAttInByo = false;
            // In one pass over the grid, this loop enforces a single summed price row, records
            // whether any row will actually be asked in the BYO, and checks each level-list row's
            // order settings.
            for (int iCurAttribute = 0; iCurAttribute < this.dgvAttributes.RowCount; iCurAttribute++)
            {
                DataGridViewIndexableComboBoxCell oCell     = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, iCurAttribute];
                int           iCmbVal                       = (int)oCell.Value;
                // The first row of type 1 sets the flag; any second one fails at that row.
                if (iCmbVal == 1)
                {
                    //can only have one level per list assigned as the summed pricing attribute
                    if (bSummedPricingLevelAssigned)
                    {
                        // Shows the Attributes tab and puts the grid's current cell on the
                        // offending type cell before the warning, so the user lands on the second
                        // summed price row.
                        this.tabSettings.SelectTab(AttributesTabIdx);
                        this.dgvAttributes.CurrentCell = this.dgvAttributes[COL_ATTRIBUTE_TYPE, iCurAttribute];
                        this.dgvAttributes.Focus();
                        MessageBox.Show("Only one attribute may be marked as a \"Summed Pricing Attribute\".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    else
                    {
                        bSummedPricingLevelAssigned = true;
                    }
                }
                else
                {
                    // iCmbVal still holds the attribute type in this branch; the BYO cell is read
                    // inline, so the type check below stays valid.
                    oCell                               = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_INCLUDE_IN_BYO, iCurAttribute];
                    bool bIncludeInByo                  = EYesNo.YesNoOptionToBoolean((int)oCell.Value);
                    // A placeholder row (type 0) counts toward the BYO only when the list is not
                    // constructed. For example, with a constructed list, a placeholder row set to
                    // Yes does not set bOneAttInByo, but a level-list row set to Yes does.
                    if (bIncludeInByo == true && (iCmbVal != 0 || bIsConstructed == false))
                    //if attribute is actually asked in the byo
                    {              
                        // This flag later decides whether the price adjustment check runs and
                        // whether the BYO may be included in the tournament.
                        bOneAttInByo = true;
                    }
                }

                //verify the sequence order / preference order combination
                int iVal = iCmbVal - 2;
                // Only level-list rows reach this check; for placeholder and summed price rows
                // iVal is -2 or -1.
                if (iVal >= 0)
                {
                    oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_SEQUENCE_ORDER, iCurAttribute];
                    iCmbVal = (int)oCell.Value;
                    AcbcPurchaseIntentOrder eSequenceOrder = ComboIdxToSequenceOrder(iCmbVal);

                    oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_PREFERENCE_ORDER, iCurAttribute];
                    iCmbVal = (int)oCell.Value;
                    BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder ePreferenceOrder = ComboIdxToPreferenceOrder(iCmbVal);

                    // A preference order needs a sequence order. For example, a row with
                    // preference order set and sequence order None fails here and puts the grid's
                    // current cell on its sequence order cell.
                    if (ePreferenceOrder != BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None && eSequenceOrder == AcbcPurchaseIntentOrder.None)
                    {
                        this.tabSettings.SelectTab(AttributesTabIdx);
                        this.dgvAttributes.CurrentCell = this.dgvAttributes[COL_SEQUENCE_ORDER, iCurAttribute];
                        this.dgvAttributes.Focus();
                        // iVal is the level list index worked out from the type value before
                        // iCmbVal was reused, so the message names the right list.
                        string levelListName = ComboIdxToLevelListName(iVal);
                        MessageBox.Show("Level List '" + levelListName + "': Preference Order cannot be specified when the Sequence Order is set to 'None'.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }

            //verify the Price Adjustments tab -- verify this first because of settings on byo -- data verfication
            if (this.SelSummedPricingAttIdx() > -1)
            {
                //validate pricing tab for non-blank errors and non numeric price variations
                if (ctlBasePrice.Verify(lblBasePrice.Text) == false)
                {
                    // The pricing tab is checked only when a summed price row exists. Each field's
                    // Verify gets the label or caption to use, this method shows no message box of
                    // its own for these fields, and each failure switches to the pricing tab and
                    // focuses the field.
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlBasePrice.Focus();
                    return false;
                }
                if (ctlPriceVariationAbove.Verify("Price Variation Above") == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlPriceVariationAbove.Focus();
                    return false;
                }
                if (ctlPriceVariationBelow.Verify("Price Variation Below") == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlPriceVariationBelow.Focus();
                    return false;
                }
                if (ctlPriceRounding.Verify(lblPriceRounding.Text) == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlPriceRounding.Focus();
                    return false;
                }
                if (ctlAddToRounded.Verify("Add To Rounded Price") == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlAddToRounded.Focus();
                    return false;
                }
                if (chkUsePriceInUnacceptables.Checked == true)
                {
                    // The unacceptable begin must be numeric because the save reads it through
                    // TextAsLong, while the label only needs to pass the general check.
                    if (ctlPriceUnacceptableBegin.VerifyIsNumeric(lblPriceUnacceptableBegin.Text) == false)
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        ctlPriceUnacceptableBegin.Focus();
                        return false;
                    }
                    if (ctlPriceUnacceptableLabel.Verify(lblPriceUnacceptableLabel.Text) == false)
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        ctlPriceUnacceptableLabel.Focus();
                        return false;
                    }
                }
                if (ctlCurrencySymbol.Verify(lblCurrencySymbol.Text) == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlCurrencySymbol.Focus();
                    return false;
                }
                if (ctlThousandsSeparator.Verify(lblThousandsSeparator.Text) == false)
                {
                    this.tabSettings.SelectTab(PricingTabIdx);
                    ctlThousandsSeparator.Focus();
                    return false;
                }
                if (chkShowDecimals.Checked == true)
                {
                    if (ctlDecimalSeparator.Verify(lblDecimalSeparator.Text) == false)
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        ctlDecimalSeparator.Focus();
                        return false;
                    }
                    // The number of decimals is limited to the range 0 to 10 passed here, and only
                    // while decimals are shown.
                    if (ctlNumDecimals.VerifyBetween(lblNumDecimals.Text, 0, 10) == false)
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        ctlNumDecimals.Focus();
                        return false;
                    }
                }                

                //validate for non-blank errors and non numeric price
                for (int i = 0; i < this.dgvAttributes.RowCount; i++)
                {
                    // Checks each level price of each level-list row. Empty entries are skipped,
                    // and the validator allows decimals, negative values and script text, so only
                    // other malformed values fail.
                    DataGridViewIndexableComboBoxCell oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, i];
                    int iCmbVal = (int)oCell.Value;
                    int iVal    = iCmbVal - 2;
                    if (iVal >= 0)
                    {
                        NumericValidator oValidator = new NumericValidator();
                        oValidator.AllowEmpty       = true;
                        oValidator.AllowDecimal     = true;
                        oValidator.AllowNegative    = true;
                        oValidator.AllowScript      = true;
                        List<String> sLevelPrices   = (List<String>)m_colLevelPrices[i];
                        for (var j = 0; j < sLevelPrices.Count; j++)
                        {
                            if (sLevelPrices[j] != "")
                            {
                                // Positions are reported one-based; for example, row index 1 and
                                // level index 2 give "Attribute 2 Level 3".
                                oValidator.Description  = "Attribute " + (i + 1) + " Level " + (j + 1);                            
                                oValidator.Text         = sLevelPrices[j];
                                if (oValidator.Verify() == false)
                                {
                                    this.tabSettings.SelectTab(PricingTabIdx);
                                    // Setting the level prices combo to the row index shows that
                                    // attribute's prices (its change handler reloads the grid
                                    // unless that attribute is already loaded), and then the
                                    // failing cell is selected.
                                    this.cboLevelPrices.SelectedIndex   = i;
                                    this.dgvLevelPrices.CurrentCell     = this.dgvLevelPrices[COL_LEVEL_PRICE, j];
                                    this.dgvLevelPrices.Focus();
                                    MessageBox.Show(oValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return false;
                                }
                            }
                        }
                    }
                }

                //the reason the below verification exists is because if the price adjustments tab has a list associated
                //with the settings assigned to the byo, then the byo price adjustments will not be applied causing the
                //byo price adjustments to not show up.
                //check to see if a price adjustment exists that has an attribute involved that is set to not be asked in the byo
                if (bOneAttInByo == true)
                {
                    // Runs only when some attribute is asked in the BYO. It reads the price
                    // adjustments from the exercise's current manager rather than from the grid,
                    // and rejects any level-list row set to not be in the BYO that an adjustment
                    // uses.
                    for (int i = 0; i < this.dgvAttributes.RowCount; i++)
                    {
                        DataGridViewIndexableComboBoxCell oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, i];
                        int iCmbVal = (int)oCell.Value;
                        int iVal    = iCmbVal - 2;
                        if (iVal >= 0)
                        {
                            oCell           = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_INCLUDE_IN_BYO, i];
                            iCmbVal         = (int)oCell.Value;
                            bool bIncl      = EYesNo.YesNoOptionToBoolean(iCmbVal);
                            if (bIncl == false && Exercise.AttributeListManager.PriceAdjustments.UsesAtt(i))
                            {
                                this.tabSettings.SelectTab(PricingTabIdx);
                                this.cmdPriceAdjustments.Focus();
                                MessageBox.Show("Attribute " + (i + 1) + " cannot be involved in Price Adjustments because Include in BYO is set to 'No' for that attribute.  Please remove the price adjustments involving the attribute.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                }
            }

            //next validate prohibitions
            if (this.ctlProhibitions.Verify(false) == false)
            {
                // Prohibitions are checked through the control's own Verify with false passed in;
                // a failure shows that tab and focuses the control.
                this.tabSettings.SelectTab(ProhibitionsTabIdx);
                this.ctlProhibitions.Focus();
                return false;
            }
            
            //verify the exit checkboxes combination
            if (this.txtNumScreeners.VerifyBetween(lblNumScreeners.Text, 0, 500) == false)
            {
                // The screener count must pass its range check of 0 to 500 before TextAsLong is
                // read and stored as an int for the checks below.
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumScreeners.Focus();
                return false;
            }
            int lNumScreeners       = (int)this.txtNumScreeners.TextAsLong;
            if (this.txtNumConceptsPerScreeningTask.VerifyBetween(lblNumConceptsPerScreeningTask.Text, 0, 12) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumConceptsPerScreeningTask.Focus();
                return false;
            }
            // The concepts per screening task value, checked for the range 0 to 12, is kept for
            // the tournament limit below.
            int iNumConceptsPerScreeningTask= (int)this.txtNumConceptsPerScreeningTask.TextAsLong;

            //verify the attribute varying checkboxes combination
            if (this.txtMinAttsToVary.VerifyBetween(lblMinAttsToVary.Text, 0, 100) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtMinAttsToVary.Focus();
                return false;
            }
            // The lower bound for the maximum is the entered minimum, but never below 1. For
            // example, a minimum of 0 still requires a maximum of at least 1, and a minimum of 3
            // requires a maximum of 3 to 100.
            int iMinAttsToVar       = (int)Math.Max(this.txtMinAttsToVary.TextAsLong, 1);
            if (this.txtMaxAttsToVary.VerifyBetween(lblMaxAttsToVary.Text, iMinAttsToVar, 100) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtMaxAttsToVary.Focus();
                return false;
            }

            //verify the Unacceptables Variations checkboxes combination
            if (this.txtNumUnacceptables.VerifyBetween(lblNumUnacceptables.Text, 0, 500) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumUnacceptables.Focus();
                return false;
            }
            // With no screeners there are no screening tasks, so the number of unacceptables
            // questions has to be 0.
            if (lNumScreeners == 0)
            {
                if (this.txtNumUnacceptables.TextAsLong != 0)
                {
                    this.tabSettings.SelectTab(DesignTabIdx);
                    this.txtNumUnacceptables.Focus();
                    MessageBox.Show("The value for \"" + lblNumUnacceptables.Text + "\" must be 0 when \"" + lblNumScreeners.Text + "\" is 0.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            //verify the Must Haves Variations checkboxes combination
            if (this.txtNumMustHaves.VerifyBetween(lblNumMustHaves.Text, 0, 500) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumMustHaves.Focus();
                return false;
            }
            // Same rule for must haves: a nonzero count is rejected when the screener count is 0.
            if (lNumScreeners == 0)
            {
                if (this.txtNumMustHaves.TextAsLong != 0)
                {
                    this.tabSettings.SelectTab(DesignTabIdx);
                    this.txtNumMustHaves.Focus();
                    MessageBox.Show("The value for \"" + lblNumMustHaves.Text + "\" must be 0 when \"" + lblNumScreeners.Text + "\" is 0.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            //verify the Tournament checkboxes combination
            if (this.txtNumConceptsPerChoiceTask.VerifyBetween(lblNumConceptsPerChoiceTask.Text, 2, 3) == false)
            {
                // Concepts per choice task is limited to the range 2 to 3 passed in, and the value
                // becomes the lower bound for the tournament size check below.
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumConceptsPerChoiceTask.Focus();
                return false;
            }
            int iConceptPerTournament = (int)this.txtNumConceptsPerChoiceTask.TextAsLong;
            // A separate validator is used for the max products field so that two checks with
            // different bounds can run on the same text.
            NumericValidator oValUpToTournament = new NumericValidator();
            oValUpToTournament.Text = this.txtMaxProdsIntoChoiceSets.Text;
            //max prods into tournament <= (#concepts per screening task) * (# screeners)
            int iMaxProdsIntoTournymtConstraint = 0;
            // The cap is the number of concepts the screeners produce. For example, 6 screeners
            // with 4 concepts each allow at most 24 products; if either value is 0, the cap falls
            // back to 500.
            if (lNumScreeners == 0 || iNumConceptsPerScreeningTask == 0)
                iMaxProdsIntoTournymtConstraint = 500;
            else
                iMaxProdsIntoTournymtConstraint = iNumConceptsPerScreeningTask * lNumScreeners;
            if (oValUpToTournament.VerifyLessThanOrEqual(iMaxProdsIntoTournymtConstraint) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtMaxProdsIntoChoiceSets.Focus();
                MessageBox.Show("The value for \"" + lblMaxProdsIntoChoiceSets.Text + "\" must be less than or equal to " + iMaxProdsIntoTournymtConstraint + " (\"" + lblNumScreeners.Text + "\" times \"" + lblNumConceptsPerChoiceTask.Text + "\").", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Requires 0 or a value from the concepts per choice task up to 500. For example, with
            // 3 concepts per choice task, 0 and 3 to 500 pass, while 2 fails.
            if (oValUpToTournament.VerifyZeroOrBetween(iConceptPerTournament, 500) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtMaxProdsIntoChoiceSets.Focus();
                MessageBox.Show(oValUpToTournament.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            int iMaxProdsIntoTourny = (int)this.txtMaxProdsIntoChoiceSets.TextAsLong;
            // The calibration count must be 0 or fall in the range 4 to 10.
            if (this.txtNumCalibs.VerifyZeroOrBetween(lblNumCalibs.Text, 4, 10) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumCalibs.Focus();
                return false;
            }
            // With no products going into the tournament, the calibration count must also be 0.
            // This failure focuses the field but does not switch tabs.
            if (iMaxProdsIntoTourny == 0)
            {
                if (this.txtNumCalibs.TextAsLong != 0)
                {
                    this.txtNumCalibs.Focus();
                    MessageBox.Show("The value for \"" + lblNumCalibs.Text + "\" must be 0 when \"" + lblMaxProdsIntoChoiceSets.Text + "\" is 0.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // The number of test respondents needs only to be zero or more.
            if (this.txtNumResps.VerifyGreaterThanOrEqual(lblNumTestResps.Text, 0) == false)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.txtNumResps.Focus();
                return false;
            }
            // The BYO can be included in the tournament only when at least one row is actually
            // asked in the BYO, as worked out in the attribute loop above.
            if (cboAttributeList.ComboBox.SelectedIndex != -1 && bOneAttInByo == false && this.chkIncludeBYOTournament.Checked == true)
            {
                this.tabSettings.SelectTab(DesignTabIdx);
                this.chkIncludeBYOTournament.Focus();
                MessageBox.Show("The BYO cannot be included in the tournament if no BYO question has been asked.  Either specify that the BYO should not be included in the tournament or go to the Attributes tab to specify that at least one attribute should be included in the BYO question.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            
            //if there are displays right after byo attribute and two or more replace that attribute the 
            //system must verify that only on displays of that type is allowed
            for (int i = 0; i < this.Exercise.AttributeListManager.CondRelManager.Count; i++)
            {
                // Compares each pair of conditional displays (i, j with j after i) that appear
                // after the BYO at the attribute position, and rejects two that replace the same
                // attribute index. Each entry is cast to ConditionalDisplayAcbc.
                ConditionalDisplayAcbc condDisplay                  = (ConditionalDisplayAcbc)this.Exercise.AttributeListManager.CondRelManager[i];
                if (condDisplay.DisplayAfterByo && condDisplay.DisplayAfterByoPosition == ConditionalTextPosition.Attribute)
                {
                    int iAttBeingReplaced                   = condDisplay.ReplacedAttributeIdx;
                    for (int j = i + 1; j < this.Exercise.AttributeListManager.CondRelManager.Count; j++)
                    {
                        ConditionalDisplayAcbc laterCondDisplay          = (ConditionalDisplayAcbc)this.Exercise.AttributeListManager.CondRelManager[j];
                        if (laterCondDisplay.DisplayAfterByo && laterCondDisplay.DisplayAfterByoPosition == ConditionalTextPosition.Attribute)
                        {
                            int laterAttBeingReplaced      = laterCondDisplay.ReplacedAttributeIdx;
                            if (iAttBeingReplaced == laterAttBeingReplaced)
                            {
                                this.tabSettings.SelectTab(CondDisplayTabIdx);
                                this.lvCondDisplay.SelectedItems.Clear();
                                // List view items are selected by the same indexes as the
                                // conditional display manager, so both displays are highlighted
                                // before UpdateCondDisplaySettings runs.
                                this.lvCondDisplay.Items[i].Selected    = true;
                                this.lvCondDisplay.Items[j].Selected    = true;
                                this.UpdateCondDisplaySettings();
                                this.lvCondDisplay.Focus();
                                // Indexes are shown one-based. For example, displays at indexes 0
                                // and 2 that both replace attribute index 1 are reported as #1 and
                                // #3 replacing Attribute #2.
                                MessageBox.Show("Conditional Display #" + (i + 1) + " and #" + (j + 1) + " are both set to replace the text of " +
                                                  "Attribute #" + (iAttBeingReplaced + 1) + ".  The replaced attributes must be unique.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                }
            }

            //every attribute that is not visible after the byo must be involved in a conditional display after the byo,
            //and that display must not replace the attribute's text
            var condRelManager = this.Exercise.AttributeListManager.CondRelManager;
            // Each attribute marked invisible must be contained in at least one after-BYO
            // conditional display, and no display that contains it after the BYO may replace its
            // text.
            foreach (int attIdx in condRelManager.InvisibleAttributes)
            {
                bool bInvolved = false;
                for (int iDisplay = 0; iDisplay < condRelManager.Count; iDisplay++)
                {
                    ConditionalDisplayAcbc condDisplay = (ConditionalDisplayAcbc)condRelManager[iDisplay];
                    if (condDisplay.DisplayAfterByo && condDisplay.GetContainsAttribute(attIdx))
                    {
                        bInvolved = true;
                        // The first display found that replaces the invisible attribute ends the
                        // check, even if other displays also contain it.
                        if (condDisplay.IsAttributeBeingReplaced(attIdx))
                        {
                            this.tabSettings.SelectTab(CondDisplayTabIdx);
                            this.cmdCondDisplayAttVisibility.Focus();
                            MessageBox.Show(string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.  " +
                                "The text of this attribute will be replaced by Conditional Display {1}.  Replaced attributes must be visible.  " +
                                "Please change the Attribute Visibility for Attribute {0}.", attIdx + 1, iDisplay + 1), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }

                // Reached only when no after-BYO display contains the attribute at all.
                if (!bInvolved)
                {
                    this.tabSettings.SelectTab(CondDisplayTabIdx);
                    this.cmdCondDisplayAttVisibility.Focus();
                    MessageBox.Show(string.Format("The Attribute Visibility settings indicate Attribute {0} is not visible.  " +
                        "However, this attribute is not involved in a conditional display after the BYO.  " +
                        "Please change the Attribute Visibility for Attribute {0}.", attIdx + 1),
                        "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // Reached only after every check above has passed.
            return true;
        }

        /// <summary>
        /// Confirms that every row other than the summed price row has a level list (type value 2
        /// or more). The one exception is a constructed list whose parent list item at the same
        /// index is exclusive. Grid rows are assumed to line up with the parent list items by
        /// index.
        /// </summary>
        private bool VerifyLevelLists()
        {
            bool retVal                         = true;
            Interfaces.IQList oList              = ListManager.GetListByName(cboAttributeList.ComboBox.SelectedItem.ToString());
            bool bIsConstructed                 = false;
            // Like Verify, a constructed list is replaced by its parent, and the cast to
            // PredefinedList below is applied to that parent.
            if (oList.ListType == QListType.Constructed)
            {
                bIsConstructed                  = true;
                oList                           = ListManager.GetParentListByName(oList.Name);
            }
            // The loop stops at the first failing row because retVal is part of its condition.
            for (int i = 0; i < this.dgvAttributes.RowCount && retVal; i++)
            {
                DataGridViewIndexableComboBoxCell oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, i];
                int iCmbVal                             = (int)oCell.Value;
                if (iCmbVal != 1)
                {
                    if (bIsConstructed == false || (bIsConstructed == true && ((PredefinedList)oList)[i].IsExclusive == false))
                    {
                        // For example, a placeholder row (type 0) in a plain list fails, but in a
                        // constructed list it passes when the parent item at that index is
                        // exclusive.
                        retVal                  &= (iCmbVal - 2 >= 0);
                    }
                }
            }

            if (retVal == false)
            {
                // On failure it switches to the Attributes tab through SelectedIndex and shows one
                // general message, without pointing at a particular row.
                this.tabSettings.SelectedIndex  = AttributesTabIdx;
                MessageBox.Show("All levels must have a selected list or be assigned as the summed price.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return retVal;
        }

        //scripting is not allowed with test design - check these values before launching the designer
        private bool VerifyPriceForTestDesign()
        {
            // Does nothing when there is no summed price row. Otherwise it rejects script in the
            // pricing fields, in the level prices of rows asked in the BYO, and in the price
            // adjustments.
            if (this.SelSummedPricingAttIdx() > -1)
            {
                // Each pricing text box is paired with the name used in its message. The optional
                // fields are added only when their checkbox is on, which follows the same
                // conditions as in Verify.
                var validators = new List<KeyValuePair<ScriptTextBox, string>> { new KeyValuePair<ScriptTextBox, string>(this.ctlBasePrice, this.lblBasePrice.Text),
                                                                                new KeyValuePair<ScriptTextBox, string>(this.ctlPriceVariationAbove, "Price Variation Above"),
                                                                                new KeyValuePair<ScriptTextBox, string>(this.ctlPriceVariationBelow, "Price Variation Below"),
                                                                                new KeyValuePair<ScriptTextBox, string>(this.ctlPriceRounding, this.lblPriceRounding.Text),
                                                                                new KeyValuePair<ScriptTextBox, string>(this.ctlAddToRounded, "Add To Rounded Price")
                                                                                };
                if (this.chkUsePriceInUnacceptables.Checked == true)
                {
                    validators.Add(new KeyValuePair<ScriptTextBox, string>(this.ctlPriceUnacceptableLabel, this.lblPriceUnacceptableLabel.Text));
                }
                validators.Add(new KeyValuePair<ScriptTextBox, string>(this.ctlCurrencySymbol, this.lblCurrencySymbol.Text));
                validators.Add(new KeyValuePair<ScriptTextBox, string>(this.ctlThousandsSeparator, this.lblThousandsSeparator.Text));
                if (this.chkShowDecimals.Checked == true)
                {
                    validators.Add(new KeyValuePair<ScriptTextBox, string>(this.ctlDecimalSeparator, this.lblDecimalSeparator.Text));
                    validators.Add(new KeyValuePair<ScriptTextBox, string>(this.ctlNumDecimals, this.lblNumDecimals.Text));
                }

                foreach (var oValidator in validators)
                {
                    // The first field that contains script stops the check; the tab is shown and
                    // the message appears before the field gets focus.
                    if (oValidator.Key.IsScript())
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        MessageBox.Show(oValidator.Value + " is not allowed to contain Valletec Script for Test Design.  A fixed value must be entered in order to use Test Design.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        oValidator.Key.Focus();
                        return false;
                    }
                }

                //validate for non-blank errors and non numeric price
                for (int i = 0; i < this.dgvAttributes.RowCount; i++)
                {
                    DataGridViewIndexableComboBoxCell oCell = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_ATTRIBUTE_TYPE, i];
                    int iCmbVal                             = (int)oCell.Value;
                    int iVal                                = iCmbVal - 2;
                    if (iVal >= 0)
                    {
                        // Only non-empty prices of level-list rows are checked, and only when the
                        // row is included in the BYO; prices of rows left out of the BYO may still
                        // hold script.
                        List<String> sLevelPrices           = (List<String>)m_colLevelPrices[i];
                        for (var j = 0; j < sLevelPrices.Count; j++)
                        {
                            if (sLevelPrices[j] != "")
                            {
                                oCell                       = (DataGridViewIndexableComboBoxCell)this.dgvAttributes[COL_INCLUDE_IN_BYO, i];
                                iCmbVal                     = (int)oCell.Value;
                                bool bIncl                  = EYesNo.YesNoOptionToBoolean(iCmbVal);
                                if (bIncl == true)
                                {
                                    if (ScriptMethods.IsTaggedScript(sLevelPrices[j]))
                                    {
                                        this.tabSettings.SelectTab(PricingTabIdx);
                                        // Selects the attribute's prices in the combo, then the
                                        // failing level's cell, and scrolls that row to the top of
                                        // the grid.
                                        this.cboLevelPrices.SelectedIndex = i;
                                        this.dgvLevelPrices.CurrentCell = this.dgvLevelPrices[COL_LEVEL_PRICE, j];
                                        this.dgvLevelPrices.FirstDisplayedScrollingRowIndex = j;
                                        MessageBox.Show("Attribute " + (i + 1) + " Level " + (j + 1) + " is not allowed to " +
                                                            "contain Valletec Script for Test Design.  A fixed value must be entered in " +
                                                            "order to use Test Design.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }

                // Price adjustments are read from the exercise's current manager, and each one's
                // Price text is checked for tagged script.
                for (int i = 0; i < this.Exercise.AttributeListManager.PriceAdjustments.Count; i++)
                {
                    if (ScriptMethods.IsTaggedScript(this.Exercise.AttributeListManager.PriceAdjustments[i].Price))
                    {
                        this.tabSettings.SelectTab(PricingTabIdx);
                        MessageBox.Show("Price adjustment " + (i + 1) + " is not allowed to contain Valletec Script for " +
                                                "Test Design.  A fixed value must be entered in order to use Test Design.",
                                                "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            return true;
        }

        private void cboLevelPrices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means no attribute's prices are loaded yet. When the combo already
            // shows the loaded attribute, reloading is skipped, so setting the same index from
            // code causes no reload.
            if (this.m_lLevelPricesAttIdx != -1 && this.cboLevelPrices.SelectedIndex == this.m_lLevelPricesAttIdx)
                return;
            ChangeLevelPrices();
        }

        private void cboAttributeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // if the two are equal, that means the user did not select anything new in the combo box.
            // This is important to the functionality of the tab because the SelectedItem can return null
            // and calling ToString on a null reference is bad.
            if (this.m_oCurAttListComboItem != null && this.m_oCurAttListComboItem == this.cboAttributeList.ComboBox.SelectedItem)
                return;
            // Runs only when the selected item differs from the one stored in
            // m_oCurAttListComboItem, or when nothing is stored yet.
            ChangeAttributeList();
        }

        private void cboCondDisplayAfterByoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saves before refreshing, so the refreshed after-BYO UI is built from the newly
            // chosen position.
            this.SaveCondDisplaySettings();
            RefreshCondDisplayAfterByoUI();
        }

        private void cboCondDisplayByoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same order for the in-BYO position: the change is saved first and the in-BYO UI is
            // refreshed from it.
            this.SaveCondDisplaySettings();
            RefreshCondDisplayInByoUI();
        }

        private void cboCondDisplayReplaceAttribute_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new replaced attribute only needs saving; no other controls depend on it here.
            this.SaveCondDisplaySettings();
        }

        private void chkCondDisplayAfterByo_CheckStateChanged(object sender, EventArgs e)
        {
            // While m_bRefreshingCondDisplay is set, checkbox changes are ignored, so changes made
            // during a refresh are not saved again and do not start another refresh.
            if (m_bRefreshingCondDisplay)
            {
                return;
            }

            this.SaveCondDisplaySettings();
            RefreshCondDisplayAfterByoUI();
        }

        private void chkCondDisplayInByo_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_bRefreshingCondDisplay)
            {
                return;
            }

            // Saves the in-BYO setting and then refreshes the in-BYO UI from it, following the
            // same order as the position handlers.
            this.SaveCondDisplaySettings();
            RefreshCondDisplayInByoUI();
        }

        private void chkUsePriceInUnacceptables_CheckStateChanged(object sender, EventArgs e)
        {
            // Turns the unacceptables price controls on or off, then copies the checkbox into the
            // summed price row's unacceptables cell, so the grid and the checkbox agree when
            // SaveAttributeListManager reads both.
            this.EnablePriceInUnacceptables(chkUsePriceInUnacceptables.Checked);

            int iRow = this.SelSummedPricingAttIdx();
            // When no summed price row exists (index -1), only the controls are toggled.
            if (iRow != -1)
                this.dgvAttributes[COL_INCLUDE_IN_UNACCEPTABLES, iRow].Value = EYesNo.BooleanToYesNoOption(this.chkUsePriceInUnacceptables.Checked);
        }

        private void chkShowDecimals_CheckStateChanged(object sender, EventArgs e)
        {
            // Only turns the decimal controls on or off; the save and the checks read this
            // checkbox to decide whether those fields are used.
            this.EnableShowDecimals(chkShowDecimals.Checked);
        }
    }
}
