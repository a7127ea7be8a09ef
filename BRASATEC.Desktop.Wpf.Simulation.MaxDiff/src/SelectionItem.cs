/*
 * Bindable row holding a label with fixed validity and dirty flags, plus a check state whose
 * changes raise property-change notification.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
internal class SelectionItem : BindableBase
{
    /// <summary>
    /// The default true is always overwritten by the constructor argument.
    /// </summary>
    private bool _isChecked = true;

    public SelectionItem(string label, bool isValid, bool isDirty, bool isChecked)
    {
        Label = label;
        IsValid = isValid;
        IsDirty = isDirty;
        IsChecked = isChecked;
    }

    public string Label { get; }
    public bool IsValid { get; }
    public bool IsDirty { get; }

    public bool IsChecked
    {
        get => _isChecked;
        set => SetProperty(ref _isChecked, value);
    }
}
