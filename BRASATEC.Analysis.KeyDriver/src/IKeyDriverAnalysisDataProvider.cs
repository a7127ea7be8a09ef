namespace BRASATEC.Analysis.KeyDriver
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Respondents are addressed by an index from 0 to RespondentCount − 1. SegmentLabels may be
    /// null, in which case membership treats everything as a single total segment.
    /// </summary>
    public interface IKeyDriverAnalysisDataProvider
    {
    /// <summary>
    /// Gets the dependent variable label.
    /// </summary>
    string DependentVariableLabel { get; }

    /// <summary>
    /// Gets independent variable labels.
    /// </summary>
    IList<string> IndependentVariableLabels { get; }

    /// <summary>
    /// Gets a value indicating whether the data is weighted.
    /// </summary>
    bool UsingWeighting { get; }

    /// <summary>
    /// Gets segment labels, where segments represent subgroups.
    /// </summary>
    IList<string> SegmentLabels { get; }

    /// <summary>
    /// Gets the number of respondents.
    /// </summary>
    int RespondentCount { get; }

    /// <summary>
    /// Gets a respondent, given an index.
    /// </summary>
    /// <param name="idx">The index of the respondent to be retrieved.</param>
    /// <returns>The respondent.</returns>
    Task<KeyDriverAnalysisRespondent> GetRespondent(int idx);
}
}
