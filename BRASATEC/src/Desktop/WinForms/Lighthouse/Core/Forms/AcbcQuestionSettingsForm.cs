/*
 * Provides the dialog for editing the settings that all questions of one ACBC question type share
 * within an exercise: three formatted text blocks, a view chosen by question type, and the
 * exercise-wide settings. After construction, Initialize must run before the form is shown. It
 * picks the shared settings object and view, wires the editors and runs the tab handler once. OK
 * and Preview both use Verify and then Save, which write the editors, the type view and the
 * exercise view into the shared settings objects. Preview then shows a cloned project holding one
 * cloned question of this type. The help topic for F1 is kept in one field, which tab changes and
 * the exercise view update.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public class AcbcQuestionSettingsForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Dispose releases this only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Exercise being edited. Its name builds the title and the question prefix that
        /// ShowPreview searches for.
        /// </summary>
        private AcbcExercise _exercise;

        /// <summary>
        /// Only QuestionType is read from this. It selects the settings object and view, and builds
        /// the title and the preview prefix.
        /// </summary>
        private AcbcQuestion _question;

        /// <summary>
        /// Settings object taken from _exercise for this question type. Editor callbacks, the
        /// advanced dialog and Save all change it in place.
        /// </summary>
        private IAcbcQuestionSettings _questionSettings;

        /// <summary>
        /// Full project. Preview runs on a clone of it, and rename runs against it directly.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Type-specific view, created in Initialize and added to the question settings tab. Its
        /// static type is UserControl, so each use tests for IAcbcQuestionSettingsView first.
        /// </summary>
        private UserControl _questionSettingsUserControl;
        /// <summary>
        /// Topic id that the HelpRequested handler passes to HelpProvider.
        /// </summary>
        private string _helpContextId;
        /// <summary>
        /// The controls from here on are created and laid out in InitializeComponent. The settings
        /// view is the only child added later.
        /// </summary>
        private Label _skipLogicLabel;
        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;
        private Button _previewButton;
        private Button _okButton;
        private Button _cancelButton;
        private Button _renameButton;
        private Button _advancedButton;
        private AcbcExerciseSettingsView _exerciseSettingsView;
        private TabPage _questionTextTabPage;
        private TabPage _questionSettingsTabPage;
        private TabPage _exerciseSettingsTabPage;
        private TabPage _skipLogicTabPage;
        private TabControl _tabControl;
        private Label _noteLabel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TableLayoutPanel _mainTableLayoutPanel;

        //******************************************************************
        public AcbcQuestionSettingsForm()
        {
            // Creates every designer control and wires the event handlers. Initialize depends on
            // all of them.
            InitializeComponent();

            // This matches the Question Text tab, which is selected first.
            _helpContextId = "acbc-question-text";
        }

        //******************************************************************
        public void Initialize(AcbcExercise exercise, AcbcQuestion question,
            ILighthouseProject lighthouseProject)
        {
            // These are stored before the switches because the switches and all later steps read
            // the fields.
            _exercise = exercise;
            _question = question;
            _lighthouseProject = lighthouseProject;

            // Both switches must list the same question types. A type handled in one switch but
            // not the other fails here or below with NotSupportedException.
            switch (question.QuestionType)
            {
                case QuestionType.AcbcByo: _questionSettings = _exercise.ByoSettings; break;
                case QuestionType.AcbcScreening: _questionSettings = _exercise.ScreenerSettings; break;
                case QuestionType.AcbcMustHave: _questionSettings = _exercise.MustHaveSettings; break;
                case QuestionType.AcbcUnacceptable: _questionSettings = _exercise.UnacceptableSettings; break;
                // Choice questions use the tournament settings, and the second switch pairs them
                // with the tournament view.
                case QuestionType.AcbcChoice: _questionSettings = _exercise.TournamentSettings; break;
                case QuestionType.AcbcCalibration: _questionSettings = _exercise.CalibrationSettings; break;
                // An unknown type throws before any view is created or any field besides the three
                // above is set.
                default: throw new NotSupportedException();
            }

            switch (question.QuestionType)
            {
                case QuestionType.AcbcByo: _questionSettingsUserControl = new AcbcByoSettingsView(); break;
                case QuestionType.AcbcScreening: _questionSettingsUserControl = new AcbcScreenerSettingsView(); break;
                case QuestionType.AcbcMustHave: _questionSettingsUserControl = new AcbcMustHaveSettingsView(); break;
                case QuestionType.AcbcUnacceptable: _questionSettingsUserControl = new AcbcUnacceptableSettingsView(); break;
                case QuestionType.AcbcChoice: _questionSettingsUserControl = new AcbcTournamentSettingsView(); break;
                case QuestionType.AcbcCalibration: _questionSettingsUserControl = new AcbcCalibrationSettingsView(); break;
                default: throw new NotSupportedException();
            }
            // Dock Fill makes the view take the whole question settings page.
            _questionSettingsUserControl.Location = new System.Drawing.Point(5, 3);
            _questionSettingsUserControl.Name = "ctlQuestionSettings";
            _questionSettingsUserControl.TabIndex = 5;
            _questionSettingsUserControl.Dock = DockStyle.Fill;
            // The settings view is used only through IAcbcQuestionSettingsView. A view that lacks
            // it is shown but never verified, saved or asked for a help id.
            if (_questionSettingsUserControl is IAcbcQuestionSettingsView view) view.Initialize(_lighthouseProject, _questionSettings, _exercise);
            // Adding the view to the page makes it a child control, so it is disposed together
            // with the form.
            _questionSettingsTabPage.Controls.Add(_questionSettingsUserControl);

            // For an exercise named "cars", the title reads "<type description> - cars".
            // RenameButton_Click rebuilds the title in the same format.
            Text = _question.QuestionType.ToDescription() + " - " + _exercise.Name;
            // BYO questions show no shared-format note.
            _noteLabel.Text = _question.QuestionType != QuestionType.AcbcByo ? "Note:  All " + _question.QuestionType.ToDescription() + " questions in this exercise use this format." : "";

            // While the exercise settings tab is open, F1 follows the help id its inner view
            // reports, not the one read when the tab was selected.
            _exerciseSettingsView.HelpChanged += (o, e) => _helpContextId = e.HelpId;

            // Each editor writes changes straight back into the settings text through its
            // callback. Save later also assigns the editors' FormattedText objects, so Cancel does
            // not undo what the callbacks already wrote.
            _header1FormattedTextEditorControl.Initialize(_questionSettings.Header1Text, _lighthouseProject, this,
                newValue => _questionSettings.Header1Text.Text = newValue);
            // The second header and the footer follow the same pattern as Header 1, each with its
            // own settings property.
            _header2FormattedTextEditorControl.Initialize(_questionSettings.Header2Text, _lighthouseProject, this,
                newValue => _questionSettings.Header2Text.Text = newValue);
            _footerFormattedTextEditorControl.Initialize(_questionSettings.FooterText, _lighthouseProject, this,
                newValue => _questionSettings.FooterText.Text = newValue);

            // The exercise view reads from _exercise here, and its own Save writes back later.
            _exerciseSettingsView.Initialize(_exercise, _lighthouseProject, -1);

            // SelectedIndexChanged does not fire for the tab shown first, so it is called by hand
            // here. This sets the help id and, for must-have questions, loads the attribute list.
            // It has to run last, after every view is initialized.
            TabControl_SelectedIndexChanged(_tabControl, EventArgs.Empty);
        }

        //******************************************************************
        public bool Verify()
        {
            // Checks stop at the first failure, with question settings checked before exercise
            // settings. The failing tab is selected and the reported control gets focus before the
            // message is shown.
            if (_questionSettingsUserControl is IAcbcQuestionSettingsView settingsView &&
                !settingsView.Verify(out var c, out var s))
            {
                // The page is selected first because a control on a hidden tab page cannot take
                // focus.
                _tabControl.SelectedTab = _questionSettingsTabPage;
                c.Focus();
                // The message shows while the failing tab is already visible behind it.
                LighthouseApplicationSingleton.Instance.DialogService.Present(s);
                return false;
            }

            // Here no message is shown by this form, so any message must come from the exercise
            // settings view.
            if (!_exerciseSettingsView.Verify())
            {
                _tabControl.SelectedTab = _exerciseSettingsTabPage;
                // The whole exercise view gets focus, because this call reports no specific
                // control.
                _exerciseSettingsView.Focus();
                return false;
            }

            // Reached only when both views accept their input.
            return true;
        }

        //******************************************************************
        public void Save()
        {
            // Replaces the settings' text objects with the editors' current objects.
            _questionSettings.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            _questionSettings.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            _questionSettings.FooterText = _footerFormattedTextEditorControl.FormattedText;
            // The type view writes its fields into the same settings object the editors just
            // updated.
            if (_questionSettingsUserControl is IAcbcQuestionSettingsView settingsView)
                settingsView.SaveToQuestionTemplate(_questionSettings);
            // Exercise settings are saved last. Save itself checks nothing, so callers decide
            // whether Verify runs first.
            _exerciseSettingsView.Save();
        }

        //******************************************************************
        public void ShowPreview()
        {
            // Only cancellation and IgnoredException are caught here. Any other exception reaches
            // the caller, and PreviewButton_Click reports it.
            try
            {
                // The preview runs on this clone, so adding a question below leaves the real
                // project's question list unchanged.
                var lighthouseProject = _lighthouseProject.GetCloneWithOnlyExercise(_exercise, true);
                // Finds the first question in the full project whose name starts with this type's
                // prefix for the exercise. All questions of a type share one template, so any one
                // of them can show it.
                var index = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(_question.QuestionType.GetQuestionPrefix(_exercise.Name));

                // A negative index means the exercise has no question of this type yet, so there
                // is nothing to preview.
                if (index < 0)
                {
                    // The message points the user to where questions of this type can be added.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The " +
                        _question.QuestionType.ToDescription() + " template cannot be " +
                        "previewed when there are no questions of this " +
                        "type included in the exercise. You may add " +
                        "questions by clicking on the \"Exercise Settings\" tab, then clicking on the " + 
                        "\"Design\" tab.");
                    // Leaves without showing a preview or changing either project.
                    return;
                }

                // A clone is added so that the preview project never shares a question object with
                // the real project.
                lighthouseProject.QuestionManager.Add(_lighthouseProject.QuestionManager[index].Clone());

                // Shows the question at position 0 of the clone's question list.
                lighthouseProject.ShowPreview(PreviewType.Question, 0);
            }

            catch (OperationCanceledException)
            { }

            catch (IgnoredException)
            { }
        }

        //******************************************************************
        private void AcbcQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help is shown only while this form is the active one, so F1 in a child dialog opened
            // from here is left to that dialog.
            if (ActiveForm == this)
            {
                // HelpProvider here is the WPF application's helper, aliased in the usings, not
                // the WinForms component.
                HelpProvider.ShowHelpTopic(_helpContextId);
                // Marking the event handled stops F1 from being passed on to parent controls.
                hlpevent.Handled = true;
            }
        }

        //******************************************************************
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The tabs are checked one by one. Any page not listed here throws.
            if (_tabControl.SelectedTab == _questionTextTabPage)
            {
                _helpContextId = "acbc-question-text";
            }
            else if (_tabControl.SelectedTab == _questionSettingsTabPage)
            {
                // A view without the interface leaves the previous help id in place.
                if (_questionSettingsUserControl is IAcbcQuestionSettingsView settingsView)
                    _helpContextId = settingsView.HelpId;
                if (_questionSettingsUserControl is AcbcMustHaveSettingsView mustHaveSettingsView)
                {
                    // Save before reloading so the must-have view sees edits made on the other
                    // tabs, including exercise settings written by _exerciseSettingsView.Save.
                    // This Save runs without Verify, so unchecked values reach the settings
                    // objects each time this tab is opened.
                    Save();
                    // Rebuilds the must-have view's attribute list from the exercise's current
                    // attribute manager.
                    mustHaveSettingsView.LoadFromAttributeManager(_exercise.AttributeListManager);
                }
            }
            else if (_tabControl.SelectedTab == _exerciseSettingsTabPage)
            {
                // The id is read once, when the tab is selected. After that, HelpChanged keeps it
                // current.
                _helpContextId = _exerciseSettingsView.HelpContextId;
            }
            else if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                // The skip logic tab has only fixed text, so it uses a fixed topic.
                _helpContextId = "no-skips-permitted";
            }
            else throw new NotSupportedException("unknown tab");
        }

        //******************************************************************
        private void RenameButton_Click(object sender, EventArgs e)
        {
            // Renaming goes through a temporary question built from the exercise name and this
            // type, not through _question. The title is then rebuilt from the exercise name.
            new AcbcQuestion { Name = _exercise.Name, QuestionType = _question.QuestionType }.RenameQuestion(_lighthouseProject);

            // The exercise name is read again because the rename may have changed it.
            Text = _question.QuestionType.ToDescription() + " - " + _exercise.Name;
        }

        //******************************************************************
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            // A new dialog is created on each click, so it never carries state over from an
            // earlier click.
            var form = new AdvancedQuestionnaireSettingsForm();

            // Only the error text is passed in and read back. The other arguments are fixed for
            // this question kind.
            form.Initialize(_lighthouseProject, true, false, false, _questionSettings.ErrorText, "", false, JavaScriptVerificationCallOrder.AFTER, "");

            // Show returns a nullable result, so both false and null keep the old error text.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form) == true)
            {
                // The new error text goes straight into the shared settings now, not in Save.
                _questionSettings.ErrorText = form.ErrorText;
            }
        }

        //******************************************************************
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Preview uses the saved settings, so it runs only after a successful Verify and
                // Save. Any exception thrown by these steps is reported in the message below.
                // Cancellation inside ShowPreview is swallowed there and shows nothing.
                if (Verify())
                {
                    Save();

                    ShowPreview();
                }
            }

            catch (Exception ex)
            {
                // Shows the exception text under the given caption with an error icon. The dialog
                // stays open.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error " +
                    "occurred: " + ex.Message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
            }
        }

        //******************************************************************
        private void OkButton_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only after the input passes Verify. On failure it stays
            // open on the tab that failed.
            if (Verify())
            {
                // Runs only after both checks pass, so saved values have been verified.
                Save();

                // DialogResult is set before Close so a modal caller reads OK.
                DialogResult = DialogResult.OK;

                Close();
            }
        }

        //******************************************************************
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so a modal caller reads Cancel.
            // Editor text already written through the callbacks stays in the settings.
            Close();
        }

        //******************************************************************
		protected override void Dispose(bool disposing)
		{
			// Releases the component container only when called from Dispose() and a container
			// exists.
			if ((disposing) && (components != null))
				components.Dispose();

			// The base Form disposes the child controls, including the settings view added in
			// Initialize.
			base.Dispose(disposing);
		}

		//******************************************************************
		private void InitializeComponent()
        {
            this._previewButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._renameButton = new System.Windows.Forms.Button();
            this._advancedButton = new System.Windows.Forms.Button();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._header1FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._header2FormattedTextEditorControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._questionSettingsTabPage = new System.Windows.Forms.TabPage();
            this._exerciseSettingsTabPage = new System.Windows.Forms.TabPage();
            this._exerciseSettingsView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcbcExerciseSettingsView();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._skipLogicLabel = new System.Windows.Forms.Label();
            this._noteLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabControl.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._exerciseSettingsTabPage.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 523);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 4;
            this._previewButton.Text = "&Preview...";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 523);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 5;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 523);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 6;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(3, 523);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(89, 25);
            this._renameButton.TabIndex = 1;
            this._renameButton.Text = "&Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(98, 523);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 2;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.UseVisualStyleBackColor = true;
            this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // _tabControl
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 6);
            this._tabControl.Controls.Add(this._questionTextTabPage);
            this._tabControl.Controls.Add(this._questionSettingsTabPage);
            this._tabControl.Controls.Add(this._exerciseSettingsTabPage);
            this._tabControl.Controls.Add(this._skipLogicTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(768, 514);
            this._tabControl.TabIndex = 0;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_tabSettings_Tab1";
            this._questionTextTabPage.Size = new System.Drawing.Size(760, 488);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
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
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._questionTextTableLayoutPanel.TabIndex = 6;
            // 
            // _header1FormattedTextEditorControl
            // 
            this._header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditorControl.Label = "Header 1";
            this._header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditorControl.Name = "ctlHeader1";
            this._header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            this._header1FormattedTextEditorControl.TabIndex = 3;
            // 
            // _footerFormattedTextEditorControl
            // 
            this._footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditorControl.Label = "Footer";
            this._footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 327);
            this._footerFormattedTextEditorControl.Name = "ctlFooter";
            this._footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 158);
            this._footerFormattedTextEditorControl.TabIndex = 5;
            // 
            // _header2FormattedTextEditorControl
            // 
            this._header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditorControl.Label = "Header 2";
            this._header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 165);
            this._header2FormattedTextEditorControl.Name = "ctlHeader2";
            this._header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 156);
            this._header2FormattedTextEditorControl.TabIndex = 4;
            // 
            // _questionSettingsTabPage
            // 
            this._questionSettingsTabPage.AutoScroll = true;
            this._questionSettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionSettingsTabPage.Name = "_tabSettings_Tab2";
            this._questionSettingsTabPage.Size = new System.Drawing.Size(760, 488);
            this._questionSettingsTabPage.TabIndex = 1;
            this._questionSettingsTabPage.Text = "Question Settings";
            // 
            // _exerciseSettingsTabPage
            // 
            this._exerciseSettingsTabPage.Controls.Add(this._exerciseSettingsView);
            this._exerciseSettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._exerciseSettingsTabPage.Name = "_tabSettings_Tab3";
            this._exerciseSettingsTabPage.Size = new System.Drawing.Size(760, 488);
            this._exerciseSettingsTabPage.TabIndex = 2;
            this._exerciseSettingsTabPage.Text = "Exercise Settings";
            // 
            // _exerciseSettingsView
            // 
            this._exerciseSettingsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._exerciseSettingsView.Location = new System.Drawing.Point(0, 0);
            this._exerciseSettingsView.Name = "_exerciseSettingsView";
            this._exerciseSettingsView.Size = new System.Drawing.Size(760, 488);
            this._exerciseSettingsView.TabIndex = 0;
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipLogicLabel);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_tabSettings_Tab4";
            this._skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
            this._skipLogicTabPage.TabIndex = 3;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipLogicLabel
            // 
            this._skipLogicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipLogicLabel.Location = new System.Drawing.Point(0, 0);
            this._skipLogicLabel.Name = "_skipLogicLabel";
            this._skipLogicLabel.Padding = new System.Windows.Forms.Padding(10);
            this._skipLogicLabel.Size = new System.Drawing.Size(760, 488);
            this._skipLogicLabel.TabIndex = 0;
            this._skipLogicLabel.Text = "Conjoint questions cannot be skipped from or skipped to directly.  However, you may create an empty Text question next to a conjoint question and skip using the Text question.";
            // 
            // _noteLabel
            // 
            this._noteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._noteLabel.Location = new System.Drawing.Point(193, 520);
            this._noteLabel.Name = "_noteLabel";
            this._noteLabel.Size = new System.Drawing.Size(279, 31);
            this._noteLabel.TabIndex = 3;
            this._noteLabel.Text = "Note:  All ACBC questions in this exercise use this format.";
            this._noteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 6;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
            this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._noteLabel, 2, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // AcbcQuestionSettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "AcbcQuestionSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ACBC Question";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcbcQuestionSettingsForm_HelpRequested);
            this._tabControl.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._exerciseSettingsTabPage.ResumeLayout(false);
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
