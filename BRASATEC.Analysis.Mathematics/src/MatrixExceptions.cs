using System;

namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// Thrown when a matrix is singular and has no inverse.
    /// </summary>
    public class CannotInvertMatrixException : InvalidOperationException
    {
        public CannotInvertMatrixException()
            : base("The matrix is singular and cannot be inverted.")
        {
        }
    }

    /// <summary>
    /// Thrown when a matrix is so close to singular that its inverse cannot be trusted.
    /// </summary>
    public class IllConditionedMatrixException : InvalidOperationException
    {
        public IllConditionedMatrixException()
            : base("The matrix is ill-conditioned and its inverse cannot be trusted.")
        {
        }
    }
}
