using BRASATEC.Data.RespondentFilters.Abstractions;

namespace BRASATEC.Desktop.Data.RespondentFilterInfo
{
    /// <summary>
    /// An ordered list of respondent filters on demographic variables. Variables are numbered from
    /// 1; 0 means no variable chosen.
    /// </summary>
    public interface IRespondentFilterInfo
    {
        bool Enabled { get; set; }

        int FilterCount { get; }

        bool IsFilterValid(int idx);

        void GetRespondentFilter(int idx, ref int variable, ref RespondentFilterComparator comparator, ref double compareValue);

        bool SetRespondentFilter(int idx, int variable, RespondentFilterComparator comparator, double compareValue);

        bool AddRespondentFilter(int variable, RespondentFilterComparator comparator, double compareValue);

        bool RemoveRespondentFilter(int idx);

        /// <summary>
        /// True when the respondent's demographics pass every valid filter.
        /// </summary>
        bool IsQualified(double[] demographics);
    }
}
