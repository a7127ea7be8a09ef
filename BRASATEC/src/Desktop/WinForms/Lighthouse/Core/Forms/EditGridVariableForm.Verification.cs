using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    internal partial class EditGridVariableForm : Form
    {
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        /// <summary>
        /// Change flags for multi-variable edits: a set flag means the user edited that field, so
        /// it overrides every selected variable and must be validated.
        /// </summary>

        // ReSharper disable once FieldCanBeMadeReadOnly.Local

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo

        /// <summary>
        /// Names of the lists chosen for dropdown and ranking responses, looked up in the project's
        /// ListManager by name during validation.
        /// </summary>

        /// <summary>
        /// Validates the settings for the selected variable type in cboVarType order: 0
        /// checkbox/dropdown, 1 numeric, 2 open-ended, 3 constant sum, 4 ranking. On the first
        /// invalid field it shows the message through the verify helper or dialog, focuses that
        /// field and returns false; true means the dialog may save.
        /// </summary>
        private bool Verify()
        {
            switch (cboVarType.SelectedIndex)
            {
                case 0:
                    if (optCheckSelect.Checked)
                    {
                        // Without a check range there is nothing numeric to validate for a
                        // checkbox variable.
                        if (!optCheckRange.Checked)
                            return true;
                        // In a multi-variable edit an untouched field keeps each variable's own
                        // value, so only fields the user changed are validated; single edits
                        // validate everything.
                        if (!_multiVariableEdit || m_bChangedSelMinChecks)
                        {
                            // Minimum may be zero (no required selections) while maximum below
                            // must be above zero, so at least one check is always allowed.
                            if (!txtMinChecks.VerifyGreaterThanOrEqual(lblMinChecks.Text, 0.0))
                            {
                                txtMinChecks.Focus();
                                return false;
                            }
                        }

                        if (!_multiVariableEdit || m_bChangedSelMaxChecks)
                        {
                            if (!txtMaxChecks.VerifyGreaterThan(lblMaxChecks.Text, 0.0))
                            {
                                txtMaxChecks.Focus();
                                return false;
                            }
                        }

                        // Max checks must be at least min checks, compared only when both fields
                        // are in play and min is a literal number. Convert.ToInt32 is reached only
                        // after IsNumericValue passed, but a decimal min would still make it
                        // throw.
                        if (_multiVariableEdit && (!m_bChangedSelMinChecks || !m_bChangedSelMaxChecks) || !txtMinChecks.IsNumericValue() || txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, Convert.ToInt32(txtMinChecks.Text)))
                            return true;
                        txtMaxChecks.Focus();
                        return false;
                    }

                    // Dropdown selection needs a response list; in a multi-variable edit the list
                    // is checked only if it was changed.
                    if (!optComboSelect.Checked || _multiVariableEdit && !m_bChangedSelComboList)
                        return true;
                    // A list name that no longer matches any list in the project counts as no
                    // response options.
                    if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strComboListName) == null)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify one or more response options for this grid variable.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        cmdSpecifyResponseOptions.Focus();
                        return false;
                    }

                    // A predefined list with zero items is treated the same as a missing list.
                    // Other list types are not counted here.
                    if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strComboListName).ListType == QListType.Predefined && ((PredefinedList)_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strComboListName)).Count < 1)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify one or more response options for this grid variable.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        cmdSpecifyResponseOptions.Focus();
                        return false;
                    }
                    return true;
                case 1:
                    if (!_multiVariableEdit || m_bChangedNumMin)
                    {
                        // AllowDecimal is copied from the checkbox before each check so the
                        // decimal rule follows the current state of the box, not the state when
                        // the field was last set.
                        txtMinValue.AllowDecimal = chkAllowDecimals.Checked;
                        if (!txtMinValue.VerifyIsNumericOrScript(lblMinValue.Text))
                        {
                            txtMinValue.Focus();
                            return false;
                        }
                    }

                    if (!_multiVariableEdit || m_bChangedNumMax)
                    {
                        txtMaxValue.AllowDecimal = chkAllowDecimals.Checked;
                        if (!txtMaxValue.VerifyIsNumericOrScript(lblMaxValue.Text))
                        {
                            txtMaxValue.Focus();
                            return false;
                        }
                    }

                    // Cross-field check: in a multi-variable edit it runs only when both min and
                    // max were changed, because an unchanged field holds no shared value to
                    // compare against.
                    if (!_multiVariableEdit || m_bChangedNumMax && m_bChangedNumMin)
                    {
                        // A script minimum is not numeric, so the ordering check is skipped and
                        // max is accepted as is; only two literal numbers are compared.
                        if (txtMinValue.IsNumericValue() && !txtMaxValue.VerifyGreaterThanOrEqual(lblMaxValue.Text, NumericHelpers.ToDouble(txtMinValue.Text, false)))
                        {
                            txtMaxValue.Focus();
                            return false;
                        }
                    }

                    if (!_multiVariableEdit || m_bChangedNumNA)
                    {
                        txtNAValue.AllowDecimal = chkAllowDecimals.Checked;
                        // N/A is optional, so an empty box passes here; the range test below then
                        // skips it because it is not a numeric value.
                        txtNAValue.AllowEmpty = true;
                        if (!txtNAValue.VerifyIsNumericOrScript(lblNAValue.Text))
                        {
                            txtNAValue.Focus();
                            return false;
                        }
                    }

                    // The N/A value must lie outside the min..max range so it cannot be mistaken
                    // for a real answer; it is checked only when all three are literal numbers
                    // and, in a multi-variable edit, all three were changed.
                    if (_multiVariableEdit && (!m_bChangedNumMax || !m_bChangedNumMin || !m_bChangedNumNA) || (!txtMinValue.IsNumericValue() || !txtMaxValue.IsNumericValue() || !txtNAValue.IsNumericValue() || txtNAValue.VerifyNotBetween(lblNAValue.Text, NumericHelpers.ToDouble(txtMinValue.Text, false), NumericHelpers.ToDouble(txtMaxValue.Text, false))))
                    {
                        return true;
                    }

                    txtNAValue.Focus();
                    return false;
                case 2:
                    if (!_multiVariableEdit || m_bChangedOEMaxChars)
                    {
                        // Maximum characters must be within 1..10000 inclusive.
                        if (!ctlOEMaxChars.VerifyBetween(lblOEMaxChars.Text, 1.0, 10000.0))
                        {
                            ctlOEMaxChars.Focus();
                            return false;
                        }
                    }

                    // A minimum length only applies when a response is required; an indeterminate
                    // check state counts as not required.
                    if (chkOERequireResponse.CheckState == CheckState.Checked)
                    {
                        if (!_multiVariableEdit || m_bChangedOEMinChars)
                        {
                            if (!ctlOEMinChars.VerifyGreaterThanOrEqual(lblOEMinChars.Text, 1.0))
                            {
                                ctlOEMinChars.Focus();
                                return false;
                            }
                        }
                    }

                    // Min chars must not exceed max chars; compared only when a response is
                    // required and, in a multi-variable edit, both were changed.
                    if (chkOERequireResponse.CheckState != CheckState.Checked || _multiVariableEdit && (!m_bChangedOEMinChars || !m_bChangedOEMaxChars))
                        return true;
                    // Uses ctlOEMaxChars.Value, so this relies on the max field already having
                    // passed its own range check above in single edits.
                    if (ctlOEMinChars.VerifyBetween(lblOEMinChars.Text, 1.0, (double)ctlOEMaxChars.Value))
                        return true;
                    ctlOEMinChars.Focus();
                    return false;
                case 3:
                    // The constant-sum total must be positive; in a multi-variable edit it is
                    // skipped unless changed.
                    if (_multiVariableEdit && !m_bChangedCSTotal || txtConstSumTotal.VerifyGreaterThan(lblConstSumTotal.Text, 0.0))
                        return true;
                    txtConstSumTotal.Focus();
                    return false;
                case 4:
                    // The ranking list is checked only in combo-box ranking mode, but the
                    // number-of-items checks below still run regardless of that mode.
                    if (optRankComboBox.Checked)
                    {
                        if (!_multiVariableEdit || m_bChangedRankList)
                        {
                            if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strRankListName) == null)
                            {
                                LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify one or more response options for this grid variable.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                                cmdRankSpecifyResps.Focus();
                                return false;
                            }

                            if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strRankListName).ListType == QListType.Predefined && ((PredefinedList)_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strRankListName)).Count < 1)
                            {
                                LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify one or more response options for this grid variable.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                                cmdRankSpecifyResps.Focus();
                                return false;
                            }
                        }
                    }

                    // Without the rank-some-items option every item is ranked, so no count limits
                    // apply.
                    if (!optRankSomeItems.Checked)
                        return true;
                    if (!_multiVariableEdit || m_bChangedMinRankNumItems)
                    {
                        if (!txtMinRankNumItems.VerifyGreaterThanOrEqual(lblMinRankNumItems.Text, 0.0))
                        {
                            txtMinRankNumItems.Focus();
                            return false;
                        }
                    }

                    if (!_multiVariableEdit || m_bChangedMaxRankNumItems)
                    {
                        if (!txtMaxRankNumItems.VerifyGreaterThan(lblMaxRankNumItems.Text, 0.0))
                        {
                            txtMaxRankNumItems.Focus();
                            return false;
                        }
                    }

                    // Max items must be at least min items, compared only when both are literal
                    // numbers and, in a multi-variable edit, both were changed.
                    if (_multiVariableEdit && (!m_bChangedMinRankNumItems || !m_bChangedMaxRankNumItems) || (!txtMinRankNumItems.IsNumericValue() || !txtMaxRankNumItems.IsNumericValue() || txtMaxRankNumItems.VerifyGreaterThanOrEqual(lblMaxRankNumItems.Text, NumericHelpers.ToDouble(txtMinRankNumItems.Text, false))))
                        return true;
                    txtMaxRankNumItems.Focus();
                    return false;
            }
            // Any other type index has no rules and passes.
            return true;
        }

        /// <summary>
        /// Releases designer components before the base form disposes its own resources.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(Disposing);
        }
    }
}
