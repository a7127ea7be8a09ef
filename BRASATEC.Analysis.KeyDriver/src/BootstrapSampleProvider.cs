/*
 * Wraps a data provider so analysis code sees a resampled respondent set: labels and weighting
 * pass straight through, while RespondentCount and GetRespondent go through a list of indices
 * built by GenerateSample. GenerateSample must run before any respondent is read, since the list
 * starts empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.KeyDriver
{
    internal class BootstrapSampleProvider : ISampleProvider, IKeyDriverAnalysisDataProvider
    {
        private readonly IKeyDriverAnalysisDataProvider _dataProvider;
        private readonly List<int> _respondentIndices;

        public BootstrapSampleProvider(IKeyDriverAnalysisDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
            _respondentIndices = new List<int>();
        }

        #region IKeyDriverAnalysisDataProvider Members

        public string DependentVariableLabel { get { return _dataProvider.DependentVariableLabel; } }

        public IList<string> IndependentVariableLabels { get { return _dataProvider.IndependentVariableLabels; } }

        public bool UsingWeighting { get { return _dataProvider.UsingWeighting; } }

        public IList<string> SegmentLabels { get { return _dataProvider.SegmentLabels; } }

        #endregion

        #region ISampleProvider Members

        public int RespondentCount { get { return _respondentIndices.Count; } }

        public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx) { return _dataProvider.GetRespondent(_respondentIndices[idx]); }

        /// <summary>
        /// Draws candidates.Count indices with replacement, so duplicates are expected, and the
        /// same seed and candidates always give the same sample. For candidates [4, 7, 9] and draws
        /// 2, 0, 2 the list becomes [9, 4, 9], sorted to [4, 9, 9]. Empty candidates give an empty
        /// sample.
        /// </summary>
        public void GenerateSample(int randomSeed, IList<int> candidates)
        {
            var randomNumberGenerator = new Random(randomSeed);

            // This is a very basic, non-weighted random sample generator.
            _respondentIndices.Clear();
            for (int i = 0; i < candidates.Count; i++)
            {
                var randomRespondent = randomNumberGenerator.Next(candidates.Count);
                _respondentIndices.Add(candidates[randomRespondent]);
            }

            // Put the respondents back in natural order again so that access to the 
            // respondent data is more predictable and helps us avoid too much paging...
            _respondentIndices.Sort();
        }

        #endregion
    }
}
