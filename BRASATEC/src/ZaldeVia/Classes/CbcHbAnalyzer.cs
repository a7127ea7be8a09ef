/*
 * Run first checks the license and the covariates setting, gathers the included tasks and the
 * design, and writes a temporary build file that carries the byte sequence from
 * CompileEngineSettings. Once the user accepts the build report, GetEstimationEngine creates and
 * unlocks the COM engine, which estimates from that build file. Each respondent's utilities are
 * then read back from the same engine object and stored on the analysis run. A report workbook is
 * written from the run's utility provider, gets a settings summary sheet, and is saved as the
 * run's "report" output file. Declining the covariates warning, closing the report without OK, or
 * an unsuccessful estimate returns Cancelled; a failed build returns Error; a license overrun or a
 * failed unlock throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Shared.MemoryFile;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.ViewModels;
using Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using CoUtilGraph = global::Interop.Legacy.CoUtilGraph;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Runs CBC/HB estimation for one exercise on the COM CBC/HB engine: builds the HB build file with
    /// the engine settings, shows the build report, stores each respondent's utilities in the project
    /// and saves the report workbook as the "report" output file.
    /// </summary>
    public class CbcHbAnalyzer : CbcAnalyzerBase
    {
        public CbcHbAnalyzer(ILighthouseProject lighthouseProject, CbcExercise exercise, CbcExerciseAnalysisModel analysisModel)
            : base(lighthouseProject, exercise, analysisModel)
        {
        }

        protected override string AnalysisType => "HB estimation";

        protected override string EstimationType => "estimation";

        protected override bool IncludeWeight => false;

        public override async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            // A license overrun throws instead of returning a failed result, before Initialize and
            // before any progress is reported; the out detail is discarded.
            if (Exercise.IsLicenseExceeded(out _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CBC/HB"));
            }

            var startTime = DateTime.Now;
            Initialize(utilityRunManagerViewModel, window);
            _progress.Report(double.NaN, "Verifying CBC HB Settings...");

            var hbSettings = AnalysisModel.HbSettings;
            var alphaMatrixInfo = hbSettings.PopulationModelSettings.AlphaMatrixInfo;
            // Only the case of covariates chosen with none included asks the user. Yes goes on,
            // and both the build call below and CompileEngineSettings then treat covariates as not
            // used. No cancels without an error message.
            if (alphaMatrixInfo.XmlType == AlphaMatrixType.Covariates && alphaMatrixInfo.NumIncludedCovariates == 0
                && LighthouseApplicationSingleton.Instance.DialogService.Present("\"Use Covariates\" was checked,  but no variables have been specified.  If you proceed, no Covariates will be used in the estimation.  Are you sure you want to proceed?",
                    "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            // The same task list is checked and then handed to the design-file load and the build
            // file, so all three see the same tasks.
            var conjointTasks = GetIncludedConjointTasks();
            CheckForNoTasks(conjointTasks);
            CheckForFixedTasks(conjointTasks);
            var designFile = CheckAndLoadDesignFile(conjointTasks);

            // The engine writes its own files (draws, log, restart...) next to this base path; they go to
            // the run's output folder only when some of them were asked for.
            var outputFolder = hbSettings.SelectedOutputOptions.Values.Any(x => x) ? AnalysisHelpers.CreateAnalysisRunOutputPath(AnalysisModel.Name, LighthouseProject) : Path.GetTempPath();
            // This base path is written into the engine settings as the output path. It stays in
            // the temp folder unless at least one output option is on.
            var outputPath = Path.Combine(outputFolder, DateTime.Now.AppendTimestamp(AnalysisModel.Name));

            // GetTempFileName creates an empty temp file, and the build file is written into it.
            var buildFile = Path.GetTempFileName();
            // CompileEngineSettings runs while the arguments are evaluated, before the build is
            // made. A Custom Prior Alpha without means or variances therefore throws here, and no
            // build file is written.
            if (!MakeBuildFile(Classes.AnalysisType.CbcHb, conjointTasks, designFile, hbSettings.BestWorstTaskType, hbSettings.EstimateNoneIfPresent,
                buildFile, CompileEngineSettings(outputPath), hbSettings.VariableCoding,
                alphaMatrixInfo.XmlType == AlphaMatrixType.Covariates && alphaMatrixInfo.NumIncludedCovariates > 0,
                hbSettings.TaskWeight, "CBC/HB", out string buildReport, out _, LighthouseProject.DataManager))
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, "The estimation failed", null);
            }

            var buildReportForm = new BuildReportForm();
            buildReportForm.HelpRequested += (sender, hlpevent) => HelpProvider.ShowHelpTopic("cbc-hb-estimation-settings");
            // The report shows a warning icon when its text contains "warning" in any letter case;
            // otherwise it shows the information icon.
            buildReportForm.Initialize(buildReport, null, buildReport.Contains("warning", StringComparison.InvariantCultureIgnoreCase) ? UserInteractionIcon.Warning : UserInteractionIcon.Information);
            if (buildReportForm.ShowDialog(window.GetWin32Window()) != System.Windows.Forms.DialogResult.OK)
            {
                // Closing the report with anything but OK removes the temp build file before the
                // run is cancelled.
                File.Delete(buildFile);
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            _progress.Report(double.NaN, "Estimating...");
            // The engine is created and unlocked only after the user accepts the build report.
            var engine = GetEstimationEngine();
            // The utility graph COM object is handed to Estimate as its evaluator. Its parent is
            // set to the WPF window's native handle, passed as an Int32.
            var evaluator = (IUtilityGraph3)(CoUtilGraph.UtilityGraph)new CoUtilGraph.UtilityGraphClass();
            evaluator.SetParentWindow(new WindowInteropHelper(window).Handle.ToInt32());

            var success = engine.Estimate(buildFile, evaluator, null);
            // The analysis window is reactivated after the engine returns, whether or not the
            // estimate succeeded.
            window.Activate();
            if (!success)
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            // The utilities are read through a second interface of the same engine object. Reset
            // comes before the count and the per-respondent reads, which go by index from 0 to
            // count minus 1.
            var hbUtilities = (ICBCHBUtilities)engine;
            var records = new List<LighthouseUtilityRecord>();
            hbUtilities.Reset();
            int respondentCount = hbUtilities.GetNumRespondents();
            for (int i = 0; i < respondentCount; i++)
            {
                // GetUtilities fills both ref values for respondent i, replacing this empty array
                // and the zero fit.
                double[] utilities = new double[0];
                double fit = 0;
                string id = hbUtilities.GetRespondentID(i);
                hbUtilities.GetUtilities(i, ref fit, ref utilities);
                // Every record carries a fixed weight of 1.0.
                records.Add(new LighthouseUtilityRecord { ID = id, Fit = fit, Weight = 1.0, Utilities = utilities });
            }

            // The None parameter is stored as true only when the exercise has a None option and
            // EstimateNoneIfPresent is set. For example, a None option with EstimateNoneIfPresent
            // off stores false. It is stored before the respondents.
            await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(AnalysisModel, Exercise.NoneOptionSettings.NoneOption != CbcChoiceTaskNoneOption.NotPresent && hbSettings.EstimateNoneIfPresent).ConfigureAwait(false);
            await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, records).ConfigureAwait(false);

            var fpResults = new FarpointSpreadWrapper();
            // The utility provider is limited only in Demo licensing mode and only for a project
            // that is not the sample CBC study.
            bool isLimited = LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo && !LighthouseProject.IsSampleCbcStudy();
            // The provider is taken from the data manager after the respondents were updated
            // above.
            var utilityProvider = LighthouseProject.DataManager.GetUtilityProvider(AnalysisModel, isLimited);
            await new UtilityReportWriter("CBC/HB Report", AnalysisModel, utilityProvider, AnalysisModel.AttributeModel, LighthouseProject.GetProjectLabel(), Exercise.Name, "RLH", fpResults).WriteResultsAsync().ConfigureAwait(false);

            // Index 1 puts the settings summary second, after the first sheet the report writer
            // produced.
            fpResults.Sheets.Insert(1, AnalysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));
            for (int i = 0; i < fpResults.Sheets.Count; i++)
            {
                // Every sheet, the inserted summary included, is saved with protection off.
                fpResults.Sheets[i].Protect = false;
            }

            // The first sheet is the active one when the saved workbook opens.
            fpResults.ActiveSheetIndex = 0;

            using (var stream = new MemoryStream())
            {
                // The workbook is saved to memory rather than to disk, and its bytes are stored on
                // the run under the name "report".
                fpResults.SaveExcel(stream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.Exchangeable);
                await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
            }

            // The start time is the one taken before Initialize, so the result covers the settings
            // checks and the report dialog too.
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
        }

        /// <summary>
        /// Creates the COM CBC/HB engine and unlocks it with the A and then B key exchange; any failed
        /// step throws.
        /// </summary>
        private static CBCHBEngine GetEstimationEngine()
        {
            // The key starts null. Each Generate call fills it by ref, and the engine's Unlock
            // calls take it by ref as well.
            int[] key = null;
            var unlockModule = new UnlockModule();
            unlockModule.SetPrimes(new int[3, 4]);
            unlockModule.GenerateClientUnlockAKey(ref key);

            // The engine is created through COM from its CLSID.
            var engine = (CBCHBEngine)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC00801-5205-11D1-A694-444553540000")));

            // The unlock interface is a cast of the same engine object, not a separate object.
            var engineUnlock = (WellaDex.IUnlockModule)engine;
            // Step A passes only when the engine accepts the client key and the client then
            // verifies the key the engine handed back in the same variable.
            if (!engineUnlock.UnlockA(ref key) || !unlockModule.VerifyServerUnlockAKey(key))
            {
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            // The B key is generated from the state after step A, so B cannot run before A
            // succeeds.
            unlockModule.GenerateClientUnlockBKey(ref key);
            if (!engineUnlock.UnlockB(ref key))
            {
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            return engine;
        }

        /// <summary>
        /// The engine settings the build file carries. The engine reads them as a fixed sequence with
        /// no field names, so every write keeps its position, type and width.
        /// </summary>
        private byte[] CompileEngineSettings(string outputPath)
        {
            // Each Write appends to memFile in call order. The buffer is returned as a whole at
            // the end.
            var hbSettings = AnalysisModel.HbSettings;
            var populationModel = hbSettings.PopulationModelSettings;
            var options = hbSettings.SelectedOutputOptions;
            var constraints = AnalysisModel.Constraints;
            var memFile = new MemoryFile();

            // The sequence opens with these two fixed values, followed by the title text and the
            // output base path.
            memFile.Write((uint)0xE1E1E1E1);
            memFile.Write((int)0x00050000);
            // The title ends with the project label.
            memFile.Write("Valletec Software CBC/HB - " + LighthouseProject.GetProjectLabel());
            memFile.Write(outputPath);
            memFile.Write(hbSettings.BurnInIterations.Value);
            memFile.Write(hbSettings.SavedDraws.Value);
            // The skip count for saved draws is written only when SaveDraws is on; otherwise 1 is
            // written. For example, SaveDraws off with SkipDraws 10 writes 1.
            memFile.Write(hbSettings.SaveDraws.Value ? hbSettings.SkipDraws.Value : 1);
            memFile.Write(hbSettings.SkipGraph.Value);
            memFile.Write(hbSettings.SkipLog.Value);
            // The SaveDraws flag comes after the draw, graph and log values, not before them.
            memFile.Write(hbSettings.SaveDraws.Value);
            // Task weight applies only to constant-sum responses.
            memFile.Write(Exercise.ResponseType == CbcChoiceTaskResponseType.PerConcept ? hbSettings.TaskWeight.Value : 1.0);
            memFile.Write(hbSettings.EstimateNoneIfPresent.Value);

            // An Int16 count, then each constraint's type and its settings.
            if (constraints.Enabled && constraints.ConstraintCount > 0)
            {
                // Convert.ToInt16 throws an OverflowException for a count above 32767. When
                // constraints are disabled or there are none, a single zero count is written
                // instead.
                memFile.Write(Convert.ToInt16(constraints.ConstraintCount));
                for (int i = 0; i < constraints.ConstraintCount; i++)
                {
                    var constraintType = constraints.GetConstraintType(i);
                    // Each constraint's type is written as an Int16 ahead of its fields. A Level
                    // constraint is followed by three Int16 values, LinearZero by two and
                    // TwoLinears by three.
                    memFile.Write((short)constraintType);
                    switch (constraintType)
                    {
                        case BRASATEC.Analysis.Cbc.Constraints.CbcConstraintType.Level:
                            // For a Level constraint the fields are the attribute index and then
                            // two level indexes, each narrowed to Int16.
                            constraints.GetLevelConstraint(i, out int attribute, out int level1, out int level2);
                            memFile.Write(Convert.ToInt16(attribute));
                            memFile.Write(Convert.ToInt16(level1));
                            memFile.Write(Convert.ToInt16(level2));
                            break;
                        case BRASATEC.Analysis.Cbc.Constraints.CbcConstraintType.LinearZero:
                            constraints.GetLinearZeroConstraint(i, out int linearAttribute, out var comparator);
                            memFile.Write(Convert.ToInt16(linearAttribute));
                            memFile.Write(Convert.ToInt16(comparator));
                            break;
                        case BRASATEC.Analysis.Cbc.Constraints.CbcConstraintType.TwoLinears:
                            // For a TwoLinears constraint the comparator sits between the two
                            // attribute indexes.
                            constraints.GetTwoLinearsConstraint(i, out int attribute1, out var twoLinearsComparator, out int attribute2);
                            memFile.Write(Convert.ToInt16(attribute1));
                            memFile.Write(Convert.ToInt16(twoLinearsComparator));
                            memFile.Write(Convert.ToInt16(attribute2));
                            break;
                    }
                }
            }
            else
            {
                memFile.Write(Convert.ToInt16(0));
            }

            // Effects coding is 0; the dummy codings are 1.
            memFile.Write((short)(hbSettings.VariableCoding == VariableCodingMethod.CategoricalEffects ? 0 : 1));

            // The prior degrees of freedom and prior variance come first, then the flag for a
            // custom prior covariance matrix.
            memFile.Write(populationModel.PriorDegreesOfFreedom.Value);
            memFile.Write(populationModel.PriorVariance.Value);
            var priorCovarianceMatrixInfo = populationModel.PriorCovarianceMatrixInfo;
            memFile.Write(priorCovarianceMatrixInfo.Enabled);
            if (priorCovarianceMatrixInfo.Enabled)
            {
                var priorMatrix = priorCovarianceMatrixInfo.GetPriorCovarianceMatrix();
                // When the flag is on, the variable count n is followed by n×n values, row by row.
                // For n = 3 that is nine values: [0,0], [0,1], [0,2], [1,0] and so on.
                memFile.Write(priorCovarianceMatrixInfo.VariableCount);
                for (int i = 0; i < priorCovarianceMatrixInfo.VariableCount; i++)
                {
                    for (int j = 0; j < priorCovarianceMatrixInfo.VariableCount; j++)
                    {
                        memFile.Write(priorMatrix[i, j]);
                    }
                }
            }

            // The target acceptance and the random seed follow the population model values.
            memFile.Write(hbSettings.TargetAcceptance.Value);
            memFile.Write(hbSettings.RandomSeed.Value);
            // These constant flags hold their positions in the fixed sequence.
            memFile.Write(false);
            // The utility files (.hbu, .csv, layout) have no setting here: the utilities are stored in the project.
            memFile.Write(false);
            memFile.Write(false);
            // A key missing from the options dictionary throws here. These same options decided,
            // in Run, whether the output path is the run folder or the temp folder.
            memFile.Write(options["STD"]);
            memFile.Write(false);
            memFile.Write(options["ALP"]);
            memFile.Write(options["BET"]);
            memFile.Write(options["COV"]);
            memFile.Write(options["SUM"]);
            memFile.Write(options["PRC"]);
            memFile.Write(options["LOG"]);
            memFile.Write(true);
            // The engine always gets the en-US culture identifier, whatever the current culture
            // is.
            memFile.Write(CultureInfo.CreateSpecificCulture("en-US").LCID);
            memFile.Write((short)0);
            // The graph data kind is written as an Int16.
            memFile.Write((short)GraphData.PopulationAverages);

            // Two flags follow: covariates in use, then custom prior alpha in use.
            switch (populationModel.AlphaMatrixInfo.XmlType)
            {
                // With included covariates, the sequence is true, the coded covariate count, then
                // "Intercept" and one name per coded column. A categorical covariate gives
                // CategoryCount - 1 names; a numeric one gives its plain label. For example, a
                // categorical "Region" with 3 categories gives "Region (1)" and "Region (2)".
                case AlphaMatrixType.Covariates:
                    var alphaMatrixInfo = populationModel.AlphaMatrixInfo;
                    if (alphaMatrixInfo.NumIncludedCovariates > 0)
                    {
                        memFile.Write(true);
                        memFile.Write(alphaMatrixInfo.NumCodedCovariates);
                        memFile.Write("Intercept");
                        foreach (var info in alphaMatrixInfo.CovariateInfo.Where(c => c.Include))
                        {
                            for (int i = 0; i < (info.Type == VariableType.Categorical ? info.CategoryCount - 1 : 1); i++)
                            {
                                memFile.Write(info.Type == VariableType.Categorical ? $"{info.Label} ({i + 1})" : info.Label);
                            }
                        }
                    }
                    else
                    {
                        // Covariates chosen with none included write false, as the build call in
                        // Run does.
                        memFile.Write(false);
                    }

                    // In the covariates case the custom prior flag that follows is always false.
                    memFile.Write(false);
                    break;

                case AlphaMatrixType.CustomPrior:
                    // Both flags are written before the null checks. A throw discards the whole
                    // buffer, so no partial sequence is used.
                    memFile.Write(false);
                    memFile.Write(true);
                    var means = populationModel.AlphaMatrixInfo.CustomPriorAlphaMeans;
                    var variances = populationModel.AlphaMatrixInfo.CustomPriorAlphaVariances;
                    if (means == null)
                    {
                        throw new Exception("Please enter Prior Means when using Custom Prior Alpha.");
                    }

                    if (variances == null)
                    {
                        throw new Exception("Please enter Prior Variances when using Custom Prior Alpha.");
                    }

                    // The count n is followed by the n means, then n×n variances read row by row
                    // with n taken from the means.
                    memFile.Write(means.Length);
                    foreach (var mean in means)
                    {
                        memFile.Write(mean);
                    }

                    for (int i = 0; i < means.Length; i++)
                    {
                        for (int j = 0; j < means.Length; j++)
                        {
                            memFile.Write(variances[i, j]);
                        }
                    }

                    break;

                default:
                    // Any other alpha matrix type writes false for both covariates and custom
                    // prior.
                    memFile.Write(false);
                    memFile.Write(false);
                    break;
            }

            // The bytes are returned to Run, which passes them to MakeBuildFile.
            return memFile.BufferContents;
        }
    }
}
