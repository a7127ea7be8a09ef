/*
 * Exposes the item labels, anchor and response settings, a build report and index-based access to
 * the coded respondents, so that a consumer can read a finished uncoded MaxDiff build.
 */
using BRASATEC.Analysis.Build.MaxDiff.Reporting;
using BRASATEC.Data.MaxDiff.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Build.MaxDiff.Uncoded
{
    public interface IMaxDiffUncodedDataProvider
    {
        MaxDiffAnchorMethod AnchorMethod { get; }

        IList<string> ItemLabels { get; }

        int ItemCount { get; }

        int ItemsPerSet { get; }

        MaxDiffIncludedResponses IncludedResponses { get; }

        int RespondentCount { get; }

        MaxDiffBuildReport BuildReport { get; }

        MaxDiffUncodedBuildRespondent GetRespondent(int idx);
    }
}
