/*
 * Holds coded respondents for estimation in a RespondentList and exposes the labels, set size and
 * variable count through IMaxDiffDataProvider. Create fixes the settings, and respondents go in
 * through the writer from GetRespondentWriter and come back by index. Dispose releases the list
 * and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Holds coded respondents for estimation. Without anchoring, and with Constant anchoring, there
    /// is one variable fewer than items, matching Build and the dummy-coded export.
    /// </summary>
    public class DataProvider : IMaxDiffDataProvider, IDisposable
    {
        public AnchorMethod AnchorMethod { get; private set; }
        public IEnumerable<string> ItemLabels { get; private set; }
        public int VariableCount { get; private set; }
        public int ItemsPerSet { get; private set; }
        public int RespondentCount { get { return _resps.Count; } }
        public BuildRespondent GetRespondent(int idx) { return _resps[idx]; }

        private RespondentList<BuildRespondent> _resps = new RespondentList<MaxDiff.BuildRespondent>();

        private DataProvider() { }
        public static DataProvider Create(IEnumerable<string> items, int itemsperset, AnchorMethod anchor)
        {
            DataProvider result = new DataProvider();
            result.AnchorMethod = anchor;
            // The label sequence is kept as passed, not copied. Count() enumerates it once here,
            // so VariableCount does not follow later changes. Example: 5 labels give 4 variables
            // under None or Constant, and 5 under any other anchor method.
            result.ItemLabels = items;
            if (anchor == AnchorMethod.None || anchor == AnchorMethod.Constant)
                result.VariableCount = items.Count() - 1;
            else
                result.VariableCount = items.Count();
            result.ItemsPerSet = itemsperset;
            return result;
        }

        public RespondentList<BuildRespondent>.RespondentListWriter GetRespondentWriter() { return this._resps.GetWriter(); }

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
