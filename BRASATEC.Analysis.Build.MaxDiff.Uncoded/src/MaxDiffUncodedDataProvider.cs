/*
 * Collects coded respondents for an uncoded MaxDiff build. Each Add passes a raw respondent
 * through the shared MaxDiffUncodedBuild, which also enters it in the build report, and keeps the
 * result only if it has at least one task. Kept respondents are held in the order they were added
 * and read back by index. ItemCount is recomputed from the labels on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Reporting;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Build.MaxDiff.Uncoded
{
	public class MaxDiffUncodedDataProvider : IMaxDiffUncodedDataProvider
	{
        public const string AnchorItemLabel = "ANCHOR@RESERVED";

        public const string ThresholdItemLabel = "THRESHOLD@RESERVED";

        private readonly MaxDiffUncodedBuild _uncodedBuild;

        private readonly List<MaxDiffUncodedBuildRespondent> _respondents = new List<MaxDiffUncodedBuildRespondent>();

        public MaxDiffUncodedDataProvider(IList<string> itemLabels, 
                                            int itemsPerSet,
                                                MaxDiffAnchorMethod anchorMethod,
                                                MaxDiffIncludedResponses includedResponses,
                                                    IMaxDiffMissingItemInfo missingItemInfo = null)
        {
            AnchorMethod = anchorMethod;
            IncludedResponses = includedResponses;
            ItemLabels = itemLabels;
            ItemsPerSet = itemsPerSet;
            // ItemCount is read from ItemLabels, so the labels must be set before this line; a
            // null itemLabels throws here.
            _uncodedBuild = new MaxDiffUncodedBuild(ItemCount, anchorMethod, includedResponses, missingItemInfo);
        }

        public async Task Add(MaxDiffRespondent resp)
        {
			var respondent = await _uncodedBuild.CodeAsync(resp);
			// CodeAsync sets Tasks to an array that may be empty, so a respondent left with no
			// task is skipped after it has already been added to BuildReport.
			if(respondent != null && respondent.Tasks.Any())
            {
                _respondents.Add(respondent);
            }
        }

        public MaxDiffAnchorMethod AnchorMethod { get; private set; }

        public IList<string> ItemLabels { get; private set; }

        public int ItemCount { get { return ItemLabels.Count(); } }

        public int ItemsPerSet { get; private set; }

        public MaxDiffIncludedResponses IncludedResponses { get; private set; }

        public int RespondentCount { get { return _respondents.Count; } }

        public MaxDiffBuildReport BuildReport { get { return _uncodedBuild.BuildReport; } }

        public MaxDiffUncodedBuildRespondent GetRespondent(int idx)
        {
            return _respondents[idx];
        }
    }
}
