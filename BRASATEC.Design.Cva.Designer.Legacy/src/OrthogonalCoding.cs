/*
 * Builds and caches coding tables with levelCount - 1 columns: a single coding with one row per
 * level, and a pairwise coding with one row per unordered level pair. Each starts from a 0/±1
 * matrix whose columns Cholesky orthonormalizes and rescales in place, and only levelCount - 1 of
 * those columns are kept. Tables are cached per level count, so repeated calls return the same
 * array instance and a caller's edits show up in later calls.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    internal class OrthogonalCoding
    {
        private readonly Dictionary<int, double[,]> _singleCodings;
        private readonly Dictionary<int, double[,]> _pairwiseCodings;

        public OrthogonalCoding()
        {
            this._singleCodings = new Dictionary<int, double[,]>();
            this._pairwiseCodings = new Dictionary<int, double[,]>();
        }

        /// <summary>
        /// For three levels the rows [1, 1, 0], [1, 0, 1] and [1, -1, -1] become about [1.225,
        /// -0.707], [0, 1.414] and [-1.225, -0.707].
        /// </summary>
        public double[,] GetSingleCoding(int levelCount)
        {
            if (!this._singleCodings.ContainsKey(levelCount))
            {
                double[,] coding = new double[levelCount, levelCount - 1];
                if (levelCount == 2)
                {
                    coding[0, 0] = 1.0;
                    coding[1, 0] = -1.0;
                }
                else
                {
                    // Column 0 is an intercept of ones; each level a below the last gets 1 in
                    // column a + 1, and the last level gets -1 in every other column.
                    double[,] matrix = new double[levelCount, levelCount];
                    for (int a = 0; a < levelCount; a++)
                    {
                        matrix[a, 0] = 1.0;
                        if (a == levelCount - 1)
                        {
                            for (int b = 1; b < levelCount; b++)
                            {
                                matrix[a, b] = -1.0;
                            }
                        }
                        else
                        {
                            for (int c = 1; c < levelCount; c++)
                            {
                                if (a == c - 1)
                                {
                                    matrix[a, c] = 1.0;
                                }
                            }
                        }
                    }
                    OrthogonalCoding.Cholesky(levelCount, levelCount, ref matrix);
                    // Orthogonalizing against the intercept makes each kept column sum to zero;
                    // column 0 is then dropped.
                    for (int d = 0; d < levelCount; d++)
                    {
                        for (int e = 1; e < levelCount; e++)
                        {
                            coding[d, e - 1] = matrix[d, e];
                        }
                    }
                }
                this._singleCodings[levelCount] = coding;
            }
            return this._singleCodings[levelCount];
        }

        public double[,] GetPairwiseCoding(int levelCount)
        {
            if (!this._pairwiseCodings.ContainsKey(levelCount))
            {
                // Two levels yield the same two-row table as the single coding rather than a
                // one-row pair table.
                if (levelCount == 2)
                {
                    double[,] coding = new double[2, 1];
                    coding[0, 0] = 1.0;
                    coding[1, 0] = -1.0;
                    this._pairwiseCodings[levelCount] = coding;
                }
                else
                {
                    // Rows follow the pairs (0,1), (0,2), ..., (1,2), ...; for three levels they
                    // become about [1.225, -0.707], [1.225, 0.707] and [0, 1.414].
                    int pairCount = levelCount * (levelCount - 1) / 2;
                    double[,] coding = new double[pairCount, levelCount - 1];
                    double[,] matrix = new double[pairCount, levelCount];
                    int row = 0;
                    for (int a = 0; a < levelCount - 1; a++)
                    {
                        for (int b = a + 1; b < levelCount; b++)
                        {
                            matrix[row, a] = 1.0;
                            matrix[row, b] = -1.0;
                            row++;
                        }
                    }
                    // Every row sums to zero, so the last column is minus the sum of the others
                    // and adds no new direction; only the first levelCount - 1 columns are copied.
                    OrthogonalCoding.Cholesky(pairCount, levelCount, ref matrix);
                    for (int c = 0; c < pairCount; c++)
                    {
                        for (int d = 0; d < levelCount - 1; d++)
                        {
                            coding[c, d] = matrix[c, d];
                        }
                    }
                    this._pairwiseCodings[levelCount] = coding;
                }
            }
            return this._pairwiseCodings[levelCount];
        }

        /// <summary>
        /// Runs classical Gram-Schmidt on the columns from left to right: column a loses its
        /// projections onto the already normalized columns 0..a-1, all computed before any
        /// subtraction, and is then divided by its remaining length.
        /// </summary>
        private static void Cholesky(int rows, int columns, ref double[,] matrix)
        {
            double[] projections = new double[columns];
            for (int a = 0; a < columns; a++)
            {
                projections.InitializeZero();
                for (int b = 0; b < a; b++)
                {
                    for (int c = 0; c < rows; c++)
                    {
                        projections[b] += matrix[c, b] * matrix[c, a];
                    }
                }
                for (int d = 0; d < rows; d++)
                {
                    for (int e = 0; e < a; e++)
                    {
                        matrix[d, a] -= projections[e] * matrix[d, e];
                    }
                }
                double norm = 0.0;
                for (int f = 0; f < rows; f++)
                {
                    norm += matrix[f, a] * matrix[f, a];
                }
                norm = Math.Sqrt(norm);
                for (int g = 0; g < rows; g++)
                {
                    matrix[g, a] /= norm;
                }
            }
            // Multiplying unit columns by sqrt(rows) makes each column's squares sum to rows, so
            // an all-ones column stays all ones.
            double scale = Math.Sqrt(rows);
            for (int h = 0; h < rows; h++)
            {
                for (int i = 0; i < columns; i++)
                {
                    matrix[h, i] *= scale;
                }
            }
        }
    }
}
