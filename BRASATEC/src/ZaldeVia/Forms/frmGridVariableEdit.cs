/*
 * Provides a dialog that edits the settings of one grid variable, or of several at once when
 * MultiVariableEdit is set, across five kinds of variable: select, numeric, open-end, constant sum
 * and ranking. Each input's change handler sets a matching m_bChanged flag to true, and none of
 * these handlers clears one. OK runs Verify, and only if it passes does it run Save and set
 * DialogResult to OK, while Cancel only sets DialogResult. Helper dialogs for advanced settings
 * and response lists are loaded from this form's fields and write their results back into the same
 * fields.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using ActiproSoftware.SyntaxEditor;
using h = BRASATEC.LighthouseStudio.Modules.JintMethods;
using MultiPanelPage = BRASATEC.Desktop.WinForms.Core.MultiPanelPage;
using MultiPanel = BRASATEC.Desktop.WinForms.Core.MultiPanel;

namespace BRASATEC.ZaldeVia.Forms
{
	internal partial class frmGridVariableEdit : Form, IJintControlProviderForm
    {
		/// <summary>
		/// Five distinct private integer codes from 0 to 4, one for each variable kind named by its
		/// suffix; a new kind would need a code that none of these uses.
		/// </summary>
		private const int m_lVariableSelect = 0;
		private const int m_lVariableNumeric = 1;
		private const int m_lVariableOpenEnd = 2;
		private const int m_lVariableConstantSum = 3;
		private const int m_lVariableRanking = 4;
		
		/// <summary>
		/// One flag per editable setting, grouped by prefix: shared settings first, then Sel, Num,
		/// OE, CS and Rank. A flag turns true on any change event, even if the user later restores
		/// the old value.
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
		/// Status values for settings edited only in the advanced dialogs. They go into those
		/// dialogs beside their values and come back together when the user accepts.
		/// </summary>
		private EMultiEditValueStatus.Enum m_enumErrorOverMEVStatus;
		private EMultiEditValueStatus.Enum m_enumErrorUnderMEVStatus;
		private EMultiEditValueStatus.Enum m_enumConstSumInputBoxWidthMEVStatus;
		private EMultiEditValueStatus.Enum m_enumNumInputBoxWidthMEVStatus;

		/// <summary>
		/// List type and status for the ranking and dropdown lists, refreshed after each
		/// response-options dialog closes.
		/// </summary>
		private QListType m_enumRankVarComboListType;
		private MultiEditValueStatus m_enumRankVarComboListTypeMEVStatus;
		private QListType m_enumSelVarComboListType;
		private MultiEditValueStatus m_enumSelVarComboListTypeMEVStatus;

		private System.ComponentModel.IContainer components;

		private ToolTip ToolTipMain;
		private SyntaxEditor txtErrorString;
		private Button cmdEditInputLabel;
		private Button cmdEditListItem;
		private GroupBox fraListItem;
		private GroupBox fraNumResps;
		private SyntaxEditor txtRankDefaultText;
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
		private SyntaxEditor txtComboDefaultText;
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
		private SyntaxEditor txtInputLabel;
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
		private SyntaxEditor txtListItem;
		private MultiPanel multiPanel1;
		private MultiPanelPage panelSelect;
		private MultiPanelPage panelOpenEnd;
		private MultiPanelPage panelNumeric;
		private MultiPanelPage panelRank;
		private MultiPanelPage panelConstSum;
		private PictureBox imgErrorStringTip;
		private Label lblInstructions;
		private SyntaxEditor txtLabel;
		private Label lblLabel;
		private ScriptTextBox txtNAValue;
		private Label lblNAValue;
		private ScriptTextBox txtMinRankNumItems;
		private Label lblMaxRankNumItems;
		private Label lblMinRankNumItems;

		/// <summary>
		/// Write-only from outside (private getters): the caller sets these before showing the
		/// form, and only the form's own code reads them.
		/// </summary>
		public bool AddingVar { private get; set; }
		
		public bool AllowItemTextEdit { private get; set; }

		public string ListItemText { get; set; }
		
		public string ListItemLabel { get; set; }
		
		public ListManager ListManager { get; set; }
		
		public bool MultiVariableEdit { private get; set; }
		
		public string QuestName { private get; set; }
		
		public ArrayList ReadOnlyLists { private get; set; }

		/// <summary>
		/// Uses the fully qualified Interfaces namespace rather than one of the imported
		/// namespaces.
		/// </summary>
		public Interfaces.IGridVariable Variable { get; set; }
		
		public string HelpContextId { get; set; }

		private void cboCellTextAlign_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_bChangedCellTextAlign = true;
		}
		
		private void cboCellTextVAlign_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_bChangedCellTextVAlign = true;
		}
		
		private void cboInputLabelPos_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_bChangedInputLabelPos = true;
		}

		/// <summary>
		/// The flag is set before UpdateChangedStatusForNewVarType runs, and PaintForm runs last,
		/// so repainting happens after the change status has been updated for the new type.
		/// </summary>
		private void cboVarType_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_bChangedVarType = true;
			UpdateChangedStatusForNewVarType();
			PaintForm();
		}

		private void chkAllowDecimals_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedNumAllowDecimals = true;
		}

		private void chkConstSumNumericAllowDecimal_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedCSAllowDecimals = true;
		}

		private void chkConstSumNumericRequireZero_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedCSRequireSubResponse = true;
		}

		private void chkConstSumRequire_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedCSRequireResponse = true;
		}

		private void chkNumericRequireResponse_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedNumRequireResponse = true;
		}

		/// <summary>
		/// Keeps the height box enabled only while multi-line is checked, so a single-line open-end
		/// cannot have its height edited. The flag is set on every toggle.
		/// </summary>
		private void chkOEMultiLine_CheckStateChanged(object sender, EventArgs e)
		{
			ctlOEHeight.Enabled = chkOEMultiLine.Checked;
			m_bChangedOEMultiLine = true;
		}

		/// <summary>
		/// The minimum-characters box is editable only while a response is required. Unchecking
		/// disables it but leaves its value in place.
		/// </summary>
		private void chkOERequireResponse_CheckStateChanged(object sender, EventArgs e)
		{
			ctlOEMinChars.Enabled = chkOERequireResponse.Checked;
			m_bChangedOERequireResponse = true;
		}

		private void chkRadioRequireResponse_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedSelRadioRequireResponse = true;
		}

		private void chkRandomizeComboOpts_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedSelRandomizeComboOpts = true;
		}

		private void chkRankRandRespOpts_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedRankRandRespOpts = true;
		}

		private void chkRankRequire_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedRankRequireResponse = true;
		}

		private void chkRejectDefault_CheckStateChanged(object sender, EventArgs e)
		{
			m_bChangedSelComboRequireResponse = true;
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Advanced constant-sum editing sets no m_bChanged flag. Whether these values changed is
		/// carried by the three status fields instead.
		/// </summary>
		private void cmdConstSumAdvanced_Click(object sender, EventArgs e)
		{
			var dlg = new ConstantSumAdvancedSettingsForm();
			dlg.ErrorOver = m_strConstSumErrorOver;
			dlg.ErrorOverMEVStatus = m_enumErrorOverMEVStatus;
			dlg.ErrorUnder = m_strConstSumErrorUnder;
			dlg.ErrorUnderMEVStatus = m_enumErrorUnderMEVStatus;
			dlg.InputBoxWidth = m_strConstSumInputBoxWidth;
			dlg.InputBoxWidthMEVStatus = m_enumConstSumInputBoxWidthMEVStatus;
			dlg.MultiEdit = MultiVariableEdit;
			// Passes the checkbox's current, unsaved state, so the advanced dialog follows what
			// the user sees now rather than the stored variable.
			dlg.AllowDecimals = chkConstSumNumericAllowDecimal.Checked;
			try
			{
				// Values are copied back only on OK, so cancelling the sub-dialog leaves all six
				// fields exactly as they were.
				if (h.ShowDialog(dlg) == DialogResult.OK)
				{
					m_strConstSumErrorOver = dlg.ErrorOver;
					m_enumErrorOverMEVStatus = dlg.ErrorOverMEVStatus;
					m_strConstSumErrorUnder = dlg.ErrorUnder;
					m_enumErrorUnderMEVStatus = dlg.ErrorUnderMEVStatus;
					m_strConstSumInputBoxWidth = dlg.InputBoxWidth;
					m_enumConstSumInputBoxWidthMEVStatus = dlg.InputBoxWidthMEVStatus;
				}
			}
			finally
			{
				// The dialog is disposed in finally, so it is released even if showing it or
				// copying values back throws.
				if (dlg != null)
				{
					dlg.Dispose();
				}
			}
		}

		private void cmdEditInputLabel_Click(object sender, EventArgs e)
		{
			HandleEditTextClick(txtInputLabel);
		}

		private void cmdEditListItem_Click(object sender, EventArgs e)
		{
			HandleEditTextClick(txtListItem);
		}

		private void cmdNumAdvanced_Click(object sender, EventArgs e)
		{
			// Follows the same pattern as the constant-sum dialog: pass the value, status and
			// multi-edit mode in, copy the value and status back only on OK, and let the using
			// block dispose the dialog.
			using (dlgGridVarNumAdvancedSettings frm = new dlgGridVarNumAdvancedSettings())
			{
				frm.InputBoxWidth = m_strNumInputBoxWidth;
				frm.InputBoxWidthMEVStatus = m_enumNumInputBoxWidthMEVStatus;
				frm.MultiEdit = MultiVariableEdit;
				if (h.ShowDialog(frm) == DialogResult.OK)
				{
					m_strNumInputBoxWidth = frm.InputBoxWidth;
					m_enumNumInputBoxWidthMEVStatus = frm.InputBoxWidthMEVStatus;
				}
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// If Verify returns false, the form stays open, nothing is saved and DialogResult is
			// left unchanged.
			if (!Verify())
			{
				return;
			}
			// Save runs before DialogResult is set, because setting DialogResult on a modal form
			// closes it, and the values must be stored first.
			Save();
			DialogResult = DialogResult.OK;
		}
		
		/// <summary>
		/// Edits the ranking response list through the shared response-options dialog. The
		/// "RankList" suffix tells it apart from the dropdown list.
		/// </summary>
		private void cmdRankSpecifyResps_Click(object sender, EventArgs e)
		{
			using (var frm = new frmResponseOpts())
			{
				frm.AllowHtml = false;
				frm.ListItemFrameText = "Response Options";
				frm.ListManager = ListManager;
				frm.ListName = m_strRankListName;
				frm.ListSuffix = "RankList";
				frm.QuestName = QuestName;
				frm.ReadOnlyLists = ReadOnlyLists;
				// The dialog's result is ignored, so the list manager and list name are taken back
				// however the dialog was closed.
				frm.ShowDialog();
                ListManager = frm.ListManager;
                m_strRankListName = frm.ListName;
            }

			// The list type is looked up again by name and marked Modified unconditionally, even
			// if the user chose the same list, because nothing here compares old and new.
			m_enumRankVarComboListType = ListManager.GetListByName(m_strRankListName).ListType;
			m_enumRankVarComboListTypeMEVStatus = MultiEditValueStatus.Modified;
			RefreshRankRandomization();
            
            // The count shown is that of the parent list. For example, a parent list with 5 items
            // shows "5", and when GetParentListByName returns null the box shows "0".
            var parentList = ListManager.GetParentListByName(m_strRankListName);
			if (parentList != null)
			{
                txtRankNumRespOpts.Text = parentList.Count.ToString();
			}
			else
			{
                txtRankNumRespOpts.Text = "0";
            }
			
			// Set last, after the type, randomization and count have all been refreshed from the
			// returned list.
			m_bChangedRankList = true;
		}
	
		/// <summary>
		/// Mirrors cmdRankSpecifyResps_Click for the dropdown list: "DropdownList" suffix,
		/// m_strComboListName, txtNumResponseOptions and RefreshComboRandomization.
		/// </summary>
		private void cmdSpecifyResponseOptions_Click(object sender, EventArgs e)
		{
			PredefinedList parentList = null;
			using (frmResponseOpts frm = new frmResponseOpts())
			{
				
				frm.AllowHtml = false;
				frm.ListItemFrameText = "Response Options";
				frm.ListManager = ListManager;
				frm.ListName = m_strComboListName;
				frm.ListSuffix = "DropdownList";
				frm.QuestName = QuestName;
				frm.ReadOnlyLists = ReadOnlyLists;
				// As with the ranking list, the result of ShowDialog is not checked, so any close
				// copies the manager and list name back.
				frm.ShowDialog();
                ListManager = frm.ListManager;
                m_strComboListName = frm.ListName;
            }
	
			// Runs after the using block has disposed the dialog, so it relies on the ListManager
			// and list name copied out before disposal.
			m_enumSelVarComboListType = ListManager.GetListByName(m_strComboListName).ListType;
			m_enumSelVarComboListTypeMEVStatus = MultiEditValueStatus.Modified;
			RefreshComboRandomization();
            parentList = ListManager.GetParentListByName(m_strComboListName);

			// A missing parent list shows "0" rather than leaving the previous count in place.
			if (parentList != null)
				txtNumResponseOptions.Text = parentList.Count.ToString();
			else
                txtNumResponseOptions.Text = "0";

			m_bChangedSelComboList = true;
		}
	
		/// <summary>
		/// The open-end size and character handlers only record that a change happened. The enabled
		/// state of these boxes is driven by the two checkbox handlers above.
		/// </summary>
		private void ctlOEHeight_Change(object Sender, EventArgs e)
		{
			m_bChangedOEHeight = true;
		}
	
		private void ctlOEMaxChars_Change(object Sender, EventArgs e)
		{
			m_bChangedOEMaxChars = true;
		}
	
		private void ctlOEMinChars_Change(object Sender, EventArgs e)
		{
			m_bChangedOEMinChars = true;
		}
	
		private void ctlOEWidth_Change(object Sender, EventArgs e)
		{
			m_bChangedOEWidth = true;
		}

	}
}
