namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using BRASATEC.Desktop.Wpf.Application;
    using Infragistics.Windows.Ribbon;

    /// <summary>
    /// Ribbon menu of the weighting choices of a <see cref="SegmentMenuToolViewModel"/> (its
    /// DataContext): one check box per choice, of which the view model keeps exactly one checked.
    /// </summary>
    public class WeightingMenuTool : MenuTool
    {
        public WeightingMenuTool()
        {
            this.Caption = "Weighting";
            this.SetBinding(ItemsSourceProperty, new Binding(nameof(SegmentMenuToolViewModel.WeightOptions)));

            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(CheckBoxOption.IsChecked)));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(CheckBoxOption.Label)));
            this.ItemTemplate = new DataTemplate { VisualTree = checkBox };
        }
    }
}
