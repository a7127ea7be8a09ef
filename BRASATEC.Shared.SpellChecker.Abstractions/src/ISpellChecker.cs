/*
 * Contract for a spell checker built from a main dictionary file and a language code that checks
 * whole texts, gives suggestions and creates per-text checkers.
 */
using System.Collections.Generic;

namespace BRASATEC.Shared.SpellChecker.Abstractions
{
    public interface ISpellChecker
    {
        IEnumerable<string> IgnoreAllTexts { get; }
        /// <summary>
        /// The custom word list defaults to null, so callers may pass only the dictionary file name
        /// and language code.
        /// </summary>
        void InitializeDictionary(string mainDictionaryFileName, string languageCode, IEnumerable<string> customDictionaryWords = null);
        bool HasAnySpellingIssues(string text);
        int GetSpellingIssuesCount(string text);
        IEnumerable<SpellCheckIssue> GetAllSpellingIssues(string text);
        void AddToIgnoreAll(params string[] texts);
        void AddToIgnoreAll(IEnumerable<string> texts);
        ISingleTextSpellChecker GetSingleTextChecker(string text);
        IEnumerable<string> GetSuggestions(string text);
    }
}
