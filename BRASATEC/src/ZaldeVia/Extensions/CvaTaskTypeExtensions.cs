using BRASATEC.Data.Cva.Abstractions;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class CvaTaskTypeExtensions
    {
        /// <summary>
        /// Maps a CVA task type to the concepts shown per task. Pairwise shows two, single one; any
        /// other value throws.
        /// </summary>
        public static int ToConceptsPerTask(this CvaTaskType taskType)
            => taskType switch
            {
                CvaTaskType.PairwiseComparison => 2,
                CvaTaskType.SingleConcept => 1,
                _ => throw new ArgumentOutOfRangeException(nameof(taskType), taskType, "Invalid CvaTaskType")
            };
    }
}
