using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Common
{
    /// <summary>
    /// The older collection helpers under their old names, written through
    /// <see cref="MatrixExtensions"/>.
    /// </summary>
    public static class CollectionExtensions
    {
        public static T[][] AllocateMatrix<T>(this int size) => MatrixExtensions.AllocateMatrix<T>(size);

        public static T[][] AllocateMatrix<T>(this int rows, int columns) => MatrixExtensions.AllocateMatrix<T>(rows, columns);

        public static void Initialize<T>(T[] array, T value) => MatrixExtensions.Initialize(array, value);

        public static void Initialize<T>(T[][] matrix, T value) => MatrixExtensions.Initialize(matrix, value);
    }
}
