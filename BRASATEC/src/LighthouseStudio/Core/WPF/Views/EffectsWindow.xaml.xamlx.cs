/*
 * Adds one grid column per attribute label when an Infragistics grid initializes its field layout,
 * and binds each column by index to the view model's Effects list. A separate StyleSelector
 * chooses, for each cell, between two styles taken from the window's resources. The
 * FieldLayoutInitialized handler needs DataContext to already be an EffectsViewModel when the grid
 * raises the event.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using LighthouseStudio.Core.ViewModels;

namespace LighthouseStudio.Core.WPF.Views;

[ExcludeFromCodeCoverage]
public partial class EffectsWindow
{
    public EffectsWindow()
    {
        InitializeComponent();
    }

    public EffectsViewModel ViewModel => DataContext as EffectsViewModel;

    private void DataGrid1_FieldLayoutInitialized(object sender, FieldLayoutInitializedEventArgs e)
    {
        int n = ViewModel.AttributeLabels.Count;

        // A missing key or a resource that is not a Style gives null here, and that null is passed
        // to the selector unchanged.
        Style enabled  = Resources["CVP_enabled"] as Style;
        Style disabled = Resources["CVP_disabled"] as Style;

        for (int i = 0; i < n; i++)
        {
            // The path Effects[i] ties column i to element i of Effects, so AttributeLabels and
            // Effects must line up by index; for example, the label at index 2 edits Effects[2],
            // and TwoWay mode writes changes back.
            Binding ageBinding = new Binding($"Effects[{i}]") {Mode = BindingMode.TwoWay};

            Field f = new Field
            {
                Name             = ViewModel.AttributeLabels[i],
                BindingType      = BindingType.AlternateBinding,
                AlternateBinding = ageBinding,
                Width            = new FieldLength(34),
                Height           = new FieldLength(34),
                AllowResize      = false,
                Settings = new FieldSettings
                {
                    CellValuePresenterStyleSelector = new CVPStyleSelector_Field(enabled, disabled)
                }
            };

            // Cells in these columns are edited as bool values.
            f.Settings.EditAsType = typeof(bool);

            e.FieldLayout.Fields.Add(f);
        }
    }
}

[ExcludeFromCodeCoverage]
internal class CVPStyleSelector_Field : StyleSelector
{
    private readonly Style _enabled;
    private readonly Style _disabled;

    internal CVPStyleSelector_Field(Style enabled, Style disabled)
    {
        _enabled  = enabled;
        _disabled = disabled;
    }

    public override Style SelectStyle
       (object              item
      , System.Windows.DependencyObject container)
    {
        // Any bool item gets the enabled style, whether it is true or false; a non-bool or null
        // item gets the disabled style.
        if (item is bool isEnabled)
            return _enabled;

        return _disabled;
    }
}
