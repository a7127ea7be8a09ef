/*
 * Fills the grid row/column editing dialog from GridVariable when it loads, and records through
 * m_bChanged flags which settings are touched afterwards. The load handler first sets the HTML
 * language on the syntax editors and initializes the input boxes against _lighthouseProject. It
 * then maps each property of the variable onto a control. A property whose multi-edit status is
 * Undefined becomes a blank text, an indeterminate check box or a combo index of -1. A switch on
 * VariableType casts GridVariable to its subtype and shows only the matching settings frames,
 * while the CheckedChanged and _Change handlers swap frames, enable or disable range boxes and
 * raise the flags.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using StringHelpers = BRASATEC.ZaldeVia.Modules.StringHelpers;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

internal partial class EditGridVariableForm : Form
{
    /// <summary>
    /// Runs as the form loads. GridVariable and _lighthouseProject must already be set, because
    /// both are dereferenced here without a null check.
    /// </summary>
    private void frmGridVariableEdit_Load(object sender, EventArgs e)
    {
        // The six syntax editors share the HTML language, so their text is highlighted as HTML.
        // HandleEditTextClick gives its pop-up editor the same language.
        txtErrorString.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        txtComboDefaultText.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        txtRankDefaultText.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        txtInputLabel.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        txtListItem.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        txtLabel.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        // Every box is bound to the same project and differs only in the boolean flags. txtNAValue
        // differs from txtMaxValue and txtMinValue only in its second argument, and the count and
        // total boxes pass all five as false.
        txtNAValue.Initialize(_lighthouseProject, false, true, true, false, false);
        txtMaxValue.Initialize(_lighthouseProject, false, false, true, false, false);
        txtMinValue.Initialize(_lighthouseProject, false, false, true, false, false);
        txtMaxChecks.Initialize(_lighthouseProject, false, false, false, false, false);
        txtMinChecks.Initialize(_lighthouseProject, false, false, false, false, false);
        txtMaxRankNumItems.Initialize(_lighthouseProject, false, false, false, false, false);
        txtMinRankNumItems.Initialize(_lighthouseProject, false, false, false, false, false);
        txtConstSumTotal.Initialize(_lighthouseProject, false, false, false, false, false);
        // These are typed views of GridVariable. At most one of them is assigned, by the cast in
        // the switch case that matches VariableType.
        PredefinedList comboParentList = null;
        GridVariableNumeric numericVariable = null;
        GridVariableOpenEnd openEndVariable = null;
        GridVariableSelect selectVariable = null;
        GridVariableConstantSum constantSumVariable = null;
        GridVariableRanking rankingVariable = null;
        _helpContextId = "grid-question-add-row-column";
        // Defaults are applied before any property is read, so every property handled below
        // overwrites them. A control the switch leaves untouched keeps whatever this call set.
        InitControlsWithDefaults();
        // In multi-variable editing, the item text and the label are blanked and locked together
        // with their edit button and frame, so ListItemText and ListItemLabel are not shown at
        // all.
        if (_multiVariableEdit)
        {
            txtListItem.Text = "";
            txtListItem.Enabled = false;
            cmdEditListItem.Enabled = false;
            txtLabel.Text = "";
            txtLabel.Enabled = false;
            fraListItem.Enabled = false;
        }
        else
        {
            txtListItem.Text = ListItemText;
            txtLabel.Text = ListItemLabel;
            // With item-text editing disallowed, the text stays visible, but the box, its edit
            // button and the frame are disabled.
            if (!_allowItemTextEdit)
            {
                txtListItem.Enabled = false;
                cmdEditListItem.Enabled = false;
                txtListItem.Enabled = false;
                fraListItem.Enabled = false;
            }
        }

        // The caption is completed further down. Adding gives "Add Grid Row/Column and Question
        // Settings". Editing gives "Edit Grid Row/Column and Question Settings" and hides the
        // Enter hint.
        if (_addingVariable)
        {
            Text = "Add Grid Row/Column";
        }
        else
        {
            lblEnterTwiceHint.Visible = false;
            Text = "Edit Grid Row/Column";
        }

        fraListItem.Text = "Row/Column Label";
        // The hint is built in two pieces. After the append below, it reads "(Hint:  Press ENTER
        // twice to enter next Row/Column with the same question settings.)".
        lblEnterTwiceHint.Text = "(Hint:  Press ENTER twice to enter next Row/Column";
        fraVarType.Text = "Row/Column Question Type";

        // _helpContextId keeps this value after load, and frmGridVariableEdit_HelpRequested passes
        // it to ShowHelpTopic.
        _helpContextId = "grid-question-edit-row-column";
        Text += " and Question Settings";
        lblEnterTwiceHint.Text += " with the same question settings.)";

        // alignment is reused for all three alignment combos below. Each mapping is hard-coded to
        // that combo's item order.
        ElementAlignment alignment;
        // An Undefined status clears the selection with index -1 instead of choosing a default.
        // Otherwise LEFT, CENTER and RIGHT select 1, 2 and 3, and any other alignment falls to
        // index 0; for example, RIGHT selects 3.
        if (GridVariable.CellTextAlignMEVStatus == MultiEditValueStatus.Undefined)
        {
            cboCellTextAlign.SelectedIndex = -1;
        }
        else
        {
            alignment = GridVariable.CellTextAlign;
            switch (alignment)
            {
                case ElementAlignment.LEFT:
                    cboCellTextAlign.SelectedIndex = 1;
                    break;
                case ElementAlignment.CENTER:
                    cboCellTextAlign.SelectedIndex = 2;
                    break;
                case ElementAlignment.RIGHT:
                    cboCellTextAlign.SelectedIndex = 3;
                    break;
                default:
                    cboCellTextAlign.SelectedIndex = 0;
                    break;
            }
        }

        // Vertical alignment uses the same scheme: DEFAULT 0, TOP 1, MIDDLE 2, BOTTOM 3. Any other
        // value also lands on 0.
        if (GridVariable.CellTextVAlignMEVStatus == MultiEditValueStatus.Undefined)
        {
            cboCellTextVAlign.SelectedIndex = -1;
        }
        else
        {
            alignment = GridVariable.CellTextVAlign;
            switch (alignment)
            {
                case ElementAlignment.DEFAULT:
                    cboCellTextVAlign.SelectedIndex = 0;
                    break;
                case ElementAlignment.TOP:
                    cboCellTextVAlign.SelectedIndex = 1;
                    break;
                case ElementAlignment.MIDDLE:
                    cboCellTextVAlign.SelectedIndex = 2;
                    break;
                case ElementAlignment.BOTTOM:
                    cboCellTextVAlign.SelectedIndex = 3;
                    break;
                default:
                    cboCellTextVAlign.SelectedIndex = 0;
                    break;
            }
        }

        // Undefined texts are blanked rather than filled with the property value, so an empty box
        // stands for an undefined status.
        if (GridVariable.InputLabelMEVStatus == MultiEditValueStatus.Undefined)
        {
            txtInputLabel.Text = "";
        }
        else
        {
            txtInputLabel.Text = GridVariable.InputLabel;
        }

        // The position combo has two entries. RIGHT selects 1, and LEFT or any other value selects
        // 0.
        if (GridVariable.InputLabelPosMEVStatus == MultiEditValueStatus.Undefined)
        {
            cboInputLabelPos.SelectedIndex = -1;
        }
        else
        {
            alignment = GridVariable.InputLabelPos;
            switch (alignment)
            {
                case ElementAlignment.LEFT:
                    cboInputLabelPos.SelectedIndex = 0;
                    break;
                case ElementAlignment.RIGHT:
                    cboInputLabelPos.SelectedIndex = 1;
                    break;
                default:
                    cboInputLabelPos.SelectedIndex = 0;
                    break;
            }
        }

        if (GridVariable.ErrorStringMEVStatus == MultiEditValueStatus.Undefined)
        {
            txtErrorString.Text = "";
        }
        else
        {
            txtErrorString.Text = GridVariable.ErrorString;
        }

        // cboVarType indexes follow this order: Select 0, Numeric 1, OPEN_END 2, CONSTANT_SUM 3,
        // Ranking 4. Each case casts GridVariable to the subtype for its VariableType, so an
        // object of another class throws InvalidCastException here.
        switch (GridVariable.VariableType)
        {
            // With no defined type, nothing is selected in cboVarType and all five settings frames
            // are hidden.
            case GridVariableInputType.Undefined:
                cboVarType.SelectedIndex = -1;
                fraCheckBoxSettings.Visible = false;
                fraComboBoxSettings.Visible = false;
                fraRadioButtonSettings.Visible = false;
                fraConstSumNumericSettings.Visible = false;
                fraRankComboBoxSettings.Visible = false;
                break;
            case GridVariableInputType.Select:
                selectVariable = (GridVariableSelect)GridVariable;
                cboVarType.SelectedIndex = 0;
                // An undefined select type unchecks all three option buttons and hides their
                // frames. A defined type checks one button, whose CheckedChanged handler, if
                // wired, shows its frame and sets m_bChangedSelType.
                if (selectVariable.SelectTypeMEVStatus == MultiEditValueStatus.Undefined)
                {
                    optRadioSelect.Checked = false;
                    optCheckSelect.Checked = false;
                    optComboSelect.Checked = false;
                    fraRadioButtonSettings.Visible = false;
                    fraCheckBoxSettings.Visible = false;
                    fraComboBoxSettings.Visible = false;
                }
                else if (selectVariable.SelectType == SelectQuestionInputType.RADIO)
                {
                    optRadioSelect.Checked = true;
                    if (selectVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        // Indeterminate is the third check-box state. Every Undefined Boolean in
                        // this method uses it, while a defined value goes through Checked as true
                        // or false.
                        chkRadioRequireResponse.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        chkRadioRequireResponse.Checked = selectVariable.RequireResponse;
                    }
                }
                else if (selectVariable.SelectType == SelectQuestionInputType.CHECK)
                {
                    optCheckSelect.Checked = true;
                    if (selectVariable.CheckVerTypeMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        // The handler is called directly, so the option buttons are not changed.
                        // Because it tests optCheckNoRange.Checked first, it only disables the
                        // range boxes and sets m_bChangedSelCheckVerType when that button is
                        // already checked.
                        optCheckNoRange_CheckedChanged(optCheckNoRange, new EventArgs());
                    }
                    else if (selectVariable.CheckVerType == CheckVerificationType.NONE)
                    {
                        optCheckNoRange.Checked = true;
                    }
                    else
                    {
                        optCheckRange.Checked = true;
                    }

                    if (selectVariable.MinChecksMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtMinChecks.Text = "";
                    }
                    else
                    {
                        txtMinChecks.Text = selectVariable.MinChecks;
                    }

                    if (selectVariable.MaxChecksMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtMaxChecks.Text = "";
                    }
                    else
                    {
                        txtMaxChecks.Text = selectVariable.MaxChecks;
                    }
                }
                else if (selectVariable.SelectType == SelectQuestionInputType.COMBO)
                {
                    optComboSelect.Checked = true;
                    // The response-option count follows these rules. Undefined leaves it blank, an
                    // empty list name shows 0, and a named list shows the Count of its parent
                    // list: for example, 12 for a list holding 12 items, or 0 when no list of that
                    // name exists.
                    if (selectVariable.ComboListMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtNumResponseOptions.Text = "";
                    }
                    else if (selectVariable.ComboList == "")
                    {
                        txtNumResponseOptions.Text = "0";
                    }
                    else
                    {
                        // The list name is stored only in the named-list case. With an undefined
                        // or empty name, m_strComboListName keeps its previous value.
                        m_strComboListName = selectVariable.ComboList;
                        comboParentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(selectVariable.ComboList);
                        if (comboParentList != null)
                        {
                            txtNumResponseOptions.Text = comboParentList.Count.ToString();
                        }
                        else
                        {
                            txtNumResponseOptions.Text = "0";
                        }
                    }

                    // The reject-default box is driven by RequireResponse, the same property the
                    // radio case shows in chkRadioRequireResponse.
                    if (selectVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        chkRejectDefault.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        chkRejectDefault.Checked = selectVariable.RequireResponse;
                    }

                    if (selectVariable.ComboDefaultTextMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtComboDefaultText.Text = "";
                    }
                    else
                    {
                        txtComboDefaultText.Text = selectVariable.ComboDefaultText;
                    }

                    if (selectVariable.RandomizeComboOptsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        chkRandomizeComboOpts.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        chkRandomizeComboOpts.Checked = selectVariable.RandomizeComboOpts;
                    }

                    // List type and its status are placed in fields just before
                    // RefreshComboRandomization, so that call runs after they hold this variable's
                    // values.
                    m_enumSelVarComboListType = selectVariable.ComboListType;
                    m_enumSelVarComboListTypeMEVStatus = selectVariable.ComboListTypeMEVStatus;
                    RefreshComboRandomization();
                }

                break;
            case GridVariableInputType.Numeric:
                numericVariable = (GridVariableNumeric)GridVariable;
                cboVarType.SelectedIndex = 1;
                // The Numeric case fills require-response, decimals, max, min and the NA value in
                // that order. Each of them is blank or indeterminate when its status is Undefined.
                if (numericVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkNumericRequireResponse.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkNumericRequireResponse.Checked = numericVariable.RequireResponse;
                }

                if (numericVariable.AllowDecimalValuesMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkAllowDecimals.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkAllowDecimals.Checked = numericVariable.AllowDecimalValues;
                }

                // This is called directly because WinForms raises CheckStateChanged only when the
                // state actually changes. When the loaded value equals the current state, no event
                // fires, so the direct call makes the handler run once for the loaded state either
                // way.
                chkAllowDecimals_CheckStateChanged(chkAllowDecimals, new EventArgs());
                if (numericVariable.MaxValueMEVStatus == MultiEditValueStatus.Undefined)
                {
                    txtMaxValue.Text = "";
                }
                else
                {
                    txtMaxValue.Text = numericVariable.MaxValue;
                }

                if (numericVariable.MinValueMEVStatus == MultiEditValueStatus.Undefined)
                {
                    txtMinValue.Text = "";
                }
                else
                {
                    txtMinValue.Text = numericVariable.MinValue;
                }

                if (numericVariable.NAValueMEVStatus == MultiEditValueStatus.Undefined)
                {
                    txtNAValue.Text = "";
                }
                else
                {
                    txtNAValue.Text = numericVariable.NAValue;
                }

                // The input box width has no control here. Its value and status are kept in fields
                // instead.
                m_strNumInputBoxWidth = numericVariable.InputBoxWidth;
                m_enumNumInputBoxWidthMEVStatus = numericVariable.InputBoxWidthMEVStatus;
                break;
            case GridVariableInputType.OPEN_END:
                openEndVariable = (GridVariableOpenEnd)GridVariable;
                cboVarType.SelectedIndex = 2;
                if (openEndVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkOERequireResponse.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkOERequireResponse.Checked = openEndVariable.RequireResponse;
                }

                if (openEndVariable.MultiLineMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkOEMultiLine.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkOEMultiLine.Checked = openEndVariable.MultiLine;
                }

                // Undefined statuses clear the control's Text. Defined max and min chars are
                // written through Value, while width and height are written through Text.
                if (openEndVariable.MaxCharsMEVStatus == MultiEditValueStatus.Undefined)
                {
                    ctlOEMaxChars.Text = "";
                }
                else
                {
                    ctlOEMaxChars.Value = openEndVariable.MaxChars;
                }

                if (openEndVariable.MinCharsMEVStatus == MultiEditValueStatus.Undefined)
                {
                    ctlOEMinChars.Text = "";
                }
                else
                {
                    ctlOEMinChars.Value = openEndVariable.MinChars;
                }

                if (openEndVariable.WidthMEVStatus == MultiEditValueStatus.Undefined)
                {
                    ctlOEWidth.Text = "";
                }
                else
                {
                    ctlOEWidth.Text = openEndVariable.Width;
                }

                if (openEndVariable.HeightMEVStatus == MultiEditValueStatus.Undefined)
                {
                    ctlOEHeight.Text = "";
                }
                else
                {
                    ctlOEHeight.Text = openEndVariable.Height;
                }

                break;
            case GridVariableInputType.CONSTANT_SUM:
                // The constant-sum total goes into txtConstSumTotal as text, blank when Undefined.
                constantSumVariable = (GridVariableConstantSum)GridVariable;
                cboVarType.SelectedIndex = 3;
                if (constantSumVariable.TotalMEVStatus == MultiEditValueStatus.Undefined)
                {
                    txtConstSumTotal.Text = "";
                }
                else
                {
                    txtConstSumTotal.Text = constantSumVariable.Total;
                }

                if (constantSumVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkConstSumRequire.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkConstSumRequire.Checked = constantSumVariable.RequireResponse;
                }

                if (constantSumVariable.AllowDecimalsMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkConstSumNumericAllowDecimal.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkConstSumNumericAllowDecimal.Checked = constantSumVariable.AllowDecimals;
                }

                // This is a direct call for the same reason as chkAllowDecimals above: it runs
                // even when the assignment did not change the check state.
                chkConstSumNumericAllowDecimal_CheckStateChanged(chkConstSumNumericAllowDecimal, new EventArgs());
                if (constantSumVariable.RequireSubResponseMEVStatus == MultiEditValueStatus.Undefined)
                {
                    chkConstSumNumericRequireZero.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    chkConstSumNumericRequireZero.Checked = constantSumVariable.RequireSubResponse;
                }

                // The over and under error texts and the input width are kept in fields with their
                // statuses, not shown in controls on load.
                m_enumErrorOverMEVStatus = constantSumVariable.ErrorOverMEVStatus;
                m_strConstSumErrorOver = constantSumVariable.ErrorOver;
                m_enumErrorUnderMEVStatus = constantSumVariable.ErrorUnderMEVStatus;
                m_strConstSumErrorUnder = constantSumVariable.ErrorUnder;
                m_enumConstSumInputBoxWidthMEVStatus = constantSumVariable.InputBoxWidthMEVStatus;
                m_strConstSumInputBoxWidth = constantSumVariable.InputBoxWidth;
                break;
            case GridVariableInputType.Ranking:
                rankingVariable = (GridVariableRanking)GridVariable;
                cboVarType.SelectedIndex = 4;
                // An undefined rank type unchecks both buttons, hides the combo frame and skips
                // every other ranking setting. Require-response, rank-all and the item counts are
                // then left as they were before this switch.
                if (rankingVariable.RankTypeMEVStatus == MultiEditValueStatus.Undefined)
                {
                    optRankNumeric.Checked = false;
                    optRankComboBox.Checked = false;
                    fraRankComboBoxSettings.Visible = false;
                }
                else
                {
                    // Any rank type other than NUMERIC is treated as the combo-box style.
                    if (rankingVariable.RankType == RankingQuestionInputType.NUMERIC)
                    {
                        optRankNumeric.Checked = true;
                    }
                    else
                    {
                        optRankComboBox.Checked = true;
                        // The count rules match the select combo: blank for Undefined, 0 for an
                        // empty or unknown list name, otherwise the parent list's Count.
                        if (rankingVariable.ComboListMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            txtRankNumRespOpts.Text = "";
                        }
                        else if (rankingVariable.ComboList == "")
                        {
                            txtRankNumRespOpts.Text = "0";
                        }
                        else
                        {
                            m_strRankListName = rankingVariable.ComboList;
                            comboParentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(rankingVariable.ComboList);
                            if (comboParentList != null)
                            {
                                txtRankNumRespOpts.Text = comboParentList.Count.ToString();
                            }
                            else
                            {
                                txtRankNumRespOpts.Text = "0";
                            }
                        }

                        if (rankingVariable.RandRespOptsMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            chkRankRandRespOpts.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            chkRankRandRespOpts.Checked = rankingVariable.RandRespOpts;
                        }

                        m_enumRankVarComboListType = rankingVariable.ComboListType;
                        m_enumRankVarComboListTypeMEVStatus = rankingVariable.ComboListTypeMEVStatus;
                        // This is called after both list-type fields are set, in the same order as
                        // the select combo path.
                        RefreshRankRandomization();
                        if (rankingVariable.ComboDefaultTextMEVStatus == MultiEditValueStatus.Undefined)
                        {
                            txtRankDefaultText.Text = "";
                        }
                        else
                        {
                            txtRankDefaultText.Text = rankingVariable.ComboDefaultText;
                        }
                    }

                    if (rankingVariable.RequireResponseMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        chkRankRequire.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        chkRankRequire.Checked = rankingVariable.RequireResponse;
                    }

                    if (rankingVariable.RankAllItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        // As with optCheckNoRange above, the direct call only enables the min and
                        // max boxes and sets m_bChangedRankAllItems when optRankSomeItems is
                        // already checked.
                        optRankSomeItems_CheckedChanged(optRankSomeItems, new EventArgs());
                    }
                    else if (rankingVariable.RankAllItems)
                    {
                        optRankAllItems.Checked = true;
                    }
                    else
                    {
                        optRankSomeItems.Checked = true;
                    }

                    if (rankingVariable.MinRankNumItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtMinRankNumItems.Text = "";
                    }
                    else
                    {
                        txtMinRankNumItems.Text = rankingVariable.MinRankNumItems;
                    }

                    if (rankingVariable.MaxRankNumItemsMEVStatus == MultiEditValueStatus.Undefined)
                    {
                        txtMaxRankNumItems.Text = "";
                    }
                    else
                    {
                        txtMaxRankNumItems.Text = rankingVariable.MaxRankNumItems;
                    }
                }

                break;
        }

        // This is called last, after every control assignment above. Many of those assignments can
        // raise change handlers that set m_bChanged flags, so moving this call earlier would let
        // those handlers run after it.
        InitializeMembersForChangedStatus();
    }

    /// <summary>
    /// Shows a fixed explanation of the Error Text setting in an information dialog with a single
    /// OK button. Nothing on the form changes.
    /// </summary>
    private void imgErrorStringTip_Click(object sender, EventArgs e)
    {
        ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
            "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.",
            "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information, null);
    }

    /// <summary>
    /// Each _Change handler only sets its own flag, and nothing here clears it. A Text assignment
    /// in the load handler can also set it if the event fires for programmatic changes.
    /// </summary>
    private void txtMaxChecks_Change(object Sender, EventArgs e)
    {
        m_bChangedSelMaxChecks = true;
    }

    private void txtMinChecks_Change(object Sender, EventArgs e)
    {
        m_bChangedSelMinChecks = true;
    }

    private void txtMinRankNumItems_Change(object Sender, EventArgs e)
    {
        m_bChangedMinRankNumItems = true;
    }

    private void txtMaxRankNumItems_Change(object Sender, EventArgs e)
    {
        m_bChangedMaxRankNumItems = true;
    }

    /// <summary>
    /// CheckedChanged fires both when a button gains its check and when it loses it. Acting only
    /// when Checked is true means that, when the two range buttons switch, only the newly checked
    /// button's handler does any work.
    /// </summary>
    private void optCheckNoRange_CheckedChanged(object sender, EventArgs e)
    {
        if (optCheckNoRange.Checked)
        {
            txtMinChecks.Enabled = false;
            txtMaxChecks.Enabled = false;
            m_bChangedSelCheckVerType = true;
        }
    }

    /// <summary>
    /// This is the counterpart of optCheckNoRange: it enables both check-count boxes again and sets
    /// the same verification-type flag.
    /// </summary>
    private void optCheckRange_CheckedChanged(object sender, EventArgs e)
    {
        if (optCheckRange.Checked)
        {
            txtMinChecks.Enabled = true;
            txtMaxChecks.Enabled = true;
            m_bChangedSelCheckVerType = true;
        }
    }

    /// <summary>
    /// Each of the three select-type handlers hides the other two frames before showing its own.
    /// After any switch, one of the radio, check-box and combo frames is visible.
    /// </summary>
    private void optCheckSelect_CheckedChanged(object sender, EventArgs e)
    {
        if (optCheckSelect.Checked)
        {
            fraRadioButtonSettings.Visible = false;
            fraComboBoxSettings.Visible = false;
            fraCheckBoxSettings.Visible = true;
            m_bChangedSelType = true;
        }
    }

    private void optComboSelect_CheckedChanged(object sender, EventArgs e)
    {
        if (optComboSelect.Checked)
        {
            fraRadioButtonSettings.Visible = false;
            fraCheckBoxSettings.Visible = false;
            fraComboBoxSettings.Visible = true;
            m_bChangedSelType = true;
        }
    }

    private void optRadioSelect_CheckedChanged(object sender, EventArgs e)
    {
        if (optRadioSelect.Checked)
        {
            fraCheckBoxSettings.Visible = false;
            fraComboBoxSettings.Visible = false;
            fraRadioButtonSettings.Visible = true;
            m_bChangedSelType = true;
        }
    }

    /// <summary>
    /// This disables the rank min and max boxes. optRankSomeItems_CheckedChanged enables them
    /// again, and both set m_bChangedRankAllItems.
    /// </summary>
    private void optRankAllItems_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankAllItems.Checked)
        {
            txtMinRankNumItems.Enabled = false;
            txtMaxRankNumItems.Enabled = false;
            m_bChangedRankAllItems = true;
        }
    }

    /// <summary>
    /// Numeric ranking hides the combo settings frame and optRankComboBox shows it. Both set
    /// m_bChangedRankType.
    /// </summary>
    private void optRankNumeric_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankNumeric.Checked)
        {
            fraRankComboBoxSettings.Visible = false;
            m_bChangedRankType = true;
        }
    }

    private void optRankComboBox_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankComboBox.Checked)
        {
            fraRankComboBoxSettings.Visible = true;
            m_bChangedRankType = true;
        }
    }

    private void optRankSomeItems_CheckedChanged(object sender, EventArgs e)
    {
        if (optRankSomeItems.Checked)
        {
            txtMinRankNumItems.Enabled = true;
            txtMaxRankNumItems.Enabled = true;
            m_bChangedRankAllItems = true;
        }
    }

    /// <summary>
    /// Sets m_bChangedSelComboDefault for the select-combo default text. txtRankDefaultText has its
    /// own separate flag below.
    /// </summary>
    private void txtComboDefaultText_Change(object sender, EventArgs e)
    {
        m_bChangedSelComboDefault = true;
    }

    private void txtConstSumTotal_Change(object Sender, EventArgs e)
    {
        m_bChangedCSTotal = true;
    }

    /// <summary>
    /// The error text is shared by all variable types, so its flag is set whatever type is
    /// selected.
    /// </summary>
    private void txtErrorString_Change(object sender, EventArgs e)
    {
        m_bChangedErrorString = true;
    }

    private void txtInputLabel_Change(object sender, EventArgs e)
    {
        m_bChangedInputLabel = true;
    }

    /// <summary>
    /// The numeric max, min and NA boxes each raise their own flag, so one of them can be changed
    /// without marking the others.
    /// </summary>
    private void txtMaxValue_Change(object Sender, EventArgs e)
    {
        m_bChangedNumMax = true;
    }

    private void txtMinValue_Change(object Sender, EventArgs e)
    {
        m_bChangedNumMin = true;
    }

    private void txtNAValue_Change(object Sender, EventArgs e)
    {
        m_bChangedNumNA = true;
    }

    private void txtRankDefaultText_Change(object sender, EventArgs e)
    {
        m_bChangedRankDefaultText = true;
    }

    /// <summary>
    /// Opens the topic for _helpContextId. Setting Handled stops WinForms from passing the help
    /// request on to the parent control.
    /// </summary>
    private void frmGridVariableEdit_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        HelpProvider.ShowHelpTopic(_helpContextId);
        hlpevent.Handled = true;
    }

    /// <summary>
    /// A plain Enter, with no Shift, Ctrl or Alt, while txtListItem has focus submits as if OK were
    /// clicked. SuppressKeyPress keeps the editor from also handling the keystroke. A form-level
    /// KeyDown only sees a child control's keys when KeyPreview is on.
    /// </summary>
    private void EditGridVariableForm_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None && ActiveControl == txtListItem)
        {
            e.SuppressKeyPress = true;
            cmdOK_Click(cmdOK, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Fills the label array by position: slot 0 gets _lblInputLabelPos_0 and slot 1 gets
    /// _lblInputLabelPos_1. The array must already exist with at least two slots.
    /// </summary>
    private void InitializelblInputLabelPos()
    {
        lblInputLabelPos[1] = _lblInputLabelPos_1;
        lblInputLabelPos[0] = _lblInputLabelPos_0;
    }

    /// <summary>
    /// Opens a larger HTML editor on oInputBox's text, expanded with SingleToMultiLine. Only when
    /// the dialog returns true is the result folded back with MultiToSingleLine and written to the
    /// box. A false or null result leaves the box unchanged.
    /// </summary>
    private void HandleEditTextClick(SyntaxEditor oInputBox)
    {
        SyntaxEditorForm form = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = StringHelpers.SingleToMultiLine(oInputBox.Text), Language = LanguageSyntaxSingletons.HtmlLanguage };
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
        {
            oInputBox.Text = StringHelpers.MultiToSingleLine(form.EditText);
        }
    }
}
