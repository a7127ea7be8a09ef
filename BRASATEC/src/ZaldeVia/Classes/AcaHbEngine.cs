/*
 * Runs the COM ACA/HB estimation for an ACA exercise. From the respondents' utilities it builds a
 * three-sheet spreadsheet report and a legacy utility file. The constructor creates and unlocks
 * the engine; before calling Estimate, callers must set Exercise, AnalysisModel,
 * FarPointSpreadWrapper and HbuFile, and also CalibDesigns and CalibAnswers when the analysis
 * calibrates utilities. Estimate has PrepPaint size and label the two per-respondent sheets, then
 * walks the engine's respondents once: each utility vector may be calibrated, is painted on both
 * sheets, is written to the file and is added to the rescaler. EndPaint then fills the summary
 * sheet from the rescaler's averages.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using BRASATEC.Analysis;
    using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;
    using BRASATEC.Desktop.Legacy.Licensing;
    using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using global::Interop.Analysis.Aca.Hb.Engine.CoAcaHbEngine;
    using global::Interop.Legacy.CoUtilGraph;

    /// <summary>
    /// The engine that will do the estimation for an ACA/HB study: the COM ACA/HB estimation engine,
    /// and the report workbook and .hbu file made from its utilities.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AcaHbEngine
    {
        /// <summary>
        /// Sheet indexes in the engine's workbook. The analyzer later inserts a settings sheet at
        /// index 1, which shifts the utilities and importances sheets by one in the saved report.
        /// </summary>
        private const int SummarySheet = 0;
        private const int UtilSheet = 1;
        private const int ImportancesSheet = 2;
        /// <summary>
        /// PrepPaint sets the sheet count from this before it selects sheets by the indexes above.
        /// </summary>
        private const int SheetCount = 3;
        /// <summary>
        /// Estimate starts the shared row counter at this value, and PaintResults increments it
        /// before writing, so the first respondent lands on the row after the header row.
        /// </summary>
        private const int NumHeaderRowsUtilAndImportancesSheet = 1;
        /// <summary>
        /// The respondent number and R-Sq columns, so PaintResults writes the first utility in the
        /// column after these two.
        /// </summary>
        private const int NumHeaderColsUtilSheet = 2;
        /// <summary>
        /// Only the respondent number comes before the importances.
        /// </summary>
        private const int NumHeaderColsImportancesSheet = 1;
        private const int NumHeaderColsFrozenUtilSheet = 2;
        private const int NumHeaderColsFrozenImportancesSheet = 1;
        private const int NumColsSummarySheet = 3;
        private const int NumDecimalPlaces = 5;
        /// <summary>
        /// Covers the rows EndPaint uses besides one per level and one per attribute. With 2
        /// attributes of 3 levels each, the last row written is 1+2+2+6+2+2 = 15, and the row count
        /// is 8+6+2 = 16.
        /// </summary>
        private const int NumFixedRowsSummarySheet = 8;
        /// <summary>
        /// Shared by both per-respondent sheets, so a respondent's utilities and importances sit on
        /// the same row number.
        /// </summary>
        private int _rowUtilAndImportancesSheet;

        /// <summary>
        /// These four are created or fetched in Estimate and used by the paint methods that
        /// Estimate calls.
        /// </summary>
        private LegacyUtilityFileWriter _hbuFile;
        private ConjointUtilityRescaler _utilityRescaler;
        private IAttributeModel _attributeModel;
        private AcaExercise _exercise;
        private AcaExerciseAnalysisModel _analysisModel;

        /// <summary>
        /// Creates the COM estimation engine and unlocks it with the A and then B key exchange. Any
        /// failed step throws, so a constructed instance always holds an unlocked engine.
        /// </summary>
        public AcaHbEngine()
        {
            // Estimate gives whatever path is set here to the file writer.
            HbuFile = string.Empty;

            // The unlock module fills abKey through ref; the same array then carries the engine's
            // reply and the B key.
            int[] abKey = null;
            int[,] abPrimes = new int[3, 4];

            UnlockModule unlockModule = new UnlockModule();
            unlockModule.SetPrimes(abPrimes);
            unlockModule.GenerateClientUnlockAKey(ref abKey);

            // Create an instance of the Engine.
            HbEngine = (ACAHBEngine)Activator.CreateInstance(
                     Marshal.GetTypeFromCLSID(new Guid("CBC01101-5205-11D1-A694-444553540000")));

            // Unlock the engine.
            WellaDex.IUnlockModule engine = (WellaDex.IUnlockModule)HbEngine;
            // Short-circuit: the A key is verified only after UnlockA reports success, and it is
            // checked on the array the engine passed back.
            if (!engine.UnlockA(ref abKey) || !unlockModule.VerifyServerUnlockAKey(abKey))
            {
                throw new Exception("The ACA HB Engine could not be unlocked.");
            }

            // The B step runs only after the A exchange has passed verification.
            unlockModule.GenerateClientUnlockBKey(ref abKey);
            if (!engine.UnlockB(ref abKey))
            {
                throw new Exception("The ACA HB Engine could not be unlocked.");
            }
        }

        /// <summary>
        /// Gets or sets the instance of the ACA/HB engine.
        /// </summary>
        public ACAHBEngine HbEngine { get; set; }

        /// <summary>
        /// Sets the ACA exercise.
        /// </summary>
        public IExercise Exercise
        {
            set
            {
                // Throws InvalidCastException for any IExercise that is not an AcaExercise.
                _exercise = (AcaExercise)value;
            }
        }

        /// <summary>
        /// Sets the ACA exercise analysis model.
        /// </summary>
        public IConjointAnalysisModel AnalysisModel
        {
            set
            {
                _analysisModel = (AcaExerciseAnalysisModel)value;
            }
        }

        /// <summary>
        /// Gets or sets the calibration concepts of each respondent (zero-based level indexes, one
        /// block per concept), keyed by respondent number; filled by the build when utilities are
        /// calibrated.
        /// </summary>
        public Dictionary<long, int[]> CalibDesigns { private get; set; }

        /// <summary>
        /// Gets or sets the calibration answers of each respondent, keyed by respondent number.
        /// </summary>
        public Dictionary<long, int[]> CalibAnswers { private get; set; }

        /// <summary>
        /// Gets or sets a reference to the Farpoint result spreadsheet.
        /// </summary>
        public FarpointSpreadWrapper FarPointSpreadWrapper { get; set; }

        /// <summary>
        /// Gets or sets the HBU file for the ACA/HB engine.
        /// </summary>
        public string HbuFile { private get; set; }

        /// <summary>
        /// Runs the engine on the build file. On success it builds the three result sheets, writes
        /// the .hbu file and fills the summary rescaler from one pass over the respondents, with
        /// the utilities calibrated to the calibration concepts when the analysis asks for it.
        /// </summary>
        public bool Estimate(string strBuildFile, Window window)
        {
            // Outputs filled by GetNextRespondent for each respondent in turn.
            int lID = 0;
            double dRSq = 0.0;
            double[] adUtilities = null;

            var evaluator = new UtilityGraphClass();

            // The evaluator gets the window's native handle as its parent while the engine runs.
            evaluator.SetParentWindow(new WindowInteropHelper(window).Handle.ToInt32());

            var ret = HbEngine.Estimate(strBuildFile, evaluator);
            // Estimate returns only when the engine is done, so focus is handed back to the window
            // here.
            window.Activate();

            if (ret)
            {
                // The same COM object, used through its utilities interface.
                var hbEngine = (IACAHBUtilities)HbEngine;

                _attributeModel = _analysisModel.GetAttributeModel();
                // Collects every respondent's utilities so EndPaint can average them.
                _utilityRescaler = new ConjointUtilityRescaler(_attributeModel, false, null);
                _hbuFile = new LegacyUtilityFileWriter(HbuFile);
                _hbuFile.WriteHeader(_attributeModel, false);
                // The sheets are sized from the respondent count, so they must be laid out before
                // the walk.
                PrepPaint(hbEngine.GetNumRespondents());
                // The counter is reset here so that a second Estimate call starts again below the
                // header row.
                _rowUtilAndImportancesSheet = NumHeaderRowsUtilAndImportancesSheet;

                // Rewinds the engine's respondent enumeration; GetNextRespondent returns false
                // once it has passed the last one.
                hbEngine.Reset();
                while (hbEngine.GetNextRespondent(ref lID, ref dRSq, ref adUtilities))
                {
                    // Calibration runs first so the sheets, the file and the rescaler all get the
                    // same calibrated utilities.
                    if (_analysisModel.CalibrateUtilities)
                    {
                        Calibrate(lID, ref adUtilities);
                    }

                    PaintResults(lID, dRSq, adUtilities);
                    _hbuFile.WriteRespondent(lID, dRSq, false, adUtilities);
                    // Every respondent has weight 1, so the averages in EndPaint are unweighted.
                    _utilityRescaler.AddRecord(adUtilities, 1d);
                }

                // Needs every record in the rescaler, so it runs only after the walk.
                EndPaint(hbEngine.GetNumRespondents());
                _hbuFile.Close();
            }

            // When this is false, no sheet is painted and no utility file is opened.
            return ret;
        }

        /// <summary>
        /// Calibrates one respondent's utilities to his calibration answers: each concept's
        /// utility is the sum of its levels' utilities, and each answer is scaled from the
        /// calibration anchors onto 0..1.
        /// </summary>
        private void Calibrate(int lRespNum, ref double[] adUtilities)
        {
            int[] answers = CalibAnswers[lRespNum];
            int[] design = CalibDesigns[lRespNum];
            // Integer division: with 6 answers and 30 design entries, each concept has 5 level
            // indexes, and concept 2 uses design[10] to design[14].
            int levelsPerConcept = design.Length / answers.Length;

            double[] conceptUtilities = new double[answers.Length];
            double[] likelihoods = new double[answers.Length];
            for (int concept = 0; concept < answers.Length; concept++)
            {
                for (int level = 0; level < levelsPerConcept; level++)
                {
                    // The design holds zero-based indexes straight into the utility vector.
                    conceptUtilities[concept] += adUtilities[design[concept * levelsPerConcept + level]];
                }

                // The cast makes this a real division; anchors 0 and 100 with an answer of 75 give
                // 0.75.
                likelihoods[concept] = (answers[concept] - _exercise.ACACalTemplate.CalAnchorMin) / (double)(_exercise.ACACalTemplate.CalAnchorMax - _exercise.ACACalTemplate.CalAnchorMin);
            }

            double dConstant = 0;
            // The calibrated utilities come back through the same ref array, so the caller's
            // adUtilities is replaced.
            UtilityCalibrate.CalibrateUtilities(conceptUtilities, likelihoods, _attributeModel.Count, ref adUtilities, ref dConstant);
        }

        private void PrepPaint(int lNumRespondents)
        {
            // The respondent column is headed with the numbering method's description, or with the
            // numbering variable's name when the method is Other.
            string strHeader = _analysisModel.RespondentNumberingMethod != RespondentNumberingMethod.Other
                ? _analysisModel.RespondentNumberingMethod.ToDescription()
                : _analysisModel.RespondentNumberingVariable;

            FarPointSpreadWrapper.Sheets.Count = SheetCount;
            // Unprotects whichever sheet is active at this point, before any sheet is selected by
            // index.
            FarPointSpreadWrapper.ActiveSheet.Protect = false;

            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Utilities";
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            // One column for each level after the two header columns.
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + _exercise.AttManager.GetTotalLevelCount();
            FarPointSpreadWrapper.SetColWidth(0, 2d);
            FarPointSpreadWrapper.ClearHeaders();
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenUtilSheet;
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;

            // Row 1 holds the headers, and column 0 is the narrow margin set above.
            int iRow = 1;
            int iCol = 1;
            FarPointSpreadWrapper.SetColWidth(iCol, 135);
            FarPointSpreadWrapper.SetText(iRow, iCol, strHeader);
            iCol++;
            FarPointSpreadWrapper.SetText(iRow, iCol, "R-Sq");
            // Attributes in order, with levels in order within each. PaintResults writes the
            // utilities in array order from the same column, so the headers line up with this
            // order.
            for (int lIdx = 0; lIdx < _exercise.AttManager.Count; lIdx++)
            {
                var attribute = _exercise.AttManager[lIdx];
                for (int idx = 0; idx < attribute.Count; idx++)
                {
                    iCol++;
                    FarPointSpreadWrapper.SetColWidth(iCol, 90);
                    FarPointSpreadWrapper.SetText(iRow, iCol, attribute[idx].GetInternalLabelOrDisplayText());
                }
            }

            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Importances";
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            // One column for each attribute after the respondent number.
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsImportancesSheet + _exercise.AttManager.Count;
            FarPointSpreadWrapper.SetColWidth(0, 2d);
            FarPointSpreadWrapper.ClearHeaders();
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenImportancesSheet;

            iCol = 1;
            FarPointSpreadWrapper.SetColWidth(iCol, 135);
            FarPointSpreadWrapper.SetText(iRow, iCol, strHeader);
            for (int lIdx = 0; lIdx < _exercise.AttManager.Count; lIdx++)
            {
                iCol++;
                FarPointSpreadWrapper.SetColWidth(iCol, 90);
                FarPointSpreadWrapper.SetText(iRow, iCol, _exercise.AttManager[lIdx].GetInternalLabelOrDisplayText());
            }

            // Leaves the utilities sheet active when the walk begins.
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
        }

        /// <summary>
        /// Writes one respondent's row on both sheets, which share the row counter.
        /// </summary>
        private void PaintResults(int lRespNum, double dRSq, double[] adUtilities)
        {
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            // Incremented once per respondent and reused on the importances sheet below.
            _rowUtilAndImportancesSheet++;
            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, 1, lRespNum.ToString());
            // R-Sq is shown to 3 decimals; utilities use NumDecimalPlaces.
            FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, 2, dRSq, 3);

            // Incremented before each write, so the first utility goes in column 3, matching the
            // first level header.
            int iCol = NumHeaderColsUtilSheet;
            foreach (var d in adUtilities)
            {
                iCol++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, iCol, d, NumDecimalPlaces);
            }

            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, 1, lRespNum.ToString());

            iCol = NumHeaderColsImportancesSheet;
            // Importances are computed from this respondent's utilities, one per attribute; a
            // fraction of 0.25 is shown as 25.
            foreach (var attributeImportance in ConjointUtilityRescaler.GetImportances(_attributeModel, adUtilities, null))
            {
                iCol++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, iCol, attributeImportance * 100.0, NumDecimalPlaces);
            }
        }

        private void EndPaint(int lNumRespondents)
        {
            // Both arrays have one entry per level, in the same attribute-then-level order as the
            // loop below.
            _utilityRescaler.GetAverageUtilities(ConjointUtilityScalingMethod.ZeroCenteredDiffs, out double[] utilitiesZeroCentered, out double[] utilitiesStandardDeviations);
            _utilityRescaler.GetAverageImportances(out double[] importances, out double[] standardDeviations);

            FarPointSpreadWrapper.ActiveSheetIndex = SummarySheet;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Summary";
            // See NumFixedRowsSummarySheet for the row count.
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumFixedRowsSummarySheet + _exercise.AttManager.GetTotalLevelCount() + _exercise.AttManager.Count;
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumColsSummarySheet;
            FarPointSpreadWrapper.SetColWidth(0, 2d);
            FarPointSpreadWrapper.SetColWidth(1, 320d);
            FarPointSpreadWrapper.SetColWidth(2, 170d);
            FarPointSpreadWrapper.SetColWidth(3, 170d);
            FarPointSpreadWrapper.ClearHeaders();

            int row = 1;
            FarPointSpreadWrapper.SetHeader(row, 1, "ACA/HB Run Results Summary");
            // The title spans every column of the summary sheet.
            FarPointSpreadWrapper.AddCellSpan(row, 1, 1, FarPointSpreadWrapper.ActiveSheet.ColumnCount);

            row += 2;
            FarPointSpreadWrapper.SetHeader(row, 1, "Number of Respondents");
            FarPointSpreadWrapper.SetLong(row, 2, lNumRespondents);

            row += 2;
            FarPointSpreadWrapper.SetHeader(row, 1, "Average Utilities (Zero-Centered Diffs)");
            FarPointSpreadWrapper.SetHeader(row, 2, "Average Utilities");
            FarPointSpreadWrapper.SetHeader(row, 3, "Standard Deviation");

            // A flat level index across all attributes that walks through the averaged arrays.
            int iNum = 0;
            for (int lIdx = 0; lIdx < _exercise.AttManager.Count; lIdx++)
            {
                var attribute = _exercise.AttManager[lIdx];
                for (int idx = 0; idx < attribute.Count; idx++)
                {
                    row++;
                    FarPointSpreadWrapper.SetText(row, 1, attribute[idx].GetInternalLabelOrDisplayText());
                    FarPointSpreadWrapper.SetDouble(row, 2, utilitiesZeroCentered[iNum], NumDecimalPlaces);
                    FarPointSpreadWrapper.SetDouble(row, 3, utilitiesStandardDeviations[iNum], NumDecimalPlaces);
                    iNum++;
                }
            }

            row += 2;
            FarPointSpreadWrapper.SetHeader(row, 1, "Average Importances");
            FarPointSpreadWrapper.SetHeader(row, 2, "Average Importances");
            FarPointSpreadWrapper.SetHeader(row, 3, "Standard Deviation");

            for (int lIdx = 0; lIdx < _exercise.AttManager.Count; lIdx++)
            {
                row++;
                FarPointSpreadWrapper.SetText(row, 1, _exercise.AttManager[lIdx].GetInternalLabelOrDisplayText());
                // Fractions are shown as percentages, as on the importances sheet.
                FarPointSpreadWrapper.SetDouble(row, 2, importances[lIdx] * 100.0, NumDecimalPlaces);
                FarPointSpreadWrapper.SetDouble(row, 3, standardDeviations[lIdx] * 100.0, NumDecimalPlaces);
            }
        }
    }
}
