/*
 * Validation rule that passes the text to the provider held in a wrapper and fails with the
 * provider's message when the provider rejects it. A missing wrapper or provider is written to the
 * trace, and the value then passes.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class EditableTextLabelValidationRule : ValidationRule
    {
        public object Wrapper { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (Wrapper is EditableTextLabelValidationInfoProviderWrapper wrapper)
            {
                var provider = wrapper.Provider;
                if (provider != null)
                {
                    // A non-string value reaches the provider as null through the as cast.
                    if (!provider.ValidateText(value as string, out var errorMessage))
                    {
                        return new ValidationResult(false, errorMessage);
                    }
                }
                else
                {
                    Trace.WriteLine($"The provider isn't a IEditableTextLabelValidationInfoProvider ({wrapper.Provider})");
                }
            }
            else
            {
                Trace.WriteLine($"The wrapper isn't a EditableTextLabelValidationInfoProviderWrapper ({Wrapper})");
            }

            // Reached when the provider accepts and on each missing-wrapper or missing-provider
            // path, so those setups never block editing.
            return new ValidationResult(true, null);
        }
    }
}
