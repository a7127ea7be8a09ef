/*
 * Provides products, Kronecker products, transposes, determinant, inverse and Cholesky factor on
 * jagged and rectangular matrices. None of the routines writes to its arguments; each builds new
 * arrays, and Determinant and Inverse eliminate on a clone. The jagged Determinant and Inverse
 * convert to rectangular form with ToRectangular and run the rectangular routine; Inverse then
 * converts back with ToJagged. Both rectangular routines pick pivots with FindPivot (the largest
 * absolute value in the column) and exchange rows with SwapRows.
 */
using System;

namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// Dense matrix and vector operations on jagged (double[][]) and rectangular (double[,])
    /// matrices. A vector on the left of a product is a row vector, on the right a column vector.
    /// </summary>
    public static class LinearAlgebra
    {
        #region Products

        /// <summary>
        /// Inner product of two vectors of the same length.
        /// </summary>
        public static double Dot(this double[] a, double[] b)
        {
            if (a.Length != b.Length)
            {
                throw new ArgumentException("The vectors must have the same length.");
            }

            double sum = 0.0;
            // An empty pair of vectors gives 0.
            for (int i = 0; i < a.Length; i++)
            {
                sum += a[i] * b[i];
            }
            return sum;
        }

        /// <summary>
        /// Matrix product a·b.
        /// </summary>
        public static double[][] Multiply(this double[][] a, double[][] b)
        {
            int rows = a.Length;
            int inner = b.Length;
            // The column count comes from b's first row, and the other rows of b are taken to be
            // as long. An empty b gives result rows of length zero.
            int columns = inner == 0 ? 0 : b[0].Length;
            var result = new double[rows][];
            for (int i = 0; i < rows; i++)
            {
                // For example, a 2×3 times a 3×4 gives a 2×4. A row of a with 2 entries against 3
                // rows of b throws.
                if (a[i].Length != inner)
                {
                    throw new ArgumentException("The matrix dimensions do not agree.");
                }

                result[i] = new double[columns];
                // The i-k-j loop order walks each row of b contiguously and adds aik times that
                // row into result row i.
                for (int k = 0; k < inner; k++)
                {
                    double aik = a[i][k];
                    // A zero entry adds nothing to the result row, which starts at zero, so
                    // skipping it only saves work on sparse rows.
                    if (aik == 0.0)
                    {
                        continue;
                    }

                    double[] bk = b[k];
                    for (int j = 0; j < columns; j++)
                    {
                        result[i][j] += aik * bk[j];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matrix times column vector a·v.
        /// </summary>
        public static double[] Multiply(this double[][] a, double[] v)
        {
            var result = new double[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                // Each row goes through Dot, so any row whose length differs from v throws
                // ArgumentException.
                result[i] = Dot(a[i], v);
            }
            return result;
        }

        /// <summary>
        /// Row vector times matrix v·a.
        /// </summary>
        public static double[] Multiply(this double[] v, double[][] a)
        {
            if (v.Length != a.Length)
            {
                throw new ArgumentException("The matrix dimensions do not agree.");
            }

            int columns = a.Length == 0 ? 0 : a[0].Length;
            var result = new double[columns];
            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    // Adds v[i] times row i of a. For example, v = (1, 2) with rows (1, 0) and (0,
                    // 1) gives (1, 2).
                    result[j] += v[i] * a[i][j];
                }
            }
            return result;
        }

        /// <summary>
        /// Matrix product a·b.
        /// </summary>
        public static double[,] Multiply(this double[,] a, double[,] b)
        {
            int rows = a.GetLength(0);
            int inner = a.GetLength(1);
            if (b.GetLength(0) != inner)
            {
                throw new ArgumentException("The matrix dimensions do not agree.");
            }

            int columns = b.GetLength(1);
            var result = new double[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int k = 0; k < inner; k++)
                {
                    double aik = a[i, k];
                    // Same zero-entry skip as the jagged product; the result is unchanged.
                    if (aik == 0.0)
                    {
                        continue;
                    }

                    for (int j = 0; j < columns; j++)
                    {
                        result[i, j] += aik * b[k, j];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matrix times column vector a·v.
        /// </summary>
        public static double[] Multiply(this double[,] a, double[] v)
        {
            int rows = a.GetLength(0);
            int columns = a.GetLength(1);
            if (v.Length != columns)
            {
                throw new ArgumentException("The matrix dimensions do not agree.");
            }

            var result = new double[rows];
            for (int i = 0; i < rows; i++)
            {
                double sum = 0.0;
                for (int j = 0; j < columns; j++)
                {
                    sum += a[i, j] * v[j];
                }
                result[i] = sum;
            }
            return result;
        }

        /// <summary>
        /// Kronecker product of two vectors: a[i]·b[j] at index i·|b| + j.
        /// </summary>
        public static double[] Kronecker(this double[] a, double[] b)
        {
            var result = new double[a.Length * b.Length];
            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                {
                    // For example, a = (1, 2) and b = (3, 4, 5) give (3, 4, 5, 6, 8, 10).
                    result[i * b.Length + j] = a[i] * b[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Kronecker product of two matrices: block (i, j) is a[i][j]·b.
        /// </summary>
        public static double[][] Kronecker(this double[][] a, double[][] b)
        {
            int aRows = a.Length;
            int aColumns = aRows == 0 ? 0 : a[0].Length;
            int bRows = b.Length;
            int bColumns = bRows == 0 ? 0 : b[0].Length;
            // The result has aRows·bRows rows of aColumns·bColumns entries. Row i·bRows + k holds
            // row k of b scaled by each entry of row i of a, block by block; for example, two 2×2
            // inputs give a 4×4.
            var result = new double[aRows * bRows][];
            for (int i = 0; i < aRows; i++)
            {
                for (int k = 0; k < bRows; k++)
                {
                    var row = new double[aColumns * bColumns];
                    for (int j = 0; j < aColumns; j++)
                    {
                        for (int l = 0; l < bColumns; l++)
                        {
                            row[j * bColumns + l] = a[i][j] * b[k][l];
                        }
                    }
                    result[i * bRows + k] = row;
                }
            }
            return result;
        }

        #endregion

        #region Transpose

        public static double[][] Transpose(double[][] a)
        {
            int rows = a.Length;
            // The column count comes from the first row. An empty matrix transposes to an empty
            // one.
            int columns = rows == 0 ? 0 : a[0].Length;
            var result = new double[columns][];
            for (int j = 0; j < columns; j++)
            {
                result[j] = new double[rows];
                for (int i = 0; i < rows; i++)
                {
                    result[j][i] = a[i][j];
                }
            }
            return result;
        }

        /// <summary>
        /// A vector as a column: one row per element.
        /// </summary>
        public static double[][] Transpose(double[] v)
        {
            // The result is an n×1 column.
            var result = new double[v.Length][];
            for (int i = 0; i < v.Length; i++)
            {
                result[i] = new[] { v[i] };
            }
            return result;
        }

        public static double[,] Transpose(double[,] a)
        {
            int rows = a.GetLength(0);
            int columns = a.GetLength(1);
            var result = new double[columns, rows];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    result[j, i] = a[i, j];
                }
            }
            return result;
        }

        #endregion

        #region Determinant, inverse and Cholesky

        /// <summary>
        /// Determinant of a square matrix by LU decomposition with partial pivoting.
        /// </summary>
        public static double Determinant(this double[][] a)
        {
            // ToRectangular takes its width from the first row, and a non-square result is
            // rejected by CheckSquare.
            return Determinant(ToRectangular(a));
        }

        /// <summary>
        /// Determinant of a square matrix by LU decomposition with partial pivoting.
        /// </summary>
        public static double Determinant(this double[,] a)
        {
            int n = CheckSquare(a);
            // Eliminating on a clone leaves a unchanged.
            var lu = (double[,])a.Clone();
            double determinant = 1.0;
            for (int k = 0; k < n; k++)
            {
                int pivot = FindPivot(lu, k, n);
                // The pivot is the largest absolute value at or below row k. If even that is
                // exactly zero, the column below is all zero, the matrix is singular, and the
                // determinant is 0.
                if (lu[pivot, k] == 0.0)
                {
                    return 0.0;
                }

                if (pivot != k)
                {
                    SwapRows(lu, pivot, k, n);
                    // Each row exchange flips the determinant's sign.
                    determinant = -determinant;
                }

                // The determinant is the product of U's diagonal, with the signs of the swaps. For
                // example, [[0,2],[3,1]]: at k=0 the pivot is row 1, so the swap gives -1, times 3
                // gives -3; the factor for the other row is 0/3, so lu[1,1] stays 2, giving -6 =
                // 0·1 - 2·3.
                determinant *= lu[k, k];
                for (int i = k + 1; i < n; i++)
                {
                    // Only columns to the right of k are updated. Column k below the diagonal is
                    // never read again, so it is left as it is.
                    double factor = lu[i, k] / lu[k, k];
                    for (int j = k + 1; j < n; j++)
                    {
                        lu[i, j] -= factor * lu[k, j];
                    }
                }
            }
            return determinant;
        }

        /// <summary>
        /// Inverse of a square matrix by Gauss-Jordan elimination with partial pivoting.
        /// </summary>
        /// <exception cref="CannotInvertMatrixException">The matrix is singular.</exception>
        /// <exception cref="IllConditionedMatrixException">The matrix is nearly singular.</exception>
        public static double[][] Inverse(this double[][] a)
        {
            return ToJagged(Inverse(ToRectangular(a)));
        }

        /// <summary>
        /// Inverse of a square matrix by Gauss-Jordan elimination with partial pivoting.
        /// </summary>
        /// <exception cref="CannotInvertMatrixException">The matrix is singular.</exception>
        /// <exception cref="IllConditionedMatrixException">The matrix is nearly singular.</exception>
        public static double[,] Inverse(this double[,] a)
        {
            int n = CheckSquare(a);
            // The largest absolute entry sets the scale of the relative tolerance used below.
            double scale = 0.0;
            foreach (var value in a)
            {
                scale = Math.Max(scale, Math.Abs(value));
            }

            var work = (double[,])a.Clone();
            var inverse = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                inverse[i, i] = 1.0;
            }

            for (int k = 0; k < n; k++)
            {
                int pivot = FindPivot(work, k, n);
                if (work[pivot, k] == 0.0)
                {
                    throw new CannotInvertMatrixException();
                }
                // The pivot is compared with the original matrix's largest entry. For example,
                // with a largest entry of 1000, a pivot under 1e-11 throws.
                if (Math.Abs(work[pivot, k]) < IllConditionedTolerance * scale)
                {
                    throw new IllConditionedMatrixException();
                }

                // The same swap on inverse keeps the augmented pair [work | inverse] one
                // consistent system.
                if (pivot != k)
                {
                    SwapRows(work, pivot, k, n);
                    SwapRows(inverse, pivot, k, n);
                }

                // Read before the loop, because work[k, k] becomes 1 partway through it.
                double diagonal = work[k, k];
                for (int j = 0; j < n; j++)
                {
                    work[k, j] /= diagonal;
                    inverse[k, j] /= diagonal;
                }

                // Gauss-Jordan clears column k in rows above the pivot as well as below. After the
                // last k, work is the identity and inverse holds a⁻¹.
                for (int i = 0; i < n; i++)
                {
                    if (i == k)
                    {
                        continue;
                    }

                    // Read before the row update, since the update sets work[i, k] to zero.
                    double factor = work[i, k];
                    if (factor == 0.0)
                    {
                        continue;
                    }

                    for (int j = 0; j < n; j++)
                    {
                        work[i, j] -= factor * work[k, j];
                        inverse[i, j] -= factor * inverse[k, j];
                    }
                }
            }
            return inverse;
        }

        /// <summary>
        /// Lower-triangular Cholesky factor L of a symmetric positive definite matrix, a = L·Lᵀ.
        /// </summary>
        /// <exception cref="InvalidOperationException">The matrix is not positive definite.</exception>
        public static double[][] Cholesky(this double[][] a)
        {
            // Only entries with j ≤ i are read, so the upper triangle is taken to mirror the
            // lower.
            int n = a.Length;
            var l = new double[n][];
            for (int i = 0; i < n; i++)
            {
                l[i] = new double[n];
                for (int j = 0; j <= i; j++)
                {
                    double sum = a[i][j];
                    for (int k = 0; k < j; k++)
                    {
                        sum -= l[i][k] * l[j][k];
                    }

                    if (i == j)
                    {
                        // A diagonal that is zero or negative means the matrix is not positive
                        // definite. Throwing here also avoids a square root of a negative number
                        // and a later division by zero.
                        if (sum <= 0.0)
                        {
                            throw new InvalidOperationException("The matrix is not positive definite.");
                        }
                        // For example, [[4,2],[2,3]] gives l00 = 2, l10 = 2/2 = 1, and l11 = √(3 -
                        // 1) = √2.
                        l[i][i] = Math.Sqrt(sum);
                    }
                    else
                    {
                        // l[j][j] was set on an earlier pass, and it is positive.
                        l[i][j] = sum / l[j][j];
                    }
                }
            }
            return l;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A pivot smaller than this share of the largest entry counts as zero in floating point.
        /// </summary>
        private const double IllConditionedTolerance = 1e-14;

        private static int CheckSquare(double[,] a)
        {
            int n = a.GetLength(0);
            if (a.GetLength(1) != n)
            {
                throw new ArgumentException("The matrix must be square.");
            }
            return n;
        }

        /// <summary>
        /// Returns the row at or below k with the largest |a[i, k]|. On a tie the earlier row is
        /// kept, so no swap happens when the diagonal entry already ties for largest.
        /// </summary>
        private static int FindPivot(double[,] a, int k, int n)
        {
            int pivot = k;
            double largest = Math.Abs(a[k, k]);
            for (int i = k + 1; i < n; i++)
            {
                if (Math.Abs(a[i, k]) > largest)
                {
                    largest = Math.Abs(a[i, k]);
                    pivot = i;
                }
            }
            return pivot;
        }

        /// <summary>
        /// Exchanges the first columns entries of rows r1 and r2 in place.
        /// </summary>
        private static void SwapRows(double[,] a, int r1, int r2, int columns)
        {
            for (int j = 0; j < columns; j++)
            {
                double t = a[r1, j];
                a[r1, j] = a[r2, j];
                a[r2, j] = t;
            }
        }

        /// <summary>
        /// The width is taken from the first row, so every row must be at least that long.
        /// </summary>
        private static double[,] ToRectangular(double[][] a)
        {
            int rows = a.Length;
            int columns = rows == 0 ? 0 : a[0].Length;
            var result = new double[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    result[i, j] = a[i][j];
                }
            }
            return result;
        }

        private static double[][] ToJagged(double[,] a)
        {
            int rows = a.GetLength(0);
            int columns = a.GetLength(1);
            var result = new double[rows][];
            for (int i = 0; i < rows; i++)
            {
                result[i] = new double[columns];
                for (int j = 0; j < columns; j++)
                {
                    result[i][j] = a[i, j];
                }
            }
            return result;
        }

        #endregion
    }
}
