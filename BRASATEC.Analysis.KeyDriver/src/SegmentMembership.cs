/*
 * Groups respondents into segments and summarizes each segment's size. ComputeMembership must be
 * awaited first. It reads every respondent from the data provider once, records each respondent's
 * index under every segment it belongs to, and then stores each segment's count, weight sum and
 * effective sample size. The remaining members only read those fields and fail with null
 * references if called before it.
 */
namespace BRASATEC.Analysis.KeyDriver
{
    using BRASATEC.Analysis.Mathematics.Statistics;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Gathers segment membership from data provider.
    /// </summary>
    internal class SegmentMembership
    {
        private readonly IKeyDriverAnalysisDataProvider _dataProvider;
        private IList<string> _segmentLabels;
        private Dictionary<string, List<int>> _membership;
        /// <summary>
        /// For each label, Item1 is the member count, Item2 the sum of member weights and Item3 the
        /// effective sample size, exposed by the three Get...PerSegment methods.
        /// </summary>
        private Dictionary<string, (int, double, double)> _segmentWeights;

        public SegmentMembership(IKeyDriverAnalysisDataProvider dataProvider)
        {
            this._dataProvider = dataProvider;
        }

        public async Task ComputeMembership(CancellationToken cancellationToken)
        {
            // Without provider labels, one internal total segment is used, and the null-Segments
            // fallback below puts every respondent in it.
            this._segmentLabels = this._dataProvider.SegmentLabels ?? new[] { "TOTAL@INTERNAL" };

            // Compute membership
            this._membership = new Dictionary<string, List<int>>();
            var memberWeights = new Dictionary<string, List<double>>();
            foreach (var segmentLabel in this._segmentLabels)
            {
                this._membership[segmentLabel] = new List<int>();
                memberWeights[segmentLabel] = new List<double>();
            }

            for (int r = 0; r < this._dataProvider.RespondentCount; r++)
            {
                var respondent = await this._dataProvider.GetRespondent(r).ConfigureAwait(false);
                // Segments flags line up by position with the label list; a null array makes the
                // respondent a member of every segment, e.g. with labels {A,B} it becomes
                // {true,true}.
                var memberships = respondent.Segments ?? Enumerable.Repeat(true, this._segmentLabels.Count).ToArray();
                var memberWeight = respondent.Weight;
                for (int k = 0; k < memberships.Length; k++)
                {
                    if (memberships[k])
                    {
                        // Stores the provider index r, not the ID, so each list ends up in
                        // ascending order.
                        this._membership[this._segmentLabels[k]].Add(r);
                        memberWeights[this._segmentLabels[k]].Add(memberWeight);
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // Compute value from membership:
            this._segmentWeights = new Dictionary<string, (int, double, double)>();
            foreach (var segmentLabel in this._segmentLabels)
            {
                var memberCount = memberWeights[segmentLabel].Count;
                var memberWeightSum = memberWeights[segmentLabel].Sum();
                var effectiveSampleSize = memberWeights[segmentLabel].EffectiveSampleSize();
                this._segmentWeights[segmentLabel] = (memberCount, memberWeightSum, effectiveSampleSize);
            }
        }

        public IEnumerable<string> SegmentLabels => this._segmentLabels;

        public int SegmentCount => this._segmentLabels.Count;

        public bool ContainsAnyMembers(string segmentLabel)
        {
            // The label must come from SegmentLabels; an unknown one throws KeyNotFoundException
            // from the dictionary indexer.
            return this._membership[segmentLabel].Any();
        }

        public IList<int> GetSegmentMembers(string segmentLabel)
        {
            // Returns the stored list itself, not a copy.
            return this._membership[segmentLabel];
        }

        public IDictionary<string, int> GetCountsPerSegment()
        {
            return this._segmentWeights.ToDictionary(k => k.Key, v => v.Value.Item1);
        }

        public IDictionary<string, double> GetWeightedCountsPerSegment()
        {
            return this._segmentWeights.ToDictionary(k => k.Key, v => v.Value.Item2);
        }

        public IDictionary<string, double> GetEffectiveSampleSizePerSegment()
        {
            return this._segmentWeights.ToDictionary(k => k.Key, v => v.Value.Item3);
        }
    }
}
