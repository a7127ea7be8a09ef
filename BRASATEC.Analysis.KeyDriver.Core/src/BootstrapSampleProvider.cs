/*
 * Draws a bootstrap resample of respondent positions and serves it through the data provider
 * interface, so downstream correlation code treats the resample like a full data set. Labels,
 * segment labels and the weighting flag pass straight through to the wrapped provider, while
 * respondent lookups are remapped through the stored index list. GenerateSample must run before
 * RespondentCount or GetRespondent give meaningful results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRASATEC.Analysis.KeyDriver.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Core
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

        #region ISampleProvider

        public string DependentVariableLabel => _dataProvider.DependentVariableLabel;
        public IList<string> IndependentVariableLabels => _dataProvider.IndependentVariableLabels;
        public bool UsingWeighting => _dataProvider.UsingWeighting;
        public IList<string> SegmentLabels => _dataProvider.SegmentLabels;
        public int RespondentCount => _respondentIndices.Count;
        public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx) => _dataProvider.GetRespondent(_respondentIndices[idx]);

        /// <summary>
        /// Draws with replacement as many times as there are candidates, so the sample size equals
        /// candidates.Count. For example, candidates {3, 7, 9} might become {7, 7, 9}. The same
        /// seed and candidate list always give the same sample.
        /// </summary>
        public void GenerateSample(int randomSeed, IList<int> candidates)
        {
            Random random = new Random(randomSeed);
            _respondentIndices.Clear();

            for (int i = 0; i < candidates.Count; i++)
            {
                var randomIdx = random.Next(candidates.Count);
                _respondentIndices.Add(candidates[randomIdx]);
            }
            // Sorting groups duplicates together and makes GetRespondent read the wrapped provider
            // in ascending index order.
            _respondentIndices.Sort();
        }
        #endregion
    }
}
