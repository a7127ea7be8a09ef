/*
 * Runs a hierarchical Bayes utility estimation for a CVA exercise and stores the results in the
 * active respondents table. ComputeClicked saves its inputs in fields, builds the estimation input
 * with CvaBuild, and shows the build report so the user can go on or quit. It then runs the
 * engine, reads each respondent's utilities and fit, and derives importances. The none parameter,
 * the utilities and a spreadsheet report saved as XLSX bytes are written under the run name. The
 * file-option properties read the settings of the exercise analysis stored by ComputeClicked, so
 * they depend on that call having run first.
 */
using CoCVAHBEngineLib;

using BRASATEC.Analysis;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.LighthouseStudio.Study;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;


using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint;
using BRASATECDataAttributeModel = BRASATEC.Data.Conjoint.IAttributeModel;
using BRASATECDataAttribute = BRASATEC.Data.Conjoint.Attribute;
using BRASATECDataAttributeLevel = BRASATEC.Data.Conjoint.AttributeLevel;
using BRASATECDataAttributeCodingMethod = BRASATEC.Data.Conjoint.AttributeCodingMethod;
using BRASATECDataAttributeRankOrder = BRASATEC.Data.Conjoint.AttributeRankOrder;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaHb : Analyzer
    {
        /// <summary>
        /// Inputs of the latest ComputeClicked call, kept for the settings properties below.
        /// </summary>
        private CvaExercise m_oExercise;
        private CCvaExerciseAna m_oExerciseAna;
        private string m_strRunName;
        private UtilityRunManagerViewModel m_oUtilityRunManagerViewModel;
        private Window m_oWindow;

        public CvaHb(WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {
        }

        public override DateTime? ComputeClicked(ZaldeVia.Interfaces.IExercise oExercise, 
                        ZaldeVia.Interfaces.IExerciseAna oExerciseAna, 
                        string strRunName,
                        UtilityRunManagerViewModel utilityRunManagerViewModel, 
                        Window window)
        {
            // Taken before any work, so the returned time marks the start of the run, not its end.
            DateTime oDateTime = DateTime.Now;
            
            // These casts throw InvalidCastException if a non-CVA exercise or analysis is passed
            // in.
            m_oExercise = (CvaExercise)oExercise;
            m_oExerciseAna = (CCvaExerciseAna)oExerciseAna;
            m_strRunName = strRunName;
            m_oUtilityRunManagerViewModel = utilityRunManagerViewModel;
            m_oWindow = window;

            Interfaces.IReporter reporter = utilityRunManagerViewModel;

            // When no output options are selected, the engine files still get paths, but in the
            // system temp folder instead of a dedicated analysis folder.
            string strDir = WriteAnyFiles ? CreateAnalysisManagerPath(strRunName, window) : Path.GetTempPath();

            // For run "Run1" in folder D this gives "D\Run1 Utilities.hbu"; the name is joined
            // with a space, not a separator.
            var hbuFile = Path.Combine(strDir, strRunName) + " Utilities.hbu";
            var attFile = Path.Combine(strDir, strRunName) + " Attributes.att";

            CvaBuild oCVABuilder = new CvaBuild(DialogService, LicenseManager);

            // The build has to come first, because the dialog shows its BuildReport and the engine
            // later reads its BuildFile.
            oCVABuilder.Build(EAnalysisSettings.Enum.CVA_HB, m_oExercise, m_oExerciseAna, this, reporter, window.GetWin32Window());

            using (Report2Form oForm = new Report2Form()
            {
                HelpContextId = "ID_CVAESTIMATE",
                Text = "Ready to Estimate Utilities",
                OkCaption = "Estimate Utilities",
                CancelCaption = "Quit",
                ReadOnly = true
            })
            {
                string strReport = oCVABuilder.BuildReport;

                oForm.Report = strReport;

                JintMethods.ShowDialog(oForm, window.GetWin32Window());

                // Only Cancel aborts the run; any other result goes on to estimation. Null tells
                // the caller that nothing was produced.
                if (oForm.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return null;
                }
            }

            var hbEngine = new CvaHbEngine();
            // The engine is given this spreadsheet, which is later saved as the run's report.
            var oSp = new FarpointSpreadWrapper { Spread = new FarPoint.Win.Spread.FpSpread() };
            hbEngine.FarPointSpreadWrapper = oSp;
            hbEngine.Exercise = oExercise;
            hbEngine.ExerciseAna = oExerciseAna;

            hbEngine.HbuFile = hbuFile;
            hbEngine.AttFile = attFile;

            // A failed estimate returns null and writes nothing to the respondents table.
            if (hbEngine.Estimate(oCVABuilder.BuildFile, window))
            {
                ICVAHBUtilities utils = ((ICVAHBUtilities)hbEngine.HbEngine);
                var lstResults = new List<LighthouseUtilityRecord>();
                // Starts the respondent iteration over from the beginning before reading.
                utils.Reset();
                // Seed values for the ref parameters; each GetNextRespondent call fills them until
                // it returns false.
                var utilData = new double[0];
                int iRespId = 0;
                double utilfit = 0;

                while (utils.GetNextRespondent(ref iRespId, ref utilfit, ref utilData))
                {
                    // Importances are derived from the non-recoded attribute model and this
                    // respondent's utilities.
                    double[] importances = UtilityConvert.GetImportances(m_oExerciseAna.GetAttributeModel(false), utilData);

                    // Every respondent gets weight 1 and latent class group -1, since this
                    // estimation has no weighting or class split.
                    var lhcrResult = new LighthouseUtilityRecord()
                    {
                        ID = Convert.ToString(iRespId),
                        UtilityFit = utilfit,
                        Weight = 1,
                        Utilities = utilData,
                        LatentClassGroupNumber = -1,
                        Importances = importances
                    };
                    lstResults.Add(lhcrResult);
                }

                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, ((CvaExercise)oExercise).NoneParameter);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, lstResults, false);
                // The settings summary goes in at index 1, right after the first sheet, and shows
                // the respondent count as text.
                oSp.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, lstResults.Count.ToString(), AnalysisSettingsEnum.CVA_HB));
                
                // All sheets are unprotected before saving, so the exported workbook has no sheet
                // protection.
                for (int i = 0; i < oSp.SheetCount; i++)
                {
                    oSp.Spread.Sheets[i].Protect = false;
                }

                oSp.Sheet = 0;

                using (var o = new MemoryStream())
                {
                    // Saved to memory as XLSX without formulas; the bytes are stored as the run's
                    // output file under the key "report".
                    oSp.Spread.SaveExcel(o, FarPoint.Excel.ExcelSaveFlags.SaveAsXLSX | FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName,
                       new[] { new KeyValuePair<string, byte[]>("report", o.ToArray()) }.ToList());
                }
            }
            else
            {
                return null;
            }

            return oDateTime;
        }

        public override void Dispose()
        {
        }

        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>();
        }

        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteReportOptions; }
            set { m_oExerciseAna.CvaHbSettings.SelectedFileWriteReportOptions = value; }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions; }
            set { m_oExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions = value; }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteMiscOptions; }
            set { m_oExerciseAna.CvaHbSettings.SelectedFileWriteMiscOptions = value; }
        }

        public bool WriteLay
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        public bool WriteCsv
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        public bool WriteHbu
        {
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_HBU); }
        }

        public bool WriteAnyReportFiles
        {
            // A null option list makes this false instead of throwing.
            get { return m_oExerciseAna.CvaHbSettings.SelectedFileWriteReportOptions?.Count > 0; }
        }

        public bool WriteAnyFiles
        {
            // Any true flag sends output to the analysis folder created in ComputeClicked.
            get { return WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles; }
        }

        /// <summary>
        /// Builds a dummy-coded attribute model from the exercise design, with levels valued 1 to n
        /// in design order: three levels get 1.0, 2.0 and 3.0. An a priori ranking other than
        /// best-to-worst or worst-to-best maps to NONE.
        /// </summary>
        private BRASATECDataAttributeModel GetAttributeTable(CvaExercise oEx)
        {
            BRASATECDataAttributeModel result = new BRASATEC.Data.Conjoint.AttributeModel { AvailableCodingMethods = new[] { BRASATECDataAttributeCodingMethod.Dummy } };
            for (var i = 0; i < oEx.AttManager.Count; i++)
            {
                var designAtt = oEx.AttManager[i];
                var att = new BRASATECDataAttribute()
                {
                    Label = designAtt.FriendlyLabelOrDisplayTextIfNone,
                    RankOrder = designAtt.APrioriRanking == EAprioriRanking.Enum.BEST_TO_WORST
                        ? BRASATECDataAttributeRankOrder.BEST_TO_WORST :
                        designAtt.APrioriRanking == EAprioriRanking.Enum.WORST_TO_BEST
                        ? BRASATECDataAttributeRankOrder.WORST_TO_BEST
                        : BRASATECDataAttributeRankOrder.NONE
                };
                var levels = new BRASATECDataAttributeLevel[designAtt.LevelCount];
                for (var j = 0; j < designAtt.LevelCount; j++)
                {
                    levels[j] = new BRASATECDataAttributeLevel() { Value = Convert.ToDouble(j + 1), Label = designAtt.GetLevel(j).FriendlyLabelOrDisplayTextIfNone };
                }
                att.Levels = levels;
                result.AddAttribute(att);
                result.SetAttributeCodingMethod(i, BRASATECDataAttributeCodingMethod.Dummy);
            }
            return result;
        }
    }
}
