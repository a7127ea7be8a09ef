namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using ColorExtensions = BRASATEC.ZaldeVia.Extensions.ColorExtensions;
using ColorPickerControl = BRASATEC.ZaldeVia.WPF.UserControls.ColorPickerControl;
using ColorPickerControlViewModel = BRASATEC.ZaldeVia.ViewModels.ColorPickerControlViewModel;
using SystemColors = System.Drawing.SystemColors;

/// <summary>
/// Hosts a WPF color picker control in a Windows Forms
/// user control.
/// </summary>
/// <remarks>
/// Uses a hex string representation of the selected color.
/// </remarks>
[ExcludeFromCodeCoverage]
public partial class ColorPickerView : UserControl
{
    /// <summary>
    /// Null until Initialize runs. The Color getter and setter both go through it, so Initialize
    /// must be called before Color is used.
    /// </summary>
    private ColorPickerControlViewModel? _colorPickerControlViewModel;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ColorPickerView()
    {
        InitializeComponent();

        // Do not show the element host until the view has been initialized.
        _elementHost.Visible = false;
    }

    /// <summary>
    /// The caption/label prefacing the color value.
    /// </summary>
    [Browsable(true)]
    [Category("Custom")]
    [DefaultValue("Color")]
    [Description("Caption to show next to the color")]
    public string Caption
    {
        get => _captionLabel.Text;
        set => _captionLabel.Text = value;
    }

    /// <summary>
    /// The color selected.
    /// </summary>
    [Browsable(false)]
    public string? Color
    {
        // Passes string.Empty as the fallback for a null color. That covers both the case before
        // Initialize and the case where no color is chosen.
        get => ColorExtensions.NullableColorToHex(_colorPickerControlViewModel?.Color, string.Empty);
        set
        {
            // An assignment made before Initialize is dropped silently. Call Initialize first,
            // then set Color.
            if (_colorPickerControlViewModel != null)
            {
                // A string that does not parse as hex clears the color to null instead of keeping
                // the previous one.
                _colorPickerControlViewModel.Color = ColorExtensions.TryHexToNullableColor(value!, out var color)
                    ? color
                    : null;
            }
        }
    }

    /// <summary>
    /// Initializes the color picker view.
    /// </summary>
    public void Initialize()
    {
        // Initialize the view model.
        _colorPickerControlViewModel = new ColorPickerControlViewModel();

        // Show the element host.
        _elementHost.Visible = true;

        // Match the element host's background color to that of the parent.
        _elementHostPanel.BackColor = SystemColors.Control;

        // Set the color picker control as the element host's child.
        _elementHost.Child = new ColorPickerControl
        {
            DataContext = _colorPickerControlViewModel
        };
    }

    /// <summary>
    /// Releases the unmanaged resources used by the System.Windows.Forms.UserControl and
    /// optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        // The container owns the tooltip created in InitializeComponent.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
