using BRASATEC.Analysis.KeyDriver.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.KeyDriver.Core
{
	internal interface ISampleProvider : IKeyDriverAnalysisDataProvider
	{
		#region Methods

		/// <summary>
		/// Generates a new sample subset to be used for the key driver analysis.
		/// </summary>
		/// <param name="candidates">
		/// The respondent indices that make up the sample
		/// </param>
		void GenerateSample(int randomSeed, IList<int> candidates);

		#endregion Methods
	}
}
