/*
 * Estimates ACA ordinary-least-squares utilities by running AcaOls on a build file, then
 * calibrates each respondent's utilities and writes spreadsheet results. Estimate drives the flow:
 * after AcaOls finishes, PrepPaint sizes the utility and importance sheets and writes their
 * headers, and each respondent passes through crd before being painted and added to the running
 * summary. crd uses the respondent's own calibration concepts when at least two answers exist, and
 * otherwise uses two concepts that crg builds from the worst and best levels. EndPaint then writes
 * the Summary sheet from the accumulated averages. The row cursor and the active sheet index are
 * shared state, so the paint methods depend on this call order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FarPoint.Win.Spread;
using BRASATEC.Analysis;
using BRASATEC.Analysis.Aca.Ols;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The engine is also the settings object handed to AcaOls, which it reads through
    /// IAcaOlsSettings.
    /// </summary>
    public class AcaOlsEngine : IAcaOlsSettings
    {
        #region "Constants"

        /// <summary>
        /// Sheet indices in the wrapper; PrepPaint sets the sheet count to SheetCount, so all three
        /// exist before any painting.
        /// </summary>
        const int SummarySheet = 0;
        const int UtilSheet = 1;
        const int ImportancesSheet = 2;
        const int SheetCount = 3;

        const int NumHeaderRowsUtilAndImportancesSheet = 1;

        /// <summary>
        /// Utility rows have identifier, R-Sq, merged variables and parameter count columns ahead
        /// of the level columns; column 0 is kept as a narrow spacer.
        /// </summary>
        const int NumHeaderColsUtilSheet = 4;

        const int NumHeaderColsImportancesSheet = 1;

        const int NumHeaderColsFrozenUtilSheet = 2;

        const int NumHeaderColsFrozenImportancesSheet = 1;

        const int NumColsSummarySheet = 3;

        const int NumDecimalPlaces = 5;

        /// <summary>
        /// The Summary sheet has these fixed title, count and header rows, plus one row per level
        /// and one per attribute.
        /// </summary>
        const int NumFixedRowsSummarySheet = 8;

        /// <summary>
        /// This value is shown in the R-Sq column when a respondent's calibration concepts were
        /// made by crg, which marks those rows.
        /// </summary>
        const int FabricatedUtilRSq = -1;

        #endregion

        #region "Data Members" 

        /// <summary>
        /// The current row on both the utility and importance sheets; Estimate resets it to 1 and
        /// PaintResults increments it before writing, so the first respondent goes on row 2 under
        /// the header on row 1.
        /// </summary>
        private int _rowUtilAndImportancesSheet;
        private readonly string _buildFile;
        private readonly AcaExercise _exercise;
        private readonly AcaExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Both dictionaries are keyed by respondent number; the designs hold utility indices for
        /// each calibration concept in order, and the answers hold one rating per concept.
        /// </summary>
        private readonly Dictionary<long, int[]> _calibrationDesigns;
        private readonly Dictionary<long, int[]> _calibrationAnswers;
        private readonly FarpointSpreadWrapper _farPointSpreadWrapper;
        /// <summary>
        /// Collects every respondent's calibrated utilities so EndPaint can report their averages
        /// and standard deviations.
        /// </summary>
        private readonly ConjointUtilityRescaler _utilityRescaler;
        #endregion

        #region "Public Methods"

        public AcaOlsEngine(string buildFile, AcaExercise exercise, AcaExerciseAnalysisModel analysisModel, Dictionary<long, int[]> calibrationDesigns, Dictionary<long, int[]> calibrationAnswers, FarpointSpreadWrapper wrapper)
        {
            _buildFile = buildFile;
            _exercise = exercise;
            _analysisModel = analysisModel;
            _calibrationDesigns = calibrationDesigns;
            _calibrationAnswers = calibrationAnswers;
            _farPointSpreadWrapper = wrapper;
            _utilityRescaler = new ConjointUtilityRescaler(_analysisModel.GetAttributeModel(), false, null);
            // Starting value of the extrapolation setting that AcaOls can read through this
            // engine.
            UnacceptableExtrapolation = 0.2;
        }

        /// <summary>
        /// Returns false only when AcaOls reports cancellation, and throws with its message on
        /// error. The out list is created first, so it is empty but not null on those paths. Each
        /// respondent's utilities are calibrated in place before they are stored and painted, so
        /// the list, the sheets and the summary all hold calibrated values.
        /// </summary>
        public bool Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, out List<KeyValuePair<int, (double, double[])>> respondentResults)
        {
            respondentResults = new List<KeyValuePair<int, (double, double[])>>();
            AcaOls mAcaOLS = new AcaOls(_buildFile, this);

            OperationResult<AcaOlsResult> result = mAcaOLS.Estimate(progress, cancellationToken);
            if (result.Status == OperationResultStatus.Error)
            {
                throw new Exception(result.Message);
            }
            if (result.Status == OperationResultStatus.Canceled)
            {
                return false;
            }

            // The sheets are sized and given headers only after estimation succeeds, so a canceled
            // or failed run leaves the wrapper untouched.
            PrepPaint(mAcaOLS.RespondentCount);

            _rowUtilAndImportancesSheet = 1;

            string sLabel = null;
            double dRSq = 0;
            double[] adUtilities = null;
            for (int iResp = 0; iResp < mAcaOLS.RespondentCount; iResp++)
            {
                mAcaOLS.GetUtilities(iResp, out sLabel, out dRSq, out adUtilities);
                // The label is expected to be a respondent number; Convert.ToInt32 throws on a
                // label that is not numeric, and that exception propagates to the caller.
                int iRespNum = Convert.ToInt32(sLabel);

                bool bFabricatedUtils = false;
                // This overwrites the OLS R-squared with the calibration-based value and rescales
                // the utilities. The flag tells PaintResults to show FabricatedUtilRSq instead.
                crd (iRespNum, ref dRSq, ref adUtilities, ref bFabricatedUtils);

                // The pair keeps a reference to the same array that is painted and summarized.
                respondentResults.Add(new KeyValuePair<int, (double, double[])>(iRespNum, (dRSq, adUtilities)));
                PaintResults(iRespNum, dRSq, adUtilities, bFabricatedUtils);
                AddToSummary (ref adUtilities);
            }

            EndPaint(mAcaOLS.RespondentCount);
            return true;
        }
        public double UnacceptableExtrapolation { get; set; }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Sizes the utility sheet to one header row plus one row per respondent, with columns for
        /// the total level count, and the importance sheet to one column per attribute. It writes
        /// both header rows and ends with the utility sheet active, which is where PaintResults
        /// starts.
        /// </summary>
        private void PrepPaint(int lNumRespondents)
        {
            double dColWidthPixels = 135;
            int iNumLevels = _exercise.AttManager.GetTotalLevelCount();

            _farPointSpreadWrapper.Sheets.Count = SheetCount;
            _farPointSpreadWrapper.ActiveSheet.Protect = false;

            _farPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            _farPointSpreadWrapper.ActiveSheet.SheetName = "Individual Utilities";
            int rows = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            _farPointSpreadWrapper.ActiveSheet.RowCount = rows;
            int cols = NumHeaderColsUtilSheet + iNumLevels;
            _farPointSpreadWrapper.ActiveSheet.ColumnCount = cols;
            // Column 0 is made 2 pixels wide, which leaves it as a spacer, so the data starts at
            // column 1.
            _farPointSpreadWrapper.SetColWidth(0, 2);
            _farPointSpreadWrapper.ClearHeaders();
            _farPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenUtilSheet;
            _farPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;
            int row = 0, col = 0;
            // The identifier header is the numbering method's description, or the chosen
            // variable's name when the method is Other.
            var identField = _analysisModel.RespondentNumberingMethod != RespondentNumberingMethod.Other
                ? _analysisModel.RespondentNumberingMethod.ToDescription()
                : _analysisModel.RespondentNumberingVariable;
            row++;
            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetText(row, col, identField);
            col++;
            _farPointSpreadWrapper.SetText(row, col, "R-Sq");
            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetText(row, col, "Merged Variables");
            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetText(row, col, "Parameters");
            // The level headers follow the attribute order of AttManager, which matches the order
            // of the utility array painted later.
            dColWidthPixels = 90;
            for (int iAtt = 0; iAtt < _exercise.AttManager.Count; iAtt++)
            {
                LhsConjointAttribute att = _exercise.AttManager[iAtt];
                for (int iLevel = 0; iLevel < att.Count; iLevel++)
                {
                    col++;
                    _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
                    _farPointSpreadWrapper.SetText(row, col, att[iLevel].GetInternalLabelOrDisplayText());
                }
            }

            _farPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            _farPointSpreadWrapper.ActiveSheet.SheetName = "Individual Importances";
            rows = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            _farPointSpreadWrapper.ActiveSheet.RowCount = rows;
            // Each attribute gets one importance column after the identifier column.
            cols = NumHeaderColsImportancesSheet + _exercise.AttManager.Count;
            _farPointSpreadWrapper.ActiveSheet.ColumnCount = cols;
            _farPointSpreadWrapper.SetColWidth(0, 2);
            _farPointSpreadWrapper.ClearHeaders();
            _farPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;
            _farPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenImportancesSheet;
            row = 0; col = 0;
            dColWidthPixels = 135;
            row++;
            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetText(row, col, identField);
            dColWidthPixels = 90;
            for (int iAtt = 0; iAtt < _exercise.AttManager.Count; iAtt++)
            {
                var att = _exercise.AttManager[iAtt];
                col++;
                _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
                _farPointSpreadWrapper.SetText(row, col, att.GetInternalLabelOrDisplayText());
            }

            _farPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
        }

        /// <summary>
        /// Writes one respondent's row on both sheets at the same row index, switching the active
        /// sheet between them. The importances are derived here from the calibrated utilities, not
        /// from the summary accumulator.
        /// </summary>
        private void PaintResults(int lRespNum, double dRSq, double[] adUtilities, bool bFabricatedUtils)
        {
            _farPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            double dColWidthPixels = 135;
            int col = 0;
            // Pre-incremented, so every call moves to a new row on both sheets.
            _rowUtilAndImportancesSheet++;
            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, col, lRespNum.ToString());

            dColWidthPixels = 90;
            col++;
            double dDisplayedRSq = (bFabricatedUtils) ? FabricatedUtilRSq : dRSq;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            _farPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, dDisplayedRSq, NumDecimalPlaces);

            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            // The merged variables column is written as 0 for every respondent.
            _farPointSpreadWrapper.SetLong(_rowUtilAndImportancesSheet, col, 0);

            col++;
            _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
            // The parameter count is the utility array's length, since GetUpperBound(0) returns
            // the last index.
            _farPointSpreadWrapper.SetLong(_rowUtilAndImportancesSheet, col, adUtilities.GetUpperBound(0) + 1);

            // Columns 1 to 4 are the header fields, so the loop's pre-increment puts the first
            // level's utility in column 5, below the first level header written by PrepPaint.
            col = 4;
            foreach (double d in adUtilities)
            {
                col++;
                _farPointSpreadWrapper.SetColWidth(col, dColWidthPixels);
                _farPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, d, NumDecimalPlaces);
            }

            // importances sheet:
            double[] adImportances;
            // Computes importances from this respondent's calibrated utilities and the attribute
            // model; they are scaled by 100 below, so they appear as percentages.
            adImportances = ConjointUtilityRescaler.GetImportances(_analysisModel.GetAttributeModel(), adUtilities, null);

            col = 1;
            _farPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            _farPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, col, lRespNum.ToString());
            col = 1;
            foreach (double d in adImportances)
            {
                col++;
                // The identifier is in column 1, so the first attribute's importance goes in
                // column 2.
                _farPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, d * 100.0, NumDecimalPlaces);
            }
        }

        /// <summary>
        /// Adds the calibrated utilities with weight 1, so each respondent counts equally in the
        /// summary averages.
        /// </summary>
        private void AddToSummary(ref double[] adUtilities)
        {
            _utilityRescaler.AddRecord(adUtilities, 1);
        }

        /// <summary>
        /// Builds the Summary sheet from the rescaler's accumulated records. Utilities are averaged
        /// after zero-centered-diffs scaling, and importances are reported as percentages. Each
        /// level and attribute is written in AttManager order, so the flat utility index lines up
        /// with the level rows.
        /// </summary>
        private void EndPaint(int lNumRespondents)
        {
            const double dColWidthPixels = 135;

            double[] adAverageUtilities, adSDUtilities;

            _utilityRescaler.GetAverageUtilities(ConjointUtilityScalingMethod.ZeroCenteredDiffs, out adAverageUtilities, out adSDUtilities);

            double[] adAverageImportances, adSDImportances;
            _utilityRescaler.GetAverageImportances(out adAverageImportances, out adSDImportances);

            _farPointSpreadWrapper.ActiveSheetIndex = SummarySheet;
            _farPointSpreadWrapper.ActiveSheet.SheetName = "Summary";

            // With 8 fixed rows, 3 attributes and 10 levels in total, the sheet gets 8 + 10 + 3 =
            // 21 rows.
            int rows = NumFixedRowsSummarySheet + _exercise.AttManager.GetTotalLevelCount() + _exercise.AttManager.Count;
            _farPointSpreadWrapper.ActiveSheet.RowCount = rows;
            _farPointSpreadWrapper.ActiveSheet.ColumnCount = NumColsSummarySheet;
            _farPointSpreadWrapper.SetColWidth(0, 2d);
            _farPointSpreadWrapper.SetColWidth(1, 300d);
            _farPointSpreadWrapper.SetColWidth(2, 150d);
            _farPointSpreadWrapper.SetColWidth(3, 150d);

            _farPointSpreadWrapper.ClearHeaders();

            int row = 0;
            row++;
            int col = 1;
            _farPointSpreadWrapper.SetHeader(row, col, "ACA OLS Results Summary");
            // The title cell spans every column of the sheet, starting at column 1.
            _farPointSpreadWrapper.AddCellSpan(row, 1, 1, _farPointSpreadWrapper.ActiveSheet.ColumnCount);
            row++;
            row++;
            col = 1;
            _farPointSpreadWrapper.SetHeader(row, col, "Number of Respondents");
            col = 2;
            _farPointSpreadWrapper.SetLong(row, col, lNumRespondents);
            row++;
            row++;
            col = 1;
            _farPointSpreadWrapper.SetHeader(row, col, "Average Utilities (Zero-Centered Diffs)");
            col = 2;
            _farPointSpreadWrapper.SetHeader(row, col, "Average Utilities");
            col = 3;
            _farPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");

            // Runs across attributes without resetting, so it indexes the flat average array; with
            // attributes of 3 and 2 levels, the second attribute's levels are at indices 3 and 4.
            int iAllLevelCounter = 0;

            for (int iAtt = 0; iAtt <= _exercise.AttManager.Count - 1; iAtt++)
            {
                LhsConjointAttribute att = _exercise.AttManager[iAtt];
                for (int iLevel = 0; iLevel <= att.Count - 1; iLevel++)
                {
                    row++;
                    col = 1;
                    _farPointSpreadWrapper.SetText(row, col, att[iLevel].GetInternalLabelOrDisplayText());
                    col = 2;
                    _farPointSpreadWrapper.SetDouble(row, col, adAverageUtilities[iAllLevelCounter], NumDecimalPlaces);
                    col = 3;
                    _farPointSpreadWrapper.SetDouble(row, col, adSDUtilities[iAllLevelCounter], NumDecimalPlaces);
                    iAllLevelCounter++;
                }
            }
            row++;
            row++;
            col = 1;
            _farPointSpreadWrapper.SetHeader(row, col, "Average Importances");
            col = 2;
            _farPointSpreadWrapper.SetHeader(row, col, "Average Importances");
            col = 3;
            _farPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");
            for (int iAtt = 0; iAtt <= _exercise.AttManager.Count - 1; iAtt++)
            {
                LhsConjointAttribute att = _exercise.AttManager[iAtt];

                row++;
                col = 1;
                _farPointSpreadWrapper.SetText(row, col, att.GetInternalLabelOrDisplayText());
                col = 2;
                // The importances use AttManager order, so the attribute index reads them
                // directly.
                _farPointSpreadWrapper.SetDouble(row, col, adAverageImportances[iAtt] * 100.0, NumDecimalPlaces);
                col = 3;
                _farPointSpreadWrapper.SetDouble(row, col, adSDImportances[iAtt] * 100.0, NumDecimalPlaces);
            }
        }

        /// <summary>
        /// Picks calibration concepts and target answers, then has UtilityCalibrate rescale the
        /// utilities in place against them. The returned constant is clamped to zero or more and
        /// squared into dRSq, so it always ends between 0 and the constant's square; for example, a
        /// constant of 0.8 gives 0.64, and -0.3 gives 0. A respondent number missing from the
        /// answer dictionary makes the indexer throw.
        /// </summary>
        private void crd (int lRespNum, ref double dRSq, ref double[] adUtilities, ref bool bFabricatedCalibs)
        {
            double dConstant = 0;
            double[] adCalibConceptUtils = null;
            double[] adCalibConceptAnswers = null;

            // At least two answers are needed, so the first branch goes to crf and cre; one answer
            // or none goes to crg.
            if (_calibrationAnswers[lRespNum].Length >= 2)
            {
                // this respondent has calibration concepts set
                adCalibConceptUtils = crf(lRespNum, adUtilities);
                adCalibConceptAnswers = cre(lRespNum);
                bFabricatedCalibs = false;
            }
            else
            {
                // this respondent doesn't have 2 calibrations scores, so they can't
                // easily be used to calibrate utils; instead, fabricate calibs:
                crg(adUtilities, ref adCalibConceptUtils, ref adCalibConceptAnswers);
                bFabricatedCalibs = true;
            }

            // The attribute count from the analysis model is passed along with the concept
            // utilities and answers.
            UtilityCalibrate.CalibrateUtilities(adCalibConceptUtils, adCalibConceptAnswers,
                _analysisModel.GetAttributeModel().Count, ref adUtilities, ref dConstant);

            if (dConstant < 0)
            {
                dConstant = 0;
            }

            dRSq = dConstant * dConstant;
        }

        /// <summary>
        /// Maps each raw calibration answer onto a 0 to 1 scale between the template's anchors:
        /// (answer - min) / (max - min). With anchors 0 and 100, an answer of 75 becomes 0.75, and
        /// answers outside the anchors fall outside 0 to 1.
        /// </summary>
        private double[] cre(int lRespNum)
        {
            IList<int> selection = _calibrationAnswers[lRespNum];
            int lNumConcepts = selection.Count;
            double[] dRetVal = new double[lNumConcepts];
            for (int counter = 0; counter < lNumConcepts; counter++)
            {
                double dVal = (((double)selection[counter]) - _exercise.ACACalTemplate.CalAnchorMin) / (_exercise.ACACalTemplate.CalAnchorMax - _exercise.ACACalTemplate.CalAnchorMin);
                dRetVal[counter] = dVal;
            }
            return dRetVal;
        }

        /// <summary>
        /// Sums utilities for each calibration concept. The design list is flat and grouped by
        /// concept, and the integer division gives the number of entries per concept. For example,
        /// with 2 answers and design [0,4,7,1,3,8], each concept has 3 entries: concept 0 is
        /// u[0]+u[4]+u[7], and concept 1 is u[1]+u[3]+u[8].
        /// </summary>
        private double[] crf(int lRespNum, double[] adUtilities)
        {
            int lNumConcepts = _calibrationAnswers[lRespNum].Length;
            IList<int> tasks = _calibrationDesigns[lRespNum];
            int lNumTasksPerConcept = Convert.ToInt32(tasks.Count / lNumConcepts);
            double[] dRetVal = new double[lNumConcepts];
            for (int concept = 0; concept < lNumConcepts; concept++)
            {
                double dSum = 0;
                for (int task = 0; task < lNumTasksPerConcept; task++)
                {
                    // Design entries are indices into the flat utility array.
                    int iUtility = tasks[concept * lNumTasksPerConcept + task];
                    dSum += adUtilities[iUtility];
                }
                dRetVal[concept] = dSum;
            }
            return dRetVal;
        }

        // computes fabricated calib concept utility and fabricated calib answers
        // fabricated calib answers are 0.05 and 0.95
        private void crg (double[] adUtilities, ref double[] adCalibConceptUtils, ref double[] adCalibConceptAnswers)
        {
            // Builds a worst concept and a best concept by summing each attribute's lowest and
            // highest level utility. For example, attribute A with levels [1, -1] and attribute B
            // with [0.5, 0, -0.5] give -1 + -0.5 = -1.5 and 1 + 0.5 = 1.5.
            adCalibConceptUtils = new double[2];

            int iCounter = 0;
            for (int iAtt = 0; iAtt <= _exercise.AttManager.Count - 1; iAtt++)
            {
                LhsConjointAttribute att = _exercise.AttManager[iAtt];
                // The walk assumes each attribute's levels sit next to each other in the utility
                // array in AttManager order; iCounter points at the attribute's first level and
                // ends on its last.
                double lowest = adUtilities[iCounter];
                double highest = adUtilities[iCounter];
                for (int iLevel = 1; iLevel <= att.Count - 1; iLevel++)
                {
                    iCounter++;
                    if (adUtilities[iCounter] > highest)
                    {
                        highest = adUtilities[iCounter];
                    }
                    if (adUtilities[iCounter] < lowest)
                    {
                        lowest = adUtilities[iCounter];
                    }
                }
                adCalibConceptUtils[0] += lowest;
                adCalibConceptUtils[1] += highest;
                // Steps past the attribute's last level to the first level of the next one.
                iCounter++;
            }

            adCalibConceptAnswers = new double[2];
            adCalibConceptAnswers[0] = 0.05;
            adCalibConceptAnswers[1] = 0.95;
        }

        #endregion
    }
}
