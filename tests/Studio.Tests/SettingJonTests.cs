/*
 * Checks that a SettingJon<int> built from 5 reports no error for Value and gives 5 as
 * ValidatedValue.
 */
using BRASATEC.LighthouseStudio.ViewModels;
using Xunit;

namespace Studio.Tests
{
    public class SettingJonTests
    {
        [Fact]
        public void ASettingWithoutBoundsAcceptsANonZeroValue()
        {
            var setting = new SettingJon<int>(5);

            Assert.Null(setting[nameof(setting.Value)]);
            Assert.Equal(5, setting.ValidatedValue);
        }
    }
}
