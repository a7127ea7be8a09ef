/*
 * Codes a set of MaxDiff respondents once, at construction, and then serves the coded respondents
 * along with the design values the caller supplied. The constructor builds a MaxDiffUncodedBuild
 * from the item count, anchor method, included responses and missing-item info, runs each
 * respondent through it, and keeps the results in input order. BuildReport reads from that same
 * build object.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.MaxDiff.Reporting;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class is our wrapper for uncoded data coming from the internal MaxDiff engine.
    /// </summary>
    public class MaxDiffUncodedDataProvider : IMaxDiffUncodedDataProvider
    {
        private readonly MaxDiffUncodedBuildRespondent[] _respondents;
        private readonly MaxDiffUncodedBuild _uncodedBuild;

        public MaxDiffUncodedDataProvider(IList<string> itemLabels,
            int itemsPerSet, MaxDiffAnchorMethod anchorMethod,
            List<MaxDiffRespondent> respondents, MaxDiffIncludedResponses includedResponses,
            IMaxDiffMissingItemInfo missingItemInfo)
        {
            ItemLabels = itemLabels;
            ItemsPerSet = itemsPerSet;
            AnchorMethod = anchorMethod;
            IncludedResponses = includedResponses;

            ItemCount = ItemLabels.Count();
            RespondentCount = respondents.Count;
            _uncodedBuild = new MaxDiffUncodedBuild(ItemCount, anchorMethod, includedResponses, missingItemInfo);
            // CodeAsync is waited on synchronously one respondent at a time, so the constructor
            // blocks until all are coded, and an exception from any respondent escapes the
            // constructor.
            _respondents = respondents
                .Select(respondent => _uncodedBuild.CodeAsync(respondent).GetAwaiter().GetResult())
                .ToArray();
        }

        /// <summary>
        /// idx is a zero-based position in the respondents list given to the constructor.
        /// </summary>
        public MaxDiffUncodedBuildRespondent GetRespondent(int idx) => _respondents[idx];
        public MaxDiffAnchorMethod AnchorMethod { get; }
        public IList<string> ItemLabels { get; }
        public int ItemCount { get; }
        public int ItemsPerSet { get; }
        public MaxDiffIncludedResponses IncludedResponses { get; }
        public int RespondentCount { get; }
        public MaxDiffBuildReport BuildReport => _uncodedBuild.BuildReport;
    }
}
