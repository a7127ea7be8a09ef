/*
 * Checks two behaviours of the HB settings: the view model keeps an unparsable draw count as an
 * error that blocks saving, and loading a settings dictionary that lacks a key leaves that setting
 * at its current value.
 */
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;
using Xunit;

namespace Studio.Tests
{
    public class CvaHbSettingsViewModelTests
    {
        [Fact]
        public void UnparsableDrawsAfterAValidValueCannotBeSaved()
        {
            var viewModel = new CvaHbSettingsViewModel();
            viewModel.ResetSettings();
            viewModel.NumberOfDraws = "2000";
            // The indexer reports the validation error for the named property; null means the
            // value passed.
            Assert.Null(viewModel["NumberOfDraws"]);

            // A trailing letter makes the text unparsable, so the earlier valid value must not
            // carry over.
            viewModel.NumberOfDraws = "2000x";
            Assert.NotNull(viewModel["NumberOfDraws"]);

            Assert.False(viewModel.CanSave());
        }

        [Fact]
        public void LoadingSettingsWithoutABurnInKeyKeepsTheCurrentBurnIn()
        {
            var settings = new CvaHbSettings();
            var dictionary = settings.ToSettingsDictionary("Hb");
            // The key is built from the same prefix and setting name that were used to write the
            // dictionary, so exactly that one entry goes.
            dictionary.Remove(SerializationSettingHelpers.CreateKey("Hb", "BurnInIterations"));

            settings.LoadFromSettingsDictionary("Hb", dictionary);

            // 20000 is the value a new settings object already holds, so it is only kept if
            // loading skips the missing key.
            Assert.Equal(20000, settings.BurnInIterations);
        }
    }
}
