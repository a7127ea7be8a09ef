using BRASATEC.Analysis.KeyDriver.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.KeyDriver.Core
{
	/// <summary>
	/// This class is used to generate a sample of respondents to use for a variation of the analysis.
	/// This can be for different segments, or for bootstrap samples.
	/// </summary>
	internal class SampleProvider : ISampleProvider
	{
		private readonly IKeyDriverAnalysisDataProvider _dataProvider;
		/// <summary>
		/// Positions into the wrapped provider's respondent list; GetRespondent maps sample index
		/// idx to _respondentIndices[idx].
		/// </summary>
		private readonly List<int> _respondentIndices;

		public SampleProvider(IKeyDriverAnalysisDataProvider dataProvider)
		{
			_dataProvider = dataProvider;
			_respondentIndices = new List<int>();
		}

		public string DependentVariableLabel => _dataProvider.DependentVariableLabel;

		public IList<string> IndependentVariableLabels => _dataProvider.IndependentVariableLabels;

		public bool UsingWeighting => _dataProvider.UsingWeighting;

		public IList<string> SegmentLabels => _dataProvider.SegmentLabels;

		public int RespondentCount => _respondentIndices.Count;

		/// <summary>
		/// idx must lie in 0..RespondentCount-1 of the current sample, not of the full data set.
		/// </summary>
		public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx)
			=> _dataProvider.GetRespondent(_respondentIndices[idx]);

		/// <summary>
		/// Sets the sorted respondent indices of a new sample to be used for the analysis.
		/// </summary>
		/// <param name="candidates">The respondent indices that make up the sample</param>
		public void GenerateSample(int k, IList<int> candidates)
		{
			// Replaces the previous sample entirely; duplicates in candidates are kept, so a
			// resampled index drawn twice is read twice.
			_respondentIndices.Clear();
			_respondentIndices.AddRange(candidates);
			// Sorting makes respondents be fetched in ascending data order, e.g. candidates {7, 2,
			// 7} become {2, 7, 7}.
			_respondentIndices.Sort();
		}
	}
}
