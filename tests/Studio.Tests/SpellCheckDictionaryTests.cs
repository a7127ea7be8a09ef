/*
 * Tests the spell-check dialog's view model against the dictionary that the settings view model
 * selects by default. One test opens that dictionary in a Hunspell checker directly, then checks
 * its name and the single issue it finds. The other tests build the dialog's view model through
 * CheckerOver, which sets its private checker, node list, single-text checker and current issue by
 * reflection. They then drive its Ignore, Change and Change All commands and read the first node's
 * resulting text.
 */
using System;
using System.Linq;
using System.Reflection;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class SpellCheckDictionaryTests
    {
        // The build places Dictionaries/en_US.oxt beside the program (here: beside the tests), packed from the
        // system's hunspell-en-us; the settings dialog offers it as the default and the spell checker opens it.
        [Fact]
        public void TheShippedDictionaryIsTheDefaultAndFindsAMisspeltWord()
        {
            var settings = new SpellCheckerSettingsWindowViewModel(LighthouseApplicationSingleton.Instance.ApplicationSettings);
            var dictionary = settings.SelectedDictionary;
            Assert.NotNull(dictionary);

            var checker = new BRASATEC.Shared.SpellChecker.Hunspell.SpellChecker();
            checker.InitializeDictionary(dictionary.FilePath, dictionary.Locale);

            Assert.Equal("English (United States) [en_US]", dictionary.FriendlyName);
            // Assert.Single fails unless the sentence yields exactly one issue, so a dictionary
            // that also flagged another word here would fail the test.
            Assert.Equal("recieve", Assert.Single(checker.GetAllSpellingIssues("Which brand did you recieve in the mail?")).Text);
        }

        [Fact]
        public void ChangeAllLeavesTheLongerWordsThatHoldTheMisspeltOne()
        {
            var texts = new[] { new ProjectTextNode("Q1", "ther house is over there"), new ProjectTextNode("Q2", "Did you recieve it?") };
            var viewModel = CheckerOver(texts);

            viewModel.CustomSuggestion = "their";
            viewModel.ChangeAllCommand.Execute();

            // Change All replaced only the standalone 'ther'; 'there' contains the same letters
            // and is expected unchanged.
            Assert.Equal("their house is over there", texts[0].Value);
        }

        [Fact]
        public void ChangeAfterChangeAllKeepsItsReplacementsAndTheWordsIgnoredBefore()
        {
            var texts = new[] { new ProjectTextNode("Q1", "Teh ther cat and ther colr"), new ProjectTextNode("Q2", "Did you recieve it?") };
            var viewModel = CheckerOver(texts);

            // The first issue, 'Teh', is skipped, so the issue that Change All then acts on is
            // 'ther', and 'Teh' stays as written.
            viewModel.IgnoreCommand.Execute();
            viewModel.CustomSuggestion = "their";
            viewModel.ChangeAllCommand.Execute();
            // After both 'ther' are replaced, the current issue has moved past them to 'colr', the
            // last word of the first text.
            Assert.Equal("colr", viewModel.CurrentIssue.Issue.Text);
            viewModel.CustomSuggestion = "color";
            viewModel.ChangeCommand.Execute();

            Assert.Equal("Teh their cat and their color", texts[0].Value);
        }

        // The dialog's checker over the given texts, at the first issue of the first, as its constructor leaves it
        // for a study with these texts.
        private static SpellCheckerWindowViewModel CheckerOver(params ProjectTextNode[] texts)
        {
            var dictionary = new SpellCheckerSettingsWindowViewModel(LighthouseApplicationSingleton.Instance.ApplicationSettings).SelectedDictionary;
            var checker = new BRASATEC.Shared.SpellChecker.Hunspell.SpellChecker();
            checker.InitializeDictionary(dictionary.FilePath, dictionary.Locale);
            var singleTextChecker = checker.GetSingleTextChecker(texts[0].Value);
            // The view model is created through its parameterless constructor, public or not, and
            // the fields are then set by name. A renamed field makes GetField return null, and the
            // SetValue call then throws.
            var viewModel = (SpellCheckerWindowViewModel)Activator.CreateInstance(typeof(SpellCheckerWindowViewModel), true);
            foreach (var (field, value) in new (string, object)[] { ("_spellChecker", checker), ("_nodesWithIssues", texts.ToList()), ("_singleTextSpellChecker", singleTextChecker), ("_currentSpellCheckIssue", singleTextChecker.GetNextIssue()) })
            {
                typeof(SpellCheckerWindowViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, value);
            }
            return viewModel;
        }
    }
}
