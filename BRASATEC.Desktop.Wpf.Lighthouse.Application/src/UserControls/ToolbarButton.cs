/*
 * Holds a label, an image, and upper limits for the image height and label width as dependency
 * properties, so a style keyed by this type can bind to them. The class adds no behaviour of its
 * own beyond these values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.UserControls
{
    [ExcludeFromCodeCoverage]
    class ToolbarButton : Button
    {
        static ToolbarButton()
        {
            // Without this override the control would use the plain Button style and ignore these
            // properties.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ToolbarButton),
                new FrameworkPropertyMetadata(typeof(ToolbarButton)));
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so bindings to the label receive text
        /// unless it is explicitly set to null.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(
                nameof(Label),
                typeof(string),
                typeof(ToolbarButton),
                new PropertyMetadata(string.Empty));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                nameof(Source),
                typeof(ImageSource),
                typeof(ToolbarButton),
                new PropertyMetadata(null));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Positive infinity is the WPF value for "no limit", so by default the image height is
        /// uncapped.
        /// </summary>
        public static readonly DependencyProperty MaxImageHeightProperty =
            DependencyProperty.Register(
                nameof(MaxImageHeight),
                typeof(double),
                typeof(ToolbarButton),
                new PropertyMetadata(double.PositiveInfinity));

        public double MaxImageHeight
        {
            get => (double)GetValue(MaxImageHeightProperty);
            set => SetValue(MaxImageHeightProperty, value);
        }

        /// <summary>
        /// Same default as MaxImageHeight: the label width is unlimited until a finite value is
        /// given.
        /// </summary>
        public static readonly DependencyProperty MaxLabelWidthProperty =
            DependencyProperty.Register(
                nameof(MaxLabelWidth),
                typeof(double),
                typeof(ToolbarButton),
                new PropertyMetadata(double.PositiveInfinity));

        public double MaxLabelWidth
        {
            get => (double)GetValue(MaxLabelWidthProperty);
            set => SetValue(MaxLabelWidthProperty, value);
        }
    }
}
