/*
 * Runs find, find-next and replace over a deque of texts whose front item is the one FindNext and
 * Replace work on, with Selection marking the current match inside it. PrepareSearch must succeed
 * first: it records history and, when the criteria or direction change, builds the shared _regex
 * and resets the wrap-around state. FindNext searches from the selection and rotates the deque to
 * further texts until it finds a match or comes back around to where the search began. Options and
 * recent strings are loaded from and saved to the forms settings store.
 */
using Nito.Collections;
using Shared.FormSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace FindAndReplaceModule
{
    public class FindAndReplaceEngine
    {
        IFormsSettings _formsSettings;

        private static readonly string _findTextHistorySetting = "Find_And_Replace.Find";
        private static readonly string _replaceTextHistorySetting = "Find_And_Replace.Replace";
        private static readonly string _matchCaseSetting = "Find_And_Replace.Match_Case";
        private static readonly string _matchWholeWordSetting = "Find_And_Replace.Match_Whole_Word";
        private static readonly string _useWildcardsSetting = "Find_And_Replace.Use_Wildcards";
        private static readonly string _useRegularExpressionsSetting = "Find_And_Replace.Use_Regular_Expressions";
        private static readonly string _reverseSearchSetting = "Find_And_Replace.Reverse_Search";
        
        private const int _longSearchTimeout = 100;
        private const int _numberOfSearchesSaved = 10;
        private const string _findTextSetting = "Find_And_Replace";

        private Regex _regex;
        /// <summary>
        /// Where the current search began, moved to the first hit once one is found; reaching it
        /// again after wrapping ends the search.
        /// </summary>
        private string _firstSearchedNodeId;
        private int _firstSearchedCaret;
        /// <summary>
        /// Set once rotation returns to the first searched text; after that, no match or a match
        /// past the boundary ends RunSearch.
        /// </summary>
        private bool _loopedBackToFirstSearchedNode;
        /// <summary>
        /// Criteria and direction that _regex was built from; null forces PrepareSearch to rebuild
        /// it.
        /// </summary>
        private SearchSettings _previousSearchSettings;
        /// <summary>
        /// Lets a failing FindNext report Looped rather than NoMatches if anything was found since
        /// the last reset.
        /// </summary>
        private bool _foundMatch;

        public bool OnFirstSearchedNode
        {
            get { return FindAndReplaceableTexts[0].Id == _firstSearchedNodeId; }
        }

        public bool IsDirty
        {
            get;
            set;
        }

        /// <summary>
        /// Index 0 is the current text and is read directly, so the deque must hold a text before
        /// searching.
        /// </summary>
        public Deque<IFindAndReplaceableText> FindAndReplaceableTexts { get; set; } = new Deque<IFindAndReplaceableText>();

        public SearchSettings SearchSettings { get; set; } = new SearchSettings();

        public IList<string> FindTextHistory { get; set; } = new List<string>();

        public IList<string> ReplaceTextHistory { get; set; } = new List<string>();

        public Selection Selection { get; set; } = new Selection(0, 0, 0);

        public FindAndReplaceEngine(IFormsSettings formsSettings)
        {
            _formsSettings = formsSettings ?? throw new ArgumentNullException(nameof(formsSettings), FindAndReplaceErrorMessages.NullFormsSettingsParameterMessage);

            LoadSettings();
        }

        public void AppendTexts(IEnumerable<IFindAndReplaceableText> texts)
        {
            foreach (var text in texts)
                FindAndReplaceableTexts.AddToBack(text);
        }

        public void AppendText(IFindAndReplaceableText text)
        {
            FindAndReplaceableTexts.AddToBack(text);
        }

        /// <summary>
        /// History is updated before validation, so the strings are recorded even when it fails.
        /// The regex and loop state are rebuilt only when HasSameSearchCriteria reports a change,
        /// so repeated calls keep wrapping progress and a new replace text alone resets nothing.
        /// </summary>
        public (bool ok, string errorMessage) PrepareSearch(bool? overrideReverseSearch = null)
        {
            AddToSearchCriteriaHistory();

            if (string.IsNullOrEmpty(SearchSettings.FindText))
                return (false, FindAndReplaceErrorMessages.EmptyStringMessage);

            var reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;

            if (_previousSearchSettings == null || !SearchSettings.HasSameSearchCriteria(_previousSearchSettings, reverseSearch))
            {
                ResetLoopingSettings(reverseSearch);

                if (!PrepareRegex(reverseSearch))
                    return (false, SearchSettings.UseRegularExpressions ? FindAndReplaceErrorMessages.InvalidRegularExpressionMessage
                                                                         : FindAndReplaceErrorMessages.InvalidWildcardsMessage);
            }

            return (true, null);
        }

        private void ResetLoopingSettings(bool reverseSearch)
        {
            // Stores the effective direction, so an override the other way counts as changed
            // criteria.
            _previousSearchSettings = SearchSettings.DeepCopy(reverseSearch);
            _firstSearchedNodeId = FindAndReplaceableTexts[0].Id;
            _firstSearchedCaret = Selection.Caret;
            _loopedBackToFirstSearchedNode = false;
            _foundMatch = false;
        }

        /// <summary>
        /// A raw pattern takes precedence over wildcards, which take precedence over escaped
        /// literal text. On a compile error it clears _regex and _previousSearchSettings so the
        /// next PrepareSearch tries again.
        /// </summary>
        private bool PrepareRegex(bool reverseSearch)
        {
            StringBuilder regex;

            if (SearchSettings.UseRegularExpressions)
            {
                regex = new StringBuilder(SearchSettings.FindText);
            }
            else if (SearchSettings.UseWildcards)
            {
                regex = new StringBuilder(PrepareRegexForWildcards(Regex.Escape(SearchSettings.FindText)));
            }
            else
            {
                regex = new StringBuilder(Regex.Escape(SearchSettings.FindText));
            }

            if (SearchSettings.MatchWholeWord)
            {
                regex.Insert(0, "\\b");
                regex.Append("\\b");
            }

            RegexOptions option = RegexOptions.Compiled;
            if (!SearchSettings.MatchCase)
            {
                option |= RegexOptions.IgnoreCase;
            }
            if (reverseSearch)
            {
                // RightToLeft makes Match return the last occurrence, which RunSearch relies on
                // when searching a prefix backwards.
                option |= RegexOptions.RightToLeft;
            }

            try
            {
                _regex = new Regex(regex.ToString(), option);
            }
            catch (ArgumentException)
            {
                _regex = null;
                _previousSearchSettings = null;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Works on Regex.Escape output: ? becomes any one character, # a digit, * any run, @ the +
        /// quantifier, ( ) [ { live syntax again, ! a caret, and &lt; or &gt; a word boundary. The
        /// lookbehind requires an even run of backslashes before the escape, so the second half of
        /// an escaped backslash is not mistaken for one. Example: a?c* escapes to a\?c\* and
        /// becomes a.c.*
        /// </summary>
        private string PrepareRegexForWildcards(string regex)
        {
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\?", ".");
            regex = Regex.Replace(regex, @"\\#", "\\d");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\*", ".*");
            regex = Regex.Replace(regex, "@", "+");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\(", "(");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\)", ")");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\[", "[");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\{", "{");
            regex = Regex.Replace(regex, "!", "^");
            regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)[<>]", "\\b");

            return regex;
        }

        /// <summary>
        /// The first success after a reset moves the boundary to this match, its start going
        /// forward or its end going back, so a full wrap stops just before it. On failure the loop
        /// state is reset and the result is Looped if anything was found since, else NoMatches.
        /// </summary>
        public FindResult FindNext(bool? overrideReverseSearch = null, Action longSearchAction = null)
        {
            var reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;

            if (RunSearch(reverseSearch, longSearchAction))
            {
                if (!_foundMatch)
                {
                    _firstSearchedNodeId = FindAndReplaceableTexts[0].Id;
                    _firstSearchedCaret = reverseSearch ? Selection.Caret + Selection.Length : Selection.Caret;
                }

                _foundMatch = true;

                return FindResult.Success;
            }

            var findResult = _foundMatch ? FindResult.Looped : FindResult.NoMatches;

            ResetLoopingSettings(reverseSearch);

            return findResult;
        }

        /// <summary>
        /// Returns true after selecting a match; returns false once back on the first searched text
        /// with nothing left before the boundary.
        /// </summary>
        private bool RunSearch(bool reverseSearch, Action longSearchAction)
        {
            var startIndex = DetermineFirstSearchIndex(reverseSearch);
            var start = DateTime.Now;
            var longSearchActionInvoked = false;

            while (true)
            {
                //Notifies when a search is taking longer than 100 milliseconds, so the calling
                //module can signal this with a wait cursor or some other signal
                if (!longSearchActionInvoked && (DateTime.Now - start).TotalMilliseconds > _longSearchTimeout)
                {
                    longSearchAction?.Invoke();

                    longSearchActionInvoked = true;
                }

                string modifiedStudyText;

                // Forward searches the tail from startIndex; reverse searches the head up to it,
                // whose match indices are already whole-text positions, so only forward results
                // add startIndex back.
                if (!reverseSearch)
                {
                    modifiedStudyText = FindAndReplaceableTexts[0].Value.Substring(startIndex);
                }
                else
                {
                    modifiedStudyText = FindAndReplaceableTexts[0].Value.Substring(0, startIndex);
                }

                var match = _regex.Match(modifiedStudyText);

                if (match.Success)
                {
                    var selectionOffset = match.Index;
                    var length = match.Length;
                    var caret = match.Index;

                    if (!reverseSearch)
                    {
                        selectionOffset += startIndex;
                        caret += startIndex;
                    }

                    if (_loopedBackToFirstSearchedNode)
                    {
                        // Forward, a match starting at or after the boundary was already seen;
                        // backward, one ending at or before it was.
                        if ((!reverseSearch && caret >= _firstSearchedCaret) || (reverseSearch && (caret + length) <= _firstSearchedCaret))
                            return false;
                    }

                    Selection.Offset = selectionOffset;
                    Selection.Length = length;
                    Selection.Caret = caret;
                    Selection.SelectionByUser = false;

                    return true;
                }

                if (_loopedBackToFirstSearchedNode)
                    return false;

                ShiftStudyText(reverseSearch);

                // After rotating, the new text is searched in full: from 0 forward or from its end
                // backwards.
                startIndex = reverseSearch ? FindAndReplaceableTexts[0].Value.Length : 0;
            }
        }

        /// <summary>
        /// When the selection is a match the search placed, it steps one character inward so that
        /// match is not found again. Example: a match at 5 of length 3 gives 6 forward, or 5 + 3 -
        /// 1 = 7 backward, a prefix that cuts off the match.
        /// </summary>
        private int DetermineFirstSearchIndex(bool reverseSearch)
        {
            var startIndex = Selection.Offset;

            if (reverseSearch)
                startIndex += Selection.Length;

            if (!Selection.SelectionByUser && Selection.Length > 0)
                startIndex += reverseSearch ? -1 : 1;

            return startIndex;
        }

        /// <summary>
        /// Only replaces when _regex matches inside the selection, then collapses it to the end of
        /// the replacement, one further left when going backwards: a 5-character replacement at
        /// offset 10 leaves the caret at 15, or 14.
        /// </summary>
        public bool Replace(bool? overrideReverseSearch = null)
        {
            var reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;
            var selectedText = GetSelectionText();

            if (_regex.IsMatch(selectedText))
            {
                var replacedText = _regex.Replace(selectedText, SearchSettings.ReplaceText);
                var selectionEnd = Selection.Offset + replacedText.Length;

                if (reverseSearch && selectionEnd > 0)
                    selectionEnd--;

                SetSelectionText(replacedText);
                Selection.SetSelectionToOffset(selectionEnd);
                IsDirty = true;

                return true;
            }

            return false;
        }

        private string GetSelectionText()
        {
            return FindAndReplaceableTexts[0].Value.Substring(Selection.Offset, Selection.Length);
        }

        private void SetSelectionText(string text)
        {
            FindAndReplaceableTexts[0].Value = FindAndReplaceableTexts[0].Value
                            .Remove(Selection.Offset, Selection.Length)
                            .Insert(Selection.Offset, text);

            // Edits before the boundary on the first searched text shift it by the length change:
            // replacing 3 characters with 5 moves a boundary at 20 to 22.
            if (FindAndReplaceableTexts[0].Id == _firstSearchedNodeId && Selection.Caret < _firstSearchedCaret)
                _firstSearchedCaret += text.Length - Selection.Length;
        }

        /// <summary>
        /// Computes new values for every text with at least one match, keyed by Id, without
        /// changing any; duplicate Ids make Dictionary.Add throw. Uses _regex, so PrepareSearch
        /// must have succeeded.
        /// </summary>
        public IDictionary<string, string> InitializeReplaceAll()
        {
            IDictionary<string, string> replacements = new Dictionary<string, string>();

            foreach (var node in FindAndReplaceableTexts)
            {
                var replaceMade = false;
                // The evaluator runs per match, so replaceMade flags any replacement; match.Result
                // expands substitutions in ReplaceText.
                var replacedText = _regex.Replace(node.Value, match =>
                {
                    replaceMade = true;
                    return match.Result(SearchSettings.ReplaceText);
                });

                if (replaceMade)
                {
                    replacements.Add(node.Id, replacedText);
                }
            }

            return replacements;
        }

        /// <summary>
        /// Writes computed values back by Id and marks the engine dirty, even for an empty map.
        /// </summary>
        public void FinalizeReplaceAll(IDictionary<string, string> replacements)
        {
            foreach (var node in FindAndReplaceableTexts)
            {
                if (replacements.ContainsKey(node.Id))
                    node.Value = replacements[node.Id];
            }

            IsDirty = true;
        }

        /// <summary>
        /// Brings the next text (forward) or previous one (backward) to index 0 with an empty
        /// selection at its start or end, and notes arrival at the first searched text.
        /// </summary>
        private void ShiftStudyText(bool reverseSearch)
        {
            if (!reverseSearch)
            {
                FindAndReplaceableTexts.AddToBack(FindAndReplaceableTexts.RemoveFromFront());

                Selection.SetSelectionToOffset(0);
            }
            else
            {
                FindAndReplaceableTexts.AddToFront(FindAndReplaceableTexts.RemoveFromBack());

                Selection.SetSelectionToOffset(FindAndReplaceableTexts[0].Value.Length);
            }

            if (FindAndReplaceableTexts[0].Id == _firstSearchedNodeId)
                _loopedBackToFirstSearchedNode = true;
        }

        private void AddToSearchCriteriaHistory()
        {
            AddToSearchCriteriaHistory(FindTextHistory, SearchSettings.FindText);
            AddToSearchCriteriaHistory(ReplaceTextHistory, SearchSettings.ReplaceText);
        }

        /// <summary>
        /// Moves a non-blank entry to the front, dropping an older copy, and keeps the ten most
        /// recent: adding b to [a, b, c] gives [b, a, c].
        /// </summary>
        private void AddToSearchCriteriaHistory(IList<string> collection, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                collection.Remove(text);
                collection.Insert(0, text);

                while (collection.Count > _numberOfSearchesSaved)
                {
                    collection.RemoveAt(_numberOfSearchesSaved);
                }
            }
        }

        /// <summary>
        /// Blank stored history entries are skipped; regular expressions are set after wildcards,
        /// so if both were stored true only regular expressions stay on.
        /// </summary>
        private void LoadSettings()
        {
            _formsSettings.Load();

            foreach (var setting in _formsSettings.GetSetting(_findTextHistorySetting, new string[] { }).Where(s => !string.IsNullOrWhiteSpace(s)))
            {
                FindTextHistory.Add(setting);
            }

            foreach (var setting in _formsSettings.GetSetting(_replaceTextHistorySetting, new string[] { }).Where(s => !string.IsNullOrWhiteSpace(s)))
            {
                ReplaceTextHistory.Add(setting);
            }

            SearchSettings.MatchCase = _formsSettings.GetSetting(_matchCaseSetting, false);
            SearchSettings.MatchWholeWord = _formsSettings.GetSetting(_matchWholeWordSetting, false);
            SearchSettings.UseWildcards = _formsSettings.GetSetting(_useWildcardsSetting, false);
            SearchSettings.UseRegularExpressions = _formsSettings.GetSetting(_useRegularExpressionsSetting, false);
            SearchSettings.ReverseSearch = _formsSettings.GetSetting(_reverseSearchSetting, false);
        }

        public void SaveSettings()
        {
            _formsSettings.Load();

            _formsSettings.SetSetting(_findTextHistorySetting, FindTextHistory.ToArray());
            _formsSettings.SetSetting(_replaceTextHistorySetting, ReplaceTextHistory.ToArray());
            _formsSettings.SetSetting(_matchCaseSetting, SearchSettings.MatchCase);
            _formsSettings.SetSetting(_matchWholeWordSetting, SearchSettings.MatchWholeWord);
            _formsSettings.SetSetting(_useWildcardsSetting, SearchSettings.UseWildcards);
            _formsSettings.SetSetting(_useRegularExpressionsSetting, SearchSettings.UseRegularExpressions);
            _formsSettings.SetSetting(_reverseSearchSetting, SearchSettings.ReverseSearch);

            _formsSettings.Save();
        }

        public void SetFirstSearchedCaret(int caret)
        {
            _firstSearchedCaret = caret;
        }
    }
}
