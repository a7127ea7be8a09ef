/*
 * Hosts the questionnaire editor dialog. The caller's study is left untouched while every edit
 * goes to a working clone, and that clone is copied back only by Save or by answering Yes when
 * closing. Initialize must run before the form loads, because Load and every handler read the
 * clone. Most editors work on a further clone and merge it with UpdateFromClone only when their
 * dialog returns true, so a cancelled dialog leaves the working copy as it was. After each change,
 * RefreshQuestionList rebuilds the list view from the question manager and SetProjectCloneDirty
 * enables Save. Deletions go through broadcast events that listeners can refuse.
 */
using LighthouseStudio.Core.Abstractions;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Abstractions.Security;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.ViewModels.Cbc;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.Shared.FeatureFlags;
using BRASATEC.Shared.MessageEvents;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using ValletecClipboardData = BRASATEC.ZaldeVia.Classes.SawtoothClipboardData;
using ValletecXmlClipboardData = BRASATEC.ZaldeVia.Classes.SawtoothXmlClipboardData;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [SavesWindowStateInfo]
    [ExcludeFromCodeCoverage]
    public partial class WriteQuestionnaireForm : Form, IQuickPrint
    {
        /// <summary>
        /// Name of the XML element that wraps question elements on the clipboard.
        /// CopySelectedQuestionsToClipboard builds its payload under this name, PasteQuestions
        /// passes it to the clipboard paste routine, and the library import reads elements with
        /// this name from stored library XML, so all three must agree.
        /// </summary>
        public const string ClipboardXmlElementName = "questions";

        /// <summary>
        /// The study passed to Initialize. Only SaveButton_Click and the Yes branch of
        /// CloseButton_Click write to it: they copy the working clone back into it and then save it
        /// to its project file path.
        /// </summary>
        private Study _lighthouseProjectOriginal;
        /// <summary>
        /// Working copy that every handler in this form reads and changes. Editors usually clone it
        /// again and merge the result back only on OK. It changes directly only when an action such
        /// as moving, adding a page break or replacing the question manager edits it.
        /// </summary>
        private Study _lighthouseProjectClone;
        /// <summary>
        /// True when the working clone holds changes not yet saved. It is set only through
        /// SetProjectCloneDirty, which keeps the Save button's enabled state in step with it, and
        /// CloseButton_Click asks whether to save only while it is true.
        /// </summary>
        private bool _isProjectCloneDirty;
        /// <summary>
        /// Question type chosen in the last non-library add. AddQuestionButton_Click hands it to
        /// the add-question view model the next time it opens that window. It starts at the enum
        /// default and library adds leave it unchanged.
        /// </summary>
        private QuestionType _lastQuestionType;

        public WriteQuestionnaireForm()
        {
            InitializeComponent();

            // The designer always creates the AI prompt button. This line hides it unless the
            // named feature flag is enabled, and the flag is read once per form instance.
            _aiPromptButton.Visible = FeatureFlags.IsEnabled("AIPromptWindow");

        }

        /// <summary>
        /// Must be called before the form is shown, because Load calls RefreshQuestionList, which
        /// reads the clone. Both casts require the argument, and the object its Clone returns, to
        /// be a Study.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject)
        {
            _lighthouseProjectOriginal = (Study)lighthouseProject;
            _lighthouseProjectClone = (Study)lighthouseProject.Clone();
            // A freshly taken clone matches the original, so the form starts clean with Save
            // disabled.
            SetProjectCloneDirty(false);
        }

        /// <summary>
        /// Writes the question list as a plain report through the print target the caller supplies.
        /// PrintButton_Click hands this form to the project's QuickPrint as the IQuickPrint
        /// implementation. Each page break becomes a blank line. Every other question becomes one
        /// line with its name, its type description and its data field count, in singular or
        /// plural.
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
        {
            var qm = _lighthouseProjectClone.QuestionManager;
            oFile.Header1("Question List");
            for (var i = 0; i <= _lighthouseProjectClone.QuestionManager.Count - 1; i++)
            {
                var q = qm[i];
                var questionType = q.QuestionType;

                if (questionType == QuestionType.PageBreak)
                {
                    oFile.WriteLine("");
                }
                else
                {
                    var name = q.Name;
                    var variableCount = q.GetCiWVariableCount(_lighthouseProjectClone);
                    oFile.WriteText(name + " (" + questionType.ToDescription());
                    // Worked example: a question named Q1 with a variable count of 3 prints "Q1
                    // (<type description>, 3 Data Fields)". With a count of 1 the trailing s is
                    // left off. With 0 or less no data field part is written, and the line closes
                    // right after the type.
                    if (variableCount >= 1)
                    {
                        oFile.WriteText(string.Format(", {0} Data Field", variableCount));
                    }
                    if (variableCount > 1)
                    {
                        oFile.WriteText("s");
                    }
                    oFile.WriteLine(")");
                }
            }
        }

        #region Workbook Styles

        /// <summary>
        /// Application setting keys under which the widths of the two list view columns persist
        /// between sessions. Load reads them and FormClosed writes them back.
        /// </summary>
        private const string QuestionNameWidthKey = "Write_Questionnaire_Dialog.QuestNameWidth";
        private const string QuestionTypeWidthKey = "Write_Questionnaire_Dialog.QuestTypeWidth";

        #endregion

        #region Events

        /// <summary>
        /// Restores the saved column widths and fills the list. The fallback widths 167 and 201
        /// equal the designer widths, so a first run with no stored settings looks the same as the
        /// designer layout.
        /// </summary>
        private void WriteQuestionnaireForm_Load(object sender, EventArgs e)
        {
            // While the designer hosts the form, no project has been initialized, so all runtime
            // work is skipped.
            if (DesignMode)
            {
                return;
            }
            // Settings are reloaded from storage before reading, so the widths reflect what was
            // last saved.
            var appSettings = LighthouseApplicationSingleton.Instance.ApplicationSettings;
            appSettings.Load();
            _questionsListView.Columns[0].Width = appSettings.GetSetting<int>(QuestionNameWidthKey, 167);
            _questionsListView.Columns[1].Width = appSettings.GetSetting<int>(QuestionTypeWidthKey, 201);

            // The list is still empty here, so keeping the selection restores nothing and the rows
            // are simply built from the clone.
            RefreshQuestionList(true);
        }

        /// <summary>
        /// F1 help is answered only while this form is the active form, so help requested from
        /// another window is not taken over here. Marking the event handled stops it from going
        /// further. HelpButton_Click still checks the bypass flag that child dialogs raise.
        /// </summary>
        private void WriteQuestionnaireForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (ActiveForm == this)
            {
                HelpButton_Click(sender, hlpevent);
                hlpevent.Handled = true;
            }
            return;
        }

        /// <summary>
        /// The designer sets KeyPreview, so this handler sees Ctrl+F before the focused control
        /// does, and the shortcut works from anywhere on the form. It opens find and replace
        /// directly rather than the find menu.
        /// </summary>
        private void WriteQuestionnaireForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F)
            {
                FindReplaceToolStripMenuItem_Click(sender, e);
            }
        }

        /// <summary>
        /// Double-clicking a row edits the selected question the same way the Edit button does,
        /// including the single-selection and page-break checks in EditSelectedQuestion.
        /// </summary>
        private void QuestionsListView_DoubleClick(object sender, EventArgs e)
        {
            EditQuestionButton_Click(sender, e);
        }

        /// <summary>
        /// Keyboard shortcuts for the list. The clipboard checks test the Control modifier plus the
        /// key code, so Ctrl+Shift+X also cuts. Delete compares the full KeyData, so it fires only
        /// when no modifier is held.
        /// </summary>
        private void QuestionsListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.X) {
                CutButton_Click(sender, e);
                return;
            }
            if (e.Control && e.KeyCode == Keys.C) {
                CopyButton_Click(sender, e);
                return;
            }
            if (e.Control && e.KeyCode == Keys.V) {
                PasteButton_Click(sender, e);
                return;
            }

            if (e.KeyData == Keys.Delete) {
                DeleteQuestionsButton_Click(sender, e);
                return;
            }
        }

        /// <summary>
        /// Shows the question context menu only when the right click lands on a row; a right click
        /// in empty space beeps instead. This handler does not change the selection, so menu
        /// commands act on whatever is selected when the menu appears.
        /// </summary>
        private void QuestionsListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hitTest = _questionsListView.GetItemAt(e.X, e.Y);
                if (hitTest != null)
                {
                    _questionContextMenuStrip.Show(_questionsListView, e.X, e.Y);
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
        }


        /// <summary>
        /// Opens a fixed web address through the shell's default handler. The label that raises
        /// this is visible only when UpdateDataFieldCount finds the count past the limit or near
        /// it.
        /// </summary>
        private void IncreaseLicenseSizeLabel_Click(object sender, EventArgs e)
        {
            Process.Start("https://vendor.example/pricing");
        }

        /// <summary>
        /// The settings window edits the working clone in place. A null or false result means
        /// cancelled and leaves the dirty state unchanged.
        /// </summary>
        private void SurveySettingsButton_Click(object sender, EventArgs e)
        {
            if (_lighthouseProjectClone.ShowSurveySettingsWindow().GetValueOrDefault())
            {
                SetProjectCloneDirty(true);
            }
        }

        /// <summary>
        /// The list manager runs on a separate clone, so cancelling discards its edits. On
        /// acceptance the lists are merged back and the rows are rebuilt, which also refreshes the
        /// data field label. The two caught exception types end the action silently.
        /// </summary>
        private void ListsButton_Click(object sender, EventArgs e)
        {
            try
            {
                var clone = _lighthouseProjectClone.Clone();
                if (clone.ShowListManager().GetValueOrDefault())
                {
                    _lighthouseProjectClone.UpdateFromClone(clone, true);
                    RefreshQuestionList(true);
                    SetProjectCloneDirty(true);
                }

                // The authoring symbol cache is refreshed whether or not the list manager was
                // accepted.
                _lighthouseProjectClone.CalvaVelManager.RefreshCache(new SymbolTableType[] { SymbolTableType.Authoring });
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Unlike the list manager, the access window works on the working clone directly. When it
        /// reports a change, the rows are rebuilt and the current selection is kept by name.
        /// </summary>
        private void QuestionnaireAccessSettingsButton_Click(object sender, EventArgs e)
        {
            if (_lighthouseProjectClone.ShowSurveyAccessWindow())
            {
                RefreshQuestionList(true);
                SetProjectCloneDirty(true);
            }
        }

        /// <summary>
        /// The library window's result is not used here. Library questions reach the survey through
        /// AddQuestionButton_Click instead.
        /// </summary>
        private void LibraryButton_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.ShowQuestionLibraryWindow();
        }

        /// <summary>
        /// Verifies the working clone and shows any results in an error list window. The last
        /// argument to Initialize is true when at least one result is critical. A null or empty
        /// result shows nothing.
        /// </summary>
        private void VerifyButton_Click(object sender, EventArgs e)
        {
            var errors = _lighthouseProjectClone.StudyVerify(null, System.Threading.CancellationToken.None, true);
            if (errors != null && errors.Any())
            {
                var view = new ErrorListWindow();
                view.Initialize(errors, false, errors.Any(x => x.Type == ErrorQueryResultType.Critical));
                LighthouseApplicationSingleton.Instance.DialogService.Show(view);
            }
        }

        /// <summary>
        /// Drops the find menu just below the button: an x of 0 and a y of the button height put
        /// its top-left corner at the button's bottom-left corner. The Preview, Test and Randomize
        /// menus are placed the same way.
        /// </summary>
        private void FindAndReplaceButton_Click(object sender, EventArgs e)
        {
            this._findContextMenuStrip.Show(this._findAndReplaceButton, 0, this._findAndReplaceButton.Height);
        }

        /// <summary>
        /// BypassHelpRequested is raised while the find and replace window is open, so
        /// HelpButton_Click ignores F1 meant for that window. The finally block clears the flag
        /// even when the window throws. Any exception is shown as an error message instead of
        /// propagating.
        /// </summary>
        private void FindReplaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
                if (_lighthouseProjectClone.ShowFindAndReplaceWindow().GetValueOrDefault())
                    SetProjectCloneDirty(true);
            }
            catch (Exception lException)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(lException.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
            }
        }

        /// <summary>
        /// Keeps offering the find dialog until a name is found in the list or the dialog is
        /// cancelled. SelectQuestionInList returns true on a hit, which ends the loop. A miss shows
        /// a not-found message and the dialog opens again.
        /// </summary>
        private void FindQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var cancel = false;
            while (!cancel)
            {
                var form = new FindObjectWindow();
                form.Initialize(_lighthouseProjectClone.QuestionManager.GetQuestionNames(), null, null);
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form);
                if (!result.GetValueOrDefault())
                {
                    break;
                }
                var questionName = form.SelectedObject;
                cancel = SelectQuestionInList(questionName);
                if (!cancel)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The question '" + questionName + "' was not found.");
                }
            }
        }

        private void SpellCheckerButton_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.ShowSpellChecker();
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            _previewContextMenuStrip.Show(this._previewButton, 0, this._previewButton.Height);
        }


        /// <summary>
        /// Previews only the selected questions in a temporary project. Conjoint questions are
        /// first resolved to their exercises, so the temporary project is built with just those
        /// exercises. The questions are then cloned into it in selection order, with page breaks
        /// left out. Telemetry records how many rows were selected.
        /// </summary>
        private void PreviewQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected there is nothing to preview, so the user is prompted and
                // no telemetry is sent.
                if (_questionsListView.SelectedIndices.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question to preview.");
                    return;
                }
                var properties = new Dictionary<string, string>
                {
                    { "QuestionCount", _questionsListView.SelectedIndices.Count.ToString() }
                };
                LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("PreviewQuestionFromQuestionWindow", properties);

                //retrieve exercises associcated with selected quetions
                var exercises = new List<IExercise>();
                // First pass: each selected conjoint question is mapped to its exercise through
                // the manager for its exercise type. A conjoint type outside the five handled ones
                // throws NotImplementedException, which the general catch turns into a preview
                // error message.
                foreach (int idx in _questionsListView.SelectedIndices)
                {
                    var q = _lighthouseProjectClone.QuestionManager[idx];
                    if (q.QuestionType.IsConjointType())
                    {
                        IExercise exercise = null;
                        switch (q.QuestionType.ToExerciseType())
                        {
                            case ExerciseType.Aca:
                                exercise = _lighthouseProjectClone.AcaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Acbc:
                                exercise = _lighthouseProjectClone.AcbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cbc:
                                exercise = _lighthouseProjectClone.CbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cva:
                                exercise = _lighthouseProjectClone.CvaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.MaxDiff:
                                exercise = _lighthouseProjectClone.MaxDiffManager.ExerciseByQuestionName(q.Name);
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                        exercises.Add(exercise);
                    }
                }

                //create temporary project with just those exercises
                var previewProject = _lighthouseProjectClone.GetCloneWithOnlyExercises(exercises.ToArray());

                //copy selected questions to temporary project
                var selectedQuestionIndexes = new List<int>();
                // Second pass over the same selection adds the questions themselves. Non-conjoint
                // questions are cloned directly, page breaks are skipped, and conjoint questions
                // go through the prefix lookup below.
                foreach (int idx in _questionsListView.SelectedIndices)
                {
                    var q = _lighthouseProjectClone.QuestionManager[idx];
                    if (q.QuestionType.IsConjointType())
                    {
                        IExercise exercise = null;
                        switch (q.QuestionType.ToExerciseType())
                        {
                            case ExerciseType.Aca:
                                exercise = _lighthouseProjectClone.AcaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Acbc:
                                exercise = _lighthouseProjectClone.AcbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cbc:
                                exercise = _lighthouseProjectClone.CbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cva:
                                exercise = _lighthouseProjectClone.CvaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.MaxDiff:
                                exercise = _lighthouseProjectClone.MaxDiffManager.ExerciseByQuestionName(q.Name);
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        //add Q task to the target project
                        var prefix = q.QuestionType.GetQuestionPrefix(exercise.Name);
                        // The conjoint question added is found by prefix, not by the selected
                        // index. It is the first question in the clone whose name carries the
                        // exercise's prefix and that has not been added yet. For example,
                        // selecting two tasks of the same exercise adds the first and then the
                        // next question with that prefix, in list order.
                        var targetIdx = _lighthouseProjectClone.QuestionManager.GetFirstIdxWithPrefix(prefix);

                        // the target idx may already be in selectedQuestionIndices in which case we'd want to look for the next question
                        while (selectedQuestionIndexes.Contains(targetIdx)) {
                            targetIdx = _lighthouseProjectClone.QuestionManager.GetNextIdxWithPrefix(prefix, targetIdx);
                        }
                        // Recording the index makes a later selected task of the same exercise
                        // move on to the next matching question instead of adding the same one
                        // twice.
                        selectedQuestionIndexes.Add(targetIdx);
                        var selectedQuestion = _lighthouseProjectClone.QuestionManager[targetIdx].Clone();
                        previewProject.QuestionManager.Add(selectedQuestion);
                    }
                    else if (q.QuestionType != QuestionType.PageBreak)
                    {
                        previewProject.QuestionManager.Add(q.Clone());
                    }
                }

                // The preview is told whether a Login question is among the copied questions.
                var hasLoginQuestion = previewProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                previewProject.ShowPreview(PreviewType.Question, 0, hasLoginQuestion);

            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Previews the whole page that holds the first selected question. It starts at that page's
        /// first question and copies questions until the next page break or the end of the list.
        /// Exercises are still collected from the selected rows only, not from every question on
        /// the page.
        /// </summary>
        private void PreviewPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A result of -1 means no usable question is selected.
                // GetFirstQuestionOnSelectedPage explains how a selected page break is handled.
                var firstQuestionOnSelectedPage = GetFirstQuestionOnSelectedPage();
                if (firstQuestionOnSelectedPage == -1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question to preview its page.");
                    return;
                }

                //track telemetry
                LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("PreviewPageFromQuestionWindow");

                //retrieve exercises associcated with selected quetions
                var exercises = new List<IExercise>();
                foreach (int idx in _questionsListView.SelectedIndices)
                {
                    var q = _lighthouseProjectClone.QuestionManager[idx];
                    if (q.QuestionType.IsConjointType())
                    {
                        IExercise exercise = null;
                        switch (q.QuestionType.ToExerciseType())
                        {
                            case ExerciseType.Aca:
                                exercise = _lighthouseProjectClone.AcaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Acbc:
                                exercise = _lighthouseProjectClone.AcbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cbc:
                                exercise = _lighthouseProjectClone.CbcManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.Cva:
                                exercise = _lighthouseProjectClone.CvaManager.ExerciseByQuestionName(q.Name);
                                break;
                            case ExerciseType.MaxDiff:
                                exercise = _lighthouseProjectClone.MaxDiffManager.ExerciseByQuestionName(q.Name);
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                        exercises.Add(exercise);
                    }
                }

                //create temporary project with just those exercises
                var previewProject = _lighthouseProjectClone.GetCloneWithOnlyExercises(exercises.ToArray());

                //copy selected questions to temporary project
                for (var i = firstQuestionOnSelectedPage; i < _lighthouseProjectClone.QuestionManager.Count; i++)
                {
                    var q = _lighthouseProjectClone.QuestionManager[i];
                    // Stopping at the first page break limits the copy to one page. For a list Q0,
                    // PB, Q2, Q3, PB, Q5 with Q3 selected, the loop starts at index 2 and copies
                    // Q2 and Q3.
                    if (q.QuestionType == QuestionType.PageBreak)
                    {
                        break;
                    }
                    previewProject.QuestionManager.Add(q.Clone());
                }

                var hasLoginQuestion = previewProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                previewProject.ShowPreview(PreviewType.Page, 1, hasLoginQuestion);
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Previews the full working clone starting at the page of the selection, but only after
        /// verification passes. An error count above zero shows the error list and no preview.
        /// </summary>
        private void PreviewFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var firstQuestionOnSelectedPage = GetFirstQuestionOnSelectedPage();
                if (firstQuestionOnSelectedPage == -1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question for the start page of the questionnaire preview.");
                    return;
                }

                //track telemetry
                LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("PreviewQuestionnaireAtSelectionFromQuestionWindow");

                //find the corresponding page number
                var pageNum = 1;
                // The page number is one plus the number of page breaks before the first question
                // of the selected page. With Q0, PB, Q2, Q3 and Q3 selected, the first question is
                // at index 2 and one break precedes it, so the preview starts at page 2.
                for (var i = 0; i < _lighthouseProjectClone.QuestionManager.Count; i++)
                {
                    if (_lighthouseProjectClone.QuestionManager[i].QuestionType == QuestionType.PageBreak && i < firstQuestionOnSelectedPage)
                    {
                        pageNum++;
                    }
                }

                //verify survey before previewing
                var errors = _lighthouseProjectClone.StudyVerify(null, System.Threading.CancellationToken.None, true);
                // Here the error window is always opened with the critical flag set, whereas
                // VerifyButton_Click derives that flag from the results.
                if (errors.GetErrorCount() > 0)
                {
                    var view = new ErrorListWindow();
                    view.Initialize(errors, false, (true));
                    LighthouseApplicationSingleton.Instance.DialogService.Show(view);
                }
                else
                {
                    var hasLoginQuestion = _lighthouseProjectClone.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                    _lighthouseProjectClone.ShowPreview(PreviewType.Project, pageNum, hasLoginQuestion);
                }
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same verification gate as the preview from the selection, but the preview
        /// starts with a page argument of 0 rather than a computed page number.
        /// </summary>
        private void PreviewAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //track telemetry
                LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("PreviewQuestionnaireFromQuestionWindow");

                //verify survey before previewing
                var errors = _lighthouseProjectClone.StudyVerify(null, System.Threading.CancellationToken.None, true);
                if (errors.GetErrorCount() > 0)
                {
                    var view = new ErrorListWindow();
                    view.Initialize(errors, false, (true));
                    LighthouseApplicationSingleton.Instance.DialogService.Show(view);
                }
                else
                {
                    var hasLoginQuestion = _lighthouseProjectClone.QuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                    _lighthouseProjectClone.ShowPreview(PreviewType.Project, 0, hasLoginQuestion);
                }
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Shows the test commands menu under the button. Each menu item runs its test action
        /// against the working clone, not the saved original.
        /// </summary>
        private void TestButton_Click(object sender, EventArgs e)
        {
            _testContextMenuStrip.Show(_testButton, 0, _testButton.Height);
        }

        /// <summary>
        /// The study mode is switched to Test for the length of the test run and then set back to
        /// the mode it had before.
        /// </summary>
        private void TestSurveyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("TestSurveyFromQuestionWindow");
            var previousProjectMode = _lighthouseProjectClone.StudyMode;
            _lighthouseProjectClone.StudyMode = ProjectMode.Test;
            _lighthouseProjectClone.MenuTestTestSurvey();
            _lighthouseProjectClone.StudyMode = previousProjectMode;
        }

        private void TestSurveywithOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LighthouseApplicationSingleton.Instance.Telemetry.TrackEvent("TestSurveyWithOptionsFromQuestionWindow");
            _lighthouseProjectClone.MenuTestTestSurveyWithOptions(true);
        }

        /// <summary>
        /// The data generator symbol table is refreshed before generating, so generation sees the
        /// current questions. Generated data counts as a change and marks the form dirty. An error
        /// is reported in a message and leaves the dirty state as it was.
        /// </summary>
        private void TestGenerateDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _lighthouseProjectClone.CalvaVelManager.RefreshCache(new[] { SymbolTableType.DataGenerator });
                _lighthouseProjectClone.MenuTestGenerateData(true);
                SetProjectCloneDirty(true);
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while generating data: " + exception.Message);
            }
        }

        private void TestAdminModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.MenuTestAdminModule(true);
        }

        /// <summary>
        /// Downloading data marks the form dirty unconditionally, while the admin module and reset
        /// actions leave the dirty state alone.
        /// </summary>
        private void TestDownloadDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.MenuTestDownloadData();
            SetProjectCloneDirty(true);
        }

        private void TestResetDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.MenuTestReset();
        }

        /// <summary>
        /// Both the button and F1, through WriteQuestionnaireForm_HelpRequested, arrive here. The
        /// topic is suppressed while a child window has raised BypassHelpRequested.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            if (!LighthouseApplicationSingleton.Instance.BypassHelpRequested)
                BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("composing-surveys");
        }

        /// <summary>
        /// Opens the address that SurveySampleRequest builds for this window's source tag.
        /// </summary>
        private void OrderSampleButton_Click(object sender, EventArgs e)
        {
            ProcessExtensions.OpenUrl(SurveySampleRequest.BuildUrl("lhs-survey-window"));
        }

        /// <summary>
        /// Event handeler for the AI popup on the survey window. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="_"></param>
        private void AiPromptButton_Click(object sender, EventArgs _)
        {
            try
            {
                // The AI prompt window gets its own clone of the working copy. UpdateFromClone
                // merges it back only when the dialog returns true, and the rows are then rebuilt
                // with the selection kept. The authoring cache refresh below runs whether or not
                // the window was accepted. Cancellation and ignored exceptions end the action
                // silently, while any other exception propagates.
                ILighthouseProject clone = _lighthouseProjectClone.Clone();

                AiPromptWindow view = new AiPromptWindow()
                {
                    DataContext = new AiPromptWindowViewModel(clone, new AIModelProviderFactory(), new AIClientFactory(), new LocalMachineDataProtectionService())
                };
                
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(view);
                if (result.GetValueOrDefault())
                {
                    _lighthouseProjectClone.UpdateFromClone(clone, true);
                    RefreshQuestionList(true);
                    SetProjectCloneDirty(true);
                }

                _lighthouseProjectClone.CalvaVelManager.RefreshCache(new SymbolTableType[] { SymbolTableType.Authoring });

            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Adds either a new question of a chosen type or one or more items from the question
        /// library. Insertion happens after the last selected row, or at the end. A new ordinary
        /// question opens straight into its editor, and a conjoint type is created through its
        /// exercise settings window on a clone.
        /// </summary>
        private void AddQuestionButton_Click(object sender, EventArgs e)
        {
            // The license is asked whether one more question is allowed. On refusal, the warning
            // text depends on whether the study is licensed or a demo, and nothing is added.
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.AllowAddQuestions(_lighthouseProjectClone, 1))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProjectClone) ? 
                        "Additional questions cannot be added because of the license size.  Please contact your company's license administrator, or contact Valletec Software to upgrade the license size." :
                        "Additional questions cannot be added to this demo study because of the study size.  Please contact your company's license administrator, or contact Valletec Software to purchase Lighthouse Studio.", 
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            try
            {
                // Raised before any dialog opens, so F1 inside the add window does not also show
                // this form's help. The finally clause clears it on every path, including the
                // early return when the dialog is cancelled.
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;

                var vm = new AddNewQuestionViewModel(_lighthouseProjectClone, _lastQuestionType);

                var view = new AddNewQuestionWindow
                {
                    ShowInTaskbar = false,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                    DataContext = vm
                };
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(view);
                if (!result.GetValueOrDefault())
                {
                    return;
                }

                //get insertion index
                var insertionIndex = GetInsertionIndex();

                // Library branch: every selected node in the current library folder is pasted. A
                // block contributes each of its child questions, and any other node counts as one
                // question. Each question is pasted through an XML clipboard object under the
                // node's name, and its graphics and any custom question scripts follow.
                if (vm.QuestionType == QuestionType.Library) {

                    // Library graphics are copied into the graphics folder inside the project
                    // folder.
                    var graphicsFolder = Path.Combine(_lighthouseProjectClone.GetProjectFolder(), "graphics");

                    var itemsAddedCount = 0;
                    foreach (var item in vm.LibraryManagerViewModel.CurrentParentNode.Children.Where(v => v.IsSelected))
                    {
                        var questionNodes = item.NodeType == LibraryNodeType.Block ?
                            ((BlockNode) item).Children.Cast<QuestionNode>() :
                            new List<QuestionNode> {(QuestionNode) item};
                     
                        foreach (var questionNode in questionNodes)
                        { 
                            var clipboard = new ValletecXmlClipboardData();
                            clipboard.SetClipboardData(questionNode.XmlData);
                            // PasteQuestions recomputes the insertion index on each call, and its
                            // RefreshQuestionList(false) selects the question just pasted. The
                            // next library question therefore lands after it, and the items keep
                            // their library order.
                            PasteQuestions(clipboard, questionNode.Name);

                            //copy graphics
                            var libraryGraphicsFolder = Path.Combine(questionNode.FolderPath, "graphics");
                            if (Directory.Exists(libraryGraphicsFolder)) {
                                PathHelpers.CopyFolder(libraryGraphicsFolder, graphicsFolder, false);
                            }

                            //copy custom question scripts
                            var lighthouseItemsElements = questionNode.XmlData.Elements(ClipboardXmlElementName);
                            bool containsCustomQuestions = false;
                            // A custom question is found by scanning the child nodes of the
                            // questions elements for an element whose local name is
                            // customQuestion. One hit is enough to import the node's scripts into
                            // the local script library.
                            foreach (XElement xelement in lighthouseItemsElements.Nodes())
                            {
                                if (xelement.Name.LocalName == "customQuestion")
                                {
                                    containsCustomQuestions = true;
                                    break;
                                }
                            }
                            if (containsCustomQuestions)
                            { 
                                CustomQuestion.ImportToLocalScriptLibrary(questionNode.FolderPath);
                            }

                            itemsAddedCount++;
                        }
                    }

                    // Select the inserted library item
                    _questionsListView.SelectedIndices.Clear();
                    // Selects the run of rows starting at the index computed before pasting. With
                    // insertionIndex 4 and three questions added, rows 4, 5 and 6 become selected,
                    // replacing the single selection left by the last paste.
                    for (var i = 0; i < itemsAddedCount; i++) {
                        _questionsListView.SelectedIndices.Add(insertionIndex+i);
                    }
                    _questionsListView.Focus();
                }
                else 
                {
                    // Remembered only for ordinary types, and passed to the add window the next
                    // time it opens.
                    _lastQuestionType = vm.QuestionType;
                    if (vm.QuestionType.IsConjointType())
                    {
                        bool modified = false;
                        switch (vm.QuestionType.ToExerciseType())
                        {
                            case ExerciseType.Aca:
                                // Each conjoint branch follows the same steps. It clones the
                                // working copy and adds a new exercise named after the requested
                                // question name. It then refreshes the authoring cache so the
                                // exercise is known, and opens its settings window with the
                                // insertion index. Only an accepted window merges the clone back;
                                // cancelling discards the new exercise entirely.
                                var cloneAca = _lighthouseProjectClone.Clone() as ILighthouseProject;
                                var exerciseAca = new AcaExercise(cloneAca) { Name = vm.QuestionName };
                                cloneAca.AcaManager.Add(exerciseAca);
                                cloneAca.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                                modified = cloneAca.ShowAcaSettingsWindow(exerciseAca.ExerciseId, insertionIndex).GetValueOrDefault();
                                if (modified)
                                {
                                    _lighthouseProjectClone.UpdateFromClone(cloneAca, true);
                                }
                                break;
                            case ExerciseType.Acbc:
                                var cloneAcbc = _lighthouseProjectClone.Clone() as ILighthouseProject;
                                var exerciseAcbc = new AcbcExercise(cloneAcbc) { Name = vm.QuestionName };
                                cloneAcbc.AcbcManager.Add(exerciseAcbc);
                                cloneAcbc.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                                modified = cloneAcbc.ShowAcbcSettingsWindow(exerciseAcbc.ExerciseId, insertionIndex).GetValueOrDefault();
                                if (modified)
                                {
                                    _lighthouseProjectClone.UpdateFromClone(cloneAcbc, true);
                                }
                                break;
                            case ExerciseType.Cbc:
                                var cloneCbc = _lighthouseProjectClone.Clone() as ILighthouseProject;
                                var exerciseCbc = new CbcExercise(cloneCbc) { Name = vm.QuestionName };
                                cloneCbc.CbcManager.Add(exerciseCbc);
                                cloneCbc.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                                modified = cloneCbc.ShowCbcSettingsWindow(exerciseCbc.ExerciseId, insertionIndex).GetValueOrDefault();
                                if (modified)
                                {
                                    _lighthouseProjectClone.UpdateFromClone(cloneCbc, true);
                                }

                                break;
                            case ExerciseType.Cva:
                                var cloneCva = _lighthouseProjectClone.Clone() as ILighthouseProject;
                                var exerciseCva = new CvaExercise(cloneCva) { Name = vm.QuestionName };
                                cloneCva.CvaManager.Add(exerciseCva);
                                cloneCva.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                                modified = cloneCva.ShowCvaSettingsWindow(exerciseCva.ExerciseId, insertionIndex).GetValueOrDefault();
                                if (modified)
                                {
                                    _lighthouseProjectClone.UpdateFromClone(cloneCva, true);
                                }
                                break;
                            case ExerciseType.MaxDiff:
                                var cloneM = _lighthouseProjectClone.Clone() as ILighthouseProject;
                                var exerciseM = new MaxDiffExercise(cloneM) { Name = vm.QuestionName };
                                cloneM.MaxDiffManager.Add(exerciseM);
                                cloneM.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                                modified = cloneM.ShowMaxDiffSettingsWindow(exerciseM.ExerciseId, insertionIndex).GetValueOrDefault();
                                if (modified)
                                {
                                    _lighthouseProjectClone.UpdateFromClone(cloneM, true);
                                }
                                break;
                        }
                        // After a merge, a QuestionAddedEvent announces the new question.
                        // RefreshQuestionList(false) then selects the rows whose names did not
                        // exist before, which here are the exercise's questions. A conjoint type
                        // other than the five listed leaves modified false and adds nothing.
                        if (modified)
                        {
                            _lighthouseProjectClone.BroadcastMessage(new QuestionAddedEvent
                            {
                                Name = vm.QuestionName,
                                QuestionType = vm.QuestionType
                            });

                            RefreshQuestionList(false);
                            SetProjectCloneDirty(true);
                        }
                    }
                    else
                    {
                        // Ordinary types are created empty, named, and inserted straight into the
                        // working clone at the insertion index, then announced. No settings window
                        // opens until the editor below. An unsupported type throws, and the catch
                        // shows that as an adding error.
                        IQuestion question;
                        switch (vm.QuestionType)
                        {
                            case QuestionType.Select:
                                question = new SelectQuestion();
                                break;
                            case QuestionType.SemanticDifferential:
                                question = new SemanticDiffQuestion();
                                break;
                            case QuestionType.Numeric:
                                question = new NumericQuestion();
                                break;
                            case QuestionType.OpenEnd:
                                question = new OpenEndQuestion();
                                break;
                            case QuestionType.Text:
                                question = new TextQuestion();
                                break;
                            case QuestionType.Termination:
                                question = new TerminationQuestion();
                                break;
                            case QuestionType.FreeFormat:
                                question = new FreeFormatQuestion();
                                break;
                            case QuestionType.ConstantSum:
                                question = new ConstantSumQuestion();
                                break;
                            case QuestionType.Ranking:
                                question = new RankingQuestion();
                                break;
                            case QuestionType.Quota:
                                question = new QuotaQuestion();
                                break;
                            case QuestionType.Grid:
                                question = new GridQuestion();
                                break;
                            case QuestionType.Custom:
                                question = new CustomQuestion();
                                break;

                            default:
                                throw new Exception("Unsupported question type.");
                        }
                        question.Name = vm.QuestionName;
                        _lighthouseProjectClone.QuestionManager.Insert(insertionIndex, question);
                        _lighthouseProjectClone.BroadcastMessage(new QuestionAddedEvent
                        {
                            Name = vm.QuestionName,
                            QuestionType = vm.QuestionType
                        });

                        RefreshQuestionList(false);
                        SetProjectCloneDirty(true);
                        // Relies on RefreshQuestionList(false) having selected exactly the newly
                        // inserted question, because EditSelectedQuestion works on the single
                        // selected row. Passing true lets the grid wizard run and gives the CBC
                        // editor an insertion index.
                        EditSelectedQuestion(true);
                    }
                }
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while adding questions: " + exception.Message);
            }
            finally
            {
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
            }
        }

        /// <summary>
        /// Inserts a page break after the last selected row, or at the end when nothing is
        /// selected.
        /// </summary>
        private void AddPageBreakButton_Click(object sender, EventArgs e)
        {
            var insertionIndex = GetInsertionIndex();

            // Page breaks need unique names, because rows are keyed by name and
            // RefreshQuestionList maps rows back to indices by name. AddUnique derives an unused
            // name from the base PageBreak.
            _lighthouseProjectClone.NameManager.AddUnique("PageBreak", NameType.PageBreak, out _, out var newName);

            _lighthouseProjectClone.QuestionManager.Insert(insertionIndex, new PageBreak { Name = newName });
            // Passing false selects the new page break, because its name was not in the list
            // before.
            RefreshQuestionList(false);
            SetProjectCloneDirty(true);
        }

        private void EditQuestionButton_Click(object sender, EventArgs e)
        {
            EditSelectedQuestion(false);
        }

        /// <summary>
        /// Deletes the selection after a confirmation. The wording depends on how many items are
        /// selected, whether a single item is a page break, and whether any selected question has
        /// skip logic. Afterwards the selection moves to a nearby row.
        /// </summary>
        private void DeleteQuestionsButton_Click(object sender, EventArgs e)
        {
            // Confirm selection, return if none
            int[] itemsSelected;
            if (_questionsListView.SelectedIndices.Count < 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more items to delete.");
                return;
            }
            itemsSelected = new int[_questionsListView.SelectedIndices.Count];
            _questionsListView.SelectedIndices.CopyTo(itemsSelected, 0);

            // Check for skip logic. If any selected question has skip logic, set flag and warn user.
            var foundSkips = false;
            // One selected question with at least one skip is enough to mention skip logic in the
            // prompt.
            foreach (int index in itemsSelected)
            {
                if (_lighthouseProjectClone.QuestionManager[index].Skips.Count > 0)
                {
                    foundSkips = true;
                    break;
                }
            }

            // Ask for confirmation (1 selected or >1 selected); return if not approved
            var result = UserInteractionResult.No;
            // result starts as No, so any path that shows no prompt counts as declined.
            if (itemsSelected.Length == 1)
            {
                if (_lighthouseProjectClone.QuestionManager[itemsSelected[0]].QuestionType == QuestionType.PageBreak)
                {
                    result = LighthouseApplicationSingleton.Instance.DialogService.Present("Delete the selected page break?", "Lighthouse Studio", UserInteractionOption.YesNo,
                        UserInteractionIcon.Question);
                }
                else
                {
                    var skipsMessage = foundSkips ? " and associated skip logic" : string.Empty;
                    result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Delete question \"" + _questionsListView.Items[itemsSelected[0]].Text + "\"" + skipsMessage + "?", "Lighthouse Studio", UserInteractionOption.YesNo,
                        UserInteractionIcon.Question);
                }
            }
            else if (itemsSelected.Length > 1)
            {
                var skipsMessage = foundSkips ? "  Associated question skip logic will also be deleted." : string.Empty;
                result = LighthouseApplicationSingleton.Instance.DialogService.Present($"Delete all {itemsSelected.Length} selected items?{skipsMessage}", "Lighthouse Studio",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Question);
            }
            if (result == UserInteractionResult.No)
            {
                return;
            }

            // The deletion can be refused inside DeleteSelectedQuestions, which shows its own
            // message when a listener asks for one.
            DeleteSelectedQuestions();

            // If nothing left, return
            if (_questionsListView.Items.Count == 0)
            {
                return;
            }

            // If one remaining, select it and return
            if (_questionsListView.Items.Count == 1)
            {
                _questionsListView.Items[0].Selected = true;
                _questionsListView.Items[0].Focused = true;
                return;
            }

            // If the selected was the last item, select the new last item and return
            if (_questionsListView.Items.Count <= itemsSelected[0])
            {
                // itemsSelected[0] is the first selected index before deletion. Example: with 6
                // rows, deleting rows 4 and 5 leaves 4 rows, and 4 <= 4, so the new last row,
                // index 3, is selected. Otherwise the row that moved into the first deleted
                // position, the one after the deleted block, is selected.
                _questionsListView.Items[_questionsListView.Items.Count - 1].Selected = true;
                _questionsListView.Items[_questionsListView.Items.Count - 1].Focused = true;
                return;
            }

            // Select the next item
            _questionsListView.Items[itemsSelected[0]].Selected = true;
            _questionsListView.Items[itemsSelected[0]].Focused = true;
        }

        /// <summary>
        /// Renames one selected question. Page breaks and other non-renameable types get a message,
        /// and conjoint tasks are renamed through their exercise name.
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            //get question from list
            IQuestion selectedQuestion = null;
            IQuestion newQuestion = null;
            // Walking the selection stops at the second item, so any multiple selection is refused
            // before anything else is checked.
            foreach (int idx in _questionsListView.SelectedIndices)
            {
                if (selectedQuestion == null)
                {
                    selectedQuestion = _lighthouseProjectClone.QuestionManager[idx];
                }
                else
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select only one question to rename.");
                    return;
                }
            }
            if (selectedQuestion == null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question to rename.");
                return;
            }
            if (!selectedQuestion.QuestionType.IsRenameable())
            {
                if (selectedQuestion.QuestionType == QuestionType.PageBreak) {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(selectedQuestion.QuestionType.ToDescription() + "s cannot be renamed.");
                }
                else {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(selectedQuestion.QuestionType.ToDescription() + " questions cannot be renamed.");
                }
                return;
            }

            // For a conjoint task, a new, unattached question object of the matching class is
            // built, named with the exercise name taken from the task name. RenameQuestion
            // therefore receives the exercise name rather than the task name.
            if (selectedQuestion.QuestionType.IsConjointType())
            {
                switch (selectedQuestion.QuestionType)
                {
                    case QuestionType.AcaRating:
                    case QuestionType.AcaImportance:
                    case QuestionType.AcaPair:
                    case QuestionType.AcaCalibration:
                        newQuestion = new AcaQuestion();
                        break;
                    case QuestionType.AcbcByo:
                    case QuestionType.AcbcScreening:
                    case QuestionType.AcbcMustHave:
                    case QuestionType.AcbcUnacceptable:
                    case QuestionType.AcbcChoice:
                    case QuestionType.AcbcCalibration:
                        newQuestion = new AcbcQuestion();
                        break;
                    case QuestionType.CbcRandom:
                    case QuestionType.CbcFixed:
                        newQuestion = new CbcQuestion();
                        break;
                    case QuestionType.Cva:
                        newQuestion = new CvaQuestion();
                        break;
                    case QuestionType.MaxDiff:
                        newQuestion = new MaxDiffQuestion();
                        break;
                }
                newQuestion.QuestionType = selectedQuestion.QuestionType;
                newQuestion.Name = selectedQuestion.Name.ExerciseNameFromQuestionName();
                selectedQuestion = newQuestion;
            }

            // RenameQuestion returns true only when a rename was applied. The rebuild then passes
            // false, so the rows under the new names, which were not in the list before, end up
            // selected.
            if (selectedQuestion.RenameQuestion(_lighthouseProjectClone))
            {
                RefreshQuestionList(false);
                SetProjectCloneDirty(true);
            }
        }

        /// <summary>
        /// Opens the add-to-library window for the selected questions. First it rejects selections
        /// the library does not take: any Start (Login) question, any conjoint task, or a page
        /// break on its own. A page break selected together with other questions is allowed.
        /// </summary>
        private void AddToLibraryButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_questionsListView.SelectedIndices.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question to add to your Library.");
                    return;
                }
                // The selected indices are turned into question objects from the working clone, in
                // selection order.
                var questions = _questionsListView.SelectedIndices.Cast<int>().Select(i => _lighthouseProjectClone.QuestionManager[i]).ToList();

                if (questions.Any(v => v.QuestionType == QuestionType.Login))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The Start question cannot be added to the library.");
                    return;
                }

                if (questions.Any(v => v.QuestionType.IsConjointType()))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Exercise tasks cannot be added to the library.");
                    return;
                }

                // Special: disallow creating a library that contains only a page break (but should be able to have a page-break in each block). Can have many consisting of 1 block and 1 QuestionType.PageBreak
                if (questions.Count() == 1 && questions[0].QuestionType == QuestionType.PageBreak)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Page breaks can only be added to the Library when included in a block. They cannot be added by themselves.");
                    return;
                }

                AddQuestionsToLibraryViewModel viewModel = new AddQuestionsToLibraryViewModel(questions, _lighthouseProjectClone);

                AddQuestionsToLibraryWindow view =
                    new AddQuestionsToLibraryWindow()
                    {
                        ShowInTaskbar = false,
                        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                        DataContext = viewModel
                    };
                
                // Resets the cursor before the modal window opens. The finally clause resets it
                // again and clears the help bypass whatever the outcome.
                Cursor.Current = Cursors.Default;

                LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(view);
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while trying to add questions to Library:\n\n" + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
            }
        }

        /// <summary>
        /// Cut is a copy followed by a deletion inside CopySelectedQuestionsToClipboard, and copy
        /// and paste share the same clipboard format.
        /// </summary>
        private void CutButton_Click(object sender, EventArgs e)
        {
            CopySelectedQuestionsToClipboard(true);
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            CopySelectedQuestionsToClipboard(false);
        }

        /// <summary>
        /// Pastes from the system clipboard through a fresh clipboard data object, while library
        /// adds use the XML variant.
        /// </summary>
        private void PasteButton_Click(object sender, EventArgs e)
        {
            PasteQuestions(new ValletecClipboardData());
        }

        #region Neighbor Swapping

        /// <summary>
        /// Moves each selected row up by one place. A selection that includes the first row cannot
        /// move, so the action beeps and does nothing, which keeps a selected block together.
        /// </summary>
        private void MoveQuestionsUpButton_Click(object sender, EventArgs e)
        {
            if (_questionsListView.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (_questionsListView.Items[0].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var itemsSelected = new int[_questionsListView.SelectedIndices.Count];
            _questionsListView.SelectedIndices.CopyTo(itemsSelected, 0);

            // Ascending order keeps adjacent selections together: with A, B, C and B, C selected,
            // moving B first gives B, A, C, and then C moves up to give B, C, A.
            foreach (var itemSelected in itemsSelected)
            {
                _lighthouseProjectClone.QuestionManager.MoveUp(itemSelected);
            }

            // Selection is kept by name, so the moved questions stay selected at their new
            // positions.
            RefreshQuestionList(true);
            SetProjectCloneDirty(true);
        }

        /// <summary>
        /// Mirror of moving up: a selection that includes the last row beeps and does nothing.
        /// </summary>
        private void MoveQuestionsDownButton_Click(object sender, EventArgs e)
        {
            if (_questionsListView.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (_questionsListView.Items[_questionsListView.Items.Count - 1].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var itemsSelected = new int[_questionsListView.SelectedIndices.Count];
            _questionsListView.SelectedIndices.CopyTo(itemsSelected, 0);

            // Going from the highest index down keeps adjacent selections intact. With A, B, C, D
            // and B, C selected, C moves first to give A, B, D, C, and then B gives A, D, B, C.
            // Going upward instead would swap B with C and leave C where it was.
            for (var i = itemsSelected.Length - 1; i >= 0; i--)
            {
                _lighthouseProjectClone.QuestionManager.MoveDown(itemsSelected[i]);
            }

            RefreshQuestionList(true);
            SetProjectCloneDirty(true);
        }
        #endregion

        /// <summary>
        /// Hands this form to the project's print routine as the IQuickPrint implementation;
        /// QuickPrint above writes the report.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            _lighthouseProjectClone.QuickPrint("Question List", this);
        }

        /// <summary>
        /// The skip editor gets the working clone and a separate copy of its question manager. On
        /// acceptance the edited manager replaces the clone's manager as a whole. The rows are not
        /// rebuilt afterwards.
        /// </summary>
        private void SkipLogicButton_Click(object sender, EventArgs e)
        {
            var form = new SkipEditorForm();
            form.Initialize(_lighthouseProjectClone, _lighthouseProjectClone.QuestionManager.Clone());
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form);
            if (result.GetValueOrDefault())
            {
                _lighthouseProjectClone.QuestionManager = form.QuestionManager;
                SetProjectCloneDirty(true);
            }
        }

        /// <summary>
        /// On every open the menu texts are reset to their base words before counts are appended,
        /// so repeated opens do not stack counts. With two randomized page sets, the second item
        /// reads Pages (2). Items are addressed by position, which matches the designer order:
        /// questions, pages, blocks.
        /// </summary>
        private void RandomizeButton_Click(object sender, EventArgs e)
        {
            //update menu item text
            _randomizeContextMenuStrip.Items[0].Text = "Questions on a Page";
            if (_lighthouseProjectClone.QuestionManager.RandomQuestions.Count > 0)
            {
                _randomizeContextMenuStrip.Items[0].Text += $" ({_lighthouseProjectClone.QuestionManager.RandomQuestions.Count})";
            }
            _randomizeContextMenuStrip.Items[1].Text = "Pages";
            if (_lighthouseProjectClone.QuestionManager.RandomPages.Count > 0)
            {
                _randomizeContextMenuStrip.Items[1].Text += $" ({_lighthouseProjectClone.QuestionManager.RandomPages.Count})";
            }
            _randomizeContextMenuStrip.Items[2].Text = "Blocks";
            if (_lighthouseProjectClone.QuestionManager.RandomBlocks.Count > 0)
            {
                _randomizeContextMenuStrip.Items[2].Text += $" ({_lighthouseProjectClone.QuestionManager.RandomBlocks.Count})";
            }
            _randomizeContextMenuStrip.Show(_randomizeButton, 0, _randomizeButton.Height);
        }

        /// <summary>
        /// Questions and pages share RandomizeQuestionsForm, and the flag chooses which kind it
        /// edits. Blocks use their own form.
        /// </summary>
        private void RandomizeQuestionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RandomizeClicked(true);
        }

        private void RandomizePagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RandomizeClicked(false);
        }

        /// <summary>
        /// Like the skip editor, the blocks form edits a copy of the question manager. That copy
        /// replaces the clone's manager only when the form is accepted.
        /// </summary>
        private void RandomizeBlocksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var form = new RandomizedBlocksForm();
            form.Initialize(_lighthouseProjectClone, _lighthouseProjectClone.QuestionManager.Clone());
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form);
            if (result.GetValueOrDefault())
            {
                _lighthouseProjectClone.QuestionManager = form.QuestionManager;
                SetProjectCloneDirty(true);
            }
        }

        /// <summary>
        /// An accepted loop window updates the status bar data field count, marks the form dirty
        /// and refreshes the authoring cache. The rows themselves are not rebuilt.
        /// </summary>
        private void LoopingButton_Click(object sender, EventArgs e)
        {
            if (_lighthouseProjectClone.ShowLoopManagementWindow().GetValueOrDefault())
            {
                UpdateDataFieldCount();
                SetProjectCloneDirty(true);
                _lighthouseProjectClone.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
            }
        }

        /// <summary>
        /// Warns when the data field count breaks the license but always goes on to save. For a
        /// limited license the count is compared with the limit. For an unlimited one, a count of
        /// -1 triggers the maximum exceeded warning.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            var dataFieldCount = _lighthouseProjectClone.QuestionManager.GetCiwFieldCount(_lighthouseProjectClone);
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsCiwUnlimited())
            {
                var dataFieldLimit = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Ciw, LicenseManager.LicenseComponent.General);
                if (dataFieldCount > dataFieldLimit)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        $"The number of data fields ({dataFieldCount}) is greater than the license size ({dataFieldLimit}).  The questionnaire will not run in any mode.  Make sure that all of the licenses that you have purchased are listed on your Valletec Software Account 'Show License Information' dialog.  You may also reduce the number of data fields or contact Valletec Software to upgrade the license size.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Warning);
                }
            }
            else if (dataFieldCount == -1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"You have exceeded the maximum number of data fields allowed for Lighthouse Studio.  Please email support@vendor.example for more information.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Warning);
            }

            try
            {
                // Copy back, then mark clean only when the file was written, so a failed write
                // keeps the Save button on and the save prompt on close.
                _lighthouseProjectOriginal.UpdateFromClone(_lighthouseProjectClone, false);
                var saver = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                SetProjectCloneDirty(!saver.Save(_lighthouseProjectOriginal.ProjectFilePath, _lighthouseProjectOriginal));
            }
            catch (Exception exception)
            {
                // Only an exception whose message contains "Changes not saved." is shown as a
                // plain notice, and every other exception is rethrown. In both cases the dirty
                // state stays as it was before the call.
                if (exception.Message.Contains("Changes not saved."))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Changes not saved.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                }
                else
                {
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Gives the same license warnings as Save, then decides how the dialog closes. With no
        /// unsaved changes it simply closes. Otherwise Cancel keeps it open, Yes copies the clone
        /// back, saves and returns OK, and No discards the clone and returns Cancel.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            var dataFieldCount = _lighthouseProjectClone.QuestionManager.GetCiwFieldCount(_lighthouseProjectClone);
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsCiwUnlimited())
            {
                var dataFieldLimit = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Ciw, LicenseManager.LicenseComponent.General);
                if (dataFieldCount > dataFieldLimit)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        $"The number of data fields ({dataFieldCount}) is greater than the license size ({dataFieldLimit}).  The questionnaire will not run in any mode.  Make sure that all of the licenses that you have purchased are listed on your Valletec Software Account 'Show License Information' dialog.  You may also reduce the number of data fields or contact Valletec Software to upgrade the license size.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Warning);
                }
            }
            else if (dataFieldCount == -1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"You have exceeded the maximum number of data fields allowed for Lighthouse Studio.  Please email support@vendor.example for more information.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Warning);
            }

            if (_isProjectCloneDirty)
            {
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present("Save Changes?", "Lighthouse Studio", UserInteractionOption.YesNoCancel);
                if (result == UserInteractionResult.Cancel)
                {
                    return;
                }
                if (result == UserInteractionResult.Yes)
                {
                    // The OK dialog result tells the caller the original was updated. This path
                    // passes true to UpdateFromClone, whereas SaveButton_Click passes false.
                    _lighthouseProjectOriginal.UpdateFromClone(_lighthouseProjectClone, true);
                    SetProjectCloneDirty(false);
                    var saver = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                    saver.Save(_lighthouseProjectOriginal.ProjectFilePath, _lighthouseProjectOriginal);
                    DialogResult = DialogResult.OK;
                }
                else if (result == UserInteractionResult.No)
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            // Reached for a clean form and after Yes or No. A form that was clean keeps its
            // default dialog result.
            Close();
        }

        /// <summary>
        /// Stores the current column widths so Load can restore them next time. Settings are
        /// reloaded first, so the save starts from the stored values.
        /// </summary>
        private void WriteQuestionnaireForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var appSettings = LighthouseApplicationSingleton.Instance.ApplicationSettings;
            appSettings.Load();
            appSettings.SetSetting(QuestionNameWidthKey, _questionsListView.Columns[0].Width);
            appSettings.SetSetting(QuestionTypeWidthKey, _questionsListView.Columns[1].Width);
            appSettings.Save();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The only place that changes the dirty flag. It keeps the Save button enabled exactly
        /// while there are unsaved changes.
        /// </summary>
        private void SetProjectCloneDirty(bool value)
        {
            _isProjectCloneDirty = value;
            _saveButton.Enabled = value;
        }

        /// <summary>
        /// Rebuilds every row from the clone's question manager and picks the selection by question
        /// name, since indices shift after inserts, moves and deletes. With keepSelection true, the
        /// names selected before stay selected at their new indices. With false, the rows whose
        /// names were not in the old list are selected, which highlights newly added, pasted or
        /// renamed questions. It also keeps the scroll position and updates the data field label.
        /// </summary>
        private void RefreshQuestionList(bool keepSelection)
        {
            UpdateDataFieldCount();

            var topIdx = 0;
            // Index of the first visible row, taken before the rows are cleared.
            if (_questionsListView.Items.Count > 0)
            {
                topIdx = _questionsListView.TopItem.Index;
            }

            // Maps each question name to its current index. Rows carry the question name as their
            // key, so old rows can be matched to their new positions.
            var dict = _lighthouseProjectClone.QuestionManager.MapQuestionNamesToIndices();
            SortedSet<int> selectedIndexes;
            if (keepSelection)
            {
                selectedIndexes = new SortedSet<int>();
                foreach (ListViewItem item in _questionsListView.SelectedItems)
                {
                    if (dict.ContainsKey(item.Name))
                    {
                        selectedIndexes.Add(dict[item.Name]);
                    }
                }
            }
            else
            {
                // Removing every name already shown leaves only new names. Example: old rows Q1,
                // Q2; after pasting Q3 at index 2 the map is Q1→0, Q2→1, Q3→2, and removing Q1 and
                // Q2 leaves index 2 to select. With no new names, nothing is selected.
                foreach (ListViewItem item in _questionsListView.Items)
                {
                    dict.Remove(item.Name);
                }
                selectedIndexes = new SortedSet<int>(dict.Values);
            }

            // BeginUpdate and EndUpdate stop repainting while the list is cleared and refilled.
            _questionsListView.BeginUpdate();
            _questionsListView.Items.Clear();
            var pageNum = 1;
            for (var i = 0; i < _lighthouseProjectClone.QuestionManager.Count; i++)
            {
                var q = _lighthouseProjectClone.QuestionManager[i];
                ListViewItem newItem;
                if (q.QuestionType != QuestionType.PageBreak)
                {
                    newItem = _questionsListView.Items.Add(q.Name, q.Name, "");
                    newItem.SubItems.Add(q.QuestionType.ToDescription());
                }
                else
                {
                    // The counter starts at 1 and rises at each break, so the first break is drawn
                    // as the start of Page 2, the second as Page 3, and so on. Break rows are
                    // greyed and have no type column.
                    pageNum++;
                    newItem = _questionsListView.Items.Add(q.Name, $"--------------------<Page {pageNum}>", "");
                    newItem.ForeColor = SystemColors.GrayText;
                }
                // Each row's selection is set as it is added, from the index the row receives.
                newItem.Selected = selectedIndexes.Contains(newItem.Index);
            }

            // Scrolling to the last row first and then to the saved top row leaves the saved row
            // at the top of the view when the list is long enough. If the list shrank below that
            // index, the view stays at the end.
            if (_questionsListView.Items.Count > 0)
            {
                _questionsListView.Items[_questionsListView.Items.Count - 1].EnsureVisible();
                if (topIdx < _questionsListView.Items.Count)
                {
                    _questionsListView.Items[topIdx].EnsureVisible();
                }
            }

            _questionsListView.EndUpdate();

            // The lowest selected row gets focus and is scrolled into view, which can move the
            // view away from the restored top row.
            if (selectedIndexes.Count > 0)
            {
                _questionsListView.Items[selectedIndexes.Min].EnsureVisible();
                _questionsListView.Items[selectedIndexes.Min].Focused = true;
            }
        }

        /// <summary>
        /// Sets the status bar text and colour from the clone's data field count and the general
        /// interviewing license limit. An unlimited license shows only the count. A count of -1 is
        /// shown in red as the limit being exceeded. Any other count of 0 or less clears the text.
        /// </summary>
        private void UpdateDataFieldCount()
        {
            var dataFieldCount = _lighthouseProjectClone.QuestionManager.GetCiwFieldCount(_lighthouseProjectClone);
            var dataFieldLimit = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Ciw,
                LicenseManager.LicenseComponent.General);
            if (LighthouseApplicationSingleton.Instance.LicenseManager.IsCiwUnlimited())
            {
                _dataFieldsLabel.ForeColor = SystemColors.ControlText;
                _dataFieldsLabel.Text = $"Using {dataFieldCount} data fields";
            }
            else if (dataFieldCount == -1)
            {
                _dataFieldsLabel.ForeColor = Color.Red;
                _dataFieldsLabel.Text = $"General Interviewing license size ({dataFieldLimit}) exceeded";
            }
            else if (dataFieldCount > 0)
            {
                _dataFieldsLabel.ForeColor = SystemColors.ControlText;
                _dataFieldsLabel.Text = $"Using {dataFieldCount}/{dataFieldLimit} data fields";
            }
            else
            {
                _dataFieldsLabel.ForeColor = SystemColors.ControlText;
                _dataFieldsLabel.Text = string.Empty;
            }
            // The link to license information shows for a count of -1 or above 90 percent of the
            // limit, whichever branch set the text. Example: with a limit of 500, a count of 450
            // hides it and 451 shows it.
            _increaseLicenseSizeLabel.Visible = dataFieldCount == -1 || dataFieldCount > dataFieldLimit * .9;
        }

        /// <summary>
        /// Returns the index just after the last selected row, or the row count when nothing is
        /// selected, so additions go after the selection or at the end. Example: with rows 2 and 5
        /// selected, the result is 6.
        /// </summary>
        private int GetInsertionIndex()
        {
            return _questionsListView.SelectedIndices.Count <= 0
                ? _questionsListView.Items.Count
                : _questionsListView.SelectedIndices[_questionsListView.SelectedIndices.Count - 1] + 1;
        }

        /// <summary>
        /// Returns the index of the first question on the page that holds the first selected row,
        /// or -1. A selected page break is moved forward to the next non-break question, and -1 is
        /// returned when there is none. The search then walks back to the row after the nearest
        /// earlier break, or to row 0.
        /// </summary>
        private int GetFirstQuestionOnSelectedPage()
        {
            var selectedIndex = (_questionsListView.SelectedIndices.Count > 0) ? _questionsListView.SelectedIndices[0] : -1;
            if (selectedIndex == -1)
            {
                return -1;
            }

            // move to the next question if they selected a page break that is not the last question
            if (_lighthouseProjectClone.QuestionManager[selectedIndex].QuestionType == QuestionType.PageBreak)
            {
                for (var i = selectedIndex + 1; i < _lighthouseProjectClone.QuestionManager.Count; i++)
                {
                    if (_lighthouseProjectClone.QuestionManager[i].QuestionType != QuestionType.PageBreak)
                    {
                        selectedIndex = i;
                        break;
                    }
                }

                // if the selected page break was the last question then it is not an editable question. do not preview anything
                if (_lighthouseProjectClone.QuestionManager[selectedIndex].QuestionType == QuestionType.PageBreak)
                {
                    // Selecting the last page break, or one followed only by other breaks, leaves
                    // the index on a break, which has no page of questions to preview.
                    selectedIndex = -1;
                }
            }

            if (selectedIndex == -1)
            {
                return -1;
            }

            // Example with Q0, PB, Q2, Q3: starting at Q3, i = 2 is a question and i = 1 is a
            // break, so the result is 2. When the selection is row 0 the loop does not run and 0
            // is returned. When no break is found, the i == 0 check returns 0.
            for (var i = selectedIndex - 1; i >= 0; i--)
            {
                if (_lighthouseProjectClone.QuestionManager[i].QuestionType == QuestionType.PageBreak)
                {
                    selectedIndex = i + 1;
                    break;
                }
                if (i == 0)
                {
                    selectedIndex = 0;
                    break;
                }
            }

            return selectedIndex;
        }

        /// <summary>
        /// Looks for a row whose text matches the name, ignoring sub-items and starting at row 0.
        /// On a hit it clears the previous selection, then selects, focuses and scrolls to the
        /// found row and focuses the list. It returns true so the find loop stops.
        /// </summary>
        private bool SelectQuestionInList(string questionName)
        {
            if (_questionsListView.Items.Count > 0)
            {
                var SearchItem = _questionsListView.FindItemWithText(questionName, false, 0, false);
                if (SearchItem != null)
                {
                    //deselect any selected items
                    foreach (ListViewItem selectedItem in _questionsListView.SelectedItems)
                    {
                        selectedItem.Selected = false;
                    }
                    //Select result
                    SearchItem.Selected = true;
                    SearchItem.Focused = true;
                    SearchItem.EnsureVisible();
                    _questionsListView.Focus();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the settings editor for the single selected question. Each ordinary type gets its
        /// form over a clone of the working copy at the same index, and accepted edits merge back
        /// together with the edited name. Conjoint tasks edit their exercise and keep their name.
        /// isFirstTime is true only when this is called right after a new question is added.
        /// </summary>
        private void EditSelectedQuestion(bool isFirstTime)
        {
            try
            {
                if (_questionsListView.SelectedIndices.Count < 1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a question to edit.");
                    return;
                }
                if (_questionsListView.SelectedIndices.Count > 1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select only one question to edit.");
                    return;
                }

                var index = _questionsListView.SelectedIndices[0];
                // Page breaks have no editor, so the action only beeps.
                if (_lighthouseProjectClone.QuestionManager[index].QuestionType == QuestionType.PageBreak)
                {
                    SystemSounds.Beep.Play();
                    return;
                }

                var modified = false;
                // Taken before editing so the refresh below can tell whether the question was
                // renamed.
                var oldName = _lighthouseProjectClone.QuestionManager[index].Name;
                string newName = null;

                var questionType = _lighthouseProjectClone.QuestionManager[index].QuestionType;
                switch (questionType)
                {
                    case QuestionType.ConstantSum:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new ConstantSumQuestionSettingsForm();
                        form.Initialize((ConstantSumQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.FreeFormat:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new FreeFormatQuestionSettingsForm();
                        form.Initialize((FreeFormatQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Custom:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var viewModel = new CustomQuestionViewModel(clone, index);
                        var view = new CustomQuestionView()
                        {
                            DataContext = viewModel
                        };

                        // The custom question view model is connected to the view's web view
                        // control before the dialog is shown.
                        viewModel.SetWebView(view.webView2);

                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(view).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = viewModel.QuestName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Grid:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var questionToEdit = (GridQuestion) clone.QuestionManager[index];
                        // For a newly added grid, the wizard runs first when the
                        // Dialogs.UseGridWizard setting is on, which is its default. The question
                        // it returns then opens in the full settings form. Cancelling the wizard
                        // still opens the settings form, on the unchanged question.
                        if (isFirstTime && LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("Dialogs.UseGridWizard", true))
                        {
                            var wizard = new GridQuestionWizardForm();
                            wizard.Initialize(questionToEdit, clone);
                            if (LighthouseApplicationSingleton.Instance.DialogService.Show(wizard).GetValueOrDefault())
                            {
                                questionToEdit = wizard.Question;
                            }
                        }
                        var form = new GridQuestionSettingsForm();
                        form.Initialize(questionToEdit, clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Login:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new LoginQuestionSettingsForm();
                        form.Initialize((LoginQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Numeric:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new NumericQuestionSettingsForm();
                        form.Initialize((NumericQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.OpenEnd:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new OpenEndResponseQuestionSettingsForm();
                        form.Initialize((OpenEndQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Quota:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new QuotaControlQuestionSettingsForm();
                        form.Initialize((QuotaQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Ranking:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new RankingForm();
                        form.Initialize((RankingQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Select:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new SelectQuestionSettingsForm();
                        form.Initialize((SelectQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.SemanticDifferential:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new SemanticDifferentialQuestionSettingsForm();
                        form.Initialize(index, clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Termination:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new TerminationQuestionSettingsForm();
                        form.Initialize((TerminationQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.Text:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var form = new ExplanatoryTextQuestionSettingsForm();
                        form.Initialize((TextQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = form.Question.Name;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.AcaRating:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        // An ACA task opens the editor of its exercise, found in the clone by the
                        // task name. The name stays the same, so the refresh below keeps the
                        // selection.
                        var exercise = clone.AcaManager.ExerciseByQuestionName(oldName);
                        var form = new AcaRatingForm();
                        form.Initialize(clone, exercise);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.AcaImportance:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var exercise = clone.AcaManager.ExerciseByQuestionName(oldName);
                        var form = new AcaImportanceForm();
                        form.Initialize(clone, exercise);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.AcaPair:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var exercise = clone.AcaManager.ExerciseByQuestionName(oldName);
                        var form = new AcaPairsForm();
                        form.Initialize(clone, exercise);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.AcaCalibration:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var exercise = clone.AcaManager.ExerciseByQuestionName(oldName);
                        var form = new AcaCalibrationForm();
                        form.Initialize(clone, exercise);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.AcbcByo:
                    case QuestionType.AcbcScreening:
                    case QuestionType.AcbcMustHave:
                    case QuestionType.AcbcUnacceptable:
                    case QuestionType.AcbcChoice:
                    case QuestionType.AcbcCalibration:
                    {
                        var clone = _lighthouseProjectClone.Clone() as ILighthouseProject;
                        var exercise = clone.AcbcManager.ExerciseByQuestionName(oldName);
                        var form = new AcbcQuestionSettingsForm();
                        form.Initialize(exercise, (AcbcQuestion) clone.QuestionManager[index], clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.CbcRandom:
                    case QuestionType.CbcFixed:
                        try
                        {
                            LighthouseApplicationSingleton.Instance.BypassHelpRequested = true;

                            var clone = _lighthouseProjectClone.Clone();
                            var exercise = clone.CbcManager.ExerciseByQuestionName(oldName);
                            // The CBC settings view receives the insertion index only for a newly
                            // added exercise, and -1 otherwise. It also gets a fresh event
                            // aggregator, and the help bypass is raised around the dialog and
                            // cleared in finally.
                            int idx = isFirstTime ? GetInsertionIndex() : -1;
                            CbcExerciseSettingsWindowViewModel viewModel = new CbcExerciseSettingsWindowViewModel(clone, exercise, new EventAggregator(), idx);
                            CbcExerciseSettingsWindow view = new CbcExerciseSettingsWindow() { DataContext = viewModel };

                            if (LighthouseApplicationSingleton.Instance.DialogService.Show(view).GetValueOrDefault())
                            {
                                _lighthouseProjectClone.UpdateFromClone(clone, true);
                                newName = oldName;
                                modified = true;
                            }
                        }
                        finally
                        {
                            LighthouseApplicationSingleton.Instance.BypassHelpRequested = false;
                        }
                        break;
                    case QuestionType.Cva:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var exercise = clone.CvaManager.ExerciseByQuestionName(oldName);
                        var form = new CvaAuthoringSettingsForm();
                        form.Initialize(exercise, clone);
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    case QuestionType.MaxDiff:
                    {
                        var clone = _lighthouseProjectClone.Clone();
                        var exercise = clone.MaxDiffManager.ExerciseByQuestionName(oldName);
                        var form = new MaxDiffExerciseForm();
                        // The MaxDiff form always receives the current insertion index. The
                        // selection at this point is the single question being edited, so the
                        // value is that question's index plus one.
                        form.Initialize(exercise, clone, GetInsertionIndex());
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
                        {
                            _lighthouseProjectClone.UpdateFromClone(clone, true);
                            newName = oldName;
                            modified = true;
                        }

                        break;
                    }
                    default:
                        // Any other type throws, and the catch below turns that into an editing
                        // error message.
                        throw new System.NotSupportedException("unknown question type");
                }
                if (modified)
                {
                    // If the name changed, passing false selects the row under the new name, since
                    // that name was absent from the old list. An unchanged name keeps the current
                    // selection.
                    RefreshQuestionList(oldName == newName);
                    SetProjectCloneDirty(true);
                    _lighthouseProjectClone.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                }
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("An error occurred editing the question: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the selected rows through broadcast events; nothing here removes from the
        /// question manager directly. It first asks every affected exercise, then the plain
        /// questions, whether they can be deleted, and stops at the first refusal. Only then does
        /// it send deletion requests. It returns false when nothing is selected or a check refuses,
        /// and true once the requests are sent and the rows rebuilt.
        /// </summary>
        private bool DeleteSelectedQuestions()
        {
            if (_questionsListView.SelectedIndices.Count < 1)
            {
                return false;
            }

            UIServices.SetBusyState();

            // Capture selected items to be removed
            var selectedItemsToRemove = new List<(string Name, QuestionType questionType)>();
            // Names and types are taken up front, because the indices refer to rows that the
            // deletion will shift.
            foreach (int index in _questionsListView.SelectedIndices)
            {
                selectedItemsToRemove.Add((
                    _lighthouseProjectClone.QuestionManager[index].Name,
                    _lighthouseProjectClone.QuestionManager[index].QuestionType
                ));
            }

            //Find distinct exercises being deleted
            var exercisesToDelete = new HashSet<(ExerciseType exerciseType, string exerciseId)>();
            // The set holds each exercise once, so several selected tasks of the same exercise
            // produce a single can-delete query and a single deletion request. A task whose
            // exercise cannot be found adds nothing.
            if (selectedItemsToRemove.Any(x => x.Item2.IsConjointType()))
            {
                foreach (var item in selectedItemsToRemove)
                {
                    var name = item.Name;
                    var questionType = item.questionType;

                    if (questionType.IsConjointType())
                    {
                        // The switch expression gives null for any exercise type outside the five,
                        // so such tasks add no exercise.
                        var exercise = (questionType.ToExerciseType()) switch
                        {
                            ExerciseType.Aca => (IExercise)_lighthouseProjectClone.AcaManager.ExerciseByQuestionName(name),
                            ExerciseType.Acbc => (IExercise)_lighthouseProjectClone.AcbcManager.ExerciseByQuestionName(name),
                            ExerciseType.Cbc => (IExercise)_lighthouseProjectClone.CbcManager.ExerciseByQuestionName(name),
                            ExerciseType.Cva => (IExercise)_lighthouseProjectClone.CvaManager.ExerciseByQuestionName(name),
                            ExerciseType.MaxDiff => (IExercise)_lighthouseProjectClone.MaxDiffManager.ExerciseByQuestionName(name),
                            _ => null
                        };

                        if (exercise != null)
                        {
                            exercisesToDelete.Add((
                                exercise.ExerciseType,
                                exercise.ExerciseId
                            ));
                        }
                    }
                }

                //check if we can delete exercises
                foreach (var exercise in exercisesToDelete)
                {
                    var exerciseType = exercise.exerciseType;
                    var exerciseId = exercise.exerciseId;

                    var eventResponse = _lighthouseProjectClone.BroadcastMessage(new ExerciseCanDeleteEvent { 
                        ExerciseType = exerciseType,
                        ExerciseId = exerciseId
                    });

                    // A refusing listener may ask for its message to be shown. Either way nothing
                    // has been deleted yet, because all checks run before any request.
                    if (!eventResponse.Success)
                    {
                        if (eventResponse.ReportError)
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present(eventResponse.Message);
                        }
                        return false;
                    }
                }
            }

            //check if we can delete reguar questions
            if (selectedItemsToRemove.Any(x => !x.Item2.IsConjointType()))
            {
                // Plain questions, page breaks included, are checked together in one event that
                // carries all of them.
                var eventResponse = _lighthouseProjectClone.BroadcastMessage(new QuestionsCanDeleteEvent { 
                    Questions = selectedItemsToRemove.Where(q => !q.questionType.IsConjointType())
                });
                if (!eventResponse.Success)
                {
                    if (eventResponse.ReportError)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(eventResponse.Message);
                    }
                    return false;
                }
            }

            //Broadcast to exercise type deletion listener
            foreach (var exercise in exercisesToDelete)
            {
                // Deletion requests go out once per exercise first, then in one request covering
                // all non-conjoint items.
                var exerciseType = exercise.exerciseType;
                var exerciseId = exercise.exerciseId;

                var eventResponse = _lighthouseProjectClone.BroadcastMessage(new ExerciseDeletionRequestedEvent { 
                    ExerciseType = exerciseType,
                    ExerciseId = exerciseId
                });
            }

            // Broadcast to question deletion listener
            var eventRequest = _lighthouseProjectClone.BroadcastMessage(new QuestionsDeletionRequestedEvent { 
                Questions = selectedItemsToRemove.Where(x => !x.questionType.IsConjointType())
            });

            // Passing false selects only names that were not in the list before, so after a
            // deletion no row is selected here. DeleteQuestionsButton_Click picks the nearby row
            // afterwards.
            RefreshQuestionList(false);
            SetProjectCloneDirty(true);
            _lighthouseProjectClone.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
            return true;
        }

        /// <summary>
        /// Writes the selected questions to the clipboard format, along with only the lists they
        /// use. The previous clipboard content is kept so it can be put back if a selected question
        /// cannot be copied or a cut's deletion is refused.
        /// </summary>
        private void CopySelectedQuestionsToClipboard(bool cut)
        {
            if (_questionsListView.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            UIServices.SetBusyState();

            // Get current clipboard, just in case there's no items to copy
            IDataObject oldData = Clipboard.GetDataObject();

            // Determine what to copy
            var clipboard = new ValletecClipboardData(_lighthouseProjectClone.ProjectFilePath);
            var xml = new XElement(ClipboardXmlElementName);
            var usedLists = new Hashtable();
            IListManager listManager;

            // Look at the selected questions and copy them to the list
            foreach (int i in _questionsListView.SelectedIndices)
            {
                var question = _lighthouseProjectClone.QuestionManager[i];
                // One question that cannot be copied cancels the whole operation, and the original
                // clipboard object is restored before returning.
                if (!question.IsClipboardable)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(question.QuestionType.ToDescription() + " questions cannot be cut or copied.");
                    Clipboard.SetDataObject(oldData);
                    return;
                }

                // Questions are added in selection order under the questions element, and
                // list-based questions record the lists they reference in usedLists.
                xml.Add(((IClipboardXml) question).GetElement());
                if (question is IQListQuestion qlQuestion)
                {
                    qlQuestion.GetUsedLists(usedLists);
                }
            }
            clipboard.Xml.Add(xml);
            // Only the lists named by the copied questions are written, through a list manager
            // built from usedLists, so a paste brings along the lists it needs.
            listManager = _lighthouseProjectClone.GetUsedListManager(usedLists);
            clipboard.Xml.Add(((IClipboardXml) listManager).GetElement());
            // For a cut, deletion runs only after the clipboard write succeeds. If the deletion is
            // refused, the old clipboard content is restored, so the questions are neither moved
            // nor left on the clipboard.
            if (clipboard.SetClipboardData() && cut)
            {
                if (!DeleteSelectedQuestions())
                {
                    Clipboard.SetDataObject(oldData);
                }
            }
        }

        /// <summary>
        /// Pastes clipboard content into the working clone after the last selected row.
        /// singlePasteModeNewQuestionName, when given, is passed through to the paste routine, and
        /// the library import passes each node's name. The cursor is restored after both success
        /// and error, and errors are shown as a message.
        /// </summary>
        private void PasteQuestions(BRASATEC.ZaldeVia.Classes.ISawtoothClipboardData clipboard, string singlePasteModeNewQuestionName = null)
        {
            var originalCursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var insertionIndex = GetInsertionIndex();

                clipboard.PasteIntoSurveyFromClipboard(_lighthouseProjectClone, ClipboardXmlElementName, insertionIndex, singlePasteModeNewQuestionName);

                // Passing false selects the pasted rows, since their names were not in the list
                // before the paste.
                RefreshQuestionList(false);
                SetProjectCloneDirty(true);
                _lighthouseProjectClone.CalvaVelManager.RefreshCache(new[] { SymbolTableType.Authoring });
                this.Cursor = originalCursor;
            }
            catch (Exception exception)
            {
                this.Cursor = originalCursor;
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while pasting questions:\n\n" + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// The form edits a copy of the question manager, which replaces the clone's manager only
        /// when the form is accepted. The rows are not rebuilt afterwards.
        /// </summary>
        private void RandomizeClicked(bool randomizeQuestions)
        {
            var form = new RandomizeQuestionsForm();
            form.Initialize(_lighthouseProjectClone.QuestionManager.Clone(), randomizeQuestions);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form).GetValueOrDefault())
            {
                _lighthouseProjectClone.QuestionManager = form.QuestionManager;
                SetProjectCloneDirty(true);
            }
        }
        #endregion
    }
}
