/*
 * Makes browser previews and HTML printouts of a study. PreviewStudy refuses paper-and-pencil
 * previews, may show an information form for project previews, and then passes the work to
 * TestManager.RunTestOrPreviewStudy. PrintStudyHTML first writes the questionnaire and design
 * files into the preview folder through PrepareStudyFiles, then asks the Perl tools API to render
 * the study through the local test server. Both methods show the wait cursor and restore the
 * earlier cursor in a finally block, even when an exception is thrown. The services they use are
 * passed to the constructor and kept in read-only fields.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Files.Design.Binary.MaxDiff.Writer;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Files.Design.Binary.MaxDiff;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Manage preview functionality
    /// </summary>
    public class PreviewManager : IPreviewManager
    {
        private readonly ILicenseManager _licenseManager;
        private readonly IDialogService _dialogService;
        private readonly ILighthouseApplicationSettings _formsSettings;
        private readonly IEventManager _eventManager;
        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly IRestHandler _restHandler;

        /// <summary>
        /// Stores each dependency as given; the preview and print methods use these fields rather
        /// than taking the services as arguments.
        /// </summary>
        public PreviewManager(ILicenseManager licenseManager, IDialogService dialogService, ILighthouseApplicationSettings formsSettings, IEventManager eventManager, IPerlToolsApiProvider perlToolsApiProvider, IRestHandler restHandler)
        {
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            _formsSettings = formsSettings;
            _eventManager = eventManager;
            _perlToolsApiProvider = perlToolsApiProvider;
            _restHandler = restHandler;
        }

        /// <summary>
        /// Preview the study
        /// </summary>
        public void PreviewStudy(ILighthouseProject lighthouseProject, DataManager dataManager, PreviewType previewType, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, int startPage = 0, string exerciseName = "")
        {
            // This check runs before the cursor changes, so the exception leaves the cursor as it
            // was.
            if (previewType == PreviewType.PaperAndPencil)
            {
                throw new InvalidOperationException("Use IPaperAndPencilManager to generate paper and pencil files.");
            }

            // The current cursor is saved here so the finally block can put it back after the wait
            // cursor.
            var prevCursor = Cursor.Current;
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // The information form appears only for a Project preview, and only while the
                // Last_Settings.ShowPreviewMsg setting is true; when the setting is missing it
                // counts as true.
                if (previewType == PreviewType.Project)
                {
                    if (_formsSettings.GetSetting("Last_Settings.ShowPreviewMsg", true))
                    {
                        var previewInfoForm = new PreviewInfoForm();
                        _dialogService.Show(previewInfoForm, true);
                        // The form is disposed right after Show returns, so it cannot be used
                        // again.
                        previewInfoForm.Dispose();
                    }
                }
                // The preview runs in UploadMode.Preview, starting at startPage, with the injected
                // services and the caller's data manager, symbol table and configuration.
                TestManager.RunTestOrPreviewStudy(lighthouseProject, _licenseManager, _dialogService, UploadMode.Preview, true, symbolTable, configuration, dataManager, _eventManager,_restHandler, previewType, startPage);
            }
            finally
            {
                Cursor.Current = prevCursor;
            }
        }

        /// <summary>
        /// Generate study for printing to HTML
        /// </summary>
        public void PrintStudyHTML(ILighthouseProject lighthouseProject,
            EPrintToGraphicalFileType.Enum printToGraphicalType,
            string previewPath,
            string graphicsFolderName,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration)
        {
            var prevCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The files are always prepared as a Project preview, whatever print type was
                // asked for, and they are written into previewPath before the renderer is called.
                PrepareStudyFiles(_licenseManager,
                    lighthouseProject,
                    previewPath,
                    PreviewType.Project,
                    symbolTable,
                    configuration);

                // Both name switches are read from the study held in GlobalVariablesSingleton, not
                // from lighthouseProject.
                var showQuestionNames = GlobalVariablesSingleton.Study.QuestionManager.ShowQuestionNamesGPS.Checked;
                var showVariableNames = GlobalVariablesSingleton.Study.QuestionManager.ShowVariableNamesGPS.Checked;
                // True only for the HTML print type; every other type passes false.
                var printHtml = printToGraphicalType == EPrintToGraphicalFileType.Enum.HTML;

                // A backslash is added to both folder paths. The call is asynchronous but is
                // waited on with GetResult, so the method returns only when rendering has
                // finished, and a failure comes back as its original exception, not wrapped in an
                // AggregateException.
                _perlToolsApiProvider.StudyToHtml(
                        LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber,
                        lighthouseProject.Name,
                        previewPath + "\\",
                        showQuestionNames,
                        showVariableNames,
                        printHtml,
                        graphicsFolderName + "\\",
                        lighthouseProject.ProjectId)
                    .GetAwaiter()
                    .GetResult();
            }
            finally
            {
                Cursor.Current = prevCursor;
            }
        }

        /// <summary>
        /// Makes sure the output folder exists, writes the questionnaire script, then, for each
        /// CBC, CVA and MaxDiff exercise, either copies its design file from the study folder or
        /// builds a preview design when no such file exists.
        /// </summary>
        private void PrepareStudyFiles(ILicenseManager licenseManager,
            ILighthouseProject lighthouseProject,
            string path,
            PreviewType previewType,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration)
        {
            // CreateDirectory also creates any missing parent folders along the path.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // write the qst
            using (var qstWriter = new QstWriter(false))
            {
                // For example, a path of C:\prev and a project named Demo give
                // C:\prev\Demo_qst.cgi.
                var outputFileName = path + "\\" + lighthouseProject.Name + "_qst.cgi";
                qstWriter.WriteQst(lighthouseProject,
                    outputFileName,
                    string.Empty,
                    string.Empty,
                    true);
            }

            // create cbc design files

            if (lighthouseProject.CbcManager.Count > 0)
            {
                for (var i = 0; i < lighthouseProject.CbcManager.Count; i++)
                {
                    var cbcExercise = lighthouseProject.CbcManager.GetExercise(i);

                    // A CBC exercise with no question using its random-task prefix (index below 0)
                    // is skipped, so no design file is made for it.
                    var randTaskPrefix = cbcExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);
                    if (lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(randTaskPrefix) < 0)
                    {
                        continue;
                    }

                    // The source name comes from the global study's folder and name, and the
                    // destination from path and the project name; both end with the same exercise
                    // suffix.
                    var cbcSourceFileName = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + cbcExercise.DesignFileNameSuffix;
                    var cbcDestFileName = path + @"\" + lighthouseProject.Name + cbcExercise.DesignFileNameSuffix;
                    // copy the source to destination, overwriting the destination
                    if (!File.Exists(cbcSourceFileName))
                    {
                        // write the CBC to disk
                        var numFixed = lighthouseProject.QuestionManager.GetMaxQuestionNumFromPrefix(randTaskPrefix);
                        // The generated design uses the highest question number found for the
                        // random-task prefix.
                        var cbcDesignFile = new CbcDesignFile(lighthouseProject);
                        cbcDesignFile.WritePreviewDesignFile(cbcDestFileName, cbcExercise, numFixed);
                    }
                    else
                    {
                        // Overwriting is allowed, so a design file left from an earlier preview is
                        // replaced.
                        File.Copy(cbcSourceFileName, cbcDestFileName, true);
                    }
                }
            }

            // CVA exercise
            if (lighthouseProject.CvaManager.Count > 0)
            {
                // Unlike CBC, CVA exercises are not checked for matching questions; every one gets
                // a design file.
                for (var i = 0; i < lighthouseProject.CvaManager.Count; i++)
                {
                    var cvaExercise = lighthouseProject.CvaManager.GetExercise(i);

                    var sourceFileName = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + cvaExercise.DesignFileNameSuffix;
                    var destFileName = path + @"\" + lighthouseProject.Name + cvaExercise.DesignFileNameSuffix;
                    // copy the source to destination, overwriting the destination
                    if (!File.Exists(sourceFileName))
                    {
                        // write the CVA to disk
                        var numFixed = lighthouseProject.QuestionManager.GetMaxQuestionNumFromPrefix(cvaExercise.Name + @"_");
                        // The question count for the CVA design comes from the prefix made of the
                        // exercise name plus an underscore.
                        var cvaDesignFile = new CvaDesignFile();
                        cvaDesignFile.WritePreviewDesignFile(destFileName, cvaExercise, numFixed);
                    }
                    else
                    {
                        File.Copy(sourceFileName, destFileName, true);
                    }
                }
            }

            // MaxDiff exercise
            if (lighthouseProject.MaxDiffManager.Count > 0)
            {
                for (var i = 0; i < lighthouseProject.MaxDiffManager.Count; i++)
                {
                    var maxDiffExercise = lighthouseProject.MaxDiffManager.GetExercise(i);

                    var sourceFileName = GlobalVariablesSingleton.Study.StudyFolder + @"\" + GlobalVariablesSingleton.Study.Name + maxDiffExercise.DesignFileNameSuffix;
                    var destFileName = path + @"\" + lighthouseProject.Name + maxDiffExercise.DesignFileNameSuffix;
                    // copy the source to destination, overwriting the destination
                    if (!File.Exists(sourceFileName))
                    {
                        // write the MaxDiff to disk
                        var fileInfo = maxDiffExercise.GetDesignFileInfo(lighthouseProject.ListManager, lighthouseProject.QuestionManager, lighthouseProject.CalvaVelManager);
                        // A preview design is written as a single version.
                        var settings = new MaxDiffGenerationSettings { VersionCount = 1 };
                        // The designer builds a preview design from the included items, the set
                        // count and the items per set; its Value is used directly in the next
                        // line.
                        var designerResult = ((IMaxDiffDesigner)new MaxDiffDesigner(null, null)).CreatePreviewDesign(fileInfo.IncludedItems, fileInfo.SetCount, fileInfo.ItemsPerSet);
                        BRASATEC.Files.Writers.MaxDiff.Design.Binary.MaxDiffDesignBinaryFileWriter.WriteDesign(destFileName, designerResult.Value.Design, fileInfo, settings);
                    }
                    else
                    {
                        // The existing study design is copied over any file already at the
                        // destination.
                        File.Copy(sourceFileName, destFileName, true);
                    }
                }
            }
        }
    }
}
