/*
 * DependencyObject holding an IEditableTextLabelValidationInfoProvider, so the provider can be set
 * by data binding and then read by EditableTextLabelValidationRule, whose Wrapper is a plain CLR
 * property that cannot be a binding target itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class EditableTextLabelValidationInfoProviderWrapper : DependencyObject
    {
        public IEditableTextLabelValidationInfoProvider Provider
        {
            get => (IEditableTextLabelValidationInfoProvider)GetValue(ProviderProperty);
            set => SetValue(ProviderProperty, value);
        }

        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register(
                "Provider",
                typeof(IEditableTextLabelValidationInfoProvider),
                typeof(EditableTextLabelValidationInfoProviderWrapper),
                new PropertyMetadata(null));
    }
}
