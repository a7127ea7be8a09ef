/*
 * Runs a CBC interaction search for one exercise analysis and stores the resulting workbook as the
 * analysis "report" output. Run checks the license, collects the included tasks, loads the design
 * file, and builds the response table and respondents through the base class helpers. It can also
 * open a utility file, then awaits the search. The search model and a settings summary are written
 * into a ClosedXML report grid, and its bytes are handed to the project's data manager. The
 * progress display and wait cursor are set up first and restored in the finally block, whether the
 * run succeeds, returns early or throws.
 */
using FarPoint.Excel;
using BRASATEC.Analysis.Cbc.InteractionSearch;
using BRASATEC.Analysis.Cbc.InteractionSearch.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Cursors=System.Windows.Forms.Cursors;
using DataRow=System.Data.DataRow;
using DataRowCollection=System.Data.DataRowCollection;
using DataTable=System.Data.DataTable;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcInteractionSearchAnalyzer : CbcAnalyzerBase
    {
        protected override string AnalysisType => "interaction search";

        protected override string EstimationType => "interaction search";
        protected override bool IncludeWeight => true;

        public CbcInteractionSearchAnalyzer(ILighthouseProject lighthouseProject, CbcExercise exercise,
            CbcExerciseAnalysisModel analysisModel) : 
            base(lighthouseProject, exercise, analysisModel)
        {
            
        }
        
        public override async Task<BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>> Run(
            global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel utilityRunManagerViewModel,
            Window window)
        {
            // The license check runs before the try block, so a throw here leaves the cursor and
            // progress display untouched.
            if (Exercise.IsLicenseExceeded(out string _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CBC Interaction Search"));
            }

            var startTime = DateTime.Now;
            var oldCursor = Cursor.Current;
            var progressInterface = utilityRunManagerViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterface.Progress;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Initialize runs before any base class helper that reads the tasks, design or
                // answers.
                Initialize(utilityRunManagerViewModel, window);

                progress.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Preparing to search...", null));
                var includedTasks = GetIncludedConjointTasks();
                CheckForNoTasks(includedTasks);
                CheckForFixedTasks(includedTasks);

                var designFile = CheckAndLoadDesignFile(includedTasks);
                // The response table is built from the same included tasks and design file that
                // are checked and turned into respondents next.
                var resultSet = GetDataTable(BRASATEC.ZaldeVia.Classes.AnalysisType.CbcInteractionSearch, includedTasks, designFile,
                    AnalysisModel.LogitSettings.BestWorstTaskType, AnalysisModel.LogitSettings.EstimateNoneIfPresent, true);
                
                CheckAnswers(resultSet, includedTasks, AnalysisModel.LogitSettings.BestWorstTaskType,AnalysisModel.LogitSettings.EstimateNoneIfPresent);
                var respondents = MakeRespondents(includedTasks, resultSet, designFile,
                    AnalysisModel.LogitSettings.EstimateNoneIfPresent, AnalysisModel.LogitSettings.BestWorstTaskType);

                IConjointUtilityProvider utils = null;
                // An empty path means no utility file, so utils stays null; the report is later
                // told about this through utils == null.
                if (AnalysisModel.InteractionSearchHbuFile != "")
                {
                    utils = Analysis.LegacyUtilityFileDataProvider.Open(AnalysisModel.InteractionSearchHbuFile);
                }

                var interactionResult = await new CbcInteractionSearch(respondents,
                     Exercise.ResponseType, Exercise.NoneOptionSettings.NoneOption, AnalysisModel.AttributeModel,
                     utils, AnalysisModel.InteractionSearchConfidenceInterval, 1).SearchAsync(progress, progressInterface.CancellationToken).ConfigureAwait(false);

                // An Error status keeps the search's own message, while Canceled gets a fixed
                // message. Either way the method returns before any report is written.
                if (interactionResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Error)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>( BRASATEC.Shared.OperationResult.OperationResultStatus.Error, interactionResult.Message, null);
                else if (interactionResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled, "The search was canceled.", null);
                
                // Invariant culture keeps the report's number formatting independent of the user's
                // regional settings.
                var reportGrid = new ClosedXmlReportGrid(System.Globalization.CultureInfo.InvariantCulture);
                // BeginWriting opens the grid, and FinishedWriting closes it before the workbook
                // is saved; all content must be written between the two calls.
                reportGrid.BeginWriting(false, "");

                CbcInteractionSearchReportGenerator.GenerateReport(reportGrid,interactionResult.Model, AnalysisModel.InteractionSearchConfidenceInterval, 
                    utils == null, true);

                // The settings summary sheet is added after the search report, so it follows the
                // report in the workbook.
                AnalysisHelpers.GetSettingsSummarySheet(reportGrid, AnalysisModel,LighthouseProject);

                reportGrid.FinishedWriting();
                // The workbook is saved to memory and stored through the data manager under the
                // "report" key; no file is written here.
                using (var stream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(stream);
                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
                }

                // The result records only the start time captured before the search began.
                var result = new AnalyzerResult(startTime);
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Success, null, result);
            }
            finally
            {
                utilityRunManagerViewModel.EndInterfaceProgress();
                Cursor.Current = oldCursor;
            }   
        }
    }
}
