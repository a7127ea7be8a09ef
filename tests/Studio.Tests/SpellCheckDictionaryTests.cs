using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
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
            Assert.Equal("recieve", Assert.Single(checker.GetAllSpellingIssues("Which brand did you recieve in the mail?")).Text);
        }
    }
}
