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
            Assert.Null(viewModel["NumberOfDraws"]);

            // An invalid value after a valid one must replace the earlier result, and CanSave must
            // then refuse.
            viewModel.NumberOfDraws = "2000x";
            Assert.NotNull(viewModel["NumberOfDraws"]);

            Assert.False(viewModel.CanSave());
        }
    }
}
