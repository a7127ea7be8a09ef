/*
 * Edits a login question in a modal WinForms dialog: its header and footer text, the display
 * label, masking and case sensitivity of each respondent identifier, a label format shared by all
 * identifiers, body alignment, width and skip logic. Initialize copies the question and the
 * project's identifier list into the controls, and Save copies the control values back. Identifier
 * settings are written onto the project's identifier objects, not onto the question. Because one
 * label editor and two check boxes serve whichever identifier is selected, edits are held in a
 * dictionary keyed by name until Save. OK and Preview both run Verify and then Save, and Preview
 * then shows a cloned one-question project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using Control = System.Windows.Forms.Control;
using RespondentIdentifier = BRASATEC.ZaldeVia.Classes.RespondentIdentifier;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Summary description for LoginQuestionSettingsForm.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LoginQuestionSettingsForm : Form, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {
        /// <summary>
        /// Initialize must be called after construction and before the form is shown, because every
        /// handler reads Question and _lighthouseProject, which stay null until then.
        /// </summary>
        public LoginQuestionSettingsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The project supplies the identifier list that Initialize reads and Save writes. It is
        /// also the source of the preview clone and the context passed to the sub-dialogs.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        public void Initialize(LoginQuestion loginQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            // Question is assigned before the skip editor is set up at the end of this method,
            // because that call reads Question.Name and Question.Skips.
            Question = loginQuestion;

            // These callbacks write straight into loginQuestion while the user types. Save still
            // copies the FormattedText back.
            _header1FormattedTextEditorControl.Initialize(loginQuestion.Header1Text, lighthouseProject, this, 
                delegate(String newValue) { loginQuestion.Header1Text.Text = newValue; });
            _header2FormattedTextEditorControl.Initialize(loginQuestion.Header2Text, lighthouseProject, this, 
                delegate(String newValue) { loginQuestion.Header2Text.Text = newValue; });
            _footerFormattedTextEditorControl.Initialize(loginQuestion.FooterText, lighthouseProject, this, 
                delegate(String newValue) { loginQuestion.FooterText.Text = newValue; });

            // Clear out any existing items, should not matter since we're replacing existing labels based on
            // current identifier names which should match those already in the Listbox, but no harm is clearing
            // out anyway - just slight performance hit.
            _identifiersListBox.Items.Clear();

            // Cleanup any existing labels
            _identifierLabelToDisplay.Clear();

            // Add items
            for(var i = 0; i < lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count; i++)
            {
                // Identifiers are read by index. The same name becomes both the list box item and
                // the dictionary key, which is what lets the selection handler look up the values
                // by the selected item.
                var rid = lighthouseProject.SurveyAccessManager.RespondentIdentifiers[i];
                _identifiersListBox.Items.Add(rid.Name);
                // If two identifiers share a name, the later one's values replace the earlier
                // entry, and Save then writes those values to both.
                _identifierLabelToDisplay[rid.Name] = (rid.DisplayLabel, rid.IsMasked, rid.IsCaseSensitive);
            }

            // Setting the index raises SelectedIndexChanged, which fills the label editor and
            // check boxes from the dictionary. That is why the dictionary is filled first.
            if (_identifiersListBox.Items.Count > 0) _identifiersListBox.SelectedIndex = 0;

            // With an empty identifier list, nothing is selected and SelectedIndexChanged never
            // runs. The list box is then disabled so the handler cannot be reached.
            _identifiersListBox.Enabled = _identifiersListBox.Items.Count > 0;
            // The per-identifier controls are enabled only when something is selected. With no
            // identifiers they stay disabled and the dictionary stays empty.
            _identifierLabelSyntaxEditor.Enabled = _identifiersListBox.SelectedIndex > -1;
            _editIdentifierLabelButton.Enabled = _identifiersListBox.SelectedIndex > -1;
            _isMaskedCheckBox.Enabled = _identifiersListBox.SelectedIndex > -1;
            _isCaseSensitiveCheckBox.Enabled = _identifiersListBox.SelectedIndex > -1;

            // There is one format for all identifiers, as the group box caption says. It is stored
            // on the question rather than in the per-identifier dictionary.
            _identifierLabelFormatEditor.Initialize(true, null);
            _identifierLabelFormatEditor.FormattedText = loginQuestion.RespondentIdLabelsFormat;


            // The indexes must match the combo box items in order: blank, Left, Center, Right.
            // Save uses the reverse mapping, and any other alignment throws.
            _identifierAlignmentComboBox.SelectedIndex = loginQuestion.BodyAlignment switch
            {
                ElementAlignment.DEFAULT => 0,
                ElementAlignment.LEFT => 1,
                ElementAlignment.CENTER => 2,
                ElementAlignment.RIGHT => 3,
                _ => throw new ArgumentOutOfRangeException(nameof(loginQuestion))
            };

            // The width is kept as text. The box is limited to 4 characters, so 9999 is the
            // largest value it can hold.
            _questionWidthNumericTextBox.Text = loginQuestion.QuestWidth;

            // Verify later defers entirely to this view, so the skip rules it holds decide whether
            // OK and Preview may go on.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, null);
        }

        /// <summary>
        /// Set only by Initialize, to the instance the caller passed in. Save, the Advanced handler
        /// and the header callbacks all write into that same object, so the caller sees the changes
        /// through its own reference.
        /// </summary>
        public LoginQuestion Question { get; private set; }

        /// <summary>
        /// Only the skip logic is checked. On failure its tab is brought forward so the user sees
        /// where the problem is.
        /// </summary>
        public bool Verify()
        {
            if (!_skipEditorView.Verify())
            {
                // Switching tabs does not change the skip editor's state. It only brings the
                // failing content into view.
                _tabControl.SelectedTab = _skipLogicTabPage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes happen in order: header and footer text, identifier settings, label format,
        /// alignment, then width. If a later step throws, the fields written before it keep their
        /// new values.
        /// </summary>
        public void Save()
        {
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

            // Set the display label for the currently shown Identifier
            if (!string.IsNullOrEmpty(_lastSelectedIdentifier))
            {
                // The values on screen reach the dictionary only when the selection changes. This
                // flush keeps the last edits to the visible identifier. Without it they would be
                // dropped and the stored older values saved instead.
                _identifierLabelToDisplay[_lastSelectedIdentifier] = (_identifierLabelSyntaxEditor.Text,
                    _isMaskedCheckBox.Checked, _isCaseSensitiveCheckBox.Checked);
            }

            // Computed the output RespondentIdLabels from the labels we stored via the GUI
            for (var i = 0; i < _lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count; i++)
            {
                // Example: identifiers "ID" and "PIN" were loaded as keys, so each lookup here
                // finds its entry, and each project identifier receives the label and two flags
                // held under its name.
                var rid = _lighthouseProject.SurveyAccessManager.RespondentIdentifiers[i];
                // Every identifier name must already be a key, which holds while the project's
                // identifier list matches the one loaded in Initialize. Otherwise the indexer
                // throws KeyNotFoundException and the OK handler reports it as a save error.
                var (displayLabel, isMasked, isCaseSensitive) = _identifierLabelToDisplay[rid.Name];

                rid.DisplayLabel = displayLabel;
                rid.IsMasked = isMasked;
                rid.IsCaseSensitive = isCaseSensitive;
            }

            // The format comes from the mini editor as a single FormattedText value that applies
            // to every identifier.
            Question.RespondentIdLabelsFormat = _identifierLabelFormatEditor.FormattedText;
            
            // This is the inverse of the mapping in Initialize. An index of -1, meaning no
            // selection, throws, and the OK handler reports that as a save error.
            Question.BodyAlignment = _identifierAlignmentComboBox.SelectedIndex switch
                                {
                                    0 => ElementAlignment.DEFAULT,
                                    1 => ElementAlignment.LEFT,
                                    2 => ElementAlignment.CENTER,
                                    3 => ElementAlignment.RIGHT,
                                    _ => throw new ArgumentOutOfRangeException(nameof(_identifierAlignmentComboBox))
                                };
            // The width is copied as text without parsing, so a box showing "640" stores "640" on
            // the question.
            Question.QuestWidth = _questionWidthNumericTextBox.Text;
        }

        /// <summary>
        /// The preview runs in a clone of the project that holds only this question, so it is index
        /// 0 and the real question list is left untouched. Cancellation and IgnoredException end
        /// the preview silently.
        /// </summary>
        public void ShowPreview()
        {
            // Only cancellation and IgnoredException are caught here. Any other exception goes to
            // the caller, and the preview button handler reports it to the user.
            try
            {
                // Create a project with a fresh question collection
                var previewLighthouseProject = _lighthouseProject.GetCloneWithEmptyQuestionList();
                // The question is cloned so the preview cannot change the instance this dialog
                // edits.
                previewLighthouseProject.QuestionManager.Add(Question.Clone());
                // Index 0 is the cloned question just added to the otherwise empty question list.
                previewLighthouseProject.ShowPreview(PreviewType.Question, 0, true);
            }
            catch (global::System.OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
        }

        #region Event Handling

        /// <summary>
        /// Handles F1 for the whole dialog. Marking the event handled stops it from going on to
        /// parent controls.
        /// </summary>
        private void LoginQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            global::BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("login-question");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The OK button has no DialogResult set in the designer, so the dialog closes only when
        /// this handler sets DialogResult itself. As AcceptButton, the button also runs this
        /// handler when Enter is pressed.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Verify comes before Save so that invalid skip logic never reaches the question.
                // Setting DialogResult closes the dialog only after a successful save. On an
                // exception the dialog stays open.
                if (!Verify())
                {
                    return;
                }

                Save();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, and nothing is rolled back. Fields that
                // Save wrote before the failure keep their values.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following save error occurred:\n\n" + ex.Message);
            }
        }

        /// <summary>
        /// The sub-dialog starts from the question's current HTML head and JavaScript settings, so
        /// cancelling it leaves them unchanged.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var form = new AdvancedQuestionnaireSettingsForm();

            // External CSS and JavaScript don't make sense for html head
            form.Initialize(_lighthouseProject, false, true, true, "",
                Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);

            // Advanced settings go straight to Question when that dialog returns true. Unlike the
            // other tabs, they do not wait for Save.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form) == true)
            {
                Question.CallJavaScript = form.CallJavaScript;
                Question.HtmlHead = form.HtmlHead;
                Question.JavaScript = form.JavaScript;
                Question.JavaScriptCallOrder = form.JavaScriptCallOrder;
            }
        }

        /// <summary>
        /// The preview saves into Question first so it shows the current edits. Those changes stay
        /// on the question even if the dialog is cancelled afterwards.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The same gate as OK. Invalid skip logic stops the preview before anything is
                // written to Question.
                if (!Verify())
                {
                    return;
                }

                // Save must come first, because ShowPreview clones Question and would otherwise
                // show the values from before the current edits.
                Save();
                ShowPreview();
            }
            catch (OperationCanceledException) { } // Don't worry about it
            catch (IgnoredException) { } // Don't worry about it
            catch (Exception error)
            {
                // Unlike ShowPreview, this catch reports every other failure, including those from
                // Verify and Save.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred:\n\n" + error.Message);
            }
        }

        /// <summary>
        /// Reachable only while an identifier is selected, because the button is enabled only then.
        /// </summary>
        private void EditIdentifierLabelButton_Click(object sender, EventArgs e)
        {
            // The label is edited as HTML in a larger editor. The result goes back into the inline
            // editor only, and reaches the dictionary on the next selection change or Save.
            var dialog = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _identifierLabelSyntaxEditor.Text, Language = LanguageSyntaxSingletons.HtmlLanguage };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog) == true)
            {
                // Only an accepted dialog replaces the inline text. If the dialog is cancelled,
                // the current unsaved text stays.
                _identifierLabelSyntaxEditor.Text = dialog.EditText;
            }
        }

        /// <summary>
        /// The editor and check boxes show one identifier at a time, so edits are kept in
        /// _identifierLabelToDisplay. The order matters: the values on screen are stored under the
        /// previously shown identifier before the newly selected one's values overwrite the
        /// controls. Loading first would file the new identifier's values under the old name.
        /// </summary>
        private void IdentifiersListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All four per-identifier controls follow the selection, so they stay disabled
            // whenever nothing is selected.
            _identifierLabelSyntaxEditor.Enabled = _identifiersListBox.SelectedIndex > -1;
            _editIdentifierLabelButton.Enabled = _identifiersListBox.SelectedIndex > -1;
            _isMaskedCheckBox.Enabled = _identifiersListBox.SelectedIndex > -1;
            _isCaseSensitiveCheckBox.Enabled = _identifiersListBox.SelectedIndex > -1;

            // When Initialize sets the first selection, _lastSelectedIdentifier is still null, so
            // nothing is stored and the first identifier's values are simply loaded.
            if (!string.IsNullOrEmpty(_lastSelectedIdentifier))
            {
                _identifierLabelToDisplay[_lastSelectedIdentifier] = (_identifierLabelSyntaxEditor.Text,
                    _isMaskedCheckBox.Checked, _isCaseSensitiveCheckBox.Checked);
            }

            // The items were added as identifier names in Initialize, so the selected item is a
            // string and is already a dictionary key.
            var identifier = (string)_identifiersListBox.SelectedItem;
            var (displayText, isMasked, isCaseSensitive) = _identifierLabelToDisplay[identifier];
            _identifierLabelSyntaxEditor.Text = displayText;
            _isMaskedCheckBox.Checked = isMasked;
            _isCaseSensitiveCheckBox.Checked = isCaseSensitive;
            // This is remembered so the next selection change or Save knows which key the values
            // on screen belong to.
            _lastSelectedIdentifier = identifier;
        }

        #endregion

        #region Member Variables

        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;
        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        /// <summary>
        /// Holds the tooltip component created in InitializeComponent and is disposed together with
        /// the form.
        /// </summary>
        private IContainer components;
        private ToolTip _toolTip;
        private Button _advancedButton;
        private Button _previewButton;
        private Button _cancelButton;
        private Button _okButton;
        private global::BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView _skipEditorView;
        private TableLayoutPanel _mainTableLayoutPanel;
        private Label _selectedIdentifierLabel;
        private TabPage _questionTextTabPage;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TabPage _tabPageSettings;
        private TableLayoutPanel _settingsTableLayoutPanel;
        private GroupBox _identifierLabelGroupBox;
        private GroupBox _questionWidthGroupBox;
        private global::BRASATEC.Desktop.WinForms.Core.NumericTextBox _questionWidthNumericTextBox;
        private Label _questionWidthLabel;
        private GroupBox _identifierLabelFormatGroupBox;
        private Label _identifierLabelFormatLabel;
        private ComboBox _identifierAlignmentComboBox;
        private Label _identifierFieldAlignmentLabel;
        private MiniFormattedTextEditorControl _identifierLabelFormatEditor;
        private TableLayoutPanel _identifierLabelsTableLayoutPanel;
        private Label _identifiersLabel;
        private ListBox _identifiersListBox;
        private Button _editIdentifierLabelButton;
        private SyntaxEditor _identifierLabelSyntaxEditor;
        private CheckBox _isMaskedCheckBox;
        private CheckBox _isCaseSensitiveCheckBox;
        /// <summary>
        /// Null until the first selection. From then on it names the identifier whose values the
        /// editor and check boxes show.
        /// </summary>
        private string _lastSelectedIdentifier;
        /// <summary>
        /// Keyed by identifier name. Each value holds the display text and the masked and
        /// case-sensitive flags, waiting to be written onto the project's identifiers by Save.
        /// Initialize fills it, selection changes update it, and Save reads it.
        /// </summary>
        private readonly Dictionary<string, (string DisplayText, bool IsMasked, bool IsCaseSensitive)> _identifierLabelToDisplay = new ();
        private TabPage _skipLogicTabPage;
        private TabControl _tabControl;

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not during finalization. The
            // base class then disposes the child controls.
            if (disposing)
            {
                if (components is not null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._editIdentifierLabelButton = new System.Windows.Forms.Button();
            this._identifierLabelFormatEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this._advancedButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._tabPageSettings = new System.Windows.Forms.TabPage();
            this._identifierLabelFormatGroupBox = new System.Windows.Forms.GroupBox();
            this._identifierLabelFormatLabel = new System.Windows.Forms.Label();
            this._identifierAlignmentComboBox = new System.Windows.Forms.ComboBox();
            this._identifierFieldAlignmentLabel = new System.Windows.Forms.Label();
            this._identifierLabelGroupBox = new System.Windows.Forms.GroupBox();
            this._identifierLabelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._identifiersLabel = new System.Windows.Forms.Label();
            this._identifiersListBox = new System.Windows.Forms.ListBox();
            this._selectedIdentifierLabel = new System.Windows.Forms.Label();
            this._identifierLabelSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this._isMaskedCheckBox = new System.Windows.Forms.CheckBox();
            this._isCaseSensitiveCheckBox = new System.Windows.Forms.CheckBox();
            this._questionWidthGroupBox = new System.Windows.Forms.GroupBox();
            this._questionWidthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._questionWidthLabel = new System.Windows.Forms.Label();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            _skipEditorView = new global::BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._settingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabControl.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._tabPageSettings.SuspendLayout();
            this._identifierLabelFormatGroupBox.SuspendLayout();
            this._identifierLabelGroupBox.SuspendLayout();
            this._identifierLabelsTableLayoutPanel.SuspendLayout();
            this._questionWidthGroupBox.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._settingsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _editIdentifierLabelButton
            // 
            this._editIdentifierLabelButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this._editIdentifierLabelButton.Location = new System.Drawing.Point(1734, 16);
            this._editIdentifierLabelButton.Name = "_editIdentifierLabelButton";
            this._editIdentifierLabelButton.Size = new System.Drawing.Size(33, 33);
            this._editIdentifierLabelButton.TabIndex = 2;
            this._editIdentifierLabelButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._toolTip.SetToolTip(this._editIdentifierLabelButton, "Edit the identifier label");
            this._editIdentifierLabelButton.Click += new System.EventHandler(this.EditIdentifierLabelButton_Click);
            // 
            // _identifierLabelFormatEditor
            // 
            this._identifierLabelFormatEditor.AutoSize = true;
            this._identifierLabelFormatEditor.Label = "Format";
            this._identifierLabelFormatEditor.Location = new System.Drawing.Point(134, 21);
            this._identifierLabelFormatEditor.Name = "_identifierLabelFormatEditor";
            this._identifierLabelFormatEditor.ShowLabel = false;
            this._identifierLabelFormatEditor.Size = new System.Drawing.Size(33, 33);
            this._identifierLabelFormatEditor.TabIndex = 1;
            this._toolTip.SetToolTip(this._identifierLabelFormatEditor, "Format");
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(3, 523);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 1;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 523);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 2;
            this._previewButton.Text = "&Preview...";
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 523);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "&Cancel";
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 523);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 3;
            this._okButton.Text = "&OK";
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _tabControl
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 6);
            this._tabControl.Controls.Add(this._questionTextTabPage);
            this._tabControl.Controls.Add(this._tabPageSettings);
            this._tabControl.Controls.Add(this._skipLogicTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(768, 514);
            this._tabControl.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_questionTextTabPage";
            this._questionTextTabPage.Size = new System.Drawing.Size(1788, 502);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 170);
            this._header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(1782, 161);
            this._header2FormattedTextEditorControl.TabIndex = 1;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 337);
            this._footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(1782, 162);
            this._footerFormattedTextEditorControl.TabIndex = 2;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(1782, 161);
            this._header1FormattedTextEditorControl.TabIndex = 0;
            // 
            // _tabPageSettings
            // 
            this._tabPageSettings.BackColor = System.Drawing.SystemColors.Control;
            this._tabPageSettings.Controls.Add(this._settingsTableLayoutPanel);
            this._tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this._tabPageSettings.Name = "_tabPageSettings";
            this._tabPageSettings.Size = new System.Drawing.Size(1788, 502);
            this._tabPageSettings.TabIndex = 4;
            this._tabPageSettings.Text = "Settings";
            // 
            // _identifierLabelFormatGroupBox
            // 
            this._identifierLabelFormatGroupBox.Controls.Add(this._identifierLabelFormatEditor);
            this._identifierLabelFormatGroupBox.Controls.Add(this._identifierLabelFormatLabel);
            this._identifierLabelFormatGroupBox.Controls.Add(this._identifierAlignmentComboBox);
            this._identifierLabelFormatGroupBox.Controls.Add(this._identifierFieldAlignmentLabel);
            this._identifierLabelFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._identifierLabelFormatGroupBox.Location = new System.Drawing.Point(3, 207);
            this._identifierLabelFormatGroupBox.Name = "_identifierLabelFormatGroupBox";
            this._identifierLabelFormatGroupBox.Size = new System.Drawing.Size(1782, 100);
            this._identifierLabelFormatGroupBox.TabIndex = 1;
            this._identifierLabelFormatGroupBox.TabStop = false;
            this._identifierLabelFormatGroupBox.Text = "Identifier Label Format (applies to all)";
            // 
            // _identifierLabelFormatLabel
            // 
            this._identifierLabelFormatLabel.Location = new System.Drawing.Point(58, 32);
            this._identifierLabelFormatLabel.Name = "_identifierLabelFormatLabel";
            this._identifierLabelFormatLabel.Size = new System.Drawing.Size(70, 13);
            this._identifierLabelFormatLabel.TabIndex = 0;
            this._identifierLabelFormatLabel.Text = "Format";
            this._identifierLabelFormatLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _identifierAlignmentComboBox
            // 
            this._identifierAlignmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._identifierAlignmentComboBox.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
            this._identifierAlignmentComboBox.Location = new System.Drawing.Point(135, 60);
            this._identifierAlignmentComboBox.Name = "_identifierAlignmentComboBox";
            this._identifierAlignmentComboBox.Size = new System.Drawing.Size(65, 21);
            this._identifierAlignmentComboBox.TabIndex = 3;
            // 
            // _identifierFieldAlignmentLabel
            // 
            this._identifierFieldAlignmentLabel.Location = new System.Drawing.Point(9, 64);
            this._identifierFieldAlignmentLabel.Name = "_identifierFieldAlignmentLabel";
            this._identifierFieldAlignmentLabel.Size = new System.Drawing.Size(120, 17);
            this._identifierFieldAlignmentLabel.TabIndex = 2;
            this._identifierFieldAlignmentLabel.Text = "Justify Identifier Fields ";
            this._identifierFieldAlignmentLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _identifierLabelGroupBox
            // 
            this._identifierLabelGroupBox.Controls.Add(this._identifierLabelsTableLayoutPanel);
            this._identifierLabelGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._identifierLabelGroupBox.Location = new System.Drawing.Point(3, 3);
            this._identifierLabelGroupBox.Name = "_identifierLabelGroupBox";
            this._identifierLabelGroupBox.Size = new System.Drawing.Size(1782, 198);
            this._identifierLabelGroupBox.TabIndex = 0;
            this._identifierLabelGroupBox.TabStop = false;
            this._identifierLabelGroupBox.Text = "Identifiers";
            // 
            // _identifierLabelsTableLayoutPanel
            // 
            this._identifierLabelsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._identifierLabelsTableLayoutPanel.ColumnCount = 3;
            this._identifierLabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this._identifierLabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._identifierLabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._identifiersLabel, 0, 0);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._editIdentifierLabelButton, 2, 1);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._identifiersListBox, 0, 1);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._selectedIdentifierLabel, 1, 0);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._identifierLabelSyntaxEditor, 1, 1);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._isMaskedCheckBox, 1, 2);
            this._identifierLabelsTableLayoutPanel.Controls.Add(this._isCaseSensitiveCheckBox, 1, 3);
            this._identifierLabelsTableLayoutPanel.Location = new System.Drawing.Point(6, 19);
            this._identifierLabelsTableLayoutPanel.Name = "_identifierLabelsTableLayoutPanel";
            this._identifierLabelsTableLayoutPanel.RowCount = 4;
            this._identifierLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._identifierLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._identifierLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._identifierLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._identifierLabelsTableLayoutPanel.Size = new System.Drawing.Size(1770, 173);
            this._identifierLabelsTableLayoutPanel.TabIndex = 0;
            // 
            // _identifiersLabel
            // 
            this._identifiersLabel.AutoSize = true;
            this._identifiersLabel.Location = new System.Drawing.Point(3, 0);
            this._identifiersLabel.Name = "_identifiersLabel";
            this._identifiersLabel.Size = new System.Drawing.Size(52, 13);
            this._identifiersLabel.TabIndex = 0;
            this._identifiersLabel.Text = "Identifiers";
            // 
            // _identifiersListBox
            // 
            this._identifiersListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._identifiersListBox.FormattingEnabled = true;
            this._identifiersListBox.IntegralHeight = false;
            this._identifiersListBox.Location = new System.Drawing.Point(3, 16);
            this._identifiersListBox.Name = "_identifiersListBox";
            this._identifierLabelsTableLayoutPanel.SetRowSpan(this._identifiersListBox, 3);
            this._identifiersListBox.Size = new System.Drawing.Size(194, 154);
            this._identifiersListBox.TabIndex = 0;
            this._identifiersListBox.SelectedIndexChanged += new System.EventHandler(this.IdentifiersListBox_SelectedIndexChanged);
            // 
            // _selectedIdentifierLabel
            // 
            this._selectedIdentifierLabel.AutoSize = true;
            this._selectedIdentifierLabel.Location = new System.Drawing.Point(203, 0);
            this._selectedIdentifierLabel.Name = "_selectedIdentifierLabel";
            this._selectedIdentifierLabel.Size = new System.Drawing.Size(65, 13);
            this._selectedIdentifierLabel.TabIndex = 2;
            this._selectedIdentifierLabel.Text = "Display Text";
            // 
            // _identifierLabelSyntaxEditor
            // 
            this._identifierLabelSyntaxEditor.BracketHighlightingInclusive = true;
            this._identifierLabelSyntaxEditor.BracketHighlightingVisible = true;
            this._identifierLabelSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this._identifierLabelSyntaxEditor.Document = document1;
            this._identifierLabelSyntaxEditor.HideSelection = true;
            this._identifierLabelSyntaxEditor.IndicatorMarginVisible = false;
            this._identifierLabelSyntaxEditor.Location = new System.Drawing.Point(203, 16);
            this._identifierLabelSyntaxEditor.Name = "_identifierLabelSyntaxEditor";
            this._identifierLabelSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            this._identifierLabelSyntaxEditor.SelectionMarginWidth = 5;
            this._identifierLabelSyntaxEditor.Size = new System.Drawing.Size(1525, 74);
            this._identifierLabelSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._identifierLabelSyntaxEditor.TabIndex = 1;
            this._identifierLabelSyntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
            // 
            // _isMaskedCheckBox
            // 
            this._isMaskedCheckBox.AutoSize = true;
            this._isMaskedCheckBox.Location = new System.Drawing.Point(203, 96);
            this._isMaskedCheckBox.Name = "_isMaskedCheckBox";
            this._isMaskedCheckBox.Size = new System.Drawing.Size(217, 17);
            this._isMaskedCheckBox.TabIndex = 3;
            this._isMaskedCheckBox.Text = "Is Masked (don\'t show typed characters)";
            this._isMaskedCheckBox.UseVisualStyleBackColor = true;
            // 
            // _isCaseSensitiveCheckBox
            // 
            this._isCaseSensitiveCheckBox.AutoSize = true;
            this._isCaseSensitiveCheckBox.Location = new System.Drawing.Point(203, 119);
            this._isCaseSensitiveCheckBox.Name = "_isCaseSensitiveCheckBox";
            this._isCaseSensitiveCheckBox.Size = new System.Drawing.Size(107, 17);
            this._isCaseSensitiveCheckBox.TabIndex = 4;
            this._isCaseSensitiveCheckBox.Text = "Is Case Sensitive";
            this._isCaseSensitiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // _questionWidthGroupBox
            // 
            this._questionWidthGroupBox.Controls.Add(this._questionWidthNumericTextBox);
            this._questionWidthGroupBox.Controls.Add(this._questionWidthLabel);
            this._questionWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionWidthGroupBox.Location = new System.Drawing.Point(3, 313);
            this._questionWidthGroupBox.Name = "_questionWidthGroupBox";
            this._questionWidthGroupBox.Size = new System.Drawing.Size(1782, 65);
            this._questionWidthGroupBox.TabIndex = 2;
            this._questionWidthGroupBox.TabStop = false;
            this._questionWidthGroupBox.Text = "Question Width";
            // 
            // _questionWidthNumericTextBox
            // 
            this._questionWidthNumericTextBox.Location = new System.Drawing.Point(136, 26);
            this._questionWidthNumericTextBox.MaxLength = 4;
            this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
            this._questionWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._questionWidthNumericTextBox.TabIndex = 1;
            this._questionWidthNumericTextBox.Text = "0";
            this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _questionWidthLabel
            // 
            this._questionWidthLabel.Location = new System.Drawing.Point(8, 28);
            this._questionWidthLabel.Name = "_questionWidthLabel";
            this._questionWidthLabel.Size = new System.Drawing.Size(121, 17);
            this._questionWidthLabel.TabIndex = 0;
            this._questionWidthLabel.Text = "Question Width (pixels)";
            this._questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipEditorView);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
            this._skipLogicTabPage.TabIndex = 5;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            this._skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipEditorView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._skipEditorView.Location = new System.Drawing.Point(0, 0);
            this._skipEditorView.Name = "_skipEditorView";
            this._skipEditorView.Size = new System.Drawing.Size(760, 488);
            this._skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 5;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 2, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 3, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _questionTextTableLayoutPanel
            // 
            this._questionTextTableLayoutPanel.ColumnCount = 1;
            this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditorControl, 0, 0);
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditorControl, 0, 2);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditorControl, 0, 1);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 3;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(1788, 502);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _settingsTableLayoutPanel
            // 
            this._settingsTableLayoutPanel.ColumnCount = 1;
            this._settingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.Controls.Add(this._identifierLabelGroupBox, 0, 0);
            this._settingsTableLayoutPanel.Controls.Add(this._questionWidthGroupBox, 0, 2);
            this._settingsTableLayoutPanel.Controls.Add(this._identifierLabelFormatGroupBox, 0, 1);
            this._settingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._settingsTableLayoutPanel.Name = "_settingsTableLayoutPanel";
            this._settingsTableLayoutPanel.RowCount = 4;
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._settingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._settingsTableLayoutPanel.Size = new System.Drawing.Size(1788, 502);
            this._settingsTableLayoutPanel.TabIndex = 0;
            // 
            // LoginQuestionSettingsForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LoginQuestionSettingsForm_HelpRequested);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "LoginQuestionSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Login Question - Login";
            this._tabControl.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._tabPageSettings.ResumeLayout(false);
            this._identifierLabelFormatGroupBox.ResumeLayout(false);
            this._identifierLabelFormatGroupBox.PerformLayout();
            this._identifierLabelGroupBox.ResumeLayout(false);
            this._identifierLabelsTableLayoutPanel.ResumeLayout(false);
            this._identifierLabelsTableLayoutPanel.PerformLayout();
            this._questionWidthGroupBox.ResumeLayout(false);
            this._questionWidthGroupBox.PerformLayout();
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._settingsTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
