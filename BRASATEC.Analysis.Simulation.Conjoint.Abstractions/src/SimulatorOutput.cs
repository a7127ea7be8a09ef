/*
 * Collects one simulation's outcome: a status and error message fixed at construction, then
 * warnings, segment shares and per-respondent shares added one at a time. Its collections are
 * plain lists and dictionaries with no locking.
 */
using System.Collections.Generic;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// The result of one simulation: its status, warnings, summary entries, the shares of each
    /// segment and (when asked for) each respondent's shares.
    /// </summary>
    public class SimulatorOutput
    {
        public class IndividualShareInfo
        {
            public int Index { get; set; }
            public string ID { get; set; }
            public bool[] SegmentMembership { get; set; }
            public double[] Shares { get; set; }
        }

        private readonly List<string> _warnings = new List<string>();
        private readonly Dictionary<string, SimulationShareInfo> _sharesBySegment = new Dictionary<string, SimulationShareInfo>();
        private readonly SortedDictionary<int, IndividualShareInfo> _individualResults = new SortedDictionary<int, IndividualShareInfo>();

        /// <summary>
        /// A default output reports success and carries no error message.
        /// </summary>
        public SimulatorOutput()
            : this(OperationResultStatus.Success, null)
        {
        }

        public SimulatorOutput(OperationResultStatus resultStatus, string errorMessage)
        {
            ResultStatus = resultStatus;
            ErrorMessage = errorMessage;
        }

        public OperationResultStatus ResultStatus { get; }

        public string ErrorMessage { get; }

        public IEnumerable<string> Warnings => _warnings;

        public void AddWarning(string warning)
        {
            // Null or empty warnings and exact repeats are dropped, so each distinct text appears
            // once, in the order it was first added; the repeat check scans the whole list.
            if (!string.IsNullOrEmpty(warning) && !_warnings.Contains(warning))
            {
                _warnings.Add(warning);
            }
        }

        public Dictionary<string, object> SummaryInfo { get; set; } = new Dictionary<string, object>();

        public IReadOnlyDictionary<string, SimulationShareInfo> SharesBySegment => _sharesBySegment;

        public void AddShares(string segment, SimulationShareInfo shareInfo)
        {
            // A second call for the same segment replaces the earlier shares rather than adding to
            // them.
            _sharesBySegment[segment] = shareInfo;
        }

        /// <summary>
        /// Individual results in respondent order (the index given), whatever order they arrive in.
        /// </summary>
        public IEnumerable<IndividualShareInfo> IndividualResults => _individualResults.Values;

        public void AddIndividual(int index, string id, bool[] segmentMembership, double[] shares)
        {
            // A repeated index overwrites the earlier entry. The arrays are stored as passed, so
            // later changes the caller makes to them show in the output.
            _individualResults[index] = new IndividualShareInfo
            {
                Index = index,
                ID = id,
                SegmentMembership = segmentMembership,
                Shares = shares,
            };
        }
    }
}
