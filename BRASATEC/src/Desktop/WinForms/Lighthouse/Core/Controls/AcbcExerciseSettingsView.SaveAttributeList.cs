/*
 * Rebuilds the exercise's attribute list manager from the attributes grid and the summed-pricing
 * controls, then replaces Exercise.AttributeListManager with the result. It clones the current
 * manager, clears its name and attributes, and appends one entry per grid row: a placeholder or
 * summed-price list attribute for the first two level-combo choices, otherwise a full attribute
 * built from that row's combo cells and its level prices. Missing-level text is then carried over
 * by position from the old list. Pricing settings are read only when a summed-price row exists.
 */
using Microsoft.CSharp.RuntimeBinder;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, BRASATEC.ZaldeVia.Interfaces.IQuickPrint
    {
        private void SaveAttributeListManager()
        {
            AcbcAttributeListManager manager = Exercise.AttributeListManager.Clone();
            // The name is cleared so that, with no attribute list selected in the combo, the saved
            // manager has an empty name instead of the cloned one.
            manager.AttributeListName = "";
            manager.Attributes.Clear();
            if (m_oCurAttListComboItem != null)
            {
                manager.AttributeListName = m_oCurAttListComboItem.ToString();
            }
            // Grid row order becomes attribute order, and m_colLevelPrices is read with the same
            // row index, so it needs at least RowCount entries.
            for (int i = 0; i < dgvAttributes.RowCount; i++)
            {
                // The cell Value is unboxed to int, so a cell without an int value throws here.
                int comboIndex = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, i]).Value;
                if (comboIndex == 0)
                {
                    AcbcListAttribute placeholderAttribute;
                    placeholderAttribute = new AcbcListAttribute
                    {
                        AttributeType = AcbcAttributeType.Placeholder
                    };
                    manager.Attributes.Add(placeholderAttribute);
                    continue;
                }
                if (comboIndex == 1)
                {
                    AcbcListAttribute summedPriceAttribute;
                    summedPriceAttribute = new AcbcListAttribute
                    {
                        AttributeType = AcbcAttributeType.SummedPrice
                    };
                    manager.Attributes.Add(summedPriceAttribute);
                    continue;
                }
                // Level-combo indexes 0 and 1 are the two special entries, so real level lists
                // start at 2; for example, comboIndex 5 gives level list index 3.
                int levelListIndex = comboIndex - 2;
                AcbcAttribute attribute;
                attribute = new AcbcAttribute();
                attribute.LevelListName = ComboIdxToLevelListName(levelListIndex);
                comboIndex = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[SequenceOrderColumn, i]).Value;
                attribute.SequenceOrder = ComboIdxToSequenceOrder(comboIndex);
                comboIndex = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[PreferenceOrderColumn, i]).Value;
                attribute.PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(comboIndex);

                comboIndex = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeBYOColumn, i]).Value;
                // Combo index 0 means include, and any other index means exclude; the rules column
                // below uses the same mapping.
                attribute.IncludeInByo = comboIndex == 0;
                comboIndex = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[IncludeRulesColumn, i]).Value;
                attribute.IncludeInMustHavesUnacceptables = comboIndex == 0;
                attribute.LevelPrices = m_colLevelPrices[i];
                manager.Attributes.Add(attribute);
            }

            //// Copy in the missing text
            for (int j = 0; j < manager.Attributes.Count; j++)
            {
                // Old and new entries are paired by position, and later j values would also be out
                // of range, so new rows past the old count get no missing text.
                if (j >= Exercise.AttributeListManager.Attributes.Count)
                {
                    break;
                }
                // Text is copied only when both the old and new entries at this position are
                // AcbcListAttribute; reordered rows take the text of whatever was at that slot.
                AcbcListAttribute existingListAttribute = Exercise.AttributeListManager.Attributes[j] as AcbcListAttribute;
                if (existingListAttribute != null)
                {
                    AcbcListAttribute newListAttribute = manager.Attributes[j] as AcbcListAttribute;
                    if (newListAttribute != null)
                    {
                        newListAttribute.MissingLevelText = existingListAttribute.MissingLevelText;
                    }
                }
            }

            // Without a summed-price row, the pricing values cloned from the old manager are left
            // unchanged.
            if (manager.Attributes.Any((IAcbcAttribute x) => x.AttributeType == AcbcAttributeType.SummedPrice))
            {
                manager.SummedPricing.BasePrice = ctlBasePrice.Text;
                manager.SummedPricing.PriceVariationAbove = ctlPriceVariationAbove.Text;
                manager.SummedPricing.PriceVariationBelow = ctlPriceVariationBelow.Text;
                manager.SummedPricing.PriceRounding = ctlPriceRounding.Text;
                manager.SummedPricing.AddToRounded = ctlAddToRounded.Text;
                manager.SummedPricing.UsePriceInUnacceptables = chkUsePriceInUnacceptables.Checked;
                // The unacceptable begin value and label are written only when the checkbox is on;
                // otherwise the cloned values stay.
                if (manager.SummedPricing.UsePriceInUnacceptables)
                {
                    manager.SummedPricing.PriceUnacceptableBegin = Convert.ToInt32(ctlPriceUnacceptableBegin.Value);
                    manager.SummedPricing.PriceUnacceptableLabel = ctlPriceUnacceptableLabel.Text;
                }
                manager.SummedPricing.CurrencySymbol = ctlCurrencySymbol.Text;
                manager.SummedPricing.CurrencySymbolPosition = ComboIdxToCurrencySymbolPosition(cboCurrencySymbolPosition.SelectedIndex);
                manager.SummedPricing.ThousandsSeparator = ctlThousandsSeparator.Text;
                manager.SummedPricing.ShowDecimals = chkShowDecimals.Checked;
                // The decimal separator and count are saved only when decimals are shown.
                if (manager.SummedPricing.ShowDecimals)
                {
                    manager.SummedPricing.DecimalSeparator = ctlDecimalSeparator.Text;
                    manager.SummedPricing.NumDecimals = ctlNumDecimals.Text;
                }
            }
            // Prohibitions are taken from the prohibitions control whether or not summed pricing
            // applies.
            manager.Prohibitions = ctlProhibitions.AttributeManager.ProhibitionManager;

            // The exercise's manager is replaced only at the end, because the missing-text loop
            // above still reads the old list.
            Exercise.AttributeListManager = manager;
        }
    }
}
