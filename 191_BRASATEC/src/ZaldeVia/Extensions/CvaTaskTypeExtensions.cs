using BRASATEC.Data.Cva.Abstractions;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class CvaTaskTypeExtensions
    {
        /// <summary>
        /// Maps a CVA task type to the concepts shown per task. Full shows two, Pairs one; any
        /// other value throws.
        /// </summary>
        public static int ToConceptsPerTask(this CvaTaskType taskType)
            => taskType switch
            {
                CvaTaskType.Full => 2,
                CvaTaskType.PairwiseComparison => 1,
                _ => throw new ArgumentOutOfRangeException(nameof(taskType), taskType, "Invalid CvaTaskType")
            };
    }
}
