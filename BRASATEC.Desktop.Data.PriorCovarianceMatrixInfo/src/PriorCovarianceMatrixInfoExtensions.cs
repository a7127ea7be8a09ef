using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo
{
    /// <summary>
    ///     Extensions methods on <see cref="PriorCovarianceMatrixInfo" />
    /// </summary>
    public static class PriorCovarianceMatrixInfoExtensions
    {
        /// <summary>
        ///     Is the <see cref="PriorCovarianceMatrixInfo" /> the default
        /// </summary>
        /// <param name="matrix">The <see cref="PriorCovarianceMatrixInfo" /></param>
        public static bool IsDefault(this PriorCovarianceMatrixInfo matrix)
        {
            var defaultPriorCovarianceMatrix = new PriorCovarianceMatrixInfo();

            // The default has no matrix, so VariableCount is 0. Only a null or 0x0 matrix matches.
            // Enabled is not compared.
            return defaultPriorCovarianceMatrix.VariableCount == matrix.VariableCount &&
                defaultPriorCovarianceMatrix.Matrix.SequenceEqual(matrix.Matrix);
        }

        /// <summary>
        ///     Clone the matrix
        /// </summary>
        /// <param name="matrix">The matrix</param>
        public static PriorCovarianceMatrixInfo Clone(this PriorCovarianceMatrixInfo matrix)
        {
            // The copy gets its own array through the Matrix setter. Subscribers are not copied.
            // The clone starts dirty whenever the matrix is non-empty, because the resize marks it
            // dirty.
            return new PriorCovarianceMatrixInfo
            {
                Matrix = matrix.Matrix.Copy(),
                Enabled = matrix.Enabled
            };
        }
    }
}
