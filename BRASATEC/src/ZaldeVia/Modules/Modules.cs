/*
 * Converts three option enumerations to and from display strings, and provides static helpers for
 * the open study and for the operating system. StudyHelpers works mostly through
 * GlobalVariablesSingleton.Study, the single current study that several helpers read their folder
 * and name from. DestroyGlobalStudy therefore runs before a new study is assigned there. Local
 * test folders sit under a per-study root in the common application data folder, or the temp
 * folder during unit tests. That root is keyed by study name plus an MD5 hash of the study path.
 * SystemHelpers starts shell operations, turning a failed start into a message string instead of
 * an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Backup;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.File.Core;
using Prism.Events;
using LighthouseStudio.Core.Classes.Parsing;
using LighthouseStudio.Core.Classes.PrintStudy;
using BRASATEC.LighthouseStudio.Extensions;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using FreeFormatQuestion = BRASATEC.ZaldeVia.Classes.FreeFormatQuestion;
using ILocalWebServerFactory = BRASATEC.Desktop.LocalServer.Perl.ILocalWebServerFactory;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Pairs the accumulate-type enumeration with display-text conversions, so a value shown in a
    /// list can be mapped back to its enumeration member.
    /// </summary>
    public static class EAccumulateType
    {
        #region EAccumulateType

        public enum Enum
        {
            /// <summary>
            /// UNDEFINED maps to an empty string and is also what unrecognised text converts back
            /// to.
            /// </summary>
            UNDEFINED = 0,
            ACCUMULATE_DOWNLOAD = 1,
            ACCUMULATE_FILE = 2,
            PAPER_AND_PENCIL = 3
        }

        /// <summary>
        /// Gives the display text for each member; UNDEFINED and any value outside the declared
        /// members both give an empty string.
        /// </summary>
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.UNDEFINED:
                    return "";
                case Enum.ACCUMULATE_DOWNLOAD:
                    return "Accumulate After Download";
                case Enum.ACCUMULATE_FILE:
                    return "Accumulate Local File";
                case Enum.PAPER_AND_PENCIL:
                    return "Paper-and-Pencil";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reverses EnumToString, ignoring case by lower-casing the input first; "Paper-and-Pencil"
        /// and "PAPER-AND-PENCIL" both give PAPER_AND_PENCIL. An empty or unknown string gives
        /// UNDEFINED, and a null argument throws because ToLower is called on it.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToLower())
            {
                case "accumulate after download":
                    return Enum.ACCUMULATE_DOWNLOAD;
                case "accumulate local file":
                    return Enum.ACCUMULATE_FILE;
                case "paper-and-pencil":
                    return Enum.PAPER_AND_PENCIL;
                default:
                    return Enum.UNDEFINED;
            }
        }

        #endregion
    }

    /// <summary>
    /// Defines the file types that can be created when using the export conjoint data functions.
    /// </summary>
    public static class EConjointExportFileType
    {
        #region EConjointExportFileType

        public enum Enum
        {
            UNDEFINED = 0,
            ACA = 1,
            CBC = 2,
            MXD = 3,
            ACBC = 4
        }

        /// <summary>
        /// The display text is the member name itself, so StringToEnum(EnumToString(x)) returns x
        /// for every member.
        /// </summary>
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.UNDEFINED:
                    return "";
                case Enum.ACA:
                    return "ACA";
                case Enum.CBC:
                    return "CBC";
                case Enum.MXD:
                    return "MXD";
                case Enum.ACBC:
                    return "ACBC";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matching is case-insensitive through ToUpper, so "cbc" gives CBC; anything else,
        /// including an empty string, gives UNDEFINED, and null throws.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "ACA":
                    return Enum.ACA;
                case "CBC":
                    return Enum.CBC;
                case "MXD":
                    return Enum.MXD;
                case "ACBC":
                    return Enum.ACBC;
                default:
                    return Enum.UNDEFINED;
            }
        }

        #endregion
    }

    /// <summary>
    /// Defines the types of jobs that can be exported from the export data screen
    /// </summary>
    public static class EExportJobType
    {
        #region EExportJobType

        /// <summary>
        /// No explicit values are given, so the members number from 0 in declaration order (ACA = 0
        /// through RAWDATA = 6).
        /// </summary>
        public enum Enum
        {
            ACA,
            ACBC,
            CBC,
            LOOP,
            MXD,
            OPENEND,
            RAWDATA
        }

        /// <summary>
        /// With bDetails the file extensions the export produces are appended in brackets, so CBC
        /// gives "CBC (.csv, .cho/.chs, .att)" instead of "CBC". MXD is shown as "MaxDiff" rather
        /// than by its member name.
        /// </summary>
        public static string EnumToString(Enum enumValue, bool bDetails = false)
        {
            switch (enumValue)
            {
                case Enum.ACA:
                    return "ACA" + (bDetails ? " (.aca, .acd)" : "");
                case Enum.ACBC:
                    return "ACBC" + (bDetails ? " (.cho, .att)" : "");
                case Enum.CBC:
                    return "CBC" + (bDetails ? " (.csv, .cho/.chs, .att)" : "");
                case Enum.LOOP:
                    return "Loop" + (bDetails ? " (.csv)" : "");
                case Enum.MXD:
                    return "MaxDiff" + (bDetails ? " (.cho, .att)" : "");
                case Enum.OPENEND:
                    return "Open-end" + (bDetails ? " (.txt)" : "");
                case Enum.RAWDATA:
                    return "Raw-Data" + (bDetails ? " (.csv, .xls, .xlsx, .sav, .tab/lay)" : "");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matching is done on the upper-cased input, so the case labels are the upper-cased forms
        /// of both EnumToString outputs; "MaxDiff (.cho, .att)" becomes "MAXDIFF (.CHO, .ATT)" and
        /// maps to MXD.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            // Both the plain name and the detailed name are accepted. Anything unrecognised,
            // including the detailed raw-data name, falls through to RAWDATA.
            switch (strValue.ToUpper())
            {
                case "ACA":
                case "ACA (.ACA, .ACD)":
                    return Enum.ACA;
                case "ACBC":
                case "ACBC (.CHO, .ATT)":
                    return Enum.ACBC;
                case "CBC":
                case "CBC (.CSV, .CHO/.CHS, .ATT)":
                    return Enum.CBC;
                case "LOOP":
                case "LOOP (.CSV)":
                    return Enum.LOOP;
                case "MAXDIFF":
                case "MAXDIFF (.CHO, .ATT)":
                    return Enum.MXD;
                case "OPEN-END":
                case "OPEN-END (.TXT)":
                    return Enum.OPENEND;
                default:
                    return Enum.RAWDATA;
            }
        }

        #endregion
    }

    /// <summary>
    /// Study lifecycle, local test folder, file-name and rename helpers, most of which read or
    /// replace the current study held in GlobalVariablesSingleton.Study.
    /// </summary>
    public static class StudyHelpers
    {
        /// <summary>
        /// Opens the study at fileName and makes it the current study. The previous study is torn
        /// down first, and the question and list managers are emptied so no entries from that study
        /// carry over.
        /// </summary>
        [Obsolete("Refactor in favor of using Study.CreateStudyAsync()")]
        [NotNull]
        public static async Task CreateGlobalStudyAsync(string fileName, IPreviewManager previewManager, IRestHandler restHandler, IDialogService dialogService, IPerlToolsApiProvider perlToolsApiProvider, IEventAggregator eventAggregator, IQuestionManager questionManager, IListManager listManager, ILighthouseApplicationSettings formsSettings, IDataSettings dataSettings, ILicenseManager licenseManager, IPaperAndPencilManager paperAndPencilManager, ICalvaVelManager calvaVelManager, DynamicLanguageResources languageResources, AuthoringVariables authoringVariables, IEventManager eventManager, ILocalWebServerFactory localWebServerFactory, Desktop.Application.Telemetry.ITelemetry telemetry )
        {
            // Must come first: it unregisters and closes any current study and publishes
            // CloseStudyEvent before the managers are reset and the new study is opened.
            DestroyGlobalStudy(eventAggregator);

            questionManager.Reset();
            listManager.Clear();

            // The study is fully opened from the file before being published through the
            // singleton, so code reading GlobalVariablesSingleton.Study never sees a half-loaded
            // study.
            var study = new Study();
            study.OpenExisting(fileName);
            GlobalVariablesSingleton.Study = study;

            // Registration happens only after the assignment, which mirrors DestroyGlobalStudy
            // calling Unregister before the study is cleared.
            GlobalVariablesSingleton.Study.Register();
        }

        [Obsolete("Refactor this to be a Study.Close() method")]
        public static void DestroyGlobalStudy(IEventAggregator eventAggregator)
        {
            // Cleanup runs in order: the study is unregistered, then closed (which also
            // unsubscribes its events) and cleared. The close event is published even when no
            // study was open.
            if (GlobalVariablesSingleton.Study != null)
            {
                GlobalVariablesSingleton.Study.Unregister();
                GlobalVariablesSingleton.Study.Close();
                GlobalVariablesSingleton.Study = null;
            }

            eventAggregator.GetEvent<CloseStudyEvent>().Publish();
        }

        /// <summary>
        /// Copies the current study file and the design files of its CBC, CVA and MaxDiff exercises
        /// into "&lt;study folder&gt;\&lt;study name&gt; Recovery\&lt;date string&gt;". For
        /// example, study "S1" in "C:\S" goes to "C:\S\S1 Recovery\&lt;date&gt;". ACA and ACBC
        /// exercises contribute no files here.
        /// </summary>
        [Obsolete("What is this for?")]
        internal static void CreateRecoveryBackup()
        {
            // Make sure the recovery folder exists
            string strBackupPath = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + " Recovery";
            if (!Directory.Exists(strBackupPath))
            {
                DirectoryInfo oFolder = Directory.CreateDirectory(strBackupPath);
            }

            // Make sure the current date folder exists in the recovery folder... delete it if it already exists
            strBackupPath = strBackupPath + @"\" + DateTimeHelpers.GetDateString();
            // An existing folder for the same date is deleted and recreated, so a second backup on
            // the same day replaces the first instead of mixing old and new files.
            if (Directory.Exists(strBackupPath))
            {
                FolderHelpers.SynchronouslyDeleteDirectory(strBackupPath, false);
            }
            DirectoryInfo oDateFolder = Directory.CreateDirectory(strBackupPath);

            // Copy all study files into the recovery folder
            string strBackupFile = GlobalVariablesSingleton.Study.Filename;
            // Every copy is skipped when the source does not exist and overwrites when it does, so
            // missing design files do not stop the backup.
            if (File.Exists(strBackupFile))
            {
                File.Copy(strBackupFile, Path.Combine(strBackupPath, Path.GetFileName(strBackupFile)), true);
            }
            // Each design file is named from the study name plus the exercise's
            // DesignFileNameSuffix inside the study folder, and keeps that file name in the backup
            // folder.
            for (int i = 0; i < GlobalVariablesSingleton.Study.CbcManager.Count; i++)
            {
                strBackupFile = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + GlobalVariablesSingleton.Study.CbcManager.GetExercise(i).DesignFileNameSuffix;
                if (File.Exists(strBackupFile))
                {
                    File.Copy(strBackupFile, Path.Combine(strBackupPath, Path.GetFileName(strBackupFile)), true);
                }
            }
            for (int i = 0; i < GlobalVariablesSingleton.Study.CvaManager.Count; i++)
            {
                strBackupFile = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + GlobalVariablesSingleton.Study.CvaManager.GetExercise(i).DesignFileNameSuffix;
                if (File.Exists(strBackupFile))
                {
                    File.Copy(strBackupFile, Path.Combine(strBackupPath, Path.GetFileName(strBackupFile)), true);
                }
            }
            for (int i = 0; i < GlobalVariablesSingleton.Study.MaxDiffManager.Count; i++)
            {
                MaxDiffExercise oExercise = GlobalVariablesSingleton.Study.MaxDiffManager.GetExercise(i);
                strBackupFile = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + oExercise.DesignFileNameSuffix;
                if (File.Exists(strBackupFile))
                {
                    File.Copy(strBackupFile, Path.Combine(strBackupPath, Path.GetFileName(strBackupFile)), true);
                }
            }

            // strBackupPath still holds the dated folder at this point, so the marker file is
            // written inside that folder and not in the parent recovery folder.
            DoNotCopyFileWriter.WriteFile(strBackupPath);
        }

        /// <summary>
        /// Lets the user pick a file and copies it into the study's "graphics" subfolder, creating
        /// the folder if needed. It returns true with the file name (no path) in strAddedFileTitle
        /// when the file is in place. It returns false when the dialog is not confirmed, the user
        /// cancels the replace prompt, or any exception occurs; the exception's message is shown in
        /// an error dialog.
        /// </summary>
        internal static bool AddToGraphicsFolder(IDialogService dialogService, IWin32Window parent, string strCaption, string strFilter, out string strAddedFileTitle)
        {
            strAddedFileTitle = null;
            try
            {
                OpenFileDialog oOpenFileDialog = new OpenFileDialog()
                {
                    Filter = strFilter,
                    InitialDirectory = GlobalVariablesSingleton.CurrentGraphicsDirectory,
                    Title = strCaption
                };

                // The dialog service gives a nullable result; only an explicit true counts as
                // confirmation, and null or false falls through to the final return false.
                bool? result = dialogService.Show(oOpenFileDialog, true);
                if (result != null && result.Value)
                {
                    // Remembers the chosen folder so the next open dialog starts there.
                    CurDirHelpersRemoveMe.SaveCurGraphicsDirFromPath(Path.GetDirectoryName(oOpenFileDialog.FileName));
                    var addedFileTitle = Path.GetFileName(oOpenFileDialog.FileName);

                    var fileDir = Path.GetDirectoryName(oOpenFileDialog.FileName);
                    var graphicsDir = GlobalVariablesSingleton.Study.StudyFolder + @"\graphics\";
                    if (!Directory.Exists(graphicsDir))
                    {
                        Directory.CreateDirectory(graphicsDir);
                    }

                    var src = Path.Combine(fileDir, addedFileTitle);
                    var dest = Path.Combine(graphicsDir, addedFileTitle);
                    // A same-named file already in the graphics folder is treated as identical,
                    // and left alone without asking, when its length and last write time both
                    // match the chosen file.
                    if (!File.Exists(dest))
                    {
                        File.Copy(src, dest);
                    }
                    else
                    {
                        var source = new FileInfo(src);
                        var destination = new FileInfo(dest);
                        if ((source.Length != destination.Length) || (source.LastWriteTime != destination.LastWriteTime))
                        {
                            var askIfFileShouldBeEditedMessage = $"There is an existing file with the same name ('{addedFileTitle}') in the study's graphics folder.\n\nWould you like to replace the existing file with the new file?";
                            var replaceAnswer = dialogService.Present(askIfFileShouldBeEditedMessage, "Replace Existing File?", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question);

                            // if the user cancels, return false
                            if (replaceAnswer == UserInteractionResult.Cancel)
                            {
                                return false;
                            }

                            // Answering No keeps the existing graphics file but still reports
                            // success with the chosen name, since a file of that name is then
                            // present in the study.
                            if (replaceAnswer == UserInteractionResult.Yes)
                            {
                                // copy the new document into the study and overwrite the old document.
                                File.Copy(src, dest, true);
                            }
                        }
                    }

                    strAddedFileTitle = addedFileTitle;
                    return true;
                }

                return false;
            }
            catch (Exception oEx)
            {
                dialogService.Present("Error: " + oEx.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Copies into a preview study only the parts of the original study that the preview's
        /// questions use. The survey access settings are cloned when at least one Login question
        /// exists. An exercise is cloned when the preview's question manager finds a question under
        /// the prefix "&lt;exercise name&gt;_", for example "CBC1_" for exercise "CBC1".
        /// </summary>
        internal static void AddPreviewStudyComponents(Study oPreviewStudy, ILighthouseProject oOrigStudy)
        {
            IQuestionManager qManager = oPreviewStudy.QuestionManager;

            // Handle Survey Login
            if (qManager.Count(q => q.QuestionType == QuestionType.Login) > 0)
            {
                oPreviewStudy.SurveyAccessManager = oOrigStudy.SurveyAccessManager.Clone();
            }

            // Handle ACA Exercises
            for (int i = 0; i <= oOrigStudy.AcaManager.Count - 1; i++)
            {
                // Each exercise is added as a Clone, so edits to the preview study do not reach
                // the original study's exercises.
                if (qManager.GetFirstIdxOfPrefix(oOrigStudy.AcaManager[i].Name + "_") >= 0)
                {
                    oPreviewStudy.AcaManager.Add((AcaExercise)oOrigStudy.AcaManager[i].Clone());
                }
            }

            // Handle ACBC Exercises
            for (int i = 0; i <= oOrigStudy.AcbcManager.Count - 1; i++)
            {
                if (qManager.GetFirstIdxOfPrefix(oOrigStudy.AcbcManager.GetExercise(i).Name + "_") >= 0)
                {
                    oPreviewStudy.AcbcManager.Add((AcbcExercise)oOrigStudy.AcbcManager.GetExercise(i).Clone());
                }
            }

            // Handle CBC Exercises
            for (int i = 0; i <= oOrigStudy.CbcManager.Count - 1; i++)
            {
                if (qManager.GetFirstIdxOfPrefix(oOrigStudy.CbcManager.GetExercise(i).Name + "_") >= 0)
                {
                    oPreviewStudy.CbcManager.Add((CbcExercise)oOrigStudy.CbcManager.GetExercise(i).Clone());
                }
            }

            // Handle CVA Exercises
            for (int i = 0; i <= oOrigStudy.CvaManager.Count - 1; i++)
            {
                if (qManager.GetFirstIdxOfPrefix(oOrigStudy.CvaManager.GetExercise(i).Name + "_") >= 0)
                {
                    oPreviewStudy.CvaManager.Add((CvaExercise)oOrigStudy.CvaManager.GetExercise(i).Clone());
                }
            }

            // Handle MaxDiff Exercises
            for (int i = 0; i <= oOrigStudy.MaxDiffManager.Count - 1; i++)
            {
                if (qManager.GetFirstIdxOfPrefix(oOrigStudy.MaxDiffManager.GetExercise(i).Name + "_") >= 0)
                {
                    oPreviewStudy.MaxDiffManager.Add((MaxDiffExercise)oOrigStudy.MaxDiffManager.GetExercise(i).Clone());
                }
            }
        }

        /// <summary>
        /// Returns the local test folder for uploading.
        /// </summary>
        [NotNull]
        internal static string GetLocalTestFolder([NotNull] ILighthouseProject lighthouseProject, UploadMode uploadMode, PreviewType previewType = PreviewType.Undefined)
        {
            // For UploadMode.Web the folder name is null, and Path.Combine throws
            // ArgumentNullException on a null argument, so this method is only usable with the
            // other upload modes.
            string uploadModeFolderName = UploadModeToFolderName(uploadMode, previewType);

            string localTestFolder = Path.Combine(GetLocalTestFolderRoot(lighthouseProject.StudyFolder, lighthouseProject.Name), uploadModeFolderName);
            // The folder is created on demand, so callers can write into the returned path
            // straight away; nothing already inside it is removed.
            if (!Directory.Exists(localTestFolder))
            {
                Directory.CreateDirectory(localTestFolder);
            }
            return localTestFolder;
        }

        /// <summary>
        /// Maps an upload mode to its subfolder under the local test root. All three test modes
        /// share "Test Survey", Preview depends on the preview type, and a mode outside the listed
        /// cases throws ArgumentOutOfRangeException.
        /// </summary>
        internal static string UploadModeToFolderName(UploadMode uploadMode, PreviewType previewType)
        {
            switch (uploadMode)
            {
                case UploadMode.Preview:
                    return PreviewTypeToFolderName(previewType);

                case UploadMode.Test:
                case UploadMode.TestWithOptions:
                case UploadMode.TestAdminModule:
                    return @"Test Survey";

                case UploadMode.AcbcTestDesign:
                    return @"ACBC Test Design";

                // Web uploads have no local test subfolder, so null is returned rather than a
                // name.
                case UploadMode.Web:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(uploadMode), uploadMode, null);
            }
        }

        /// <summary>
        /// Only PaperAndPencil gets its own folder; every other preview type, including Undefined,
        /// uses "Preview".
        /// </summary>
        internal static string PreviewTypeToFolderName(this PreviewType previewType)
        {
            if (previewType == PreviewType.PaperAndPencil)
            {
                return @"Paper-and-Pencil";
            }

            return @"Preview";
        }


        /// <summary>
        /// Returns the folder path where a local test folders should be created.
        /// </summary>
        internal static string GetLocalTestFolderRoot(string studyPath, string studyName)
        {
            // The root is machine-wide rather than per user, so every account on the computer
            // resolves the same study to the same folder.
            string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (GlobalVariablesSingleton.RunningUnitTests)
            {
                // we should not write in the CommonApplicationDatafolder during unit tests because the unit test account
                // does not have permissions on that folder.
                rootPath = Path.GetTempPath();
            }

            // The hash keeps two studies with the same name in different folders apart. For
            // example, "S1" opened from "C:\A" and from "D:\B" gets two different "S1_<hash>"
            // folders.
            return Path.Combine(rootPath, "Northwind Labs", "Lighthouse Studio", studyName + '_' + HashStudyPathToMd5(studyPath));
        }

        /// <summary>
        /// Shows a rename dialog and, once it is confirmed, broadcasts RENAME_QUESTION to the event
        /// manager's listeners. It returns true only when the rename went through; false means the
        /// dialog was dismissed, or the user declined the CBC design-file or conjoint data warning.
        /// </summary>
        internal static async Task<bool> RenameQuestionAsync(IQuestion question, Study study, WritePerlSymbolTable authoringSymbolTable, IEventManager eventManager, IDialogService dialogService)
        {
            var oldQuestionName = question.Name;
            // The callback validates each proposed name by sending a RENAME_QUESTION query to the
            // listeners; a cancelled query's error text is returned to the dialog to reject the
            // name, and null accepts it.
            NameSomethingViewModel vm = new NameSomethingViewModel((string newName) =>
            {
                var result = eventManager.InitiateQueryMessageAsync(EEventMessage.Enum.RENAME_QUESTION, oldQuestionName, newName).GetAwaiter().GetResult();
                if (result.Cancel)
                {
                    return result.Error;
                }

                return null;
            }, "Lighthouse Studio", "HID_WEB_RENAME", "Enter a new name for the question:", null, "?{char:23:a-zA-Z0-9}", oldQuestionName);
            NameSomethingWindow w = new NameSomethingWindow { DataContext = vm };

            var questionToRename = question;
            bool? dialogResult = dialogService.Show(w, true);
            if (dialogResult != null && dialogResult.Value)
            {
                // handle special case for CBC questions
                if (questionToRename.QuestionType == QuestionType.CbcFixed || questionToRename.QuestionType == QuestionType.CbcRandom)
                {
                    var cbcManager = (CbcManager)eventManager.GetListener("CbcManager");
                    if ( !cbcManager.ExerciseByName(questionToRename.Name).AllowInvalidateDesignFile() )
                    {
                        return false;
                    }
                }
                else if (Extensions.QuestionTypeExtensions.IsConjointType(question.QuestionType))
                {
                    var warningText = "Renaming your exercise will invalidate any collected data and any analysis runs or simulations will be deleted.\n\nWould you like to continue?";
                    var answer = dialogService.Present(warningText, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);

                    if (answer == UserInteractionResult.No)
                        return false;
                }

                // The rename action is sent only after every confirmation has passed, so a
                // declined warning leaves the question and its listeners unchanged.
                await eventManager.InitiateActionMessageAsync(EEventMessage.Enum.RENAME_QUESTION, oldQuestionName, vm.Name).ConfigureAwait(false);


                // handle Free Format questions
                if (question.QuestionType == QuestionType.FreeFormat)
                {
                    FreeFormatQuestion ffq = (FreeFormatQuestion)question;
                    // The reminder is only shown when the question has custom HTML and at least
                    // one variable, because only then can that HTML refer to the old variable
                    // names.
                    if (ffq.UserHTML != @"" && ffq.VariableCount > 0)
                    {
                        dialogService.Present("Please remember to update this question's HTML to use the renamed Free Format Variables.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                }

                // save the current question manager for the online study connection
                var oOnlineQuestionManagerOld = study.QuestionManager;
                // The symbol cache is refreshed against the question manager registered with the
                // event manager, which has just received the rename. The study's own question
                // manager is swapped in only for this call and put back afterwards.
                var questionManager = (IQuestionManager)eventManager.GetListener("QuestionManager");
                study.QuestionManager = questionManager;

                study.CalvaVelManager.RefreshCache(BRASATEC.Desktop.Data.Lighthouse.Scripting.SymbolTableType.Authoring);

                // restore the online study connection
                study.QuestionManager = oOnlineQuestionManagerOld;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Works on the current global study; the owner window is not passed on.
        /// </summary>
        internal static bool RenameQuestion(IWin32Window owner, IQuestion question)
        {
            return Extensions.QuestionExtensions.RenameQuestion(question, GlobalVariablesSingleton.Study);
        }


        /// <summary>
        /// Returns false, and fills oResult with an error, when the question takes part in a loop.
        /// strVerifyString is a format string where {0} receives the question type's description
        /// and {1} the question name, and the text is prefixed with "Loops - ".
        /// </summary>
        internal static bool VerifyQuestionNotInLoop(ILighthouseProject lighthouseProject, IQuestion oQuest, string strVerifyString, out ErrorQueryInfo oResult)
        {
            oResult = null;
            if (lighthouseProject.QuestionManager.IsQuestionInvolvedInLoop(oQuest.Name))
            {
                oResult = new ErrorQueryInfo(ErrorQueryType.Error, @"Loops - " + string.Format(strVerifyString, BRASATEC.Extensions.Core.EnumerationExtensions.ToDescription(oQuest.QuestionType), oQuest.Name));
                return false;
            }

            return true;
        }

        /// <summary>
        /// A new GUID names the folder, so each call creates and returns a different, empty folder
        /// under the temp path.
        /// </summary>
        internal static string GetUniqueTempFolder()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(strFolder);
            return strFolder;
        }

        /// <summary>
        /// Returns the name of the study file.
        /// </summary>      
        internal static string BuildFilename(EPath.Enum enumPath = EPath.Enum.NONE, bool bIncludeStudyname = false, string strExerciseName = "", string strAdditional = "", string strExtension = "")
        {
            string strFilename = "";
            string strPath = "";

            // The name is built from up to four parts in order: study name, exercise name (joined
            // to the study name with "_"), the additional text appended as-is, then the extension.
            // Study "S1", exercise "CBC1", additional "_design" and extension ".cho" give
            // "S1_CBC1_design.cho".
            if (bIncludeStudyname)
            {
                strFilename = GlobalVariablesSingleton.Study.Name;
            }

            if (strExerciseName != @"")
            {
                if (strFilename != @"")
                {
                    strFilename = strFilename + "_";
                }
                strFilename = strFilename + strExerciseName;
            }

            if (strAdditional != @"")
            {
                strFilename = strFilename + strAdditional;
            }

            strFilename = strFilename + strExtension;

            // An EPath value other than STUDY or CUR_DIR leaves the path empty, so only the bare
            // file name is returned.
            if (enumPath == EPath.Enum.NONE)
            {
                strPath = @"";
            }
            else if (enumPath == EPath.Enum.STUDY)
            {
                strPath = GlobalVariablesSingleton.Study.StudyFolder;
            }
            else if (enumPath == EPath.Enum.CUR_DIR)
            {
                strPath = GlobalVariablesSingleton.CurrentDirectory;
            }

            // With a path and an empty name the result is the folder itself; otherwise a backslash
            // joins the two, so "C:\S" plus "S1.brasatec" gives "C:\S\S1.brasatec".
            if (strPath != @"")
            {
                if (strFilename != @"")
                {
                    strFilename = strPath + @"\" + strFilename;
                }
                else
                {
                    strFilename = strPath;
                }
            }

            return strFilename;
        }

        /// <summary>
        /// Unlike GetLocalTestFolder, the subfolder name is given directly, and deleteContents
        /// empties an existing folder so output from an earlier run does not remain.
        /// </summary>
        internal static string EnsureLocalTestDestinationFolderExists(string destinationFolderName, ILighthouseProject lighthouseProject, bool deleteContents)
        {
            string localTestFolder = Path.Combine(GetLocalTestFolderRoot(lighthouseProject.StudyFolder, lighthouseProject.Name), destinationFolderName);
            if (!Directory.Exists(localTestFolder))
            {
                Directory.CreateDirectory(localTestFolder);
            }

            if (deleteContents)
            {
                PathHelpers.EmptyFolderContents(localTestFolder);
            }

            return localTestFolder;
        }

        /// <summary>
        /// Creates a unique, but consistent hash for each study so that multiple studies do not share the same local test folder names.
        /// This allows loading a study and  local study files to work consistently when opened from differnt computers or different 
        /// folders.
        /// </summary>
        /// <param name="studyPath"></param>
        /// <returns></returns>
        internal static string HashStudyPathToMd5(string studyPath)
        {
            // The study path is hashed as UTF-8 text and taken exactly as given, so the same
            // folder written with different letter case or a trailing backslash gives a different
            // hash.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(studyPath);

            using (var provider = System.Security.Cryptography.MD5.Create())
            {
                // MD5 always yields 16 bytes, so Aggregate always has input. Each byte is written
                // as uppercase hex with at least one digit, so 0x0A gives "A" and 0xAB gives "AB",
                // and the result is between 16 and 32 characters long.
                return provider
                    .ComputeHash(bytes)
                    .Select(b => b.ToString("X1"))
                    .Aggregate((x, y) => x + y);
            }
        }
    }

    /// <summary>
    /// Thin wrappers over process start and process listing from System.Diagnostics.
    /// </summary>
    public static class SystemHelpers
    {
        /// <summary>
        /// Opens a URL within the tool.
        /// </summary>
        /// <param name="strUrl">The URL to be opened.</param>
        /// <returns>True if the new page was opened, otherwise false.</returns>        
        public static bool OpenUrl(string strUrl, IDialogService dialogService)
        {
            // ShellExecute returns an empty string on success and the exception message on
            // failure, so any non-empty result means the browser could not be started; the user is
            // then shown the URL to open by hand.
            if (ShellExecute(@"open", strUrl, ProcessWindowStyle.Normal, @"", @"").Length > 0)
            {
                dialogService.Present("The default browser could not be opened.\n\nPlease open a browser and enter the following: " + strUrl, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Run a shell function 
        /// </summary>
        /// <param name="strOperation">Shell function to perform (such as "Open"/"Print"/"Explore").</param>
        /// <param name="strFile">The shell file to operate on.</param>
        /// <param name="enumAppWinStyle">The desired window state.</param>
        /// <param name="strParameters">Additional arguments.</param>
        /// <param name="strDirectory">The working directory.</param>
        /// <returns></returns>        
        public static string ShellExecute(string strOperation, string strFile, ProcessWindowStyle enumAppWinStyle, string strParameters = @"", string strDirectory = @"")
        {
            // Stays empty unless Process.Start throws, which makes the return value double as a
            // success flag.
            var strReturn = @"";
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    Verb = strOperation,
                    FileName = strFile,
                    WindowStyle = enumAppWinStyle,
                    Arguments = strParameters,

                    WorkingDirectory = strDirectory

                };
                // Any exception from starting the process is caught below, so callers get an error
                // message instead of an exception.
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
            }
            return strReturn;
        }


        /// <summary>
        /// Counts running processes whose name equals strProcessName, ignoring case under the
        /// current culture; the name is compared as the process reports it, without the ".exe"
        /// extension.
        /// </summary>
        internal static int ProcessCount(string strProcessName)
        {
            return Process.GetProcesses().Count(x => x.ProcessName.Equals(strProcessName, StringComparison.CurrentCultureIgnoreCase));
        }
    }
    
}
