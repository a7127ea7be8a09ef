/*
 * Wraps the COM CVA/HB estimation engine. The constructor creates the COM object from its CLSID
 * and runs a two-step unlock handshake, throwing if any step fails. Callers set Exercise,
 * AnalysisModel, FarPointSpreadWrapper, HbuFile and AttFile, then call Estimate. When the
 * estimation succeeds, Estimate prepares three sheets, an HBU writer and a utility rescaler. It
 * then walks the respondents once, painting each one's row, writing it to the HBU file and adding
 * it to the rescaler. Finally it paints the averaged summary sheet, closes the HBU file and writes
 * the ATT file.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;
    using BRASATEC.Data.Conjoint.Attributes.Core;
    using Extensions;
    using BRASATEC.Extensions.Core;
    using Files.Writers.Conjoint.LegacyAtt;
    using Files.Writers.Conjoint.LegacyHbu;
    using Interfaces;
    using Desktop.Application.Abstractions;
    using Desktop.Data.Lighthouse.Scripting;
    using Desktop.Legacy.Licensing;
    using Desktop.Wpf.Application;
    using Desktop.WinForms.Lighthouse.Core;
    using Desktop.WinForms.Lighthouse.Core.Controls;
    using Analysis.Utilities.Conjoint.UtilityConversion;
    using global::Interop.Analysis.Cva.Hb.Engine.CoCvaHbEngine;
    using global::Interop.Legacy.CoUtilGraph;
    using global::CoCVAHBEngineLib;
    using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

    /// <summary>
    /// The engine that will do the estimation for a CVA/HB study.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CvaHbEngine
    {
        /// <summary>
        /// Sheet indices in the result workbook; SheetCount is the number of sheets PrepPaint
        /// creates.
        /// </summary>
        private const int SummarySheet = 0;
        private const int UtilSheet = 1;
        private const int ImportancesSheet = 2;
        private const int SheetCount = 3;
        /// <summary>
        /// Row 1 is the single header row on both individual sheets, so respondent rows start at
        /// index 1.
        /// </summary>
        private const int NumHeaderRowsUtilAndImportancesSheet = 1;
        private const int NumHeaderColsUtilSheet = 2;
        private const int NumHeaderColsImportancesSheet = 1;
        private const int NumHeaderColsFrozenUtilSheet = 2;
        private const int NumHeaderColsFrozenImportancesSheet = 1;
        private const int NumColsSummarySheet = 3;
        private const int NumDecimalPlaces = 5;
        /// <summary>
        /// The summary sheet uses rows 1–7 plus a final spare row beyond its levels and attributes.
        /// For example, two attributes with three levels each give RowCount 8 + 6 + 2 = 16, and the
        /// last importance lands on row 15.
        /// </summary>
        private const int NumFixedRowsSummarySheet = 8;
        /// <summary>
        /// Shared row cursor: Estimate resets it to the header row count, and PaintResults
        /// pre-increments it, so the first respondent lands on row 1.
        /// </summary>
        private int _rowUtilAndImportancesSheet;

        private AttributeManager _attributeManager;
        private LegacyUtilityFileWriter _hbuFile;
        private ConjointUtilityRescaler _utilityRescaler;
        private CvaExercise _exercise;
        private CvaExerciseAnalysisModel _analysisModel;
        private IAttributeModel _attributeModel;

        public CvaHbEngine()
        {
            HbuFile = string.Empty;
            AttFile = string.Empty;

            // The unlock module fills abKey by reference; the same array then carries each step of
            // the handshake.
            int[] abKey = null;
            int[,] abPrimes = new int[3, 4];

            abPrimes[0, 0] = 0;
            abPrimes[0, 1] = 0;
            abPrimes[0, 2] = 0;
            abPrimes[0, 3] = 0;

            abPrimes[1, 0] = 0;
            abPrimes[1, 1] = 0;
            abPrimes[1, 2] = 0;
            abPrimes[1, 3] = 0;

            abPrimes[2, 0] = 0;
            abPrimes[2, 1] = 0;
            abPrimes[2, 2] = 0;
            abPrimes[2, 3] = 0;

            UnlockModule unlockModule = new UnlockModule();
            unlockModule.SetPrimes(abPrimes);
            unlockModule.GenerateClientUnlockAKey(ref abKey);

            // Create an instance of the Engine.
            HbEngine = (CVAHBEngine)Activator.CreateInstance(
                     Marshal.GetTypeFromCLSID(new Guid("CBC00531-5205-11D1-A694-444553540000")));

            // Unlock the engine.
            WellaDex.IUnlockModule engine = (WellaDex.IUnlockModule)HbEngine;
            // Handshake: UnlockA receives the client A key by reference, and the result is
            // verified on the client side. A B key is then generated and passed to UnlockB. A
            // failure at any of the three steps throws the same message, so a caller cannot tell
            // which step failed.
            if (engine.UnlockA(ref abKey))
            {
                if (unlockModule.VerifyServerUnlockAKey(abKey))
                {
                    unlockModule.GenerateClientUnlockBKey(ref abKey);
                    if (engine.UnlockB(ref abKey) == false)
                    {
                        throw new Exception("The CVA HB Engine could not be unlocked.");
                    }
                }
                else
                {
                    throw new Exception("The CVA HB Engine could not be unlocked.");
                }
            }
            else
            {
                throw new Exception("The CVA HB Engine could not be unlocked.");
            }
        }

        /// <summary>
        /// The finalizer only clears the reference to the COM engine.
        /// </summary>
        ~CvaHbEngine()
        {
            HbEngine = null;
        }

        /// <summary>
        /// Gets or sets the instance of the CVA/HB engine.
        /// </summary>
        public CVAHBEngine HbEngine { get; set; }

        /// <summary>
        /// Gets or sets the ATT file for the CVA/HB engine.
        /// </summary>
        public string AttFile { private get; set; }

        /// <summary>
        /// Sets the CVA exercise.
        /// </summary>
        public IExercise Exercise
        {
            // A value that is not a CvaExercise throws InvalidCastException here.
            set
            {
                _exercise = (CvaExercise)value;
            }
        }

        /// <summary>
        /// Sets the CVA exercise analysis model.
        /// </summary>
        public IConjointAnalysisModel AnalysisModel
        {
            set
            {
                _analysisModel = (CvaExerciseAnalysisModel)value;
            }
        }

        /// <summary>
        /// Gets or sets a reference to the Farpoint result spreadsheet.
        /// </summary>
        public FarpointSpreadWrapper FarPointSpreadWrapper { private get; set; }

        /// <summary>
        /// Gets or sets the HBU file for the CVA/HB engine.
        /// </summary>
        public string HbuFile { private get; set; }

        /// <summary>
        /// Returns the engine's own success flag; the spreadsheet and the files are produced only
        /// when that flag is true.
        /// </summary>
        public bool Estimate(string strBuildFile, Window window)
        {
            int lID = 0;
            double dRSq = 0.0;
            double[] adUtilities = null;

            // The utility graph object is passed to the COM Estimate as its evaluator.
            var evaluator = new UtilityGraphClass();

            // Parents the engine's utility graph window to the caller's WPF window, using its
            // Win32 handle narrowed to the 32-bit value the COM call takes.
            evaluator.SetParentWindow(new WindowInteropHelper(window).Handle.ToInt32());

            var ret = HbEngine.Estimate(strBuildFile, evaluator);
            // Returns focus to the caller's window after the engine's estimation finishes.
            window.Activate();

            if (ret)
            {
                // The attribute manager is read only on success, and every Prep, Paint and End
                // step below depends on it.
                _attributeManager = _exercise.AttManager;

                var hbEngine = (ICVAHBUtilities)HbEngine;

                // Order matters. PrepPaint sizes the sheets by respondent count, PrepSave opens
                // the HBU writer that SaveRespondent uses, and PrepSummary builds the attribute
                // model and rescaler that PaintResults and AddToSummary use.
                PrepPaint(hbEngine.GetNumRespondents());
                PrepSave();
                PrepSummary();

                // Puts the row cursor on the header row so that the first pre-increment in
                // PaintResults moves to row 1.
                _rowUtilAndImportancesSheet = NumHeaderRowsUtilAndImportancesSheet;

                hbEngine.Reset();
                // The same utilities array is passed by reference for every respondent, so each
                // step in the loop must finish with it before the next call.
                while (hbEngine.GetNextRespondent(ref lID, ref dRSq, ref adUtilities))
                {
                    PaintResults(lID, dRSq, adUtilities);
                    SaveRespondent(lID, dRSq, ref adUtilities);
                    AddToSummary(ref adUtilities);
                }

                // Runs after the loop, so the averages include every respondent added to the
                // rescaler.
                EndPaint(hbEngine.GetNumRespondents());
                EndSave();
            }

            return ret;
        }

        /// <summary>
        /// Each respondent enters the averages with an equal weight of 1.
        /// </summary>
        private void AddToSummary(ref double[] adUtilities)
        {
            _utilityRescaler.AddRecord(adUtilities, 1d);
        }

        /// <summary>
        /// Paints sheet 0 from the rescaler's totals: the respondent count, each level's average
        /// zero-centered-diffs utility with its standard deviation, and each attribute's average
        /// importance with its standard deviation.
        /// </summary>
        private void EndPaint(int lNumRespondents)
        {
            LhsConjointAttribute lhsConjointAttribute = null;
            double[] utilitiesZeroCentered;
            double[] utilitiesStandardDeviations;

            _utilityRescaler.GetAverageUtilities(
                ConjointUtilityScalingMethod.ZeroCenteredDiffs,
                out utilitiesZeroCentered,
                out utilitiesStandardDeviations);
            _utilityRescaler.GetAverageImportances(out double[] importances, out double[] standardDeviations);

            FarPointSpreadWrapper.ActiveSheetIndex = SummarySheet;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Summary";
            // Sized for the fixed rows plus one row per level and one per attribute; see
            // NumFixedRowsSummarySheet for a worked count.
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumFixedRowsSummarySheet + _attributeManager.GetTotalLevelCount() + _attributeManager.Count;
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumColsSummarySheet;
            FarPointSpreadWrapper.SetColWidth(0, 2d);
            FarPointSpreadWrapper.SetColWidth(1, 320d);
            FarPointSpreadWrapper.SetColWidth(2, 170d);
            FarPointSpreadWrapper.SetColWidth(3, 170d);

            FarPointSpreadWrapper.ClearHeaders();

            int row = 0, col = 0;

            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "CVA/HB Run Results Summary");
            // The title spans from column 1 across ColumnCount columns.
            FarPointSpreadWrapper.AddCellSpan(row, 1, 1, FarPointSpreadWrapper.ActiveSheet.ColumnCount);
            
            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Number of Respondents");

            col = 2;
            FarPointSpreadWrapper.SetLong(row, col, lNumRespondents);

            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Utilities (Zero-Centered Diffs)");

            col = 2;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Utilities");

            col = 3;
            FarPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");

            // Flat level index across all attributes, in attribute-then-level order; this is the
            // same order PrepSave uses for the HBU labels.
            int iNum = 0;

            for (int lIdx = 0; lIdx <= _attributeManager.Count - 1; lIdx++)
            {
                lhsConjointAttribute = _attributeManager[lIdx];

                for (int idx = 0; idx <= lhsConjointAttribute.Count - 1; idx++)
                {
                    row++;
                    col = 1;
                    FarPointSpreadWrapper.SetText(row, col, lhsConjointAttribute[idx].GetInternalLabelOrDisplayText());

                    col = 2;
                    FarPointSpreadWrapper.SetDouble(row, col, utilitiesZeroCentered[iNum], NumDecimalPlaces);

                    col = 3;
                    FarPointSpreadWrapper.SetDouble(row, col, utilitiesStandardDeviations[iNum], NumDecimalPlaces);

                    iNum++;
                }
            }

            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Importances");

            col = 2;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Importances");

            col = 3;
            FarPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");

            for (int lIdx = 0; lIdx < _attributeManager.Count; lIdx++)
            {
                lhsConjointAttribute = _attributeManager[lIdx];

                row++;
                col = 1;
                FarPointSpreadWrapper.SetText(row, col, lhsConjointAttribute.GetInternalLabelOrDisplayText());

                col = 2;
                // Importances are fractions scaled to percent, e.g. 0.25 is shown as 25.
                FarPointSpreadWrapper.SetDouble(row, col, importances[lIdx] * 100.0, NumDecimalPlaces);

                col = 3;
                FarPointSpreadWrapper.SetDouble(row, col, standardDeviations[lIdx] * 100.0, NumDecimalPlaces);
            }
        }

        /// <summary>
        /// Closes the HBU file that PrepSave opened, then writes the attribute file with the
        /// exercise's attribute info and its conditional price table.
        /// </summary>
        private void EndSave()
        {
            _hbuFile.Close();

            // write attribute model
            LegacyAttributeFileWriter.Create(AttFile, _exercise.AttributeInfo, true, null, null, null, _exercise.AttManager.CondRelManager.ToLegacyAttributeFileConditionalPriceTupleTable(_exercise));
        }

        /// <summary>
        /// Writes one respondent to both individual sheets on the shared cursor row. It leaves the
        /// importances sheet active, and the next call switches back to the utilities sheet.
        /// </summary>
        private void PaintResults(int lRespNum, double dRSq, double[] adUtilities)
        {
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            int iCol = 1;
            _rowUtilAndImportancesSheet++;
            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, iCol, lRespNum.ToString());

            iCol++;
            FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, iCol, dRSq, 3);

            // Utilities start at column 3, after the ID and R-Sq columns; six levels fill columns
            // 3 to 8.
            iCol = NumHeaderColsUtilSheet;

            foreach (var d in adUtilities)
            {
                iCol++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, iCol, d, NumDecimalPlaces);
            }

            // Importances are computed per respondent from its own utilities, using the attribute
            // model PrepSummary built.
            var attributeImportances = ConjointUtilityRescaler.GetImportances(_attributeModel, adUtilities, null);
            iCol = NumHeaderColsImportancesSheet;

            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;

            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, iCol, lRespNum.ToString());

            // Importances start at column 2, after the ID in column 1.
            iCol = NumHeaderColsImportancesSheet;

            foreach (var attributeImportance in attributeImportances)
            {
                iCol++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, iCol, attributeImportance * 100.0, NumDecimalPlaces);
            }
        }

        /// <summary>
        /// Creates the three sheets and paints header rows on both individual sheets. Each sheet
        /// has one header row plus one row per respondent, and a narrow spacer in column 0. It ends
        /// with the utilities sheet active.
        /// </summary>
        private void PrepPaint(int lNumRespondents)
        {
            LhsConjointAttribute lhsConjointAttribute = null;
            string strHeader = string.Empty;
            double colWidth = 135;

            int numLevels = _attributeManager.GetTotalLevelCount();

            FarPointSpreadWrapper.Sheets.Count = SheetCount;
            // This unprotects whichever sheet is active at this point, before the active index is
            // changed below.
            FarPointSpreadWrapper.ActiveSheet.Protect = false;

            ///////////////////////////////////////////
            //
            // utilities
            //
            ///////////////////////////////////////////
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;

            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Utilities";
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            // The columns are the ID and R-Sq columns plus one per level; for example, two
            // attributes with three levels each give 2 + 6 = 8 columns.
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + numLevels;

            FarPointSpreadWrapper.SetColWidth(0, 2d);
            FarPointSpreadWrapper.ClearHeaders();
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenUtilSheet;
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;

            int iRow = 0;
            int iCol = 0;

            // Paint headers
            if (_analysisModel.RespondentNumberingMethod != RespondentNumberingMethod.Other)
            {
                strHeader = _analysisModel.RespondentNumberingMethod.ToDescription();
            }
            else
            {
                strHeader = _analysisModel.RespondentNumberingVariable;
            }

            iRow++;
            iCol++;
            FarPointSpreadWrapper.SetColWidth(iCol, colWidth);
            FarPointSpreadWrapper.SetText(iRow, iCol, strHeader);

            iCol++;
            FarPointSpreadWrapper.SetText(iRow, iCol, "R-Sq");

            colWidth = 90;

            for (int lIdx = 0; lIdx < _attributeManager.Count; lIdx++)
            {
                lhsConjointAttribute = _attributeManager[lIdx];

                for (int idx = 0; idx < lhsConjointAttribute.Count; idx++)
                {
                    iCol++;
                    FarPointSpreadWrapper.SetColWidth(iCol, colWidth);
                    FarPointSpreadWrapper.SetText(iRow, iCol, lhsConjointAttribute[idx].GetInternalLabelOrDisplayText());
                }
            }

            ///////////////////////////////////////////
            //
            // importances
            //
            ///////////////////////////////////////////
            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;

            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Importances";
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            // One ID column plus one column per attribute.
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsImportancesSheet + _attributeManager.Count;

            FarPointSpreadWrapper.SetColWidth(0, 2d);

            FarPointSpreadWrapper.ClearHeaders();
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenImportancesSheet;

            iRow = 0;
            iCol = 0;

            // Paint headers
            colWidth = 135;

            iRow++;
            iCol++;
            FarPointSpreadWrapper.SetColWidth(iCol, colWidth);
            FarPointSpreadWrapper.SetText(iRow, iCol, strHeader);

            colWidth = 90;

            for (int lIdx = 0; lIdx < _attributeManager.Count; lIdx++)
            {
                lhsConjointAttribute = _attributeManager[lIdx];

                iCol++;
                FarPointSpreadWrapper.SetColWidth(iCol, colWidth);
                FarPointSpreadWrapper.SetText(iRow, iCol, lhsConjointAttribute.GetInternalLabelOrDisplayText());
            }

            /////////////////////
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
        }

        /// <summary>
        /// Builds the HBU header from per-attribute level counts, part-worth coding for every
        /// attribute, and all level labels flattened in attribute-then-level order. The writer
        /// opened here stays open until EndSave.
        /// </summary>
        private void PrepSave()
        {
            int nLevels = 0;
            LhsConjointAttribute lhsConjointAttribute = null;

            int[] anLevelsPerAtt = new int[_attributeManager.Count];
            AttributeCodingMethod[] aeCoding = new AttributeCodingMethod[_attributeManager.Count];
            // Sized by the total level count, so the summed attribute level counts must equal it
            // or the loop below writes past the end.
            string[] aLabels = new string[_attributeManager.GetTotalLevelCount()];

            int iLabel = 0;
            for (int lIdx = 0; lIdx <= _attributeManager.Count - 1; lIdx++)
            {
                lhsConjointAttribute = _attributeManager[lIdx];
                nLevels = lhsConjointAttribute.Count;
                anLevelsPerAtt[lIdx] = nLevels;
                aeCoding[lIdx] = AttributeCodingMethod.PartWorth;
                for (int idx = 0; idx <= nLevels - 1; idx++)
                {
                    aLabels[iLabel] = lhsConjointAttribute[idx].GetInternalLabelOrDisplayText();
                    iLabel++;
                }
            }

            _hbuFile = new LegacyUtilityFileWriter(HbuFile);
            _hbuFile.WriteHeader(_attributeManager.Count, anLevelsPerAtt, aeCoding, null, false, aLabels);
        }

        /// <summary>
        /// Builds the attribute model and rescaler used for the per-respondent importances and the
        /// summary averages. Levels are indexed from zero, and every attribute is coded as
        /// part-worth.
        /// </summary>
        private void PrepSummary()
        {
            AttributeRankOrder aMethod = AttributeRankOrder.None;

            _attributeModel = new AttributeModel();
            for (int i = 0; i < _attributeManager.Count; i++)
            {
                var newAttribute = _attributeManager[i];
                var apriori = newAttribute.APrioriRanking;

                // aMethod is declared outside the loop, so a ranking value not listed here keeps
                // the method set for the previous attribute.
                switch (apriori)
                {
                    case AttributeRankOrder.None:
                        aMethod = AttributeRankOrder.None;
                        break;

                    case AttributeRankOrder.WorstToBest:
                        aMethod = AttributeRankOrder.WorstToBest;
                        break;

                    case AttributeRankOrder.BestToWorst:
                        aMethod = AttributeRankOrder.BestToWorst;
                        break;
                }

                _attributeModel.Add(new Attribute(newAttribute.GetInternalLabelOrDisplayText(), aMethod, false));
                var levels = new double[newAttribute.Count];
                for (int levelIdx = 0; levelIdx < newAttribute.Count; levelIdx++)
                {
                    levels[levelIdx] = levelIdx + 1;
                    _attributeModel[i].Add(new AttributeLevel(newAttribute[levelIdx].GetInternalLabelOrDisplayText(), levelIdx));
                }

                _attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
            }

            // The rescaler works on this attribute model, so its utility layout follows the
            // attribute manager's order.
            _utilityRescaler = new ConjointUtilityRescaler(_attributeModel, false, null);
        }

        /// <summary>
        /// Appends one respondent record to the HBU file opened in PrepSave.
        /// </summary>
        private void SaveRespondent(int lRespNum, double dRSq, ref double[] adUtilities)
        {
            _hbuFile.WriteRespondent(lRespNum, dRSq, false, adUtilities);
        }
    }
}
