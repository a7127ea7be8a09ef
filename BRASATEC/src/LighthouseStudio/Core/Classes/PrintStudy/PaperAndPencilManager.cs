/*
 * Builds paper-and-pencil interview files for a project's CBC, CVA and MaxDiff exercises, and
 * writes a CSV header template for accumulated paper-and-pencil data. CreateInterviewsAsync walks
 * the three exercise managers in that order and turns each usable exercise into a StudyInfo that
 * holds a trimmed clone of the project. It then verifies each clone, shows a setup dialog, and on
 * confirmation hands the clone to CreatePaperAndPencilHtml. That method stages files in a local
 * test folder through PrepareStudyFiles, has the Perl tools provider render them, and copies the
 * graphics and the rendered output into the exercise's paper-and-pencil folder. All prompts go
 * through the injected dialog service, and the shared WPF Mouse cursor shows a wait state while
 * work runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using LighthouseStudio.Core.Classes.Parsing;
using LighthouseStudio.Core.WPF.Views;
using Microsoft.Win32;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using EQuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType;
using PreviewType = BRASATEC.ZaldeVia.Modules.PreviewType;

namespace LighthouseStudio.Core.Classes.PrintStudy
{
    public class PaperAndPencilManager : IPaperAndPencilManager
    {
        /// <summary>
        /// Per-exercise bundle built before any setup dialog appears: the preview clone, the
        /// exercise it came from, and the values that seed the dialog's fields.
        /// </summary>
        class StudyInfo
        {
            /// <summary>
            /// Clone from GetCloneWithOnlyExercise that holds only this exercise's questions plus
            /// the page breaks between them; it is verified and later passed to
            /// CreatePaperAndPencilHtml in place of the project.
            /// </summary>
            public Study Study { get; set; }
            public IExercise Exercise { get; set; }
            public string ExerciseName { get; set; }
            /// <summary>
            /// Set per exercise type by the three builders below and handed unchanged to the setup
            /// dialog.
            /// </summary>
            public string HelpContextId { get; set; }
            public int DesignSeed { get; set; }
            public int NumberOfVersions { get; set; }
        }

        /// <summary>
        /// Caption for every dialog in this class except the one in ContinuePnp, which uses its own
        /// title.
        /// </summary>
        private const string AppTitle = @"Lighthouse Studio";

        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly ILicenseManager _licenseManager;
        private readonly IDialogService _dialogService;
        private readonly IEventManager _eventManager;
        private readonly WritePerlSymbolTable _symbolTable;
        private readonly ICalvaVelConfiguration _configuration;

        /// <summary>
        /// Only the authoring symbol table and authoring configuration are kept from
        /// calvaVelManager; the manager itself is not stored.
        /// </summary>
        public PaperAndPencilManager(IPerlToolsApiProvider perlToolsApiProvider, ILicenseManager licenseManager, IDialogService dialogService, ICalvaVelManager calvaVelManager, IEventManager eventManager)
        {
            _perlToolsApiProvider = perlToolsApiProvider;
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            _eventManager = eventManager;
            _symbolTable = calvaVelManager.AuthoringSymbolTable;
            _configuration = calvaVelManager.AuthoringConfiguration;
        }

        /// <summary>
        /// Writes a header row only: sys_RespNum, then the accumulate-file names of each CBC, CVA
        /// and MaxDiff exercise in manager order, each preceded by a comma. For example, names A
        /// and B from one CBC exercise and C from one MaxDiff exercise give "sys_RespNum,A,B,C".
        /// Duplicate names across exercises are written as they come. Any exception is shown in an
        /// error dialog and is not rethrown.
        /// </summary>
        public void CreateDataTemplateFile(ILighthouseProject lighthouseProject)
        {
            try
            {
                var curFolder = Path.Combine(lighthouseProject.StudyFolder, @"Paper-and-Pencil");
                if (!Directory.Exists(curFolder))
                    curFolder = lighthouseProject.StudyFolder;

                // The dialog's own overwrite prompt is off because an existing file is handled by
                // the code below, which asks, checks the read-only flag and deletes it.
                var saveFileDialog = new SaveFileDialog
                {
                    FileName = @"Accumulated Data.csv",
                    InitialDirectory = curFolder,
                    Title = "Create Accumulated Data Template File",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    OverwritePrompt = false
                };

                // Any result other than true, including a cancelled dialog, ends the method
                // without writing anything.
                if (_dialogService.Show(saveFileDialog) != true)
                    return;

                // The chosen folder is recorded before the overwrite checks, so it is kept even if
                // the user then declines to overwrite.
                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(saveFileDialog.FileName));
                if (File.Exists(saveFileDialog.FileName))
                {
                    const string msg = @"The following file already exists on your computer:

{0}

Would you like to overwrite this file?";
                    if (_dialogService.Present(string.Format(msg, saveFileDialog.FileName), AppTitle, UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                        return;
                    var fileInfo = new FileInfo(saveFileDialog.FileName);
                    // A read-only file raises an exception that the catch below turns into an
                    // error dialog, before Delete is attempted.
                    if (fileInfo.IsReadOnly)
                        throw new Exception($@"The following file is currently a read-only file:

{saveFileDialog.FileName}

Please make the file writable, or choose another file.");
                    fileInfo.Delete();
                }

                using (var streamWriter = new StreamWriter(saveFileDialog.FileName, false))
                {
                    // The wait cursor is set inside the using block; if a names lookup throws, the
                    // catch clears it.
                    Mouse.OverrideCursor = Cursors.Wait;
                    var line = @"sys_RespNum";
                    streamWriter.Write(line);

                    for (var accumulateExerciseFileCount = 0; accumulateExerciseFileCount < lighthouseProject.CbcManager.Count; ++accumulateExerciseFileCount)
                    {
                        var cbcPaperAndPencilData = new AccumulateCbcPaperAndPencilData(lighthouseProject)
                        {
                            Exercise = lighthouseProject.CbcManager.GetExercise(accumulateExerciseFileCount)
                        };
                        // Names are read through IProvidePaperAndPencilData on a fresh wrapper for
                        // each exercise; the comma prefix works because sys_RespNum is already the
                        // first column.
                        var itemList = ((IProvidePaperAndPencilData)cbcPaperAndPencilData).NamesInAccumulateFile();
                        foreach (var varName in itemList)
                        {
                            streamWriter.Write(@"," + varName);
                        }
                    }

                    for (var accumulateExerciseFileCount = 0; accumulateExerciseFileCount < lighthouseProject.CvaManager.Count; ++accumulateExerciseFileCount)
                    {
                        var cvaPaperAndPencilData = new AccumulateCvaPaperAndPencilData(lighthouseProject)
                        {
                            Exercise = lighthouseProject.CvaManager.GetExercise(accumulateExerciseFileCount)
                        };
                        var itemList = ((IProvidePaperAndPencilData)cvaPaperAndPencilData).NamesInAccumulateFile();
                        foreach (var varName in itemList)
                        {
                            streamWriter.Write(@"," + varName);
                        }
                    }

                    for (var accumulateExerciseFileCount = 0; accumulateExerciseFileCount < lighthouseProject.MaxDiffManager.Count; ++accumulateExerciseFileCount)
                    {
                        var maxDiffPaperAndPencilData = new AccumulateMaxDiffPaperAndPencilData(lighthouseProject)
                        {
                            Exercise = lighthouseProject.MaxDiffManager.GetExercise(accumulateExerciseFileCount)
                        };
                        var itemList = ((IProvidePaperAndPencilData)maxDiffPaperAndPencilData).NamesInAccumulateFile();
                        foreach (var varName in itemList)
                        {
                            streamWriter.Write(@"," + varName);
                        }
                    }

                    // Ends the single header row; the template holds no data rows.
                    streamWriter.WriteLine();
                    Mouse.OverrideCursor = null;
                }

                const string successMsg = @"The accumulated data template file was successfully created in the following location:

{0}

Would you like to open the file now?";

                // The file is opened only on Yes; ShellExecute returns text, and any non-empty
                // text is treated as a failure and shown together with the path.
                if (_dialogService.Present(string.Format(successMsg, saveFileDialog.FileName), AppTitle, UserInteractionOption.YesNo) == UserInteractionResult.Yes)
                {
                    const string open = @"Open";
                    const string argumentString = @"";
                    const string workingDirectory = @"";

                    var outputStr = SystemHelpers.ShellExecute(open, saveFileDialog.FileName, ProcessWindowStyle.Normal, argumentString, workingDirectory);
                    if (outputStr.Length > 0)
                        _dialogService.Present(string.Format(GlobalStrings.STR_SHELL_EXEC_FAILED, saveFileDialog.FileName, outputStr), AppTitle, UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Clears the wait cursor if the failure happened after it was set.
                if (Mouse.OverrideCursor != null)
                    Mouse.OverrideCursor = null;

                _dialogService.Present($@"The following error occurred while creating the accumulated data template file:

{ex.Message}", AppTitle, UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Runs in two phases. First every exercise is built into a StudyInfo, so each design-file
        /// or unsupported-design message appears before any setup dialog; builders that return null
        /// have already shown their own message and are skipped here. Then each collected study is
        /// verified, set up and rendered in turn. A recovery backup is made at the end however the
        /// loop finishes.
        /// </summary>
        public async Task CreateInterviewsAsync(ILighthouseProject lighthouseProject)
        {
            // Counts every exercise, including ones skipped in phase one. With two CBC exercises
            // and one CVA exercise where the second CBC is skipped, MaxExercise is 3 and the
            // dialogs show CurExercise 1 and 2.
            var lMaxExercise = lighthouseProject.CbcManager.Count + lighthouseProject.CvaManager.Count + lighthouseProject.MaxDiffManager.Count;

            var paperAndPencilStudies = new List<StudyInfo>();

            for (var i = 0; i < lighthouseProject.CbcManager.Count; i++)
            {
                var studyInfo = await CreateCbcPaperAndPencilStudyAsync(lighthouseProject, lighthouseProject.CbcManager.GetExercise(i));

                if (studyInfo != null)
                {
                    paperAndPencilStudies.Add(studyInfo);
                }
            }

            for (var i = 0; i < lighthouseProject.CvaManager.Count; i++)
            {
                var studyInfo = await CreateCvaPaperAndPencilStudyAsync(lighthouseProject, lighthouseProject.CvaManager.GetExercise(i));

                if (studyInfo != null)
                {
                    paperAndPencilStudies.Add(studyInfo);
                }

            }

            for (var i = 0; i < lighthouseProject.MaxDiffManager.Count; i++)
            {
                var maxDiffExercise = lighthouseProject.MaxDiffManager.GetExercise(i);
                var studyInfo = await CreateMaxDiffPaperAndPencilStudyAsync(lighthouseProject, maxDiffExercise);

                if (studyInfo != null)
                {
                    paperAndPencilStudies.Add(studyInfo);
                }
            }

            for (var i = 0; i < paperAndPencilStudies.Count; i++)
            {
                var studyInfo = paperAndPencilStudies[i];
                var previewStudy = studyInfo.Study;

                var errorList = previewStudy.StudyVerify();
                // Warnings alone are enough to show the list window.
                if (errorList.GetErrorCount() > 0 || errorList.GetWarningCount() > 0)
                {
                    var listWindow = new ErrorListWindow();
                    listWindow.Initialize(errorList);

                    var result = _dialogService.Show(listWindow);
                    // Only an explicit false result enters here. With a single study the loop
                    // stops; otherwise ContinuePnp decides: Yes skips this study and goes on, and
                    // any other answer stops the remaining studies.
                    if (result == false)
                    {
                        if (paperAndPencilStudies.Count == 1)
                            break;

                        if (ContinuePnp(_dialogService))
                            continue;

                        break;
                    }
                }

                // The output folder is computed from the real project, not the clone, so it is the
                // project's per-exercise paper-and-pencil folder.
                using (var paperAndPencilSetupDialog = new dlgCreatePaperAndPencilInterviews
                {
                    HelpContextId = studyInfo.HelpContextId,
                    DesignSeed = studyInfo.DesignSeed,
                    NumberOfVersions = studyInfo.NumberOfVersions,
                    OutputFolder = GetPaperAndPencilFolderForExercise(lighthouseProject, studyInfo.ExerciseName),
                    Exercise = studyInfo.Exercise,
                    ExerciseName = studyInfo.ExerciseName,
                    CurExercise = i + 1,
                    MaxExercise = lMaxExercise,
                    StudyName = lighthouseProject.Name,
                    Study = previewStudy,
                })
                {
                    var result = _dialogService.Show(paperAndPencilSetupDialog);
                    if (result == true)
                    {
                        // The clone is passed as the project, so PrepareStudyFiles and the
                        // provider call inside use the clone's name and study folder. The bool
                        // result is not read here; failures are reported to the user inside that
                        // method.
                        CreatePaperAndPencilHtml(_perlToolsApiProvider, _licenseManager, previewStudy, studyInfo.Exercise);
                    }
                }
            }

            StudyHelpers.CreateRecoveryBackup();
        }

        /// <summary>
        /// Returns false when the user declines to overwrite existing files or when any step
        /// throws, after showing the error; returns true after the success message. It uses the
        /// provider and license manager it is given rather than the stored fields.
        /// </summary>
        public bool CreatePaperAndPencilHtml(IPerlToolsApiProvider perlToolsApiProvider, ILicenseManager licenseManager, ILighthouseProject lighthouseProject, IExercise exercise)
        {
            var exerciseName = exercise.Name;
            try
            {
                var progressPath = GetPaperAndPencilFolderForExercise(lighthouseProject, exerciseName);

                // A folder that exists but is empty counts as having no files, so it falls to the
                // else branch, where CreateDirectory on an existing folder does not fail.
                if (PaperAndPencilFilesExist(lighthouseProject, exerciseName))
                {
                    const string confirmOverwrite = @"Some previous paper-and-pencil files exist for the exercise '{0}'.

Would you like to continue and overwrite the existing files?";
                    if (_dialogService.Present(string.Format(confirmOverwrite, exerciseName), AppTitle, UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                        return false;

                    DeletePaperAndPencilFiles(lighthouseProject, exerciseName);
                }
                else
                {
                    Directory.CreateDirectory(progressPath);
                }

                Mouse.OverrideCursor = Cursors.Wait;

                // Returns the local staging folder that holds the questionnaire file and, where
                // needed, the design file.
                var fileName = PrepareStudyFiles(licenseManager, lighthouseProject, exercise);
                const string graphicsPath = @".\graphics";

                // Blocks on the provider's task; GetAwaiter().GetResult() lets the provider's
                // exception reach the catch below directly instead of wrapped in an
                // AggregateException. Both paths are passed with a trailing backslash, and the
                // graphics path is relative.
                perlToolsApiProvider.PaperAndPencilPreview(LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, lighthouseProject.Name, $@"{fileName}\", $@"{graphicsPath}\").GetAwaiter().GetResult();
                // The study's graphics are copied first, then the rendered staging folder, both
                // with overwrite enabled, into the exercise's output folder.
                PathHelpers.CopyFolder(Path.Combine(lighthouseProject.StudyFolder, @"graphics"), Path.Combine(progressPath, @"graphics"), true);
                PathHelpers.CopyFolder(fileName, progressPath, true);

                Mouse.OverrideCursor = null;

                _dialogService.Present($@"Successfully created the Paper-and-Pencil files for exercise '{exerciseName}'.", AppTitle, UserInteractionOption.OK, UserInteractionIcon.Information);

                // The staging folder is removed only after the success message; on an exception it
                // is left in place.
                Directory.Delete(fileName, true);

            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                _dialogService.Present($@"The following error occurred while creating the Paper-and-Pencil files for exercise '{exerciseName}':

{ex.Message}", AppTitle, UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }

            return true;
        }


        public void DeletePaperAndPencilFiles(ILighthouseProject lighthouseProject, string exerciseName)
        {
            var outputFolder = GetPaperAndPencilFolderForExercise(lighthouseProject, exerciseName);
            PathHelpers.EmptyFolderContents(outputFolder);
        }

        /// <summary>
        /// True only when the folder exists and contains at least one file or subfolder.
        /// </summary>
        public bool PaperAndPencilFilesExist(ILighthouseProject lighthouseProject, string exerciseName)
        {
            var folder = new DirectoryInfo(GetPaperAndPencilFolderForExercise(lighthouseProject, exerciseName));
            return folder.Exists && folder.GetFileSystemInfos().Length > 0;
        }

        /// <summary>
        /// The path is the study folder, then the folder name mapped from the PaperAndPencil
        /// preview type, then the exercise name, so each exercise name becomes one folder.
        /// </summary>
        public string GetPaperAndPencilFolderForExercise(ILighthouseProject lighthouseProject, string exerciseName)
        {
            return Path.Combine(Path.Combine(lighthouseProject.StudyFolder, StudyHelpers.PreviewTypeToFolderName(PreviewType.PaperAndPencil)), exerciseName);
        }

        /// <summary>
        /// Stages files under the local paper-and-pencil preview test folder, in a subfolder named
        /// after the exercise: writes the questionnaire as "&lt;project name&gt;_qst.cgi" and
        /// copies the exercise's design file when one applies. Returns that subfolder.
        /// </summary>
        private string PrepareStudyFiles(ILicenseManager licenseManager, ILighthouseProject lighthouseProject, IExercise exercise)
        {
            var multilingualPreviewStudyFolderInAppLocal = Path.Combine(StudyHelpers.GetLocalTestFolder(lighthouseProject, UploadMode.Preview, PreviewType.PaperAndPencil), exercise.Name);

            if (!Directory.Exists(multilingualPreviewStudyFolderInAppLocal))
            {
                Directory.CreateDirectory(multilingualPreviewStudyFolderInAppLocal);
            }

            using (var studyQstWriter = new QstWriter())
            {
                var qstFileName = $@"{multilingualPreviewStudyFolderInAppLocal}\{lighthouseProject.Name}_qst.cgi";
                studyQstWriter.WriteQst(lighthouseProject, qstFileName, @"", @"", true);
            }

            string designFilePath = null;
            switch (exercise)
            {
                // For CBC the design file is copied only when the project has a random-task
                // question with the exercise's prefix; for CVA and MaxDiff it is always copied, so
                // a missing source file makes File.Copy throw, and CreatePaperAndPencilHtml
                // reports it.
                case CbcExercise cbcExercise:
                {
                    var cbcQTypePrefix = cbcExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);
                    if (lighthouseProject.QuestionManager.GetFirstIdxOfPrefix(cbcQTypePrefix) >= 0)
                        designFilePath = lighthouseProject.Name + cbcExercise.DesignFileNameSuffix;
                    break;
                }
                case CvaExercise cvaExercise:
                    designFilePath = lighthouseProject.Name + cvaExercise.DesignFileNameSuffix;
                    break;
                case MaxDiffExercise maxDiffExercise:
                    designFilePath = lighthouseProject.Name + maxDiffExercise.DesignFileNameSuffix;
                    break;
                // Any other exercise type ends staging with this exception, which
                // CreatePaperAndPencilHtml shows as an error.
                default:
                    throw new InvalidOperationException(@"The selected exercise does not support paper and pencil.");
            }

            if (designFilePath != null)
            {
                // The design file keeps its name in the staging folder, and an existing copy is
                // overwritten.
                File.Copy(Path.Combine(lighthouseProject.StudyFolder, designFilePath), Path.Combine(multilingualPreviewStudyFolderInAppLocal, designFilePath), true);
            }

            return multilingualPreviewStudyFolderInAppLocal;
        }

        /// <summary>
        /// A design file is required only when the exercise has random choice tasks. The
        /// concept-sorting notice is informational and does not stop the build.
        /// </summary>
        private async Task<StudyInfo> CreateCbcPaperAndPencilStudyAsync(ILighthouseProject lighthouseProject, CbcExercise exercise)
        {
            if (exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK) > 0)
            {
                var designFilePath = Path.Combine(lighthouseProject.StudyFolder, lighthouseProject.Name + exercise.DesignFileNameSuffix);
                if (!File.Exists(designFilePath))
                {
                    const string msg = @"Paper-and-Pencil interviews cannot be created for exercise '{0}' until a design file has been created for the exercise.

Please generate a design for exercise '{0}' and try again.";

                    _dialogService.Present(string.Format(msg, exercise.Name), AppTitle, UserInteractionOption.OK);
                    return null;
                }
            }

            if (exercise.ConceptSort != 0)
            {
                const string msg = @"The CBC Settings for exercise '{0}' indicate that concept sorting is turned on.  Paper-and-Pencil interviews WILL NOT use concept sorting.

This will not impact surveys running on a server or using Offline Surveys, which will continue to use concept sorting.";

                _dialogService.Present(string.Format(msg, exercise.Name), AppTitle, UserInteractionOption.OK, UserInteractionIcon.Information);
            }

            Mouse.OverrideCursor = Cursors.Wait;
            // The wait cursor set here is cleared only by the later Html step or the error paths.
            // The setup dialogs shown in between still run under it.
            // A clone holding only this exercise and no questions, so preparing the preview study
            // cannot alter the project's own exercise object.
            var previewStudy = (Study)lighthouseProject.GetCloneWithOnlyExercise(exercise, true);

            // Copies, in project order, each question whose name starts with the exercise name and
            // an underscore. Between two consecutive matches it also copies the first page break
            // after the current question if that break comes before the next match; with matches
            // at 3 and 6 and a page break at 4, the clone gets 3, 4 and 6. Only one break is
            // copied per gap, and the loop ends when the next lookup returns a negative index.
            var questionIndex = Convert.ToInt32(lighthouseProject.QuestionManager.GetFirstIdxOfPrefix($@"{exercise.Name}_"));

            while (questionIndex >= 0)
            {
                var question = lighthouseProject.QuestionManager[questionIndex];
                previewStudy.QuestionManager.Add(question.Clone());
                var newQuestionIndex = lighthouseProject.QuestionManager.GetNextQuestionWithPrefix($@"{exercise.Name}_", questionIndex);
                if (newQuestionIndex > 0)
                {
                    var pageBreakIndex = lighthouseProject.QuestionManager.GetNextQuestionOfType(EQuestionType.Enum.PAGE_BREAK, questionIndex);
                    if (pageBreakIndex > questionIndex && pageBreakIndex < newQuestionIndex)
                    {
                        question = lighthouseProject.QuestionManager[pageBreakIndex];
                        previewStudy.QuestionManager.Add(question.Clone());
                    }
                }

                questionIndex = newQuestionIndex;
            }

            // Runs on the clone once all its questions have been added.
            previewStudy.PrepareForPreview(null);

            // The CBC seed and version count come straight from the exercise; the CVA and MaxDiff
            // builders read them from DesignParams.
            return new StudyInfo
            {
                Study = previewStudy,
                Exercise = exercise,
                ExerciseName = exercise.Name,
                DesignSeed = exercise.DesignSeed,
                NumberOfVersions = exercise.NumDesigns,
                HelpContextId = @"HID_WEB_CBCPP"
            };
        }

        /// <summary>
        /// A design file is required only when the project has questions named with this exercise's
        /// prefix; with none, the clone is still built.
        /// </summary>
        private async Task<StudyInfo> CreateCvaPaperAndPencilStudyAsync(ILighthouseProject lighthouseProject, CvaExercise exercise)
        {
            if (lighthouseProject.QuestionManager.GetNumQuestionsWithPrefix($@"{exercise.Name}_") > 0 &&
                !File.Exists(Path.Combine(lighthouseProject.StudyFolder, lighthouseProject.Name + exercise.DesignFileNameSuffix)))
            {
                const string msg = @"Paper-and-Pencil interviews cannot be created for exercise '{0}' until a design file has been created for the exercise.

Please generate a design for exercise '{0}' and try again.";

                _dialogService.Present(string.Format(msg, exercise.Name), AppTitle, UserInteractionOption.OK);
                return null;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            var previewStudy = (Study)lighthouseProject.GetCloneWithOnlyExercise(exercise, true);

            var questionIndex = Convert.ToInt32(lighthouseProject.QuestionManager.GetFirstIdxOfPrefix($@"{exercise.Name}_"));

            while (questionIndex >= 0)
            {
                var question = lighthouseProject.QuestionManager[questionIndex];
                previewStudy.QuestionManager.Add(question.Clone());
                var newQuestionIndex = lighthouseProject.QuestionManager.GetNextQuestionWithPrefix($@"{exercise.Name}_", questionIndex);
                if (newQuestionIndex > 0)
                {
                    var pageBreakIndex = lighthouseProject.QuestionManager.GetNextQuestionOfType(EQuestionType.Enum.PAGE_BREAK, questionIndex);
                    if (pageBreakIndex > questionIndex && pageBreakIndex < newQuestionIndex)
                    {
                        question = lighthouseProject.QuestionManager[pageBreakIndex];
                        previewStudy.QuestionManager.Add(question.Clone());
                    }
                }

                questionIndex = newQuestionIndex;
            }

            previewStudy.PrepareForPreview(null);

            return new StudyInfo
            {
                Study = previewStudy,
                Exercise = exercise,
                ExerciseName = exercise.Name,
                DesignSeed = exercise.DesignParams.DesignSeed,
                NumberOfVersions = exercise.DesignParams.VersionCount,
                HelpContextId = @"ID_CVAFIELD"
            };
        }

        /// <summary>
        /// Design checks apply only when the project has questions with this exercise's prefix:
        /// pregenerated designs need their design file, on-the-fly designs are refused, and any
        /// other generation type passes.
        /// </summary>
        private async Task<StudyInfo> CreateMaxDiffPaperAndPencilStudyAsync(ILighthouseProject lighthouseProject, MaxDiffExercise exercise)
        {
            if (lighthouseProject.QuestionManager.GetNumQuestionsWithPrefix($@"{exercise.Name}_") > 0)
            {
                if (exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated)
                {
                    var designFileName = Path.Combine(lighthouseProject.StudyFolder, lighthouseProject.Name + exercise.DesignFileNameSuffix);
                    if (!File.Exists(designFileName))
                    {
                        const string msg = @"Paper-and-Pencil interviews cannot be created for exercise '{0}' until a design file has been created for the exercise.

Please generate a design for exercise '{0}' and try again.";

                        _dialogService.Present(string.Format(msg, exercise.Name), AppTitle, UserInteractionOption.OK);
                        return null;
                    }
                }
                else if (exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly)
                {
                    const string msg = @"Paper-and-Pencil interviews are not supported for on-the-fly designs.";
                    _dialogService.Present(msg, AppTitle, UserInteractionOption.OK);
                    return null;
                }
            }

            Mouse.OverrideCursor = Cursors.Wait;

            var previewStudy = (Study)lighthouseProject.GetCloneWithOnlyExercise(exercise, true);

            var questionIndex = Convert.ToInt32(lighthouseProject.QuestionManager.GetFirstIdxOfPrefix($@"{exercise.Name}_"));

            while (questionIndex >= 0)
            {
                var question = lighthouseProject.QuestionManager[questionIndex];
                previewStudy.QuestionManager.Add(question.Clone());
                var newQuestionIndex = lighthouseProject.QuestionManager.GetNextQuestionWithPrefix($@"{exercise.Name}_", questionIndex);
                if (newQuestionIndex > 0)
                {
                    var pageBreakIndex = lighthouseProject.QuestionManager.GetNextQuestionOfType(EQuestionType.Enum.PAGE_BREAK, questionIndex);
                    if (pageBreakIndex > questionIndex && pageBreakIndex < newQuestionIndex)
                    {
                        question = lighthouseProject.QuestionManager[pageBreakIndex];
                        previewStudy.QuestionManager.Add(question.Clone());
                    }
                }

                questionIndex = newQuestionIndex;
            }

            previewStudy.PrepareForPreview(null);

            return new StudyInfo
            {
                Study = previewStudy,
                Exercise = exercise,
                ExerciseName = exercise.Name,
                DesignSeed = exercise.DesignParams.DesignSeed,
                NumberOfVersions = exercise.DesignParams.NumVersions,
                HelpContextId = @"HID_WEB_GEN_PP"
            };
        }

        /// <summary>
        /// Returns true only for Yes; any other answer stops the remaining studies in
        /// CreateInterviewsAsync.
        /// </summary>
        private bool ContinuePnp(IDialogService dialogService)
        {
            const string msg = @"The previous exercise was not successfully created.

Would you like to continue creating paper-and-pencil interviews for the remaining exercises?";

            const string title = @"Create Paper-and-Pencil";
            return dialogService.Present(msg, title, UserInteractionOption.YesNo) == UserInteractionResult.Yes;
        }
    }
}
