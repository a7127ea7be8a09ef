/*
 * Lets the user choose how attributes are randomized (none, all, or a subset) and, for a subset,
 * edit the first and last attribute of the range in a modal WPF window. Initialize maps a
 * RandomizationType to a combo box index and stores the range, and the RandomizationType property
 * maps the index back. The settings button is enabled only while the subset option is selected.
 * Verify checks the stored range against an attribute count, focusing a control and showing a
 * dialog when a check fails.
 */
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Core.Windows;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

[ExcludeFromCodeCoverage]
public partial class CvaAttributeRandomizationControl : UserControl
{
    public CvaAttributeRandomizationControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Only Initialize or a confirmed settings window sets the range bounds, and they are kept even
    /// when the subset option is not selected.
    /// </summary>
    public int FirstRandomAtt { get; private set; }

    public int LastRandomAtt { get; private set; }

    [Browsable(false)]
    public RandomizationType RandomizationType
    {
        get
        {
            // The index order must match the item list added in the designer, and with no
            // selection (index -1) the getter throws.
            return _randomizationComboBox.SelectedIndex switch
            {
                0 => RandomizationType.None,
                1 => RandomizationType.All,
                2 => RandomizationType.Range,
                _ => throw new InvalidOperationException(),
            };
        }
    }

    public void Initialize(RandomizationType randomization, int firstAttribute, int secondAttribute)
    {
        // Changing SelectedIndex raises SelectedIndexChanged, which updates whether the settings
        // button is enabled.
        _randomizationComboBox.SelectedIndex = randomization switch
        {
            RandomizationType.None => 0,
            RandomizationType.All => 1,
            RandomizationType.Range => 2,
            _ => throw new ArgumentOutOfRangeException(nameof(randomization)),
        };

        FirstRandomAtt = firstAttribute;
        LastRandomAtt = secondAttribute;
    }

    public bool Verify(int attributeCount)
    {
        if (RandomizationType == RandomizationType.Range)
        {
            // A subset needs the first attribute at most count minus one and the last above it,
            // which cannot hold with fewer than two attributes.
            if (attributeCount < 2)
            {
                // Error message: Can't randomize with less than 2 attributes
                _randomizationComboBox.Focus();

                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Randomizing a subset of the attributes is not allowed when fewer than two attributes are defined.",
                    "Lighthouse Studio");

                return false;
            }

            // Verification for FirstRandomAtt.
            var validator = new NumericValidator
            {
                AllowDecimal = false,
                AllowEmpty = false,
                AllowScript = false,
                AllowNegative = false,
                Description = "First Randomized Attribute",
                Text = FirstRandomAtt.ToString(),
            };

            // For example, with 5 attributes and a first attribute of 2, the first is checked
            // against 1 to 4 and the last against 3 to 5.
            if (!validator.VerifyBetween(1, attributeCount - 1))
            {
                _settingsButton.Focus();

                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    validator.LastError,
                    "Lighthouse Studio");

                return false;
            }

            // Verification for LastRandomAtt.
            validator.Description = "Last Randomized Attribute";
            validator.Text = LastRandomAtt.ToString();

            // The lower bound depends on FirstRandomAtt, so this check runs only after the first
            // check has passed.
            if (!validator.VerifyBetween(FirstRandomAtt + 1, attributeCount))
            {
                _settingsButton.Focus();

                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    validator.LastError,
                    "Lighthouse Studio");

                return false;
            }
        }

        return true;
    }

    private void RandomizationComboBox_SelectedIndexChanged(object? sender, EventArgs e)
    {
        _settingsButton.Enabled = _randomizationComboBox.SelectedIndex == 2;
    }

    private void SettingsButton_Click(object? sender, EventArgs e)
    {
        // The window edits its own view model, and the fields are copied back only when the dialog
        // returns true, so cancelling leaves the range unchanged.
        var viewModel = new RandomizedAttributeRangeWindowViewModel(FirstRandomAtt, LastRandomAtt);

        var window = new RandomizedAttributeRangeWindow
        {
            DataContext = viewModel
        };

        // Show the window and apply the range if the user clicked OK.
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
        {
            FirstRandomAtt = viewModel.FirstRandomAtt;
            LastRandomAtt = viewModel.LastRandomAtt;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
