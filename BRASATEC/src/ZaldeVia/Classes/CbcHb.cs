/*
 * Runs a CBC hierarchical Bayes estimation for an exercise and stores its results under a named
 * run in the active respondents data table. ComputeClicked drives the flow: it checks the included
 * conjoint tasks and the design file, MakeHbBuildFile writes a build file that embeds the binary
 * settings block from CompileEngineSettings, GetEstimationEngine creates and unlocks the engine,
 * and the engine's Estimate reads that build file. Per-respondent utilities are then read back and
 * importances derived from them. Utilities, restart data, a spreadsheet report and an optional
 * value file are then saved. The Write* properties turn the user's file-option selections into
 * flags used both in the settings block and to decide which outputs are produced. m_strBuildFile
 * is set by MakeHbBuildFile and read by ComputeClicked, so the build step must come before
 * estimation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using FarPoint.Win.Spread;
using System.Media;
using System.IO;
using System.Windows.Forms;
using CoCBCHBEngineLib;
using CoUtilGraphLib;
using BRASATEC.Analysis;
using BRASATEC.Analysis.HB;
using BRASATEC.Application.MessageReporting;
using BRASATEC.App.ClassLibrary;
using BRASATEC.App.ClassLibrary.Constants;
using BRASATEC.App.ClassLibrary.Services.ExceptionHandling;
using BRASATEC.App.ClassLibrary.Services.Licensing;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.HB;
using BRASATEC.Data.HB.XmlData;
using BRASATEC.Data.IO;
using BRASATEC.Data.Legacy;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Modules.ExtensionMethods;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using ZalmeRex.Core;
using AldeTix.WPF;
using Alphaleonis.Win32.Filesystem;
using System.Linq;
using DateTimeHelpers = BRASATEC.ZaldeVia.Modules.DateTimeHelpers;
using IDialogService = global::WPF.Core.IDialogService;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using MessageBox = System.Windows.Forms.MessageBox;
using AldeTix.Wcf.Interfaces;
using static BRASATEC.ZaldeVia.Modules.EAnalysisSettings.Enum;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// HB variant of the CBC analysis; the base class supplies Initialize, the task checks,
    /// MakeBuildFile and the shared fields such as m_oExerciseAna, m_oExercise, m_oReporter and
    /// m_oWindow.
    /// </summary>
    public class CbcHb : CbcAnalysis
    {
        public CbcHb(IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService, licenseManager)
        {
        }

        protected override string AnalysisType
        {
            get { return "HB estimation"; }
        }

        protected override string EstimationType
        {
            get { return "estimation"; }
        }

        protected override bool IncludeWeight
        {
            get { return false; }
        }

        /// <summary>
        /// Temp file path created by MakeHbBuildFile and handed to the engine's Estimate; it is
        /// deleted if the user quits at the ready dialog.
        /// </summary>
        private string m_strBuildFile;

        /// <summary>
        /// Returns the time the run started on success, and null when the build step is declined or
        /// fails or the engine's Estimate returns false; exceptions pass through unchanged, and the
        /// cursor is restored in every case.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise,
                                                 IExerciseAna oExerciseAna,
                                                 string strRunName,
                                                 UtilityRunManagerViewModel utilityRunManagerViewModel,
                                                 Window window)
        {
            // Captured before any work so the returned value marks the start of the run, not its
            // end.
            DateTime dtFirst = DateTime.Now;
            Cursor oCurCursor = Cursor.Current;

            try
            {
                Initialize(oExercise, oExerciseAna, utilityRunManagerViewModel, window);

                // With no file outputs selected, the system temp folder is used; a path is still
                // needed because the settings block and the restart-file handling always use it.
                string strOutPath = WriteAnyFiles
                                        ? Analyzer.CreateAnalysisManagerPath(strRunName, m_oWindow)
                                        : Path.GetTempPath();

                ((IReportProgress)m_oReporter).SendMessage("Verifying CBC HB Settings...");

                var cbcTasks = GetIncludedConjointTasks();

                CheckForNoTasks(cbcTasks);
                CheckForFixedTasks(cbcTasks);

                CbcDesignFile oDesignFile = CheckAndLoadDesignFile(cbcTasks);

                // From here strOutPath is a base name, not a folder: folder, run name and
                // timestamp, onto which ".restart", ".val", ".log" and ".res" are appended or
                // swapped; for example folder "C:\Out" and run "Run1" become "C:\Out\Run1" plus
                // the timestamp.
                strOutPath = DateTimeHelpers.AppendTimestamp(Path.Combine(strOutPath, strRunName), DateTime.Now);

                // Wraps the WPF window so the WinForms dialog and the utility graph can use it as
                // an owner handle.
                var oWin32Window = new Wpf32Window(window);

                // False means the build failed, the user declined the covariates warning, or quit
                // at the ready dialog; nothing has been estimated yet.
                if (!MakeHbBuildFile(cbcTasks, oDesignFile, strOutPath, strRunName, oWin32Window))
                {
                    return null;
                }

                ICBCHBEngine oEngine = GetEstimationEngine();

                ((IReportProgress)m_oReporter).SendMessage("Estimating...");

                // Graph object passed to the engine for display during estimation, parented to the
                // calling window.
                var oUtilGraphMain = (CoCBCHBEngineLib.IUtilityGraph2)new UtilityGraphClass();
                oUtilGraphMain.SetParentWindow(oWin32Window.Handle.ToInt32());

                // A failed or stopped estimation still stores any restart file the engine wrote,
                // so a later run with the same name can offer to resume from it.
                if (!oEngine.Estimate(m_strBuildFile, oUtilGraphMain, null))
                {
                    WriteResFileToDbIfProperty(strRunName, strOutPath);
                    return null;
                }

                // Brings the main window back to the front after the engine's graph window.
                m_oWindow.Activate();

                var oHBUtilities = (ICBCHBUtilities)oEngine;

                var oUtilityRecords = new List<LighthouseUtilityRecord>();

                // Reset is called before respondents are read back by index.
                oHBUtilities.Reset();

                int nRespondents = oHBUtilities.GetNumRespondents();

                // One utility record per respondent index from 0 to nRespondents-1; the engine
                // replaces the empty utilities array and the fit value through the ref arguments.
                for (int j = 0; j < nRespondents; j++)
                {
                    double[] dbUtilities = new double[0];
                    double dbFit = 0;

                    string strResp = oHBUtilities.GetRespondentID(j);
                    oHBUtilities.GetUtilities(j, ref dbFit, ref dbUtilities);

                    var attribsIncludingIntercept = m_oExerciseAna.GetAttributeModel(false);
                    // Importances are derived from this respondent's utilities using the attribute
                    // model fetched on the line above.
                    double[] impts = UtilityConvert.GetImportances(attribsIncludingIntercept, dbUtilities);

                    // Weight is fixed at 1 and the group number at -1 for every record.
                    var utilRecord = new LighthouseUtilityRecord
                    {
                        ID = strResp,
                        UtilityFit = dbFit,
                        Weight = 1,
                        Utilities = dbUtilities,
                        LatentClassGroupNumber = -1,
                        Importances = impts
                    };

                    oUtilityRecords.Add(utilRecord);
                }

                // The None flag is true only when the exercise includes a None alternative and the
                // HB settings ask to estimate it; the same condition adds one variable in the
                // restart compatibility check in MakeHbBuildFile.
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName,
                    m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE
                    && (bool)m_oExerciseAna.HBSettings.EstimateNoneIfPresent);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, oUtilityRecords, false);

                // The level values file is written only when the individual utilities output is
                // selected.
                if (WriteHbu)
                {
                    CreateValFile(strOutPath);
                }

                // Restart data is stored after a successful run as well, replacing what the run
                // had before when a new ".restart" file exists.
                WriteResFileToDbIfProperty(strRunName, strOutPath);

                // The report is built in an in-memory spreadsheet and is never written to disk
                // here.
                var spreadWrapper = new FarpointSpreadWrapper { Spread = new FpSpread() };

                // The third argument is true only under a demo license when the study is not
                // recognized as the sample CBC study.
                new UtilityReportWriter(
                    RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(strRunName),
                    m_oExerciseAna.AttributeInfo, (LicenseManager.IsDemo
                        && !SampleChecker.IsSampleCbcStudy(LicenseManager, DialogService, true)))
                    {
                        FarPointSpreadWrapper = spreadWrapper,
                        FitDescription = "RLH",
                        StudyName = GlobalVariablesSingleton.Study.Name,
                        ExerciseName = oExercise.Name,
                        Title = "CBC/HB Report",
                        AttMgr = m_oExercise.AttManager
                    }.WriteResults();

                // Inserted at index 1, so the settings summary follows the first sheet written by
                // the report writer.
                spreadWrapper.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, nRespondents.ToString(), AnalysisSettingsEnum.CBC_HB));

                // Every sheet is unprotected before export so the saved workbook can be edited.
                for (int i = 0; i < spreadWrapper.SheetCount; i++)
                {
                    spreadWrapper.Spread.Sheets[i].Protect = false;
                }

                // Makes the first sheet the active one in the saved workbook.
                spreadWrapper.Sheet = 0;

                // The workbook bytes are stored as the run's "report" output file in the
                // respondents data table.
                using (var excelMemoryStream = new MemoryStream())
                {
                    spreadWrapper.Spread.SaveExcel(excelMemoryStream, FarPoint.Excel.ExcelSaveFlags.AllowOverwriteDataFields
                                                                        | FarPoint.Excel.ExcelSaveFlags.IncludeBoundDataFields
                                                                        | FarPoint.Excel.ExcelSaveFlags.SaveCustomRowHeaders);

                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>("report", excelMemoryStream.ToArray()) });
                }

                return dtFirst;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Cursor.Current = oCurCursor;
            }
        }

        /// <summary>
        /// WriteRes is always true, so this runs on every call; it reads "&lt;base&gt;.restart"
        /// when the engine wrote one, stores its bytes under the run name and deletes the file. If
        /// the file is missing, the stored restart data is left unchanged.
        /// </summary>
        private void WriteResFileToDbIfProperty(string strRunName, string strOutputPath)
        {
            if (WriteRes)
            {
                string strResFile = strOutputPath + ".restart";

                if (File.Exists(strResFile))
                {
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateRestartFile(strRunName, File.ReadAllBytes(strResFile));

                    if (File.Exists(strResFile)) { File.Delete(strResFile); }
                }
            }
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// The miscellaneous HB output files offered for selection; each one maps to one of the
        /// Write* flags below.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>
                       {
                           MiscFileOptions.HB_ALPHAS,
                           MiscFileOptions.HB_COVARIANCES,
                           MiscFileOptions.HB_MEAN_BETAS,
                           MiscFileOptions.HB_PRIOR_COVARIANCES,
                           MiscFileOptions.HB_STD_DEV,
                           MiscFileOptions.HB_SUMMARY_TXT,
                           MiscFileOptions.HB_LOG
                       };
        }

        /// <summary>
        /// The three Selected* properties read and write straight through to the exercise's HB
        /// settings, which is where the Write* properties look, so a change here alters the flags
        /// sent to the engine.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteReportOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteReportOptions = value; }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteUtilityOptions = value; }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteMiscOptions = value; }
        }

        /// <summary>
        /// Any existing ".val" file at the base name is deleted first so the writer starts fresh.
        /// </summary>
        private void CreateValFile(string strOutputPath)
        {
            string strOutPath = strOutputPath + ".val";

            if (File.Exists(strOutPath))
            {
                File.Delete(strOutPath);
            }

            LegacyLevelValuesFileWriter.Create(strOutPath,
                (m_oExerciseAna.AttributeInfo));
        }

        /// <summary>
        /// Writes the build file, offers restart data from an earlier run with the same name,
        /// optionally logs the problem report, and shows a confirmation dialog; returns true only
        /// when the user chooses to estimate.
        /// </summary>
        private bool MakeHbBuildFile(List<IQuestion> oConjointTasks,
                                     CbcDesignFile oDesignFile,
                                     string strOutputPath,
                                     string strRunName,
                                     IWin32Window window)
        {
            var alphaMatrixInfo = m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo;
            // Covariates are used only when the alpha type is Covariates and at least one
            // covariate is included.
            bool useCovariates =
                alphaMatrixInfo.NumIncludedCovariates > 0 &&
                     (alphaMatrixInfo.Type == AlphaMatrixType.Covariates);

            // GetTempFileName creates an empty file, which MakeBuildFile then fills.
            m_strBuildFile = Path.GetTempFileName();
            string strProblemReport;
            int nTotalTasks;

            // Besides writing the file, the base method returns a problem report for the dialog
            // and the total task count used below to check restart compatibility.
            if (!MakeBuildFile(
                    CBC_HB,
                    oConjointTasks,
                    oDesignFile,
                    m_oExerciseAna.HBSettings.BestWorstTaskType,
                    m_oExerciseAna.HBSettings.EstimateNoneIfPresent,
                    m_strBuildFile,
                    CompileEngineSettings(strOutputPath),
                    m_oExerciseAna.HBSettings.VariableCoding,
                    useCovariates,
                    m_oExerciseAna.HBSettings.TaskWeight,
                    "CBC/HB",
                    out strProblemReport,
                    out nTotalTasks))
            {
                return false;
            }

            // With Covariates chosen but none included, the build above already ran without
            // covariates; this only lets the user stop before estimating.
            if (alphaMatrixInfo.Type == AlphaMatrixType.Covariates && alphaMatrixInfo.NumIncludedCovariates == 0)
            {
                if (MessageBox.Show("\"Use Covariates\" was checked,  but no variables have been specified.  If you proceed, no Covariates will be used in the estimation.  Are you sure you want to proceed?",
                    "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return false;
                }
            }

            StringBuilder sbReport = new StringBuilder(strProblemReport);

            // Restart data stored by an earlier run of the same name; null means there is nothing
            // to offer.
            byte[] restartFileBytes = RespondentsDataTable.ActiveRespondentsDataTable.GetRestartFile(strRunName);

            if (restartFileBytes != null)
            {
                // The stored bytes are written to a temp file because ReadRestartFile reads from a
                // path.
                string restartFile = Path.GetTempFileName();
                File.WriteAllBytes(restartFile, restartFileBytes);

                int nRestartTotalTasks = 0;
                int numVariables = 0;
                int numCovariates = 0;
                int iterationsCompleted = 0;

                bool bRestartFileRead = ReadRestartFile(
                    restartFile,
                    ref nRestartTotalTasks,
                    ref numVariables,
                    ref numCovariates,
                    ref iterationsCompleted);
                   
                // Expected variable count is the coded parameter count for the chosen coding, plus
                // one when a None alternative is estimated; for example 10 coded parameters with
                // None estimated gives 11, and the restart header must say 11.
                int effectiveNumVariables = ((IAttributeModel) m_oExerciseAna.AttributeInfo).GetCodedParameterCount(m_oExerciseAna.HBSettings.VariableCoding, false, false);
                if ((bool)m_oExerciseAna.HBSettings.EstimateNoneIfPresent
                    && m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE)
                {
                    effectiveNumVariables++; 
                }

                // Without covariates the expected covariate count is 1; with covariates it is the
                // coded covariate count.
                int effectiveNumCovariates = 1;
                if (alphaMatrixInfo.Type == AlphaMatrixType.Covariates)
                {
                    effectiveNumCovariates = alphaMatrixInfo.NumCodedCovariates;
                }

                // All four checks must pass before the question is asked, since && stops at the
                // first false; a header with only four values returns false and so never matches.
                if (bRestartFileRead &&
                    nRestartTotalTasks == nTotalTasks &&
                    numVariables == effectiveNumVariables &&
                    numCovariates == effectiveNumCovariates &&
                    MessageBox.Show(
                        $"A compatible restart file is available containing {iterationsCompleted} iterations.  Would you like to use these data in estimation?",
                        "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Copied to the base name with a ".res" extension, overwriting any file there;
                    // for example "C:\Out\Run1_stamp" becomes "C:\Out\Run1_stamp.res".
                    File.Copy(restartFile, Path.ChangeExtension(strOutputPath, ".res"), true);
                    File.Delete(restartFile);
                    sbReport.Append("Estimation will use restart data from the previous CBC HB analysis run.");
                }
            }

            // Write the HB log file
            if (WriteLog)
            {
                // Opened in append mode with UTF-8, so the report is added to any existing log at
                // that path.
                StreamWriter oWriter = new StreamWriter(Path.ChangeExtension(strOutputPath, ".log"), true, System.Text.Encoding.UTF8);
                oWriter.Write(sbReport.ToString());
                oWriter.Close();
            }

            ((IReportProgress)m_oReporter).SendMessage("Waiting...");

            // Shows the problem report read-only in a fixed-width font; the OK button starts
            // estimation and the Cancel button quits.
            var oForm = new Report2Form
            {
                HelpContextId = "GeneralHBEstimation",
                Text = "Ready to Estimate Utilities",
                TextFont = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))),
                OkCaption = "Estimate Utilities",
                CancelCaption = "Quit",
                Report = sbReport.ToString(),
                ReadOnly = true,
                StartPosition = FormStartPosition.CenterParent
            };

            try
            {
                SystemSounds.Asterisk.Play();

                // On Quit the build file is deleted, with any delete error ignored, and false
                // stops ComputeClicked before estimation.
                if (JintMethods.ShowDialog((IJintControlProviderForm)oForm, window) == DialogResult.Cancel)
                {
                    try
                    {
                        File.Delete(m_strBuildFile);
                    }
                    catch
                    {
                    }
                    return false;
                }
            }
            finally
            {
                // The form is disposed whether the user estimates, quits or an exception occurs.
                if (oForm != null) ((IDisposable)oForm).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Creates the engine and runs a two-step unlock: the A key is generated, passed to the
        /// engine and verified, then the B key is generated and passed. A failure at any of the
        /// three steps throws the same message.
        /// </summary>
        private static ICBCHBEngine GetEstimationEngine()
        {
            var oCBCHBEngine = new CBCHBEngineClass();

            var oUnlockModule = oCBCHBEngine as WellaDex.IUnlockModule;

            var oModule = LighthouseUnlockModule.CreateCOM(LighthouseUnlockModule.UnlockType.CBC_HB);

            // Starts as null; GenerateClientUnlockAKey fills it through the ref argument.
            int[] anClientUnlockAKey = null;

            oModule.GenerateClientUnlockAKey(ref anClientUnlockAKey);

            if (oUnlockModule.UnlockA(ref anClientUnlockAKey))
            {
                if (oModule.VerifyServerUnlockAKey(anClientUnlockAKey))
                {
                    // The same array variable is reused to carry the B key.
                    oModule.GenerateClientUnlockBKey(ref anClientUnlockAKey);

                    if (!oUnlockModule.UnlockB(ref anClientUnlockAKey))
                    {
                        throw new Exception(
                            "The engine module could not be unlocked.  Please make sure the module is the correct version.");
                    }
                }
                else
                {
                    throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                }
            }
            else
            {
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            return oCBCHBEngine;
        }

        /// <summary>
        /// Builds the binary settings block embedded in the build file. Fields are written one
        /// after another with no names or tags, so the order and type of each Write call is the
        /// format: moving a call, changing a cast or skipping a branch shifts every later field.
        /// </summary>
        private byte[] CompileEngineSettings(string outputPath)
        {
            CHbSettings oSettings = m_oExerciseAna.HBSettings;

            var memFile = new MemoryFile();

            // Two fixed header values are written before any settings.
            memFile.Write((uint)0xE1E1E1E1);
            memFile.Write((int)0x00050000);
            memFile.Write("Valletec Software CBC/HB - " + GlobalVariablesSingleton.Study.Name);
            memFile.Write(outputPath);
            memFile.Write(oSettings.NumBurnInIterations.Value);
            memFile.Write(oSettings.NumSavedDraws.Value);
            // The skip interval is written only when draws are saved; otherwise 1 is written.
            memFile.Write(oSettings.SaveDraws.Value ? oSettings.SkipDraw.Value : 1);
            memFile.Write(oSettings.SkipGraph.Value);
            memFile.Write(oSettings.SkipLog.Value);
            memFile.Write(oSettings.SaveDraws.Value);
            // Task weight applies only to constant-sum responses; any other response type writes
            // 1.0.
            memFile.Write(m_oExercise.ResponseType == ECbcResponseType.Enum.CONSTANT_SUM ? (double)m_oExerciseAna.HBSettings.TaskWeight : 1.0);
            memFile.Write(oSettings.EstimateNoneIfPresent);
            // Constraint block: an Int16 count, then for each constraint an Int16 type code and
            // its fields, all Int16; disabled or empty constraints write just a zero count.
            // Convert.ToInt16 throws OverflowException for values above 32767.
            if (m_oExerciseAna.Constraints.Enabled && m_oExerciseAna.Constraints.ConstraintCount > 0)
            {
                memFile.Write(Convert.ToInt16(m_oExerciseAna.Constraints.ConstraintCount));

                for (int i = 0; i < m_oExerciseAna.Constraints.ConstraintCount; ++i)
                {
                    // set the type of constraint
                    memFile.Write(m_oExerciseAna.Constraints.GetConstraintType(i).ToInt16());

                    // set its settings based on its type
                    switch (m_oExerciseAna.Constraints.GetConstraintType(i))
                    {
                        // Four Int16 values per level constraint in total: type, attribute, sign,
                        // level.
                        case ConstraintType.LevelConstraint:
                            {
                                int attributeIndex = 0, levelSign = 0, levelIndex = 0;
                                m_oExerciseAna.Constraints.GetLevelConstraint(i, ref attributeIndex, ref levelSign, ref levelIndex);

                                memFile.Write(Convert.ToInt16(attributeIndex));
                                memFile.Write(Convert.ToInt16(levelSign));
                                memFile.Write(Convert.ToInt16(levelIndex));
                            }
                            break;
                        // Three Int16 values per linear-zero constraint: type, attribute,
                        // comparator.
                        case ConstraintType.LinearZeroConstraint:
                            {
                                int attributeIndex = 0;
                                ConstraintComparator comparator = ConstraintComparator.EqualTo;

                                m_oExerciseAna.Constraints.GetLinearZeroConstraint(i, ref attributeIndex, ref comparator);

                                memFile.Write(Convert.ToInt16(attributeIndex));
                                memFile.Write(Convert.ToInt16(comparator));
                            }
                            break;
                        // Four Int16 values per constraint: type, first index, comparator, second
                        // index.
                        case ConstraintType.TwoLinearsConstraint:
                            {
                                int indexOne = 0, indexTwo = 0;
                                ConstraintComparator comparator = ConstraintComparator.EqualTo;

                                m_oExerciseAna.Constraints.GetTwoLinearsConstraint(i, ref indexOne, ref comparator, ref indexTwo);

                                memFile.Write(Convert.ToInt16(indexOne));
                                memFile.Write(Convert.ToInt16(comparator));
                                memFile.Write(Convert.ToInt16(indexTwo));
                            }
                            break;
                    }
                }
            }
            else
            {
                memFile.Write(Convert.ToInt16(0));
            }

            // Effects coding is written as 0 and dummy coding as 1; any other coding writes
            // nothing here.
            switch (oSettings.VariableCoding)
            {
                case VariableCodingMethod.EffectsCoding:
                    memFile.Write((short)0);
                    break;

                case VariableCodingMethod.DummyCoding:
                    memFile.Write((short)1);
                    break;
            }

            // After the degrees of freedom, variance and custom-matrix flag, a custom matrix adds
            // its size N and then N×N values row by row; for N = 3 that is 9 doubles after the
            // size.
            memFile.Write(oSettings.CovariatesSettings.PriorDegreesOfFreedom.Value);
            memFile.Write(oSettings.CovariatesSettings.PriorVariance.Value);
            memFile.Write(oSettings.UseCustomPriorCovarianceMatrix);
            if (oSettings.UseCustomPriorCovarianceMatrix)
            {
                var priorMatrix = oSettings.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix();
                memFile.Write(oSettings.PriorCovarianceMatrixInfo.VariableCount);
                for (int i = 0; i < oSettings.PriorCovarianceMatrixInfo.VariableCount; i++)
                {
                    for (int j = 0; j < oSettings.PriorCovarianceMatrixInfo.VariableCount; j++)
                    {
                        memFile.Write(priorMatrix[i, j]);
                    }
                }
            }

            // Acceptance target, seed and a constant false are followed by the eleven output flags
            // in a fixed order ending with WriteRes.
            memFile.Write(oSettings.TargetAcceptance.Value);
            memFile.Write(oSettings.RandomSeed.Value);
            memFile.Write(false);
            memFile.Write(WriteHbu);
            memFile.Write(WriteCsv);
            memFile.Write(WriteStd);
            memFile.Write(WriteLay);
            memFile.Write(WriteAlp);
            memFile.Write(WriteBet);
            memFile.Write(WriteCov);
            memFile.Write(WriteSum);
            memFile.Write(WritePrc);
            memFile.Write(WriteLog);
            memFile.Write(WriteRes);
            // The en-US locale ID is written regardless of the user's culture.
            memFile.Write(System.Globalization.CultureInfo.CreateSpecificCulture("en-US").LCID);
            memFile.Write((short)0);
            memFile.Write(GraphData.Values.ToInt16());

            var alphaMatrixInfo = oSettings.CovariatesSettings.AlphaMatrixInfo;

            // Alpha block: a covariates flag with its payload, then a custom-prior flag with its
            // payload. None writes false, false; Covariates writes its data or false, then false;
            // CustomPriorAlpha writes false, true, then the means and variances.
            switch (oSettings.CovariatesSettings.AlphaMatrixInfo.XmlType)
            {
                case AlphaMatrixType.None:
                    memFile.Write(false);
                    memFile.Write(false);
                    break;
                case AlphaMatrixType.Covariates:
                    {
                        if (alphaMatrixInfo.NumIncludedCovariates > 0)
                        {
                            memFile.Write(true);

                            // The count is followed by an "Intercept" label and then one label per
                            // coded covariate column.
                            memFile.Write(alphaMatrixInfo.NumCodedCovariates);

                            memFile.Write("Intercept");

                            foreach (var info in alphaMatrixInfo.CovariateInfo)
                            {
                                if (info.Include)
                                {
                                    // A categorical covariate with k categories adds k-1 labels
                                    // and any other type adds one; for example Region with 4
                                    // categories gives "Region (1)", "Region (2)", "Region (3)".
                                    for (int i = 0; i < (info.Type == CovariateType.Categorical ? info.NumCategories - 1 : 1); ++i)
                                    {
                                        memFile.Write(info.Type == CovariateType.Categorical ? string.Format("{0} ({1})", info.Label, (i + 1)) : info.Label);
                                    }
                                }
                            }
                        }
                        else
                        {
                            memFile.Write(false);
                        }

                        memFile.Write(false);
                        break;
                    }
                case AlphaMatrixType.CustomPriorAlpha:
                    {
                        memFile.Write(false);
                        memFile.Write(true);

                        var mean = alphaMatrixInfo.CustomPriorAlphaMeans;
                        var vari = alphaMatrixInfo.CustomPriorAlphaVariances;

                        // Missing means or variances throw before their sizes are written, which
                        // ends the whole compute call.
                        if (mean == null)
                        {
                            throw new Exception("Please enter Prior Means when using Custom Prior Alpha.");
                        }

                        if (vari == null)
                        {
                            throw new Exception("Please enter Prior Variances when using Custom Prior Alpha.");
                        }

                        memFile.Write(mean.Length);

                        foreach (var m in mean)
                        {
                            memFile.Write(m);
                        }
                        // The variance matrix is written as mean.Length squared values, row by
                        // row, with its size taken from the means.
                        for (int i = 0; i < mean.Length; ++i)
                        {
                            for (int j = 0; j < mean.Length; ++j)
                            {
                                memFile.Write(vari[i, j]);
                            }
                        }

                        break;
                    }

            }
            return memFile.BufferContents;
        }

        /// <summary>
        /// Reads only the first line of the restart file and splits it on whitespace. Four tokens
        /// returns false, which the caller treats as incompatible; any count other than four or
        /// five throws. With five tokens the first four are parsed into the ref arguments, for
        /// example "300 11 1 2000 ..." gives 300, 11, 1 and 2000.
        /// </summary>
        public static bool ReadRestartFile(string strFileName,
                                           ref int iNumRespondents,
                                           ref int iNumVariables,
                                           ref int iNumCovariates,
                                           ref int iNumIterations)
        {
            using (var oReader = new StreamReader(strFileName))
            {
                string strLine = oReader.ReadLine();

                string[] strElem = strLine.Split();

                if (strElem.Length == 4) // this is for backward compatibility (not including number of covariates)
                {
                    return false;
                }

                if (strElem.Length != 5)
                {
                    throw new Exception("The restart file does not contain enough information and may be corrupt.");
                }

                try
                {
                    iNumRespondents = Int32.Parse(strElem[0]);
                    iNumVariables = Int32.Parse(strElem[1]);
                    iNumCovariates = Int32.Parse(strElem[2]);
                    iNumIterations = Int32.Parse(strElem[3]);
                }
                catch
                {
                    // Any parse failure, such as a non-numeric token or a value beyond Int32
                    // range, becomes this generic message, and the original exception is not kept.
                    throw new Exception("The restart file may be corrupt.");
                }
            }

            return true;
        }

        #region Properties

        /// <summary>
        /// Always true, so the restart flag sent to the engine is always set and restart data is
        /// saved after every run.
        /// </summary>
        public bool WriteRes
        {
            get { return true; }
        }

        public bool WriteLog //bool write log of interations
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_LOG); }
        }

        public bool WritePrc //bool write prior covariance matrix files
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_PRIOR_COVARIANCES); }
        }

        public bool WriteSum
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_SUMMARY_TXT); }
        }

        public bool WriteCov
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_COVARIANCES); }
        }

        public bool WriteBet
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_MEAN_BETAS); }
        }

        public bool WriteAlp
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_ALPHAS); }
        }

        public bool WriteStd //bool write betas and standard error files
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_STD_DEV); }
        }

        public bool WriteLay //bool write layout file
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        public bool WriteCsv //bool write csv summary file
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        public bool WriteHbu //bool write individuals utilities file
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_HBU); }
        }
        /// <summary>
        /// The null-conditional makes a null option list compare as false rather than throw.
        /// </summary>
        public bool WriteAnyReportFiles
        {
            get { return m_oExerciseAna.HBSettings.FileWriteReportOptions?.Count > 0; }
        }

        /// <summary>
        /// Decides whether ComputeClicked writes into a real analysis folder or the temp folder;
        /// saving draws counts as a file output even when no file option is selected.
        /// </summary>
        public bool WriteAnyFiles
        {
            get
            {
                return m_oExerciseAna.HBSettings.SaveDraws || WriteLog || WritePrc || WriteSum || WriteCov || WriteCov || WriteBet ||
                       WriteAlp || WriteStd || WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles;
            }
        }

        #endregion
    }
}
