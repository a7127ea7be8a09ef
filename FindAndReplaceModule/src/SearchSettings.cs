/*
 * Holds search options, keeping wildcards and regular expressions mutually exclusive, and lets the
 * engine copy and compare the criteria that decide whether its regex must be rebuilt.
 */
namespace FindAndReplaceModule
{
    public class SearchSettings
    {
        private bool _useWildcards;
        private bool _useRegularExpressions;

        public string FindText { get; set; } = string.Empty;
        public string ReplaceText { get; set; } = string.Empty;
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        /// <summary>
        /// Setting either mode to true clears the other; setting it to false leaves the other
        /// unchanged.
        /// </summary>
        public bool UseWildcards
        {
            get => _useWildcards;
            set
            {
                _useWildcards = value;

                if (value)
                    UseRegularExpressions = false;
            }
        }
        public bool UseRegularExpressions
        {
            get => _useRegularExpressions;
            set
            {
                _useRegularExpressions = value;

                if (value)
                    UseWildcards = false;
            }
        }
        public bool ReverseSearch { get; set; }

        /// <summary>
        /// Takes the direction as a parameter so the copy records the effective one, which may be
        /// an override.
        /// </summary>
        public SearchSettings DeepCopy(bool reverseSearch)
        {
            return new SearchSettings
            {
                FindText = FindText,
                ReplaceText = ReplaceText,
                MatchCase = MatchCase,
                MatchWholeWord = MatchWholeWord,
                UseWildcards = UseWildcards,
                UseRegularExpressions = UseRegularExpressions,
                ReverseSearch = reverseSearch
            };
        }

        /// <summary>
        /// ReplaceText is not compared, since the regex is built without it; direction is compared
        /// against the given value.
        /// </summary>
        public bool HasSameSearchCriteria(SearchSettings otherSettings, bool reverseSearch)
        {
            return (FindText == otherSettings.FindText
                && MatchCase == otherSettings.MatchCase
                && MatchWholeWord == otherSettings.MatchWholeWord
                && UseWildcards == otherSettings.UseWildcards
                && UseRegularExpressions == otherSettings.UseRegularExpressions
                && reverseSearch == otherSettings.ReverseSearch);
        }
    }
}
