namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// Thrown by <see cref="LinearAlgebra.Inverse(double[,])"/> when the matrix is singular. It is
    /// the exception of the older namespace as well, so either name catches it.
    /// </summary>
    public class CannotInvertMatrixException : Mathematics.CannotInvertMatrixException
    {
    }

    /// <summary>
    /// Thrown by <see cref="LinearAlgebra.Inverse(double[,])"/> when a pivot is negligible against
    /// the size of the matrix entries. It is the exception of the older namespace as well, so
    /// either name catches it.
    /// </summary>
    public class IllConditionedMatrixException : Mathematics.IllConditionedMatrixException
    {
    }
}
