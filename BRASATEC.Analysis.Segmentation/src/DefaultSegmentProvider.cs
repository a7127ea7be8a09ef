using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Segmentation
{
    /// <summary>
    /// No segmentation: the only segment is the total, and every respondent is in it.
    /// </summary>
    public class DefaultSegmentProvider : ISegmentationProvider
    {
        public Task<IList<string>> GetSegmentLabelsAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IList<string>>(new List<string> { SegmentationProviderConstants.TotalSegmentLabel });
        }

        public Task<bool[]> GetRespSegmentsAsync(string respondentId, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new[] { true });
        }
    }
}
