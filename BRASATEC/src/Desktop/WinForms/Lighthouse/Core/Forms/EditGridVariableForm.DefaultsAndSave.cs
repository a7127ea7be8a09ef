/*
 * Fills the grid-variable edit form with defaults, tracks which fields the user changed, shows the
 * panel for the chosen variable type, and writes the edits back into `GridVariable`.
 * `InitControlsWithDefaults` builds fresh default objects for the base type and each typed
 * subclass and copies their values into every panel. One `m_bChanged` flag per field decides
 * whether `Save` writes that field and marks its status `Modified`; fields whose flag is false
 * keep whatever `CopyFrom` brought over from the current `GridVariable`. `cboVarType` indices 0 to
 * 4 stand for Select, Numeric, Open End, Constant Sum and Ranking, and `PaintForm`, `Save` and
 * `UpdateChangedStatusForNewVarType` rely on that shared ordering.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    internal partial class EditGridVariableForm : Form
    {
        /// <summary>
        /// Every typed panel is filled from newly constructed defaults, whatever type is selected,
        /// so switching types later shows default values. Width and error strings that have no
        /// control here are kept in `m_str` fields, which `Save` writes back for Numeric and
        /// Constant Sum.
        /// </summary>
        private void InitControlsWithDefaults()
        {
            // The base object supplies the defaults for the fields shared by all types: cell
            // alignment, error string and input label.
            var gridVariable = new GridVariable();
            // Combo index mapping is 0 DEFAULT, 1 LEFT, 2 CENTER, 3 RIGHT, and `Save` maps the
            // same indices back, so the combo items must keep this order. For example, a default
            // of CENTER selects index 2, and saving index 2 yields CENTER again.
            switch (gridVariable.CellTextAlign)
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

                // Any value other than LEFT, CENTER or RIGHT reaches this branch. Only DEFAULT
                // selects index 0; any other value leaves the current selection as it was.
                default:
                    if (gridVariable.CellTextAlign == ElementAlignment.DEFAULT)
                    {
                        cboCellTextAlign.SelectedIndex = 0;
                    }

                    break;
            }

            // Vertical mapping is 0 DEFAULT, 1 TOP, 2 MIDDLE, 3 BOTTOM, mirrored by `Save`. A
            // value outside these four leaves the selection unchanged.
            switch (gridVariable.CellTextVAlign)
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
            }

            txtErrorString.Text = gridVariable.ErrorString;
            txtInputLabel.Text = gridVariable.InputLabel;
            // Only LEFT (index 0) and RIGHT (index 1) are mapped here and in `Save`; any other
            // default leaves the combo selection untouched.
            switch (gridVariable.InputLabelPos)
            {
                case ElementAlignment.LEFT:
                    cboInputLabelPos.SelectedIndex = 0;
                    break;

                case ElementAlignment.RIGHT:
                    cboInputLabelPos.SelectedIndex = 1;
                    break;
            }

            GridVariableSelect gridVariableSelect = new GridVariableSelect();
            // One of three option buttons is checked to match the default input style. If
            // `SelectType` is none of RADIO, CHECK or COMBO, no option is checked here.
            switch (gridVariableSelect.SelectType)
            {
                case SelectQuestionInputType.RADIO:
                    optRadioSelect.Checked = true;
                    break;

                case SelectQuestionInputType.CHECK:
                    optCheckSelect.Checked = true;
                    break;

                case SelectQuestionInputType.COMBO:
                    optComboSelect.Checked = true;
                    break;
            }

            // The radio checkbox and the combo reject-default checkbox both start from the same
            // `RequireResponse` default. `Save` reads the first for RADIO and the second for
            // COMBO, and both write the same property.
            chkRadioRequireResponse.Checked = gridVariableSelect.RequireResponse;
            chkRejectDefault.Checked = gridVariableSelect.RequireResponse;
            // The response option count starts at "0" here rather than coming from the default
            // object.
            txtNumResponseOptions.Text = "0";
            txtComboDefaultText.Text = gridVariableSelect.ComboDefaultText;
            // Every verification type other than NONE selects the range option, so min and max
            // checks apply.
            if (gridVariableSelect.CheckVerType == CheckVerificationType.NONE)
            {
                optCheckNoRange.Checked = true;
            }
            else
            {
                optCheckRange.Checked = true;
            }

            txtMinChecks.Text = gridVariableSelect.MinChecks;
            txtMaxChecks.Text = gridVariableSelect.MaxChecks;
            chkRandomizeComboOpts.Checked = gridVariableSelect.RandomizeComboOpts;
            var gridVariableNumeric = new GridVariableNumeric();
            chkAllowDecimals.Checked = gridVariableNumeric.AllowDecimalValues;
            // The handler is invoked directly after setting `Checked`. `CheckStateChanged` only
            // fires when the state actually changes, so without this call whatever the handler
            // updates would not follow a default that equals the current state.
            chkAllowDecimals_CheckStateChanged(chkAllowDecimals, new EventArgs());
            txtMaxValue.Text = gridVariableNumeric.MaxValue;
            txtMinValue.Text = gridVariableNumeric.MinValue;
            txtNAValue.Text = gridVariableNumeric.NAValue;
            chkNumericRequireResponse.Checked = gridVariableNumeric.RequireResponse;
            // No control shows the numeric input box width. The value is held in this field and
            // written verbatim by `Save` case 1, together with its status field.
            m_strNumInputBoxWidth = gridVariableNumeric.InputBoxWidth;
            var gridVariableOpenEnd = new GridVariableOpenEnd();
            chkOERequireResponse.Checked = gridVariableOpenEnd.RequireResponse;
            chkOEMultiLine.Checked = gridVariableOpenEnd.MultiLine;
            // Max and min characters go through numeric `Value` properties, and `Save` converts
            // them back with `Convert.ToInt32`.
            ctlOEMaxChars.Value = gridVariableOpenEnd.MaxChars;
            ctlOEMinChars.Value = gridVariableOpenEnd.MinChars;
            ctlOEWidth.Text = gridVariableOpenEnd.Width;
            ctlOEHeight.Text = gridVariableOpenEnd.Height;
            // Both handlers run after all Open End values are set, so whatever they update
            // reflects the final checkbox states even when no event was raised.
            chkOERequireResponse_CheckStateChanged(chkOERequireResponse, new EventArgs());
            chkOEMultiLine_CheckStateChanged(chkOEMultiLine, new EventArgs());
            GridVariableConstantSum gridVariableConstantSum = new GridVariableConstantSum();
            txtConstSumTotal.Text = gridVariableConstantSum.Total;
            chkConstSumRequire.Checked = gridVariableConstantSum.RequireResponse;
            chkConstSumNumericAllowDecimal.Checked = gridVariableConstantSum.AllowDecimals;
            // Same direct handler call as for the numeric panel, keeping dependent state aligned
            // with the decimal default.
            chkConstSumNumericAllowDecimal_CheckStateChanged(chkConstSumNumericAllowDecimal, new EventArgs());
            chkConstSumNumericRequireZero.Checked = gridVariableConstantSum.RequireSubResponse;
            // The under/over error texts and the input width have no control on this form. They
            // are parked in fields that `Save` case 3 writes back with their stored statuses.
            m_strConstSumErrorUnder = gridVariableConstantSum.ErrorUnder;
            m_strConstSumErrorOver = gridVariableConstantSum.ErrorOver;
            m_strConstSumInputBoxWidth = gridVariableConstantSum.InputBoxWidth;
            GridVariableRanking gridVariableRanking = new GridVariableRanking();
            // Every rank type other than NUMERIC checks the combo-box option.
            if (gridVariableRanking.RankType == RankingQuestionInputType.NUMERIC)
            {
                optRankNumeric.Checked = true;
            }
            else
            {
                optRankComboBox.Checked = true;
            }

            chkRankRequire.Checked = gridVariableRanking.RequireResponse;
            // `RankAllItems` chooses between two option buttons; only the "some items" choice
            // makes `Save` write the min and max item counts.
            if (gridVariableRanking.RankAllItems)
            {
                optRankAllItems.Checked = true;
            }
            else
            {
                optRankSomeItems.Checked = true;
            }

            txtMinRankNumItems.Text = gridVariableRanking.MinRankNumItems;
            txtMaxRankNumItems.Text = gridVariableRanking.MaxRankNumItems;
            // The ranking response option count starts at "0", like the select count above.
            txtRankNumRespOpts.Text = "0";
            chkRankRandRespOpts.Checked = gridVariableRanking.RandRespOpts;
            txtRankDefaultText.Text = gridVariableRanking.ComboDefaultText;
        }

        /// <summary>
        /// `Save` writes a field only when its flag is true. After this reset, every field stays as
        /// `CopyFrom` copied it until a handler or `UpdateChangedStatusForNewVarType` sets its
        /// flag.
        /// </summary>
        private void InitializeMembersForChangedStatus()
        {
            m_bChangedCellTextAlign = false;
            m_bChangedCellTextVAlign = false;
            m_bChangedErrorString = false;
            m_bChangedInputLabel = false;
            m_bChangedInputLabelPos = false;
            m_bChangedVarType = false;
            m_bChangedSelType = false;
            m_bChangedSelComboDefault = false;
            m_bChangedSelComboList = false;
            m_bChangedSelComboRequireResponse = false;
            m_bChangedSelRadioRequireResponse = false;
            m_bChangedSelRandomizeComboOpts = false;
            m_bChangedSelCheckVerType = false;
            m_bChangedSelMaxChecks = false;
            m_bChangedSelMinChecks = false;
            m_bChangedNumAllowDecimals = false;
            m_bChangedNumMax = false;
            m_bChangedNumMin = false;
            m_bChangedNumNA = false;
            m_bChangedNumRequireResponse = false;
            m_bChangedOEHeight = false;
            m_bChangedOEMultiLine = false;
            m_bChangedOEMaxChars = false;
            m_bChangedOEMinChars = false;
            m_bChangedOERequireResponse = false;
            m_bChangedOEWidth = false;
            m_bChangedCSAllowDecimals = false;
            m_bChangedCSRequireResponse = false;
            m_bChangedCSRequireSubResponse = false;
            m_bChangedCSTotal = false;
            m_bChangedRankType = false;
            m_bChangedRankRequireResponse = false;
            m_bChangedRankAllItems = false;
            m_bChangedMinRankNumItems = false;
            m_bChangedMaxRankNumItems = false;
            m_bChangedRankList = false;
            m_bChangedRankRandRespOpts = false;
            m_bChangedRankDefaultText = false;
        }

        /// <summary>
        /// The input label and cell alignment frames are always shown. Index -1 (nothing selected)
        /// hides the whole multi-page panel, and indices 0 to 4 show the page for that type. Any
        /// other index leaves panel visibility and page as they were.
        /// </summary>
        private void PaintForm()
        {
            fraInputLabel.Visible = true;
            fraCellTextAlign.Visible = true;
            switch (cboVarType.SelectedIndex)
            {
                case -1:
                    multiPanel1.Visible = false;
                    break;

                case 0:
                    multiPanel1.Visible = true;
                    multiPanel1.SelectedPage = panelSelect;
                    break;

                case 1:
                    multiPanel1.Visible = true;
                    multiPanel1.SelectedPage = panelNumeric;
                    break;

                case 2:
                    multiPanel1.Visible = true;
                    multiPanel1.SelectedPage = panelOpenEnd;
                    break;

                case 3:
                    multiPanel1.Visible = true;
                    multiPanel1.SelectedPage = panelConstSum;
                    break;

                case 4:
                    multiPanel1.Visible = true;
                    multiPanel1.SelectedPage = panelRank;
                    break;
            }
        }

        /// <summary>
        /// The status is tested before the list type, so an Undefined status shows the checkbox but
        /// disables it even when the list type is Constructed. A Constructed list hides the
        /// checkbox; any other list type shows and enables it.
        /// </summary>
        private void RefreshComboRandomization()
        {
            if (m_enumSelVarComboListTypeMEVStatus == MultiEditValueStatus.Undefined)
            {
                chkRandomizeComboOpts.Visible = true;
                chkRandomizeComboOpts.Enabled = false;
                return;
            }

            if (m_enumSelVarComboListType == QListType.Constructed)
            {
                chkRandomizeComboOpts.Visible = false;
                return;
            }

            chkRandomizeComboOpts.Visible = true;
            chkRandomizeComboOpts.Enabled = true;
        }

        /// <summary>
        /// Applies the same rule as `RefreshComboRandomization` to the ranking randomize checkbox:
        /// Undefined status shows it disabled, a Constructed list hides it, anything else shows and
        /// enables it.
        /// </summary>
        private void RefreshRankRandomization()
        {
            if (m_enumRankVarComboListTypeMEVStatus == MultiEditValueStatus.Undefined)
            {
                chkRankRandRespOpts.Visible = true;
                chkRankRandRespOpts.Enabled = false;
                return;
            }

            if (m_enumRankVarComboListType == QListType.Constructed)
            {
                chkRankRandRespOpts.Visible = false;
                return;
            }

            chkRankRandRespOpts.Visible = true;
            chkRankRandRespOpts.Enabled = true;
        }

        /// <summary>
        /// For the selected type, a new typed object is created and `CopyFrom` copies the current
        /// `GridVariable` into it. Only fields whose flag is set are overlaid, and `GridVariable`
        /// is then replaced by this object. Common fields are written after the switch so they land
        /// on the replacement. If the index is outside 0 to 4, `GridVariable` is not replaced, yet
        /// the common fields are still written to it.
        /// </summary>
        private void Save()
        {
            GridVariableNumeric gridVariableNumeric = null;
            GridVariableOpenEnd gridVariableOpenEnd = null;
            GridVariableSelect gridVariableSelect = null;
            GridVariableConstantSum gridVariableConstantSum = null;
            GridVariableRanking gridVariableRanking = null;
            // When several variables are edited at once, the list item text and label are not
            // taken from their text boxes.
            if (!_multiVariableEdit)
            {
                ListItemText = txtListItem.Text.SingleToMultiLine();
                ListItemLabel = txtLabel.Text.SingleToMultiLine();
            }

            // The type status is marked on the object held before the switch replaces
            // `GridVariable`.
            if (m_bChangedVarType)
            {
                GridVariable.VariableTypeMEVStatus = MultiEditValueStatus.Modified;
            }

            // Indices follow the same order that `PaintForm` uses for pages and
            // `UpdateChangedStatusForNewVarType` uses for types.
            switch (cboVarType.SelectedIndex)
            {
                case 0:
                    gridVariableSelect = new GridVariableSelect();
                    gridVariableSelect.CopyFrom(GridVariable);
                    // The select type status is marked `Modified` even if no option is checked; in
                    // that case `SelectType` keeps its copied value.
                    if (m_bChangedSelType)
                    {
                        gridVariableSelect.SelectTypeMEVStatus = MultiEditValueStatus.Modified;
                        if (optRadioSelect.Checked)
                        {
                            gridVariableSelect.SelectType = SelectQuestionInputType.RADIO;
                        }
                        else if (optCheckSelect.Checked)
                        {
                            gridVariableSelect.SelectType = SelectQuestionInputType.CHECK;
                        }
                        else if (optComboSelect.Checked)
                        {
                            gridVariableSelect.SelectType = SelectQuestionInputType.COMBO;
                        }
                    }

                    // Only the fields of the currently checked input style are written. For
                    // example, with CHECK chosen, changed combo list or default text flags are
                    // ignored and those values stay as copied.
                    if (optRadioSelect.Checked)
                    {
                        if (m_bChangedSelRadioRequireResponse)
                        {
                            gridVariableSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableSelect.RequireResponse = chkRadioRequireResponse.Checked;
                        }
                    }
                    else if (optCheckSelect.Checked)
                    {
                        if (m_bChangedSelCheckVerType)
                        {
                            gridVariableSelect.CheckVerTypeMEVStatus = MultiEditValueStatus.Modified;
                            if (optCheckNoRange.Checked)
                            {
                                gridVariableSelect.CheckVerType = CheckVerificationType.NONE;
                            }
                            else
                            {
                                gridVariableSelect.CheckVerType = CheckVerificationType.RANGE;
                            }
                        }

                        // Min and max checks are written only under range verification. With no
                        // range, the copied values stay even if their flags are set.
                        if (optCheckRange.Checked)
                        {
                            if (m_bChangedSelMinChecks)
                            {
                                gridVariableSelect.MinChecksMEVStatus = MultiEditValueStatus.Modified;
                                gridVariableSelect.MinChecks = txtMinChecks.Text;
                            }

                            if (m_bChangedSelMaxChecks)
                            {
                                gridVariableSelect.MaxChecksMEVStatus = MultiEditValueStatus.Modified;
                                gridVariableSelect.MaxChecks = txtMaxChecks.Text;
                            }
                        }
                    }
                    else if (optComboSelect.Checked)
                    {
                        // The list name comes from `m_strComboListName` rather than from a control
                        // read here.
                        if (m_bChangedSelComboList)
                        {
                            gridVariableSelect.ComboListMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableSelect.ComboList = m_strComboListName;
                        }

                        // For COMBO, `RequireResponse` is taken from the reject-default checkbox
                        // instead of the radio checkbox.
                        if (m_bChangedSelComboRequireResponse)
                        {
                            gridVariableSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableSelect.RequireResponse = chkRejectDefault.Checked;
                        }

                        if (m_bChangedSelComboDefault)
                        {
                            gridVariableSelect.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableSelect.ComboDefaultText = txtComboDefaultText.Text;
                        }

                        if (m_bChangedSelRandomizeComboOpts)
                        {
                            gridVariableSelect.RandomizeComboOptsMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableSelect.RandomizeComboOpts = chkRandomizeComboOpts.Checked;
                        }
                    }

                    // From here on, `GridVariable` refers to the new select object, so the common
                    // fields below are written onto it.
                    GridVariable = gridVariableSelect;
                    break;

                case 1:
                    gridVariableNumeric = new GridVariableNumeric();
                    gridVariableNumeric.CopyFrom(GridVariable);
                    if (m_bChangedNumMin)
                    {
                        gridVariableNumeric.MinValueMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableNumeric.MinValue = txtMinValue.Text;
                    }

                    if (m_bChangedNumMax)
                    {
                        gridVariableNumeric.MaxValueMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableNumeric.MaxValue = txtMaxValue.Text;
                    }

                    if (m_bChangedNumNA)
                    {
                        gridVariableNumeric.NAValueMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableNumeric.NAValue = txtNAValue.Text;
                    }

                    if (m_bChangedNumRequireResponse)
                    {
                        gridVariableNumeric.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableNumeric.RequireResponse = chkNumericRequireResponse.Checked;
                    }

                    if (m_bChangedNumAllowDecimals)
                    {
                        gridVariableNumeric.AllowDecimalValuesMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableNumeric.AllowDecimalValues = chkAllowDecimals.Checked;
                    }

                    // Width and its status are written on every save regardless of flags, using
                    // the values held in the fields since `InitControlsWithDefaults` or later
                    // changes.
                    gridVariableNumeric.InputBoxWidth = m_strNumInputBoxWidth;
                    gridVariableNumeric.InputBoxWidthMEVStatus = m_enumNumInputBoxWidthMEVStatus;
                    GridVariable = gridVariableNumeric;
                    break;

                case 2:
                    gridVariableOpenEnd = new GridVariableOpenEnd();
                    gridVariableOpenEnd.CopyFrom(GridVariable);
                    if (m_bChangedOERequireResponse)
                    {
                        gridVariableOpenEnd.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableOpenEnd.RequireResponse = chkOERequireResponse.Checked;
                    }

                    if (m_bChangedOEMultiLine)
                    {
                        gridVariableOpenEnd.MultiLineMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableOpenEnd.MultiLine = chkOEMultiLine.Checked;
                    }

                    if (m_bChangedOEMaxChars)
                    {
                        gridVariableOpenEnd.MaxCharsMEVStatus = MultiEditValueStatus.Modified;
                        // The numeric control's `Value` is converted to `int` for storage.
                        gridVariableOpenEnd.MaxChars = Convert.ToInt32(ctlOEMaxChars.Value);
                    }

                    // Min characters are written only while a response is required. With require
                    // unchecked, the copied `MinChars` stays even if the control changed.
                    if (m_bChangedOEMinChars && chkOERequireResponse.Checked)
                    {
                        gridVariableOpenEnd.MinCharsMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableOpenEnd.MinChars = Convert.ToInt32(ctlOEMinChars.Value);
                    }

                    if (m_bChangedOEWidth)
                    {
                        gridVariableOpenEnd.WidthMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableOpenEnd.Width = ctlOEWidth.Text;
                    }

                    // Height is written only for multi-line input; for single-line input the
                    // copied height stays.
                    if (m_bChangedOEHeight && chkOEMultiLine.Checked)
                    {
                        gridVariableOpenEnd.HeightMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableOpenEnd.Height = ctlOEHeight.Text;
                    }

                    GridVariable = gridVariableOpenEnd;
                    break;

                case 3:
                    gridVariableConstantSum = new GridVariableConstantSum();
                    gridVariableConstantSum.CopyFrom(GridVariable);
                    // Each Constant Sum field follows the same pattern: flag set, status
                    // `Modified`, value taken from its control.
                    if (m_bChangedCSTotal)
                    {
                        gridVariableConstantSum.TotalMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableConstantSum.Total = txtConstSumTotal.Text;
                    }

                    if (m_bChangedCSRequireResponse)
                    {
                        gridVariableConstantSum.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableConstantSum.RequireResponse = chkConstSumRequire.Checked;
                    }

                    if (m_bChangedCSAllowDecimals)
                    {
                        gridVariableConstantSum.AllowDecimalsMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableConstantSum.AllowDecimals = chkConstSumNumericAllowDecimal.Checked;
                    }

                    if (m_bChangedCSRequireSubResponse)
                    {
                        gridVariableConstantSum.RequireSubResponseMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableConstantSum.RequireSubResponse = chkConstSumNumericRequireZero.Checked;
                    }

                    // Both error texts, the width and their three statuses are written on every
                    // save from the fields, not from controls or flags.
                    gridVariableConstantSum.ErrorOver = m_strConstSumErrorOver;
                    gridVariableConstantSum.ErrorOverMEVStatus = m_enumErrorOverMEVStatus;
                    gridVariableConstantSum.ErrorUnder = m_strConstSumErrorUnder;
                    gridVariableConstantSum.ErrorUnderMEVStatus = m_enumErrorUnderMEVStatus;
                    gridVariableConstantSum.InputBoxWidth = m_strConstSumInputBoxWidth;
                    gridVariableConstantSum.InputBoxWidthMEVStatus = m_enumConstSumInputBoxWidthMEVStatus;
                    GridVariable = gridVariableConstantSum;
                    break;

                case 4:
                    gridVariableRanking = new GridVariableRanking();
                    gridVariableRanking.CopyFrom(GridVariable);
                    // The type status is marked `Modified`; any choice other than numeric stores
                    // COMBO.
                    if (m_bChangedRankType)
                    {
                        gridVariableRanking.RankTypeMEVStatus = MultiEditValueStatus.Modified;
                        if (optRankNumeric.Checked)
                        {
                            gridVariableRanking.RankType = RankingQuestionInputType.NUMERIC;
                        }
                        else
                        {
                            gridVariableRanking.RankType = RankingQuestionInputType.COMBO;
                        }
                    }

                    // List, randomization and default text are written only for combo-box ranking;
                    // for numeric ranking their copied values stay.
                    if (optRankComboBox.Checked)
                    {
                        if (m_bChangedRankList)
                        {
                            gridVariableRanking.ComboListMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableRanking.ComboList = m_strRankListName;
                        }

                        if (m_bChangedRankRandRespOpts)
                        {
                            gridVariableRanking.RandRespOptsMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableRanking.RandRespOpts = chkRankRandRespOpts.Checked;
                        }

                        if (m_bChangedRankDefaultText)
                        {
                            gridVariableRanking.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableRanking.ComboDefaultText = txtRankDefaultText.Text;
                        }
                    }

                    if (m_bChangedRankRequireResponse)
                    {
                        gridVariableRanking.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableRanking.RequireResponse = chkRankRequire.Checked;
                    }

                    // `RankAllItems` stores whether the "all items" option is checked, so checking
                    // "some items" stores false.
                    if (m_bChangedRankAllItems)
                    {
                        gridVariableRanking.RankAllItemsMEVStatus = MultiEditValueStatus.Modified;
                        gridVariableRanking.RankAllItems = optRankAllItems.Checked;
                    }

                    // Min and max item counts are written only when ranking some items. When all
                    // items are ranked, the copied counts stay.
                    if (optRankSomeItems.Checked)
                    {
                        if (m_bChangedMinRankNumItems)
                        {
                            gridVariableRanking.MinRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableRanking.MinRankNumItems = txtMinRankNumItems.Text;
                        }

                        if (m_bChangedMaxRankNumItems)
                        {
                            gridVariableRanking.MaxRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
                            gridVariableRanking.MaxRankNumItems = txtMaxRankNumItems.Text;
                        }
                    }

                    GridVariable = gridVariableRanking;
                    break;
            }

            // The shared fields go onto whichever object `GridVariable` now refers to. For
            // example, after a change to Numeric, the error string is set on the new
            // `GridVariableNumeric`.
            if (m_bChangedErrorString)
            {
                GridVariable.ErrorStringMEVStatus = MultiEditValueStatus.Modified;
                GridVariable.ErrorString = txtErrorString.Text;
            }

            if (m_bChangedInputLabel)
            {
                GridVariable.InputLabelMEVStatus = MultiEditValueStatus.Modified;
                GridVariable.InputLabel = txtInputLabel.Text;
            }

            if (m_bChangedInputLabelPos)
            {
                GridVariable.InputLabelPosMEVStatus = MultiEditValueStatus.Modified;
                // An index outside 0 and 1 marks the status `Modified` but leaves the copied
                // position in place.
                switch (cboInputLabelPos.SelectedIndex)
                {
                    case 0:
                        GridVariable.InputLabelPos = ElementAlignment.LEFT;
                        break;

                    case 1:
                        GridVariable.InputLabelPos = ElementAlignment.RIGHT;
                        break;
                }
            }

            if (m_bChangedCellTextAlign)
            {
                GridVariable.CellTextAlignMEVStatus = MultiEditValueStatus.Modified;
                // Reverses the mapping from `InitControlsWithDefaults`. For example, index 3
                // stores RIGHT, and an index outside 0 to 3 only marks the status.
                switch (cboCellTextAlign.SelectedIndex)
                {
                    case 0:
                        GridVariable.CellTextAlign = ElementAlignment.DEFAULT;
                        break;

                    case 1:
                        GridVariable.CellTextAlign = ElementAlignment.LEFT;
                        break;

                    case 2:
                        GridVariable.CellTextAlign = ElementAlignment.CENTER;
                        break;

                    case 3:
                        GridVariable.CellTextAlign = ElementAlignment.RIGHT;
                        break;
                }
            }

            if (m_bChangedCellTextVAlign)
            {
                GridVariable.CellTextVAlignMEVStatus = MultiEditValueStatus.Modified;
                // Reverses the vertical mapping: index 1 stores TOP and index 3 stores BOTTOM.
                switch (cboCellTextVAlign.SelectedIndex)
                {
                    case 0:
                        GridVariable.CellTextVAlign = ElementAlignment.DEFAULT;
                        break;

                    case 1:
                        GridVariable.CellTextVAlign = ElementAlignment.TOP;
                        break;

                    case 2:
                        GridVariable.CellTextVAlign = ElementAlignment.MIDDLE;
                        break;

                    case 3:
                        GridVariable.CellTextVAlign = ElementAlignment.BOTTOM;
                        break;
                }
            }
        }

        /// <summary>
        /// When the selected index names a type different from `GridVariable.VariableType`, every
        /// flag of that new type is set. `Save` then writes all of that panel's control values
        /// instead of values carried over by `CopyFrom` from the old type. For example, a Numeric
        /// variable switched to index 4 gets all eight ranking flags set. At most one branch runs,
        /// flags of other types are not touched, and an unchanged type sets nothing.
        /// </summary>
        private void UpdateChangedStatusForNewVarType()
        {
            if (cboVarType.SelectedIndex == 0 && GridVariable.VariableType != GridVariableInputType.Select)
            {
                m_bChangedSelType = true;
                m_bChangedSelComboDefault = true;
                m_bChangedSelComboList = true;
                m_bChangedSelComboRequireResponse = true;
                m_bChangedSelRadioRequireResponse = true;
                m_bChangedSelRandomizeComboOpts = true;
                m_bChangedSelCheckVerType = true;
                m_bChangedSelMaxChecks = true;
                m_bChangedSelMinChecks = true;
            }
            else if (cboVarType.SelectedIndex == 1 && GridVariable.VariableType != GridVariableInputType.Numeric)
            {
                m_bChangedNumAllowDecimals = true;
                m_bChangedNumMax = true;
                m_bChangedNumMin = true;
                m_bChangedNumNA = true;
                m_bChangedNumRequireResponse = true;
            }
            else if (cboVarType.SelectedIndex == 2 && GridVariable.VariableType != GridVariableInputType.OPEN_END)
            {
                m_bChangedOEHeight = true;
                m_bChangedOEMultiLine = true;
                m_bChangedOEMaxChars = true;
                m_bChangedOEMinChars = true;
                m_bChangedOERequireResponse = true;
                m_bChangedOEWidth = true;
            }
            else if (cboVarType.SelectedIndex == 3 && GridVariable.VariableType != GridVariableInputType.CONSTANT_SUM)
            {
                m_bChangedCSAllowDecimals = true;
                m_bChangedCSRequireResponse = true;
                m_bChangedCSRequireSubResponse = true;
                m_bChangedCSTotal = true;
            }
            else if (cboVarType.SelectedIndex == 4 && GridVariable.VariableType != GridVariableInputType.Ranking)
            {
                m_bChangedRankType = true;
                m_bChangedRankRequireResponse = true;
                m_bChangedRankAllItems = true;
                m_bChangedMinRankNumItems = true;
                m_bChangedMaxRankNumItems = true;
                m_bChangedRankList = true;
                m_bChangedRankRandRespOpts = true;
                m_bChangedRankDefaultText = true;
            }
        }
    }
}
