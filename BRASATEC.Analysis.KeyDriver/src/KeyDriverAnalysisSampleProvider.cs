namespace BRASATEC.Analysis.KeyDriver
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Exposes a chosen subset of respondents through the same data-provider contract, so analysis
    /// code can run unchanged on a sample.
    /// </summary>
    internal interface ISampleProvider : IKeyDriverAnalysisDataProvider
    {
        /// <summary>
        /// Generates a sample from the candidate IDs provided, using the random seed provided.
        /// </summary>
        /// <param name="randomSeed">The seed to use to initialize the sample generator.</param>
        /// <param name="candidates">The candidates from which to generate the sample.</param>
        void GenerateSample(int randomSeed, IList<int> candidates);
    }

    /// <summary>
    /// Respondent indexes passed to GetRespondent are positions within the current sample, mapped
    /// to indexes in the wrapped provider.
    /// </summary>
    internal class SampleProvider : ISampleProvider
    {
        private readonly IKeyDriverAnalysisDataProvider _dataProvider;
        private readonly List<int> _respondentIndices;

        public SampleProvider(IKeyDriverAnalysisDataProvider dataProvider)
        {
            this._dataProvider = dataProvider;

            // store indices into the data provider list. These will be
            // regenerated every time GenerateSample is called.
            this._respondentIndices = new List<int>();
        }

        public string DependentVariableLabel => this._dataProvider.DependentVariableLabel;

        public IList<string> IndependentVariableLabels => this._dataProvider.IndependentVariableLabels;

        public bool UsingWeighting => this._dataProvider.UsingWeighting;

        public IList<string> SegmentLabels => this._dataProvider.SegmentLabels;

        /// <summary>
        /// Until GenerateSample is called, this is zero.
        /// </summary>
        public int RespondentCount => this._respondentIndices.Count;

        public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx)
        {
            return this._dataProvider.GetRespondent(this._respondentIndices[idx]);
        }

        /// <summary>
        /// The seed is not used here. The sample holds exactly the given candidates, duplicates
        /// included, sorted so that reads from the wrapped provider go in ascending order.
        /// </summary>
        public void GenerateSample(int randomSeed, IList<int> candidates)
        {
            this._respondentIndices.Clear();
            this._respondentIndices.AddRange(candidates);
            this._respondentIndices.Sort();
        }
    }
}
