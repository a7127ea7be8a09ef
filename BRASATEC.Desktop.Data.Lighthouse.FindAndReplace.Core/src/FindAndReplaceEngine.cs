/*
 * Runs find and replace over a list of texts that works as a rotating queue, where the text at
 * index 0 is always the one being searched. PrepareSearch must come first: it builds the shared
 * regex and, when the criteria differ from the last snapshot, records the text and caret where the
 * search started. FindNext searches onward from the current Selection and rotates the list
 * whenever the front text has no more matches. It stops at a match, which it writes into
 * Selection, or when it wraps back past the start point. Replace all works in two steps:
 * InitializeReplaceAll computes new values keyed by Id, and FinalizeReplaceAll writes them into
 * the texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Core
{
	public class FindAndReplaceEngine
	{
		/// <summary>
		/// Once a single RunSearch call has taken longer than this, the caller's long-search
		/// callback is invoked, at most once per call.
		/// </summary>
		private const int DefaultLongSearchTimeout = 100; // milliseconds

		private readonly int _longSearchTimeout;

		private Regex _regex;
		/// <summary>
		/// Together with _firstSearchedCaret this marks the wrap boundary, which is the text Id and
		/// caret where the current search began.
		/// </summary>
		private string _firstSearchedNodeId;
		private int _firstSearchedCaret;
		/// <summary>
		/// Set by ShiftStudyText when rotation brings the starting text back to the front, after
		/// which matches beyond the boundary end the search.
		/// </summary>
		private bool _loopedBackToFirstSearchedNode;
		/// <summary>
		/// PrepareSearch compares this snapshot with the current settings to decide whether to
		/// continue the search or start a new one.
		/// </summary>
		private SearchSettings _previousSearchSettings;
		/// <summary>
		/// Decides between Looped and NoMatches once the search is exhausted.
		/// </summary>
		private bool _foundMatch;

		public List<IFindAndReplaceableText> FindAndReplaceableTexts { get; set; } = new List<IFindAndReplaceableText>();
		public SearchSettings SearchSettings { get; set; } = new SearchSettings();
		public Selection Selection { get; set; } = new Selection(0, 0, 0, false);
		/// <summary>
		/// Requires at least one text in the list.
		/// </summary>
		public bool OnFirstSearchedNode => FindAndReplaceableTexts[0].Id == _firstSearchedNodeId;
		public bool IsDirty { get; set; }

		public FindAndReplaceEngine(int? longSearchTimeout = null)
		{
			_longSearchTimeout = longSearchTimeout ?? DefaultLongSearchTimeout;
		}

		public void AppendTexts(IEnumerable<IFindAndReplaceableText> texts)
		{
			foreach (var text in texts)
			{
				FindAndReplaceableTexts.Add(text);
			}
		}

		public void AppendText(IFindAndReplaceableText text)
		{
			FindAndReplaceableTexts.Add(text);
		}

		/// <summary>
		/// If the settings match the snapshot, the regex and looping state are kept, so repeated
		/// calls continue the same search.
		/// </summary>
		public (bool success, string errorMessage) PrepareSearch(bool? overrideReverseSearch = null)
		{
			if (string.IsNullOrEmpty(SearchSettings.FindText))
			{
				return (success: false, errorMessage: FindAndReplaceErrorMessages.EmptyStringMessage);
			}

			bool reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;

			if (_previousSearchSettings == null || !SearchSettings.HasSameSearchCriteria(_previousSearchSettings, reverseSearch))
			{
				// a new search is required (don't continue a previous search)
				ResetLoopingSettings(reverseSearch);

				if (!PrepareRegex(reverseSearch))
				{
					string errorMessage;
					if (SearchSettings.UseRegularExpressions)
					{
						errorMessage = FindAndReplaceErrorMessages.InvalidRegularExpressionMessage;
					}
					else
					{
						errorMessage = FindAndReplaceErrorMessages.InvalidWildcardsMessage;
					}

					return (success: false, errorMessage: errorMessage);
				}
			}

			return (success: true, errorMessage: null);
		}

		private void ResetLoopingSettings(bool reverseSearch)
		{
			_previousSearchSettings = SearchSettings.Clone(reverseSearch);
			// The starting point of a new search is the front text at the current caret.
			_firstSearchedNodeId = FindAndReplaceableTexts[0].Id;
			_firstSearchedCaret = Selection.Caret;
			_loopedBackToFirstSearchedNode = false;
			_foundMatch = false;
		}

		/// <summary>
		/// Builds the pattern from the raw regex, from escaped text converted by the wildcard
		/// rules, or from escaped literal text. Whole word wraps it in \b, so "a.b" becomes
		/// \ba\.b\b. RightToLeft makes Match return the last match in the substring.
		/// </summary>
		private bool PrepareRegex(bool reverseSearch)
		{
			StringBuilder regexString;

			if (SearchSettings.UseRegularExpressions)
			{
				regexString = new StringBuilder(SearchSettings.FindText);
			}
			else if (SearchSettings.UseWildcards)
			{
				var regex = Regex.Escape(SearchSettings.FindText);
				regexString = new StringBuilder(PrepareRegexForWildcards(regex));
			}
			else
			{
				regexString = new StringBuilder(Regex.Escape(SearchSettings.FindText));
			}

			if (SearchSettings.MatchWholeWord)
			{
				regexString.Insert(0, "\\b");
				regexString.Append("\\b");
			}

			var regexOptions = RegexOptions.None;

			if (!SearchSettings.MatchCase)
			{
				regexOptions |= RegexOptions.IgnoreCase;
			}

			if (reverseSearch)
			{
				regexOptions |= RegexOptions.RightToLeft;
			}

			try
			{
				_regex = new Regex(regexString.ToString(), regexOptions);
			}
			catch (ArgumentException)
			{
				_regex = null;
				// Clearing the snapshot forces the next PrepareSearch to rebuild the regex rather
				// than continue.
				_previousSearchSettings = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// The input has already been escaped, so wildcards appear as \? or \*. The lookbehind
		/// accepts them only after an even run of backslashes. For example, "a?b" is escaped to
		/// a\?b and becomes a.b, and "*" becomes .*.
		/// </summary>
		private string PrepareRegexForWildcards(string regex)
		{
			// Replace un-escaped wildcards with equivalent regular expressions.
			// Based on https://stackoverflow.com/a/12925497

			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\?", "."); // unescaped question mark wildcard
			regex = Regex.Replace(regex, @"\\#", @"\d"); // unescaped number sign wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\*", ".*"); // unescaped asterisk wildcard
			regex = Regex.Replace(regex, @"@", "+"); // unescaped at wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\(", "("); // unescaped opening parenthesis wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\)", ")"); // unescaped closing parenthesis wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\[", "["); // unescaped opening square brace wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)\\\{", "{"); // unescaped opening curly brace wildcard
			regex = Regex.Replace(regex, @"!", "^"); // unescaped exclamation mark wildcard
			regex = Regex.Replace(regex, @"(?<=(^|[^\\])(\\\\)*)[<>]", @"\b"); //unescaped <,> angle bracket wildcards

			return regex;
		}

		public FindResult FindNext(bool? overrideReverseSearch = null, Action longSearchAction = null)
		{
			bool reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;

			if (RunSearch(reverseSearch, longSearchAction))
			{
				// After the first success the start point moves to that match, so wrapping ends
				// relative to it.
				if (!_foundMatch)
				{
					_firstSearchedNodeId = FindAndReplaceableTexts[0].Id;
					// In reverse the boundary is the match end, because RunSearch compares reverse
					// matches by their end.
					_firstSearchedCaret = reverseSearch ? Selection.Caret + Selection.Length : Selection.Caret;
				}

				_foundMatch = true;
				return FindResult.Success;
			}

			// Resetting afterwards makes the next call start a fresh search from the current
			// selection.
			var result = _foundMatch ? FindResult.Looped : FindResult.NoMatches;

			ResetLoopingSettings(reverseSearch);
			return result;
		}

		/// <summary>
		/// Each pass searches the front text after firstSearchIndex (forward) or before it
		/// (reverse). On a miss it rotates the list and searches the whole of the next text.
		/// </summary>
		private bool RunSearch(bool reverseSearch, Action longSearchAction)
		{
			int firstSearchIndex = DetermineFirstSearchIndex(reverseSearch);
			DateTime searchStartTime = DateTime.Now;
			bool actionInvoked = false;

			while (true)
			{
				if (!actionInvoked)
				{
					// The time is checked only between texts, so a single slow Match cannot
					// trigger the callback while it runs.
					var timeSpan = DateTime.Now - searchStartTime;
					if (timeSpan.TotalMilliseconds > _longSearchTimeout)
					{
						longSearchAction?.Invoke();
						actionInvoked = true;
					}
				}

				string stringToSearch;
				if (!reverseSearch)
				{
					stringToSearch = FindAndReplaceableTexts[0].Value.Substring(firstSearchIndex);
				}
				else
				{
					stringToSearch = FindAndReplaceableTexts[0].Value.Substring(0, firstSearchIndex);
				}

				Match match = _regex.Match(stringToSearch);

				if (match.Success)
				{
					int offset = match.Index;
					int length = match.Length;
					int caret = match.Index;

					// A reverse substring starts at 0, so its match indexes already hold without a
					// shift.
					if (!reverseSearch)
					{
						offset += firstSearchIndex;
						caret += firstSearchIndex;
					}

					// After wrapping, a match past the start has already been seen. For example,
					// with a start caret of 10 going forward, a match at 12 ends the search.
					if (_loopedBackToFirstSearchedNode)
					{
						if ((!reverseSearch && caret >= _firstSearchedCaret) ||
						    (reverseSearch && (caret + length) <= _firstSearchedCaret))
						{
							return false;
						}
					}

					Selection.Offset = offset;
					Selection.Length = length;
					Selection.Caret = caret;
					Selection.SelectionByUser = false;
					return true;
				}

				if (_loopedBackToFirstSearchedNode)
				{
					return false;
				}

				ShiftStudyText(reverseSearch);
				firstSearchIndex = reverseSearch ? FindAndReplaceableTexts[0].Value.Length : 0;
			}
		}

		/// <summary>
		/// For a non-empty selection left by a previous match, the start moves one character inward
		/// so that match is not found again. For offset 5 and length 3, forward search starts at 6,
		/// and reverse search covers the range [0,7).
		/// </summary>
		private int DetermineFirstSearchIndex(bool reverseSearch)
		{
			int firstSearchIndex = Selection.Offset;

			if (reverseSearch)
			{
				firstSearchIndex += Selection.Length;
			}

			if (!Selection.SelectionByUser && Selection.Length > 0)
			{
				firstSearchIndex += (reverseSearch ? -1 : 1);
			}

			return firstSearchIndex;
		}

		public bool Replace(bool? overrideReverseSearch = null)
		{
			bool reverseSearch = overrideReverseSearch ?? SearchSettings.ReverseSearch;

			string selectionText = GetSelectionText();

			// IsMatch accepts a match anywhere in the selected text, and Replace then expands the
			// substitutions in ReplaceText.
			if (_regex.IsMatch(selectionText))
			{
				string replaceText = _regex.Replace(selectionText, SearchSettings.ReplaceText);
				int newSelectionDestinationSearchCaret = Selection.Offset + replaceText.Length;
				// In reverse search the caret moves back one character but never below 0.
				if (reverseSearch && newSelectionDestinationSearchCaret > 0) newSelectionDestinationSearchCaret--;

				SetSelectionText(replaceText);
				Selection.SetSelectionToOffset(newSelectionDestinationSearchCaret);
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

			// An edit before the start caret shifts the boundary by the change in length. For
			// example, with a caret of 20, replacing 3 characters with 5 at caret 4 moves it to
			// 22.
			if (FindAndReplaceableTexts[0].Id == _firstSearchedNodeId && Selection.Caret < _firstSearchedCaret)
			{
				_firstSearchedCaret += (text.Length - Selection.Length);
			}
		}

		/// <summary>
		/// Leaves the texts unchanged and adds an entry only for texts that had a match. A
		/// duplicate Id makes Add throw.
		/// </summary>
		public IDictionary<string, string> InitializeReplaceAll()
		{
			IDictionary<string, string> replacements = new Dictionary<string, string>();

			foreach (var ftext in FindAndReplaceableTexts)
			{
				bool replaced = false;
				var replacedText = _regex.Replace(ftext.Value, match =>
				{
					replaced = true;
					return match.Result(SearchSettings.ReplaceText);
				});

				if (replaced)
				{
					replacements.Add(ftext.Id, replacedText);
				}
			}

			return replacements;
		}

		public void FinalizeReplaceAll(IDictionary<string, string> replacements)
		{
			foreach (var ftext in FindAndReplaceableTexts)
			{
				if (replacements.ContainsKey(ftext.Id))
				{
					ftext.Value = replacements[ftext.Id];
				}
			}

			// IsDirty is set even when the dictionary is empty.
			IsDirty = true;
		}

		/// <summary>
		/// Forward search sends the front text to the back, and reverse search brings the back text
		/// to the front.
		/// </summary>
		private void ShiftStudyText(bool reverseSearch)
		{
			if (!reverseSearch)
			{
				FindAndReplaceableTexts.Add(FindAndReplaceableTexts.RemoveFromFront());
				Selection.SetSelectionToOffset(0); // put selection caret at beginning of newly shifted text
			}
			else
			{
				FindAndReplaceableTexts.AddToFront(FindAndReplaceableTexts.RemoveFromBack());
				Selection.SetSelectionToOffset(FindAndReplaceableTexts[0].Value.Length); // put selection caret at end of newly shifted text
			}

			if (FindAndReplaceableTexts[0].Id == _firstSearchedNodeId)
			{
				_loopedBackToFirstSearchedNode = true;
			}
		}

		public void SetFirstSearchedCaret(int caret)
		{
			_firstSearchedCaret = caret;
		}
	}

	/// <summary>
	/// Lets an IList act as a double-ended queue, and the remove methods throw on an empty list.
	/// </summary>
	internal static class QueueExtensions
	{
		public static void AddToFront<T>(this IList<T> queue, T item)
		{
			queue.Insert(0, item);
		}

		public static T RemoveFromFront<T>(this IList<T> queue)
		{
			var value = queue[0];
			queue.RemoveAt(0);
			return value;
		}

		public static T RemoveFromBack<T>(this IList<T> queue)
		{
			var value = queue.Last();
			queue.RemoveAt(queue.Count - 1);
			return value;
		}
	}
}
