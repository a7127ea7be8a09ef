/*
 * Edits one TextQuestion in a dialog with three tabs: question text, settings and skip logic.
 * Initialize stores the services and the question and must run before the form is shown, because
 * the Load handler reads Question to fill the four formatted text editors and the width box. OK
 * and Preview both run Verify and then Save, which copies the editor values back onto the
 * Question. Preview then shows a temporary study clone containing a copy of the question. Changing
 * tabs only toggles panel visibility and the help topic id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class TextForm : Form, IPreviewableForm
    {
        public TextForm()
        {
            //This call is required by the Windows Form Designer
            InitializeComponent();
        }

        /// <summary>
        /// These indexes must match the order in which the three tab pages are added to tabSettings
        /// in InitializeComponent.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lSettingsTab = 1;
        private const int m_lSkipLogicTab = 2;
        /// <summary>
        /// Used as the help topic for both the question text tab and the settings tab.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPTEXT";

        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        private DataManager _dataManager;
        private IEventManager _eventManager;
        private IPreviewManager _previewManager;

        /// <summary>
        /// Besides storing the services, this hands QueryVerify to the skip logic control as a
        /// callback, so that control can validate and save this form.
        /// </summary>
        public void Initialize(
            IDialogService dialogService,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
            DataManager dataManager, 
            IEventManager eventManager,
            IPreviewManager previewManager,
            IList<string> questionNames,
            IList<BRASATEC.ZaldeVia.Modules.EQuestionType.Enum> questionTypes,
            TextQuestion textQuestion)
        {
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;
            _previewManager = previewManager;
            Question = textQuestion;

            // Question must already be assigned here, because its Name and Skips are read.
            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);

            // Only index 1 of fraQuestWidth is filled; index 0 stays null.
            InitializefraQuestWidth();
        }

        public TextQuestion Question { get; private set; }

        public string HelpContextId { get; set; }


        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the question's current HTML head and JavaScript settings.
            var dlg = new AdvancedQuestionnaireSettingsForm();
            dlg.Initialize(_dataManager.LighthouseProject, false, true, true, "", Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);

            var dialogResult = _dialogService.Show(dlg, true);
            // Only a result of true copies the values back; false or null leaves the question
            // unchanged.
            if (dialogResult == true)
            {
                Question.HtmlHead = dlg.HtmlHead;
                Question.CallJavaScript = dlg.CallJavaScript;
                Question.JavaScriptCallOrder = dlg.JavaScriptCallOrder;
                Question.JavaScript = dlg.JavaScript;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is not set here; the designer gives this button DialogResult.Cancel.
            Close();
        }


        private void cmdOK_Click(object sender, EventArgs e)
        {
            // On a failed Verify the form stays open and DialogResult is untouched.
            if (!Verify())
                return;
            Save();
            DialogResult = DialogResult.OK;
            Close();
        }


        private void cmdPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Verify())
                    return;
                // Save writes into Question before the preview, so those edits stay on the
                // question even if the dialog is later cancelled.
                Save();
                ShowPreview();
            }
            catch (Exception ex)
            {
                // Any exception from Verify, Save or ShowPreview is shown as a warning, and the
                // form stays open.
                _dialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }


        private async void cmdRename_Click(object sender, EventArgs e)
        {
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);

            // Update the dialog's title to include the new name.
            Text = "Text - " + Question.Name;

            // Update the skip logic control.
            ctrlSkipLogic.RenameQuestion(Question.Name);
        }

        private void frmTEXTForm_Load(object sender, EventArgs e)
        {
            // The designer sets SelectedIndex before it wires SelectedIndexChanged, so the handler
            // is called directly below to apply the first tab's visibility and help id.
            Text = "Text - " + Question.Name;
            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor gets a callback that writes a new string into the matching text object's
            // Text property on the question.
            ctlHeader1Text.Initialize(Question.Header1Text, _dialogService, this, (string newValue) => { Question.Header1Text.Text = newValue; });
            ctlHeader2Text.Initialize(Question.Header2Text, _dialogService, this, (string newValue) => { Question.Header2Text.Text = newValue; });
            ctlBodyText.Initialize(Question.QuestionText, _dialogService, this, (string newValue) => { Question.QuestionText.Text = newValue; });
            ctlFooterText.Initialize(Question.FooterText, _dialogService, this, (string newValue) => { Question.FooterText.Text = newValue; });
            // QuestWidth is kept as a string; the box accepts at most 4 characters.
            ctlQuestWidth.Text = Question.QuestWidth;

            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
        }


        /// <summary>
        /// Display the correct controls based on what tab is selected.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            int lTab = tabSettings.SelectedIndex;

            // An index outside 0 to 2 matches no case and leaves visibility and HelpContextId as
            // they were.
            switch (lTab)
            {
                case m_lQuestionTextTab:

                    picSettings.Visible = false;
                    ctrlSkipLogic.Visible = false;

                    HelpContextId = m_strQuestionTextTabHelpId;

                    break;

                case m_lSettingsTab:

                    picSettings.Visible = true;
                    ctrlSkipLogic.Visible = false;

                    HelpContextId = m_strQuestionTextTabHelpId;

                    break;

                case m_lSkipLogicTab:

                    picSettings.Visible = false;
                    ctrlSkipLogic.Visible = true;

                    HelpContextId = "HID_WEB_SKIPS";

                    break;
            }
        }

        private void frmTEXTForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from being passed on after the topic is shown.
            hlpevent.Handled = true; // This fixes the default browser help from firing!
        }

        public void ShowPreview()
        {
            Study oTempStudy;
            try
            {
                // The async clone is awaited synchronously, blocking the UI thread. A cancellation
                // or IgnoredException ends the preview silently.
                oTempStudy = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (IgnoredException)
            {
                return;
            }

            // A clone of Question is added, so the temporary study does not hold the instance this
            // form is editing.
            oTempStudy.QuestionManager.Add(Question.Clone());
            _previewManager.PreviewStudy(oTempStudy, _dataManager, PreviewType.Question, _symbolTable, _configuration);
        }

        /// <summary>
        /// Called by the skip logic control. It returns false without saving when Verify fails, and
        /// otherwise saves and returns true.
        /// </summary>
        private Task<bool> QueryVerify()
        {
            if (!Verify())
            {
                return Task.FromResult(false);
            }

            Save();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Replaces the question's four text objects with the editors' FormattedText values, and
        /// stores the width box text as is.
        /// </summary>
        public void Save()
        {
            Question.Header1Text = ctlHeader1Text.FormattedText;
            Question.Header2Text = ctlHeader2Text.FormattedText;
            Question.QuestionText = ctlBodyText.FormattedText;
            Question.FooterText = ctlFooterText.FormattedText;
            Question.QuestWidth = ctlQuestWidth.Text;
        }


        // Verifies that the input variables from this form are valid.
        public bool Verify()
        {
            var tabPage = tabSettings.SelectedTab;
            // Each assignment raises SelectedIndexChanged, which changes visibility and
            // HelpContextId. Only the skip logic control actually validates anything.
            tabSettings.SelectedTab = tabSettings.TabPages[m_lQuestionTextTab];
            tabSettings.SelectedTab = tabSettings.TabPages[m_lSettingsTab];

            tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
            // On failure the skip logic tab is left selected so the problem stays in view. The
            // original tab is restored only on success.
            if (!ctrlSkipLogic.Verify())
                return false;

            tabSettings.SelectedTab = tabPage;
            return true;
        }
    }
}
