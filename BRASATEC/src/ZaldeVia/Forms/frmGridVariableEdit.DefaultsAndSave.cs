/*
 * Fills the grid-variable edit form with defaults, shows the settings page for the chosen variable
 * type, and on save rebuilds the variable from the controls. Defaults come from newly constructed
 * objects of each of the five variable subclasses, not from the variable being edited. A set of
 * change flags is shared between these methods. InitializeMembersForChangedStatus clears the
 * flags, edits or UpdateChangedStatusForNewVarType set them, and Save copies a control's value and
 * marks its status Modified only where the flag is set. Values with no control here, such as input
 * box widths and the constant-sum error messages, live in form fields with their own status
 * fields, and Save writes them back.
 */
using System;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms {
  internal partial class frmGridVariableEdit : Form, IJintControlProviderForm {

    /// <summary>
    /// Seeds the controls from the property values of newly constructed GridVariable objects, so
    /// the form shows the defaults those classes carry. Combo indexes are hard-coded, and Save uses
    /// the same item order to map them back.
    /// </summary>
    private void InitControlsWithDefaults() {

      // A plain GridVariable supplies the shared settings: alignment, error string and input
      // label.
      var gridVariable = new GridVariable();
      // The horizontal combo order is Default, Left, Center, Right. For example, CENTER selects
      // index 2, and Save maps index 2 back to CENTER. An alignment outside these four leaves the
      // selection unchanged.
      switch (gridVariable.CellTextAlign) {
        case ElementAlignment.LEFT:
          cboCellTextAlign.SelectedIndex = 1;
          break;
        case ElementAlignment.CENTER:
          cboCellTextAlign.SelectedIndex = 2;
          break;
        case ElementAlignment.RIGHT:
          cboCellTextAlign.SelectedIndex = 3;
          break;
        case ElementAlignment.DEFAULT:
          cboCellTextAlign.SelectedIndex = 0;
          break;
      }
      // The vertical combo order is Default, Top, Middle, Bottom, the same order Save reads back.
      switch (gridVariable.CellTextVAlign) {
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
      // This combo maps only Left (0) and Right (1). Any other default value leaves the combo's
      // selection as it was.
      switch (gridVariable.InputLabelPos) {
        case ElementAlignment.LEFT:
          cboInputLabelPos.SelectedIndex = 0;
          break;
        case ElementAlignment.RIGHT:
          cboInputLabelPos.SelectedIndex = 1;
          break;
      }

      //set default select control settings
      var gridVariableSelect = new GridVariableSelect();
      // One of the three radio buttons is checked here. If SelectType is none of the three, this
      // code sets none of them.
      switch (gridVariableSelect.SelectType) {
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
      chkRadioRequireResponse.Checked = gridVariableSelect.RequireResponse;
      // The reject-default box and the radio require-response box both start from the same
      // RequireResponse default. Save writes one or the other to RequireResponse, depending on
      // which select style is checked.
      chkRejectDefault.Checked = gridVariableSelect.RequireResponse;
      // The response-option count starts at "0" rather than coming from the variable object.
      txtNumResponseOptions.Text = "0";
      txtComboDefaultText.Text = gridVariableSelect.ComboDefaultText;

      // Any verification type other than NONE selects the range option. This matches Save, which
      // writes RANGE whenever the no-range option is not checked.
      if (gridVariableSelect.CheckVerType == CheckVerificationType.NONE) {
        optCheckNoRange.Checked = true;
      } else {
        optCheckRange.Checked = true;
      }
      txtMinChecks.Text = gridVariableSelect.MinChecks;
      txtMaxChecks.Text = gridVariableSelect.MaxChecks;
      chkRandomizeComboOpts.Checked = gridVariableSelect.RandomizeComboOpts;

      //set default numeric control settings 
      var gridVariableNumeric = new GridVariableNumeric();
      chkAllowDecimals.Checked = gridVariableNumeric.AllowDecimalValues;
      // Setting Checked in code and then calling the handler directly makes whatever that handler
      // updates reflect the default value.
      chkAllowDecimals_CheckStateChanged(chkAllowDecimals, new System.EventArgs());
      txtMaxValue.Text = gridVariableNumeric.MaxValue;
      txtMinValue.Text = gridVariableNumeric.MinValue;
      txtNAValue.Text = gridVariableNumeric.NAValue;
      chkNumericRequireResponse.Checked = gridVariableNumeric.RequireResponse;
      // The input box width has no control in this code. It is kept in a field and written back by
      // Save together with its status field.
      m_strNumInputBoxWidth = gridVariableNumeric.InputBoxWidth;

      //set default open-end control settings 
      var gridVariableOpenEnd = new GridVariableOpenEnd();
      chkOERequireResponse.Checked = gridVariableOpenEnd.RequireResponse;
      chkOEMultiLine.Checked = gridVariableOpenEnd.MultiLine;
      // The character limits are set as numbers through TextAsLong, while width and height stay
      // text.
      ctlOEMaxChars.TextAsLong = gridVariableOpenEnd.MaxChars;
      ctlOEMinChars.TextAsLong = gridVariableOpenEnd.MinChars;
      ctlOEWidth.Text = gridVariableOpenEnd.Width;
      ctlOEHeight.Text = gridVariableOpenEnd.Height;
      // The handlers run only after all open-end values are set, so they see the final defaults.
      // Save likewise writes min chars only when require response is checked, and height only when
      // multiline is checked.
      chkOERequireResponse_CheckStateChanged(chkOERequireResponse, new System.EventArgs());
      chkOEMultiLine_CheckStateChanged(chkOEMultiLine, new System.EventArgs());

      //set default constant sum control settings
      var gridVariableConstantSum = new GridVariableConstantSum();
      txtConstSumTotal.Text = gridVariableConstantSum.Total;
      chkConstSumRequire.Checked = gridVariableConstantSum.RequireResponse;
      chkConstSumNumericAllowDecimal.Checked = gridVariableConstantSum.AllowDecimals;
      chkConstSumNumericAllowDecimal_CheckStateChanged(chkConstSumNumericAllowDecimal, new System.EventArgs());
      chkConstSumNumericRequireZero.Checked = gridVariableConstantSum.RequireSubResponse;
      // The over/under error messages and the input box width are held in fields, like the numeric
      // width, and Save copies them back unconditionally.
      m_strConstSumErrorUnder = gridVariableConstantSum.ErrorUnder;
      m_strConstSumErrorOver = gridVariableConstantSum.ErrorOver;
      m_strConstSumInputBoxWidth = gridVariableConstantSum.InputBoxWidth;

      //set default ranking control settings
      var gridVariableRanking = new GridVariableRanking();
      // Any rank type other than NUMERIC selects the combo option, and Save maps the non-numeric
      // option back to COMBO.
      if (gridVariableRanking.RankType == RankingQuestionInputType.NUMERIC)
        optRankNumeric.Checked = true;
      else
        optRankComboBox.Checked = true;
      chkRankRequire.Checked = gridVariableRanking.RequireResponse;
      // Two options stand for one boolean: all items when RankAllItems is true, otherwise some
      // items. Save reads the min/max counts only when some items is chosen.
      if (gridVariableRanking.RankAllItems)
        optRankAllItems.Checked = true;
      else
        optRankSomeItems.Checked = true;
      txtMinRankNumItems.Text = gridVariableRanking.MinRankNumItems;
      txtMaxRankNumItems.Text = gridVariableRanking.MaxRankNumItems;
      // Like the select option count, this starts at "0".
      txtRankNumRespOpts.Text = "0";
      chkRankRandRespOpts.Checked = gridVariableRanking.RandRespOpts;
      txtRankDefaultText.Text = gridVariableRanking.ComboDefaultText;

    }

    /// <summary>
    /// Clears every change flag. Save writes a setting only when its flag is set, so a flag left
    /// true would make an untouched control overwrite the value and mark it Modified. The flags are
    /// grouped by variable type, in the same groups UpdateChangedStatusForNewVarType sets.
    /// </summary>
    private void InitializeMembersForChangedStatus() {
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
    /// Shows the settings page for the chosen variable type, and index -1 (nothing chosen) hides
    /// the whole multi-panel. Indexes 0 to 4 are Select, Numeric, Open End, Constant Sum and
    /// Ranking, the mapping Save and UpdateChangedStatusForNewVarType also use.
    /// </summary>
    private void PaintForm() {
      // The label and alignment frames apply to every type, so they are shown whatever the index.
      fraInputLabel.Visible = true;
      fraCellTextAlign.Visible = true;
      switch (cboVarType.SelectedIndex) {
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
    /// Sets the randomize checkbox from the combo list's type and its multi-edit status. When the
    /// status is Undefined, the box is shown but disabled. For a Constructed list it is hidden, and
    /// any other list type shows it enabled.
    /// </summary>
    private void RefreshComboRandomization() {
      if (m_enumSelVarComboListTypeMEVStatus == MultiEditValueStatus.Undefined) {
        chkRandomizeComboOpts.Visible = true;
        chkRandomizeComboOpts.Enabled = false;
      } else {
        if (m_enumSelVarComboListType == QListType.Constructed) {
          chkRandomizeComboOpts.Visible = false;
        } else {
          chkRandomizeComboOpts.Visible = true;
          chkRandomizeComboOpts.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Applies the same rule as RefreshComboRandomization to the ranking list and its randomize
    /// checkbox.
    /// </summary>
    private void RefreshRankRandomization() {
      if (m_enumRankVarComboListTypeMEVStatus == MultiEditValueStatus.Undefined) {
        chkRankRandRespOpts.Visible = true;
        chkRankRandRespOpts.Enabled = false;
      } else {
        if (m_enumRankVarComboListType == QListType.Constructed) {
          chkRankRandRespOpts.Visible = false;
        } else {
          chkRankRandRespOpts.Visible = true;
          chkRankRandRespOpts.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Rebuilds Variable as a new object of the type chosen in cboVarType, then applies the shared
    /// settings to it. For each setting whose flag is set, the status becomes Modified and the
    /// control's value is copied in. Settings with cleared flags keep what CopyFrom brought over.
    /// For example, if only txtMaxValue was edited on a numeric variable, only MaxValue and its
    /// status change.
    /// </summary>
    private void Save() {
      GridVariableNumeric gridVariableNumeric = null;
      GridVariableOpenEnd gridVariableOpenEnd = null;
      GridVariableSelect gridVariableSelect = null;
      GridVariableConstantSum gridVariableConstantSum = null;
      GridVariableRanking gridVariableRanking = null;

      // List item text and label are written only when a single variable is edited. In multi-edit
      // mode they are left untouched. The text passes through SingleToMultiLine before it is
      // stored.
      if (!MultiVariableEdit) {
        ListItemText = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtListItem.Text);
        ListItemLabel = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtLabel.Text);
      }
      // Only the status is marked here. The type itself follows from which subclass is built
      // below.
      if (m_bChangedVarType) {
        Variable.VariableTypeMEVStatus = MultiEditValueStatus.Modified;
      }
      // An index of -1 matches no case, so Variable keeps its object and only the shared settings
      // below are applied.
      switch (cboVarType.SelectedIndex) {

        //Select Change
        case 0:
          gridVariableSelect = new GridVariableSelect();
          // CopyFrom starts from the current variable so settings the user left alone keep
          // their values and statuses.
          gridVariableSelect.CopyFrom(Variable);
          // SelectType is written only when its flag is set. Which option is checked still decides
          // which settings are saved below, even when the flag is clear.
          if (m_bChangedSelType) {
            gridVariableSelect.SelectTypeMEVStatus = MultiEditValueStatus.Modified;
            if (optRadioSelect.Checked) {
              gridVariableSelect.SelectType = SelectQuestionInputType.RADIO;
            } else if (optCheckSelect.Checked) {
              gridVariableSelect.SelectType = SelectQuestionInputType.CHECK;
            } else if (optComboSelect.Checked) {
              gridVariableSelect.SelectType = SelectQuestionInputType.COMBO;
            }
          }
          // Only the settings of the checked select style are saved. With radio checked, for
          // example, combo-list and check-range edits are ignored even when their flags are set.
          if (optRadioSelect.Checked) {
            if (m_bChangedSelRadioRequireResponse) {
              gridVariableSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
              gridVariableSelect.RequireResponse = chkRadioRequireResponse.Checked;
            }
          } else if (optCheckSelect.Checked) {
            if (m_bChangedSelCheckVerType) {
              gridVariableSelect.CheckVerTypeMEVStatus = MultiEditValueStatus.Modified;
              if (optCheckNoRange.Checked) {
                gridVariableSelect.CheckVerType = CheckVerificationType.NONE;
              } else {
                gridVariableSelect.CheckVerType = CheckVerificationType.RANGE;
              }
            }
            // Min and max checks are saved only when the range option is checked, so edits to
            // those boxes are dropped when no range is chosen.
            if (optCheckRange.Checked) {
              if (m_bChangedSelMinChecks) {
                gridVariableSelect.MinChecksMEVStatus = MultiEditValueStatus.Modified;
                gridVariableSelect.MinChecks = txtMinChecks.Text;
              }
              if (m_bChangedSelMaxChecks) {
                gridVariableSelect.MaxChecksMEVStatus = MultiEditValueStatus.Modified;
                gridVariableSelect.MaxChecks = txtMaxChecks.Text;
              }
            }
          } else if (optComboSelect.Checked) {
            if (m_bChangedSelComboList) {
              gridVariableSelect.ComboListMEVStatus = MultiEditValueStatus.Modified;
              // The list name comes from a form field, not from a control read here.
              gridVariableSelect.ComboList = m_strComboListName;
            }
            if (m_bChangedSelComboRequireResponse) {
              gridVariableSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
              // For the combo style, RequireResponse comes from the reject-default box, while the
              // radio style uses chkRadioRequireResponse. Both write the same property.
              gridVariableSelect.RequireResponse = chkRejectDefault.Checked;
            }
            if (m_bChangedSelComboDefault) {
              gridVariableSelect.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
              gridVariableSelect.ComboDefaultText = txtComboDefaultText.Text;
            }
            if (m_bChangedSelRandomizeComboOpts) {
              gridVariableSelect.RandomizeComboOptsMEVStatus = MultiEditValueStatus.Modified;
              gridVariableSelect.RandomizeComboOpts = chkRandomizeComboOpts.Checked;
            }
          }
          Variable = gridVariableSelect;
          break;

        //Numeric Change
        case 1:
          gridVariableNumeric = new GridVariableNumeric();
          gridVariableNumeric.CopyFrom(Variable);
          if (m_bChangedNumMin) {
            gridVariableNumeric.MinValueMEVStatus = MultiEditValueStatus.Modified;
            gridVariableNumeric.MinValue = txtMinValue.Text;
          }
          if (m_bChangedNumMax) {
            gridVariableNumeric.MaxValueMEVStatus = MultiEditValueStatus.Modified;
            gridVariableNumeric.MaxValue = txtMaxValue.Text;
          }
          if (m_bChangedNumNA) {
            gridVariableNumeric.NAValueMEVStatus = MultiEditValueStatus.Modified;
            gridVariableNumeric.NAValue = txtNAValue.Text;
          }
          if (m_bChangedNumRequireResponse) {
            gridVariableNumeric.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            gridVariableNumeric.RequireResponse = chkNumericRequireResponse.Checked;
          }
          if (m_bChangedNumAllowDecimals) {
            gridVariableNumeric.AllowDecimalValuesMEVStatus = MultiEditValueStatus.Modified;
            gridVariableNumeric.AllowDecimalValues = chkAllowDecimals.Checked;
          }
          // Width and its status are copied from form fields on every save, changed or not, so
          // they override what CopyFrom brought in. The stored status is cast to
          // MultiEditValueStatus.
          gridVariableNumeric.InputBoxWidth = m_strNumInputBoxWidth;
          gridVariableNumeric.InputBoxWidthMEVStatus = (MultiEditValueStatus)m_enumNumInputBoxWidthMEVStatus;
          Variable = gridVariableNumeric;
          break;

        //Open Ended Change
        case 2:
          gridVariableOpenEnd = new GridVariableOpenEnd();
          gridVariableOpenEnd.CopyFrom(Variable);
          if (m_bChangedOERequireResponse) {
            gridVariableOpenEnd.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.RequireResponse = chkOERequireResponse.Checked;
          }
          if (m_bChangedOEMultiLine) {
            gridVariableOpenEnd.MultiLineMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.MultiLine = chkOEMultiLine.Checked;
          }
          if (m_bChangedOEMaxChars) {
            gridVariableOpenEnd.MaxCharsMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.MaxChars = ctlOEMaxChars.TextAsLong;
          }
          // Min chars is saved only when require response is checked. When it is unchecked, an
          // edited value is dropped and the copied value stays.
          if (m_bChangedOEMinChars && chkOERequireResponse.Checked) {
            gridVariableOpenEnd.MinCharsMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.MinChars = ctlOEMinChars.TextAsLong;
          }
          if (m_bChangedOEWidth) {
            gridVariableOpenEnd.WidthMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.Width = ctlOEWidth.Text;
          }
          // Height is saved only for a multiline box, under the same rule as min chars.
          if (m_bChangedOEHeight && chkOEMultiLine.Checked) {
            gridVariableOpenEnd.HeightMEVStatus = MultiEditValueStatus.Modified;
            gridVariableOpenEnd.Height = ctlOEHeight.Text;
          }
          Variable = gridVariableOpenEnd;
          break;

        //Constant Sum Change
        case 3:
          gridVariableConstantSum = new GridVariableConstantSum();
          gridVariableConstantSum.CopyFrom(Variable);
          if (m_bChangedCSTotal) {
            gridVariableConstantSum.TotalMEVStatus = MultiEditValueStatus.Modified;
            gridVariableConstantSum.Total = txtConstSumTotal.Text;
          }
          if (m_bChangedCSRequireResponse) {
            gridVariableConstantSum.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            gridVariableConstantSum.RequireResponse = chkConstSumRequire.Checked;
          }
          if (m_bChangedCSAllowDecimals) {
            gridVariableConstantSum.AllowDecimalsMEVStatus = MultiEditValueStatus.Modified;
            gridVariableConstantSum.AllowDecimals = chkConstSumNumericAllowDecimal.Checked;
          }
          if (m_bChangedCSRequireSubResponse) {
            gridVariableConstantSum.RequireSubResponseMEVStatus = MultiEditValueStatus.Modified;
            gridVariableConstantSum.RequireSubResponse = chkConstSumNumericRequireZero.Checked;
          }
          // The error messages and width come from form fields and are assigned unconditionally.
          // Each status is cast from its own stored field.
          gridVariableConstantSum.ErrorOver = m_strConstSumErrorOver;
          gridVariableConstantSum.ErrorOverMEVStatus = (MultiEditValueStatus)m_enumErrorOverMEVStatus;
          gridVariableConstantSum.ErrorUnder = m_strConstSumErrorUnder;
          gridVariableConstantSum.ErrorUnderMEVStatus = (MultiEditValueStatus)m_enumErrorUnderMEVStatus;
          gridVariableConstantSum.InputBoxWidth = m_strConstSumInputBoxWidth;
          gridVariableConstantSum.InputBoxWidthMEVStatus = (MultiEditValueStatus)m_enumConstSumInputBoxWidthMEVStatus;
          Variable = gridVariableConstantSum;
          break;

        //Ranking Change
        case 4:
          gridVariableRanking = new GridVariableRanking();
          gridVariableRanking.CopyFrom(Variable);
          // Anything other than the numeric option is saved as COMBO.
          if (m_bChangedRankType) {
            gridVariableRanking.RankTypeMEVStatus = MultiEditValueStatus.Modified;
            if (optRankNumeric.Checked) {
              gridVariableRanking.RankType = RankingQuestionInputType.NUMERIC;
            } else {
              gridVariableRanking.RankType = RankingQuestionInputType.COMBO;
            }
          }
          // The combo list, randomization and default text apply only to the combo rank type, and
          // they are skipped when numeric is chosen.
          if (optRankComboBox.Checked) {
            if (m_bChangedRankList) {
              gridVariableRanking.ComboListMEVStatus = MultiEditValueStatus.Modified;
              gridVariableRanking.ComboList = m_strRankListName;
            }
            if (m_bChangedRankRandRespOpts) {
              gridVariableRanking.RandRespOptsMEVStatus = MultiEditValueStatus.Modified;
              gridVariableRanking.RandRespOpts = chkRankRandRespOpts.Checked;
            }
            if (m_bChangedRankDefaultText) {
              gridVariableRanking.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
              gridVariableRanking.ComboDefaultText = txtRankDefaultText.Text;
            }
          }
          if (m_bChangedRankRequireResponse) {
            gridVariableRanking.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            gridVariableRanking.RequireResponse = chkRankRequire.Checked;
          }
          if (m_bChangedRankAllItems) {
            gridVariableRanking.RankAllItemsMEVStatus = MultiEditValueStatus.Modified;
            // optRankAllItems.Checked gives the boolean directly; false means some items are
            // ranked.
            gridVariableRanking.RankAllItems = optRankAllItems.Checked;
          }
          // Min and max counts are saved only when ranking some items, so their edits are dropped
          // for all items.
          if (optRankSomeItems.Checked) {
            if (m_bChangedMinRankNumItems) {
              gridVariableRanking.MinRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
              gridVariableRanking.MinRankNumItems = txtMinRankNumItems.Text;
            }
            if (m_bChangedMaxRankNumItems) {
              gridVariableRanking.MaxRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
              gridVariableRanking.MaxRankNumItems = txtMaxRankNumItems.Text;
            }
          }
          Variable = gridVariableRanking;
          break;
      }

      // The shared settings are applied after the switch, so they land on the newly built subclass
      // object.
      if (m_bChangedErrorString) {
        Variable.ErrorStringMEVStatus = MultiEditValueStatus.Modified;
        Variable.ErrorString = txtErrorString.Text;
      }
      if (m_bChangedInputLabel) {
        Variable.InputLabelMEVStatus = MultiEditValueStatus.Modified;
        Variable.InputLabel = txtInputLabel.Text;
      }
      if (m_bChangedInputLabelPos) {
        Variable.InputLabelPosMEVStatus = MultiEditValueStatus.Modified;
        // Index 0 is Left and 1 is Right, matching InitControlsWithDefaults. Any other index marks
        // the status Modified but leaves the copied value.
        switch (cboInputLabelPos.SelectedIndex) {
          case 0:
            Variable.InputLabelPos = ElementAlignment.LEFT;
            break;
          case 1:
            Variable.InputLabelPos = ElementAlignment.RIGHT;
            break;
        }
      }

      if (m_bChangedCellTextAlign) {
        Variable.CellTextAlignMEVStatus = MultiEditValueStatus.Modified;
        // This is the reverse of the default mapping: 0 Default, 1 Left, 2 Center, 3 Right. An
        // index outside these still marks Modified.
        switch (cboCellTextAlign.SelectedIndex) {
          case 0:
            Variable.CellTextAlign = ElementAlignment.DEFAULT;
            break;
          case 1:
            Variable.CellTextAlign = ElementAlignment.LEFT;
            break;
          case 2:
            Variable.CellTextAlign = ElementAlignment.CENTER;
            break;
          case 3:
            Variable.CellTextAlign = ElementAlignment.RIGHT;
            break;
        }
      }

      if (m_bChangedCellTextVAlign) {
        Variable.CellTextVAlignMEVStatus = MultiEditValueStatus.Modified;
        // The mapping is 0 Default, 1 Top, 2 Middle, 3 Bottom, the same order
        // InitControlsWithDefaults uses.
        switch (cboCellTextVAlign.SelectedIndex) {
          case 0:
            Variable.CellTextVAlign = ElementAlignment.DEFAULT;
            break;
          case 1:
            Variable.CellTextVAlign = ElementAlignment.TOP;
            break;
          case 2:
            Variable.CellTextVAlign = ElementAlignment.MIDDLE;
            break;
          case 3:
            Variable.CellTextVAlign = ElementAlignment.BOTTOM;
            break;
        }
      }
    }

    /// <summary>
    /// When the chosen type differs from the current Variable's type, sets every change flag in the
    /// chosen type's group. Save then writes all of that type's settings from the controls and
    /// marks them Modified, instead of keeping values copied from a variable of another type. For
    /// example, a Numeric variable switched to index 4 sets all eight ranking flags. Choosing the
    /// variable's own type, or index -1, sets no flags, and flags in other groups are not cleared
    /// here.
    /// </summary>
    private void UpdateChangedStatusForNewVarType() {
      if (cboVarType.SelectedIndex == 0 && Variable.VariableType != GridVariableInputType.Select) {
        m_bChangedSelType = true;
        m_bChangedSelComboDefault = true;
        m_bChangedSelComboList = true;
        m_bChangedSelComboRequireResponse = true;
        m_bChangedSelRadioRequireResponse = true;
        m_bChangedSelRandomizeComboOpts = true;
        m_bChangedSelCheckVerType = true;
        m_bChangedSelMaxChecks = true;
        m_bChangedSelMinChecks = true;
      } else if (cboVarType.SelectedIndex == 1 && Variable.VariableType != GridVariableInputType.Numeric) {
        m_bChangedNumAllowDecimals = true;
        m_bChangedNumMax = true;
        m_bChangedNumMin = true;
        m_bChangedNumNA = true;
        m_bChangedNumRequireResponse = true;
      } else if (cboVarType.SelectedIndex == 2 && Variable.VariableType != GridVariableInputType.OPEN_END) {
        m_bChangedOEHeight = true;
        m_bChangedOEMultiLine = true;
        m_bChangedOEMaxChars = true;
        m_bChangedOEMinChars = true;
        m_bChangedOERequireResponse = true;
        m_bChangedOEWidth = true;
      } else if (cboVarType.SelectedIndex == 3 && Variable.VariableType != GridVariableInputType.CONSTANT_SUM) {
        m_bChangedCSAllowDecimals = true;
        m_bChangedCSRequireResponse = true;
        m_bChangedCSRequireSubResponse = true;
        m_bChangedCSTotal = true;
      } else if (cboVarType.SelectedIndex == 4 && Variable.VariableType != GridVariableInputType.Ranking) {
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
