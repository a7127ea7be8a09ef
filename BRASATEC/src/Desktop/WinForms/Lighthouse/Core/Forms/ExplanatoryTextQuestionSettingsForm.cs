/*
 * Edits a text question's four formatted text sections, its width in pixels and its skip logic in
 * a modal dialog. Initialize must run before any other member, because it stores the project and
 * question that every handler uses and loads each editor from the question. Verify checks the skip
 * logic, and Save copies the editors' text and the width back onto the question. The OK button,
 * the Preview button and the skip editor's callback each call Verify and then Save, while Rename
 * and Advanced write to the question directly.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[ExcludeFromCodeCoverage]
public partial class ExplanatoryTextQuestionSettingsForm : Form, IPreviewableForm
{
    #region Constructors

    public ExplanatoryTextQuestionSettingsForm()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initialize the form.
    /// </summary>
    /// <param name="textQuestion">Instance of the class containing all information for this question.</param>
    /// <param name="lighthouseProject">Instance of this project.</param>
    public void Initialize(TextQuestion textQuestion, ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
        Question = textQuestion;
        Text = @"Text - " + Question.Name;

        // Each editor also gets a setter that writes changes into the Text of the question's
        // current section object; Save later replaces those section objects with the editors'
        // FormattedText.
        _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => Question.Header1Text.Text = newValue);
        _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => Question.Header2Text.Text = newValue);
        _bodyFormattedTextEditorControl.Initialize(Question.QuestionText, _lighthouseProject, this, newValue => Question.QuestionText.Text = newValue);
        _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => Question.FooterText.Text = newValue);

        // QuestWidth is a string and goes in unparsed; the designer limits the box to four
        // characters.
        _questionWidthNumericTextBox.Text = Question.QuestWidth;

        // The skip editor can request a save through this callback, which yields true after saving
        // when verification passes and false without saving otherwise.
        _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips,
            () =>
            {
                if (Verify())
                {
                    Save();
                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });
    }

    /// <summary>
    /// The Question setup by this form.
    /// </summary>
    public TextQuestion Question { get; private set; }

    #endregion

    #region Interface Implementations
    public bool Verify()
    {
        // Only the skip logic is validated; the text sections and the width are not checked here.
        if (!_skipEditorView.Verify())
        {
            _tabControl.SelectedTab = _skipLogicTabPage;
            return false;
        }

        return true;
    }

    public void Save()
    {
        Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
        Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
        Question.QuestionText = _bodyFormattedTextEditorControl.FormattedText;
        Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

        Question.QuestWidth = _questionWidthNumericTextBox.Text;
    }

    public void ShowPreview()
    {
        try
        {
            // The preview runs on a project copy holding only a clone of this question, which is
            // why index 0 is passed and the real question list is untouched.
            var clone = _lighthouseProject.GetCloneWithEmptyQuestionList();
            clone.QuestionManager.Add(Question.Clone());

            clone.ShowPreview(PreviewType.Question, 0, false);
        }
        catch (OperationCanceledException)
        {
        }
        catch (IgnoredException)
        {
        }
    }
    #endregion

    #region Private Methods

    private void ExplanatoryTextQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        var topic = "text-questions";

        // The skip logic tab opens the "skip-logic" topic, and both other tabs open
        // "text-questions".
        if (_tabControl.SelectedTab == _skipLogicTabPage)
        {
            topic = "skip-logic";
        }

        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(topic);
        hlpevent.Handled = true;
    }

    private void RenameButton_Click(object sender, EventArgs e)
    {
        // The title and the skip editor are refreshed so that both show the new name.
        Question.RenameQuestion(_lighthouseProject);
        Text = @"Text - " + Question.Name;

        _skipEditorView.RenameQuestion(Question.Name);
    }

    private void AdvancedButton_Click(object sender, EventArgs e)
    {
        var form = new AdvancedQuestionnaireSettingsForm();
        form.Initialize(_lighthouseProject, false, true, true, "", Question.HtmlHead, Question.CallJavaScript,
            Question.JavaScriptCallOrder, Question.JavaScript);

        // The advanced values are copied back only on a true result. They bypass Save, so Cancel
        // does not undo them.
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
        {
            Question.HtmlHead = form.HtmlHead;
            Question.CallJavaScript = form.CallJavaScript;
            Question.JavaScriptCallOrder = form.JavaScriptCallOrder;
            Question.JavaScript = form.JavaScript;
        }
    }

    private void PreviewButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Errors from Verify, Save or the preview, other than those ShowPreview ignores, end
            // up in the error dialog below.
            if (Verify())
            {
                Save();
                ShowPreview();
            }
        }
        catch (Exception exception)
        {
            LighthouseApplicationSingleton.Instance.DialogService
                .Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error, null);
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        if (Verify())
        {
            Save();
            // When verification fails, the form stays open with the skip logic tab selected.
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        // Save is not called here, so the editor fields are not copied to the question.
        Close();
    }

    #endregion
}
