/*
 * Checks natural text against a Hunspell word list loaded from a dictionary archive, plus an
 * optional list built from custom words. InitializeDictionary must run before any check or
 * suggestion, because the main list is null until then. Each public check splits the text with
 * NaturalTextParser and passes every token to TextHasIssue. Tokens that have no letters, are on
 * the ignore list, or are known to either word list are not issues. GetSingleTextChecker hands
 * this instance to a per-text checker, which calls back into GetAllSpellingIssues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.SpellChecker.DictionaryArchive;
using BRASATEC.Shared.SpellChecker.Abstractions;
using WeCantSpell.Hunspell;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    public class SpellChecker : ISpellChecker
    {
        /// <summary>
        /// The set stores words case-sensitively, but TextHasIssue looks them up ignoring case, so
        /// adding "Foo" also hides "foo".
        /// </summary>
        private readonly HashSet<string> _ignoreAllList;
        private WordList _mainDictionary;
        private WordList _customDictionary;

        public SpellChecker()
        {
            _ignoreAllList = new HashSet<string>();
        }

        public IEnumerable<string> IgnoreAllTexts
        {
            get { return _ignoreAllList; }
        }

        public void InitializeDictionary(string mainDictionaryFileName, string languageCode, IEnumerable<string> customDictionaryWords = null)
        {
            // Blank and whitespace-only names are rejected as well as null.
            if (string.IsNullOrWhiteSpace(mainDictionaryFileName)) 
                throw new ArgumentNullException("mainDictionaryFileName");

            try
            {
                // The dictionary and affix streams for languageCode come from the same archive and
                // are disposed once the word list is built.
                using (var openOfficeExtensionFile = new OpenOfficeExtensionFile(mainDictionaryFileName))
                using (var dictionaryStream = openOfficeExtensionFile.GetDictionaryStream(languageCode))
                using (var affixStream = openOfficeExtensionFile.GetAffixStream(languageCode))
                    _mainDictionary = WordList.CreateFromStreams(dictionaryStream, affixStream);    
            }
            catch
            {
                throw;
            }
            
            // A null or empty word collection builds no custom list.
            if (customDictionaryWords != null && customDictionaryWords.Count() > 0)
            {
                try
                {
                    _customDictionary = WordList.CreateFromWords(customDictionaryWords);    
                }
                catch
                {
                    throw;
                }
                
            }
        }

        public bool HasAnySpellingIssues(string text)
        {
            return NaturalTextParser.Parse(text).Any(x => TextHasIssue(x.Text));
        }

        public int GetSpellingIssuesCount(string text)
        {
            return NaturalTextParser.Parse(text).Count(x => TextHasIssue(x.Text));
        }

        public IEnumerable<SpellCheckIssue> GetAllSpellingIssues(string text)
        {
            return NaturalTextParser.Parse(text).Where(x => TextHasIssue(x.Text)).Select(x => x.ToSpellCheckIssue());
        }

        public void AddToIgnoreAll(params string[] texts)
        {
            _ignoreAllList.AddRange(texts);
        }

        public void AddToIgnoreAll(IEnumerable<string> texts)
        {
            _ignoreAllList.AddRange(texts);
        }

        public ISingleTextSpellChecker GetSingleTextChecker(string text)
        {
            return new SingleTextSpellChecker(this, text);
        }

        public IEnumerable<string> GetSuggestions(string text)
        {
            // Using a set means a word suggested by both lists appears only once.
            var suggestions = new HashSet<string>();
            if (string.IsNullOrWhiteSpace(text) == false)
            {
                // Add suggestions from custom dictionary
                if (_customDictionary != null)
                    suggestions.AddRange(_customDictionary.Suggest(text));

                suggestions.AddRange(_mainDictionary.Suggest(text));
            }

            return suggestions;
        }

        private bool TextHasIssue(string text)
        {
            // Entities are decoded first, so "caf&eacute;" is checked as "café".
            text = HtmlEntity.DeEntitize(text);

            // Tokens without any letter, such as "42" or "--", are never issues.
            if (text.Any(c => char.IsLetter(c)) == false)
                return false;

            if (_ignoreAllList.Contains(text, StringComparer.OrdinalIgnoreCase))
                return false;

            // Check against main dictionary
            if (_mainDictionary.Check(text))
                return false;

            // Check against custom dictionary
            if (_customDictionary?.Check(text) == true)
                return false;
            
            return true;
        }

    }
}
