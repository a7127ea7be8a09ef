/*
 * Fills the grid row/column editing dialog from the object in Variable when the dialog loads, then
 * records which settings the user changes. The Load handler sets the captions and help topic. It
 * copies the shared cell and label settings into controls, then uses VariableType to load the
 * settings of one of five input types: select, numeric, open end, constant sum or ranking. A
 * setting whose MEV status is Undefined gives a blank text box, an indeterminate check box or an
 * unselected choice instead of a value. The change handlers set m_bChanged members shared with the
 * rest of the form, and the option handlers show, hide, enable or disable the controls that fit
 * the chosen option.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Windows.Forms;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.ZaldeVia.Forms
{
    internal partial class frmGridVariableEdit : Form, AldeTix.Wcf.Interfaces.IJintControlProviderForm
    {
        private void frmGridVariableEdit_Load(object sender, EventArgs e)
        {
            // All six HTML-capable SyntaxEditor boxes get the shared HTML language before any text
            // is put into them.
            this.txtErrorString.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            this.txtComboDefaultText.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            this.txtRankDefaultText.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            this.txtInputLabel.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            this.txtListItem.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            this.txtLabel.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            // Working variables: the VariableType switch below assigns at most one of the typed
            // variables, and comboList holds the result of a list lookup by name.
            PredefinedList comboList = null;
            BRASATEC.ZaldeVia.Classes.GridVariableNumeric gridVariableNumeric = null;
            BRASATEC.ZaldeVia.Classes.GridVariableOpenEnd gridVariableOpenEnd = null;
            GridVariableSelect gridVariableSelect = null;
            BRASATEC.ZaldeVia.Classes.GridVariableConstantSum gridVariableConstantSum = null;
            BRASATEC.ZaldeVia.Classes.GridVariableRanking gridVariableRanking = null;
            // This help topic is replaced by a different one further down, before Load returns.
            this.HelpContextId = "HID_WEB_GRID_EDIT_LABELS";
            // Runs before any value is read from Variable, so every assignment below lands on
            // controls that already hold their defaults.
            this.InitControlsWithDefaults();
            // With several variables edited together, the item text and label are blanked and
            // their controls, edit button and frame are disabled, so no single item's text is
            // shown or changed.
            if (this.MultiVariableEdit)
            {
                this.txtListItem.Text = "";
                this.txtListItem.Enabled = false;
                this.cmdEditListItem.Enabled = false;
                this.txtLabel.Text = "";
                this.txtLabel.Enabled = false;
                this.fraListItem.Enabled = false;
            }
            else
            {
                // Single edit shows ListItemText and ListItemLabel. When AllowItemTextEdit is
                // false, the text box, its edit button and its frame are disabled, but txtLabel's
                // enabled state is not touched here.
                this.txtListItem.Text = this.ListItemText;
                this.txtLabel.Text = this.ListItemLabel;
                if (!this.AllowItemTextEdit)
                {
                    this.txtListItem.Enabled = false;
                    this.cmdEditListItem.Enabled = false;
                    this.txtListItem.Enabled = false;
                    this.fraListItem.Enabled = false;
                }
            }
            // Adding keeps the ENTER-twice hint visible and editing hides it. The caption is
            // completed below, giving for example "Add Grid Row/Column and Question Settings".
            if (this.AddingVar)
            {
                this.Text = "Add Grid Row/Column";
            }
            else
            {
                this.lblEnterTwiceHint.Visible = false;
                this.Text = "Edit Grid Row/Column";
            }
            this.fraListItem.Text = "Row/Column Label";
            // Built in two steps with the append below, giving "(Hint:  Press ENTER twice to enter
            // next Row/Column with the same question settings.)".
            this.lblEnterTwiceHint.Text = "(Hint:  Press ENTER twice to enter next Row/Column";
            this.fraVarType.Text = "Row/Column Question Type";
            // This is the help topic HelpRequested uses once Load has finished.
            this.HelpContextId = "HID_WEB_GRID_EDIT_VARS";
            this.Text = this.Text + " and Question Settings";
            this.lblEnterTwiceHint.Text += " with the same question settings.)";
            // Each setting below follows the same rule: an Undefined MEV status leaves the control
            // empty (SelectedIndex -1, empty text or CheckState.Indeterminate) instead of showing
            // a value from Variable, and any other status shows the stored value.
            if (this.Variable.CellTextAlignMEVStatus == MultiEditValueStatus.Undefined)
            {
                this.cboCellTextAlign.SelectedIndex = -1;
            }
            else
            {
                // Maps alignment to list positions: LEFT to 1, CENTER to 2, RIGHT to 3, and any
                // other value to 0. For example, RIGHT selects the fourth item, so these indices
                // must match the order of the items in cboCellTextAlign.
                switch (this.Variable.CellTextAlign)
                {
                    case ElementAlignment.LEFT:
                        this.cboCellTextAlign.SelectedIndex = 1;
                        break;
                    case ElementAlignment.CENTER:
                        this.cboCellTextAlign.SelectedIndex = 2;
                        break;
                    case ElementAlignment.RIGHT:
                        this.cboCellTextAlign.SelectedIndex = 3;
                        break;
                    default:
                        this.cboCellTextAlign.SelectedIndex = 0;
                        break;
                }
            }
            if (this.Variable.CellTextVAlignMEVStatus == MultiEditValueStatus.Undefined)
            {
                this.cboCellTextVAlign.SelectedIndex = -1;
            }
            else
            {
                // DEFAULT and any unlisted value both select index 0, while TOP, MIDDLE and BOTTOM
                // select 1, 2 and 3.
                switch (this.Variable.CellTextVAlign)
                {
                    case ElementAlignment.DEFAULT:
                        this.cboCellTextVAlign.SelectedIndex = 0;
                        break;
                    case ElementAlignment.TOP:
                        this.cboCellTextVAlign.SelectedIndex = 1;
                        break;
                    case ElementAlignment.MIDDLE:
                        this.cboCellTextVAlign.SelectedIndex = 2;
                        break;
                    case ElementAlignment.BOTTOM:
                        this.cboCellTextVAlign.SelectedIndex = 3;
                        break;
                    default:
                        this.cboCellTextVAlign.SelectedIndex = 0;
                        break;
                }
            }
            if (this.Variable.InputLabelMEVStatus == MultiEditValueStatus.Undefined)
            {
                this.txtInputLabel.Text = "";
            }
            else
            {
                this.txtInputLabel.Text = this.Variable.InputLabel;
            }
            if (this.Variable.InputLabelPosMEVStatus == MultiEditValueStatus.Undefined)
            {
                this.cboInputLabelPos.SelectedIndex = -1;
            }
            else
            {
                // Only two positions exist: RIGHT selects index 1, and LEFT or any other value
                // selects 0.
                switch (this.Variable.InputLabelPos)
                {
                    case ElementAlignment.LEFT:
                        this.cboInputLabelPos.SelectedIndex = 0;
                        break;
                    case ElementAlignment.RIGHT:
                        this.cboInputLabelPos.SelectedIndex = 1;
                        break;
                    default:
                        this.cboInputLabelPos.SelectedIndex = 0;
                        break;
                }
            }
            if (this.Variable.ErrorStringMEVStatus == MultiEditValueStatus.Undefined)
            {
                this.txtErrorString.Text = "";
            }
            else
            {
                this.txtErrorString.Text = this.Variable.ErrorString;
            }
            // The input type picks the cboVarType index (Select 0, Numeric 1, OPEN_END 2,
            // CONSTANT_SUM 3, Ranking 4) and which typed settings are loaded. Each case casts
            // Variable to the matching class, so a Variable whose runtime type does not match its
            // VariableType throws InvalidCastException here.
            switch (this.Variable.VariableType)
            {
                // With no shared type, nothing is selected and every type-specific settings frame
                // is hidden.
                case GridVariableInputType.Undefined:
                    this.cboVarType.SelectedIndex = -1;
                    this.fraCheckBoxSettings.Visible = false;
                    this.fraComboBoxSettings.Visible = false;
                    this.fraRadioButtonSettings.Visible = false;
                    this.fraConstSumNumericSettings.Visible = false;
                    this.fraRankComboBoxSettings.Visible = false;
                    break;
                case GridVariableInputType.Select:
                    gridVariableSelect = (GridVariableSelect)this.Variable;
                    this.cboVarType.SelectedIndex = 0;
                    // When the select kind is Undefined, all three kind options are cleared and
                    // their frames hidden, and the case ends without loading any kind-specific
                    // value.
                    if (gridVariableSelect.SelectTypeMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.optRadioSelect.Checked = false;
                        this.optCheckSelect.Checked = false;
                        this.optComboSelect.Checked = false;
                        this.fraRadioButtonSettings.Visible = false;
                        this.fraCheckBoxSettings.Visible = false;
                        this.fraComboBoxSettings.Visible = false;
                        break;
                    }
                    // Only the radio kind has a require-response check box of its own; in the
                    // combo branch, RequireResponse goes to chkRejectDefault instead.
                    if (gridVariableSelect.SelectType == SelectQuestionInputType.RADIO)
                    {
                        this.optRadioSelect.Checked = true;
                        if (gridVariableSelect.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.chkRadioRequireResponse.CheckState = CheckState.Indeterminate;
                            break;
                        }
                        this.chkRadioRequireResponse.Checked = gridVariableSelect.RequireResponse;
                        break;
                    }
                    if (gridVariableSelect.SelectType == SelectQuestionInputType.CHECK)
                    {
                        this.optCheckSelect.Checked = true;
                        // For an Undefined verification type no option is set, and the handler is
                        // called directly. It acts only when optCheckNoRange is already checked,
                        // so only then does it disable the min/max boxes and set
                        // m_bChangedSelCheckVerType. Any defined type other than NONE selects the
                        // range option.
                        if (gridVariableSelect.CheckVerTypeMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.optCheckNoRange_CheckedChanged(this.optCheckNoRange, new EventArgs());
                        }
                        else if (gridVariableSelect.CheckVerType == CheckVerificationType.NONE)
                        {
                            this.optCheckNoRange.Checked = true;
                        }
                        else
                        {
                            this.optCheckRange.Checked = true;
                        }
                        // Min and max checks are loaded whichever verification option is chosen;
                        // the option handlers only enable or disable these boxes and never clear
                        // them.
                        if (gridVariableSelect.MinChecksMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtMinChecks.Text = "";
                        }
                        else
                        {
                            this.txtMinChecks.Text = gridVariableSelect.MinChecks;
                        }
                        if (gridVariableSelect.MaxChecksMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtMaxChecks.Text = "";
                            break;
                        }
                        this.txtMaxChecks.Text = gridVariableSelect.MaxChecks;
                        break;
                    }
                    if (gridVariableSelect.SelectType == SelectQuestionInputType.COMBO)
                    {
                        this.optComboSelect.Checked = true;
                        // The option count is blank for an Undefined list. It is "0" for an empty
                        // list name or for a name that ListManager.GetParentListByName returns
                        // null for, and otherwise it is the list's Count, for example "5" for a
                        // five-item list. m_strComboListName is set only when a non-empty name is
                        // present.
                        if (gridVariableSelect.ComboListMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtNumResponseOptions.Text = "";
                        }
                        else if (gridVariableSelect.ComboList == "")
                        {
                            this.txtNumResponseOptions.Text = "0";
                        }
                        else
                        {
                            this.m_strComboListName = gridVariableSelect.ComboList;
                            comboList = this.ListManager.GetParentListByName(gridVariableSelect.ComboList);
                            if (comboList != null)
                            {
                                this.txtNumResponseOptions.Text = comboList.Count.ToString();
                            }
                            else
                            {
                                this.txtNumResponseOptions.Text = "0";
                            }
                        }
                        if (gridVariableSelect.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.chkRejectDefault.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            this.chkRejectDefault.Checked = gridVariableSelect.RequireResponse;
                        }
                        if (gridVariableSelect.ComboDefaultTextMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtComboDefaultText.Text = "";
                        }
                        else
                        {
                            this.txtComboDefaultText.Text = gridVariableSelect.ComboDefaultText;
                        }
                        if (gridVariableSelect.RandomizeComboOptsMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.chkRandomizeComboOpts.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            this.chkRandomizeComboOpts.Checked = gridVariableSelect.RandomizeComboOpts;
                        }
                        // The list type and its MEV status are copied into members before
                        // RefreshComboRandomization is called, so they are in place when that call
                        // runs.
                        this.m_enumSelVarComboListType = gridVariableSelect.ComboListType;
                        this.m_enumSelVarComboListTypeMEVStatus = gridVariableSelect.ComboListTypeMEVStatus;
                        this.RefreshComboRandomization();
                        break;
                    }
                    // A select type other than RADIO, CHECK or COMBO loads nothing beyond the
                    // index set above.
                    break;
                case GridVariableInputType.Numeric:
                    gridVariableNumeric = (BRASATEC.ZaldeVia.Classes.GridVariableNumeric)this.Variable;
                    this.cboVarType.SelectedIndex = 1;
                    // These check boxes work in three states: Indeterminate for an Undefined
                    // status, otherwise Checked or Unchecked from the stored bool.
                    if (gridVariableNumeric.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkNumericRequireResponse.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkNumericRequireResponse.Checked = gridVariableNumeric.RequireResponse;
                    }
                    if (gridVariableNumeric.AllowDecimalValuesMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkAllowDecimals.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkAllowDecimals.Checked = gridVariableNumeric.AllowDecimalValues;
                    }
                    // Called directly after the state is set, so the handler runs for the loaded
                    // state even when the assignment left CheckState unchanged and so raised no
                    // event.
                    this.chkAllowDecimals_CheckStateChanged(this.chkAllowDecimals, new EventArgs());
                    // Max, min and NA values are held as strings and copied into the boxes as
                    // text, without parsing.
                    if (gridVariableNumeric.MaxValueMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtMaxValue.Text = "";
                    }
                    else
                    {
                        this.txtMaxValue.Text = gridVariableNumeric.MaxValue;
                    }
                    if (gridVariableNumeric.MinValueMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtMinValue.Text = "";
                    }
                    else
                    {
                        this.txtMinValue.Text = gridVariableNumeric.MinValue;
                    }
                    if (gridVariableNumeric.NAValueMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtNAValue.Text = "";
                    }
                    else
                    {
                        this.txtNAValue.Text = gridVariableNumeric.NAValue;
                    }
                    // Input box width is not put in a control here but kept in members. The cast
                    // between the two MEV status enum types keeps the underlying number, so both
                    // enums must number their members alike.
                    this.m_strNumInputBoxWidth = gridVariableNumeric.InputBoxWidth;
                    this.m_enumNumInputBoxWidthMEVStatus = (EMultiEditValueStatus.Enum)gridVariableNumeric.InputBoxWidthMEVStatus;
                    break;
                case GridVariableInputType.OPEN_END:
                    // MaxChars and MinChars go in through TextAsLong, while Width and Height are
                    // assigned as plain text.
                    gridVariableOpenEnd = (BRASATEC.ZaldeVia.Classes.GridVariableOpenEnd)this.Variable;
                    this.cboVarType.SelectedIndex = 2;
                    if (gridVariableOpenEnd.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkOERequireResponse.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkOERequireResponse.Checked = gridVariableOpenEnd.RequireResponse;
                    }
                    if (gridVariableOpenEnd.MultiLineMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkOEMultiLine.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkOEMultiLine.Checked = gridVariableOpenEnd.MultiLine;
                    }
                    if (gridVariableOpenEnd.MaxCharsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.ctlOEMaxChars.Text = "";
                    }
                    else
                    {
                        this.ctlOEMaxChars.TextAsLong = gridVariableOpenEnd.MaxChars;
                    }
                    if (gridVariableOpenEnd.MinCharsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.ctlOEMinChars.Text = "";
                    }
                    else
                    {
                        this.ctlOEMinChars.TextAsLong = gridVariableOpenEnd.MinChars;
                    }
                    if (gridVariableOpenEnd.WidthMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.ctlOEWidth.Text = "";
                    }
                    else
                    {
                        this.ctlOEWidth.Text = gridVariableOpenEnd.Width;
                    }
                    if (gridVariableOpenEnd.HeightMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.ctlOEHeight.Text = "";
                        break;
                    }
                    this.ctlOEHeight.Text = gridVariableOpenEnd.Height;
                    break;
                case GridVariableInputType.CONSTANT_SUM:
                    // Follows the numeric case: the allow-decimals handler is called directly once
                    // its check state is loaded.
                    gridVariableConstantSum = (BRASATEC.ZaldeVia.Classes.GridVariableConstantSum)this.Variable;
                    this.cboVarType.SelectedIndex = 3;
                    if (gridVariableConstantSum.TotalMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtConstSumTotal.Text = "";
                    }
                    else
                    {
                        this.txtConstSumTotal.Text = gridVariableConstantSum.Total;
                    }
                    if (gridVariableConstantSum.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkConstSumRequire.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkConstSumRequire.Checked = gridVariableConstantSum.RequireResponse;
                    }
                    if (gridVariableConstantSum.AllowDecimalsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkConstSumNumericAllowDecimal.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkConstSumNumericAllowDecimal.Checked = gridVariableConstantSum.AllowDecimals;
                    }
                    this.chkConstSumNumericAllowDecimal_CheckStateChanged(this.chkConstSumNumericAllowDecimal, new EventArgs());
                    // RequireSubResponse is shown in chkConstSumNumericRequireZero.
                    if (gridVariableConstantSum.RequireSubResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkConstSumNumericRequireZero.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkConstSumNumericRequireZero.Checked = gridVariableConstantSum.RequireSubResponse;
                    }
                    // The over and under error texts and the input box width stay in members with
                    // their MEV statuses, converted by the same enum cast used for the numeric
                    // width.
                    this.m_enumErrorOverMEVStatus = (EMultiEditValueStatus.Enum)gridVariableConstantSum.ErrorOverMEVStatus;
                    this.m_strConstSumErrorOver = gridVariableConstantSum.ErrorOver;
                    this.m_enumErrorUnderMEVStatus = (EMultiEditValueStatus.Enum)gridVariableConstantSum.ErrorUnderMEVStatus;
                    this.m_strConstSumErrorUnder = gridVariableConstantSum.ErrorUnder;
                    this.m_enumConstSumInputBoxWidthMEVStatus = (EMultiEditValueStatus.Enum)gridVariableConstantSum.InputBoxWidthMEVStatus;
                    this.m_strConstSumInputBoxWidth = gridVariableConstantSum.InputBoxWidth;
                    break;
                case GridVariableInputType.Ranking:
                    gridVariableRanking = (BRASATEC.ZaldeVia.Classes.GridVariableRanking)this.Variable;
                    this.cboVarType.SelectedIndex = 4;
                    // An Undefined rank type clears both options, hides the combo settings and
                    // ends the case, so the require, all-items and min/max ranking values are not
                    // loaded.
                    if (gridVariableRanking.RankTypeMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.optRankNumeric.Checked = false;
                        this.optRankComboBox.Checked = false;
                        this.fraRankComboBoxSettings.Visible = false;
                        break;
                    }
                    // Any rank type other than NUMERIC is treated as the combo box kind. It loads
                    // the list count, randomization, list type and default text in the same way as
                    // the select combo branch, including "0" for an empty or unresolved list name.
                    if (gridVariableRanking.RankType == RankingQuestionInputType.NUMERIC)
                    {
                        this.optRankNumeric.Checked = true;
                    }
                    else
                    {
                        this.optRankComboBox.Checked = true;
                        if (gridVariableRanking.ComboListMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtRankNumRespOpts.Text = "";
                        }
                        else if (gridVariableRanking.ComboList == "")
                        {
                            this.txtRankNumRespOpts.Text = "0";
                        }
                        else
                        {
                            this.m_strRankListName = gridVariableRanking.ComboList;
                            comboList = this.ListManager.GetParentListByName(gridVariableRanking.ComboList);
                            if (comboList != null)
                            {
                                this.txtRankNumRespOpts.Text = comboList.Count.ToString();
                            }
                            else
                            {
                                this.txtRankNumRespOpts.Text = "0";
                            }
                        }
                        if (gridVariableRanking.RandRespOptsMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.chkRankRandRespOpts.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            this.chkRankRandRespOpts.Checked = gridVariableRanking.RandRespOpts;
                        }
                        this.m_enumRankVarComboListType = gridVariableRanking.ComboListType;
                        this.m_enumRankVarComboListTypeMEVStatus = gridVariableRanking.ComboListTypeMEVStatus;
                        // Runs after the rank list type members are set, as in the select combo
                        // branch.
                        this.RefreshRankRandomization();
                        if (gridVariableRanking.ComboDefaultTextMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            this.txtRankDefaultText.Text = "";
                        }
                        else
                        {
                            this.txtRankDefaultText.Text = gridVariableRanking.ComboDefaultText;
                        }
                    }
                    // Require response and the all-or-some choice apply to both rank kinds.
                    if (gridVariableRanking.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.chkRankRequire.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        this.chkRankRequire.Checked = gridVariableRanking.RequireResponse;
                    }
                    // Same pattern as the check verification type: for Undefined, the some-items
                    // handler is called directly and has an effect only if optRankSomeItems is
                    // already checked.
                    if (gridVariableRanking.RankAllItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.optRankSomeItems_CheckedChanged(this.optRankSomeItems, new EventArgs());
                    }
                    else if (gridVariableRanking.RankAllItems)
                    {
                        this.optRankAllItems.Checked = true;
                    }
                    else
                    {
                        this.optRankSomeItems.Checked = true;
                    }
                    // Min and max ranked item counts are loaded whatever the all-or-some choice
                    // is.
                    if (gridVariableRanking.MinRankNumItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtMinRankNumItems.Text = "";
                    }
                    else
                    {
                        this.txtMinRankNumItems.Text = gridVariableRanking.MinRankNumItems;
                    }
                    if (gridVariableRanking.MaxRankNumItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        this.txtMaxRankNumItems.Text = "";
                        break;
                    }
                    this.txtMaxRankNumItems.Text = gridVariableRanking.MaxRankNumItems;
                    break;
            }
            // Runs after every control assignment and direct handler call above, some of which set
            // m_bChanged members, so it works on the fully loaded form.
            this.InitializeMembersForChangedStatus();
        }

        /// <summary>
        /// Shows a fixed explanation of the Error Text setting in a modal dialog with no owner; the
        /// using block disposes the tip form once the dialog returns.
        /// </summary>
        private void imgErrorStringTip_Click(object sender, EventArgs e)
        {
            using (frmTip frmTip = new frmTip() {
                TipText = "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question." })
                BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frmTip, null);
        }

        /// <summary>
        /// Each text change handler raises one m_bChanged flag and never clears it, so a flag means
        /// the matching box was edited, not that its value now differs from Variable.
        /// </summary>
        private void txtMaxChecks_Change(object Sender, EventArgs e)
        {
            this.m_bChangedSelMaxChecks = true;
        }

        private void txtMinChecks_Change(object Sender, EventArgs e)
        {
            this.m_bChangedSelMinChecks = true;
        }

        private void txtMinRankNumItems_Change(object Sender, EventArgs e)
        {
            this.m_bChangedMinRankNumItems = true;
        }

        private void txtMaxRankNumItems_Change(object Sender, EventArgs e)
        {
            this.m_bChangedMaxRankNumItems = true;
        }

        /// <summary>
        /// Option handlers act only for the button that became checked. CheckedChanged also fires
        /// on the button being cleared in the same group, and acting then would undo the setup for
        /// the newly chosen option.
        /// </summary>
        private void optCheckNoRange_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optCheckNoRange.Checked)
            {
                // With no range check, the min/max boxes are disabled but their text is kept.
                this.txtMinChecks.Enabled = false;
                this.txtMaxChecks.Enabled = false;
                this.m_bChangedSelCheckVerType = true;
            }
        }

        private void optCheckRange_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optCheckRange.Checked)
            {
                this.txtMinChecks.Enabled = true;
                this.txtMaxChecks.Enabled = true;
                this.m_bChangedSelCheckVerType = true;
            }
        }

        /// <summary>
        /// Each select kind shows its own settings frame and hides the other two, so exactly one of
        /// the three frames is visible after a kind is chosen.
        /// </summary>
        private void optCheckSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optCheckSelect.Checked)
            {
                this.fraRadioButtonSettings.Visible = false;
                this.fraComboBoxSettings.Visible = false;
                this.fraCheckBoxSettings.Visible = true;
                this.m_bChangedSelType = true;
            }
        }

        private void optComboSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optComboSelect.Checked)
            {
                this.fraRadioButtonSettings.Visible = false;
                this.fraCheckBoxSettings.Visible = false;
                this.fraComboBoxSettings.Visible = true;
                this.m_bChangedSelType = true;
            }
        }

        private void optRadioSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRadioSelect.Checked)
            {
                this.fraCheckBoxSettings.Visible = false;
                this.fraComboBoxSettings.Visible = false;
                this.fraRadioButtonSettings.Visible = true;
                this.m_bChangedSelType = true;
            }
        }

        /// <summary>
        /// All items disables the min/max ranked count boxes and optRankSomeItems enables them
        /// again; both record the choice in m_bChangedRankAllItems.
        /// </summary>
        private void optRankAllItems_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRankAllItems.Checked)
            {
                this.txtMinRankNumItems.Enabled = false;
                this.txtMaxRankNumItems.Enabled = false;
                this.m_bChangedRankAllItems = true;
            }
        }

        /// <summary>
        /// Numeric ranking hides the combo settings frame and optRankComboBox shows it again; both
        /// record the change in m_bChangedRankType.
        /// </summary>
        private void optRankNumeric_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRankNumeric.Checked)
            {
                this.fraRankComboBoxSettings.Visible = false;
                this.m_bChangedRankType = true;
            }
        }

        private void optRankComboBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRankComboBox.Checked)
            {
                this.fraRankComboBoxSettings.Visible = true;
                this.m_bChangedRankType = true;
            }
        }

        private void optRankSomeItems_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRankSomeItems.Checked)
            {
                this.txtMinRankNumItems.Enabled = true;
                this.txtMaxRankNumItems.Enabled = true;
                this.m_bChangedRankAllItems = true;
            }
        }

        private void txtComboDefaultText_Change(object sender, EventArgs e)
        {
            this.m_bChangedSelComboDefault = true;
        }

        private void txtConstSumTotal_Change(object Sender, EventArgs e)
        {
            this.m_bChangedCSTotal = true;
        }

        private void txtErrorString_Change(object sender, EventArgs e)
        {
            this.m_bChangedErrorString = true;
        }

        private void txtInputLabel_Change(object sender, EventArgs e)
        {
            this.m_bChangedInputLabel = true;
        }

        /// <summary>
        /// The numeric max, min and NA boxes each have their own flag, so editing one bound does
        /// not mark the others as changed.
        /// </summary>
        private void txtMaxValue_Change(object Sender, EventArgs e)
        {
            this.m_bChangedNumMax = true;
        }

        private void txtMinValue_Change(object Sender, EventArgs e)
        {
            this.m_bChangedNumMin = true;
        }

        private void txtNAValue_Change(object Sender, EventArgs e)
        {
            this.m_bChangedNumNA = true;
        }

        private void txtRankDefaultText_Change(object sender, EventArgs e)
        {
            this.m_bChangedRankDefaultText = true;
        }

        /// <summary>
        /// Opens the topic in HelpContextId, which Load sets, and marks the event handled so it is
        /// not passed on to the parent control.
        /// </summary>
        private void frmGridVariableEdit_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Edits a SyntaxEditor's text in a larger modal editor owned by this form. The text goes
        /// in through StringHelpers.SingleToMultiLine and comes back through MultiToSingleLine, so
        /// the box keeps its single-line form; on any result other than OK the box is left
        /// unchanged.
        /// </summary>
        private void HandleEditTextClick(SyntaxEditor oInputBox)
        {
            using (SyntaxEditorForm syntaxEditorForm = new SyntaxEditorForm())
            {
                syntaxEditorForm.EditText = StringHelpers.SingleToMultiLine(oInputBox.Text);
                syntaxEditorForm.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(syntaxEditorForm, this) != DialogResult.OK)
                    return;
                // The edited text is read back inside the using block, before the dialog form is
                // disposed.
                oInputBox.Text = StringHelpers.MultiToSingleLine(syntaxEditorForm.EditText);
            }
        }
    }
}
