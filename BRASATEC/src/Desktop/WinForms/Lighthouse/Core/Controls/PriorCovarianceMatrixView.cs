using System;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
    /// <summary>
    /// The square matrix view of a custom prior covariance matrix. After Initialize every edit of
    /// a value or of the number of variables is written to the matrix info.
    /// </summary>
    public class PriorCovarianceMatrixView : SquareMatrixView
    {
        private IPriorCovarianceMatrixInfo _priorCovarianceMatrixInfo;

        public PriorCovarianceMatrixView()
        {
            MatrixValueChanged += PriorCovarianceMatrix_Changed;
            MatrixDimensionsChanged += PriorCovarianceMatrix_Changed;
        }

        public void Initialize(IPriorCovarianceMatrixInfo priorCovarianceMatrixInfo)
        {
            // Cleared while the stored matrix is shown, so showing it does not write it back.
            _priorCovarianceMatrixInfo = null;

            double[,] matrix = priorCovarianceMatrixInfo.GetPriorCovarianceMatrix();
            // Null or empty still shows a single zero cell, so the grid is never empty.
            Matrix = matrix != null && matrix.GetLength(0) > 0 ? matrix : new double[1, 1];

            _priorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
        }

        private void PriorCovarianceMatrix_Changed(object sender, EventArgs e)
        {
            _priorCovarianceMatrixInfo?.SetPriorCovarianceMatrix(Matrix);
        }
    }
}

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// The prior covariance matrix view under the older forms' namespace.
    /// </summary>
    public class PriorCovarianceMatrixView : BRASATEC.Desktop.WinForms.Data.Core.PriorCovarianceMatrixView
    {
    }
}
