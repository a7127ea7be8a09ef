using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Matrix extensions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class MatrixExtensions
    {
        #region Matrix Allocation and Passthru Extensions

        /// <summary>
        /// Allocates a square jagged matrix with the specified dimension size.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="size">The size of each dimension in the square matrix.</param>
        /// <returns>A new matrix of zeroed (or initial classes) objects.</returns>
        public static T[][] AllocateMatrix<T>(int size)
        {
            // Only the outer array is sized here; each row is filled in below so that every row
            // has its own storage. A size of 0 gives an empty matrix, and a negative size throws.
            T[][] mtrx = new T[size][];
            for (int i = 0; i < size; i++)
            {
                // Each row gets a fresh array, so writing into one row never changes another.
                mtrx[i] = new T[size];
            }
            return mtrx;
        }

        /// <summary>
        /// Allocates a jagged matrix with the specified number of rows and columns.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="rows">The number of rows in the matrix.</param>
        /// <param name="columns">The number of columns in the matrix.</param>
        /// <returns>A new matrix of zeroed (or initial classes) objects.</returns>
        public static T[][] AllocateMatrix<T>(int rows, int columns)
        {
            // Rows and columns are set apart, so the result can be rectangular. A rows value of 0
            // gives an empty outer array, and then the columns value is never used.
            T[][] mtrx = new T[rows][];
            for (int i = 0; i < rows; i++)
            {
                // Every row gets the same column count, which keeps the matrix rectangular.
                // ColumnCount depends on that, because it reads only row 0.
                mtrx[i] = new T[columns];
            }
            return mtrx;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the row count of a 2D matrix.
        /// </summary>
        /// <typeparam name="T">The matrix type.</typeparam>
        /// <param name="t">The matrix.</param>
        /// <returns>The number of dimensions.</returns>
        public static int RowCount<T>(this T[,] t)
        {
            return t.GetLength(0);
        }

        /// <summary>
        /// Gets the row count of a jagged matrix.
        /// </summary>
        /// <typeparam name="T">The matrix type.</typeparam>
        /// <param name="t">The matrix.</param>
        /// <returns>The number of dimensions.</returns>
        public static int RowCount<T>(this T[][] t)
        {
            return t.Length;
        }

        /// <summary>
        /// Gets the column count of a 2D matrix.
        /// </summary>
        /// <typeparam name="T">The matrix type.</typeparam>
        /// <param name="t">The matrix.</param>
        /// <returns>The number of dimensions.</returns>
        public static int ColumnCount<T>(this T[,] t)
        {
            return t.GetLength(1);
        }

        /// <summary>
        /// Gets the column count of a jagged matrix.
        /// </summary>
        /// <typeparam name="T">The matrix type.</typeparam>
        /// <param name="t">The matrix.</param>
        /// <returns>The number of dimensions.</returns>
        public static int ColumnCount<T>(this T[][] t)
        {
            // An empty jagged matrix has no row 0 to measure, so it reports zero columns instead
            // of throwing.
            if (t.Length == 0) return 0;
            // Only the first row is measured. This is the real column count only while every row
            // has the same length, as AllocateMatrix makes them.
            return t[0].Length;
        }

        #endregion

        #region Matrix Initialization Extensions

        /// <summary>
        /// Initializes a jagged matrix to zeros with the system default.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        public static void InitializeZero<T>(this T[] a)
        {
            // Array.Clear sets each element to default(T), which is zero for numbers and null for
            // reference types.
            Array.Clear(a, 0, a.Length);
        }

        /// <summary>
        /// Initializes the matrix to zeros with the system default.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        public static void InitializeZero<T>(this T[,] a)
        {
            // For a multidimensional array, Length counts every element, so one call clears all
            // rows and columns.
            Array.Clear(a, 0, a.Length);
        }

        /// <summary>
        /// Initializes a jagged matrix to zeros with the system default.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        public static void InitializeZero<T>(this T[][] a)
        {
            // A jagged matrix has no single block of memory, so each row must be cleared on its
            // own. Rows may differ in length here.
            for (int i = 0; i < RowCount(a); i++)
                Array.Clear(a[i], 0, a[i].Length);
        }

        /// <summary>
        /// Initializes a jagged matrix to a specific value.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        /// <param name="val">The value to initialize the matrix to.</param>
        public static void Initialize<T>(this T[] a, T val)
        {
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = val;
            }
        }

        /// <summary>
        /// Initializes the matrix to a specific value.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        /// <param name="val">The value to initialize the matrix to.</param>
        public static void Initialize<T>(this T[,] a, T val)
        {
            for (int i = 0; i < RowCount<T>(a); i++)
            {
                // The bound is read from GetLength(1) on every pass. It is the same for every row
                // of a 2D array.
                for (int j = 0; j < ColumnCount<T>(a); j++)
                {
                    a[i, j] = val;
                }
            }
        }

        /// <summary>
        /// Initializes the matrix to a specific value.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        /// <param name="val">The value to initialize the matrix to.</param>
        public static void Initialize<T>(this T[][] a, T val)
        {
            for (int i = 0; i < RowCount<T>(a); i++)
            {
                // Every row is filled up to the length of row 0. A row shorter than row 0 throws,
                // and a row longer than row 0 keeps its extra cells.
                for (int j = 0; j < ColumnCount<T>(a); j++)
                {
                    a[i][j] = val;
                }
            }
        }

        /// <summary>
        /// Initializes the matrix as the identity matrix.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The jagged matrix to initialize.</param>
        /// <param name="val">The value to initialize the diagonal to (e.g. 1f or 1d).</param>
        public static void InitializeIdentity<T>(this T[][] a, T val)
        {
            for (int i = 0; i < RowCount<T>(a); i++)
            {
                // Each row is cleared before its diagonal cell is set, so values left over from
                // earlier use do not remain.
                Array.Clear(a[i], 0, a[i].Length);
                // This writes a[i][i] for every row, so it needs each row to have at least as many
                // cells as there are rows. A wide matrix leaves its extra columns zero, and a tall
                // matrix throws.
                a[i][i] = val;
            }
        }

        /// <summary>
        /// Initializes the matrix as the identity matrix.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="a">The matrix to initialize.</param>
        /// <param name="val">The value to initialize the diagonal to (e.g. 1f or 1d).</param>
        public static void InitializeIdentity<T>(this T[,] a, T val)
        {
            // The whole array is cleared first, so every cell off the diagonal is default(T).
            Array.Clear(a, 0, a.Length);
            for (int i = 0; i < RowCount<T>(a); i++)
            {
                // This writes a[i, i] up to the row count, so a matrix with more rows than columns
                // throws.
                a[i, i] = val;
            }
        }

        #endregion

        #region Matrix Copy Extensions

        /// <summary>
        /// Copies an array.
        /// </summary>
        /// <param name="array">The source array.</param>
        /// <typeparam name="T">The type of the array.</typeparam>
        /// <returns>The copied matrix.</returns>
        public static T[] Copy<T>(this T[] array)
        {
            // Clone copies only the outer array. Elements that are references still point to the
            // same objects.
            return (T[])array.Clone();
        }

        /// <summary>
        /// Copies a jagged matrix.
        /// </summary>
        /// <param name="matrix">The source array.</param>
        /// <typeparam name="T">The type of the jagged matrix.</typeparam>
        /// <returns>The copied matrix.</returns>
        public static T[][] Copy<T>(this T[][] matrix)
        {
            // Each row is given a new array, so changing the copy never changes the source rows.
            // Rows keep their own lengths, so ragged input is allowed.
            T[][] copy = new T[matrix.RowCount()][];
            for (int i = 0; i < copy.RowCount(); i++)
            {
                // Count() here is the LINQ extension on the row. It returns the row length.
                copy[i] = new T[matrix[i].Count()];
                for (int j = 0; j < copy[i].Count(); j++)
                {
                    copy[i][j] = matrix[i][j];
                }
            }
            return copy;
        }
        /// <summary>
        /// Copies a 2D matrix.
        /// </summary>
        /// <typeparam name="T">The type of the matrix.</typeparam>
        /// <param name="matrix">The source array.</param>
        /// <returns>The copied matrix.</returns>
        public static T[,] Copy<T>(this T[,] matrix)
        {
            // The copy is built element by element with the same dimensions, so the result does
            // not share storage with the source.
            T[,] copy = new T[matrix.RowCount(), matrix.ColumnCount()];
            for (int i = 0; i < copy.RowCount(); i++)
            {
                for (int j = 0; j < copy.ColumnCount(); j++)
                {
                    copy[i, j] = matrix[i, j];
                }
            }
            return copy;
        }

        #endregion

        #region Matrix Concatenation Extensions

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by column.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        public static double[,] ConcatColumns(this double[,] a, double[,] b)
        {
            // Only the row counts are checked. The column counts of a and b may differ, and the
            // output width is their sum.
            if (RowCount(a) != RowCount(b))
                throw new Exception("Cannot concatenate matrices with a different number of rows.");
            int n = RowCount(a);
            int cols1 = ColumnCount(a);
            int cols2 = ColumnCount(b);
            // For example, a 2x3 matrix joined with a 2x2 matrix gives a 2x5 matrix, with b's
            // cells starting at column 3.
            double[,] c = new double[n, cols1 + cols2];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < cols1; j++)
                {
                    c[i, j] = a[i, j];
                }
                for (int j = 0; j < cols2; j++)
                {
                    // b's columns are shifted right by cols1, so they land after all of a's
                    // columns.
                    c[i, j + cols1] = b[i, j];
                }
            }
            return c;
        }

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by column.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        public static double[][] ConcatColumns(this double[][] a, double[][] b)
        {
            if (RowCount(a) != RowCount(b))
                throw new Exception("Cannot concatenate matrices with a different number of rows.");
            int n = RowCount(a);
            // The widths are read from row 0 of each input. Rows shorter than that throw when
            // copied, and rows longer than that are cut off.
            int cols1 = ColumnCount(a);
            int cols2 = ColumnCount(b);
            double[][] c = AllocateMatrix<double>(n, cols1 + cols2);
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < cols1; j++)
                {
                    c[i][j] = a[i][j];
                }
                for (int j = 0; j < cols2; j++)
                {
                    c[i][j + cols1] = b[i][j];
                }
            }
            return c;
        }

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by column.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        public static double[,] ConcatColumn(this double[,] a, double[] b)
        {
            // The vector needs one entry per row, and that entry becomes the new last column.
            if (RowCount(a) != b.Length)
                throw new Exception("Cannot concatenate matrices with a different number of rows.");
            int n = RowCount(a);
            int cols1 = ColumnCount(a);
            double[,] c = new double[n, cols1 + 1];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < cols1; j++)
                {
                    c[i, j] = a[i, j];
                }
                // b[i] goes into the single new column at index cols1.
                c[i, cols1] = b[i];
            }
            return c;
        }

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by column.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        public static double[][] ConcatColumn(this double[][] a, double[] b)
        {
            if (RowCount(a) != b.Length)
                throw new Exception("Cannot concatenate matrices with a different number of rows.");
            int n = RowCount(a);
            int cols1 = ColumnCount(a);
            double[][] c = AllocateMatrix<double>(n, cols1 + 1);
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < cols1; j++)
                {
                    c[i][j] = a[i][j];
                }
                c[i][cols1] = b[i];
            }
            return c;
        }


        /// <summary>
        ///  Concatenates the second double to the end of the first matrix by column.
        /// </summary>
        /// <param name="a">The first matrix.</param>
        /// <param name="b">The second matrix.</param>
        public static double[,] ConcatColumn(this double[] a, double b)
        {
            // The result is always a single row. For example, [1, 2] joined with 3 gives the 1x3
            // matrix [[1, 2, 3]].
            double[,] c = new double[1, a.Length + 1];
            for (int j = 0; j < a.Length; j++)
            {
                c[0, j] = a[j];
            }
            c[0, a.Length] = b;
            return c;
        }

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by row.
        /// </summary>
        /// <param name="a">The first equation systems.</param>
        /// <param name="b">The second equation systems.</param>
        /// <returns>A new concatenated system of equations.</returns>
        public static double[,] ConcatRows(this double[,] a, double[,] b)
        {
            // Only the column counts are checked. The row counts of a and b may differ, and the
            // output height is their sum.
            if (ColumnCount(a) != ColumnCount(b))
                throw new Exception("Cannot concatenate matrices with a different number of columns.");
            int m = ColumnCount(a);
            int rows1 = RowCount(a);
            int rows2 = RowCount(b);
            double[,] c = new double[rows1 + rows2, m];
            for (int i = 0; i < rows1; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    c[i, j] = a[i, j];
                }
            }
            // b's rows go after a's, shifted down by rows1.
            for (int i = 0; i < rows2; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    c[i + rows1, j] = b[i, j];
                }
            }
            return c;
        }

        /// <summary>
        ///  Concatenates the second jagged matrix to the end of the first matrix by row.
        /// </summary>
        /// <param name="a">The first equation systems.</param>
        /// <param name="b">The second equation systems.</param>
        /// <returns>A new concatenated system of equations.</returns>
        public static double[][] ConcatRows(this double[][] a, double[][] b)
        {
            // For jagged input, the widths are read from row 0. An empty matrix counts as zero
            // columns, so it can only join another matrix with zero columns.
            if (ColumnCount(a) != ColumnCount(b))
                throw new Exception("Cannot concatenate matrices with a different number of columns.");
            int m = ColumnCount(a);
            int rows1 = RowCount(a);
            int rows2 = RowCount(b);
            double[][] c = AllocateMatrix<double>(rows1 + rows2, m);
            for (int i = 0; i < rows1; i++)
                for (int j = 0; j < m; j++)
                    c[i][j] = a[i][j];
            for (int i = 0; i < rows2; i++)
                for (int j = 0; j < m; j++)
                    c[i + rows1][j] = b[i][j];
            return c;
        }

        #endregion

        #region Conversions

        #region Diagonal Matrix Extractors

        /// <summary>
        /// Extracts a diagonal of a matrix.
        /// </summary>
        /// <param name="mtrx">The array to extract from.</param>
        /// <returns>The extracted diagonal.</returns>
        public static double[] DiagonalOf(this double[][] mtrx)
        {
            // Only row 0 is measured against the row count, so the other rows are not checked for
            // squareness here.
            if (RowCount(mtrx) != ColumnCount(mtrx))
            {
                throw new Exception("The matrix is not square.");
            }

            double[] diagonal = new double[RowCount(mtrx)];
            for (int i = 0; i < RowCount(mtrx); i++)
            {
                diagonal[i] = mtrx[i][i];
            }
            return diagonal;
        }

        /// <summary>
        /// Extracts a diagonal of a matrix.
        /// </summary>
        /// <param name="mtrx">The array to extract from.</param>
        /// <returns>The extracted diagonal.</returns>
        public static double[] DiagonalOf(this double[,] mtrx)
        {
            if (RowCount(mtrx) != ColumnCount(mtrx))
            {
                throw new Exception("The matrix is not square.");
            }

            double[] diagonal = new double[RowCount(mtrx)];
            for (int i = 0; i < RowCount(mtrx); i++)
            {
                diagonal[i] = mtrx[i, i];
            }
            return diagonal;
        }

        #endregion

        #region Matrix Converters

        /// <summary>
        /// Converts a 2D matrix into a jagged matrix.
        /// </summary>
        /// <typeparam name="T">The type of matrix.</typeparam>
        /// <param name="matrix">The matrix to be converted.</param>
        /// <returns>A jagged 2D matrix.</returns>
        public static T[][] ToJaggedMatrix<T>(this T[,] matrix)
        {
            // The result has the same shape as the source, and every row is a separate array.
            T[][] ret = AllocateMatrix<T>(RowCount(matrix), ColumnCount(matrix));
            for (int i = 0; i < RowCount(matrix); i++)
            {
                for (int j = 0; j < ColumnCount(matrix); j++)
                {
                    ret[i][j] = matrix[i, j];
                }
            }
            return ret;
        }

        /// <summary>
        /// Converts a 1D vector into a jagged matrix.
        /// </summary>
        /// <typeparam name="T">The type of matrix.</typeparam>
        /// <param name="vector">The vector to be converted.</param>
        /// <param name="rowCount">The number of rows in the resulting jagged matrix.</param>
        /// <param name="columnCount">The number of columns in the resulting jagged matrix.</param>
        /// <returns>A jagged 2D matrix created from the rowCount and columnCount.</returns>
        public static T[][] ToJaggedMatrix<T>(this T[] vector, int rowCount, int columnCount)
        {
            // The element count must match rows times columns exactly. For example, 6 elements fit
            // 2x3 or 3x2, but not 2x2.
            if (vector.Length != (rowCount * columnCount))
                throw new ArgumentException("The vector has the wrong number of elements", nameof(vector));

            T[][] ret = AllocateMatrix<T>(rowCount, columnCount);

            int vectorIndex = 0;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    // The vector is read in row-major order. With 2 rows and 3 columns, element 4
                    // goes to ret[1][1].
                    ret[i][j] = vector[vectorIndex];
                    vectorIndex++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Converts a jagged array to a 2D array.
        /// </summary>
        /// <typeparam name="T">The type of elements in the array.</typeparam>
        /// <param name="jaggedArray">The jagged array to convert.</param>
        /// <returns>A 2D array.</returns>
        public static T[,] To2DArray<T>(this IList<T[]> jaggedArray)
        {
            // A null or empty list is refused, because there is no first row to take the column
            // count from.
            if (jaggedArray == null || jaggedArray.Count == 0)
            {
                throw new ArgumentException("The jagged array cannot be null or empty.");
            }

            int rows = jaggedArray.Count;
            // The first row sets the width that every other row must match.
            int cols = jaggedArray[0].Length;

            // Ensure the jagged array is rectangular
            for (int i = 0; i < rows; i++)
            {
                // A row whose length differs causes a throw before the output is allocated.
                if (jaggedArray[i].Length != cols)
                {
                    throw new ArgumentException("All rows in the jagged array must have the same length.");
                }
            }

            // Convert to a 2D array
            T[,] the2DArray = new T[rows, cols];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // A null row would have failed the length check above before this point.
                    the2DArray[i, j] = jaggedArray[i][j];
                }
            }

            return the2DArray;
        }

        /// <summary>
        /// Transposes a matrix.
        /// </summary>
        /// <param name="mtrx">The matrix to transpose.</param>
        /// <returns>A transposed 2D matrix.</returns>
        public static  T[][] Transpose<T>(this T[][] mtrx)
        {
            // The new row count is the old width, read from row 0, so the source is taken to be
            // rectangular.
            int newRowCount = ColumnCount(mtrx);
            int newColumnCount = RowCount(mtrx);

            T[][] newSquare = AllocateMatrix<T>(newRowCount, newColumnCount);
            for (int i = 0; i < newRowCount; i++)
            {
                for (int j = 0; j < newColumnCount; j++)
                {
                    // The indices swap, so a 2x3 source gives a 3x2 result with newSquare[i][j]
                    // equal to mtrx[j][i].
                    newSquare[i][j] = mtrx[j][i];
                }
            }
            return newSquare;
        }
        #endregion

        #region Column and Row Extractors

        /// <summary>
        /// Gets a row of a matrix.
        /// </summary>
        /// <param name="mtrx">The matrix to get from.</param>
        /// <param name="r">The row to get (0-based).</param>
        /// <returns>The row of the matrix.</returns>
        public static T[] GetRow<T>(this T[,] mtrx, int r)
        {
            // The row index r is not range-checked here. The array indexer throws when r is out of
            // range.
            T[] row = new T[ColumnCount(mtrx)];
            for (int i = 0; i < ColumnCount(mtrx); i++)
            {
                row[i] = mtrx[r, i];
            }
            return row;
        }

        /// <summary>
        /// Gets the column of a matrix.
        /// </summary>
        /// <param name="mtrx">The matrix to get from.</param>
        /// <param name="c">The column to get (0-based).</param>
        /// <returns>Get the column of the matrix.</returns>
        public static T[] GetColumn<T>(this T[][] mtrx, int c)
        {
            T[] column = new T[RowCount(mtrx)];
            for (int i = 0; i < RowCount(mtrx); i++)
            {
                // Each source row must have more than c cells. A short row throws
                // IndexOutOfRangeException.
                column[i] = mtrx[i][c];
            }
            return column;
        }

        /// <summary>
        /// Gets the column of a matrix.
        /// </summary>
        /// <param name="mtrx">The matrix to get from.</param>
        /// <param name="c">The column to get (0-based).</param>
        /// <returns>Get the column of the matrix.</returns>
        public static T[] GetColumn<T>(this T[,] mtrx, int c)
        {
            T[] column = new T[RowCount(mtrx)];
            for (int i = 0; i < RowCount(mtrx); i++)
            {
                column[i] = mtrx[i, c];
            }
            return column;
        }

        #endregion

        #endregion
    }
}
