/*
 * Modal dialog for editing an item's display text and an optional internal label, with the display
 * text shown in an HTML-highlighted syntax editor. The caller constructs it, calls Initialize with
 * the project, item kind and starting values, then shows it. On OK, the caller reads the trimmed
 * values back from InternalLabel and DisplayText. A side button opens a larger editor, and a plain
 * Enter saves through the same path as the OK button.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using StringHelpers=BRASATEC.Desktop.Data.Lighthouse.Application.Core.StringHelpers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
    [ExcludeFromCodeCoverage]
	[SavesWindowStateInfo]
	public partial class DisplayTextEditorForm : Form
	{
		/// <summary>
		/// Kept from Initialize for the larger editor opened by EditDisplayTextButton_Click;
		/// _allowHtml decides whether that editor shows its HTML toolbar.
		/// </summary>
		private ILighthouseProject _lighthouseProject;
		private bool _allowHtml;
		private bool _showEnterTwiceHint;
		private string _itemTypeText;
		/// <summary>
		/// Topic passed to the help provider when the form raises HelpRequested, for example on F1.
		/// </summary>
		private string _helpId;

		public DisplayTextEditorForm() {
			this.InitializeComponent();

			// In the designer, the constructor stops after building the controls and skips the
			// runtime language setup.
			if (this.DesignMode == true) {
				return;
			}

			_displayTextSyntaxEditor.Document.Language = (SyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage;
		}

		/// <summary>
		/// Seeds both properties as well as the controls, so a cancelled dialog hands back the
		/// values passed in; itemTypeText is spliced into the title, the display-text label and the
		/// hint, so "Level" gives the title "Level Text".
		/// </summary>
		public void Initialize(ILighthouseProject lighthouseProject, bool allowHtml, bool showEnterTwiceHint, string itemTypeText, string helpId, string internalLabel="", string displayText="")
		{
			_lighthouseProject = lighthouseProject;
			_allowHtml = allowHtml;
			_showEnterTwiceHint = showEnterTwiceHint;
			_itemTypeText = itemTypeText;
			_helpId = helpId;

			InternalLabel = internalLabel;
			DisplayText = displayText;


			this.Text = _itemTypeText + " Text";

			_displayTextLabel.Text = _itemTypeText + " Display Text (shown to respondents during the survey)";
			_internalTextLabel.Text = "Internal Label (recommended - used in program settings, export, analysis, and the Admin Module)";

			_internalLabelTextBox.Text = InternalLabel;
			_displayTextSyntaxEditor.Text = DisplayText.SingleToMultiLine();

			_hitEnterTwiceHintLabel.Visible = _showEnterTwiceHint;
			_hitEnterTwiceHintLabel.Text = "(Hint: Press ENTER twice to add an additional " + _itemTypeText + ".)";
		}

		public String InternalLabel { get; private set; }
		public String DisplayText { get; private set; }

		#region Event Handlers

		private void DisplayTextEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_helpId);
			hlpevent.Handled = true;
		}

		private void DisplayTextEditorForm_KeyDown(object sender, KeyEventArgs e) {
			// KeyPreview lets the form see Enter before the focused control; a plain Enter saves,
			// while Enter with Shift, Ctrl or Alt goes on to the control.
			if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None) {
				// When the edit button has focus, Enter is left to press that button rather than
				// save.
				if (this.ActiveControl == _editDisplayTextButton) {
					return;
				}
				// Suppressing the key stops the syntax editor from also inserting a line break.
				e.SuppressKeyPress = true;

				this.SaveButton_Click(_saveButton, EventArgs.Empty);
			}
		}

		private void EditDisplayTextButton_Click(object sender, EventArgs e) {
			// The larger editor starts from the current text, and its result replaces the text
			// here only when its dialog returns true.
			var editorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _displayTextSyntaxEditor.Text, Language = (SyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = _allowHtml };

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(editorForm, true) == true) {
				_displayTextSyntaxEditor.Text = editorForm.EditText;
			}
		}

		private void SaveButton_Click(object sender, EventArgs e) {
			// Both properties take the trimmed values before the checks, so after a rejected save
			// they hold the new text while the dialog stays open.
			this.InternalLabel = _internalLabelTextBox.Text.Trim();
			this.DisplayText = _displayTextSyntaxEditor.Text.Trim();

			// Each value is encoded as UTF-8 and round-tripped through XmlSerializer; any
			// exception from either call shows an error and returns without setting DialogResult,
			// so the form stays open.
			try {
				Encoding.UTF8.GetBytes(this.InternalLabel);
				XmlSerializer<string>.ReadFromString(XmlSerializer<string>.WriteToString(this.InternalLabel, ""), "");
			}
			catch {
				LighthouseApplicationSingleton.Instance.DialogService.Present("The internal label contains invalid or non-Unicode characters. Please check the text to make sure it's Unicode compliant.", "Invalid internal label", UserInteractionOption.OK, UserInteractionIcon.Error);
				return;
			}

			try {
				Encoding.UTF8.GetBytes(this.DisplayText);
				XmlSerializer<string>.ReadFromString(XmlSerializer<string>.WriteToString(this.DisplayText, ""), "");
			}
			catch {
				LighthouseApplicationSingleton.Instance.DialogService.Present("The display text contains invalid or non-Unicode characters. Please check the text to make sure it's Unicode compliant.", "Invalid display text", UserInteractionOption.OK, UserInteractionIcon.Error);
				return;
			}

			// Setting DialogResult closes the modal dialog and reports OK to the caller.
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
