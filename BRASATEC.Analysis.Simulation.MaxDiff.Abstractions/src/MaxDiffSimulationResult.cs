using System.Collections.Generic;

using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Simulation results
    /// </summary>
    public class MaxDiffSimulationResult
    {
        /// <summary>
        /// The backing collections are created once and exposed only as read-only views. They
        /// change only through the Add methods.
        /// </summary>
        private readonly HashSet<string> _warnings = new();
        private readonly Dictionary<string,MaxDiffSimulationShareInfo> _sharesBySegment = new();
        private readonly Dictionary<string, MaxDiffIndividualShareInfo> _individualResults = new();
        private readonly Dictionary<string, IMaxDiffTurfRunResult> _turfResultsBySegment = new();
        private readonly Dictionary<string, MaxDiffShapleyResult> _shapleyResultsBySegment = new();

        /// <summary>
        /// Creates a <see cref="MaxDiffSimulationResult"/>
        /// </summary>
        /// <param name="resultStatus">The status of the results</param>
        /// <param name="errorMessage">The error message with which to instantiate the results</param>
        /// <param name="segmentLabels">The set of segment labels used in the analysis.</param>
        public MaxDiffSimulationResult(
            OperationResultStatus resultStatus = OperationResultStatus.Success, 
            string errorMessage = null,
            IEnumerable<string> segmentLabels = null)
        {
            // SegmentLabels is stored by reference and may be null. Segment keys added later are
            // not checked against it.
            SegmentLabels = segmentLabels;
            ResultStatus = resultStatus;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The Result status of the analysis operation
        /// </summary>
        public OperationResultStatus ResultStatus { get; }

        /// <summary>
        /// An error message for the analysis operation if the status is not successful
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// A set of unique warnings that occurred during analysis.
        /// </summary>
        public IEnumerable<string> Warnings => _warnings;

        /// <summary>
        /// Adds the specified warning to the <see cref="Warnings"/> set if it's not already present.
        /// </summary>
        /// <param name="warning"></param>
        public void AddWarning(string warning)
        {
            // Null or empty warnings are skipped. The HashSet ignores duplicates, so Warnings
            // lists each message once.
            if (!string.IsNullOrEmpty(warning))
            {
                _warnings.Add(warning);
            }
        }

        /// <summary>
        /// Segment labels
        /// </summary>
        public IEnumerable<string> SegmentLabels { get; }

        /// <summary>
        /// The shares by segment.
        /// </summary>
        public IReadOnlyDictionary<string, MaxDiffSimulationShareInfo> SharesBySegment => _sharesBySegment;

        /// <summary>
        /// Adds shares for the specified segment
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="shareinfo"></param>
        public void AddShares(string segment, MaxDiffSimulationShareInfo shareinfo)
        {
            // Adding shares for a segment that already has them replaces the earlier entry instead
            // of merging the two.
            _sharesBySegment[segment] = shareinfo;
        }

        /// <summary>
        /// The results by Individual
        /// </summary>
        public IReadOnlyDictionary<string, MaxDiffIndividualShareInfo> IndividualResults => _individualResults;

        /// <summary>
        /// Adds the individual results to the <see cref="MaxDiffSimulationResult"/>.
        /// </summary>
        /// <param name="id">The id of the individual (not guaranteed to be unique).</param>
        /// <param name="segmentmembership">An array of whether or not the respondent is in each specific segment.</param>
        /// <param name="shares">The array of preference shares for the individual.</param>
        public void AddIndividual(string id, bool[] segmentmembership, double[] shares)
        {
            // The dictionary is keyed by id, which is not guaranteed unique. A repeated id
            // overwrites the earlier respondent, so IndividualResults can hold fewer entries than
            // were added.
            _individualResults[id] = new MaxDiffIndividualShareInfo
            {
                ID = id,
                SegmentMembership = segmentmembership, 
                Shares = shares
            };
        }

        /// <summary>
        /// The results by segment
        /// </summary>
        public IReadOnlyDictionary<string, IMaxDiffTurfRunResult> TurfResultsBySegment => _turfResultsBySegment;

        /// <summary>
        /// Add TURF results for a run
        /// </summary>
        /// <param name="turfRunResult"></param>
        public void AddTurfRunResult(IMaxDiffTurfRunResult turfRunResult)
        {
            // The entry is keyed by the run's Label, so a second run with the same label replaces
            // the first. A null result will throw here.
            _turfResultsBySegment[turfRunResult.Label] = turfRunResult;
        }

        /// <summary>
        /// The results by segment
        /// </summary>
        public IReadOnlyDictionary<string, MaxDiffShapleyResult> ShapleyResultsBySegment => _shapleyResultsBySegment;

        /// <summary>
        /// Adds Shapley results for a segment
        /// </summary>
        public void AddShapleyResult(string segment, MaxDiffShapleyResult result)
        {
            // A later result for the same segment overwrites the earlier one.
            _shapleyResultsBySegment[segment] = result;
        }
    }
}
