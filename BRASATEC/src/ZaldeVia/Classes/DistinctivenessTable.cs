/*
 * Builds a weighted contingency table in which each cell keeps a list of value/weight points, so
 * totals can be summed by weight, by value or by value times weight. Callers run InitTable once,
 * then for each respondent call BeginRespondent, any number of AddCell calls, and EndRespondent.
 * EndRespondent copies the respondent's points into the total row, the total column and the
 * grand-total cell, and records which respondents touched the missing row or column. The total
 * getters can then leave those missing points out by subtracting lists with Except, which matches
 * points by reference. LookupChi turns a chi-square statistic into a significance label, and
 * CbcCountsColumnData holds per-category counters and copied tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcCountsBaseTable
    {
        /// <summary>
        /// Grid of lazily created point lists; a cell stays null until its first point arrives, and
        /// the getters read null as zero.
        /// </summary>
        protected List<CbcCountsDataPoint>[,] m_aaoCells;
        protected bool m_bMutExclRows, m_bMutExclCols;
        /// <summary>
        /// Per respondent, the last point added in each row (second dimension is 1); null between
        /// EndRespondent and the next BeginRespondent.
        /// </summary>
        protected CbcCountsDataPoint[,] m_apoAddToRowTotal;
        protected CbcCountsDataPoint[,] m_apoAddToColTotal;
        /// <summary>
        /// Grand-total points of respondents who had any point in the missing row or missing
        /// column, used when both missing categories are excluded.
        /// </summary>
        protected List<CbcCountsDataPoint> m_aoAllMissings;
        private List<CbcCountsDataPoint> m_aoRowMissings, m_aoColMissings;
        /// <summary>
        /// Copies of this respondent's missing-row or missing-column points; EndRespondent only
        /// checks whether it is null.
        /// </summary>
        protected List<CbcCountsDataPoint> m_poMissing;
        public int Rows { get; protected set; }
        public int Columns { get; protected set; }
        public int MaxTableRows { get; protected set; }
        public int MaxTableColumns { get; protected set; }
        public int MissingRowIndex { get; protected set; }
        public int MissingColumnIndex { get; protected set; }
        public int TotalRowIndex { get; protected set; }
        public int TotalColumnIndex { get; protected set; }
        public bool IncludeMissingRow { get; set; }
        public bool IncludeMissingColumn { get; set; }

        public CbcCountsBaseTable()
        {
            Rows = 0;
            Columns = 0;
            m_aaoCells = null;
            IncludeMissingRow = true;
            IncludeMissingColumn = true;
            m_bMutExclRows = true;
            m_bMutExclCols = true;
            m_apoAddToRowTotal = null;
            m_apoAddToColTotal = null;
            m_poMissing = null;
            // Index properties stay -1 and m_aaoCells stays null until InitTable runs, so any
            // getter called before then throws.
            MaxTableRows = -1;
            MaxTableColumns = -1;
            MissingRowIndex = -1;
            MissingColumnIndex = -1;
            TotalRowIndex = -1;
            TotalColumnIndex = -1;
        }

        internal string LookupChi(double chisq, int df)
        {
            // Chi-square critical values at p = .01 and p = .05 for degrees of freedom 1 to 30,
            // indexed by df - 1, so df must be at least 1.
            double[] dChiSqP01 = { 6.635, 9.201, 11.341, 13.277, 15.086, 16.812, 18.475, 20.09, 21.666, 23.209,
            24.725, 26.217, 27.688, 29.141, 30.578, 32.0, 33.409, 34.805, 36.191, 37.566, 38.932, 40.289,
            41.638, 42.98, 44.314, 45.642, 46.963, 48.278, 49.588, 50.892};
            //1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25 26 27 28 29 30
            double[] dChiSqP05 = { 3.841, 5.991, 7.815, 9.488, 11.07, 12.592, 14.067, 15.507, 16.919, 18.307,
            19.675, 21.026, 22.362, 23.685, 24.996, 26.296, 27.587, 28.869, 30.144, 31.41, 32.671, 33.924,
            35.172, 36.415, 37.652, 38.885, 40.113, 41.337, 42.557, 43.773};
            //1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25 26 27 28 29 30
            string liReturn;
            // Example: df 3 with chisq 9.0 is below 11.341 but at or above 7.815, so the result is
            // "p < .05".
            if (df <= 30)
            {
                if (chisq >= dChiSqP01[df - 1])
                    liReturn = "p < .01";
                else if (chisq >= dChiSqP05[df - 1])
                    liReturn = "p < .05";
                else
                    liReturn = "not sig";
            }
            else
            {
                // Above 30 df a normal approximation is used with one-sided cutoffs; e.g. df 40,
                // chisq 60 gives sqrt(120) - sqrt(79) ≈ 10.954 - 8.888 = 2.066, which is "p <
                // .05".
                double dNormalZ = Math.Sqrt(2.0 * chisq) - Math.Sqrt((2.0 * (double)df) - 1.0);
                if (dNormalZ >= 2.33)
                    liReturn = "p < .01";
                else if (dNormalZ >= 1.65)
                    liReturn = "p < .05";
                else
                    liReturn = "not sig";
            }
            return (liReturn);
        }

        public void InitTable(int iRows, int iCols)
        {
            // Two extra slots are added per axis, one for missing and one for totals; e.g.
            // InitTable(3, 4) gives Rows 5 and Columns 6, missing row 3, total row 4, missing
            // column 4, total column 5.
            Rows = iRows + 2;
            Columns = iCols + 2;
            MaxTableRows = Rows - 1;
            MaxTableColumns = Columns - 1;
            MissingRowIndex = Rows - 2;
            MissingColumnIndex = Columns - 2;
            TotalRowIndex = Rows - 1;
            TotalColumnIndex = Columns - 1;
            // Replaces the whole grid, so calling InitTable again discards all earlier points and
            // resets mutual exclusivity and the missing lists.
            m_aaoCells = new List<CbcCountsDataPoint>[Rows, Columns];
            m_bMutExclRows = true;
            m_bMutExclCols = true;
            m_aoAllMissings = null;
            m_aoRowMissings = null;
            m_aoColMissings = null;
        }

        public void BeginRespondent()
        {
            // Sized to leave out the total row and column, so AddCell indexes must be below
            // TotalRowIndex and TotalColumnIndex or this array access throws.
            m_apoAddToRowTotal = new CbcCountsDataPoint[Rows - 1, 1];
            m_apoAddToColTotal = new CbcCountsDataPoint[1, Columns - 1];
            m_poMissing = null;
        }

        public void EndRespondent(double dValue, double dWeight)
        {
            // One point per respondent goes into the grand-total cell, so the table totals count
            // respondents, not cell entries.
            CbcCountsDataPoint oMissingTotCount = new CbcCountsDataPoint(dValue, dWeight);

            // Only the last point added in each row moves into that row's total column, so a
            // respondent adds at most one point per row total.
            for (int row = 0; row < Rows - 1; row++)
            {
                if (m_apoAddToRowTotal[row, 0] != null)
                {
                    if (m_aaoCells[row, Columns - 1] == null)
                        m_aaoCells[row, Columns - 1] = new List<CbcCountsDataPoint>();
                    m_aaoCells[row, Columns - 1].Add(m_apoAddToRowTotal[row, 0]);
                }
            }
            for (int col = 0; col < Columns - 1; col++)
            {
                if (m_apoAddToColTotal[0, col] != null)
                {
                    if (m_aaoCells[Rows - 1, col] == null)
                        m_aaoCells[Rows - 1, col] = new List<CbcCountsDataPoint>();
                    m_aaoCells[Rows - 1, col].Add(m_apoAddToColTotal[0, col]);
                }
            }

            if (m_aaoCells[Rows - 1, Columns - 1] == null)
                m_aaoCells[Rows - 1, Columns - 1] = new List<CbcCountsDataPoint>();
            m_aaoCells[Rows - 1, Columns - 1].Add(oMissingTotCount);
            // m_poMissing is non-null only if AddCell touched the missing row or column for this
            // respondent.
            if (m_poMissing != null)
            {
                if (m_aoAllMissings == null)
                    m_aoAllMissings = new List<CbcCountsDataPoint>();
                m_aoAllMissings.Add(oMissingTotCount);
            }
            // The grand-total point, not the cell point, goes into the row and column missing
            // lists, because these lists are subtracted only from the grand-total cell.
            if (m_apoAddToRowTotal[MissingRowIndex, 0] != null)
                (m_aoRowMissings ?? (m_aoRowMissings = new List<CbcCountsDataPoint>())).Add(oMissingTotCount);
            if (m_apoAddToColTotal[0, MissingColumnIndex] != null)
                (m_aoColMissings ?? (m_aoColMissings = new List<CbcCountsDataPoint>())).Add(oMissingTotCount);

            int nonempty_rows = 0, nonempty_cols = 0;
            for (int row = 0; row < Rows - 1; row++)
            {
                if (m_apoAddToRowTotal[row, 0] != null)
                    nonempty_rows++;
            }
            for (int col = 0; col < Columns - 1; col++)
            {
                if (m_apoAddToColTotal[0, col] != null)
                    nonempty_cols++;
            }

            // Once any respondent has points in two or more rows (or columns), that axis is marked
            // as not mutually exclusive for the rest of the table.
            if (nonempty_rows > 1) m_bMutExclRows = false;
            if (nonempty_cols > 1) m_bMutExclCols = false;
            // Clearing these makes an AddCell before the next BeginRespondent fail when it writes
            // the per-respondent arrays.
            m_apoAddToRowTotal = null;
            m_apoAddToColTotal = null;
            m_poMissing = null;
        }

        public bool AddCell(int iRow, int iCol, double dValue, double dWeight)
        {
            CbcCountsDataPoint oAddNum = new CbcCountsDataPoint(dValue, dWeight);
            if (m_aaoCells[iRow, iCol] == null)
                m_aaoCells[iRow, iCol] = new List<CbcCountsDataPoint>();
            m_aaoCells[iRow, iCol].Add(oAddNum);

            // Overwrites any earlier point for this row or column in the same respondent; the
            // total then holds the same object as the cell, and the missing-column exclusion
            // relies on that.
            m_apoAddToRowTotal[iRow, 0] = oAddNum;
            m_apoAddToColTotal[0, iCol] = oAddNum;
            //Save all the values if we are in the missings row/col
            if (iCol == MissingColumnIndex || iRow == MissingRowIndex)
            {
                if (m_poMissing == null)
                    m_poMissing = new List<CbcCountsDataPoint>();
                // A copy is stored, so it never matches the cell point by reference.
                m_poMissing.Add(new CbcCountsDataPoint(oAddNum));
            }

            return true;
        }


        // the num values are 0-based
        public double GetCellWeight(int iRow, int iCol)
        {
            if (m_aaoCells[iRow, iCol] == null)
                return (0.0);
            // Sums every point ever added to the cell; e.g. points (2, 1.5) and (1, 0.5) give
            // weight 2.0.
            return m_aaoCells[iRow, iCol].Sum(cd => cd.Weight);
        }

        public double GetCellValue(int iRow, int iCol)
        {
            if (m_aaoCells[iRow, iCol] == null)
                return (0.0);
            return m_aaoCells[iRow, iCol].Sum(cd => cd.Value);
        }

        public double GetCellWeightedValue(int iRow, int iCol)
        {
            if (m_aaoCells[iRow, iCol] == null)
                return 0.0;
            return m_aaoCells[iRow, iCol].Sum(cd => cd.WeightedValue);
        }

        public double GetRowWeightTotal(int iRow)
        {
            // The total column holds one point per respondent per row, taken from EndRespondent,
            // not the sum of the row's cells.
            List<CbcCountsDataPoint> oList = m_aaoCells[iRow, TotalColumnIndex];
            if (oList == null)
                return 0.0;

            // Except removes total-column points that are the same object as a point in the
            // missing-column cell, that is, respondents whose last point in this row fell in the
            // missing column.
            if (!IncludeMissingColumn && (m_aaoCells[iRow, MissingColumnIndex] != null))
                oList = oList.Except(m_aaoCells[iRow, MissingColumnIndex]).ToList();

            return oList.Sum(cd => cd.Weight);
        }

        public double GetRowDataPointCount(int iRow)
        {
            // Returns the number of respondent points in the row total as a double, after the same
            // missing-column exclusion.
            List<CbcCountsDataPoint> oList = m_aaoCells[iRow, TotalColumnIndex];
            if (oList == null)
                return 0.0;

            if (!IncludeMissingColumn && (m_aaoCells[iRow, MissingColumnIndex] != null))
                oList = oList.Except(m_aaoCells[iRow, MissingColumnIndex]).ToList();

            return oList.Count;
        }

        public double GetRowValueTotal(int iRow)
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[iRow, TotalColumnIndex];
            if (oList == null)
                return 0.0;

            if (!IncludeMissingColumn && (m_aaoCells[iRow, MissingColumnIndex] != null))
                oList=oList.Except(m_aaoCells[iRow, MissingColumnIndex]).ToList();

            return oList.Sum(cd => cd.Value);
        }

        public double GetRowWeightedValueTotal(int iRow)
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[iRow, TotalColumnIndex];
            if (oList == null)
                return 0.0;

            if (!IncludeMissingColumn && (m_aaoCells[iRow, MissingColumnIndex] != null))
                oList = oList.Except(m_aaoCells[iRow, MissingColumnIndex]).ToList();

            return oList.Sum(cd => cd.WeightedValue);
        }

        public double GetColWeightTotal(int iCol)
        {
            // Column totals mirror the row totals, reading the total row and leaving out points
            // shared with the missing-row cell when IncludeMissingRow is false.
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, iCol];
            if (oList == null) return (0.0);
            if (!IncludeMissingRow && (m_aaoCells[MissingRowIndex, iCol] != null))
                oList=oList.Except(m_aaoCells[MissingRowIndex, iCol]).ToList();
            return oList.Sum(cd => cd.Weight);
        }

        public double GetColDataPointCount(int iCol)
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, iCol];
            if (oList == null) return (0.0);
            if (!IncludeMissingRow && (m_aaoCells[MissingRowIndex, iCol] != null))
                oList = oList.Except(m_aaoCells[MissingRowIndex, iCol]).ToList();
            return oList.Count;
        }

        public double GetColValueTotal(int iCol)
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, iCol];
            if (oList == null) return (0.0);

            if (!IncludeMissingRow && (m_aaoCells[MissingRowIndex, iCol] != null))
                oList=oList.Except(m_aaoCells[MissingRowIndex, iCol]).ToList();

            return oList.Sum(cd => cd.Value);
        }

        public double GetColWeightedValueTotal(int iCol)
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, iCol];
            if (oList == null)
                return (0.0);

            if (!IncludeMissingRow && (m_aaoCells[MissingRowIndex, iCol] != null))
                oList=oList.Except(m_aaoCells[MissingRowIndex, iCol]).ToList();

            return oList.Sum(cd => cd.WeightedValue);
        }

        public double GetTableWeightTotal()
        {
            // With both missing categories excluded, the all-missings list is used; otherwise only
            // the excluded axis's list is subtracted.
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, TotalColumnIndex];
            if (oList == null)
                return (0.0);
            if (!IncludeMissingRow && !IncludeMissingColumn)
            {
                if (m_aoAllMissings != null)
                    oList=oList.Except(m_aoAllMissings).ToList();
            }
            else if (!IncludeMissingRow)
            {
                if (m_aoRowMissings != null)
                    oList=oList.Except(m_aoRowMissings).ToList();
            }
            else if (!IncludeMissingColumn)
            {
                if (m_aoColMissings != null)
                    oList=oList.Except(m_aoColMissings).ToList();
            }
            return oList.Sum(cd => cd.Weight);
        }

        public double GetTableDataPointCount()
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, TotalColumnIndex];
            if (oList == null) return (0.0);
            if (!IncludeMissingRow && !IncludeMissingColumn)
                oList = oList.Except(m_aoAllMissings ?? new List<CbcCountsDataPoint>()).ToList();
            else if (!IncludeMissingRow)
                oList = oList.Except(m_aoRowMissings ?? new List<CbcCountsDataPoint>()).ToList();
            else if (!IncludeMissingColumn)
                oList = oList.Except(m_aoColMissings ?? new List<CbcCountsDataPoint>()).ToList();
            return oList.Count;
        }

        public double GetTableValueTotal()
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, TotalColumnIndex];
            if (oList == null) return (0.0);
            if (!IncludeMissingRow && !IncludeMissingColumn)
                oList = oList.Except(m_aoAllMissings ?? new List<CbcCountsDataPoint>()).ToList();
            else if (!IncludeMissingRow)
                oList = oList.Except(m_aoRowMissings ?? new List<CbcCountsDataPoint>()).ToList();
            else if (!IncludeMissingColumn)
                oList = oList.Except(m_aoColMissings ?? new List<CbcCountsDataPoint>()).ToList();

            return oList.Sum(cd => cd.Value);
        }

        public double GetTableWeightedValueTotal()
        {
            List<CbcCountsDataPoint> oList = m_aaoCells[TotalRowIndex, TotalColumnIndex];
            if (oList == null)
                return 0.0;
            // Same choice as the other table totals, written as nested checks: both excluded uses
            // all missings, only row uses row missings, only column uses column missings.
            if (!IncludeMissingRow)
            {
                if (!IncludeMissingColumn)
                {
                    if (m_aoAllMissings != null)
                        oList=oList.Except(m_aoAllMissings).ToList();
                }
                else if (m_aoRowMissings != null)
                        oList=oList.Except(m_aoRowMissings).ToList();
            }
            else if (!IncludeMissingColumn && (m_aoColMissings != null))
                oList=oList.Except(m_aoColMissings).ToList();

            return oList.Sum(cd => cd.WeightedValue);
        }
    }

    /// <summary>
    /// Holds per-category respondent, none and choice-task counters for one segment variable, with
    /// best and worst table lists.
    /// </summary>
    public class CbcCountsColumnData
    {
        SegmentVariable m_oSegVar;
        public List<CbcCountsMathTable> oBest { get; set; }
        public List<CbcCountsMathTable> oWorst { get; set; }

        public SegmentVariable segVar
        {
            get { return (m_oSegVar); }
            // Appends one zero per category to each of the six counter lists; setting it again
            // appends more zeros, so the lists grow by the new category count.
            set {
                for (int i = 0; i < value.Categories.Count; i++)
                {
                    numWeightedRespondents.Add(0);
                    numWeightedTotalChoiceTasks.Add(0);
                    numWeightedNones.Add(0);
                    numRespondents.Add(0);
                    numNones.Add(0);
                    numTotalChoiceTasks.Add(0);
                }
                m_oSegVar = value;
            }
        }

        public List<double> numWeightedRespondents { get; set; }


        public List<int> numRespondents { get; set; }

        public List<int> numNones { get; set; }


        public List<double> numWeightedNones { get; set; }

        public List<int> numTotalChoiceTasks { get; set; }

        public List<double> numWeightedTotalChoiceTasks { get; set; }

        public CbcCountsMathTable oBestNoneTable { get; set; }
        public CbcCountsMathTable oWorstNoneTable { get; set; }

        /// <summary>
        /// Starts true in the constructor; nothing in this class changes it.
        /// </summary>
        public bool bMutuallyExclusive { get; set; }

             public void AddRange(List<CbcCountsMathTable> oToAdd)
             {
            // Builds a new CbcCountsMathTable from each input table for oBest, and a separate set
            // for oWorst, so the two lists do not share table objects.
            List<CbcCountsMathTable> oMyNewCopy = oToAdd.Select(oTable => new CbcCountsMathTable(oTable)).ToList();
            this.oBest.AddRange(oMyNewCopy);
            List<CbcCountsMathTable> oMyNewCopy2 = oToAdd.Select(oTable => new CbcCountsMathTable(oTable)).ToList();
            this.oWorst.AddRange(oMyNewCopy2);

            oMyNewCopy2.AddRange(oToAdd.Select(oTable => new CbcCountsMathTable(oTable)));
        }

        /// <summary>
        /// Creates every list and both none tables, so segVar can add counters right after
        /// construction.
        /// </summary>
        public CbcCountsColumnData()
        {
            oBest = new List<CbcCountsMathTable>();
            oWorst = new List<CbcCountsMathTable>();

            oBestNoneTable = new CbcCountsMathTable();
            oWorstNoneTable = new CbcCountsMathTable();
            numWeightedRespondents = new List<double>();
            numWeightedTotalChoiceTasks = new List<double>();
            numWeightedNones = new List<double>();
            numRespondents = new List<int>();
            numNones = new List<int>();
            numTotalChoiceTasks = new List<int>();

            bMutuallyExclusive = true;
            
        }
    }

    /// <summary>
    /// A single observation with a value and a weight; it does not override Equals, so Except and
    /// other list comparisons match it by reference.
    /// </summary>
    public class CbcCountsDataPoint
    {
        public double Value { get; set; }
        public double Weight { get; set; }

        /// <summary>
        /// Computed on each read; e.g. Value 2 and Weight 1.5 give 3.
        /// </summary>
        public double WeightedValue { get { return (Value * Weight); } }



        public CbcCountsDataPoint()
        {
            Value = 0;
            Weight = 0;
        }

        public CbcCountsDataPoint(double dValue, double dWeight)
        {
            Value = dValue;
            Weight = dWeight;
        }
        /// <summary>
        /// Makes a distinct object with the same value and weight, which is never equal by
        /// reference to the source point.
        /// </summary>
        public CbcCountsDataPoint(CbcCountsDataPoint oPoint)
        {
            Value = oPoint.Value;
            Weight = oPoint.Weight;
        }
    }
}
