using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Segmentation
{
    /// <summary>
    /// Tells which segments each respondent belongs to.
    /// </summary>
    public interface ISegmentationProvider
    {
        /// <summary>
        /// The segment labels, in the order of the flags from <see cref="GetRespSegmentsAsync"/>.
        /// </summary>
        Task<IList<string>> GetSegmentLabelsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// One flag per segment label: true where the respondent belongs to that segment. A
        /// respondent may belong to several segments.
        /// </summary>
        Task<bool[]> GetRespSegmentsAsync(string respondentId, CancellationToken cancellationToken = default);
    }
}
