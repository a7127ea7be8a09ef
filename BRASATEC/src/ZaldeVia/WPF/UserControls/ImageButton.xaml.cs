/*
 * A user control that exposes its label, image, padding, command and brushes as dependency
 * properties, so that its XAML can bind to them and callers can set them from markup. Each
 * property is registered once as a static field with default metadata. A plain CLR wrapper then
 * reads and writes it through GetValue and SetValue. The defaults are null for the label, image
 * source, command, parameter and background, a padding of 3 on each side, and a gray border brush.
 */
namespace BRASATEC.ZaldeVia.WPF.UserControls;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// Interaction logic for ImageButton.xaml
/// </summary>
[Obsolete("Just use a regular button. This doesn't provide anything unique")]
public partial class ImageButton {
    /// <summary>
    /// Each registered name must match its CLR wrapper's name, or XAML setters and bindings will
    /// not find the property.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        "Label",
        typeof(string),
        typeof(ImageButton),
        new PropertyMetadata(null));

    public static readonly DependencyProperty ImagePaddingProperty = DependencyProperty.Register(
        "ImagePadding",
        typeof(Thickness),
        typeof(ImageButton),
        new PropertyMetadata(new Thickness(3)));

    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
        "Source",
        typeof(ImageSource),
        typeof(ImageButton),
        new PropertyMetadata(null));

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        "Command",
        typeof(System.Windows.Input.ICommand),
        typeof(ImageButton),
        new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        "CommandParameter",
        typeof(object),
        typeof(ImageButton),
        new PropertyMetadata(null));

    public static readonly DependencyProperty ButtonBackgroundBrushProperty = DependencyProperty.Register(
        "ButtonBackgroundBrush",
        typeof(Brush),
        typeof(ImageButton),
        new PropertyMetadata(null));

    public static readonly DependencyProperty ButtonBorderBrushProperty = DependencyProperty.Register(
        "ButtonBorderBrush",
        typeof(Brush),
        typeof(ImageButton),
        new PropertyMetadata(new SolidColorBrush(Color.FromRgb(173, 173, 173))));

    public ImageButton() {
        InitializeComponent();
    }

    public string Label {
        // WPF bindings and styles set the value through the dependency property rather than these
        // wrappers, so logic added to the wrappers would not always run.
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public Thickness ImagePadding {
        get => (Thickness)GetValue(ImagePaddingProperty);
        set => SetValue(ImagePaddingProperty, value);
    }

    public ImageSource Source {
        get => (ImageSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public System.Windows.Input.ICommand Command {
        get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public Brush ButtonBackgroundBrush {
        get => (Brush)GetValue(ButtonBackgroundBrushProperty);
        set => SetValue(ButtonBackgroundBrushProperty, value);
    }

    public Brush ButtonBorderBrush {
        get => (Brush)GetValue(ButtonBorderBrushProperty);
        set => SetValue(ButtonBorderBrushProperty, value);
    }
}
