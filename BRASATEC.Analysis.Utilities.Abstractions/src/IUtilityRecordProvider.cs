/*
 * Declares an asynchronous stream of utility records that takes an optional segment variable and
 * weight variable, both defaulting to null, and can be cancelled through a token.
 */
using System.Threading;
using System.Collections.Generic;
using BRASATEC.Analysis.Abstractions;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    public interface IUtilityRecordProvider
    {
        IAsyncEnumerable<UtilityRecord2> GetUtilityRecordsAsync(
            SegmentVariable segmentVariable = null, 
            WeightVariable weightVariable = null,
            CancellationToken cancellationToken = default);
    }
}
