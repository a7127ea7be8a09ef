/*
 * Estimates ACA utilities by ordinary least squares and stores them, with an Excel report, under a
 * named utility run. ComputeClicked is the whole flow: an optional importance warning, a data
 * build through AcaBuild, a confirmation dialog showing the build report, estimation by
 * AcaOlsEngine, conversion of each respondent's result into a utility record with importances, and
 * then saving. It returns the time the run started on success, or null when the user cancels or
 * estimation fails. The fields m_oExercise and m_oExerciseAna are assigned only in ComputeClicked,
 * and WriteAca and the option properties read m_oExerciseAna, so they depend on that assignment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using FarPoint.Excel;
using FarPoint.Win.Spread;

using BRASATEC.ZaldeVia.Data;

using BRASATECAnalysis = BRASATEC.Analysis;
using MessageBox = System.Windows.Forms.MessageBox;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using WPF.Core;
using ZalmeRex.Core;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.ZaldeVia.Classes {
    public class AcaOls : Analyzer {
        public AcaOls(IDialogService dialogService, ILicenseManager licenseManager) :
            base(dialogService, licenseManager) {
        }

        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window) {
            // Taken before any dialog opens, so the returned value marks when the run was started,
            // not when estimation finished.
            var now = DateTime.Now;
            // These casts throw if another exercise type is passed; the results are kept in fields
            // because WriteAca and the option properties read m_oExerciseAna.
            m_oExercise = (AcaExercise)oExercise;
            m_oExerciseAna = (CAcaExerciseAna)oExerciseAna;

            // The warning appears only when the exercise does not use default importances;
            // answering No returns null before anything is built.
            if (!m_oExercise.UseDefaultImportances) {
                if (MessageBox.Show("Warning: This function relies on importance data provided by each individual respondent in the default ACA Importance questions.  If you have not provided alternate importance scores for each respondent using \"Set Prior Importances Based on other Questions\", the Calculate ACA Utilities using Ordinary Least Squares function is not appropriate.  You must use ACA/HB to estimate utilities.  ACA/HB is not included in the standard ACA license and requires an additional licensing fee.  If you do not have a license for ACA/HB, please contact Northwind Analytics for further assistance.\n\nAre you sure you want to continue?",
                                    "Lighthouse Studio",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning) == DialogResult.No) {
                    return null;
                }
            }

            // The build supplies everything used below: BuildReport for the dialog, BuildFile for
            // estimation, and the calibration answers and designs.
            var build = new AcaBuild(DialogService, LicenseManager);
            build.Build(EAnalysisSettings.Enum.ACA_OLS, (AcaExercise)oExercise, oExerciseAna, utilityRunManagerViewModel, window.GetWin32Window(), this);

            using (Report2Form dlg = new Report2Form() {
                HelpContextId = "HID_WEB_CALCULATE_ACA",
                Text = "Ready to Estimate Utilities",
                OkCaption = "Estimate Utilities",
                CancelCaption = "Quit",
                ReadOnly = true,
                Report = build.BuildReport
            }) {
                JintMethods.ShowDialog(dlg, window.GetWin32Window());
                // Quit maps to Cancel and aborts before the engine is created; any other dialog
                // result goes on to estimation.
                if (dlg.DialogResult == DialogResult.Cancel) {
                    return null;
                }
            }

            var computeEngine = new AcaOlsEngine();

            // The same wrapper fw later receives the settings sheet and is saved as the report, so
            // the engine's sheets and the summary end up in one workbook.
            var fw = new FarpointSpreadWrapper { Spread = new FpSpread() };
            computeEngine.FarPointSpreadWrapper = fw;
            computeEngine.CalibAnswers = build.CalibAnswers;
            computeEngine.CalibDesigns = build.CalibDesigns;
            computeEngine.Exercise = oExercise;
            computeEngine.ExerciseAna = oExerciseAna;

            // WriteAca is read once here as a plain bool; when Estimate returns false, null is
            // returned and no respondent data is touched.
            if (computeEngine.Estimate(build.BuildFile, WriteAca, out List<KeyValuePair<int, (double UtilityFit, double[] Utilities)>> respIdToUtilFit)) {
                List<BRASATEC.ZaldeVia.UtilityClasses.LighthouseUtilityRecord> sawtoothUtilityRecords = new List<BRASATEC.ZaldeVia.UtilityClasses.LighthouseUtilityRecord>();

                // Fetched once with warnings off and shared by every respondent's importance
                // calculation.
                IAttributeModel attributeModel = m_oExerciseAna.GetAttributeModel(doWarn: false);

                foreach (var utilByResp in respIdToUtilFit) {
                    var utilFit = utilByResp.Value;

                    var importances = BRASATECAnalysis.UtilityConvert.GetImportances(attributeModel, utilFit.Utilities);

                    // Every record gets weight 1.0 and group number -1; the integer respondent id
                    // becomes the string ID.
                    var result = new UtilityClasses.LighthouseUtilityRecord {
                        ID = utilByResp.Key.ToString(),
                        UtilityFit = utilFit.UtilityFit,
                        Weight = 1.0d,
                        Utilities = utilFit.Utilities,
                        LatentClassGroupNumber = -1,
                        Importances = importances
                    };

                    sawtoothUtilityRecords.Add(result);
                }

                // The run's None parameter flag is cleared before the utilities are written under
                // the same run name.
                BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, false);
                BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, sawtoothUtilityRecords, false);

                // Inserted at index 1, so the summary follows the first sheet the engine produced;
                // the record count is passed as text.
                fw.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, sawtoothUtilityRecords.Count.ToString(), AnalysisSettingsEnum.ACA_OLS));

                // Each sheet is unprotected before the workbook is serialized.
                for (int i = 0; i < fw.SheetCount; i++) {
                    fw.Spread.Sheets[i].Protect = false;
                }

                // Makes the first sheet the active one in the saved report.
                fw.Sheet = 0;

                using (MemoryStream ms = new MemoryStream()) {
                    // Written in memory as an Excel 2007 workbook; the bytes are stored under the
                    // key "report" for this run.
                    fw.Spread.SaveExcel(ms, ExcelSaveFlags.NPOIExcel2007);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>>() {
                        new KeyValuePair<string, byte[]>("report", ms.ToArray())
                    });
                }

                return now;
            }

            return null;
        }

        /// <summary>
        /// True when the OLS_ACA entry is among the selected miscellaneous options.
        /// </summary>
        public bool WriteAca => m_oExerciseAna.SelectedOlsFileWriteMiscOptions.Contains(MiscFileOptions.OLS_ACA);

        public override void Dispose() { }

        /// <summary>
        /// An empty collection, so no miscellaneous options are offered, although
        /// SelectedMiscFileOptions still reads and writes the stored list.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions() => new ObservableCollection<MiscFileOptions>();

        /// <summary>
        /// These three Selected properties pass straight through to the OLS-specific option lists
        /// on m_oExerciseAna.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions {
            get { return m_oExerciseAna.SelectedOlsFileWriteReportOptions; }
            set { m_oExerciseAna.SelectedOlsFileWriteReportOptions = value; }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions {
            get { return m_oExerciseAna.SelectedOlsFileWriteUtilityOptions; }
            set { m_oExerciseAna.SelectedOlsFileWriteUtilityOptions = value; }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions {
            get { return m_oExerciseAna.SelectedOlsFileWriteMiscOptions; }
            set { m_oExerciseAna.SelectedOlsFileWriteMiscOptions = value; }
        }

        private AcaExercise m_oExercise;
        private CAcaExerciseAna m_oExerciseAna;
    }
}
