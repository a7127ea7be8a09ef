/*
 * A Windows Forms dialog for a numeric question. On Load it copies the question's four texts, its
 * numeric limits and format, and its skip rules into controls. Verify checks those controls, and
 * Save writes them back to the question. OK, Preview and the skip editor's QueryVerify event each
 * run Verify before Save, so the main fields are written only after every check passes. NumQuest,
 * QuestionNames and QuestionTypes must be set before the form is shown, because Load reads all
 * three. GetControls hands a script engine named wrappers for the shared buttons and for the
 * controls on whichever tab is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.WPF;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using WPF.Core;
using ZalmeRex.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Dialog that edits a NumericQuestion in place. Save writes straight into NumQuest, so a
	/// caller that needs Cancel to undo changes must pass in a copy.
	/// </summary>
	public class NumericForm : Form, IJintControlProviderForm, IPreviewableForm
	{

		/// <summary>
		/// These indexes must match the order of the tab pages added to tabSettings (Question Text,
		/// Settings, Skip Logic). Verify and GetControls switch tabs by these numbers.
		/// </summary>
		private const int m_lQuestionTextTab = 0;
		private const int m_lSettingsTab = 1;
		private const int m_lSkipLogicTab = 2;

		/// <summary>
		/// The question text tab and the settings tab share the same help topic.
		/// </summary>
		private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPNUM";
		private const string m_strSettingsTabHelpId = "HID_WEB_COMPNUM";
		private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";

		/// <summary>
		/// Set only through QuestionNames, and handed to the skip editor once in Load. Replacing
		/// the list after Load does not reach the editor.
		/// </summary>
		List<string> m_colQuestionNames;
		List<EQuestionType.Enum> m_colQuestionTypes;
		readonly IDialogService _dialogService;
		readonly ILicenseManager _licenseManager;
		/// <summary>
		/// Load, Save, Rename and Advanced all read this without a null check, so it must be set
		/// before the form loads.
		/// </summary>
		NumericQuestion m_oNumQuest;

		/// <summary>
		/// Owns ToolTipMain, and is disposed in Dispose.
		/// </summary>
		private IContainer components;
		private ToolTip ToolTipMain;
		private SkipEditor ctrlSkipLogic;
		private TabPage _tabSettings_Tab1;
		private TabPage _tabSettings_Tab2;
		private TabPage _tabSettings_Tab3;
		private TabControl tabSettings;
		private FormattedTextEditor ctlFooter;
		private FormattedTextEditor ctlQuestion;
		private FormattedTextEditor ctlHeader2;
		private FormattedTextEditor ctlHeader1;
		private GroupBox fraFormat;
		/// <summary>
		/// A DropDownList, so the user can only pick "Left" (index 0) or "Right" (index 1). Load
		/// and Save map these indexes to EAlign values.
		/// </summary>
		private ComboBox cboQuestionPosition;
		private NumericTextBox ctlQuestWidth;
		private Label lblQuestionPositionPost;
		private Label lblQuestionPositionPre;
		private Label lblQuestWidth;
		private GroupBox fraNumericSettings;
		private ScriptTextBox txtMax;
		private ScriptTextBox txtMin;
		private Label lblMax;
		private Label lblMin;
		private CheckBox chkAllowDecimal;
		private CheckBox chkRequire;
		private Button cmdAdvanced;
		private Button cmdRename;
		private Button cmdPreview;
		private Button cmdCancel;
		private Button cmdOK;
		private ScriptTextBox txtNA;
		private Label lblNA;

		/// <summary>
		/// The two services are kept for later: the skip editor's Initialize and the PreviewManager
		/// both receive them.
		/// </summary>
		public NumericForm(IDialogService dialogService, ILicenseManager licenseManager)
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;
			InitializeComponent();
		}

		public NumericQuestion NumQuest
		{
			get { return m_oNumQuest; }
			set { m_oNumQuest = value; }
		}

		public List<string> QuestionNames
		{
			set { m_colQuestionNames = value; }
		}

		public List<EQuestionType.Enum> QuestionTypes
		{
			set { m_colQuestionTypes = value; }
		}

		/// <summary>
		/// Changed by Load and by tab switches, and read by the help handler when help is
		/// requested.
		/// </summary>
		public string HelpContextId { get; set ; }

		#region Events
		/// <summary>
		/// Only copies the advanced settings back when that dialog returns OK. Cancelling it leaves
		/// the question untouched.
		/// </summary>
		private void cmdAdvanced_Click(object sender, EventArgs e)
		{
			// Six question values are copied into the advanced dialog, and the numeric settings
			// tab is switched on.
			AdvancedCiWSettingsForm frm = new AdvancedCiWSettingsForm();

			frm.CallJavaScript = m_oNumQuest.CallJavaScript;
			frm.ErrorString = m_oNumQuest.ErrorString;
			frm.HtmlHead = m_oNumQuest.HtmlHead;
			frm.JavaScript = m_oNumQuest.JavaScript;
			frm.JavaScriptCallOrder = m_oNumQuest.JavaScriptCallOrder;
			frm.NumericSettingsTabVisible = true;
			frm.NumInputBoxWidth = m_oNumQuest.InputBoxWidth;
			JintMethods.ShowDialog(frm, null);
			// The result is read after the modal call returns, when the advanced dialog has
			// already closed.
			if (frm.DialogResult == DialogResult.OK)
			{
				m_oNumQuest.CallJavaScript = frm.CallJavaScript;
				m_oNumQuest.ErrorString = frm.ErrorString;
				m_oNumQuest.HtmlHead = frm.HtmlHead;
				m_oNumQuest.InputBoxWidth = frm.NumInputBoxWidth;
				m_oNumQuest.JavaScript = frm.JavaScript;
				m_oNumQuest.JavaScriptCallOrder = frm.JavaScriptCallOrder;
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Closes the modal dialog without saving. Anything already written by Preview, the
			// skip check or the Advanced dialog stays on the question.
			DialogResult = DialogResult.Cancel;
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// On failure Verify has already switched to the tab and field at fault, so returning
			// here leaves the dialog open for correction.
			if (!this.Verify())
			{
				return;
			}

			this.Save();
			// Save runs before the dialog closes, so the caller sees the saved values as soon as
			// ShowDialog returns OK.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Preview runs Verify and Save first, so the preview shows the values on screen. Those
		/// values stay on the question even if this dialog is later cancelled.
		/// </summary>
		private void cmdPreview_Click(object sender, EventArgs e)
		{
			try
			{
				if (!this.Verify())
				{
					return;
				}

				this.Save();
				this.ShowPreview();
			}
			catch (Exception ex)
			{
				// Any exception from Verify, Save or the preview lands here, and the dialog stays
				// open. Save may have written some fields before it threw.
				MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// After renaming, the title bar and the skip editor are refreshed so they use the new
		/// name.
		/// </summary>
		private void cmdRename_Click(object sender, EventArgs e)
		{
			StudyHelpers.RenameQuestion(this, m_oNumQuest);

			// Same title format as Load, rebuilt from the name the rename left on the question.
			this.Text = "Numeric Question - " + m_oNumQuest.Name;
			ctrlSkipLogic.RenameQuestion(m_oNumQuest.Name);
		}

		/// <summary>
		/// The skip editor asks for the form to be checked before its own check. The question is
		/// saved only when Verify passes, so an invalid form writes nothing.
		/// </summary>
		private void ctrlSkipLogic_QueryVerify(object Sender, SkipEditor.QueryVerifyEventArgs e)
		{
			if (!Verify())
			{
				// Reports the failed check back to the skip editor through the event args.
				e.bCancel = true;
				return;
			}

			Save();
		}

		private void frmNUMForm_Load(object sender, EventArgs e)
		{
			// The title comes from the question, which is why NumQuest must be set before the form
			// loads.
			this.Text = "Numeric Question - " + m_oNumQuest.Name;
			this.HelpContextId = m_strQuestionTextTabHelpId;

			// Each callback writes edits into the text object the question holds at the time the
			// callback runs. Save later replaces that object with the editor's FormattedText.
			ctlHeader1.Initialize(m_oNumQuest.Header1Text, this, (string newValue) => { m_oNumQuest.Header1Text.Text = newValue; });
			ctlHeader2.Initialize(m_oNumQuest.Header2Text, this, (string newValue) => { m_oNumQuest.Header2Text.Text = newValue; });
			ctlQuestion.Initialize(m_oNumQuest.QuestionText, this, (string newValue) => { m_oNumQuest.QuestionText.Text = newValue; });
			ctlFooter.Initialize(m_oNumQuest.FooterText, this, (string newValue) => { m_oNumQuest.FooterText.Text = newValue; });
			// AllowEmpty is set before the text is assigned, so a question with no width can load.
			ctlQuestWidth.AllowEmpty = true;
			ctlQuestWidth.Text = m_oNumQuest.QuestWidth;
			// The raw strings are shown as they are. Whether they are numbers or scripts is only
			// checked in Verify.
			txtMin.Text = m_oNumQuest.MinValue;
			txtMax.Text = m_oNumQuest.MaxValue;
			txtNA.Text = m_oNumQuest.NAValue;
			// Both checkbox states are read back unchanged by Save.
			chkRequire.Checked = m_oNumQuest.RequireResponse;
			chkAllowDecimal.Checked = m_oNumQuest.AllowDecimal;
			// Only LEFT and RIGHT map to a combo entry. Any other position leaves the combo
			// unselected, and Save then leaves QuestionPosition as it was.
			if (m_oNumQuest.QuestionPosition == EAlign.Enum.LEFT)
			{
				cboQuestionPosition.SelectedIndex = 0;
			}
			else if (m_oNumQuest.QuestionPosition == EAlign.Enum.RIGHT)
			{
				cboQuestionPosition.SelectedIndex = 1;
			}

			ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
			// The skip editor receives the same list references this form holds, not copies made
			// here.
			ctrlSkipLogic.QuestionNames = m_colQuestionNames;
			ctrlSkipLogic.QuestionTypes = m_colQuestionTypes;
			ctrlSkipLogic.Skips = m_oNumQuest.Skips;
			ctrlSkipLogic.QuestionView = m_oNumQuest.Name;
			// The skip editor gets its names, types, skips and view before Initialize is called.
			ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

			// Setting the tab in the designer does not raise SelectedIndexChanged, so it is called
			// here to set the help id for the starting tab.
			tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
		}

		private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any index outside 0 to 2 matches no case and leaves HelpContextId as it was.
			switch (tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					this.HelpContextId = m_strQuestionTextTabHelpId;
					break;
				case m_lSettingsTab:
					this.HelpContextId = m_strSettingsTabHelpId;
					break;
				case m_lSkipLogicTab:
					this.HelpContextId = m_strSkipLogicTabHelpId;
					break;
			}
		}

		private void NUMForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			// Marking the event handled stops it from going on to the parent, so only this topic
			// opens.
			hlpevent.Handled = true;
		}
		#endregion

		#region Functions
		public void Save()
		{
			// The min, max and don't-know values are stored as the raw text in the box. This can
			// be a number or a script, so nothing is parsed here.
			m_oNumQuest.QuestWidth = ctlQuestWidth.Text;
			// Save can run several times in one session (Preview, skip check, OK). Each run copies
			// the controls' current state again.
			m_oNumQuest.MinValue = txtMin.Text;
			m_oNumQuest.MaxValue = txtMax.Text;
			m_oNumQuest.NAValue = txtNA.Text;
			m_oNumQuest.RequireResponse = chkRequire.Checked; ;
			m_oNumQuest.AllowDecimal = chkAllowDecimal.Checked;

			// An index of -1 (nothing selected) matches neither branch and keeps the current
			// position.
			if (cboQuestionPosition.SelectedIndex == 0)
			{
				m_oNumQuest.QuestionPosition = EAlign.Enum.LEFT;
			}
			else if (cboQuestionPosition.SelectedIndex == 1)
			{
				m_oNumQuest.QuestionPosition = EAlign.Enum.RIGHT;
			}

			// The text objects are taken from the editors last. This replaces the objects the Load
			// callbacks were writing into.
			m_oNumQuest.Header1Text = ctlHeader1.FormattedText;
			// After this, the Load callbacks write into these editor objects, because the question
			// now holds them.
			m_oNumQuest.Header2Text = ctlHeader2.FormattedText;
			m_oNumQuest.QuestionText = ctlQuestion.FormattedText;
			m_oNumQuest.FooterText = ctlFooter.FormattedText;
		}

		/// <summary>
		/// Calls methods to show the preview for the current question.
		/// </summary>
		public void ShowPreview()
		{
			// The preview uses a clone of the study plus a clone of this question, so the preview
			// cannot change either one.
			var clonedStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
			clonedStudy.QuestionManager.Add(m_oNumQuest.Clone());

			// A new preview manager is built on every click, with the license manager passed in at
			// construction.
			PreviewManager previewManager = new PreviewManager(_licenseManager);
			// The 0 is passed unchanged to PreviewStudy.
			previewManager.PreviewStudy(clonedStudy, EPreviewType.Enum.QUESTION, 0);
		}

		/// <summary>
		/// Checks the fields in on-screen order and stops at the first failure, switching to the
		/// tab that holds the bad field and focusing it.
		/// </summary>
		public bool Verify()
		{
			// The decimal rule is read from the checkbox on every check, because the user may have
			// toggled it since the last one.
			this.txtMin.AllowDecimal = this.chkAllowDecimal.Checked;
			if (this.txtMin.VerifyIsNumericOrScript(this.lblMin.Text) == false)
			{
				// The tab is switched before Focus because a control on a hidden tab page cannot
				// take focus.
				this.tabSettings.SelectedIndex = m_lSettingsTab;
				this.txtMin.Focus();
				return false;
			}

			// Same decimal rule as the minimum, so both limits accept the same kind of number.
			this.txtMax.AllowDecimal = chkAllowDecimal.Checked;
			if (this.txtMax.VerifyIsNumericOrScript(this.lblMax.Text) == false)
			{
				this.tabSettings.SelectedIndex = m_lSettingsTab;
				this.txtMax.Focus();
				return false;
			}

			// The order check only runs when both limits are plain numbers. If either is a script,
			// the check is skipped. For example, min 10 and max 5 fails, while min 5 and max 5
			// passes.
			if (this.txtMin.IsNumericValue() && this.txtMax.IsNumericValue())
			{

				// Both texts have just passed the numeric check, so they are converted here. For
				// example, with decimals allowed, min "1.5" and max "1" gives 1.5 > 1 and fails.
				double numMin = NumericHelpers.StringToDouble(this.txtMin.Text, false);
				double numMax = NumericHelpers.StringToDouble(this.txtMax.Text, false);

				if (numMin > numMax)
				{
					this.tabSettings.SelectedIndex = m_lSettingsTab;
					// The product name is used as the caption of the message box.
					MessageBox.Show("Minimum Value must be less than or equal to the Maximum Value", System.Windows.Forms.Application.ProductName);
					this.txtMin.Focus();
					return false;
				}
			}

			// The don't-know box follows the same decimal rule as the limits.
			this.txtNA.AllowDecimal = this.chkAllowDecimal.Checked;
			// The don't-know value is optional, unlike min and max, so an empty box passes.
			this.txtNA.AllowEmpty = true;
			if (this.txtNA.VerifyIsNumericOrScript(this.lblNA.Text) == false)
			{
				this.tabSettings.SelectedIndex = m_lSettingsTab;
				this.txtNA.Focus();
				return false;
			}

			// If the min and max are static values, then check to see if NA is between them, 
			// that would be an error.
			if (this.txtMin.IsNumericValue() && this.txtMax.IsNumericValue() && this.txtNA.IsNumericValue())
			{
				// The limits are parsed again from the same, unchanged text, so they equal the
				// values compared above.
				double numMin = NumericHelpers.StringToDouble(this.txtMin.Text, false);
				double numMax = NumericHelpers.StringToDouble(this.txtMax.Text, false);

				// For example, with min 0 and max 10, a don't-know value of 99 lies outside the
				// range, while 5 lies inside it.
				if (this.txtNA.VerifyNotBetween(this.lblNA.Text, numMin, numMax) == false)
				{
					this.tabSettings.SelectedIndex = m_lSettingsTab;
					this.txtNA.Focus();
					return false;
				}
			}

			// Skip logic is checked last, so it only runs once every numeric field has passed.
			if (!this.ctrlSkipLogic.Verify())
			{
				// Only the tab is switched here. No field is focused.
				this.tabSettings.SelectedIndex = m_lSkipLogicTab;
				return false;
			}

			// Reached only when all checks have passed. Callers then go on to Save.
			return true;
		}

		/// <summary>
		/// Exposes components of the interface to JINT for JavaScript control
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			// Script code looks up controls by these name strings. Renaming one will break any
			// script that uses the old name.
			yield return new JintWinFormsForm(this, "FormNumericQuestionSettings");

			// The form, the tab control and the five dialog buttons are yielded whichever tab is
			// selected.
			yield return new JintWinFormsTabControl(tabSettings, "TabsNumericQuestionSettings");

			yield return new JintWinFormsButton(cmdRename, "ButtonRename");
			yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
			yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
			
			// Because this is an iterator, the selected tab is read when the caller's loop reaches
			// this point, not when GetControls is called.
			switch (this.tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					// These reach into each text editor's own edit and format buttons, so renaming
					// those members breaks this list.
					yield return new JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonEditHeader1");
					yield return new JintWinFormsButton(ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");

					yield return new JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonEditHeader2");
					yield return new JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");

					yield return new JintWinFormsButton(ctlQuestion.cmdEditText, "ButtonEditBody");
					yield return new JintWinFormsButton(ctlQuestion.ctlFormat.btFormat, "ButtonFormatBody");

					yield return new JintWinFormsButton(ctlFooter.cmdEditText, "ButtonEditFooter");
					yield return new JintWinFormsButton(ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");

					break;
				case m_lSettingsTab:
					yield return new JintWinFormsCheckBox(chkRequire, "CheckboxRequireResponse");
					yield return new JintWinFormsCheckBox(chkAllowDecimal, "CheckboxAllowDecimal");

					// Each script box exposes its own edit button. The text of the min, max and
					// don't-know boxes is not exposed.
					yield return new JintWinFormsButton(txtMin.cmdEdit, "ButtonEditMinimum");
					yield return new JintWinFormsButton(txtMax.cmdEdit, "ButtonEditMaximum");
					yield return new JintWinFormsButton(txtNA.cmdEdit, "ButtonEditNotApplicable");

					yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
					yield return new JintWinFormsComboBox(cboQuestionPosition, "ComboboxPositionQuestion");
					break;
				case m_lSkipLogicTab:
					// The skip tab exposes the skip editor's list, buttons and fields directly by
					// their member names.
					yield return new JintWinFormsListView(this.ctrlSkipLogic.lvSkips, "ListViewSkips");

					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdCut, "ButtonCut");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdCopy, "ButtonCopy");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdPaste, "ButtonPaste");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdAdd, "ButtonAdd");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdDelete, "ButtonDelete");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdImport, "ButtonImport");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdExport, "ButtonExport");

					yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
					yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
					yield return new JintWinFormsRadioButton(this.ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
					yield return new JintWinFormsRadioButton(this.ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdVerify, "ButtonVerify");
					yield return new JintWinFormsButton(this.ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
					yield return new JintWinFormsComboBox(this.ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
					yield return new JintWinFormsTextBox(this.ctrlSkipLogic.txtComment, "TextboxComment");
					break;
			}
		}
		#endregion

		/// <summary>
		/// Explicit implementations send the interface calls on to Form.ShowDialog.
		/// </summary>
		DialogResult IJintControlProviderForm.ShowDialog()
		{
			// Both explicit members pass the call straight to Form.ShowDialog, so script-driven
			// and normal opening behave the same.
			return ShowDialog();
		}

		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return ShowDialog(parent);
		}

		string IJintControlProvider.Name
		{
			// Returns Form.Name, which InitializeComponent sets to "NumericForm".
			get { return this.Name; }
		}

		protected override void Dispose(bool Disposing)
		{
			// Managed components are released only on an explicit Dispose. The base class always
			// runs.
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The three tab pages are added in the order the tab constants expect. The combo items
		/// "Left" and "Right" sit at the indexes Load and Save use. The width box takes at most
		/// four characters. The min, max and don't-know boxes start with AllowEmpty false, and
		/// Verify later sets it to true for the don't-know box only.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ToolTipMain = new ToolTip(this.components);
			this.cmdAdvanced = new Button();
			this.cmdRename = new Button();
			this.cmdPreview = new Button();
			this.cmdCancel = new Button();
			this.cmdOK = new Button();
			this.ctrlSkipLogic = new SkipEditor();
			this.tabSettings = new TabControl();
			this._tabSettings_Tab1 = new TabPage();
			this.ctlFooter = new FormattedTextEditor();
			this.ctlQuestion = new FormattedTextEditor();
			this.ctlHeader2 = new FormattedTextEditor();
			this.ctlHeader1 = new FormattedTextEditor();
			this._tabSettings_Tab2 = new TabPage();
			this.fraFormat = new GroupBox();
			this.cboQuestionPosition = new ComboBox();
			this.ctlQuestWidth = new NumericTextBox();
			this.lblQuestionPositionPost = new Label();
			this.lblQuestionPositionPre = new Label();
			this.lblQuestWidth = new Label();
			this.fraNumericSettings = new GroupBox();
			this.txtNA = new ScriptTextBox();
			this.lblNA = new Label();
			this.txtMax = new ScriptTextBox();
			this.txtMin = new ScriptTextBox();
			this.chkAllowDecimal = new CheckBox();
			this.chkRequire = new CheckBox();
			this.lblMax = new Label();
			this.lblMin = new Label();
			this._tabSettings_Tab3 = new TabPage();
			this.tabSettings.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			this.fraFormat.SuspendLayout();
			this.fraNumericSettings.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdAdvanced
			// 
			this.cmdAdvanced.BackColor = SystemColors.Control;
			this.cmdAdvanced.Cursor = Cursors.Default;
			this.cmdAdvanced.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdvanced.ForeColor = SystemColors.ControlText;
			this.cmdAdvanced.Location = new Point(112, 544);
			this.cmdAdvanced.Name = "cmdAdvanced";
			this.cmdAdvanced.RightToLeft = RightToLeft.No;
			this.cmdAdvanced.Size = new Size(89, 25);
			this.cmdAdvanced.TabIndex = 2;
			this.cmdAdvanced.Text = "&Advanced...";
			this.cmdAdvanced.UseVisualStyleBackColor = true;
			this.cmdAdvanced.Click += new EventHandler(this.cmdAdvanced_Click);
			// 
			// cmdRename
			// 
			this.cmdRename.BackColor = SystemColors.Control;
			this.cmdRename.Cursor = Cursors.Default;
			this.cmdRename.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdRename.ForeColor = SystemColors.ControlText;
			this.cmdRename.Location = new Point(8, 544);
			this.cmdRename.Name = "cmdRename";
			this.cmdRename.RightToLeft = RightToLeft.No;
			this.cmdRename.Size = new Size(89, 25);
			this.cmdRename.TabIndex = 1;
			this.cmdRename.Text = "&Rename";
			this.cmdRename.UseVisualStyleBackColor = true;
			this.cmdRename.Click += new EventHandler(this.cmdRename_Click);
			// 
			// cmdPreview
			// 
			this.cmdPreview.BackColor = SystemColors.Control;
			this.cmdPreview.Cursor = Cursors.Default;
			this.cmdPreview.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdPreview.ForeColor = SystemColors.ControlText;
			this.cmdPreview.Location = new Point(488, 544);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.RightToLeft = RightToLeft.No;
			this.cmdPreview.Size = new Size(89, 25);
			this.cmdPreview.TabIndex = 3;
			this.cmdPreview.Text = "&Preview";
			this.cmdPreview.UseVisualStyleBackColor = true;
			this.cmdPreview.Click += new EventHandler(this.cmdPreview_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = SystemColors.Control;
			this.cmdCancel.Cursor = Cursors.Default;
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Location = new Point(696, 544);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new Size(89, 25);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = SystemColors.Control;
			this.cmdOK.Cursor = Cursors.Default;
			this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Location = new Point(592, 544);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = RightToLeft.No;
			this.cmdOK.Size = new Size(89, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			// 
			// ctrlSkipLogic
			// 
			this.ctrlSkipLogic.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctrlSkipLogic.HelpContextId = null;
			this.ctrlSkipLogic.Location = new Point(5, 3);
			this.ctrlSkipLogic.Name = "ctrlSkipLogic";
			this.ctrlSkipLogic.Size = new Size(761, 489);
			this.ctrlSkipLogic.TabIndex = 0;
			this.ctrlSkipLogic.QueryVerify += new SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
			// 
			// tabSettings
			// 
			this.tabSettings.Controls.Add(this._tabSettings_Tab1);
			this.tabSettings.Controls.Add(this._tabSettings_Tab2);
			this.tabSettings.Controls.Add(this._tabSettings_Tab3);
			this.tabSettings.Location = new Point(8, 8);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Size = new Size(777, 529);
			this.tabSettings.TabIndex = 0;
			this.tabSettings.SelectedIndexChanged += new EventHandler(this.tabSettings_SelectedIndexChanged);
			// 
			// _tabSettings_Tab1
			// 
			this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
			this._tabSettings_Tab1.Controls.Add(this.ctlQuestion);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
			this._tabSettings_Tab1.Location = new Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new Size(769, 503);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Question Text";
			// 
			// ctlFooter
			// 
			this.ctlFooter.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlFooter.Label = "Footer";
			this.ctlFooter.Location = new Point(3, 380);
			this.ctlFooter.Name = "ctlFooter";
			this.ctlFooter.Size = new Size(760, 105);
			this.ctlFooter.TabIndex = 3;
			// 
			// ctlQuestion
			// 
			this.ctlQuestion.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlQuestion.Label = "Question";
			this.ctlQuestion.Location = new Point(3, 260);
			this.ctlQuestion.Name = "ctlQuestion";
			this.ctlQuestion.Size = new Size(760, 105);
			this.ctlQuestion.TabIndex = 2;
			// 
			// ctlHeader2
			// 
			this.ctlHeader2.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader2.Label = "Header 2";
			this.ctlHeader2.Location = new Point(3, 140);
			this.ctlHeader2.Name = "ctlHeader2";
			this.ctlHeader2.Size = new Size(760, 105);
			this.ctlHeader2.TabIndex = 1;
			// 
			// ctlHeader1
			// 
			this.ctlHeader1.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ctlHeader1.Label = "Header 1";
			this.ctlHeader1.Location = new Point(3, 20);
			this.ctlHeader1.Name = "ctlHeader1";
			this.ctlHeader1.Size = new Size(760, 105);
			this.ctlHeader1.TabIndex = 0;
			// 
			// _tabSettings_Tab2
			// 
			this._tabSettings_Tab2.Controls.Add(this.fraFormat);
			this._tabSettings_Tab2.Controls.Add(this.fraNumericSettings);
			this._tabSettings_Tab2.Location = new Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new Size(769, 503);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Settings";
			// 
			// fraFormat
			// 
			this.fraFormat.Controls.Add(this.cboQuestionPosition);
			this.fraFormat.Controls.Add(this.ctlQuestWidth);
			this.fraFormat.Controls.Add(this.lblQuestionPositionPost);
			this.fraFormat.Controls.Add(this.lblQuestionPositionPre);
			this.fraFormat.Controls.Add(this.lblQuestWidth);
			this.fraFormat.Location = new Point(3, 187);
			this.fraFormat.Name = "fraFormat";
			this.fraFormat.Size = new Size(362, 113);
			this.fraFormat.TabIndex = 1;
			this.fraFormat.TabStop = false;
			this.fraFormat.Text = "Format";
			// 
			// cboQuestionPosition
			// 
			this.cboQuestionPosition.BackColor = SystemColors.Window;
			this.cboQuestionPosition.Cursor = Cursors.Default;
			this.cboQuestionPosition.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboQuestionPosition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboQuestionPosition.ForeColor = SystemColors.WindowText;
			this.cboQuestionPosition.Items.AddRange(new object[] {
			"Left",
			"Right"});
			this.cboQuestionPosition.Location = new Point(168, 64);
			this.cboQuestionPosition.Name = "cboQuestionPosition";
			this.cboQuestionPosition.RightToLeft = RightToLeft.No;
			this.cboQuestionPosition.Size = new Size(81, 21);
			this.cboQuestionPosition.TabIndex = 3;
			// 
			// ctlQuestWidth
			// 
			this.ctlQuestWidth.AutoSize = true;
			this.ctlQuestWidth.Location = new Point(168, 31);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new Size(41, 20);
			this.ctlQuestWidth.TabIndex = 1;
			this.ctlQuestWidth.TextAsDouble = 0D;
			// 
			// lblQuestionPositionPost
			// 
			this.lblQuestionPositionPost.AutoSize = true;
			this.lblQuestionPositionPost.BackColor = SystemColors.Control;
			this.lblQuestionPositionPost.Cursor = Cursors.Default;
			this.lblQuestionPositionPost.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestionPositionPost.ForeColor = SystemColors.ControlText;
			this.lblQuestionPositionPost.Location = new Point(256, 66);
			this.lblQuestionPositionPost.Name = "lblQuestionPositionPost";
			this.lblQuestionPositionPost.RightToLeft = RightToLeft.No;
			this.lblQuestionPositionPost.Size = new Size(62, 13);
			this.lblQuestionPositionPost.TabIndex = 4;
			this.lblQuestionPositionPost.Text = "of input box";
			// 
			// lblQuestionPositionPre
			// 
			this.lblQuestionPositionPre.BackColor = SystemColors.Control;
			this.lblQuestionPositionPre.Cursor = Cursors.Default;
			this.lblQuestionPositionPre.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestionPositionPre.ForeColor = SystemColors.ControlText;
			this.lblQuestionPositionPre.Location = new Point(12, 66);
			this.lblQuestionPositionPre.Name = "lblQuestionPositionPre";
			this.lblQuestionPositionPre.RightToLeft = RightToLeft.No;
			this.lblQuestionPositionPre.Size = new Size(149, 17);
			this.lblQuestionPositionPre.TabIndex = 2;
			this.lblQuestionPositionPre.Text = "Position question";
			this.lblQuestionPositionPre.TextAlign = ContentAlignment.TopRight;
			// 
			// lblQuestWidth
			// 
			this.lblQuestWidth.BackColor = SystemColors.Control;
			this.lblQuestWidth.Cursor = Cursors.Default;
			this.lblQuestWidth.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblQuestWidth.ForeColor = SystemColors.ControlText;
			this.lblQuestWidth.Location = new Point(9, 33);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.RightToLeft = RightToLeft.No;
			this.lblQuestWidth.Size = new Size(153, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = ContentAlignment.TopRight;
			// 
			// fraNumericSettings
			// 
			this.fraNumericSettings.Controls.Add(this.txtNA);
			this.fraNumericSettings.Controls.Add(this.lblNA);
			this.fraNumericSettings.Controls.Add(this.txtMax);
			this.fraNumericSettings.Controls.Add(this.txtMin);
			this.fraNumericSettings.Controls.Add(this.chkAllowDecimal);
			this.fraNumericSettings.Controls.Add(this.chkRequire);
			this.fraNumericSettings.Controls.Add(this.lblMax);
			this.fraNumericSettings.Controls.Add(this.lblMin);
			this.fraNumericSettings.Location = new Point(3, 3);
			this.fraNumericSettings.Name = "fraNumericSettings";
			this.fraNumericSettings.Size = new Size(362, 178);
			this.fraNumericSettings.TabIndex = 0;
			this.fraNumericSettings.TabStop = false;
			this.fraNumericSettings.Text = "Numeric Settings";
			// 
			// txtNA
			// 
			this.txtNA.AllowDecimal = false;
			this.txtNA.AllowEmpty = false;
			this.txtNA.AllowNegative = true;
			this.txtNA.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtNA.HtmlToolbar = false;
			this.txtNA.Location = new Point(166, 134);
			this.txtNA.Name = "txtNA";
			this.txtNA.Numeric = false;
			this.txtNA.Size = new Size(185, 25);
			this.txtNA.TabIndex = 7;
			// 
			// lblNA
			// 
			this.lblNA.BackColor = SystemColors.Control;
			this.lblNA.Cursor = Cursors.Default;
			this.lblNA.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblNA.ForeColor = SystemColors.ControlText;
			this.lblNA.Location = new Point(6, 139);
			this.lblNA.Name = "lblNA";
			this.lblNA.RightToLeft = RightToLeft.No;
			this.lblNA.Size = new Size(153, 17);
			this.lblNA.TabIndex = 6;
			this.lblNA.Text = "Don't Know / Refuse";
			this.lblNA.TextAlign = ContentAlignment.TopRight;
			// 
			// txtMax
			// 
			this.txtMax.AllowDecimal = false;
			this.txtMax.AllowEmpty = false;
			this.txtMax.AllowNegative = true;
			this.txtMax.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtMax.HtmlToolbar = false;
			this.txtMax.Location = new Point(166, 103);
			this.txtMax.Name = "txtMax";
			this.txtMax.Numeric = false;
			this.txtMax.Size = new Size(185, 25);
			this.txtMax.TabIndex = 5;
			// 
			// txtMin
			// 
			this.txtMin.AllowDecimal = false;
			this.txtMin.AllowEmpty = false;
			this.txtMin.AllowNegative = true;
			this.txtMin.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtMin.HtmlToolbar = false;
			this.txtMin.Location = new Point(166, 71);
			this.txtMin.Name = "txtMin";
			this.txtMin.Numeric = false;
			this.txtMin.Size = new Size(185, 25);
			this.txtMin.TabIndex = 3;
			// 
			// chkAllowDecimal
			// 
			this.chkAllowDecimal.AutoSize = true;
			this.chkAllowDecimal.BackColor = SystemColors.Control;
			this.chkAllowDecimal.Cursor = Cursors.Default;
			this.chkAllowDecimal.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkAllowDecimal.ForeColor = SystemColors.ControlText;
			this.chkAllowDecimal.Location = new Point(166, 47);
			this.chkAllowDecimal.Name = "chkAllowDecimal";
			this.chkAllowDecimal.RightToLeft = RightToLeft.No;
			this.chkAllowDecimal.Size = new Size(135, 17);
			this.chkAllowDecimal.TabIndex = 1;
			this.chkAllowDecimal.Text = "Allow Decimal Answers";
			this.chkAllowDecimal.UseVisualStyleBackColor = true;
			// 
			// chkRequire
			// 
			this.chkRequire.AutoSize = true;
			this.chkRequire.BackColor = SystemColors.Control;
			this.chkRequire.Cursor = Cursors.Default;
			this.chkRequire.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkRequire.ForeColor = SystemColors.ControlText;
			this.chkRequire.Location = new Point(166, 24);
			this.chkRequire.Name = "chkRequire";
			this.chkRequire.RightToLeft = RightToLeft.No;
			this.chkRequire.Size = new Size(114, 17);
			this.chkRequire.TabIndex = 0;
			this.chkRequire.Text = "Require Response";
			this.chkRequire.UseVisualStyleBackColor = true;
			// 
			// lblMax
			// 
			this.lblMax.BackColor = SystemColors.Control;
			this.lblMax.Cursor = Cursors.Default;
			this.lblMax.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblMax.ForeColor = SystemColors.ControlText;
			this.lblMax.Location = new Point(15, 108);
			this.lblMax.Name = "lblMax";
			this.lblMax.RightToLeft = RightToLeft.No;
			this.lblMax.Size = new Size(144, 17);
			this.lblMax.TabIndex = 4;
			this.lblMax.Text = "Maximum Value";
			this.lblMax.TextAlign = ContentAlignment.TopRight;
			// 
			// lblMin
			// 
			this.lblMin.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.lblMin.BackColor = SystemColors.Control;
			this.lblMin.Cursor = Cursors.Default;
			this.lblMin.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblMin.ForeColor = SystemColors.ControlText;
			this.lblMin.Location = new Point(12, 76);
			this.lblMin.Name = "lblMin";
			this.lblMin.RightToLeft = RightToLeft.No;
			this.lblMin.Size = new Size(147, 17);
			this.lblMin.TabIndex = 2;
			this.lblMin.Text = "Minimum Value";
			this.lblMin.TextAlign = ContentAlignment.TopRight;
			// 
			// _tabSettings_Tab3
			// 
			this._tabSettings_Tab3.Controls.Add(this.ctrlSkipLogic);
			this._tabSettings_Tab3.Location = new Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new Size(769, 503);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Skip Logic";
			// 
			// NumericForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new Size(796, 575);
			this.ControlBox = false;
			this.Controls.Add(this.cmdAdvanced);
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.tabSettings);
			this.Cursor = Cursors.Default;
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "NumericForm";
			this.RightToLeft = RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Numeric Question";
			this.Load += new EventHandler(this.frmNUMForm_Load);
			this.HelpRequested += new HelpEventHandler(this.NUMForm_HelpRequested);
			this.tabSettings.ResumeLayout(false);
			this._tabSettings_Tab1.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			this.fraFormat.ResumeLayout(false);
			this.fraFormat.PerformLayout();
			this.fraNumericSettings.ResumeLayout(false);
			this.fraNumericSettings.PerformLayout();
			this._tabSettings_Tab3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
