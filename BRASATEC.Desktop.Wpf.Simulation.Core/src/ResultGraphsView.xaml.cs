/*
 * Code-behind for the results chart control: it adds two bindable Y-axis limits and lets a clicked
 * pie slice toggle between exploded and normal.
 */
using Infragistics.Controls.Charts;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Simulation.Core
{
    /// <summary>
    /// Interaction logic for ResultGraphsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ResultGraphsView : UserControl
    {
        public ResultGraphsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to NaN, as YMaximum does, so an unset limit carries NaN instead of zero.
        /// </summary>
        public static readonly DependencyProperty YMinimumProperty
            = DependencyProperty.Register("YMinimum", typeof(double), typeof(ResultGraphsView), new FrameworkPropertyMetadata(double.NaN));

        public double YMinimum
        {
            get { return (double)GetValue(YMinimumProperty); }
            set { SetValue(YMinimumProperty, value); }
        }

        public static readonly DependencyProperty YMaximumProperty
            = DependencyProperty.Register("YMaximum", typeof(double), typeof(ResultGraphsView), new FrameworkPropertyMetadata(double.NaN));

        public double YMaximum
        {
            get { return (double)GetValue(YMaximumProperty); }
            set { SetValue(YMaximumProperty, value); }
        }

        /// <summary>
        /// Each click flips the slice's IsExploded flag, so a second click on the same slice puts
        /// it back.
        /// </summary>
        private void PieChart_SliceClick(object sender, SliceClickEventArgs e)
        {
            e.IsExploded = !e.IsExploded;
        }
    }
}
