using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Analysis.Build.Cbc.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A single CBC counts table that performs calculations.
    /// </summary>
    public class CbcCountsMathTable : CbcCountsBaseTable
    {
        #region Public Variables

        /// <summary>
        /// The number of attribute levels.
        /// </summary>
        public int AttLevels { get; set; }

        /// <summary>
        /// The count of interactions between attributes.  The maximum value is 2.
        /// </summary>
        public int Interactions { get; set; }

        /// <summary>
        /// A text descriptor of this table
        /// </summary>
        public string Description { get; set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public CbcCountsMathTable()
            : base()
        {
            AttLevels = 0;
            Interactions = 0;
            Description = "";
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">An object to be copied.</param>
        public CbcCountsMathTable(CbcCountsMathTable other)
        {
            // Copy the attlevels and interactions
            AttLevels = other.AttLevels;
            Interactions = other.Interactions;
            Description = other.Description;

            // Copy the rows and columns
            Rows = other.Rows;
            Columns = other.Columns;

            // Copy the values in the tables
            m_aaoCells = new List<CbcCountsDataPoint>[Rows, Columns];
            for (int iRow = 0; iRow < Rows; iRow++)
                for (int iCol = 0; iCol < Columns; iCol++)
                {
                    List<CbcCountsDataPoint> oDataPoints = other.m_aaoCells[iRow, iCol];
                    if (oDataPoints != null)
                    {
                        // Each data point is copied through its copy constructor, so a change to a
                        // cell of this table does not reach the source table. A null cell stays
                        // null.
                        List<CbcCountsDataPoint> oNewList = oDataPoints.Select(oPoint => new CbcCountsDataPoint(oPoint)).ToList();
                        m_aaoCells[iRow, iCol] = oNewList;
                    }
                }

            // Copy the column/row totals and mutual exclusivity
            IncludeMissingColumn = other.IncludeMissingColumn;
            IncludeMissingRow = other.IncludeMissingRow;
            m_bMutExclCols = other.m_bMutExclCols;
            m_bMutExclRows = other.m_bMutExclRows;
            // These total and missing references are assigned, not copied, so both tables point to
            // the same objects.
            m_apoAddToColTotal = other.m_apoAddToColTotal;
            m_apoAddToRowTotal = other.m_apoAddToRowTotal;
            m_poMissing = other.m_poMissing;

            // Copy the header/footer info
            MaxTableColumns = other.MaxTableColumns;
            MaxTableRows = other.MaxTableRows;
            MissingColumnIndex = other.MissingColumnIndex;
            MissingRowIndex = other.MissingRowIndex;
            TotalColumnIndex = other.TotalColumnIndex;
            TotalRowIndex = other.TotalRowIndex;
        }

        #region Cell Methods

        /// <summary>
        /// Get the proportion in the specified cell
        /// </summary>
        /// <param name="iRow">The cell row index</param>
        /// <param name="iCol">The cell column index</param>
        /// <returns>The proportion in the cell</returns>
        public double GetCellProportion(int iRow, int iCol)
        {
            // A cell proportion is the weighted value divided by the weight. For example, a value
            // of 12 over a weight of 40 gives 0.3.
            double fWeight = GetCellWeight(iRow, iCol);
            // double.MinValue marks a cell with no weight. Every caller that averages or tests
            // proportions checks for it, so it must never be returned as a real proportion.
            if (fWeight == 0)
                return double.MinValue;
            else
                return GetCellWeightedValue(iRow, iCol) / fWeight;
        }

        #endregion

        #region Row Methods

        /// <summary>
        /// Get the proportion for the specified row
        /// </summary>
        /// <param name="iRow">The 0-based row index</param>
        /// <returns>The proportion for the row</returns>
        public double GetRowProportion(int iRow)
        {
            double fWeight = GetRowWeightTotal(iRow);
            if (fWeight == 0)
                return double.MinValue;
            else
                return GetRowWeightedValueTotal(iRow) / fWeight;
        }

        #endregion

        #region Column Methods

        /// <summary>
        /// Get the proportion for the specified column
        /// </summary>
        /// <param name="iCol">The 0-based column index</param>
        /// <returns>The proportion for the column</returns>
        public double GetColProportion(int iCol)
        {
            double fWeight = GetColWeightTotal(iCol);
            if (fWeight == 0)
                return double.MinValue;
            else
                return GetColWeightedValueTotal(iCol) / fWeight;
        }

        #endregion

        #region Table Methods

        /// <summary>
        /// Get the proportion for this counts table
        /// </summary>
        /// <returns>The proportion for the table</returns>
        public double GetTableProportion()
        {
            // There is no zero-weight guard here. A table with no weight gives NaN or infinity
            // rather than double.MinValue, so callers that test only for double.MinValue must also
            // test for zero.
            return GetTableWeightedValueTotal() / GetTableWeightTotal();
        }

        #endregion

        #region Averages

        /// <summary>
        /// Gets the average vertical proportion in this count table for the specified row
        /// </summary>
        public double GetRowProportionAverage(int iRow)
        {
            int nNumSamples = 0;
            double fTotal = 0;
            // This loops up to MaxTableColumns rather than Columns, so the missing and total
            // columns may be included when that bound covers them.
            for (int iCol = 0; iCol < MaxTableColumns; iCol++)
            {
                double fValue = GetCellProportion(iRow, iCol);
                // Cells with no weight are skipped, so the average is taken only over cells that
                // have data. For example, proportions 0.2 and 0.4 with one empty cell average 0.3.
                if (fValue != double.MinValue)
                {
                    fTotal += fValue;
                    nNumSamples++;
                }
            }

            if (nNumSamples != 0)
                return fTotal / nNumSamples;

            // When no cell has weight, the result is double.MinValue, the same no-data marker the
            // cell methods use.
            return double.MinValue;
        }

        /// <summary>
        /// Gets the average horizontal proportion in this count table for the specified column
        /// </summary>
        public double GetColProportionAverage(int iCol)
        {
            int nNumSamples = 0;
            double fTotal = 0;
            for (int iRow = 0; iRow < MaxTableRows; iRow++)
            {
                double fValue = GetCellProportion(iRow, iCol);
                if (fValue != double.MinValue)
                {
                    fTotal += fValue;
                    nNumSamples++;
                }
            }

            if (nNumSamples != 0)
                return fTotal / nNumSamples;

            return double.MinValue;
        }

        /// <summary>
        /// Gets the average proportion in this count table
        /// </summary>
        public double GetTableProportionAverage()
        {
            double fTotal = 0;
            int nTotalTables = 0;

            // Every cell is weighted equally here, whatever its respondent weight. This is an
            // average of proportions, not a pooled proportion.
            for (int iRow = 0; iRow < MaxTableRows; iRow++)
                for (int iCol = 0; iCol < MaxTableColumns; iCol++)
                {
                    double fValue = GetCellProportion(iRow, iCol);
                    if (fValue != double.MinValue)
                    {
                        fTotal += fValue;
                        nTotalTables++;
                    }
                }

            if (nTotalTables != 0)
                return fTotal / nTotalTables;

            return double.MinValue;
        }
        #endregion

        #region Statistics

        /// <summary>
        /// Compute chi square based on the interactions and the current column.
        /// </summary>
        /// <param name="iCol">The column for which to compute chi square within the table.</param>
        /// <param name="bWarning">Upon output, indicates the state of data warning flag.</param>
        /// <param name="iDoF">Upon output, the computed degree of freedom.</param>
        /// <param name="strSignificance">Upon output, outputs the position of significance.</param>
        /// <returns>Returns the chi square value.</returns>
        public double ComputeChiSquare(int iCol, out bool bWarning, out int iDoF, out string strSignificance)
        {
            bWarning = false;
            double fChi = 0.0;
            iDoF = 0;
            strSignificance = "";

            // Between group 
            if (Interactions == 1)
            {
                double fCol = GetColProportion(iCol);
                // With no weight in the column there is nothing to compare against, so the result
                // is 0 with zero degrees of freedom and no significance.
                if (fCol == double.MinValue)
                    return 0.0;

                // Only rows before the missing row take part, so the missing and total rows never
                // add to the statistic.
                for (int iRow = 0; iRow < MissingRowIndex; iRow++)
                {
                    double fVal = GetCellProportion(iRow, iCol);
                    if (fVal != double.MinValue)
                    {
                        bool bDataWarning = true;

                        double fReportedValue = GetCellWeightedValue(iRow, iCol);
                        // The expected count applies the column's overall proportion to this
                        // cell's weight. For example, 0.25 × 40 = 10.
                        double fExpectedValue = fCol * GetCellWeight(iRow, iCol);
                        // Cells with an expected count of 1 or less add nothing to chi square.
                        // They still set the warning, because the warning starts true and is
                        // cleared only at 5 or more.
                        if (fExpectedValue > 1)
                        {
                            if (fExpectedValue >= 5.0)
                                bDataWarning = false;

                            fChi += Math.Pow(fExpectedValue - fReportedValue, 2) / fExpectedValue;
                        }

                        // The warning stays set once any counted cell had an expected count below
                        // 5.
                        if (!bWarning)
                            bWarning = bDataWarning;
                    }
                }

                // Three rows are taken off the row count, and then each empty data row costs one
                // more degree of freedom.
                iDoF = Rows - 3;
                for (int iRow = 0; iRow < Rows - 3; iRow++)
                    if (GetCellProportion(iRow, iCol) == double.MinValue)
                        iDoF--;

                if (iDoF > 0)
                    strSignificance = LookupChi(fChi, iDoF);
                else
                    iDoF = 0;
                
            }
            // With group 2-way interaction percentages
            else if (Interactions == 2)
            {
                // The scratch table has no missing row or column, so only the two total rows and
                // columns exist beyond the data. That is why the loops below stop at Rows - 2 and
                // Columns - 2.
                CbcCountsMathTable oCountsTable = new CbcCountsMathTable()
                {
                    IncludeMissingRow = false,
                    IncludeMissingColumn = false,
                    AttLevels = AttLevels
                };

                // This rebuilds this table's column as a level-by-level grid, so a two-way
                // independence test can be run on it.
                ComputeLogicalTable(oCountsTable, iCol);

                double fTotal = oCountsTable.GetTableProportionAverage();
                if (fTotal == double.MinValue)
                    return 0.0;

                for (int iRow = 0; iRow < oCountsTable.Rows - 2; iRow++)
                {
                    double fRow = oCountsTable.GetRowProportionAverage(iRow);
                    if (fRow != double.MinValue)
                    {
                        for (int iCol2 = 0; iCol2 < oCountsTable.Columns - 2; iCol2++)
                        {
                            double fCol = oCountsTable.GetColProportionAverage(iCol2);
                            if (fCol != double.MinValue)
                            {
                                bool bDataWarning = true;

                                double fReportedValue = oCountsTable.GetCellWeightedValue(iRow, iCol2);
                                // The expected count is the cell weight times the row average
                                // times the column average, divided by the overall average. For
                                // example, 40 × 0.3 × 0.5 / 0.4 = 15.
                                double fExpectedValue = oCountsTable.GetCellWeight(iRow, iCol2) * fRow * fCol / fTotal;
                                if (fExpectedValue > 1)
                                {
                                    if (fExpectedValue >= 5.0)
                                        bDataWarning = false;

                                    fChi += Math.Pow(fExpectedValue - fReportedValue, 2) / fExpectedValue;
                                }

                                if (!bWarning)
                                    bWarning = bDataWarning;
                            }
                        }
                    }
                }

                // Compute degree of freedom
                int nRowDoF = oCountsTable.Rows - 3;
                int nColDoF = oCountsTable.Columns - 3;

                for (int iRow = 0; iRow < oCountsTable.Rows - 2; iRow++)
                    if (oCountsTable.GetRowProportionAverage(iRow) == double.MinValue)
                        nRowDoF--;

                for (int iCol2 = 0; iCol2 < oCountsTable.Columns - 2; iCol2++)
                    if (oCountsTable.GetColProportionAverage(iCol2) == double.MinValue)
                        nColDoF--;

                // Both row and column degrees of freedom must be positive. Their product is the
                // degrees of freedom for the two-way test.
                if (nRowDoF > 0 && nColDoF > 0)
                {
                    iDoF = nRowDoF * nColDoF;
                    strSignificance = LookupChi(fChi, iDoF);
                }
                else
                    iDoF = 0;
            }

            return fChi;
        }

        /// <summary>
        /// Compute chi square based on the interactions and the total column.
        /// </summary>
        /// <param name="bWarning">Upon output, indicates the state of data warning flag.</param>
        /// <param name="iDoF">Upon output, the computed degree of freedom.</param>
        /// <param name="strSignificance">Upon output, outputs the position of significance.</param>
        /// <returns>Returns the chi square value.</returns>
        public double ComputeChiSquare(out bool bWarning, out int iDoF, out string strSignificance)
        {
            bWarning = false;
            double fChi = 0.0;
            iDoF = 0;
            strSignificance = "";

            // Between group 
            if (Interactions == 1)
            {
                double fTotal = GetTableProportion();
                // A table proportion of zero is also rejected here, because fTotal is a divisor in
                // the two-way branch.
                if (fTotal == double.MinValue || fTotal == 0.0)
                    return 0.0;

                // Like the degrees-of-freedom loop below, this stops at MissingRowIndex, so the
                // missing and total rows never add to the statistic.
                for (int iRow = 0; iRow < MissingRowIndex; iRow++)
                {
                    double fVal = GetRowProportion(iRow);
                    if (fVal != double.MinValue)
                    {
                        bool bDataWarning = true;

                        double fReportedValue = GetRowWeightedValueTotal(iRow);
                        // The expected count is the row weight times the proportion of the whole
                        // table.
                        double fExpectedValue = GetRowWeightTotal(iRow) * fTotal;
                        if (fExpectedValue > 1)
                        {
                            if (fExpectedValue >= 5.0)
                                bDataWarning = false;

                            fChi += Math.Pow(fExpectedValue - fReportedValue, 2) / fExpectedValue;
                        }

                        if (!bWarning)
                            bWarning = bDataWarning;
                    }
                }

                iDoF = Rows - 3;
                for (int iRow = 0; iRow < MissingRowIndex; iRow++)
                    if (GetRowProportion(iRow) == double.MinValue)
                        iDoF--;

                if (iDoF > 0)
                    strSignificance = LookupChi(fChi, iDoF);
                else
                    iDoF = 0;

            }
            // One-way 2-way interaction percentages
            else if (Interactions == 2)
            {
                // AttLevels is not copied into this scratch table, unlike the per-column overload.
                CbcCountsMathTable oCountsTable = new CbcCountsMathTable()
                {
                    IncludeMissingRow = false,
                    IncludeMissingColumn = false
                };

                // Passing TotalColumnIndex selects the total-column branch of ComputeLogicalTable.
                ComputeLogicalTable(oCountsTable, TotalColumnIndex);

                double fTotal = oCountsTable.GetTableProportionAverage();
                if (fTotal == double.MinValue || fTotal == 0.0)
                    return 0.0;

                for (int iRow = 0; iRow < oCountsTable.Rows - 2; iRow++)
                {
                    double fRow = oCountsTable.GetRowProportionAverage(iRow);
                    if (fRow != double.MinValue)
                    {
                        for (int iCol = 0; iCol < oCountsTable.Columns - 2; iCol++)
                        {
                            double fCol = oCountsTable.GetColProportionAverage(iCol);
                            if (fCol != double.MinValue)
                            {
                                bool bDataWarning = true;

                                double fReportedValue = oCountsTable.GetCellWeightedValue(iRow, iCol);
                                double fExpectedValue = oCountsTable.GetCellWeight(iRow, iCol) * fRow * fCol / fTotal;
                                if (fExpectedValue > 1)
                                {
                                    if (fExpectedValue >= 5.0)
                                        bDataWarning = false;

                                    fChi += Math.Pow(fExpectedValue - fReportedValue, 2) / fExpectedValue;
                                }

                                if (!bWarning)
                                    bWarning = bDataWarning;
                            }
                        }
                    }
                }

                int nRowDoF = oCountsTable.Rows - 3;
                int nColDoF = oCountsTable.Columns - 3;

                for (int iRow = 0; iRow < oCountsTable.Rows - 2; iRow++)
                    if (oCountsTable.GetRowProportionAverage(iRow) == double.MinValue)
                        nRowDoF--;

                for (int iCol = 0; iCol < oCountsTable.Columns - 2; iCol++)
                    if (oCountsTable.GetColProportionAverage(iCol) == double.MinValue)
                        nColDoF--;

                if (nRowDoF > 0 && nColDoF > 0)
                {
                    iDoF = nRowDoF * nColDoF;
                    strSignificance = LookupChi(fChi, iDoF);
                }
                else
                    iDoF = 0;
            }

            return fChi;
        }

        /// <summary>
        /// Compute chi square based on between cell significance (interactions always = 1).
        /// If this table is not MutExcl, this method will not succeed.
        /// </summary>
        /// <param name="bWarning">Upon output, indicates the state of data warning flag.</param>
        /// <param name="iDoF">Upon output, the computed degree of freedom.</param>
        /// <param name="strSignificance">Upon output, outputs the position of significance.</param>
        /// <returns>Returns the chi square value.</returns>
        public double ComputeBetweenGroupChiSquare(out bool bWarning, out int iDoF, out string strSignificance)
        {
            bWarning = false;
            double fChi = 0.0;
            iDoF = 0;
            strSignificance = "";

            double fTotal = GetTableProportion();
            if (fTotal == double.MinValue || fTotal == 0.0)
                return 0.0;

            // This test needs both rows and columns to be mutually exclusive. Otherwise
            // strSignificance carries an error message instead of a significance result.
            if (!m_bMutExclRows || !m_bMutExclCols)
            {
                strSignificance = "Chi-Square could not be computed because the banner is not mutually exclusive.";
                return 0.0;
            }

            for (int iRow = 0; iRow < MissingRowIndex; iRow++)
            {
                double fRowVal = GetRowProportion(iRow);
                if (fRowVal != double.MinValue)
                {
                    for (int iCol = 0; iCol < MissingColumnIndex; iCol++)
                    {
                        double fColVal = GetColProportion(iCol);
                        if (fColVal != double.MinValue)
                        {
                            bool bDataWarning = true;

                            // The weighted value is summed straight from the cell list, and a null
                            // cell counts as 0.
                            double fReportedValue = (m_aaoCells[iRow, iCol] != null) ? m_aaoCells[iRow, iCol].Sum(cd => cd.WeightedValue) : 0;
                            // The expected count is the cell weight times the row proportion times
                            // the column proportion, divided by the table proportion. fTotal is
                            // nonzero because of the check above.
                            double fExpectedValue = GetCellWeight(iRow, iCol) * fRowVal * fColVal / fTotal;
                            if (fExpectedValue > 1)
                            {
                                if (fExpectedValue >= 5.0)
                                    bDataWarning = false;

                                fChi += Math.Pow(fExpectedValue - fReportedValue, 2) / fExpectedValue;
                            }

                            if (!bWarning)
                                bWarning = bDataWarning;
                        }
                    }
                }
            }

            // Compute degree of freedom
            int nRowDoF = Rows - 3;
            int nColDoF = Columns - 3;

            for (int iRow = 0; iRow < Rows - 2; iRow++)
                if (GetRowProportion(iRow) == double.MinValue)
                    nRowDoF--;

            for (int iCol = 0; iCol < Columns - 2; iCol++)
                if (GetColProportion(iCol) == double.MinValue)
                    nColDoF--;

            if (nRowDoF > 0 && nColDoF > 0)
            {
                iDoF = nRowDoF * nColDoF;
                strSignificance = LookupChi(fChi, iDoF);
            }
            else
                iDoF = 0;

            return fChi;
        }

        /// <summary>
        /// Transform the current counts table into another representing the data at
        /// attribute level for a single column
        /// </summary>
        /// <param name="oCountsTable">The destination table.</param>
        /// <param name="iCol">The column from which to extract the information.  If the column
        /// index is not below this.MissingColumnIndex, the total column is used.</param>
        public void ComputeLogicalTable(CbcCountsMathTable oCountsTable, int iCol)
        {
            // A column index at or past MissingColumnIndex falls back to the total column.
            if (iCol < MissingColumnIndex)
            {
                // Setup the table
                oCountsTable.InitTable(AttLevels, (Rows - 2) / AttLevels);

                // Add information
                int iSrcRow = 0;
                // Source rows are read in order, filling the destination row by row. For example,
                // with AttLevels 3 and 6 data rows, source rows 0 to 5 become a 3×2 grid.
                for (int iDestRow = 0; iDestRow < oCountsTable.Rows - 2; iDestRow++)
                    for (int iDestCol = 0; iDestCol < oCountsTable.Columns - 2; iDestCol++)
                    {
                        if (m_aaoCells[iSrcRow, iCol] != null)
                            foreach (CbcCountsDataPoint oPoint in m_aaoCells[iSrcRow, iCol])
                            {
                                // Each data point is added as its own respondent, so the
                                // destination totals count each point once.
                                oCountsTable.BeginRespondent();
                                oCountsTable.AddCell(iDestRow, iDestCol, oPoint.Value, oPoint.Weight);
                                oCountsTable.EndRespondent(oPoint.Value, oPoint.Weight);
                            }

                        iSrcRow++;
                    }
            }
            else
            {
                // Setup the table
                oCountsTable.InitTable(AttLevels, (Rows - 2) / AttLevels);

                // Add information
                int iSrcRow = 0;
                for (int iDestRow = 0; iDestRow < oCountsTable.Rows - 2; iDestRow++)
                    for (int iDestCol = 0; iDestCol < oCountsTable.Columns - 2; iDestCol++)
                    {
                        if (m_aaoCells[iSrcRow, TotalColumnIndex] != null)
                            foreach (CbcCountsDataPoint oPoint in m_aaoCells[iSrcRow, TotalColumnIndex])
                            {
                                oCountsTable.BeginRespondent();
                                oCountsTable.AddCell(iDestRow, iDestCol, oPoint.Value, oPoint.Weight);
                                oCountsTable.EndRespondent(oPoint.Value, oPoint.Weight);
                            }

                        iSrcRow++;
                    }
            }
        }

        #endregion

    }
}
