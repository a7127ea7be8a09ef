using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    /// <summary>
    /// Builds and caches orthogonal codings of attribute levels, keyed by level count, for
    /// single-profile and paired designs.
    /// </summary>
    internal class OrthogonalCoding
    {
        private readonly Dictionary<int, double[,]> _singleCodings;
        private readonly Dictionary<int, double[,]> _pairwiseCodings;

        public OrthogonalCoding()
        {
            this._singleCodings = new Dictionary<int, double[,]>();
            this._pairwiseCodings = new Dictionary<int, double[,]>();
        }

        public double[,] GetSingleCoding(int levelCount)
        {
            if (!this._singleCodings.ContainsKey(levelCount))
            {
                // One row per level and one column fewer than levels, since the first column of
                // the orthonormalised matrix is dropped below.
                double[,] value = new double[levelCount, levelCount - 1];
                // Two levels need no orthogonalisation: the codes are simply +1 and -1.
                if (levelCount == 2)
                {
                    value[0, 0] = 1.0;
                    value[1, 0] = -1.0;
                }
                else
                {
                    // Column 0 is all ones; column c is one-hot at level c-1, and the last level
                    // is -1 in every column. For 3 levels the rows are (1,1,0), (1,0,1),
                    // (1,-1,-1).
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
                    // Despite the name, this is a Gram-Schmidt pass over the columns, so every
                    // coded column ends up orthogonal to the constant column.
                    OrthogonalCoding.Cholesky(levelCount, levelCount, ref matrix);
                    for (int d = 0; d < levelCount; d++)
                    {
                        for (int e = 1; e < levelCount; e++)
                        {
                            value[d, e - 1] = matrix[d, e];
                        }
                    }
                }
                this._singleCodings[levelCount] = value;
            }
            return this._singleCodings[levelCount];
        }

        public double[,] GetPairwiseCoding(int levelCount)
        {
            if (!this._pairwiseCodings.ContainsKey(levelCount))
            {
                if (levelCount == 2)
                {
                    double[,] value = new double[2, 1];
                    value[0, 0] = 1.0;
                    value[1, 0] = -1.0;
                    this._pairwiseCodings[levelCount] = value;
                }
                else
                {
                    // One row per unordered pair of levels; 4 levels give 4*3/2 = 6 rows.
                    int num = levelCount * (levelCount - 1) / 2;
                    double[,] value2 = new double[num, levelCount - 1];
                    double[,] matrix = new double[num, levelCount];
                    int num2 = 0;
                    for (int a = 0; a < levelCount - 1; a++)
                    {
                        for (int b = a + 1; b < levelCount; b++)
                        {
                            // Each row codes a pair as +1 for the lower level and -1 for the
                            // higher one.
                            matrix[num2, a] = 1.0;
                            matrix[num2, b] = -1.0;
                            num2++;
                        }
                    }
                    OrthogonalCoding.Cholesky(num, levelCount, ref matrix);
                    for (int c = 0; c < num; c++)
                    {
                        for (int d = 0; d < levelCount - 1; d++)
                        {
                            value2[c, d] = matrix[c, d];
                        }
                    }
                    this._pairwiseCodings[levelCount] = value2;
                }
            }
            return this._pairwiseCodings[levelCount];
        }

        /// <summary>
        /// Orthonormalises the columns in order in place, then scales every entry by sqrt(rows), so
        /// each column's sum of squares equals rows. A column that becomes all zeros divides by
        /// zero and yields NaN.
        /// </summary>
        private static void Cholesky(int rows, int columns, ref double[,] matrix)
        {
            double[] array = new double[columns];
            for (int a = 0; a < columns; a++)
            {
                // Clears the projections left over from the previous column.
                array.InitializeZero();
                for (int b = 0; b < a; b++)
                {
                    for (int c = 0; c < rows; c++)
                    {
                        array[b] += matrix[c, b] * matrix[c, a];
                    }
                }
                for (int d = 0; d < rows; d++)
                {
                    for (int e = 0; e < a; e++)
                    {
                        matrix[d, a] -= array[e] * matrix[d, e];
                    }
                }
                double num = 0.0;
                for (int f = 0; f < rows; f++)
                {
                    num += matrix[f, a] * matrix[f, a];
                }
                num = Math.Sqrt(num);
                for (int g = 0; g < rows; g++)
                {
                    matrix[g, a] /= num;
                }
            }
            // With 4 rows every entry is multiplied by 2.
            double num2 = Math.Sqrt((double)rows);
            for (int h = 0; h < rows; h++)
            {
                for (int i = 0; i < columns; i++)
                {
                    matrix[h, i] *= num2;
                }
            }
        }
    }
}
