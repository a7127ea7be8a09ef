/*
 * Edits one TextQuestion in a modal dialog. Load copies the question's four formatted texts, its
 * width and its skips into the editor controls, Save copies the editor values back, and Verify
 * checks the skip editor. OK, Preview and the skip editor's QueryVerify callback each run Verify
 * and then Save, so nothing is written back unless verification passes. TextQuestion,
 * QuestionNames and QuestionTypes must be set before the form is shown, because Load reads them.
 * GetControls exposes the form's controls to the scripting layer, changing the list with the
 * selected tab.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZalmeRex.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using HelpProvider = BRASATEC.Windows.Application.HelpProvider;

namespace BRASATEC.ZaldeVia.Forms
{
	[SuppressMessage("Microsoft.Maintainability", "CS1591:MissingXmlComment")]
	public partial class TextForm: Form, IJintControlProviderForm, IJintControlProvider, IPreviewableForm
	{
		/// <summary>
		/// These indexes must match the order in which the designer adds the tab pages to
		/// tabSettings, since the switches in this class select behaviour by SelectedIndex.
		/// </summary>
		const int m_lQuestionTextTab = 0;
		const int m_lSettingsTab = 1;
		const int m_lSkipLogicTab = 2;
		/// <summary>
		/// The Question Text and Settings tabs share one help topic id.
		/// </summary>
		const string m_strQuestionTextTabHelpId = "HID_WEB_COMPTEXT";
		const string m_strSettingsTabHelpId = "HID_WEB_COMPTEXT";
		const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";
		/// <summary>
		/// The question is edited in place. Advanced settings and the text editors' callbacks write
		/// into this object directly, so those changes are not undone by Cancel.
		/// </summary>
		TextQuestion m_oTextQuestion;
		List<string> m_colQuestionNames;
		List<EQuestionType.Enum> m_colQuestionTypes;
		readonly IDialogService _dialogService;
		readonly ILicenseManager _licenseManager;
        
		/// <summary>
		/// The services are kept for the skip editor and the preview. InitializefraQuestWidth must
		/// run after InitializeComponent, because it stores the group box that InitializeComponent
		/// creates; slot 0 of that array stays null.
		/// </summary>
		public TextForm(
		IDialogService dialogService,
		ILicenseManager licenseManager)
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;
			InitializeComponent();
			InitializefraQuestWidth();
		}
        
		/// <summary>
		/// Write-only. The list is handed to the skip editor in Load, so setting it after Load has
		/// no effect there.
		/// </summary>
		public List<string> QuestionNames
		{
			set => m_colQuestionNames = value;
		}
        
		public List<EQuestionType.Enum> QuestionTypes
		{
			set => m_colQuestionTypes = value;
		}
        
		public TextQuestion TextQuestion
		{
			get => m_oTextQuestion;
			set => m_oTextQuestion = value;
		}

		#region IPreviewableForm implementation
		[SuppressMessage("Microsoft.Maintainability", "Helper Member")]
		public string HelpContextId { get; set; }
		#endregion

		private void cmdAdvanced_Click(object sender, EventArgs e)
		{
			// The sub-dialog is seeded with the question's current values, and its error-message
			// tab is hidden.
			using (var advancedSettingsForm = new AdvancedCiWSettingsForm
			{
				ErrorMsgSettingsTabVisible = false,
				HtmlHead = m_oTextQuestion.HtmlHead,
				CallJavaScript = m_oTextQuestion.CallJavaScript,
				JavaScriptCallOrder = m_oTextQuestion.JavaScriptCallOrder,
				JavaScript = m_oTextQuestion.JavaScript
			})
			{
				// Values are copied back only on OK; any other result leaves the question
				// unchanged.
				if (JintMethods.ShowDialog(advancedSettingsForm, null) == DialogResult.OK)
				{
					m_oTextQuestion.HtmlHead = advancedSettingsForm.HtmlHead;
					m_oTextQuestion.CallJavaScript = advancedSettingsForm.CallJavaScript;
					m_oTextQuestion.JavaScriptCallOrder = advancedSettingsForm.JavaScriptCallOrder;
					m_oTextQuestion.JavaScript = advancedSettingsForm.JavaScript;
				}
			}
		}
        
		/// <summary>
		/// Closes without calling Save. The designer sets this button's DialogResult to Cancel.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
        
		/// <summary>
		/// If verification fails, the dialog stays open with its edits intact.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (!Verify()) return;
			Save();
			DialogResult = DialogResult.OK;
			Close();
		}
        
		/// <summary>
		/// Saving first makes the preview show the current editor contents. Any exception is
		/// reported in a message box instead of propagating.
		/// </summary>
		private void cmdPreview_Click(object sender, EventArgs e)
		{
			try
			{
				if (!Verify()) return;
				Save();
				ShowPreview();
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
        
		private void cmdRename_Click(object sender, EventArgs e)
		{
			// The title and skip editor are refreshed from the question's name afterwards, whether
			// or not the rename changed it.
			StudyHelpers.RenameQuestion(this, m_oTextQuestion);
			Text = $"{"Text"} - {m_oTextQuestion.Name}";
			ctrlSkipLogic.RenameQuestion(m_oTextQuestion.Name);
		}
        
		/// <summary>
		/// Lets the skip editor ask the form to validate and commit before it continues; setting
		/// bCancel stops it.
		/// </summary>
		private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
		{
			if (!Verify()) { e.bCancel = true; return; }
			Save();
		}
        
		private void frmTEXTForm_Load(object sender, EventArgs e)
		{
			Text = $"{"Text"} - {m_oTextQuestion.Name}";
			HelpContextId = m_strQuestionTextTabHelpId;
			// Each editor receives the question's current formatted text and a callback that
			// writes edited text into that same object's Text.
			ctlHeader1Text.Initialize(
				m_oTextQuestion.Header1Text,
				this, 
				(text) => { m_oTextQuestion.Header1Text.Text = text; });
			ctlHeader2Text.Initialize(
				m_oTextQuestion.Header2Text,
				this, 
				(text) => { m_oTextQuestion.Header2Text.Text = text; });
			ctlBodyText.Initialize(
				m_oTextQuestion.QuestionText,
				this, 
				(text) => { m_oTextQuestion.QuestionText.Text = text; });
			ctlFooterText.Initialize(
				m_oTextQuestion.FooterText,
				this, 
				(text) => { m_oTextQuestion.FooterText.Text = text; });
			// QuestWidth is a string and is copied as-is, replacing the designer default of "0".
			ctlQuestWidth.Text = m_oTextQuestion.QuestWidth;
			ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
			// The skip editor needs names, types, skips and the current question name before its
			// Initialize call.
			ctrlSkipLogic.QuestionNames = m_colQuestionNames;
			ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
			ctrlSkipLogic.Skips = m_oTextQuestion.Skips;
			ctrlSkipLogic.QuestionView = m_oTextQuestion.Name;
			ctrlSkipLogic.Initialize(_dialogService, _licenseManager);
			// Called directly so that panel visibility and the help id match the initially
			// selected tab without waiting for a change event.
			tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
		}
        
		private void Form_Terminate()
		{
		}
        
		private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			int TabIndex = tabSettings.SelectedIndex;
			// An index outside the three tabs, such as -1, leaves visibility and the help id
			// unchanged.
			switch (TabIndex)
			{
				case m_lQuestionTextTab:
					picSettings.Visible = false;
					ctrlSkipLogic.Visible = false;
					HelpContextId = m_strQuestionTextTabHelpId;
					break;
                    
				case m_lSettingsTab:
					picSettings.Visible = true;
					ctrlSkipLogic.Visible = false;
					HelpContextId = m_strSettingsTabHelpId;
					break;
                    
				case m_lSkipLogicTab:
					picSettings.Visible = false;
					ctrlSkipLogic.Visible = true;
					HelpContextId = m_strSkipLogicTabHelpId;
					break;
			}
		}

		#region help menu
        
		private void frmTEXTForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Uses the help id of whichever tab was last selected.
			HelpProvider.ShowHelpTopic(HelpContextId);
			// Do not display the standard help topic
			hlpevent.Handled = true;
		}
        
		#endregion
        
		public void ShowPreview()
		{
			// The preview runs on a clone of the study with a clone of this question added, so it
			// does not alter the live study or the edited question.
			var study = GlobalVariablesSingleton.Study.GetPreviewClone();
			study.QuestionManager.Add(m_oTextQuestion.Clone());
			var previewManager = new PreviewManager(_licenseManager);
			previewManager.PreviewStudy(study, EPreviewType.Enum.QUESTION, 0);
		}
		public void Save()
		{
			// Replaces the question's formatted text objects with the ones held by the editors.
			m_oTextQuestion.Header1Text = ctlHeader1Text.FormattedText;
			m_oTextQuestion.Header2Text = ctlHeader2Text.FormattedText;
			m_oTextQuestion.QuestionText = ctlBodyText.FormattedText;
			m_oTextQuestion.FooterText = ctlFooterText.FormattedText;
			m_oTextQuestion.QuestWidth = ctlQuestWidth.Text;
		}


		#region Verify
        
		public bool Verify()
		{
			// The original tab is restored only on success. If the skip check fails, the Skip
			// Logic tab is left selected.
			TabPage oTempTabPage = tabSettings.SelectedTab;

			// in order to verify the tabs without loading them, load and unload each tab.
			tabSettings.SelectedTab = tabSettings.TabPages[m_lQuestionTextTab];
			// Each selection change raises SelectedIndexChanged, which toggles the panels as if
			// the user had visited the tab.
			tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];
			tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
            
			//validate the skip tab
			if (!ctrlSkipLogic.Verify())
			{
				return false;
			}
			tabSettings.SelectedTab = oTempTabPage;
			return true;
		}

		#endregion

		#region IJintControlProvider Members

		/// <summary>
		/// The sequence is lazy. The shared controls come first, and the tab-specific controls
		/// depend on SelectedIndex at the moment enumeration reaches the switch. For example, with
		/// Settings selected the sequence yields seven shared controls plus the width text box.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormTextQuestionSettings");
			yield return new JintWinFormsTabControl(tabSettings, "TabsTextQuestionSettings");
			yield return new JintWinFormsButton(cmdRename, "ButtonRename");
			yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
			yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
			switch (tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					yield return new JintWinFormsButton(ctlHeader1Text.cmdEditText, "ButtonEditHeader1");
					yield return new JintWinFormsButton(ctlHeader1Text.ctlFormat.btFormat, "ButtonFormatHeader1");
					yield return new JintWinFormsButton(ctlHeader2Text.cmdEditText, "ButtonEditHeader2");
					yield return new JintWinFormsButton(ctlHeader2Text.ctlFormat.btFormat, "ButtonFormatHeader2");
					yield return new JintWinFormsButton(ctlBodyText.cmdEditText, "ButtonEditBody");
					yield return new JintWinFormsButton(ctlBodyText.ctlFormat.btFormat, "ButtonFormatBody");
					yield return new JintWinFormsButton(ctlFooterText.cmdEditText, "ButtonEditFooter");
					yield return new JintWinFormsButton(ctlFooterText.ctlFormat.btFormat, "ButtonFormatFooter");
					break;
				case m_lSettingsTab:
					yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
					break;
				case m_lSkipLogicTab:
					yield return new JintWinFormsListView(ctrlSkipLogic.lvSkips, "ListViewSkips");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdCut, "ButtonCut");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdCopy, "ButtonCopy");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdPaste, "ButtonPaste");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdAdd, "ButtonAdd");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdDelete, "ButtonDelete");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdImport, "ButtonImport");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdExport, "ButtonExport");
					yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
					yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
					yield return new JintWinFormsRadioButton(ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
					yield return new JintWinFormsRadioButton(ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdVerify, "ButtonVerify");
					yield return new JintWinFormsButton(ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
					yield return new JintWinFormsComboBox(ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
					yield return new JintWinFormsTextBox(ctrlSkipLogic.txtComment, "TextboxComment");
					break;
			}
		}

		/// <summary>
		/// Returns the form's Name, which the designer sets to "TextForm".
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "Helper Member")]
		string IJintControlProvider.Name => Name;

		#endregion
	}
}
