/*
 * Holds the options for a find-and-replace search, with the find and replace strings starting as
 * empty. The setters keep wildcard and regular-expression matching mutually exclusive. Internal
 * helpers copy the options with a chosen direction and compare the matching criteria against
 * another instance.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions
{
    public class SearchSettings
    {
        public string FindText { get; set; } = string.Empty;

        public string ReplaceText { get; set; } = string.Empty;

        public bool ReverseSearch { get; set; }

        public bool MatchCase { get; set; }

        public bool MatchWholeWord { get; set; }

        /// <summary>
        /// Turning this on clears UseRegularExpressions, and that setter does the same in reverse,
        /// so at most one of the two is true; turning either off leaves the other as it was.
        /// </summary>
        public bool UseWildcards
        {
            get => _useWildcards;
            set
            {
                _useWildcards = value;
                if (value)
                {
                    UseRegularExpressions = false;
                }
            }
        }
        public bool UseRegularExpressions
        {
            get => _useRegularExpressions;
            set
            {
                _useRegularExpressions = value;
                if (value)
                {
                    UseWildcards = false;
                }
            }
        }

        /// <summary>
        /// Copies every option but the direction, which the caller supplies. Copying wildcards
        /// before regex keeps the source's exclusivity, since at most one of them is true.
        /// </summary>
        internal SearchSettings Clone(bool reverseSearch)
        {
            return new SearchSettings
            {
                FindText = this.FindText,
                ReplaceText = this.ReplaceText,
                MatchCase = this.MatchCase,
                MatchWholeWord = this.MatchWholeWord,
                UseWildcards = this.UseWildcards,
                UseRegularExpressions = this.UseRegularExpressions,
                ReverseSearch = reverseSearch
            };
        }

        /// <summary>
        /// ReplaceText is not compared, and the reverseSearch argument is checked against the other
        /// instance's direction, not this instance's own.
        /// </summary>
        internal bool HasSameSearchCriteria(SearchSettings otherSettings, bool reverseSearch)
        {
            return FindText == otherSettings.FindText &&
                   MatchCase == otherSettings.MatchCase &&
                   MatchWholeWord == otherSettings.MatchWholeWord &&
                   UseWildcards == otherSettings.UseWildcards &&
                   UseRegularExpressions == otherSettings.UseRegularExpressions &&
                   reverseSearch == otherSettings.ReverseSearch;
        }

        private bool _useWildcards;
        private bool _useRegularExpressions;
    }
}
