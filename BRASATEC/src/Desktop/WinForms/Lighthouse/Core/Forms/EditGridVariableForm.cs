/*
 * A dialog that edits the settings of a grid variable. Its panels cover select, open-end, numeric,
 * rank and constant-sum settings, chosen through the variable-type combo. After construction, the
 * caller must call Initialize to supply the project, the variable, the list item texts and the
 * read-only lists before the form is shown. While the dialog is open, each control's change
 * handler raises a matching m_bChanged flag, and the advanced-settings and response-option buttons
 * open child dialogs whose results are copied into fields of this form. OK runs Verify, stops if
 * it returns false, and otherwise calls Save and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using GroupBox = System.Windows.Forms.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
    internal partial class EditGridVariableForm : Form {

        #region Members

        /// <summary>
        /// Project supplied through Initialize; the response-option handlers clone it, and also
        /// read its ListManager to look up list types and counts.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        private bool _addingVariable;
        /// <summary>
        /// Defaults to true in the constructor, and Initialize overwrites it with the caller's
        /// value.
        /// </summary>
        private bool _allowItemTextEdit;
        /// <summary>
        /// Passed to both advanced-settings dialogs as their multi-edit switch.
        /// </summary>
        private bool _multiVariableEdit;
        private string _questionName;
        /// <summary>
        /// Names of lists handed to the response-options dialog unchanged on every open.
        /// </summary>
        private IEnumerable<string> _readOnlyLists;

        /// <summary>
        /// Set only by Initialize; until then it is null.
        /// </summary>
        public ZaldeVia.Interfaces.IGridVariable GridVariable { get; private set; }

        /// <summary>
        /// Name of the list used by the select format; only a confirmed response-options dialog
        /// changes it, and the list lookups and the option count below use it.
        /// </summary>
        private string m_strComboListName = "";
        /// <summary>
        /// The change flags below start false, and the handlers in this class only ever set them to
        /// true; each handler sets the one flag that matches its control.
        /// </summary>
        private bool m_bChangedCellTextAlign;
        private bool m_bChangedCellTextVAlign;
        private bool m_bChangedErrorString;
        private bool m_bChangedInputLabel;
        private bool m_bChangedInputLabelPos;
        private bool m_bChangedVarType;
        private bool m_bChangedSelType;
        private bool m_bChangedSelComboDefault;
        private bool m_bChangedSelComboList;
        private bool m_bChangedSelComboRequireResponse;
        private bool m_bChangedSelRadioRequireResponse;
        private bool m_bChangedSelRandomizeComboOpts;
        private bool m_bChangedSelCheckVerType;
        private bool m_bChangedSelMaxChecks;
        private bool m_bChangedSelMinChecks;
        private bool m_bChangedNumAllowDecimals;
        private bool m_bChangedNumMax;
        private bool m_bChangedNumMin;
        private bool m_bChangedNumNA;
        private bool m_bChangedNumRequireResponse;
        private bool m_bChangedOEHeight;
        private bool m_bChangedOEMultiLine;
        private bool m_bChangedOEMaxChars;
        private bool m_bChangedOEMinChars;
        private bool m_bChangedOERequireResponse;
        private bool m_bChangedOEWidth;
        private bool m_bChangedCSAllowDecimals;
        private bool m_bChangedCSRequireResponse;
        private bool m_bChangedCSRequireSubResponse;
        private bool m_bChangedCSTotal;
        private bool m_bChangedRankType;
        private bool m_bChangedRankRequireResponse;
        private bool m_bChangedRankAllItems;
        private bool m_bChangedMinRankNumItems;
        private bool m_bChangedMaxRankNumItems;
        private bool m_bChangedRankList;
        private bool m_bChangedRankRandRespOpts;
        private bool m_bChangedRankDefaultText;

        /// <summary>
        /// Each value string is paired with a MultiEditValueStatus; the advanced dialogs receive
        /// both as a pair and return both as a pair, and the two are written back together only
        /// when a dialog is confirmed.
        /// </summary>
        private MultiEditValueStatus m_enumErrorOverMEVStatus;
        private MultiEditValueStatus m_enumErrorUnderMEVStatus;
        private string m_strConstSumErrorOver = "";
        private string m_strConstSumErrorUnder = "";
        private MultiEditValueStatus m_enumConstSumInputBoxWidthMEVStatus;
        private string m_strConstSumInputBoxWidth = "";
        private MultiEditValueStatus m_enumNumInputBoxWidthMEVStatus;
        private string m_strNumInputBoxWidth = "";
        /// <summary>
        /// List type of the rank list; after the rank response-options dialog it takes the type of
        /// the list named by m_strRankListName, or keeps its old value when no list has that name.
        /// </summary>
        private QListType m_enumRankVarComboListType;
        private MultiEditValueStatus m_enumRankVarComboListTypeMEVStatus;
        private string m_strRankListName = "";
        /// <summary>
        /// List type of the select list, refreshed the same way from m_strComboListName after the
        /// select response-options dialog.
        /// </summary>
        private QListType m_enumSelVarComboListType;
        private MultiEditValueStatus m_enumSelVarComboListTypeMEVStatus;
        private string _helpContextId;

        private IContainer components;
        private ToolTip ToolTipMain;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtErrorString;
        private Button cmdEditInputLabel;
        private Label _lblInputLabelPos_1;
        private Label _lblInputLabelPos_0;
        private Button cmdEditListItem;
        private GroupBox fraListItem;
        private GroupBox fraNumResps;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtRankDefaultText;
        private Button cmdRankSpecifyResps;
        private GroupBox fraRankComboBoxSettings;
        private CheckBox chkRankRequire;
        private RadioButton optRankComboBox;
        private GroupBox fraRankFormat;
        private GroupBox fraRank;
        private ScriptTextBox txtConstSumTotal;
        private Button cmdConstSumAdvanced;
        private GroupBox fraConstSumNumericSettings;
        private Label lblConstSumTotal;
        private ComboBox cboVarType;
        private GroupBox fraVarType;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtComboDefaultText;
        private CheckBox chkRandomizeComboOpts;
        private Button cmdSpecifyResponseOptions;
        private TextBox txtNumResponseOptions;
        private CheckBox chkRejectDefault;
        private Label lblComboDefaultText;
        private GroupBox fraComboBoxSettings;
        private CheckBox chkRadioRequireResponse;
        private GroupBox fraRadioButtonSettings;
        private ScriptTextBox txtMaxChecks;
        private ScriptTextBox txtMinChecks;
        private RadioButton optCheckRange;
        private RadioButton optCheckNoRange;
        private Label lblMaxChecks;
        private Label lblMinChecks;
        private GroupBox fraCheckBoxSettings;
        private RadioButton optComboSelect;
        private RadioButton optCheckSelect;
        private RadioButton optRadioSelect;
        private GroupBox fraSelectFormat;
        private GroupBox fraSelect;
        private Button cmdOK;
        private Button cmdCancel;
        private NumericTextBox ctlOEWidth;
        private NumericTextBox ctlOEHeight;
        private NumericTextBox ctlOEMaxChars;
        private NumericTextBox ctlOEMinChars;
        private Label lblOEHeight;
        private GroupBox fraOpenEnd;
        private ScriptTextBox txtMaxValue;
        private ScriptTextBox txtMinValue;
        private GroupBox fraNumeric;
        private Label lblErrorString;
        private CheckBox chkRankRandRespOpts;
        private TextBox txtRankNumRespOpts;
        private Label lblRankDefaultText;
        private Label lblRankNumRespOpts;
        private RadioButton optRankNumeric;
        private CheckBox chkConstSumRequire;
        private CheckBox chkConstSumNumericAllowDecimal;
        private CheckBox chkConstSumNumericRequireZero;
        private GroupBox fraConstSum;
        private Label lblNumResponseOptions;
        private CheckBox chkOERequireResponse;
        private CheckBox chkOEMultiLine;
        private Label lblOEMinChars;
        private Label lblOEMaxChars;
        private Label lblOEWidth;
        private Button cmdNumAdvanced;
        private CheckBox chkAllowDecimals;
        private CheckBox chkNumericRequireResponse;
        private Label lblMaxValue;
        private Label lblMinValue;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtInputLabel;
        private ComboBox cboInputLabelPos;
        private GroupBox fraInputLabel;
        private ComboBox cboCellTextVAlign;
        private ComboBox cboCellTextAlign;
        private Label lblCellTextVAlign;
        private Label lblCellTextAlign;
        private GroupBox fraCellTextAlign;
        private ScriptTextBox txtMaxRankNumItems;
        private RadioButton optRankSomeItems;
        private RadioButton optRankAllItems;
        private Label lblEnterTwiceHint;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtListItem;
        private MultiPanel multiPanel1;
        private MultiPanelPage panelSelect;
        private MultiPanelPage panelOpenEnd;
        private MultiPanelPage panelNumeric;
        private MultiPanelPage panelRank;
        private MultiPanelPage panelConstSum;
        private PictureBox imgErrorStringTip;
        private Label lblInstructions;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor txtLabel;
        private Label lblLabel;
        private ScriptTextBox txtNAValue;
        private Label lblNAValue;
        private ScriptTextBox txtMinRankNumItems;
        private Label lblMaxRankNumItems;
        private Label lblMinRankNumItems;
        /// <summary>
        /// Allocated at field initialisation, so the two-slot array already exists when the
        /// constructor calls InitializelblInputLabelPos.
        /// </summary>
        private Label[] lblInputLabelPos = new Label[2];

        #endregion

        /// <summary>
        /// Only sets up controls and defaults; Initialize must still be called to supply the
        /// project and the variable.
        /// </summary>
        public EditGridVariableForm()
            : base() {
            // Runs first so the designer-created controls exist before anything below touches
            // them.
            InitializeComponent();
            // Gives the string state non-null values until Initialize replaces them.
            _questionName = "";
            ListItemLabel = "";
            ListItemText = "";
            _allowItemTextEdit = true;
            InitializelblInputLabelPos();
        }

        /// <summary>
        /// Only stores the arguments in fields and properties; it does not touch any control, so
        /// anything the dialog displays from these values has to come from later code.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, bool addingVariable, bool allowItemTextEdit, string listItemText, string listItemLabel, bool multiVariableEdit, IGridVariable gridVariable, string questionName, IEnumerable<string> readOnlyLists) {

            this._lighthouseProject = lighthouseProject;
            _addingVariable = addingVariable;
            _allowItemTextEdit = allowItemTextEdit;
            ListItemText = listItemText;
            ListItemLabel = listItemLabel;
            _multiVariableEdit = multiVariableEdit;
            GridVariable = gridVariable;
            _questionName = questionName;
            _readOnlyLists = readOnlyLists;

        }
     
        /// <summary>
        /// Set from listItemText in Initialize; the setter is private, so code outside the form can
        /// only read it.
        /// </summary>
        public string ListItemText { get; private set; }

        public string ListItemLabel { get; private set; }

        #region Events

        /// <summary>
        /// Like most handlers in this region, this one only records that the user changed the
        /// matching setting.
        /// </summary>
        private void cboCellTextAlign_SelectedIndexChanged(object sender, EventArgs e) {
            m_bChangedCellTextAlign = true;
        }

        private void cboCellTextVAlign_SelectedIndexChanged(object sender, EventArgs e) {
            m_bChangedCellTextVAlign = true;
        }

        private void cboInputLabelPos_SelectedIndexChanged(object sender, EventArgs e) {
            m_bChangedInputLabelPos = true;
        }

        /// <summary>
        /// The flag is set before UpdateChangedStatusForNewVarType runs, and PaintForm runs last,
        /// so it works with the new type and the flags as they stand after the update.
        /// </summary>
        private void cboVarType_SelectedIndexChanged(object sender, EventArgs e) {
            m_bChangedVarType = true;
            UpdateChangedStatusForNewVarType();
            PaintForm();
        }

        private void chkAllowDecimals_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedNumAllowDecimals = true;
        }

        private void chkConstSumNumericAllowDecimal_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedCSAllowDecimals = true;
        }

        private void chkConstSumNumericRequireZero_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedCSRequireSubResponse = true;
        }

        private void chkConstSumRequire_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedCSRequireResponse = true;
        }

        private void chkNumericRequireResponse_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedNumRequireResponse = true;
        }

        private void chkOEMultiLine_CheckStateChanged(object sender, EventArgs e) {
            // The height box is usable only while multi-line is checked; unchecking it disables
            // the box but leaves its value in place.
            ctlOEHeight.Enabled = chkOEMultiLine.Checked;
            m_bChangedOEMultiLine = true;
        }

        private void chkOERequireResponse_CheckStateChanged(object sender, EventArgs e) {
            // Min characters applies only when a response is required, so the box is enabled only
            // while that checkbox is checked.
            ctlOEMinChars.Enabled = chkOERequireResponse.Checked;
            m_bChangedOERequireResponse = true;
        }

        private void chkRadioRequireResponse_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedSelRadioRequireResponse = true;
        }

        private void chkRandomizeComboOpts_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedSelRandomizeComboOpts = true;
        }

        private void chkRankRandRespOpts_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedRankRandRespOpts = true;
        }

        private void chkRankRequire_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedRankRequireResponse = true;
        }

        private void chkRejectDefault_CheckStateChanged(object sender, EventArgs e) {
            m_bChangedSelComboRequireResponse = true;
        }

        private void cmdCancel_Click(object sender, EventArgs e) {
            // Setting DialogResult on a modal form closes it with Cancel; no values are saved.
            this.DialogResult = DialogResult.Cancel;
        }

        private void cmdConstSumAdvanced_Click(object sender, EventArgs e) {
            // The child dialog is seeded with the current decimals setting and the three
            // value/status pairs, so reopening it shows what was last accepted.
            ConstantSumGridVariableAdvancedSettingsForm form = new ConstantSumGridVariableAdvancedSettingsForm();
            form.Initialize(this._lighthouseProject, chkConstSumNumericAllowDecimal.Checked, _multiVariableEdit, m_strConstSumErrorUnder, m_enumErrorUnderMEVStatus, m_strConstSumErrorOver, m_enumErrorOverMEVStatus, m_strConstSumInputBoxWidth, m_enumConstSumInputBoxWidthMEVStatus);
            // GetValueOrDefault turns a null result into false, so a cancelled dialog and a null
            // result both leave all six fields unchanged.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true).GetValueOrDefault()) {
                m_strConstSumErrorOver = form.ErrorOver;
                m_enumErrorOverMEVStatus = form.ErrorOverMEVStatus;
                m_strConstSumErrorUnder = form.ErrorUnder;
                m_enumErrorUnderMEVStatus = form.ErrorUnderMEVStatus;
                m_strConstSumInputBoxWidth = form.InputBoxWidth;
                m_enumConstSumInputBoxWidthMEVStatus = form.InputBoxWidthMEVStatus;
            }
        }

        private void cmdEditInputLabel_Click(object sender, EventArgs e) {
            HandleEditTextClick(this.txtInputLabel);
        }

        private void cmdEditListItem_Click(object sender, EventArgs e) {
            HandleEditTextClick(this.txtListItem);
        }

        private void cmdNumAdvanced_Click(object sender, EventArgs e) {
            // The status is cast from MultiEditValueStatus to EMultiEditValueStatus.Enum here and
            // cast back below, so the two enums must agree value for value.
            var form = new BRASATEC.ZaldeVia.Forms.dlgGridVarNumAdvancedSettings { MultiEdit = _multiVariableEdit, InputBoxWidth = m_strNumInputBoxWidth, InputBoxWidthMEVStatus = (EMultiEditValueStatus.Enum)m_enumNumInputBoxWidthMEVStatus };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true).GetValueOrDefault()) {
                m_strNumInputBoxWidth = form.InputBoxWidth;
                m_enumNumInputBoxWidthMEVStatus = (MultiEditValueStatus)form.InputBoxWidthMEVStatus;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e) {
            // If Verify returns false, the form stays open and Save is not called.
            if (!Verify())
                return;
            Save();
            // Runs after Save, so closing with OK always follows a completed Save call.
            this.DialogResult = DialogResult.OK;
        }

        private void cmdRankSpecifyResps_Click(object sender, EventArgs e) {
            // The dialog works on a clone, so cancelling it leaves the live project as it was.
            ILighthouseProject lightProjClone = ((ICloneable<ILighthouseProject>)this._lighthouseProject).Clone();
            BRASATEC.ZaldeVia.Forms.frmResponseOpts form = new BRASATEC.ZaldeVia.Forms.frmResponseOpts();
            form.Initialize(lightProjClone, m_strRankListName, _questionName, false, "RankList", "Response Options", _readOnlyLists);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true).GetValueOrDefault()) {
                ((IClonePersistable<ILighthouseProject>)this._lighthouseProject).UpdateFromClone(lightProjClone, true);
                m_strRankListName = form.ListLabel;
            }

            //Always update rank info because we might have created a new list.
            m_enumRankVarComboListType = this._lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strRankListName)?.ListType ?? m_enumRankVarComboListType;
            // Marked Modified even after a cancel, so the rank list type is treated as edited once
            // this button has been used.
            m_enumRankVarComboListTypeMEVStatus = MultiEditValueStatus.Modified;

            //Disable rand resp opts if list is setup that way.
            RefreshRankRandomization();

            //Update rank var number of rank items
            PredefinedList parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(m_strRankListName);
            if (parentList != null) {
                txtRankNumRespOpts.Text = parentList.Count.ToString();
            }
            else {
                txtRankNumRespOpts.Text = "0";
            }

            // Raised on every use of the button, including a cancelled dialog.
            m_bChangedRankList = true;
        }

        private void cmdSpecifyResponseOptions_Click(object sender, EventArgs e) {
            // Same clone, confirm and merge sequence as the rank list handler, using the select
            // list name and "DropdownList".
            ILighthouseProject lightProjClone = ((ICloneable<ILighthouseProject>)this._lighthouseProject).Clone();
            BRASATEC.ZaldeVia.Forms.frmResponseOpts form = new BRASATEC.ZaldeVia.Forms.frmResponseOpts();
            form.Initialize(lightProjClone, m_strComboListName, _questionName, false, "DropdownList", "Response Options", _readOnlyLists);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true).GetValueOrDefault()) {
                ((IClonePersistable<ILighthouseProject>)this._lighthouseProject).UpdateFromClone(lightProjClone, true);
                m_strComboListName = form.ListLabel;
            }

            //Always update combo info because we might have created a new list.
            m_enumSelVarComboListType = this._lighthouseProject.ListManager.FirstOrDefault(x => x.Name == m_strComboListName)?.ListType ?? m_enumSelVarComboListType;
            // Set to Modified unconditionally, as in the rank handler.
            m_enumSelVarComboListTypeMEVStatus = MultiEditValueStatus.Modified;

            //Disable combo rand if list is setup that way.
            RefreshComboRandomization();

            //Update combo var number of response options
            PredefinedList parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(m_strComboListName);
            // For example, a parent list holding five items shows "5"; no matching parent list
            // shows "0".
            if (parentList != null) {
                txtNumResponseOptions.Text = parentList.Count.ToString();
            }
            else {
                txtNumResponseOptions.Text = "0";
            }

            // Set even when the dialog was cancelled.
            m_bChangedSelComboList = true;
        }

        /// <summary>
        /// The open-end numeric boxes raise Change; each handler only sets its own flag and does
        /// not check the value.
        /// </summary>
        private void ctlOEHeight_Change(Object Sender, EventArgs e) {
            m_bChangedOEHeight = true;
        }

        private void ctlOEMaxChars_Change(Object Sender, EventArgs e) {
            m_bChangedOEMaxChars = true;
        }

        private void ctlOEMinChars_Change(Object Sender, EventArgs e) {
            m_bChangedOEMinChars = true;
        }

        private void ctlOEWidth_Change(Object Sender, EventArgs e) {
            m_bChangedOEWidth = true;
        }

        #endregion



    }

}
