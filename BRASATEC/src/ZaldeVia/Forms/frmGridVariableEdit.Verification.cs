/*
 * Validates the settings a grid variable dialog holds before they are accepted, handles the Enter
 * key in the list item box, and exposes the dialog's controls to Jint scripts. Verify and
 * GetControls both branch on cboVarType.SelectedIndex, so each only deals with the controls for
 * the chosen variable type (choice, numeric, open-ended, constant sum or ranking). In
 * multi-variable edit mode, Verify checks only the fields whose m_bChanged flags are set, and it
 * runs a cross-field comparison only when every field involved has changed. Enter in txtListItem
 * goes straight to cmdOK_Click.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;
using Form = System.Windows.Forms.Form;

namespace BRASATEC.ZaldeVia.Forms
{
	internal partial class frmGridVariableEdit : Form, IJintControlProviderForm
    {


        /// <summary>
        /// Name of the response list that Verify looks up through ListManager when the drop-down
        /// option is chosen; an unknown name gives a null lookup, which fails validation.
        /// </summary>
        private string m_strComboListName = "";
        private string m_strConstSumErrorOver = "";
        private string m_strConstSumErrorUnder = "";
        private string m_strConstSumInputBoxWidth = "";
        private string m_strNumInputBoxWidth = "";
        /// <summary>
        /// Name of the response list that Verify looks up through ListManager when ranking uses
        /// drop-downs, checked the same way as m_strComboListName.
        /// </summary>
        private string m_strRankListName = "";


        // variables:
        // cboVarType.SelectedIndex: variable types
        //      0   Radio buttons / Checkboxes / Drop-down lists
        //      1   Numeric Text Box
        //      2   Open-ended Text Box
        //      3   Constant sum
        //      4   Ranking

        private bool Verify()
        {
            // An index outside 0 to 4, such as -1 when nothing is selected, matches no case and
            // falls through to return true, so nothing is checked.
            int typeIndex = cboVarType.SelectedIndex;
            switch (typeIndex)
            {
                case 0: // Radio / Check / Combo
                    // Only the checkbox and drop-down choices have rules here; with radio buttons
                    // selected, case 0 always passes.
                    if (optCheckSelect.Checked)
                    {
                        if (optCheckRange.Checked)
                        {
                            // Outside multi-edit every field is checked; in multi-edit a field is
                            // checked only if the user changed it, so values left mixed across the
                            // selected variables are not rejected.
                            if (!MultiVariableEdit || m_bChangedSelMinChecks)
                            {
                                if (!txtMinChecks.VerifyGreaterThanOrEqual(lblMinChecks.Text, 0))
                                {
                                    txtMinChecks.Focus();
                                    return false;
                                }
                            }
                            if (!MultiVariableEdit || m_bChangedSelMaxChecks)
                            {
                                if (!txtMaxChecks.VerifyGreaterThan(lblMaxChecks.Text, 0))
                                {
                                    txtMaxChecks.Focus();
                                    return false;
                                }
                            }
                            // The min/max comparison needs both flags in multi-edit, since with
                            // only one changed the other box does not hold one agreed value to
                            // compare against.
                            if (!MultiVariableEdit || (m_bChangedSelMinChecks && m_bChangedSelMaxChecks))
                            {
                                // The comparison is skipped when the minimum is not a plain
                                // number, because Convert.ToInt32 below reads the text directly;
                                // for example min "3" and max "2" compares 2 against the bound 3
                                // and fails, moving focus to the maximum box.
                                if (txtMinChecks.IsNumericValue())
                                {
                                    if (!txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, Convert.ToInt32(txtMinChecks.Text)))
                                    {
                                        txtMaxChecks.Focus();
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    else if (optComboSelect.Checked)
                    {
                        // When the drop-down option is chosen, a list that cannot be found fails
                        // validation and focus moves to the button that opens the list editor.
                        if (!MultiVariableEdit || m_bChangedSelComboList)
                        {
                            if (ListManager.GetListByName(m_strComboListName) == null)
                            {
                                MessageBox.Show("Please specify one or more response options for this grid variable.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                cmdSpecifyResponseOptions.Focus();
                                return false;
                            }
                            else if (ListManager.GetListByName(m_strComboListName).ListType == QListType.Predefined && ((PredefinedList)ListManager.GetListByName(m_strComboListName)).Count < 1)
                            {
                                MessageBox.Show("Please specify one or more response options for this grid variable.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                cmdSpecifyResponseOptions.Focus();
                                return false;
                            }
                        }
                    }
                    break;
                case 1: // Numeric
                    if (!MultiVariableEdit || m_bChangedNumMin)
                    {
                        // AllowDecimal is set from the checkbox right before each check, so the
                        // rule in force matches the checkbox at the moment OK is pressed.
                        txtMinValue.AllowDecimal = chkAllowDecimals.Checked;
                        if (!txtMinValue.VerifyIsNumericOrScript(lblMinValue.Text))
                        {
                            txtMinValue.Focus();
                            return false;
                        }
                    }
                    if (!MultiVariableEdit || m_bChangedNumMax)
                    {
                        txtMaxValue.AllowDecimal = chkAllowDecimals.Checked;
                        if (!txtMaxValue.VerifyIsNumericOrScript(lblMaxValue.Text))
                        {
                            txtMaxValue.Focus();
                            return false;
                        }
                    }
                    // The range check needs both min and max changed in multi-edit; both values
                    // are read as doubles through NumericHelpers, so decimal limits can be
                    // compared.
                    if (!MultiVariableEdit || (m_bChangedNumMax && m_bChangedNumMin))
                    {
                        if (txtMinValue.IsNumericValue())
                        {
                            if (!txtMaxValue.VerifyGreaterThanOrEqual(lblMaxValue.Text, NumericHelpers.StringToDouble(txtMinValue.Text)))
                            {
                                txtMaxValue.Focus();
                                return false;
                            }
                        }
                    }
                    if (!MultiVariableEdit || m_bChangedNumNA)
                    {
                        txtNAValue.AllowDecimal = chkAllowDecimals.Checked;
                        // The not-applicable value is optional: AllowEmpty is set before
                        // verifying, unlike the min and max boxes.
                        txtNAValue.AllowEmpty = true;
                        if (!txtNAValue.VerifyIsNumericOrScript(lblNAValue.Text))
                        {
                            txtNAValue.Focus();
                            return false;
                        }
                    }
                    if (!MultiVariableEdit || (m_bChangedNumMax && m_bChangedNumMin && m_bChangedNumNA))
                    {
                        // Only when min, max and NA all hold plain numbers (not scripts) is NA
                        // checked against the range; with min 1 and max 10, VerifyNotBetween gets
                        // the bounds 1.0 and 10.0.
                        if (txtMinValue.IsNumericValue() && txtMaxValue.IsNumericValue() && txtNAValue.IsNumericValue())
                        {
                            if (!txtNAValue.VerifyNotBetween(lblNAValue.Text, NumericHelpers.StringToDouble(txtMinValue.Text), NumericHelpers.StringToDouble(txtMaxValue.Text)))
                            {
                                txtNAValue.Focus();
                                return false;
                            }
                        }
                    }
                    break;
                case 2: // Open-ended
                    // The maximum length is checked against the fixed bounds 1 and 10000 even when
                    // no response is required.
                    if (!MultiVariableEdit || m_bChangedOEMaxChars)
                    {
                        if (!ctlOEMaxChars.VerifyBetween(lblOEMaxChars.Text, 1L, 10000L))
                        {
                            ctlOEMaxChars.Focus();
                            return false;
                        }
                    }
                    // The minimum length matters only when a response is required, so both of its
                    // checks sit behind the require-response checkbox.
                    if (chkOERequireResponse.CheckState == CheckState.Checked)
                    {
                        if (!MultiVariableEdit || m_bChangedOEMinChars)
                        {
                            if (!ctlOEMinChars.VerifyGreaterThanOrEqual(lblOEMinChars.Text, 1))
                            {
                                ctlOEMinChars.Focus();
                                return false;
                            }
                        }
                    }
                    if (chkOERequireResponse.CheckState == CheckState.Checked)
                    {
                        if (!MultiVariableEdit || (m_bChangedOEMinChars && m_bChangedOEMaxChars))
                        {
                            // The upper bound here is the maximum box read as a long, so the
                            // minimum cannot exceed the maximum; with a maximum of 200 the
                            // accepted minimum runs from 1 to 200.
                            if (!ctlOEMinChars.VerifyBetween(lblOEMinChars.Text, 1L, ctlOEMaxChars.TextAsLong))
                            {
                                ctlOEMinChars.Focus();
                                return false;
                            }
                        }
                    }
                    break;
                case 3: // Constant sum
                    // Constant sum has a single rule, a total above zero; its other settings are
                    // not validated here.
                    if (!MultiVariableEdit || m_bChangedCSTotal)
                    {
                        if (!txtConstSumTotal.VerifyGreaterThan(lblConstSumTotal.Text, 0))
                        {
                            txtConstSumTotal.Focus();
                            return false;
                        }
                    }
                    break;
                case 4: // Rank
                    // Ranking with drop-downs uses the same list rules as case 0: the list must
                    // exist and, if predefined, hold at least one item.
                    if (optRankComboBox.Checked)
                    {
                        if (!MultiVariableEdit || m_bChangedRankList)
                        {
                            if (ListManager.GetListByName(m_strRankListName) == null)
                            {
                                MessageBox.Show("Please specify one or more response options for this grid variable.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                cmdRankSpecifyResps.Focus();
                                return false;
                            }
                            else if (ListManager.GetListByName(m_strRankListName).ListType == QListType.Predefined && ((PredefinedList)ListManager.GetListByName(m_strRankListName)).Count < 1)
                            {
                                MessageBox.Show("Please specify one or more response options for this grid variable.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                cmdRankSpecifyResps.Focus();
                                return false;
                            }
                        }
                    }
                    // The min/max item counts are checked only when ranking a subset; ranking all
                    // items skips them.
                    if (optRankSomeItems.Checked)
                    {
                        if (!MultiVariableEdit || m_bChangedMinRankNumItems)
                        {
                            if (!txtMinRankNumItems.VerifyGreaterThanOrEqual(lblMinRankNumItems.Text, 0))
                            {
                                txtMinRankNumItems.Focus();
                                return false;
                            }
                        }
                        if (!MultiVariableEdit || m_bChangedMaxRankNumItems)
                        {
                            if (!txtMaxRankNumItems.VerifyGreaterThan(lblMaxRankNumItems.Text, 0))
                            {
                                txtMaxRankNumItems.Focus();
                                return false;
                            }
                        }
                        if (!MultiVariableEdit || (m_bChangedMinRankNumItems && m_bChangedMaxRankNumItems))
                        {
                            // Unlike the checkbox range in case 0, both counts must be numeric
                            // here and the minimum is read as a double rather than with
                            // Convert.ToInt32.
                            if (txtMinRankNumItems.IsNumericValue() && txtMaxRankNumItems.IsNumericValue())
                            {
                                if (!txtMaxRankNumItems.VerifyGreaterThanOrEqual(lblMaxRankNumItems.Text, NumericHelpers.StringToDouble(txtMinRankNumItems.Text)))
                                {
                                    txtMaxRankNumItems.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Enter with no modifier keys accepts the dialog directly; any other key, or Enter with
        /// Shift, Ctrl or Alt, reaches the text box unchanged.
        /// </summary>
        private void txtListItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
            {
                // Prevent [Enter] from hitting default button
                IntPtr hwndFocus = NativeMethods.GetFocus();
                // A zero handle means no window has focus and the code falls through to accept; a
                // handle of any window that is not txtListItem (Control.FromHandle gives null for
                // non-WinForms windows) returns early so that window handles the key.
                if (hwndFocus != IntPtr.Zero && Control.FromHandle(hwndFocus) != txtListItem)
                {
                    // don't trigger on autocomplete list, dropdown
                    return;
                }

                // Suppressing the key press stops the Enter character and the form's default
                // button from acting a second time after cmdOK_Click has run.
                e.SuppressKeyPress = true;
                cmdOK_Click(cmdOK, EventArgs.Empty);

                return;
            }
        }

        #region Jint

        /// <summary>
        /// As an iterator, the method reads the form state only while the caller enumerates, so the
        /// controls yielded match the variable type and options selected at that time, not when the
        /// method was called.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // The form, the shared buttons and the general combo boxes are yielded for every
            // variable type, ahead of the type-specific controls.
            yield return new JintWinFormsForm(this, "FormGridVariableSettings");

            yield return new JintWinFormsButton(cmdEditListItem, "ButtonEditListItem");
            yield return new JintWinFormsComboBox(cboVarType, "ComboboxVariableType");
            yield return new JintWinFormsComboBox(cboCellTextAlign, "ComboboxHorizontalAlignment");
            yield return new JintWinFormsComboBox(cboCellTextVAlign, "ComboboxVerticalAlignment");
            yield return new JintWinFormsButton(cmdEditInputLabel, "ButtonEditInputLabel");
            yield return new JintWinFormsComboBox(cboInputLabelPos, "ComboboxInputLabelPosition");
            yield return new JintWinFormsPictureBox(imgErrorStringTip, imgErrorStringTip_Click, "ButtonErrorTip");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

            // Only one type's set of controls is yielded per enumeration, so names such as
            // ButtonEditMinimum and CheckboxRequireResponse are reused across types without
            // repeating within one result.
            switch (cboVarType.SelectedIndex)
            {
                case 0: // Radio / Check / Combo
                    yield return new JintWinFormsRadioButton(optRadioSelect, "RadioRadio");
                    yield return new JintWinFormsRadioButton(optCheckSelect, "RadioCheck");
                    yield return new JintWinFormsRadioButton(optComboSelect, "RadioCombo");
                    // The else branch below covers the drop-down choice, which exposes the same
                    // require-response checkbox as radio buttons along with its list controls.
                    if (optRadioSelect.Checked)
                    {
                        yield return new JintWinFormsCheckBox(chkRadioRequireResponse, "CheckboxRequireResponse");
                    }
                    else if (optCheckSelect.Checked)
                    {
                        yield return new JintWinFormsRadioButton(optCheckNoRange, "RadioNoRange");
                        yield return new JintWinFormsRadioButton(optCheckRange, "RadioRange");
                        // For ranged edit boxes, scripts get the box's own cmdEdit button rather
                        // than the box itself.
                        yield return new JintWinFormsButton(txtMinChecks.cmdEdit, "ButtonEditMinimum");
                        yield return new JintWinFormsButton(txtMaxChecks.cmdEdit, "ButtonEditMaximum");
                    }
                    else
                    {
                        yield return new JintWinFormsButton(cmdSpecifyResponseOptions, "ButtonResponseOptions");
                        yield return new JintWinFormsTextBox(txtNumResponseOptions, "TextboxNumberOfResponses");
                        yield return new JintWinFormsCheckBox(chkRandomizeComboOpts, "CheckboxRandomize");
                        yield return new JintWinFormsCheckBox(chkRadioRequireResponse, "CheckboxRequireResponse");
                    }
                    break;
                case 1: // Numeric
                    yield return new JintWinFormsButton(txtMinValue.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(txtMaxValue.cmdEdit, "ButtonEditMaximum");
                    yield return new JintWinFormsButton(txtNAValue.cmdEdit, "ButtonEditNotApplicable");
                    yield return new JintWinFormsCheckBox(chkNumericRequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsCheckBox(chkAllowDecimals, "CheckboxAllowDecimals");
                    yield return new JintWinFormsButton(cmdNumAdvanced, "ButtonAdvanced");
                    break;
                case 2: // Open-ended
                    yield return new JintWinFormsCheckBox(chkOERequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsCheckBox(chkOEMultiLine, "CheckboxMultipleLines");
                    yield return new JintWinFormsTextBox(ctlOEMinChars, "TextboxMinimum");
                    yield return new JintWinFormsTextBox(ctlOEMaxChars, "TextboxMaximum");
                    yield return new JintWinFormsTextBox(ctlOEWidth, "TextboxWidth");
                    yield return new JintWinFormsTextBox(ctlOEHeight, "TextboxHeight");
                    break;
                case 3: // Constant sum
                    yield return new JintWinFormsButton(txtConstSumTotal.cmdEdit, "ButtonEditTotal");
                    yield return new JintWinFormsCheckBox(chkConstSumRequire, "CheckboxRequireResponse");
                    yield return new JintWinFormsCheckBox(chkConstSumNumericAllowDecimal, "CheckboxAllowDecimal");
                    yield return new JintWinFormsCheckBox(chkConstSumNumericRequireZero, "CheckboxRequireAllInputs");
                    yield return new JintWinFormsButton(cmdConstSumAdvanced, "ButtonAdvanced");
                    break;
                case 4: // Rank
                    yield return new JintWinFormsRadioButton(optRankNumeric, "RadioNumeric");
                    yield return new JintWinFormsRadioButton(optRankComboBox, "RadioCombo");
                    yield return new JintWinFormsCheckBox(chkRankRequire, "CheckboxRequireResponse");
                    yield return new JintWinFormsRadioButton(optRankAllItems, "RadioRankAll");
                    yield return new JintWinFormsRadioButton(optRankSomeItems, "RadioRankRange");
                    // The rank min/max edit buttons are yielded whether ranking all items or a
                    // subset, while the list controls appear only in drop-down mode.
                    yield return new JintWinFormsButton(txtMinRankNumItems.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(txtMaxRankNumItems.cmdEdit, "ButtonEditMaximum");
                    if (optRankComboBox.Checked)
                    {
                        yield return new JintWinFormsButton(cmdRankSpecifyResps, "ButtonResponseOptions");
                        yield return new JintWinFormsTextBox(txtRankNumRespOpts, "TextboxNumberOfResponses");
                        yield return new JintWinFormsCheckBox(chkRankRandRespOpts, "CheckboxRandomize");
                    }
                    break;
            }
        }
        #endregion 

        /// <summary>
        /// The property defaults are set before InitializeComponent creates the designer controls.
        /// </summary>
        public frmGridVariableEdit()
        {
            QuestName = "";
            ListItemLabel = "";
            ListItemText = "";
            AllowItemTextEdit = true;

            InitializeComponent();

            // for arrays

            InitializelblInputLabelPos();
        }

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this method instead of into it.
        /// </summary>
        [DebuggerStepThrough]
        protected override void Dispose(bool Disposing)
        {
            // The designer's components container is disposed only on an explicit Dispose call,
            // not from a finalizer, and base.Dispose runs in both cases.
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }
    }
}
