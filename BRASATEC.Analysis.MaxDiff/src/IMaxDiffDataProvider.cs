/*
 * Declares two sources of MaxDiff survey data, each giving the anchor method, item labels and set
 * size and handing out respondents by index. The second counts items rather than variables and
 * reports which best and worst responses are available. It returns NewBuildRespondent instead of
 * BuildRespondent.
 */
using System.Collections.Generic;

using BRASATEC;

namespace BRASATEC.Analysis.MaxDiff
{
    public interface IMaxDiffDataProvider
	{
		AnchorMethod AnchorMethod { get; }

		IEnumerable<string> ItemLabels { get; }
        int VariableCount { get; }

        int ItemsPerSet { get; }

        int RespondentCount { get; }

        BuildRespondent GetRespondent(int idx);
    }

    public interface INewMaxDiffDataProvider
    {
        AnchorMethod AnchorMethod { get; }

        IEnumerable<string> ItemLabels { get; }
        int ItemCount { get; }

        int ItemsPerSet { get; }

        MaxDiffIncludedResponses AvailableResponses { get; }

        int RespondentCount { get; }

        NewBuildRespondent GetRespondent(int idx);
    }
}
