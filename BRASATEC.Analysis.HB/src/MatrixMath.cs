/*
 * Keeps the older matrix call names. Every member except one forwards to LinearAlgebra with the
 * same arguments; the row vector times rectangular matrix product is computed here.
 */
using BRASATEC.Analysis.Mathematics.Core.Statistics;

namespace BRASATEC.Analysis.HB
{
    /// <summary>
    /// The matrix functions of the estimators, under their older name; the work is done by
    /// <see cref="LinearAlgebra"/>.
    /// </summary>
    public static class MatrixMath
    {
        public static double[] Multiply(double[][] a, double[] v) => LinearAlgebra.Multiply(a, v);

        public static double[] Multiply(double[] v, double[][] a) => LinearAlgebra.Multiply(v, a);

        public static double[][] Multiply(double[][] a, double[][] b) => LinearAlgebra.Multiply(a, b);

        public static double[] Multiply(double[,] a, double[] v) => LinearAlgebra.Multiply(a, v);
        /// <summary>
        /// Computes v·a, where result[j] sums v[i]*a[i,j]. For example, v=(1,2) and a=[[1,0],[0,3]]
        /// give (1,6). Only the first v.Length rows of a are read.
        /// </summary>
        public static double[] Multiply(double[] v, double[,] a)
        {
            var result = new double[a.GetLength(1)];
            for (int i = 0; i < v.Length; i++)
                for (int j = 0; j < result.Length; j++)
                    result[j] += v[i] * a[i, j];
            return result;
        }
        public static double Dot(double[] a, double[] b) => LinearAlgebra.Dot(a, b);

        public static double[,] Multiply(double[,] a, double[,] b) => LinearAlgebra.Multiply(a, b);

        public static double[][] Inverse(double[][] a) => LinearAlgebra.Inverse(a);

        public static double[,] Inverse(double[,] a) => LinearAlgebra.Inverse(a);

        public static double Determinant(double[][] a) => LinearAlgebra.Determinant(a);

        public static double Determinant(double[,] a) => LinearAlgebra.Determinant(a);
    }
}
