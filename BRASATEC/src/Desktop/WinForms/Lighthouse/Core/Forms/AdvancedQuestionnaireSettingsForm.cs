/*
 * Runs a modal dialog that edits three questionnaire settings: an error text string, HTML for the
 * page head, and custom JavaScript verification with its call order relative to the system check.
 * The caller constructs the form, calls Initialize with a project, which tabs to show and the
 * starting values, shows it, and reads the public properties after an OK result. Initialize
 * removes unwanted tab pages and loads the remaining editors. OK runs Verify, then Save, which
 * copies only visible fields back into the properties. The pencil buttons open a larger
 * SyntaxEditorForm on a copy of the inline text.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
   /// <summary>
   /// Usage order is constructor, Initialize, show as a dialog, then read the properties; the tab
   /// visibility flags set in Initialize are read again by the OK handler.
   /// </summary>
   [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
   public class AdvancedQuestionnaireSettingsForm : Form
   {
      #region Constructor/Destructor

      public AdvancedQuestionnaireSettingsForm()
      {
         // Builds all three tab pages with every control, so the editors exist even for tabs that
         // Initialize later removes.
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         // components is never assigned in InitializeComponent, so it stays null and the check
         // skips it; base.Dispose still disposes the child controls.
         if (disposing && components != null)
            components.Dispose();

         base.Dispose( disposing );
      }

      #endregion Constructor/Destructor

      #region Initializers

      /// <summary>
      /// Must be called once before the form is shown; a second call would try to remove pages that
      /// are already gone. Values for hidden tabs are kept as passed in and returned unchanged.
      /// </summary>
      public void Initialize(ILighthouseProject lighthouseProject,
                             bool errorMsgSettingsTabVisible = true,
                             bool htmlHeadTagTabVisible = true,
                             bool customJavaScriptTabVisible = true,
                             string errorText = "",
                             string htmlHead = "",
                             bool callJavaScript = false,
                             JavaScriptVerificationCallOrder javaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER,
                             string javaScript = "")
      {
         _lighthouseProject = lighthouseProject;
         _errorMsgSettingsTabVisible = errorMsgSettingsTabVisible;
         _htmlHeadTagTabVisible = htmlHeadTagTabVisible;
         _customJavaScriptTabVisible = customJavaScriptTabVisible;
         ErrorText = errorText;
         HtmlHead = htmlHead;
         CallJavaScript = callJavaScript;
         JavaScriptCallOrder = javaScriptCallOrder;
         JavaScript = javaScript;

         // Each removal looks up the page's current index instead of using a fixed one, because an
         // earlier removal shifts later pages down; for example, hiding the error page moves the
         // JavaScript page from index 2 to 1.
         if (_errorMsgSettingsTabVisible)
            _errorMessageSyntaxEditor.Text = ErrorText;
         else
            _tabs.TabPages.RemoveAt( _tabs.TabPages.IndexOf( _errorMessageSettingsTab ) );

         if (_htmlHeadTagTabVisible)
            _htmlHeadSyntaxEditor.Text = HtmlHead;
         else
            _tabs.TabPages.RemoveAt( _tabs.TabPages.IndexOf( _htmlHeadTabPage ) );

         if (_customJavaScriptTabVisible)
         {
            _useCustomJavascriptCheckBox.CheckState = CallJavaScript ? CheckState.Checked : CheckState.Unchecked;
            // Setting CheckState fires CheckedChanged only when the value actually changes; the
            // direct call makes sure the dependent controls start enabled or disabled correctly
            // even when the box stays unchecked.
            CallJavaScript_CheckedChanged(_useCustomJavascriptCheckBox, new EventArgs() );
            // Index 0 is "after" and index 1 is "before", matching the item order in the combo
            // box; Save maps the indexes back the same way, so reordering the items would swap the
            // meaning.
            _customJavascriptCallOrderComboBox.SelectedIndex = JavaScriptCallOrder == JavaScriptVerificationCallOrder.AFTER ? 0 : 1;
            _customJavascriptSyntaxEditor.Text = JavaScript;
         }
         else
            _tabs.TabPages.RemoveAt( _tabs.TabPages.IndexOf( _customJavascriptTabPage ) );

         // Set our syntax editor language
         _errorMessageSyntaxEditor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
         // Languages are set on all three editors, including those on removed pages, since those
         // controls still exist and are simply not shown.
         _htmlHeadSyntaxEditor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
         _customJavascriptSyntaxEditor.Document.Language = LanguageSyntaxSingletons.JavaScriptLanguage;
      }

      #endregion Initializers

      #region Private Member Variables

      /// <summary>
      /// Null until Initialize; it is only handed to each SyntaxEditorForm opened by the pencil
      /// buttons.
      /// </summary>
      private ILighthouseProject _lighthouseProject;
      /// <summary>
      /// These three flags are fixed by Initialize and decide both which pages exist and which
      /// properties Save may overwrite; Verify also reads the JavaScript flag so a hidden page is
      /// never checked.
      /// </summary>
      private bool _errorMsgSettingsTabVisible;
      private bool _htmlHeadTagTabVisible;
      private bool _customJavaScriptTabVisible;

      #endregion Private Member Variables

      #region Public Properties

      /// <summary>
      /// These hold the values passed to Initialize until OK succeeds; read them only after the
      /// dialog returns OK.
      /// </summary>
      public string ErrorText { get; private set; }
      public string HtmlHead { get; private set; }
      /// <summary>
      /// Reflects whether the check box was in the Checked state at OK; any other state saves as
      /// false.
      /// </summary>
      public bool CallJavaScript { get; private set; }
      /// <summary>
      /// Derived from the combo box index on save: index 0 gives AFTER and any other index gives
      /// BEFORE.
      /// </summary>
      public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; private set; }
      public string JavaScript { get; private set; }

      #endregion Public Properties

      #region Private Event Handlers

      /// <summary>
      /// F1 shows the same topic as the help button for the current page, and marks the event
      /// handled so it is not passed on to the parent.
      /// </summary>
      private void AdvancedQuestionnaireSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
      {
         // HelpEventArgs derives from EventArgs, so the same arguments can be passed straight to
         // the button handler.
         HelpButton_Click(sender, hlpevent);
         hlpevent.Handled = true;
      }

      /// <summary>
      /// Chooses the topic by comparing page objects rather than indexes, so it stays correct after
      /// Initialize has removed pages.
      /// </summary>
      private void HelpButton_Click(object sender, EventArgs e)
      {
         // When no page matches, as when all tabs are removed, no help is shown.
         if (_tabs.SelectedTab == _errorMessageSettingsTab)
            HelpProvider.ShowHelpTopic( "error-text-field" );
         else if (_tabs.SelectedTab == _htmlHeadTabPage)
            HelpProvider.ShowHelpTopic( "survey-settings-head-tag" );
         else if (_tabs.SelectedTab == _customJavascriptTabPage)
            HelpProvider.ShowHelpTopic( "javascript-lighthouse-studio" );   
      }

      /// <summary>
      /// The OK button has no DialogResult of its own, so a click closes the dialog only when this
      /// handler assigns one; AcceptButton routes Enter here as well.
      /// </summary>
      private void OkButton_Click(object sender, EventArgs e)
      {
         // Checks only the custom JavaScript rule; whitespace counts as empty because of Trim, so
         // text such as three spaces and a newline trims to an empty string and fails while the
         // box is checked.
         bool Verify()
         {
            // Verify custom JavaScript verification when custom JavaScript is checked

            if (_customJavaScriptTabVisible && _useCustomJavascriptCheckBox.CheckState == CheckState.Checked && _customJavascriptSyntaxEditor.Text.Trim() == "")
            {
               ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present( "\"" + _useCustomJavascriptCheckBox.Text + "\" has been checked yet no text is in the provided custom JavaScript area.\n\n" + "Either uncheck \"" + _useCustomJavascriptCheckBox.Text + "\" or enter your custom JavaScript.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null );
               // Brings the offending page forward so the user sees the field named in the
               // message.
               _tabs.SelectTab( _customJavascriptTabPage );
               return false;
            }

            return true;
         }

         // Only fields whose tab is visible are copied back, so a hidden tab never overwrites the
         // value the caller supplied.
         void Save()
         {
            if (_errorMsgSettingsTabVisible)
               ErrorText = _errorMessageSyntaxEditor.Text;

            if (_htmlHeadTagTabVisible)
               HtmlHead = _htmlHeadSyntaxEditor.Text;

            if (_customJavaScriptTabVisible)
            {
               CallJavaScript = _useCustomJavascriptCheckBox.CheckState == CheckState.Checked;
               JavaScriptCallOrder = _customJavascriptCallOrderComboBox.SelectedIndex == 0 ? JavaScriptVerificationCallOrder.AFTER : JavaScriptVerificationCallOrder.BEFORE;
               JavaScript = _customJavascriptSyntaxEditor.Text;
            }
         }

         if (Verify())
         {
            Save();
            // DialogResult is set only after a successful check, so a failed check leaves the
            // dialog open with nothing saved.
            DialogResult = DialogResult.OK;
         }
      }

      /// <summary>
      /// The button's DialogResult is already Cancel, so closing here ends the dialog without
      /// calling Save and the properties keep the values given to Initialize.
      /// </summary>
      private void CancelButton_Click(object sender, EventArgs e)
      {
         Close();
      }

      /// <summary>
      /// The picture box acts as a button: clicking it shows an information tip through the
      /// application's dialog service and changes no setting.
      /// </summary>
      private void ErrorStringToolTipImage_Click(object sender, EventArgs e)
      {
         ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present( "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.", "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information, null );
      }


      #endregion Private Event Handlers

      #region Private Event Handlers

      private void EditHtmlHeadButton_Click(object sender, EventArgs e)
      {
         // The larger editor starts from the inline editor's current text, not from HtmlHead, so
         // edits made before opening it carry over.
         var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _htmlHeadSyntaxEditor.Text, Language = LanguageSyntaxSingletons.HtmlLanguage };
         // The pencil button opens a larger editor on a copy of the text; the inline editor
         // changes only when that dialog returns true, and a null result counts as cancel.
         if (LighthouseApplicationSingleton.Instance.DialogService.Show( syntaxEditorForm, true ).GetValueOrDefault())
            _htmlHeadSyntaxEditor.Text = syntaxEditorForm.EditText;
      }

      /// <summary>
      /// Runs both from the check box's CheckedChanged event and from the direct call in
      /// Initialize; sender and arguments are not used.
      /// </summary>
      private void CallJavaScript_CheckedChanged(object sender, EventArgs e)
      {
         // The call order, script area and edit button are disabled while the box is unchecked,
         // but their contents are kept and still saved.
         var enabled = _useCustomJavascriptCheckBox.CheckState == CheckState.Checked;
         _customJavascriptCallOrderComboBox.Enabled = enabled;
         _customJavascriptInstructionsLabel.Enabled = enabled;
         _customJavascriptSyntaxEditor.Enabled = enabled;
         _editCustomJavascriptButton.Enabled = enabled;
         _customJavascriptNoteLabel.Enabled = enabled;
      }

      private void EditJavaScript_Click(object sender, EventArgs e)
      {
         // Differs from the HTML head editor by also turning HtmlToolBar off.
         var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _customJavascriptSyntaxEditor.Text, Language = LanguageSyntaxSingletons.JavaScriptLanguage, HtmlToolBar = false };
         // Same as the HTML head editor, but opened on the JavaScript text with the JavaScript
         // language.
         if (LighthouseApplicationSingleton.Instance.DialogService.Show( syntaxEditorForm, true ).GetValueOrDefault())
            _customJavascriptSyntaxEditor.Text = syntaxEditorForm.EditText;
      }
      #endregion

      #region Windows Form Designer generated code

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.TabPage _errorMessageSettingsTab;
      private System.Windows.Forms.Label _errorMessageLabel;
      private System.Windows.Forms.PictureBox _errorStringToolTipImage;
      private System.Windows.Forms.TabPage _htmlHeadTabPage;
      private System.Windows.Forms.Button _editHtmlHeadButton;
      private System.Windows.Forms.Label _htmlHeadInstructionsLabel;
      private System.Windows.Forms.TabPage _customJavascriptTabPage;
      private System.Windows.Forms.GroupBox fraJavaScript;
      private System.Windows.Forms.ComboBox _customJavascriptCallOrderComboBox;
      private System.Windows.Forms.GroupBox fraJavaScriptCode;
      private System.Windows.Forms.Button _editCustomJavascriptButton;
      private System.Windows.Forms.Label _customJavascriptInstructionsLabel;
      private System.Windows.Forms.CheckBox _useCustomJavascriptCheckBox;
      private System.Windows.Forms.Label _useCustomJavascriptOrderLabel;
      private System.Windows.Forms.Label _customJavascriptNoteLabel;
      private ActiproSoftware.SyntaxEditor.SyntaxEditor _errorMessageSyntaxEditor;
      private ActiproSoftware.SyntaxEditor.SyntaxEditor _htmlHeadSyntaxEditor;
      private ActiproSoftware.SyntaxEditor.SyntaxEditor _customJavascriptSyntaxEditor;
      private System.Windows.Forms.Button _helpButton;
      private System.Windows.Forms.Button _cancelButton;
      private System.Windows.Forms.Button _okButton;
      private System.Windows.Forms.TabControl _tabs;
      private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
      private System.Windows.Forms.TableLayoutPanel _errorMessageSettingsTableLayoutPanel;
      private System.Windows.Forms.TableLayoutPanel _htmlHeadTableLayoutPanel;
      private System.Windows.Forms.TableLayoutPanel _customJavascriptTableLayoutPanel;

      /// <summary>
      /// Lays out a main table with the tab control across the top row and Help, OK and Cancel in
      /// the bottom row, with the percent column pushing OK and Cancel to the right. Event handlers
      /// for every button, the check box, the info image and F1 help are wired here. The error
      /// editor's document has Multiline off, so it edits a single line. AcceptButton and
      /// CancelButton map Enter and Escape to OK and Cancel, and ControlBox is off, so those are
      /// the usual ways to close the dialog.
      /// </summary>
      private void InitializeComponent()
      {
         ActiproSoftware.SyntaxEditor.Document errorMessageDocument = new ActiproSoftware.SyntaxEditor.Document();
         ActiproSoftware.SyntaxEditor.Document htmlHeadDocument = new ActiproSoftware.SyntaxEditor.Document();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedQuestionnaireSettingsForm));
         ActiproSoftware.SyntaxEditor.Document customJavascriptDocument = new ActiproSoftware.SyntaxEditor.Document();
         this._helpButton = new System.Windows.Forms.Button();
         this._cancelButton = new System.Windows.Forms.Button();
         this._okButton = new System.Windows.Forms.Button();
         this._tabs = new System.Windows.Forms.TabControl();
         this._errorMessageSettingsTab = new System.Windows.Forms.TabPage();
         this._errorMessageSettingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._errorStringToolTipImage = new System.Windows.Forms.PictureBox();
         this._errorMessageSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
         this._errorMessageLabel = new System.Windows.Forms.Label();
         this._htmlHeadTabPage = new System.Windows.Forms.TabPage();
         this._htmlHeadTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._editHtmlHeadButton = new System.Windows.Forms.Button();
         this._htmlHeadSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
         this._htmlHeadInstructionsLabel = new System.Windows.Forms.Label();
         this._customJavascriptTabPage = new System.Windows.Forms.TabPage();
         this._customJavascriptTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._customJavascriptSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
         this._customJavascriptNoteLabel = new System.Windows.Forms.Label();
         this._customJavascriptCallOrderComboBox = new System.Windows.Forms.ComboBox();
         this._editCustomJavascriptButton = new System.Windows.Forms.Button();
         this._useCustomJavascriptOrderLabel = new System.Windows.Forms.Label();
         this._useCustomJavascriptCheckBox = new System.Windows.Forms.CheckBox();
         this._customJavascriptInstructionsLabel = new System.Windows.Forms.Label();
         this.fraJavaScript = new System.Windows.Forms.GroupBox();
         this.fraJavaScriptCode = new System.Windows.Forms.GroupBox();
         this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this._tabs.SuspendLayout();
         this._errorMessageSettingsTab.SuspendLayout();
         this._errorMessageSettingsTableLayoutPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._errorStringToolTipImage)).BeginInit();
         this._htmlHeadTabPage.SuspendLayout();
         this._htmlHeadTableLayoutPanel.SuspendLayout();
         this._customJavascriptTabPage.SuspendLayout();
         this._customJavascriptTableLayoutPanel.SuspendLayout();
         this.fraJavaScript.SuspendLayout();
         this._mainTableLayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _helpButton
         // 
         this._helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
         this._helpButton.Location = new System.Drawing.Point(3, 523);
         this._helpButton.Name = "_helpButton";
         this._helpButton.Size = new System.Drawing.Size(25, 25);
         this._helpButton.TabIndex = 1;
         this._helpButton.UseVisualStyleBackColor = true;
         this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
         // 
         // _cancelButton
         // 
         this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this._cancelButton.Location = new System.Drawing.Point(675, 523);
         this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
         this._cancelButton.Name = "_cancelButton";
         this._cancelButton.Size = new System.Drawing.Size(89, 25);
         this._cancelButton.TabIndex = 3;
         this._cancelButton.Text = "&Cancel";
         this._cancelButton.UseVisualStyleBackColor = true;
         this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
         // 
         // _okButton
         // 
         this._okButton.Location = new System.Drawing.Point(580, 523);
         this._okButton.Name = "_okButton";
         this._okButton.Size = new System.Drawing.Size(89, 25);
         this._okButton.TabIndex = 2;
         this._okButton.Text = "&OK";
         this._okButton.UseVisualStyleBackColor = true;
         this._okButton.Click += new System.EventHandler(this.OkButton_Click);
         // 
         // _tabs
         // 
         this._mainTableLayoutPanel.SetColumnSpan(this._tabs, 4);
         this._tabs.Controls.Add(this._errorMessageSettingsTab);
         this._tabs.Controls.Add(this._htmlHeadTabPage);
         this._tabs.Controls.Add(this._customJavascriptTabPage);
         this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tabs.Location = new System.Drawing.Point(3, 3);
         this._tabs.Name = "_tabs";
         this._tabs.SelectedIndex = 0;
         this._tabs.Size = new System.Drawing.Size(768, 514);
         this._tabs.TabIndex = 0;
         // 
         // _errorMessageSettingsTab
         // 
         this._errorMessageSettingsTab.Controls.Add(this._errorMessageSettingsTableLayoutPanel);
         this._errorMessageSettingsTab.Location = new System.Drawing.Point(4, 22);
         this._errorMessageSettingsTab.Name = "_errorMessageSettingsTab";
         this._errorMessageSettingsTab.Padding = new System.Windows.Forms.Padding(5);
         this._errorMessageSettingsTab.Size = new System.Drawing.Size(760, 488);
         this._errorMessageSettingsTab.TabIndex = 0;
         this._errorMessageSettingsTab.Text = "Error Message Settings";
         // 
         // _errorMessageSettingsTableLayoutPanel
         // 
         this._errorMessageSettingsTableLayoutPanel.ColumnCount = 3;
         this._errorMessageSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._errorMessageSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._errorMessageSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._errorMessageSettingsTableLayoutPanel.Controls.Add(this._errorStringToolTipImage, 2, 0);
         this._errorMessageSettingsTableLayoutPanel.Controls.Add(this._errorMessageSyntaxEditor, 1, 0);
         this._errorMessageSettingsTableLayoutPanel.Controls.Add(this._errorMessageLabel, 0, 0);
         this._errorMessageSettingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._errorMessageSettingsTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
         this._errorMessageSettingsTableLayoutPanel.Name = "_errorMessageSettingsTableLayoutPanel";
         this._errorMessageSettingsTableLayoutPanel.RowCount = 2;
         this._errorMessageSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._errorMessageSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._errorMessageSettingsTableLayoutPanel.Size = new System.Drawing.Size(750, 478);
         this._errorMessageSettingsTableLayoutPanel.TabIndex = 0;
         // 
         // _errorStringToolTipImage
         // 
         this._errorStringToolTipImage.Cursor = System.Windows.Forms.Cursors.Default;
         this._errorStringToolTipImage.Image = global::LighthouseStudio.Core.Properties.Resources.info_20;
         this._errorStringToolTipImage.Location = new System.Drawing.Point(725, 3);
         this._errorStringToolTipImage.Name = "_errorStringToolTipImage";
         this._errorStringToolTipImage.Size = new System.Drawing.Size(22, 22);
         this._errorStringToolTipImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
         this._errorStringToolTipImage.TabIndex = 5;
         this._errorStringToolTipImage.TabStop = false;
         this._errorStringToolTipImage.Click += new System.EventHandler(this.ErrorStringToolTipImage_Click);
         // 
         // _errorMessageSyntaxEditor
         // 
         this._errorMessageSyntaxEditor.AcceptsTab = false;
         this._errorMessageSyntaxEditor.BracketHighlightingInclusive = true;
         this._errorMessageSyntaxEditor.BracketHighlightingVisible = true;
         this._errorMessageSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
         errorMessageDocument.Multiline = false;
         this._errorMessageSyntaxEditor.Document = errorMessageDocument;
         this._errorMessageSyntaxEditor.HideSelection = true;
         this._errorMessageSyntaxEditor.IndicatorMarginVisible = false;
         this._errorMessageSyntaxEditor.Location = new System.Drawing.Point(62, 3);
         this._errorMessageSyntaxEditor.Name = "_errorMessageSyntaxEditor";
         this._errorMessageSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
         this._errorMessageSyntaxEditor.SelectionMarginWidth = 5;
         this._errorMessageSyntaxEditor.Size = new System.Drawing.Size(657, 22);
         this._errorMessageSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
         this._errorMessageSyntaxEditor.TabIndex = 1;
         // 
         // _errorMessageLabel
         // 
         this._errorMessageLabel.AutoSize = true;
         this._errorMessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._errorMessageLabel.Location = new System.Drawing.Point(3, 0);
         this._errorMessageLabel.Name = "_errorMessageLabel";
         this._errorMessageLabel.Size = new System.Drawing.Size(53, 28);
         this._errorMessageLabel.TabIndex = 0;
         this._errorMessageLabel.Text = "Error Text";
         this._errorMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // _htmlHeadTabPage
         // 
         this._htmlHeadTabPage.Controls.Add(this._htmlHeadTableLayoutPanel);
         this._htmlHeadTabPage.Location = new System.Drawing.Point(4, 22);
         this._htmlHeadTabPage.Name = "_htmlHeadTabPage";
         this._htmlHeadTabPage.Padding = new System.Windows.Forms.Padding(5);
         this._htmlHeadTabPage.Size = new System.Drawing.Size(760, 511);
         this._htmlHeadTabPage.TabIndex = 3;
         this._htmlHeadTabPage.Text = "HTML <head> Tag";
         // 
         // _htmlHeadTableLayoutPanel
         // 
         this._htmlHeadTableLayoutPanel.ColumnCount = 2;
         this._htmlHeadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._htmlHeadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._htmlHeadTableLayoutPanel.Controls.Add(this._editHtmlHeadButton, 1, 1);
         this._htmlHeadTableLayoutPanel.Controls.Add(this._htmlHeadSyntaxEditor, 0, 1);
         this._htmlHeadTableLayoutPanel.Controls.Add(this._htmlHeadInstructionsLabel, 0, 0);
         this._htmlHeadTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._htmlHeadTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
         this._htmlHeadTableLayoutPanel.Name = "_htmlHeadTableLayoutPanel";
         this._htmlHeadTableLayoutPanel.RowCount = 2;
         this._htmlHeadTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._htmlHeadTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._htmlHeadTableLayoutPanel.Size = new System.Drawing.Size(750, 501);
         this._htmlHeadTableLayoutPanel.TabIndex = 0;
         // 
         // _editHtmlHeadButton
         // 
         this._editHtmlHeadButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
         this._editHtmlHeadButton.Location = new System.Drawing.Point(714, 39);
         this._editHtmlHeadButton.Name = "_editHtmlHeadButton";
         this._editHtmlHeadButton.Size = new System.Drawing.Size(33, 33);
         this._editHtmlHeadButton.TabIndex = 2;
         this._editHtmlHeadButton.UseVisualStyleBackColor = true;
         this._editHtmlHeadButton.Click += new System.EventHandler(this.EditHtmlHeadButton_Click);
         // 
         // _htmlHeadSyntaxEditor
         // 
         this._htmlHeadSyntaxEditor.BracketHighlightingInclusive = true;
         this._htmlHeadSyntaxEditor.BracketHighlightingVisible = true;
         this._htmlHeadSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
         this._htmlHeadSyntaxEditor.Document = htmlHeadDocument;
         this._htmlHeadSyntaxEditor.HideSelection = true;
         this._htmlHeadSyntaxEditor.IndicatorMarginVisible = false;
         this._htmlHeadSyntaxEditor.Location = new System.Drawing.Point(3, 39);
         this._htmlHeadSyntaxEditor.Name = "_htmlHeadSyntaxEditor";
         this._htmlHeadSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
         this._htmlHeadSyntaxEditor.SelectionMarginWidth = 5;
         this._htmlHeadSyntaxEditor.Size = new System.Drawing.Size(705, 459);
         this._htmlHeadSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
         this._htmlHeadSyntaxEditor.TabIndex = 1;
         this._htmlHeadSyntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
         // 
         // _htmlHeadInstructionsLabel
         // 
         this._htmlHeadInstructionsLabel.AutoSize = true;
         this._htmlHeadTableLayoutPanel.SetColumnSpan(this._htmlHeadInstructionsLabel, 2);
         this._htmlHeadInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._htmlHeadInstructionsLabel.Location = new System.Drawing.Point(3, 0);
         this._htmlHeadInstructionsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
         this._htmlHeadInstructionsLabel.Name = "_htmlHeadInstructionsLabel";
         this._htmlHeadInstructionsLabel.Size = new System.Drawing.Size(744, 26);
         this._htmlHeadInstructionsLabel.TabIndex = 0;
         this._htmlHeadInstructionsLabel.Text = resources.GetString("_htmlHeadInstructionsLabel.Text");
         // 
         // _customJavascriptTabPage
         // 
         this._customJavascriptTabPage.Controls.Add(this._customJavascriptTableLayoutPanel);
         this._customJavascriptTabPage.Controls.Add(this.fraJavaScript);
         this._customJavascriptTabPage.Location = new System.Drawing.Point(4, 22);
         this._customJavascriptTabPage.Name = "_customJavascriptTabPage";
         this._customJavascriptTabPage.Padding = new System.Windows.Forms.Padding(5);
         this._customJavascriptTabPage.Size = new System.Drawing.Size(760, 511);
         this._customJavascriptTabPage.TabIndex = 4;
         this._customJavascriptTabPage.Text = "Custom JavaScript Verification";
         // 
         // _customJavascriptTableLayoutPanel
         // 
         this._customJavascriptTableLayoutPanel.ColumnCount = 4;
         this._customJavascriptTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._customJavascriptTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._customJavascriptTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._customJavascriptTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._customJavascriptTableLayoutPanel.Controls.Add(this._customJavascriptSyntaxEditor, 0, 2);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._customJavascriptNoteLabel, 0, 3);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._customJavascriptCallOrderComboBox, 1, 0);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._editCustomJavascriptButton, 3, 2);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._useCustomJavascriptOrderLabel, 2, 0);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._useCustomJavascriptCheckBox, 0, 0);
         this._customJavascriptTableLayoutPanel.Controls.Add(this._customJavascriptInstructionsLabel, 0, 1);
         this._customJavascriptTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._customJavascriptTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
         this._customJavascriptTableLayoutPanel.Name = "_customJavascriptTableLayoutPanel";
         this._customJavascriptTableLayoutPanel.RowCount = 4;
         this._customJavascriptTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._customJavascriptTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._customJavascriptTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._customJavascriptTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._customJavascriptTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this._customJavascriptTableLayoutPanel.Size = new System.Drawing.Size(750, 501);
         this._customJavascriptTableLayoutPanel.TabIndex = 1;
         // 
         // _customJavascriptSyntaxEditor
         // 
         this._customJavascriptSyntaxEditor.BracketHighlightingInclusive = true;
         this._customJavascriptSyntaxEditor.BracketHighlightingVisible = true;
         this._customJavascriptTableLayoutPanel.SetColumnSpan(this._customJavascriptSyntaxEditor, 3);
         this._customJavascriptSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
         this._customJavascriptSyntaxEditor.Document = customJavascriptDocument;
         this._customJavascriptSyntaxEditor.HideSelection = true;
         this._customJavascriptSyntaxEditor.IndicatorMarginVisible = false;
         this._customJavascriptSyntaxEditor.Location = new System.Drawing.Point(20, 74);
         this._customJavascriptSyntaxEditor.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
         this._customJavascriptSyntaxEditor.Name = "_customJavascriptSyntaxEditor";
         this._customJavascriptSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
         this._customJavascriptSyntaxEditor.SelectionMarginWidth = 5;
         this._customJavascriptSyntaxEditor.Size = new System.Drawing.Size(688, 411);
         this._customJavascriptSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
         this._customJavascriptSyntaxEditor.TabIndex = 3;
         this._customJavascriptSyntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
         // 
         // _customJavascriptNoteLabel
         // 
         this._customJavascriptNoteLabel.AutoSize = true;
         this._customJavascriptTableLayoutPanel.SetColumnSpan(this._customJavascriptNoteLabel, 3);
         this._customJavascriptNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._customJavascriptNoteLabel.Location = new System.Drawing.Point(20, 488);
         this._customJavascriptNoteLabel.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
         this._customJavascriptNoteLabel.Name = "_customJavascriptNoteLabel";
         this._customJavascriptNoteLabel.Size = new System.Drawing.Size(688, 13);
         this._customJavascriptNoteLabel.TabIndex = 4;
         this._customJavascriptNoteLabel.Text = "NOTE:  The JavaScript above will be inserted into the HTML only if the user's browser has JavaScript-enabled.";
         // 
         // _customJavascriptCallOrderComboBox
         // 
         this._customJavascriptCallOrderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._customJavascriptCallOrderComboBox.Items.AddRange(new object[] {
            "after",
            "before"});
         this._customJavascriptCallOrderComboBox.Location = new System.Drawing.Point(196, 3);
         this._customJavascriptCallOrderComboBox.Name = "_customJavascriptCallOrderComboBox";
         this._customJavascriptCallOrderComboBox.Size = new System.Drawing.Size(65, 21);
         this._customJavascriptCallOrderComboBox.TabIndex = 1;
         // 
         // _editCustomJavascriptButton
         // 
         this._editCustomJavascriptButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
         this._editCustomJavascriptButton.Location = new System.Drawing.Point(714, 74);
         this._editCustomJavascriptButton.Name = "_editCustomJavascriptButton";
         this._editCustomJavascriptButton.Size = new System.Drawing.Size(33, 33);
         this._editCustomJavascriptButton.TabIndex = 4;
         this._editCustomJavascriptButton.UseVisualStyleBackColor = true;
         this._editCustomJavascriptButton.Click += new System.EventHandler(this.EditJavaScript_Click);
         // 
         // _useCustomJavascriptOrderLabel
         // 
         this._useCustomJavascriptOrderLabel.AutoSize = true;
         this._useCustomJavascriptOrderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._useCustomJavascriptOrderLabel.Location = new System.Drawing.Point(267, 0);
         this._useCustomJavascriptOrderLabel.Name = "_useCustomJavascriptOrderLabel";
         this._useCustomJavascriptOrderLabel.Size = new System.Drawing.Size(441, 27);
         this._useCustomJavascriptOrderLabel.TabIndex = 2;
         this._useCustomJavascriptOrderLabel.Text = "the system JavaScript verification.";
         this._useCustomJavascriptOrderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // _useCustomJavascriptCheckBox
         // 
         this._useCustomJavascriptCheckBox.AutoSize = true;
         this._useCustomJavascriptCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
         this._useCustomJavascriptCheckBox.Location = new System.Drawing.Point(3, 3);
         this._useCustomJavascriptCheckBox.Name = "_useCustomJavascriptCheckBox";
         this._useCustomJavascriptCheckBox.Size = new System.Drawing.Size(187, 21);
         this._useCustomJavascriptCheckBox.TabIndex = 0;
         this._useCustomJavascriptCheckBox.Text = "Call custom JavaScript verification";
         this._useCustomJavascriptCheckBox.UseVisualStyleBackColor = true;
         this._useCustomJavascriptCheckBox.CheckedChanged += new System.EventHandler(this.CallJavaScript_CheckedChanged);
         // 
         // _customJavascriptInstructionsLabel
         // 
         this._customJavascriptInstructionsLabel.AutoSize = true;
         this._customJavascriptTableLayoutPanel.SetColumnSpan(this._customJavascriptInstructionsLabel, 4);
         this._customJavascriptInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._customJavascriptInstructionsLabel.Location = new System.Drawing.Point(20, 32);
         this._customJavascriptInstructionsLabel.Margin = new System.Windows.Forms.Padding(20, 5, 3, 0);
         this._customJavascriptInstructionsLabel.Name = "_customJavascriptInstructionsLabel";
         this._customJavascriptInstructionsLabel.Size = new System.Drawing.Size(727, 39);
         this._customJavascriptInstructionsLabel.TabIndex = 0;
         this._customJavascriptInstructionsLabel.Text = "// This code will be called when the respondent clicks the \"Submit\" button.\r\n// Set this variable to your error message.  Leave it blank to indicate no error.\r\nvar strErrorMessage = \"\"; ";
         // 
         // fraJavaScript
         // 
         this.fraJavaScript.Controls.Add(this.fraJavaScriptCode);
         this.fraJavaScript.Location = new System.Drawing.Point(3, 3);
         this.fraJavaScript.Name = "fraJavaScript";
         this.fraJavaScript.Size = new System.Drawing.Size(761, 481);
         this.fraJavaScript.TabIndex = 0;
         this.fraJavaScript.TabStop = false;
         this.fraJavaScript.Text = "Custom JavaScript Verification";
         // 
         // fraJavaScriptCode
         // 
         this.fraJavaScriptCode.Location = new System.Drawing.Point(40, 48);
         this.fraJavaScriptCode.Name = "fraJavaScriptCode";
         this.fraJavaScriptCode.Size = new System.Drawing.Size(713, 385);
         this.fraJavaScriptCode.TabIndex = 3;
         this.fraJavaScriptCode.TabStop = false;
         // 
         // _mainTableLayoutPanel
         // 
         this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
         this._mainTableLayoutPanel.ColumnCount = 4;
         this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._mainTableLayoutPanel.Controls.Add(this._helpButton, 0, 1);
         this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
         this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 3, 1);
         this._mainTableLayoutPanel.Controls.Add(this._okButton, 2, 1);
         this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
         this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
         this._mainTableLayoutPanel.RowCount = 2;
         this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
         this._mainTableLayoutPanel.TabIndex = 0;
         // 
         // AdvancedQuestionnaireSettingsForm
         // 
         this.AcceptButton = this._okButton;
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.CancelButton = this._cancelButton;
         this.ClientSize = new System.Drawing.Size(784, 561);
         this.ControlBox = false;
         this.Controls.Add(this._mainTableLayoutPanel);
         this.MinimumSize = new System.Drawing.Size(800, 600);
         this.Name = "AdvancedQuestionnaireSettingsForm";
         this.Padding = new System.Windows.Forms.Padding(5);
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Advanced Settings";
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AdvancedQuestionnaireSettingsForm_HelpRequested);
         this._tabs.ResumeLayout(false);
         this._errorMessageSettingsTab.ResumeLayout(false);
         this._errorMessageSettingsTableLayoutPanel.ResumeLayout(false);
         this._errorMessageSettingsTableLayoutPanel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this._errorStringToolTipImage)).EndInit();
         this._htmlHeadTabPage.ResumeLayout(false);
         this._htmlHeadTableLayoutPanel.ResumeLayout(false);
         this._htmlHeadTableLayoutPanel.PerformLayout();
         this._customJavascriptTabPage.ResumeLayout(false);
         this._customJavascriptTableLayoutPanel.ResumeLayout(false);
         this._customJavascriptTableLayoutPanel.PerformLayout();
         this.fraJavaScript.ResumeLayout(false);
         this._mainTableLayoutPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
