/*
 * Holds NewBuildRespondent records for estimation and exposes the item labels, set size, anchor
 * method and included responses through INewMaxDiffDataProvider. Unlike DataProvider it derives no
 * variable count, since ItemCount is just the number of labels. Respondents are added through the
 * writer from GetRespondentWriter and read back by index until Dispose releases the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC;

namespace BRASATEC.Analysis.MaxDiff
{
    public class NewDataProvider : INewMaxDiffDataProvider, IDisposable
    {
        public const string AnchorItemLabel = "ANCHOR@RESERVED";
        public AnchorMethod AnchorMethod { get; private set; }
        public IEnumerable<string> ItemLabels { get; private set; }
        public int ItemCount { get { return ItemLabels.Count(); } }
        public int ItemsPerSet { get; private set; }
        /// <summary>
        /// Create always overwrites this default with its responses argument.
        /// </summary>
        public MaxDiffIncludedResponses AvailableResponses { get; private set; } = MaxDiffIncludedResponses.BestAndWorst;
        public int RespondentCount { get { return _resps.Count; } }
        public NewBuildRespondent GetRespondent(int idx) { return _resps[idx]; }

        private RespondentList<NewBuildRespondent> _resps = new RespondentList<MaxDiff.NewBuildRespondent>();

        private NewDataProvider() { }
        public static NewDataProvider Create(IEnumerable<string> items, int itemsperset, AnchorMethod anchor, MaxDiffIncludedResponses responses)
        {
            NewDataProvider result = new NewDataProvider();
            result.AnchorMethod = anchor;
            result.AvailableResponses = responses;
            // The labels are copied into a list, so later changes to the caller's sequence do not
            // alter ItemLabels or ItemCount.
            List<string> itemlabels = items.ToList();
            result.ItemLabels = itemlabels;
            result.ItemsPerSet = itemsperset;
            return result;
        }

        public RespondentList<NewBuildRespondent>.RespondentListWriter GetRespondentWriter() { return this._resps.GetWriter(); }

        #region IDisposable

        public void Dispose()
        {
            if (this._resps != null)
            {
                this._resps.Dispose();
                this._resps = null;
            }
        }

        #endregion
    }
}
