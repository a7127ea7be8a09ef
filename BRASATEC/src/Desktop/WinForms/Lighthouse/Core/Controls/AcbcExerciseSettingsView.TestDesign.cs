/*
 * Runs an ACBC test design for the exercise being edited and manages the help text shown beside
 * the design settings. The test button validates and saves the settings, then reshapes a project
 * copy returned by GetCloneWithOnlyExercise. When prohibitions exist, it adds a second exercise
 * without them and builds scripts that pick attribute levels while respecting those prohibitions.
 * It then sorts verification errors, asks the user before going on, runs AcbcTestDesign on a
 * background task behind a progress window, and opens the results form. The Enter and Leave
 * handlers only change lblDesignHelp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using global::LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using UserInteractionIcon = BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon;
using UserInteractionOption = BRASATEC.Desktop.Application.Abstractions.UserInteractionOption;
using UserInteractionResult = BRASATEC.Desktop.Application.Abstractions.UserInteractionResult;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        /// <summary>
        /// Async void click handler, so every failure is caught here. Cancellation from the
        /// overwrite prompt or the progress window ends silently, and any other exception is shown
        /// as a message box.
        /// </summary>
        private async void TestDesignButton_Click(object sender, EventArgs e)
        {
            if (!Verify() || !VerifyLevelLists())
            {
                return;
            }

            // Save runs only after both verifications pass. The price check comes after it, so a
            // failed price check returns with the settings already saved.
            Save();

            if (!VerifyPriceForTestDesign())
            {
                return;
            }

            try
            {
                // Remove non-acbc questions
                var projectClonedWithOnlyExercise = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, false);
                // Edits below apply to the exercise in the returned project, looked up by id.
                // Exercise itself is still read for its name, its TestDesignSettings and the
                // output file name.
                var exercise = projectClonedWithOnlyExercise.AcbcManager.ExerciseById(Exercise.ExerciseId);
                // Conditional relationships, merged rows and calibration tasks are removed from
                // the tested copy, and its question list is then rebuilt at _preferredQIdx.
                exercise.AttributeListManager.CondRelManager.Clear();
                exercise.AttributeListManager.MergedRowManager.Clear();
                exercise.DesignParams.NumCalibs = 0;
                exercise.UpdateQuestionList(_preferredQIdx);

                AcbcExercise exerciseNoProhibitions = null;
                var fieldLogic = new Dictionary<string, List<string>>();

                // With prohibitions present, a copy of the exercise without them is added next to
                // the tested one and later passed to the results form. fieldLogic then receives
                // one level-picking script per attribute that takes part in a prohibition. Without
                // prohibitions, exerciseNoProhibitions stays null and fieldLogic stays empty.
                if (exercise.AttributeListManager.Prohibitions.Count > 0)
                {
                    exerciseNoProhibitions = exercise.Clone();
                    var addError = string.Empty;
                    var newName = string.Empty;
                    // newName is the unique name given to the copy. The loop below relies on it to
                    // find each copy question by replacing the original exercise name.
                    projectClonedWithOnlyExercise.NameManager.AddUnique(exerciseNoProhibitions.Name, NameType.Exercise, out addError, out newName, true);
                    exerciseNoProhibitions.Name = newName;
                    exerciseNoProhibitions.AttributeListManager.Prohibitions.Clear();
                    projectClonedWithOnlyExercise.AcbcManager.Add(exerciseNoProhibitions);
                    // Passing the question count as the index asks for the copy's questions at the
                    // end of the list, where the loop below finds them.
                    exerciseNoProhibitions.UpdateQuestionList(projectClonedWithOnlyExercise.QuestionManager.Count);

                    // Interleaves the questions: each question named with the exercise name plus
                    // "_" gets its counterpart from the copy moved right after it. The loop
                    // advances index by hand, so it skips over the pair just formed.
                    for (int index = 0; index < projectClonedWithOnlyExercise.QuestionManager.Count;)
                    {
                        if (projectClonedWithOnlyExercise.QuestionManager[index].Name.StartsWith(Exercise.Name + "_"))
                        {
                            string otherQuestionName = projectClonedWithOnlyExercise.QuestionManager[index].Name.Replace(Exercise.Name, newName);
                            
                            int indexOfOtherQuestion = projectClonedWithOnlyExercise.QuestionManager.IndexOf(question => question.Name == otherQuestionName);
                            
                            if (indexOfOtherQuestion != -1)
                            {
                                projectClonedWithOnlyExercise.QuestionManager.Insert(index + 1, projectClonedWithOnlyExercise.QuestionManager[indexOfOtherQuestion]);
                                // Example: question at index 2 with its counterpart at 7. Insert
                                // puts the counterpart at 3, which shifts the old entry to 8, so 8
                                // is removed and index becomes 4. A counterpart lying before index
                                // is not shifted and is removed at its own position.
                                projectClonedWithOnlyExercise.QuestionManager.RemoveAt(indexOfOtherQuestion > index ? indexOfOtherQuestion + 1 : indexOfOtherQuestion, true);
                                index += 2;
                            }
                            else
                            {
                                ++index;
                            }
                        }
                        else
                        {
                            ++index;
                        }
                    }

                    var prohibitions = exercise.AttributeListManager.Prohibitions;
                    // Each attribute index that appears in any prohibition, listed once, gets
                    // exactly one script.
                    var usedAttributeIndices =
                        (prohibitions
                            .SelectMany(p => p.GetUsedAttributes()))
                        .Distinct()
                        .ToArray();

                    var valuesConditions = new Dictionary<int, string>();
                    // respRecHelper supplies the per-attribute keys used both inside the scripts
                    // and as the fieldLogic keys.
                    var respRecHelper = new AcbcRespRecHelper() { ExerciseName = exercise.Name };
                    
                    foreach (var attributeIndex in usedAttributeIndices)
                    {
                        var count = ((AcbcAttribute)exercise.AttributeListManager.Attributes[attributeIndex])
                            .LevelPrices.Count;
                        // Each script starts with every level allowed, for example (1..4) for an
                        // attribute with four level prices. Levels are 1-based here, while
                        // prohibition indices are 0-based.
                        valuesConditions[attributeIndex] = "my @OriginalValues = (1.." + count + ");\n";
                        valuesConditions[attributeIndex] += "my %UseValues = map {$_ => 1} @OriginalValues;\n";
                    }
                    
                    // For each pair in a prohibition, the other pairs form the condition under
                    // which that pair's level is removed. Example: pairs (attr 0, level 1) and
                    // (attr 2, level 0). Level '2' is deleted for attr 0 when VALUE(key of attr 2)
                    // == 1, and level '1' is deleted for attr 2 when VALUE(key of attr 0) == 2.
                    foreach (var prohibition in prohibitions)
                    {
                        for (int pairIndex = 0; pairIndex < prohibition.Count; ++pairIndex)
                        {
                            var separator = string.Empty;
                            string conditions = string.Empty;
                            
                            for (int otherPairIndex = 0; otherPairIndex < prohibition.Count; ++otherPairIndex)
                            {
                                if (pairIndex != otherPairIndex)
                                {
                                    prohibition.GetAttributeLevelPair(otherPairIndex, out var attributeIndex, out var levelIndex);
                                    conditions += separator;
                                    // The separator is empty before the first condition and " && "
                                    // after it, so conditions are joined without a leading
                                    // operator.
                                    separator = " && ";
                                    conditions += string.Format("VALUE('{0}') == {1}", respRecHelper.GetByoKey(attributeIndex), levelIndex + 1);
                                }
                            }
                            
                            prohibition.GetAttributeLevelPair(pairIndex, out var prohibitedAttributeIndex, out var prohibitedLevelIndex);
                            // Deletions are appended to the prohibited attribute's script, so
                            // several prohibitions on one attribute add up to several if blocks in
                            // order.
                            valuesConditions[prohibitedAttributeIndex] = valuesConditions[prohibitedAttributeIndex] + "if (" + conditions + ")\n{\n\tdelete $UseValues{'" + (prohibitedLevelIndex + 1) + "'};\n}\n";
                        }
                    }

                    foreach (int attributeIndex in usedAttributeIndices)
                    {
                        string curValue = valuesConditions[attributeIndex];
                        curValue += "my @Values = ();\n";
                        // If every level was deleted, the script falls back to all original levels
                        // instead of returning nothing.
                        curValue += "if (keys %UseValues == 0)\n{\n\t@Values = @OriginalValues;\n}\n";
                        curValue += "else\n{\n\t@Values = keys %UseValues;\n}\n";
                        curValue += "if (@Values == 1)\n{\n\treturn $Values[0];\n}\n";
                        // $#Values is the last array index, so $#Values + 1 is the number of
                        // remaining levels passed to SYSTEMRANDOM to choose one of them.
                        curValue += "return $Values[SYSTEMRANDOM(int($#Values + 1))];\n";
                        fieldLogic[respRecHelper.GetByoKey(attributeIndex)] = new List<string>() { curValue };
                    }
                }

                // Termination questions placed before the first ACBC question are moved after the
                // last one, so they no longer come ahead of the exercise.
                var terminationIndices = projectClonedWithOnlyExercise.QuestionManager
                    .IndicesOf(q => q.QuestionType == QuestionType.Termination);
                
                var acbcQuestionIndices = projectClonedWithOnlyExercise.QuestionManager
                    .IndicesOf(q => q.QuestionType.IsAcbc());
                
                if (terminationIndices.Any(i => i < acbcQuestionIndices.Min()))
                {
                    var maxAcbcQuestionIdx = acbcQuestionIndices.Max();
                    
                    foreach (var index in terminationIndices.Where(i => i < acbcQuestionIndices.Min()))
                    {
                        // A termination at index 0 moves alone. Otherwise the question just before
                        // it moves first and the termination follows. Example: [A, T, X1, X2] with
                        // ACBC at 2 and 3 becomes [X1, X2, A, T].
                        if (index == 0)
                        {
                            projectClonedWithOnlyExercise.QuestionManager
                                .Insert(maxAcbcQuestionIdx + 1,
                                    projectClonedWithOnlyExercise.QuestionManager[index]);
                            projectClonedWithOnlyExercise.QuestionManager.RemoveAt(index, true);
                        }
                        else if (index > 0)
                        {
                            projectClonedWithOnlyExercise.QuestionManager
                                .Insert(maxAcbcQuestionIdx + 1,
                                    projectClonedWithOnlyExercise.QuestionManager[index - 1]);
                            // Removing index - 1 shifts the termination down into index - 1, so
                            // the second insert and remove use the same index to move it.
                            projectClonedWithOnlyExercise.QuestionManager.RemoveAt(index - 1, true);
                            projectClonedWithOnlyExercise.QuestionManager
                                .Insert(maxAcbcQuestionIdx + 1,
                                    projectClonedWithOnlyExercise.QuestionManager[index - 1]);
                            projectClonedWithOnlyExercise.QuestionManager.RemoveAt(index - 1, true);
                        }
                    }
                }

                projectClonedWithOnlyExercise.PrepareForPreview();
                // Verification runs on the prepared copy, so its errors describe the tested
                // exercise setup rather than the open project.
                var errors = projectClonedWithOnlyExercise.StudyVerify();
                var projectErrors = new ErrorQueryResultList();

                // Move errors not associated with the exercise being tested to projectErrors
                for (var i = errors.Count - 1; i >= 0; i--)
                {
                    // Keeps only messages that contain the exercise name as a whole word. "Cars:
                    // level missing" stays for exercise Cars, while "Cars2 ..." moves to
                    // projectErrors. The loop runs backwards so RemoveAt does not shift entries it
                    // has not checked yet.
                    if (!Regex.IsMatch(errors[i].Message, @"\b" + exercise.Name + @"\b"))
                    {
                        projectErrors.Add(errors[i]);
                        errors.RemoveAt(i);
                    }
                }

                if (errors.Any())
                {
                    var errorListWindow = new ErrorListWindow();
                    // Continuing from the error list is always allowed. The second argument says
                    // whether all of these errors are below error severity.
                    errorListWindow.Initialize(errors,
                        errors.GetErrorCount() == 0, // There are no hard errors
                        true); // Continue is possible
                    var result = LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow, true);
                    // Only an explicit false result stops the run. Any other dialog result
                    // continues.
                    if (result == false)
                    {
                        return;
                    }
                }

                // Errors elsewhere in the questionnaire do not block the run. They are listed and
                // the user confirms with Yes or No, while warnings are left out of this list.
                if (projectErrors.Any(x => x.Type == ErrorQueryResultType.Error))
                {
                    var confirmation = new StringBuilder();
                    confirmation.AppendLine("Constructed lists are ignored when running Test Design. The following are errors in the questionnaire that could cause Test Design to not work.");
                    confirmation.AppendLine();
                    foreach (var error in projectErrors.Where(x => x.Type == ErrorQueryResultType.Error))
                    {
                        confirmation.AppendLine(error.Message);
                    }

                    confirmation.AppendLine();
                    confirmation.Append("Are you sure you want to continue?");

                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                            confirmation.ToString(),
                            "Lighthouse Studio",
                            UserInteractionOption.YesNo,
                            UserInteractionIcon.Question) == UserInteractionResult.No)
                    {
                        return;
                    }
                }
                // The file name is timestamped to the second, so a clash only occurs when two runs
                // start within the same second.
                string outputFilePath = Path.Combine(_lighthouseProject.GetProjectFolder(true),
                    $"{Exercise.Name} Test Design {DateTime.Now:yyyy-MM-dd HH-mm-ss}.xlsx");

                if (File.Exists(outputFilePath))
                {
                    string question = "The existing file '" + outputFilePath +
                                      "' will be overwritten. Are you sure you want to continue?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(question,
                            "Lighthouse Studio",
                            UserInteractionOption.YesNo, UserInteractionIcon.Question) ==
                        UserInteractionResult.No)
                    {
                        // Thrown so the outer catch ends the run silently, like a cancel from the
                        // progress window.
                        throw new OperationCanceledException();
                    }

                    var fileInfo = new FileInfo(outputFilePath);
                    if (fileInfo.Exists)
                    {
                        // A read-only file raises an exception whose message is shown to the user,
                        // and the file is left in place.
                        if (fileInfo.IsReadOnly)
                            throw new Exception(outputFilePath +
                                                " is marked read-only and cannot be overwritten.");

                        fileInfo.Delete();
                    }
                }

                var progressForm = new BRASATEC.Desktop.Wpf.Progress.ProgressWindow();
                // The parent form owns the WPF progress window, so it stays above it.
                new System.Windows.Interop.WindowInteropHelper(progressForm).Owner = ParentForm?.Handle ?? IntPtr.Zero;
                
                try
                {
                    progressForm?.Show();
                    var acbcTestDesign = new AcbcTestDesign(projectClonedWithOnlyExercise);
                    string testDesignPath = projectClonedWithOnlyExercise.GetLocalTestFolder(UploadType.LocalAcbcTestDesign);

                    // The design runs on a thread-pool thread, while ConfigureAwait(true) resumes
                    // on the UI thread so the results form below is created there.
                    await Task.Run(() =>
                        {
                            acbcTestDesign.RunDesignTest(Exercise.TestDesignSettings.Respondents, fieldLogic,
                                testDesignPath, progressForm.Progress, progressForm.CancellationToken);
                            // The status text appears once the design run finishes and while the
                            // results form prepares the report.
                            progressForm.Progress?.Report(new ProgressUpdate(double.NaN,
                                "Preparing design report, please wait..."));
                        })
                        .ConfigureAwait(true);


                    var resultsForm = new AcbcTestDesignResultsForm();
                    // The same cancellation token is passed on, so cancelling from the progress
                    // window can still stop work inside the results form.
                    resultsForm.Initialize(_lighthouseProject, acbcTestDesign, exercise, exerciseNoProhibitions,
                        testDesignPath, _showTestDesignReport, outputFilePath,
                        progressForm.CancellationToken);
                    progressForm?.Hide();

                    LighthouseApplicationSingleton.Instance.DialogService.Show(resultsForm, true);
                }
                catch
                {
                    // The progress window is hidden before rethrowing, so the outer catch can show
                    // its message or end the run without leaving the window open.
                    progressForm?.Hide();
                    throw;
                }
            }
            catch (OperationCanceledException)
            {
                // Nothing more to do
            }
            catch (Exception ex)
            {
                // Any other failure is reported by its message only, with an information icon.
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }

        private void designSettings_Leave(object sender, EventArgs e)
        {
            // Leaving any design control restores the default help prompt.
            lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
        }

        private void designSettings_Enter(object sender, EventArgs e)
        {
            // A design control's Tag holds its help text. Controls without a Tag show the default
            // prompt instead.
            Control control = sender as Control;

            if (control != null && control.Tag != null)
            {
                lblDesignHelp.Text = (string)control.Tag;
            }
            else
            {
                lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
            }
        }


        private void txtNumUnacceptables_Enter(object sender, EventArgs e)
        {
            // With zero screener tasks there are no unacceptables, so a fixed message replaces the
            // formatted help.
            if (Convert.ToInt32(txtNumScreeners.Value) == 0)
            {
                lblDesignHelp.Text = "No unacceptables will be included because the number of screener tasks is 0.";
            }
            else
            {
                // UnacceptablesHelpText gets the screener count and that count minus 3, floored at
                // 0. For example, 5 screeners gives 2 and 2 screeners gives 0.
                lblDesignHelp.Text = string.Format(UnacceptablesHelpText, txtNumScreeners.Text, Math.Max(Convert.ToInt32(txtNumScreeners.Value) - 3, 0));
            }

        }
    }
}
