using System;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo
{
    /// <summary>
    ///     Prior covariance matrix information
    /// </summary>
    public interface IPriorCovarianceMatrixInfo
    {
        /// <summary>
        ///     Enabled
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        ///     Count of variables - size of the square covariance matrix
        /// </summary>
        int VariableCount { get; set; }

        /// <summary>
        ///     Get the matrix
        /// </summary>
        double[,] GetPriorCovarianceMatrix();

        /// <summary>
        ///     Set the matrix
        /// </summary>
        /// <param name="matrix">The matrix</param>
        bool SetPriorCovarianceMatrix(double[,] matrix);

        /// <summary>
        ///     Event fired when the matrix is changed or a new matrix is allocated
        /// </summary>
        event EventHandler PriorCovarianceMatrixChanged;
    }
}
