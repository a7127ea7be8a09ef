using System;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms {
  internal partial class frmGridVariableEdit : Form, IJintControlProviderForm {

    /// <summary>
    /// Fills every type panel from fresh default objects, so switching type shows defaults rather
    /// than blank controls.
    /// </summary>
    private void InitControlsWithDefaults() {

      var objVariable = new GridVariable();
      // Combo index order for horizontal alignment is DEFAULT, LEFT, CENTER, RIGHT (0 to 3); Save
      // maps it back the same way.
      switch (objVariable.CellTextAlign) {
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
      // Vertical alignment index order is DEFAULT, TOP, MIDDLE, BOTTOM (0 to 3), matching Save.
      switch (objVariable.CellTextVAlign) {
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
      txtErrorString.Text = objVariable.ErrorString;
      txtInputLabel.Text = objVariable.InputLabel;
      // Label position index 0 is LEFT and 1 is RIGHT; other values leave the combo unchanged.
      switch (objVariable.InputLabelPos) {
        case ElementAlignment.LEFT:
          cboInputLabelPos.SelectedIndex = 0;
          break;
        case ElementAlignment.RIGHT:
          cboInputLabelPos.SelectedIndex = 1;
          break;
      }

      //set default select control settings
      var objSelVar = new GridVariableSelect();
      switch (objSelVar.SelectType) {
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
      chkRadioRequireResponse.Checked = objSelVar.RequireResponse;
      // Reject Default starts from the same RequireResponse default as the radio checkbox; both
      // map to RequireResponse on save.
      chkRejectDefault.Checked = objSelVar.RequireResponse;
      // The response-option counts start at zero because a new select or ranking has no list
      // attached yet.
      txtNumResponseOptions.Text = "0";
      txtComboDefaultText.Text = objSelVar.ComboDefaultText;

      if (objSelVar.CheckVerType == CheckVerificationType.NONE) {
        optCheckNoRange.Checked = true;
      } else {
        optCheckRange.Checked = true;
      }
      txtMinChecks.Text = objSelVar.MinChecks;
      txtMaxChecks.Text = objSelVar.MaxChecks;
      chkRandomizeComboOpts.Checked = objSelVar.RandomizeComboOpts;

      //set default numeric control settings 
      var objNumVar = new GridVariableNumeric();
      chkAllowDecimals.Checked = objNumVar.AllowDecimalValues;
      // The handler is called directly so controls that depend on this checkbox are enabled or
      // disabled to match the default, since setting Checked may not raise the event if the value
      // is unchanged.
      chkAllowDecimals_CheckStateChanged(chkAllowDecimals, new System.EventArgs());
      txtMaxValue.Text = objNumVar.MaxValue;
      txtMinValue.Text = objNumVar.MinValue;
      txtNAValue.Text = objNumVar.NAValue;
      chkNumericRequireResponse.Checked = objNumVar.RequireResponse;
      m_strNumInputBoxWidth = objNumVar.InputBoxWidth;

      //set default open-end control settings 
      var objOEVar = new GridVariableOpenEnd();
      chkOERequireResponse.Checked = objOEVar.RequireResponse;
      chkOEMultiLine.Checked = objOEVar.MultiLine;
      ctlOEMaxChars.TextAsLong = objOEVar.MaxChars;
      ctlOEMinChars.TextAsLong = objOEVar.MinChars;
      ctlOEWidth.Text = objOEVar.Width;
      ctlOEHeight.Text = objOEVar.Height;
      // Same reason: sync the dependent min-chars and height controls with the defaults just
      // loaded.
      chkOERequireResponse_CheckStateChanged(chkOERequireResponse, new System.EventArgs());
      chkOEMultiLine_CheckStateChanged(chkOEMultiLine, new System.EventArgs());

      //set default constant sum control settings
      var objCSVar = new GridVariableConstantSum();
      txtConstSumTotal.Text = objCSVar.Total;
      chkConstSumRequire.Checked = objCSVar.RequireResponse;
      chkConstSumNumericAllowDecimal.Checked = objCSVar.AllowDecimals;
      // Sync the controls that depend on the decimal option with its default.
      chkConstSumNumericAllowDecimal_CheckStateChanged(chkConstSumNumericAllowDecimal, new System.EventArgs());
      chkConstSumNumericRequireZero.Checked = objCSVar.RequireSubResponse;
      m_strConstSumErrorUnder = objCSVar.ErrorUnder;
      m_strConstSumErrorOver = objCSVar.ErrorOver;
      m_strConstSumInputBoxWidth = objCSVar.InputBoxWidth;

      //set default ranking control settings
      var objRankVar = new GridVariableRanking();
      if (objRankVar.RankType == RankingQuestionInputType.NUMERIC)
        optRankNumeric.Checked = true;
      else
        optRankComboBox.Checked = true;
      chkRankRequire.Checked = objRankVar.RequireResponse;
      if (objRankVar.RankAllItems)
        optRankAllItems.Checked = true;
      else
        optRankSomeItems.Checked = true;
      txtMinRankNumItems.Text = objRankVar.MinRankNumItems;
      txtMaxRankNumItems.Text = objRankVar.MaxRankNumItems;
      txtRankNumRespOpts.Text = "0";
      chkRankRandRespOpts.Checked = objRankVar.RandRespOpts;
      txtRankDefaultText.Text = objRankVar.ComboDefaultText;

    }

    /// <summary>
    /// Clears every changed flag so Save writes only what is edited after this call.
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
    /// The type combo index selects the page: 0 select, 1 numeric, 2 open-end, 3 constant sum, 4
    /// ranking; -1 hides the panel.
    /// </summary>
    private void PaintForm() {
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
    /// When the list type differs across variables in a multi-edit, the option is shown but
    /// disabled; a constructed list hides it, any other list enables it.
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
    /// Same rule as combo randomization, applied to the ranking list.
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

    private void Save() {
      GridVariableNumeric objNew = null;
      GridVariableOpenEnd objOE = null;
      GridVariableSelect objSelect = null;
      GridVariableConstantSum objCS = null;
      GridVariableRanking objRank = null;

      // In multi-variable edit the list item text and label are per-variable and are left
      // untouched.
      if (!MultiVariableEdit) {
        ListItemText = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtListItem.Text);
        ListItemLabel = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtLabel.Text);
      }
      // A type change is marked even if no setting within the type changes.
      if (m_bChangedVarType) {
        Variable.VariableTypeMEVStatus = MultiEditValueStatus.Modified;
      }
      switch (cboVarType.SelectedIndex) {

        //Select Change
        case 0:
          objSelect = new GridVariableSelect();
          // CopyFrom starts from the current variable so settings the user left alone keep
          // their values and statuses.
          objSelect.CopyFrom(Variable);
          if (m_bChangedSelType) {
            objSelect.SelectTypeMEVStatus = MultiEditValueStatus.Modified;
            if (optRadioSelect.Checked) {
              objSelect.SelectType = SelectQuestionInputType.RADIO;
            } else if (optCheckSelect.Checked) {
              objSelect.SelectType = SelectQuestionInputType.CHECK;
            } else if (optComboSelect.Checked) {
              objSelect.SelectType = SelectQuestionInputType.COMBO;
            }
          }
          // Only settings belonging to the select style currently chosen are saved; edits made
          // under another style are ignored.
          if (optRadioSelect.Checked) {
            if (m_bChangedSelRadioRequireResponse) {
              objSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
              objSelect.RequireResponse = chkRadioRequireResponse.Checked;
            }
          } else if (optCheckSelect.Checked) {
            if (m_bChangedSelCheckVerType) {
              objSelect.CheckVerTypeMEVStatus = MultiEditValueStatus.Modified;
              if (optCheckNoRange.Checked) {
                objSelect.CheckVerType = CheckVerificationType.NONE;
              } else {
                objSelect.CheckVerType = CheckVerificationType.RANGE;
              }
            }
            // Min and max checks are saved only when range verification is on.
            if (optCheckRange.Checked) {
              if (m_bChangedSelMinChecks) {
                objSelect.MinChecksMEVStatus = MultiEditValueStatus.Modified;
                objSelect.MinChecks = txtMinChecks.Text;
              }
              if (m_bChangedSelMaxChecks) {
                objSelect.MaxChecksMEVStatus = MultiEditValueStatus.Modified;
                objSelect.MaxChecks = txtMaxChecks.Text;
              }
            }
          } else if (optComboSelect.Checked) {
            if (m_bChangedSelComboList) {
              objSelect.ComboListMEVStatus = MultiEditValueStatus.Modified;
              objSelect.ComboList = m_strComboListName;
            }
            if (m_bChangedSelComboRequireResponse) {
              objSelect.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
              objSelect.RequireResponse = chkRejectDefault.Checked;
            }
            if (m_bChangedSelComboDefault) {
              objSelect.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
              objSelect.ComboDefaultText = txtComboDefaultText.Text;
            }
            if (m_bChangedSelRandomizeComboOpts) {
              objSelect.RandomizeComboOptsMEVStatus = MultiEditValueStatus.Modified;
              objSelect.RandomizeComboOpts = chkRandomizeComboOpts.Checked;
            }
          }
          // Variable is replaced by the new typed object, so the shared settings below are applied
          // to the new object, not the one loaded into the dialog.
          Variable = objSelect;
          break;

        //Numeric Change
        case 1:
          objNew = new GridVariableNumeric();
          objNew.CopyFrom(Variable);
          if (m_bChangedNumMin) {
            objNew.MinValueMEVStatus = MultiEditValueStatus.Modified;
            objNew.MinValue = txtMinValue.Text;
          }
          if (m_bChangedNumMax) {
            objNew.MaxValueMEVStatus = MultiEditValueStatus.Modified;
            objNew.MaxValue = txtMaxValue.Text;
          }
          if (m_bChangedNumNA) {
            objNew.NAValueMEVStatus = MultiEditValueStatus.Modified;
            objNew.NAValue = txtNAValue.Text;
          }
          if (m_bChangedNumRequireResponse) {
            objNew.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            objNew.RequireResponse = chkNumericRequireResponse.Checked;
          }
          if (m_bChangedNumAllowDecimals) {
            objNew.AllowDecimalValuesMEVStatus = MultiEditValueStatus.Modified;
            objNew.AllowDecimalValues = chkAllowDecimals.Checked;
          }
          // Input box width and its multi-edit status are always written from the form's members,
          // whether or not the user touched them.
          objNew.InputBoxWidth = m_strNumInputBoxWidth;
          objNew.InputBoxWidthMEVStatus = (MultiEditValueStatus)m_enumNumInputBoxWidthMEVStatus;
          Variable = objNew;
          break;

        //Open Ended Change
        case 2:
          objOE = new GridVariableOpenEnd();
          objOE.CopyFrom(Variable);
          if (m_bChangedOERequireResponse) {
            objOE.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            objOE.RequireResponse = chkOERequireResponse.Checked;
          }
          if (m_bChangedOEMultiLine) {
            objOE.MultiLineMEVStatus = MultiEditValueStatus.Modified;
            objOE.MultiLine = chkOEMultiLine.Checked;
          }
          if (m_bChangedOEMaxChars) {
            objOE.MaxCharsMEVStatus = MultiEditValueStatus.Modified;
            objOE.MaxChars = ctlOEMaxChars.TextAsLong;
          }
          // MinChars is saved only while Require Response is checked, so an edited minimum is
          // dropped if responses are optional.
          if (m_bChangedOEMinChars && chkOERequireResponse.Checked) {
            objOE.MinCharsMEVStatus = MultiEditValueStatus.Modified;
            objOE.MinChars = ctlOEMinChars.TextAsLong;
          }
          if (m_bChangedOEWidth) {
            objOE.WidthMEVStatus = MultiEditValueStatus.Modified;
            objOE.Width = ctlOEWidth.Text;
          }
          // Height is saved only for multi-line input; an edited height on a single-line box is
          // not written.
          if (m_bChangedOEHeight && chkOEMultiLine.Checked) {
            objOE.HeightMEVStatus = MultiEditValueStatus.Modified;
            objOE.Height = ctlOEHeight.Text;
          }
          Variable = objOE;
          break;

        //Constant Sum Change
        case 3:
          objCS = new GridVariableConstantSum();
          objCS.CopyFrom(Variable);
          if (m_bChangedCSTotal) {
            objCS.TotalMEVStatus = MultiEditValueStatus.Modified;
            objCS.Total = txtConstSumTotal.Text;
          }
          if (m_bChangedCSRequireResponse) {
            objCS.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            objCS.RequireResponse = chkConstSumRequire.Checked;
          }
          if (m_bChangedCSAllowDecimals) {
            objCS.AllowDecimalsMEVStatus = MultiEditValueStatus.Modified;
            objCS.AllowDecimals = chkConstSumNumericAllowDecimal.Checked;
          }
          if (m_bChangedCSRequireSubResponse) {
            objCS.RequireSubResponseMEVStatus = MultiEditValueStatus.Modified;
            objCS.RequireSubResponse = chkConstSumNumericRequireZero.Checked;
          }
          // Error texts and input box width are always written with the status stored in the form,
          // not gated by a changed flag like the other constant-sum settings.
          objCS.ErrorOver = m_strConstSumErrorOver;
          objCS.ErrorOverMEVStatus = (MultiEditValueStatus)m_enumErrorOverMEVStatus;
          objCS.ErrorUnder = m_strConstSumErrorUnder;
          objCS.ErrorUnderMEVStatus = (MultiEditValueStatus)m_enumErrorUnderMEVStatus;
          objCS.InputBoxWidth = m_strConstSumInputBoxWidth;
          objCS.InputBoxWidthMEVStatus = (MultiEditValueStatus)m_enumConstSumInputBoxWidthMEVStatus;
          Variable = objCS;
          break;

        //Ranking Change
        case 4:
          objRank = new GridVariableRanking();
          objRank.CopyFrom(Variable);
          if (m_bChangedRankType) {
            objRank.RankTypeMEVStatus = MultiEditValueStatus.Modified;
            if (optRankNumeric.Checked) {
              objRank.RankType = RankingQuestionInputType.NUMERIC;
            } else {
              objRank.RankType = RankingQuestionInputType.COMBO;
            }
          }
          // List, randomization and default text belong only to combo ranking and are ignored for
          // numeric ranking.
          if (optRankComboBox.Checked) {
            if (m_bChangedRankList) {
              objRank.ComboListMEVStatus = MultiEditValueStatus.Modified;
              objRank.ComboList = m_strRankListName;
            }
            if (m_bChangedRankRandRespOpts) {
              objRank.RandRespOptsMEVStatus = MultiEditValueStatus.Modified;
              objRank.RandRespOpts = chkRankRandRespOpts.Checked;
            }
            if (m_bChangedRankDefaultText) {
              objRank.ComboDefaultTextMEVStatus = MultiEditValueStatus.Modified;
              objRank.ComboDefaultText = txtRankDefaultText.Text;
            }
          }
          if (m_bChangedRankRequireResponse) {
            objRank.RequireResponseMEVStatus = MultiEditValueStatus.Modified;
            objRank.RequireResponse = chkRankRequire.Checked;
          }
          if (m_bChangedRankAllItems) {
            objRank.RankAllItemsMEVStatus = MultiEditValueStatus.Modified;
            // RankAllItems is stored from the all-items option alone, so some-items gives false.
            objRank.RankAllItems = optRankAllItems.Checked;
          }
          // Min and max item counts are saved only when ranking some items; ranking all items
          // leaves them as they were.
          if (optRankSomeItems.Checked) {
            if (m_bChangedMinRankNumItems) {
              objRank.MinRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
              objRank.MinRankNumItems = txtMinRankNumItems.Text;
            }
            if (m_bChangedMaxRankNumItems) {
              objRank.MaxRankNumItemsMEVStatus = MultiEditValueStatus.Modified;
              objRank.MaxRankNumItems = txtMaxRankNumItems.Text;
            }
          }
          Variable = objRank;
          break;
      }

      // These shared settings apply to every variable type and run after the switch so they land
      // on the object just assigned to Variable.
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
        // Only indexes 0 and 1 are mapped; any other index leaves the position value unchanged
        // while its status is still marked changed.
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
        // Index mapping mirrors InitControlsWithDefaults; an unmatched index leaves the alignment
        // value as it was.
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
    /// Switching a variable to a new type marks every setting of that type as changed, so Save
    /// writes the whole set of defaults shown in the panel instead of leaving the values copied
    /// from the old type.
    /// </summary>
    private void UpdateChangedStatusForNewVarType() {
      // Only the newly chosen type's flags are set; flags for other types stay as they were, and
      // Save reads only the flags of the selected type.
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
