/*
 * Checks a numeric setting view model's text validation: text that does not parse, or that lies
 * outside the bounds, is invalid and has no validated value. An empty text is valid only when the
 * setting allows no value.
 */
using BRASATEC.Desktop.Wpf.Application;
using Xunit;

namespace StudioWpf.Tests
{
    public class ValidatingNumericSettingViewModelTests
    {
        [Fact]
        public void OnlyANumberWithinTheBoundsIsValidated()
        {
            int changes = 0;
            // The callback counts changes, and the three assignments of Value below give 3, so
            // each assignment raises it whether the text is valid or not.
            var setting = new ValidatingNumericSettingViewModel<int>(defaultValue: 12, minValue: 0, maxValue: 150, onChanged: () => changes++);
            Assert.Equal(12, setting.ValidatedValue);

            setting.Value = "151";
            Assert.False(setting.IsValid);
            Assert.Null(setting.ValidatedValue);

            setting.Value = "abc";
            Assert.False(setting.IsValid);

            setting.Value = "150";
            Assert.True(setting.IsValid);
            Assert.Equal(150, setting.ValidatedValue);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void AnEmptyValueIsValidOnlyWhereAllowed()
        {
            var required = new ValidatingNumericSettingViewModel<int>(minValue: 1, maxValue: 99999);
            var optional = new ValidatingNumericSettingViewModel<int>(minimum: 1, maximum: 99999999, emptyIsNoValue: true);

            // With no default given, the required setting starts empty and is therefore invalid.
            Assert.False(required.IsValid);
            Assert.True(optional.IsValid);
            Assert.Null(optional.ValidatedValue);
        }
    }
}
