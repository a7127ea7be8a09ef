using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpellChecker.Abstractions;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    /// <summary>
    /// Steps through the issues of one text, applying ignores and replacements as it goes.
    /// </summary>
    internal class SingleTextSpellChecker : ISingleTextSpellChecker
    {
        private readonly SpellChecker _parentSpellChecker;
        private List<SpellCheckIssue> _issues;
        private readonly HashSet<string> _ignoredAllWords = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        public SingleTextSpellChecker(SpellChecker parentSpellChecker, string text)
        {
            Trace.WriteLine("SingleTextSpellChecker: [" + text + "]");
            
            _parentSpellChecker = parentSpellChecker;

            CurrentFullText = text;

            // Issues are found once up front; later ignore-list or dictionary changes are not seen
            // until Change rescans.
            _issues = _parentSpellChecker.GetAllSpellingIssues(text).ToList();
        }

        public string CurrentFullText { get; private set; }

        public int GetIssueCount()
        {
            return _issues.Count(x => x.Ignored == false);
        }

        /// <summary>
        /// Returns null once every remaining issue is ignored.
        /// </summary>
        public SpellCheckIssue GetNextIssue()
        {
            return _issues.FirstOrDefault(x => x.Ignored == false);
        }

        public void Ignore(SpellCheckIssue issue, bool ignoreAll)
        {
            int issueIndex = GetIssueIndex(issue);
            string issueText = issue.Text;

            // Ignore the issue at index
            _issues[issueIndex].Ignored = true;

            // If this is to be ignored for the remainder of this SpellChecker instance
            if (ignoreAll == true)
            {
                _ignoredAllWords.Add(issueText);
                // Start checking the list for other instances of the same word from our index
                for (int j = issueIndex + 1; j < _issues.Count; j++)
                {
                    // Case-insensitive match, so ignoring "Teh" also ignores "teh" further on.
                    // Earlier issues are left untouched.
                    if (string.Compare(_issues[j].Text, issueText, true) == 0)
                    {
                        _issues[j].Ignored = true;
                    }
                }
            }     
        }

        /// <summary>
        /// Edits the text first, then rebuilds issues from the changed issue onward so later
        /// offsets stay valid after a length change.
        /// </summary>
        public void Change(SpellCheckIssue issue, string newText)
        {
            // Replace the original issue text with the new text
            CurrentFullText = CurrentFullText.Remove(issue.Offset, issue.Length).Insert(issue.Offset, newText);

            // Remove all issues from _issues, from current issue index and onwards
            int issueIndex = GetIssueIndex(issue);
            // Issues before the changed one are kept with their ignore flags, since their offsets
            // do not move.
            while (_issues.Count > issueIndex)
                _issues.RemoveAt(issueIndex);

            // Locate all issues in the changed text
            List<SpellCheckIssue> newIssues = _parentSpellChecker.GetAllSpellingIssues(CurrentFullText).ToList();
            
            // Start from the position of the suggestion we've used
            for(int j = issueIndex; j < newIssues.Count; j++)
            {
                if (_ignoredAllWords.Contains(newIssues[j].Text))
                    newIssues[j].Ignored = true;
                _issues.Add(newIssues[j]);
            }
        }

        /// <summary>
        /// Throws when the issue is not in the list, for example one already dropped by an earlier
        /// Change.
        /// </summary>
        private int GetIssueIndex(SpellCheckIssue issue)
        {
            // Locate the index of the issue that we are applying to
            var issueIndex = _issues.IndexOf(x => x.IsMatch(issue));
            if(issueIndex == -1)
                throw new Exception("Could not locate issue");

            return issueIndex;
        }
    }
}
