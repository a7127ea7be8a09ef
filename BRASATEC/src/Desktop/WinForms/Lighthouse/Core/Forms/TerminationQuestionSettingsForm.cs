/*
 * Edits one TerminationQuestion. Initialize must run before the form is shown, since every handler
 * reads Question and _lighthouseProject; it copies the question's texts, termination, redirect and
 * width settings into the controls. Verify checks the chosen combination of settings and, on the
 * first failure, switches to the Settings tab and shows a message. Save writes the control values
 * back onto the same Question object, and OK and Preview both run Verify and then Save. Rename,
 * Advanced and the text editors' callbacks also change Question directly, and Cancel reverts none
 * of these changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class TerminationQuestionSettingsForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Position of the Settings page in _tabControl, the second page added by the designer;
        /// Verify selects it so the user sees the setting that failed.
        /// </summary>
        private const int SettingsTabIndex = 1;
        /// <summary>
        /// Matches the designer text of lblLinkUrlNote; Initialize swaps "myID" for the project's
        /// first respondent identifier, so an identifier named "pid" gives "[%pid%]" in the
        /// example.
        /// </summary>
        private const string UrlVariableHelpText = "Add variables to the URL by using script tags: https://example.com?theirID=[%myID%]. Press F1 for more information.";

        /// <summary>
        /// Set by Initialize and used by the text editors, Rename, Advanced and Preview.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        public TerminationQuestionSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes this form.
        /// </summary>
        /// <param name="terminatingQuestion">The terminating question.</param>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        public void Initialize(TerminationQuestion terminatingQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            Question = terminatingQuestion;
            Text = "Terminate - " + Question.Name;

            txtLinkUrl.Initialize(lighthouseProject, false, false, false, false, false);
            // With no respondent identifiers, the note keeps its designer text showing "myID".
            if (lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any())
            {
                lblLinkUrlNote.Text = UrlVariableHelpText.Replace("myID", lighthouseProject.SurveyAccessManager.RespondentIdentifiers.First().Name);
            }

            // Each editor gets the current text and a callback that writes edits straight into the
            // question's text object, so those edits reach Question before Save runs.
            _header1Text.Initialize(Question.Header1Text, lighthouseProject, this, newValue => Question.Header1Text.Text = newValue);
            _header2Text.Initialize(Question.Header2Text, lighthouseProject, this, newValue => Question.Header2Text.Text = newValue);
            _bodyText.Initialize(Question.QuestionText, lighthouseProject, this, newValue => Question.QuestionText.Text = newValue);
            _footerText.Initialize(Question.FooterText, lighthouseProject, this, newValue => Question.FooterText.Text = newValue);

            // Setting Checked raises TerminateRespondent_CheckedChanged when the value changes,
            // which enables or disables the termination controls to match.
            chkTerminate.Checked = Question.Terminate;
            // Any status other than TERM_COMPLETE shows as "Disqualified" at index 1, and Save
            // turns index 1 into TERM_INCOMPLETE.
            if (Question.TerminationStatus == RespondentTerminationStatus.TERM_COMPLETE)
            {
                cboTerminationStatus.SelectedIndex = 0;
            }
            else
            {
                cboTerminationStatus.SelectedIndex = 1;
            }
            // A negative code means none. It is shown as an empty box, and Save turns an empty box
            // back into -1.
            if (Question.DispositionCode >= 0)
            {
                txtDispositionCode.Value = Question.DispositionCode;
            }
            else
            {
                txtDispositionCode.Text = "";
            }

            // Redirect settings
            _redirectTypeComboBox.SelectedIndex = Question.RedirectMethod switch
            {
                TerminationRedirectMethod.DoNotRedirect => 0,
                TerminationRedirectMethod.Immediately => 1,
                TerminationRedirectMethod.AfterClick => 2,
                TerminationRedirectMethod.AfterDelay => 3,
                _ => throw new ArgumentOutOfRangeException(nameof(terminatingQuestion))
            };
            // Assigning SelectedIndex above raises RedirectTypeComboBox_SelectedIndexChanged, so
            // the button text, delay and URL controls are shown or enabled for the stored method
            // before their values are filled in.
            _redirectButtonTextBox.Text = Question.RedirectButtonText;
            // NumericUpDown throws if the stored delay is outside 1 to 60, so the stored value is
            // kept within the control's limits.
            _redirectDelayUpDown.Value = Math.Min(Math.Max(Question.RedirectDelay, _redirectDelayUpDown.Minimum), _redirectDelayUpDown.Maximum);
            txtLinkUrl.Text = Question.RedirectUrl;

            // The width is kept as text and passed through unchanged in both directions.
            ctlQuestWidth.Text = Question.QuestWidth;
        }

        /// <summary>
        /// Gets the termination question the Data.
        /// </summary>
        public TerminationQuestion Question { get; private set; }

        /// <summary>
        /// Verifies the data entered by users.
        /// </summary>
        /// <returns>True if data is valid; false otherwise.</returns>
        public bool Verify()
        {
            // You must keep termination, redirect or both enabled.
            if (!chkTerminate.Checked && _redirectTypeComboBox.SelectedIndex == 0)
            {
                // Index 0 of the redirect combo is "Do not redirect", so this rejects a question
                // that neither terminates nor redirects.
                _tabControl.SelectedIndex = SettingsTabIndex;
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please indicate whether this question should terminate respondents, redirect them, or both.", "Lighthouse Studio");
                return false;
            }

            // If the button is displayed, there should be text in it.
            if (_redirectTypeComboBox.SelectedIndex == 2 &&
                string.IsNullOrWhiteSpace(_redirectButtonTextBox.Text))
            {
                _tabControl.SelectedIndex = SettingsTabIndex;
                LighthouseApplicationSingleton.Instance.DialogService.Present("The redirect button text is empty.", "Lighthouse Studio");
                return false;
            }
            // Timer redirect needs a delay in seconds. This mimics the min/max settings.
            if (_redirectTypeComboBox.SelectedIndex == 3 &&
                !Convert.ToInt32(_redirectDelayUpDown.Value).IsBetween(1, 60))
            {
                _tabControl.SelectedIndex = SettingsTabIndex;
                LighthouseApplicationSingleton.Instance.DialogService.Present("The redirect delay must be a number between 1 and 60 seconds.", "Lighthouse Studio");
                return false;
            }

            // Reached only when none of the three checks found a problem.
            return true;
        }

        /// <summary>
        /// Saves the current values to the Data object.
        /// </summary>
        public void Save()
        {
            // The editors' FormattedText replaces the question's text objects, including any that
            // the Initialize callbacks already changed.
            Question.Header1Text = _header1Text.FormattedText;
            Question.Header2Text = _header2Text.FormattedText;
            Question.QuestionText = _bodyText.FormattedText;
            Question.FooterText = _footerText.FormattedText;

            var newTerminate = chkTerminate.Checked;
            Question.Terminate = newTerminate;
            if (cboTerminationStatus.SelectedIndex == 0)
            {
                Question.TerminationStatus = RespondentTerminationStatus.TERM_COMPLETE;
            }
            else
            {
                Question.TerminationStatus = RespondentTerminationStatus.TERM_INCOMPLETE;
            }

            // An empty box stores -1 (no code); otherwise the numeric value is cast to int.
            if (txtDispositionCode.Text != "")
            {
                Question.DispositionCode = (int)txtDispositionCode.Value;
            }
            else
            {
                Question.DispositionCode = -1;
            }

            // The index order must match the combo items in the designer and the mapping in
            // Initialize. An index of -1 throws here because Verify does not check for it.
            Question.RedirectMethod = _redirectTypeComboBox.SelectedIndex switch
            {
                0 => TerminationRedirectMethod.DoNotRedirect,
                1 => TerminationRedirectMethod.Immediately,
                2 => TerminationRedirectMethod.AfterClick,
                3 => TerminationRedirectMethod.AfterDelay,
                _ => throw new InvalidOperationException("No redirect type is selected.")
            };
            // Button text, delay and URL are saved whatever the redirect method, so values for a
            // method that is not selected are kept.
            Question.RedirectButtonText = _redirectButtonTextBox.Text;
            Question.RedirectDelay = Convert.ToInt32(_redirectDelayUpDown.Value);
            Question.RedirectUrl = txtLinkUrl.Text;

            Question.QuestWidth = ctlQuestWidth.Text;
        }

        /// <summary>
        /// Shows a preview of the question.
        /// </summary>
        public void ShowPreview()
        {
            // The preview runs on a clone of the project holding only a clone of this question, so
            // it appears at index 0 and the real question list is untouched. Cancellation and
            // IgnoredException end the preview quietly; any other exception passes to the caller.
            try
            {
                var tempProject = _lighthouseProject.GetCloneWithEmptyQuestionList();
                tempProject.QuestionManager.Add(Question.Clone());
                tempProject.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
        }

        private void TerminationQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help topic for terminate questions (F1), and marking the event handled
            // stops further help processing.
            HelpProvider.ShowHelpTopic("terminate-questions");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The termination status and disposition code apply only when the respondent is
        /// terminated, so they follow the checkbox.
        /// </summary>
        private void TerminateRespondent_CheckedChanged(object sender, EventArgs e)
        {
            lblTerminationStatus.Enabled = chkTerminate.Checked;
            cboTerminationStatus.Enabled = chkTerminate.Checked;
            lblDispositionCode.Enabled = chkTerminate.Checked;
            txtDispositionCode.Enabled = chkTerminate.Checked;
            lblDispositionCodeOptional.Enabled = chkTerminate.Checked;
        }

        /// <summary>
        /// Index 2 (after button click) shows the button text, index 3 (after timed delay) shows
        /// the delay, and any redirect (1 to 3) enables the URL section.
        /// </summary>
        private void RedirectTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _buttonTextLabel.Visible = _redirectTypeComboBox.SelectedIndex == 2;
            _redirectButtonTextBox.Visible = _redirectTypeComboBox.SelectedIndex == 2;
            _redirectDelayLabel.Visible = _redirectTypeComboBox.SelectedIndex == 3;
            _redirectDelayUpDown.Visible = _redirectTypeComboBox.SelectedIndex == 3;

            _redirectUrlPanel.Enabled = _redirectTypeComboBox.SelectedIndex > 0;
            lblLinkUrl.Enabled = _redirectTypeComboBox.SelectedIndex > 0;
            txtLinkUrl.Enabled = _redirectTypeComboBox.SelectedIndex > 0;
            lblLinkUrlNote.Enabled = _redirectTypeComboBox.SelectedIndex > 0;
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            // The title is rebuilt afterwards so it shows the new name.
            Question.RenameQuestion(_lighthouseProject);
            Text = "Terminate - " + Question.Name;
        }

        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var form = new AdvancedQuestionnaireSettingsForm();
            form.Initialize(_lighthouseProject, false, true, false, "", Question.HtmlHead, false, JavaScriptVerificationCallOrder.AFTER, "");
            // Show returns a nullable result; only an explicit true copies the edited HTML head
            // back onto Question.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                Question.HtmlHead = form.HtmlHead;
            }
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // Any failure in Verify, Save or ShowPreview is reported to the user as a preview
            // error instead of escaping the click handler.
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                // Setting DialogResult before Close lets the caller see OK after the form closes.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes it; Question keeps any changes already
            // written to it.
            DialogResult = DialogResult.Cancel;
        }
    }
}
