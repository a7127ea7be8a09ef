/*
 * Gives the matrix, statistical and analysis functions of Core.Statistics under the older
 * namespace. Each member passes its arguments unchanged to the Core member of the same name and
 * returns that result, so results, exceptions and edge cases are all Core's. Most members are
 * extension methods on arrays or sequences. The three Transpose overloads are not, and are called
 * as LinearAlgebra.Transpose(x).
 */
using System.Collections.Generic;

namespace BRASATEC.Analysis.Mathematics.Statistics
{
    // The older namespace names the statistics of BRASATEC.Analysis.Mathematics.Core.Statistics.
    // Each class here gives that class's members under the older name; the work is done there.

    /// <inheritdoc cref="Core.Statistics.LinearAlgebra"/>
    public static class LinearAlgebra
    {
        /// <summary>
        /// Jagged overloads take double[][] and rectangular ones take double[,]. The operand order
        /// picks the Core overload, so a.Multiply(v) and v.Multiply(a) reach different methods.
        /// </summary>
        public static double[][] Multiply(this double[][] a, double[][] b) => Core.Statistics.LinearAlgebra.Multiply(a, b);

        public static double[] Multiply(this double[][] a, double[] v) => Core.Statistics.LinearAlgebra.Multiply(a, v);

        public static double[] Multiply(this double[] v, double[][] a) => Core.Statistics.LinearAlgebra.Multiply(v, a);

        public static double[,] Multiply(this double[,] a, double[,] b) => Core.Statistics.LinearAlgebra.Multiply(a, b);

        public static double[] Multiply(this double[,] a, double[] v) => Core.Statistics.LinearAlgebra.Multiply(a, v);

        public static double[] Kronecker(this double[] a, double[] b) => Core.Statistics.LinearAlgebra.Kronecker(a, b);

        public static double[][] Kronecker(this double[][] a, double[][] b) => Core.Statistics.LinearAlgebra.Kronecker(a, b);

        /// <summary>
        /// This is a plain static method, unlike its neighbours, so it is not offered as an
        /// extension on double[][].
        /// </summary>
        public static double[][] Transpose(double[][] a) => Core.Statistics.LinearAlgebra.Transpose(a);

        public static double[][] Transpose(double[] v) => Core.Statistics.LinearAlgebra.Transpose(v);

        public static double[,] Transpose(double[,] a) => Core.Statistics.LinearAlgebra.Transpose(a);

        public static double Determinant(this double[][] a) => Core.Statistics.LinearAlgebra.Determinant(a);

        public static double Determinant(this double[,] a) => Core.Statistics.LinearAlgebra.Determinant(a);

        public static double[][] Inverse(this double[][] a) => Core.Statistics.LinearAlgebra.Inverse(a);

        /// <summary>
        /// Core's Inverse(double[,]) is documented to throw
        /// Core.Statistics.CannotInvertMatrixException for a singular matrix and
        /// IllConditionedMatrixException for a negligible pivot. Both derive from this assembly's
        /// exceptions, so catching Mathematics.CannotInvertMatrixException also catches them.
        /// </summary>
        public static double[,] Inverse(this double[,] a) => Core.Statistics.LinearAlgebra.Inverse(a);

        public static double[][] Cholesky(this double[][] a) => Core.Statistics.LinearAlgebra.Cholesky(a);
    }

    /// <inheritdoc cref="Core.Statistics.StatisticalFunctions"/>
    public static class StatisticalFunctions
    {
        public static double StandardDeviation(this IEnumerable<double> values) => Core.Statistics.StatisticalFunctions.StandardDeviation(values);

        public static double EffectiveSampleSize(this IEnumerable<double> weights) => Core.Statistics.StatisticalFunctions.EffectiveSampleSize(weights);

        public static double ChiSquaredC(double x, double df) => Core.Statistics.StatisticalFunctions.ChiSquaredC(x, df);
    }

    /// <inheritdoc cref="Core.Statistics.AnalysisFunctions"/>
    public static class AnalysisFunctions
    {
        public static double[] ComputeYHat(double[][] x, double[] utilities) => Core.Statistics.AnalysisFunctions.ComputeYHat(x, utilities);
    }
}
