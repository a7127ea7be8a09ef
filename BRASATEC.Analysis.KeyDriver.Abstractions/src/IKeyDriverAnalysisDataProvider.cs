/*
 * Declares what a data source must supply for a key driver analysis: labels for the dependent,
 * independent and segment variables, a weighting flag, a respondent count, and asynchronous
 * retrieval of a respondent by index.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.KeyDriver.Abstractions
{
    public interface IKeyDriverAnalysisDataProvider
    {
        string DependentVariableLabel { get; }
        IList<string> IndependentVariableLabels { get; }
        bool UsingWeighting { get; }
        IList<string> SegmentLabels { get; }
        int RespondentCount { get; }
        Task<KeyDriverAnalysisRespondent> GetRespondent(int idx);

    }
}
