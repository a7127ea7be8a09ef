/*
 * Runs an ordinary-least-squares utility estimation for a CVA exercise and stores each
 * respondent's utilities under the run name. ComputeClicked caches the exercise analysis in
 * m_oExerciseAna for the Write* and Selected* properties, builds the input with CvaBuild and shows
 * a cancelable read-only summary. CvaOlsEngine then estimates, and its OlsEngine, viewed as
 * ICVAUtilities, is walked respondent by respondent into LighthouseUtilityRecords with
 * importances. The none parameter, utilities and an Excel workbook of the engine's sheets go into
 * the active respondents table, and the start time is returned, or null on cancel or failure.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using Alphaleonis.Win32.Filesystem;
    using FarPoint.Win.Spread;
    using System.ComponentModel;
    using CoCVAUtilCalcLib;
    using System.IO;
    using System.Collections.ObjectModel;
    using global::WPF.Core;
    using AldeTix.Wcf.Interfaces;
    using BRASATEC.Analysis;
    using BRASATEC.LighthouseStudio.Modules;
    using BRASATEC.ZaldeVia.UtilityClasses;
    using BRASATEC.ZaldeVia.Data;
    using BRASATEC.ZaldeVia.Forms;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using BRASATEC.ZaldeVia.ViewModels;
    using ZalmeRex.Core;


    public class CvaOls : Analyzer
    {
        /// <summary>
        /// Assigned only in ComputeClicked; the properties below dereference it and throw
        /// NullReferenceException if read first.
        /// </summary>
        private CCvaExerciseAna m_oExerciseAna;

        public CvaOls(IDialogService dialogService, ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {
        }

        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, System.Windows.Window window)
        {
            // Captured before the build and dialog, so the result marks the start of the run.
            DateTime now = DateTime.Now;
            // Must precede the next use of WriteAnyFiles, which reads this field; a
            // non-CCvaExerciseAna argument throws InvalidCastException.
            m_oExerciseAna = (CCvaExerciseAna)oExerciseAna;

            IReporter log = utilityRunManagerViewModel;

            var utilFileFolder = WriteAnyFiles ? CreateAnalysisManagerPath(strRunName, window) : Alphaleonis.Win32.Filesystem.Path.GetTempPath();
            // File names follow the run name, for example "Run1" gives Run1.utl and Run1.att in
            // the chosen folder.
            var strUtilityFile = Alphaleonis.Win32.Filesystem.Path.Combine(utilFileFolder, strRunName + ".utl");
            var strAttributeFile = Alphaleonis.Win32.Filesystem.Path.Combine(utilFileFolder, strRunName + ".att");

            //
            // Read and process data
            //

            var build = new CvaBuild(this.DialogService, LicenseManager);
            // Produces BuildReport for the dialog text and BuildFile as the estimation input, so
            // it has to run first.
            build.Build(EAnalysisSettings.Enum.CVA_OLS, (CvaExercise)oExercise, oExerciseAna, this, log, window.GetWin32Window());

            var report = new Report2Form();

            report.HelpContextId = "HIDD_DLG_CVA_OLS_SETTINGS";
            report.Text          = "Ready to Estimate Utilities";
            report.OkCaption     = "Estimate Utilities";
            report.CancelCaption = "Quit";
            report.ReadOnly      = true;
            // Only a Cancel result stops the run; the form is disposed when this block ends.
            using (var form = report)
            {
                var reportText = build.BuildReport;
                reportText = reportText + System.Environment.NewLine + "The data will be written to the following file: " + strUtilityFile;

                form.Report = reportText;
                JintMethods.ShowDialog((IJintControlProviderForm)form, window.GetWin32Window());
                if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return null;
                }
            }

            //
            // Estimate
            //

            var engine = new CvaOlsEngine();
            // In-memory spreadsheet that the engine fills; it is only saved as a workbook, never
            // shown.
            var spread = new FarpointSpreadWrapper() { Spread = new FarPoint.Win.Spread.FpSpread() };

            engine.FarPointSpreadWrapper = spread;
            engine.Exercise              = oExercise;
            engine.ExerciseAna           = oExerciseAna;
            engine.UtlFile               = strUtilityFile;
            engine.AttFile               = strAttributeFile;

            // The window handle is passed as a 32-bit int; a false result skips to returning null.
            if (engine.Estimate(build.BuildFile, window.GetWin32Window().Handle.ToInt32()))
            {
                // Respondent results are read from the engine's OlsEngine; the cast throws
                // InvalidCastException if it does not implement ICVAUtilities.
                var coUtilities = (CoCVAUtilCalcLib.ICVAUtilities)engine.OlsEngine;

                // Rewinds the enumeration so GetNextRespondent begins with the first respondent.
                coUtilities.Reset();

                var lighthouseRecords = new List<LighthouseUtilityRecord>();

                double[] coefficients = new double[] { };
                // Reused by each GetNextRespondent call, which returns false once every respondent
                // has been read.
                int respondentId = 0;
                double rLH = 0.0;
                while (coUtilities.GetNextRespondent(ref respondentId, ref rLH, ref coefficients))
                {
                    var importances = UtilityConvert.GetImportances(m_oExerciseAna.GetAttributeModel(false), coefficients);

                    // Each record gets weight 1 and group number -1, with rLH as its fit value.
                    var utilRec = new LighthouseUtilityRecord()
                    {
                        ID = respondentId.ToString(),
                        UtilityFit = rLH,
                        Weight = 1,
                        Utilities = coefficients,
                        LatentClassGroupNumber = -1,
                        Importances = importances
                    };

                    lighthouseRecords.Add(utilRec);
                }

                // The none parameter is stored first, then every collected record in a single
                // update, both keyed by strRunName.
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, oExercise.NoneParameter);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, lighthouseRecords, false);

                // Summary sheet with the respondent count goes in at index 1, after the engine's
                // first sheet, for example 120 records give "120".
                spread.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, lighthouseRecords.Count.ToString(), AnalysisSettingsEnum.CVA_OLS));

                // Sheets are unprotected and sheet 0 made current so SaveAsViewed opens the
                // workbook on the first sheet.
                for (int i = 0; i < spread.SheetCount; ++i)
                {
                    spread.Spread.Sheets[i].Protect = false;
                }
                spread.Sheet = 0;

                using (MemoryStream stream = new MemoryStream())
                {
                    // OOXML bytes without formulas, saved for the run under the key "report".
                    spread.Spread.SaveExcel(stream, FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat | FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.NoFormulas);

                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>>()
                     {
                         new KeyValuePair<string, byte[]>("report", stream.ToArray())
                     });
                }

                return now;
            }
            return null;
        }

        
        public bool WriteLay
        {
            get
            {
                // True when the online-simulator option is among the selected OLS utility options.
                return m_oExerciseAna.SelectedOlsFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
            }
        }

        public bool WriteCsv
        {
            get
            {
                return m_oExerciseAna.SelectedOlsFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
            }
        }

        public bool WriteHbu
        {
            get
            {
                return m_oExerciseAna.SelectedOlsFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_HBU);
            }
        }

        public bool WriteAnyReportFiles
        {
            get
            {
                // A null collection yields false through the null-conditional, like an empty one.
                return m_oExerciseAna.SelectedOlsFileWriteReportOptions?.Count > 0;
            }
        }

        public bool WriteAnyFiles
        {
            get
            {
                // Chooses between a run folder and the temp folder in ComputeClicked.
                return WriteLay || WriteCsv || WriteHbu || WriteAnyReportFiles;
            }
        }

        public override void Dispose()
        {
        }

        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            // A new empty collection on every call, so no misc options are offered.
            return new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// These three map straight onto the OLS-specific collections of the cached analysis and
        /// need ComputeClicked to have set it.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get
            {
                return m_oExerciseAna.SelectedOlsFileWriteReportOptions;
            }
            set
            {
                m_oExerciseAna.SelectedOlsFileWriteReportOptions = value;
            }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get
            {
                return m_oExerciseAna.SelectedOlsFileWriteUtilityOptions;
            }
            set
            {
                m_oExerciseAna.SelectedOlsFileWriteUtilityOptions = value;
            }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get
            {
                return m_oExerciseAna.SelectedOlsFileWriteMiscOptions;
            }
            set
            {
                m_oExerciseAna.SelectedOlsFileWriteMiscOptions = value;
            }
        }
        
        private BRASATEC.Data.Conjoint.IAttributeModel GetAttributeTable(CvaExercise oEx)
        {
            BRASATEC.Data.Conjoint.IAttributeModel oAttributeModel = new BRASATEC.Data.Conjoint.AttributeModel();
            oAttributeModel.AvailableCodingMethods = new[] { BRASATEC.Data.Conjoint.AttributeCodingMethod.Effects_All_Levels_Summed_To_Zero };
            for (int i = 0; i < oEx.AttManager.Count; i++)
            {
                AttributeBase att = oEx.AttManager[i];
                BRASATEC.Data.Conjoint.Attribute apiAtt = new BRASATEC.Data.Conjoint.Attribute();
                apiAtt.Label = att.FriendlyLabelOrDisplayTextIfNone;
                apiAtt.RankOrder = att.APrioriRanking == EAprioriRanking.Enum.BEST_TO_WORST ? BRASATEC.Data.Conjoint.AttributeRankOrder.Best_to_Worst : att.APrioriRanking == EAprioriRanking.Enum.WORST_TO_BEST ? BRASATEC.Data.Conjoint.AttributeRankOrder.Worst_to_Best : BRASATEC.Data.Conjoint.AttributeRankOrder.None;

                BRASATEC.Data.Conjoint.AttributeLevel[] apiLevels = new BRASATEC.Data.Conjoint.AttributeLevel[att.LevelCount];
                for(int j = 0; j < att.LevelCount; j++)
                {
                    apiLevels[j] = new BRASATEC.Data.Conjoint.AttributeLevel();
                    apiLevels[j].Value = j + 1;
                    apiLevels[j].Label = att.GetLevel(j).FriendlyLabelOrDisplayTextIfNone;
                }
                apiAtt.Levels = apiLevels;

                oAttributeModel.AddAttribute(apiAtt);
                oAttributeModel.SetAttributeCodingMethod(i, BRASATEC.Data.Conjoint.AttributeCodingMethod.Effects_All_Levels_Summed_To_Zero);
            }
            return oAttributeModel;
        }
    }
}
