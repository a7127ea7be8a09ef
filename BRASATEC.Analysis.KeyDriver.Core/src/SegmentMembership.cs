/*
 * Groups a data provider's respondents into segments and totals each segment's raw count, summed
 * weight and effective sample size. ComputeMembership reads every respondent once, in index order,
 * and fills both the member lists and the per-segment totals. Every other member reads that state,
 * so ComputeMembership must run first. When the provider gives no segment labels, one catch-all
 * label holds all respondents.
 */
using BRASATEC.Analysis.KeyDriver.Abstractions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.KeyDriver.Core
{
	internal class SegmentMembership
	{
		#region Fields

		private readonly IKeyDriverAnalysisDataProvider _dataProvider;
		private Dictionary<string, List<int>> _membership;
		private Dictionary<string, (int Count, double Weight, double EffectiveSampleSize)> _segmentWeights;
		private IList<string> _segmentLabels;

		#endregion Fields

		public SegmentMembership(IKeyDriverAnalysisDataProvider dataProvider)
		{
			_dataProvider = dataProvider;
		}

		public async Task ComputeMembership(CancellationToken cancellationToken)
		{
			// If the provider has no labels, one built-in label is used so that later lookups
			// still find a key.
			_segmentLabels = _dataProvider.SegmentLabels ?? ["TOTAL@INTERNAL"];
			_membership = [];
			var memberWeights = new Dictionary<string, List<double>>();
			foreach (var segment in _segmentLabels)
			{
				// Creating every list up front keeps empty segments present, each with a count of
				// zero.
				_membership[segment] = [];
				memberWeights[segment] = [];
			}
			for (int r = 0; r < _dataProvider.RespondentCount; r++)
			{
				var respondent = await _dataProvider.GetRespondent(r)
					.ConfigureAwait(false);
				// A respondent with no segment flags joins every segment.
				var segments = respondent.Segments
					?? Enumerable.Repeat(true, _segmentLabels.Count).ToArray();
				var weight = respondent.Weight;
				for (var j = 0; j < segments.Length; j++)
				{
					if (segments[j])
					{
						// Indices are added in ascending order, so each member list stays sorted.
						_membership[_segmentLabels[j]].Add(r);
						memberWeights[_segmentLabels[j]].Add(weight);
					}
				}
				// Cancellation is checked after each respondent, before any totals are built.
				cancellationToken.ThrowIfCancellationRequested();
			}
			_segmentWeights = [];
			foreach (var segmentLabel in _segmentLabels)
			{
				var count = memberWeights[segmentLabel].Count;
				var weightSum = memberWeights[segmentLabel].Sum();
				var effectiveSampleSize = memberWeights[segmentLabel]
					.EffectiveSampleSize();
				_segmentWeights[segmentLabel] = (count, weightSum, effectiveSampleSize);
			}
		}

		public IEnumerable<string> SegmentLabels => _segmentLabels;

		public int SegmentCount => _segmentLabels.Count;

		/// <summary>
		/// An unknown label throws KeyNotFoundException from the dictionary indexer.
		/// </summary>
		public bool ContainsAnyMembers(string segmentLabel) =>
			_membership[segmentLabel].Any();

		/// <summary>
		/// Returns the stored list itself rather than a copy.
		/// </summary>
		public IList<int> GetSegmentMembers(string segmentLabel) =>
			_membership[segmentLabel];

		public IDictionary<string, int> GetCountsPerSegment() =>
			_segmentWeights.ToDictionary(k => k.Key, v => v.Value.Count);

		public IDictionary<string, double> GetWeightedCountsPerSegment() =>
			_segmentWeights.ToDictionary(k => k.Key, v => v.Value.Weight);

		public IDictionary<string, double> GetEffectiveSampleSizePerSegment() =>
			_segmentWeights.ToDictionary(k => k.Key, v => v.Value.EffectiveSampleSize);
	}
}
