using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implement the new MaxDiff data provider against the old code.
    /// </summary>
    public class NewMaxDiffDataProvider : INewMaxDiffDataProvider
    {
        private readonly NewBuildRespondent[] _oRespondents;

        /// <summary>
        /// Create a provider from a MaxDiff study file.
        /// </summary>
        public NewMaxDiffDataProvider(
           IList<string> items,
           int lNumItemsPerSet,
           AnchorMethod anchorMethod,
           List<Respondent> oRespondents,
           MaxDiffIncludedResponses availableResponses)
        {
            ItemLabels = items;
            ItemsPerSet = lNumItemsPerSet;
            AnchorMethod = anchorMethod;
            AvailableResponses = availableResponses;
            // Count() is the LINQ extension because ItemLabels is exposed as IEnumerable, not a
            // list.
            ItemCount = ItemLabels.Count();
            RespondentCount = oRespondents.Count;

            // A single coder built from the item count, anchor method and included responses codes
            // every respondent the same way.
            var newBuild = NewBuild.Create(ItemCount, anchorMethod, availableResponses);
            // Respondents are coded once, here, and in input order. Index idx in GetRespondent
            // matches the respondent's position in oRespondents.
            _oRespondents = oRespondents.Select(respondent => newBuild.Code(respondent)).ToArray();
        }

        /// <summary>
        /// Return a respondent with a MaxDiff respondent model that will work
        /// with CSharp Choice Modelling.
        /// </summary>
        /// <param name="idx">The index of the respondent to return.</param>
        /// <returns>A new MaxDiff respondent model.</returns>
        public NewBuildRespondent GetRespondent(int idx)
        {
            // idx must be in 0..RespondentCount-1, or the array access throws
            // IndexOutOfRangeException. The stored instance is returned, not a fresh one.
            return _oRespondents[idx];
        }

        public AnchorMethod AnchorMethod { get; }

        public IEnumerable<string> ItemLabels { get; }

        public int ItemCount { get; }

        public int ItemsPerSet { get; }

        public MaxDiffIncludedResponses AvailableResponses { get; }

        public int RespondentCount { get; }

    }
}
