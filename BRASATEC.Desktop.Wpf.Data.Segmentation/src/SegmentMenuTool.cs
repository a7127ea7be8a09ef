namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using Infragistics.Windows.Ribbon;

    /// <summary>
    /// Ribbon menu of the segment choices of a <see cref="SegmentMenuToolViewModel"/> (its
    /// DataContext): one check box per variable, with its categories beneath it.
    /// </summary>
    public class SegmentMenuTool : MenuTool
    {
        public SegmentMenuTool()
        {
            this.Caption = "Segments";
            this.SetBinding(ItemsSourceProperty, new Binding(nameof(SegmentMenuToolViewModel.SegmentOptions)));

            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(ToggleButton.IsThreeStateProperty, true);
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(SegmentsViewModel.IsChecked)));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(SegmentsViewModel.Name)));
            this.ItemTemplate = new HierarchicalDataTemplate
            {
                ItemsSource = new Binding(nameof(SegmentsViewModel.SubCategories)),
                VisualTree = checkBox,
            };
        }
    }
}
