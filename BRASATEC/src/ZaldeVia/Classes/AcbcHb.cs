/*
 * Runs one hierarchical Bayes utility estimation for an ACBC exercise and stores the results on a
 * named run in the active respondents table. ComputeClicked checks the exercise and builds the
 * input files through AcbcBuild. It can offer a restart file saved with the run, shows a summary
 * the user must accept, and then runs AcbcHbEngine. It reads each respondent's utilities back,
 * writes a spreadsheet report and a calibration file as byte outputs, and stores the restart data.
 * The Write* switches and the view-model properties read the exercise-analysis settings held in a
 * field, so they work only once ComputeClicked has assigned that field.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Collections.Generic;
using Alphaleonis.Win32.Filesystem;
using System.Collections.ObjectModel;
using WPF.Core;
using ZalmeRex.Core;
using BRASATEC.Data.Conjoint;
using BRASATEC.Analysis;
using BRASATEC.Analysis.Conjoint;
using BRASATEC.Analysis.Conjoint.Calculation.ACBC;
using BRASATEC.Analysis.Constants;

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.UtilityClasses;

using CBC1 = BRASATEC.ZaldeVia.Modules.EAnalysisSettings;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Simulator;

using exercise = BRASATEC.ZaldeVia.Classes.AcbcExercise;
using exerciseAna = BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna;

using CoACAOLSLib;


using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Analyzer for ACBC exercises estimated with HB; the base class supplies the dialog and
    /// license services, the analysis-folder helper, the data retrieval and the settings summary
    /// sheet used here.
    /// </summary>
    public class AcbcHb : Analyzer
    {
        #region Private
        /// <summary>
        /// Exercise and analysis cast from the interfaces passed to ComputeClicked; the properties
        /// further down read them.
        /// </summary>
        private exercise m_oExercise;
        private exerciseAna m_oExerciseAna;
        #endregion

        # region Construction
        /// <summary>
        /// Passes both services to the base Analyzer, which exposes them as DialogService and
        /// LicenseManager.
        /// </summary>
        public AcbcHb(IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService, licenseManager)
        {
        }
        #endregion

        #region Helpers: Calibration
        /// <summary>
        /// Returns the start time when utilities were estimated and stored, and null when the check
        /// fails, the user quits or cancels, or any exception occurs. All the temporary calibration
        /// and restart files are deleted in the finally block whichever way the method ends.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, System.Windows.Window window)
        {
            // Taken before any work, so the returned time marks the start of the whole run.
            DateTime t0 = DateTime.Now;

            m_oExercise = (exercise)oExercise;
            m_oExerciseAna = (exerciseAna)oExerciseAna;
            IReporter oReporter = utilityRunManagerViewModel;

            Utf8File oRestartFile = null;
            string strVerifyMessage = "";

            // Saved so the wait cursor can be lifted before every dialog and put back at the end.
            System.Windows.Forms.Cursor cursorPrevious = System.Windows.Forms.Cursor.Current;

            AcbcBuild build = null;
            string calibFile = null;
            string restartFile = null;

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Verification fills the message by ref; throwing sends it to the general catch,
                // which shows it and returns null.
                if (!oExercise.VerifyForAnalysis(CBC1.Enum.ACBC_HB, oExerciseAna, ref strVerifyMessage))
                {
                    throw new Exception(strVerifyMessage);
                }


                // Saved output files go to an analysis-manager folder for the run only when at
                // least one file option is on; otherwise everything goes to the temp folder and is
                // removed by the finally block.
                string baseDir = WriteAnyFiles ? Analyzer.CreateAnalysisManagerPath(strRunName, window) : Alphaleonis.Win32.Filesystem.Path.GetTempPath();

                // The timestamp gives each run its own base name, so the calibration, restart and
                // result files derive from one unique stem.
                string bareName = DateTimeHelpers.AppendTimestamp(oExercise.Name + "_hb", DateTime.Now);
                string baseName = Alphaleonis.Win32.Filesystem.Path.Combine(baseDir, bareName);
                calibFile = baseName + ".acbccal";
                restartFile = baseName + ".restart";
                string restartFileRes = baseName + ".res";


                build = new AcbcBuild()
                            {
                                BaseName = baseName
                            };

                // Respondent data is fetched once and reused by the build and later by the
                // none-parameter check.
                RespondentsDataView oData = GetDataTable(m_oExerciseAna, oReporter);

                build.Build(CBC1.Enum.ACBC_HB, oExercise, oExerciseAna, this, oReporter, oData);

                string strReport = build.BuildReport;

                int intNumRespondents = build.NumRespsIncluded;
                // Pluralises by count, e.g. 1 gives "1 respondent included", 250 gives "250
                // respondents included".
                strReport += String.Format("\r\n{0} respondent{1} included for estimation\n\n", intNumRespondents, (intNumRespondents == 1 ? "" : "s"));

                // Clears any file at the restart-result path before the user is asked whether to
                // fill it from the stored restart data.
                if (Alphaleonis.Win32.Filesystem.File.Exists(restartFileRes))
                    Alphaleonis.Win32.Filesystem.File.Delete(restartFileRes);


                // Restart data saved with this run name by an earlier estimation; null means none
                // was saved.
                byte[] oRestartFileData = RespondentsDataTable.ActiveRespondentsDataTable.GetRestartFile(strRunName);
                if (oRestartFileData != null)
                {
                    string strRestartFilePath = restartFile;
                    Alphaleonis.Win32.Filesystem.File.WriteAllBytes(strRestartFilePath, oRestartFileData);
                    oRestartFile = new Utf8File();
                    oRestartFile.OpenForRead(strRestartFilePath);

                    // Only the first line is read; it is a space-separated header describing the
                    // stored run.
                    string restartHeader = oRestartFile.ReadLine();
                    oRestartFile.Close();


                    string[] strAr = restartHeader.Split(' ');
                    // At least three fields are needed. With four or more and a numeric fourth
                    // field the layout is respondents, variables, covariates, iterations, e.g.
                    // "250 40 3 5000". Otherwise the third field is the iteration count and
                    // covariates stay -1, e.g. "250 40 5000".
                    if (strAr.GetUpperBound(0) >= 2)
                    {
                        int oldRespondents = int.Parse(strAr[0]);
                        int oldNumVariables = int.Parse(strAr[1]);
                        int oldNumCovariates = -1;
                        int oldIterations;

                        if (strAr.Length > 3 && int.TryParse(strAr[3], out oldIterations))
                            oldNumCovariates = int.Parse(strAr[2]);
                        else
                            oldIterations = int.Parse(strAr[2]);

                        // The restart is offered only when the respondent, variable and covariate
                        // counts all match the new build; a header without covariates leaves -1 to
                        // compare against.
                        if (oldRespondents == build.NumRespsIncluded && oldNumVariables == build.NumVariables && oldNumCovariates == build.NumCovariates)
                        {
                            // The normal cursor is shown during the question and the wait cursor
                            // comes back afterwards, whatever the answer.
                            System.Windows.Forms.Cursor.Current = cursorPrevious;
                            string message = String.Format("A compatible restart file is available containing {0} iterations.  Would you like to use these data in estimation?", oldIterations);
                            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(message, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                // Accepting puts the data at the restart-result path and removes
                                // the restart copy; declining leaves the restart copy for the
                                // finally block to delete.
                                Alphaleonis.Win32.Filesystem.File.Copy(restartFile, restartFileRes);
                                Alphaleonis.Win32.Filesystem.File.Delete(restartFile);
                                strReport += System.Environment.NewLine + "Estimation will use restart data from the previous ACBC HB analysis run." + System.Environment.NewLine;
                            }
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        }
                    }
                }


                // Read-only summary of the build report; the user must confirm before the
                // estimation starts.
                Report2Form form = new Report2Form() { HelpContextId = "GeneralHBEstimation", Text = "Ready to Estimate Utilities", OkCaption = "Estimate Utilities", CancelCaption = "Quit", ReadOnly = true };
                using (form)
                {
                    form.Report = strReport;
                    System.Windows.Forms.Cursor.Current = cursorPrevious;
                    BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(form, window.GetWin32Window());
                    // Quitting here removes the build and calibration files the build wrote and
                    // returns null; the finally block still runs.
                    if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        if (build.BuildFile != "" && Alphaleonis.Win32.Filesystem.File.Exists(build.BuildFile))
                            Alphaleonis.Win32.Filesystem.File.Delete(build.BuildFile);

                        if (build.CalibFile != "" && Alphaleonis.Win32.Filesystem.File.Exists(build.CalibFile))
                            Alphaleonis.Win32.Filesystem.File.Delete(build.CalibFile);
                        return null;
                    }
                }


                AcbcHbEngine engine = new AcbcHbEngine();
                // Estimate returning false means the estimation did not finish, handled by the
                // else branch.
                if (engine.Estimate(build.BuildFile, window))
                {
                    CoACBCHBEngineLib.IACBCHBUtilities oUtilityIter = (CoACBCHBEngineLib.IACBCHBUtilities)(engine.HbEngine);
                    List<LighthouseUtilityRecord> calcResults = new List<LighthouseUtilityRecord>();
                    // Resets the engine's utility reader before reading respondents by index.
                    oUtilityIter.Reset();

                    int respCount = oUtilityIter.GetNumRespondents();
                    for (int respIndex = 0; respIndex < respCount; ++respIndex)
                    {
                        // Empty placeholder; GetUtilities replaces it by ref with the respondent's
                        // utility vector and also sets the fit.
                        double[] dbl = new double[0];
                        double utilFit = 0.0;

                        string respId = oUtilityIter.GetRespondentID(respIndex);
                        oUtilityIter.GetUtilities(respIndex, ref utilFit, ref dbl);

                        // Importances are derived from the utilities with the analysis attribute
                        // model, so both arrays are stored on the record together.
                        double[] importances = UtilityConvert.GetImportances(m_oExerciseAna.GetAttributeModel(true), dbl);

                        LighthouseUtilityRecord calcResult = new LighthouseUtilityRecord()
                        {
                            ID = respId,
                            UtilityFit = utilFit,
                            Weight = 1,
                            Utilities = dbl,
                            LatentClassGroupNumber = -1,
                            Importances = importances
                        };
                        calcResults.Add(calcResult);
                    }

                    // The none flag is stored on the run before the utilities are written.
                    bool noneModeled = RunContainedNoneParameter(oData, oExercise, oExerciseAna);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, noneModeled);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, calcResults, false);



                    AttributeManager oAttMgr;

                    oAttMgr = m_oExercise.AttributeListManager.CreateAttributeManager(null, false);

                    // Moves the build's calibration file to the timestamped name, replacing any
                    // file already there, so the read below finds it at a known path.
                    if (build.CalibFile != "" && Alphaleonis.Win32.Filesystem.File.Exists(build.CalibFile))
                    {
                        if (Alphaleonis.Win32.Filesystem.File.Exists(calibFile))
                            Alphaleonis.Win32.Filesystem.File.Delete(calibFile);

                        Alphaleonis.Win32.Filesystem.File.Move(build.CalibFile, calibFile);
                    }

                    FarpointSpreadWrapper oWrapper = new FarpointSpreadWrapper() { Spread = new FarPoint.Win.Spread.FpSpread() };

                    AttributeModel oReportAttributeModel = m_oExerciseAna.CreateReportAttributeTable(m_oExercise, true);

                    // In demo mode the writer gets true unless the study is a recognised sample
                    // ACBC study.
                    new UtilityReportWriter(RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(strRunName), oReportAttributeModel, (LicenseManager.IsDemo && !SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, true)))
                    {
                        FarPointSpreadWrapper = oWrapper,
                        FitDescription = "RLH",
                        StudyName = GlobalVariablesSingleton.Study.Name,
                        ExerciseName = oExercise.Name,
                        Title = "ACBC/HB Report",
                        AttMgr = oAttMgr,
                    }.WriteResults();

                    // Respondent count from the engine goes into the summary sheet, which is
                    // inserted as the second sheet after the report's first.
                    SheetView oSheetview = GetSettingsSummarySheet(m_oExerciseAna, respCount.ToString(), AnalysisSettingsEnum.ACBC_HB);
                    oWrapper.Spread.Sheets.Insert(1, oSheetview);

                    // Unprotect all sheets for now so that user does not run into protected sheet messages
                    for (int nSheet = 0; nSheet < oWrapper.SheetCount; nSheet++)
                    {
                        oWrapper.Spread.Sheets[nSheet].Protect = false;
                    }
                    // Makes the first sheet the selected one before export.
                    oWrapper.Sheet = 0;

                    List<KeyValuePair<string, byte[]>> oOutputFiles = new List<KeyValuePair<string, byte[]>>();

                    using (MemoryStream memoryReportStream = new MemoryStream())
                    {
                        // The report is exported to memory and stored as bytes under the key
                        // "report", so no report file is left on disk.
                        oWrapper.Spread.SaveExcel(memoryReportStream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.Exchangeable);
                        oOutputFiles.Add(new KeyValuePair<string, byte[]>("report", memoryReportStream.ToArray()));
                    }

                    if (Alphaleonis.Win32.Filesystem.File.Exists(calibFile))
                    {
                        // The calibration file is read whole and stored under "cal"; it is added
                        // only if the move above produced it.
                        using (System.IO.FileStream oFile = new System.IO.FileStream(calibFile, System.IO.FileMode.Open))
                        {
                            BinaryReader oReader = new BinaryReader(oFile);
                            long nLength = new Alphaleonis.Win32.Filesystem.FileInfo(calibFile).Length;

                            byte[] oBytes = oReader.ReadBytes((int)nLength);

                            oOutputFiles.Add(new KeyValuePair<string, byte[]>("cal", oBytes));
                            oReader.Close();
                        }
                    }

                    // Report and calibration bytes are written to the run in one call after both
                    // are collected.
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, oOutputFiles);

                    // Runs after the outputs so any restart file present at this point is stored
                    // with the run before the finally block deletes leftovers.
                    SaveRestartFileIfProperty(strRunName, restartFile);


                    return t0;
                }
                else
                {
                    // Restart data is stored even when estimation is cancelled, so a later run can
                    // offer to resume from it.
                    SaveRestartFileIfProperty(strRunName, restartFile);

                    System.Windows.Forms.Cursor.Current = cursorPrevious;
                    System.Windows.Forms.MessageBox.Show("Estimation Canceled.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                }
            }
            catch (IgnoredException)
            {
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure, including a failed verification, is shown as HTML with
                // newlines turned into line breaks.
                using (WebBrowserMessageBox oMsg2 = new WebBrowserMessageBox() { WebPage = "<html><body>" + ex.Message.Replace("\n", "<br/>") + "</body></html>", Text = "Lighthouse Studio" })
                {
                    oMsg2.ShowDialog(window.GetWin32Window()); 
                    return null;
                }
            }
            finally
            {
                if (build != null && build.CalibFile != "" && Alphaleonis.Win32.Filesystem.File.Exists(build.CalibFile))
                    Alphaleonis.Win32.Filesystem.File.Delete(build.CalibFile);

                if (calibFile != null && Alphaleonis.Win32.Filesystem.File.Exists(calibFile))
                    Alphaleonis.Win32.Filesystem.File.Delete(calibFile);

                if (restartFile != null && Alphaleonis.Win32.Filesystem.File.Exists(restartFile))
                    Alphaleonis.Win32.Filesystem.File.Delete(restartFile);

                System.Windows.Forms.Cursor.Current = cursorPrevious;
                if (oRestartFile != null)
                    oRestartFile.Close();
            }

        }

        /// <summary>
        /// Stores the bytes of the file at the given path on the run and then deletes the file. It
        /// does nothing when WriteRes is false or no file exists.
        /// </summary>
        private void SaveRestartFileIfProperty(string strRunName, string strRestartFilePath)
        {
            if (WriteRes)
            {
                if (Alphaleonis.Win32.Filesystem.File.Exists(strRestartFilePath))
                {
                    byte[] oRestartFileData = Alphaleonis.Win32.Filesystem.File.ReadAllBytes(strRestartFilePath);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateRestartFile(strRunName, oRestartFileData);

                    if (Alphaleonis.Win32.Filesystem.File.Exists(strRestartFilePath))
                        Alphaleonis.Win32.Filesystem.File.Delete(strRestartFilePath);
                }
            }
        }
        #endregion

        #region Helpers: Misc Files
        /// <summary>
        /// Always true, so SaveRestartFileIfProperty always stores restart data.
        /// </summary>
        public bool WriteRes { get { return true; } }
        /// <summary>
        /// This and the following switches read the exercise-analysis field, so they need
        /// ComputeClicked to have set it.
        /// </summary>
        public bool WriteLog { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_LOG); } }
        public bool WritePrc { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_PRIOR_COVARIANCES); } }
        public bool WriteSum { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_SUMMARY_TXT); } }
        public bool WriteCov { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_COVARIANCES); } }
        public bool WriteGam { get { return (bool)m_oExerciseAna.AcbcHbSettings.OttersMethod; } }
        public bool WriteBet { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_MEAN_BETAS); } }
        public bool WriteAlp { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_ALPHAS); } }
        public bool WriteStd { get { return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_STD_DEV); } }
        /// <summary>
        /// WriteLay and WriteCsv test the same utility option, so both are on or off together.
        /// </summary>
        public bool WriteLay { get { return m_oExerciseAna.AcbcHbSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); } }
        public bool WriteCsv { get { return m_oExerciseAna.AcbcHbSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); } }
        public bool WriteHbu { get { return m_oExerciseAna.AcbcHbSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_HBU); } }
        public bool WriteAnyReportFiles { get { return m_oExerciseAna.AcbcHbSettings.FileWriteReportOptions?.Count > 0; } }
        /// <summary>
        /// Decides whether ComputeClicked uses a saved analysis folder or the temp folder. It is
        /// true when random draws are saved or any misc, utility or report file option is on; a
        /// null report-option list counts as none.
        /// </summary>
        public bool WriteAnyFiles { get { return (bool)m_oExerciseAna.AcbcHbSettings.SaveRandomDraws || WriteLog || WritePrc || WriteSum || WriteCov || WriteCov || WriteGam || WriteBet || WriteAlp || WriteStd || WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles; } }
        #endregion


        /// <summary>
        /// True only when the exercise has screeners, screeners are included, and at least one
        /// respondent has a non-empty, included screener column for the first screener key. The
        /// scan stops at the first such respondent, and an empty view gives false.
        /// </summary>
        private bool RunContainedNoneParameter(RespondentsDataView dataview, IExercise oExercise, IExerciseAna oExerciseAna)
        {
            bool noneModeled = (((exercise)oExercise).DesignParams.NumScreeners > 0 && ((exerciseAna)oExerciseAna).IncludeScreener);

            if (noneModeled)
            {
                noneModeled = false;
                var helper = new AcbcRespRecHelper() { ExerciseName = oExercise.Name };
                for (int i = 0; !noneModeled && i < dataview.Count; ++i)
                {
                    var rec = dataview[i];
                    // The key comes from fixed indices (0, 0), so it is the same column for every
                    // record.
                    var key = helper.GetScreenerKey(0, 0);
                    // Contains is checked first so IncludedColumn never looks up a column that is
                    // absent.
                    noneModeled = rec.Schema.Columns.Contains(key) && IncludedColumn(rec.Schema, key) && rec.NotEmpty(key);
                }
            }
            return noneModeled;
        }

        /// <summary>
        /// A column with no "Included" extended property counts as included; otherwise the stored
        /// flag decides.
        /// </summary>
        private static bool IncludedColumn(DataTable oData, string strColumnName)
        {
            DataColumn oColumn = oData.Columns[strColumnName];
            return (!oColumn.ExtendedProperties.ContainsKey("Included") || (bool)oColumn.ExtendedProperties["Included"]);
        }

        /// <summary>
        /// Reports progress and then calls the base retrieval with the analysis' numbering,
        /// numbering variable and filter, two empty name lists, and the demo/sample flag.
        /// </summary>
        private RespondentsDataView GetDataTable(exerciseAna oExerciseAna, IReporter oReporter)
        {
            oReporter.SendMessage("Retrieving respondent data from database");

            return GetDataTable(
                oReporter, DialogService, LicenseManager, oExerciseAna.RespNumbering, oExerciseAna.RespNumVar, new string[0],
                new string[0], oExerciseAna.RespFilter, LicenseManager.IsDemo && !SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, true),
                false);
        }

        /// <summary>
        /// A new collection of the seven HB misc-file options is built on each call, so callers can
        /// change it freely.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return
                new ObservableCollection<MiscFileOptions>
                {
                    MiscFileOptions.HB_LOG, 
                    MiscFileOptions.HB_ALPHAS,
                    MiscFileOptions.HB_COVARIANCES, 
                    MiscFileOptions.HB_MEAN_BETAS,
                    MiscFileOptions.HB_PRIOR_COVARIANCES, 
                    MiscFileOptions.HB_STD_DEV,
                    MiscFileOptions.HB_SUMMARY_TXT
                };
        }

        #region ViewModel Properties
        /// <summary>
        /// This and the two properties below read and replace the option lists on the ACBC HB
        /// settings, which are the same lists the Write* switches test.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get
            {
                return m_oExerciseAna.AcbcHbSettings.FileWriteReportOptions;
            }
            set
            {
                m_oExerciseAna.AcbcHbSettings.FileWriteReportOptions = value;
            }
        }
        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get
            {
                return m_oExerciseAna.AcbcHbSettings.FileWriteUtilityOptions;
            }
            set
            {
                m_oExerciseAna.AcbcHbSettings.FileWriteUtilityOptions = value;
            }
        }
        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get
            {
                return m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions;
            }
            set
            {
                m_oExerciseAna.AcbcHbSettings.FileWriteMiscOptions = value;
            }
        }
        #endregion

        #region Value File methods
        /// <summary>
        /// Writes one entry per attribute in the manager, each with its name and the values from
        /// the matching analysis member. Any existing file at the path is replaced.
        /// </summary>
        private static void CreateValFile(string strValFile, AttributeManager oAttMgr, exerciseAna oExerciseAna)
        {
            if (Alphaleonis.Win32.Filesystem.File.Exists(strValFile))
            {
                Alphaleonis.Win32.Filesystem.File.Delete(strValFile);
            }

            var oValFile = new CoLegacyFileLib.CoValFile();
            // The file is created as UTF-8 without a byte-order mark; it is closed in finally even
            // if adding an attribute throws.
            oValFile.CreateNew(strValFile, CoLegacyFileLib.ENUM_LEGACY_FILE_ENCODING.enum_legacy_file_utf8nobom, CoLegacyFileLib.ENUM_LEGACY_FILE_LINEFEED.enum_legacy_file_linefeed_default);
            try
            {
                CDoubleArray oVals = new CDoubleArray();
                for (int i = 0; i < oAttMgr.Count; ++i)
                {
                    // One array is reused for all attributes, so it is cleared before each
                    // attribute's values are added.
                    oVals.RemoveAll();

                    // The analysis member is found by the same index as the manager entry, so both
                    // lists must be in the same order.
                    CAttListMemberAna oAttListMemberAna = oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(i);
                    for (int j = 0; j < oAttListMemberAna.Values.Count; j++)
                        oVals.Add(oAttListMemberAna.Values[j]);

                    string name = oAttMgr[i].DisplayText;
                    // "\r\n" is replaced first so it becomes one space, e.g. "Brand\r\nName"
                    // becomes "Brand Name" and not "Brand  Name".
                    name = name.Replace("\r\n", " ");
                    name = name.Replace("\r", " ");
                    name = name.Replace("\n", " ");

                    var values = oVals.ToArray();
                    oValFile.AddAttribute(name, ref values);
                }
            }
            finally
            {
                oValFile.Close();
            }
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Does nothing; the fields are left as they are.
        /// </summary>
        public override void Dispose()
        {
        }
        #endregion
    }
}
