/*
 * Runs an ACBC monotone regression estimation for one named utility run and stores its results.
 * ComputeClicked checks the exercise, builds a filtered respondent view, has AcbcBuild write a
 * build file and a text report, and lets the user confirm or quit before AcbcMonoRegEngine
 * estimates from that build file. On success it turns each respondent's utilities into records
 * with importances and writes them, with a None-parameter flag, into the active respondents table.
 * It then stores an Excel report and the calibration file bytes as the run's output files. The
 * file-option properties read the analysis settings through m_oExerciseAna, which only
 * ComputeClicked assigns.
 */
using FarPoint.Excel;
using FarPoint.Win;
using FarPoint.Win.Spread;
using ZalmeRex.Core;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using BRASATEC.LighthouseStudio.Events;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATECAnalysis.Conjoint;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using BRASATEC.Analysis;
using BRASATEC.LighthouseStudio.Classes;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Analyzer for ACBC monotone regression; the two fields hold the exercise and its analysis
    /// settings between ComputeClicked and the property getters.
    /// </summary>
    public class AcbcMonoReg : Analyzer
    {
        private AcbcExercise m_oExercise;
        private CAcbcExerciseAna m_oExerciseAna;

        #region Constructors

        public AcbcMonoReg(WPF.Core.IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService, licenseManager)
        {
        }

        #endregion

        #region Analyzer Implementation

        /// <summary>
        /// Returns the start time when estimation succeeds and outputs are stored. Returns null
        /// when the user quits at the report dialog, when estimation is not confirmed, or when any
        /// exception is caught; caught exceptions are shown in an HTML message box.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName,
            UtilityRunManagerViewModel utilityRunManagerViewModel, System.Windows.Window window)
        {
            // Taken before any work, so the returned value marks when the run began.
            DateTime fltStart = DateTime.Now;
            // The casts throw InvalidCastException for non-ACBC exercise types; that exception is
            // caught and shown like any other failure.
            m_oExercise = (AcbcExercise)oExercise;
            m_oExerciseAna = (CAcbcExerciseAna)oExerciseAna;
            // The run manager view model serves as the progress reporter passed to the data view,
            // the builder and the engine.
            IReporter oAnalysisDlg = utilityRunManagerViewModel;

            try
            {
            string strMessage = "";
            // VerifyForAnalysis fills strMessage with the reason for failure, and the throw routes
            // it to the catch block for display.
            if (!oExercise.VerifyForAnalysis(EAnalysisSettings.Enum.ACBC_MONOREG, oExerciseAna, ref strMessage))
                throw new Exception(strMessage);

            // For an exercise named "Cars" the base is "Cars_monoreg" and the calibration target
            // is "Cars_monoreg.acbccal" in the chosen folder.
            var strHbBaseFile = oExercise.Name + "_monoreg";

            // A per-run analysis folder is created only when at least one output file option is
            // selected; otherwise the system temp folder is used.
            string strCurrUtilPath = WriteAnyFiles ? CreateAnalysisManagerPath(strRunName, window) : Path.GetTempPath();
            string strBase = Path.Combine(strCurrUtilPath, strHbBaseFile);
            string strCalibFile = strBase + ".acbccal";

            var oBuilder = new Classes.AcbcBuild();
            oBuilder.BaseName = strBase;

                // this the exercise and all its respondents, for build purposes, ignore include = false, but take new numbering and view into account
                var recNumbering = m_oExerciseAna.RespNumbering;
                var sRespNumberField = m_oExerciseAna.RespNumVar;

                // The include field is ignored only for a demo license on a study that is not the
                // sample ACBC study; the sample setting is always honored.
                var oRespView = GetDataTable(oAnalysisDlg, DialogService,
                    LicenseManager, recNumbering, sRespNumberField, new string[] { }, new string[] { },
                    m_oExerciseAna.RespFilter,
                    ignoreIncludeField: LicenseManager.IsDemo && !SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, true),
                    ignoreSample: false);

                // Build produces the BuildFile, CalibFile and BuildReport values that the rest of
                // this method reads.
                oBuilder.Build(EAnalysisSettings.Enum.ACBC_MONOREG,
                    oExercise, oExerciseAna,
                    this, oAnalysisDlg, oRespView);

                string strReport = oBuilder.BuildReport;

                // write the output files
                {
                    // Shows the build report; only the Cancel button ("Quit") stops the run, and
                    // any other result continues to estimation.
                    var oInfoDlg = new Forms.Report2Form
                    {
                        HelpContextId = "GeneralHBEstimation",
                        Report = strReport,
                        Text = "Ready to Estimate Utilities",
                        OkCaption = "Estimate Utilities",
                        CancelCaption = "Quit",
                        ReadOnly = true
                    };
                    using (oInfoDlg)
                    {
                        JintMethods.ShowDialog(oInfoDlg, global::WPF.Core.WindowExtensions.GetWin32Window(window));
                        if (oInfoDlg.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // On Quit, both files written by the builder are deleted; empty paths
                            // are skipped so File.Exists is never asked about an empty name.
                            if (oBuilder.BuildFile != "" && File.Exists(oBuilder.BuildFile))
                                File.Delete(oBuilder.BuildFile);
                            if (oBuilder.CalibFile != "" && File.Exists(oBuilder.CalibFile))
                                File.Delete(oBuilder.CalibFile);
                            return null;
                        }
                    }
                }

                // Wait cursor for the estimation; it is cleared in the cancel branch, the catch
                // block and the finally block.
                Mouse.OverrideCursor = Cursors.Wait;

                // Passed by ref, so the engine may replace this instance with the one holding the
                // estimated utilities.
                IMonotoneRegressionUtilities oUtils = new MonotoneRegressionUtilities();
                var oEngine = new AcbcMonoRegEngine(m_oExerciseAna.AcbcMonoRegSettings, oAnalysisDlg);
                string strMonoRegResults = "";
                // confirm is true only when MonotoneRegression reports Success.
                bool confirm = oEngine.Estimate(oBuilder.BuildFile, ref oUtils, ref strMonoRegResults);
                strReport += Environment.NewLine + Environment.NewLine + strMonoRegResults;

                // On a failed or cancelled estimation, the report with "Estimation Canceled." is
                // shown and the calibration file is removed; the method then falls through to
                // return null.
                if (confirm == false)
                {
                    strReport += Environment.NewLine + Environment.NewLine + strMonoRegResults +
                                 Environment.NewLine + Environment.NewLine + "Estimation Canceled.";
                    var oReportForm = new ReportForm
                    {
                        HelpContextId = "MonotoneRegression_PureIndi",
                        Report = strReport,
                        Text = "ACBC Monotone Regression Report"
                    };
                    Mouse.OverrideCursor = null;
                    JintMethods.ShowDialog(oReportForm, global::WPF.Core.WindowExtensions.GetWin32Window(window));
                    oReportForm.Dispose();
                    if (oBuilder.CalibFile != "" && File.Exists(oBuilder.CalibFile))
                        File.Delete(oBuilder.CalibFile);
                }
                else
                {
                    // Searches for any respondent with a non-empty, included value in the first
                    // screener column (key from GetScreenerKey(0, 0)); the loop stops at the first
                    // match.
                    var oHelper = new AcbcRespRecHelper();
                    oHelper.ExerciseName = m_oExercise.Name;
                    bool blnNoneExists = false;
                    for (int i = 0; i < oRespView.Count && !blnNoneExists; i++)
                    {
                        var oResp = oRespView[i];
                        string strName = oHelper.GetScreenerKey(0, 0);
                        blnNoneExists = oResp.Schema.Columns.Contains(strName) && IncludedColumn(oResp.Schema, strName) &&
                                        oResp.NotEmpty(strName);
                    }

                    // Screener data feeds the None parameter only when the design has screeners,
                    // the analysis asks for it and such data was found.
                    bool blnIncludeScreenersToNONE = m_oExercise.DesignParams.NumScreeners > 0 &&
                                                     m_oExerciseAna.IncludeScreener && blnNoneExists;

                    // store in utils
                    List<LighthouseUtilityRecord> oUtilRecords = new List<LighthouseUtilityRecord>();
                    // Builds one record per estimated respondent in engine order; importances are
                    // derived from the attribute model and that respondent's utility vector.
                    for (int i = 0; i < oUtils.RespondentCount; i++)
                    {
                        string strRespID = null;
                        double dUtilFit = 0.0;
                        double[] dUtils = null;
                        oUtils.GetUtilities(i, ref strRespID, ref dUtilFit, ref dUtils);
                        var dImportances = UtilityConvert.GetImportances(m_oExerciseAna.GetAttributeModel(true), dUtils);
                        var oRec = new LighthouseUtilityRecord
                        {
                            ID = strRespID,
                            UtilityFit = dUtilFit,

                            // Monotone regression has no real weight; default to 1.0.
                            Weight = 1.0,

                            Utilities = dUtils,
                            LatentClassGroupNumber = -1,
                            Importances = dImportances
                        };
                        oUtilRecords.Add(oRec);
                    }

                    // The None flag for strRunName is stored before the utilities for the same
                    // run.
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName,
                        blnIncludeScreenersToNONE);
                    
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, oUtilRecords, false);

                    #region Update C#'s Attribute Folder

                    // Created with a null list manager and used only as the report writer's
                    // AttMgr.
                    var oAttMgr = m_oExercise.AttributeListManager.CreateAttributeManager(null, false);

                    #endregion

                    #region Write out files

                    // move temp .acbccal file into analysis folder, if necessary
                    if (oBuilder.CalibFile != "" && File.Exists(oBuilder.CalibFile))
                    {
                        // File.Move throws IOException if the target exists, so any earlier
                        // calibration file at the target is removed first.
                        if (File.Exists(strCalibFile))
                            File.Delete(strCalibFile);
                        File.Move(oBuilder.CalibFile, strCalibFile);
                    }

                    // convert the temp .xls file to an array of bytes
                    var oSpreadWrapper = new FarpointSpreadWrapper();
                    // The report is built in memory on a new spread control, not on one shown on
                    // screen.
                    oSpreadWrapper.Spread = new FpSpread();
                    var oReportAttTable = m_oExerciseAna.CreateReportAttributeTable(m_oExercise, true);
                    // GetUtilityRun reads the run just filled by UpdateUtilities, so the utility
                    // update must come before this writer is created.
                    var oReportWriter = new UtilityReportWriter(
                                            RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(strRunName),
                                            oReportAttTable,
                                            LicenseManager.IsDemo && !SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, true))
                    {
                        FarPointSpreadWrapper = oSpreadWrapper,
                        FitDescription = "Tau",
                        StudyName = GlobalVariablesSingleton.Study.Name,
                        ExerciseName = oExercise.Name,
                        Title = "ACBC Monotone Regression Report",
                        AttMgr = oAttMgr
                    };
                    oReportWriter.WriteResults();
                    // Appends the text report below the rows WriteResults put on sheet 0.
                    PaintReport(oSpreadWrapper, strReport.Trim());
                    
                    // add the second section
                    var fields = GetSettingsSummarySheet(m_oExerciseAna, oUtilRecords.Count.ToString(), AnalysisSettingsEnum.ACBC_MONOREG);
                    // The settings summary becomes the second sheet, after the results sheet.
                    oSpreadWrapper.Spread.Sheets.Insert(1, fields);

                    // unprotect all sheets
                    for (int i = 0; i < oSpreadWrapper.SheetCount; i++)
                        oSpreadWrapper.Spread.Sheets[i].Protect = false;
                    // Sheet 0 is made current again after the insertion and unprotect loop.
                    oSpreadWrapper.Sheet = 0;

                    var oOutputs = new List<KeyValuePair<string, byte[]>>();
                    using (var ms = new MemoryStream())
                    {
                        // The workbook is saved into memory with the given flags and stored under
                        // the key "report".
                        oSpreadWrapper.Spread.SaveExcel(ms, (ExcelSaveFlags)152);
                        oOutputs.Add(new KeyValuePair<string, byte[]>("report",
                            ms.ToArray()));
                    }

                    // The calibration file is read whole and stored under "cal"; ReadBytes takes
                    // an int, hence the cast of the file length.
                    if (File.Exists(strCalibFile))
                    {
                        using (var fs = new FileStream(strCalibFile, FileMode.Open))
                        {
                            var br = new BinaryReader(fs);
                            long numBytes = new FileInfo(strCalibFile).Length;
                            var bytes = br.ReadBytes((int) numBytes);
                            oOutputs.Add(new KeyValuePair<string, byte[]>("cal", bytes));
                            br.Close();
                        }
                    }

                    // Attaches both byte arrays to the run; the start time is returned only on
                    // this path.
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, oOutputs);
                    return fltStart;
                    #endregion
                }

                // Reached only when estimation was not confirmed.
                return null;
            }
            catch (Exception ex)
            {
                // Line breaks in the message become "<br/>" so multi-line reasons keep their
                // layout in the HTML box.
                var oHtmlMsgBox = new WebBrowserMessageBox();
                oHtmlMsgBox.WebPage = "<html><body>" + ex.Message.Replace("\n", "<br/>") + "</body></html>";
                oHtmlMsgBox.Text = "Lighthouse Studio";
                using (oHtmlMsgBox)
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    oHtmlMsgBox.ShowDialog(global::WPF.Core.WindowExtensions.GetWin32Window(window));
                    oHtmlMsgBox.Dispose();
                    return null;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the wait cursor never stays
                // set.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region Implimented properties/methods

        /// <summary>
        /// The results file is always requested for this method.
        /// </summary>
        public bool WriteRes => true;

        public bool WriteLog
        {
            // Each Write property below tests whether one option is present in the matching
            // settings collection.
            get => m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_LOG);
        }

        public bool WritePrc
        {
            get => m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_PRIOR_COVARIANCES);
        }

        public bool WriteSum
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_SUMMARY_TXT);
            }
        }

        public bool WriteCov
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_COVARIANCES);
            }
        }

        public bool WriteBet
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_MEAN_BETAS);
            }
        }

        public bool WriteAlp
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_ALPHAS);
            }
        }

        public bool WriteStd
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions.Contains(MiscFileOptions.HB_STD_DEV);
            }
        }

        public bool WriteLay
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteUtilityOptions.Contains(
                    UtilityFileOptions.UTILITIES_ONLINE_SIM);
            }
        }

        public bool WriteCsv
        {
            get =>
                m_oExerciseAna.AcbcMonoRegSettings.FileWriteUtilityOptions.Contains(
                    UtilityFileOptions.UTILITIES_ONLINE_SIM);
        }

        public bool WriteHbu
        {
            get
            {
                return m_oExerciseAna.AcbcMonoRegSettings.FileWriteUtilityOptions.Contains(
                    UtilityFileOptions.UTILITIES_HBU);
            }
        }

        public bool WriteAnyReportFiles
        {
            // With a null collection, null > 0 evaluates to false, so a missing list counts as no
            // report files.
            get { return m_oExerciseAna.AcbcMonoRegSettings.FileWriteReportOptions?.Count > 0; }
        }

        /// <summary>
        /// ComputeClicked uses this to decide between a run folder and the temp folder.
        /// </summary>
        public bool WriteAnyFiles =>
            WriteLog || WritePrc || WriteSum || WriteCov || WriteCov || WriteBet || WriteAlp || WriteStd || WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles;


        /// <summary>
        /// No miscellaneous file options are offered for this method, so an empty collection is
        /// returned.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>();
        }

        public override void Dispose()
        {

        }

        /// <summary>
        /// These three properties hand out the settings collections themselves, so changes made
        /// through them change the analysis settings directly.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get => m_oExerciseAna.AcbcMonoRegSettings.FileWriteReportOptions;
            set => m_oExerciseAna.AcbcMonoRegSettings.FileWriteReportOptions = value;
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get => m_oExerciseAna.AcbcMonoRegSettings.FileWriteUtilityOptions;
            set => m_oExerciseAna.AcbcMonoRegSettings.FileWriteUtilityOptions = value;
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get => m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions;
            set => m_oExerciseAna.AcbcMonoRegSettings.FileWriteMiscOptions = value;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes a legacy utility file: a header with per-attribute level counts, codings and
        /// labels, then one line per respondent from oUtils.
        /// </summary>
        private void CreateHbuFile(
            string strHbuFile,
            IMonotoneRegressionUtilities oUtils,
            IReporter oAnalysisDlg
        )
        {
            // Any existing file is deleted so the writer starts from an empty file.
            if (File.Exists(strHbuFile))
                File.Delete(strHbuFile);

            LegacyUtilityFileWriter oWriter =
                LegacyUtilityFileWriter.Create(strHbuFile);

            // The cast throws InvalidCastException if the listener registered as "ListManager" is
            // another type.
            var oListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            AttributeManager oAttMgr =
                m_oExercise.AttributeListManager.CreateAttributeManager(oListManager, false);

            AttributeArray oAtts = m_oExercise.AttributeListManager.Attributes;

            // Indexed by attribute position, which assumes oAtts and AttListMemberAna use the same
            // order as oAttMgr.
            int[] iLevelCounts = new int[oAttMgr.Count];

            AttributeCodingMethod[] oCodings = new AttributeCodingMethod[oAttMgr.Count];
            List<string> strLabels = new List<string>(); // for prices

            // ACBC attributes keep their coding; part-worth adds one label per level, linear or
            // log-linear adds one label for the attribute, and excluded or free choice add none.
            for (int i = 0; i < oAttMgr.Count; i++)
                if (oAtts[i].AttributeType == EAttributeType.Enum.ACBC)
                {
                    iLevelCounts[i] = oAttMgr[i].LevelCount;
                    AttributeCodingMethod curCoding = GetAttCodingByIdx(i);
                    oCodings[i] = curCoding;
                    switch (curCoding)
                    {
                        case AttributeCodingMethod.AAU_EXCLUDED:
                            break;
                        case AttributeCodingMethod.AAU_FREE_CHOICE:
                            break;
                        case AttributeCodingMethod.AAU_PART_WORTH:
                            strLabels.AddRange(oAttMgr[i].Select(item => item.FriendlyLabelOrDisplayTextIfNone));
                            break;
                        case AttributeCodingMethod.AAU_PRICE_LINEAR:
                        case AttributeCodingMethod.AAU_PRICE_LOG_LINEAR:
                            strLabels.Add(oAttMgr[i].FriendlyLabelOrDisplayTextIfNone);
                            break;
                    }
                }
                else
                {
                    // price attribute
                    AttributeCodingMethod curCoding = GetAttCodingByIdx(i);

                    // Other attributes are treated as price: a linear or log-linear price becomes
                    // part-worth with one level per analysis value, so values 100, 200, 300 give
                    // three levels labelled "PRICE: 100" and so on; any other coding throws.
                    switch (curCoding)
                    {
                        case AttributeCodingMethod.AAU_PRICE_LINEAR:
                        case AttributeCodingMethod.AAU_PRICE_LOG_LINEAR:
                            oCodings[i] = AttributeCodingMethod.AAU_PART_WORTH;
                            iLevelCounts[i] = m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].Values.Count;
                            for (int j = 0; j < m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].Values.Count; j++)
                                 strLabels.Add(@"PRICE: " + m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].Values[j]);
                            break;
                        case AttributeCodingMethod.AAU_EXCLUDED:
                            oCodings[i] = curCoding;
                            iLevelCounts[i] = 0;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

            var strNWal = strLabels.ToArray();

            RespondentsDataTable oMetrics = RespondentsDataTable.ActiveRespondentsDataTable;

            // this collection to get those respondents with a none weight, regardless of include field
            RespondentsDataView oRespView = new RespondentsDataView(LicenseManager)
            {
                Reporter = oAnalysisDlg, Numbering = m_oExerciseAna.RespNumbering, NumberingField = m_oExerciseAna.RespNumVar,
            };

            oRespView.SetView(m_oExerciseAna.RespFilter, oMetrics, DialogService, false);

            AcbcRespRecHelper oHelper = new AcbcRespRecHelper();
            oHelper.ExerciseName = m_oExercise.Name;

            bool blnNoneExists = false;
            // Same first-screener test as in ComputeClicked, here stopping with break at the first
            // match.
            foreach (var oResp in oRespView)
            {
                string strName = oHelper.GetScreenerKey(0, 0);
                blnNoneExists = oResp.Schema.Columns.Contains(strName) && IncludedColumn(oResp.Schema, strName) &&
                                oResp.NotEmpty(strName);
                if (blnNoneExists)
                    break;
            }

            bool blnIncludeScreenersToNONE = m_oExercise.DesignParams.NumScreeners > 0 &&
                                             m_oExerciseAna.IncludeScreener && blnNoneExists;

            oWriter.WriteHeader(
                oAttMgr.Count,
                iLevelCounts,
                oCodings,
                null, // None
                blnIncludeScreenersToNONE,
                strNWal
            );

            for (int i = 0; i < oUtils.RespondentCount; i++)
            {
                string strRespID = "";
                double dUtilFit = 0.0;
                double[] dUtils = null;
                oUtils.GetUtilities(i, ref strRespID, ref dUtilFit, ref dUtils);
                // The ID is used as the respondent number when it is a positive integer, otherwise
                // the 1-based position; "42" gives 42, while "R7" at index 2 gives 3. The fit goes
                // in the writer's RespondentRank slot.
                oWriter.WriteRespondent(
                    StringExtensions.IsPositiveInteger(strRespID) ? int.Parse(strRespID) : i + 1,
                    dUtilFit, //RespondentRank
                    blnIncludeScreenersToNONE,
                    dUtils
                );
            }

            // Close must run after the last respondent for the file to be complete.
            oWriter.Close();
        }

        /// <summary>
        /// A column counts as included unless it carries an "Included" extended property set to
        /// false; a stored value that is not a bool makes the cast throw.
        /// </summary>
        private static bool IncludedColumn(DataTable oData, string strColumnName)
        {
            DataColumn oCol = oData.Columns[strColumnName];

            return
                !oCol.ExtendedProperties.ContainsKey("Included")
                || (bool)
                oCol.ExtendedProperties["Included"];
        }

        /// <summary>
        /// Maps the analysis coding to the writer's coding; any value not listed keeps the
        /// part-worth default.
        /// </summary>
        private AttributeCodingMethod GetAttCodingByIdx(int i)
        {
            var oReturn = AttributeCodingMethod.AAU_PART_WORTH;

            switch (m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].Coding)
            {
                case EUtilityCodingMethod.Enum.EXCLUDED:
                    oReturn = AttributeCodingMethod.AAU_EXCLUDED;
                    break;
                case EUtilityCodingMethod.Enum.LINEAR:
                    oReturn = AttributeCodingMethod.AAU_PRICE_LINEAR;
                    break;
                case EUtilityCodingMethod.Enum.LOG_LINEAR:
                    oReturn = AttributeCodingMethod.AAU_PRICE_LOG_LINEAR;
                    break;
                case EUtilityCodingMethod.Enum.PART_WORTH:
                    oReturn = AttributeCodingMethod.AAU_PART_WORTH;
                    break;
                case EUtilityCodingMethod.Enum.USER_SPECIFY:
                    oReturn = AttributeCodingMethod.AAU_FREE_CHOICE;
                    break;
                default:
                    break;
            }

            return oReturn;
        }

        private static void PaintReport(FarpointSpreadWrapper fpResults, string strReport)
        {
            fpResults.Sheet = 0;
            var oLines = strReport.Split(new string[] {Environment.NewLine}, StringSplitOptions.None);
            int iOffSet = fpResults.MaxRows;
            fpResults.MaxRows += oLines.Length;
            iOffSet += 2; // break before paragraph
            for (int i = 2; i < oLines.Length; i++)
            {
                iOffSet++; // for paragraph spacer
                fpResults.SetText(iOffSet, 1, oLines[i]);
            }
        }

        /// <summary>
        /// Writes one named attribute per attribute-manager entry with its analysis values; the
        /// finally block closes the file even if adding fails.
        /// </summary>
        private static void CreateValFile(
            string strValFile,
            AttributeManager oAttMgr,
            CAcbcExerciseAna oExerciseAna)
        {
            if (File.Exists(strValFile))
                File.Delete(strValFile);

            CoLegacyFileLib.CoValFile oValFile = new CoLegacyFileLib.CoValFileClass();
            oValFile.CreateNew(strValFile, CoLegacyFileLib.ENUM_LEGACY_FILE_ENCODING.enumLFE_UTF8,
                CoLegacyFileLib.ENUM_LEGACY_FILE_LINEFEED.enumLFL_PC);
            try
            {
                CDoubleArray oDoubles = new CDoubleArray();
                for (int i = 0; i < oAttMgr.Count; i++)
                {
                    // The buffer is reused, so it is cleared before each attribute's values are
                    // added.
                    oDoubles.RemoveAll();
                    CAttListMemberAna oAttListMemberAna = oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(i);

                    for (int j = 0; j < oAttListMemberAna.Values.Count; j++)
                        oDoubles.Add(oAttListMemberAna.Values[j]);

                    string strName = oAttMgr[i].DisplayText;
                    // "\r\n" is replaced first so a Windows line break becomes one space rather
                    // than two.
                    strName = strName.Replace("\r\n", " ");
                    strName = strName.Replace("\r", " ");
                    strName = strName.Replace("\n", " ");
                    
                    double[] dValues = oDoubles.ToArray();
                    oValFile.AddAttribute(strName, ref dValues);
                }
            }
            finally
            {
                oValFile.Close();
            }
        }

        #endregion
    }
}
