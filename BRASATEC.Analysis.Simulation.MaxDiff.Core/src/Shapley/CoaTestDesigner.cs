using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley
{
    internal static class CoaTestDesigner
    {
        // -----------------------------------------------------------------
        // Test if a design is a COA: balanced item counts, equal row and
        // column sums and equal pairwise precedence
        // -----------------------------------------------------------------
        public static bool TestIsCoa(this int[,] design, out string error)
        {
            if (design == null)
            {
                throw new ArgumentNullException(nameof(design));
            }

            int rows = design.GetLength(0);
            int itemCount = design.GetLength(1);
            int ncols = itemCount;

            var itemCounts = new int[ncols];
            var rowSums = new int[rows];
            var colSums = new int[itemCount];

            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < itemCount; c++)
                {
                    int val = design[r, c];
                    // Values must be in 0..itemCount-1, or indexing itemCounts throws.
                    itemCounts[val]++;
                    rowSums[r] += val;
                    colSums[c] += val;
                }
            }

            // Each item appears the same total number of times
            if (itemCounts.Any(x => x != rows))
            {
                error = "Item counts are not all equal to the number of rows.";
                return false;
            }

            // All row sums are identical
            if (rowSums.Distinct().Count() != 1)
            {
                error = "Row sums are not all equal.";
                return false;
            }

            // All column sums are identical
            if (colSums.Distinct().Count() != 1)
            {
                error = "Column sums are not all equal.";
                return false;
            }

            // For every pair of items (i < j), count in how many rows item i
            // is placed before item j. This count must be rows/2 for every pair.

            // Pre-compute the position of each item in every row
            var rank = new int[rows, ncols];
            for (int row = 0; row < rows; row++)
            {
                var seen = new bool[ncols];
                for (int col = 0; col < ncols; col++)
                {
                    int val = design[row, col];
                    // rank[row, item] is the column where the item sits. Each item must
                    // appear once per row.
                    if (seen[val])
                    {
                        error = "An item does not appear exactly once in every row.";
                        return false;
                    }

                    seen[val] = true;
                    rank[row, val] = col;
                }
            }

            // Integer division means an odd row count can never pass unless the pair counts happen
            // to equal the floored half.
            int expected = rows / 2;

            // Check all ordered pairs
            for (int i = 0; i < ncols - 1; i++)
            {
                for (int j = i + 1; j < ncols; j++)
                {
                    int cnt = 0;
                    for (int row = 0; row < rows; row++)
                    {
                        if (rank[row, i] < rank[row, j])
                            cnt++;
                    }

                    if (cnt != expected)
                    {
                        error = "Pairwise precedence is not equal for all pairs.";
                        return false;
                    }
                }
            }

            error = null;
            return true;
        }
        public static bool TestIsOa(this int[,] design, out string error)
        {
            if (design == null)
            {
                throw new ArgumentNullException(nameof(design));
            }

            int rows = design.GetLength(0);
            int cols = design.GetLength(1);
            int ncols = cols; // = itemCount

            if (ncols > 1)
            {
                // ----- 1. equi-distributed (balanced)
                if (rows % ncols == 0)
                {
                    for (int col = 0; col < cols; col++)
                    {
                        // Count how many times each value appears in this column
                        var counts = new Dictionary<int, int>();
                        for (int row = 0; row < rows; row++)
                        {
                            int val = design[row, col];
                            if (!counts.ContainsKey(val))
                            {
                                counts[val] = 0;
                            }

                            counts[val] += 1;
                        }

                        // Every level must appear in the column, and each the same number of times.
                        int expected = counts.Values.First();
                        if (counts.Count != ncols || counts.Values.Any(c => c != expected))
                        {
                            error = $"Column {col} is not equi-distributed (balanced).";
                            return false;
                        }
                    }
                }

                // ----- 2. near-orthogonal
                for (int col1 = 0; col1 < cols; col1++)
                {
                    var c1 = design.GetColumn(col1).Select(x => (double)x);

                    for (int col2 = col1 + 1; col2 < cols; col2++)
                    {
                        var c2 = design.GetColumn(col2).Select(x => (double)x);
                        double corr = MathNet.Numerics.Statistics.Correlation.Pearson(c1, c2);
                        // Pearson returns NaN for a constant column; such columns fail this test.
                        if (double.IsNaN(corr) || Math.Abs(corr) > 0.1)
                        {
                            error = $"Columns {col1} and {col2} are correlated (corr={corr}).";
                            return false;
                        }
                    }
                }
            }

            error = null;
            return true;
        }
    }
}
