/*
 * Defines a Button whose label text, image and image and label size limits are dependency
 * properties, so styles, templates and bindings can set them. The static constructor makes WPF
 * look up the default style keyed to this type instead of the one for Button; the CLR properties
 * only wrap GetValue and SetValue on the registered properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.UserControls
{
    /// <summary>
    /// Encapsulates a ToolbarButton. Use this ToolbarButton except you need more functionallity.
    /// </summary>
    internal class ToolbarButton : Button
    {
        /// <summary>
        /// Label defaults to an empty string, so reading it gives null only if null is set
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof (string), typeof(ToolbarButton), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ToolbarButton), new PropertyMetadata(null));
        /// <summary>
        /// Both size limits default to positive infinity, which imposes no limit until a value is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty MaxImageHeightProperty = DependencyProperty.Register("MaxImageHeight", typeof(double), typeof(ToolbarButton), new PropertyMetadata(double.PositiveInfinity));
        public static readonly DependencyProperty MaxLabelWidthProperty = DependencyProperty.Register("MaxLabelWidth", typeof(double), typeof(ToolbarButton), new PropertyMetadata(double.PositiveInfinity));

        static ToolbarButton()
        {
            // Without this override the control would take the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarButton), new FrameworkPropertyMetadata(typeof(ToolbarButton)));
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double MaxImageHeight
        {
            get => (double)GetValue(MaxImageHeightProperty);
            set => SetValue(MaxImageHeightProperty, value);
        }

        public double MaxLabelWidth
        {
            get => (double)GetValue(MaxLabelWidthProperty);
            set => SetValue(MaxLabelWidthProperty, value);
        }
    }
}
