/*
 * Reads a utility file of per-respondent results and writes a four-sheet spreadsheet through
 * FarpointSpreadWrapper: a summary, zero-centered-diff utilities, raw utilities and per-respondent
 * importances. WriteResults runs Prep, RespLoop and Finalize_Renamed in that order. Prep opens the
 * file, reads the header labels, records excluded attributes and lays out the column headers.
 * RespLoop streams each respondent into one row on every detail sheet while feeding a
 * UtilityConvert accumulator, and the last step writes averages and standard deviations to the
 * summary sheet and closes the file. The open file, labels, exclusion list, accumulator and
 * respondent count are fields shared across these steps.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data;
using BRASATEC.Analysis;
using CoLegacyFileLib;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.ZaldeVia.Classes
{
    public class HbuReportWriter
    {
        /// <summary>
        /// Sheet indexes in workbook order; the freeze loop in RespLoop relies on the importance
        /// sheet being last, so that sheets 1 to m_lImpSheet cover every detail sheet.
        /// </summary>
        private const int m_lSummarySheet = 0;
        private const int m_lDiffUtilSheet = 1;
        private const int m_lRawUtilSheet = 2;
        private const int m_lImpSheet = 3;
        private const int m_lSheetCount = 4;
        private const int m_lNumColsSummarySheet = 3;
        private const int m_lNumDecimalPlaces = 5;
        /// <summary>
        /// Row 1 holds column titles on the detail sheets, and respondent data starts on the row
        /// after it.
        /// </summary>
        private const int m_lHeaderRow = 1;
        private const int m_lNumHeaderColsUtilSheet = 3;
        private const int m_lNumHeaderColsFrozen = 1;
        private string[] m_astrLabels;
        /// <summary>
        /// Respondent count shown on the summary sheet; reset in Prep and incremented once per
        /// record read.
        /// </summary>
        private int m_lNumResps = 0;
        private List<int> m_oExcludedAtts;
        private UtilityConvert m_oUtilSummary = null;
        private CoUtilityFile m_oHbuFile = null;
        /// <summary>
        /// Filled by ReadHeader; when true, a "None" label is appended and the flag is passed to
        /// UtilityConvert for both the accumulator and the rescaling.
        /// </summary>
        private Boolean bNoneOption =  false;

        /// <summary>
        /// AttMgr and FarPointSpreadWrapper get no default here and must be assigned before
        /// WriteResults, because Prep and the sheet writers dereference both.
        /// </summary>
        public HbuReportWriter()
        {
            Title = string.Empty;
            ExerciseName = string.Empty;
            StudyName = string.Empty;
            HbuFilename = string.Empty;
            FitDescription = string.Empty;
            AttributeInfo = new AttributeModel();
        }

        public AttributeManager AttMgr { private get; set; }

        public IAttributeModel AttributeInfo { get; set; }

        public FarpointSpreadWrapper FarPointSpreadWrapper { private get; set; }

        public string FitDescription { private get; set; }

        public string HbuFilename { private get; set; }

        public string StudyName { private get; set; }

        public string ExerciseName { private get; set; }

        public string Title { private get; set; }

        /// <summary>
        /// Order matters: Prep opens the file and creates the accumulator, RespLoop consumes every
        /// respondent, and only then can the summary averages be read and the file closed.
        /// </summary>
        public void WriteResults()
        {
            Prep();
            RespLoop();
            Finalize_Renamed();
        }

        private void Prep()
        {
            int[] alLevels = null;
            int[] alCodedAtts = null;
            ENUM_LEGACY_FILE_ATT_CODING[] aeMethods = null;

            bNoneOption = false;
            int lReserved = 0;
            int lUtilFileVer = 0;
            int lNumAtts = 0;
            m_oHbuFile = new CoUtilityFile();
            m_oHbuFile.OpenRead(HbuFilename);
            m_oHbuFile.ReadHeader(
                ref lNumAtts
                , ref alLevels
                , ref aeMethods
                , ref alCodedAtts
                , ref m_astrLabels
                , ref bNoneOption
                , ref lReserved
                , ref lUtilFileVer);
            // Array.Resize to upper bound + 2 grows the array by one; with labels 0..9 the new
            // length is 11 and index 10 becomes "None".
            if (bNoneOption)
            {
                Array.Resize(ref m_astrLabels, m_astrLabels.GetUpperBound(0) + 2);
                m_astrLabels[m_astrLabels.GetUpperBound(0)] = "None";
            }

            // All four sheets are created up front so later code can switch between them by index.
            FarPointSpreadWrapper.SheetCount = m_lSheetCount;
            FarPointSpreadWrapper.Protect = false;
            m_oExcludedAtts = new List<int>();

            // Excluded attribute indexes come from AttributeInfo, yet the importance loops iterate
            // AttMgr by the same index, so both must describe the attributes in the same order.
            for (int lAttIdx = 0; lAttIdx < lNumAtts; lAttIdx++)
            {
                AttributeInfo.GetAttributeCodingMethod(lAttIdx);
                if (AttributeInfo.GetAttributeCodingMethod(lAttIdx) == AttributeCodingMethod.Excluded)
                {
                    m_oExcludedAtts.Add(lAttIdx);
                }
            }

            m_oUtilSummary = UtilityConvert.Create(AttributeInfo, bNoneOption);
            m_lNumResps = 0;
            PrepUtilSheet(m_lDiffUtilSheet, "Individual Utilities (ZC Diffs)");
            PrepUtilSheet(m_lRawUtilSheet, "Individual Utilities (Raw)");
            PrepImpSheet();
        }

        /// <summary>
        /// Maps each legacy file coding value to its AttributeCodingMethod one to one; any value
        /// outside the four handled cases throws.
        /// </summary>
        private AttributeCodingMethod LegacyAttCodingToAttCodingMethod(ENUM_LEGACY_FILE_ATT_CODING oldCoding) {

            switch (oldCoding)
            {
                case ENUM_LEGACY_FILE_ATT_CODING.LEGACY_FILE_ATT_CODING_DUMMY:
                    return AttributeCodingMethod.Dummy;

                case ENUM_LEGACY_FILE_ATT_CODING.LEGACY_FILE_ATT_CODING_EFFECTS:
                    return AttributeCodingMethod.Effects;

                case ENUM_LEGACY_FILE_ATT_CODING.LEGACY_FILE_ATT_CODING_PRICE:
                    return AttributeCodingMethod.Price;

                case ENUM_LEGACY_FILE_ATT_CODING.LEGACY_FILE_ATT_CODING_EXCLUDED:
                    return AttributeCodingMethod.Excluded;

                default:
                    throw new Exception("Invalid Attribute Coding Method");
            }
        }

        /// <summary>
        /// The sheet starts with one column for the respondent, then gains one column per
        /// non-excluded attribute; with 4 attributes and attribute 2 excluded, attributes 0, 1 and
        /// 3 land in columns 2, 3 and 4.
        /// </summary>
        private void PrepImpSheet()
        {
            FarPointSpreadWrapper.Sheet = m_lImpSheet;
            FarPointSpreadWrapper.SheetName = "Individual Importances";
            FarPointSpreadWrapper.MaxRows = 1;
            FarPointSpreadWrapper.MaxCols = 1;
            FarPointSpreadWrapper.SetRowHeight(0, 15.25);
            FarPointSpreadWrapper.SetColWidth(0, 2);
            FarPointSpreadWrapper.SetText(m_lHeaderRow, 1, "Respondent");

            for (int lIdx = 0; lIdx <= AttMgr.Count - 1; lIdx++)
            {
                if (!m_oExcludedAtts.Exists(v => v == lIdx))
                {
                    FarPointSpreadWrapper.MaxCols = FarPointSpreadWrapper.MaxCols + 1;
                    FarPointSpreadWrapper.SetText(m_lHeaderRow, FarPointSpreadWrapper.MaxCols, AttMgr[lIdx].DisplayText);
                }
            }
        }

        /// <summary>
        /// Shared by both utility sheets: three fixed columns (respondent, fit, parameter count)
        /// followed by one column per label.
        /// </summary>
        private void PrepUtilSheet(int lSheet, string strSheetName)
        {
            FarPointSpreadWrapper.Sheet = lSheet;
            FarPointSpreadWrapper.SheetName = strSheetName;
            FarPointSpreadWrapper.MaxRows = m_lHeaderRow;
            // With 11 labels the upper bound is 10, giving 3 + 10 + 1 = 14 columns, and labels
            // fill columns 4 to 14.
            FarPointSpreadWrapper.MaxCols = m_lNumHeaderColsUtilSheet + m_astrLabels.GetUpperBound(0) + 1;
            FarPointSpreadWrapper.SetRowHeight(0, 15.25);
            FarPointSpreadWrapper.SetColWidth(0, 2);
            FarPointSpreadWrapper.SetText(m_lHeaderRow, 1, "Respondent");
            FarPointSpreadWrapper.SetText(m_lHeaderRow, 2, FitDescription);
            FarPointSpreadWrapper.SetText(m_lHeaderRow, 3, "Num Parameters");
            for (int lIdx = 0; lIdx <= m_astrLabels.GetUpperBound(0); lIdx++)
            {
                FarPointSpreadWrapper.SetText(m_lHeaderRow, m_lNumHeaderColsUtilSheet + lIdx + 1, m_astrLabels[lIdx]);
            }
        }

        /// <summary>
        /// Every respondent gets the same row number on all three detail sheets, so rows line up
        /// across sheets.
        /// </summary>
        private void RespLoop()
        {
            int lNum = 0;
            int lRespIdx = 0;
            Boolean bFit = false;
            double dblFit = 0;
            double[] aNone = null;
            double[] adblUtils = null;
            // Starting at the header row and incrementing before writing puts the first respondent
            // on row 2.
            int lActRow = m_lHeaderRow;

            // Loop ends when ReadNextRespondent returns false; the ref arrays are refilled on each
            // call.
            while (m_oHbuFile.ReadNextRespondent(ref lRespIdx, ref bFit, ref dblFit, ref lNum, ref aNone, ref adblUtils))
            {
                // The accumulator gets the raw utilities here, before adblUtils is replaced by its
                // rescaled version further down.
                m_oUtilSummary.AddRecord(adblUtils, 1);
                m_lNumResps = m_lNumResps + 1;

                //Importances
                lActRow = lActRow + 1;
                FarPointSpreadWrapper.Sheet = m_lImpSheet;

                FarPointSpreadWrapper.MaxRows = lActRow;
                double[] adblImps = UtilityConvert.GetImportances(AttributeInfo, adblUtils);
                // lAct advances only for non-excluded attributes, mirroring PrepImpSheet so each
                // value sits under its header; importances are indexed by attribute and scaled by
                // 100.
                int lAct = 1;
                FarPointSpreadWrapper.SetLong(lActRow, lAct, lRespIdx);
                for (int lIdx = 0; lIdx < AttMgr.Count; lIdx++)
                {
                    if (!m_oExcludedAtts.Exists(v => v == lIdx))
                    {
                        lAct = lAct + 1;
                        FarPointSpreadWrapper.SetDouble(lActRow, lAct, adblImps[lIdx] * 100, m_lNumDecimalPlaces);
                    }
                }

                //Raw utils
                FarPointSpreadWrapper.Sheet = m_lRawUtilSheet;
                FarPointSpreadWrapper.MaxRows = lActRow;
                // Widens the sheet when a respondent has more utilities than there are labels, so
                // no value falls past MaxCols.
                if (m_lNumHeaderColsUtilSheet + adblUtils.GetUpperBound(0) + 1 > FarPointSpreadWrapper.MaxCols)
                {
                    FarPointSpreadWrapper.MaxCols = m_lNumHeaderColsUtilSheet + adblUtils.GetUpperBound(0) + 1;
                }

                FarPointSpreadWrapper.SetLong(lActRow, 1, lRespIdx);
                // The fit column is left blank for respondents without a fit value; when present
                // it is written with 3 decimals.
                if (bFit)
                {
                    FarPointSpreadWrapper.SetDouble(lActRow, 2, dblFit, 3);
                }

                // Parameter count is the utility array length, upper bound + 1.
                FarPointSpreadWrapper.SetLong(lActRow, 3, adblUtils.GetUpperBound(0) + 1);
                for (int lIdx = 0; lIdx <= adblUtils.GetUpperBound(0); lIdx++)
                {
                    FarPointSpreadWrapper.SetDouble(lActRow, 3 + lIdx + 1, adblUtils[lIdx], m_lNumDecimalPlaces);
                }

                //Difference utils
                FarPointSpreadWrapper.Sheet = m_lDiffUtilSheet;
                FarPointSpreadWrapper.MaxRows = lActRow;
                // Raw values must already be written, because this overwrites adblUtils with the
                // zero-centered-diff version.
                adblUtils = UtilityConvert.Rescale(UtilityConversionType.ZeroCenteredDiffs, AttributeInfo, bNoneOption, adblUtils);
                if (m_lNumHeaderColsUtilSheet + adblUtils.GetUpperBound(0) + 1 > FarPointSpreadWrapper.MaxCols)
                {
                    FarPointSpreadWrapper.MaxCols = m_lNumHeaderColsUtilSheet + adblUtils.GetUpperBound(0) + 1;
                }

                FarPointSpreadWrapper.SetLong(lActRow, 1, lRespIdx);
                if (bFit)
                {
                    FarPointSpreadWrapper.SetDouble(lActRow, 2, dblFit, 3);
                }

                FarPointSpreadWrapper.SetLong(lActRow, 3, adblUtils.GetUpperBound(0) + 1);
                for (int lIdx = 0; lIdx <= adblUtils.GetUpperBound(0); lIdx++)
                {
                    FarPointSpreadWrapper.SetDouble(lActRow, 3 + lIdx + 1, adblUtils[lIdx], m_lNumDecimalPlaces);
                }
            }

            //Freeze stub on Utility sheets
            for (int lIdx = 1; lIdx <= m_lImpSheet; lIdx++)
            {
                FarPointSpreadWrapper.Sheet = lIdx;
                FarPointSpreadWrapper.ClearHeaders();
                FarPointSpreadWrapper.ColsFrozen = m_lNumHeaderColsFrozen;
                FarPointSpreadWrapper.RowsFrozen = m_lHeaderRow;
            }
        }

        /// <summary>
        /// Runs after RespLoop so the accumulator holds every respondent; the file is closed only
        /// after the summary is built.
        /// </summary>
        private void Finalize_Renamed()
        {
            WriteSummaryTab();
            m_oHbuFile.Close();
        }

        /// <summary>
        /// Averages and standard deviations come from the accumulator; utilities are reported as
        /// zero-centered diffs.
        /// </summary>
        private void WriteSummaryTab()
        {
            double[] adblUtils = null;
            double[] adblStdDevUtils = null;
            m_oUtilSummary.GetAverageUtilities(UtilityConversionType.ZeroCenteredDiffs, out adblUtils, out adblStdDevUtils);

            double[] adblImps = null;
            double[] adblStdDevImps = null;
            m_oUtilSummary.GetAverageImportances(out adblImps, out adblStdDevImps);

            FarPointSpreadWrapper.Sheet = m_lSummarySheet;
            FarPointSpreadWrapper.SheetName = "Summary";
            // Rows are added one at a time: each step increments lNumLines and raises MaxRows
            // before writing, so row 1 stays blank and the title goes on row 2.
            FarPointSpreadWrapper.MaxRows = 0;
            FarPointSpreadWrapper.MaxCols = m_lNumColsSummarySheet;
            FarPointSpreadWrapper.SetRowHeight(0, 15.25);
            FarPointSpreadWrapper.SetColWidth(0, 2);
            FarPointSpreadWrapper.SetColWidth(1, 320);
            FarPointSpreadWrapper.SetColWidth(2, 170);
            FarPointSpreadWrapper.SetColWidth(3, 170);

            int lNumLines = 0;
            int lCol = 0;
            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lCol = 1;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, this.Title + " Results Summary");
            // The title and the three info rows below it span all MaxCols (three) summary columns.
            FarPointSpreadWrapper.AddCellSpan(lNumLines, 1, 1, FarPointSpreadWrapper.MaxCols);

            lCol = 1;
            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            FarPointSpreadWrapper.SetText(lNumLines, lCol, "Study Name: " + this.StudyName);
            FarPointSpreadWrapper.AddCellSpan(lNumLines, 1, 1, FarPointSpreadWrapper.MaxCols);

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            FarPointSpreadWrapper.SetText(lNumLines, lCol, "Exercise Name: " + this.ExerciseName);
            FarPointSpreadWrapper.AddCellSpan(lNumLines, 1, 1, FarPointSpreadWrapper.MaxCols);

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            FarPointSpreadWrapper.SetText(lNumLines, lCol, "Results File: " + this.HbuFilename);
            FarPointSpreadWrapper.AddCellSpan(lNumLines, 1, 1, FarPointSpreadWrapper.MaxCols);

            // Two increments leave a blank spacer row (row 6) before the respondent count on row
            // 7.
            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lCol = 1;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Number of Respondents");
            lCol = 2;
            FarPointSpreadWrapper.SetLong(lNumLines, lCol, m_lNumResps);

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lCol = 1;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Average Utilities (Zero-Centered Diffs)");
            lCol = 2;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Average Utilities");
            lCol = 3;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Standard Deviation");

            // One row per label, including the appended "None" when present; adblUtils and
            // adblStdDevUtils are indexed in label order.
            for (int lIdx = 0; lIdx <= m_astrLabels.GetUpperBound(0); lIdx++)
            {
                lNumLines = lNumLines + 1;
                FarPointSpreadWrapper.MaxRows = lNumLines;
                lCol = 1;
                FarPointSpreadWrapper.SetText(lNumLines, lCol, m_astrLabels[lIdx]);
                lCol = 2;
                FarPointSpreadWrapper.SetDouble(lNumLines, lCol, adblUtils[lIdx], m_lNumDecimalPlaces);
                lCol = 3;
                FarPointSpreadWrapper.SetDouble(lNumLines, lCol, adblStdDevUtils[lIdx], m_lNumDecimalPlaces);
            }

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;

            lNumLines = lNumLines + 1;
            FarPointSpreadWrapper.MaxRows = lNumLines;
            lCol = 1;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Average Importances");
            lCol = 2;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Average Importances");
            lCol = 3;
            FarPointSpreadWrapper.SetHeader(lNumLines, lCol, "Standard Deviation");

            // Excluded attributes get no row; importances are indexed by attribute and scaled by
            // 100, like the importance sheet.
            for (int lAttIdx = 0; lAttIdx <= AttMgr.Count - 1; lAttIdx++)
            {
                if (!m_oExcludedAtts.Exists(v => v == lAttIdx))
                {
                    lNumLines = lNumLines + 1;
                    FarPointSpreadWrapper.MaxRows = lNumLines;
                    lCol = 1;
                    FarPointSpreadWrapper.SetText(lNumLines, lCol, AttMgr[lAttIdx].FriendlyLabelOrDisplayTextIfNone);
                    lCol = 2;
                    FarPointSpreadWrapper.SetDouble(lNumLines, lCol, adblImps[lAttIdx] * 100, m_lNumDecimalPlaces);
                    lCol = 3;
                    FarPointSpreadWrapper.SetDouble(lNumLines, lCol, adblStdDevImps[lAttIdx] * 100, m_lNumDecimalPlaces);
                }
            }

            FarPointSpreadWrapper.ClearHeaders();
        }
    }
}
